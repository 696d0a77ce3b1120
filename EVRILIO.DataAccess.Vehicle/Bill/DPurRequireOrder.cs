/*
 * Reads and writes purchase requirement rows in T_VE_BU_PUR_REQUIRE. QueryPurRequireOrderInfo
 * builds an Oracle SELECT joined to product, dealer, colour and configuration views, then appends
 * optional filters taken from the caller's dictionary. BindInList turns comma-separated lists into
 * numbered bind parameters for the IN clauses. AddPurRequireOrder generates an order code, checks
 * that the configuration and colour combination is authorized, and inserts a row in state '1'. The
 * update, void and status-change methods take the caller's DbTransaction and use UPDATE_CONTROL_ID
 * as an optimistic lock, throwing ConcurrencyException when no row matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EVRILIO.Tools;
using System.Data;


namespace EVRILIO.DataAccess.Vehicle.Bill
{
    /// <summary>
    /// The only field is strPath, which is never reassigned. The write methods only run statements
    /// on the caller's transaction and never commit or roll back themselves.
    /// </summary>
    public class DPurRequireOrder
    {
        /// <summary>
        /// Prefix for named statements resolved through DBHelper.UpdateDataInfo.
        /// UpdatePurRequireOrderStatus appends a statement name to it, so changing it changes that
        /// lookup.
        /// </summary>
        string strPath = "CYVATRA/整车管理/单据/采购需求单/";

        #region 查询采购需求单
        /// <summary>
        /// 查询采购需求单
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryPurRequireOrderInfo(IDictionary<string, string> dicParam)
        {
            // The base query keeps only enabled rows whose configuration, body colour and interior
            // colour appear in V_VE_PRODUCE for the dealer's parent with supply status SP or TP.
            // T_MDM_CAR_TYPE_COLOR is outer-joined with (+), so a missing colour row does not drop
            // the requirement.
            SqlQueryParser sql = new SqlQueryParser();
            sql.Sql(@"SELECT A.MONTH_PLAN_ID, /*采购需求计划ID*/
                               A.CAR_CONFIG_ID, /*车型配置ID*/
                               A.CAR_INCOLOR_ID, /*内饰颜色ID*/
                               A.CAR_COLOR_ID, /*车身颜色ID*/
                               VP.CAR_BRAND_CN, /*品牌名称*/
                               VP.CAR_SERIES_CNCODE, /*车系*/
                               VP.BASE_SERIES_CNCODE, /*基准车系*/
                               VP.SMALL_CAR_TYPE_CODE, /* 车型小类编码*/
                               VP.SMALL_CAR_TYPE_CN, /*车型小类中文名称*/
                               C.CAR_CONFIG_CN,
                               VP.CAR_CONFIG_CODE, /*车型配置*/
                               VP.CAR_COLOR_NAMECODE, /*车身颜色*/
                               VP.CAR_INCOLOR_NAMECODE, /*内饰颜色*/
                               A.EXPECT_ARRIVE_DATE, /*希望到货日期*/
                               TO_CHAR(A.EXPECT_ARRIVE_DATE, 'YYYY-MM-DD') EXPECT_ARRIVE_DATE_STR,
                               A.DLR_ID, /*专营店ID*/
                               OD.DLR_SHORT_NAME, /*专营店简称*/
                               A.REQUIER_QTY, /*需求数量*/
                               A.MONTH_PLAN_CODE, /*采购需求单号  专营店编码+BU+YYYY+MM+4位流水号：V2321BU2012030009*/
                               A.DEMAND_STATE, /*需求单状态*/
                               F_DB_GETLOOKVALUE('VE0041', A.DEMAND_STATE, '') DEMAND_STATE_NAME, /*需求单状态名*/
                               A.CAR_BRAND_CODE, /*品牌编码*/
                               A.IS_ENABLE, /*是否可用*/
                               DECODE(A.IS_ENABLE, '1', '启用', '停用') IS_ENABLE_NAME, /*是否可用*/
                               A.UPDATE_CONTROL_ID, /*并发控制字段*/
                               F_CYVATRA_GET_EMPNAME_BY_USERID(A.CREATOR) EMP_NAME, /*提交人*/
                               A.CREATED_DATE /*创建日期*/
                          FROM T_VE_BU_PUR_REQUIRE A, V_VE_PRODUCE VP, T_MDM_ORG_DLR OD,T_MDM_CAR_TYPE_COLOR TC,V_VE_BASE_CARTYPECONFIG C
                         WHERE 1 = 1
                           AND A.IS_ENABLE = '1'
                           AND A.CAR_CONFIG_ID = C.CAR_CONFIG_ID
                           AND A.CAR_CONFIG_ID = VP.CAR_CONFIG_ID
                           AND A.CAR_COLOR_ID = VP.CAR_COLOR_ID
                           AND A.CAR_INCOLOR_ID = VP.CAR_INCOLOR_ID
                           AND OD.PARENT_DLR_ID = VP.DLR_ID
                           AND OD.DLR_ID = A.DLR_ID
                           AND VP.SUPPLY_STATUS IN ('SP', 'TP')
                           AND A.CAR_CONFIG_ID = TC.CAR_CONFIG_ID(+)
                           AND A.CAR_COLOR_ID = TC.CAR_COLOR_ID(+)
                           AND A.CAR_INCOLOR_ID = TC.CAR_INCOLOR_ID(+) 
                        ");
            // Bind values are added to this copy, not to dicParam, so the caller's dictionary
            // stays unchanged. The final Query must use dicQuery, or the generated list parameters
            // would be unbound.
            IDictionary<string, string> dicQuery = new Dictionary<string, string>(dicParam);
            // Only the key's presence with a non-empty value matters, not its content. When it is
            // set, NVL treats a combination with no outer-joined colour row as 'SP', so such rows
            // still pass, while a colour row with any other status is filtered out.
            if (dicParam.ContainsKey("COLOR_SUPPLY_STATUS") && dicParam["COLOR_SUPPLY_STATUS"].ToString()!="")
            {
                sql.Sql(@" AND NVL(TC.SUPPLY_STATUS,'SP') IN ('SP','TP')");
            }
            //条件：车型配置ID
            if (dicParam.ContainsKey("CAR_CONFIG_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID_LIST"]))
            {
                // Each list filter splices only generated parameter names into the SQL text, never
                // the raw values. For example, CAR_CONFIG_ID_LIST = "a,b" yields IN
                // (@CAR_CONFIG_ID_LIST_0_P,@CAR_CONFIG_ID_LIST_1_P).
                sql.Sql("AND A.CAR_CONFIG_ID IN (" + BindInList(dicQuery, "CAR_CONFIG_ID_LIST", dicParam["CAR_CONFIG_ID_LIST"]) + ")");
            }
            //条件：内饰颜色ID
            if (dicParam.ContainsKey("CAR_INCOLOR_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID_LIST"]))
            {
                sql.Sql("AND A.CAR_INCOLOR_ID IN (" + BindInList(dicQuery, "CAR_INCOLOR_ID_LIST", dicParam["CAR_INCOLOR_ID_LIST"]) + ")");
            }
            //条件：车身颜色ID
            if (dicParam.ContainsKey("CAR_COLOR_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID_LIST"]))
            {
                sql.Sql("AND A.CAR_COLOR_ID IN (" + BindInList(dicQuery, "CAR_COLOR_ID_LIST", dicParam["CAR_COLOR_ID_LIST"]) + ")");
            }
            //条件：专营店ID
            if (dicParam.ContainsKey("DLR_ID_LIST") && !string.IsNullOrEmpty(dicParam["DLR_ID_LIST"]))
            {
                sql.Sql("AND A.DLR_ID IN (" + BindInList(dicQuery, "DLR_ID_LIST", dicParam["DLR_ID_LIST"]) + ")");
            }
            //条件：品牌编码
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
            {
                sql.Sql("AND VP.CAR_BRAND_CODE IN (" + BindInList(dicQuery, "CAR_BRAND_CODE_LIST", dicParam["CAR_BRAND_CODE_LIST"]) + ")");
            }
            //需求单状态
            if (dicParam.ContainsKey("DEMAND_STATE_LIST") && !string.IsNullOrEmpty(dicParam["DEMAND_STATE_LIST"]))
            {
                sql.Sql(@"   AND A.DEMAND_STATE  IN (" + BindInList(dicQuery, "DEMAND_STATE_LIST", dicParam["DEMAND_STATE_LIST"]) + ") /*需求单状态*/");
            }

            // The keyed overload passes each fragment together with the name of the parameter it
            // binds. These single-value filters are ANDed with any list filters added above.
            sql.Sql("MONTH_PLAN_ID", @"   AND A.MONTH_PLAN_ID = @MONTH_PLAN_ID /*采购需求计划ID*/");
            sql.Sql("CAR_CONFIG_ID", @"   AND A.CAR_CONFIG_ID = @CAR_CONFIG_ID /*车型配置ID*/");
            sql.Sql("CAR_INCOLOR_ID", @"   AND A.CAR_INCOLOR_ID = @CAR_INCOLOR_ID /*内饰颜色ID*/");
            sql.Sql("CAR_COLOR_ID", @"   AND A.CAR_COLOR_ID = @CAR_COLOR_ID /*车身颜色ID*/");
            // DLR_ID here filters on the dealer's parent (OD.PARENT_DLR_ID), unlike DLR_ID_LIST,
            // which filters on the requirement's own A.DLR_ID.
            sql.Sql("DLR_ID", @"   AND OD.PARENT_DLR_ID = @DLR_ID /*专营店ID*/");
            sql.Sql("DEMAND_STATE", @"   AND A.DEMAND_STATE = @DEMAND_STATE /*需求单状态*/");
            // Dates arrive as YYYY-MM-DD text. The start bound is inclusive from midnight of that
            // day.
            sql.Sql("EXPECT_ARRIVE_DATE_START", @" AND A.EXPECT_ARRIVE_DATE >=TO_DATE(@EXPECT_ARRIVE_DATE_START,'YYYY-MM-DD')");
            // Adding 1 to the end date and comparing with < makes the whole end day inclusive,
            // including any time of day on it.
            sql.Sql("EXPECT_ARRIVE_DATE_END", @" AND A.EXPECT_ARRIVE_DATE <TO_DATE(@EXPECT_ARRIVE_DATE_END,'YYYY-MM-DD')+1");
            sql.Sql("CAR_BRAND_CODE", @"   AND VP.CAR_BRAND_CODE = @CAR_BRAND_CODE /*品牌*/");
            // The order code is matched with LIKE rather than equality, with PercentSignStyle.Both
            // chosen for the wildcard placement.
            sql.Like("MONTH_PLAN_CODE", @"   AND A.MONTH_PLAN_CODE LIKE @MONTH_PLAN_CODE /*需求单*/", PercentSignStyle.Both);

            // Runs without a transaction and has no ORDER BY, so the order of the returned rows is
            // not fixed.
            return sql.Query(dicQuery);

        }

        private static string BindInList(IDictionary<string, string> dic, string key, string value)
        {
            string[] items = value.Split(',');
            List<string> names = new List<string>();
            for (int i = 0; i < items.Length; i++)
            {
                string name = key + "_" + i + "_P";
                // Whitespace is trimmed first and single quotes second, so values already quoted
                // by the caller lose their quotes and are then bound as parameters rather than
                // concatenated.
                dic[name] = items[i].Trim().Trim('\'');
                names.Add("@" + name);
            }
            return string.Join(",", names.ToArray());
        }
        #endregion

        #region 新增采购需求单
        /// <summary>
        /// 新增采购需求单
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public IDictionary<string, object> AddPurRequireOrder(System.Data.Common.DbTransaction tran, IDictionary<string, string> dicData)
        {
            #region 验证数据
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            // A null dictionary, or a missing or empty DLR_ID or USER_ID, is rejected before an
            // order code is generated or anything is written.
            if (dicData != null)
            {
                if (!dicData.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicData["DLR_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DImportTotalOrder.AddPurRequireOrder,获取专营店ID失败！");
                }
                if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DImportTotalOrder.AddPurRequireOrder,获取当前登录用户ID失败！");
                }
            }
            else
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DImportTotalOrder.AddPurRequireOrder,获取输入参数失败！");
            }

            //采购需求单号  专营店编码+BU+YYYY+MM+4位流水号：V2321BU2012030009
            string sOrderCode = DBHelper.GetOrderCode(tran,OrderCodeType.二级网点采购需求单, dicData["DLR_ID"]);
            // The generated code is written back into the caller's dictionary so the INSERT can
            // bind it as @MONTH_PLAN_CODE. The caller can read the new code from the same
            // dictionary afterwards.
            dicData["MONTH_PLAN_CODE"] = sOrderCode;

            // Authorization check: the configuration, both colours and the parent dealer must
            // match at least one V_VE_PRODUCE row. PARENT_DLR_ID is read from the caller's
            // dictionary and is separate from DLR_ID.
            SqlQueryParser sql0 = new SqlQueryParser();
            sql0.Sql("SELECT *\r\n                          FROM V_VE_PRODUCE\r\n                         WHERE 1 = 1\r\n                        ");
            sql0.Sql("CAR_CONFIG_ID", "   AND CAR_CONFIG_ID = @CAR_CONFIG_ID");
            sql0.Sql("CAR_INCOLOR_ID", "   AND CAR_INCOLOR_ID = @CAR_INCOLOR_ID");
            sql0.Sql("CAR_COLOR_ID", "   AND CAR_COLOR_ID = @CAR_COLOR_ID");
            sql0.Sql("PARENT_DLR_ID", @"and    DLR_ID=@PARENT_DLR_ID");
            DataTable dt = sql0.Query(dicData);
            // No match aborts with a plain Exception after the order code has already been
            // requested, so the insert never runs.
            if (dt.Rows.Count < 1)
            {
                throw new Exception("该车型颜色内饰搭配的车辆未经授权！");
            }
            #endregion

            // New rows get their ID from sys_guid() and start in DEMAND_STATE '1', the only state
            // the update and void methods accept. USER_ID is recorded as both creator and
            // modifier.
            string strSQL1 = @"INSERT INTO T_VE_BU_PUR_REQUIRE /*采购需求单*/
                (MONTH_PLAN_ID,
                 CAR_CONFIG_ID,
                 CAR_INCOLOR_ID,
                 CAR_COLOR_ID,
                 EXPECT_ARRIVE_DATE,
                 DLR_ID,
                 REQUIER_QTY,
                 MONTH_PLAN_CODE,
                 DEMAND_STATE,
                 CAR_BRAND_CODE,
                 CREATOR,
                 MODIFIER)
              VALUES
                (sys_guid(), /*MONTH_PLAN_ID:采购需求计划ID*/
                 @CAR_CONFIG_ID, /*CAR_CONFIG_ID:车型配置ID*/
                 @CAR_INCOLOR_ID, /*CAR_INCOLOR_ID:内饰颜色ID*/
                 @CAR_COLOR_ID, /*CAR_COLOR_ID:车身颜色ID*/
                 TO_DATE(@EXPECT_ARRIVE_DATE, 'YYYY-MM-DD'), /*EXPECT_ARRIVE_DATE:希望到货日期*/
                 @DLR_ID, /*DLR_ID:专营店ID*/
                 @REQUIER_QTY, /*REQUIER_QTY:需求数量*/
                 @MONTH_PLAN_CODE, /*MONTH_PLAN_CODE:采购需求单号  专营店编码+BU+YYYY+MM+4位流水号：V2321BU2012030009*/
                 '1', /*DEMAND_STATE:需求单状态*/
                 @CAR_BRAND_CODE, /*CAR_BRAND_CODE:品牌编码*/
                 @USER_ID, /*CREATOR:创建人*/
                 @USER_ID /*MODIFIER:最后更新人员*/
                 )";
            // The array names the dictionary keys to bind. USER_ID is listed once but feeds both
            // @USER_ID placeholders.
            int iResultRows = SqlQueryParser.Update(strSQL1, dicData, tran,
                new string[] { "CAR_CONFIG_ID"
                                , "CAR_INCOLOR_ID"
                                , "CAR_COLOR_ID"
                                , "EXPECT_ARRIVE_DATE"
                                , "DLR_ID"
                                , "REQUIER_QTY"
                                , "MONTH_PLAN_CODE"
                                , "CAR_BRAND_CODE"
                                , "USER_ID"
                                });
            // An INSERT that affects no row is reported as ConcurrencyException, the same
            // exception type the update paths throw.
            if (iResultRows <= 0)
            {
                throw new ConcurrencyException("新增采购单需求单失败");
            }
            // The result is keyed by MessageType entries, with "1" as the return flag alongside
            // the success message.
            dicResult[MessageType.消息返回标记] = "1"; ;
            dicResult[MessageType.用户提醒信息] = "新增采购需求单成功！";
            return dicResult;
        }
        #endregion

        #region 更新采购需求单
        /// <summary>
        /// 更新采购需求单
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public void UpdatePurRequireOrder(System.Data.Common.DbTransaction tran, IDictionary<string, string> dicData)
        {
            #region 验证数据
            // MONTH_PLAN_ID, USER_ID and UPDATE_CONTROL_ID are required. The control ID is the
            // value the caller last read, for example the UPDATE_CONTROL_ID column returned by
            // QueryPurRequireOrderInfo.
            if (dicData != null)
            {
                if (!dicData.ContainsKey("MONTH_PLAN_ID") || string.IsNullOrEmpty(dicData["MONTH_PLAN_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DImportTotalOrder.UpdatePurRequireOrder,获取专营店ID失败！");
                }
                if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DImportTotalOrder.UpdatePurRequireOrder,获取当前登录用户ID失败！");
                }
                if (!dicData.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicData["UPDATE_CONTROL_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DImportTotalOrder.UpdatePurRequireOrder,获取并发控制ID失败！");
                }
            }
            else
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DImportTotalOrder.UpdatePurRequireOrder,获取输入参数失败！");
            }
            #endregion

            // Only rows still in state '1' that carry the caller's UPDATE_CONTROL_ID are changed.
            // The new SYS_GUID() then replaces that token, so a second save with the same old
            // value matches nothing. DLR_ID, the order code and the state are not changed here.
            string strSQL1 = @"UPDATE T_VE_BU_PUR_REQUIRE A /*采购需求单*/
                 SET A.CAR_CONFIG_ID      = @CAR_CONFIG_ID, /*车型配置ID*/
                     A.CAR_INCOLOR_ID     = @CAR_INCOLOR_ID, /*内饰颜色ID*/
                     A.CAR_COLOR_ID       = @CAR_COLOR_ID, /*车身颜色ID*/
                     A.EXPECT_ARRIVE_DATE = TO_DATE(@EXPECT_ARRIVE_DATE, 'YYYY-MM-DD'), /*希望到货日期*/
                     A.REQUIER_QTY        = @REQUIER_QTY, /*需求数量*/
                     A.CAR_BRAND_CODE     = @CAR_BRAND_CODE, /*品牌编码*/
                     A.MODIFIER           = @USER_ID, /*最后更新人员*/
                     A.LAST_UPDATED_DATE  = SYSDATE, /*最后更新时间*/
                     A.UPDATE_CONTROL_ID  = SYS_GUID() /*并发控制字段*/
               WHERE A.DEMAND_STATE = '1'
                 AND A.MONTH_PLAN_ID = @MONTH_PLAN_ID /*采购需求计划ID*/
                 AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID";
            int iResultRows = SqlQueryParser.Update(strSQL1, dicData, tran,
                new string[] { "CAR_CONFIG_ID"
                                , "CAR_INCOLOR_ID"
                                , "CAR_COLOR_ID"
                                , "EXPECT_ARRIVE_DATE"
                                , "REQUIER_QTY"
                                , "CAR_BRAND_CODE"
                                , "USER_ID"
                                , "MONTH_PLAN_ID"
                                ,"UPDATE_CONTROL_ID"
                                });
            // Zero rows means the row was changed since it was read, is no longer in state '1', or
            // has a different ID. All three cases surface as ConcurrencyException, and the caller
            // must re-read before retrying.
            if (iResultRows <= 0)
            {
                throw new ConcurrencyException();
            }
        }
        #endregion

        #region 作废采购需求单
        /// <summary>
        /// 作废采购需求单
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public void DeletePurRequireOrder(System.Data.Common.DbTransaction tran, IDictionary<string, string> dicData)
        {
            #region 验证数据
            // Same required keys as UpdatePurRequireOrder. Voiding is done by a state change, not
            // a DELETE.
            if (dicData != null)
            {
                if (!dicData.ContainsKey("MONTH_PLAN_ID") || string.IsNullOrEmpty(dicData["MONTH_PLAN_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DImportTotalOrder.DeletePurRequireOrder,获取专营店ID失败！");
                }
                if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DImportTotalOrder.DeletePurRequireOrder,获取当前登录用户ID失败！");
                }
                if (!dicData.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicData["UPDATE_CONTROL_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DImportTotalOrder.DeletePurRequireOrder,获取并发控制ID失败！");
                }
            }
            else
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DImportTotalOrder.DeletePurRequireOrder,获取输入参数失败！");
            }
            #endregion

            // Voiding moves state '1' to '4' and rotates UPDATE_CONTROL_ID. Because the WHERE
            // clause requires state '1', a row already voided, or in any other state, cannot be
            // voided again.
            string strSQL1 = @"UPDATE T_VE_BU_PUR_REQUIRE A
                 SET A.DEMAND_STATE      = '4' /*需求单状态*/,
                     A.MODIFIER          = @USER_ID, /*最后更新人员*/
                     A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                     A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
               WHERE A.DEMAND_STATE = '1'
                 AND A.MONTH_PLAN_ID = @MONTH_PLAN_ID /*采购需求计划ID*/
                 AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID";
            // Only the three keys this statement uses are bound.
            int iResultRows = SqlQueryParser.Update(strSQL1, dicData, tran,
                new string[] { "USER_ID"
                                , "MONTH_PLAN_ID"
                                , "UPDATE_CONTROL_ID"
                                });
            if (iResultRows <= 0)
            {
                throw new ConcurrencyException();
            }
        }
        #endregion

        #region 采购需求单转采购单成功后，更新采购需求单状态为已转采购
        /// <summary>
        /// 采购需求单转采购单成功后，更新采购需求单状态为已转采购
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public void UpdatePurRequireOrderStatus(System.Data.Common.DbTransaction tran, IDictionary<string, string> dicData)
        {
            #region 验证数据
            // Keys here are wrapped in # (for example #MONTH_PLAN_ID#), unlike the plain keys the
            // other methods bind with @ placeholders.
            if (dicData != null)
            {
                if (!dicData.ContainsKey("#MONTH_PLAN_ID#") || string.IsNullOrEmpty(dicData["#MONTH_PLAN_ID#"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DImportTotalOrder.UpdatePurRequireOrderStatus,获取专营店ID失败！");
                }
                if (!dicData.ContainsKey("#USER_ID#") || string.IsNullOrEmpty(dicData["#USER_ID#"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DImportTotalOrder.UpdatePurRequireOrderStatus,获取当前登录用户ID失败！");
                }
                if (!dicData.ContainsKey("#UPDATE_CONTROL_ID#") || string.IsNullOrEmpty(dicData["#UPDATE_CONTROL_ID#"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DImportTotalOrder.UpdatePurRequireOrderStatus,获取并发控制ID失败！");
                }
            }
            else
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DImportTotalOrder.UpdatePurRequireOrderStatus,获取输入参数失败！");
            }
            #endregion

            // The SQL is resolved from strPath plus a statement name by DBHelper.UpdateDataInfo
            // and runs in the caller's transaction. A zero row count is treated as a concurrency
            // conflict.
            int iResultRows = DBHelper.UpdateDataInfo(strPath + "更新采购需求单状态为已经转采购单", dicData, tran);
            if (iResultRows <= 0)
            {
                throw new ConcurrencyException();
            }
        }
        #endregion
    }
}
