using Bentley.Geometry.Common;
using System;

namespace symb
{
    /// <summary>
    /// Area symbology for instance
    /// </summary>
    public sealed class AreaSymb : BaseSymb
    {
        private AreaStyle astyle_ = null;
        private Transparency trans_ = null;

        /// <summary>
        /// Area fill 
        /// </summary>
        public AreaStyle FillStyle
        {
            get { return astyle_; }
            set { astyle_ = value; }
        }

        /// <summary>
        /// Settings for transparency
        /// </summary>
        public Transparency Transparency
        {
            get { return trans_; }
            set { trans_ = value; }
        }

        /// <summary>
        /// Convert symbology to main
        /// </summary>
        /// <param name="geom"></param>
        public sealed override void instance(IGeometry geom)
        {
            if (geom != null)
            {
                base.instance(geom);
                if (astyle_ != null)
                    astyle_.instanceSymbology(geom);
                if (trans_ != null)
                    trans_.instanceSymbology(geom);
                System.GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Is symbology valid
        /// </summary>
        /// <returns>True if valid</returns>
        public bool isDexDrawAreaPropertiesValid()
        {
            return (astyle_ == null && trans_ == null) ? false : true; 
        }
    }
}
