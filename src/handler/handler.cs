using System;
using System.IO;

namespace handler
{
    // Base class for handler around input and output file
    public class FileHandler : BaseHandler
    {
	    /// <summary>
	    /// Both paths may be null until set; nothing here checks them.
	    /// </summary>
	    protected string ifile_;
	    protected string ofile_;

	    public string InputFile
	    {
		    get { return this.ifile_; }
		    set { this.ifile_ = value; }
	    }

	    public string OutputFile
	    {
		    get { return this.ofile_; }
		    set { this.ofile_ = value; }
	    }

		// Constructor to create FileHandler with input and output file
		public FileHandler(string ifile, string ofile) { ifile_ = ifile; ofile_ = ofile; }
		public FileHandler() { ifile_ = null; ofile_ = null; }

		// Call operator to execute the wanted dump
	    public virtual bool op_FunctionCall() { return this.DoExec(); }
	    protected virtual bool DoExec() { return true; }

		// Setter to easily change filenames
	    public void SetInputFile(string file) { this.ifile_ = file; }
	    public void SetOutputFile(string file) { this.ofile_ = file; }
    }

    // Dump a case in ICM to an output xml file
    public sealed class DumpHandler : FileHandler
    {
	    public DumpHandler() : base()
	    {
	    }

	    protected sealed override bool DoExec()
	    {
		    try
		    {
				// The attempt is logged before validation, so failed runs still appear in the
				// access log.
				icm.Log.Access("Dump", ifile_, ofile_);
				if (!File.Exists(this.ifile_)) { throw new ArgumentException(string.Format("File '{0}' doesn't exist", this.InputFile)); }

				// Disposed on failure too.
				using (var ic = new icm.Controller())
				{
					ic.open(ifile_);
					ic.DumpIcmFile(ofile_);
				}
			}
		    catch (Exception e)
		    {
			    // A failure is logged and gives false.
			    icm.Log.Error(string.Format("Error while dumping data to xml from '{0}' file. {1}", this.ifile_, e));
			    return false;
		    }

		    return true;
	    }
    }
}
