/*
 * Shows a full-screen pager over the static Images array, starting at SelectedImage. MakeView
 * supplies the ImageSwitcher with MyPhotoView instances. Each one sends touches first to a gesture
 * detector, then to PhotoViewAttacher for zoom and pan. A horizontal fling at minimum zoom moves
 * SelectedImage by one and slides in the neighbouring image.
 */
using System;
using Android.App;
using Uri = Android.Net.Uri;
using Android.OS;
using Android.Widget;
using UK.CO.Senab.Photoview;
using Android.Views;
using Android.Content;
using Java.Net;

namespace TalkToSomeone
{
	[Activity(Label = "@string/appdisplayname", Icon = "@drawable/icon")]
	public class ImageViewerActivity : BaseActivity, ViewSwitcher.IViewFactory
	{
		public static int SelectedImage{ get; set;}
		public static string[] Images{ get; set; }

		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);
			ActionBar.SetDisplayHomeAsUpEnabled (true);
			SetContentView (Resource.Layout.imageviewer);
			this.switcher = FindViewById<ImageSwitcher> (Resource.Id.view_switcher);
			this.switcher.SetFactory (this);
			// Images must be set, and SelectedImage must be within its bounds, before the activity
			// starts.
			this.switcher.SetImageURI (Uri.Parse (ImageViewerActivity.Images [ImageViewerActivity.SelectedImage]));
		}

		private ImageSwitcher switcher;

		public void ShowNext ()
		{
			// With 3 images the last index is 2, so at index 2 nothing happens. The index is
			// incremented before it is read.
			if (ImageViewerActivity.SelectedImage < ImageViewerActivity.Images.Length - 1) {
				this.switcher.SetInAnimation (this, Resource.Animation.slide_in_right);
				this.switcher.SetOutAnimation (this, Resource.Animation.slide_out_left);
				this.switcher.SetImageURI (Uri.Parse (ImageViewerActivity.Images [++ImageViewerActivity.SelectedImage]));
				var view = (MyPhotoView)switcher.CurrentView;
				// CurrentView holds the new image. Resetting its scale keeps zoom from carrying
				// over and lets the next fling pass OnFling's scale check.
				view.Attacher.SetScale (view.Attacher.MinimumScale, false);
			}
		}

		public void ShowPrevious ()
		{
			if (ImageViewerActivity.SelectedImage > 0) {
				this.switcher.SetInAnimation (this, Resource.Animation.slide_in_left);
				this.switcher.SetOutAnimation (this, Resource.Animation.slide_out_right);
				this.switcher.SetImageURI (Uri.Parse (ImageViewerActivity.Images [--ImageViewerActivity.SelectedImage]));
				var view = (MyPhotoView)switcher.CurrentView;
				view.Attacher.SetScale (view.Attacher.MinimumScale, false);
			}
		}

		public View MakeView ()
		{
			return new MyPhotoView (this) {
				LayoutParameters = new FrameLayout.LayoutParams (
					ViewGroup.LayoutParams.MatchParent, 
					ViewGroup.LayoutParams.MatchParent)
			};
		}

		private class MyPhotoView : ImageView, View.IOnTouchListener
		{
			public GestureDetector Guesture;
			public PhotoViewAttacher Attacher;

			public MyPhotoView (Android.Content.Context context) : base(context)
			{
				SetScaleType (ImageView.ScaleType.CenterInside);
				Attacher = new PhotoViewAttacher (this);

				Guesture = new GestureDetector (new GestureListener {
					Attacher = Attacher,
					Viewer = context as ImageViewerActivity
				});

				SetOnTouchListener (this);
			}

			public bool OnTouch (View v, MotionEvent e)
			{
				// Events the detector does not consume go to the attacher for pinch zoom and
				// panning.
				if (Guesture.OnTouchEvent (e))
					return true;

				return this.Attacher.OnTouch (v, e);
			}
		}

		private class GestureListener : GestureDetector.SimpleOnGestureListener
		{
			public ImageViewerActivity Viewer;
			public PhotoViewAttacher Attacher;

			public override bool OnDown (MotionEvent e)
			{
				// Returning false lets the down event fall through to the attacher.
				return false;
			}

			public override bool OnFling (MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
			{
				// A fling while zoomed more than 0.1 past minimum scale is left unhandled, so it
				// pans the image instead of paging.
				if (Math.Abs (Attacher.Scale - Attacher.MinimumScale) > 0.1f)
					return false;

				var threshold = 2000;
				// Velocity is in pixels per second. A leftward fling of -2500 shows the next
				// image, and a rightward one of 2500 shows the previous.
				if (velocityX < -threshold) {
					Viewer.ShowNext ();
					return true;
				} else if (velocityX > threshold) {
					Viewer.ShowPrevious ();
					return true;
				}

				return false;
			}
		}
	}
}
