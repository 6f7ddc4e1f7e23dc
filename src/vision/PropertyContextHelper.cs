/*
 * Reads and writes element symbology and related properties through the platform's property
 * context. Each getter builds a fresh PropertyAnalyzer and hands it to QueryElementProperties,
 * which fills it from the element. The getter then returns one field of that analyzer. Each setter
 * records the new value on a fresh PropertySetter, passes it to EditElementProperties, and returns
 * that call's bool. No state is kept between calls, so the methods can be called in any order, but
 * each call runs a full query or edit pass of its own.
 */
using Bentley.GeometryNET;
using DgnPlatformNET = Bentley.DgnPlatformNET;

namespace vision {
    /// <summary>
    /// Holds no fields and every member is static, so an instance of the struct carries nothing.
    /// </summary>
    public struct PropertyContextHelper
    {
        /// <summary>
        /// Runs one query pass and returns the whole filled analyzer, so code in this type could
        /// read several properties from a single pass instead of one pass per getter.
        /// </summary>
        private static PropertyAnalyzer GetElementData(DgnPlatformNET.Elements.Element elem) {
            PropertyAnalyzer analyzer = new PropertyAnalyzer();
            DgnPlatformNET.PropertyContext.QueryElementProperties(elem, analyzer);
            return analyzer;
        }

        /// <summary>
        /// Each public getter repeats the same three steps rather than calling GetElementData, so
        /// reading level, color and weight of one element queries it three times.
        /// </summary>
        public static DgnPlatformNET.LevelId GetElementLevel(DgnPlatformNET.Elements.Element elem) {
            PropertyAnalyzer analyzer = new PropertyAnalyzer();
            DgnPlatformNET.PropertyContext.QueryElementProperties(elem, analyzer);
            // The field is returned as it stands after the query; if the query leaves it unset,
            // the result is whatever PropertyAnalyzer starts with.
            return analyzer.LevelId;
        }

        public static uint GetElementWeight(DgnPlatformNET.Elements.Element elem) {
            PropertyAnalyzer analyzer = new PropertyAnalyzer();
            DgnPlatformNET.PropertyContext.QueryElementProperties(elem, analyzer);
            return analyzer.Weight;
        }

        /// <summary>
        /// Color is returned as a uint, the same type SetElementColor takes, so a value read here
        /// can be written back unchanged.
        /// </summary>
        public static uint GetElementColor(DgnPlatformNET.Elements.Element elem) {
            PropertyAnalyzer analyzer = new PropertyAnalyzer();
            DgnPlatformNET.PropertyContext.QueryElementProperties(elem, analyzer);
            return analyzer.Color;
        }

        public static int GetElementLinestyle(DgnPlatformNET.Elements.Element elem) {
            PropertyAnalyzer analyzer = new PropertyAnalyzer();
            DgnPlatformNET.PropertyContext.QueryElementProperties(elem, analyzer);
            return analyzer.LineStyle;
        }

        /// <summary>
        /// Transparency is a double here and in SetElementTransparency; no range is checked on
        /// either side in this type.
        /// </summary>
        public static double GetElementTransparency(DgnPlatformNET.Elements.Element elem) {
            PropertyAnalyzer analyzer = new PropertyAnalyzer();
            DgnPlatformNET.PropertyContext.QueryElementProperties(elem, analyzer);
            return analyzer.Transparency;
        }

        public static double GetElementThickness(DgnPlatformNET.Elements.Element elem) {
            PropertyAnalyzer analyzer = new PropertyAnalyzer();
            DgnPlatformNET.PropertyContext.QueryElementProperties(elem, analyzer);
            return analyzer.Thickness;
        }

        public static int GetElementDisplayPriority(DgnPlatformNET.Elements.Element elem) {
            PropertyAnalyzer analyzer = new PropertyAnalyzer();
            DgnPlatformNET.PropertyContext.QueryElementProperties(elem, analyzer);
            // DisplayPriority is cast to int to fit this method's return type, which is also the
            // parameter type of SetElementDisplayPriority.
            return (int)analyzer.DisplayPriority;
        }

        public static DgnPlatformNET.DgnElementClass GetElementClass(DgnPlatformNET.Elements.Element elem) {
            PropertyAnalyzer analyzer = new PropertyAnalyzer();
            DgnPlatformNET.PropertyContext.QueryElementProperties(elem, analyzer);
            return analyzer.ElementClass;
        }

        /// <summary>
        /// The font comes back as a uint number, as SetElementFont takes it, not as a font object.
        /// </summary>
        public static uint GetElementFont(DgnPlatformNET.Elements.Element elem) {
            PropertyAnalyzer analyzer = new PropertyAnalyzer();
            DgnPlatformNET.PropertyContext.QueryElementProperties(elem, analyzer);
            return analyzer.Font;
        }

        public static DgnPlatformNET.ElementId GetElementTemplate(DgnPlatformNET.Elements.Element elem) {
            PropertyAnalyzer analyzer = new PropertyAnalyzer();
            DgnPlatformNET.PropertyContext.QueryElementProperties(elem, analyzer);
            return analyzer.ElementTemplate;
        }

        public static DgnPlatformNET.ElementId GetElementDimStyle(DgnPlatformNET.Elements.Element elem) {
            PropertyAnalyzer analyzer = new PropertyAnalyzer();
            DgnPlatformNET.PropertyContext.QueryElementProperties(elem, analyzer);
            return analyzer.DimStyle;
        }

        public static DgnPlatformNET.ElementId GetElementMlineStyle(DgnPlatformNET.Elements.Element elem) {
            PropertyAnalyzer analyzer = new PropertyAnalyzer();
            DgnPlatformNET.PropertyContext.QueryElementProperties(elem, analyzer);
            return analyzer.MLineStyle;
        }

        /// <summary>
        /// The text style comes back as a uint, while the dimension and multiline styles above come
        /// back as ElementId; each matching setter takes the same type its getter returns.
        /// </summary>
        public static uint GetElementTextStyle(DgnPlatformNET.Elements.Element elem) {
            PropertyAnalyzer analyzer = new PropertyAnalyzer();
            DgnPlatformNET.PropertyContext.QueryElementProperties(elem, analyzer);
            return analyzer.TextStyle;
        }

        public static DgnPlatformNET.ElementId GetElementMaterial(DgnPlatformNET.Elements.Element elem) {
            PropertyAnalyzer analyzer = new PropertyAnalyzer();
            DgnPlatformNET.PropertyContext.QueryElementProperties(elem, analyzer);
            return analyzer.MaterialId;
        }

        //----------------------------------------------------------------------------------------------------
        //
        // Setting properties
        //
        //----------------------------------------------------------------------------------------------------
        public static bool SetElementLevel(DgnPlatformNET.Elements.Element elem, DgnPlatformNET.LevelId levelId) {
            // A new setter per call holds only the value recorded here; nothing carries over from
            // an earlier set call.
            PropertySetter setter = new PropertySetter();
            setter.SetNewLevelValue(levelId);

            // The bool from EditElementProperties is passed straight back with no check or
            // exception added, so callers must test it themselves.
            return DgnPlatformNET.PropertyContext.EditElementProperties(elem, setter);
        }

        public static bool SetElementWeight(DgnPlatformNET.Elements.Element elem, uint weight) {
            PropertySetter setter = new PropertySetter();
            setter.SetNewWeightValue(weight);

            return DgnPlatformNET.PropertyContext.EditElementProperties(elem, setter);
        }

        public static bool SetElementColor(DgnPlatformNET.Elements.Element elem, uint color) {
            PropertySetter setter = new PropertySetter();
            setter.SetNewColorValue(color);

            return DgnPlatformNET.PropertyContext.EditElementProperties(elem, setter);
        }

        /// <summary>
        /// The line style is an int here, unlike weight and color, which are uint.
        /// </summary>
        public static bool SetElementLinestyle(DgnPlatformNET.Elements.Element elem, int linestyle)
        {
            PropertySetter setter = new PropertySetter();
            setter.SetNewLinestyleValue(linestyle);

            return DgnPlatformNET.PropertyContext.EditElementProperties(elem, setter);
        }

        public static bool SetElementTransparency(DgnPlatformNET.Elements.Element elem, double transparency) {
            PropertySetter setter = new PropertySetter();
            setter.SetNewTransparencyValue(transparency);

            return DgnPlatformNET.PropertyContext.EditElementProperties(elem, setter);
        }

        /// <summary>
        /// Thickness needs more than a number: the direction vector, the capping flag and the
        /// always-use-direction flag are all forwarded unchanged to the setter in one call.
        /// </summary>
        public static bool SetElementThickness(DgnPlatformNET.Elements.Element elem, double thickness, DVector3d direction, bool isCapped, bool alwaysUseDirection) {
            PropertySetter setter = new PropertySetter();
            setter.SetNewThicknessValue(thickness, direction, isCapped, alwaysUseDirection);

            return DgnPlatformNET.PropertyContext.EditElementProperties(elem, setter);
        }

        /// <summary>
        /// Takes an int, matching what GetElementDisplayPriority returns.
        /// </summary>
        public static bool SetElementDisplayPriority(DgnPlatformNET.Elements.Element elem, int priority) {
            PropertySetter setter = new PropertySetter();
            setter.SetNewDisplayPriorityValue(priority);

            return DgnPlatformNET.PropertyContext.EditElementProperties(elem, setter);
        }

        public static bool SetElementClass(DgnPlatformNET.Elements.Element elem, DgnPlatformNET.DgnElementClass eClass) {
            PropertySetter setter = new PropertySetter();
            setter.SetNewElementClassValue(eClass);

            return DgnPlatformNET.PropertyContext.EditElementProperties(elem, setter);
        }

        public static bool SetElementFont(DgnPlatformNET.Elements.Element elem, uint font) {
            PropertySetter setter = new PropertySetter();
            setter.SetNewFontValue(font);

            return DgnPlatformNET.PropertyContext.EditElementProperties(elem, setter);
        }

        /// <summary>
        /// Template, dimension style, multiline style and material all follow this same shape, each
        /// taking an ElementId and recording it with its own setter method.
        /// </summary>
        public static bool SetElementTemplate(DgnPlatformNET.Elements.Element elem, DgnPlatformNET.ElementId temp) {
            PropertySetter setter = new PropertySetter();
            setter.SetNewElementTemplate(temp);

            return DgnPlatformNET.PropertyContext.EditElementProperties(elem, setter);
        }

        public static bool SetElementDimStyle(DgnPlatformNET.Elements.Element elem, DgnPlatformNET.ElementId dimStyle) {
            PropertySetter setter = new PropertySetter();
            setter.SetNewDimensionStyle(dimStyle);

            return DgnPlatformNET.PropertyContext.EditElementProperties(elem, setter);
        }

        public static bool SetElementMLineStyle(DgnPlatformNET.Elements.Element elem, DgnPlatformNET.ElementId mlineStyle) {
            PropertySetter setter = new PropertySetter();
            setter.SetNewMlineStyle(mlineStyle);

            return DgnPlatformNET.PropertyContext.EditElementProperties(elem, setter);
        }

        public static bool SetElementTextStyle(DgnPlatformNET.Elements.Element elem, uint textStyle) {
            PropertySetter setter = new PropertySetter();
            setter.SetNewTextStyle(textStyle);

            return DgnPlatformNET.PropertyContext.EditElementProperties(elem, setter);
        }

        public static bool SetElementMaterial(DgnPlatformNET.Elements.Element elem, DgnPlatformNET.ElementId material) {
            PropertySetter setter = new PropertySetter();
            setter.SetNewMaterial(material);

            return DgnPlatformNET.PropertyContext.EditElementProperties(elem, setter);
        }

        //----------------------------------------------------------------------------------------------------
        //
        // Set combo
        //
        //----------------------------------------------------------------------------------------------------
        public static bool SetSymbology(DgnPlatformNET.Elements.Element elem, DgnPlatformNET.LevelId levelId, uint weight, uint color, int linestyle) {
            // All four values go onto one setter, so a single edit pass applies them together
            // rather than four separate passes through the single-property setters above.
            PropertySetter setter = new PropertySetter();
            setter.SetNewLevelValue(levelId);
            setter.SetNewWeightValue(weight);
            setter.SetNewColorValue(color);
            setter.SetNewLinestyleValue(linestyle);

            // One result covers all four values; a false return does not say which of them was not
            // applied.
            return DgnPlatformNET.PropertyContext.EditElementProperties(elem, setter);
        }

        /// <summary>
        /// Assigns the level and passes the platform's by-level constants for weight, color and
        /// style, so those three follow the level's settings instead of fixed values.
        /// </summary>
        public static bool SetSymbologyByLevel(DgnPlatformNET.Elements.Element elem, DgnPlatformNET.LevelId levelId) {
            // StyleByLevel is cast to int because SetSymbology takes the line style as int, while
            // the weight and color constants go in as uint without a cast.
            return SetSymbology(elem, levelId, DgnPlatformNET.SymbologyValue.WeightByLevel, DgnPlatformNET.SymbologyValue.ColorByLevel, (int)DgnPlatformNET.SymbologyValue.StyleByLevel);
        }
    }
}
