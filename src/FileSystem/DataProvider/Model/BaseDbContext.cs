using log4net;
using Microsoft.EntityFrameworkCore;
using System;
using System.Threading;

namespace PrinoVex.Web.FileSystem.FileSystem.DataProvider.Model
{
    public class BaseDbContext : DbContext
    {
        #region Constructor

        public BaseDbContext()
        {
            m_objLogFile = LogManager.GetLogger(typeof(BaseDbContext));
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Retries only errors whose message contains "database is locked", up to 10 tries with a
        /// random 100 to 600 ms pause between them. After the tenth locked failure the last
        /// exception is rethrown. Other errors are rethrown without a retry.
        /// </summary>
        public override int SaveChanges()
        {
            int Attempt = 10;
            bool Retry = false;
            Exception lastException = null;

            // Any failure that is not a lock error is rethrown at once, even after earlier lock
            // errors.
            do {
                try {
                    return base.SaveChanges();
                } catch (DbUpdateConcurrencyException ex) {
                    m_objLogFile.Error("BaseDbContext->SaveChanges() :: " + ex.Message);
                    m_objLogFile.Error("Stack Trace : " + ex.StackTrace);
                    // Concurrency and update errors are logged and rethrown at once, without
                    // retrying.
                    throw ex;
                } catch (DbUpdateException ex) {
                    m_objLogFile.Error("BaseDbContext->SaveChanges() :: " + ex.Message);
                    m_objLogFile.Error("Stack Trace : " + ex.StackTrace);
                    throw ex;
                } catch (Exception ex) {
                    m_objLogFile.Error("BaseDbContext->SaveChanges() :: " + ex);
                    m_objLogFile.Error("Stack Trace : " + ex.StackTrace);
                    lastException = ex;
                    if (ex.Message.Contains("database is locked")) {
                        Retry = true;
                        Attempt--;
                        if (Attempt == 0) {
                            throw lastException;
                        }
                        // A random pause keeps contending writers from retrying in lockstep.
                        Thread.Sleep(new Random().Next(100, 600));
                    } else {
                        throw;
                    }
                }
            } while (Retry && Attempt > 0);
            return -1;
        }

        #endregion

        #region Properties

        #endregion

        #region Private Methods

        #endregion

        #region Public Data Members

        public ILog m_objLogFile;

        #endregion

        #region Protected Data Members

        #endregion

        #region Private Data Members

        #endregion

        #region Delegates & Events

        #endregion
    }
}
