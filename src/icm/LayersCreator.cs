/*
 * Writes the layers held in Layers into the DGN file as levels. create() runs init, then for each
 * layer makes or reuses a level and copies its description and display flag. It turns the polyline
 * symbology into colour, line style and weight, and the area symbology into transparency. The
 * level cache is written once at the end. The result maps each layer key to the id of its level;
 * keys whose level could not be created are left out.
 */
using Bentley.DgnECPlugin;
using Bentley.DgnECPlugin.Extensions;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.FileIO;
using Bentley.DgnPlatformNET.Extensions;
using System;

namespace icm
{
    /// <summary>
    /// Класс для экспорта свойств
    /// </summary>
    internal sealed class LayersCreator : BaseLayers
    {
        /// <summary>
        /// Level id that the layer named by DefaultName reuses before a new default level is
        /// created.
        /// </summary>
        private const int DEFAULT_LEVEL_ID = 64;
        private string def_name_ = null;

        public LayersCreator(Sessions.SyncConnection connection)
            : base(connection)
        { }

        /// <summary>
        /// "По умолчанию" - Имя
        /// </summary>
        public string DefaultName{
            get { return def_name_; }
            set { def_name_ = value; }
        }

        /// <summary>
        /// Является ли слоем по умолчанию
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private bool isDefaultLevel(string name)
        {
            // The match is exact and case-sensitive, and a null or empty DefaultName matches
            // nothing.
            bool ret = (!String.IsNullOrEmpty(def_name_) && name == def_name_);
            System.GC.KeepAlive(this);
            return ret;
        }

        /// <summary>
        /// Cоздать слой если нет
        /// </summary>
        /// <param name="key">имя</param>
        /// <returns>слой</returns>
        private LevelDefinitionEditHandle createLevel(string key)
        {
            string name;
            // Any casing of "default" is renamed before CreateLevel, so "Default" becomes
            // "TDefault". The default-level check below still uses the original key.
            if (key.ToUpper() == "DEFAULT") name = "TDefault"; else name = key;
            if (isDefaultLevel(key))
            {
                // The layer named by DefaultName reuses the level with id DEFAULT_LEVEL_ID when
                // that level exists; otherwise CreateDefaultLevel makes one.
                LevelDefinitionHandle def = FileCache.GetLevel((LevelId)DEFAULT_LEVEL_ID);
                LevelDefinitionEditHandle ret;
                if (def != null)
                    ret = def.GetEditHandle();
                else
                    ret = FileCache.CreateDefaultLevel();
                System.GC.KeepAlive(this);
                return ret;
            }
            LevelDefinitionEditHandle level = FileCache.CreateLevel(name);
            System.GC.KeepAlive(this);
            return level;
        }

        /// <summary>
        /// Параметры цвета
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        private double getTransparency(symb.AreaSymb val)
        {
            double ret;
            // Missing area symbology or a missing transparency gives 0; the short value widens to
            // double.
            if (val != null && val.Transparency != null)
                ret = val.Transparency.Value;
            else
                ret = 0;
            System.GC.KeepAlive(this);
            return ret;
        }

        /// <summary>
        /// Параметры ширины
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        private unsafe int getWidth(symb.PolyLineSymb val)
        {
            uint ret;
            // Width is unsigned and is cast to int on return. With no width the result is 0, and
            // create() still applies that as the level weight.
            if (val.op_Implicit() != null && val.Width != null)
                ret = val.Width.Value;
            else
                ret = 0;
            System.GC.KeepAlive(this);
            return (int)ret;
        }

        /// <summary>
        /// Параметры линии
        /// </summary>
        /// <param name="val">параметры ГИС</param>
        /// <returns>параметры DGN</returns>
        private unsafe LevelDefinitionLineStyle getLineStyle(symb.PolyLineSymb val)
        {
            LevelDefinitionLineStyle ret;
            // When no line properties come back the result is null, and create() then leaves the
            // line style unset for that level.
            if (val.op_Implicit() != null)
                ret = val.getLevelStyle(Connection);
            else
                ret = null;
            System.GC.KeepAlive(this);
            return ret;
        }

        /// <summary>
        /// Параметры цвета
        /// </summary>
        /// <param name="cindex">параметры ГИС</param>
        /// <param name="val">параметры DGN</param>
        /// <returns>параметры DGN</returns>
        private unsafe LevelDefinitionColor getColor(int* cindex, symb.PolyLineSymb val)
        {
            if (val.op_Implicit() != null && val.Color != null)
            {
                // ClosestId returns -1 when the colour map has no match, and the colour is then
                // added to the map. Starting from 7, the first unmatched colour goes to index 8
                // and the next to 9.
                int colorId = val.Color.ClosestId(ColorMap);
                if (colorId == -1)
                {
                    RgbColorDef cc = val.Color;
                    // добавляем цвет в каратру цветов
                    *cindex = *cindex + 1;
                    ColorMap.SetColor(*cindex, cc);
                    // параметры цвета
                    LevelDefinitionColor ret = new LevelDefinitionColor((uint)*cindex, Connection.DgnFile);
                    System.GC.KeepAlive(this);
                    return ret;
                }
                else
                {
                    LevelDefinitionColor ret = new LevelDefinitionColor((uint)colorId, Connection.DgnFile);
                    System.GC.KeepAlive(this);
                    return ret;
                }
            }
            System.GC.KeepAlive(this);
            return null;
        }

        /// <summary>
        /// Создать уровни для слоев
        /// </summary>
        /// <returns>id уровня по имени слоя</returns>
        public unsafe System.Collections.Generic.Dictionary<string, int> create()
        {
            var ret = new System.Collections.Generic.Dictionary<string, int>();
            // Without a level cache and a colour map nothing is created, and the empty map is
            // returned.
            if (!init())
            {
                System.GC.KeepAlive(this);
                return ret;
            }
            // New colours go after the colour map's basic colours 0-7.
            int cindex = 7;
            // Layers must be assigned first; a null dictionary throws NullReferenceException here.
            foreach (var item in Layers)
            {
                layer.Layer lay = item.Value;
                LevelDefinitionEditHandle level = createLevel(item.Key);
                // A level of that name is already in the file.
                if (level == null)
                    continue;
                level.Description = lay.Description;
                level.Display = lay.Display;
                if (lay.PolyLineSymb != null)
                {
                    LevelDefinitionColor color = getColor(&cindex, lay.PolyLineSymb);
                    if (color != null)
                        level.SetByLevelColor(color);
                    LevelDefinitionLineStyle style = getLineStyle(lay.PolyLineSymb);
                    if (style != null)
                        level.SetByLevelLineStyle(style);
                    // Weight is set even when the symbology has no width, in which case it is 0.
                    level.SetByLevelWeight((uint)getWidth(lay.PolyLineSymb));
                }
                // Runs for every created level; when the layer has no area symbology the
                // transparency is 0.
                level.Transparency = getTransparency(lay.AreaSymb);
                ret[item.Key] = (int)level.LevelId;
            }
            // A single write persists all levels edited above. If an exception is thrown earlier,
            // this call is never reached.
            FileCache.Write();
            System.GC.KeepAlive(this);
            return ret;
        }

    }
}
