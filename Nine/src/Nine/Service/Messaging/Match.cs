/*
 * Enumerations for matching users: age brackets with fixed numeric values, and the gender pairing
 * a match asks for.
 */
using Nine.Storage;
using System;
using System.ComponentModel.DataAnnotations;

namespace Nine.Service.Messaging
{
    public enum AgeGroup
    {
        /// <summary>
        /// Zero means no bracket was chosen.
        /// </summary>
        None = 0,
        Between13And17 = 1,
        Between18And24 = 2,
        Between25And34 = 3,
        Between35And49 = 4,
        Above50 = 5,
    }

    public enum PairingMode
    {
        Random,
        GirlToGuy,
        GuyToGirl,
        GirlToGirl,
        GuyToGuy,
    }
}
