using System;
using tps.ie;

namespace geometry
{
    public static class ItemHelpers
    {
        /// <summary>
        /// Puts the surface on the layer of the area symbology's level, found or made in the
        /// draw dictionary.
        /// </summary>
        public static unsafe void setSurfaceLayer(DexSurface* surface, symb.AreaSymb area, DexDrawDictionary* dict)
        {
            Module1.xw(surface, Module1.layerOf(dict, area));
        }
    }
}
