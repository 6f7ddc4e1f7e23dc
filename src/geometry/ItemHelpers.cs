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
        public static unsafe void afr(DexSurface* surface, symb.AreaSymb area, DexDrawDictionary* dict)
        {
            symb.Level level = Module1.getLevel(area);
            Module1.xw(surface, Module1.layerByName(dict, level == null ? null : level.Name));
        }
    }
}
