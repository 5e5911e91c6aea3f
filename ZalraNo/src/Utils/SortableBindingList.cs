/*
 * Keeps the sort state that BindingList reads through its Core overrides and sorts the wrapped
 * list in place when a bound control asks for it. ApplySortCore orders the items with
 * CompareValues, breaks ties on each item's old position, stores the property and direction, and
 * then raises one Reset so the control redraws every row. RemoveSortCore only clears that state
 * and leaves the items in their sorted order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace ZalraNo.Utils
{
    /// <summary>
    /// A BindingList that grids can sort by clicking a column: the items are ordered by the
    /// property's value (nulls first), comparable values by their own comparison, others as text.
    /// </summary>
    public class SortableBindingList<T> : BindingList<T>
    {
        private bool isSorted;
        private PropertyDescriptor sortProperty;
        private ListSortDirection sortDirection;

        protected override bool SupportsSortingCore { get { return true; } }
        protected override bool IsSortedCore { get { return isSorted; } }
        protected override PropertyDescriptor SortPropertyCore { get { return sortProperty; } }
        protected override ListSortDirection SortDirectionCore { get { return sortDirection; } }

        protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
        {
            // The cast works for a list made by the default constructor, which wraps a List<T>.
            // Any other wrapped list throws InvalidCastException here.
            List<T> items = (List<T>)Items;
            Comparison<T> compare = delegate (T a, T b)
            {
                int result = CompareValues(prop.GetValue(a), prop.GetValue(b));
                // Descending flips the sign of the result: 3 against 5 gives -1 when ascending and
                // 1 when descending.
                return direction == ListSortDirection.Ascending ? result : -result;
            };
            // List.Sort is not stable; sorting on index keeps equal items in their order.
            List<KeyValuePair<int, T>> indexed = new List<KeyValuePair<int, T>>();
            for (int i = 0; i < items.Count; i++)
                indexed.Add(new KeyValuePair<int, T>(i, items[i]));
            indexed.Sort(delegate (KeyValuePair<int, T> a, KeyValuePair<int, T> b)
            {
                int result = compare(a.Value, b.Value);
                // Ties fall back to the original index, and that fallback is not flipped. Two
                // equal items at 2 and 5 therefore keep 2 before 5 in both directions.
                return result != 0 ? result : a.Key.CompareTo(b.Key);
            });
            for (int i = 0; i < items.Count; i++)
                items[i] = indexed[i].Value;
            sortProperty = prop;
            sortDirection = direction;
            isSorted = true;
            OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, -1));
        }

        protected override void RemoveSortCore()
        {
            isSorted = false;
            sortProperty = null;
        }

        private static int CompareValues(object a, object b)
        {
            // The result is negated for descending, so nulls end up last in that direction.
            if (a == null)
                return b == null ? 0 : -1;
            if (b == null)
                return 1;
            // Values of one comparable type compare by their own rules, so numbers sort as
            // numbers. Mixed types, such as an int 10 against a double 9.5, compare as text in the
            // current culture; "10" against "9.5" puts 10 first.
            if (a is IComparable && a.GetType() == b.GetType())
                return ((IComparable)a).CompareTo(b);
            return string.Compare(a.ToString(), b.ToString(), StringComparison.CurrentCulture);
        }
    }
}
