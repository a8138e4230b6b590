/*
 * Checks INI.LireINI and INI.EcrireINI. A read of a missing file, section or key gives "", and
 * names match without regard to case. A write replaces a key in place, adds a new key at the end
 * of its section and adds a new section at the end of the file, keeping every other line.
 */
using System.IO;
using Xunit;

namespace EMD.Tests
{
	public class IniTests
	{
		[Fact]
		public void ReadGivesEmptyForAMissingFileSectionOrKey()
		{
			string file = Path.GetTempFileName();
			// The temp file is deleted so the path names a file that does not exist.
			File.Delete(file);
			Assert.Equal("", INI.INI.LireINI("PATH", "TMO", file));
			File.WriteAllText(file, "[PROXY]\nPORT=80\n[PATH]\nTMS=x\n");
			Assert.Equal("", INI.INI.LireINI("UPDATE", "AUTO", file));
			Assert.Equal("", INI.INI.LireINI("PATH", "PORT", file));
			Assert.Equal("80", INI.INI.LireINI("proxy", "port", file));
		}

		[Fact]
		public void WriteChangesOrAddsAKeyAndKeepsTheOtherLines()
		{
			string file = Path.GetTempFileName();
			File.Delete(file);
			INI.INI.EcrireINI("PATH", "TMO", "a", file);
			File.AppendAllText(file, "; note\n[PROXY]\nNAME=p\n");
			INI.INI.EcrireINI("PATH", "TMO", "b", file);
			INI.INI.EcrireINI("PATH", "TMN", "c", file);
			INI.INI.EcrireINI("UPDATE", "AUTO", "False", file);
			// TMN=c lands after "; note" but before [PROXY], so a comment line counts as part of
			// the [PATH] section.
			Assert.Equal(new string[] { "[PATH]", "TMO=b", "; note", "TMN=c", "[PROXY]", "NAME=p", "[UPDATE]", "AUTO=False" }, File.ReadAllLines(file));
		}
	}
}
