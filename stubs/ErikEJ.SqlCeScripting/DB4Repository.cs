// Stand-in for ErikEJ.SqlCeScripting.DB4Repository (runs SQL scripts against a SQL Server Compact 4.0 file).
// A script is split at its "GO" separator lines and each batch is run as one command on a
// System.Data.SqlServerCe stand-in connection.
using System;
using System.Data.SqlServerCe;
using System.Text.RegularExpressions;

namespace ErikEJ.SqlCeScripting
{
    public sealed class DB4Repository : IDisposable
    {
        private readonly SqlCeConnection connection;

        public DB4Repository(string connectionString)
        {
            connection = new SqlCeConnection(connectionString);
            connection.Open();
        }

        public void ExecuteSql(string script)
        {
            var command = connection.CreateCommand();
            foreach (var batch in Regex.Split(script ?? string.Empty, @"^\s*GO\s*;?\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
            {
                if (batch.Trim().Length == 0)
                {
                    continue;
                }

                command.CommandText = batch;
                command.ExecuteNonQuery();
            }
        }

        public void Dispose()
        {
            connection.Dispose();
        }
    }
}
