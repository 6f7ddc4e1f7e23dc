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

        public PointSymb(LevelDefinitionHandle level, RgbColorDef color)
        {
            throw new NotImplementedException();
        }

        public unsafe PointSymb(tps.ie.DexData* data, tps.ie.DexDesignPoint* point)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Point draw properties for the exchange data
        /// </summary>
        public unsafe tps.ie.DexDrawPointProperties* op_Implicit()
        {
            throw new NotImplementedException();
        }
    }
}
