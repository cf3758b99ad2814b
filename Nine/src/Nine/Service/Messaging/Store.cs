/*
 * Declares user gender values, where Unknown is the zero default, and the orientations of a
 * background image.
 */
using Nine.Storage;
using System.ComponentModel.DataAnnotations;

namespace Nine.Service.Messaging
{
    public enum Gender
    {
        Unknown, Male, Female,
    }

    /// <summary>
    /// Defines the orientation for a background.
    /// </summary>
    public enum ThemeImageOrientation
    {
        Landscape,
        Portrait,
    }
}
