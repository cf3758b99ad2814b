/*
 * Holds app-wide messaging settings: feature toggles, paging and threshold counts, and the
 * list-direction flag. It also holds gender codes per pairing mode, supported languages with their
 * native names, display labels, theme colours packed as ARGB ints and per-platform store entries.
 * The default language is resolved lazily, by matching the current UI culture against the
 * supported languages. Display dictionaries for pairing modes and age groups are rebuilt from the
 * string resources on every read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Nine.Service.Authentication;
using Nine.Application;
using TalkToSomeone.Resources;

namespace Nine.Service.Messaging
{
    public class MessagingConfig
    {
        public bool ShowRateMe = true;
        public bool ShowAgeVerification = true;
        public bool ShowFirstTimeExperience = true;
        public bool SuppressNotification;
        /// <summary>
        /// Batch size for incremental message loading; MessageListViewModel passes it to its
        /// storage loader.
        /// </summary>
        public int IncrementalLoadSize = 10;
        public int MessageToSendBeforeReview = 50;
        public int MessageToSendBeforeImage = 10;
        public bool ShowResetBackground = true;

        /// <summary>
        /// Read once when a MessageListViewModel is constructed; true orders messages newest first.
        /// </summary>
        public bool ReverseMessageList;
        public string UserId, Password;

        private static readonly IEnumerable<Credential> DemoUsers = new Credential[] { };
        private readonly Lazy<string> _defaultLanguage;
        public string DefaultLanguage => _defaultLanguage.Value;

        /// <summary>
        /// Each pairing mode maps to a gender code, m or f, for one side of the pairing, and
        /// PairingModeTo gives the other side; Random maps to null on both sides.
        /// </summary>
        public readonly IDictionary<PairingMode, string> PairingModeFrom = new Dictionary<PairingMode, string>
        {
            { PairingMode.Random, null },
            { PairingMode.MaleToFemale, "f" },
            { PairingMode.FemaleToMale, "m" },
            { PairingMode.FemaleToFemale, "f" },
            { PairingMode.MaleToMale, "m" },
        };

        public readonly IDictionary<PairingMode, string> PairingModeTo = new Dictionary<PairingMode, string>
        {
            { PairingMode.Random, null },
            { PairingMode.MaleToFemale, "m" },
            { PairingMode.FemaleToMale, "f" },
            { PairingMode.FemaleToFemale, "f" },
            { PairingMode.MaleToMale, "m" },
        };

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

        private readonly string ChineseNumbers = "癸甲乙丙丁戊己庚辛壬";

        public MessagingConfig()
        {
            // Computed on first read of DefaultLanguage. The UI culture is reduced to its neutral
            // form and used if it is a supported key; otherwise the first key the dictionary
            // enumerates is used. For example, en-US becomes en.
            _defaultLanguage = new Lazy<string>(() =>
            {
                string lang = Normalize(CultureInfo.CurrentUICulture);
                if (!LanguageToDisplay.Keys.Any(x => x == lang))
                {
                    lang = LanguageToDisplay.Keys.First();
                }
                return lang;
            });
        }
        /// <summary>
        /// A new dictionary is built on every read, so the labels reflect the string resources at
        /// that moment.
        /// </summary>
        public IDictionary<PairingMode, string> PairingModeToDisplay => new Dictionary<PairingMode, string>
        {
            { PairingMode.Random, StringTable.RandomChat },
            { PairingMode.MaleToFemale, StringTable.FToM },
            { PairingMode.FemaleToMale, StringTable.MToF },
            { PairingMode.FemaleToFemale, StringTable.FToF },
            { PairingMode.MaleToMale, StringTable.MToM },
        };


        public IDictionary<AgeGroup, string> AgeGroupToDisplay => new Dictionary<AgeGroup, string>
        {
            { AgeGroup.None, StringTable.AgeNone },
            { AgeGroup.Teens, "13 - 17" },
            { AgeGroup.Twenties, "18 - 24" },
            { AgeGroup.Thirties, "25 - 34" },
            { AgeGroup.Forties, "35 - 49" },
            { AgeGroup.Fifties, "50+" },
        };

        /// <summary>
        /// Numbers of ten or more come back as a space followed by their decimal digits. A single
        /// digit is used as an index into ChineseNumbers, e.g. 3 yields the character at position
        /// 3.
        /// </summary>
        public string ToChineseNumber(int number)
        {
            if(number >= 10)
            {
                return " " + number;
            }
            return new string(number.ToString().Cast<char>().Select(x => ChineseNumbers[x - '0']).ToArray());
        }

        public readonly int[] ThemeColors = new int[]
        {
            FromArgb(255, 255, 107, 117),
            FromArgb(255, 139, 102, 139),
            FromArgb(255, 103, 153, 170),
            FromArgb(255, 67, 114, 170),
            FromArgb(255, 32, 87, 14),
            FromArgb(255, 237, 145, 33),
            FromArgb(255, 199, 63, 23),
            FromArgb(255, 218, 112, 214),
            FromArgb(255, 135, 159, 237),
            FromArgb(255, 80, 4, 28),
        }; 

        private static int FromArgb(byte a, byte r, byte g, byte b)
        {
            // Packs one byte per channel with alpha highest; with alpha 255 the sign bit is set,
            // so every ThemeColors entry is a negative int.
            return a << 24 | r << 16 | g << 8 | b;
        }

        private static void ToArgb(int color, out byte a, out byte r, out byte g, out byte b)
        {
            a = (byte)((color >> 24) & 255);
            r = (byte)((color >> 16) & 255);
            g = (byte)((color >> 8) & 255);
            b = (byte)(color & 255);
        }

        public readonly Dictionary<PlatformName, string> StoreLinks = new Dictionary<PlatformName, string>
        {
            { PlatformName.WindowsPhone, "http://www.windowsphone.com/s?appid=00000000-0000-0000-0000-000000000000" },
            { PlatformName.Windows, "http://apps.microsoft.com/windows/app/talk-to-someone/00000000-0000-0000-0000-000000000000" },
            { PlatformName.Android, "https://play.google.com/store/apps/details?id=net.talktosomeone" },
        };
        
        public string Normalize(CultureInfo value)
        {
            // Climbs parent cultures until it reaches a neutral culture or one whose parent is the
            // invariant culture; null input returns null.
            while(value != null)
            {
                if (value.IsNeutralCulture)
                {
                    break;
                }
                if (value.Parent == CultureInfo.InvariantCulture)
                {
                    break;
                }
                value = value.Parent;
            }
            if (value == null)
            {
                return null;
            }

            return value.Name;
        }
    }
}
