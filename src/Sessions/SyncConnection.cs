/*
 * Ties a host settings object to a repository opened on a file, and to the DesignSync service
 * built over both. Open must run first: it creates the batch controller, the EC session, the
 * repository connection and the service, in that order. DgnConnection, QueryAll, UpdateRepository
 * and Initialize dereference fields that only Open sets. UpdateRepository passes the controller to
 * the service, so per-item failures are reported through batchController_ExecutionResultAvailable.
 * Dispose releases the session, the repository connection and the controller.
 */
using System;
using System.Xml.XPath;
using Bentley.EC.Persistence.Operations;
using Bentley.DgnECPlugin;
using Bentley.Exceptions;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.ECObjects.Instance;
using Bentley.DesignSync;
using Bentley.DgnAPI.Wrappers.DgnFileElements;
using Bentley.DesignSync.Interfaces;
using Bentley.DgnPlatformNET.FileIO;
using Bentley.DgnPlatformNET;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.ECSystem.Operations;
using Bentley.Geometry.Common;
using Bentley.Collections;

namespace Sessions
{
    /// <summary>
    /// Соединяет хост приложение с репозиторием
    /// </summary>
    public sealed class SyncConnection : IDisposable
    {
        /// <summary>
        /// Host-side settings object that Open passes to the service factory.
        /// </summary>
        private DesignSyncConnection connection_;
        private Session m_session;
        private RepositoryConnection dgn_connection_;
        private Bentley.DesignSync.DesignSyncConnection m_dgn_sync_connection;

        /// <summary>
        /// Контроллер вызовов функции passthru по кол-ву 
        /// </summary>
        private BatchExecutionController<Bentley.ECObjects.Instance.IECInstance> m_batchExecutionController;

        /// <summary>
        /// Each field is checked for null first, so nothing happens for fields that Open never set.
        /// The session is disposed before the repository connection that was opened on it.
        /// </summary>
        private void release()
        {
            Session sess = m_session;
            if (sess != null) sess.Dispose();
            RepositoryConnection conn = dgn_connection_;
            if (conn != null) conn.Dispose();
            // The controller is disposed only if it implements IDisposable; otherwise the as-cast
            // yields null and the step is skipped.
            IDisposable disp = m_batchExecutionController as IDisposable;
            if (disp != null) disp.Dispose();
            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// Обработка функции passthru по кол-ву 
        /// </summary>
        private void batchController_ExecutionResultAvailable(Object sender, ExecutionResultAvailableEventArgs<IECInstance> e)
        {
            ExecutionResult<IECInstance> result = e.Result;
            IECInstance input = result.Item;
            // Successful results are ignored. A failure prints the instance id and the error
            // message to the console and does not stop the batch from this handler.
            if (!e.Result.IsSuccess)
                Console.WriteLine("Error returned for the instance : " + input.InstanceId.ToString() + " - " + result.Error.ErrorMessage);
            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// Подключения к репозиторию
        /// </summary>
        public Bentley.ECSystem.Repository.RepositoryConnection DgnConnection()
        {
            // Throws NullReferenceException if Open has not been called, because dgn_connection_
            // is still null.
            Bentley.ECSystem.Repository.RepositoryConnection val = (dgn_connection_.Connection);
            System.GC.KeepAlive(this);
            return val;
        }
        /// <summary>
        /// Подключения к хост приложению
        /// </summary>
        public Bentley.DesignSync.DesignSyncConnection DgnSyncConnection()
        {
            return m_dgn_sync_connection;
        }
        public System.Collections.Generic.IList<IECInstance> QueryAll()
        {
            // Asks the service for the instances of the single class named by info.Civil.FullName,
            // passing null as the second argument.
            System.Collections.Generic.IList<IECInstance> ret = m_dgn_sync_connection.QueryAll(new System.String[] { info.Civil.FullName }, null);
            System.GC.KeepAlive(this);
            return ret;
        }

        /// <summary>
        /// Открыть сессию
        /// </summary>
        /// <param name="name">файл</param>
        /// <returns>ИСТИНА, если успех</returns>
        public bool Open(System.String name)
        {
            // Create a controller with preexisitng instances update to false
            m_batchExecutionController = new BatchExecutionController<IECInstance>(false);
            // Per-item results reach the handler below.
            m_batchExecutionController.ExecutionResultAvailable += batchController_ExecutionResultAvailable;

            //создать сессию для работы репозитория
            m_session = new Session();
            // наш класс для связи с ХОСТ приложением
            connection_ = new DesignSyncConnection();
            // наш класс для связи с репозиторием
            dgn_connection_ = new RepositoryConnection();
            // создать подключение репозитория к классу
            dgn_connection_.Connection = DesignSyncHelper.Open(m_session.session(), info.Civil.IdPlugin, name, new ConnectionInfo(0), true);
            // создаем подключение хост приложения к репозиторию
            m_dgn_sync_connection = DesignSyncConnectionServiceFactory.CreateInstance(connection_, dgn_connection_.Connection);
            // Only the repository connection is checked. The service is created even when
            // DesignSyncHelper.Open returned null, so callers should test this result before using
            // the other members.
            System.Boolean ret = dgn_connection_.IsValid();
            System.GC.KeepAlive(this);
            return ret;
        }
        public void UpdateRepository(ChangeSet cgSet)
        {
            // Update repository title to 'Populate repository'
            UpdateRepository(cgSet, "Populate repository");
        }
        public void UpdateRepository(ChangeSet cgSet, System.String title)
        {
            // Write modifiers are left at their default and the optional arguments at null or
            // false. Passing the batch controller routes each item's result to
            // batchController_ExecutionResultAvailable.
            m_dgn_sync_connection.UpdateRepository(cgSet, title, default(WriteModifiers), null, null, m_batchExecutionController, null, null, false);
            System.GC.KeepAlive(this);
        }
        public void Initialize(System.String name)
        {
            m_dgn_sync_connection.Initialize(name);
            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// Правильно ли открыли
        /// </summary>
        /// <returns></returns>
        public bool isValid()
        {
            // Null-safe counterpart of DgnConnection. It is false before Open, and also false when
            // the repository could not be opened.
            System.Boolean ret = dgn_connection_ != null && dgn_connection_.IsValid();
            System.GC.KeepAlive(this);
            return ret;
        }
        /// <summary>
        /// Leaves every field null; nothing is usable until Open succeeds.
        /// </summary>
        public SyncConnection()
        {
            connection_ = null;
            m_session = null;
            dgn_connection_ = null;
            m_dgn_sync_connection = null;
            m_batchExecutionController = null;
        }

        /// <summary>
        /// Only the disposing path releases anything. No finalizer is declared, so the fields are
        /// released only when Dispose is called.
        /// </summary>
        protected void Dispose(Boolean disposing)
        {
            // default - ничего не делать.
            // dispose - закрыть сессию
            if (disposing)
            {
                release();
            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            System.GC.KeepAlive(this);
        }
    }
}
