/*
 * Wraps a ThemeImage for display by fetching its background from content-addressable storage
 * during construction and publishing the result as BackgroundUri.
 */
using System;
using Nine.Service;
using Nine.Service.Messaging;
using Nine.Storage;

namespace TalkToSomeone.ViewModels
{
	public class ThemeImageViewModel : ViewModel<ThemeImage>
	{
		string backgroundUri;
		public string BackgroundUri
		{
			get { return backgroundUri; }
			set {
				if (string.Equals(backgroundUri, value, StringComparison.Ordinal))
					return;

				backgroundUri = value;
				OnPropertyChanged ("BackgroundUri");
			}
		}

		public ThemeImageViewModel (ThemeImage data, IStorage storage, IContentAddressableStorage blob)
			: base (data, storage)
		{
			Load (blob);
		}

		void Load (IContentAddressableStorage blob)
		{
			// The download runs asynchronously inside ExceptionHandler.Try. The constructor
			// returns before BackgroundUri is set, and bound views learn the value through
			// PropertyChanged.
			ExceptionHandler.Try (async () => {
				BackgroundUri = await blob.Download (Data.Background);
			}); 
		}
	}
}
