// Stand-in for Mono.Android's Android.Views enums that the app names: gravity of a layout's
// content and an activity's soft-keyboard mode.
namespace Android.Views
{
    [System.Flags]
    public enum GravityFlags
    {
        Left = 3,
        Right = 5,
    }

    [System.Flags]
    public enum SoftInput
    {
        StateVisible = 4,
        AdjustResize = 16,
    }
}
