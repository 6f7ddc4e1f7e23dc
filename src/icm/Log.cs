/*
 * Appends timestamped lines to access.log and error.log in the current working directory, but only
 * for files that already existed when Init ran; nothing here creates them. Init must run first,
 * since both flags start false. Error also echoes every line to the console, whatever the flags.
 */
using System;
using System.IO;

namespace icm
{
    internal struct Log
    {
	    private const string ErrorFileName = "error.log";
	    private const string AccessFileName = "access.log";
	    private static bool m_error = false;
	    private static bool m_access = false;

	    public static void Init()
	    {
		    if (File.Exists(Log.ErrorFileName))
		    {
			    m_error = true;
		    }
		    if (File.Exists(Log.AccessFileName))
		    {
			    m_access = true;
		    }
	    }

	    public static void Access(string[] args)
	    {
		    if (m_access)
		    {
			    // An empty args array still logs a line, so every call is recorded while access
			    // logging is on.
			    if (args.Length < 1)
			    {
				    File.AppendAllText(Log.AccessFileName, string.Format("[{0}] Args is empty\n", DateTime.Now));
			    }
			    else
			    {
				     File.AppendAllText(Log.AccessFileName, string.Format("[{0}] Args are [{1}]\n", DateTime.Now, string.Join(" | ", args)));
			    }
		    }
	    }

	    public static void Access(string action, string i, string o)
	    {
		    if (m_access)
		    {
				File.AppendAllText(Log.AccessFileName, string.Format("[{0}] {1} action | File input '{2}' : File output '{3}'\n", DateTime.Now , action, i, o));
		    }
	    }

	    public static void Access(string data)
	    {
		    if (m_access)
		    {
				File.AppendAllText(Log.AccessFileName, string.Format("[{0}] {1}\n", DateTime.Now, data));
		    }
	    }

	    public static void Error(string data)
	    {
		    // The text already ends in "\n", and WriteLine adds another newline on the console.
		    string s = string.Format("[{0}] {1}\n", DateTime.Now, data);
		    Console.WriteLine(s);
		    if (m_error)
		    {
			    File.AppendAllText(ErrorFileName, s);
		    }
	    }
    }
}
