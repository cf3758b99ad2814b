/*
 * Stand-in for the PCLStorage package, which no registry here serves: the calls the app makes on
 * FileSystem.Current.LocalStorage, done with System.IO. The local storage folder is the app's
 * files folder, the user's personal folder (HOME), as on Xamarin.Android.
 */
using System;
using System.IO;
using System.Threading.Tasks;

namespace PCLStorage
{
    public enum CreationCollisionOption
    {
        GenerateUniqueName,
        ReplaceExisting,
        FailIfExists,
        OpenIfExists,
    }

    public enum ExistenceCheckResult
    {
        NotFound,
        FileExists,
        FolderExists,
    }

    public interface IFile
    {
        string Path { get; }
    }

    public interface IFolder
    {
        string Path { get; }
        Task<ExistenceCheckResult> CheckExistsAsync(string name);
        Task<IFolder> CreateFolderAsync(string name, CreationCollisionOption option);
        Task<IFile> CreateFileAsync(string name, CreationCollisionOption option);
        Task<IFolder> GetFolderAsync(string name);
        Task DeleteAsync();
    }

    public interface IFileSystem
    {
        IFolder LocalStorage { get; }
    }

    public static class FileSystem
    {
        public static IFileSystem Current { get; } = new LocalFileSystem();

        class LocalFileSystem : IFileSystem
        {
            // On .NET (unlike Xamarin.Android) Personal is $HOME/Documents, or "" when missing;
            // UserProfile is HOME.
            public IFolder LocalStorage => new Folder(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile));
        }
    }

    /// <summary>
    /// Every call completes before it returns, so callers that block on a task cannot deadlock.
    /// </summary>
    class Folder : IFolder
    {
        public string Path { get; }

        public Folder(string path)
        {
            Path = path;
        }

        string Combine(string name) => System.IO.Path.Combine(Path, name);

        public Task<ExistenceCheckResult> CheckExistsAsync(string name)
        {
            var path = Combine(name);
            var result = Directory.Exists(path) ? ExistenceCheckResult.FolderExists
                       : File.Exists(path) ? ExistenceCheckResult.FileExists
                       : ExistenceCheckResult.NotFound;
            return Task.FromResult(result);
        }

        public Task<IFolder> CreateFolderAsync(string name, CreationCollisionOption option)
        {
            var path = Unique(Combine(name), option, Directory.Exists);
            if (option == CreationCollisionOption.ReplaceExisting && Directory.Exists(path))
                Directory.Delete(path, true);
            Directory.CreateDirectory(path);
            return Task.FromResult<IFolder>(new Folder(path));
        }

        public Task<IFile> CreateFileAsync(string name, CreationCollisionOption option)
        {
            var path = Unique(Combine(name), option, File.Exists);
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(path));
            if (option == CreationCollisionOption.ReplaceExisting || !File.Exists(path))
                File.Create(path).Dispose();
            return Task.FromResult<IFile>(new FileItem(path));
        }

        public Task<IFolder> GetFolderAsync(string name)
        {
            var path = Combine(name);
            if (!Directory.Exists(path))
                throw new DirectoryNotFoundException(path);
            return Task.FromResult<IFolder>(new Folder(path));
        }

        public Task DeleteAsync()
        {
            Directory.Delete(Path, true);
            return Task.FromResult(0);
        }

        static string Unique(string path, CreationCollisionOption option, Func<string, bool> exists)
        {
            if (!exists(path))
                return path;
            if (option == CreationCollisionOption.FailIfExists)
                throw new IOException(path + " exists");
            if (option != CreationCollisionOption.GenerateUniqueName)
                return path;
            // The number goes after the whole name, so a taken "log.txt" becomes "log.txt (2)".
            // PCLStorage puts a file's number before its extension instead, giving "log (2).txt".
            for (var i = 2; ; i++)
            {
                var candidate = path + " (" + i + ")";
                if (!exists(candidate))
                    return candidate;
            }
        }

        class FileItem : IFile
        {
            public string Path { get; }
            public FileItem(string path) { Path = path; }
        }
    }
}
