/*
 * Drives Form1 end to end: first start, filters, selection details, sorting and downloads, install
 * and erase, making a mod the default environment, banning and unbanning, options, the version
 * check, the shipped manual, and check or uncheck all. Fixture.Click invokes a handler by name,
 * and Fixture.OnDialog sets how the next dialog is answered, so each test arranges a dialog's
 * answer before the click that opens it. Fixture.Options writes the three game roots into the ini
 * before the form is opened.
 */
using System;
using System.IO;
using System.Net;
using System.Windows.Forms;
using Xunit;

namespace EMD.Tests
{
	public class Form1Tests
	{
		/// <summary>
		/// In lst_mods rows, SubItems[1] is the status text, [2] the mod name and [4] the rating,
		/// per the asserts below.
		/// </summary>
		static ListView List(Form1 form)
		{
			return Fixture.Get<ListView>(form, "lst_mods");
		}

		/// <summary>
		/// Builds "name:status;" pairs in display order, for example "Palm Island:New;", so one
		/// string assert checks both filtering and sort order.
		/// </summary>
		static string Rows(Form1 form)
		{
			string rows = "";
			foreach (ListViewItem itm in List(form).Items)
				rows += itm.SubItems[2].Text + ":" + itm.SubItems[1].Text + ";";
			return rows;
		}

		static ListViewItem Row(Form1 form, string name)
		{
			foreach (ListViewItem itm in List(form).Items)
				if (itm.SubItems[2].Text == name)
					return itm;
			return null;
		}

		[Fact]
		public void FirstStartWritesSettingsAndShowsTheWindowWithAnEmptyList()
		{
			// Deleting both files simulates a first start; opening must recreate the ban file and
			// write the TMN and PORT keys.
			File.Delete(Fixture.Ini);
			File.Delete(Fixture.Ban);
			Form1 form = Fixture.Open();
			Assert.True(File.Exists(Fixture.Ban));
			Assert.Contains("TMN=", File.ReadAllText(Fixture.Ini));
			Assert.Contains("PORT=", File.ReadAllText(Fixture.Ini));
			Assert.Empty(List(form).Items);
			Assert.NotNull(form.BackgroundImage);
			Assert.Equal(8, Fixture.Get<ImageList>(form, "Button_false").Images.Count);
			form.Close();
		}

		[Fact]
		public void FiltersByGameEnvironmentAndStatus()
		{
			// Three fresh roots make every mod New. One catalogue entry is listed in the ban file,
			// so it is hidden from the default list of 7.
			Fixture.Options(Fixture.Game(), Fixture.Game(), Fixture.Game());
			File.WriteAllText(Fixture.Ban, "Grey CoastBruno\n");
			Form1 form = Fixture.Open();
			Assert.Equal(7, List(form).Items.Count);
			Assert.Equal("New", Row(form, "Winter Night").SubItems[1].Text);
			Assert.Equal("4.5", Row(form, "Winter Night").SubItems[4].Text);
			// Game index 3 limits the list to TMN mods; index 2 with environment Island leaves one
			// TMS mod.
			Fixture.Get<ComboBox>(form, "cb_game").SelectedIndex = 3;
			Assert.Equal("Night Stadium:New;Retro Stadium:New;", Rows(form));
			Fixture.Get<ComboBox>(form, "cb_game").SelectedIndex = 2;
			Fixture.Get<ComboBox>(form, "cb_envi").SelectedItem = "Island";
			Assert.Equal("Palm Island:New;", Rows(form));
			Fixture.Get<ComboBox>(form, "cb_envi").SelectedIndex = 0;
			// Checking Ban is expected to clear the New filter, so only banned mods show.
			Fixture.Get<CheckBox>(form, "checkBan").Checked = true;
			Assert.Equal("Grey Coast:Ban;", Rows(form));
			Assert.False(Fixture.Get<CheckBox>(form, "checkNew").Checked);
			form.Close();
		}

		[Fact]
		public void SelectingAModShowsItsDetailsAndThenItsPicture()
		{
			Fixture.Options(Fixture.Game(), "", "");
			Form1 form = Fixture.Open();
			Row(form, "Winter Night").Selected = true;
			// DoEvents lets the selection handler fill the labels. The picture arrives later,
			// hence the WaitFor.
			Application.DoEvents();
			Assert.Equal("Winter Night", Fixture.Get<Label>(form, "lbl_name").Text);
			Assert.Equal("Alice", Fixture.Get<Label>(form, "lbl_auth").Text);
			Assert.EndsWith(" Mo", Fixture.Get<Label>(form, "lbl_size").Text);
			Assert.Equal("Dark snowy nights with blue lights.", Fixture.Get<RichTextBox>(form, "txt_com").Text);
			PictureBox img = Fixture.Get<PictureBox>(form, "img_mod");
			Fixture.WaitFor(() => img.Image != null);
			form.Close();
		}

		[Fact]
		public void SortedListDownloadsTheCheckedMods()
		{
			string tmo = Fixture.Game();
			Fixture.Options(tmo, "", "");
			Form1 form = Fixture.Open();
			ListView list = List(form);
			// The first click on the name column sorts descending and the second ascending, as the
			// two asserts show.
			Fixture.Click(form, "lst_mods_ColumnClick", new ColumnClickEventArgs(2));
			Assert.Equal("Winter Night:New;Red Canyon:New;Muddy Roads:New;", Rows(form));
			Fixture.Click(form, "lst_mods_ColumnClick", new ColumnClickEventArgs(2));
			Assert.Equal("Muddy Roads:New;Red Canyon:New;Winter Night:New;", Rows(form));
			// After the ascending sort, rows 0 and 1 are Muddy Roads and Red Canyon, so Winter
			// Night stays unchecked.
			list.Items[0].Checked = true;
			list.Items[1].Checked = true;
			Fixture.Click(form, "cmd_dlall_Click");
			// Muddy Roads gets a zip while Red Canyon gets only a .zip.loc link, and the unchecked
			// mod gets nothing. A downloaded row's status becomes empty.
			Assert.True(File.Exists(Path.Combine(tmo, "GameData/Skins/Rally/Mod/Muddy Roads.zip")));
			Assert.True(File.Exists(Path.Combine(tmo, "GameData/Skins/Speed/Mod/Red Canyon.zip.loc")));
			Assert.False(File.Exists(Path.Combine(tmo, "GameData/Skins/Alpine/Mod/Winter Night.zip")));
			Assert.Equal("", Row(form, "Red Canyon").SubItems[1].Text);
			form.Close();
		}

		[Fact]
		public void InstallsTheSelectedModThroughTheDownloadDialog()
		{
			string tms = Fixture.Game();
			Fixture.Options("", tms, "");
			Form1 form = Fixture.Open();
			Row(form, "Palm Island").Selected = true;
			Fixture.Click(form, "cmd_install_Click");
			Assert.Equal("http://mods.example/dlMod/mods/Palm%20Island.zip", Fixture.Read(tms, "GameData/Skins/Island/Mod/Palm Island.zip.loc"));
			Assert.Equal("", Row(form, "Palm Island").SubItems[1].Text);
			form.Close();
		}

		[Fact]
		public void DownloadShowsThePictureAndCancelKeepsNoFile()
		{
			string tmo = Fixture.Game();
			Fixture.Options(tmo, "", "");
			// The Download dialog is built directly over the loaded catalogue, outside Form1, with
			// cancel clicked before it is shown. It must still load a picture and leave no file
			// under Skins.
			EMD.MOD.GestionModClass all = new EMD.MOD.GestionModClass();
			all.tmopath = tmo;
			all.createPath();
			all.loadFromUrl(Fixture.Catalogue, Fixture.Ban);
			Download dl = new Download(all.tmod, "", tmo, "");
			Fixture.Click(dl, "cmdCancel_Click");
			dl.ShowDialog();
			Assert.NotNull(Fixture.Get<PictureBox>(dl, "img_mod").Image);
			Assert.Empty(Directory.GetFiles(Path.Combine(tmo, "GameData/Skins"), "*", SearchOption.AllDirectories));
		}

		[Fact]
		public void MakesAnInstalledModTheDefaultAndRestoresTheEnvironment()
		{
			string tmo = Fixture.Game("Alpine");
			Fixture.Installed(tmo, "Alpine", "Winter Night");
			Fixture.Options(tmo, "", "");
			Form1 form = Fixture.Open();
			Row(form, "Winter Night").Selected = true;
			// The first click makes the installed pack the default, recording it in ActiveMod.txt
			// and backing up the original. The second click restores the environment. WaitFor on
			// Enabled covers the form being disabled while the work runs.
			Fixture.Click(form, "cmd_default_Click");
			Fixture.WaitFor(() => form.Enabled);
			Assert.Equal("sample sky texture", Fixture.Read(tmo, "GameData/Alpine/Media/Texture/Image/Sky.dds"));
			Assert.Equal("orig", Fixture.Read(tmo, "DMS_Backup/Alpine/Image/Sky.dds"));
			Assert.Equal("Winter Night.zip", Fixture.Read(tmo, "DMS_Backup/Alpine/ActiveMod.txt"));
			Fixture.Click(form, "cmd_default_Click");
			Fixture.WaitFor(() => form.Enabled);
			Assert.Equal("orig", Fixture.Read(tmo, "GameData/Alpine/Media/Texture/Image/Sky.dds"));
			Assert.Null(Fixture.Read(tmo, "DMS_Backup/Alpine/ActiveMod.txt"));
			form.Close();
		}

		[Fact]
		public void ErasingTheDefaultModRestoresTheEnvironmentFirst()
		{
			string tmn = Fixture.Game("Stadium");
			Fixture.Installed(tmn, "Stadium", "Night Stadium");
			// Night Stadium is active before the form opens. Confirming the install click on an
			// installed mod must erase its zip and link, restore the environment first, and set
			// the status back to New.
			new DMS.DMS.clsEnvir(tmn, "Stadium").PMod("Night Stadium.zip");
			Fixture.Options("", "", tmn);
			Form1 form = Fixture.Open();
			Row(form, "Night Stadium").Selected = true;
			Fixture.OnDialog(f => f.DialogResult = DialogResult.OK);
			Fixture.Click(form, "cmd_install_Click");
			Assert.False(File.Exists(Path.Combine(tmn, "GameData/Skins/Stadium/Mod/Night Stadium.zip")));
			Assert.Null(Fixture.Read(tmn, "GameData/Skins/Stadium/Mod/Night Stadium.zip.loc"));
			Assert.Equal("orig", Fixture.Read(tmn, "GameData/Stadium/Media/Texture/Image/Sky.dds"));
			Assert.Equal("New", Row(form, "Night Stadium").SubItems[1].Text);
			form.Close();
		}

		[Fact]
		public void BansCheckedModsKeepsThemOnCloseAndUnbans()
		{
			string tmo = Fixture.Game();
			Fixture.Installed(tmo, "Speed", "Red Canyon");
			Fixture.Options(tmo, "", "");
			Form1 form = Fixture.Open();
			Row(form, "Red Canyon").Checked = true;
			Row(form, "Muddy Roads").Checked = true;
			// Answering Yes bans both checked mods: they leave the list and the installed zip is
			// deleted. The ban file is written only on close, one name-plus-uploader line per mod
			// in ban order.
			Fixture.OnDialog(f => f.DialogResult = DialogResult.Yes);
			Fixture.Click(form, "cmd_delall_Click");
			Assert.Equal("Winter Night:New;", Rows(form));
			Assert.False(File.Exists(Path.Combine(tmo, "GameData/Skins/Speed/Mod/Red Canyon.zip")));
			Fixture.Click(form, "cmd_close_Click");
			Assert.Equal("Red CanyonBruno\nMuddy RoadsChloe\n", File.ReadAllText(Fixture.Ban));
			form = Fixture.Open();
			Fixture.Get<CheckBox>(form, "checkBan").Checked = true;
			Assert.Equal("Red Canyon:Ban;Muddy Roads:Ban;", Rows(form));
			// In the Ban view, delete on a checked banned mod unbans it, and no dialog is answered
			// this time.
			Row(form, "Muddy Roads").Checked = true;
			Fixture.Click(form, "cmd_delall_Click");
			Assert.Equal("Red Canyon:Ban;", Rows(form));
			form.Close();
		}

		[Fact]
		public void OptionsSetTheFoldersAndProxyAndReloadTheCatalogue()
		{
			string tmo = Fixture.Game();
			Fixture.Options("", "", "");
			Form1 form = Fixture.Open();
			Assert.Empty(List(form).Items);
			// The handler fills the Option dialog's boxes by control name and clicks OK.
			// Afterwards the catalogue is reloaded with the new TMO root, giving 3 rows, and both
			// values must be in the ini.
			Fixture.OnDialog(f =>
			{
				f.Controls.Find("txt_tmo", true)[0].Text = tmo;
				f.Controls.Find("txt_proxyport", true)[0].Text = "3128";
				((Button)f.Controls.Find("cmd_ok", true)[0]).PerformClick();
			});
			Fixture.Click(form, "cmd_tool_Click");
			Assert.Equal(3, List(form).Items.Count);
			Assert.Equal(tmo, INI.INI.LireINI("PATH", "TMO", Fixture.Ini));
			Assert.Equal("3128", INI.INI.LireINI("PROXY", "PORT", Fixture.Ini));
			form.Close();
			// A fresh Option reads the proxy port back from the same ini file.
			Option opt = new Option(new EMD.MOD.GestionModClass());
			Assert.Equal("3128", opt.Controls.Find("txt_proxyport", true)[0].Text);
		}

		[Fact]
		public void StartOffersANewerPublishedVersion()
		{
			// A published version higher than any real one must trigger the update offer, answered
			// Yes. Console output is captured and restored in finally so other tests keep the real
			// console.
			string published = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "emd.version");
			File.WriteAllText(published, "9.9.9.9");
			StringWriter console = new StringWriter();
			TextWriter old = Console.Out;
			Console.SetOut(console);
			try
			{
				Fixture.Options("", "", "");
				Fixture.OnDialog(f => f.DialogResult = DialogResult.Yes);
				Fixture.Open().Close();
			}
			finally
			{
				Console.SetOut(old);
				File.Delete(published);
			}
			Assert.Contains("emd 9.9.9.9", console.ToString());
		}

		[Fact]
		public void HelpManualShipsBesideTheProgram()
		{
			string manual = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "manuel.pdf");
			// Only the file's leading PDF signature is checked, not its content.
			Assert.StartsWith("%PDF", File.ReadAllText(manual));
		}

		[Fact]
		public void ChecksAllUnchecksAllAndCloses()
		{
			Fixture.Options(Fixture.Game(), "", "");
			Form1 form = Fixture.Open();
			Fixture.Click(form, "cmd_checkall_Click");
			Assert.Equal(3, List(form).CheckedItems.Count);
			// Check all sets the download button's Tag to "4" and uncheck all clears it.
			Assert.Equal("4", Fixture.Get<PictureBox>(form, "cmd_dlall").Tag);
			Fixture.Click(form, "cmd_UnCheckall_Click");
			Assert.Empty(List(form).CheckedItems);
			Assert.Equal("", Fixture.Get<PictureBox>(form, "cmd_dlall").Tag);
			Fixture.Click(form, "cmd_close_Click");
			Assert.True(form.IsDisposed);
		}
	}
}
