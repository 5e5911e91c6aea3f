// Stand-in for the DevExpress suite (which this project can't obtain): editors, repository items and their cell painters, on WinForms controls.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles { Default, NoBorder, Simple, Flat, HotFlat, UltraFlat, Style3D, Office2003 }
    public enum ButtonPredefines { Glyph, Close, Right, Left, Up, Down, Ellipsis, Combo, Plus, Minus, Redo, Undo, Delete, OK, DropDown }
    public enum CheckStyles { Standard, Radio, UserDefined }
    public enum StyleIndeterminate { Unchecked, Inactive, Grayed }
    public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }

    public class CustomDisplayTextEventArgs : EventArgs
    {
        public CustomDisplayTextEventArgs(object value, string displayText) { Value = value; DisplayText = displayText; }
        public object Value { get; private set; }
        public string DisplayText { get; set; }
    }

    public delegate void CustomDisplayTextEventHandler(object sender, CustomDisplayTextEventArgs e);

    public class EditorButton
    {
        public EditorButton() : this(ButtonPredefines.Ellipsis) { }
        public EditorButton(ButtonPredefines kind) { Kind = kind; Caption = string.Empty; }
        /// <summary>
        /// In this stub, Kind only decides whether a button without a caption shows "...";
        /// DevExpress instead draws a glyph for each kind, such as an arrow for Combo or DropDown
        /// and a cross for Close.
        /// </summary>
        public ButtonPredefines Kind { get; set; }
        public string Caption { get; set; }

        /// <summary>The text a button shows: its caption, else "..." (a glyph button shows only its caption).</summary>
        internal string Text => Kind == ButtonPredefines.Glyph || Caption.Length > 0 ? Caption : "...";
    }

    public class EditorButtonCollection : Collection<EditorButton>
    {
        public void AddRange(EditorButton[] buttons)
        {
            foreach (EditorButton b in buttons)
                Add(b);
        }
    }

    public class ComboBoxItemCollection : Collection<object>
    {
        internal event EventHandler Changed;

        public void AddRange(object[] items)
        {
            foreach (object o in items)
                Items.Add(o);
            OnChanged();
        }

        protected override void InsertItem(int index, object item) { base.InsertItem(index, item); OnChanged(); }

        void OnChanged() { Changed?.Invoke(this, EventArgs.Empty); }
    }

    public class CheckedListBoxItem
    {
        CheckState checkState;
        internal CheckedListBoxItemCollection Owner;
        public CheckedListBoxItem(object value) { Value = value; }
        public object Value { get; set; }

        public CheckState CheckState
        {
            get { return checkState; }
            set
            {
                checkState = value;
                Owner?.OnChanged();
            }
        }

        public override string ToString() { return Convert.ToString(Value); }
    }

    public class CheckedListBoxItemCollection : Collection<CheckedListBoxItem>
    {
        internal event EventHandler Changed;
        public void Add(object value) { base.Add(value as CheckedListBoxItem ?? new CheckedListBoxItem(value)); }

        protected override void InsertItem(int index, CheckedListBoxItem item)
        {
            item.Owner = this;
            base.InsertItem(index, item);
            OnChanged();
        }

        internal void OnChanged() { Changed?.Invoke(this, EventArgs.Empty); }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>
    /// The settings of an editor, shared by a stand-alone editor or by every cell of a grid column. It formats
    /// values for display, and makes the view info and painter that draw a cell.
    /// </summary>
    public class RepositoryItem : Component, ISupportInitialize
    {
        bool readOnly;
        internal BaseEdit OwnerEdit;

        public event CustomDisplayTextEventHandler CustomDisplayText;
        public string Name { get; set; }
        public bool AutoHeight { get; set; } = true;
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public AppearanceObject AppearanceDisabled { get; } = new AppearanceObject();
        public AppearanceObject AppearanceFocused { get; } = new AppearanceObject();
        public AppearanceObject AppearanceReadOnly { get; } = new AppearanceObject();
        public FormatInfo DisplayFormat { get; } = new FormatInfo();

        public bool ReadOnly
        {
            get { return readOnly; }
            set { readOnly = value; OnChanged(); }
        }

        /// <summary>The editor's name: the class name after "RepositoryItem", for the nearest class of this library.</summary>
        public string EditorTypeName
        {
            get
            {
                Type t = GetType();
                while (t.Assembly != typeof(RepositoryItem).Assembly)
                    t = t.BaseType;
                return t.Name.Substring("RepositoryItem".Length);
            }
        }

        public virtual BaseEditViewInfo CreateViewInfo() { return new BaseEditViewInfo(this); }
        public virtual BaseEditPainter CreatePainter() { return new BaseEditPainter(); }

        /// <summary>The printed cell for a value: its display text.</summary>
        public virtual IVisualBrick GetBrick(PrintCellHelperInfo info) { return new TextBrick(GetDisplayText(info.Format, info.EditValue)); }

        /// <summary>Formats the value (the given format, else this item's) and lets CustomDisplayText change the text.</summary>
        internal string GetDisplayText(FormatInfo format, object value)
        {
            string text = FormatInfo.FormatValue(format == null || format.IsEmpty ? DisplayFormat : format, value);
            if (CustomDisplayText != null)
            {
                CustomDisplayTextEventArgs e = new CustomDisplayTextEventArgs(value, text);
                CustomDisplayText(this, e);
                text = e.DisplayText;
            }
            return text;
        }

        protected void OnChanged() { OwnerEdit?.OnPropertiesChanged(); }
        public void BeginInit() { }
        public void EndInit() { OnChanged(); }
    }

    public class RepositoryItemTextEdit : RepositoryItem { }

    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
        public BorderStyles ButtonsStyle { get; set; }
        public TextEditStyles TextEditStyle { get; set; }
        public override BaseEditViewInfo CreateViewInfo() { return new ButtonEditViewInfo(this); }
        public override BaseEditPainter CreatePainter() { return new ButtonEditPainter(); }
    }

    public class RepositoryItemComboBox : RepositoryItemButtonEdit
    {
        public RepositoryItemComboBox() { Items.Changed += delegate { OnChanged(); }; }
        public ComboBoxItemCollection Items { get; } = new ComboBoxItemCollection();
    }

    public class RepositoryItemCheckedComboBoxEdit : RepositoryItemButtonEdit
    {
        public RepositoryItemCheckedComboBoxEdit() { Items.Changed += delegate { OnChanged(); }; }
        public CheckedListBoxItemCollection Items { get; } = new CheckedListBoxItemCollection();
        public bool SelectAllItemVisible { get; set; } = true;
        public string SelectAllItemCaption { get; set; } = "(Select All)";
    }

    public class RepositoryItemTimeEdit : RepositoryItemButtonEdit { }

    public class RepositoryItemDateEdit : RepositoryItemButtonEdit
    {
        public RepositoryItemTimeEdit VistaTimeProperties { get; } = new RepositoryItemTimeEdit();
    }

    public class RepositoryItemMemoEdit : RepositoryItemTextEdit
    {
        ScrollBars scrollBars = ScrollBars.Vertical;

        public ScrollBars ScrollBars
        {
            get { return scrollBars; }
            set { scrollBars = value; OnChanged(); }
        }
    }

    public class RepositoryItemMemoExEdit : RepositoryItemButtonEdit
    {
        public int MaxLength { get; set; }
        public bool ShowIcon { get; set; }
    }

    public class RepositoryItemPictureEdit : RepositoryItem
    {
        public bool ShowMenu { get; set; }
        public override BaseEditPainter CreatePainter() { return new PictureEditPainter(); }
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        string caption = string.Empty;

        public string Caption
        {
            get { return caption; }
            set { caption = value; OnChanged(); }
        }

        public CheckStyles CheckStyle { get; set; }
        public StyleIndeterminate NullStyle { get; set; }
        public Image PictureChecked { get; set; }
        public Image PictureGrayed { get; set; }
        public Image PictureUnchecked { get; set; }
        public override BaseEditViewInfo CreateViewInfo() { return new CheckEditViewInfo(this); }
        public override BaseEditPainter CreatePainter() { return new CheckEditPainter(); }
    }

    public class RepositoryItemCollection : Collection<RepositoryItem>
    {
        /// <summary>Creates and adds the repository item of the named editor, e.g. "CheckEdit".</summary>
        public RepositoryItem Add(string editorTypeName)
        {
            Type t = typeof(RepositoryItem).Assembly.GetType(typeof(RepositoryItem).Namespace + ".RepositoryItem" + editorTypeName, true);
            RepositoryItem item = (RepositoryItem)Activator.CreateInstance(t);
            Add(item);
            return item;
        }

        public void AddRange(RepositoryItem[] items)
        {
            foreach (RepositoryItem item in items)
                Add(item);
        }
    }
}

namespace DevExpress.XtraEditors.ViewInfo
{
    /// <summary>What one editor cell shows: value, text, bounds and appearance.</summary>
    public class BaseEditViewInfo
    {
        public BaseEditViewInfo(RepositoryItem item) { Item = item; Appearance = item.Appearance.Clone(); DisplayText = string.Empty; }
        public RepositoryItem Item { get; private set; }
        public object EditValue { get; set; }
        public string DisplayText { get; set; }
        public Rectangle Bounds { get; set; }
        public AppearanceObject Appearance { get; set; }
        public virtual void CalcViewInfo(Graphics g) { }
    }

    public class CheckEditViewInfo : BaseEditViewInfo
    {
        public CheckEditViewInfo(RepositoryItemCheckEdit item) : base(item) { }
    }

    public class ButtonEditViewInfo : BaseEditViewInfo
    {
        public ButtonEditViewInfo(RepositoryItemButtonEdit item) : base(item)
        {
            RightButtons = item.Buttons.Select(b => new EditorButtonObjectInfoArgs(b)).ToList();
        }

        public List<EditorButtonObjectInfoArgs> RightButtons { get; private set; }

        public override void CalcViewInfo(Graphics g)
        {
            bool whole = ((RepositoryItemButtonEdit)Item).TextEditStyle != TextEditStyles.Standard;
            int right = Bounds.Right;
            foreach (EditorButtonObjectInfoArgs b in RightButtons)
            {
                int w = whole && RightButtons.Count == 1 ? Bounds.Width
                    : Math.Max(18, TextRenderer.MeasureText(b.Button.Text, Control.DefaultFont).Width + 8);
                b.Bounds = new Rectangle(right - w, Bounds.Top, w, Bounds.Height);
                right -= w;
            }
        }
    }
}

namespace DevExpress.XtraEditors.Drawing
{
    public class EditorButtonObjectInfoArgs : ObjectInfoArgs
    {
        public EditorButtonObjectInfoArgs(EditorButton button) { Button = button; }
        public EditorButton Button { get; private set; }
    }

    public class ControlGraphicsInfoArgs
    {
        public ControlGraphicsInfoArgs(BaseEditViewInfo viewInfo, GraphicsCache cache, Rectangle bounds)
        {
            ViewInfo = viewInfo;
            Cache = cache;
            Bounds = bounds;
        }

        public BaseEditViewInfo ViewInfo { get; private set; }
        public GraphicsCache Cache { get; private set; }
        public Rectangle Bounds { get; private set; }
        public Graphics Graphics => Cache.Graphics;
    }

    /// <summary>Draws an editor's display text; numbers go to the right, other values to the left.</summary>
    public class BaseEditPainter
    {
        public virtual void Draw(ControlGraphicsInfoArgs info)
        {
            BaseEditViewInfo vi = info.ViewInfo;
            DrawText(info.Graphics, vi.DisplayText, vi.Appearance, info.Bounds, IsNumber(vi.EditValue));
        }

        internal static bool IsNumber(object value)
        {
            return value is double || value is float || value is int || value is long || value is decimal || value is short;
        }

        internal static void DrawText(Graphics g, string text, AppearanceObject app, Rectangle r, bool right)
        {
            HorzAlignment h = app.TextOptions.HAlignment;
            TextFormatFlags flags = TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix
                | (h == HorzAlignment.Far || (h == HorzAlignment.Default && right) ? TextFormatFlags.Right
                    : h == HorzAlignment.Center ? TextFormatFlags.HorizontalCenter : TextFormatFlags.Left);
            TextRenderer.DrawText(g, text ?? string.Empty, app.Font ?? Control.DefaultFont, Rectangle.Inflate(r, -2, 0),
                app.ForeColor.IsEmpty ? SystemColors.WindowText : app.ForeColor, flags);
        }

        internal static void DrawImage(Graphics g, Image img, Rectangle r)
        {
            if (img == null)
                return;
            float scale = Math.Min(1f, Math.Min((float)r.Width / img.Width, (float)r.Height / img.Height));
            int w = (int)(img.Width * scale), h = (int)(img.Height * scale);
            g.DrawImage(img, r.Left + (r.Width - w) / 2, r.Top + (r.Height - h) / 2, w, h);
        }
    }

    /// <summary>A check box, or for CheckStyle UserDefined the picture of the state (null shows PictureGrayed).</summary>
    public class CheckEditPainter : BaseEditPainter
    {
        public override void Draw(ControlGraphicsInfoArgs info)
        {
            RepositoryItemCheckEdit item = (RepositoryItemCheckEdit)info.ViewInfo.Item;
            object v = info.ViewInfo.EditValue;
            bool? state = v is bool ? (bool?)(bool)v : null;
            Rectangle r = info.Bounds;
            if (item.CheckStyle == CheckStyles.UserDefined)
            {
                DrawImage(info.Graphics, state == true ? item.PictureChecked : state == false ? item.PictureUnchecked : item.PictureGrayed, r);
                return;
            }
            int size = Math.Min(13, Math.Min(r.Width, r.Height));
            Rectangle box = item.Caption.Length > 0
                ? new Rectangle(r.Left + 2, r.Top + (r.Height - size) / 2, size, size)
                : new Rectangle(r.Left + (r.Width - size) / 2, r.Top + (r.Height - size) / 2, size, size);
            ControlPaint.DrawCheckBox(info.Graphics, box, state == true ? ButtonState.Checked : state == false ? ButtonState.Normal : ButtonState.Inactive);
            if (item.Caption.Length > 0)
                DrawText(info.Graphics, item.Caption, info.ViewInfo.Appearance, new Rectangle(box.Right + 2, r.Top, r.Right - box.Right - 2, r.Height), false);
        }
    }

    public class PictureEditPainter : BaseEditPainter
    {
        public override void Draw(ControlGraphicsInfoArgs info)
        {
            BaseEditViewInfo vi = info.ViewInfo;
            DrawImage(info.Graphics, vi.EditValue as Image ?? (vi.Appearance.Options.UseImage ? vi.Appearance.Image : null), info.Bounds);
        }
    }

    /// <summary>The text, then the buttons on the right; with the text editor disabled a single button fills the cell.</summary>
    public class ButtonEditPainter : BaseEditPainter
    {
        public override void Draw(ControlGraphicsInfoArgs info)
        {
            ButtonEditViewInfo vi = (ButtonEditViewInfo)info.ViewInfo;
            vi.Bounds = info.Bounds;
            vi.CalcViewInfo(info.Graphics);
            int textRight = info.Bounds.Right;
            foreach (EditorButtonObjectInfoArgs b in vi.RightButtons)
            {
                Rectangle r = Rectangle.Inflate(b.Bounds, -1, -1);
                ControlPaint.DrawButton(info.Graphics, r, ButtonState.Normal);
                TextRenderer.DrawText(info.Graphics, b.Button.Text, vi.Appearance.Font ?? Control.DefaultFont, r, SystemColors.ControlText,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
                textRight = Math.Min(textRight, b.Bounds.Left);
            }
            if (((RepositoryItemButtonEdit)vi.Item).TextEditStyle == TextEditStyles.Standard)
                DrawText(info.Graphics, vi.DisplayText, vi.Appearance, Rectangle.FromLTRB(info.Bounds.Left, info.Bounds.Top, textRight, info.Bounds.Bottom), IsNumber(vi.EditValue));
        }
    }
}

namespace DevExpress.XtraEditors
{
    public interface IStyleController { }

    public static class XtraMessageBox
    {
        /// <summary>
        /// Shows a plain WinForms MessageBox, whereas DevExpress's XtraMessageBox draws its own
        /// skinned dialog.
        /// </summary>
        public static DialogResult Show(string text) { return MessageBox.Show(text); }
    }

    public class PrintCellHelperInfo
    {
        public object EditValue { get; set; }
        internal FormatInfo Format { get; set; }
    }

    public class SimpleButton : Button { }

    public class PanelControl : Panel, ISupportInitialize
    {
        /// <summary>
        /// A fixed single-line border stands in for the skinned border that a DevExpress
        /// PanelControl paints.
        /// </summary>
        public PanelControl() { BorderStyle = BorderStyle.FixedSingle; }
        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>An editor control: shows EditValue through its repository item's formatting and CustomDisplayText.</summary>
    public class BaseEdit : Panel
    {
        readonly RepositoryItem properties;
        object editValue;

        protected BaseEdit(RepositoryItem properties) { this.properties = properties; properties.OwnerEdit = this; }
        public event CustomDisplayTextEventHandler CustomDisplayText;
        /// <summary>
        /// The controller is stored but never read in this stub; in DevExpress an assigned style
        /// controller supplies the editor's appearance and border style.
        /// </summary>
        public IStyleController StyleController { get; set; }
        public RepositoryItem Properties => properties;

        public object EditValue
        {
            get { return editValue; }
            set
            {
                editValue = value;
                OnEditValueChanged();
            }
        }

        protected virtual void OnEditValueChanged() { }
        internal virtual void OnPropertiesChanged() { }

        protected string GetDisplayText()
        {
            string text = properties.GetDisplayText(null, editValue);
            if (CustomDisplayText != null)
            {
                CustomDisplayTextEventArgs e = new CustomDisplayTextEventArgs(editValue, text);
                CustomDisplayText(this, e);
                text = e.DisplayText;
            }
            return text;
        }
    }

    public class TextEdit : BaseEdit
    {
        internal readonly TextBox Box = new TextBox();
        bool settingText;

        public TextEdit() : this(new RepositoryItemTextEdit()) { }

        protected TextEdit(RepositoryItemTextEdit properties) : base(properties)
        {
            Box.Multiline = properties is RepositoryItemMemoEdit;
            Box.Dock = DockStyle.Fill;
            Box.AutoSize = false;
            Box.TextChanged += delegate
            {
                if (settingText)
                    return;
                settingText = true;
                EditValue = Box.Text;
                settingText = false;
            };
            Controls.Add(Box);
            Size = new Size(100, 20);
        }

        public new RepositoryItemTextEdit Properties => (RepositoryItemTextEdit)base.Properties;

        public override string Text
        {
            get { return Box.Text; }
            set { EditValue = value; }
        }

        protected override void OnEditValueChanged()
        {
            if (settingText)
                return;
            settingText = true;
            Box.Text = GetDisplayText();
            settingText = false;
        }

        internal override void OnPropertiesChanged() { Box.ReadOnly = Properties.ReadOnly; }
    }

    public class MemoEdit : TextEdit
    {
        public MemoEdit() : base(new RepositoryItemMemoEdit()) { Box.ScrollBars = Properties.ScrollBars; }
        public new RepositoryItemMemoEdit Properties => (RepositoryItemMemoEdit)base.Properties;

        internal override void OnPropertiesChanged()
        {
            base.OnPropertiesChanged();
            Box.ScrollBars = Properties.ScrollBars;
        }
    }

    public class ButtonEdit : TextEdit
    {
        readonly List<Button> buttons = new List<Button>();

        public ButtonEdit() : this(new RepositoryItemButtonEdit()) { }
        protected ButtonEdit(RepositoryItemButtonEdit properties) : base(properties) { }
        public new RepositoryItemButtonEdit Properties => (RepositoryItemButtonEdit)base.Properties;

        internal override void OnPropertiesChanged()
        {
            base.OnPropertiesChanged();
            Box.ReadOnly |= Properties.TextEditStyle != TextEditStyles.Standard;
            buttons.ForEach(Controls.Remove);
            buttons.Clear();
            foreach (EditorButton b in Properties.Buttons)
            {
                // The caption is drawn here: a button as low as a text box leaves no room for its own text under Mono.
                Button button = new Button { Dock = DockStyle.Right, Width = TextRenderer.MeasureText(b.Text, Font).Width + 16 };
                button.Paint += (s, e) => TextRenderer.DrawText(e.Graphics, b.Text, Font, button.ClientRectangle, SystemColors.ControlText,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                buttons.Add(button);
            }
            Controls.AddRange(buttons.ToArray());
        }
    }

    public class ComboBoxEdit : BaseEdit
    {
        /// <summary>
        /// DropDownList forbids typing, while a DevExpress ComboBoxEdit with its default
        /// TextEditStyle Standard lets the user type a value that is not in Items.
        /// </summary>
        readonly ComboBox combo = new ComboBox { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };

        public ComboBoxEdit() : base(new RepositoryItemComboBox())
        {
            combo.SelectedIndexChanged += delegate
            {
                EditValue = combo.SelectedItem;
                SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
            };
            Controls.Add(combo);
            Size = new Size(100, 20);
        }

        public event EventHandler SelectedIndexChanged;
        public new RepositoryItemComboBox Properties => (RepositoryItemComboBox)base.Properties;

        public int SelectedIndex
        {
            get { return combo.SelectedIndex; }
            set { combo.SelectedIndex = value; }
        }

        internal override void OnPropertiesChanged()
        {
            object selected = combo.SelectedItem;
            combo.Items.Clear();
            combo.Items.AddRange(Properties.Items.ToArray());
            if (selected != null && combo.Items.Contains(selected))
                combo.SelectedItem = selected;
            combo.Enabled = !Properties.ReadOnly;
        }
    }

    public class CheckEdit : BaseEdit
    {
        readonly CheckBox box = new CheckBox { Dock = DockStyle.Fill };

        public CheckEdit() : base(new RepositoryItemCheckEdit())
        {
            box.CheckedChanged += delegate { EditValue = box.Checked; };
            Controls.Add(box);
            Size = new Size(75, 19);
        }

        public new RepositoryItemCheckEdit Properties => (RepositoryItemCheckEdit)base.Properties;

        public override string Text
        {
            get { return Properties.Caption; }
            set { Properties.Caption = value; }
        }

        internal override void OnPropertiesChanged()
        {
            box.Text = Properties.Caption;
            box.AutoCheck = !Properties.ReadOnly;
        }
    }

    /// <summary>A read-only text of the checked values with a drop-down list of check boxes (and a "select all" entry).</summary>
    public class CheckedComboBoxEdit : BaseEdit
    {
        readonly TextBox box = new TextBox { Dock = DockStyle.Fill, ReadOnly = true };
        readonly Button dropButton = new Button { Dock = DockStyle.Right, Width = 18 };

        public CheckedComboBoxEdit() : base(new RepositoryItemCheckedComboBoxEdit())
        {
            dropButton.Paint += (s, e) => ControlPaint.DrawComboButton(e.Graphics, dropButton.ClientRectangle, ButtonState.Normal);
            dropButton.Click += delegate { ShowPopup(); };
            box.Click += delegate { ShowPopup(); };
            Controls.Add(box);
            Controls.Add(dropButton);
            Size = new Size(100, 20);
        }

        public new RepositoryItemCheckedComboBoxEdit Properties => (RepositoryItemCheckedComboBoxEdit)base.Properties;

        internal override void OnPropertiesChanged()
        {
            box.Text = string.Join(", ", Properties.Items.Where(i => i.CheckState == CheckState.Checked).Select(i => i.ToString()).ToArray());
        }

        void ShowPopup()
        {
            if (Properties.ReadOnly || !Enabled)
                return;
            CheckedListBox list = new CheckedListBox { CheckOnClick = true, BorderStyle = BorderStyle.None, IntegralHeight = false, Font = Font };
            int first = Properties.SelectAllItemVisible ? 1 : 0;
            if (first == 1)
                list.Items.Add(Properties.SelectAllItemCaption, Properties.Items.Count > 0 && Properties.Items.All(i => i.CheckState == CheckState.Checked));
            foreach (CheckedListBoxItem item in Properties.Items)
                list.Items.Add(item, item.CheckState);
            list.ItemCheck += (s, e) =>
            {
                if (e.Index == 0 && first == 1)
                {
                    foreach (CheckedListBoxItem item in Properties.Items)
                        item.CheckState = e.NewValue;
                    BeginInvoke((MethodInvoker)delegate
                    {
                        for (int i = 1; i < list.Items.Count; i++)
                            list.SetItemCheckState(i, e.NewValue);
                    });
                }
                else
                    Properties.Items[e.Index - first].CheckState = e.NewValue;
            };
            list.Size = new Size(Math.Max(Width, 120), Math.Min(300, (list.GetItemHeight(0) + 1) * list.Items.Count + 6));
            ToolStripDropDown drop = new ToolStripDropDown { Padding = Padding.Empty };
            drop.Items.Add(new ToolStripControlHost(list) { Margin = Padding.Empty, Padding = Padding.Empty, AutoSize = false, Size = list.Size });
            drop.Closed += delegate { drop.Dispose(); };
            drop.Show(this, new Point(0, Height));
        }
    }
}
