using System;
using System.IO;

namespace icm.Tests
{
    // The program joins its data paths by plain concatenation (info/Program.cs), which needs a
    // trailing separator that the test domain's BaseDirectory lacks.
    static class Folders
    {
        static Folders()
        {
            info.Civil.FolderPath = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            info.Civil.SchemaFile = info.Civil.FolderPath + info.Civil.FullName + ".ecschema.xml";
            info.Civil.FileSeed = info.Civil.FolderPath + "SampleICMSeed.dgn";
        }

        // Runs the static constructor above.
        public static void Init() { }

        // A new empty folder for one test's files.
        public static string NewTemp()
        {
            string dir = Path.Combine(Path.GetTempPath(), "icm-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
