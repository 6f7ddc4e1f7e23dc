/*
 * Checks the import path from exchange XML to a drawing file, and the pieces behind it. Most tests
 * write XML into a fresh temp folder with Write, run Module1.main with import, -i= and -o=, then
 * load the drawing back as XML to check its levels, instances, relationships and drawn elements.
 * One test drives icm.Controller directly, calling open, initVision, exportTable and exportItems
 * in that order. Others run handler.RoadExtractor over parsed exchange data through Roads and
 * check the geometry of the profile and curve items. Console output is redirected where a message
 * is asserted, and it is restored in finally.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Bentley.Geometry.Common;
using geometry;
using geometry.ieexport;
using tps.ie;
using Xunit;

namespace icm.Tests
{
    // The import job: exchange XML -> drawing (stubs/host/DgnFile.cs describes the drawing file).
    public class ImportTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so Folders.Init runs before every one.
        /// </summary>
        public ImportTests() { Folders.Init(); }

        // A left curve of radius 100 from (100,0) round (100,100) to (200,100): a quarter turn.
        const string Exchange = @"<?xml version='1.0' encoding='UTF-8'?>
<DexData version='1'>
  <Job distUnits='meters' angleUnits='degrees'/>
  <Layer name='Base' default='true' visible='true' color='#FFFFFF'><LineProps weight='1' dash='null'/></Layer>
  <Layer name='Roads' visible='true' color='#FF0000'><PointProps mark='circle'/><LineProps weight='2' dash='dashed'/></Layer>
  <Layer name='Terrain' visible='false' color='#00A000'><AreaProps transparency='60' fill='sand'/></Layer>
  <DesignPoint layer='Roads' name='CP1' x='10' y='20' z='3'/>
  <PolyLine layer='Roads' closed='false'><Vertex x='0' y='0' z='1'/><Vertex x='5' y='0' z='1'/><Vertex x='5' y='5' z='1'/></PolyLine>
  <PolyLine layer='Roads' closed='false'><Vertex x='0' y='10' z='0'/><Vertex x='9' y='10' z='0'/></PolyLine>
  <PolyLine layer='Base' closed='true'><Vertex x='0' y='0' z='0'/><Vertex x='4' y='0' z='0'/><Vertex x='4' y='4' z='0'/></PolyLine>
  <Area layer='Terrain' closed='true'><Vertex x='0' y='0' z='0'/><Vertex x='6' y='0' z='0'/><Vertex x='6' y='6' z='0'/></Area>
  <TextLabel layer='Roads' text='Km 0' font='Arial' height='2' x='1' y='2' z='0'/>
  <Surface layer='Terrain'>
    <Position x='0' y='0' z='1'/><Position x='10' y='0' z='2'/><Position x='0' y='10' z='3'/>
    <Triangle a='0' b='1' c='2'/>
  </Surface>
  <Alignment name='Main' layer='Roads'>
    <Horizontal name='Main'>
      <IP><Line length='100' staStart='0' staEnd='100'><Start x='0' y='0'/><End x='100' y='0'/></Line></IP>
      <IP><Curve radius='100' length='157.07963267949' staStart='100' staEnd='257.07963267949' turn='true'>
        <Start x='100' y='0'/><End x='200' y='100'/><Center x='100' y='100'/><PI x='200' y='0'/></Curve></IP>
      <IP><Line length='100'><Start x='200' y='100'/><End x='200' y='200'/></Line></IP>
    </Horizontal>
    <Vertical name='Main'>
      <LongSection type='straight' station='0' height='100'/>
      <LongSection type='parabola' station='100' height='104' length='40'/>
      <LongSection type='straight' station='200' height='100'/>
    </Vertical>
  </Alignment>
</DexData>";

        /// <summary>
        /// Each call gets its own temp folder, so tests never share a job.xml, and the drawing
        /// written beside it cannot be left over from another run.
        /// </summary>
        static string Write(string xml)
        {
            string file = Path.Combine(Folders.NewTemp(), "job.xml");
            File.WriteAllText(file, xml);
            return file;
        }

        /// <summary>
        /// Yields the children of every Property named Geometry; an instance without one yields
        /// nothing and is dropped by the Any filter below.
        /// </summary>
        static IEnumerable<XElement> Geometries(XElement instance)
        {
            return instance.Elements("Property").Where(p => (string)p.Attribute("name") == "Geometry").Elements();
        }

        /// <summary>
        /// Returns the value of the first ExtendedData Entry with that key under any geometry, or
        /// null when none exists, so a missing entry fails the Assert.Equal that uses it.
        /// </summary>
        static string Extended(XElement instance, string key)
        {
            return Geometries(instance).Elements("ExtendedData").Elements("Entry")
                .Where(e => (string)e.Attribute("key") == key).Select(e => (string)e.Attribute("value")).FirstOrDefault();
        }

        [Fact]
        public void ImportWritesEachItemKindWithLevelsRelationshipsAndElements()
        {
            // The output path differs from the input only in its extension, e.g. job.xml becomes
            // job.icm.dgn in the same folder.
            string xml = Write(Exchange), dgn = Path.ChangeExtension(xml, ".icm.dgn");
            Assert.Equal(0, Module1.main(new[] { "import", "-i=" + xml, "-o=" + dgn }));

            XElement drawing = XDocument.Load(dgn).Root;
            // ToDictionary throws on a repeated name, so this line also proves that each level
            // name occurs once.
            var levels = drawing.Element("Levels").Elements().ToDictionary(l => (string)l.Attribute("name"), l => (string)l.Attribute("id"));
            // The default layer takes the seed's default level 64; the others get new levels.
            Assert.Equal(new[] { "Default", "Roads", "Terrain" }, levels.Keys.OrderBy(k => k));
            Assert.Equal("64", levels["Default"]);
            var terrain = drawing.Element("Levels").Elements().Single(l => (string)l.Attribute("name") == "Terrain");
            // The Terrain layer is visible='false' with AreaProps transparency='60', and these
            // come through as level attributes.
            Assert.Equal("false", (string)terrain.Attribute("display"));
            Assert.Equal("60", (string)terrain.Attribute("transparency"));

            var instances = drawing.Element("Instances").Elements("Instance").ToList();
            // Keys join the instance class and its first geometry element, e.g. the DesignPoint
            // gives PointEntity3d/Coordinate; the closed Base polyline and the Terrain area both
            // give PolygonEntity3d/Polygon, which is why that key counts 2.
            var byKind = instances.Where(i => Geometries(i).Any())
                .ToLookup(i => (string)i.Attribute("class") + "/" + Geometries(i).First().Name.LocalName);
            Assert.Equal(new[] { "Alignment/CurveChain", "LineString/LineString", "LinearEntity3d/LineSegment", "MeshSurface/IndexedMesh",
                "PointEntity3d/Coordinate", "PointEntity3d/SingleLineText", "PolygonEntity3d/Polygon", "Profile/CurveChain" },
                byKind.Select(g => g.Key).OrderBy(k => k, StringComparer.Ordinal));
            Assert.Equal(2, byKind["PolygonEntity3d/Polygon"].Count());

            // Items carry the level of their layer: its name and the id exportTable gave it.
            XElement point = byKind["PointEntity3d/Coordinate"].Single();
            Assert.Equal("CP1", point.Elements("Property").Single(p => (string)p.Attribute("name") == "Name").Value);
            // The level is stored twice on the item, as a name and as an id, and the id must equal
            // the one in Levels.
            Assert.Equal("Roads", Extended(point, "level"));
            Assert.Equal(levels["Roads"], Extended(point, "levelId"));
            XElement area = byKind["PolygonEntity3d/Polygon"].Single(p => Extended(p, "level") == "Terrain");
            Assert.Equal(levels["Terrain"], Extended(area, "levelId"));
            // The area has no fill of its own: it fills by level.
            Assert.Equal("True", Extended(area, "selvatro_fillStyleByLevel"));
            // ExtendedData sits among the geometry children, so it is filtered out; the rest
            // follow the IP order line, curve, line.
            Assert.Equal(new[] { "LineSegment", "CircularArc", "LineSegment" }, Geometries(byKind["Alignment/CurveChain"].Single()).Elements()
                .Where(e => e.Name != "ExtendedData").Select(e => e.Name.LocalName));
            // The vertical straight, parabola, straight sections give line, B-spline, line.
            Assert.Equal(new[] { "LineSegment", "BsplineCurve", "LineSegment" }, Geometries(byKind["Profile/CurveChain"].Single()).Elements()
                .Where(e => e.Name != "ExtendedData").Select(e => e.Name.LocalName));

            // Every item is in the repository, and the alignment has its profile.
            var relations = drawing.Element("Instances").Elements("Relationship").ToList();
            // Single also requires that exactly one SourceRepository instance is written.
            string repository = (string)instances.Single(i => (string)i.Attribute("class") == "SourceRepository").Attribute("id");
            // Only instances with geometry are checked, so the repository does not have to point
            // at itself.
            Assert.All(byKind.SelectMany(g => g), i => Assert.Contains(relations, r => (string)r.Attribute("class") == "EntityInRepository"
                && (string)r.Attribute("source") == (string)i.Attribute("id") && (string)r.Attribute("target") == repository));
            // Exactly one AlignmentHasProfile relationship, running from the horizontal chain to
            // the profile chain.
            XElement hasProfile = relations.Single(r => (string)r.Attribute("class") == "AlignmentHasProfile");
            Assert.Equal((string)byKind["Alignment/CurveChain"].Single().Attribute("id"), (string)hasProfile.Attribute("source"));
            Assert.Equal((string)byKind["Profile/CurveChain"].Single().Attribute("id"), (string)hasProfile.Attribute("target"));

            // Each item is drawn: one element per instance, on its level, in UORs (1000 per metre).
            var elements = drawing.Element("Elements").Elements("Element").ToDictionary(e => (string)e.Attribute("instance"));
            // One element per instance with geometry; the dictionary above would throw if two
            // elements named the same instance.
            Assert.Equal(byKind.Sum(g => g.Count()), elements.Count);
            XElement drawn = elements[(string)point.Attribute("id")];
            Assert.Equal(levels["Roads"], (string)drawn.Attribute("level"));
            // CP1 has x='10' metres, which becomes 10 × 1000 = 10000 UORs.
            Assert.Equal("10000", (string)drawn.Element("Geometry").Element("Point").Attribute("x"));
            Assert.Equal("Text", (string)elements[(string)byKind["PointEntity3d/SingleLineText"].Single().Attribute("id")].Attribute("kind"));
            Assert.Equal("Chain", (string)elements[(string)byKind["Alignment/CurveChain"].Single().Attribute("id")].Attribute("kind"));
            XElement mesh = byKind["MeshSurface/IndexedMesh"].Single();
            Assert.Equal(new[] { "Terrain", levels["Terrain"] }, new[] { Extended(mesh, "level"), Extended(mesh, "levelId") });
            Assert.Equal(levels["Terrain"], (string)elements[(string)mesh.Attribute("id")].Attribute("level"));
        }

        [Fact]
        public void SpiralIsDrawnThroughItsEnd()
        {
            // A clothoid of 20 m into radius 100 ends at (19.98, 0.666) after the line.
            string xml = Write(@"<DexData version='1'><Alignment name='H'><Horizontal name='H'>
                <IP><Line><Start x='0' y='0'/><End x='100' y='0'/></Line></IP>
                <IP><SpiralIn type='clothoid' radiusStart='inf' radiusEnd='100' length='20' turn='true'/></IP>
              </Horizontal></Alignment></DexData>"), dgn = Path.ChangeExtension(xml, ".icm.dgn");
            // The spiral has no start point of its own, so it must begin at the line's end, (100,
            // 0).
            Assert.Equal(0, Module1.main(new[] { "import", "-i=" + xml, "-o=" + dgn }));

            // Sampled at every twentieth of its length, both ends included.
            var points = XDocument.Load(dgn).Root.Element("Elements").Element("Element").Elements("Element")
                .Single(e => (string)e.Attribute("kind") == "LineString").Element("Geometry").Elements("Point").ToList();
            // Twenty equal steps along the length give 20 + 1 = 21 points.
            Assert.Equal(21, points.Count);
            // A clothoid with L = 20 and R·L = 2000 advances L − L⁵/(40·2000²) = 19.98 m; 100 +
            // 19.98 = 119.98 m, or 119980 UORs, checked to whole units.
            Assert.Equal(119980, (double)points.Last().Attribute("x"), 0);
            // The offset is L³/(6·2000) = 8000/12000 ≈ 0.667 m, about 666 UORs.
            Assert.Equal(666, (double)points.Last().Attribute("y"), 0);
        }

        [Fact]
        public void ImportOfMissingFileLogsAndWritesNothing()
        {
            string dir = Folders.NewTemp(), dgn = Path.Combine(dir, "none.icm.dgn");
            var output = new StringWriter();
            var saved = Console.Out;
            Console.SetOut(output);
            try
            {
                // Neither input nor output exists; the return code is not checked here, only the
                // message and the empty folder.
                Module1.main(new[] { "import", "-i=" + Path.Combine(dir, "none.xml"), "-o=" + dgn });
            }
            finally
            {
                Console.SetOut(saved);
            }
            Assert.Contains("doesn't exist", output.ToString());
            // The folder was created empty by NewTemp, so any file here would have been written by
            // the import.
            Assert.Empty(Directory.GetFiles(dir));
        }

        /// <summary>
        /// The item's name and its symbology level both take the given level name, with level id 0;
        /// the test below shows which level each name lands on.
        /// </summary>
        static geometry.Point PointOn(string level)
        {
            var point = new geometry.Point(level, new wrapper.WPoint3d(1, 2, 3));
            point.Symbology = new symb.PointSymb { Level = new symb.Level(level, 0) };
            return point;
        }

        [Fact]
        public void ExportTableGivesTheLevelIdsThatItemsAndTheirElementsTake()
        {
            string dgn = Path.Combine(Folders.NewTemp(), "table.icm.dgn");
            // The seed is copied into a temp folder so that the controller writes to the copy.
            File.Copy(info.Civil.FileSeed, dgn);
            var layers = new Dictionary<string, layer.Layer>();
            // Three layers: Base is passed below as the default layer, a layer literally named
            // default clashes with the seed's Default level, and Green has a colour not among the
            // basic ones.
            foreach (var (name, rgb) in new[] { ("Base", 0xFFFFFFu), ("default", 0x0000FFu), ("Green", 0x00A000u) })
                layers[name] = new layer.Layer { Name = name, PolyLineSymb = new symb.PolyLineSymb { Color = new symb.Color(rgb, false) } };
            geometry.Point named = PointOn("Green");
            named.Name = "Green point";
            var output = new StringWriter();
            var saved = Console.Out;
            // The drawing is read back only after the controller has been disposed at the end of
            // this block.
            using (var ic = new icm.Controller())
            {
                Assert.True(ic.open(dgn));
                ic.initVision();
                // Levels must exist before the items are exported, since the items take their
                // level ids from this table.
                ic.exportTable(layers, "Base");
                // Four points on Base, default, Green and Unknown; their elements are expected on
                // 64, TDefault, Green and 64, in that order.
                ic.exportItems(new List<IExportItem> { PointOn("Base"), PointOn("default"), named, PointOn("Unknown") });
                // The same item again: the repository reports it as an error and keeps the first.
                Console.SetOut(output);
                // Exporting the same SyncId a second time gives the error message checked below.
                try { ic.exportItems(new List<IExportItem> { named }); }
                finally { Console.SetOut(saved); }
            }
            Assert.Contains("Error returned for the instance : " + named.SyncId, output.ToString());

            XElement drawing = XDocument.Load(dgn).Root;
            // The default layer is the seed's level 64; a layer named like it otherwise is renamed.
            var levels = drawing.Element("Levels").Elements().ToDictionary(l => (string)l.Attribute("name"));
            // The layer named default is stored as TDefault, so Default stays the seed's level.
            Assert.Equal(new[] { "Default", "Green", "TDefault" }, levels.Keys.OrderBy(k => k, StringComparer.Ordinal));
            Assert.Equal("64", (string)levels["Default"].Attribute("id"));
            // Red is a basic colour (3); green is new and goes after the basic ones (8).
            Assert.Equal("3", (string)levels["TDefault"].Attribute("color"));
            Assert.Equal("8", (string)levels["Green"].Attribute("color"));
            // Index 8 holds 0x00A000, i.e. r 0, g 0xA0 = 160, b 0.
            XElement colour = drawing.Element("ColorTable").Elements().Single(c => (string)c.Attribute("index") == "8");
            Assert.Equal(new[] { "0", "160", "0" }, new[] { "r", "g", "b" }.Select(a => (string)colour.Attribute(a)));

            // Elements in item order; an unknown level name falls back to 64.
            Assert.Equal(new[] { "64", (string)levels["TDefault"].Attribute("id"), (string)levels["Green"].Attribute("id"), "64" },
                drawing.Element("Elements").Elements().Select(e => (string)e.Attribute("level")));
            // The instance has the item's name, apart from its short name.
            XElement instance = drawing.Element("Instances").Elements("Instance").Single(i => (string)i.Attribute("id") == named.SyncId);
            // ShortName keeps the name given to the constructor, while Name takes the later
            // assignment.
            Assert.Equal(new[] { "Green point", "Green" }, new[] { "Name", "ShortName" }
                .Select(n => instance.Elements("Property").Single(p => (string)p.Attribute("name") == n).Value));
        }

        // The items the road extractor makes from an exchange file.
        static unsafe List<IExportItem> Roads(string xml)
        {
            string file = Write(xml);
            // The loader lives on this frame and is passed by address; the matching Module1.acm in
            // finally runs even when an assert fails.
            DexParsersLoader loader;
            Module1.acn(&loader);
            try
            {
                DexData* data = Module1.acl(&loader);
                tps_text.v path;
                Module1.toNativeString(&path, file);
                // The file is parsed as the civil export format into data; Module1.acj is called
                // on path before the result is asserted.
                EDexResult r = Module1.aco(&loader, &path, Module1.act(Module1.acs(), format_id.FORMAT_ID.CIVIL_FORMAT_ID_EXPORT), data);
                Module1.acj(&path);
                Assert.Equal(EDexResult.Success, r);
                var items = new List<IExportItem>();
                // The extractor appends the road items it builds from data to items when its call
                // operator runs.
                new handler.RoadExtractor(data, items, Module1.acu(data)).op_FunctionCall();
                return items;
            }
            finally
            {
                Module1.acm(&loader);
            }
        }

        /// <summary>
        /// Compares to six decimal places, close enough for values computed through trigonometry.
        /// </summary>
        static void Near(double expected, double actual) { Assert.Equal(expected, actual, 6); }

        [Fact]
        public void ProfileGradesChainThroughTheTangentPointsOfItsCurves()
        {
            // Grades +0.1 and -0.2 meet at (100, 20): a crest rounded by a 1000 m arc.
            var items = Roads(@"<DexData version='1'><Alignment name='P'><Vertical name='P'>
                <LongSection type='straight' station='0' height='10'/>
                <LongSection type='straight' station='50' height='15'/>
                <LongSection type='arc' station='100' height='20' radius='1000'/>
                <LongSection type='straight' station='150' height='10'/>
              </Vertical></Alignment></DexData>");
            var parts = ((Alignment)items.Single()).VerAlignment.Items;
            // The arc section becomes a CurveArc between two lines, so the second line ends at a
            // tangent point instead of at station 100.
            Assert.Equal(new[] { typeof(CurveLine), typeof(CurveLine), typeof(CurveArc), typeof(CurveLine) }, parts.Select(p => p.GetType()));
            CurveLine l0 = (CurveLine)parts[0], l1 = (CurveLine)parts[1], l2 = (CurveLine)parts[3];
            CurveArc arc = (CurveArc)parts[2];

            // Each line starts where the one before ended.
            Assert.True(l0.End.op_Equality(l1.Start) && l0.End.op_Equality(new wrapper.WPoint3d(50, 15, 0)));
            wrapper.WPoint3d t1 = l1.End, t2 = l2.Start;
            // The tangent points lie on the grades, equally far from the intersection point, and
            // the arc runs from one to the other about a centre below them.
            Near(0.1, (t1.Y - 15) / (t1.X - 50));
            Near(-0.2, (10 - t2.Y) / (150 - t2.X));
            // Both tangent points must be the same distance from (100, 20), the point where the
            // grades meet.
            Near(Math.Sqrt(Math.Pow(100 - t1.X, 2) + Math.Pow(20 - t1.Y, 2)), Math.Sqrt(Math.Pow(t2.X - 100, 2) + Math.Pow(t2.Y - 20, 2)));
            // A crest curves downward, so the centre lies below the first tangent point.
            Assert.True(arc.Origin.Y < t1.Y);
            double start = arc.StartAngle.Radians, end = start + arc.SweepAngle.Radians;
            // Centre plus 1000 times (cos, sin) of the start and end angles must land back on t1
            // and t2.
            Near(t1.X, arc.Origin.X + 1000 * Math.Cos(start));
            Near(t1.Y, arc.Origin.Y + 1000 * Math.Sin(start));
            Near(t2.X, arc.Origin.X + 1000 * Math.Cos(end));
            Near(t2.Y, arc.Origin.Y + 1000 * Math.Sin(end));
            // The arc it draws runs there too.
            var drawn = GeometryProxy.BoundedParametricCurveProxy(arc.createCurve(Factory.DefaultFactory));
            // Fractions 0 and 1 are the ends of the arc built by createCurve, which must match the
            // tangent points.
            foreach (var (fraction, t) in new[] { (0.0, t1), (1.0, t2) })
            {
                var p = drawn.PointAtFraction(fraction);
                Near(t.X, p.X);
                Near(t.Y, p.Y);
            }
        }

        [Fact]
        public void CurveTurnsTheWayItsPointsGoAndItsSpiralFollowsIt()
        {
            // A right-hand quarter turn flagged as a turn, then a spiral out of it.
            var items = Roads(@"<DexData version='1'><Alignment name='H'><Horizontal name='H'>
                <IP><Line><Start x='0' y='0'/><End x='100' y='0'/></Line></IP>
                <IP><Curve radius='100' length='157.079632679490' turn='true'>
                  <Start x='100' y='0'/><End x='200' y='-100'/><Center x='100' y='-100'/></Curve>
                  <SpiralOut type='clothoid' radiusStart='100' radiusEnd='inf' length='20' turn='true'/></IP>
              </Horizontal></Alignment></DexData>");
            var parts = ((Alignment)items.Single()).HorAlignment.Items;
            CurveArc arc = (CurveArc)parts[1];
            CurveSpiral spiral = (CurveSpiral)parts[2];

            // The sweep follows the points, not the flag: a clockwise quarter turn is −π/2.
            Near(-Math.PI / 2, arc.SweepAngle.Radians);
            var end = GeometryProxy.BoundedParametricCurveProxy(arc.createCurve(Factory.DefaultFactory)).PointAtFraction(1);
            Near(200, end.X);
            Near(-100, end.Y);
            // The spiral starts where the drawn arc ends.
            Near(200, spiral.Origin.X);
            Near(-100, spiral.Origin.Y);
            // A clothoid turns L/(2R) = 20/200 = 0.1 rad, and the sign follows the right-hand arc.
            Near(-0.1, spiral.EndBearing.Radians);
        }
    }
}
