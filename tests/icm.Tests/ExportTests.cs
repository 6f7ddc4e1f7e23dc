/*
 * Drives the import and export jobs end to end through Module1.main on files in fresh temporary
 * folders, and checks the exchange XML that export writes: layers, points, polylines, areas,
 * labels, surfaces, arcs, curves and alignments with their profiles. Two tests build drawings from
 * string templates to cover terrain parts and curve kinds. Others call the pieces directly:
 * pairing an alignment with its profile through a relationship, and splitting mesh faces into
 * triangles. The last checks that a failed write is logged.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Bentley.ECObjects.Instance;
using Bentley.Geometry.Common;
using geometry.ieimport;
using tps.ie;
using Xunit;

namespace icm.Tests
{
    // The export job: drawing -> exchange XML (README.md describes the file).
    public class ExportTests
    {
        /// <summary>
        /// The static constructor behind Folders.Init runs once per app domain, however many test
        /// instances are created.
        /// </summary>
        public ExportTests() { Folders.Init(); }

        // The profile's grades +0.05 and -0.02 meet at (100, 105) under a parabola, and -0.02 and
        // +0.04 at (250, 102) under an arc.
        const string Exchange = @"<?xml version='1.0' encoding='UTF-8'?>
<DexData version='1'>
  <Layer name='Base' default='true' visible='true' color='#FFFFFF'/>
  <Layer name='Roads' visible='true' color='#FF0000'><LineProps weight='2' dash='dashed'/></Layer>
  <DesignPoint layer='Roads' name='CP1' x='10' y='20' z='3'/>
  <PolyLine layer='Roads' closed='false'><Vertex x='0' y='0' z='1'/><Vertex x='5' y='0' z='1'/><Vertex x='5' y='5' z='1'/></PolyLine>
  <PolyLine layer='Base' closed='false'><Vertex x='0' y='10' z='0'/><Vertex x='9' y='10' z='0'/></PolyLine>
  <Area layer='Roads' closed='true'><AreaProps transparency='25' fill='sand'/>
    <Vertex x='0' y='0' z='0'/><Vertex x='6' y='0' z='0'/><Vertex x='6' y='6' z='0'/></Area>
  <TextLabel layer='Roads' text='Km 0' font='Arial' height='2' rotation='30' horz='1' vert='2' bold='true' x='1' y='2' z='0'/>
  <Surface layer='Roads'>
    <Position x='0' y='0' z='1'/><Position x='10' y='0' z='2'/><Position x='10' y='10' z='3'/><Position x='0' y='10' z='4'/>
    <Triangle a='0' b='1' c='2'/><Triangle a='0' b='2' c='3'/>
  </Surface>
  <Alignment name='Main' layer='Roads'>
    <Horizontal name='Main'>
      <IP><Line><Start x='0' y='0'/><End x='100' y='0'/></Line></IP>
      <IP><Curve radius='100' length='157.079632679490'><Start x='100' y='0'/><End x='200' y='100'/><Center x='100' y='100'/></Curve></IP>
      <IP><Line><Start x='200' y='100'/><End x='200' y='200'/></Line></IP>
    </Horizontal>
    <Vertical name='Main'>
      <LongSection type='straight' station='0' height='100'/>
      <LongSection type='parabola' station='100' height='105' length='40'/>
      <LongSection type='arc' station='250' height='102' radius='2000'/>
      <LongSection type='straight' station='400' height='108'/>
    </Vertical>
  </Alignment>
</DexData>";

        /// <summary>
        /// The explicit double conversion of an XAttribute parses with invariant culture and throws
        /// when the attribute is missing, so an absent value fails the test instead of reading as
        /// zero.
        /// </summary>
        static double Num(XElement e, string name) { return (double)e.Attribute(name); }

        /// <summary>
        /// Whole points compare in one Assert.Equal, which for these double arrays means exact
        /// equality.
        /// </summary>
        static double[] Xyz(XElement e) { return new[] { Num(e, "x"), Num(e, "y"), Num(e, "z") }; }

        [Fact]
        public void ExportOfAnImportedDrawingGivesBackItsItems()
        {
            string dir = Folders.NewTemp();
            string xml = Path.Combine(dir, "in.xml"), dgn = Path.Combine(dir, "in.icm.dgn"), output = Path.Combine(dir, "out.xml");
            File.WriteAllText(xml, Exchange);
            // Round trip: import turns the exchange XML into a drawing, export reads that drawing
            // back, and each step must exit with 0.
            Assert.Equal(0, Module1.main(new[] { "import", "-i=" + xml, "-o=" + dgn }));
            Assert.Equal(0, Module1.main(new[] { "export", "-i=" + dgn, "-o=" + output }));

            XElement root = XDocument.Load(output).Root;
            Assert.Equal("meters", (string)root.Element("Job").Attribute("distUnits"));
            // The levels come back as layers with their line symbology; the default level is the default layer.
            XElement roads = root.Elements("Layer").Single(l => (string)l.Attribute("name") == "Roads");
            Assert.Equal("#FF0000", (string)roads.Attribute("color"));
            Assert.Equal("dashed", (string)roads.Element("LineProps").Attribute("dash"));
            // The input's default layer was Base, but after the round trip the default layer is
            // the one named Default.
            Assert.Equal("Default", (string)root.Elements("Layer").Single(l => (string)l.Attribute("default") == "true").Attribute("name"));

            XElement point = root.Element("DesignPoint");
            Assert.Equal(new object[] { "CP1", "Roads" }, new object[] { (string)point.Attribute("name"), (string)point.Attribute("layer") });
            Assert.Equal(new[] { 10.0, 20, 3 }, Xyz(point));
            // Both polylines come back in input order, three vertices on Roads then two on Base,
            // and the first one ends at (5, 5, 1).
            Assert.Equal(new[] { 3, 2 }, root.Elements("PolyLine").Select(p => p.Elements("Vertex").Count()));
            Assert.Equal(new[] { 5.0, 5, 1 }, Xyz(root.Elements("PolyLine").First().Elements("Vertex").Last()));

            // The area is written without the closure point, with its own fill and transparency.
            XElement area = root.Element("Area");
            // The input's three vertices (0, 0), (6, 0), (6, 6) give x values 0, 6, 6, with no
            // fourth vertex repeating the first.
            Assert.Equal(new[] { 0.0, 6, 6 }, area.Elements("Vertex").Select(v => Num(v, "x")));
            Assert.Equal(new[] { "25", "sand" }, new[] { "transparency", "fill" }.Select(a => (string)area.Element("AreaProps").Attribute(a)));

            XElement label = root.Element("TextLabel");
            // Italic was never set in the input and must come back as false; every other attribute
            // returns exactly as written.
            Assert.Equal(new[] { "Km 0", "Arial", "2", "30", "1", "2", "true", "false" },
                new[] { "text", "font", "height", "rotation", "horz", "vert", "bold", "italic" }.Select(a => (string)label.Attribute(a)));
            Assert.Equal(new[] { 1.0, 2, 0 }, Xyz(label));

            XElement surface = root.Element("Surface");
            Assert.Equal("Roads", (string)surface.Attribute("layer"));
            Assert.Equal(new[] { 1.0, 2, 3, 4 }, surface.Elements("Position").Select(p => Num(p, "z")));
            Assert.Equal(new[] { "0 1 2", "0 2 3" }, surface.Elements("Triangle").Select(t => $"{t.Attribute("a").Value} {t.Attribute("b").Value} {t.Attribute("c").Value}"));

            // One alignment with both parts: its line, curve, line, and its intersection points again.
            XElement alignment = root.Elements("Alignment").Single();
            Assert.Equal("Roads", (string)alignment.Attribute("layer"));
            var ips = alignment.Element("Horizontal").Elements("IP").ToList();
            Assert.Equal(new[] { "Line", "Curve", "Line" }, ips.Select(ip => ip.Elements().Single().Name.LocalName));
            XElement curve = ips[1].Element("Curve");
            // The curve from (100, 0) to (200, 100) around (100, 100) is a quarter circle, since
            // 157.0796 is 100 times pi over 2; its radius and end point must come back within six
            // decimals.
            Assert.Equal(100, Num(curve, "radius"), 6);
            Assert.Equal(new[] { 200.0, 100 }, new[] { "x", "y" }.Select(a => Math.Round(Num(curve.Element("End"), a), 6)));
            var sections = alignment.Element("Vertical").Elements("LongSection").ToList();
            // The stations and heights fix the grades: (105 - 100) / 100 = +0.05, (102 - 105) /
            // 150 = -0.02 and (108 - 102) / 150 = +0.04. All four sections must keep type, station
            // and height, the parabola its length 40 and the arc its radius 2000.
            Assert.Equal(new[] { "straight", "parabola", "arc", "straight" }, sections.Select(s => (string)s.Attribute("type")));
            Assert.Equal(new[] { 0.0, 100, 250, 400 }, sections.Select(s => Math.Round(Num(s, "station"), 6)));
            Assert.Equal(new[] { 100.0, 105, 102, 108 }, sections.Select(s => Math.Round(Num(s, "height"), 6)));
            Assert.Equal(40, Num(sections[1], "length"), 6);
            Assert.Equal(2000, Num(sections[2], "radius"));
        }

        [Fact]
        public void TerrainPartsAreAllReadIntoPositionsAndBreaklinesOfTheirType()
        {
            // Every part carries the level; a part that holds nothing is an empty group.
            const string level = "<ExtendedData><Entry key='level' type='System.String' value='Ground'/></ExtendedData>";
            // The level entry is added only when a part has members, so the four empty parts are
            // bare groups.
            string Part(string name, string members) => $"<Property name='{name}'><Group>{members}{(members == "" ? "" : level)}</Group></Property>";
            // The Points part holds a line string whose vertices are expected as surface
            // positions, while Breaklines, Hull and Voids are expected as breaklines of those
            // types.
            string drawing = $@"<Drawing>
  <Model name='Default' storageUnit='MetricMeters' uorPerStorage='1000'/>
  <Levels><Level id='64' name='Default'/><Level id='65' name='Ground'/></Levels>
  <Instances><Instance schema='Civil.01.01' class='TerrainSurface' id='T1'><Property name='SyncId'>T1</Property>
    {Part("Breaklines", "<LineString><Point x='0' y='0' z='1'/><Point x='5' y='0' z='2'/></LineString><LineSegment><Point x='5' y='0' z='2'/><Point x='5' y='5' z='3'/></LineSegment>")}
    {Part("Contours", "")}{Part("Holes", "")}{Part("Islands", "")}{Part("SoftBreaklines", "")}
    {Part("Hull", "<LineString><Point x='0' y='0' z='0'/><Point x='9' y='0' z='0'/><Point x='9' y='9' z='0'/></LineString>")}
    {Part("Points", "<LineString><Point x='1' y='1' z='7'/><Point x='2' y='3' z='8'/></LineString>")}
    {Part("Voids", "<LineString><Point x='4' y='4' z='0'/><Point x='6' y='4' z='0'/><Point x='5' y='6' z='0'/></LineString>")}
  </Instance></Instances>
</Drawing>";
            string dir = Folders.NewTemp(), dgn = Path.Combine(dir, "t.icm.dgn"), output = Path.Combine(dir, "t.xml");
            File.WriteAllText(dgn, drawing);
            Assert.Equal(0, Module1.main(new[] { "export", "-i=" + dgn, "-o=" + output }));

            XElement surface = XDocument.Load(output).Root.Element("Surface");
            // The surface takes its layer, Ground, from the level entry inside the parts.
            Assert.Equal("Ground", (string)surface.Attribute("layer"));
            Assert.Equal(new[] { 7.0, 8 }, surface.Elements("Position").Select(p => Num(p, "z")));
            // The breakline's members join where they meet, without a repeated vertex.
            Assert.Equal(new[] { "hard:3", "hull:3", "void:3" },
                surface.Elements("Breakline").Select(b => $"{b.Attribute("type").Value}:{b.Elements("Vertex").Count()}"));
            // Hard comes from the line string (0,0)-(5,0) and the segment (5,0)-(5,5), four points
            // sharing (5, 0, 2), hence three vertices; Hull and Voids give three each, and the
            // empty parts add no breakline.
            Assert.Empty(surface.Elements("Triangle"));
        }

        [Fact]
        public void ArcsKeepTheirSignedSweepAndCurvesAllTheirPoints()
        {
            // Wraps one geometry in an instance whose class defaults to LinearEntity3d, with its
            // id reused as its SyncId.
            string Curve(string id, string geometry, string cls = "LinearEntity3d") => $"<Instance schema='Civil.01.01' class='{cls}' id='{id}'><Property name='SyncId'>{id}</Property><Property name='Geometry'>{geometry}</Property></Instance>";
            const string Placement = "<Placement><Origin x='0' y='0' z='0'/><VectorZ x='0' y='0' z='1'/><VectorX x='1' y='0' z='0'/></Placement>";
            // The sweep -4.71238898038469 is -3pi/2 radians, three quarters of a turn clockwise,
            // which must export as delta -270 degrees.
            const string Arc = "<CircularArc radius='10' start='0' sweep='-4.71238898038469'>" + Placement + "</CircularArc>";
            // Three quarters clockwise, alone and in an alignment, a clothoid into radius 100 over
            // 20 m, and a B-spline.
            string drawing = $@"<Drawing><Model name='Default' storageUnit='MetricMeters' uorPerStorage='1000'/>
  <Levels><Level id='64' name='Default'/></Levels><Instances>
    {Curve("C1", Arc)}
    {Curve("A1", "<CurveChain>" + Arc + "</CurveChain>", "Alignment")}
    {Curve("S1", $"<TransitionSpiral type='clothoid' startBearing='0' endBearing='0.1' startRadius='Infinity' endRadius='100' activeStart='0' activeEnd='1'>{Placement}</TransitionSpiral>")}
    {Curve("B1", "<BsplineCurve order='3' closed='false'><Point x='0' y='0' z='0'/><Point x='5' y='5' z='0'/><Point x='10' y='0' z='0'/></BsplineCurve>")}
  </Instances></Drawing>";
            string dir = Folders.NewTemp(), dgn = Path.Combine(dir, "c.icm.dgn"), output = Path.Combine(dir, "c.xml");
            File.WriteAllText(dgn, drawing);
            Assert.Equal(0, Module1.main(new[] { "export", "-i=" + dgn, "-o=" + output }));

            XElement root = XDocument.Load(output).Root;
            Assert.Equal(-270, Num(root.Element("Arc"), "delta"), 6);
            // Inside an alignment the same arc becomes a Curve that keeps the negative sign.
            Assert.Equal(-270, Num(root.Element("Alignment").Descendants("Curve").Single(), "delta"), 6);
            // The spiral and the B-spline are written as polylines, spiral first, each with more
            // than three vertices; a clothoid from infinite radius to 100 turning 0.1 radian has
            // length 2 x 100 x 0.1 = 20.
            var lines = root.Elements("PolyLine").ToList();
            Assert.Equal(2, lines.Count);
            Assert.All(lines, l => Assert.True(l.Elements("Vertex").Count() > 3));
            // The open B-spline's final vertex must round to its last control point (10, 0, 0).
            Assert.Equal(new[] { 10.0, 0, 0 }, Xyz(lines[1].Elements("Vertex").Last()).Select(v => Math.Round(v, 6)));
        }

        /// <summary>
        /// Creates an instance of the named class from the Civil schema and sets its instance id.
        /// </summary>
        static IECInstance Instance(string cls, string id)
        {
            IECInstance instance = Sessions.Schemas.Civil()[cls].CreateInstance();
            instance.InstanceId = id;
            return instance;
        }

        [Fact]
        public void AlignmentAndProfilePairUnderTheSyncIdOfTheirRelationship()
        {
            var rel = (IECRelationshipInstance)Instance("AlignmentHasProfile", "A1-V1");
            rel.Source = Instance("Alignment", "A1");
            rel.Target = Instance("Profile", "V1");
            var relations = new relation.Relations();
            // Adding the relationship links both ends, so the items looked up by A1 and by V1 are
            // one and the same object.
            relations.add(rel);
            Assert.Same(relations.getItem("A1"), relations.getItem("V1"));

            var alignments = new Alignments();
            var hal = new Halignment { RelationItem = relations.getItem("A1") };
            var val = new Valignment { RelationItem = relations.getItem("V1") };
            var alone = new Valignment { RelationItem = relations.getItem("V2") };
            // The profile is added before its alignment, so the pairing must work in either order.
            alignments.Add(val);
            alignments.Add(hal);
            alignments.Add(alone);

            // The pair is found under the relationship's id A1-V1, not under either side's own id.
            Alignment pair = alignments.op_Subscript("A1-V1");
            Assert.Same(hal, pair.HorAlignment);
            Assert.Same(val, pair.VerAlignment);
            // A profile without a relationship is keyed by its own sync id, alone.
            Assert.Null(alignments.op_Subscript(alone.SyncId).HorAlignment);
        }

        [Fact]
        public unsafe void MeshFacesSplitOnZeroIntoFanTriangles()
        {
            // The indices are 1-based with 0 closing a face: 1 2 3 4 0 is a quad, and 4 3 5 is a
            // triangle left open at the end of the list.
            IIndexedMeshConstruction mesh = Factory.DefaultFactory.NewIndexedMesh();
            for (int i = 0; i < 5; ++i)
                mesh.AddCoord(new Bentley.Geometry.DPoint3d(i, i * i, 0));
            // A quad, then a triangle without a closing 0.
            foreach (int index in new[] { 1, 2, 3, 4, 0, 4, 3, 5 })
                mesh.AddCoordIndex(index);

            // DexParsersLoader is caller-allocated with its fixed native size; the finally block
            // calls Module1.acm on it even when an assertion throws.
            DexParsersLoader loader;
            Module1.acn(&loader);
            try
            {
                DexData* data = Module1.acl(&loader);
                var item = (geometry.MeshSurface)geometry.MeshSurface.toItem(mesh);
                // Written back to a drawing, each triangle is its own face.
                var written = (IndexedMesh)((IECGeometryValue)item.exportItem(Sessions.Schemas.Civil(), 64)[0]["Geometry"]).GeometryValue;
                // The quad 1 2 3 4 fans from its first corner into 1 2 3 and 1 3 4, and every
                // face, the open triangle included, ends with 0.
                Assert.Equal(new[] { 1, 2, 3, 0, 1, 3, 4, 0, 4, 3, 5, 0 },
                    Enumerable.Range(0, written.GetCoordIndexCount()).Select(i => written.TryGetCoordIndex(i, out int index) ? index : -1));
                item.Import(data);
                DexSurface* surface = Module1.adi(Module1.acu(data), 0);
                Assert.Equal(5, Module1.yk(surface));
                var corners = Enumerable.Range(0, Module1.yi(surface)).Select(t => string.Join(" ",
                    new[] { DexTriangle.EPositionNumber.NO_First, DexTriangle.EPositionNumber.NO_Second, DexTriangle.EPositionNumber.NO_Third }
                        .Select(n => Module1.yf(Module1.yh(surface, t), n))));
                // The corners expected after import are the written faces shifted to 0-based: 1 2
                // 3 gives 0 1 2, 1 3 4 gives 0 2 3, 4 3 5 gives 3 2 4.
                Assert.Equal(new[] { "0 1 2", "0 2 3", "3 2 4" }, corners);
            }
            finally
            {
                Module1.acm(&loader);
            }
        }

        [Fact]
        public void ExportThatCannotWriteItsFileLogsTheError()
        {
            string dir = Folders.NewTemp(), dgn = Path.Combine(dir, "seed.icm.dgn");
            // The seed drawing is a valid input, so the failure can only come from the output
            // path, whose parent folders do not exist.
            File.Copy(info.Civil.FileSeed, dgn);
            var output = new StringWriter();
            var saved = Console.Out;
            // Console output is captured to read the logged message and restored in finally, so a
            // throwing main cannot leave later tests writing into this buffer.
            Console.SetOut(output);
            try
            {
                Module1.main(new[] { "export", "-i=" + dgn, "-o=" + Path.Combine(dir, "no", "such", "dir.xml") });
            }
            finally
            {
                Console.SetOut(saved);
            }
            // Only the log text with the FileError result name is checked; the exit code of main
            // is not asserted.
            Assert.Contains("can't be written (FileError)", output.ToString());
        }
    }
}
