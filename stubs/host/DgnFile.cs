// Stand-in for the CAD host SDK: the drawing file and its model.
//
// A drawing (*.dgn) is one XML document:
//   <Drawing>
//     <Model name="Default" storageUnit="MetricMeters" uorPerStorage="1000">   UORs per storage unit
//       <GlobalOrigin x="0" y="0" z="0"/>
//     </Model>
//     <Levels>
//       <Level id="64" name="Default" description="" display="true" hidden="false"
//              color="0" style="0" weight="0" transparency="0"/>          by-level colour index, style, weight
//     </Levels>
//     <ColorTable>                                                          optional; 256 entries
//       <Color index="0" r="255" g="255" b="255"/>
//     </ColorTable>
//     <Instances>                                                           EC instances, as in EC.cs:
//       <Instance schema="Civil.01.01" class="LineString" id="...">
//         <Property name="SyncId">...</Property>
//         <Property name="Geometry"><!-- GeometryXml.Write, extended data included --></Property>
//       </Instance>
//       <Relationship schema="Civil.01.01" class="EntityInRepository" id="..." source="<id>" target="<id>"/>
//     </Instances>
//     <Elements>                                                            coordinates in UORs
//       <Element kind="Line" id="1" level="64" color="3" weight="0" style="0" instance="<instance id>">
//         <Geometry>...</Geometry>                                          per kind, see below
//         <Element kind="..." ...>...</Element>                             components of a chain
//       </Element>
//     </Elements>
//   </Drawing>
// Element kinds and their geometry:
//   Line, LineString   <Point x y z/>...
//   Arc                <Center x y z/><Vector0 x y z/><Vector90 x y z/><Start radians/><Sweep radians/>
//   BSplineCurve       order closed; <Pole x y z [weight]/>... <Knot value/>...
//   Mesh               <Point x y z/>... <PointIndex>1-based indices, negative hidden edge, 0 ends a face</PointIndex>
//   Text               <Text>...</Text>
//   Chain, ComplexShape  no geometry; the components
// Missing sections are empty (the colour table then is the default one of DgnColorMap).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Bentley.DgnPlatformNET.Elements;
using Bentley.GeometryNET;

namespace Bentley.DgnPlatformNET
{
    public class DgnFile
    {
        internal string Path;
        internal bool ReadWrite;
        internal DgnModel Model;
        internal FileLevelCache Levels = new FileLevelCache();
        internal DgnColorMap ColorMap = new DgnColorMap();
        internal List<XElement> Instances = new List<XElement>();

        private DgnFile() { }

        public DgnColorMap GetColorMap() => ColorMap;

        internal static DgnFile Load(string path, bool readWrite)
        {
            XElement root = XDocument.Load(path).Root;
            var file = new DgnFile { Path = path, ReadWrite = readWrite };
            file.Levels.File = file;

            XElement m = root.Element("Model");
            file.Model = new DgnModel(file, (string)m?.Attribute("name") ?? "Default");
            if (m != null)
            {
                ModelInfo info = file.Model.Info;
                info.StorageUnit = (StandardUnit)Enum.Parse(typeof(StandardUnit), (string)m.Attribute("storageUnit"));
                info.UorPerStorage = (double)m.Attribute("uorPerStorage");
                XElement o = m.Element("GlobalOrigin");
                if (o != null)
                    info.GlobalOrigin = new DPoint3d((double)o.Attribute("x"), (double)o.Attribute("y"), (double)o.Attribute("z"));
            }

            foreach (XElement l in Section(root, "Levels"))
            {
                file.Levels.Entries.Add(new LevelEntry
                {
                    Id = (uint)l.Attribute("id"),
                    Name = (string)l.Attribute("name"),
                    Description = (string)l.Attribute("description") ?? "",
                    Display = (bool?)l.Attribute("display") ?? true,
                    Hidden = (bool?)l.Attribute("hidden") ?? false,
                    Color = (uint?)l.Attribute("color") ?? 0,
                    Style = (int?)l.Attribute("style") ?? 0,
                    Weight = (uint?)l.Attribute("weight") ?? 0,
                    Transparency = (double?)l.Attribute("transparency") ?? 0
                });
            }

            foreach (XElement c in Section(root, "ColorTable"))
                file.ColorMap.Colors[(int)c.Attribute("index")] = new RgbColorDef((byte)(int)c.Attribute("r"), (byte)(int)c.Attribute("g"), (byte)(int)c.Attribute("b"));

            file.Instances.AddRange(Section(root, "Instances"));

            foreach (XElement e in Section(root, "Elements"))
                file.Model.Add(ReadElement(e, null), (long)e.Attribute("id"));
            return file;
        }

        // Writes the whole drawing back to its file.
        internal void Save()
        {
            if (!ReadWrite)
                throw new InvalidOperationException(string.Format("The drawing '{0}' is open read-only.", Path));
            ModelInfo info = Model.Info;
            var root = new XElement("Drawing",
                new XElement("Model",
                    new XAttribute("name", Model.Name),
                    new XAttribute("storageUnit", info.StorageUnit),
                    new XAttribute("uorPerStorage", info.UorPerStorage),
                    new XElement("GlobalOrigin", new XAttribute("x", info.GlobalOrigin.X), new XAttribute("y", info.GlobalOrigin.Y), new XAttribute("z", info.GlobalOrigin.Z))),
                new XElement("Levels", Levels.Entries.Select(l => new XElement("Level",
                    new XAttribute("id", l.Id),
                    new XAttribute("name", l.Name ?? ""),
                    new XAttribute("description", l.Description),
                    new XAttribute("display", l.Display),
                    new XAttribute("hidden", l.Hidden),
                    new XAttribute("color", l.Color),
                    new XAttribute("style", l.Style),
                    new XAttribute("weight", l.Weight),
                    new XAttribute("transparency", l.Transparency)))),
                new XElement("ColorTable", ColorMap.Colors.Select((c, i) => new XElement("Color",
                    new XAttribute("index", i), new XAttribute("r", c.R), new XAttribute("g", c.G), new XAttribute("b", c.B)))),
                new XElement("Instances", Instances),
                new XElement("Elements", Model.Elements.Select(WriteElement)));
            using (XmlWriter w = XmlWriter.Create(Path, new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false) }))
                new XDocument(root).Save(w);
        }

        private static IEnumerable<XElement> Section(XElement root, string name) =>
            root.Element(name)?.Elements() ?? Enumerable.Empty<XElement>();

        private static XElement WriteElement(Element e)
        {
            var x = new XElement("Element", new XAttribute("kind", e.Kind));
            if (e.ParentElement == null)
                x.Add(new XAttribute("id", e.Id));
            x.Add(new XAttribute("level", (uint)e.Props.Level),
                new XAttribute("color", e.Props.Color),
                new XAttribute("weight", e.Props.Weight),
                new XAttribute("style", e.Props.LineStyle));
            if (e.InstanceId != null)
                x.Add(new XAttribute("instance", e.InstanceId));
            if (e.Geometry != null)
                x.Add(new XElement(e.Geometry));
            x.Add(e.Components.Select(WriteElement));
            return x;
        }

        private static Element ReadElement(XElement x, Element parent)
        {
            string kind = (string)x.Attribute("kind");
            Element e;
            switch (kind)
            {
                case "Line": e = new LineElement(); break;
                case "LineString": e = new LineStringElement(); break;
                case "Arc": e = new ArcElement(); break;
                case "BSplineCurve": e = new BSplineCurveElement(); break;
                case "Mesh": e = new MeshHeaderElement(); break;
                case "Chain": e = new ChainHeaderElement { Complete = true }; break;
                case "ComplexShape": e = new ComplexShapeElement { Complete = true }; break;
                case "Text": e = new TextHandlerBase(); break;
                default: throw new FormatException(string.Format("Unknown element kind '{0}'.", kind));
            }
            e.Kind = kind;
            e.ParentElement = parent;
            e.InstanceId = (string)x.Attribute("instance");
            e.Geometry = x.Element("Geometry");
            e.Props.Level = new LevelId((uint)x.Attribute("level"));
            e.Props.Color = (uint)x.Attribute("color");
            e.Props.Weight = (uint)x.Attribute("weight");
            e.Props.LineStyle = (int)x.Attribute("style");
            e.Components = x.Elements("Element").Select(c => ReadElement(c, e)).ToList();
            return e;
        }
    }

    // The drawing's one model: its units and its elements.
    public class DgnModel
    {
        internal readonly DgnFile File;
        internal readonly string Name;
        internal readonly ModelInfo Info = new ModelInfo();
        internal readonly List<Element> Elements = new List<Element>();
        private long lastId_;

        internal DgnModel(DgnFile file, string name)
        {
            File = file;
            Name = name;
        }

        public ModelInfo GetModelInfo() => Info;

        public FileLevelCache GetFileLevelCache() => File.Levels;

        // Adds a top-level element with a new id (or the given one).
        internal void Add(Element e, long id = 0)
        {
            e.Model = this;
            e.Id = id != 0 ? id : lastId_ + 1;
            lastId_ = Math.Max(lastId_, e.Id);
            Elements.Add(e);
        }

        // Marks the element as the one drawn for the instance, adding it to the model if it is not there.
        internal void AttachToInstance(Element e, string instanceId)
        {
            if (e.ParentElement == null && !Elements.Contains(e))
                Add(e);
            e.InstanceId = instanceId;
        }

        internal Element FindElementForInstance(string instanceId) =>
            Elements.FirstOrDefault(e => e.InstanceId == instanceId);
    }
}
