/*
 * Wraps a repository connection so that it can be closed through IDisposable. SyncConnection.Open
 * fills Connection from DesignSyncHelper.Open and checks it with IsValid. Disposal hands the
 * connection back to DesignSyncHelper.Close.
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


namespace Sessions
{
    /// <summary>
    /// Класс для работы с репозиторием
    /// </summary>
    public sealed class RepositoryConnection : IDisposable
    {
        /// <summary>
        /// подключение к репозиторию
        /// </summary>
        private Bentley.ECSystem.Repository.RepositoryConnection connection_ = null;

        /// <summary>
        /// конструктор по умолчанию
        /// </summary>
        public RepositoryConnection()
        { }

        /// <summary>
        /// ссылка на подключение
        /// </summary>
        public Bentley.ECSystem.Repository.RepositoryConnection Connection
        {
            get { return connection_; }
            set { connection_ = value; }
        }

        /// <summary>
        /// правильно ли открыли подключение
        /// </summary>
        /// <returns></returns>
        public bool IsValid()
        {
            // This is only a null check. Dispose does not clear the field, so the result stays
            // true after disposal.
            return connection_ != null;
        }        

        /// <summary>
        /// With disposing false nothing is closed, so the connection is released only through the
        /// public Dispose.
        /// </summary>
        protected void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                // Copied to a local so that the null check and the Close call see the same
                // reference.
                Bentley.ECSystem.Repository.RepositoryConnection conn = connection_;
                if (conn != null) DesignSyncHelper.Close(conn);
                System.GC.KeepAlive(this);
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
