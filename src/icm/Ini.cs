/*
 * Reads, writes and deletes string values in a Windows INI file through the kernel32
 * private-profile functions. The constructor resolves the file path once, and every later call
 * uses that path. When a call passes a null section, the section name becomes the executing
 * assembly's name plus ".ini", which is also the default file name.
 */
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;

namespace icm
{
	public sealed class Ini
	{
		private string Path;

		[DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
		private static extern int GetPrivateProfileString(string Section, string Key, string Default, StringBuilder RetVal, int Size, string FilePath);

		[DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
		private static extern bool WritePrivateProfileStringW(string Section, string Key, string Value, string FilePath);

		public Ini(string IniPath)
		{
			// A relative path, or the default name, is resolved against the current working
			// directory here, so later directory changes don't move the file.
			FileInfo fi = new FileInfo(IniPath ?? AppFileName);
			Path = fi.FullName;
		}

		public Ini() : this(null) {}

		private string AppFileName
		{
			get
			{
				return Assembly.GetExecutingAssembly().GetName().Name + ".ini";
			}
		}

		public string Read(string Key, string Section)
		{
			// The buffer holds 255 characters, so longer values come back cut short; a missing key
			// or section yields the "" default passed below.
			var RetVal = new StringBuilder(255);
			GetPrivateProfileString(Section ?? AppFileName, Key, "", RetVal, 255, Path);
			return RetVal.ToString();
		}

		public string Read(string Key)
		{
			return Read(Key, null);
		}

		public void Write(string Key, string Value, string Section)
		{
			WritePrivateProfileStringW(Section ?? AppFileName, Key, Value, Path);
		}

		public void Write(string Key, string Value)
		{
			Write(Key, Value, null);
		}

		public void DeleteKey(string Key, string Section)
		{
			// Passing a null value makes the Win32 write remove the key.
			Write(Key, null, Section ?? AppFileName);
		}

		public void DeleteKey(string Key)
		{
			Write(Key, null , AppFileName);
		}

		public void DeleteSection(string Section)
		{
			// Passing a null key removes the whole section.
			Write(null, null, Section ?? AppFileName);
		}

		public void DeleteSection()
		{
			Write(null, null , AppFileName);
		}
		public bool KeyExists(string Key, string Section)
		{
			// A key stored with an empty value counts as absent.
			return Read(Key, Section).Length > 0;
		}
		public bool KeyExists(string Key)
		{
			return KeyExists(Key, null);
		}
	}
}
