namespace DMS.DMS
{
    /// <summary>
    /// Holds one environment per EnviName slot; a slot stays null until addEnv fills it, and only
    /// when its game's root folder is set.
    /// </summary>
    public class clsEnvirList
    {
        private clsEnvir[] mList;
        private string rootTMO;
		private string rootTMS;
		private string rootTMN;

		public clsEnvirList(string tmo, string tms, string tmn)

		{
            // Size 7 matches the seven EnviName members, whose values index this array directly.
            mList = new clsEnvir[7] ;
			rootTMO = tmo;
			rootTMS = tms;
			rootTMN = tmn;
		}
		public void addEnv(EnviName e)
		{
			GameName gn = getGameName(e);
			// An environment whose game root is null or empty is skipped, so getEnv returns null
			// for it.
			if (gn == DMS.GameName.TMO & !string.IsNullOrEmpty(rootTMO))
			{
				mList[(int)e] = new clsEnvir(rootTMO, getEnvName(e));
				return;

			} else if (getGameName(e) == DMS.GameName.TMS & !string.IsNullOrEmpty(rootTMS))
			{
				mList[(int)e] = new clsEnvir(rootTMS, getEnvName(e));
				return;
			} else if (getGameName(e) == DMS.GameName.TMN & !string.IsNullOrEmpty(rootTMN))
			{
				mList[(int)e] = new clsEnvir(rootTMN, getEnvName(e));
			}
		}

		public clsEnvir getEnv(EnviName e)
		{
			// Returns null for an environment never added or whose game root was empty.
			return mList[(int)e];
		}

		private static string getEnvName(EnviName e)
		{
			string returnVal = default;
			switch (e)
			{
				case EnviName.Bay:
                    return "Bay";

				case EnviName.Coast:
					returnVal = "Coast";
					break;
				case EnviName.Island:
					// The name becomes a folder name under GameData, Skins and DMS_Backup.
					returnVal = "Island";
					break;
				case EnviName.Rally:
					returnVal = "Rally";
					break;
				case EnviName.Snow:
					// EnviName.Snow maps to the folder name "Alpine".
					returnVal = "Alpine";
					break;
				case EnviName.Speed:
					returnVal = "Speed";
					break;
				case EnviName.Stadium:
					returnVal = "Stadium";
					break;


			}
			return returnVal;
		}

		/// <summary>
		/// Groups environments by game: Bay, Coast and Island belong to TMS, Rally, Snow and Speed
		/// to TMO, Stadium to TMN.
		/// </summary>
		private static GameName getGameName(EnviName e)
		{
			GameName returnVal = default;
			switch (e)
			{
				case EnviName.Bay:
					returnVal = DMS.GameName.TMS;
					break;
				case EnviName.Coast:
					returnVal = DMS.GameName.TMS;
					break;
				case EnviName.Island:
					returnVal = DMS.GameName.TMS;
					break;
				case EnviName.Rally:
					returnVal = DMS.GameName.TMO;
					break;
				case EnviName.Snow:
					returnVal = DMS.GameName.TMO;
					break;
				case EnviName.Speed:
					returnVal = DMS.GameName.TMO;
					break;
				case EnviName.Stadium:
					returnVal = DMS.GameName.TMN;
					break;


			}
			return returnVal;
		}

	}
}
