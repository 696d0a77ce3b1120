/*
 * Reads dealer and group reference lists and maintains a car-type-name dictionary, building each
 * Oracle statement on a SqlQueryParser from a string parameter dictionary. The two dealer list
 * queries wrap their base select in a derived table aliased T, so that optional filters can test
 * the output column aliases. They then return either a page from QueryPage or an unpaged DataTable
 * under StaticConstant.DT_RESULT, depending on whether the page-number key is present. The
 * car-type-name methods work as a set: AddCarTypeName calls QueryCarTypeName to refuse a duplicate
 * name under the same base series, and UpdateCarTypeName expects back the UPDATE_CONTROL_ID token
 * that QueryCarTypeName returns.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Data.Common;
using EVRILIO.Tools;
using EVRILIO.Tools.DataHandle;
using System.Text;

namespace EVRILIO.DataAccess.Vehicle.Car
{
    public partial class DProduct
    {
        public IDictionary<string, object> QueryInfinitiDlr(IDictionary<string, string> dicParam)
        {
            IDictionary<string, object> result = new Dictionary<string, object>();
            SqlQueryParser sp = new SqlQueryParser();
            // Every row gets the constant 'INF' area values and empty small-area and city values.
            // Big area and province come from LEFT JOINs, so an organization whose DET_AREA or
            // PROVINCE has no match still appears, with NULL names and order numbers. Only
            // organizations with STATUS '1' are read, and DLR_ID is turned into text with TO_CHAR.
            sp.Sql(@"SELECT * FROM (
                    SELECT 0 as CHECKED, 'INF' AS AREA_ID /*区域ID*/,
                           'INF' AS AREA_CODE /*区域编码*/,
                           'INF' AS AREA_NAME /*区域名称*/,
                           B.BIGAREA AS BIG_AREA_ID /*大区ID*/,
                           B.BIGAREA AS BIG_AREA_CODE /*大区编码*/,
                           B.NAME AS BIG_AREA_NAME /*大区名称*/,
                           '' AS SMALL_AREA_ID /*小区ID*/,
                           '' AS SMALL_AREA_CODE /*小区编码*/,
                           '' AS SMALL_AREA_NAME /*小区名称*/,
                           C.PROVINCE AS PROVINCE_ID /*省份ID*/,
                           C.PROVINCE AS PROVINCE_CODE /*省份编码*/,
                           C.NAME AS PROVINCE_NAME /*省份名称*/,
                           '' AS CITY_ID /*城市ID*/,
                           '' AS CITY_CODE /*城市编码*/,
                           '' AS CITY_NAME /*城市名称*/,
                           TO_CHAR(E.ORGID) AS DLR_ID /*专营店ID*/,
                           E.DEALERNO AS DLR_CODE /*专营店编码*/,
                           E.COPNAME_S AS DLR_SHORT_NAME /*专营店简称*/,
                           E.COPNAME AS DLR_FULL_NAME /*专营店全称*/,
                           E.CONTACT AS MANAGER_NAME /*负责人名字*/,
                           E.CONTACT_PHONE AS MANAGER_TEL /*负责人电话*/,
                           B.ORDERNO AS BIG_AREA_ORDER_NO,
                           1 as SMALL_AREA_ORDER_NO,
                           C.ORDERNO AS PROVINCE_ORDER_NO,
                           1 as CITY_ORDER_NO,
                           E.ORDERNO AS DLR_ORDER_NO
                      FROM T_VORG_ORGANIZATION E
                      LEFT JOIN T_BASE_BIGAREA B
                        ON E.DET_AREA = B.BIGAREA
                      LEFT JOIN T_BASE_PROVINCE C
                        ON E.PROVINCE = C.PROVINCE
                     WHERE 1 = 1 AND E.STATUS='1') T WHERE 1=1");

            if (dicParam.ContainsKey("BIG_AREA_ID") && !string.IsNullOrEmpty(dicParam["BIG_AREA_ID"]))
            {
                // Builds a quoted IN list from a comma-separated value. Single quotes are stripped
                // first, then each comma becomes quote-comma-quote. Example: "B1,B2" gives IN
                // ('B1','B2'). Spaces are kept, so "B1, B2" compares against ' B2'.
                sp.Sql(string.Format("  AND  BIG_AREA_ID IN ('{0}')", dicParam["BIG_AREA_ID"].Replace("'", "").Replace(",", "','")));
            }

            if (dicParam.ContainsKey("PROVINCE_ID") && !string.IsNullOrEmpty(dicParam["PROVINCE_ID"]))
            {
                // Uses the same IN-list construction as BIG_AREA_ID, applied to the province
                // column.
                sp.Sql(string.Format("  AND PROVINCE_ID IN ('{0}')", dicParam["PROVINCE_ID"].Replace("'", "").Replace(",", "','")));
            }

            if (dicParam.ContainsKey("DLR_SHORT_NAME") && !string.IsNullOrEmpty(dicParam["DLR_SHORT_NAME"]))
            {
                // The fragment puts '%' on both sides of the bound value with ||, so a short name
                // matches when it contains the given text anywhere.
                sp.Like("DLR_SHORT_NAME", @"  AND DLR_SHORT_NAME LIKE '%' ||  @DLR_SHORT_NAME || '%'");
            }

            if (dicParam.ContainsKey("DLR_CODE") && !string.IsNullOrEmpty(dicParam["DLR_CODE"]))
            {
                sp.Sql(@"DLR_CODE", @"   AND DLR_CODE LIKE '%' || @DLR_CODE || '%'");
            }

            if (dicParam.ContainsKey("CUST_TYPE") && !string.IsNullOrEmpty(dicParam["CUST_TYPE"]))
            {
                // A value whose trimmed length is 1 is tested against DLR_RELEATION, and any
                // longer value against PV_COMP_CODE. Example: " 2 " trims to length 1 and takes
                // the first branch, while "P01" takes the second. The trimmed string is used only
                // for this length test.
                if (dicParam["CUST_TYPE"].Trim().Length == 1)
                {
                    // EXISTS ties the relation table to the outer alias T through DLR_ID, so a
                    // dealer appears once even when several relation rows match.
                    sp.Sql("CUST_TYPE", @" AND EXISTS(SELECT PV_COMP_CODE,DLR_RELEATION FROM T_MDM_ORG_DLR O 
                    WHERE O.DLR_ID=T.DLR_ID AND O.DLR_RELEATION=@CUST_TYPE)");
                }
                else
                {
                    sp.Sql("CUST_TYPE", @" AND EXISTS(SELECT PV_COMP_CODE,DLR_RELEATION FROM T_MDM_ORG_DLR O 
                    WHERE O.DLR_ID=T.DLR_ID AND O.PV_COMP_CODE=@CUST_TYPE)");
                }
            }
            // Appended after all filters so that it ends the statement. Big areas sort by
            // descending ORDERNO and the other keys ascend. SMALL_AREA_ORDER_NO and CITY_ORDER_NO
            // are the constant 1, so they never change the order.
            sp.Sql(@" ORDER BY BIG_AREA_ORDER_NO   DESC,
                  SMALL_AREA_ORDER_NO ,
                  PROVINCE_ORDER_NO   ,
                  CITY_ORDER_NO       ,
                  DLR_ORDER_NO        ");

            // The presence of the page-number key alone picks the paged branch. The result then
            // becomes whatever QueryPage returns, and the empty dictionary created above is
            // dropped.
            if (dicParam.ContainsKey(StaticConstant.PAGE_NO))
            {
                result = sp.QueryPage(dicParam);
            }
            else
            {
                DataTable dt = sp.Query(dicParam);
                result[StaticConstant.DT_RESULT] = dt;

            }
            return result;
        }

        public IDictionary<string, object> QueryFinaceDlr(IDictionary<string, string> dicParam)
        {
            IDictionary<string, object> result = new Dictionary<string, object>();
            SqlQueryParser sp = new SqlQueryParser();

            // Reads T_MDM_ORG_DLR rows with ORG_TYPE '3' and IS_ENABLE '1'. The brand name is
            // left-joined, so a dealer with an unmatched brand code still appears with a NULL
            // CAR_BRAND_CN. The ORDER BY sits inside the derived table T, and no ORDER BY is
            // appended after the filters.
            sp.Sql(@"SELECT *
                      FROM (SELECT 0 AS CHECKED,
                                   O.DLR_ID,
                                   O.DLR_SHORT_NAME,
                                   O.ORG_TYPE,
                                   O.DLR_FULL_NAME,
                                   O.DLR_CODE,
                                   O.MANAGER_NAME,
                                   O.MANAGER_TEL,
                                   O.CAR_BRAND_CODE,
                                   C.CAR_BRAND_CN,
                                   O.BIG_AREA_ID,
                                   O.PROVINCE_ID,
                                   O.IS_ENABLE
                              FROM T_MDM_ORG_DLR O
                              LEFT JOIN T_MDM_CAR_BRAND C
                                ON C.CAR_BRAND_CODE = O.CAR_BRAND_CODE
                             WHERE O.ORG_TYPE = '3'
                               AND O.IS_ENABLE = '1'
                             ORDER BY O.ORDER_NO) T
                     WHERE 1 = 1");

            if (dicParam.ContainsKey("BIG_AREA_ID") && !string.IsNullOrEmpty(dicParam["BIG_AREA_ID"]))
            {
                // The filter text is the same as in QueryInfinitiDlr, but here BIG_AREA_ID and
                // PROVINCE_ID are the T_MDM_ORG_DLR columns of those names.
                sp.Sql(string.Format("  AND  BIG_AREA_ID IN ('{0}')", dicParam["BIG_AREA_ID"].Replace("'", "").Replace(",", "','")));
            }

            if (dicParam.ContainsKey("PROVINCE_ID") && !string.IsNullOrEmpty(dicParam["PROVINCE_ID"]))
            {
                sp.Sql(string.Format("  AND PROVINCE_ID IN ('{0}')", dicParam["PROVINCE_ID"].Replace("'", "").Replace(",", "','")));
            }

            if (dicParam.ContainsKey("DLR_SHORT_NAME") && !string.IsNullOrEmpty(dicParam["DLR_SHORT_NAME"]))
            {
                sp.Like("DLR_SHORT_NAME", @"  AND DLR_SHORT_NAME LIKE '%' ||  @DLR_SHORT_NAME || '%'");
            }

            if (dicParam.ContainsKey("DLR_CODE") && !string.IsNullOrEmpty(dicParam["DLR_CODE"]))
            {
                sp.Sql(@"DLR_CODE", @"   AND DLR_CODE LIKE '%' || @DLR_CODE || '%'");
            }

            if (dicParam.ContainsKey("CUST_TYPE") && !string.IsNullOrEmpty(dicParam["CUST_TYPE"]))
            {
                if (dicParam["CUST_TYPE"].Trim().Length == 1)
                {
                    // Inside the EXISTS, the alias O names the subquery's own T_MDM_ORG_DLR row.
                    // It is linked back to the listed dealer only through T.DLR_ID.
                    sp.Sql("CUST_TYPE", @" AND EXISTS(SELECT PV_COMP_CODE,DLR_RELEATION FROM T_MDM_ORG_DLR O 
                    WHERE O.DLR_ID=T.DLR_ID AND O.DLR_RELEATION=@CUST_TYPE)");
                }
                else
                {
                    sp.Sql("CUST_TYPE", @" AND EXISTS(SELECT PV_COMP_CODE,DLR_RELEATION FROM T_MDM_ORG_DLR O 
                    WHERE O.DLR_ID=T.DLR_ID AND O.PV_COMP_CODE=@CUST_TYPE)");
                }
            }

            // Uses the same paging switch as QueryInfinitiDlr: the page-number key selects
            // QueryPage, and otherwise the table goes under DT_RESULT.
            if (dicParam.ContainsKey(StaticConstant.PAGE_NO))
            {
                result = sp.QueryPage(dicParam);
            }
            else
            {
                DataTable dt = sp.Query(dicParam);
                result[StaticConstant.DT_RESULT] = dt;

            }
            return result;
        }

        /// <summary>
        /// 查询经销商的Dlrid和Dlrcode信息
        /// </summary>
        /// <param name="dicParam">条件</param>
        public DataTable GetDLRInfo(IDictionary<string, string> dicParam)
        {
            SqlQueryParser sp = new SqlQueryParser();
            sp.Sql(@"select dlr_id, dlr_code from t_mdm_org_dlr where 1=1 ");
            // Added through the keyed overload with no ContainsKey test, unlike the list queries.
            // It compares the short name exactly, with no wildcards.
            sp.Sql(@"DLR_SHORT_NAME", @" AND DLR_SHORT_NAME = @DLR_SHORT_NAME");

            return sp.Query(dicParam);
        }
        /// <summary>
        /// 查询集团
        /// </summary>
        /// <param name="dicParam">条件</param>
        public DataTable QueryGroup(IDictionary<string, string> dicParam)
        {
            SqlQueryParser sp = new SqlQueryParser();
            // Returns every group with IS_ENABLE = 1. No fragment references dicParam, so passing
            // it to Query cannot narrow the rows.
            sp.Sql(@"SELECT 
                        GROUP_ID/*集团ID*/,
                        TEAM_CODE/*集团编码*/,
                        GROUP_NAME/*集团名称*/
                        FROM T_MDM_ORG_GROUP WHERE IS_ENABLE=1
                        ");

            return sp.Query(dicParam);
        }

        /// <summary>
        /// 查询配置内饰信息
        /// </summary>
        /// <param name="ids">内饰ID</param>
        public string GetInColorNameCode(string ids)
        {
            StringBuilder nameCode = new StringBuilder();

            if (string.IsNullOrEmpty(ids))
                throw new DataAccessException("内饰id不能为空！");

            SqlQueryParser sp = new SqlQueryParser();
            sp.Sql(@"select car_incolor_name ||'/'|| car_incolor_code as NAMECODE  from t_mdm_car_incolor where 1=1 ");
            // The whole ID condition comes from StringHelper.GetQueryConditionUseOr as SQL text
            // built from ids, so Query below is given an empty dictionary.
            sp.Sql(StringHelper.GetQueryConditionUseOr(ids, "car_incolor_id", 600));

            DataTable dt = sp.Query(new Dictionary<string, string>());

            // Each row adds its name/code value and a comma, and the last comma is removed after
            // the loop. Example: rows Black/B01 and Beige/E02 give "Black/B01,Beige/E02".
            foreach (DataRow item in dt.Rows)
            {
                nameCode.Append(item["NAMECODE"].ToString());
                nameCode.Append(",");
            }

            // Guards the Remove. With no matching rows the builder is empty, and the method
            // returns an empty string.
            if (nameCode.Length > 0)
                nameCode.Remove(nameCode.Length - 1, 1);

            return nameCode.ToString();
        }

        /// <summary>
        /// 查询车型名称字典
        /// </summary>
        public DataTable QueryCarTypeName(IDictionary<string, string> dicParam)
        {
            // Checked before the query is built, so every lookup through this method is limited to
            // one base series.
            DictionaryCheck.CheckStringNoEmpty(dicParam, "BASE_SERIES_ID", "基准车系ID");

            SqlQueryParser sp = new SqlQueryParser();
            // DECODE maps IS_ENABLE '0' and '1' to display labels, and any other value gives a
            // NULL IS_ENABLE_CN. UPDATE_CONTROL_ID is returned so that a caller can pass it back
            // to UpdateCarTypeName.
            sp.Sql(@"SELECT T.CAR_TYPE_NAME,
                               T.CARTYPE_NAME_ID,
                               T.UPDATE_CONTROL_ID,
                               DECODE(T.IS_ENABLE, '0', '停用', '1', '启用') IS_ENABLE_CN,
                               T.IS_ENABLE
                          FROM T_VE_DB_VE_CARTYPE_NAME T
                         WHERE 1 = 1
                        ");
            // Each keyed fragment is an exact equality test on one column. AddCarTypeName relies
            // on the BASE_SERIES_ID and CAR_TYPE_NAME pair for its duplicate check.
            sp.Sql(@"BASE_SERIES_ID",@"   AND T.BASE_SERIES_ID = @BASE_SERIES_ID");
            sp.Sql(@"IS_ENABLE",@"   AND T.IS_ENABLE = @IS_ENABLE");
            sp.Sql(@"CARTYPE_NAME_ID", @"   AND T.CARTYPE_NAME_ID = @CARTYPE_NAME_ID");
            sp.Sql(@"CAR_TYPE_NAME", @"   AND T.CAR_TYPE_NAME = @CAR_TYPE_NAME");
            return sp.Query(dicParam);
        }

        public string AddCarTypeName(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            DictionaryCheck.CheckStringNoEmpty(dicParam, "BASE_SERIES_ID", "基准车系ID");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "CAR_TYPE_NAME", "车型名称");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "USER_ID", "用户ID");

            // A separate dictionary carries only the series and the name, so the duplicate check
            // does not also filter on IS_ENABLE or CARTYPE_NAME_ID that dicParam may hold. A
            // disabled row with the same name therefore still blocks the insert. The lookup is
            // made without tran.
            IDictionary<string, string> dicParamQuery = new Dictionary<string, string>();
            dicParamQuery["BASE_SERIES_ID"] = dicParam["BASE_SERIES_ID"];
            dicParamQuery["CAR_TYPE_NAME"] = dicParam["CAR_TYPE_NAME"];
            DataTable dt = QueryCarTypeName(dicParamQuery);
            if (dt.Rows.Count > 0)
            {
                throw new DataAccessException("该基准车系下已存在同样的车型名称数据！");
            }

            string newID = "";

            // A caller-supplied CARTYPE_NAME_ID is used as is. Otherwise a new GUID is generated
            // and written back into dicParam, so the INSERT can bind it and the caller's
            // dictionary holds the new ID afterwards.
            if (!string.IsNullOrEmpty(dicParam.SafeGet("CARTYPE_NAME_ID")))
            {
                newID = dicParam["CARTYPE_NAME_ID"];
            }
            else
            {
                newID = StringHelper.GetGUID();
                dicParam["CARTYPE_NAME_ID"] = newID;
            }

            // The trailing names list the dicParam entries that the statement uses. USER_ID fills
            // both CREATOR and MODIFIER.
            int iRowCount = SqlQueryParser.Update(@"INSERT INTO T_VE_DB_VE_CARTYPE_NAME
              (
              CARTYPE_NAME_ID,
              CAR_TYPE_NAME,
              BASE_SERIES_ID,
              CREATOR,
              MODIFIER
              )
              VALUES
              (
              @CARTYPE_NAME_ID,
              @CAR_TYPE_NAME,
              @BASE_SERIES_ID,
              @USER_ID,
              @USER_ID
              )", dicParam, tran, "CARTYPE_NAME_ID", "CAR_TYPE_NAME", "BASE_SERIES_ID", "USER_ID");

            // An insert that reports no affected row raises the same ConcurrencyException as a
            // failed update.
            if (iRowCount <= 0)
            {
                throw new ConcurrencyException();
            }

            return newID;
        }

        public int UpdateCarTypeName(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            DictionaryCheck.CheckStringNoEmpty(dicParam, "CARTYPE_NAME_ID", "车型名称ID");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "UPDATE_CONTROL_ID", "并发标识");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "CAR_TYPE_NAME", "车型名称");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "IS_ENABLE", "是否启用");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "USER_ID", "用户ID");

            // Optimistic concurrency: the row is changed only if its UPDATE_CONTROL_ID still
            // equals the token the caller read, and each success stores a fresh sys_guid().
            // Example: two users read token A. The first update matches and sets token B, while
            // the second still sends A, matches 0 rows and gets ConcurrencyException.
            int iRow = SqlQueryParser.Update(@"UPDATE T_VE_DB_VE_CARTYPE_NAME T
                 SET T.CAR_TYPE_NAME     = @CAR_TYPE_NAME,
                     T.IS_ENABLE         = @IS_ENABLE,
                     T.MODIFIER          = @USER_ID,
                     T.LAST_UPDATED_DATE = SYSTIMESTAMP,
                     T.UPDATE_CONTROL_ID = sys_guid()
               WHERE T.CARTYPE_NAME_ID = @CARTYPE_NAME_ID
                 AND T.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID", dicParam, tran, "CAR_TYPE_NAME", "IS_ENABLE", "USER_ID", "CARTYPE_NAME_ID", "UPDATE_CONTROL_ID");

            if (iRow <= 0)
            {
                throw new ConcurrencyException();
            }

            return iRow;
        }

        public DataTable QueryCarColorTypeSupplyStatus(IDictionary<string, string> dicParam)
        {
            SqlQueryParser sp = new SqlQueryParser();
            // A product colour row with a NULL SUPPLY_STATUS reads as 'SP'. Each of the three IDs
            // below narrows the result by exact match.
            sp.Sql(@"SELECT NVL(T.SUPPLY_STATUS,'SP') SUPPLY_STATUS
                          FROM T_MDM_CAR_TYPE_COLOR T
                         WHERE 1 = 1
                        ");
            sp.Sql(@"CAR_CONFIG_ID", @"   AND T.CAR_CONFIG_ID = @CAR_CONFIG_ID");
            sp.Sql(@"CAR_COLOR_ID", @"   AND T.CAR_COLOR_ID = @CAR_COLOR_ID");
            sp.Sql(@"CAR_INCOLOR_ID", @"   AND T.CAR_INCOLOR_ID = @CAR_INCOLOR_ID");
            return sp.Query(dicParam);
        }
    }
}
