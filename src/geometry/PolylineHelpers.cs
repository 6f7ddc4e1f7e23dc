using System;
using tps.ie;

namespace geometry
{
    public static class PolylineHelpers
    {
        /// <summary>
        /// Exchange polyline from the item's points, on the layer of its level.
        /// </summary>
        public static unsafe DexPolyLine* agn(LineString item, DexDrawDictionary* dict)
        {
            throw new NotImplementedException();
        }

        public static unsafe DexPolyLine* ago(PolyLineProxy item, DexDrawDictionary* dict)
        {
            throw new NotImplementedException();
        }
    }
}
