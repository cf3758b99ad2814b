/*
 * Defines two fixed colour palettes and a static Current that points at one of them. Colours are
 * held as packed uint values. ProfileViewModel swaps Current by reference when the profile's theme
 * changes.
 */
namespace TalkToSomeone
{
    public class AppTheme
    {
        public bool IsLight;
        public uint BrandColor;
        public uint BackgroundColor;
        public uint BackgroundSubtleColor;
        public uint TextColor;
        public uint TextSubtleColor;
        public uint TextInvertColor;

        /// <summary>
        /// Light and Dark are shared instances, so changing a field changes the palette for every
        /// user of it.
        /// </summary>
        public static readonly AppTheme Light = new AppTheme
        {
            IsLight = true,
            BrandColor = 0xFFFE6B75,
            BackgroundColor = 0xFFFFFFFF,
            BackgroundSubtleColor = 0xFFEDEDF1,
            TextColor = 0xFF666666,
            TextSubtleColor = 0xFF828282,
            TextInvertColor = 0xFF828282,
        };

        public static readonly AppTheme Dark = new AppTheme
        {
            IsLight = false,
            BrandColor = 0xFFFE6B75,
            BackgroundColor = 0xFF191D21,
            BackgroundSubtleColor = 0xFF22282D,
            TextColor = 0xFFD1D1D1,
            TextSubtleColor = 0xFFA5A5A5,
            TextInvertColor = 0xFF4C4C4C,
        };

        // The theme in use
        public static AppTheme Current = Light;
    }
}
