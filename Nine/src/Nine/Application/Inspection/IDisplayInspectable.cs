/*
 * Declares contracts for objects that describe themselves for display. They expose their metadata,
 * a flat sequence of display elements, and those elements grouped under string keys. The metadata
 * supplies an optional order and text through methods for name, group name, description and
 * prompt. DisplayInspectionMode offers two modes, Intersect and Union.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Resources;

namespace Nine.Application.Inspection
{
    public enum DisplayInspectionMode
    {
        Intersect, Union
    }

    public interface IDisplayInspectable
    {
        IDisplayMetadata Metadata { get; }
        IEnumerable<DisplayElement> DisplayElements { get; }
        IEnumerable<IGrouping<string, DisplayElement>> DisplayGroups { get; }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IDisplayMetadata
    {
        /// <summary>
        /// Nullable, so an implementation may give no order at all.
        /// </summary>
        int? Order { get; }

        string GetName();

        string GetGroupName();

        string GetDescription();

        string GetPrompt();
    }
}
