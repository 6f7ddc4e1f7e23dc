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
            : this(Module1.abv((tps.ie.DexObject*)area, data, true), (tps.ie.DexObject*)area)
        {
        }

        /// <summary>
        /// Area symbology of an exchange layer
        /// </summary>
        public unsafe AreaSymb(tps.ie.DexLayer* layer)
            : this(layer, null)
        {
        }

        /// <summary>
        /// Level of the layer, colour, outline weight and dash, fill and transparency as the
        /// exchange library resolves them for the object (a null object: the layer's own values); by
        /// level when they come from the layer.
        /// </summary>
        private unsafe AreaSymb(tps.ie.DexLayer* layer, tps.ie.DexObject* obj)
        {
            byte weight;
            short transparency;
            tps.ie.DexDrawLineProperties.EDashStyleType dash;
            tps.ie.DexDrawAreaProperties.EFillStyleType fill;
            extract(layer, obj, tps.ie.IDexDrawProperties.EDexDrawType.Area);
            bool byLayer = Module1.abt(tps.ie.IDexDrawProperties.EDexDrawType.Area, obj, &weight, layer, null) == tps.ie.EStyleDefinitionObject.ByLayer;
            Width = new Width(weight, byLayer);
            byLayer = Module1.abu(tps.ie.IDexDrawProperties.EDexDrawType.Area, obj, &dash, layer, null) == tps.ie.EStyleDefinitionObject.ByLayer;
            Style = new PolyLineStyle(PolyLineStyle.fromDex(dash), byLayer);
            byLayer = Module1.abs(tps.ie.IDexDrawProperties.EDexDrawType.Area, obj, &fill, layer, null) == tps.ie.EStyleDefinitionObject.ByLayer;
            astyle_ = new AreaStyle(AreaStyle.fromDex(fill), byLayer);
            byLayer = Module1.abr(tps.ie.IDexDrawProperties.EDexDrawType.Area, obj, &transparency, layer, null) == tps.ie.EStyleDefinitionObject.ByLayer;
            trans_ = new Transparency(transparency, byLayer);
        }

        /// <summary>
        /// The level's own values (none by level): colour, weight, line style and transparency; a
        /// level has no fill.
        /// </summary>
        public AreaSymb(Bentley.DgnPlatformNET.LevelDefinitionHandle level, Bentley.DgnPlatformNET.RgbColorDef color)
        {
            extract(level, color);
            Style = new PolyLineStyle(level.GetByLevelLineStyle());
            trans_ = new Transparency((short)level.Transparency, false);
        }

        /// <summary>
        /// Area (fill and transparency) draw properties for the exchange data
        /// </summary>
        public unsafe tps.ie.DexDrawAreaProperties* op_Implicit()
        {
            // New properties on each call: the library copies them where they are set.
            tps.ie.DexDrawAreaProperties* p = Module1.abi((tps.ie.DexDrawAreaProperties*)Module1.abk((ulong)sizeof(tps.ie.DexDrawAreaProperties)));
            if (trans_ != null)
                Module1.abe(p, trans_.Value);
            if (astyle_ != null)
                Module1.abg(p, AreaStyle.fromInt(astyle_.Value));
            return p;
        }

        /// <summary>
        /// Line (outline) draw properties for the exchange data
        /// </summary>
        public unsafe tps.ie.DexDrawLineProperties* LineProperties()
        {
            return PolyLineSymb.LineProperties(Width, Style);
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
            return astyle_ != null || trans_ != null;
        }
    }
}
