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

        public AreaSymb()
        { }

        /// <summary>
        /// Reads back what instance writes: level, colour, width, line style, fill and
        /// transparency (the last two stay null unless all their keys are present).
        /// </summary>
        public AreaSymb(IGeometry geometry)
        {
            Level = new Level(geometry);
            Color = new Color(geometry);
            Width = new Width(geometry);
            Style = new PolyLineStyle(geometry);
            astyle_ = AreaStyle.init(geometry);
            trans_ = Transparency.init(geometry);
        }

        public unsafe AreaSymb(tps.ie.DexData* data, tps.ie.DexArea* area)
        {
            throw new NotImplementedException();
        }

        public AreaSymb(Bentley.DgnPlatformNET.LevelDefinitionHandle level, Bentley.DgnPlatformNET.RgbColorDef color)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Area (fill and transparency) draw properties for the exchange data
        /// </summary>
        public unsafe tps.ie.DexDrawAreaProperties* op_Implicit()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Line (outline) draw properties for the exchange data
        /// </summary>
        public unsafe tps.ie.DexDrawLineProperties* LineProperties()
        {
            throw new NotImplementedException();
        }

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
