/*
 * Oracle SQL reads and writes for purchase orders: imported orders waiting to be turned into
 * purchase orders, with product pricing and dealer data; a VIP order row marked as price-locked;
 * fund-freeze rules; vehicle data by VIN; in-store codes; and dropdown lookup tables. Each method
 * builds a fresh SqlQueryParser from a base statement. It then appends fragments, each paired with
 * a parameter key, and runs the query with the caller's dictionary. Only the VIP update and the
 * freeze-way query take a DbTransaction, so their work joins the caller's open transaction.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using EVRILIO.DataAccess.Vehicle.BaseData.PurchaseValidateRule;
using EVRILIO.DataAccess.Vehicle.Bill;
using EVRILIO.DataAccess.Vehicle.Car;
using EVRILIO.DataAccess.Vehicle.Finance;
using EVRILIO.Tools;
using VELTALIX.TEC.Data.Data2;
using System.Collections.Generic;

namespace EVRILIO.DataAccess.Vehicle.Bill
{
    public partial class DPurchaseOrder
    {
        private string strPath = "CYVATRA/整车管理/单据/采购单/";
        private DDLRAccount ddlrAccount = new DDLRAccount();
        private DCarChange dCarChange = new DCarChange();
        private DCarConfigureSection dCarConfigureSection = new DCarConfigureSection();
        private DBigPurorderAuditConfigure dBigPurorderAuditConfigure = new DBigPurorderAuditConfigure();

        #region 订单导入实现方法

        /// <summary>
        /// Returns imported order rows whose enable, import and build flags are all '1'. Each row
        /// must match an enabled product on config, body colour and interior colour, and a dealer
        /// by answer code. VIN, car id and stock-house columns are filled with '0' or empty
        /// placeholders.
        /// </summary>
        public DataTable QueryWaitOCFOrderAll(IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlQuery = new SqlQueryParser();
            #region 
            // DLR_STORE takes at most one default stock house per dealer through ROWNUM <= 1.
            // CAR_PRODUCT_PRICE treats nulls as 0, so a DLRPURPRICE of 150000 with a null SUBSIDY
            // gives 150000.
            sqlQuery.Sql(@"SELECT '1' IS_SELECTED,
                               VP.CAR_BRAND_CODE,
                               VP.CAR_BRAND_CN,
                               OD.DLR_ID,
                               OD.DLR_SHORT_NAME,
                               (SELECT SH.ANSWER_CODE
                                  FROM T_VE_DB_CAR_STOCK_HOUSE SH
                                 WHERE SH.DLR_ID = OD.DLR_ID
                                   AND SH.IS_DEFAULT_ADDR = '1'
                                   AND ROWNUM <= 1) DLR_STORE,
                               '1' AS DELIMODE, /*送货方式*/
                               (SELECT PT.PURCASH_TYPE_ID
                                  FROM T_VE_DB_PURCASH_TYPE PT
                                 WHERE PT.PURCASH_TYPE_NAME = A.PURCASH_TYPE_NAME) PURCASH_TYPE_ID,
                               '' ETPT_CAR_NAME,
                               VP.CAR_SERIES_CNCODE, /*车系*/
                               VP.BASE_SERIES_CNCODE, /*基准车系*/
                               VP.SMALL_CAR_TYPE_CODE, /*车型*/
                               VP.CAR_CONFIG_CODE, /*18位码*/
                               VP.CAR_COLOR_NAMECODE, /*车身颜色*/
                               VP.CAR_INCOLOR_NAMECODE, /*内饰颜色*/
                               VP.COLORPRICE, /*颜色价格*/
                               VP.INCOLORPRICE, /*内饰价格*/
                               VP.CARRPRICE, /*车身单价*/
                               VP.SUBSIDY, /*补贴价*/
                               NVL(VP.DLRPURPRICE, 0) - NVL(VP.SUBSIDY, 0) CAR_PRODUCT_PRICE, /*总价*/
                               '0' VIN,
                               '' AREA_NAME,
                               VP.CAR_CONFIG_ID,
                               VP.CAR_COLOR_ID,
                               VP.CAR_INCOLOR_ID,
                               '0' CAR_ID,
                               '0' CAR_STOCK_HOUSE_ID,
                               '2' IF_ONLINE,
                               OD.COMP_TYPE,
                               '' CAR_HOUSE_NAME,
                               A.INTERVENE_WAY,
                               A.UPDATE_CONTROL_ID,
                               A.PUR_ORDER_IN_ID
                          FROM V_VE_PRODUCE         VP,
                               T_VE_BU_PUR_ORDER_IN A, /*采购单导入信息*/
                               T_MDM_ORG_DLR        OD
                         WHERE A.IS_ENABLE = '1'
                           AND A.IN_STATUS = '1'
                           AND A.BUILD_STATUS = '1'
                           AND VP.IS_ENABLE = '1'
                           AND VP.COLOR_IS_ENABLE = '1'
                           AND VP.INCOLOR_IS_ENABLE = '1'
                           AND A.DLR_CODE = OD.DLR_ANSWER_CODE /*关联条件*/
                           AND OD.DLR_ID <> 'HOST' /*不处理导入专营店为主机厂的数据*/
                           AND VP.CAR_CONFIG_ID = A.CAR_CONFIG_ID
                           AND VP.CAR_COLOR_ID = A.CAR_COLOR_ID
                           AND VP.CAR_INCOLOR_ID = A.CAR_INCOLOR_ID
                           AND A.CAR_BRAND_CODE = VP.CAR_BRAND_CODE
                           and VP.DLR_ID = OD.DLR_ID");
            #endregion
            // Drops rows for the dealer id passed in DLR_ID.
            sqlQuery.Sql("DLR_ID", @"   AND OD.DLR_ID <> @DLR_ID");
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
            {
                // Works on a copy, so the generated brand parameters are not added to the caller's
                // dictionary.
                IDictionary<string, string> dicQuery = new Dictionary<string, string>(dicParam);
                string[] brandCodes = dicParam["CAR_BRAND_CODE_LIST"].Split(',');
                List<string> paramNames = new List<string>();
                for (int i = 0; i < brandCodes.Length; i++)
                {
                    string brandCode = brandCodes[i].Trim();
                    // Accepts quoted SQL-style codes: " 'B''C'" trims to "'B''C'", loses its outer
                    // quotes and becomes B'C. Unquoted codes pass through trimmed.
                    if (brandCode.Length >= 2 && brandCode.StartsWith("'") && brandCode.EndsWith("'"))
                    {
                        brandCode = brandCode.Substring(1, brandCode.Length - 2).Replace("''", "'");
                    }
                    // Binds each code to its own parameter, so "A,B" gives IN
                    // (@CAR_BRAND_CODE_LIST_0, @CAR_BRAND_CODE_LIST_1).
                    string paramName = "CAR_BRAND_CODE_LIST_" + i;
                    dicQuery[paramName] = brandCode;
                    paramNames.Add("@" + paramName);
                }
                sqlQuery.Sql("   AND A.CAR_BRAND_CODE IN (" + string.Join(", ", paramNames.ToArray()) + ") ");
                // Points the query at the copy so the generated parameter names resolve.
                dicParam = dicQuery;
            }
            DataTable dtInfo = sqlQuery.Query(dicParam);
            return dtInfo;
        }

        

        #region 更新VIP订单状态为锁价成功

        /// <summary>
        /// Sets the VIP order detail linked to PUR_ORDER_D_ID to status 'L'. It also stamps the
        /// modifier, the date and a new UPDATE_CONTROL_ID, inside the caller's transaction.
        /// </summary>
        public void UpdateVipOrderStatus(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            #region 初始化访问变量
            #region sql
            string strSql = @"UPDATE T_VE_BU_VIP_ORDER_D VOD
                 SET VOD.VIP_ORDER_STATUS  = 'L',
                     VOD.MODIFIER          = @USER_ID,
                     VOD.LAST_UPDATED_DATE = SYSDATE,
                     VOD.UPDATE_CONTROL_ID = SYS_GUID()
               WHERE VOD.PUR_ORDER_D_ID = @PUR_ORDER_D_ID";
            #endregion
            #region 关键字
            // Both keys are handed to the update as the parameters it binds.
            string[] strKeySet = new string[] { "USER_ID", "PUR_ORDER_D_ID" };
            #endregion
            #endregion
            int iExecuteResult = SqlQueryParser.Update(strSql, dicParam, tran, strKeySet);

            #region 判断执行情况
            // Zero affected rows, meaning no VIP row exists for that detail id, is reported the
            // same way as a concurrent change.
            if (iExecuteResult <= 0)
            {
                throw new ConcurrencyException(); //受影响行数小于等于 0，并发异常
            }
            #endregion
        }

        #endregion
        #endregion

        #region 订单锁价方法

        #region 订单锁价资金冻结方式
        /// <summary>
        /// 订单锁价资金冻结方式
        /// </summary>
        public DataTable QueryPurOrderFreezeWay(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Reads the freeze way and the bail amount, with a null bail reported as 0, from
            // enabled rules. It runs on the caller's transaction, so it sees changes made earlier
            // in that transaction.
            SqlQueryParser sqlQuery = new SqlQueryParser();
            sqlQuery.Sql(@"SELECT FB.FREEZE_WAY, NVL(FB.FREEZE_BAIL, 0) FREEZE_BAIL
                                      FROM T_VE_DB_BASESERIES_FREEZE_BAIL FB
                                     WHERE FB.IS_ENABLE = '1'
                        ");

            sqlQuery.Sql("PURCASH_TYPE_ID", @"               AND FB.PURCASH_TYPE_ID = @PURCASH_TYPE_ID");
            sqlQuery.Sql("ORDER_TYPE_ID", @"               AND FB.ORDER_TYPE_ID = @ORDER_TYPE_ID");
            sqlQuery.Sql("BASE_SERIES_ID", @"               AND FB.BASE_SERIES_ID = @BASE_SERIES_ID");
            sqlQuery.Sql("FREEZE_NODE", @"               AND FB.FREEZE_NODE = @FREEZE_NODE");
            sqlQuery.Sql("STOCK_TYPE", @"               AND FB.STOCK_TYPE = @STOCK_TYPE");
            DataTable dt = sqlQuery.Query(dicParam, tran);
            return dt;
        }
        #endregion
        
        #endregion

        #region VIN是否已锁定
        /// <summary>
        /// Returns the config, colour and interior ids of enabled dealer car rows for the given
        /// VIN. Callers can compare these ids against the order being locked.
        /// </summary>
        public DataTable QueryCarInfoExist(IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlQuery = new SqlQueryParser();
            sqlQuery.Sql(@"SELECT M.CAR_CONFIG_ID, M.CAR_COLOR_ID, M.CAR_INCOLOR_ID
                          FROM T_MDM_DLR_CAR M
                         WHERE M.IS_ENABLE='1'
                        ");
            sqlQuery.Sql("VIN", @"   AND M.VIN = @VIN");
            DataTable dtInfo = sqlQuery.Query(dicParam);
            return dtInfo;
        }
        #endregion

        #region

        /// <summary>
        /// 入库单据号查询
        /// </summary>
        public string QueryInStoreCodeByID(IDictionary<string, string> dicParam)
        {
            // Gives the code from the first matching row, or an empty string when the table is
            // null or has no rows.
            SqlQueryParser sqlQuery = new SqlQueryParser();
            sqlQuery.Sql(@"SELECT T.IN_STORE_CODE FROM T_VE_BU_IN_STORE_ORDER T WHERE 1 =1  ");

            sqlQuery.Sql("IN_STORE_ID", @"               AND IN_STORE_ID = @IN_STORE_ID");

            DataTable dt = sqlQuery.Query(dicParam);
            if (dt != null && dt.Rows.Count > 0)
            {
                return dt.Rows[0]["IN_STORE_CODE"].ToString();
            }
            else
            {
                return "";
            }
        }
        #endregion

        #region
        /// <summary>
        /// 订单查询初始化加载下拉列表数据
        /// </summary>
        public IDictionary<string, DataTable> GetDataTableFromSQL(IDictionary<string, string> idic)
        {
            // Builds one table per dictionary entry, stored under the same key.
            IDictionary<string, DataTable> retIdc = new Dictionary<string, DataTable>();
            SqlQueryParser sqlq = new SqlQueryParser();
            foreach (KeyValuePair<string, string> item in idic)
            {
                // One parser is reused across entries, so it is cleared before each statement.
                sqlq.Clear();
                // The value's trimmed length decides its meaning. Over 10 characters, it runs as a
                // full SQL statement. Otherwise it is a lookup type code: "CAR_TYPE" (8
                // characters) selects enabled lookup values with CODE and NAME columns.
                if (item.Value.Trim().Length > 10)
                {
                    sqlq.Sql(@item.Value);
                }
                else
                {
                    // Doubling single quotes keeps a code containing an apostrophe inside the
                    // string literal.
                    sqlq.Sql(@"SELECT V.LOOKUP_VALUE_CODE CODE,V.LOOKUP_VALUE_NAME NAME FROM T_CYVATRA_LOOKUP_VALUE V
                              WHERE V.IS_ENABLE='1' AND V.LOOKUP_TYPE_CODE='" + item.Value.Trim().Replace("'", "''") + "'");
                }
                // The whole input dictionary is passed as the parameter set for every statement.
                retIdc[item.Key] = sqlq.Query(idic);
            }
            return retIdc;
        }

        /// <summary>
        /// Returns CAR_BRAND_CODE for the VIN. Unlike QueryCarInfoExist, it does not filter on
        /// IS_ENABLE, so disabled car rows are also returned.
        /// </summary>
        public DataTable GetBrand_CodeByVIN(IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlq = new SqlQueryParser();
            sqlq.Sql(@"select CAR_BRAND_CODE from T_MDM_DLR_CAR where 1=1
                        ");
            sqlq.Sql("VIN", @"               AND VIN = @VIN");
            DataTable dt = sqlq.Query(dicParam);
            return dt;
        }

        #endregion
    }
}
