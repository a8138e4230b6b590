using System;

namespace EMD.MOD
{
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
        public long size;
        public Statut statut;
        public int id;

        /// <summary>
        /// This returns the on-disk skin folder name. Snow maps to Alpine, unlike getEnviName.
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

        /// <summary>
        /// This returns the display name, with Snow as it is.
        /// </summary>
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
        /// Rally maps to ROAD, and all falls back to SNOW.
        /// </summary>
        public DMS.DMS.EnviName convert2DMS()
        {
            switch (envi)
            {
                case Envi.bay:
                    return DMS.DMS.EnviName.BAY;
                case Envi.coast:
                    return DMS.DMS.EnviName.COAST;
                case Envi.island:
                    return DMS.DMS.EnviName.ISLAND;
                case Envi.rally:
                    return DMS.DMS.EnviName.ROAD;
                case Envi.snow:
                    return DMS.DMS.EnviName.SNOW;
                case Envi.speed:
                    return DMS.DMS.EnviName.SPEED;
                case Envi.stadium:
                    return DMS.DMS.EnviName.STADIUM;
                default:
                    return DMS.DMS.EnviName.SNOW;
            }
        }

        /// <summary>
        /// The zip name is the last segment of the link after splitting on either slash, with %20
        /// turned back into a space. For "a/b/My%20Car.zip" it gives "My Car.zip". lien must be set
        /// before this is called.
        /// </summary>
        public String getZipName()
        {
            String[] sub = this.lien.Split('/', '\\');
            return sub[sub.Length-1].Replace("%20"," ");
        }
    }
}
