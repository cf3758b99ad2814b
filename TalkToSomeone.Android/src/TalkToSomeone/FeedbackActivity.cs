/*
 * Feedback form: the send button is enabled only while the message box has text. A click passes
 * the message and the optional email to the profile view model and closes the screen.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;

namespace TalkToSomeone
{
	[Activity(
		Theme = "@style/App.Theme",
		Icon = "@drawable/icon",
		WindowSoftInputMode = SoftInput.AdjustResize | SoftInput.StateVisible,
		ScreenOrientation = ScreenOrientation.Portrait)]
	public class FeedbackActivity : BaseActivity
	{
		/// <summary>
		/// Read when the activity is constructed, so AppState.Instance must already be set by the
		/// launcher.
		/// </summary>
		readonly ProfileViewModel _profile = AppState.Instance.Profile;

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			SetContentView(Resource.Layout.FeedbackActivity);

			FindViewById<TextView>(Resource.Id.text).Text = StringTable.FeedbackHint;
			FindViewById<TextView>(Resource.Id.email).Hint = $"{StringTable.Email}({StringTable.Optional})";
			FindViewById<Button>(Resource.Id.button).SetText(StringTable.Send, TextView.BufferType.Normal);

			FindViewById<TextView>(Resource.Id.texteditor).TextChanged += (sender, e) =>
			{
				// An empty message disables sending; the email field does not affect it.
				FindViewById<Button>(Resource.Id.button).Enabled = !String.IsNullOrEmpty(FindViewById<TextView>(Resource.Id.texteditor).Text);
			};

			FindViewById<Button>(Resource.Id.button).Click += (sender, e) =>
			{
				_profile.SendFeedback(FindViewById<TextView>(Resource.Id.texteditor).Text, FindViewById<TextView>(Resource.Id.email).Text);
				// Closes right after handing off the feedback, without waiting for a result.
				Finish();
			};
		}
	}
}
