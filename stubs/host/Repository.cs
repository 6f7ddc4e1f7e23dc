// Stand-in for the CAD host SDK: sessions, repository connections, change sets and design sync.
// A repository is a drawing file (see DgnFile.cs) opened through the DGN EC plugin.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Bentley.DgnECPlugin;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.Elements;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Operations;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem.Operations;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;

namespace Bentley.ECSystem.Session
{
    public class ECSession
    {
        internal ECSession() { IsValid = true; }

        public bool IsValid { get; internal set; }
    }

    public static class SessionManager
    {
        public static ECSession CreateSession() => new ECSession();

        public static void CloseSession(ECSession session)
        {
            session.IsValid = false;
        }
    }
}

namespace Bentley.ECSystem.Repository
{
    public class RepositoryConnection
    {
        internal readonly ECSession Session;
        internal bool IsOpen = true;

        internal RepositoryConnection(ECSession session)
        {
            Session = session;
        }
    }

    public class ConnectionInfo
    {
        internal readonly int Flags;

        public ConnectionInfo(int flags)
        {
            Flags = flags;
        }
    }
}

namespace Bentley.ECSystem.Operations
{
    public abstract class ECOperation
    {
    }
}

namespace Bentley.EC.Persistence
{
    public enum ChangeSetElementState { New }

    public class ChangeSet : IDisposable
    {
        internal readonly List<KeyValuePair<IECInstance, ChangeSetElementState>> Entries = new List<KeyValuePair<IECInstance, ChangeSetElementState>>();

        public ChangeSet(bool ownsInstances)
        {
        }

        public void Add(IECInstance instance, ChangeSetElementState state)
        {
            Entries.Add(new KeyValuePair<IECInstance, ChangeSetElementState>(instance, state));
        }

        public void Dispose()
        {
            Entries.Clear();
        }
    }

    public struct WriteModifiers
    {
    }
}

namespace Bentley.EC.Persistence.Operations
{
    public class InsertOperation : ECOperation { }

    public class UpdateOperation : ECOperation { }

    public class DeleteOperation : ECOperation { }
}

namespace Bentley.EC.Persistence.Query
{
    internal static class NamespaceAnchor { }
}

namespace Bentley.Collections
{
    public class BatchExecutionController<T>
    {
        internal readonly bool UpdatePreexistingInstances;

        public BatchExecutionController(bool updatePreexistingInstances)
        {
            UpdatePreexistingInstances = updatePreexistingInstances;
        }

        // Raised once for each item of a batch, with its error when it failed.
        public event EventHandler<ExecutionResultAvailableEventArgs<T>> ExecutionResultAvailable;

        internal void Report(T item, ExecutionError error)
        {
            ExecutionResultAvailable?.Invoke(this, new ExecutionResultAvailableEventArgs<T>(new ExecutionResult<T>(item, error)));
        }
    }

    public class ExecutionError
    {
        internal ExecutionError(string message) { ErrorMessage = message; }

        public string ErrorMessage { get; }
    }

    public class ExecutionResult<T>
    {
        internal ExecutionResult(T item, ExecutionError error)
        {
            Item = item;
            Error = error;
        }

        public T Item { get; }
        public ExecutionError Error { get; }
        public bool IsSuccess => Error == null;
    }

    public class ExecutionResultAvailableEventArgs<T> : EventArgs
    {
        internal ExecutionResultAvailableEventArgs(ExecutionResult<T> result) { Result = result; }

        public ExecutionResult<T> Result { get; }
    }
}

namespace Bentley.DesignSync.Interfaces
{
    // What the host application tells the sync service about itself.
    public abstract class IHostAppDesignSyncConnection
    {
        public abstract string GetWorkingDirectory();
        public virtual bool CreateTransactionLogEntries => false;
        public virtual bool MandateCommitMessages => false;
        public abstract string GetApplicationNameForAlwaysRejected();
    }
}

namespace Bentley.DesignSync
{
    using Bentley.DesignSync.Interfaces;

    public static class DesignSyncHelper
    {
        // Opens the drawing file at location through the DGN EC plugin; null when the file does not exist.
        public static RepositoryConnection Open(ECSession session, string pluginId, string location, ConnectionInfo info, bool readWrite)
        {
            if (session == null || !session.IsValid)
                throw new ArgumentException("The session is not valid.", nameof(session));
            if (pluginId != DgnECPluginHelper.PluginId)
                throw new ArgumentException(string.Format("No repository plugin '{0}'.", pluginId), nameof(pluginId));
            if (!File.Exists(location))
                return null;
            return new DgnRepositoryConnection(session, DgnFile.Load(location, readWrite));
        }

        // Closing a closed (or null) connection does nothing.
        public static void Close(RepositoryConnection connection)
        {
            if (connection != null)
                connection.IsOpen = false;
        }

        // Makes the schema's instances readable and writable in the repository.
        public static bool TryImport(IECSchema schema, RepositoryConnection connection)
        {
            var dgn = connection as DgnRepositoryConnection;
            var ecSchema = schema as ECSchema;
            if (dgn == null || !dgn.IsOpen || ecSchema == null)
                return false;
            if (!dgn.Schemas.Any(s => s.FullName == ecSchema.FullName))
                dgn.Schemas.Add(ecSchema);
            return true;
        }
    }

    public static class DesignSyncConnectionServiceFactory
    {
        // Null when there is no connection (the drawing could not be opened).
        public static DesignSyncConnection CreateInstance(IHostAppDesignSyncConnection host, RepositoryConnection connection)
        {
            var dgn = connection as DgnRepositoryConnection;
            return dgn == null ? null : new DesignSyncConnection(host, dgn);
        }
    }

    public class DesignSyncConnection
    {
        private readonly IHostAppDesignSyncConnection host_;
        private readonly DgnRepositoryConnection connection_;
        private string name_;

        internal DesignSyncConnection(IHostAppDesignSyncConnection host, DgnRepositoryConnection connection)
        {
            host_ = host;
            connection_ = connection;
        }

        public void Initialize(string name)
        {
            CheckOpen();
            name_ = name;
        }

        // All instances of the named schemas stored in the drawing, relationship instances included.
        public IList<IECInstance> QueryAll(string[] schemaNames, object filter)
        {
            // The filter argument is never read in this stub, so every instance and relationship
            // of the named schemas comes back, whereas the host applies the filter to the query.
            CheckInitialized();
            var result = new List<IECInstance>();
            var byId = new Dictionary<string, IECInstance>();
            List<XElement> stored = connection_.DgnFile.Instances;
            foreach (XElement e in stored.Where(x => x.Name == "Instance"))
            {
                ECSchema schema = SchemaOf(e, schemaNames);
                ECInstance inst = schema == null ? null : ECInstanceXml.Read(e, schema, null);
                if (inst == null)
                    continue;
                inst.Element = connection_.DgnModel.FindElementForInstance(inst.InstanceId);
                result.Add(inst);
                byId[inst.InstanceId] = inst;
            }
            foreach (XElement e in stored.Where(x => x.Name == "Relationship"))
            {
                ECSchema schema = SchemaOf(e, schemaNames);
                ECInstance rel = schema == null ? null : ECInstanceXml.Read(e, schema, id => byId.TryGetValue(id, out IECInstance i) ? i : null);
                if (rel != null)
                    result.Add(rel);
            }
            return result;
        }

        // Stores the new instances in the drawing. For each new instance that is not a relationship,
        // the delegate set with DgnECPluginHelper.SetElementForInstanceDelegate is asked for its
        // element, which is kept in the model. The drawing file is then saved. Each instance's
        // result goes to the controller; when the controller does not update preexisting
        // instances, one whose id the drawing already holds is an error and is not stored.
        public void UpdateRepository(ChangeSet changes, string title, WriteModifiers modifiers, object a, object b,
            Bentley.Collections.BatchExecutionController<IECInstance> controller, object c, object d, bool e)
        {
            CheckInitialized();
            if (host_ != null && host_.MandateCommitMessages && string.IsNullOrEmpty(title))
                throw new ArgumentException("A commit message is required.", nameof(title));
            var ids = new HashSet<string>(connection_.DgnFile.Instances.Select(x => (string)x.Attribute("id")));
            foreach (KeyValuePair<IECInstance, ChangeSetElementState> entry in changes.Entries)
            {
                IECInstance instance = entry.Key;
                if (controller != null && !controller.UpdatePreexistingInstances && !ids.Add(instance.InstanceId))
                {
                    controller.Report(instance, new Bentley.Collections.ExecutionError(string.Format("The instance '{0}' already exists.", instance.InstanceId)));
                    continue;
                }
                controller?.Report(instance, null);
                connection_.DgnFile.Instances.Add(ECInstanceXml.Write(instance));
                if (instance is IECRelationshipInstance || connection_.ElementForInstance == null)
                    continue;
                Element element = connection_.ElementForInstance(instance, new InsertOperation());
                if (element != null)
                {
                    connection_.DgnModel.AttachToInstance(element, instance.InstanceId);
                    var inst = instance as ECInstance;
                    if (inst != null)
                        inst.Element = element;
                }
            }
            connection_.DgnFile.Save();
        }

        private ECSchema SchemaOf(XElement e, string[] schemaNames)
        {
            string name = (string)e.Attribute("schema");
            if (schemaNames != null && !schemaNames.Contains(name))
                return null;
            return connection_.Schemas.FirstOrDefault(s => s.FullName == name);
        }

        private void CheckOpen()
        {
            if (!connection_.IsOpen || !connection_.Session.IsValid)
                throw new InvalidOperationException("The repository connection or its session is closed.");
        }

        private void CheckInitialized()
        {
            CheckOpen();
            if (name_ == null)
                throw new InvalidOperationException("The design sync connection is not initialized.");
        }
    }
}

namespace Bentley.DgnECPlugin
{
    public delegate Element GetElementForInstance(IECInstance instance, ECOperation operation);

    // A repository connection to a drawing: its file and its (only) model.
    public class DgnRepositoryConnection : RepositoryConnection
    {
        internal readonly List<ECSchema> Schemas = new List<ECSchema>();
        internal GetElementForInstance ElementForInstance;

        internal DgnRepositoryConnection(ECSession session, DgnFile file) : base(session)
        {
            DgnFile = file;
        }

        public DgnFile DgnFile { get; }
        public DgnModel DgnModel => DgnFile.Model;
    }

    public class DgnRepositoryConnectionAccessor
    {
        public static bool TryGetFrom(RepositoryConnection connection, out DgnRepositoryConnection dgnConnection)
        {
            dgnConnection = connection as DgnRepositoryConnection;
            return dgnConnection != null;
        }
    }

    public static class DgnECPluginHelper
    {
        // The id under which this plugin is registered (see the program's configuration file).
        internal const string PluginId = "Bentley.DgnECPlugin3";

        public static void SetElementForInstanceDelegate(RepositoryConnection connection, GetElementForInstance callback)
        {
            ((DgnRepositoryConnection)connection).ElementForInstance = callback;
        }
    }
}

namespace Bentley.DgnECPlugin.Extensions
{
    internal static class NamespaceAnchor { }
}

namespace Bentley.Exceptions
{
    internal static class NamespaceAnchor { }
}

namespace Bentley.General
{
    internal static class NamespaceAnchor { }
}

namespace Bentley.Windowing
{
    internal static class NamespaceAnchor { }
}

namespace Bentley.DgnAPI.Wrappers.DgnFileElements
{
    internal static class NamespaceAnchor { }
}
