/*
 * Implements file storage on Android with Java.IO file objects and resolves every relative name
 * under the app's private files directory. Listing walks a folder tree recursively, starting one
 * task per subfolder, and collects only file names into one shared list. Reading and writing
 * return streams that wrap Java file streams, and the caller is left to dispose them. A read of a
 * missing file gives a null stream. Deletes and renames complete without reporting whether
 * anything changed.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;
using Android.Runtime;

namespace Nine.Storage
{
    public class FileStorage : IFileStorage
    {
        public async Task<IEnumerable<string>> ListFilesAsync(string directoryName)
        {
            var folderName = GetFilePath(directoryName);
            using (var folder = new Java.IO.File(folderName))
            {
                var result = new List<string>();
                await ListFilesAsync(folder, result);
                return result;
            }
        }

        /// <summary>
        /// Subfolders are walked as parallel tasks that may finish in any order, so results come
        /// back unordered and additions to the shared list are locked.
        /// </summary>
        async Task ListFilesAsync(Java.IO.File folder, List<string> result)
        {
            Java.IO.File[] files = null;
            try
            {
                // A folder that cannot be listed gives null or a FileNotFoundException; either
                // ends the walk for that folder with nothing added.
                files = await folder.ListFilesAsync();
            }
            catch (Java.IO.FileNotFoundException)
            {
            }
            if (files == null)
            {
                return;
            }
            lock (result)
                result.AddRange(files.Where(x => !x.IsDirectory).Select(x => x.Name));
            await Task.WhenAll(files.Where(x => x.IsDirectory).Select(x => ListFilesAsync(x, result)));
        }

        public Task<Stream> ReadFileAsync(string filename)
        {
            try
            {
                // The file opens synchronously. A missing file gives a completed task holding null
                // rather than a faulted task.
                return Task.FromResult((Stream)new InputStreamInvoker(new Java.IO.FileInputStream(GetFilePath(filename))));
            }
            catch (Java.IO.FileNotFoundException)
            {
                return Task.FromResult((Stream)null);
            }
        }

        public Task<Stream> WriteFileAsync(string filename)
        {
            var dest = GetFilePath(filename);
            using (var folder = new Java.IO.File(Path.GetDirectoryName(dest)))
            {
                // Mkdirs creates any missing parent folders so the FileOutputStream can open. The
                // output stream replaces the contents of an existing file.
                folder.Mkdirs();
                return Task.FromResult((Stream)new OutputStreamInvoker(new Java.IO.FileOutputStream(dest)));
            }
        }

        public Task DeleteFileAsync(string filename)
        {
            try
            {
                using (var file = new Java.IO.File(GetFilePath(filename)))
                {
                    // Delete returns false rather than throwing when the file is absent, and that
                    // result is not used.
                    file.Delete();
                }
                return Task.FromResult(0);
            }
            catch (Java.IO.FileNotFoundException)
            {
                return Task.FromResult(0);
            }
        }

        public Task RenameAsync(string filename, string desiredName)
        {
            try
            {
                using (var file = new Java.IO.File(GetFilePath(filename)))
                using (var newFile = new Java.IO.File(GetFilePath(desiredName)))
                {
                    // RenameTo reports failure by returning false, which is discarded here, so the
                    // task completes either way.
                    file.RenameTo(newFile);
                }
                return Task.FromResult(0);
            }
            catch (Java.IO.FileNotFoundException)
            {
                return Task.FromResult(0);
            }
        }

        string GetFilePath(string filename)
        {
            // Backslashes become forward slashes first; a name that then starts with "/" is used
            // as it is.
            filename = filename.Replace("\\", "/");
            if (Path.IsPathRooted(filename))
            {
                return filename;
            }
            // Example: "chat\a.txt" becomes "chat/a.txt" and then FilesDir + "/chat/a.txt".
            return global::Android.App.Application.Context.FilesDir.AbsolutePath + "/" + filename;
        }
    }
}
