/*
 * Manages zip mods for one game environment, using folders derived from a root directory and the
 * environment name, with a backup folder that records the active mod. PMod and PPurge drive the
 * work through PRestore, PBackup and PExtract and report each step through eMsg.
 */
using System;
using System.IO;

namespace DMS.DMS
{
	public enum EnviName
	{
		Snow,
		Speed,
		Rally,
		Bay,
		Island,
		Coast,
		Stadium
	}

	public enum Message{
		MSG_BACKUP,
		MSG_INSTALL,
		MSG_RETORE,
		MSG_REMOVE,
		MSG_END,
		MSG_EXTRACT
	}
    public enum GameName
    {
        TMO,
        TMS,
        TMN
    }
	public partial class clsEnvir
	{
		/// <summary>
		/// Handlers get the step kind, the environment name and the zip name; MSG_END arrives with
		/// both strings empty.
		/// </summary>
		public delegate void eMsgEventHandler(Message sMsg, string sEnv, string sZip);
		public event eMsgEventHandler eMsg;
		private string msName = "";
		public string sName
		{
			get {return msName;}
		}
		private string msRootDir = "";
		private string sDirEnvImage
		{
			get {
				return System.IO.Path.Combine( System.IO.Path.Combine(msRootDir , "GameData"), System.IO.Path.Combine( msName , @"Media\Texture\Image"));
			}
		}
	
		private string sDirEnvMoods(string sMood)
		{
			return System.IO.Path.Combine ( System.IO.Path.Combine(msRootDir , "GameData"), System.IO.Path.Combine ( msName , @"Media\Moods\" + sMood));
		}
		private string sDirEnvAudio
		{
			get {
				return System.IO.Path.Combine ( System.IO.Path.Combine (msRootDir , "GameData") , System.IO.Path.Combine (msName , @"Media\Audio\Sound\wav"));
			}
		}
		private string sDirBackup
		{
			get {
				// For root C:\TM and name Alpine this gives C:\TM\DMS_Backup\Alpine, one backup
				// folder per environment beside GameData.
				return System.IO.Path.Combine ( msRootDir, System.IO.Path.Combine ( "DMS_Backup" , msName ));
			}
		}
		private string sDirMod
		{
			get {
				return System.IO.Path.Combine ( System.IO.Path.Combine ( msRootDir, @"GameData\Skins" ) , System.IO.Path.Combine ( msName, "Mod"));

			}
		}

		public clsEnvir(string sRootDir, string sName)
		{
			msName = sName;
			msRootDir = sRootDir;
		}

		public string[] ListMods()
		{
			// Creates the Mod folder on first listing, so an empty array comes back instead of an
			// exception.
			if (!System.IO.Directory.Exists(this.sDirMod))
			{
				System.IO.Directory.CreateDirectory(sDirMod);
			}
			return System.IO.Directory.GetFiles(sDirMod, "*.zip");
		}

		public string GetModName()
		{
			string sName = "";
			// Returns an empty string when no mod was recorded; only the first line, written by
			// PMod, is read.
			if (System.IO.File.Exists(System.IO.Path.Combine ( this.sDirBackup , "ActiveMod.txt")))
			{
				System.IO.StreamReader SR = new System.IO.StreamReader(System.IO.Path.Combine ( this.sDirBackup , "ActiveMod.txt"));
				sName = SR.ReadLine();
				SR.Close();
			}
			return sName;
		}

		public void PMod(string sZip)
		{
			// Restore and backup run before extraction, and the active-mod record is written only
			// after PExtract returns.
			this.PRestore();
			this.PBackup();
			if (this.eMsg != null)
			{
				this.eMsg(Message.MSG_INSTALL, msName , sZip);
			}
			this.PExtract(System.IO.Path.Combine (this.sDirMod , sZip));
			System.IO.StreamWriter SW = new System.IO.StreamWriter(System.IO.Path.Combine (this.sDirBackup , "ActiveMod.txt"));
			SW.WriteLine(sZip);
			SW.Close();
			if (this.eMsg != null)
			{
				this.eMsg(Message.MSG_END,"","");
			}
		}

		public void PPurge()
		{
			this.PRestore();
			if (System.IO.Directory.Exists(this.sDirBackup))
			{
				if (this.eMsg != null)
				{
					this.eMsg(Message.MSG_REMOVE,msName , "");
				}
				System.IO.Directory.Delete(this.sDirBackup, true);
				if (this.eMsg != null)
				{
					this.eMsg(Message.MSG_END,"","");
				}
			}
			try
			{
				// Non-recursive delete of the shared DMS_Backup folder; it fails while other
				// environments still have backups, and that failure is ignored.
				System.IO.Directory.Delete(System.IO.Path.Combine (msRootDir , "DMS_Backup"));
			}
			catch (Exception)
			{
			}
		}

	}
}
