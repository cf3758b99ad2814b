// Stand-in for Mono.Android's Java.IO.File: a path on the device, handed on to System.IO.
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        readonly string _path;

        public File(string pathname)
        {
            // The path is kept exactly as given, whereas Java's File normalizes it on construction
            // by dropping duplicate and trailing separators, so Path and ToString can differ from
            // Java's.
            _path = pathname;
        }

        public string Path => _path;

        /// <summary>
        /// GetFullPath also collapses "." and ".." segments, which Java's getAbsolutePath leaves in
        /// place.
        /// </summary>
        public string AbsolutePath => System.IO.Path.GetFullPath(_path);

        public string Name => System.IO.Path.GetFileName(_path.TrimEnd('/'));

        public bool IsDirectory => Directory.Exists(_path);

        public bool Exists() => System.IO.File.Exists(_path) || Directory.Exists(_path);

        /// <summary>Creates the folder and any missing parents; false if nothing was made.</summary>
        public bool Mkdirs()
        {
            if (Exists())
                return false;
            try
            {
                Directory.CreateDirectory(_path);
                return true;
            }
            catch (System.Exception e) when (e is System.IO.IOException || e is System.UnauthorizedAccessException)
            {
                return false;
            }
        }

        /// <summary>Deletes a file or an empty folder; false if it could not.</summary>
        public bool Delete()
        {
            try
            {
                if (System.IO.File.Exists(_path))
                {
                    System.IO.File.Delete(_path);
                    return true;
                }
                if (Directory.Exists(_path) && !Directory.EnumerateFileSystemEntries(_path).Any())
                {
                    Directory.Delete(_path);
                    return true;
                }
                return false;
            }
            catch (System.Exception e) when (e is System.IO.IOException || e is System.UnauthorizedAccessException)
            {
                return false;
            }
        }

        public bool RenameTo(File dest)
        {
            try
            {
                if (System.IO.File.Exists(_path))
                    System.IO.File.Move(_path, dest._path, true);
                else if (Directory.Exists(_path))
                    Directory.Move(_path, dest._path);
                else
                    return false;
                return true;
            }
            catch (System.Exception e) when (e is System.IO.IOException || e is System.UnauthorizedAccessException)
            {
                return false;
            }
        }

        /// <summary>The folder's entries; null when this is not a folder.</summary>
        public File[] ListFiles() =>
            Directory.Exists(_path) ? Directory.EnumerateFileSystemEntries(_path).Select(p => new File(p)).ToArray() : null;

        public Task<File[]> ListFilesAsync() => Task.Run(ListFiles);

        public override string ToString() => _path;
    }
}
