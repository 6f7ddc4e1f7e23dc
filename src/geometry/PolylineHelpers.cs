using System;
using System.Collections.Generic;
using tps.ie;
using wrapper;

namespace geometry
{
    public static class PolylineHelpers
    {
        /// <summary>
        /// Exchange polyline from the item's points, on the layer of its level.
        /// </summary>
        public static unsafe DexPolyLine* toDexPolyLine(LineString item, DexDrawDictionary* dict)
        {
            return toDexPolyLine(item.PointList, item.Symbology, dict);
        }

        public static unsafe DexPolyLine* toDexPolyLine(PolyLineProxy item, DexDrawDictionary* dict)
        {
            return toDexPolyLine(item.PointList, item.Symbology, dict);
        }

        private static unsafe DexPolyLine* toDexPolyLine(List<WPoint3d> points, symb.BaseSymb symbology, DexDrawDictionary* dict)
        {
            DexPolyLine* line = Module1.xi((DexPolyLine*)Module1.xk((ulong)sizeof(DexPolyLine)), false);
            AddVertices(line, points, false);
            Module1.vv((DexObject*)line, Module1.layerOf(dict, symbology), true);
            return line;
        }

        /// <summary>
        /// Appends the points as vertices (a DexArea or DexBreakline may be passed as its
        /// polyline); with skipRepeat a point equal to the vertex before it is left out.
        /// </summary>
        public static unsafe void AddVertices(DexPolyLine* line, List<WPoint3d> points, bool skipRepeat)
        {
            foreach (WPoint3d point in points)
            {
                DexStation st;
                Module1.xt(line, point.toStation(&st), skipRepeat);
                Module1.aau(&st);
            }
        }
    }
}
