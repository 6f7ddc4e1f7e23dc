/*
 * Reads the visible levels of the DGN file into Layers. Each level's description, display flag,
 * by-level colour, line style, weight and transparency become a layer with area, point and
 * polyline symbology. Each successful call replaces Layers with a new dictionary; if init fails,
 * Layers is left as it was.
 */
using Bentley.DgnECPlugin;
using Bentley.DgnECPlugin.Extensions;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.FileIO;
using Bentley.DgnPlatformNET.Extensions;
using System;
using System.Collections.Generic;
using Bentley.ECSystem;
using wrapper;

namespace icm
{
    /// <summary>
    /// Класс для импорта элементов
    /// </summary>
    internal sealed class LayersExtractor : BaseLayers
    {
        public LayersExtractor(Sessions.SyncConnection connection)
            :base(connection)
        { }

        /// <summary>
        /// Извление слоев
        /// </summary>
        public void extract()
        {
            if (init())
            {
                Layers = new Dictionary<string, layer.Layer>();
                // для каждого слоя
                foreach (LevelDefinitionHandle level in FileCache.GetHandles())
                {
                    layer.Layer layr = new layer.Layer();
                    // невидимый не обрабатываем
                    if (level.Hidden)
                        continue;
                    layr.Description = level.Description;
                    layr.Name = level.Name;
                    layr.Display = level.Display;
                    // слой
                    RgbColorDef col = ColorMap.GetColor((int)level.GetByLevelColor().Code);
                    layr.AreaSymb = new symb.AreaSymb(level, col);
                    layr.PointSymb = new symb.PointSymb(level, col);
                    layr.PolyLineSymb = new symb.PolyLineSymb(level, col);
                    // An empty name, or one already used as a key, is replaced by a name that
                    // Module1.createName builds from "lev" before Add is called.
                    if (String.IsNullOrEmpty(layr.Name) || Layers.ContainsKey(layr.Name))
                        layr.Name = Module1.createName("lev");
                    Layers.Add(layr.Name, layr);
                }
                System.GC.KeepAlive(this);
            }
        }
    }
}
