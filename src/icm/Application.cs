/*
 * Checks that the configuration file, the civil schema file and the civil seed file exist.
 * CreateSession runs the three checks in that order, and the first missing file throws an
 * Exception that names its path. Nothing is loaded or created.
 */
using System;
using System.IO;

namespace icm
{
    struct Application
    {
        static private void CheckConfigurationFile()
        {
            string filename = info.Program.ConfigFile;
            if (!File.Exists(filename))
                throw new Exception(String.Format("There must be the configuration file with ECConfiguration and Extension for Bentley.DgnECPlugin3 {0}", filename));
        }
        static private void CheckCivilConsensusSchemaFile()
        {
            string filename = info.Civil.SchemaFile;
            if (!File.Exists(filename))
                throw new Exception(String.Format("There must be the civil schema file with configuration {0}", filename));
        }
        static private void CheckCivilSeedFile()
        {
            string filename = info.Civil.FileSeed;
            if (!File.Exists(filename))
                throw new Exception(String.Format("There must be the civil seed file with configuration {0}", filename));
        }
        static public void CreateSession()
        {
            CheckConfigurationFile();
            CheckCivilConsensusSchemaFile();
            // The seed checked here is the file that ExportHandler copies to make each output.
            CheckCivilSeedFile();
        }
    }
}
