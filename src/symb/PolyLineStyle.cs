/*
 * Line dash style stored as an integer code, with conversions to and from the exchange library's
 * dash styles. Writing the code to geometry is delegated to BaseStyle.updateSymbology.
 */
using System.Linq;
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
    public sealed class PolyLineStyle : BaseStyle
    {
        public PolyLineStyle(LevelDefinitionLineStyle style) : base(style)
        {
        }

        public PolyLineStyle(IGeometry geometry) : base(geometry)
        {
        }

        public PolyLineStyle(int style, bool byLayer)
            : base(style, byLayer)
        {
        }

        /// <summary>
        /// trsanslate Dgn from dex
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static int fromDex(tps.ie.DexDrawLineProperties.EDashStyleType type)
        {
            // Only four dashes get their own code: Dotted is 1, DeepDotted 2, DashDot 4 and Dashed
            // 6. Null and any other dash give 0.
            if (type == tps.ie.DexDrawLineProperties.EDashStyleType.Dotted)
                return 1;
            if (type == tps.ie.DexDrawLineProperties.EDashStyleType.DeepDotted)
                return 2;
            if (type == tps.ie.DexDrawLineProperties.EDashStyleType.DashDot)
                return 4;
            if (type == tps.ie.DexDrawLineProperties.EDashStyleType.Dashed)
                return 6;
            return 0;
        }

        /// <summary>
        /// trsanslate Dgn to dex
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public static tps.ie.DexDrawLineProperties.EDashStyleType fromInt(int index)
        {
            if (index == 0)
                return tps.ie.DexDrawLineProperties.EDashStyleType.Null;
            if (index == 1)
                return tps.ie.DexDrawLineProperties.EDashStyleType.Dotted;
            // Several codes share one dash, so the conversion does not round-trip. Code 3 becomes
            // DeepDotted, which fromDex turns back into 2; likewise code 7 comes back as 6.
            if (index == 2 || index == 3 || index == 5)
                return tps.ie.DexDrawLineProperties.EDashStyleType.DeepDotted;
            if (index == 4)
                return tps.ie.DexDrawLineProperties.EDashStyleType.DashDot;
            if (index == 6 || index == 7)
                return tps.ie.DexDrawLineProperties.EDashStyleType.Dashed;
            // Codes above 7 and negative codes become Null, the same result as code 0.
            return tps.ie.DexDrawLineProperties.EDashStyleType.Null;
        }       

        public sealed override unsafe void instanceSymbology(IGeometry geom)
        {
            // A null geometry is skipped without writing anything.
            if (geom != null)
                updateSymbology(geom);
        }
    }
}
