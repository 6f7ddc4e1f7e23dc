/*
 * Builds the command-line help text. Show prints the usage line, then the positional, optional and
 * example sections in that order. Each section is a fixed string formatted with info.Program.Name.
 * Each section ends in a newline, and WriteLine adds another, so a blank line falls between
 * sections.
 */
using System;

namespace arg
{
    struct Help
    {
		static private string Optional()
		{
	        // {0,-25} left-aligns the argument in a 25-character column so the descriptions line
	        // up; a longer argument pushes its description to the right.
	        string results =
	            "optional arguments:\n"+
	            String.Format("  {0,-25}{1}\n", "-h, --help",	"Show this help message and exit");

            return results;
		}

		static private string Positional()
		{
	        string results =
	            "positional arguments:\n";
            results +=
	            String.Format("  {0,-25}{1}\n", "{import, export, dump}",	"Sub-command help");
            results +=
	            String.Format("  {0,-25}{1}\n", "import", "Create a icm.dgn file");
            results +=
	            String.Format("  {0,-25}{1}\n", "export", "Extract data to a maxml file");
            results +=
	            String.Format("  {0,-25}{1}\n", "dump", "Dump a icm.dgn file");
	        return results;
		}

        static private string Examples()
        {
            string results =
                "examples:\n";
            results +=
                String.Format("  {0} import -i=file.xml\n", info.Program.Name);
            results +=
                String.Format("  {0} import -i=file.xml -o=file.icm.dgn\n", info.Program.Name);
            results +=
                String.Format("  {0} export -i=file.icm.dgn\n", info.Program.Name);
            results +=
                String.Format("  {0} export -i=file.icm.dgn -o=file.xml\n", info.Program.Name);
            results +=
                String.Format("  {0} dump   -i=file.icm.dgn -o=file.dump\n", info.Program.Name);
            return results;
        }

        static public string Base()
        {
            // Doubled braces print as single literal braces in String.Format, giving {import,
            // export, dump}.
            return String.Format("usage: {0} action [-h] {{import, export, dump}}\n", info.Program.Name);
        }

        static public void Show()
        {
            // Writes the same usage line that Base returns, formatted directly here.
            Console.Write("usage: {0} action [-h] {{import, export, dump}}\n", info.Program.Name);
            Console.WriteLine(Positional());
            Console.WriteLine(Optional());
            Console.WriteLine(Examples());
        }
    }
}
