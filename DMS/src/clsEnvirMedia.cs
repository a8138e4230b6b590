using System.Collections;
using System.IO;
using System.IO.Compression;

namespace DMS.DMS
{
	public partial class clsEnvir
	{
		/// <summary>
		/// Puts the media folders back as they were backed up, so the files and moods a pack added
		/// are gone, and forgets the active pack. Does nothing while no pack is recorded.
		/// </summary>
		public void PRestore()
		{
			if (this.GetModName() == "")
			{
				return;
			}
			if (this.eMsg != null)
			{
				this.eMsg(Message.MSG_RETORE, msName, "");
			}
			foreach (string[] dir in this.MediaDirs(this.sDirEnvMoods("")))
			{
				if (Directory.Exists(dir[0]))
				{
					Directory.Delete(dir[0], true);
				}
			}
			foreach (string[] dir in this.MediaDirs(Path.Combine(this.sDirBackup, "Moods")))
			{
				CopyDir(dir[1], dir[0]);
			}
			File.Delete(Path.Combine(this.sDirBackup, "ActiveMod.txt"));
			if (this.eMsg != null)
			{
				this.eMsg(Message.MSG_END, "", "");
			}
		}

		private void PBackup()
		{
			if (this.eMsg != null)
			{
				this.eMsg(Message.MSG_BACKUP, msName, "");
			}
			if (Directory.Exists(this.sDirBackup))
			{
				Directory.Delete(this.sDirBackup, true);
			}
			Directory.CreateDirectory(this.sDirBackup);
			foreach (string[] dir in this.MediaDirs(this.sDirEnvMoods("")))
			{
				CopyDir(dir[0], dir[1]);
			}
			if (this.eMsg != null)
			{
				this.eMsg(Message.MSG_END, "", "");
			}
		}

		/// <summary>
		/// Writes the pack's Image/, Moods/&lt;mood&gt;/ and wav/ entries over the media folders; other
		/// entries are skipped.
		/// </summary>
		private void PExtract(string sZip)
		{
			if (this.eMsg != null)
			{
				this.eMsg(Message.MSG_EXTRACT, msName, Path.GetFileName(sZip));
			}
			using (ZipArchive zip = ZipFile.OpenRead(sZip))
			{
				foreach (ZipArchiveEntry entry in zip.Entries)
				{
					string[] parts = entry.FullName.Split('/', '\\');
					string sDir;
					int first = 1;
					if (parts[0] == "Image")
					{
						sDir = this.sDirEnvImage;
					}
					else if (parts[0] == "Moods" && parts.Length > 2)
					{
						sDir = this.sDirEnvMoods(parts[1]);
						first = 2;
					}
					else if (parts[0] == "wav")
					{
						sDir = this.sDirEnvAudio;
					}
					else
					{
						continue;
					}
					if (entry.Name == "")
					{
						continue;
					}
					for (int i = first; i < parts.Length - 1; i++)
					{
						sDir = Path.Combine(sDir, parts[i]);
					}
					Directory.CreateDirectory(sDir);
					entry.ExtractToFile(Path.Combine(sDir, entry.Name), true);
				}
			}
		}

		/// <summary>
		/// Pairs each media folder with its place in the backup (Image, Moods\&lt;mood&gt;, wav), for
		/// the moods found under sMoods.
		/// </summary>
		private string[][] MediaDirs(string sMoods)
		{
			ArrayList dirs = new ArrayList();
			dirs.Add(new string[] { this.sDirEnvImage, Path.Combine(this.sDirBackup, "Image") });
			if (Directory.Exists(sMoods))
			{
				foreach (DirectoryInfo mood in new DirectoryInfo(sMoods).GetDirectories())
				{
					dirs.Add(new string[] { this.sDirEnvMoods(mood.Name), Path.Combine(this.sDirBackup, Path.Combine("Moods", mood.Name)) });
				}
			}
			dirs.Add(new string[] { this.sDirEnvAudio, Path.Combine(this.sDirBackup, "wav") });
			return (string[][])dirs.ToArray(typeof(string[]));
		}

		private static void CopyDir(string sFrom, string sTo)
		{
			if (!Directory.Exists(sFrom))
			{
				return;
			}
			Directory.CreateDirectory(sTo);
			DirectoryInfo di = new DirectoryInfo(sFrom);
			foreach (FileInfo file in di.GetFiles())
			{
				file.CopyTo(Path.Combine(sTo, file.Name), true);
			}
			foreach (DirectoryInfo sub in di.GetDirectories())
			{
				CopyDir(sub.FullName, Path.Combine(sTo, sub.Name));
			}
		}
	}
}
