/*
 * Data-access methods of the partial DProduct class that rewrite sale car type rows and query
 * dealer lists. The two write methods run statements through SqlQueryParser against
 * T_VE_DB_SALE_CARTYPE on a DbTransaction supplied by the caller, so commit and rollback stay with
 * that caller. Both write methods return the string "1" when they finish. The two query methods
 * build a single SELECT text step by step, appending a filter fragment for each non-empty key in
 * the parameter dictionary, then run it with that same dictionary and a null transaction.
 * Comma-separated id lists are spliced into IN clauses as text, while single values go through
 * named parameters.
 */
using System;
using System.Collections.Generic;
using EVRILIO.Tools;
using System.Data;
using System.Data.SqlClient;
using EVRILIO.DataAccess.Common;
using EVRILIO.DataAccess.Vehicle.Finance;
using System.Data.Common;
using EVRILIO.DataAccess.Vehicle.BaseData;

namespace EVRILIO.DataAccess.Vehicle.Car
{
    public partial class DProduct
    {
        /// <summary>
        /// Deletes the sale car type rows whose ids are listed, comma separated, in
        /// SALE_CARTYPE_ID, using the caller's transaction. It throws DataAccessException when the
        /// key is missing or empty, and again when no row was deleted, so a list naming only
        /// unknown ids fails instead of passing silently.
        /// </summary>
        public string RemoveSaleCarType(DbTransaction tran, IDictionary<string, string> dicData)
        {

            if ((!dicData.ContainsKey("SALE_CARTYPE_ID")) || (string.IsNullOrEmpty(dicData["SALE_CARTYPE_ID"])))
            {
                throw new DataAccessException("销售车型ID为空，不合法！");
            }
            SqlQueryParser sqlParam = new SqlQueryParser();
            sqlParam.Sql(@" DELETE 
                FROM T_VE_DB_SALE_CARTYPE 
                WHERE 1=1");

            // Quotes are stripped and each piece is trimmed before being joined back, so "'a', b"
            // becomes the pieces "a" and "b" and then the clause IN ('a','b'). A trailing comma
            // leaves an empty piece, which becomes '' in the list.
            string[] idList = dicData["SALE_CARTYPE_ID"].Replace("'", "").Split(new char[] { ',' });
            for (int i = 0; i < idList.Length; i++)
            {
                idList[i] = idList[i].Trim();
            }
            sqlParam.Sql(@"  AND SALE_CARTYPE_ID IN ('" + string.Join("','", idList) + "')");
            
            // Update runs the DELETE on tran and returns the affected row count; dicData is passed
            // even though this statement has no named parameters.
            int rtnCount = sqlParam.Update(dicData, tran);

            // A count of zero means none of the listed ids matched.
            if (1 > rtnCount)
            {
                throw new DataAccessException("删除失败");
            }

            return "1";
        }


        /// <summary>
        /// For each of three groups A, B and C, copies the rows of one reference year-month onto
        /// every year-month in a matching list, replacing what those months held. A group runs only
        /// when REF_YEAR_MONTH_x is non-empty, and then UPDATE_YEAR_MONTH_LIST_x, CAR_BRAND_CODE
        /// and USER_ID must also be present or the dictionary lookup throws. Groups run in the
        /// order A, B, C on the caller's transaction, and row counts are not checked.
        /// </summary>
        public string SyncSaleCarType(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // sqlParam1 clears one target month: rows are matched on year, month, class and brand
            // code, each bound from the per-month dictionary built in the loops below.
            SqlQueryParser sqlParam1 = new SqlQueryParser();
            sqlParam1.Sql(@"DELETE 
                        FROM T_VE_DB_SALE_CARTYPE 
                        WHERE 1=1");
            sqlParam1.Sql("SALE_YEAR", @"  AND SALE_YEAR = @SALE_YEAR", DbDataType.NVarChar);
            sqlParam1.Sql("SALE_MONTH", @"  AND SALE_MONTH =@SALE_MONTH", DbDataType.NVarChar);
            sqlParam1.Sql("SALE_CARTYPE_CLASS", @"  AND SALE_CARTYPE_CLASS =@SALE_CARTYPE_CLASS", DbDataType.NVarChar);
            sqlParam1.Sql("CAR_BRAND_CODE", @"  AND CAR_BRAND_CODE=@CAR_BRAND_CODE", DbDataType.NVarChar);

            // sqlParam2 is an INSERT ... SELECT that reads the reference month's rows and writes a
            // copy of each under the target year and month. Every copy gets a fresh SYS_GUID() as
            // its id and as UPDATE_CONTROL_ID, USER_ID as both creator and modifier, SYSDATE for
            // both timestamps and IS_ENABLE '1'; configuration, colour and brand columns come from
            // the source row.
            SqlQueryParser sqlParam2 = new SqlQueryParser();
            sqlParam2.Sql(@"INSERT INTO T_VE_DB_SALE_CARTYPE (
                      SALE_CARTYPE_ID,
                      SALE_YEAR,/*年份*/
                      SALE_MONTH,/*月份*/
                      SALE_CARTYPE_CLASS,/*销售分类*/
                      CAR_CONFIG_ID,/*车型配置ID*/
                      CAR_INCOLOR_ID,/*内饰颜色ID*/
                      CAR_COLOR_ID,/*车身颜色ID*/
                      CAR_BRAND_CODE,
                      CREATOR /*创建人*/,
                      CREATED_DATE /*创建时间*/,
                      MODIFIER /*最后更新人员*/,
                      LAST_UPDATED_DATE /*最后更新时间*/,
                      IS_ENABLE /*是否可用*/,
                      UPDATE_CONTROL_ID /*并发控制字段*/
                      )
                      SELECT
                      SYS_GUID(),");
            // These select-list values must stay in the same order as the INSERT column list
            // above; year, month and class here are the target's values.
            sqlParam2.Sql("SALE_YEAR", @"    @SALE_YEAR,", DbDataType.NVarChar);
            sqlParam2.Sql("SALE_MONTH", @"    @SALE_MONTH,", DbDataType.NVarChar);
            sqlParam2.Sql("SALE_CARTYPE_CLASS", @"    @SALE_CARTYPE_CLASS,", DbDataType.NVarChar);
             sqlParam2.Sql(@"    CAR_CONFIG_ID,
                                    CAR_INCOLOR_ID,
                                    CAR_COLOR_ID,
                                    CAR_BRAND_CODE,");
              // USER_ID is bound twice, first for CREATOR and then for MODIFIER.
              sqlParam2.Sql("USER_ID", @"    @USER_ID,", DbDataType.NVarChar);
              sqlParam2.Sql(@"     SYSDATE,");
              sqlParam2.Sql("USER_ID", @"     @USER_ID,", DbDataType.NVarChar);
              sqlParam2.Sql(@"     SYSDATE,
                                   '1',
                                   SYS_GUID()
                                   FROM
                                   T_VE_DB_SALE_CARTYPE
                                   WHERE 1=1");
              // Source rows are located through REF_SALE_YEAR and REF_SALE_MONTH, while
              // SALE_CARTYPE_CLASS and CAR_BRAND_CODE reuse the target's values, so a copy never
              // crosses class or brand.
              sqlParam2.Sql("REF_SALE_YEAR", @"     AND SALE_YEAR=@REF_SALE_YEAR", DbDataType.NVarChar);
              sqlParam2.Sql("REF_SALE_MONTH", @"     AND SALE_MONTH=@REF_SALE_MONTH", DbDataType.NVarChar);
              sqlParam2.Sql("SALE_CARTYPE_CLASS", @"     AND SALE_CARTYPE_CLASS=@SALE_CARTYPE_CLASS", DbDataType.NVarChar);
              sqlParam2.Sql("CAR_BRAND_CODE", @"     AND CAR_BRAND_CODE=@CAR_BRAND_CODE", DbDataType.NVarChar);
            IDictionary<string, string> dicData2;
            int result1;
            // The three blocks differ only in the key suffix and in the class written to
            // SALE_CARTYPE_CLASS.
            if ((dicData.ContainsKey("REF_YEAR_MONTH_A")) && (!string.IsNullOrEmpty(dicData["REF_YEAR_MONTH_A"])))
            {
                // The list is split on ',' without trimming, and each entry is split at '-' into
                // year part [0] and month part [1]; an entry with no hyphen makes index [1] throw
                // IndexOutOfRangeException.
                foreach (string str in dicData["UPDATE_YEAR_MONTH_LIST_A"].Split(new char[]{','}))
                {
                    dicData2 = new Dictionary<string, string>();
                    dicData2["CAR_BRAND_CODE"] = dicData["CAR_BRAND_CODE"];
                    dicData2["SALE_YEAR"] = str.Split(new char[] { '-' })[0];
                    dicData2["SALE_MONTH"] = str.Split(new char[] { '-' })[1];
                    dicData2["SALE_CARTYPE_CLASS"] = "1";
                    // For each target month the delete runs before the copy, so old rows of that
                    // month, class and brand are gone before the new ones arrive. If a target
                    // month equals the reference month, its rows are deleted before the SELECT
                    // reads them and nothing is copied.
                    result1 = sqlParam1.Update(dicData2, tran);
                    // USER_ID and the reference keys are added only after the delete, since
                    // sqlParam1 binds none of them.
                    dicData2["USER_ID"] = dicData["USER_ID"];
                    dicData2["REF_SALE_YEAR"] = dicData["REF_YEAR_MONTH_A"].Split(new char[] { '-' })[0];
                    dicData2["REF_SALE_MONTH"] = dicData["REF_YEAR_MONTH_A"].Split(new char[] { '-' })[1];
                    result1 = sqlParam2.Update(dicData2, tran);
                }
            }

            // Group B repeats group A's steps with its own _B keys and class value.
            if ((dicData.ContainsKey("REF_YEAR_MONTH_B")) && (!string.IsNullOrEmpty(dicData["REF_YEAR_MONTH_B"])))
            {
                foreach (string str in dicData["UPDATE_YEAR_MONTH_LIST_B"].Split(new char[] { ',' }))
                {
                    dicData2 = new Dictionary<string, string>();
                    dicData2["SALE_YEAR"] = str.Split(new char[] { '-' })[0];
                    dicData2["SALE_MONTH"] = str.Split(new char[] { '-' })[1];
                    dicData2["SALE_CARTYPE_CLASS"] = "2";
                    dicData2["CAR_BRAND_CODE"] = dicData["CAR_BRAND_CODE"];
                    result1 = sqlParam1.Update(dicData2, tran);
                    dicData2["USER_ID"] = dicData["USER_ID"];
                    dicData2["REF_SALE_YEAR"] = dicData["REF_YEAR_MONTH_B"].Split(new char[] { '-' })[0];
                    dicData2["REF_SALE_MONTH"] = dicData["REF_YEAR_MONTH_B"].Split(new char[] { '-' })[1];
                    result1 = sqlParam2.Update(dicData2, tran);
                }
            }
            // Group C repeats the same steps with the _C keys and its own class value.
            if ((dicData.ContainsKey("REF_YEAR_MONTH_C")) && (!string.IsNullOrEmpty(dicData["REF_YEAR_MONTH_C"])))
            {
                foreach (string str in dicData["UPDATE_YEAR_MONTH_LIST_C"].Split(new char[] { ',' }))
                {
                    dicData2 = new Dictionary<string, string>();
                    dicData2["SALE_YEAR"] = str.Split(new char[] { '-' })[0];
                    dicData2["SALE_MONTH"] = str.Split(new char[] { '-' })[1];
                    dicData2["SALE_CARTYPE_CLASS"] = "3";
                    dicData2["CAR_BRAND_CODE"] = dicData["CAR_BRAND_CODE"];
                    result1 = sqlParam1.Update(dicData2, tran);
                    dicData2["USER_ID"] = dicData["USER_ID"];
                    dicData2["REF_SALE_YEAR"] = dicData["REF_YEAR_MONTH_C"].Split(new char[] { '-' })[0];
                    dicData2["REF_SALE_MONTH"] = dicData["REF_YEAR_MONTH_C"].Split(new char[] { '-' })[1];
                    result1 = sqlParam2.Update(dicData2, tran);
                }
            }

            return "1";
        }

        #region 专营店管理

        /// <summary>
        ///  专营店查询
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable DealerQuery(IDictionary<string, string> dicParam)
        {
            // Builds one query from two halves joined by UNION ALL: dealers from
            // V_CYVATRA_DLR_ORG_VE (alias VD) with ORG_TYPE '1' or '3', then enabled T_FI_NONDLR
            // rows with SALE_GRADE 'N', whose area columns are empty strings and whose AREA_NAME
            // is a fixed label. Filters are appended to each half separately, so a filter meant
            // for both must be added in both places.
            SqlQueryParser sqlParam = new SqlQueryParser();

            //查            
            sqlParam.Sql(@"SELECT * FROM (");            

            // Both halves select the same 21 columns in the same order, which UNION ALL requires;
            // keep them aligned when a column is added or moved.
            sqlParam.Sql(@"SELECT AREA_ID /*区域ID*/,
                               AREA_CODE /*区域编码*/,
                               AREA_NAME /*区域名称*/,
                               BIG_AREA_ID /*大区ID*/,
                               BIG_AREA_CODE /*大区编码*/,
                               BIG_AREA_NAME /*大区名称*/,
                               SMALL_AREA_ID /*小区ID*/,
                               SMALL_AREA_CODE /*小区编码*/,
                               SMALL_AREA_NAME /*小区名称*/,
                               PROVINCE_ID /*省份ID*/,
                               PROVINCE_CODE /*省份编码*/,
                               PROVINCE_NAME /*省份名称*/,
                               CITY_ID /*城市ID*/,
                               CITY_CODE /*城市编码*/,
                               CITY_NAME /*城市名称*/,
                               DLR_ID /*专营店ID*/,
                               DLR_CODE /*专营店编码*/,
                               DLR_SHORT_NAME /*专营店简称*/,
                               DLR_FULL_NAME /*专营店全称*/,
                               MANAGER_NAME /*负责人名字*/,
                               MANAGER_TEL /*负责人电话*/
                          FROM V_CYVATRA_DLR_ORG_VE VD
                            WHERE 1=1 AND ORG_TYPE IN ('1','3') 
                        ");

            #region 条件
            //停用标识
            if ((dicParam.ContainsKey("chb")) && (!string.IsNullOrEmpty(dicParam["chb"])))
            {
                // A chb value of "0" allows IS_ENABLE '0' or '1'; any other non-empty value is
                // bound and matched exactly.
                if (dicParam["chb"].Equals("0"))
                    sqlParam.Sql(@"  AND VD.IS_ENABLE in('0','1')");
                else
                    sqlParam.Sql("chb", @"  AND VD.IS_ENABLE=@chb", DbDataType.NVarChar);
            }

            //如果是人员专营店需要取人员专营店            
            if ((dicParam.ContainsKey("USER_ID")) && (!string.IsNullOrEmpty(dicParam["USER_ID"])))
            {
                //取人员专营店
                IDictionary<string, string> dicDataUserDlr = new Dictionary<string, string>();
                dicDataUserDlr["USER_ID"] = dicParam["USER_ID"];
                // When USER_ID is given, CAR_BRAND_CODE must be present too, or this lookup throws
                // KeyNotFoundException.
                dicDataUserDlr["CAR_BRAND_CODE"] = dicParam["CAR_BRAND_CODE"];
                DHostOthInv DHostOthInv = new DHostOthInv();
                // The DLR_ID_LIST value returned by QueryUserDlr is turned into a DLR_ID condition
                // by StringHelper.GetQueryConditionUseOr, limiting this half to the user's
                // dealers.
                string dlrId = DHostOthInv.QueryUserDlr(dicDataUserDlr)["DLR_ID_LIST"].ToString();
                sqlParam.Sql(StringHelper.GetQueryConditionUseOr(dlrId, "DLR_ID", 600));
            }

            //大区
            if ((dicParam.ContainsKey("BIG_AREA_ID")) && (!string.IsNullOrEmpty(dicParam["BIG_AREA_ID"])))
            {
                // Ids are spliced in as text: quotes are removed and commas become "','", so "a,b"
                // yields IN ('a','b'), while "a, b" keeps the space and yields 'a' and ' b'. Area
                // and province filters exist only in this half, so they never remove non-dealer
                // rows.
                sqlParam.Sql(string.Format(@"  AND  BIG_AREA_ID IN ('{0}')", dicParam["BIG_AREA_ID"].Replace("'", "").Replace(",", "','")));
            }
            //省份
            if ((dicParam.ContainsKey("PROVINCE_ID")) && (!string.IsNullOrEmpty(dicParam["PROVINCE_ID"])))
            {
                sqlParam.Sql(string.Format(@"  AND PROVINCE_ID IN ('{0}')", dicParam["PROVINCE_ID"].Replace("'", "").Replace(",", "','")));

            }
            //专营店简称
            if ((dicParam.ContainsKey("DLR_SHORT_NAME")) && (!string.IsNullOrEmpty(dicParam["DLR_SHORT_NAME"])))
            {
                // The short name goes through the parser's Like overload as a bound parameter
                // rather than spliced text.
                sqlParam.Like("DLR_SHORT_NAME", @"  AND DLR_SHORT_NAME LIKE  @DLR_SHORT_NAME ", PercentSignStyle.All);

            }
            //专营店代码
            if ((dicParam.ContainsKey("DLR_CODE")) && (!string.IsNullOrEmpty(dicParam["DLR_CODE"])))
            {
                // Dealer codes use the same list splicing as BIG_AREA_ID.
                sqlParam.Sql(string.Format(@"   AND DLR_CODE IN ('{0}')", dicParam["DLR_CODE"].Replace("'", "").Replace(",", "','")));
            }

            if ((dicParam.ContainsKey("CUST_TYPE")) && (!string.IsNullOrEmpty(dicParam["CUST_TYPE"])))
            {
                // A CUST_TYPE of trimmed length 1 is compared with DLR_RELEATION, and a longer one
                // with PV_COMP_CODE; both require a T_MDM_ORG_DLR row for the same DLR_ID with
                // ORG_TYPE '1' or '3'.
                if (dicParam["CUST_TYPE"].Trim().Length == 1)
                {
                    sqlParam.Sql(@"CUST_TYPE", @" AND EXISTS(SELECT PV_COMP_CODE,DLR_RELEATION FROM T_MDM_ORG_DLR O 
                    WHERE O.DLR_ID=VD.DLR_ID AND O.DLR_RELEATION=@CUST_TYPE AND O.ORG_TYPE IN ('1','3'))", DbDataType.NVarChar);
                }
                else
                {
                    sqlParam.Sql(@"CUST_TYPE", @" AND EXISTS(SELECT PV_COMP_CODE,DLR_RELEATION FROM T_MDM_ORG_DLR O 
                    WHERE O.DLR_ID=VD.DLR_ID AND O.PV_COMP_CODE=@CUST_TYPE AND O.ORG_TYPE IN ('1','3'))", DbDataType.NVarChar);
                }
            }            
            #endregion
            
            // Closes the first half as derived table A, sorted by the order-number columns, which
            // are used only for sorting and are not in its select list.
            sqlParam.Sql(@" ORDER BY BIG_AREA_ORDER_NO   ,
                  SMALL_AREA_ORDER_NO ,
                  PROVINCE_ORDER_NO   ,
                  CITY_ORDER_NO       ,
                  DLR_ORDER_NO        ) A ");
            // The non-dealer half reuses DLR_SHORT_NAME as DLR_FULL_NAME and gives empty strings
            // for every area, province, city and manager column.
            sqlParam.Sql(@"UNION ALL  SELECT * FROM(
                        SELECT '' AREA_ID /*区域ID*/,
                               '' AREA_CODE /*区域编码*/,
                               '非专营店' AREA_NAME /*区域名称*/,
                               '' BIG_AREA_ID /*大区ID*/,
                               '' BIG_AREA_CODE /*大区编码*/,
                               '' BIG_AREA_NAME /*大区名称*/,
                               '' SMALL_AREA_ID /*小区ID*/,
                               '' SMALL_AREA_CODE /*小区编码*/,
                               '' SMALL_AREA_NAME /*小区名称*/,
                               '' PROVINCE_ID /*省份ID*/,
                               '' PROVINCE_CODE /*省份编码*/,
                               '' PROVINCE_NAME /*省份名称*/,
                               '' CITY_ID /*城市ID*/,
                               '' CITY_CODE /*城市编码*/,
                               '' CITY_NAME /*城市名称*/,
                               DLR_ID /*专营店ID*/,
                               DLR_CODE /*专营店编码*/,
                               DLR_SHORT_NAME /*专营店简称*/,
                               DLR_SHORT_NAME DLR_FULL_NAME /*专营店全称*/,
                               '' MANAGER_NAME /*负责人名字*/,
                               '' MANAGER_TEL /*负责人电话*/
                               
                          FROM T_FI_NONDLR
                         WHERE SALE_GRADE = 'N' AND IS_ENABLE=1
                        ");

            #region 条件
            //专营店简称
            if ((dicParam.ContainsKey("DLR_SHORT_NAME")) && (!string.IsNullOrEmpty(dicParam["DLR_SHORT_NAME"])))
            {
                // The same short-name filter as in the first half, applied to T_FI_NONDLR.
                sqlParam.Like("DLR_SHORT_NAME", @"  AND DLR_SHORT_NAME like @DLR_SHORT_NAME", PercentSignStyle.All);

            }
            //专营店代码
            if ((dicParam.ContainsKey("DLR_CODE")) && (!string.IsNullOrEmpty(dicParam["DLR_CODE"])))
            {
                sqlParam.Sql(string.Format(@"   AND DLR_CODE IN ('{0}')", dicParam["DLR_CODE"].Replace("'", "").Replace(",", "','")));
            }

            if ((dicParam.ContainsKey("CUST_TYPE")) && (!string.IsNullOrEmpty(dicParam["CUST_TYPE"])))
            {
                // CUST_TYPE is only ever tested against T_MDM_ORG_DLR, so when it is set 1=2 drops
                // every non-dealer row and the result holds dealers only.
                sqlParam.Sql(@" AND 1=2 ");
            }

            //如果是人员专营店需要取人员专营店            
            if ((dicParam.ContainsKey("USER_ID")) && (!string.IsNullOrEmpty(dicParam["USER_ID"])))
            {
                //取人员专营店
                IDictionary<string, string> dicDataUserDlr = new Dictionary<string, string>();
                dicDataUserDlr["USER_ID"] = dicParam["USER_ID"];
                DCommonRule DCommonRule = new DCommonRule();
                // Here the user's dealers come from DCommonRule.QueryUserDealer with USER_ID
                // alone, a different source from the first half, and CAR_BRAND_CODE is not needed.
                string dlrId = DCommonRule.QueryUserDealer(dicDataUserDlr);
                sqlParam.Sql(StringHelper.GetQueryConditionUseOr(dlrId, "DLR_ID", 600));
            }

            #endregion

            // Closes the second half as derived table B, sorted by DLR_CODE.
            sqlParam.Sql(@" ORDER BY DLR_CODE) B");
            // The whole parameter dictionary is passed so the parser can bind chb, DLR_SHORT_NAME
            // and CUST_TYPE.
            return sqlParam.Query(dicParam, null);
        }

        /// <summary>
        ///  专营店特殊查询（日志查看）
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, Object> QuerySpecialDlr(IDictionary<string, string> dicParam)
        {
            // Returns dealers and organisations in one dictionary: the QueryPage result when
            // StaticConstant.PAGE_NO is a key, otherwise a DataTable stored under
            // StaticConstant.DT_RESULT. The query joins enabled rows of the dealer view with
            // STATUS '1' rows of T_VORG_ORGANIZATION, the latter marked 'INF' in all three AREA
            // columns.
            IDictionary<string, Object> drt = new Dictionary<string, Object>() { };
            SqlQueryParser sqlParam = new SqlQueryParser();

            //查
            
            sqlParam.Sql(@"SELECT * FROM (
                   SELECT 0                     as CHECKED,
                   A.AREA_ID /*区域ID*/,
                   A.AREA_CODE /*区域编码*/,
                   A.AREA_NAME /*区域名称*/,
                   A.BIG_AREA_ID /*大区ID*/,
                   A.BIG_AREA_CODE /*大区编码*/,
                   A.BIG_AREA_NAME /*大区名称*/,
                   A.SMALL_AREA_ID /*小区ID*/,
                   A.SMALL_AREA_CODE /*小区编码*/,
                   A.SMALL_AREA_NAME /*小区名称*/,
                   A.PROVINCE_ID /*省份ID*/,
                   A.PROVINCE_CODE /*省份编码*/,
                   A.PROVINCE_NAME /*省份名称*/,
                   A.CITY_ID /*城市ID*/,
                   A.CITY_CODE /*城市编码*/,
                   A.CITY_NAME /*城市名称*/,
                   A.DLR_ID              DLR_ID /*专营店ID*/,
                   A.DLR_CODE /*专营店编码*/,
                   A.DLR_SHORT_NAME /*专营店简称*/,
                   A.DLR_FULL_NAME /*专营店全称*/,
                   A.MANAGER_NAME /*负责人名字*/,
                   A.MANAGER_TEL /*负责人电话*/,
                   A.BIG_AREA_ORDER_NO,
                   a.SMALL_AREA_ORDER_NO,
                   A.PROVINCE_ORDER_NO,
                   A.CITY_ORDER_NO,
                   A.DLR_ORDER_NO
              FROM CYVATRA.V_CYVATRA_DLR_ORG_VE A
             WHERE 1 = 1
               AND ORG_TYPE IN ('1', '3')
               AND A.IS_ENABLE = '1'
            UNION
            SELECT 0 as CHECKED,
                   'INF' AS AREA_ID /*区域ID*/,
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
                   TO_CHAR(E.DEALERNO) AS DLR_CODE /*专营店编码*/,
                   E.COPNAME_S AS DLR_SHORT_NAME /*专营店简称*/,
                   E.COPNAME AS DLR_FULL_NAME /*专营店全称*/,
                   E.CONTACT AS MANAGER_NAME /*负责人名字*/,
                   E.CONTACT_PHONE AS MANAGER_TEL /*负责人电话*/,
                   B.ORDERNO AS BIG_AREA_ORDER_NO,
                   1 as SMALL_AREA_ORDER_NO,
                   C.ORDERNO AS PROVINCE_ORDER_NO,
                   1 as CITY_ORDER_NO,
                   E.ORDERNO AS DLR_ORDER_NO
              FROM CYVATRA.T_VORG_ORGANIZATION E
              LEFT JOIN CYVATRA.T_BASE_BIGAREA B
                ON E.DET_AREA = B.BIGAREA
              LEFT JOIN CYVATRA.T_BASE_PROVINCE C
                ON E.PROVINCE = C.PROVINCE
             WHERE 1 = 1
               AND E.STATUS = '1' ) T WHERE 1=1");

            #region 条件
            
            //大区
            if ((dicParam.ContainsKey("BIG_AREA_ID")) && (!string.IsNullOrEmpty(dicParam["BIG_AREA_ID"])))
            {
                // Same list splicing as in DealerQuery, but applied to T; organisations whose
                // big-area join found nothing have a null BIG_AREA_ID and drop out under this
                // filter.
                sqlParam.Sql(string.Format(@"  AND  BIG_AREA_ID IN ('{0}')", dicParam["BIG_AREA_ID"].Replace("'", "").Replace(",", "','")));
            }
            //省份
            if ((dicParam.ContainsKey("PROVINCE_ID")) && (!string.IsNullOrEmpty(dicParam["PROVINCE_ID"])))
            {
                sqlParam.Sql(string.Format(@"  AND PROVINCE_ID IN ('{0}')", dicParam["PROVINCE_ID"].Replace("'", "").Replace(",", "','")));

            }
            //专营店简称
            if ((dicParam.ContainsKey("DLR_SHORT_NAME")) && (!string.IsNullOrEmpty(dicParam["DLR_SHORT_NAME"])))
            {
                // The bound name is wrapped in '%' with Oracle's || operator for a contains match.
                sqlParam.Like("DLR_SHORT_NAME", @"  AND DLR_SHORT_NAME LIKE '%' ||  @DLR_SHORT_NAME || '%'", PercentSignStyle.All);

            }
            //专营店代码
            if ((dicParam.ContainsKey("DLR_CODE")) && (!string.IsNullOrEmpty(dicParam["DLR_CODE"])))
            {
                // Dealer code here is a substring match on one bound value, not the
                // comma-separated list used in DealerQuery.
                sqlParam.Sql(@"DLR_CODE", @"   AND DLR_CODE LIKE '%' || @DLR_CODE || '%'", DbDataType.NVarChar);
            }
            if ((dicParam.ContainsKey("CUST_TYPE")) && (!string.IsNullOrEmpty(dicParam["CUST_TYPE"])))
            {
                // Same CUST_TYPE rule as in DealerQuery, correlated on T.DLR_ID, so an
                // organisation row passes only when its converted ORGID appears as a DLR_ID in
                // T_MDM_ORG_DLR.
                if (dicParam["CUST_TYPE"].Trim().Length == 1)
                {
                    sqlParam.Sql(@"CUST_TYPE", @" AND EXISTS(SELECT PV_COMP_CODE,DLR_RELEATION FROM T_MDM_ORG_DLR O 
                    WHERE O.DLR_ID=T.DLR_ID AND O.DLR_RELEATION=@CUST_TYPE AND O.ORG_TYPE IN ('1','3'))", DbDataType.NVarChar);
                }
                else
                {
                    sqlParam.Sql(@"CUST_TYPE", @" AND EXISTS(SELECT PV_COMP_CODE,DLR_RELEATION FROM T_MDM_ORG_DLR O 
                    WHERE O.DLR_ID=T.DLR_ID AND O.PV_COMP_CODE=@CUST_TYPE AND O.ORG_TYPE IN ('1','3'))", DbDataType.NVarChar);
                }
            }     



            #endregion

            // Big-area order runs descending and the rest ascending; under Oracle's default, rows
            // with a null big-area order sort first.
            sqlParam.Sql(@" ORDER BY BIG_AREA_ORDER_NO   DESC,
                  SMALL_AREA_ORDER_NO ,
                  PROVINCE_ORDER_NO   ,
                  CITY_ORDER_NO       ,
                  DLR_ORDER_NO        ");

            // Only the key's presence is checked, not its value, and QueryPage's dictionary
            // replaces drt entirely.
            if (dicParam.ContainsKey(StaticConstant.PAGE_NO)) //分页查询
            {
                drt = sqlParam.QueryPage(dicParam, null);
            }
            else //普通查询
            {
                DataTable result = sqlParam.Query(dicParam, null);
                // Storing the table under DT_RESULT lets callers read both the paged and the plain
                // result from a dictionary.
                drt[StaticConstant.DT_RESULT] = result;
            }
            return drt;
        }
       
        #endregion
    }
}
