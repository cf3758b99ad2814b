/*
 * Views receive change notices through UpdateView; IView uses the ViewChange flags.
 */
namespace TalkToSomeone
{
    public interface IView<T>
    {
        void UpdateView(T change);
    }

    public interface IView : IView<ViewChange>
    {
    }

    [System.Flags]
    public enum ViewChange : uint
    {
        None = 0,
        Default = 1 << 0,
        Theme = 1 << 1,
        Language = 1 << 2,
        Collection = 1 << 3,
        /// <summary>
        /// All sets all 32 bits, so it contains every flag.
        /// </summary>
        All = 0xFFFFFFFF
    }
}
