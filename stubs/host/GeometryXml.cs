// Stand-in for the CAD host SDK's geometry: plain XML for the geometry of Geometry.cs, used to
// store geometry in the drawing file and in the dump. Numbers are written so that they read back
// exactly; angles are in radians.
//
//   <Coordinate> <Point x= y= z=/> </Coordinate>
//   <LineSegment> <Point/> <Point/> </LineSegment>
//   <LineString> <Point/>... </LineString>          <Polygon> <Point/>... </Polygon>
//   <CircularArc radius= start= sweep=> <Placement/> </CircularArc>
//   <TransitionSpiral type= startBearing= endBearing= startRadius= endRadius= activeStart= activeEnd=> <Placement/> </TransitionSpiral>
//   <BsplineCurve order= closed=> <Point/>... </BsplineCurve>
//   <CurveChain> curves... </CurveChain>             <Group> geometries... </Group>
//   <IndexedMesh> <Point/>... <Indices>1 2 3 0 ...</Indices> </IndexedMesh>
//   <SingleLineText text= font= width= height= justification=> <Placement/> </SingleLineText>
//   <SurfacePatch> <Exterior>chain</Exterior> <Hole>chain</Hole>... </SurfacePatch>
//   <Placement> <Origin x= y= z=/> <VectorZ x= y= z=/> <VectorX x= y= z=/> </Placement>
// Each geometry element may end with its extended data:
//   <ExtendedData> <Entry key= type="System.Int32" value=/>... </ExtendedData>
// (an entry without type holds null).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Bentley.Geometry;

namespace Bentley.Geometry.Common
{
    public static class GeometryXml
    {
        public static XElement Write(IGeometry g)
        {
            XElement e;
            switch (g)
            {
                case CoordinateImpl c:
                    e = new XElement("Coordinate", Point("Point", c.Point));
                    break;
                case LineSegmentImpl s:
                    e = new XElement("LineSegment", Point("Point", s.Start), Point("Point", s.End));
                    break;
                case LineStringImpl s:
                    e = new XElement("LineString", s.Points.Select(p => Point("Point", p)));
                    break;
                case PolygonImpl p:
                    e = new XElement("Polygon", p.Points.Select(q => Point("Point", q)));
                    break;
                case CircularArcImpl a:
                    e = new XElement("CircularArc",
                        new XAttribute("radius", Num(a.Radius)),
                        new XAttribute("start", Num(a.Start.Radians)),
                        new XAttribute("sweep", Num(a.Sweep.Radians)),
                        Placement(a.Placement));
                    break;
                case TransitionSpiralImpl s:
                    e = new XElement("TransitionSpiral",
                        new XAttribute("type", s.SpiralType ?? ""),
                        new XAttribute("startBearing", Num(s.StartBearing.Radians)),
                        new XAttribute("endBearing", Num(s.EndBearing.Radians)),
                        new XAttribute("startRadius", Num(s.StartRadius)),
                        new XAttribute("endRadius", Num(s.EndRadius)),
                        new XAttribute("activeStart", Num(s.ActiveStartFraction)),
                        new XAttribute("activeEnd", Num(s.ActiveEndFraction)),
                        Placement((PlacementZX)s.Placement));
                    break;
                case BsplineCurveImpl b:
                    e = new XElement("BsplineCurve",
                        new XAttribute("order", b.Order),
                        new XAttribute("closed", b.Closed ? "true" : "false"),
                        b.Poles.Select(p => Point("Point", p)));
                    break;
                case CurveChainImpl c:
                    e = new XElement("CurveChain", c.Members.Select(m => Write(m)));
                    break;
                case IndexedMeshImpl m:
                    e = new XElement("IndexedMesh",
                        m.Coords.Select(p => Point("Point", p)),
                        new XElement("Indices", string.Join(" ", m.CoordIndices.Select(i => i.ToString(CultureInfo.InvariantCulture)))));
                    break;
                case SingleLineTextImpl t:
                    e = new XElement("SingleLineText",
                        new XAttribute("text", t.Text ?? ""),
                        new XAttribute("font", t.Font ?? ""),
                        new XAttribute("width", Num(t.Width)),
                        new XAttribute("height", Num(t.Height)),
                        new XAttribute("justification", t.Justification),
                        Placement((PlacementZX)t.Placement));
                    break;
                case GroupImpl gr:
                    e = new XElement("Group", gr.Members().Select(Write));
                    break;
                case SurfacePatchImpl sp:
                    e = new XElement("SurfacePatch",
                        new XElement("Exterior", Write(sp.GetExteriorLoop())),
                        sp.HoleLoops().Select(h => new XElement("Hole", Write(h))));
                    break;
                default:
                    throw new ArgumentException("Unknown geometry " + g.GetType());
            }
            var entries = ((GeometryBase)g).Data.Entries.ToList();
            if (entries.Count > 0)
                e.Add(new XElement("ExtendedData", entries.Select(Entry)));
            return e;
        }

        public static IGeometry Read(XElement e)
        {
            GeometryBase g;
            switch (e.Name.LocalName)
            {
                case "Coordinate":
                    g = new CoordinateImpl(Points(e).Single());
                    break;
                case "LineSegment":
                    var ends = Points(e).ToList();
                    g = new LineSegmentImpl(ends[0], ends[1]);
                    break;
                case "LineString":
                    var s = new LineStringImpl();
                    s.Points.AddRange(Points(e));
                    g = s;
                    break;
                case "Polygon":
                    var p = new PolygonImpl();
                    p.Points.AddRange(Points(e));
                    g = p;
                    break;
                case "CircularArc":
                    g = new CircularArcImpl(Placement(e.Element("Placement")), Num(e, "radius"),
                        Angle.FromRadians(Num(e, "start")), Angle.FromRadians(Num(e, "sweep")));
                    break;
                case "TransitionSpiral":
                    g = new TransitionSpiralImpl
                    {
                        SpiralType = (string)e.Attribute("type"),
                        StartBearing = Angle.FromRadians(Num(e, "startBearing")),
                        EndBearing = Angle.FromRadians(Num(e, "endBearing")),
                        StartRadius = Num(e, "startRadius"),
                        EndRadius = Num(e, "endRadius"),
                        ActiveStartFraction = Num(e, "activeStart"),
                        ActiveEndFraction = Num(e, "activeEnd"),
                        Placement = Placement(e.Element("Placement")),
                    };
                    break;
                case "BsplineCurve":
                    var b = new BsplineCurveImpl { Order = (int)e.Attribute("order"), Closed = (bool)e.Attribute("closed") };
                    b.Poles.AddRange(Points(e));
                    g = b;
                    break;
                case "CurveChain":
                    var c = new CurveChainImpl();
                    c.Members.AddRange(Members(e).Select(x => (IPrimitiveCurve)Read(x)));
                    g = c;
                    break;
                case "IndexedMesh":
                    var m = new IndexedMeshImpl();
                    m.Coords.AddRange(Points(e));
                    m.CoordIndices.AddRange(((string)e.Element("Indices") ?? "")
                        .Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
                        .Select(i => int.Parse(i, CultureInfo.InvariantCulture)));
                    g = m;
                    break;
                case "SingleLineText":
                    g = new SingleLineTextImpl(Placement(e.Element("Placement")), (string)e.Attribute("text"), (string)e.Attribute("font"),
                        Num(e, "width"), Num(e, "height"), (int)e.Attribute("justification"));
                    break;
                case "Group":
                    g = new GroupImpl(Members(e).Select(Read));
                    break;
                case "SurfacePatch":
                    g = new SurfacePatchImpl((ICurveChain)Read(e.Element("Exterior").Elements().Single()),
                        e.Elements("Hole").Select(h => (ICurveChain)Read(h.Elements().Single())));
                    break;
                default:
                    throw new ArgumentException("Unknown geometry element " + e.Name);
            }
            XElement data = e.Element("ExtendedData");
            if (data != null)
                foreach (XElement entry in data.Elements("Entry"))
                    g.Data.Add((string)entry.Attribute("key"), Value(entry));
            return g;
        }

        private static string Num(double v)
        {
            return v.ToString("G17", CultureInfo.InvariantCulture);
        }

        private static double Num(XElement e, string name)
        {
            return double.Parse((string)e.Attribute(name), CultureInfo.InvariantCulture);
        }

        private static XElement Point(string name, DPoint3d p)
        {
            return new XElement(name, new XAttribute("x", Num(p.x)), new XAttribute("y", Num(p.y)), new XAttribute("z", Num(p.z)));
        }

        private static XElement Vector(string name, DVector3d v)
        {
            return new XElement(name, new XAttribute("x", Num(v.X)), new XAttribute("y", Num(v.Y)), new XAttribute("z", Num(v.Z)));
        }

        private static DPoint3d ReadPoint(XElement e)
        {
            return new DPoint3d(Num(e, "x"), Num(e, "y"), Num(e, "z"));
        }

        private static IEnumerable<DPoint3d> Points(XElement e)
        {
            return e.Elements("Point").Select(ReadPoint);
        }

        /// <summary>The geometry child elements (all but the extended data).</summary>
        private static IEnumerable<XElement> Members(XElement e)
        {
            return e.Elements().Where(m => m.Name != "ExtendedData");
        }

        private static XElement Placement(PlacementZX placement)
        {
            placement.GetOriginZX(out DPoint3d origin, out DVector3d z, out DVector3d x);
            return new XElement("Placement", Point("Origin", origin), Vector("VectorZ", z), Vector("VectorX", x));
        }

        private static PlacementZX Placement(XElement e)
        {
            DPoint3d z = ReadPoint(e.Element("VectorZ")), x = ReadPoint(e.Element("VectorX"));
            return new PlacementZX(ReadPoint(e.Element("Origin")), new DVector3d(z.x, z.y, z.z), new DVector3d(x.x, x.y, x.z));
        }

        private static XElement Entry(KeyValuePair<string, object> entry)
        {
            var e = new XElement("Entry", new XAttribute("key", entry.Key));
            object v = entry.Value;
            if (v != null)
            {
                string text = v is double d ? Num(d)
                    : v is float f ? f.ToString("R", CultureInfo.InvariantCulture)
                    : Convert.ToString(v, CultureInfo.InvariantCulture);
                e.Add(new XAttribute("type", v.GetType().FullName), new XAttribute("value", text));
            }
            return e;
        }

        private static object Value(XElement entry)
        {
            string type = (string)entry.Attribute("type");
            if (type == null)
                return null;
            return Convert.ChangeType((string)entry.Attribute("value"), Type.GetType(type), CultureInfo.InvariantCulture);
        }
    }
}
