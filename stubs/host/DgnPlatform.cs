// Stand-in for the CAD host SDK: units and model info, levels, colours, element properties and
// the drawing elements the program creates. The drawing file that holds them is in DgnFile.cs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Bentley.DgnPlatformNET.Elements;
using Bentley.GeometryNET;

namespace Bentley.DgnPlatformNET
{
    public struct LevelId
    {
        internal readonly uint Value;

        internal LevelId(uint value) { Value = value; }

        public static explicit operator LevelId(uint id) => new LevelId(id);
        public static explicit operator LevelId(int id) => new LevelId((uint)id);
        public static explicit operator uint(LevelId id) => id.Value;
        public static explicit operator int(LevelId id) => (int)id.Value;
    }

    public struct ElementId
    {
        internal readonly long Value;

        internal ElementId(long value) { Value = value; }
    }

    public enum DgnElementClass { Primary }

    public struct RgbColorDef
    {
        public RgbColorDef(byte r, byte g, byte b)
        {
            R = r;
            G = g;
            B = b;
        }

        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }
    }

    // The drawing's 256 colours. Without a table in the file: 0 white, 1 blue, 2 green, 3 red,
    // 4 yellow, 5 magenta, 6 orange, 7 cyan, the rest black.
    public class DgnColorMap
    {
        internal const int Size = 256;
        internal readonly RgbColorDef[] Colors = new RgbColorDef[Size];

        internal DgnColorMap()
        {
            RgbColorDef[] basic =
            {
                new RgbColorDef(255, 255, 255), new RgbColorDef(0, 0, 255), new RgbColorDef(0, 255, 0), new RgbColorDef(255, 0, 0),
                new RgbColorDef(255, 255, 0), new RgbColorDef(255, 0, 255), new RgbColorDef(255, 127, 0), new RgbColorDef(0, 255, 255)
            };
            // Entries 8 to 255 stay black in this stub, whereas the host's default colour table
            // gives every one of its 256 entries a colour of its own.
            basic.CopyTo(Colors, 0);
        }

        // The index of the nearest colour (least squared RGB distance; the lowest index on a tie).
        public uint FindClosestMatch(ref RgbColorDef color)
        {
            uint best = 0;
            int bestDistance = int.MaxValue;
            for (uint i = 0; i < Size; i++)
            {
                RgbColorDef c = Colors[i];
                int dr = c.R - color.R, dg = c.G - color.G, db = c.B - color.B;
                int distance = dr * dr + dg * dg + db * db;
                if (distance < bestDistance)
                {
                    best = i;
                    bestDistance = distance;
                }
            }
            return best;
        }

        public RgbColorDef GetColor(int index) => Colors[index];

        public void SetColor(int index, RgbColorDef color)
        {
            Colors[index] = color;
        }
    }

    /// <summary>
    /// Only the metre is defined in this stub; the host's StandardUnit has many metric and imperial
    /// units.
    /// </summary>
    public enum StandardUnit { MetricMeters }

    public class UnitDefinition
    {
        internal readonly StandardUnit Unit;

        internal UnitDefinition(StandardUnit unit) { Unit = unit; }

        // Metres in one unit (every StandardUnit here is the metre).
        internal double Size => 1.0;

        public static UnitDefinition GetStandardUnit(StandardUnit unit) => new UnitDefinition(unit);

        // factor converts a length in `from` units into this unit; returns 0 (success).
        public int GetConversionFactorFrom(out double factor, UnitDefinition from)
        {
            // Every unit here is the metre, so this stub always gives a factor of 1; the host
            // computes the factor from the two units' definitions.
            factor = from.Size / Size;
            return 0;
        }
    }

    public class ModelInfo
    {
        internal StandardUnit StorageUnit = StandardUnit.MetricMeters;
        internal DPoint3d GlobalOrigin;

        public double UorPerStorage { get; internal set; } = 1000;

        public UnitDefinition GetStorageUnit() => new UnitDefinition(StorageUnit);

        public DPoint3d GetGlobalOrigin() => GlobalOrigin;
    }

    public class LevelDefinitionLineStyle
    {
        public LevelDefinitionLineStyle(int code, object customStyle, DgnFile file)
        {
            Code = code;
        }

        public int Code { get; }
    }

    public class LevelDefinitionColor
    {
        public LevelDefinitionColor(uint colorIndex, DgnFile file)
        {
            Code = colorIndex;
        }

        public uint Code { get; }
    }

    // One row of the level table.
    internal sealed class LevelEntry
    {
        internal uint Id;
        internal string Name;
        internal string Description = "";
        internal bool Display = true;
        internal bool Hidden;
        internal uint Color;
        internal int Style;
        internal uint Weight;
        internal double Transparency;
    }

    // Read access to a level of the file's level table.
    public class LevelDefinitionHandle
    {
        internal readonly LevelEntry Entry;
        internal readonly DgnFile File;

        internal LevelDefinitionHandle(LevelEntry entry, DgnFile file)
        {
            Entry = entry;
            File = file;
        }

        public LevelId LevelId => new LevelId(Entry.Id);
        public string Name => Entry.Name;
        public string Description => Entry.Description;
        public bool Display => Entry.Display;
        public bool Hidden => Entry.Hidden;
        public double Transparency => Entry.Transparency;

        public LevelDefinitionColor GetByLevelColor() => new LevelDefinitionColor(Entry.Color, File);
        public LevelDefinitionLineStyle GetByLevelLineStyle() => new LevelDefinitionLineStyle(Entry.Style, null, File);
        public uint GetByLevelWeight() => Entry.Weight;

        public LevelDefinitionEditHandle GetEditHandle() => new LevelDefinitionEditHandle(Entry, File);
    }

    // Changes a level in place; FileLevelCache.Write saves them.
    public class LevelDefinitionEditHandle : LevelDefinitionHandle
    {
        internal LevelDefinitionEditHandle(LevelEntry entry, DgnFile file) : base(entry, file) { }

        public new string Description { get => Entry.Description; set => Entry.Description = value ?? ""; }
        public new bool Display { get => Entry.Display; set => Entry.Display = value; }
        public new bool Hidden { get => Entry.Hidden; set => Entry.Hidden = value; }
        public new double Transparency { get => Entry.Transparency; set => Entry.Transparency = value; }

        public void SetByLevelColor(LevelDefinitionColor color) { Entry.Color = color.Code; }
        public void SetByLevelLineStyle(LevelDefinitionLineStyle style) { Entry.Style = style.Code; }
        public void SetByLevelWeight(uint weight) { Entry.Weight = weight; }
    }

    public class FileLevelCache
    {
        internal const uint DefaultLevelId = 64;
        internal readonly List<LevelEntry> Entries = new List<LevelEntry>();
        internal DgnFile File;

        // Null when there is no level with that id.
        public LevelDefinitionHandle GetLevel(LevelId id)
        {
            LevelEntry entry = Entries.FirstOrDefault(l => l.Id == id.Value);
            return entry == null ? null : new LevelDefinitionHandle(entry, File);
        }

        // The default level (id 64, "Default"), created when missing.
        public LevelDefinitionEditHandle CreateDefaultLevel()
        {
            LevelEntry entry = Entries.FirstOrDefault(l => l.Id == DefaultLevelId);
            if (entry == null)
                entry = Add(DefaultLevelId, "Default");
            return new LevelDefinitionEditHandle(entry, File);
        }

        // A new level with the next free id; null when a level has that name (names ignore case).
        public LevelDefinitionEditHandle CreateLevel(string name)
        {
            if (Entries.Any(l => string.Equals(l.Name, name, StringComparison.OrdinalIgnoreCase)))
                return null;
            uint id = Math.Max(DefaultLevelId, Entries.Count == 0 ? 0 : Entries.Max(l => l.Id)) + 1;
            return new LevelDefinitionEditHandle(Add(id, name), File);
        }

        public IEnumerable<LevelDefinitionHandle> GetHandles() => Entries.OrderBy(l => l.Id).Select(l => new LevelDefinitionHandle(l, File)).ToList();

        // Saves the level table (with the whole drawing file).
        public void Write()
        {
            File.Save();
        }

        private LevelEntry Add(uint id, string name)
        {
            var entry = new LevelEntry { Id = id, Name = name };
            Entries.Add(entry);
            return entry;
        }
    }

    public class TextBlock
    {
        internal readonly StringBuilder Text = new StringBuilder();

        private TextBlock() { }

        public static TextBlock Create(DgnModel model) => new TextBlock();

        public void AppendText(string text)
        {
            Text.Append(text);
        }
    }

    [Flags]
    public enum ElementProperties
    {
        None = 0, Level = 1, Color = 2, Linestyle = 4, Weight = 8, Transparency = 16, Thickness = 32, DisplayPriority = 64,
        ElementClass = 128, Font = 256, ElementTemplate = 512, DimStyle = 1024, MLineStyle = 2048, Material = 4096, TextStyle = 8192
    }

    public static class SymbologyValue
    {
        public const uint WeightByLevel = 0xFFFFFFFE;
        public const uint ColorByLevel = 0xFFFFFFFF;
        public const uint StyleByLevel = 0x7FFFFFFF;
    }

    public class EachLevelArgument { internal EachLevelArgument(LevelId v) { StoredValue = v; } public LevelId StoredValue { get; set; } }
    public class EachWeightArgument { internal EachWeightArgument(uint v) { StoredValue = v; } public uint StoredValue { get; set; } }
    public class EachColorArgument { internal EachColorArgument(uint v) { StoredValue = v; } public uint StoredValue { get; set; } }
    public class EachLineStyleArgument { internal EachLineStyleArgument(int v) { StoredValue = v; } public int StoredValue { get; set; } }
    public class EachTransparencyArgument { internal EachTransparencyArgument(double v) { StoredValue = v; } public double StoredValue { get; set; } }
    public class EachDisplayPriorityArgument { internal EachDisplayPriorityArgument(int v) { StoredValue = v; } public int StoredValue { get; set; } }
    public class EachElementClassArgument { internal EachElementClassArgument(DgnElementClass v) { StoredValue = v; } public DgnElementClass StoredValue { get; set; } }
    public class EachFontArgument { internal EachFontArgument(uint v) { StoredValue = v; } public uint StoredValue { get; set; } }
    public class EachDimStyleArgument { internal EachDimStyleArgument(ElementId v) { StoredValue = v; } public ElementId StoredValue { get; set; } }
    public class EachMaterialArgument { internal EachMaterialArgument(ElementId v) { StoredValue = v; } public ElementId StoredValue { get; set; } }
    public class EachMLineStyleArgument { internal EachMLineStyleArgument(ElementId v) { StoredValue = v; } public ElementId StoredValue { get; set; } }
    public class EachTextStyleArgument { internal EachTextStyleArgument(uint v) { StoredValue = v; } public uint StoredValue { get; set; } }

    public class EachThicknessArgument
    {
        internal DVector3d Direction;

        internal EachThicknessArgument(double thickness, DVector3d direction, bool capped, bool alwaysUseDirection)
        {
            StoredValue = thickness;
            Direction = direction;
            Capped = capped;
            AlwaysUseDirection = alwaysUseDirection;
        }

        public double StoredValue { get; set; }
        public bool Capped { get; set; }
        public bool AlwaysUseDirection { get; set; }

        public void SetDirection(DVector3d direction)
        {
            Direction = direction;
        }
    }

    public class EachElementTemplateArgument
    {
        internal EachElementTemplateArgument(ElementId v) { StoredValue = v; }

        public ElementId StoredValue { get; set; }
        public bool ApplyDefaultSymbology { get; set; } = true;
    }

    // Receives each property of an element from PropertyContext.QueryElementProperties.
    public abstract class QueryProperties
    {
        public virtual void EachLevelCallback(EachLevelArgument arg) { }
        public virtual void EachWeightCallback(EachWeightArgument arg) { }
        public virtual void EachColorCallback(EachColorArgument arg) { }
        public virtual void EachLineStyleCallback(EachLineStyleArgument arg) { }
        public virtual void EachTransparencyCallback(EachTransparencyArgument arg) { }
        public virtual void EachThicknessCallback(EachThicknessArgument arg) { }
        public virtual void EachDisplayPriorityCallback(EachDisplayPriorityArgument arg) { }
        public virtual void EachElementClassCallback(EachElementClassArgument arg) { }
        public virtual void EachFontCallback(EachFontArgument arg) { }
        public virtual void EachElementTemplateCallback(EachElementTemplateArgument arg) { }
        public virtual void EachDimStyleCallback(EachDimStyleArgument arg) { }
        public virtual void EachMaterialCallback(EachMaterialArgument arg) { }
        public virtual void EachMLineStyleCallback(EachMLineStyleArgument arg) { }
        public virtual void EachTextStyleCallback(EachTextStyleArgument arg) { }
    }

    // Changes the properties named by EditPropertiesMask to the values its callbacks store.
    public abstract class EditProperties : QueryProperties
    {
        public abstract ElementProperties EditPropertiesMask { get; }
    }

    public static class PropertyContext
    {
        // Reports every property of the element to the callbacks.
        public static void QueryElementProperties(Element element, QueryProperties query)
        {
            query.EachLevelCallback(new EachLevelArgument(element.Props.Level));
            query.EachColorCallback(new EachColorArgument(element.Props.Color));
            query.EachLineStyleCallback(new EachLineStyleArgument(element.Props.LineStyle));
            query.EachWeightCallback(new EachWeightArgument(element.Props.Weight));
            query.EachTransparencyCallback(new EachTransparencyArgument(element.Props.Transparency));
            query.EachThicknessCallback(new EachThicknessArgument(element.Props.Thickness, element.Props.ThicknessDirection, element.Props.Capped, element.Props.AlwaysUseDirection));
            query.EachDisplayPriorityCallback(new EachDisplayPriorityArgument(element.Props.DisplayPriority));
            query.EachElementClassCallback(new EachElementClassArgument(element.Props.ElementClass));
            query.EachFontCallback(new EachFontArgument(element.Props.Font));
            query.EachElementTemplateCallback(new EachElementTemplateArgument(element.Props.ElementTemplate));
            query.EachDimStyleCallback(new EachDimStyleArgument(element.Props.DimStyle));
            query.EachMaterialCallback(new EachMaterialArgument(element.Props.Material));
            query.EachMLineStyleCallback(new EachMLineStyleArgument(element.Props.MLineStyle));
            query.EachTextStyleCallback(new EachTextStyleArgument(element.Props.TextStyle));
        }

        // Sets the masked properties on the element and on its components; false when the mask is empty.
        public static bool EditElementProperties(Element element, EditProperties edit)
        {
            ElementProperties mask = edit.EditPropertiesMask;
            if (mask == ElementProperties.None)
                return false;
            Edit(element, edit, mask);
            return true;
        }

        private static void Edit(Element e, EditProperties edit, ElementProperties mask)
        {
            // A level that is not in the file's level table (such as id 0) leaves the element's level as it was.
            if ((mask & ElementProperties.Level) != 0) { var a = new EachLevelArgument(e.Props.Level); edit.EachLevelCallback(a); if (e.Model?.File.Levels.GetLevel(a.StoredValue) != null) e.Props.Level = a.StoredValue; }
            if ((mask & ElementProperties.Color) != 0) { var a = new EachColorArgument(e.Props.Color); edit.EachColorCallback(a); e.Props.Color = a.StoredValue; }
            if ((mask & ElementProperties.Linestyle) != 0) { var a = new EachLineStyleArgument(e.Props.LineStyle); edit.EachLineStyleCallback(a); e.Props.LineStyle = a.StoredValue; }
            if ((mask & ElementProperties.Weight) != 0) { var a = new EachWeightArgument(e.Props.Weight); edit.EachWeightCallback(a); e.Props.Weight = a.StoredValue; }
            if ((mask & ElementProperties.Transparency) != 0) { var a = new EachTransparencyArgument(e.Props.Transparency); edit.EachTransparencyCallback(a); e.Props.Transparency = a.StoredValue; }
            if ((mask & ElementProperties.Thickness) != 0)
            {
                var a = new EachThicknessArgument(e.Props.Thickness, e.Props.ThicknessDirection, e.Props.Capped, e.Props.AlwaysUseDirection);
                edit.EachThicknessCallback(a);
                e.Props.Thickness = a.StoredValue;
                e.Props.ThicknessDirection = a.Direction;
                e.Props.Capped = a.Capped;
                e.Props.AlwaysUseDirection = a.AlwaysUseDirection;
            }
            if ((mask & ElementProperties.DisplayPriority) != 0) { var a = new EachDisplayPriorityArgument(e.Props.DisplayPriority); edit.EachDisplayPriorityCallback(a); e.Props.DisplayPriority = a.StoredValue; }
            if ((mask & ElementProperties.ElementClass) != 0) { var a = new EachElementClassArgument(e.Props.ElementClass); edit.EachElementClassCallback(a); e.Props.ElementClass = a.StoredValue; }
            if ((mask & ElementProperties.Font) != 0) { var a = new EachFontArgument(e.Props.Font); edit.EachFontCallback(a); e.Props.Font = a.StoredValue; }
            if ((mask & ElementProperties.ElementTemplate) != 0) { var a = new EachElementTemplateArgument(e.Props.ElementTemplate); edit.EachElementTemplateCallback(a); e.Props.ElementTemplate = a.StoredValue; }
            if ((mask & ElementProperties.DimStyle) != 0) { var a = new EachDimStyleArgument(e.Props.DimStyle); edit.EachDimStyleCallback(a); e.Props.DimStyle = a.StoredValue; }
            if ((mask & ElementProperties.Material) != 0) { var a = new EachMaterialArgument(e.Props.Material); edit.EachMaterialCallback(a); e.Props.Material = a.StoredValue; }
            if ((mask & ElementProperties.MLineStyle) != 0) { var a = new EachMLineStyleArgument(e.Props.MLineStyle); edit.EachMLineStyleCallback(a); e.Props.MLineStyle = a.StoredValue; }
            if ((mask & ElementProperties.TextStyle) != 0) { var a = new EachTextStyleArgument(e.Props.TextStyle); edit.EachTextStyleCallback(a); e.Props.TextStyle = a.StoredValue; }
            foreach (Element component in e.Components)
                Edit(component, edit, mask);
        }
    }
}

namespace Bentley.DgnPlatformNET.Elements
{
    // The properties PropertyContext reads and edits.
    internal struct ElementPropertyValues
    {
        internal LevelId Level;
        internal uint Color;
        internal uint Weight;
        internal int LineStyle;
        internal double Transparency;
        internal double Thickness;
        internal DVector3d ThicknessDirection;
        internal bool Capped;
        internal bool AlwaysUseDirection;
        internal int DisplayPriority;
        internal DgnElementClass ElementClass;
        internal uint Font;
        internal ElementId ElementTemplate;
        internal ElementId DimStyle;
        internal ElementId MLineStyle;
        internal ElementId Material;
        internal uint TextStyle;

        // On the default level, with colour, weight and style 0.
        internal static ElementPropertyValues Default => new ElementPropertyValues { Level = new LevelId(FileLevelCache.DefaultLevelId) };
    }

    // A drawing element: its kind, its properties and its geometry (kept as the XML written to the
    // drawing file, see DgnFile.cs). Creating an element adds it to the model.
    public class Element
    {
        internal DgnModel Model;
        internal string Kind;
        internal long Id;
        internal string InstanceId;
        internal XElement Geometry;
        internal List<Element> Components = new List<Element>();

        internal ElementPropertyValues Props = ElementPropertyValues.Default;

        internal Element() { }

        public Element ParentElement { get; internal set; }

        // Removes the element from the model, or from its parent when it is a component.
        public void DeleteFromModel()
        {
            if (ParentElement != null)
                ParentElement.Components.Remove(this);
            else
                Model?.Elements.Remove(this);
        }

        // Gives a new element its kind and geometry, the template's properties, and adds it to the model.
        internal static T Create<T>(T e, DgnModel model, Element template, string kind, XElement geometry) where T : Element
        {
            e.Kind = kind;
            e.Geometry = geometry;
            if (template != null)
                e.Props = template.Props;
            // This stub adds each element to the model as it is created, whereas the host SDK's
            // elements join the model only when AddToModel is called on them.
            model.Add(e);
            return e;
        }

        // A copy with its own components, under the given parent.
        internal Element Copy(Element parent)
        {
            var copy = (Element)MemberwiseClone();
            copy.ParentElement = parent;
            copy.Components = Components.Select(c => c.Copy(copy)).ToList();
            return copy;
        }

        internal static XElement Point(string name, DPoint3d p) =>
            new XElement(name, new XAttribute("x", p.X), new XAttribute("y", p.Y), new XAttribute("z", p.Z));

        internal static XElement Vector(string name, DVector3d v) =>
            new XElement(name, new XAttribute("x", v.X), new XAttribute("y", v.Y), new XAttribute("z", v.Z));
    }

    public class LineElement : Element
    {
        internal LineElement() { }

        public static Element CreateLineElement(DgnModel model, Element template, DSegment3d segment) =>
            Create(new LineElement(), model, template, "Line", new XElement("Geometry", Point("Point", segment.StartPoint), Point("Point", segment.EndPoint)));
    }

    public class LineStringElement : Element
    {
        internal LineStringElement() { }

        public static LineStringElement CreateLineStringElement(DgnModel model, Element template, DPoint3d[] points) =>
            Create(new LineStringElement(), model, template, "LineString", new XElement("Geometry", points.Select(p => Point("Point", p))));
    }

    public class ArcElement : Element
    {
        internal ArcElement() { }

        public static ArcElement CreateArcElement(DgnModel model, Element template, DEllipse3d ellipse) =>
            Create(new ArcElement(), model, template, "Arc", new XElement("Geometry",
                Point("Center", ellipse.Center), Vector("Vector0", ellipse.Vector0), Vector("Vector90", ellipse.Vector90),
                new XElement("Start", new XAttribute("radians", ellipse.Start.Radians)),
                new XElement("Sweep", new XAttribute("radians", ellipse.Sweep.Radians))));
    }

    public class BSplineCurveElement : Element
    {
        internal BSplineCurveElement() { }

        public static BSplineCurveElement CreateBSplineCurveElement(DgnModel model, Element template, MSBsplineCurve curve)
        {
            var g = new XElement("Geometry", new XAttribute("order", curve.Order), new XAttribute("closed", curve.Closed));
            for (int i = 0; i < curve.Poles.Count; i++)
            {
                XElement pole = Point("Pole", curve.Poles[i]);
                if (curve.Weights != null)
                    pole.Add(new XAttribute("weight", curve.Weights[i]));
                g.Add(pole);
            }
            if (curve.Knots != null)
                g.Add(curve.Knots.Select(k => new XElement("Knot", new XAttribute("value", k))));
            return Create(new BSplineCurveElement(), model, template, "BSplineCurve", g);
        }
    }

    public class MeshHeaderElement : Element
    {
        internal MeshHeaderElement() { }

        public static MeshHeaderElement CreateMeshElement(DgnModel model, Element template, PolyfaceHeader mesh) =>
            Create(new MeshHeaderElement(), model, template, "Mesh", new XElement("Geometry",
                mesh.Points.Select(p => Point("Point", p)),
                new XElement("PointIndex", string.Join(" ", mesh.PointIndex))));
    }

    // An open chain of curve elements; a closed one is a ComplexShapeElement.
    public class ChainHeaderElement : Element
    {
        internal ChainHeaderElement() { }

        internal bool Complete;

        public static ChainHeaderElement CreateChainHeaderElement(DgnModel model, Element template, bool isClosed) =>
            isClosed
                ? Create(new ComplexShapeElement(), model, template, "ComplexShape", null)
                : Create(new ChainHeaderElement(), model, template, "Chain", null);

        // Adds a copy of the element as a component; the element itself stays where it was.
        public void AddComponentElement(Element element)
        {
            if (Complete)
                throw new InvalidOperationException("The chain is complete.");
            Components.Add(element.Copy(this));
        }

        public void AddComponentComplete()
        {
            Complete = true;
        }
    }

    public class ComplexShapeElement : ChainHeaderElement
    {
        internal ComplexShapeElement() { }
    }

    public class TextHandlerBase : Element
    {
        internal TextHandlerBase() { }

        public static TextHandlerBase CreateElement(DgnModel model, Element template, TextBlock text) =>
            Create(new TextHandlerBase(), model, template, "Text", new XElement("Geometry", new XElement("Text", text.Text.ToString())));
    }
}

namespace Bentley.DgnPlatformNET.DgnEC
{
    public interface DgnECInstance : Bentley.ECObjects.Instance.IECInstance
    {
        Element GetElement();
    }

    public interface DgnECDInstance : Bentley.ECObjects.Instance.IECInstance
    {
        Element Element { get; }
    }
}

namespace Bentley.DgnPlatformNET.FileIO
{
    internal static class NamespaceAnchor { }
}

namespace Bentley.DgnPlatformNET.Extensions
{
    internal static class NamespaceAnchor { }
}
