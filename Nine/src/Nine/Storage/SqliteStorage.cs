/*
 * Keeps each value as the bytes its formatter writes, in an Items table keyed by text inside the
 * SQLite file at the given path. Every call goes through Execute, which opens a new connection,
 * binds the parameters, runs one command and closes the connection, all under a lock on the
 * formatter. The work is therefore done before the returned task is handed back, and calls that
 * share a formatter object run one at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Microsoft.Data.Sqlite;
using Nine.Formatting;
using SQLite.Net.Interop;

namespace Nine.Storage
{
    /// <summary>
    /// One SQLite file per type: a table of keys and their formatted values.
    /// </summary>
    public class SqliteStorage<T> : IStorage<T>
    {
        readonly string _connectionString;
        readonly IFormatter _formatter;

        public SqliteStorage(string path, ISQLitePlatform platform, IFormatter formatter)
        {
            _formatter = formatter;
            _connectionString = new SqliteConnectionStringBuilder { DataSource = path }.ToString();
            // The table is created at construction. IF NOT EXISTS lets many instances open the
            // same file.
            Execute(c => c.ExecuteNonQuery(), "CREATE TABLE IF NOT EXISTS Items (Key TEXT PRIMARY KEY, Value BLOB)");
        }

        public Task<T> Get(string key)
        {
            // With no matching row, ExecuteScalar gives null, and "as byte[]" keeps it null, so
            // the result is default(T).
            var bytes = Execute(c => c.ExecuteScalar(), "SELECT Value FROM Items WHERE Key = $key", ("$key", key)) as byte[];
            return Task.FromResult(bytes == null ? default(T) : Read(bytes));
        }

        public Task<IEnumerable<T>> Range(string minKey, string maxKey, int? count = null)
        {
            // A NULL $min or $max switches that bound off. SQLite treats LIMIT -1 as no limit,
            // which is what a null count maps to.
            var sql = "SELECT Value FROM Items WHERE ($min IS NULL OR Key >= $min) AND ($max IS NULL OR Key < $max) ORDER BY Key LIMIT $count";
            // The reader is drained inside the callback because the connection is disposed as soon
            // as Execute returns.
            var values = Execute(c =>
            {
                var result = new List<T>();
                using (var reader = c.ExecuteReader())
                {
                    while (reader.Read())
                        result.Add(Read((byte[])reader[0]));
                }
                return result;
            }, sql, ("$min", string.IsNullOrEmpty(minKey) ? null : minKey), ("$max", string.IsNullOrEmpty(maxKey) ? null : maxKey), ("$count", count ?? -1));
            return Task.FromResult<IEnumerable<T>>(values);
        }

        public Task<bool> Add(string key, T value)
        {
            // INSERT OR IGNORE changes no row when the key exists, so rows > 0 is the "added"
            // answer.
            var rows = Execute(c => c.ExecuteNonQuery(), "INSERT OR IGNORE INTO Items (Key, Value) VALUES ($key, $value)", ("$key", key), ("$value", Write(value)));
            return Task.FromResult(rows > 0);
        }

        public Task Put(string key, T value)
        {
            // OR REPLACE overwrites the row of an existing key, or inserts a new one.
            Execute(c => c.ExecuteNonQuery(), "INSERT OR REPLACE INTO Items (Key, Value) VALUES ($key, $value)", ("$key", key), ("$value", Write(value)));
            return Task.FromResult(0);
        }

        public Task<bool> Delete(string key)
        {
            // No row is deleted when the key is absent, so the answer is false.
            var rows = Execute(c => c.ExecuteNonQuery(), "DELETE FROM Items WHERE Key = $key", ("$key", key));
            return Task.FromResult(rows > 0);
        }

        byte[] Write(T value)
        {
            var stream = new MemoryStream();
            _formatter.WriteTo(value, stream);
            // ToArray copies every byte written, whatever the stream's position.
            return stream.ToArray();
        }

        T Read(byte[] bytes) => (T)_formatter.ReadFrom(typeof(T), new MemoryStream(bytes));

        TResult Execute<TResult>(Func<SqliteCommand, TResult> run, string sql, params (string Name, object Value)[] parameters)
        {
            // Locking on the formatter also serializes other instances and other code that lock
            // the same formatter object.
            lock (_formatter)
            {
                using (var connection = new SqliteConnection(_connectionString))
                {
                    connection.Open();
                    using (var command = connection.CreateCommand())
                    {
                        command.CommandText = sql;
                        foreach (var p in parameters)
                            command.Parameters.AddWithValue(p.Name, p.Value ?? DBNull.Value);
                        // run must finish all its use of the command here, since the connection
                        // closes right after.
                        return run(command);
                    }
                }
            }
        }
    }
}
