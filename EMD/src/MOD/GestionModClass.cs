/*
 * Keeps a list of skin mods for three game installations. The list is filled from an XML catalogue
 * fetched over HTTP, and each entry is checked against the mod folders on disk. loadFromUrl gives
 * each mod a game from its environment and a status from the ban list and the installed files; a
 * mod whose game has no root path is dropped. filtre copies a matching subset of another instance,
 * and iteration goes reset, then next, then current over one shared enumerator.
 */
using System;
using System.IO;
using System.Xml;
using System.Net;
using System.Collections;

namespace EMD.MOD
{
	public class GestionModClass
	{
		public ArrayList tmod;
		public String tmspath;
		public String tmopath;
		public String tmnpath;
		/// <summary>
		/// Shared cursor for reset, next and current; once tmod changes it is no longer valid, and
		/// the next call to next throws.
		/// </summary>
		IEnumerator ite;
		public int currentId;
		
		public ModClass current { get { return (ModClass)ite.Current; } }
		public int length 
		{
			get{return tmod.Count;}
		} 
		
		public GestionModClass()
		{
			tmod = new ArrayList();
			tmopath = "";
			tmspath = "";
			tmnpath = "";
			ite = tmod.GetEnumerator();
		}
		
		public GestionModClass(GestionModClass gm)
		{
			tmod = new ArrayList(gm.tmod);
			tmspath = gm.tmspath;
			tmopath = gm.tmopath;
			tmnpath = gm.tmnpath;
		}
		
		public void add(ModClass mod)
		{
			tmod.Add(mod);
		}
		
		public void erase(ModClass mod)
		{
			String path;
			// Picks the installation root from the mod's game; any game other than TMO or TMS uses
			// the TMN root.
			if (mod.game == Game.TMO)
				path = tmopath;
			else if (mod.game == Game.TMS)
				path = tmspath;
			else
				path = tmnpath;
			
			try
			{
				// File.Delete does not fail on a missing file, so the status becomes news even if
				// nothing was installed; on other errors the message is printed and the status is
				// kept.
				File.Delete(Path.Combine(path,@"GameData\Skins\"+mod.getEnvi()+@"\Mod\"+mod.getZipName()));
				File.Delete(Path.Combine(path,@"GameData\Skins\"+mod.getEnvi()+@"\Mod\"+mod.getZipName()+".loc"));
				mod.statut = Statut.news;
			}
			catch (Exception e)
			{
				Console.Write(e.Message);
			}
		}
		
		/// <summary>
		/// Overwrites fname with one line per banned mod, name and author joined with no separator;
		/// loadFromUrl matches this same key to mark bans.
		/// </summary>
		public void saveBan(String fname)
		{
			StreamWriter sw = new StreamWriter(fname,false);
			foreach (ModClass mod in tmod)
			{
				if (mod.statut == Statut.ban)
				{
					sw.WriteLine(mod.Name+mod.Author);
				}
			}
			sw.Close();
		}
		
		public void resetfiltre()
		{
			clear();
		}
		
		/// <summary>
		/// Appends every mod of all that matches the three criteria to this instance, without
		/// clearing it first; each all value acts as a wildcard.
		/// </summary>
		public void filtre(Game sGame, Envi sEnvi, Statut sStatut, GestionModClass all)
		{
			IEnumerator ite = all.tmod.GetEnumerator();
			while(ite.MoveNext())
			{
				ModClass mod = (ModClass)ite.Current;
				if (sGame == Game.all || sGame == mod.game)
					if (sEnvi == Envi.all || sEnvi == mod.envi)
						if (sStatut == Statut.all && mod.statut != Statut.ban || sStatut == mod.statut)
							add(mod);
			}
		}
		
		/// <summary>
		/// Steps from the first item to zero-based index i, or returns null when the list is
		/// shorter; with three items, i = 2 gives the third, and i = 5 stops at i = 3 and returns
		/// null.
		/// </summary>
		public ModClass getValue(int i)
		{
			IEnumerator ite = tmod.GetEnumerator();
			ite.MoveNext();
			while(i > 0 && ite.MoveNext())
			{
				i--;
			}
			if (i > 0) return null;
			
			return (ModClass)ite.Current;
		}
		
		/// <summary>
		/// Must be called before next and current, and again after tmod changes, to get a fresh
		/// cursor placed before the first item.
		/// </summary>
		public void reset()
		{
			ite = tmod.GetEnumerator();
			ite.Reset();
			currentId = -1;
		}
		
		public bool next()
		{
			currentId++;
			return ite.MoveNext();
		}
		
		public void clear()
		{
			tmod.Clear();
		}
		
		/// <summary>
		/// Builds one ModClass per mod element of the catalogue at url and appends each kept mod.
		/// It returns the size of the whole list, earlier entries included. banfile must exist,
		/// because it is opened for reading.
		/// </summary>
		public int loadFromUrl(String url, String banfile)
		{
			ModClass mod = null;
			FileInfo fif;
			String balise = "";
			String path = "";
			String tmpD;
			WebClient wc = new WebClient();
			
			StreamReader mod_downloaded = new StreamReader(wc.OpenRead(url)); 
			XmlTextReader xtr = new XmlTextReader(mod_downloaded);
			xtr.XmlResolver = null;
			
			StreamReader banfilesr = new StreamReader(banfile);
			ArrayList bans = new ArrayList();
			while((balise = banfilesr.ReadLine()) != null) bans.Add(balise);
			banfilesr.Close();
			
			while(xtr.Read())
				switch(xtr.NodeType)
				{
					case XmlNodeType.Element: //Si l'element est le debut d'un mod on l'enregistre
						if (xtr.Name.ToLower() == "mod")
							mod = new ModClass();
						// Remembers the latest element name so the text node that follows is
						// stored in the matching field; unknown names are ignored.
						balise = xtr.Name;
						break;
					case XmlNodeType.Text: //Toutes les informations de texte de l'objet mod sont chargés
						switch(balise.ToLower())
						{
							case "id":
								mod.id = Convert.ToInt32(xtr.Value);
								break;
							case "nom":
								mod.Name = xtr.Value.Trim();
								break;
							case "auteur":
								mod.Author = xtr.Value.Trim();
								break;
							case "commentaire":
								mod.comments = xtr.Value.Trim();
								break;
							case "image":
								mod.image = xtr.Value.Trim();
								break;
							case "lien":
								mod.lien = xtr.Value.Trim();
								break;
							case "environnement":
								if (xtr.Value.Trim() == "Snow")
									mod.envi = Envi.snow;
								else if(xtr.Value.Trim() == "Speed")
									mod.envi = Envi.speed;
								else if (xtr.Value.Trim() == "Rally")
									mod.envi = Envi.rally;
								else if(xtr.Value.Trim() == "Island" )
									mod.envi = Envi.island;
								else if (xtr.Value.Trim() == "Bay")
									mod.envi = Envi.bay;
								else if (xtr.Value.Trim() == "Coast")
									mod.envi = Envi.coast;
								else if (xtr.Value.Trim() == "Stadium")
									mod.envi = Envi.stadium;
								
								// The game follows the enum order: all, snow, speed and rally give
								// TMO; island, bay and coast give TMS; stadium gives TMN. An
								// unrecognised name leaves a new mod at all, so it becomes TMO.
								if (mod.envi <= Envi.rally)
									mod.game = Game.TMO;
								else if(mod.envi < Envi.stadium)
									mod.game = Game.TMS;
								else
									mod.game = Game.TMN;
								break;
							case "taille":
								mod.size = Convert.ToInt32(xtr.Value);
								break;
							case "note":
								try
								{
									// The XML writes the note with a decimal point, so it is parsed
									// in the invariant culture. If parsing fails the note is -1.
									mod.note = (float)Convert.ToDouble(xtr.Value.Trim(), System.Globalization.CultureInfo.InvariantCulture);
								}
								catch(Exception)
								{
									mod.note = -1f;
								}
								break;
							default:
								break;
						}
						break;
					case XmlNodeType.EndElement: //Si l'element est la fin d'un mod on l'ajoute dans la liste de mod
						if (xtr.Name.ToLower() == "mod")
						{
							if (mod.game == Game.TMO)
								path = tmopath;
							else if (mod.game == Game.TMS)
								path = tmspath;
							else
								path = tmnpath;
							
							if (path != "")
							{
								if (bans.Contains(mod.Name+mod.Author))
								{
									mod.statut = Statut.ban;
								}
								else if (File.Exists(path+@"\GameData\Skins\"+mod.getEnvi()+@"\Mod\"+mod.getZipName()))
								{
									fif = new FileInfo(path+@"\GameData\Skins\"+mod.getEnvi()+@"\Mod\"+mod.getZipName());
									        			
									// Compares the file's byte length with the catalogue size:
									// equal means installed, any difference means update.
									if (fif.Length == mod.size)
										mod.statut = Statut.installed;
									else mod.statut = Statut.update;
									
									// Makes sure every installed zip has a sidecar file named
									// after the full zip name plus .loc, holding the download
									// link.
									if (!File.Exists(path+@"\GameData\Skins\"+mod.getEnvi()+@"\Mod\"+mod.getZipName()+".loc"))
									{
										// An older sidecar named without the zip extension is
										// moved to the new name, so Skin.loc becomes Skin.zip.loc.
										tmpD = path+@"\GameData\Skins\"+mod.getEnvi()+@"\Mod\"+mod.getZipName().Substring(0,mod.getZipName().LastIndexOf('.'))+".loc";
										if (File.Exists(tmpD))
										{
											File.Copy(tmpD,path+@"\GameData\Skins\"+mod.getEnvi()+@"\Mod\"+mod.getZipName()+".loc");
											File.Delete(tmpD);
										}
										else
										{
										// With no sidecar at all, a new one is written with the
										// mod's link as its only line.
										StreamWriter loc = new StreamWriter(path+@"\GameData\Skins\"+mod.getEnvi()+@"\Mod\"+mod.getZipName()+".loc",false);
										loc.WriteLine(mod.lien);
										loc.Close();
										}
									}
								}
								else mod.statut = Statut.news;
								tmod.Add(mod);
							} //last if
						} // If balise
						break;
					case XmlNodeType.Attribute:
						break;
				} // Switch
			
			// Closing the reader, the response under it and the web client frees the connection
			// for the next request to the site.
			xtr.Close();
			mod_downloaded.Close();
			wc.Dispose();
			return tmod.Count;
		}
		
		/// <summary>
		/// Creates the Mod folder of each environment under every root that is not an empty string;
		/// snow skins go under Alpine, matching ModClass.getEnvi.
		/// </summary>
		public void createPath()
		{
			if (tmspath != "")
			{
				if( !Directory.Exists(Path.Combine(tmspath,@"GameData\Skins\Bay\Mod")) ){ 
					Directory.CreateDirectory(Path.Combine(tmspath,@"GameData\Skins\Bay\Mod")); 
				}
				
				if( !Directory.Exists(Path.Combine(tmspath,@"GameData\Skins\Coast\Mod")) ){ 
					Directory.CreateDirectory(Path.Combine(tmspath,@"GameData\Skins\Coast\Mod")); 
				}
				
				if( !Directory.Exists(Path.Combine(tmspath,@"GameData\Skins\Island\Mod")) ){ 
					Directory.CreateDirectory(Path.Combine(tmspath,@"GameData\Skins\Island\Mod")); 
				}
			}
			
			
			if (tmopath != "")
			{
				if( !Directory.Exists(Path.Combine(tmopath,@"GameData\Skins\Speed\Mod")) ){ 
					Directory.CreateDirectory(Path.Combine(tmopath,@"GameData\Skins\Speed\Mod")); 
				}
				
				if( !Directory.Exists(Path.Combine(tmopath,@"GameData\Skins\Rally\Mod")) ){ 
					Directory.CreateDirectory(Path.Combine(tmopath,@"GameData\Skins\Rally\Mod")); 
				}
				
				if( !Directory.Exists(Path.Combine(tmopath,@"GameData\Skins\Alpine\Mod")) ){ 
					Directory.CreateDirectory(Path.Combine(tmopath,@"GameData\Skins\Alpine\Mod")); 
				}
			}
			
			if (tmnpath != "")
			{
				if( !Directory.Exists(Path.Combine(tmnpath,@"GameData\Skins\Stadium\Mod")) ){ 
					Directory.CreateDirectory(Path.Combine(tmnpath,@"GameData\Skins\Stadium\Mod")); 
				}
			}
		}
		
	}
}
