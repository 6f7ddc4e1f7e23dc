/*
 * Holds process-wide names and paths: the program name and .config path, captured once by a static
 * constructor, and the Civil schema's identity and file locations.
 */
using System;

namespace info
{
    internal struct Program
    {
	    public static string Name;
	    public static string ConfigFile;
	    public const bool IgnorePrefilter = false;

		static Program()
		{
		    Name = Environment.GetCommandLineArgs()[0];
		    ConfigFile = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
		}
	}

	internal struct Civil
	{
	    public const string Name = "Civil";
		public const int VersionMajor = 1;
		public const int VersionMinor = 1;
		public const string FullName = "Civil.01.01";
		public const string IdPlugin = "Bentley.DgnECPlugin3";
		public static string FolderPath = AppDomain.CurrentDomain.BaseDirectory;
		/// <summary>
		/// Static initializers run in textual order, so FolderPath is set before these paths are
		/// built from it.
		/// </summary>
		public static string SchemaFile = FolderPath + FullName + ".ecschema.xml";
		public static string FileSeed = Civil.FolderPath + "SampleICMSeed.dgn";
    }
}
