using System;
using Bentley.DgnPlatformNET;
using Bentley.Geometry.Common;

namespace symb
{
    /// <summary>
    /// Point symbology
    /// </summary>
    public sealed class PointSymb : BaseSymb
    {
        public PointSymb()
        { }

        /// <summary>
        /// Reads back what instance writes: level, colour, width and, as PointStyle has no
        /// geometry constructor, the marker code stored under selvatro_style.
        /// </summary>
        public PointSymb(IGeometry geometry)
        {
            Level = new Level(geometry);
            Color = new Color(geometry);
            Width = new Width(geometry);
            if (ExtendedData.ContainsKey(geometry, "selvatro_style"))
                Style = new PointStyle((int)ExtendedData.getInt32(geometry, "selvatro_style", 0), ExtendedData.getBool(geometry, "styleByLevel", true));
        }

        /// <summary>
        /// The level's own values (none by level): its colour, weight and, as a level has no mark,
        /// its line style code.
        /// </summary>
        public PointSymb(LevelDefinitionHandle level, RgbColorDef color)
        {
            extract(level, color);
            Style = new PointStyle(level.GetByLevelLineStyle());
        }

        public unsafe PointSymb(tps.ie.DexData* data, tps.ie.DexDesignPoint* point)
            : this(Module1.abv((tps.ie.DexObject*)point, data, true), (tps.ie.DexObject*)point)
        {
        }

        /// <summary>
        /// Point symbology of an exchange layer
        /// </summary>
        public unsafe PointSymb(tps.ie.DexLayer* layer)
            : this(layer, null)
        {
        }

        /// <summary>
        /// Level of the layer, colour and mark as the exchange library resolves them for the object
        /// (a null object: the layer's own values); by level when they come from the layer.
        /// </summary>
        private unsafe PointSymb(tps.ie.DexLayer* layer, tps.ie.DexObject* obj)
        {
            tps.ie.DexDrawPointProperties.EMarkStyleType mark;
            extract(layer, obj, tps.ie.IDexDrawProperties.EDexDrawType.Point);
            bool byLayer = Module1.abb(tps.ie.IDexDrawProperties.EDexDrawType.Point, obj, &mark, layer, null) == tps.ie.EStyleDefinitionObject.ByLayer;
            Style = new PointStyle(PointStyle.fromDex(mark), byLayer);
        }

        /// <summary>
        /// Point draw properties for the exchange data
        /// </summary>
        public unsafe tps.ie.DexDrawPointProperties* op_Implicit()
        {
            // New properties on each call: the library copies them where they are set.
            tps.ie.DexDrawPointProperties* p = Module1.aay((tps.ie.DexDrawPointProperties*)Module1.aba((ulong)sizeof(tps.ie.DexDrawPointProperties)));
            if (Style != null)
                Module1.aaw(p, PointStyle.fromInt(Style.Value));
            return p;
        }
    }
}
