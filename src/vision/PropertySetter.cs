/*
 * Changes element properties through the EditProperties callbacks. A caller stores each new value
 * with a SetNew method, which also adds that property's flag to EditPropertiesMask; the Each
 * callbacks then hand the stored values back by assigning StoredValue. Properties never set keep
 * default field values and stay out of the mask. The mask only grows, so once a property is set on
 * an instance, it stays flagged for every later edit that uses that instance.
 */
using BC = Bentley.Collections;
using BE = Bentley.Exceptions;
using BW = Bentley.Windowing;
using Bentley.DgnPlatformNET;
using Bentley.DgnPlatformNET.Elements;
using Bentley.ECObjects.Schema;
using Bentley.Geometry.Common;
using System.Runtime.InteropServices;

namespace vision
{
    /// <summary>
    /// Implements the PropertySetter interface in managed code
    /// </summary>
    public class PropertySetter : EditProperties
    {
        LevelId levelId_;
        uint    weight_;
        uint    color_;
        int     linestyle_;
        double transparency_;
        double thickness_;
        
        Bentley.GeometryNET.DVector3d direction_;
        bool is_capped_;
        bool always_use_direction_;
        int priority_;
        DgnElementClass class_;
        uint font_;
        ElementId template_;
        ElementId dim_style_;
        ElementId mlineStyle_;
        ElementId material_;
        uint textStyle_;
        
        /// <summary>
        /// Bitwise union of the flags for every property set so far; it starts with no flags.
        /// </summary>
        ElementProperties properties_;


        public override ElementProperties EditPropertiesMask { get { return this.properties_; } }
        /// <summary>
        /// OR-ing keeps earlier flags, so setting color and then weight leaves both Color and
        /// Weight in the mask, while calling one setter twice only replaces its value.
        /// </summary>
        void UpdateProperties(ElementProperties prop) { this.properties_ |= prop; }
        
        public void SetNewLevelValue(LevelId newValue) { this.levelId_ = newValue; this.UpdateProperties(ElementProperties.Level);  }
        public void SetNewWeightValue(uint newValue) { this.weight_ = newValue; this.UpdateProperties(ElementProperties.Weight); }
        public void SetNewColorValue(uint newValue) { this.color_ = newValue; this.UpdateProperties(ElementProperties.Color); }
        public void SetNewLinestyleValue(int newValue) { this.linestyle_ = newValue; this.UpdateProperties(ElementProperties.Linestyle); }
        public void SetNewTransparencyValue(double newValue) { this.transparency_ = newValue; this.UpdateProperties(ElementProperties.Transparency); }
        
        /// <summary>
        /// Thickness needs four values together, so they are stored in one call under the single
        /// Thickness flag, and the thickness callback hands all four back.
        /// </summary>
        public void SetNewThicknessValue(double newValue, Bentley.GeometryNET.DVector3d direction,
            [MarshalAs (UnmanagedType.U1)] bool isCapped,
            [MarshalAs (UnmanagedType.U1)] bool alwaysUseDirection) 
        { 
            this.thickness_ = newValue; 
            this.direction_ = direction; 
            this.is_capped_ = isCapped;   
            this.always_use_direction_ = alwaysUseDirection; 
            this.UpdateProperties(ElementProperties.Thickness); 
        }

        /// <summary>
        /// Display priority is kept as int here, while PropertyAnalyzer reports it as double.
        /// </summary>
        public void SetNewDisplayPriorityValue(int newValue) { this.priority_ = newValue; this.UpdateProperties(ElementProperties.DisplayPriority); }
        public void SetNewElementClassValue(DgnElementClass newValue ) { this.class_ = newValue; this.UpdateProperties(ElementProperties.ElementClass); }
        public void SetNewFontValue(uint newValue) { this.font_ = newValue; this.UpdateProperties(ElementProperties.Font); }
        public void SetNewElementTemplate(ElementId newValue) { this.template_ = newValue; this.UpdateProperties(ElementProperties.ElementTemplate); }
        public void SetNewDimensionStyle(ElementId newValue) { this.dim_style_ = newValue; this.UpdateProperties(ElementProperties.DimStyle); }
        public void SetNewMlineStyle(ElementId newValue) { this.mlineStyle_ = newValue; this.UpdateProperties(ElementProperties.MLineStyle); }
        public void SetNewMaterial(ElementId newValue) { this.material_ = newValue; this.UpdateProperties(ElementProperties.Material); }
        public void SetNewTextStyle(uint newValue) { this.textStyle_ = newValue; this.UpdateProperties(ElementProperties.TextStyle); }

        public override void EachLevelCallback(EachLevelArgument arg)
        {
            arg.StoredValue = this.levelId_;
        }
    
        public override void EachWeightCallback(EachWeightArgument arg)
        {
            arg.StoredValue = this.weight_;
        }

        public override void EachColorCallback(EachColorArgument arg)
        {
            arg.StoredValue = this.color_;
        }

        public override void EachLineStyleCallback(EachLineStyleArgument arg)
        {
            // The int line style is assigned directly, while PropertyAnalyzer stores the same
            // property as uint.
            arg.StoredValue = this.linestyle_;
        }

        public override void EachTransparencyCallback(EachTransparencyArgument arg)
        {
            arg.StoredValue = this.transparency_;
        }
        
        public override void EachThicknessCallback(EachThicknessArgument arg)
        {
            arg.StoredValue = this.thickness_;
            arg.SetDirection(this.direction_);
            arg.Capped = this.is_capped_;
            arg.AlwaysUseDirection = this.always_use_direction_;
        }

        public override void EachDisplayPriorityCallback(EachDisplayPriorityArgument arg)
        {
            arg.StoredValue = this.priority_;
        }

        public override void EachElementClassCallback(EachElementClassArgument arg)
        {
            arg.StoredValue = this.class_;
        }
    
        public override void EachFontCallback(EachFontArgument arg)
        {
            arg.StoredValue = this.font_;
        }
    
        public override void EachElementTemplateCallback(EachElementTemplateArgument arg)
        {
            arg.StoredValue = this.template_;
            // Every template assignment also sets ApplyDefaultSymbology to false; this is the only
            // callback that changes anything on the argument besides the value.
            arg.ApplyDefaultSymbology = false;
        }
    
        public override void EachDimStyleCallback(EachDimStyleArgument arg)
        {
            arg.StoredValue = this.dim_style_;
        }
    
        public override void EachMaterialCallback(EachMaterialArgument arg)
        {
            arg.StoredValue = this.material_;
        }
    
        public override void EachMLineStyleCallback(EachMLineStyleArgument arg)
        {
            arg.StoredValue = this.mlineStyle_;
        }
    
        public override void EachTextStyleCallback(EachTextStyleArgument arg)
        {
            arg.StoredValue = this.textStyle_;
        }
    }
}
