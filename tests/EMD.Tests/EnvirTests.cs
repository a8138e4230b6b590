/*
 * Exercises the DMS environment classes. PMod backs up an environment's original media and
 * extracts a zipped pack over it. PRestore puts the originals back and removes what the pack
 * added, and PPurge also deletes the backup. DMSform restores each checked environment.
 * Fixture.Game creates a game root whose media files hold markers such as "orig", "origday" and
 * "origwav", so the asserts can tell originals from pack content.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;
using DMS.DMS;
using Xunit;

namespace EMD.Tests
{
	public class EnvirTests
	{
		/// <summary>A pack in the environment's Mod folder: new sky, an added image and mood, a readme.</summary>
		static void Pack(string root, string env, string zip, string sky)
		{
			// Packs live in GameData/Skins/<environment>/Mod, the folder ListMods is expected to
			// scan.
			string path = Path.Combine(root, "GameData/Skins/" + env + "/Mod/" + zip);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			using (ZipArchive z = ZipFile.Open(path, ZipArchiveMode.Create))
			{
				// Every entry holds the same text, so any extracted file can be traced to its
				// pack. Per the asserts, Image goes to Media/Texture/Image, Moods to Media/Moods
				// and wav to Media/Audio/Sound/wav, while readme.txt is never extracted.
				foreach (string entry in new string[] { "Image/Sky.dds", "Image/Added.dds", "Moods/Night/Sky.dds", "wav/Engine.wav", "readme.txt" })
					using (StreamWriter w = new StreamWriter(z.CreateEntry(entry).Open()))
						w.Write(sky);
			}
		}

		[Fact]
		public void PModBacksUpAndExtractsAndPRestorePutsTheOriginalsBack()
		{
			string root = Fixture.Game("Alpine");
			Pack(root, "Alpine", "one.zip", "one");
			Pack(root, "Alpine", "two.zip", "two");
			// Only the first game root is set here; the asserts show that Snow uses the Alpine
			// folder.
			clsEnvirList list = new clsEnvirList(root, "", "");
			list.addEnv(EnviName.Snow);
			clsEnvir env = list.getEnv(EnviName.Snow);
			List<string> events = new List<string>();
			// The handler joins the three event arguments with spaces, so empty arguments give
			// trailing spaces as in "MSG_END  ".
			env.eMsg += (m, e, z) => events.Add(m + " " + e + " " + z);
			Assert.Equal(2, env.ListMods().Length);
			Assert.Equal("", env.GetModName());

			env.PMod("one.zip");
			// The backup finishes (MSG_END) before install and extract begin.
			Assert.Equal(new string[] { "MSG_BACKUP Alpine ", "MSG_END  ", "MSG_INSTALL Alpine one.zip", "MSG_EXTRACT Alpine one.zip", "MSG_END  " }, events);
			Assert.Equal("one", Fixture.Read(root, "GameData/Alpine/Media/Texture/Image/Sky.dds"));
			Assert.Equal("one", Fixture.Read(root, "GameData/Alpine/Media/Moods/Night/Sky.dds"));
			Assert.Equal("one", Fixture.Read(root, "GameData/Alpine/Media/Audio/Sound/wav/Engine.wav"));
			Assert.False(File.Exists(Path.Combine(root, "GameData/Alpine/readme.txt")));
			// Moods/Day is not in the pack, yet it is backed up, so the backup holds untouched
			// originals as well as replaced ones.
			Assert.Equal("origday", Fixture.Read(root, "DMS_Backup/Alpine/Moods/Day/Sky.dds"));
			Assert.Equal("one.zip", env.GetModName());

			// A second pack replaces the first; the backup still holds the originals.
			env.PMod("two.zip");
			Assert.Equal("two", Fixture.Read(root, "GameData/Alpine/Media/Texture/Image/Sky.dds"));
			Assert.Equal("orig", Fixture.Read(root, "DMS_Backup/Alpine/Image/Sky.dds"));

			events.Clear();
			// Restore must bring back original files, delete files the pack added, and remove
			// folders only the pack created (Moods/Night).
			env.PRestore();
			Assert.Equal(new string[] { "MSG_RETORE Alpine ", "MSG_END  " }, events);
			Assert.Equal("orig", Fixture.Read(root, "GameData/Alpine/Media/Texture/Image/Sky.dds"));
			Assert.Equal("origwav", Fixture.Read(root, "GameData/Alpine/Media/Audio/Sound/wav/Engine.wav"));
			Assert.False(File.Exists(Path.Combine(root, "GameData/Alpine/Media/Texture/Image/Added.dds")));
			Assert.False(Directory.Exists(Path.Combine(root, "GameData/Alpine/Media/Moods/Night")));
			Assert.Equal("", env.GetModName());

			events.Clear();
			// A second restore with no active pack is expected to do nothing and raise no events.
			env.PRestore();
			Assert.Empty(events);
		}

		[Fact]
		public void PPurgeRestoresAndRemovesTheBackup()
		{
			string root = Fixture.Game("Stadium");
			Pack(root, "Stadium", "one.zip", "one");
			clsEnvir env = new clsEnvir(root, "Stadium");
			env.PMod("one.zip");
			env.PPurge();
			Assert.Equal("orig", Fixture.Read(root, "GameData/Stadium/Media/Texture/Image/Sky.dds"));
			// Purge restores first and then deletes the whole DMS_Backup folder.
			Assert.False(Directory.Exists(Path.Combine(root, "DMS_Backup")));
		}

		[Fact]
		public void EnvironmentListUsesTheGameRootsAndFolderNames()
		{
			string tms = Fixture.Game();
			// Only the second root is given. Island resolves under it, Speed does not (getEnv
			// returns null), and addEnv creates the Island Mod folder.
			clsEnvirList list = new clsEnvirList("", tms, "");
			list.addEnv(EnviName.Island);
			list.addEnv(EnviName.Speed);
			Assert.Null(list.getEnv(EnviName.Speed));
			Assert.Empty(list.getEnv(EnviName.Island).ListMods());
			Assert.True(Directory.Exists(Path.Combine(tms, "GameData/Skins/Island/Mod")));
		}

		[Fact]
		public void DmsDialogRestoresEachCheckedEnvironment()
		{
			string tmo = Fixture.Game("Alpine", "Speed");
			string tmn = Fixture.Game("Stadium");
			Pack(tmo, "Alpine", "one.zip", "one");
			Pack(tmn, "Stadium", "one.zip", "one");
			new clsEnvir(tmo, "Alpine").PMod("one.zip");
			new clsEnvir(tmn, "Stadium").PMod("one.zip");
			// A checkbox is enabled only for an environment with an active pack; Speed has none.
			// Restoring the checked Stadium must leave the Alpine pack in place and disable the
			// Stadium box.
			DMSform form = new DMSform(tmo, "", tmn);
			form.Show();
			CheckBox snow = Fixture.Get<CheckBox>(form, "ck_snow");
			CheckBox stadium = Fixture.Get<CheckBox>(form, "ck_Stadium");
			Assert.True(snow.Enabled);
			Assert.True(stadium.Enabled);
			Assert.False(Fixture.Get<CheckBox>(form, "ck_speed").Enabled);
			stadium.Checked = true;
			Fixture.Get<Button>(form, "cmd_restaure").PerformClick();
			Assert.Equal("orig", Fixture.Read(tmn, "GameData/Stadium/Media/Texture/Image/Sky.dds"));
			Assert.Equal("one", Fixture.Read(tmo, "GameData/Alpine/Media/Texture/Image/Sky.dds"));
			Assert.False(stadium.Enabled);
			form.Close();
		}
	}
}
