/*
 * Host-side settings object that SyncConnection.Open hands to the DesignSync service factory. It
 * tells the service to use the system temporary folder as its working directory, and to require
 * both transaction log entries and commit messages.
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
using System.IO;


namespace Sessions
{
    public sealed class DesignSyncConnection : IHostAppDesignSyncConnection
    {
        public sealed override string GetWorkingDirectory()
        {
            // Path.GetTempPath resolves from the process environment on each call, so the folder
            // can differ between machines and users.
            String x = Path.GetTempPath();
            System.GC.KeepAlive(this);
            return x;
        }
        public override bool CreateTransactionLogEntries { get { return m_createTransactionLogEntries; } }
        public override bool MandateCommitMessages { get { return m_mandateCommitMessages; } }
        /// <summary>
        /// Returns a fixed application name string.
        /// </summary>
        public sealed override string GetApplicationNameForAlwaysRejected()
        {
            return "Selvatro";
        }
        /// <summary>
        /// Both flags are compile-time constants set to true, so the two property overrides cannot
        /// be switched at run time.
        /// </summary>
        private const bool m_createTransactionLogEntries = true;
        private const bool m_mandateCommitMessages = true;
    }

}
