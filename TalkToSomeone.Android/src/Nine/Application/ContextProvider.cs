/*
 * Stores one shared, replaceable delegate that returns a Context.
 */
namespace Nine.Application
{
    using System;
    using Android.Content;

    public static class ContextProvider
	{
		/// <summary>
		/// Null until set, so invoking it earlier throws.
		/// </summary>
		public static Func<Context> Current { get; set; }
	}
}
