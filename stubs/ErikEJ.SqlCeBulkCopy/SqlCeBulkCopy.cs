// Stand-in for ErikEJ.SqlCe.SqlCeBulkCopy (bulk copy of a DataTable into a SQL Server Compact table).
// The engine is the System.Data.SqlServerCe stand-in: each row becomes one parameterised INSERT
// command on a SqlCeConnection, so the copy does what the real one does against a database that
// holds no data here.
using System;
using System.Data;
using System.Data.SqlServerCe;
using System.Linq;

namespace ErikEJ.SqlCe
{
    public sealed class SqlCeBulkCopy : IDisposable
    {
        private readonly string connectionString;

        public SqlCeBulkCopy(string connectionString)
        {
            this.connectionString = connectionString;
        }

        public string DestinationTableName { get; set; }

        public void WriteToServer(DataTable table)
        {
            if (string.IsNullOrEmpty(DestinationTableName))
            {
                throw new InvalidOperationException("DestinationTableName is not set.");
            }

            var columns = table.Columns.Cast<DataColumn>().ToList();
            var commandText = "INSERT INTO [" + DestinationTableName + "] (" +
                              string.Join(", ", columns.Select(c => "[" + c.ColumnName + "]")) + ") VALUES (" +
                              string.Join(", ", columns.Select((c, i) => "@p" + i)) + ")";

            using (var connection = new SqlCeConnection(connectionString))
            {
                connection.Open();
                using (var transaction = connection.BeginTransaction())
                {
                    var command = connection.CreateCommand();
                    command.Transaction = transaction;
                    command.CommandText = commandText;
                    foreach (DataRow row in table.Rows)
                    {
                        command.Parameters.Clear();
                        for (var i = 0; i < columns.Count; i++)
                        {
                            command.Parameters.Add(new SqlCeParameter("@p" + i, row[i]));
                        }

                        command.ExecuteNonQuery();
                    }

                    transaction.Commit();
                }
            }
        }

        public void Dispose()
        {
        }
    }
}
