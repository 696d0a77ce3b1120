using System.Data;

namespace VELTALIX.TEC.Public.Common.ParaEntity
{
    /// <summary>The signed-in user.</summary>
    public class User
    {
        public string UserID { get; set; }
        public string UserName { get; set; }
        public string OrgCode { get; set; }
        public string ParentOrgID { get; set; }
        public string ParentOrgCode { get; set; }
        public string ParentOrgName { get; set; }

        /// <summary>The menus the user may open (a Menu_ID column among others).</summary>
        public DataTable MenuPurview { get; set; }
    }
}
