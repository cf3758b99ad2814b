/*
 * Builds a field list for one object, or for a set of objects combined by a DisplayInspectionMode,
 * and groups those fields by each element's metadata group name.
 */
using Nine.Application.Inspection;
using System.Collections.Generic;
using System.Linq;

namespace Nine.Application.Inspection
{
    /// <summary>
    /// Represents a model that can be inspected.
    /// </summary>
    public class DisplayInspectable : IDisplayInspectable
    {
        /// <summary>
        /// Gets the metadata related to this model.
        /// </summary>
        public IDisplayMetadata Metadata
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the fields in this instance.
        /// </summary>
        public IEnumerable<DisplayElement> DisplayElements { get; private set; }

        /// <summary>
        /// Gets the fields in this instance grouped by their group name.
        /// </summary>
        public IEnumerable<IGrouping<string, DisplayElement>> DisplayGroups { get; private set; }

        public DisplayInspectable(object value)
        {
            // Copying into a list means the inspector runs only once, here, and the groups are
            // always built from this fixed list.
            DisplayElements = new List<DisplayElement>(DisplayInspector.FindDisplayElements(value));
            // GroupBy is deferred, so the grouping is computed again each time DisplayGroups is
            // enumerated.
            DisplayGroups = DisplayElements.GroupBy(x => x.Metadata.GetGroupName());
        }

        public DisplayInspectable(System.Collections.IEnumerable values, DisplayInspectionMode mode = DisplayInspectionMode.Intersect)
        {
            // The mode is passed unchanged to the inspector, which decides how the fields of the
            // separate values are combined.
            DisplayElements = new List<DisplayElement>(DisplayInspector.FindDisplayElements(values, mode));
            DisplayGroups = DisplayElements.GroupBy(x => x.Metadata.GetGroupName());
        }
    }
}
