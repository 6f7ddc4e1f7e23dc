/*
 * Reads an element's symbology and related properties by overriding the QueryProperties callbacks.
 * Each callback stores the value it is given, and the getters expose it afterwards. Nothing is
 * read until the callbacks are driven, so a property whose callback never ran keeps its default
 * value. If a callback runs more than once, the last value wins.
 */
using Bentley.DgnPlatformNET;

namespace vision
{
    public class PropertyAnalyzer : Bentley.DgnPlatformNET.QueryProperties
    {
        LevelId levelId_;
        uint weight_;
        uint color_;
        uint line_style_;
        double transparency_;
        double thickness_;
        /// <summary>
        /// Kept as double here, while PropertySetter holds display priority as int.
        /// </summary>
        double priority_;
        DgnElementClass class_;
        uint font_;
        ElementId template_;
        ElementId dim_style_;
        ElementId mline_style_;
        ElementId material_;
        uint text_style_;

        public LevelId LevelId { get { return levelId_; } }
        public uint Weight { get { return this.weight_; } }
        public uint Color { get { return this.color_; } }
        /// <summary>
        /// Stored as uint and cast back to int; in the default unchecked context a negative style
        /// such as -1 round-trips through 4294967295 back to -1.
        /// </summary>
        public int LineStyle { get { return (int)line_style_; } }
        public double Transparency { get { return this.transparency_; } }
        public double Thickness { get { return this.thickness_; } }
        public double DisplayPriority { get { return this.priority_; } }
        public DgnElementClass ElementClass { get { return this.class_; } }
        public uint Font { get { return this.font_; } }
        public ElementId ElementTemplate { get { return this.template_; } }
        public ElementId DimStyle { get { return this.dim_style_; } }
        public ElementId MLineStyle { get { return this.mline_style_; } }
        public ElementId MaterialId { get { return this.material_; } }
        public uint TextStyle { get { return this.text_style_; } }

        /// <summary>
        /// Only the last level reported is kept; there is no record of how many values were seen.
        /// </summary>
        public override void EachLevelCallback(EachLevelArgument arg)
        {
            this.levelId_ = arg.StoredValue;
        }

        public override void EachWeightCallback(EachWeightArgument arg)
        {
            weight_ = arg.StoredValue;
        }

        public override void EachColorCallback(EachColorArgument arg)
        {
            color_ = arg.StoredValue;
        }

        public override void EachLineStyleCallback(EachLineStyleArgument arg)
        {
            line_style_ = (uint) arg.StoredValue;
        }

        public override void EachTransparencyCallback(EachTransparencyArgument arg)
        {
            transparency_ = arg.StoredValue;
        }

        public override void EachThicknessCallback(EachThicknessArgument arg)
        {
            thickness_ = arg.StoredValue;
        }

        public override void EachDisplayPriorityCallback(EachDisplayPriorityArgument arg)
        {
            priority_ = arg.StoredValue;
        }

        public override void EachElementClassCallback(EachElementClassArgument arg)
        {
            class_ = arg.StoredValue;
        }
    
        public override void EachFontCallback(EachFontArgument arg)
        {
            font_ = arg.StoredValue;
        }
    
        /// <summary>
        /// Template, dimension style, multiline style and material are kept as ElementId values and
        /// are not resolved here.
        /// </summary>
        public override void EachElementTemplateCallback(EachElementTemplateArgument value)
        {
            this.template_ = value.StoredValue;
        }
    
        public override void EachDimStyleCallback(EachDimStyleArgument value)
        {
            this.dim_style_ = value.StoredValue;
        }
    
        public override void EachMaterialCallback(EachMaterialArgument value)
        {
            this.material_ = value.StoredValue;
        }
    
        public override void EachMLineStyleCallback(EachMLineStyleArgument value)
        {
            this.mline_style_ = value.StoredValue;
        }
    
        public override void EachTextStyleCallback(EachTextStyleArgument value)
        {
            text_style_ = value.StoredValue;
        }
    }
}
