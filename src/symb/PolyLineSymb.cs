using System;
using Bentley.Collections;
using Bentley.ECSystem;
using Bentley.ECSystem.Repository;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.DgnInstance;
using Bentley.Geometry.Common;
using Bentley.DgnECPlugin;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.FileIO;
using Bentley.DgnPlatformNET.Extensions;
using Bentley.DesignSync;
using Bentley.DesignSync.Interfaces;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Query;
using Bentley.ECSystem.Operations;
using Bentley.DgnECPlugin.Extensions;

namespace symb
{
    /// <summary>
    /// PolyLine symbology
    /// </summary>
    public sealed class PolyLineSymb : BaseSymb
    {
        public PolyLineSymb()
        { }

        /// <summary>
        /// Reads back what instance writes: level, colour, width and line style.
        /// </summary>
        public PolyLineSymb(IGeometry geometry)
        {
            Level = new Level(geometry);
            Color = new Color(geometry);
            Width = new Width(geometry);
            Style = new PolyLineStyle(geometry);
        }

        public unsafe PolyLineSymb(tps.ie.DexData* data, tps.ie.DexPolyLine* line)
            : this(Module1.abv((tps.ie.DexObject*)line, data, true), (tps.ie.DexObject*)line)
        {
        }

        /// <summary>
        /// Line symbology of an exchange layer
        /// </summary>
        public unsafe PolyLineSymb(tps.ie.DexLayer* layer)
            : this(layer, null)
        {
        }

        /// <summary>
        /// Level of the layer, colour, weight and dash as the exchange library resolves them for the
        /// object (a null object: the layer's own values); by level when they come from the layer.
        /// </summary>
        private unsafe PolyLineSymb(tps.ie.DexLayer* layer, tps.ie.DexObject* obj)
        {
            byte weight;
            tps.ie.DexDrawLineProperties.EDashStyleType dash;
            extract(layer, obj, tps.ie.IDexDrawProperties.EDexDrawType.Line);
            bool byLayer = Module1.abt(tps.ie.IDexDrawProperties.EDexDrawType.Line, obj, &weight, layer, null) == tps.ie.EStyleDefinitionObject.ByLayer;
            Width = new Width(weight, byLayer);
            byLayer = Module1.abu(tps.ie.IDexDrawProperties.EDexDrawType.Line, obj, &dash, layer, null) == tps.ie.EStyleDefinitionObject.ByLayer;
            Style = new PolyLineStyle(PolyLineStyle.fromDex(dash), byLayer);
        }

        /// <summary>
        /// The level's own values (none by level): colour, weight and line style.
        /// </summary>
        public PolyLineSymb(LevelDefinitionHandle level, RgbColorDef color)
        {
            extract(level, color);
            Style = new PolyLineStyle(level.GetByLevelLineStyle());
        }

        /// <summary>
        /// Line draw properties for the exchange data
        /// </summary>
        public unsafe tps.ie.DexDrawLineProperties* op_Implicit()
        {
            return LineProperties(Width, Style);
        }

        /// <summary>
        /// New line properties (the library copies them where they are set) with the weight and
        /// dash that are given.
        /// </summary>
        internal static unsafe tps.ie.DexDrawLineProperties* LineProperties(Width width, BaseStyle style)
        {
            tps.ie.DexDrawLineProperties* p = Module1.abo((tps.ie.DexDrawLineProperties*)Module1.abq((ulong)sizeof(tps.ie.DexDrawLineProperties)));
            if (width != null)
                Module1.aav(p, (byte)width.Value);
            if (style != null)
                Module1.abm(p, PolyLineStyle.fromInt(style.Value));
            return p;
        }

        /// <summary>
        /// Get dgn style
        /// </summary>
        /// <param name="dgnConnection">dgn file</param>
        /// <returns></returns>
        public LevelDefinitionLineStyle getLevelStyle(DgnRepositoryConnection dgnConnection)
        {
            LevelDefinitionLineStyle ret = new LevelDefinitionLineStyle(Style == null ? 0 : Style.Value, null, dgnConnection.DgnFile);
            System.GC.KeepAlive(this);
            return ret;
        }
    }
}
