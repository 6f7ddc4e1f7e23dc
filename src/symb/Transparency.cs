/*
 * Fill transparency value with a by-level flag, read from and written to a geometry's extended
 * data under two keys. init returns an object only when both keys are present, and
 * instanceSymbology writes both keys, so a value written to a geometry can be read back from it.
 */
using Bentley.Collections;
using Bentley.DgnPlatformNET;
using Bentley.Geometry.Common;

namespace symb
{
    /// <summary>
    /// Transparency
    /// </summary>
    public sealed class Transparency
    {
        private short trans_ = 0;
        /// <summary>
        /// A new object counts as by level until told otherwise; the same default applies when the
        /// by-level key is absent.
        /// </summary>
        private bool byLayer_ = true;

        public Transparency(IGeometry geom)
        {
            if (geom != null)
            {
                if(geom.ExtendedData != null)
                {
                    // Missing keys fall back to transparency 0 and by-level true.
                    trans_ = (short)ExtendedData.getInt16(geom, "selvatro_fillTransparencyStyle", 0);
                    byLayer_ = ExtendedData.getBool(geom, "selvatro_fillTransparencyByLevel", true);
                }
            }
        }

        public Transparency(short t, bool byLayer)
        {
            trans_ = t;
            byLayer_ = byLayer;
        }

        public Transparency()
        {}

        /// <summary>
        /// The value
        /// </summary>
        public short Value
        {
            get { return trans_; }
            set { trans_ = value; }
        }

        /// <summary>
        /// Defines type as TransparencyByLevel
        /// </summary>
        public bool IsTransparencyByLayer
        {
            get { return byLayer_; }
            set { byLayer_ = value; }
        }

        public static Transparency init(IGeometry geom)
        {
            if (geom != null)
            {
                if(geom.ExtendedData != null)
                {
                    // Returns null when either key is missing, so AreaSymb keeps no transparency
                    // at all rather than the defaults.
                    if(ExtendedData.ContainsKeys(geom, "selvatro_fillTransparencyStyle", "selvatro_fillTransparencyByLevel"))
                        return new Transparency(geom);
                }

            }
            return null;
        }

        public void instanceSymbology(IGeometry geom)
        {
            if (geom != null)
            {
                geom.ExtendedDataValueSetter.Add("selvatro_fillTransparencyByLevel", byLayer_);
                geom.ExtendedDataValueSetter.Add("selvatro_fillTransparencyStyle", trans_);
            }
        }                
    }
}
