// Stand-in for EntityFramework.BulkInsert.SqlServerCe (the SQL Server Compact bulk insert provider).
// Without the Compact engine the rows are inserted the ordinary Entity Framework way: added to the
// context's set and saved in one SaveChanges.
using System.Collections.Generic;
using System.Data.Entity;
using EntityFramework.BulkInsert.Providers;

namespace EntityFramework.BulkInsert.SqlServerCe
{
    public class SqlCeBulkInsertProvider : IEfBulkInsertProvider
    {
        public void Run<T>(DbContext context, IEnumerable<T> entities)
            where T : class
        {
            context.Set<T>().AddRange(entities);
            context.SaveChanges();
        }
    }
}
