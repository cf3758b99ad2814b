// Stand-in for SQLite.Net-PCL's Android platform (SQLite.Net.Platform.XamarinAndroid): the
// platform object the app hands its SQLite storage. The storage runs on Microsoft.Data.Sqlite,
// so the platform has nothing more to give (SQLite.Net.Interop.ISQLitePlatform has no members).
using SQLite.Net.Interop;

namespace SQLite.Net.Platform.XamarinAndroid
{
    public class SQLitePlatformAndroid : ISQLitePlatform
    {
    }
}
