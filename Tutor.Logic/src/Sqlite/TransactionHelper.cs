/*
 * Begins a transaction on the given connection and, on the first explicit Dispose, commits it, or
 * rolls back, logs and rethrows if the commit throws.
 */
#region

using System;
using System.Data.Common;
using Tutor.Foundation.Util;

#endregion

namespace Tutor.Logic.Sqlite
{
    public class TransactionHelper : IDisposable
    {
        private DbTransaction _dbTransaction;
        private bool _disposed;

        public TransactionHelper(DbConnection connection)
        {
            _dbTransaction = connection.BeginTransaction();
        }

        ~TransactionHelper()
        {
            // With disposing false the guard returns at once, so finalization never commits or
            // rolls back.
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only the first explicit Dispose gets past here; later calls return without touching
            // the transaction.
            if (!(disposing && !_disposed))
            {
                return;
            }
            _disposed = true;
            if (_dbTransaction == null)
            {
                return;
            }
            try
            {
                _dbTransaction.Commit();
            }
            catch (Exception e)
            {
                // 如果提交事务失败, 则回滚
                _dbTransaction.Rollback();
                Tutor.Foundation.Util.Logger.CommonLogger.Error(Tutor.Foundation.Util.Logger.Formatter3, "DbHelper", e.Message, e.StackTrace);
                // The finally block still disposes the transaction before the original exception
                // reaches the caller.
                throw;
            }
            finally
            {
                SafeDisposer<DbTransaction>.DisposeMe(_dbTransaction);
            }
        }
    }
}
