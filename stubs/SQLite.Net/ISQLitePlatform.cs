/*
 * Stand-in for SQLite.Net-PCL's platform interface, which no registry here serves. The app only
 * passes a platform object along to its SQLite storage, which runs on Microsoft.Data.Sqlite and
 * its bundled native SQLite, so the interface has no members.
 */
namespace SQLite.Net.Interop
{
    public interface ISQLitePlatform
    {
    }
}
