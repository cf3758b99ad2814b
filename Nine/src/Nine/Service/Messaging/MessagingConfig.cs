/*
 * Holds the messaging feature's settings: feature switches and thresholds, mappings from pairing
 * modes to sender and recipient codes, language and theme display names, and a palette of theme
 * colors. DefaultLanguage normalizes the UI culture to a neutral name and falls back to the first
 * listed language when that name is not offered. The display-name dictionaries are rebuilt on each
 * read, so their StringTable text matches the culture in effect at that moment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalkToSomeone;

namespace Nine.Service.Messaging
{
    public class MessagingConfig
    {
        public bool ShowRateMe = true;
        public bool ShowAgeVerification = true;
        public bool ShowFirstTimeExperience = true;
        public int IncrementalLoadSize = 10;
        /// <summary>
        /// Threshold against which the send count in ProfileStatistics is compared after each
        /// successful send.
        /// </summary>
        public int MessageToSendBeforeReview = 50;
        public int MessageToSendBeforeImage = 10;
        public bool ShowResetBackground = true;
        public bool ReplaceCollectionOnEquals = true;
        public bool ReverseMessageList;

        readonly Lazy<string> _defaultLanguage;
        public string DefaultLanguage { get { return _defaultLanguage.Value; } }
        /// <summary>
        /// Code for the sender side of each pairing mode; Random maps to null.
        /// </summary>
        public readonly IDictionary<PairingMode, string> PairingModeFrom = new Dictionary<PairingMode, string>
            {
                {PairingMode.Random, null},
                {PairingMode.GirlToGuy, "f"},
                {PairingMode.GuyToGirl, "m"},
                {PairingMode.GirlToGirl, "f"},
                {PairingMode.GuyToGuy, "m"},
            };

        /// <summary>
        /// Code for the recipient side; the same-gender modes use the same code on both sides.
        /// </summary>
        public readonly IDictionary<PairingMode, string> PairingModeTo = new Dictionary<PairingMode, string>
            {
                {PairingMode.Random, null},
                {PairingMode.GirlToGuy, "m"},
                {PairingMode.GuyToGirl, "f"},
                {PairingMode.GirlToGirl, "f"},
                {PairingMode.GuyToGuy, "m"},
            };

        /// <summary>
        /// Keys are the neutral culture names that Normalize produces, such as fr or zh-Hans.
        /// </summary>
        public readonly IDictionary<string, string> LanguageToDisplay = new Dictionary<string, string>
        {
            { "en", "English" },
            { "es", "Español" },
            { "fr", "Français" },
            { "ja", "日本語" },
            { "ko", "한국어" },
            { "zh-Hans", "中文（简体）" },
            { "zh-Hant", "中文（繁體）" },
        };

        public readonly IDictionary<string, string> LanguageToDisplayWithoutKo = new Dictionary<string, string>
        {
            { "en", "English" },
            { "es", "Español" },
            { "fr", "Français" },
            { "ja", "日本語" },
            { "zh-Hans", "中文（简体）" },
            { "zh-Hant", "中文（繁體）" },
        };

        /// <summary>
        /// Indexed by digit value in ToChineseNumber.
        /// </summary>
        readonly string ChineseNumbers = "癸甲乙丙丁戊己庚辛壬";

        public MessagingConfig()
        {
            // Computed once, on first read of DefaultLanguage.
            _defaultLanguage = new Lazy<string>(() =>
            {
                // A UI culture of fr-CA normalizes to fr and is kept; one whose neutral name is
                // not a key falls back to the first key.
                var lang = Normalize(System.Globalization.CultureInfo.CurrentUICulture);
                if (!LanguageToDisplay.Keys.Any(x => x == lang))
                    lang = LanguageToDisplay.Keys.First();
                return lang;
            });
        }

        /// <summary>
        /// Built anew on each read so the StringTable entries reflect the current culture.
        /// </summary>
        public IDictionary<PairingMode, string> PairingModeToDisplay
        {
            get
            {
                return new Dictionary<PairingMode, string>
                    {
                        {PairingMode.Random, StringTable.RandomChat},
                        {PairingMode.GirlToGuy, StringTable.FToM},
                        {PairingMode.GuyToGirl, StringTable.MToF},
                        {PairingMode.GirlToGirl, StringTable.FToF},
                        {PairingMode.GuyToGuy, StringTable.MToM},
                    };
            }
        }

        public IDictionary<AgeGroup, string> AgeGroupToDisplay
        {
            get
            {
                return new Dictionary<AgeGroup, string>
                    {
                        {AgeGroup.None, StringTable.AgeNone},
                        {AgeGroup.Between13And17, "13 - 17"},
                        {AgeGroup.Between18And24, "18 - 24"},
                        {AgeGroup.Between25And34, "25 - 34"},
                        {AgeGroup.Between35And49, "35 - 49"},
                        {AgeGroup.Above50, "50+"},
                    };
            }
        }

        public IDictionary<ThemeType, string> ThemeToDisplay
        {
            get
            {
                return new Dictionary<ThemeType, string>
                    {
                        { ThemeType.Light, StringTable.Light },
                        { ThemeType.Dark, StringTable.Dark },
                    };
            }
        }

        public string ToChineseNumber(int number)
        {
            // Numbers of 10 or more come back as a space plus decimal digits, so 12 gives " 12"; a
            // single digit d becomes the character at index d of ChineseNumbers.
            if (number >= 10)
                return " " + number;
            else
                return new string((number.ToString().Select(x => ChineseNumbers[x - '0'])).ToArray());
        }

        /// <summary>
        /// Ten fully opaque colors packed as ARGB ints.
        /// </summary>
        public readonly int[] ThemeColors = new[]{
            FromArgb(0xFF, 0xFF, 0x6B, 0x75), FromArgb(0xFF, 0x8B, 0x66, 0x8B), FromArgb(0xFF, 0x67, 0x99, 0xAA), FromArgb(0xFF, 0x43, 0x72, 0xAA), FromArgb(0xFF, 0x20, 0x57, 0x0E),
            FromArgb(0xFF, 0xED, 0x91, 0x21), FromArgb(0xFF, 0xC7, 0x3F, 0x17), FromArgb(0xFF, 0xDA, 0x70, 0xD6), FromArgb(0xFF, 0x87, 0x9F, 0xED), FromArgb(0xFF, 0x50, 0x04, 0x1C),
        };

        static int FromArgb(byte a, byte r, byte g, byte b)
        {
            // Packs the four bytes high to low; FromArgb(0xFF, 0x43, 0x72, 0xAA) is 0xFF4372AA,
            // which is negative as an int because alpha fills the top bit.
            return a << 24 | r << 16 | g << 8 | b;
        }

        public string Normalize(System.Globalization.CultureInfo value)
        {
            // Climbs parent cultures until it reaches a neutral one or one whose parent is
            // invariant; fr-CA stops at fr. A null input returns null.
            while (value != null && !value.IsNeutralCulture && value.Parent != System.Globalization.CultureInfo.InvariantCulture)
                value = value.Parent;

            if (value == null)
                return null;

            return value.Name;
        }
    }
}
