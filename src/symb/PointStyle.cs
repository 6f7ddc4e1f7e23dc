/*
 * Point mark style stored as an integer code. The class converts between the exchange library's
 * mark style enumeration and that code, and writes the code to a geometry object. fromDex and
 * fromInt are inverses for the fifteen listed marks, so a listed mark converted to a code and back
 * comes out unchanged. Codes outside 1 to 15 come back as the enumeration's default value.
 */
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
    public sealed class PointStyle : BaseStyle
    {
        /// <summary>
        /// Takes its code from a level's line style, through BaseStyle.
        /// </summary>
        public PointStyle(LevelDefinitionLineStyle style) : base(style)
        { }

        /// <summary>
        /// Stores the code and by-level flag as given, for example a code produced by fromDex.
        /// </summary>
        public PointStyle(int style, bool byLayer)
            : base(style, byLayer)
        { }        

        /// <summary>
        /// trsanslate Dgn fron dex
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static int fromDex(tps.ie.DexDrawPointProperties.EMarkStyleType type)
        {
            // Each listed mark gets its own code, in the order tested here: Null is 1, Cross is 2,
            // Circle is 3, and so on up to DiamMetrCLine at 15. Code 0 is left for marks this
            // method does not test.
            if (type == tps.ie.DexDrawPointProperties.EMarkStyleType.Null)
                return 1;
            if (type == tps.ie.DexDrawPointProperties.EMarkStyleType.Cross)
                return 2;
            if (type == tps.ie.DexDrawPointProperties.EMarkStyleType.Circle)
                return 3;
            if (type == tps.ie.DexDrawPointProperties.EMarkStyleType.RightTriangle)
                return 4;
            if (type == tps.ie.DexDrawPointProperties.EMarkStyleType.DownTriangle)
                return 5;
            if (type == tps.ie.DexDrawPointProperties.EMarkStyleType.LeftTriangle)
                return 6;
            if (type == tps.ie.DexDrawPointProperties.EMarkStyleType.Rhomb)
                return 7;
            if (type == tps.ie.DexDrawPointProperties.EMarkStyleType.DiamMetr)
                return 8;
            if (type == tps.ie.DexDrawPointProperties.EMarkStyleType.DiamMetrC)
                return 9;
            if (type == tps.ie.DexDrawPointProperties.EMarkStyleType.RightTriangleLine)
                return 10;
            if (type == tps.ie.DexDrawPointProperties.EMarkStyleType.DownTriangleLine)
                return 11;
            if (type == tps.ie.DexDrawPointProperties.EMarkStyleType.LeftTriangleLine)
                return 12;
            if (type == tps.ie.DexDrawPointProperties.EMarkStyleType.RhombLine)
                return 13;
            if (type == tps.ie.DexDrawPointProperties.EMarkStyleType.DiamMetrLine)
                return 14;
            if (type == tps.ie.DexDrawPointProperties.EMarkStyleType.DiamMetrCLine)
                return 15;

            // Any mark not tested above converts to 0.
            return 0;
        }

        /// <summary>
        /// trsanslate Dgn to dex
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public static tps.ie.DexDrawPointProperties.EMarkStyleType fromInt(int index)
        {
            // Mirror of fromDex: fromInt(3) returns Circle, and fromDex(Circle) returns 3.
            if (index == 1)
                return tps.ie.DexDrawPointProperties.EMarkStyleType.Null;
            if (index == 2)
                return tps.ie.DexDrawPointProperties.EMarkStyleType.Cross;
            if (index == 3)
                return tps.ie.DexDrawPointProperties.EMarkStyleType.Circle;
            if (index == 4)
                return tps.ie.DexDrawPointProperties.EMarkStyleType.RightTriangle;
            if (index == 5)
                return tps.ie.DexDrawPointProperties.EMarkStyleType.DownTriangle;
            if (index == 6)
                return tps.ie.DexDrawPointProperties.EMarkStyleType.LeftTriangle;
            if (index == 7)
                return tps.ie.DexDrawPointProperties.EMarkStyleType.Rhomb;
            if (index == 8)
                return tps.ie.DexDrawPointProperties.EMarkStyleType.DiamMetr;
            if (index == 9)
                return tps.ie.DexDrawPointProperties.EMarkStyleType.DiamMetrC;
            if (index == 10)
                return tps.ie.DexDrawPointProperties.EMarkStyleType.RightTriangleLine;
            if (index == 11)
                return tps.ie.DexDrawPointProperties.EMarkStyleType.DownTriangleLine;
            if (index == 12)
                return tps.ie.DexDrawPointProperties.EMarkStyleType.LeftTriangleLine;
            if (index == 13)
                return tps.ie.DexDrawPointProperties.EMarkStyleType.RhombLine;
            if (index == 14)
                return tps.ie.DexDrawPointProperties.EMarkStyleType.DiamMetrLine;
            if (index == 15)
                return tps.ie.DexDrawPointProperties.EMarkStyleType.DiamMetrCLine;

            // Code 0, negative codes and codes above 15 fall through to default(EMarkStyleType).
            // That is the member whose underlying value is 0, if there is one, whereas Null is
            // returned only for code 1.
            return default(tps.ie.DexDrawPointProperties.EMarkStyleType);
        }

        /// <summary>
        /// Instance symbology
        /// </summary>
        /// <param name="geom">geometry</param>
        public sealed override unsafe void instanceSymbology(IGeometry geom)
        {
            if (geom != null)
            {
                // The by-level flag is written as false on every call, whatever flag this style
                // was built with. The code itself follows under the style key.
                geom.ExtendedDataValueSetter.Add("styleByLevel", false);
                geom.ExtendedDataValueSetter.Add("selvatro_style", Value);
            }
        }

    }
}
