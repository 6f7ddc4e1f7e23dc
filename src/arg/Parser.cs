using System;
using handler;

namespace arg
{
    struct Parser
    {
        /// <summary>
        /// Builds the handler for the action in args[0] with its -i= and -o= options. The handler
        /// names the direction from the drawing's side: import builds an ExportHandler and export an
        /// ImportHandler. A missing -o takes its name from -i as in the help examples.
        /// </summary>
        static public BaseHandler Parse(string[] args)
        {
            if (args.Length == 0 || Array.Exists(args, HelpHandler.Is))
                return new HelpHandler();

            string input = null, output = null;
            for (int i = 1; i < args.Length; ++i)
            {
                if (args[i].StartsWith("-i="))
                    input = args[i].Substring(3);
                else if (args[i].StartsWith("-o="))
                    output = args[i].Substring(3);
                else
                    throw new ArgumentException(Help.Base());
            }
            if (string.IsNullOrEmpty(input))
                throw new ArgumentException(Help.Base());

            switch (args[0])
            {
                case "import":
                    return new ExportHandler { InputFile = input, OutputFile = output ?? ChangeExtension(input, ".xml", ".icm.dgn") };
                case "export":
                    return new ImportHandler { InputFile = input, OutputFile = output ?? ChangeExtension(input, ".icm.dgn", ".xml") };
                case "dump":
                    if (string.IsNullOrEmpty(output))
                        throw new ArgumentException(Help.Base());
                    return new DumpHandler { InputFile = input, OutputFile = output };
                default:
                    throw new ArgumentException(Help.Base());
            }
        }

        static private string ChangeExtension(string file, string from, string to)
        {
            return (file.EndsWith(from, StringComparison.OrdinalIgnoreCase) ? file.Substring(0, file.Length - from.Length) : file) + to;
        }
    }
}
