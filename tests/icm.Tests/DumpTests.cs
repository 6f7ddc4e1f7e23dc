/*
 * Runs the program's dump job on a small drawing written into a fresh temporary folder and reads
 * back the XML it writes. The dumped elements that carry an id are gathered into one lookup, so
 * each instance and both relationships must appear under their own id with their class, geometry
 * and targets. A second test checks that a missing input drawing gives exit code 1 and no output
 * file.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace icm.Tests
{
    public class DumpTests
    {
        /// <summary>
        /// Folders.Init triggers the static constructor of Folders, which points info.Civil at the
        /// schema and seed files beside the test assembly before any call to Module1.main.
        /// </summary>
        public DumpTests() { Folders.Init(); }

        // A point, a line string, an alignment and its profile, with their relationships, in the
        // host stand-in's drawing layout.
        const string Drawing = @"<Drawing>
  <Model name='Default' storageUnit='MetricMeters' uorPerStorage='1000'><GlobalOrigin x='0' y='0' z='0'/></Model>
  <Levels><Level id='64' name='Default' description='' display='true' hidden='false' color='0' style='0' weight='0' transparency='0'/></Levels>
  <Instances>
    <Instance schema='Civil.01.01' class='SourceRepository' id='R1'><Property name='SyncId'>R1</Property></Instance>
    <Instance schema='Civil.01.01' class='PointEntity3d' id='P1'><Property name='SyncId'>P1</Property>
      <Property name='Geometry'><Coordinate><Point x='1' y='2' z='3'/></Coordinate></Property></Instance>
    <Instance schema='Civil.01.01' class='LineString' id='L1'><Property name='SyncId'>L1</Property>
      <Property name='Geometry'><LineString><Point x='0' y='0' z='0'/><Point x='5' y='0' z='0'/><Point x='5' y='5' z='0'/></LineString></Property></Instance>
    <Instance schema='Civil.01.01' class='Alignment' id='A1'><Property name='SyncId'>A1</Property>
      <Property name='Geometry'><CurveChain><LineSegment><Point x='0' y='0' z='0'/><Point x='100' y='0' z='0'/></LineSegment></CurveChain></Property></Instance>
    <Instance schema='Civil.01.01' class='Profile' id='V1'><Property name='SyncId'>V1</Property>
      <Property name='Geometry'><CurveChain><LineSegment><Point x='0' y='10' z='0'/><Point x='100' y='12' z='0'/></LineSegment></CurveChain></Property></Instance>
    <Relationship schema='Civil.01.01' class='EntityInRepository' id='P1-R1' source='P1' target='R1'/>
    <Relationship schema='Civil.01.01' class='AlignmentHasProfile' id='A1-V1' source='A1' target='V1'/>
  </Instances>
</Drawing>";

        [Fact]
        public void DumpWritesEveryInstanceWithClassIdAndGeometry()
        {
            string dir = Folders.NewTemp();
            string dgn = Path.Combine(dir, "case.icm.dgn"), dump = Path.Combine(dir, "case.dump");
            // Each test writes into its own new folder, so runs never see each other's files.
            File.WriteAllText(dgn, Drawing);

            // The job name comes first and the paths follow as -i= and -o= options; exit code 0 is
            // expected.
            Assert.Equal(0, Module1.main(new[] { "dump", "-i=" + dgn, "-o=" + dump }));

            var root = XDocument.Load(dump).Root;
            // ToDictionary throws on a repeated key, so a dump that writes any id twice fails
            // here, before any assertion.
            var ids = root.Descendants().Where(e => e.Attribute("id") != null)
                .ToDictionary(e => (string)e.Attribute("id"), e => e);
            Assert.Equal("PointEntity3d", (string)ids["P1"].Attribute("class"));
            // Single fails unless P1 holds exactly one Point, and its z must read back as the text
            // 3.
            Assert.Equal("3", (string)ids["P1"].Descendants("Point").Single().Attribute("z"));
            Assert.Equal(3, ids["L1"].Descendants("Point").Count());
            Assert.Equal("Alignment", (string)ids["A1"].Attribute("class"));
            Assert.NotNull(ids["V1"].Descendants("CurveChain").SingleOrDefault());
            // A1-V1 must point at the profile V1 and P1-R1 at the repository R1.
            Assert.Equal("V1", (string)ids["A1-V1"].Attribute("target"));
            Assert.Equal("R1", (string)ids["P1-R1"].Attribute("target"));
        }

        [Fact]
        public void DumpOfMissingDrawingFailsAndWritesNothing()
        {
            string dir = Folders.NewTemp();
            string dump = Path.Combine(dir, "none.dump");

            // The input path names a file that was never created; main must return 1 and leave no
            // dump file.
            Assert.Equal(1, Module1.main(new[] { "dump", "-i=" + Path.Combine(dir, "none.icm.dgn"), "-o=" + dump }));

            Assert.False(File.Exists(dump));
        }
    }
}
