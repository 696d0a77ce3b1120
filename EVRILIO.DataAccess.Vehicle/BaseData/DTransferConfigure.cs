/*
 * Builds and runs one Oracle query that lists each dealer's summed monthly pick-up target per
 * brand alongside its allocation record, three pairs of maximum, old and used values with the
 * unused remainder of each, and a share flag. The SQL text is assembled piece by piece in a
 * SqlQueryParser: a materialized CTE over the dealer-brand view, an inner aggregate D, a left join
 * to the allocation table A, then optional AND filters taken from the parameter dictionary and a
 * fixed ORDER BY. Both QueryTransferCounts overloads return either a paged result or, when dtExcel
 * is set, the full result under DT_RESULT. QueryTransferCountsAll always returns the full
 * DataTable. The filters for dealer, group and brand come from the same dictionary keys in every
 * method, and IsIdList gates the ID lists that are spliced straight into IN clauses.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    /// <summary>
    /// 最大经销商库存量分配设置(数据访问层)
    /// </summary>
    public partial class DTransferConfigure
    {
        #region 最大经销商库存量分配设置

        /// <summary>
        /// 查询最大经销商库存量
        /// </summary>
        /// <param name="tran">数据库事物</param>
        /// <param name="dicParam">参数字典</param>
        /// <returns>包含该查询信息的字典</returns>
        public IDictionary<string, object> QueryTransferCounts(DbTransaction tran, IDictionary<string, string> dicParam)
        {

            // A fresh parser per call keeps the SQL text and parameters of each query separate.
            // Every later Sql call appends in order, so the fragments must follow SQL clause
            // order: CTE, SELECT, inner WHERE, GROUP BY, outer WHERE, ORDER BY.
            SqlQueryParser parser = new SqlQueryParser();
            // The materialize hint asks Oracle to evaluate the CTE xx once into a temporary result
            // instead of inlining the view into the join. The CTE is named xx and is later joined
            // under the alias B.
            parser.Sql(@"with xx 
as (
select  /*+  materialize   */b.* ");
            // The UNUSENUM columns are the old value minus the used value, with a missing used
            // value counted as 0. For example, old 10 and used null gives 10, and old 10 and used
            // 4 gives 6. When the left join finds no A row, TARGET_VALUEOLD is null and so is
            // UNUSENUM. DECODE maps 1 to '是' and 0 to '否', with null first turned into 0. Any
            // other IS_SHARE value yields null text, while IS_SHARE_CODE still carries the raw
            // number. ROWNUM is assigned as rows are produced, before the outer ORDER BY, so it is
            // not a position in the sorted output.
            parser.Sql(@" from  V_CYVATRA_DLR_SALE_BRAND_INFO B  
 )  
                SELECT ROWNUM,
                               A.M_ID,
                               D.AREA_NAME,
                               D.BIG_AREA_NAME,
                               D.PROVINCE_NAME,
                               D.SMALL_AREA_NAME,
                               D.CITY_NAME,
                               D.DLR_ID,
                               D.DLR_SHORT_NAME,
                               D.YEARMONTH,
                               D.GROUP_NAME,
                               D.TARGET_VALUE,
                               A.MAXTARGET_VALUES1,
                               A.TARGET_VALUEOLD1,
                                NVL(A.USETARGET_VALUES1,0) USETARGET_VALUES1,
                               (A.TARGET_VALUEOLD1 - nvl(A.USETARGET_VALUES1,0)) UNUSENUM1,
                               A.MAXTARGET_VALUES2,
                               A.TARGET_VALUEOLD2,
                               NVL(A.USETARGET_VALUES2,0) USETARGET_VALUES2,
                               (A.TARGET_VALUEOLD2 - nvl(A.USETARGET_VALUES2,0)) UNUSENUM2,
                               A.MAXTARGET_VALUES3,
                               A.TARGET_VALUEOLD3,
                               NVL(A.USETARGET_VALUES3,0) USETARGET_VALUES3,
                               (A.TARGET_VALUEOLD3 - nvl(A.USETARGET_VALUES3,0)) UNUSENUM3,
                               DECODE(NVL(A.IS_SHARE, 0), 1, '是', 0, '否') AS IS_SHARE,
                               NVL(A.IS_SHARE, 0) IS_SHARE_CODE,
                               A.UPDATE_CONTROL_ID,
                               A.TV_YEAR,
                               A.TV_MONTH,
                               D.CAR_BRAND_CODE,
                               D.CAR_BRAND_CN
                          FROM (SELECT B.AREA_NAME,
                                       B.BIG_AREA_NAME,
                                       B.PROVINCE_NAME,
                                       B.SMALL_AREA_NAME,
                                       B.CITY_NAME,
                                       B.DLR_ID,
                                       C.TARGET_MONTH,
                                       G.GROUP_NAME,
                                       G.GROUP_ID,
                                       B.DLR_SHORT_NAME,
                                       B.CAR_SALE_BRAND_CODE CAR_BRAND_CODE,
                                       B.CAR_SALE_BRAND_CN CAR_BRAND_CN,
                                       to_char(to_date(c.target_month, 'yyyy-mm'), 'yyyy-mm') as YEARMONTH,
                                       SUM(C.TARGET_VALUE) AS TARGET_VALUE /*提车目标*/
                                  FROM T_VE_BU_PUR_MONTH_TARGET C
                                INNER JOIN xx B ON C.DLR_ID = B.DLR_ID                                                            
                                                            AND C.CAR_BRAND_CODE=B.CAR_SALE_BRAND_CODE
                                                            AND C.IS_ENABLE = '1'
                                                            AND B.IS_ENABLE = '1'
                                                            AND B.ORG_TYPE IN ('1','3')
                                  LEFT JOIN T_MDM_ORG_GROUP_AREA_D E ON B.DLR_ID = E.DLR_ID
                                                                    AND E.IS_ENABLE = '1'
                                  LEFT JOIN T_MDM_ORG_GROUP G ON E.REMARK = G.GROUP_ID
                                                             AND G.IS_ENABLE = '1'
                                 WHERE B.DLR_ID IS NOT NULL");
            //品牌
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && dicParam["CAR_BRAND_CODE"].Trim() != string.Empty && dicParam["CAR_BRAND_CODE"].IndexOf(",") <= 0)
            {
                // Reached when CAR_BRAND_CODE is non-blank and IndexOf(",") is at most 0. For
                // example, "A01" gives -1 and takes this branch, while "A01,A02" gives 3 and takes
                // the else branch. The single brand is looked up through f_db_getlookvalue with
                // lookup type 'VE0275' to pick the TARGET_TYPE_ID rows. The dictionary indexer
                // throws KeyNotFoundException only when the key is absent, which the ContainsKey
                // test prevents.
                parser.Sql("CAR_BRAND_CODE", @"   AND C.TARGET_TYPE_ID =f_db_getlookvalue('VE0275',@CAR_BRAND_CODE,'') ", DbDataType.String);
            }
            else
            {
                // With several brands, or with none, each target row's own CAR_BRAND_CODE is used
                // for the lookup instead. Rows are still limited to the target type matching their
                // brand, and the brand list itself is applied later on D.
                parser.Sql(@"   AND C.TARGET_TYPE_ID =f_db_getlookvalue('VE0275',C.CAR_BRAND_CODE,'') ");
            }
            // Appended inside the inner WHERE, so it filters target rows before SUM. The input is
            // read as yyyymm and written back in the same form. For example, "202403" stays
            // "202403", so TARGET_MONTH must be stored as a six-digit yyyymm string to match.
            parser.Sql("YEARMONTH", @"        and  c.target_month=to_char(to_date(@YEARMONTH,'yyyymm'),'yyyymm')", DbDataType.String);
            // Closes aggregate D with one row per dealer, month, group and brand. The left join to
            // A then pairs that row with its allocation by dealer, brand and TV_YEAR || TV_MONTH.
            // That concatenation must reproduce TARGET_MONTH exactly: '2024' || '03' gives
            // '202403', whereas a month stored as '3' gives '20243' and no A columns.
            parser.Sql(@"GROUP BY B.AREA_NAME,
                                  B.BIG_AREA_NAME,
                                  B.PROVINCE_NAME,
                                  B.SMALL_AREA_NAME,
                                  B.CITY_NAME,
                                  G.GROUP_NAME,
                                  B.DLR_ID,
                                  C.TARGET_MONTH,
                                  G.GROUP_ID,
                                  B.CAR_SALE_BRAND_CODE,
                                  B.CAR_SALE_BRAND_CN,
                                  B.DLR_SHORT_NAME,
                                  C.TARGET_MONTH) D
                  LEFT JOIN T_VE_DB_ALLOTMAXTAGETINFO A ON D.DLR_ID = A.DLR_ID
                                                       AND A.IS_ENABLE = '1'
                                                       AND D.TARGET_MONTH =
                                                           A.TV_YEAR || A.TV_MONTH
                                                        AND D.CAR_BRAND_CODE=A.CAR_BRAND_CODE");
            //前提条件在此写，无需再增加AND关键字。
            parser.Sql(@" WHERE 1 = 1                         
                        ");

            // Checked again after the inner-query brand branch, this time on D, so a comma list
            // like "A01,A02" also limits the output brands. The returned text is appended as is.
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && dicParam["CAR_BRAND_CODE"] != null && dicParam["CAR_BRAND_CODE"].ToString() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_BRAND_CODE"], "D.CAR_BRAND_CODE", 600));
            }
            // Uses the keyed overload with an @M_ID placeholder named after the dictionary key.
            // Because it tests an A column in the outer WHERE, a non-null M_ID also drops rows
            // that found no allocation record.
            parser.Sql("M_ID", @"   AND A.M_ID = @M_ID", DbDataType.String);
            // Dealer scope: an explicit DLR_ID list wins. Otherwise the rows are restricted to the
            // dealers returned for the current user.
            if (dicParam.ContainsKey("DLR_ID") && dicParam["DLR_ID"] != null && dicParam["DLR_ID"].ToString() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], " D.DLR_ID", 600));
            }
            else
            {
                IDictionary<string, string> _tmpparser = new Dictionary<string, string>();
                // Callers that leave DLR_ID empty must supply USER_ID, because this indexer throws
                // KeyNotFoundException when the key is absent.
                _tmpparser["USER_ID"] = dicParam["USER_ID"];
                var _dcomrule = new DCommonRule();
                // Only USER_ID is passed to QueryUserDealer. The dealer string it returns is
                // turned into a D.DLR_ID condition in the same way as an explicit list.
                string _tmpstrDealerIds = _dcomrule.QueryUserDealer(_tmpparser);
                parser.Sql(StringHelper.GetQueryConditionUseOr(_tmpstrDealerIds, "D.DLR_ID", 600));
            }
            //组织架构ID
            if (dicParam.ContainsKey("GROUP_IDS") && dicParam["GROUP_IDS"] != null && dicParam["GROUP_IDS"].ToString() != "")
            {
                // In both QueryTransferCounts overloads, GROUP_IDS goes through StringHelper like
                // the dealer lists. QueryTransferCountsAll instead validates it with IsIdList and
                // builds an IN clause.
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["GROUP_IDS"], "D.GROUP_ID", 600));
            }
            if (dicParam.ContainsKey("DLR_ID_LIST") && dicParam["DLR_ID_LIST"] != null && dicParam["DLR_ID_LIST"].ToString() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"], " D.DLR_ID", 600));
            }
            if (dicParam.ContainsKey("GROUP_ID_LIST") && dicParam["GROUP_ID_LIST"] != null && dicParam["GROUP_ID_LIST"].ToString() != "")
            {
                // The raw GROUP_ID_LIST text is concatenated into IN (...) only after IsIdList
                // accepts it. For example, "G1,G2" yields IN (G1,G2), while "G1;G2" fails the
                // pattern and appends AND 1 = 0, which returns no rows rather than ignoring the
                // filter.
                parser.Sql(IsIdList(dicParam["GROUP_ID_LIST"]) ? @"  AND D.GROUP_ID  IN (" + dicParam["GROUP_ID_LIST"] + ")" : "  AND 1 = 0");
            }
            //排序
            parser.Sql(@" ORDER BY D.AREA_NAME,
                                  D.BIG_AREA_NAME,
                                  D.PROVINCE_NAME,
                                  D.SMALL_AREA_NAME,
                                  D.CITY_NAME,
                                  D.DLR_ID,
                                  D.DLR_SHORT_NAME,
                                  D.CAR_BRAND_CODE");
            //判断是否为导出Excel数据
            if (dicParam.ContainsKey("dtExcel") && dicParam["dtExcel"] != null && dicParam["dtExcel"].ToString() != "")
            {
                // Export mode skips paging. The whole result is wrapped under the DT_RESULT key so
                // both branches return the same dictionary type.
                IDictionary<string, object> _tempdic = new Dictionary<string, object>();
                _tempdic["DT_RESULT"] = parser.Query(dicParam, tran);
                return _tempdic;
            }
            else
            {
                // Without dtExcel, paging is left to QueryPage, which receives the same dicParam
                // and so any paging keys the caller put there.
                return parser.QueryPage(dicParam, tran);
            }
        }
        /// <summary>
        /// 查询最大经销商库存量
        /// </summary>
        /// <param name="dicParam">参数字典</param>
        /// <returns>包含该查询信息的字典</returns>
        public IDictionary<string, object> QueryTransferCounts(IDictionary<string, string> dicParam)
        {

            // Same query as the transactional overload, but it runs with a null transaction and
            // places the YEARMONTH filter before the brand condition. Both fragments land in the
            // inner WHERE before GROUP BY, so the order does not change the result.
            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql(@"
           with xx 
as (
select  /*+  materialize   */b.*  ");
            parser.Sql(@" from  V_CYVATRA_DLR_SALE_BRAND_INFO B  
 )  
  SELECT ROWNUM,
                               A.M_ID,
                               D.AREA_NAME,
                               D.BIG_AREA_NAME,
                               D.PROVINCE_NAME,
                               D.SMALL_AREA_NAME,
                               D.CITY_NAME,
                               D.DLR_ID,
                               D.DLR_SHORT_NAME,
                               D.YEARMONTH,
                               D.GROUP_NAME,
                               D.TARGET_VALUE,
                               A.MAXTARGET_VALUES1,
                               A.TARGET_VALUEOLD1,
                                NVL(A.USETARGET_VALUES1,0) USETARGET_VALUES1,
                               (A.TARGET_VALUEOLD1 - nvl(A.USETARGET_VALUES1,0)) UNUSENUM1,
                               A.MAXTARGET_VALUES2,
                               A.TARGET_VALUEOLD2,
                               NVL(A.USETARGET_VALUES2,0) USETARGET_VALUES2,
                               (A.TARGET_VALUEOLD2 - nvl(A.USETARGET_VALUES2,0)) UNUSENUM2,
                               A.MAXTARGET_VALUES3,
                               A.TARGET_VALUEOLD3,
                               NVL(A.USETARGET_VALUES3,0) USETARGET_VALUES3,
                               (A.TARGET_VALUEOLD3 - nvl(A.USETARGET_VALUES3,0)) UNUSENUM3,
                               DECODE(NVL(A.IS_SHARE, 0), 1, '是', 0, '否') AS IS_SHARE,
                               NVL(A.IS_SHARE, 0) IS_SHARE_CODE,
                               A.UPDATE_CONTROL_ID,
                               A.TV_YEAR,
                               A.TV_MONTH,
                               D.CAR_BRAND_CODE,
                               D.CAR_BRAND_CN
                          FROM (SELECT B.AREA_NAME,
                                       B.BIG_AREA_NAME,
                                       B.PROVINCE_NAME,
                                       B.SMALL_AREA_NAME,
                                       B.CITY_NAME,
                                       B.DLR_ID,
                                       C.TARGET_MONTH,
                                       G.GROUP_NAME,
                                       G.GROUP_ID,
                                       B.DLR_SHORT_NAME,
                                       B.CAR_SALE_BRAND_CODE CAR_BRAND_CODE,
                                       B.CAR_SALE_BRAND_CN CAR_BRAND_CN,
                                       to_char(to_date(c.target_month, 'yyyy-mm'), 'yyyy-mm') as YEARMONTH,
                                       SUM(C.TARGET_VALUE) AS TARGET_VALUE /*提车目标*/
                                  FROM T_VE_BU_PUR_MONTH_TARGET C
                                INNER JOIN xx B ON C.DLR_ID = B.DLR_ID                                                           
                                                            AND C.CAR_BRAND_CODE=B.CAR_SALE_BRAND_CODE
                                                            AND C.IS_ENABLE = '1'
                                                            AND B.IS_ENABLE = '1'
                                                            AND B.ORG_TYPE IN ('1','3')
                                  LEFT JOIN T_MDM_ORG_GROUP_AREA_D E ON B.DLR_ID = E.DLR_ID
                                                                    AND E.IS_ENABLE = '1'
                                  LEFT JOIN T_MDM_ORG_GROUP G ON E.REMARK = G.GROUP_ID
                                                             AND G.IS_ENABLE = '1'
                                 WHERE B.DLR_ID IS NOT NULL");

            // Sits inside the inner WHERE like the brand condition below it, so the month limits
            // target rows before they are summed.
            parser.Sql("YEARMONTH", @"        and  c.target_month=to_char(to_date(@YEARMONTH,'yyyymm'),'yyyymm')", DbDataType.String);
            //品牌
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && dicParam["CAR_BRAND_CODE"].Trim() != string.Empty && dicParam["CAR_BRAND_CODE"].IndexOf(",") <= 0)
            {
                // Same single-brand test as the first overload: non-blank with no comma after
                // position 0. Without it, the following else branch is taken.
                parser.Sql("CAR_BRAND_CODE", @"   AND C.TARGET_TYPE_ID =f_db_getlookvalue('VE0275',@CAR_BRAND_CODE,'') ", DbDataType.String);
            }
            else
            {
                parser.Sql(@"   AND C.TARGET_TYPE_ID =f_db_getlookvalue('VE0275',C.CAR_BRAND_CODE,'') ");
            }
            parser.Sql(@"GROUP BY B.AREA_NAME,
                                  B.BIG_AREA_NAME,
                                  B.PROVINCE_NAME,
                                  B.SMALL_AREA_NAME,
                                  B.CITY_NAME,
                                  G.GROUP_NAME,
                                  B.DLR_ID,
                                  C.TARGET_MONTH,
                                  G.GROUP_ID,
                                  B.CAR_SALE_BRAND_CODE,
                                  B.CAR_SALE_BRAND_CN,
                                  B.DLR_SHORT_NAME,
                                  C.TARGET_MONTH) D
                  LEFT JOIN T_VE_DB_ALLOTMAXTAGETINFO A ON D.DLR_ID = A.DLR_ID
                                                       AND A.IS_ENABLE = '1'
                                                       AND D.TARGET_MONTH =
                                                           A.TV_YEAR || A.TV_MONTH
                                                        AND D.CAR_BRAND_CODE=A.CAR_BRAND_CODE");
            //前提条件在此写，无需再增加AND关键字。
            parser.Sql(@" WHERE 1 = 1                         
                        ");

            // Applied to aggregate D in the outer WHERE, so a comma-separated brand list filters
            // the output even though the inner lookup took the per-row branch.
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && dicParam["CAR_BRAND_CODE"] != null && dicParam["CAR_BRAND_CODE"].ToString() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_BRAND_CODE"], "D.CAR_BRAND_CODE", 600));
            }
            parser.Sql("M_ID", @"   AND A.M_ID = @M_ID", DbDataType.String);
            if (dicParam.ContainsKey("DLR_ID") && dicParam["DLR_ID"] != null && dicParam["DLR_ID"].ToString() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], " D.DLR_ID", 600));
            }
            else
            {
                IDictionary<string, string> _tmpparser = new Dictionary<string, string>();
                // USER_ID is required here whenever DLR_ID is empty or absent, otherwise the
                // indexer throws.
                _tmpparser["USER_ID"] = dicParam["USER_ID"];
                var _dcomrule = new DCommonRule();
                string _tmpstrDealerIds = _dcomrule.QueryUserDealer(_tmpparser);
                parser.Sql(StringHelper.GetQueryConditionUseOr(_tmpstrDealerIds, "D.DLR_ID", 600));
            }
            //组织架构ID
            if (dicParam.ContainsKey("GROUP_IDS") && dicParam["GROUP_IDS"] != null && dicParam["GROUP_IDS"].ToString() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["GROUP_IDS"], "D.GROUP_ID", 600));
            }
            if (dicParam.ContainsKey("DLR_ID_LIST") && dicParam["DLR_ID_LIST"] != null && dicParam["DLR_ID_LIST"].ToString() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"], " D.DLR_ID", 600));
            }
            if (dicParam.ContainsKey("GROUP_ID_LIST") && dicParam["GROUP_ID_LIST"] != null && dicParam["GROUP_ID_LIST"].ToString() != "")
            {
                parser.Sql(IsIdList(dicParam["GROUP_ID_LIST"]) ? @"  AND D.GROUP_ID  IN (" + dicParam["GROUP_ID_LIST"] + ")" : "  AND 1 = 0");
            }
            //排序
            parser.Sql(@" ORDER BY D.AREA_NAME,
                                  D.BIG_AREA_NAME,
                                  D.PROVINCE_NAME,
                                  D.SMALL_AREA_NAME,
                                  D.CITY_NAME,
                                  D.DLR_ID,
                                  D.DLR_SHORT_NAME,
                                  D.CAR_BRAND_CODE");
            //判断是否为导出Excel数据
            if (dicParam.ContainsKey("dtExcel") && dicParam["dtExcel"] != null && dicParam["dtExcel"].ToString() != "")
            {
                IDictionary<string, object> _tempdic = new Dictionary<string, object>();
                // Passing null instead of a transaction lets the parser run the query outside any
                // caller transaction.
                _tempdic["DT_RESULT"] = parser.Query(dicParam, null);
                return _tempdic;
            }
            else
            {
                // Paged path: the result dictionary comes straight from QueryPage, with no
                // DT_RESULT wrapper.
                return parser.QueryPage(dicParam, null);
            }
        }
        /// <summary>
        /// 查询经销商最大库存量
        /// </summary>
        /// <param name="tran">数据库事物</param>
        /// <param name="dicParam">参数字典</param>
        /// <returns>返回类型数据</returns>
        public DataTable QueryTransferCountsAll(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Builds the same base query as QueryTransferCounts, but without paging, with
            // GROUP_IDS checked by IsIdList, a second user-dealer fallback and no brand column in
            // the sort.
            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql(@"with xx 
  as (
    select  /*+  materialize   */b.* ");
            parser.Sql(@" from  V_CYVATRA_DLR_SALE_BRAND_INFO B  
     )   
            SELECT ROWNUM,
                               A.M_ID,
                               D.AREA_NAME,
                               D.BIG_AREA_NAME,
                               D.PROVINCE_NAME,
                               D.SMALL_AREA_NAME,
                               D.CITY_NAME,
                               D.DLR_ID,
                               D.DLR_SHORT_NAME,
                               D.YEARMONTH,
                               D.GROUP_NAME,
                               D.TARGET_VALUE,
                               A.MAXTARGET_VALUES1,
                               A.TARGET_VALUEOLD1,
                               NVL(A.USETARGET_VALUES1,0) USETARGET_VALUES1,
                               (A.TARGET_VALUEOLD1 - nvl(A.USETARGET_VALUES1,0)) UNUSENUM1,
                               A.MAXTARGET_VALUES2,
                               A.TARGET_VALUEOLD2,
                               NVL(A.USETARGET_VALUES2,0) USETARGET_VALUES2,
                               (A.TARGET_VALUEOLD2 - nvl(A.USETARGET_VALUES2,0)) UNUSENUM2,
                               A.MAXTARGET_VALUES3,
                               A.TARGET_VALUEOLD3,
                               NVL(A.USETARGET_VALUES3,0) USETARGET_VALUES3,
                               (A.TARGET_VALUEOLD3 - nvl(A.USETARGET_VALUES3,0)) UNUSENUM3,
                               DECODE(NVL(A.IS_SHARE, 0), 1, '是', 0, '否') AS IS_SHARE,
                               NVL(A.IS_SHARE, 0) IS_SHARE_CODE,
                               A.UPDATE_CONTROL_ID,
                               A.TV_YEAR,
                               A.TV_MONTH,
                               D.CAR_BRAND_CODE,
                               D.CAR_BRAND_CN
                          FROM (SELECT B.AREA_NAME,
                                       B.BIG_AREA_NAME,
                                       B.PROVINCE_NAME,
                                       B.SMALL_AREA_NAME,
                                       B.CITY_NAME,
                                       B.DLR_ID,
                                       C.TARGET_MONTH,
                                       G.GROUP_NAME,
                                       G.GROUP_ID,
                                       B.DLR_SHORT_NAME,
                                       B.CAR_SALE_BRAND_CODE CAR_BRAND_CODE,
                                       B.CAR_SALE_BRAND_CN CAR_BRAND_CN,
                                       to_char(to_date(c.target_month, 'yyyy-mm'), 'yyyy-mm') as YEARMONTH,
                                       SUM(C.TARGET_VALUE) AS TARGET_VALUE /*提车目标*/
                                  FROM T_VE_BU_PUR_MONTH_TARGET C                        
                                   INNER JOIN xx B ON C.DLR_ID = B.DLR_ID                                                            
                                                            AND C.CAR_BRAND_CODE=B.CAR_SALE_BRAND_CODE
                                                            AND C.IS_ENABLE = '1'
                                                            AND B.IS_ENABLE = '1'
                                                            AND B.ORG_TYPE IN ('1','3')
                                  LEFT JOIN T_MDM_ORG_GROUP_AREA_D E ON B.DLR_ID = E.DLR_ID
                                                                    AND E.IS_ENABLE = '1'
                                  LEFT JOIN T_MDM_ORG_GROUP G ON E.REMARK = G.GROUP_ID
                                                             AND G.IS_ENABLE = '1'
                                 WHERE B.DLR_ID IS NOT NULL");
            //品牌
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && dicParam["CAR_BRAND_CODE"].Trim() != string.Empty && dicParam["CAR_BRAND_CODE"].IndexOf(",") <= 0)
            {
                // Single-brand branch, as in QueryTransferCounts: a value such as "A01" passes,
                // while "A01,A02" falls through to the per-row lookup below.
                parser.Sql("CAR_BRAND_CODE", @"   AND C.TARGET_TYPE_ID =f_db_getlookvalue('VE0275',@CAR_BRAND_CODE,'') ", DbDataType.String);
            }
            else
            {
                parser.Sql(@"   AND C.TARGET_TYPE_ID =f_db_getlookvalue('VE0275',C.CAR_BRAND_CODE,'') ");
            }
            parser.Sql("YEARMONTH", @"        and  c.target_month=to_char(to_date(@YEARMONTH,'yyyymm'),'yyyymm')", DbDataType.String);
            parser.Sql(@" GROUP BY B.AREA_NAME,
                                      B.BIG_AREA_NAME,
                                      B.PROVINCE_NAME,
                                      B.SMALL_AREA_NAME,
                                      B.CITY_NAME,
                                      G.GROUP_NAME,
                                      B.DLR_ID,
                                      C.TARGET_MONTH,
                                      G.GROUP_ID,
                                      B.CAR_SALE_BRAND_CODE,
                                      B.CAR_SALE_BRAND_CN,
                                      B.DLR_SHORT_NAME,
                                      C.TARGET_MONTH) D
                  LEFT JOIN T_VE_DB_ALLOTMAXTAGETINFO A ON D.DLR_ID = A.DLR_ID
                                                       AND A.IS_ENABLE = '1'
                                                       AND D.TARGET_MONTH =
                                                           A.TV_YEAR || A.TV_MONTH
                                                         AND D.CAR_BRAND_CODE=A.CAR_BRAND_CODE");
            //前提条件在此写，无需再增加AND关键字。
            parser.Sql(@" WHERE 1 = 1                         
                        ");

            if (dicParam.ContainsKey("CAR_BRAND_CODE") && dicParam["CAR_BRAND_CODE"] != null && dicParam["CAR_BRAND_CODE"].ToString() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_BRAND_CODE"], "D.CAR_BRAND_CODE", 600));
            }
            // A non-null M_ID keeps only rows whose allocation record has that ID. Rows without an
            // A match have a null A.M_ID and are excluded.
            parser.Sql("M_ID", @"   AND A.M_ID = @M_ID", DbDataType.String);
            //经销商
            if (dicParam.ContainsKey("DLR_ID") && dicParam["DLR_ID"] != null && dicParam["DLR_ID"].ToString() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], " D.DLR_ID", 600));
            }
            else
            {
                // If DLR_ID is empty, the user's dealers are fetched here. If DLR_ID_LIST is also
                // empty, they are fetched and appended a second time below, which narrows nothing
                // further but costs another lookup.
                IDictionary<string, string> _tmpparser = new Dictionary<string, string>();
                _tmpparser["USER_ID"] = dicParam["USER_ID"];
                var _dcomrule = new DCommonRule();
                string _tmpstrDealerIds = _dcomrule.QueryUserDealer(_tmpparser);
                parser.Sql(StringHelper.GetQueryConditionUseOr(_tmpstrDealerIds, "D.DLR_ID", 600));
            }
            //组织架构ID
            if (dicParam.ContainsKey("GROUP_IDS") && dicParam["GROUP_IDS"] != null && dicParam["GROUP_IDS"].ToString() != "")
            {
                // Unlike the other two methods, GROUP_IDS becomes a literal IN list, guarded by
                // IsIdList. Input such as "G1,G2" passes, and anything outside word characters,
                // hyphens, quotes, commas and spaces gives AND 1 = 0 and an empty table.
                parser.Sql(IsIdList(dicParam["GROUP_IDS"]) ? @"   AND D.GROUP_ID IN (" + dicParam["GROUP_IDS"] + ")" : "   AND 1 = 0");
            }
            // In this method, an empty DLR_ID_LIST also falls back to the user's dealers. So when
            // DLR_ID is given but DLR_ID_LIST is not, both the explicit list and the user scope
            // apply together.
            if (dicParam.ContainsKey("DLR_ID_LIST") && dicParam["DLR_ID_LIST"] != null && dicParam["DLR_ID_LIST"].ToString() != "")
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"], "D.DLR_ID", 600));
            }
            else
            {
                // Needs USER_ID in dicParam whenever DLR_ID_LIST is empty, independent of whether
                // DLR_ID was supplied.
                IDictionary<string, string> _tmpparser = new Dictionary<string, string>();
                _tmpparser["USER_ID"] = dicParam["USER_ID"];
                var _dcomrule = new DCommonRule();
                string _tmpstrDealerIds = _dcomrule.QueryUserDealer(_tmpparser);
                parser.Sql(StringHelper.GetQueryConditionUseOr(_tmpstrDealerIds, "D.DLR_ID", 600));
            }
            if (dicParam.ContainsKey("GROUP_ID_LIST") && dicParam["GROUP_ID_LIST"] != null && dicParam["GROUP_ID_LIST"].ToString() != "")
            {
                // Same gate as GROUP_IDS above: the list is spliced into IN (...) only when
                // IsIdList accepts it, otherwise no rows match.
                parser.Sql(IsIdList(dicParam["GROUP_ID_LIST"]) ? @"  AND D.GROUP_ID  IN (" + dicParam["GROUP_ID_LIST"] + ")" : "  AND 1 = 0");
            }
            //排序
            parser.Sql(@" ORDER BY D.AREA_NAME,
                                  D.BIG_AREA_NAME,
                                  D.PROVINCE_NAME,
                                  D.SMALL_AREA_NAME,
                                  D.CITY_NAME,
                                  D.DLR_ID,
                                  D.DLR_SHORT_NAME ");
            // Always returns the full, unpaged result in the caller's transaction. The ORDER BY
            // ends at the dealer short name, so the brand rows of one dealer have no fixed order.
            return parser.Query(dicParam, tran);
        }

        /// <summary>
        /// 校验ID列表只含ID与逗号
        /// </summary>
        private static bool IsIdList(string value)
        {
            // Accepts one or more items separated by commas, with optional surrounding whitespace.
            // Each item is word characters or hyphens, optionally with a single quote on either
            // side. .NET \w also matches Unicode letters and underscores. For example, "A-1,
            // 'B_2'" matches, while "A 1" fails on the inner space and ",A" fails on the leading
            // comma.
            return Regex.IsMatch(value, @"^\s*'?[\w\-]+'?(\s*,\s*'?[\w\-]+'?)*\s*$");
        }
        #endregion
    }
}
