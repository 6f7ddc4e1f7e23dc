/*
 * Owns one ECSession. The constructor opens it through SessionManager, Close hands it back if it
 * still reports itself valid, and Dispose calls Close. SyncConnection.Open creates one of these
 * first and passes session() to DesignSyncHelper.Open, so the repository connection is opened on
 * this session.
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
    /// Работа с сессий
    /// </summary>
    public class Session : IDisposable
    {
        /// <summary>
        /// сессия для работы с репозиторием
        /// </summary>
        private ECSession m_ecSession;

        /// <summary>
        /// конструктор
        /// </summary>
        public Session()
        {
            //открыть сессию
            m_ecSession = SessionManager.CreateSession();
            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// закрыть сессию
        /// </summary>
        public void Close()
        {
            ECSession session = m_ecSession;
            if (session != null)
            {
                // A session that reports itself invalid is left alone. The field is kept either
                // way, so session() still returns the same object after Close.
                if (session.IsValid)
                    SessionManager.CloseSession(m_ecSession);
            }
            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// ссылка на сессию
        /// </summary>
        /// <returns></returns>
        public ECSession session()
        {
            return m_ecSession;
        }

        /// <summary>
        /// Virtual, so a subclass can release its own resources and then call this one. With
        /// disposing false it does nothing.
        /// </summary>
        protected virtual void Dispose(Boolean disposing)
        {
            // default - ничего не делать.
            // dispose - закрыть сессию
            if (disposing)
                Close();
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            System.GC.KeepAlive(this);
        }
    }
}
