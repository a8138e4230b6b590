/*
 * Holds one clsEnvir per EnviName, built only for games whose install root was supplied, and maps
 * each environment to its game and its folder name.
 */
namespace DMS.DMS
{
    public class clsEnvirList
    {
        private clsEnvir[] mList;
        private string rootTMO;
		private string rootTMS;
		private string rootTMN;

		public clsEnvirList(string tmo, string tms, string tmn)

		{
            // Seven slots, one per EnviName value, indexed by the enum's integer value, so Stadium
            // goes in slot 6.
            mList = new clsEnvir[7] ;
			rootTMO = tmo;
			rootTMS = tms;
			rootTMN = tmn;
		}
		public void addEnv(EnviName e)
		{
			GameName gn = getGameName(e);
			// When the game's root is null or empty the slot stays unset, so getEnv later returns
			// null for it.
			if (gn == GameName.TMO && !string.IsNullOrEmpty(rootTMO))
			{
				mList[(int)e] = new clsEnvir(rootTMO, getEnvName(e));
				return;

			} else if (gn == GameName.TMS && !string.IsNullOrEmpty(rootTMS))
			{
				mList[(int)e] = new clsEnvir(rootTMS, getEnvName(e));
				return;
			} else if (gn == GameName.TMN && !string.IsNullOrEmpty(rootTMN))
			{
				mList[(int)e] = new clsEnvir(rootTMN, getEnvName(e));
			}
		}

		public clsEnvir getEnv(EnviName e)
		{
			return mList[(int)e];
		}

		private static string getEnvName(EnviName e)
		{
			switch (e)
			{
				case EnviName.Bay:
					return "Bay";
				case EnviName.Coast:
					return "Coast";
				case EnviName.Island:
					// The name becomes a folder name under GameData, Skins and DMS_Backup.
					return "Island";
				case EnviName.Rally:
					return "Rally";
				case EnviName.Snow:
					// Snow is stored under the folder name Alpine, not Snow.
					return "Alpine";
				case EnviName.Speed:
					return "Speed";
				case EnviName.Stadium:
					return "Stadium";


			}
			return null;
		}

		private static GameName getGameName(EnviName e)
		{
			switch (e)
			{
				case EnviName.Bay:
					return GameName.TMS;
				case EnviName.Coast:
					return GameName.TMS;
				case EnviName.Island:
					return GameName.TMS;
				case EnviName.Rally:
					return GameName.TMO;
				case EnviName.Snow:
					return GameName.TMO;
				case EnviName.Speed:
					return GameName.TMO;
				case EnviName.Stadium:
					return GameName.TMN;


			}
			// Fallback for values outside the seven declared names.
			return GameName.TMO;
		}

	}
}
