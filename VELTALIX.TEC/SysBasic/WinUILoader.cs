using System.Data;
using VELTALIX.TEC.Public.Common.ParaEntity;

namespace VELTALIX.TEC.SysBasic
{
    /// <summary>The Windows client's session: the signed-in user and the program's menus.</summary>
    public class WinUILoader
    {
        private static readonly WinUILoader _instance = new WinUILoader();

        public static WinUILoader Instance
        {
            get { return _instance; }
        }

        public User UserInfo { get; set; }

        public DataTable AllMenuTable { get; set; }
    }
}
