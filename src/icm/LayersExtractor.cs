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
                foreach (LevelDefinitionHandle type in FileCache.GetHandles())
                {
                    layer.Layer layr = new layer.Layer();
                    // невидимый не обрабатываем
                    if (type.Hidden)
                        continue;
                    layr.Description = type.Description;
                    layr.Name = type.Name;
                    layr.Display = type.Display;
                    // слой
                    RgbColorDef col = ColorMap.GetColor((int)type.GetByLevelColor().Code);
                    symb.AreaSymb area = new symb.AreaSymb(type, col);
                    symb.PointSymb point = new symb.PointSymb(type, col);
                    symb.PolyLineSymb line = new symb.PolyLineSymb(type, col);
                    layr.AreaSymb = area;
                    layr.PointSymb = point;
                    layr.PolyLineSymb = line;
                    // Empty or repeated names get a generated "lev" name so that Add does not
                    // throw on a duplicate key.
                    if (String.IsNullOrEmpty(layr.Name) || Layers.ContainsKey(layr.Name))
                        layr.Name = Module1.createName("lev");
                    Layers.Add(layr.Name, layr);
                }
                System.GC.KeepAlive(this);
            }
        }
    }
}
