/*
 * Wraps one design-sync connection to a drawing for reading and writing EC instances. open imports
 * the civil schema into the connection and initialises it. After that, ExportHandler calls
 * initVision, exportTable and exportItems in that order, while ImportHandler calls importItems,
 * and DumpIcmFile writes every instance as XML. exportTable leaves a map from level name to id,
 * which exportItems uses to give each item its level. Dispose closes the connection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Bentley.DesignSync;
using Bentley.DgnECPlugin;
using Bentley.EC.Persistence;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;
using Sessions;
using layer;
using relation;
using geometry;
using geometry.ieexport;
using geometry.ieimport;
using tps.ie;

namespace icm
{
    internal unsafe sealed class Controller : IDisposable
    {
        public Controller()
        {
            levels_ = null;

            connection_ = new SyncConnection();
        }

        private void release()
        {
            DesignSyncHelper.Close(connection_.DgnConnection());
            if (connection_ != null) connection_.Dispose();
            GC.KeepAlive(this);
        }


        public bool open(String name)
        {
            // When the civil schema is null, Open is never called and the result is false.
            if (civilConsensusSchema != null && connection_.Open(name))
            {
                // The schema is imported into each opened file before it is used.
                Bentley.DesignSync.DesignSyncHelper.TryImport(civilConsensusSchema, connection_.DgnConnection());
                connection_.Initialize("Initialize");
                GC.KeepAlive(this);
                return true;
            }
            GC.KeepAlive(this);
            return false;
        }

        public void initVision()
        {
            // Registers vision.ElementHandler's GetElementForInstance on this connection.
            DgnECPluginHelper.SetElementForInstanceDelegate(this.connection_.DgnConnection(),
                new GetElementForInstance(new vision.ElementHandler(this.connection_).GetElementForInstance));
            GC.KeepAlive(this);
        }

        private int getId(String name)
        {
            // Example: a null name, or one missing from the map, gives 64.
            int level = default_level;

            // TryGetValue zeroes its out value on a miss, so it must not write level directly.
            if (name != null && levels_ != null && levels_.TryGetValue(name, out int id))
                level = id;
            GC.KeepAlive(this);
            return level;
        }

        /// <summary>
        /// Returns false and creates no file when the repository holds no instances. Otherwise any
        /// existing file at path is replaced.
        /// </summary>
        public bool DumpIcmFile(String path)
        {
            IList<IECInstance> instances = connection_.QueryAll();
            if (instances.Count < 1)
            {
                GC.KeepAlive(this);
                return false;
            }
            // Each instance is serialised in turn into one XML stream.
            using (FileStream s = new FileStream(path, FileMode.Create))
            {
                using (ECInstanceXmlStreamWriter xmlStream = new ECInstanceXmlStreamWriter(s))
                {
                    foreach (IECInstance instance in instances)
                        xmlStream.Serialize(instance);
                    xmlStream.Close();
                    GC.KeepAlive(this);
                }
            }
            return true;
        }

        public void exportTable(Dictionary<string, layer.Layer> layers, string defaultLayerName)
        {
            // The map of created levels replaces any earlier one.
            LayersCreator creator = new LayersCreator(this.connection_);
            creator.Layers = layers;
            creator.DefaultName = defaultLayerName;
            levels_ = creator.create();
            GC.KeepAlive(this);
        }

        public bool exportItems(List<IExportItem> list)
        {
            // An empty list or an invalid connection counts as success with nothing written.
            if (list.Count < 1 || !connection_.isValid())
            {
                GC.KeepAlive(this);
                return true;
            }

            // All instances go into one change set, which is committed in a single
            // UpdateRepository call.
            using (ChangeSet changes = new ChangeSet(true))
            {
                // The instance from geometry.Repository goes in first, ahead of all items.
                changes.Add(geometry.Repository.EcInstance, ChangeSetElementState.New);
                foreach (IExportItem item in list)
                {
                    // An item that cannot export, or whose export failed and returned null (logged
                    // there), is skipped.
                    if (!item.canExport())
                        continue;
                    int id = getId(item.levelName());
                    // Every item is given the shared civil schema and the level id looked up for
                    // it.
                    List<IECInstance> instances = item.exportItem(civilConsensusSchema, id);
                    if (instances == null)
                        continue;
                    foreach (IECInstance instance in instances)
                        if (instance != null)
                            changes.Add(instance, ChangeSetElementState.New);
                }
                connection_.UpdateRepository(changes, "Populate repository");
                GC.KeepAlive(this);
                return true;
            }
        }

        public Dictionary<string, Layer> importTable()
        {
            LayersExtractor extractor = new LayersExtractor(connection_);
            extractor.extract();
            Dictionary<string, Layer> results = extractor.Layers;
            GC.KeepAlive(this);
            return results;
        }

        public Relations createRelationTable(IList<IECInstance> instances)
        {
            Relations relations = new Relations();
            foreach (IECInstance instance in instances)
            {
                IECRelationshipInstance relationship = instance as IECRelationshipInstance;
                // Keeps only the relationships that Relations.isAvailbeReleationShip accepts.
                if (relationship != null && Relations.isAvailbeReleationShip(relationship))
                    relations.add(relationship);
            }
            GC.KeepAlive(this);
            return relations;
        }

        public List<IImportItem> importItems(DexDrawDictionary* drawDictionary)
        {
            IList<IECInstance> instances = connection_.QueryAll();
            // A drawing with no instances gives null, not an empty list.
            if (instances.Count == 0)
            {
                GC.KeepAlive(this);
                return null;
            }

            Relations relations = createRelationTable(instances);

            DgnRepositoryConnection repository = null;

            DgnRepositoryConnectionAccessor.TryGetFrom(connection_.DgnConnection(), out repository);

            List<IImportItem> items = new List<IImportItem>();
            foreach (IECInstance instance in instances)
            {
                if (instance == null) continue;
                // Relationships reach items only through the relation table and never become items
                // themselves.
                if (instance is IECRelationshipInstance) continue;

                // Each instance is matched with its relation entry by InstanceId.
                IImportItem item = GeometryHelper.GetItems(instance, relations.getItem(instance.InstanceId),
                            repository.DgnModel, drawDictionary);
                if (item != null)
                    items.Add(item);
            }
            GC.KeepAlive(this);
            return items;
        }

        protected void Dispose(Boolean disposing)
        {
            if (disposing) release();
        }

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Loaded once and shared by all controllers; open does nothing while it is null.
        /// </summary>
        private static IECSchema civilConsensusSchema = Sessions.Schemas.Civil();
        /// <summary>
        /// Level id given to items whose level name is null or not in the map.
        /// </summary>
        private const Int32 default_level = 64;
        private SyncConnection connection_;
        private Dictionary<String, Int32> levels_;
    }
}
