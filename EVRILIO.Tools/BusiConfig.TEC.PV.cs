/*
 * Holds the signed-in user's profile in static fields behind properties and fills them from a
 * dictionary of login results. SetLoginUerInfo copies the first row of the LOGIN_INFO table. If
 * that table is empty, it falls back to fixed host values plus data from WinUILoader's current
 * user. It then applies the optional organisation, brand, warehouse, VCP and COC entries whose
 * keys are present. It mirrors most scalar values and the joined brand lists into
 * MemoryCache.Default under "系统变量.自定义变量." keys so other code can read them by name. Finally it
 * seeds Server_TimeNow from LOGIN_TIME and restarts a one-second timer that keeps advancing it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Runtime.Caching;
using VELTALIX.TEC.SysBasic;
using VELTALIX.TEC.Data.Data2;

namespace EVRILIO.Tools
{
    /// <summary>
    /// Process-wide store for the signed-in user's profile. Every member is static, so a second
    /// call to SetLoginUerInfo overwrites the fields and the MemoryCache entries it writes.
    /// </summary>
    public static class UserBusiInfo
    {
        #region 获取和赋值用户信息
        /// <summary>
        /// The scalar fields start as empty strings, so their getters return "" rather than null if
        /// they are read before SetLoginUerInfo has run.
        /// </summary>
        private static string user_id = "";
        private static string versionNo = "";
        private static string user_name = "";
        private static string emp_id = "";
        private static string emp_name = "";
        private static string dept_id = "";
        private static string org_id = "";
        private static string org_code = "";
        private static string org_name = "";
        private static string head_manager = "";
        private static string dept_name = "";
        private static string dlr_id = "";
        private static string dlr_code = "";
        private static string dlr_name = "";
        private static string parent_dlr_id = "";
        private static string parent_dlr_code = "";
        private static string parent_dlr_name = "";
        private static string org_type = "";
        private static string dlr_type = "";
        private static string brand_code = "";
        /// <summary>
        /// These list, dictionary and table fields stay null until SetLoginUerInfo assigns them.
        /// The brand lists are assigned only when LOGIN_BRAND or USER_BRAND is present and, for the
        /// vehicle, service and OEM lists, only when ORG_TYPE matches.
        /// </summary>
        private static IList<string> iUserBrand;
        private static IList<string> iOemBrand;
        private static IList<string> iVeBrand;
        private static IList<string> iSeBrand;
        private static IDictionary<string, string> iSecDlrInfo;
        private static DataTable dtsecDlrInfo;
        private static IList<string> position;

        /// <summary>
        /// 当前登录的用户代码
        /// </summary>
        public static string USER_ID
        {
            get { return user_id; }
            set { user_id = value; }
        }
        /// <summary>
        /// 当前登陆的系统版本
        /// </summary>
        public static string VERSION_NO
        {
            get { return versionNo; }
            set { versionNo = value; }
        }
        /// <summary>
        ///  登陆用户名
        /// </summary>
        public static string USER_NAME
        {
            get { return user_name; }
            set { user_name = value; }
        }
        /// <summary>
        /// 员工ID
        /// </summary>
        public static string EMP_ID
        {
            get { return emp_id; }
            set { emp_id = value; }
        }
        /// <summary>
        /// 员工姓名
        /// </summary>
        public static string EMP_NAME
        {
            get { return emp_name; }
            set { emp_name = value; }
        }
        /// <summary>
        /// 部门ID
        /// </summary>
        public static string DEPT_ID
        {
            get { return dept_id; }
            set { dept_id = value; }
        }
        /// <summary>
        /// 直属公司Id
        /// </summary>
        public static string ORG_ID
        {
            get { return org_id; }
            set { org_id = value; }
        }
        /// <summary>
        /// 直属公司Code
        /// </summary>
        public static string ORG_CODE
        {
            get { return org_code; }
            set { org_code = value; }
        }
        /// <summary>
        /// 直属公司名称
        /// </summary>
        public static string ORG_NAME
        {
            get { return org_name; }
            set { org_name = value; }
        }
        /// <summary>
        /// 总经理
        /// </summary>
        public static string HEAD_MANAGER
        {
            get { return head_manager; }
            set { head_manager = value; }
        }
        /// <summary>
        /// 部门名称
        /// </summary>
        public static string DEPT_NAME
        {
            get { return dept_name; }
            set { dept_name = value; }
        }
        /// <summary>
        /// 经销商id
        /// </summary>
        public static string DLR_ID
        {
            get { return dlr_id; }
            set { dlr_id = value; }
        }
        /// <summary>
        /// 经销商代码编码
        /// </summary>
        public static string DLR_CODE
        {
            get { return dlr_code; }
            set { dlr_code = value; }
        }
        /// <summary>
        /// 经销商名称
        /// </summary>
        public static string DLR_NAME
        {
            get { return dlr_name; }
            set { dlr_name = value; }
        }
        /// <summary>
        /// 经销商所属集团ID
        /// </summary>
        public static string PARENT_DLR_ID
        {
            get { return parent_dlr_id; }
            set { parent_dlr_id = value; }
        }
        /// <summary>
        /// 经销商所属集团编码
        /// </summary>
        public static string PARENT_DLR_CODE
        {
            get { return parent_dlr_code; }
            set { parent_dlr_code = value; }
        }
        /// <summary>
        /// 经销商所属集团名称
        /// </summary>
        public static string PARENT_DLR_NAME
        {
            get { return parent_dlr_name; }
            set { parent_dlr_name = value; }
        }
        /// <summary>
        /// 当前组织类型
        /// </summary>
        public static string ORG_TYPE
        {
            get { return org_type; }
            set { org_type = value; }
        }
        /// <summary>
        /// 经销商类型
        /// </summary>
        public static string DLR_TYPE
        {
            get { return dlr_type; }
            set { dlr_type = value; }
        }
        /// <summary>
        /// 经销商品牌
        /// </summary>
        public static string BRAND_CODE
        {
            get { return brand_code; }
            set { brand_code = value; }
        }
        /// <summary>
        /// 用户的品牌
        /// </summary>
        public static IList<string> IUserBrand
        {
            get { return iUserBrand; }
            set { iUserBrand = value; }
        }
        /// <summary>
        /// OEM下的品牌
        /// </summary>
        public static IList<string> IOemBrand
        {
            get { return iOemBrand; }
            set { iOemBrand = value; }
        }
        /// <summary>
        /// 整车下的品牌
        /// </summary>
        public static IList<string> IVeBrand
        {
            get { return iVeBrand; }
            set { iVeBrand = value; }
        }
        /// <summary>
        /// 服务下的品牌
        /// </summary>
        public static IList<string> ISeBrand
        {
            get { return iSeBrand; }
            set { iSeBrand = value; }
        }
        /// <summary>
        /// 用户机构权限
        /// </summary>
        public static IDictionary<string, string> ISecDlrInfo
        {
            get { return iSecDlrInfo; }
            set { iSecDlrInfo = value; }
        }
        /// <summary>
        /// 有此机构权限的机构列表
        /// </summary>
        public static DataTable DtSecDlrInfo
        {
            get { return dtsecDlrInfo; }
            set { dtsecDlrInfo = value; }
        }
        /// <summary>
        /// Holds the BUSIROOT value split on commas with empty items dropped. It is assigned only
        /// when LOGIN_INFO has a row, so the fallback login leaves the previous value (initially
        /// null).
        /// </summary>
        public static IList<string> POSITION
        {
            get { return position; }
            set { position = value; }
        }

        //用户登录参数CocLogon
        private static string cocLoginParam;

        /// <summary>
        /// Null until a login dictionary carries a non-null COC_LOGIN_PARAM entry; the stored value
        /// is that entry's ToString() result.
        /// </summary>
        public static string CocLoginParam
        {
            get { return UserBusiInfo.cocLoginParam; }
            set { UserBusiInfo.cocLoginParam = value; }
        }

        //是否显示VCP相关功能
        private static string isVCPShow;

        /// <summary>
        /// Null until a login dictionary carries a non-null IS_VCP_SHOW entry. The value is kept as
        /// the entry's ToString() text, not converted to a bool.
        /// </summary>
        public static string IsVCPShow
        {
            get { return UserBusiInfo.isVCPShow; }
            set { UserBusiInfo.isVCPShow = value; }
        }

        //库卡关联有配件库的库
        private static IList<string> BELONG_WAREHOUSE_LIS = null;

        /// <summary>
        /// The fallback branch sets this to a new empty list. A non-null BELONG_WAREHOUSE_LIS entry
        /// replaces it. In every other case it keeps whatever the previous login left.
        /// </summary>
        public static IList<string> BELONG_WAREHOUSE_LIS1
        {
            get { return UserBusiInfo.BELONG_WAREHOUSE_LIS; }
            set { UserBusiInfo.BELONG_WAREHOUSE_LIS = value; }
        }

        private static string carPrefix = string.Empty;

        /// <summary>
        /// Assigned only when ORG_TYPE is "2" and the CAR_PREFIX table has at least one row;
        /// otherwise it keeps its earlier value, initially empty.
        /// </summary>
        public static string CAR_PREFIX
        {
            get { return UserBusiInfo.carPrefix; }
            set { UserBusiInfo.carPrefix = value; }
        }
        #endregion

        /// <summary>
        /// 获取并保存用户相关信息
        /// </summary>
        /// <param name="iLoginInfo"></param>
        public static void SetLoginUerInfo(IDictionary<string, object> iLoginInfo)
        {
            // LOGIN_INFO and LOGIN_TIME are read through the indexer, so both keys must be present
            // with a DataTable and a DateTime respectively. Every other key is optional and
            // checked with ContainsKey first.
            DataTable dt = (DataTable)iLoginInfo["LOGIN_INFO"];
            // Only the first row is read, and each named column must exist in the table. A DBNull
            // cell becomes "" through ToString().
            if (dt.Rows.Count > 0)//用户已注册
            {
                USER_ID = dt.Rows[0]["USER_ID"].ToString();
                USER_NAME = dt.Rows[0]["USER_NAME"].ToString();
                EMP_ID = dt.Rows[0]["EMP_ID"].ToString();
                EMP_NAME = dt.Rows[0]["EMP_NAME"].ToString();
                DEPT_ID = dt.Rows[0]["DEPT_ID"].ToString();
                DEPT_NAME = dt.Rows[0]["DEPT_NAME"].ToString();
                DLR_ID = dt.Rows[0]["DLR_ID"].ToString();
                DLR_CODE = dt.Rows[0]["DLR_CODE"].ToString();
                DLR_NAME = dt.Rows[0]["DLR_NAME"].ToString();
                PARENT_DLR_ID = dt.Rows[0]["PARENT_DLR_ID"].ToString();
                PARENT_DLR_CODE = dt.Rows[0]["PARENT_DLR_CODE"].ToString();
                PARENT_DLR_NAME = dt.Rows[0]["PARENT_DLR_NAME"].ToString();
                ORG_TYPE = dt.Rows[0]["ORG_TYPE"].ToString();
                DLR_TYPE = dt.Rows[0]["DLR_TYPE"].ToString();
                BRAND_CODE = dt.Rows[0]["BRAND_CODE"].ToString();
                // The ORG_ID, ORG_CODE and ORG_NAME properties are filled from the COMPANY_*
                // columns; the table has no ORG_* columns read here.
                ORG_ID = dt.Rows[0]["COMPANY_ID"].ToString();
                ORG_CODE = dt.Rows[0]["COMPANY_CODE"].ToString();
                ORG_NAME = dt.Rows[0]["COMPANY_NAME"].ToString();
                HEAD_MANAGER = dt.Rows[0]["HEAD_MANAGER"].ToString();

                //用户岗位
                IList<string> position = new List<string>(); string positionStr = dt.Rows[0]["BUSIROOT"].ToString();
                // A blank or whitespace-only BUSIROOT gives an empty list. Items are not trimmed:
                // "A,,B " yields the two items "A" and "B ".
                if (positionStr.Trim() != "")
                {
                    string[] ary1 = positionStr.Split(',');
                    foreach (string a in ary1)
                    {
                        if (a != "")
                        {
                            position.Add(a);
                        }
                    }
                }
                POSITION = position;
                // The cache stores the raw string, not the filtered list.
                MemoryCache.Default.Set("系统变量.自定义变量.POSITION", positionStr, DateTime.Now.AddYears(1));
            }
            else
            {
                // The fallback reads the user name and parent-organisation data from
                // WinUILoader.Instance.UserInfo, which must be a ParaEntity.User or the cast
                // throws. DEPT_ID, DEPT_NAME, DLR_TYPE, BRAND_CODE and HEAD_MANAGER are not
                // assigned here, so they keep their earlier values, "" on a first login.
                BELONG_WAREHOUSE_LIS = new List<string>();
                USER_ID = "1";
                USER_NAME = ((VELTALIX.TEC.Public.Common.ParaEntity.User)VELTALIX.TEC.SysBasic.WinUILoader.Instance.UserInfo).UserName;
                EMP_ID = "1";
                EMP_NAME = "超级管理员";
                ORG_ID = "HOST";
                ORG_CODE = ((VELTALIX.TEC.Public.Common.ParaEntity.User)VELTALIX.TEC.SysBasic.WinUILoader.Instance.UserInfo).OrgCode;
                ORG_NAME = "乘用车公司";
                PARENT_DLR_ID = ((VELTALIX.TEC.Public.Common.ParaEntity.User)VELTALIX.TEC.SysBasic.WinUILoader.Instance.UserInfo).ParentOrgID;
                PARENT_DLR_CODE = ((VELTALIX.TEC.Public.Common.ParaEntity.User)VELTALIX.TEC.SysBasic.WinUILoader.Instance.UserInfo).ParentOrgCode;
                PARENT_DLR_NAME = ((VELTALIX.TEC.Public.Common.ParaEntity.User)VELTALIX.TEC.SysBasic.WinUILoader.Instance.UserInfo).ParentOrgName;
                DLR_ID = "HOST";
                DLR_CODE = "PV";
                DLR_NAME = "乘用车公司";
                ORG_TYPE = "1";
            }

            #region 用户机构
            if (iLoginInfo.ContainsKey("LOGIN_ORG"))
            {
                // Maps each dlr_id to its dlr_short_name, so a repeated dlr_id keeps the name from
                // its last row. The unmodified table is kept alongside for callers that need other
                // columns.
                DataTable dtOrg1 = (DataTable)iLoginInfo["LOGIN_ORG"];
                IDictionary<string, string> iOrg = new Dictionary<string, string>();
                foreach (DataRow dr in dtOrg1.Rows)
                {
                    iOrg[dr["dlr_id"].ToString()] = dr["dlr_short_name"].ToString();
                }
                ISecDlrInfo = iOrg;
                DtSecDlrInfo = dtOrg1;
            }
            #endregion

            #region 用户品牌
            if (iLoginInfo.ContainsKey("LOGIN_BRAND"))
            {
                StringBuilder sb1 = new StringBuilder();
                StringBuilder sb2 = new StringBuilder();
                DataTable dtBrand1 = (DataTable)iLoginInfo["LOGIN_BRAND"];
                IList<string> iVE = new List<string>();
                IList<string> iSE = new List<string>();
                // Rows with RELATION_TYPE "0" go to the vehicle list and sb1, rows with "1" go to
                // the service list and sb2. Any other RELATION_TYPE is skipped.
                foreach (DataRow dr in dtBrand1.Rows)
                {
                    if (dr["RELATION_TYPE"].ToString() == "0")
                    {
                        iVE.Add(dr["CAR_BRAND_CODE"].ToString());
                        sb1.Append(dr["CAR_BRAND_CODE"].ToString() + ",");
                    }
                    else if (dr["RELATION_TYPE"].ToString() == "1")
                    {
                        iSE.Add(dr["CAR_BRAND_CODE"].ToString());
                        sb2.Append(dr["CAR_BRAND_CODE"].ToString() + ",");
                    }
                }
                // Removes the trailing comma, so rows "A" and "B" give "A,B". With no matching
                // rows the builder stays empty and nothing is removed.
                if (sb1.Length > 0)
                    sb1.Remove(sb1.Length - 1, 1);
                if (sb2.Length > 0)
                    sb2.Remove(sb2.Length - 1, 1);

                // This uses ORG_TYPE as set above, which is "1" in the fallback when LOGIN_INFO
                // had no rows.
                if (ORG_TYPE == "2")
                {
                    if (iLoginInfo.ContainsKey("CAR_PREFIX"))
                    {
                        // Only the first cell of the first row is used as the prefix; an empty
                        // table leaves CAR_PREFIX unchanged.
                        DataTable dtCarPrefi = (DataTable)iLoginInfo["CAR_PREFIX"];
                        if (dtCarPrefi.Rows.Count > 0)
                            CAR_PREFIX = dtCarPrefi.Rows[0][0].ToString();
                    }

                    // The cache entries receive the StringBuilder objects themselves, not strings,
                    // so code reading these keys gets a StringBuilder back.
                    IVeBrand = iVE;
                    ISeBrand = iSE;
                    MemoryCache.Default.Set("系统变量.自定义变量.IVEBRAND", sb1, DateTime.Now.AddYears(1));
                    MemoryCache.Default.Set("系统变量.自定义变量.ISEBRAND", sb2, DateTime.Now.AddYears(1));
                }
                else if (ORG_TYPE == "1")
                {
                    // For ORG_TYPE "1" only the type-"0" brands are kept, as the OEM list, and the
                    // type-"1" rows are discarded. Any ORG_TYPE other than "1" or "2" stores
                    // nothing from LOGIN_BRAND.
                    IOemBrand = iVE;
                    MemoryCache.Default.Set("系统变量.自定义变量.IOEMBRAND", sb1, DateTime.Now.AddYears(1));
                }
            }
            #endregion
            #region 用户品牌
            if (iLoginInfo.ContainsKey("USER_BRAND"))
            {
                // The entry must be a List<string>, or this cast throws. Its items are joined with
                // commas, for example "A,B", and the StringBuilder is cached under IUSERBRAND.
                IUserBrand = (List<string>)iLoginInfo["USER_BRAND"];
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < IUserBrand.Count; i++)
                {
                    sb.Append(IUserBrand[i].ToString() + ",");
                }
                if (sb.Length > 0)
                    sb.Remove(sb.Length - 1, 1);
                MemoryCache.Default.Set("系统变量.自定义变量.IUSERBRAND", sb, DateTime.Now.AddYears(1));
            }
            #endregion

            #region 有配件库
            if (iLoginInfo.ContainsKey("BELONG_WAREHOUSE_LIS"))
            {
                // A null entry leaves the previous list in place, including the empty list the
                // fallback branch created.
                if (iLoginInfo["BELONG_WAREHOUSE_LIS"] != null)
                {
                    BELONG_WAREHOUSE_LIS = (IList<string>)iLoginInfo["BELONG_WAREHOUSE_LIS"];
                }
            }
            #endregion

            #region 是否显示VCP相关菜单参数

            if (iLoginInfo.ContainsKey("IS_VCP_SHOW"))
            {
                if (iLoginInfo["IS_VCP_SHOW"] != null)
                {
                    // Writes the backing field directly, which has the same effect as going
                    // through the IsVCPShow setter.
                    isVCPShow = iLoginInfo["IS_VCP_SHOW"].ToString();
                }
            }

            #endregion

            #region 用户登录参数COC_LOGIN_PARAM
            if (iLoginInfo.ContainsKey("COC_LOGIN_PARAM"))
            {
                if (iLoginInfo["COC_LOGIN_PARAM"] != null)
                {
                    CocLoginParam = iLoginInfo["COC_LOGIN_PARAM"].ToString();
                }
            }
            #endregion

            // The entries expire one year after login. Set replaces existing keys, so these
            // values are refreshed on every login in the same process.
            MemoryCache.Default.Set("系统变量.自定义变量.USER_ID", USER_ID, DateTime.Now.AddYears(1));
            MemoryCache.Default.Set("系统变量.自定义变量.USER_NAME", USER_NAME, DateTime.Now.AddYears(1));
            MemoryCache.Default.Set("系统变量.自定义变量.EMP_ID", EMP_ID, DateTime.Now.AddYears(1));
            MemoryCache.Default.Set("系统变量.自定义变量.EMP_NAME", EMP_NAME, DateTime.Now.AddYears(1));
            MemoryCache.Default.Set("系统变量.自定义变量.DEPT_ID", DEPT_ID, DateTime.Now.AddYears(1));
            MemoryCache.Default.Set("系统变量.自定义变量.DEPT_NAME", DEPT_NAME, DateTime.Now.AddYears(1));
            MemoryCache.Default.Set("系统变量.自定义变量.DLR_ID", DLR_ID, DateTime.Now.AddYears(1));
            MemoryCache.Default.Set("系统变量.自定义变量.DLR_CODE", DLR_CODE, DateTime.Now.AddYears(1));
            MemoryCache.Default.Set("系统变量.自定义变量.DLR_NAME", DLR_NAME, DateTime.Now.AddYears(1));
            MemoryCache.Default.Set("系统变量.自定义变量.PARENT_DLR_ID", PARENT_DLR_ID, DateTime.Now.AddYears(1));
            MemoryCache.Default.Set("系统变量.自定义变量.PARENT_DLR_CODE", PARENT_DLR_CODE, DateTime.Now.AddYears(1));
            MemoryCache.Default.Set("系统变量.自定义变量.PARENT_DLR_NAME", PARENT_DLR_NAME, DateTime.Now.AddYears(1));
            MemoryCache.Default.Set("系统变量.自定义变量.ORG_TYPE", ORG_TYPE, DateTime.Now.AddYears(1));
            MemoryCache.Default.Set("系统变量.自定义变量.DLR_TYPE", DLR_TYPE, DateTime.Now.AddYears(1));
            MemoryCache.Default.Set("系统变量.自定义变量.BRAND_CODE", BRAND_CODE, DateTime.Now.AddYears(1));
            MemoryCache.Default.Set("系统变量.自定义变量.ORG_ID", ORG_ID, DateTime.Now.AddYears(1));
            MemoryCache.Default.Set("系统变量.自定义变量.ORG_CODE", ORG_CODE, DateTime.Now.AddYears(1));
            MemoryCache.Default.Set("系统变量.自定义变量.ORG_NAME", ORG_NAME, DateTime.Now.AddYears(1));
            MemoryCache.Default.Set("系统变量.自定义变量.HEAD_MANAGER", HEAD_MANAGER, DateTime.Now.AddYears(1));
            
            // LOGIN_TIME must hold a boxed DateTime, or the unboxing cast throws. It becomes the
            // starting point of the server clock that the timer then advances.
            Server_TimeNow = (DateTime)iLoginInfo["LOGIN_TIME"];
            // Each call stops and disposes the previous timer before creating and starting a new one.
            if (_timer != null)
            {
                _timer.Stop();
                _timer.Dispose();
            }
            _timer = new System.Timers.Timer();
            // Each tick adds one second to the clock, so after 60 handled ticks Server_TimeNow
            // equals LOGIN_TIME plus 60 seconds. It counts ticks rather than reading any clock.
            _timer.Interval = 1000;
            _timer.Elapsed += new System.Timers.ElapsedEventHandler(_timer_Elapsed);
            _timer.Start();
        }

        /// <summary>
        /// System.Timers.Timer raises this on a thread-pool thread when no SynchronizingObject is
        /// set, so this increment runs off the UI thread.
        /// </summary>
        private static void _timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            Server_TimeNow = Server_TimeNow.AddSeconds(1);
        }

        /// <summary>
        /// 用户经销商组织机构名称
        /// </summary>
        public static string USER_COMP_NAME = "";

        /// <summary>
        /// 用户经销商组织机构编码
        /// </summary>
        public static string USER_COMP_CODE = "";

        /// <summary>
        /// 当前操作用户登陆机器Ip
        /// </summary>
        public static string USER_COMP_IP = "";

        private static bool _isFirst = true;
        #region 获取Cookie信息
        /// <summary>
        /// These three public times default to DateTime.MinValue until some code assigns them.
        /// </summary>
        public static DateTime Login_Client_Time;

        public static DateTime Login_Server_Time;

        public static DateTime Last_Activity_Time;

        /// <summary>
        /// Holds the timer created by the most recent SetLoginUerInfo call; it is null before the
        /// first call.
        /// </summary>
        private static System.Timers.Timer _timer;
        /// <summary>
        /// This field is public and writable, and the next tick adds one second to whatever value
        /// it holds at that moment.
        /// </summary>
        public static DateTime Server_TimeNow;
        
        #endregion
    }

}
