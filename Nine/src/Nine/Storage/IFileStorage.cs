/*
 * Asynchronous file storage contract that lists a directory's files, opens read and write streams
 * by name, and deletes and renames files.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace Nine.Storage
{
    public interface IFileStorage
    {
        Task<IEnumerable<string>> ListFilesAsync(string directoryName);
        Task<Stream> ReadFileAsync(string filename);
        Task<Stream> WriteFileAsync(string filename);
        Task DeleteFileAsync(string filename);
        Task RenameAsync(string filename, string desiredName);
    }
}
