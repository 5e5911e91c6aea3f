/*
 * Text editor item for grid and tree-list columns that turns a boxed double NaN into the text
 * "NaN" before building its print or export brick; both Apply overloads give a column the same
 * shared static instance.
 */
using System;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraPrinting;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraTreeList.Columns;

namespace TorviLix.CustomControls
{
    public class ExportableRepositoryItem : RepositoryItemTextEdit
    {
        static ExportableRepositoryItem instance = new ExportableRepositoryItem();

        public override IVisualBrick GetBrick(PrintCellHelperInfo info)
        {
            Type vType = info.EditValue == null ? null : info.EditValue.GetType();
            // The type test runs first, so the unboxing cast only happens when EditValue really
            // holds a double.
            if (vType != null && vType.Equals(typeof(double)) && double.IsNaN((double)info.EditValue))
                info.EditValue = "NaN";
            return base.GetBrick(info);
        }

        public static void Apply(GridColumn col)
        {
            col.ColumnEdit = instance;
        }

        public static void Apply(TreeListColumn col)
        {
            col.ColumnEdit = instance;
        }
    }
}
