/*
 * Reads and writes the transfer settings: group lookups, the transfer type of an order, and which
 * big areas, provinces and dealers are assigned to each brand user. Most methods build Oracle SQL
 * with a fresh SqlQueryParser, add optional filter fragments from the caller's dictionary, and run
 * it either inside the caller's DbTransaction or with none. SaveUserProvinceSet and
 * DelUserProvinceSet write the T_VE_DB_USERAREA_SET rows that the province queries read back.
 * QueryUserDlrSet gets a page of users from the private Data1 and then runs one extra query per
 * row to fill in that user's dealer lists. The static ToSqlInList helper turns comma-separated
 * brand codes into a quoted IN list for several of these queries, and no state is shared between
 * calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using EVRILIO.Tools;
using VELTALIX.TEC.Data.Data2;
using System.Data.Common;

namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    /// <summary>
    /// 调拨参数设置SQL处理类
    /// </summary>
    public partial class DTransferConfigure
    {
        ///<summary>
        ///判断某集团是否已存在
        ///</summary>
        public bool IsExistsGroup(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // GROUP_NAME must be present and non-empty, or a DataAccessException is raised before
            // any SQL is built.
            if (!dicParam.ContainsKey("GROUP_NAME") || string.IsNullOrEmpty(dicParam["GROUP_NAME"]))
            {
                throw new DataAccessException("集团名称不能为空");
            }
            SqlQueryParser sqlParser = new SqlQueryParser();
            sqlParser.Sql(@"SELECT 1
                          FROM T_MDM_ORG_GROUP A
                         WHERE 1 = 1
                        ");
            // Compares the whole name with '=', not the LIKE pattern used in QueryGroupAndDlr.
            sqlParser.Sql("GROUP_NAME", "   AND A.GROUP_NAME = @GROUP_NAME", DbDataType.Char);
            // Only enabled groups count, so a name held only by a disabled group is reported as
            // not existing.
            sqlParser.Sql(@"   AND A.IS_ENABLE = '1'
                        ");
            // Any matching row gives true, and duplicate names do not change the result.
            return (sqlParser.Query(dicParam, tran).Rows.Count > 0);
        }
        ///<summary>
        ///查询集团信息列表
        ///</summary>
        public DataTable QueryGroupAndDlr(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            //传入了经销商ID（用于DLR_ID IN()）的话
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                //替换逗号为单引号、逗号和单引号
                dicParam["DLR_ID"] = dicParam["DLR_ID"].Replace(",", "','");
            }
            // The DLR_ID rewrite above is stored back into the caller's dictionary. For example,
            // "D01,D02" becomes "D01','D02" and stays that way after the call returns. The INNER
            // JOIN below drops groups that have no dealer row.
            SqlQueryParser sqlParser = new SqlQueryParser();
            //创建查询sql
            sqlParser.Sql(@"SELECT A.GROUP_ID,
                               A.GROUP_NAME,
                               WMSYS.WM_CONCAT(B.DLR_SHORT_NAME) DLR_SHORT_NAME
                          FROM T_MDM_ORG_GROUP A
                         INNER JOIN T_MDM_ORG_DLR B ON A.GROUP_ID = B.GROUP_ID
                                                   AND A.IS_ENABLE = '1'
                        ");
            //通过输入的集团名称模糊查询
            sqlParser.Like("GROUP_NAME", @"                           AND A.GROUP_NAME LIKE @GROUP_NAME", PercentSignStyle.Both);
            //通过经销商ID查询
            sqlParser.Sql("DLR_ID", @"                           AND B.DLR_ID IN (@DLR_ID)", DbDataType.Char);
            // One row per group. WM_CONCAT joins the short names of that group's matching dealers
            // with commas into a single DLR_SHORT_NAME value.
            sqlParser.Sql(@" GROUP BY A.GROUP_ID, A.GROUP_NAME
                         ORDER BY A.GROUP_ID, A.GROUP_NAME
                        ");
            //返回集团信息列表
            return sqlParser.Query(dicParam, tran);
        }
        /// <summary>
        /// 根据ID判断调拨类型和经销商所属区域
        /// </summary>
        public IDictionary<string, object> GetTransferTypeByID(DbTransaction tran, IDictionary<string, string> dicPram)
        {
            // Stays empty unless a transfer order row is found. Otherwise the method throws
            // instead of returning.
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            SqlQueryParser sqlParser = new SqlQueryParser();
            // The database functions work out the type text and the area from the order's in and
            // out dealer IDs. This method only maps that text to codes.
            sqlParser.Sql(@"SELECT F_VE_GETTRANSFERTYPE(A.TRANSFER_IN_DLR_ID, A.TRANSFER_OUT_DLR_ID) AS TYPE,
                               F_VE_GETTRANSFERAREA(A.TRANSFER_IN_DLR_ID, A.TRANSFER_OUT_DLR_ID) AS AREA
                          FROM T_VE_BU_TRANSFER_ORDER A
                         WHERE 1 = 1
                        ");
            // The "ID" entry of dicPram holds the transfer order ID.
            sqlParser.Sql("ID", "   AND A.TRANSFER_ORDER_ID = @ID", DbDataType.Char);
            DataTable dtTransferInfo = sqlParser.Query(dicPram, tran);
            // Only the first row is read. If no row is found, the else branch raises
            // DataAccessException.
            if (dtTransferInfo.Rows.Count > 0)
            {
                string strType = dtTransferInfo.Rows[0]["TYPE"].ToString().Trim();
                // The three known type texts map to "1", "2" and "3". Any other text leaves TYPE
                // out of dicResult while AREA is still set, so callers cannot assume TYPE is
                // present.
                if (strType.Equals("跨市占率考核辖区"))
                {
                    dicResult["TYPE"] = "1";
                }
                else if (strType.Equals("同市占率考核辖区且同集团"))
                {
                    dicResult["TYPE"] = "2";
                }
                else if (strType.Equals("同市占率考核辖区且非集团"))
                {
                    dicResult["TYPE"] = "3";
                }
                // AREA is passed through as trimmed text, with no mapping.
                dicResult["AREA"] = dtTransferInfo.Rows[0]["AREA"].ToString().Trim();
            }
            else
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DTransferConfigure.GetTransferTypeByID,此调拨单不存在");
            }
            return dicResult;
        }
        ///<summary>
        ///查询品牌用户省份分配
        ///</summary>
        public DataTable QueryUserProvinceSet(IDictionary<string, object> dicIn)
            {
            // Builds the SQL as plain text. Filter values never go into the text; they are named @
            // parameters collected in paraIn. The inner query gives one row per account, employee,
            // dealer and brand, with the province assignments joined into comma lists.
            StringBuilder sqlStr = new StringBuilder();
            // The LEFT JOINs keep users with no province assignment. For them the concatenated
            // columns come back empty. Only dealers of COMP_TYPE 'P' or 'D' are included, and
            // USER_TYPE is the lookup text for COMP_TYPE under code 'VE0266'.
            sqlStr.Append("select * from (SELECT 0 as IS_SELECT,\r\n                           A.LOGIN_ID, /*用户ID*/\r\n                           A.LOGIN_NAME, /*登陆名*/\r\n                           B.EMP_NAME, /*用户姓名*/\r\n                           B.EMP_ID,\r\n                           D.DLR_ID,\r\n                           D.DLR_SHORT_NAME,\r\n                           BR.CAR_BRAND_CN,\r\n                           D.CAR_BRAND_CODE,\r\n                           --   C.USERAREA_SET_ID, /*用户区域设置*/\r\n                           -- C.UPDATE_CONTROL_ID, /*并发控制ID*/\r\n                           F_DB_GETLOOKVALUE('VE0266', D.COMP_TYPE, '') AS USER_TYPE, /*用户类别*/\r\n                           WMSYS.WM_CONCAT(C.BIGAREA_PROVINCE_ID) AS BIGAREA_PROVINCE_ID, /*省份区域关系ID*/\r\n                           WMSYS.WM_CONCAT(C.UPDATE_CONTROL_ID) AS UPDATE_CONTROL_ID, /*控制并发ID*/\r\n                        WMSYS.WM_CONCAT(F.BIG_AREA_NAME) AS BIG_AREA_NAME, /*区域*/\r\n                           WMSYS.WM_CONCAT(C.USERAREA_SET_ID) AS USERAREA_SET_ID, /*用户区域设置ID*/\r\n                           WMSYS.WM_CONCAT(DD.PROVINCE_NAME) AS PROVINCE_NAME /*省份*/\r\n                      FROM T_MDM_ORG_ACCOUNT A\r\n                     INNER JOIN T_MDM_ORG_EMPLOYEE B ON A.EMP_ID = B.EMP_ID\r\n                                                    AND B.IS_ENABLE = '1'\r\n                                                    AND A.IS_ENABLE = '1'\r\n                     INNER JOIN T_MDM_ORG_DLR D ON B.DLR_ID = D.DLR_ID\r\n                                               AND D.IS_ENABLE = '1'\r\n                                               AND D.COMP_TYPE IN ('P', 'D')\r\n                      LEFT JOIN T_VE_DB_USERAREA_SET C ON C.USER_ID = A.EMP_ID\r\n                                                      AND C.IS_ENABLE = '1'\r\n                      LEFT JOIN T_VE_DB_BIGAREAANDPROVINCE E ON E.BIGAREA_PROVINCE_ID =\r\n                                                                C.BIGAREA_PROVINCE_ID\r\n                                                            AND E.IS_ENABLE = '1'\r\n                      LEFT JOIN T_MDM_ORG_PROVINCE DD ON DD.PROVINCE_ID = E.PROVINCE_ID\r\n                                                    AND DD.IS_ENABLE = '1'\r\n                      LEFT JOIN T_MDM_ORG_BIG_AREA F ON F.BIG_AREA_ID = E.BIG_AREA_ID\r\n                                                    AND F.IS_ENABLE = '1'\r\n                     LEFT JOIN T_MDM_CAR_BRAND BR ON d.CAR_BRAND_CODE = BR.CAR_BRAND_CODE\r\n                                                  AND BR.IS_ENABLE = '1'\r\n                     WHERE 1 = 1");
            // dicIn must also hold the StaticConstant.UNIQUE_FLAG entry. Its ToString is passed
            // when the query runs at the end, and reading a missing key through the IDictionary
            // indexer throws.
            IDictionary<string, string> paraIn = new Dictionary<string, string>();
            // Each filter is added only when its key is present, its value is non-null and its
            // text is non-empty. Note that the USER_ID key filters on A.LOGIN_ID.
            if (dicIn.ContainsKey("USER_ID") && dicIn["USER_ID"] != null && dicIn["USER_ID"].ToString() != "")
            {
                sqlStr.Append(" AND  A.LOGIN_ID=@USER_ID ");
                paraIn.Add("USER_ID", dicIn["USER_ID"].ToString());
            }
            if (dicIn.ContainsKey("USER_TYPE") && dicIn["USER_TYPE"] != null && dicIn["USER_TYPE"].ToString() != "")
            {
                // Filters on the dealer's COMP_TYPE code, not on the lookup text returned as
                // USER_TYPE.
                sqlStr.Append(" AND  D.COMP_TYPE=@USER_TYPE  ");
                paraIn.Add("USER_TYPE", dicIn["USER_TYPE"].ToString());
                }
            if (dicIn.ContainsKey("BIG_AREA_ID") && dicIn["BIG_AREA_ID"] != null && dicIn["BIG_AREA_ID"].ToString() != "")
                {
                // F is left-joined, so this filter removes users with no area row in that big
                // area. It also applies before concatenation, so the lists then hold only that big
                // area's provinces.
                sqlStr.Append(" AND  F.BIG_AREA_ID=@BIG_AREA_ID  ");
                paraIn.Add("BIG_AREA_ID", dicIn["BIG_AREA_ID"].ToString());
            }
            if (dicIn.ContainsKey("CAR_BRAND_CODE") && dicIn["CAR_BRAND_CODE"] != null && dicIn["CAR_BRAND_CODE"].ToString() != "")
                {
                sqlStr.Append(" AND  D.CAR_BRAND_CODE=@CAR_BRAND_CODE ");
                paraIn.Add("CAR_BRAND_CODE", dicIn["CAR_BRAND_CODE"].ToString());
            }
            // Closes subquery TB. The outer join to BB compares a single ID with
            // TB.USERAREA_SET_ID, which is a joined list. It therefore matches only users with
            // exactly one assignment: for "S1,S2", BB's columns are null.
            sqlStr.Append("  GROUP BY A.LOGIN_ID,\r\n                                  B.EMP_NAME,\r\n                                  B.EMP_ID,\r\n                                  D.DLR_ID,\r\n                                  D.DLR_SHORT_NAME,\r\n                                  A.LOGIN_NAME,\r\n                                  D.COMP_TYPE,\r\n                                  BR.CAR_BRAND_CN,\r\n                                  D.CAR_BRAND_CODE ) TB\r\n                       LEFT JOIN T_VE_DB_USERAREA_SET BB\r\n                         ON BB.USERAREA_SET_ID = TB.USERAREA_SET_ID ");
            //输出参数
            return DBVairable.QueryDataByVairable(sqlStr.ToString(), paraIn, dicIn[StaticConstant.UNIQUE_FLAG].ToString(), null);
            }
        /// <summary>
        /// Pages through brand users of dealer 'HOST' with the big areas and provinces assigned to
        /// each user per brand. The result can also be filtered by province relation IDs after
        /// aggregation. It returns either a paged result dictionary or, when dtAll is set, the full
        /// table under DT_RESULT.
        /// </summary>
        public IDictionary<string, object> QueryUserProvinceSet2(IDictionary<string, object> dicIn)
        {
            SqlQueryParser sqlParser = new SqlQueryParser();
            // EBR gives one row per brand an employee holds. C and F are joined only for that same
            // brand, so each output row shows a single brand's assignments.
            sqlParser.Sql(@"  select *  from (SELECT 0 as IS_SELECT,
                                   A.LOGIN_ID, /*用户ID*/
                                   A.LOGIN_NAME, /*登陆名*/
                                   B.EMP_NAME, /*用户姓名*/
                                   B.EMP_ID,
                                   D.DLR_ID,
                                   D.DLR_SHORT_NAME,

                                   BR.CAR_BRAND_CN,
                                   BR.CAR_BRAND_CODE,
                                   --   C.USERAREA_SET_ID, /*用户区域设置*/
                                   -- C.UPDATE_CONTROL_ID, /*并发控制ID*/
                                   F_DB_GETLOOKVALUE('VE0266', D.COMP_TYPE, '') AS USER_TYPE, /*用户类别*/
                                   WMSYS.WM_CONCAT(C.BIGAREA_PROVINCE_ID) AS BIGAREA_PROVINCE_ID, /*省份区域关系ID*/
                                   WMSYS.WM_CONCAT(C.UPDATE_CONTROL_ID) AS UPDATE_CONTROL_ID, /*控制并发ID*/
                                   WMSYS.WM_CONCAT(DISTINCT F.BIG_AREA_NAME) AS BIG_AREA_NAME, /*区域*/
                                   WMSYS.WM_CONCAT(C.USERAREA_SET_ID) AS USERAREA_SET_ID, /*用户区域设置ID*/
                                   WMSYS.WM_CONCAT(DD.PROVINCE_NAME) AS PROVINCE_NAME /*省份*/
                              FROM T_MDM_ORG_ACCOUNT A
                             INNER JOIN T_MDM_ORG_EMPLOYEE B ON A.EMP_ID = B.EMP_ID
                                                            AND B.IS_ENABLE = '1'
                                                            AND A.IS_ENABLE = '1'
                             INNER JOIN T_MDM_ORG_EMPLOYEE_BR EBR ON B.EMP_ID = EBR.EMP_ID
                                                                 AND EBR.IS_ENABLE = '1'
                             INNER JOIN T_MDM_ORG_DLR D ON B.DLR_ID = D.DLR_ID
                                                       AND D.IS_ENABLE = '1'
                                                       AND D.COMP_TYPE IN ('P', 'D')
                              LEFT JOIN T_VE_DB_USERAREA_SET C ON C.USER_ID = A.EMP_ID
                                                              AND C.IS_ENABLE = '1'
                                                              AND EBR.CAR_BRAND_CODE=C.CAR_BRAND_CODE
                              LEFT JOIN T_VE_DB_BIGAREAANDPROVINCE E ON E.BIGAREA_PROVINCE_ID =
                                                                        C.BIGAREA_PROVINCE_ID
                                                                    AND E.IS_ENABLE = '1'
                              LEFT JOIN T_MDM_ORG_PROVINCE DD ON DD.PROVINCE_ID = E.PROVINCE_ID
                                                            AND DD.IS_ENABLE = '1'
                              LEFT JOIN T_MDM_ORG_BIG_AREA F ON F.BIG_AREA_ID = E.BIG_AREA_ID
                                                            AND F.IS_ENABLE = '1'
                                                            AND EBR.CAR_BRAND_CODE=F.CAR_BRAND_CODE
                              LEFT JOIN T_MDM_CAR_BRAND BR ON EBR.CAR_BRAND_CODE = BR.CAR_BRAND_CODE
                                                          AND BR.IS_ENABLE = '1'
                             WHERE 1 = 1");
            IDictionary<string, string> paraIn = new Dictionary<string, string>(); 
            // User_Name and USER_ID_LIST filter on B.EMP_ID and A.EMP_ID respectively. When both
            // are given, both conditions apply.
            if (dicIn.ContainsKey("User_Name") && dicIn["User_Name"] != null && dicIn["User_Name"].ToString() != "")
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicIn["User_Name"].ToString(), "B.EMP_ID", 600));
            }  
            if (dicIn.ContainsKey("USER_ID_LIST") && dicIn["USER_ID_LIST"] != null && dicIn["USER_ID_LIST"].ToString() != "")
            { 
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicIn["USER_ID_LIST"].ToString(), "A.EMP_ID", 600));
            } 
            if (dicIn.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicIn["DLR_ID"].ToString()))
            {
                // Filters on the employee's dealer. The fixed conditions below still restrict the
                // result to 'HOST'.
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicIn["DLR_ID"].ToString(), "B.DLR_ID", 600));
            }
            
                // These two conditions are always added. They narrow the join's 'P'/'D' dealers to
                // COMP_TYPE 'P' and to dealer 'HOST', so a DLR_ID filter naming any other dealer
                // returns nothing.
                sqlParser.Sql("    AND  D.COMP_TYPE='P' ");
                sqlParser.Sql("  AND  B.DLR_ID='HOST'");

            if (dicIn.ContainsKey("CAR_BRAND_CODE_LIST") && dicIn["CAR_BRAND_CODE_LIST"] != null && dicIn["CAR_BRAND_CODE_LIST"].ToString() != "")
            {
                // The brand list is quoted through ToSqlInList. For example, "A01,B02" becomes IN
                // ('A01','B02').
                sqlParser.Sql(" AND  EBR.CAR_BRAND_CODE IN (" + ToSqlInList(dicIn["CAR_BRAND_CODE_LIST"].ToString()) + " ) ");
            }
            // Closes the aggregate subquery and opens an outer WHERE. The province filter below
            // therefore tests the concatenated BIGAREA_PROVINCE_ID of each row rather than single
            // assignment rows.
            sqlParser.Sql(" GROUP BY A.LOGIN_ID,\r\n                                  B.EMP_NAME,\r\n                                  B.EMP_ID,\r\n                                  D.DLR_ID,\r\n                                  D.DLR_SHORT_NAME,\r\n                                  A.LOGIN_NAME,\r\n                                  D.COMP_TYPE,\r\n                                  BR.CAR_BRAND_CN,\r\n                                  BR.CAR_BRAND_CODE)  where  1=1 ");
            if (dicIn.ContainsKey("BIGAREA_PROVINCE_ID_LIST") && dicIn["BIGAREA_PROVINCE_ID_LIST"] != null && dicIn["BIGAREA_PROVINCE_ID_LIST"].ToString() != "")
            {
                    // Each listed ID is matched as a whole element of the comma list, and the
                    // tests are joined with OR, so a row is kept if it holds any of them.
                    string[] list = dicIn["BIGAREA_PROVINCE_ID_LIST"].ToString().Split(',');
                    sqlParser.Sql("AND (");
                    for (int i = 0; i < list.Length ; i++)
                    { 
                        if(i == 0)
                        {
                            // Wrapping both sides in commas stops partial matches. For example,
                            // ",11,12," does not contain ",1," but does contain ",12,". Single
                            // quotes are doubled so each ID stays inside its SQL literal.
                            sqlParser.Sql(string.Format("instr(',' || rtrim(BIGAREA_PROVINCE_ID) || ',', ',{0},') >= 1", list[i].Replace("'", "''"))); 
                        }
                        else
                        {
                            sqlParser.Sql(string.Format("or instr(',' || rtrim(BIGAREA_PROVINCE_ID) || ',', ',{0},') >= 1", list[i].Replace("'", "''"))); 
                        } 
                    }
                   // Closes the parenthesis opened before the loop, so the OR group does not bind
                   // to earlier conditions.
                   sqlParser.Sql(")"); 
            }
            IDictionary<string, object> dicOut = new Dictionary<string, object>();
            // Any non-empty dtAll value returns every row unpaged under DT_RESULT. Otherwise
            // QueryPage reads its paging values from dicIn, and its dictionary is returned as is.
            if (dicIn.ContainsKey("dtAll") && dicIn["dtAll"] != null && dicIn["dtAll"].ToString() != "")
            {
                dicOut["DT_RESULT"] = sqlParser.Query(dicIn, null);
            }
            else
            {

                dicOut = sqlParser.QueryPage(dicIn, null);
            }
            return dicOut; 
        }
        /// <summary>
        /// 获取大区和省份表中的大区ID,省份名称
        /// </summary>
        public DataTable QueryBigareaAndProvince(IDictionary<string, string> dicParam)
        {
            // Lists each big area and province pair whose relation brand matches the area's brand,
            // with the area's ORDER_NO.
            SqlQueryParser sqlParser = new SqlQueryParser();
            // MAX picks a single BIGAREA_PROVINCE_ID when several enabled relation rows share the
            // same area, province and AREA_ID.
            sqlParser.Sql(@"SELECT BA.BIG_AREA_NAME, OP.PROVINCE_NAME, BP.BIG_AREA_ID, BP.PROVINCE_ID,

 MAX(BP.BIGAREA_PROVINCE_ID) AS BIGAREA_PROVINCE_ID,BA.ORDER_NO
                          FROM T_VE_DB_BIGAREAANDPROVINCE BP,
                               T_MDM_ORG_PROVINCE         OP,
                               T_MDM_ORG_BIG_AREA         BA
                         WHERE BP.BIG_AREA_ID = BA.BIG_AREA_ID
                           AND BP.PROVINCE_ID = OP.PROVINCE_ID
                           AND BP.IS_ENABLE = '1'
                           AND OP.IS_ENABLE = '1'
                           AND BA.IS_ENABLE = '1' 
                    AND BP.CAR_BRAND_CODE=BA.CAR_BRAND_CODE 
                        ");
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && dicParam["CAR_BRAND_CODE_LIST"]!=null && dicParam["CAR_BRAND_CODE_LIST"].ToString() != "")
            {
                // The optional brand filter, built from quoted codes by ToSqlInList.
                sqlParser.Sql("  AND BP.CAR_BRAND_CODE IN (" + ToSqlInList(dicParam["CAR_BRAND_CODE_LIST"]) + " ) ");
            }
            // BA.AREA_ID is grouped but not selected, so identical names under different AREA_IDs
            // come back as separate rows. Rows are sorted by ORDER_NO, highest first.
            sqlParser.Sql(@"GROUP BY BA.BIG_AREA_NAME,
       OP.PROVINCE_NAME,
    BA.AREA_ID,
       BP.BIG_AREA_ID,
       BP.PROVINCE_ID,
  BA.ORDER_NO
         ORDER BY BA.ORDER_NO DESC 

");
            // Runs with no transaction.
            return sqlParser.Query(dicParam);
        }

        /// <summary>
        /// 保存品牌用户省份分配
        /// </summary>
    public string SaveUserProvinceSet(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Inserts one assignment row. SYS_GUID() creates the key, and SYSDATE stamps both
            // dates.
            StringBuilder sqlStr = new StringBuilder();
            sqlStr.Append(@"INSERT INTO T_VE_DB_USERAREA_SET
                              (USERAREA_SET_ID, /*用户区域设置ID*/
                               USER_ID, /*用户ID*/
                               BIGAREA_PROVINCE_ID, /*大区省份关系表ID*/
                               CAR_BRAND_CODE, /*品牌编码*/
                               CREATOR, /*创建者*/
                               CREATED_DATE, /*创建时间*/
                               MODIFIER, /*最后更新人*/
                               LAST_UPDATED_DATE /*最后更新时间*/)
                            VALUES
                              (SYS_GUID(),
                               @EMP_ID,
                               @BIGAREA_PROVINCE_ID,
                               @CAR_BRAND_CODE,
                               @USER_ID,
                              SYSDATE,
                               @USER_ID,
                               SYSDATE  )    ");
            // These match the four @ names in the statement. dicParam's EMP_ID is the employee
            // being assigned and is stored in the USER_ID column, while dicParam's USER_ID fills
            // CREATOR and MODIFIER.
            string[] updateKeys = new string[] { "USER_ID", "EMP_ID", "CAR_BRAND_CODE","BIGAREA_PROVINCE_ID" };
            int i = SqlQueryParser.Update(sqlStr.ToString(), dicParam, tran, updateKeys);
            // A result of zero is raised as a ConcurrencyException. On success the method always
            // returns string.Empty.
            if (i == 0)
            {
                throw new ConcurrencyException("保存用户区域设置失败！");
            }
            return string.Empty;
        }
        /// <summary>
        /// 删除品牌用户省份分配
        /// </summary>
        public void DelUserProvinceSet(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            StringBuilder sqlStr = new StringBuilder();
            // Removes every assignment row for the employee and brand, whatever its IS_ENABLE
            // value.
            sqlStr.Append(@"     DELETE T_VE_DB_USERAREA_SET 
             WHERE   USER_ID=@EMP_ID  AND CAR_BRAND_CODE=@CAR_BRAND_CODE ");
            string[] updateKeys = new string[] { "EMP_ID", "CAR_BRAND_CODE" };
            // The result is not checked, so deleting zero rows raises nothing, unlike
            // SaveUserProvinceSet.
            int i = SqlQueryParser.Update(sqlStr.ToString(), dicParam, tran, updateKeys);
        } 
        /// <summary>
        /// 用户经销商分配
        /// </summary>
        /// <param name="dicIn"></param>
        /// <returns></returns>
        private IDictionary<string, object> Data1(IDictionary<string, string> dicIn)
        {
            SqlQueryParser sqlStr = new SqlQueryParser();
            // The inner query gives one row per user, brand and department name. WM_CONCAT joins
            // the IDs of dealers assigned to the user for that brand. The outer SELECT does not
            // return DLR_ID, which lets QueryUserDlrSet add a DLR_ID column of its own without a
            // name clash.
            sqlStr.Sql(@"SELECT USER_ID,
                               EMP_NAME,

                               LOGIN_NAME,
                               USER_TYPE,
                              DEPT_NAME,
                               COMP_TYPE,
                               CAR_BRAND_CODE,
                               CAR_BRAND_CN,
                               USER_TYPENO
                               
                          FROM (SELECT A.LOGIN_ID AS USER_ID, /*用户ID*/
                                       A.LOGIN_NAME, /*登录名*/
                                       B.EMP_NAME, /*用户姓名*/


                                       F_DB_GETLOOKVALUE('VE0266', D.COMP_TYPE, '') AS USER_TYPE, /*用户类别*/
                                       DE.DEPT_NAME,/*部门名称*/
                                       D.COMP_TYPE,
                                       BR.CAR_BRAND_CODE,
                                       BR.CAR_BRAND_CN,
                                       A.USER_TYPE as USER_TYPENO,
                                       WMSYS.WM_CONCAT(DD.DLR_ID) AS DLR_ID /* 专营店ID*/
                                       
                                  FROM T_MDM_ORG_ACCOUNT A
                                 INNER JOIN T_MDM_ORG_EMPLOYEE B ON A.EMP_ID = B.EMP_ID
                                                                AND A.IS_ENABLE = '1'
                                                                AND B.IS_ENABLE = '1'
                                 INNER JOIN T_MDM_ORG_EMPLOYEE_BR EBR ON B.EMP_ID = EBR.EMP_ID
                                                                     AND EBR.IS_ENABLE = '1'
                                 INNER JOIN T_MDM_ORG_DLR D ON B.DLR_ID = D.DLR_ID
                                                           AND D.IS_ENABLE = '1'
                                                           AND D.COMP_TYPE IN ('P', 'D')
                                 INNER JOIN T_MDM_CAR_BRAND BR ON EBR.CAR_BRAND_CODE =
                                                                  BR.CAR_BRAND_CODE
                                                              AND BR.IS_ENABLE = '1'
                                  LEFT JOIN T_VE_DB_USERDEALER_SET C ON A.LOGIN_ID = C.USER_ID
                                                                    AND C.IS_ENABLE = '1'
                                                                    AND EBR.CAR_BRAND_CODE=C.CAR_BRAND_CODE
           LEFT JOIN T_MDM_ORG_DEPT DE
           ON B.DEPT_ID=DE.DEPT_ID
");
            //只查询上报经销商
            sqlStr.Sql("LEFT JOIN T_MDM_ORG_DLR DD ON C.DLR_ID = DD.DLR_ID AND DD.ORG_TYPE IN ('1','3')");
            // Filters placed from here up to the GROUP BY apply to rows before aggregation.
            sqlStr.Sql(" WHERE 1 = 1  ");
            sqlStr.Sql("CAR_BRAND_CODE", @"           AND EBR.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.Char);
            if (dicIn.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicIn["CAR_BRAND_CODE_LIST"]))
            {
                // Can apply together with the single CAR_BRAND_CODE filter above. A row must then
                // meet both.
                sqlStr.Sql(@"           AND EBR.CAR_BRAND_CODE IN (" + ToSqlInList(dicIn["CAR_BRAND_CODE_LIST"]) + ")");
            }
            sqlStr.Sql("USER_TYPE", @"           AND D.COMP_TYPE  = @USER_TYPE", DbDataType.Char);
            // Always added, so a USER_TYPE other than 'P' yields no rows.
            sqlStr.Sql(@"           AND D.COMP_TYPE  ='P'");

            if (dicIn.ContainsKey("DEPT_ID") && !string.IsNullOrEmpty(dicIn["DEPT_ID"]))
            {
                // Oracle's CONNECT BY walks from DEPT_ID down through parent_dept_id links, so
                // employees of that department and of all its sub-departments match.
                sqlStr.Sql("DEPT_ID", @"     AND B.DEPT_ID IN (select t.dept_id from T_MDM_ORG_DEPT t  Start With t.dept_id =@DEPT_ID  Connect By Prior t.dept_id=t.parent_dept_id)", DbDataType.Char);
            }

            if (dicIn.ContainsKey("USER_ID") && !string.IsNullOrEmpty(dicIn["USER_ID"]))
            {
                // USER_ID and USER_Value both filter on B.EMP_ID, and both apply when both are
                // given.
                sqlStr.Sql(StringHelper.GetQueryConditionUseOr(dicIn["USER_ID"], "B.EMP_ID", 600));
            }
            // PercentSignStyle.Both wraps the name in wildcards, so any part of EMP_NAME can
            // match.
            sqlStr.Like("USER_NAME", " AND B.EMP_NAME LIKE @USER_NAME", PercentSignStyle.Both);
            if (dicIn.ContainsKey("USER_Value") && dicIn["USER_Value"] != null && dicIn["USER_Value"].ToString() != "")
            {
                sqlStr.Sql(StringHelper.GetQueryConditionUseOr(dicIn["USER_Value"].ToString(), "B.EMP_ID", 600));
            }
            // Closes the aggregate subquery. The outer WHERE below tests the concatenated DLR_ID
            // list.
            sqlStr.Sql(@"   GROUP BY A.LOGIN_ID,
                                      B.EMP_NAME,
                                      A.LOGIN_NAME,
                                      A.USER_TYPE,
                                      D.COMP_TYPE,
                                      BR.CAR_BRAND_CODE,
                                      BR.CAR_BRAND_CN,DE.DEPT_NAME)
                     WHERE 1 = 1");


            if (dicIn.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicIn["DLR_ID"].ToString()))
            {
                // Same whole-element comma test as in QueryUserProvinceSet2. A user is kept if any
                // listed dealer ID appears in the user's assigned list.
                string[] list = dicIn["DLR_ID"].ToString().Split(',');
                sqlStr.Sql("AND (");
                for (int i = 0; i < list.Length; i++)
                {
                    if (i == 0)
                    {
                        sqlStr.Sql(string.Format("instr(',' || rtrim(DLR_ID) || ',', ',{0},') >= 1", list[i].Replace("'", "''")));
                    }
                    else
                    {
                        sqlStr.Sql(string.Format("or instr(',' || rtrim(DLR_ID) || ',', ',{0},') >= 1", list[i].Replace("'", "''")));
                    }
                }
                sqlStr.Sql(")");
            }

            // Paging values are taken from dicIn. The returned dictionary carries the page table
            // under DT_RESULT, which QueryUserDlrSet reads.
            return sqlStr.QueryPage(dicIn);
        }
        /// <summary>
        /// 品牌用户经销商分配
        /// </summary>
        public IDictionary<string, object> QueryUserDlrSet(DbTransaction tran, IDictionary<string, string> dicIn)
        {
            // Gets one page of users, then adds three columns and fills them row by row from each
            // user's dealer assignments for that row's brand.
            IDictionary<string, object> dicResult = Data1(dicIn);
            //取出变量查询出来的数据
            DataTable dt = dicResult["DT_RESULT"] as DataTable;
            //添加新列（放经销商ID集合字符串）
            dt.Columns.Add("DLR_ID");
            //添加新列（放经销商名称集合字符串）
            dt.Columns.Add("DLR_NAMES");
            dt.Columns.Add("USERDEALER_SET_ID");
            //接受修改
            dt.AcceptChanges();

            // A single parser is reused for every row. The Clear call inside the loop is needed,
            // or fragments from earlier rows would pile up in the same SQL.
            SqlQueryParser sqlParser =new SqlQueryParser();

            //遍历初始DataTable（相当于遍历用户ID）
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                
                DataRow row = dt.Rows[i];
                //放查询的参数
                IDictionary<string, string> paraIn = new Dictionary<string, string>();
                //把用户ID放进去
                paraIn["USER_ID"] = dt.Rows[i]["USER_ID"].ToString();
                // The brand code comes from the row too, so a user listed under two brands gets
                // each brand's assignments separately.
                paraIn["CAR_BRAND_CODE"] = dt.Rows[i]["CAR_BRAND_CODE"].ToString();
                sqlParser.Clear();
                //条件是userdealer_set表人员ID和dlr表经销商ID关联，限定条件是人员Id=userId
                sqlParser.Sql(@"SELECT R.DLR_ID , G.DLR_SHORT_NAME ,R.USERDEALER_SET_ID
               FROM T_VE_DB_USERDEALER_SET R
              INNER JOIN T_MDM_ORG_DLR G ON R.DLR_ID = G.DLR_ID
                                        AND G.IS_ENABLE = '1'
             
              WHERE 1=1");
                sqlParser.Sql("USER_ID", " AND R.USER_ID = @USER_ID", DbDataType.Char);
                sqlParser.Sql("CAR_BRAND_CODE", " AND R.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.Char);
                sqlParser.Sql(" AND R.IS_ENABLE = '1'");
                sqlParser.Sql(" AND G.ORG_TYPE IN ('1', '3')");
                // Runs a separate query for each row of the page, with no transaction.
                DataTable dtDlrs = sqlParser.Query(paraIn);

                //存放查询出来经销商ID集合
                StringBuilder dlrId = new StringBuilder();
                //存放查询出来经销商名称集合
                StringBuilder dlrName = new StringBuilder();
                StringBuilder datasetID = new StringBuilder();

                //遍历查询出来的经销商，拼接ID、名称和设置ID
                for (int j = 0; j < dtDlrs.Rows.Count; j++)
                {
                    // The three lists are appended in the same row order, so position k in each
                    // refers to the same assignment. For example, rows (D1, Shop A, S1) and (D2,
                    // Shop B, S2) give "D1,D2", "Shop A,Shop B" and "S1,S2".
                    DataRow drDlr = dtDlrs.Rows[j];
                    //若为空，则为每行的ID放在dlrId的第一个（若dlrID不为空，则代表此dlrID不是第一个），依此添加
                    if(dlrId.ToString() == "")
                        dlrId.Append(drDlr["DLR_ID"].ToString());
                    else
                        dlrId.Append("," + drDlr["DLR_ID"].ToString());

                    if(dlrName.ToString() == "")
                        dlrName.Append(drDlr["DLR_SHORT_NAME"].ToString());
                    else
                        dlrName.Append("," + drDlr["DLR_SHORT_NAME"].ToString());
                    if (datasetID.ToString() == "")
                        datasetID.Append(drDlr["USERDEALER_SET_ID"].ToString());
                    else
                        datasetID.Append("," + drDlr["USERDEALER_SET_ID"].ToString());
                }
                //dt的DLR_ID列添加值
                dt.Rows[i]["DLR_ID"] = dlrId.ToString();
                // A user with no assignments gets empty strings in all three columns.
                dt.Rows[i]["DLR_NAMES"] = dlrName.ToString();
                dt.Rows[i]["USERDEALER_SET_ID"] = datasetID.ToString();
            }
            // Writes the filled table back so the paging entries returned by Data1 stay in place.
            dicResult["DT_RESULT"] = dt;
            return dicResult;
        } 
        /// <summary>
        /// 将逗号分隔的编码列表转换为带引号的IN条件值
        /// </summary>
        private static string ToSqlInList(string strList)
        {
            // Splits on commas, then trims spaces and surrounding single quotes from each code,
            // doubles any inner quotes and wraps the code in quotes. For example, " A01,'B02' "
            // becomes 'A01','B02'.
            StringBuilder sbList = new StringBuilder();
            foreach (string strItem in strList.Split(','))
            {
                string strValue = strItem.Trim().Trim('\'').Replace("'", "''");
                if (sbList.Length > 0)
                    sbList.Append(",");
                sbList.Append("'" + strValue + "'");
            }
            // An empty input still yields one empty literal, '', and a trailing comma adds one as
            // well. Callers pass a non-empty list only.
            return sbList.ToString();
        }
    }
}
