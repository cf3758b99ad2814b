/*
 * Extends IView with a generic method that updates the view from a typed value.
 */
namespace Nine.Application
{
    public interface IView<T> : IView
    {
        void UpdateView(T value);
    }
}
