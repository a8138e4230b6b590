// Stand-in for the outside EasyUpdateDll library, whose update server can't be had here.
// The version published for a program is read from <name>.version beside the program; without
// that file nothing newer is published. A requested download is only reported on the console.
using System;
using System.IO;
using System.Reflection;

namespace EasyUpdateDll
{
	public class EasyUpdate
	{
		public string getMyVersion(string name)
		{
			// A host that loads the program without running it (a test runner) has no entry
			// assembly; this library's version stands in then.
			Assembly program = Assembly.GetEntryAssembly();
			return (program != null ? program : typeof(EasyUpdate).Assembly).GetName().Version.ToString();
		}

		public string getVersion(string name)
		{
			string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name + ".version");
			if (File.Exists(file))
				return File.ReadAllText(file).Trim();
			return getMyVersion(name);
		}

		public void DownloadNewVersion(string name)
		{
			Console.WriteLine("EasyUpdate: download of " + name + " " + getVersion(name) + " requested");
		}
	}
}
