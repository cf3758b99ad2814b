using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Nine.Application;

namespace TalkToSomeone
{
	/// <summary>
	/// Base of the app's screens: tracks the screen on top (Current, Activity), gives each screen a
	/// Binding that ends with it, and lets a screen swap the action bar for a layout of its own.
	/// </summary>
	public class BaseActivity : Activity
	{
		/// <summary>
		/// Rows below the last visible one that still count as being at the bottom of a list.
		/// </summary>
		const int NearBottomRows = 5;

		int? _actionBarLayout;

		/// <summary>
		/// The screen on top, used for dialogs and to start screens; other activities (login,
		/// splash) set it too.
		/// </summary>
		public static Context Current { get; set; }

		/// <summary>
		/// The BaseActivity on top; null once it is destroyed.
		/// </summary>
		public static Activity Activity { get; private set; }

		protected Binding Binding { get; } = new Binding();

		protected ProfileViewModel Profile
		{
			get { return AppState.Instance.Profile; }
		}

		/// <summary>
		/// The view shown in place of the action bar's title, set by ReplaceActionBarWith.
		/// </summary>
		public View ActionBarView { get; private set; }

		/// <summary>
		/// Banner and splash ads were asked for. No ad view is bound from the ad SDK, so nothing
		/// more is shown.
		/// </summary>
		public bool BannerAdsEnabled { get; private set; }

		public bool SplashAdsEnabled { get; private set; }

		/// <summary>
		/// True when the screen's list shows its last rows, or the screen has no list.
		/// </summary>
		public bool IsNearBottom
		{
			get
			{
				var list = FindList(Window.DecorView);
				return list == null || list.Count - (list.LastVisiblePosition + 1) < NearBottomRows;
			}
		}

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			Current = this;
			Activity = this;
		}

		protected override void OnResume()
		{
			base.OnResume();
			Current = this;
			Activity = this;
		}

		protected override void OnDestroy()
		{
			Binding.Unsubscribe();
			if (Activity == this)
				Activity = null;
			if (Current == this)
				Current = Application.Context;
			base.OnDestroy();
		}

		protected void EnableBannerAds()
		{
			BannerAdsEnabled = true;
		}

		protected void EnableSplashAds()
		{
			SplashAdsEnabled = true;
		}

		/// <summary>
		/// Shows the layout in place of the action bar's title, or the title again for null. The
		/// layout is inflated and set up once, until a different one is asked for. Returns whether
		/// a layout is shown.
		/// </summary>
		protected bool ReplaceActionBarWith(int? layout, Action<View> setup)
		{
			if (layout == _actionBarLayout)
				return layout != null;

			_actionBarLayout = layout;
			if (layout == null)
			{
				ActionBar.SetDisplayShowCustomEnabled(false);
				ActionBar.SetCustomView(null);
				ActionBarView = null;
				return false;
			}

			ActionBarView = LayoutInflater.Inflate(layout.Value, null);
			setup?.Invoke(ActionBarView);
			ActionBar.SetCustomView(ActionBarView);
			ActionBar.SetDisplayShowCustomEnabled(true);
			return true;
		}

		static ListView FindList(View view)
		{
			var list = view as ListView;
			if (list != null)
				return list;
			var group = view as ViewGroup;
			if (group == null)
				return null;
			for (var i = 0; i < group.ChildCount; i++)
			{
				list = FindList(group.GetChildAt(i));
				if (list != null)
					return list;
			}
			return null;
		}
	}
}
