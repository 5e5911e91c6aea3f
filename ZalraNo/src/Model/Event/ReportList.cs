/*
 * Sortable binding list of report header and data pairs, adding no members.
 */
using ZalraNo.Utils;

namespace ZalraNo.Model.Event
{
    public class ReportList : SortableBindingList<ReportHeaderAndData>
    {
    }
}
