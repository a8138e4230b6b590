/*
 * Describes one skin mod from the catalogue and the enums used to classify and filter mods. It
 * converts the environment to folder names, display names and DMS names, and getZipName derives
 * the archive file name from the download link.
 */
using System;

namespace EMD.MOD
{
    /// <summary>
    /// GestionModClass.loadFromUrl picks the game by comparing these values by order, so snow to
    /// rally must stay before island, bay and coast, which must stay before stadium.
    /// </summary>
    public enum Envi
    {
        all,
        snow,
        speed,
        rally,
        island,
        bay,
        coast,
        stadium //Pour Trackmania Nations
    }

    public enum Game
    {
        all,
        TMO,
        TMS,
        TMN
    }

    /// <summary>
    /// all is only a filter wildcard and leaves out ban in filtre; loadFromUrl and erase set the
    /// other values.
    /// </summary>
    public enum Statut
    {
        all,
        installed,
        update,
        news,
        ban
    }

    public class ModClass
    {
        public String Name;
        public String Author;
        public Envi envi;
        public Game game;
        public String lien;
        public String comments;
        public String image;
        public float note;
        /// <summary>
        /// Expected byte length of the zip, compared with the installed file to choose between
        /// installed and update.
        /// </summary>
        public long size;
        public Statut statut;
        public int id;

        /// <summary>
        /// Returns the folder name under GameData\Skins; it differs from getEnviName only for snow,
        /// whose folder is Alpine.
        /// </summary>
        public String getEnvi()
        {
            switch (envi)
            {
                case Envi.bay:
                    return "Bay";
                case Envi.coast:
                    return "Coast";
                case Envi.island:
                    return "Island";
                case Envi.rally:
                    return "Rally";
                case Envi.snow:
                    return "Alpine";
                case Envi.speed:
                    return "Speed";
                case Envi.stadium:
                    return "Stadium";
                default:
                    return "";
            }
        }

        public String getEnviName()
        {
            switch (envi)
            {
                case Envi.bay:
                    return "Bay";
                case Envi.coast:
                    return "Coast";
                case Envi.island:
                    return "Island";
                case Envi.rally:
                    return "Rally";
                case Envi.snow:
                    return "Snow";
                case Envi.speed:
                    return "Speed";
                case Envi.stadium:
                    return "Stadium";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Each environment maps to its DMS name, and all falls back to Snow.
        /// </summary>
        public DMS.DMS.EnviName convert2DMS()
        {
            switch (envi)
            {
                case Envi.bay:
                    return DMS.DMS.EnviName.Bay;
                case Envi.coast:
                    return DMS.DMS.EnviName.Coast;
                case Envi.island:
                    return DMS.DMS.EnviName.Island;
                case Envi.rally:
                    return DMS.DMS.EnviName.Rally;
                case Envi.snow:
                    return DMS.DMS.EnviName.Snow;
                case Envi.speed:
                    return DMS.DMS.EnviName.Speed;
                case Envi.stadium:
                    return DMS.DMS.EnviName.Stadium;
                default:
                    return DMS.DMS.EnviName.Snow;
            }
        }

        /// <summary>
        /// Takes the text after the last slash or backslash of lien and turns %20 into spaces, so a
        /// link ending in /My%20Skin.zip gives My Skin.zip.
        /// </summary>
        public String getZipName()
        {
            String[] sub = this.lien.Split('/', '\\');
            return sub[sub.Length-1].Replace("%20"," ");
        }
    }
}
