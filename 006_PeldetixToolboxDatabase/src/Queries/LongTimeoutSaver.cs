/*
 * Runs an Entity Framework save again when SQL Server Compact reports a lock timeout. Each attempt
 * runs under one static lock, so saves made through this class never overlap inside the process.
 * An UpdateException caused by SqlCeLockTimeoutException leads to an immediate retry with no
 * delay. Any other UpdateException is wrapped in a plain Exception. SaveAsync runs the same
 * synchronous loop on a thread-pool task.
 */
#define CODE_ANALYSIS

namespace Peldetix.Toolbox.Database.Queries
{
    using System;
    using System.Data.Entity.Core;
    using System.Data.SqlServerCe;
    using System.Threading.Tasks;

    public static class LongTimeoutSaver
    {
        /// <summary>
        /// Highest number of lock timeouts that are retried.
        /// </summary>
        private const int MAX_SAVE_INVOKE_COUNT = 200;

        private static readonly object mLock = new object();

        public static int Save(ToolboxDatabaseEntities context)
        {
            return Save(context.SaveChanges);
        }

        /// <summary>
        /// The SuppressMessage attribute is conditional on the CODE_ANALYSIS symbol, which is why
        /// the symbol is defined at the top of the file.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2200:RethrowToPreserveStackDetails")]
        public static int Save(Func<int> saveAction)
        {
            // After 200 lock timeouts the loop ends and the last lock timeout is wrapped and thrown.
            UpdateException lastLockException = null;
            int exceptionCount = 0;
            bool invokeSaveAction = true;
            int saveResult = 0;
            do
            {
                try
                {
                    lock (mLock)
                    {
                        saveResult = saveAction.Invoke();
                    }

                    invokeSaveAction = false;
                }
                catch (UpdateException ex)
                {
                    if ((ex.InnerException) is SqlCeLockTimeoutException)
                    {
                        lastLockException = ex;
                        exceptionCount++;
                        invokeSaveAction = true;
                    }
                    else
                    {
                        // Exceptions that are not UpdateException are not caught and pass up to
                        // the caller unchanged.
                        throw new Exception(ex.Message, ex);
                    }
                }
            } while (invokeSaveAction && (exceptionCount < MAX_SAVE_INVOKE_COUNT));

            // The flag is still true here only when the retry limit ended the loop. It stays true
            // only after a lock timeout, so lastLockException is never null at this point.
            if (invokeSaveAction)
            {
                throw new Exception(lastLockException.Message, lastLockException);
            }

            return saveResult;
        }

        public static async Task<int> SaveAsync(ToolboxDatabaseEntities context)
        {
            return await Task.Run(() => Save(context));
        }
    }
}
