/*
 * Shared base for LayersCreator and LayersExtractor. It holds the SyncConnection and, once init
 * succeeds, the DGN repository connection, the model's level cache and the file's colour map that
 * both subclasses work on. Layers carries the data between them: the extractor fills it and the
 * creator reads it.
 */
using Bentley.DgnECPlugin;
using Bentley.DgnECPlugin.Extensions;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.FileIO;
using Bentley.DgnPlatformNET.Extensions;
using System;
using System.Collections.Generic;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;

namespace icm
{
    internal class BaseLayers
    {
        /// <summary>
        /// The SyncConnection must already be opened before init runs, since its DgnConnection
        /// dereferences the repository wrapper.
        /// </summary>
        private Sessions.SyncConnection sync_;
        private DgnColorMap color_map_ = null;
        private FileLevelCache cache_ = null;
        private DgnRepositoryConnection conn_ = null;
        private Dictionary<string, layer.Layer> layers_ = null;

        public BaseLayers(Sessions.SyncConnection connection)
        {
            sync_ = connection;
        }

        /// <summary>
        /// Подключение
        /// </summary>
        public Sessions.SyncConnection SyncConnection
        {
            get { return sync_; }
        }

        /// <summary>
        /// Цвет
        /// </summary>
        public DgnColorMap ColorMap
        {
            get { return color_map_; }
        }

        /// <summary>
        /// Модель
        /// </summary>
        public FileLevelCache FileCache
        {
            get { return cache_; }
        }

        /// <summary>
        /// Подключение
        /// </summary>
        public DgnRepositoryConnection Connection
        {
            get { return conn_; }
        }

        /// <summary>
        /// Слои
        /// </summary>
        public Dictionary<string, layer.Layer> Layers
        {
            get { return layers_; }
            set { layers_ = value; }
        }

        /// <summary>
        /// Инициализация
        /// </summary>
        /// <returns>False если все плохо</returns>
        protected bool init()
        {
            // TryGetFrom assigns conn_ on every path, so Connection can hold a value even when
            // init ends up returning false, for example when the model is null.
            if (DgnRepositoryConnectionAccessor.TryGetFrom(sync_.DgnConnection(), out conn_))
            {
                if (conn_ != null)
                { 
                    if (conn_.DgnModel != null && conn_.DgnFile != null)
                    {
                        cache_ = conn_.DgnModel.GetFileLevelCache();
                        color_map_ = conn_.DgnFile.GetColorMap();
                        System.GC.KeepAlive(this);
                        // Returns true only when both the level cache and the colour map came back
                        // non-null. Until a successful init, ColorMap and FileCache stay null.
                        return (cache_ != null && color_map_ != null);
                    }
                }
            }
            System.GC.KeepAlive(this);
            return false;
        }
    }
}
