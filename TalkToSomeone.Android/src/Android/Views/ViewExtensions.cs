using System.Collections.Generic;
using Nine.Application;
using TalkToSomeone;

namespace Android.Views
{
	/// <summary>
	/// A view's data context is the item it shows, kept in its tag.
	/// </summary>
	public static class DataContextExtensions
	{
		/// <summary>
		/// Null when no data context is set or it is not a T.
		/// </summary>
		public static T GetDataContext<T>(this View view) where T : class
		{
			return view.GetTag<T>();
		}

		public static void SetDataContext<T>(this View view, T value)
		{
			view.SetTag(value);
		}
	}

	public static class MenuExtensions
	{
		/// <summary>
		/// Replaces the menu's items with one item per command, named after it; picking an item
		/// executes its command.
		/// </summary>
		public static void SetCommands(this IMenu menu, IEnumerable<Command> commands)
		{
			menu.Clear();
			foreach (var command in commands)
			{
				var c = command;
				menu.Add(c.Name).SetOnMenuItemClickListener(new ClickListener(() => c.Execute()));
			}
		}
	}
}
