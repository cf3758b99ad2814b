// Stand-in for the Resource classes that Xamarin.Android generates into the Android builds of
// the app's libraries (ModernHttpClient, PCLStorage, SQLite.Net's Android platform). The app's
// Resource.UpdateIdValues copies the app's numbers for the libraries' resources into them
// (Android.Runtime.ResourceIdManager runs it).
namespace ModernHttpClient
{
    public partial class Resource
    {
        public partial class String
        {
            public static int library_name;
        }
    }
}

namespace PCLStorage
{
    public partial class Resource
    {
        public partial class String
        {
            public static int ApplicationName;
            public static int Hello;
        }
    }
}

namespace SQLite.Net.Platform.XamarinAndroid
{
    public partial class Resource
    {
        public partial class String
        {
            public static int ApplicationName;
            public static int Hello;
        }
    }
}
