/*
 * Sorts bound event lists by underlying typed values instead of display text. A sort request on a
 * Display* property is redirected to the matching DateTime or nullable double property of Event,
 * so times order chronologically and durations and voltages numerically. Every other column sorts
 * through the base list unchanged.
 */
using System.ComponentModel;

using ZalraNo.Utils;

namespace ZalraNo.Model.Event
{
    /// <summary>
    /// A list of events.
    /// </summary>
    public class EventList : SortableBindingList<ZalraNo.Model.Event.Event>
    {
        protected override void ApplySortCore(PropertyDescriptor prop, ListSortDirection direction)
        {
            PropertyDescriptorCollection props = TypeDescriptor.GetProperties(typeof(Event));
            
            switch (prop.Name)
            {
                case "DisplayDuration":
                    base.ApplySortCore(props["Duration"], direction);
                    return;
                case "DisplayVoltage":
                    base.ApplySortCore(props["VoltageValue"], direction);
                    return;
                case "DisplayPercentageOfUnom":
                    base.ApplySortCore(props["PercentageOfUnom"], direction);
                    return;
                case "DisplayNominalVoltage":
                    base.ApplySortCore(props["NominalVoltage"], direction);
                    return;
                case "DisplayTime":
                    base.ApplySortCore(props["Time"], direction);
                    return;
            }

            base.ApplySortCore(prop, direction);
        }
    }

}
