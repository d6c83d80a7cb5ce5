// Replacement for the SQL Anywhere provider (iAnywhere.Data.SQLAnywhere), which is not served: the
// members that the parts call, over a SQLite file through Mono.Data.Sqlite. The connection string's
// DBF names the database file; the SQL Anywhere date forms the queries use are turned into SQLite's.
using System;
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace iAnywhere.Data.SQLAnywhere
{
    /// <summary>
    /// A connection to the company database file that the connection string's DBF names; its other
    /// keys (UID, PWD, ENG, Pooling, ...) are accepted and not needed here.
    /// </summary>
    public sealed class SAConnection : IDisposable
    {
        private readonly SqliteConnection _connection;

        public SAConnection(string connectionString)
        {
            DbConnectionStringBuilder keys = new DbConnectionStringBuilder { ConnectionString = connectionString };
            object file;
            if (!keys.TryGetValue("DBF", out file) || string.IsNullOrEmpty(file as string))
            {
                throw new ArgumentException("The connection string names no database file (DBF).");
            }
            _connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = (string)file }.ConnectionString);
        }

        public ConnectionState State
        {
            get { return _connection.State; }
        }

        public void Open()
        {
            _connection.Open();
        }

        public void Close()
        {
            _connection.Close();
        }

        public SACommand CreateCommand()
        {
            return new SACommand(_connection.CreateCommand());
        }

        public void Dispose()
        {
            _connection.Dispose();
        }
    }

    /// <summary>
    /// A statement in SQL Anywhere's dialect, run by SQLite once its date forms are rewritten.
    /// </summary>
    public sealed class SACommand : IDisposable
    {
        /// <summary>
        /// "current date" and "Today()", each with an optional "+ n" or "- n" days.
        /// </summary>
        private static readonly Regex DateForm = new Regex(@"(?:\bcurrent\s+date\b|\btoday\s*\(\s*\*?\s*\))(?:\s*([+-])\s*(\d+))?", RegexOptions.IgnoreCase);

        private readonly SqliteCommand _command;

        internal SACommand(SqliteCommand command)
        {
            _command = command;
        }

        public string CommandText { get; set; }

        public IDataReader ExecuteReader(CommandBehavior behavior)
        {
            _command.CommandText = ToSqlite(CommandText);
            return _command.ExecuteReader(behavior);
        }

        public int ExecuteNonQuery()
        {
            _command.CommandText = ToSqlite(CommandText);
            return _command.ExecuteNonQuery();
        }

        public void Dispose()
        {
            _command.Dispose();
        }

        /// <summary>
        /// Today's local date as SQLite's 'YYYY-MM-DD' text, the form the company tables keep dates in.
        /// </summary>
        private static string ToSqlite(string sql)
        {
            return DateForm.Replace(sql, m => m.Groups[1].Success
                ? "date('now','localtime','" + m.Groups[1].Value + m.Groups[2].Value + " days')"
                : "date('now','localtime')");
        }
    }
}
