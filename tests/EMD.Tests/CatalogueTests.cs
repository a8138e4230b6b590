/*
 * Checks that GestionModClass.loadFromUrl reads the catalogue and ban file against the configured
 * game roots. It should return how many mods it kept and give each one a status, rating and game.
 * It should also rename old .loc link files and write new ones beside outdated zips.
 */
using System.IO;
using EMD.MOD;
using Xunit;

namespace EMD.Tests
{
	public class CatalogueTests
	{
		/// <summary>
		/// A linear search by name that returns null when absent; the asserts use null to show that
		/// a mod was dropped.
		/// </summary>
		static ModClass Mod(GestionModClass all, string name)
		{
			foreach (ModClass mod in all.tmod)
				if (mod.Name == name)
					return mod;
			return null;
		}

		[Fact]
		public void LoadSetsStatusesDropsModsWithoutAFolderAndKeepsLocFiles()
		{
			string tmo = Fixture.Game();
			Fixture.Installed(tmo, "Alpine", "Winter Night");
			Fixture.Write(tmo, "GameData/Skins/Alpine/Mod/Winter Night.loc", "old link");
			Fixture.Write(tmo, "GameData/Skins/Speed/Mod/Red Canyon.zip", "older");
			string ban = Path.GetTempFileName();
			// A ban line is the mod name followed directly by the uploader's name, with no
			// separator.
			File.WriteAllText(ban, "Palm IslandAlice\n");
			GestionModClass all = new GestionModClass();
			all.tmopath = tmo;
			all.tmspath = Fixture.Game();
			// Six mods are kept. No TMN root is set, so a mod for that game, such as Night
			// Stadium, has no folder and is dropped.
			Assert.Equal(6, all.loadFromUrl(Fixture.Catalogue, ban));
			Assert.Null(Mod(all, "Night Stadium"));
			Assert.Equal(Statut.installed, Mod(all, "Winter Night").statut);
			Assert.Equal(Statut.update, Mod(all, "Red Canyon").statut);
			Assert.Equal(Statut.news, Mod(all, "Muddy Roads").statut);
			Assert.Equal(Statut.ban, Mod(all, "Palm Island").statut);
			Assert.Equal(4.5f, Mod(all, "Winter Night").note);
			Assert.Equal(Game.TMS, Mod(all, "Harbour Lights").game);
			// The plain ".loc" beside the installed zip is expected to be renamed to ".zip.loc"
			// with its content unchanged.
			Assert.Equal("old link", Fixture.Read(tmo, "GameData/Skins/Alpine/Mod/Winter Night.zip.loc"));
			Assert.Null(Fixture.Read(tmo, "GameData/Skins/Alpine/Mod/Winter Night.loc"));
			// Red Canyon had only an older zip, so its status is update and a fresh .zip.loc
			// holding its download link is written.
			Assert.Equal("http://mods.example/dlMod/mods/Red%20Canyon.zip", Fixture.Read(tmo, "GameData/Skins/Speed/Mod/Red Canyon.zip.loc"));
		}
	}
}
