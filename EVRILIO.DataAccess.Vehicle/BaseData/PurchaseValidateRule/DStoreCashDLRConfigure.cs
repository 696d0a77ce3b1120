/*
 * Maintains the rows of T_VE_DB_STORE_CASH_DEALER that tie a warehouse, a purchase fund type, a
 * base series and a brand to a set of dealers. It also maintains the two head-office system
 * parameters, SYS_VE_PV_00041 and SYS_VE_PV_00042, that switch the feature for general and special
 * purchase orders. Reads group the dealer rows per combination with wm_concat. Writes add rows one
 * by one, copy them from old fund types, generate them in bulk from master data, or replace a
 * combination's dealers after writing a log copy. Before inserting, writers test each dealer's
 * warehouse priority and fund type setup, and report failing dealers instead of inserting them.
 * Nothing here commits or rolls back; several methods write keys into the dictionary they are
 * given.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Data;
using EVRILIO.DataAccess.Common;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.BaseData.PurchaseValidateRule
{
    /// <summary>
    /// Holds only the readonly strSqlPre string, so one instance can serve any number of calls
    /// without carrying state from one call to the next.
    /// </summary>
    public class DStoreCashDLRConfigure
    {
        #region 仓库资金设置关联车系开关
        /// <summary>
        /// 查询仓库资金设置关联车系的开关值
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryStoreCashDLRSwitch(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // Looks up both purchase-order switches for the brand and returns them together in
            // DT_RESULT: row 0 holds SYS_VE_PV_00041 (general purchase orders) and row 1 holds
            // SYS_VE_PV_00042 (special purchase orders). The caller's dictionary is changed in
            // place, so afterwards DLR_ID holds StaticConstant.MAIN_ID and PARAMETER_CODE holds
            // SYS_VE_PV_00042. A null dictionary, or a missing or empty CAR_BRAND_CODE, is
            // rejected before any query runs.
            if (dicParameter == null)
                throw new DataAccessException("参数dicParameter不能为空");
            if (!dicParameter.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParameter["CAR_BRAND_CODE"]))
                throw new DataAccessException("参数CAR_BRAND_CODE不能为空");
            //切换成总公司系统参数
            dicParameter["DLR_ID"] = StaticConstant.MAIN_ID;
            //仓库资金专营店开关-一般采购单:SYS_VE_PV_00041
            dicParameter["PARAMETER_CODE"] = "SYS_VE_PV_00041";
            // DLR_ID is forced to the head-office id before either lookup, so the switches are
            // read from the head-office parameters whatever DLR_ID the caller sent; CAR_BRAND_CODE
            // is passed through unchanged.
            DataTable dt1 = DSysInfoConfigure.QuerySysInfoByCode(tran, dicParameter);
            //仓库资金专营店开关-特殊采购单(SYS_VE_PV_00042)
            dicParameter["PARAMETER_CODE"] = "SYS_VE_PV_00042";
            // Both lookups share one dictionary, so PARAMETER_CODE has to be reassigned between
            // them; this second call sees SYS_VE_PV_00042 while DLR_ID and CAR_BRAND_CODE stay as
            // set for the first.
            DataTable dt2 = DSysInfoConfigure.QuerySysInfoByCode(tran, dicParameter);
            // Both parameters must return at least one row. If either is missing for the brand the
            // whole call throws, even when the caller needs only one switch, as
            // CheckStoreCashDLRSwitch does.
            if (dt1 != null && dt1.Rows != null && dt1.Rows.Count > 0 &&
               dt2 != null && dt2.Rows != null && dt2.Rows.Count > 0)//2017/08/03 仓库资金专营店二期需求：特殊采购单也启用，共有一个开关，和一般采购单的开关均要查出来给页面赋值 #拿出来的值（需要给页面赋值）
            {
                // Clone copies dt1's column layout without its rows. The first row of each lookup
                // is then appended by value through ItemArray, which relies on both tables coming
                // from the same lookup and so sharing columns. Rows past the first in either table
                // are ignored.
                DataTable dtValue = dt1.Clone();
                dtValue.Rows.Add(dt1.Rows[0].ItemArray);
                dtValue.Rows.Add(dt2.Rows[0].ItemArray);
                IDictionary<string, object> dicResult = new Dictionary<string, object>();
                dicResult.Add(MessageType.消息返回标记, "1");
                dicResult.Add(MessageType.用户提醒信息, "查询仓库资金专营店设置开关成功！");
                // CheckStoreCashDLRSwitch picks rows out of DT_RESULT by PARAMETER_CODE, so it
                // does not depend on the order of the two rows.
                dicResult.Add("DT_RESULT", dtValue);
                return dicResult;
            }
            else
            {
                throw new DataAccessException("当前品牌没有设置仓库资金专营店开关！");
            }
        }

        /// <summary>
        /// 更新仓库资金专营店开关-一般采购（param：
        ///1、品牌：CAR_BRAND_CODE
        ///2、一般采购单开关：PARAMETER_VALUE
        ///3、操作人:MODIFIER
        ///4、并发控制:UPDATE_CONTROL_ID）
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter"></param>
        /// <returns></returns>
        public void UpdateStoreCashDLRPurOrderSwitch(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // Writes the general purchase order switch. PARAMETER_VALUE and UPDATE_CONTROL_ID go
            // to DSysInfoConfigure.UpdateSysInfo unchanged, while PARAMETER_CODE and DLR_ID are
            // set here so the write targets SYS_VE_PV_00041 under the head-office id. A
            // transaction is required, all four inputs must be present and non-empty, and
            // validation stops at the first failure. The caller's dictionary keeps the
            // PARAMETER_CODE and DLR_ID values written here.
            if (tran == null)
                throw new DataAccessException("数据库事务不能为空");
            if (dicParameter == null)
                throw new DataAccessException("参数dicParameter不能为空");
            if (!dicParameter.ContainsKey("PARAMETER_VALUE") || string.IsNullOrEmpty(dicParameter["PARAMETER_VALUE"]))
            {
                throw new DataAccessException("参数PARAMETER_VALUE不能为空");
            }
            if (!dicParameter.ContainsKey("MODIFIER") || string.IsNullOrEmpty(dicParameter["MODIFIER"]))
            {
                throw new DataAccessException("参数MODIFIER不能为空");
            }
            if (!dicParameter.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParameter["CAR_BRAND_CODE"]))
            {
                throw new DataAccessException("参数CAR_BRAND_CODE不能为空");
            }
            if (!dicParameter.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParameter["UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("参数UPDATE_CONTROL_ID不能为空");
            }
            //切换成总公司系统参数
            //仓库资金专营店开关-一般采购单:SYS_VE_PV_00041
            dicParameter["PARAMETER_CODE"] = "SYS_VE_PV_00041";
            // DLR_ID is assigned after validation, so any DLR_ID the caller placed in the
            // dictionary is replaced and never reaches UpdateSysInfo.
            dicParameter["DLR_ID"] = StaticConstant.MAIN_ID;
            DSysInfoConfigure.UpdateSysInfo(tran, dicParameter);
        }

        /// <summary>
        /// 更新仓库资金专营店开关-特殊采购单（param：
        ///1、品牌：CAR_BRAND_CODE
        ///2、带修仓库专营店开关：PARAMETER_VALUE1
        ///3、操作人:MODIFIER
        ///4、并发控制:UPDATE_CONTROL_ID1）
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter"></param>
        /// <returns></returns>
        public void UpdateStoreCashDLRSpecialPurOrderSwitch(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // Writes the special purchase order switch. This switch's value and concurrency id
            // arrive under PARAMETER_VALUE1 and UPDATE_CONTROL_ID1, which lets one dictionary
            // carry both switches. They are copied onto the plain PARAMETER_VALUE and
            // UPDATE_CONTROL_ID keys just before the UpdateSysInfo call, after all checks pass.
            if (tran == null)
                throw new DataAccessException("数据库事务不能为空");
          
            if (dicParameter == null)
                throw new DataAccessException("参数dicParameter不能为空");
            if (!dicParameter.ContainsKey("PARAMETER_VALUE1") || string.IsNullOrEmpty(dicParameter["PARAMETER_VALUE1"]))
            {
                throw new DataAccessException("参数PARAMETER_VALUE不能为空");
            }
            if (!dicParameter.ContainsKey("MODIFIER") || string.IsNullOrEmpty(dicParameter["MODIFIER"]))
            {
                throw new DataAccessException("参数MODIFIER不能为空");
            }
            if (!dicParameter.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParameter["CAR_BRAND_CODE"]))
            {
                throw new DataAccessException("参数CAR_BRAND_CODE不能为空");
            }
            if (!dicParameter.ContainsKey("UPDATE_CONTROL_ID1") || string.IsNullOrEmpty(dicParameter["UPDATE_CONTROL_ID1"]))
            {
                throw new DataAccessException("参数UPDATE_CONTROL_ID不能为空");
            }
            // This overwrites PARAMETER_VALUE and UPDATE_CONTROL_ID in the caller's dictionary.
            // With a dictionary that carries both switches, run the general update first. If this
            // method ran first, the general update would then read the special values; for
            // example, a PARAMETER_VALUE1 of '0' would also be written to SYS_VE_PV_00041.
            dicParameter["PARAMETER_VALUE"] = dicParameter["PARAMETER_VALUE1"];
            dicParameter["UPDATE_CONTROL_ID"] = dicParameter["UPDATE_CONTROL_ID1"];
            //仓库资金专营店开关-特殊采购单(SYS_VE_PV_00042)
            dicParameter["PARAMETER_CODE"] = "SYS_VE_PV_00042";
            //切换成总公司系统参数
            dicParameter["DLR_ID"] = StaticConstant.MAIN_ID;
            DSysInfoConfigure.UpdateSysInfo(tran, dicParameter);
        }
        #endregion

        #region 仓库资金专营店设置(增删改查)begin
        private readonly string strSqlPre = @"CYVATRA/整车管理/基础数据/仓库资金专营店设置/";

        /// <summary>
        /// 将逗号分隔的ID列表转换为带引号的IN条件值
        /// </summary>
        /// <param name="ids">ID列表</param>
        /// <returns>IN条件值</returns>
        private static string ToQuotedInList(string ids)
        {
            // Turns a comma-separated id list into quoted SQL literals for an IN list: each item
            // is trimmed, stripped of single quotes and wrapped in quotes. For example "H1,
            // H2,'H3'" becomes "'H1','H2','H3'". Items are not deduplicated, and the input must
            // not be null; callers in this class test the value before calling.
            string[] items = ids.Split(',');
            for (int k = 0; k < items.Length; k++)
            {
                items[k] = "'" + items[k].Trim().Replace("'", "") + "'";
            }
            return string.Join(",", items);
        }

        /// <summary>
        /// 查询仓库资金专营店设置
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="paraIn">参数</param>
        /// <returns>查询信息</returns>
        public IDictionary<string, object> QueryStoreCashDLRConfig(DbTransaction tran, IDictionary<string, string> paraIn)
        {
            // Returns one row per warehouse, fund type, base series and brand, with that
            // combination's dealers folded into DLR_IDs and DLR_SHORT_NAMES by wm_concat. Optional
            // list filters narrow the combinations, and the finished statement is handed with
            // paraIn to QueryPage, whose dictionary is returned as is. paraIn must not be null,
            // since ContainsKey is called on it directly.
            SqlQueryParser qp = new SqlQueryParser();
            // Because these are inner joins, a dealer row shows only when its dealer has an
            // enabled sale-brand row with ORG_TYPE '1' or '3' for the brand, and its warehouse and
            // base series are enabled. A combination whose dealers all fail these joins drops out
            // of the list entirely.
            qp.Sql(@"SELECT T.*
                          FROM (SELECT A.CAR_STOCK_HOUSE_ID, /*整车仓库ID*/
                                       D.CAR_HOUSE_NAME, /*整车仓库NAME*/
                                       A.PURCASH_TYPE_ID, /*采购资金类型ID*/
                                       F.PURCASH_TYPE_NAME, /*采购资金类型*/
                                       A.BASE_SERIES_ID, /*基准车系ID*/
                                       E.BASE_SERIES_CODE, /*基准车系CODE*/
                                       wmsys.wm_concat(A.DLR_ID) as DLR_IDs, /*专营店ID*/
                                       wmsys.wm_concat(B.DLR_SHORT_NAME) as DLR_SHORT_NAMES, /*专营店NAME*/
                                       A.CAR_BRAND_CODE, /*品牌编码*/
                                       B.CAR_SALE_BRAND_CN CAR_BRAND_CN
                                  FROM T_VE_DB_STORE_CASH_DEALER A
                                 INNER JOIN V_CYVATRA_DLR_SALE_BRAND_INFO B ON A.CAR_BRAND_CODE =
                                                                           B.CAR_SALE_BRAND_CODE
                                                                       AND A.DLR_ID = B.DLR_ID
                                                                       AND B.IS_ENABLE = '1'
                                                                       AND B.ORG_TYPE IN ('1','3')
                                 INNER JOIN T_VE_DB_CAR_STOCK_HOUSE D ON A.CAR_STOCK_HOUSE_ID =
                                                                         D.CAR_HOUSE_CODE
                                                                     AND D.IS_ENABLE = '1'
                                 INNER JOIN V_VE_BASE_BASESERIES E ON A.BASE_SERIES_ID =
                                                                      E.BASE_SERIES_ID
                                                                  AND E.IS_ENABLE = '1'
                                 INNER JOIN T_VE_DB_PURCASH_TYPE F ON A.PURCASH_TYPE_ID =
                                                                      F.PURCASH_TYPE_ID
                                 WHERE 1 = 1");
            if (paraIn.ContainsKey("CAR_STOCK_HOUSE_IDS") && !string.IsNullOrEmpty(paraIn["CAR_STOCK_HOUSE_IDS"]))
            {
                // Each warehouse id is quoted by ToQuotedInList; for example "H1,H2" gives
                // A.CAR_STOCK_HOUSE_ID IN ('H1','H2').
                qp.Sql(@"   AND A.CAR_STOCK_HOUSE_ID IN (" + ToQuotedInList(paraIn["CAR_STOCK_HOUSE_IDS"]) + ")");
            }
            if (paraIn.ContainsKey("BASE_SERIES_IDS") && !string.IsNullOrEmpty(paraIn["BASE_SERIES_IDS"]))
            {
                // Base series use the condition text built by StringHelper.GetQueryConditionUseOr
                // for column A.BASE_SERIES_ID, not a ToQuotedInList IN list.
                qp.Sql(StringHelper.GetQueryConditionUseOr(paraIn["BASE_SERIES_IDS"], "A.BASE_SERIES_ID"));
            }
            if (paraIn.ContainsKey("PURCASH_TYPE_IDS") && !string.IsNullOrEmpty(paraIn["PURCASH_TYPE_IDS"]))
            {
                qp.Sql(@"   AND A.PURCASH_TYPE_ID IN (" + ToQuotedInList(paraIn["PURCASH_TYPE_IDS"]) + ")");
            }
            // The brand is bound as the @CAR_BRAND_CODE parameter rather than written into the SQL
            // text.
            qp.Sql("CAR_BRAND_CODE", @"   AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            // Rows with IS_ENABLE other than '1' are left out, so they neither add to DLR_IDs nor
            // make a combination appear.
            qp.Sql(@"   AND A.IS_ENABLE = '1'
                        ");
            //专营店查询条件
            if (paraIn.ContainsKey("DLR_IDS") && !string.IsNullOrEmpty(paraIn["DLR_IDS"]))
            {
                // This filter tests the combination, not the row. A combination is kept when any
                // enabled row in it belongs to one of the listed dealers, and all its dealers
                // still appear in DLR_IDs. For example, if H1/T1/S1 has dealers D1 and D2,
                // filtering on D2 returns it with both ids. Filtering A.DLR_ID directly would
                // instead shrink the concatenated lists to the chosen dealers.
                qp.Sql(string.Format(@"   AND (A.Car_Brand_Code,A.CAR_STOCK_HOUSE_ID,A.PURCASH_TYPE_ID,A.BASE_SERIES_ID) in
               (select cd.Car_Brand_Code,CD.CAR_STOCK_HOUSE_ID,CD.PURCASH_TYPE_ID,CD.BASE_SERIES_ID
                  from T_VE_DB_STORE_CASH_DEALER cd
                 where cd.is_enable=1   {0})", StringHelper.GetQueryConditionUseOr(paraIn["DLR_IDS"], "cd.DLR_ID")));
            }

            // Every selected column except the two wm_concat aggregates is listed here. A column
            // added to the select list must be added to this GROUP BY too, or Oracle rejects the
            // statement.
            qp.Sql(@" GROUP BY A.CAR_STOCK_HOUSE_ID, /*整车仓库ID*/
                              D.CAR_HOUSE_NAME, /*整车仓库NAME*/
                              A.PURCASH_TYPE_ID, /*采购资金类型ID*/
                              F.PURCASH_TYPE_NAME, /*采购资金类型*/
                              A.BASE_SERIES_ID, /*基准车系ID*/
                              E.BASE_SERIES_CODE, /*基准车系CODE*/
                              A.CAR_BRAND_CODE, /*品牌编码*/
                               B.CAR_SALE_BRAND_CN /*品牌编码*/) T
                    WHERE 1=1");

            return qp.QueryPage(paraIn, tran);
        }

        /// <summary>
        /// 导出所有仓库资金专营店设置
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="paraIn"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryStoreCashDLRConfigAll(DbTransaction tran, IDictionary<string, string> paraIn)
        {
            // Builds the same grouped query as QueryStoreCashDLRConfig for export, wrapped in an
            // outer select that adds ROWNUM and fixes the column order, and runs it with Query
            // instead of QueryPage. The result uses the literal keys DT_RESULT, FLAG and USER_MSG,
            // and reports success whenever the query returns.
            SqlQueryParser qp = new SqlQueryParser();
            // ROWNUM is taken in the outer select over the grouped subquery. It therefore numbers
            // the grouped combinations 1, 2, 3 and so on in the order Oracle returns them, not the
            // underlying dealer rows.
            qp.Sql(@"
                        SELECT ROWNUM,
                               CAR_STOCK_HOUSE_ID,
                               CAR_BRAND_CODE,
                               CAR_BRAND_CN,
                               BASE_SERIES_ID,
                               BASE_SERIES_CODE,
                               CAR_HOUSE_NAME,
                               PURCASH_TYPE_ID,
                               PURCASH_TYPE_NAME,
                               DLR_IDs,
                               DLR_SHORT_NAMES
                          FROM (");
            qp.Sql(@" SELECT A.CAR_STOCK_HOUSE_ID, /*整车仓库ID*/
                                   D.CAR_HOUSE_NAME, /*整车仓库NAME*/
                                   A.PURCASH_TYPE_ID, /*采购资金类型ID*/
                                   F.PURCASH_TYPE_NAME, /*采购资金类型*/
                                   A.BASE_SERIES_ID, /*基准车系ID*/
                                   E.BASE_SERIES_CODE, /*基准车系CODE*/
                                   wmsys.wm_concat(A.DLR_ID) as DLR_IDs, /*专营店ID*/
                                   wmsys.wm_concat(B.DLR_SHORT_NAME) as DLR_SHORT_NAMES, /*专营店NAME*/
                                   A.CAR_BRAND_CODE, /*品牌编码*/
                                   B.CAR_SALE_BRAND_CN CAR_BRAND_CN
                              FROM T_VE_DB_STORE_CASH_DEALER A
                             INNER JOIN V_CYVATRA_DLR_SALE_BRAND_INFO B ON A.CAR_BRAND_CODE =
                                                                       B.CAR_SALE_BRAND_CODE
                                                                   AND A.DLR_ID = B.DLR_ID
                                                                   AND B.IS_ENABLE = '1'
                                                                   AND B.ORG_TYPE IN ('1','3')
                             INNER JOIN T_VE_DB_CAR_STOCK_HOUSE D ON A.CAR_STOCK_HOUSE_ID =
                                                                     D.CAR_HOUSE_CODE
                                                                 AND D.IS_ENABLE = '1'
                             INNER JOIN V_VE_BASE_BASESERIES E ON A.BASE_SERIES_ID =
                                                                  E.BASE_SERIES_ID
                                                              AND E.IS_ENABLE = '1'
                             INNER JOIN T_VE_DB_PURCASH_TYPE F ON A.PURCASH_TYPE_ID =
                                                                  F.PURCASH_TYPE_ID
                             WHERE 1 = 1");
            // These filters mirror QueryStoreCashDLRConfig one for one. A change to one filter set
            // needs the same change in the other method, or the export and the screen list will
            // return different combinations.
            if (paraIn.ContainsKey("CAR_STOCK_HOUSE_IDS") && !string.IsNullOrEmpty(paraIn["CAR_STOCK_HOUSE_IDS"]))
            {
                qp.Sql(@"   AND A.CAR_STOCK_HOUSE_ID IN (" + ToQuotedInList(paraIn["CAR_STOCK_HOUSE_IDS"]) + ")");
            }
            if (paraIn.ContainsKey("BASE_SERIES_IDS") && !string.IsNullOrEmpty(paraIn["BASE_SERIES_IDS"]))
            {
                qp.Sql(StringHelper.GetQueryConditionUseOr(paraIn["BASE_SERIES_IDS"], "A.BASE_SERIES_ID"));
            }
            if (paraIn.ContainsKey("PURCASH_TYPE_IDS") && !string.IsNullOrEmpty(paraIn["PURCASH_TYPE_IDS"]))
            {
                qp.Sql(@"   AND A.PURCASH_TYPE_ID IN (" + ToQuotedInList(paraIn["PURCASH_TYPE_IDS"]) + ")");
            }
            qp.Sql("CAR_BRAND_CODE", @"   AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            qp.Sql(@"   AND A.IS_ENABLE = '1'
                        ");
            //专营店查询条件
            if (paraIn.ContainsKey("DLR_IDS") && !string.IsNullOrEmpty(paraIn["DLR_IDS"]))
            {
                // This is the same whole-combination dealer filter as in QueryStoreCashDLRConfig:
                // a listed dealer selects its combinations together with their full dealer lists.
                qp.Sql(string.Format(@"   AND (A.Car_Brand_Code,A.CAR_STOCK_HOUSE_ID,A.PURCASH_TYPE_ID,A.BASE_SERIES_ID) in
               (select cd.Car_Brand_Code,CD.CAR_STOCK_HOUSE_ID,CD.PURCASH_TYPE_ID,CD.BASE_SERIES_ID
                  from T_VE_DB_STORE_CASH_DEALER cd
                 where cd.is_enable=1    {0})", StringHelper.GetQueryConditionUseOr(paraIn["DLR_IDS"], "cd.DLR_ID")));
            }
            qp.Sql(@" GROUP BY A.CAR_STOCK_HOUSE_ID, /*整车仓库ID*/
                          D.CAR_HOUSE_NAME, /*整车仓库NAME*/
                          A.PURCASH_TYPE_ID, /*采购资金类型ID*/
                          F.PURCASH_TYPE_NAME, /*采购资金类型*/
                          A.BASE_SERIES_ID, /*基准车系ID*/
                          E.BASE_SERIES_CODE, /*基准车系CODE*/
                          A.CAR_BRAND_CODE, /*品牌编码*/
                          B.CAR_SALE_BRAND_CN /*品牌编码*/");
            // Closes the subquery opened in the first fragment; the opening and closing fragments
            // have to stay paired when the inner SQL is edited.
            qp.Sql(@") T WHERE 1=1 ");

            DataTable dt = qp.Query(paraIn, tran);

            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            dicResult["DT_RESULT"] = dt;
            dicResult["FLAG"] = "1";
            dicResult["USER_MSG"] = "查询成功";

            return dicResult;

        }
        /// <summary>  
        /// 新增仓库资金专营店设置
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicParam">参数</param>
        /// <returns>Dictionary</returns>
        public IDictionary<string, string> AddStoreCashDLRConfig(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Creates one row for every warehouse × fund type × base series × dealer taken from
            // the four comma lists; 2 warehouses, 1 fund type, 3 series and 2 dealers give 12
            // attempts. An attempt throws if its combination already exists. It skips, and names,
            // dealers that lack entrust credit for a purchase-order fund type or lack warehouse
            // and fund type setup. A result flag of 0 does not mean nothing was inserted, since
            // passing combinations are already written in the transaction.
            try
            {
                string exDlr = "";
                string norDlr = "";
                if (!dicParam.ContainsKey("CAR_STOCK_HOUSE_IDS") || string.IsNullOrEmpty(dicParam["CAR_STOCK_HOUSE_IDS"]))
                {
                    throw new DataAccessException("CAR_STOCK_HOUSE_IDS参数为空！");
                }
                if (!dicParam.ContainsKey("PURCASH_TYPE_IDS") || string.IsNullOrEmpty(dicParam["PURCASH_TYPE_IDS"]))
                {
                    throw new DataAccessException("PURCASH_TYPE_IDS参数为空！");
                }
                if (!dicParam.ContainsKey("BASE_SERIES_IDS") || string.IsNullOrEmpty(dicParam["BASE_SERIES_IDS"]))
                {
                    throw new DataAccessException("BASE_SERIES_IDS参数为空！");
                }
                if (!dicParam.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
                {
                    throw new DataAccessException("CAR_BRAND_CODE参数为空！");
                }

                // USER_ID is written into both CREATOR and MODIFIER of each inserted row.
                if (!dicParam.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParam["USER_ID"]))
                {
                    throw new DataAccessException("USER_ID参数为空！");
                }

                DCommonRule comm = new DCommonRule();
                // No row is written while DCommonRule reports that a batch assignment is running;
                // the check happens once, before the loops.
                if (comm.CheckIsBatchAssignRunning(dicParam))
                {
                    throw new DataAccessException("批次分配中，不可以进行设置！");
                }
                // The lists are split on commas without trimming; quotes are removed per item
                // inside the loop, but spaces around ids are kept.
                string[] stockhouse = dicParam["CAR_STOCK_HOUSE_IDS"].ToString().Split(',');
                string[] cashtype = dicParam["PURCASH_TYPE_IDS"].ToString().Split(',');
                string[] parentseries = dicParam["BASE_SERIES_IDS"].ToString().Split(',');
                IDictionary<string, string> dicResult = new Dictionary<string, string>();
                // DLR_IDS is read without a ContainsKey check, so the key must be present in
                // dicParam even when no dealer is chosen.
                if (dicParam["DLR_IDS"].ToString() != "") dicParam["ORG_CONDITION"] = " AND A.DLR_ID IN (" + ToQuotedInList(dicParam["DLR_IDS"].ToString()) + ")";
                string[] DLRNAME = dicParam["DLR_IDS"].Split(',');
                foreach (string storeid in stockhouse)
                {
                    foreach (string cashid in cashtype)
                    {
                        foreach (string base_seriesid in parentseries)
                        {
                            // The loop values are written back into dicParam, so every helper
                            // below reads the current combination from that one dictionary. After
                            // the call, the caller's dictionary holds the values of the last
                            // combination visited.
                            dicParam["CAR_STOCK_HOUSE_ID"] = storeid.Replace("'", "");
                            dicParam["PURCASH_TYPE_ID"] = cashid.Replace("'", "");
                            dicParam["BASE_SERIES_ID"] = base_seriesid.Replace("'", "");
                            foreach (string dlrid in DLRNAME)
                            {
                                // DLR_ID holds a single dealer here, unlike
                                // UpdateStoreCashDLRConfig, where it holds a whole comma list.
                                dicParam["DLR_ID"] = dlrid;
                                //检测仓库资金专营店设置
                                ExistStoreCashDLRConfigure(tran, dicParam);
                                // An existing row for this combination has already stopped the
                                // whole call through ExistStoreCashDLRConfigure. The name lookup
                                // reads row 0 without a count check, so the dealer must exist in
                                // T_MDM_ORG_DLR.
                                DataTable dtdlrname = QueryDlr_Name(tran, dicParam);
                                string dlrname = dtdlrname.Rows[0]["DLR_SHORT_NAME"].ToString();
                                //判断采购资金类型是否是采购单
                                DataTable dtcashpur = IsCashPurOrder(tran, dicParam);
                                // A row here means the fund type is one the code treats as a
                                // purchase-order type (enabled, FUND_GROUP '2'). Only those types
                                // need an entrust credit row for this dealer before the warehouse
                                // check runs.
                                if (dtcashpur.Rows.Count > 0)
                                {
                                    //判断采购单资金类型是否有设置
                                    string cashname = dtcashpur.Rows[0]["PURCASH_TYPE_NAME"].ToString();
                                    // QueryPurCashType matches on both PURCASH_TYPE_ID and DLR_ID
                                    // from dicParam, so it checks this dealer's own entrust credit
                                    // rows for this fund type.
                                    DataTable dtcash = QueryPurCashType(tran, dicParam);
                                    if (dtcash.Rows.Count < 1)
                                    {
                                        //采购单未设置资金专营店不允许新建仓库资金专营店
                                        norDlr = string.Format(@"{0}{1}{2}{3}{4}", norDlr, dlrname, "未设置为", cashname, "类型的专营店,");
                                        // The dealer is skipped for this combination only, and
                                        // later combinations try it again. The same dealer can
                                        // therefore appear several times in norDlr, for example
                                        // once per base series, each time as name, '未设置为', fund
                                        // type name and '类型的专营店,', such as "D1未设置为T1类型的专营店,".
                                        continue;
                                    }
                                }
                                // A dealer with no enabled warehouse priority row for this
                                // warehouse and brand, joined to an enabled fund type setup for
                                // this type, is added to exDlr as "name," and not inserted.
                                if (!RuleDlrStoreAndCashTypeSet(tran, dicParam))
                                {
                                    exDlr += dlrname + ",";
                                }
                                else
                                {
                                    //步骤3：插入仓库资金专营店设置
                                    string strSql = @"INSERT INTO T_VE_DB_STORE_CASH_DEALER A /*仓库资金专营店设置*/
                                    (A.STORE_CASH_DEALER_ID,
                                     A.CAR_STOCK_HOUSE_ID,
                                     A.PURCASH_TYPE_ID,
                                     A.BASE_SERIES_ID,
                                     A.DLR_ID,
                                     A.CAR_BRAND_CODE,
                                     A.CREATOR,
                                     A.CREATED_DATE,
                                     A.MODIFIER,
                                     A.LAST_UPDATED_DATE,
                                     A.IS_ENABLE,
                                     A.UPDATE_CONTROL_ID) values
                                    (SYS_GUID(),
                                     @CAR_STOCK_HOUSE_ID,
                                     @PURCASH_TYPE_ID,
                                     @BASE_SERIES_ID,
                                     @DLR_ID,
                                     @CAR_BRAND_CODE,
                                     @USER_ID,
                                     SYSDATE,
                                     @USER_ID,
                                     SYSDATE,
                                     '1',
                                     SYS_GUID())";
                                    // The key and UPDATE_CONTROL_ID both come from SYS_GUID, and
                                    // both dates from SYSDATE. Only the combination, dealer, brand
                                    // and user come from dicParam.
                                    int i = SqlQueryParser.Update(strSql, dicParam, tran, "CAR_STOCK_HOUSE_ID",
                                     "PURCASH_TYPE_ID",
                                     "BASE_SERIES_ID",
                                     "DLR_ID",
                                     "CAR_BRAND_CODE",
                                     "USER_ID");
                                    // A result below 1 throws a plain Exception and ends the call.
                                    // Rows inserted earlier in this call remain in the transaction
                                    // for the caller to roll back.
                                    if (i < 1)
                                    {
                                    
                                        throw new Exception("新增仓库资金类型专营店设置失败!");
                                    }
                                }
                            }
                        }
                    }
                }
                //会有两个种情况需要提醒：exDlr-未设置采购单可用资金类型、norDlr-未设置专营店可分配仓库，
                if (exDlr != "" && norDlr == "")
                {
                    // Only exDlr names are shown in this message, with the trailing comma trimmed;
                    // for example "D1,D2," becomes "D1,D2".
                    exDlr = exDlr.TrimEnd(',');
                    norDlr = norDlr.TrimEnd(',');
                    dicResult[MessageType.消息返回标记] = "0";
                    dicResult[MessageType.用户提醒信息] = "专营店:" + exDlr + "  未设置采购单资金类型或可分配仓库导致新增不成功,请先在专营店采购单可用资金类型设置和专营店可分配仓库设置界面先做相关设置";//设置专营店不仅要设置可分配仓库，还需要设置采购单可用资金类型

                }
                else if (norDlr != "")//采购单未设置资金专营店不允许新建仓库资金专营店
                {
                    // Whenever norDlr holds names this message is used, and the exDlr names are
                    // not shown, even though both kinds of dealer were skipped.
                    exDlr = exDlr.TrimEnd(',');
                    norDlr = norDlr.TrimEnd(',');
                    dicResult[MessageType.消息返回标记] = "0";
                    dicResult[MessageType.用户提醒信息] = "专营店:" + norDlr + "导致新增不成功！请至专营店融资维护界面设置后在做相关操作";

                }
                else
                {
                    // Flag 1 is returned only when no dealer was skipped in any combination.
                    dicResult[MessageType.消息返回标记] = "1";
                    dicResult[MessageType.用户提醒信息] = "新增仓库资金专营店设置成功！";
                }

                return dicResult;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 检测该专营店是否设置采购单可用资金类型，且已关联到相应基准车系，并且将该专营店可用该仓库关系取消
        /// 步骤1：
        ///  检测专营店，采购单可用资金类型，品牌得基准车系关系设置
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        private bool RuleDlrStoreAndCashTypeSet(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Returns true if any row comes back, false otherwise. A row requires an enabled
            // warehouse priority row for the warehouse and brand, joined to an enabled fund type
            // setup for the fund type, with the dealer enabled in the sale-brand view.
            // BASE_SERIES_ID and CAR_BRAND_CODE are only echoed into the select list, so the base
            // series has no effect on the answer.
            SqlQueryParser qp = new SqlQueryParser();
            qp.Sql(@"SELECT A.CAR_STOCK_HOUSE_ID,
                              C.DLR_SHORT_NAME,
                               B.PURCASH_TYPE_ID,
                        ");
            qp.Sql("BASE_SERIES_ID", @"       @BASE_SERIES_ID AS BASE_SERIES_ID,");
            qp.Sql(@"       C.DLR_ID,
                               A.DLR_ID,
                        ");
            qp.Sql("CAR_BRAND_CODE", @"       @CAR_BRAND_CODE AS CAR_BRAND_CODE");
            qp.Sql(@"  FROM T_VE_DB_CAR_STOCK_PRIORITY A
                                             INNER JOIN T_VE_DB_ORG_PURCASH_TYPE B ON A.DLR_ID = B.DLR_ID
                                                                                  AND A.IS_ENABLE = '1'
                                                                                  AND B.IS_ENABLE = '1'
                                                                                  AND A.CAR_BRAND_CODE =
                                                                                      B.CAR_BRAND_CODE
                                             INNER JOIN V_CYVATRA_DLR_SALE_BRAND_INFO C ON A.DLR_ID = C.DLR_ID
                                                                       AND C.IS_ENABLE = '1'
                                                                       AND A.CAR_BRAND_CODE = C.CAR_SALE_BRAND_CODE");

            qp.Sql("CAR_STOCK_HOUSE_ID", @" WHERE A.CAR_STOCK_HOUSE_ID = @CAR_STOCK_HOUSE_ID");
            qp.Sql("PURCASH_TYPE_ID", @"   AND B.PURCASH_TYPE_ID = @PURCASH_TYPE_ID");
            qp.Sql("CAR_BRAND_CODE", @"   AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
            {
                qp.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], "A.DLR_ID"));
            }
            DataTable ls = qp.Query(dicParam);
            if (ls.Rows.Count < 1)
            {
                return false;
            }
            else
            {
                return true;
            }

        }
        private DataTable RuleDlrStoreAndCashTypeSetNew(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Runs the same check as RuleDlrStoreAndCashTypeSet but returns the matching rows.
            // UpdateStoreCashDLRConfig collects their DLR_ID values as the dealers allowed back
            // into a combination when the fund type is not a purchase-order type. A dealer can
            // appear in several rows when several setup rows match.
            SqlQueryParser qp = new SqlQueryParser();
            qp.Sql(@"SELECT A.CAR_STOCK_HOUSE_ID,
                              C.DLR_SHORT_NAME,
                               B.PURCASH_TYPE_ID,
                        ");
            qp.Sql("BASE_SERIES_ID", @"       @BASE_SERIES_ID AS BASE_SERIES_ID,");
            // This select names DLR_ID only once (from the priority table), so reading
            // dr["DLR_ID"] in UpdateStoreCashDLRConfig finds a single, unambiguous column.
            qp.Sql(@"      
                               A.DLR_ID,
                        ");
            qp.Sql("CAR_BRAND_CODE", @"       @CAR_BRAND_CODE AS CAR_BRAND_CODE");
            qp.Sql(@"  FROM T_VE_DB_CAR_STOCK_PRIORITY A
                                             INNER JOIN T_VE_DB_ORG_PURCASH_TYPE B ON A.DLR_ID = B.DLR_ID
                                                                                  AND A.IS_ENABLE = '1'
                                                                                  AND B.IS_ENABLE = '1'
                                                                                  AND A.CAR_BRAND_CODE =
                                                                                      B.CAR_BRAND_CODE
                                             INNER JOIN V_CYVATRA_DLR_SALE_BRAND_INFO C ON A.DLR_ID = C.DLR_ID
                                                                       AND C.IS_ENABLE = '1'
                                                                       AND A.CAR_BRAND_CODE = C.CAR_SALE_BRAND_CODE");

            qp.Sql("CAR_STOCK_HOUSE_ID", @" WHERE A.CAR_STOCK_HOUSE_ID = @CAR_STOCK_HOUSE_ID");
            qp.Sql("PURCASH_TYPE_ID", @"   AND B.PURCASH_TYPE_ID = @PURCASH_TYPE_ID");
            qp.Sql("CAR_BRAND_CODE", @"   AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
            {
                qp.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], "A.DLR_ID"));
            }
            DataTable ls = qp.Query(dicParam);

            return ls;

        }
        /// <summary>
        /// 检测是否已设置仓库资金设置
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicParam">参数</param>
        private void ExistStoreCashDLRConfigure(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Throws when an enabled row already exists for the warehouse, fund type, brand, base
            // series and dealer in dicParam, naming the first such dealer; otherwise it returns
            // normally. Rows whose warehouse or base series is disabled, or whose dealer has no
            // enabled sale-brand row, are not matched by the joins and so do not block an insert.
            // Unlike the list queries, this check applies no ORG_TYPE condition.
            SqlQueryParser qp = new SqlQueryParser();
            qp.Sql(@"SELECT *
                              FROM T_VE_DB_STORE_CASH_DEALER A
                             INNER JOIN V_CYVATRA_DLR_SALE_BRAND_INFO B ON A.CAR_BRAND_CODE =
                                                                       B.CAR_SALE_BRAND_CODE
                                                                   AND A.DLR_ID = B.DLR_ID
                                                                   AND B.IS_ENABLE = '1'
                             INNER JOIN T_VE_DB_CAR_STOCK_HOUSE D ON A.CAR_STOCK_HOUSE_ID =
                                                                     D.CAR_HOUSE_CODE
                                                                 AND D.IS_ENABLE = '1'
                             INNER JOIN V_VE_BASE_BASESERIES E ON A.BASE_SERIES_ID =
                                                                  E.BASE_SERIES_ID
                                                              AND E.IS_ENABLE = '1'
                             INNER JOIN T_VE_DB_PURCASH_TYPE F ON A.PURCASH_TYPE_ID =
                                                                  F.PURCASH_TYPE_ID
                             WHERE 1 = 1
                                AND A.IS_ENABLE='1'");
            qp.Sql("CAR_STOCK_HOUSE_ID", @"   AND A.CAR_STOCK_HOUSE_ID = @CAR_STOCK_HOUSE_ID");
            qp.Sql("PURCASH_TYPE_ID", @"   AND A.PURCASH_TYPE_ID = @PURCASH_TYPE_ID");
            qp.Sql("CAR_BRAND_CODE", @"   AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            qp.Sql("BASE_SERIES_ID", @"   AND A.BASE_SERIES_ID = @BASE_SERIES_ID");
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
            {
                // DLR_ID may be one id or a comma list; ToQuotedInList turns it into an IN list,
                // for example "D1,D2" into ('D1','D2').
                qp.Sql(" AND A.DLR_ID  IN (" + ToQuotedInList(dicParam["DLR_ID"].ToString()) + ")");
            }

            DataTable ls = qp.Query(dicParam, tran);
            if (ls.Rows.Count > 0)
            {
                // SELECT * brings DLR_SHORT_NAME from the sale-brand view B, which is where the
                // dealer name in the message comes from.
                throw new Exception(string.Format("专营店【{0}】基准车系仓库资金设置已经存在!", ls.Rows[0]["DLR_SHORT_NAME"].ToString()));
            }
        }
        /// <summary>
        /// 初始化仓库资金专营店设置
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> InitNewStoreCash(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Copies every configured combination of the old fund types to a new fund type in one
            // INSERT … SELECT. Each source row keeps its warehouse, base series, dealer and brand,
            // and PURCASH_TYPE_ID becomes @NEW_PURCASH_TYPE_ID. A combination is skipped when the
            // new-type row already exists, or when the dealer has no enabled setup for the new
            // type in T_VE_DB_ORG_PURCASH_TYPE. Repeating the call on unchanged data inserts
            // nothing the second time.
            string sql = @"
            INSERT INTO VE.T_VE_DB_STORE_CASH_DEALER A /*仓库资金专营店设置*/
              (A.STORE_CASH_DEALER_ID,
               A.CAR_STOCK_HOUSE_ID,
               A.BASE_SERIES_ID,
               A.DLR_ID,
               A.CAR_BRAND_CODE,
               A.PURCASH_TYPE_ID,
               A.CREATOR,
               A.MODIFIER,
               A.CREATED_DATE,
               A.LAST_UPDATED_DATE,
               A.IS_ENABLE,
               A.UPDATE_CONTROL_ID)
              SELECT SYS_GUID(),
                     B.CAR_STOCK_HOUSE_ID,
                     B.BASE_SERIES_ID,
                     B.DLR_ID,
                     B.CAR_BRAND_CODE,
                     @NEW_PURCASH_TYPE_ID,
                     @USER_ID,
                     @USER_ID,
                     SYSDATE,
                     SYSDATE,
                     '1',
                     SYS_GUID()
                FROM VE.T_VE_DB_STORE_CASH_DEALER B
               WHERE  B.DLR_ID IS NOT NULL
                AND B.CAR_BRAND_CODE IS NOT NULL
                AND B.BASE_SERIES_ID IS NOT NULL
                AND B.CAR_STOCK_HOUSE_ID IS NOT NULL
                AND B.PURCASH_TYPE_ID IN ('{0}')
                AND NOT EXISTS (SELECT 0
                    FROM VE.T_VE_DB_STORE_CASH_DEALER C
                    WHERE C.CAR_STOCK_HOUSE_ID = B.CAR_STOCK_HOUSE_ID
                    AND C.BASE_SERIES_ID = B.BASE_SERIES_ID
                    AND C.DLR_ID = B.DLR_ID
                    AND C.CAR_BRAND_CODE = B.CAR_BRAND_CODE
                    AND C.PURCASH_TYPE_ID = @NEW_PURCASH_TYPE_ID)
                AND EXISTS (SELECT 0
                    FROM T_VE_DB_ORG_PURCASH_TYPE D
                    WHERE D.IS_ENABLE = '1'
                    AND D.DLR_ID = B.DLR_ID
                    AND D.CAR_BRAND_CODE = B.CAR_BRAND_CODE
                    AND D.PURCASH_TYPE_ID = @NEW_PURCASH_TYPE_ID)
            ";
            // OLD_PURCASH_TYPE_ID must be present and is a comma list placed inside ('{0}').
            // Quotes are removed and each comma becomes ',' so that "T1,'T2'" becomes T1','T2 and
            // the condition reads IN ('T1','T2').
            sql = string.Format(sql, dicParam["OLD_PURCASH_TYPE_ID"].Replace("'", "").Replace(",", "','"));
            int num = SqlQueryParser.Update(sql, dicParam, tran,
                     "USER_ID",
                     "NEW_PURCASH_TYPE_ID");
            // num is the count returned by the insert. For example, 5 gives '初始化成功！初始化 5 条数据'
            // followed by a line break, while 0 replaces the whole text with the
            // already-initialised message.
            string msg = "初始化成功！初始化 " + num + " 条数据\r\n";
            if (num == 0)
            {
                msg = "所选资金类型已初始化！";
            }

            //查询哪些专营店未设置所选的资金类型
            SqlQueryParser qp = new SqlQueryParser();
            // Lists, by distinct short name from MDM.T_MDM_ORG_DLR, the dealers that have rows
            // under the old fund types but no enabled setup for the new type. These are the
            // dealers whose rows the insert above passed over for that reason.
            qp.Sql("NEW_PURCASH_TYPE_ID", string.Format(@"SELECT DISTINCT A.DLR_SHORT_NAME
              FROM MDM.T_MDM_ORG_DLR A, VE.T_VE_DB_STORE_CASH_DEALER B
             WHERE A.Dlr_Id = B.Dlr_Id
               and B.DLR_ID IS NOT NULL
               AND B.CAR_BRAND_CODE IS NOT NULL
               AND B.BASE_SERIES_ID IS NOT NULL
               AND B.CAR_STOCK_HOUSE_ID IS NOT NULL
               AND B.PURCASH_TYPE_ID IN ('{0}')
               AND NOT EXISTS (SELECT 0
                    FROM T_VE_DB_ORG_PURCASH_TYPE D
                    WHERE D.IS_ENABLE = '1'
                    AND D.DLR_ID = B.DLR_ID
                    AND D.CAR_BRAND_CODE = B.CAR_BRAND_CODE
                    AND D.PURCASH_TYPE_ID = @NEW_PURCASH_TYPE_ID)", dicParam["OLD_PURCASH_TYPE_ID"].Replace("'", "").Replace(",", "','")));

            DataTable dt2 = qp.Query(dicParam);
            List<string> dlr_short_names = new List<string>();
            foreach (DataRow dr in dt2.Rows)
            {
                dlr_short_names.Add(dr["DLR_SHORT_NAME"].ToString());
            }
            if (dlr_short_names.Count > 0)
            {
                // For example, names D1 and D2 append ' 其中 2个专营店未设置所选的资金类型，', a line break and
                // 'D1,D2' after the initial message.
                msg = msg + " 其中 " + dlr_short_names.Count + "个专营店未设置所选的资金类型，\r\n具体专营店：" + string.Join(",", dlr_short_names);
            }

            // Only USER_MSG is set; this result carries no flag or table.
            IDictionary<string, object> dic = new Dictionary<string, object>();
            dic["USER_MSG"] = msg;
            return dic;
        }

        /// <summary>
        /// 批量新增仓库资金专营店设置
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> BatchAddStoreCashDLRConfig(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            //存储生产的唯一标识
            dicParam["UNIQUEID"] = StringHelper.GetGUID();
            //基准车系在MDM下，品牌和专营店在MDS下，采购单资金类型 专营店仓库在VE下
            string sql = @"
            INSERT INTO VE.T_VE_DB_STORE_CASH_DEALER A /*仓库资金专营店设置*/
              (A.STORE_CASH_DEALER_ID,
               A.CAR_STOCK_HOUSE_ID,
               A.BASE_SERIES_ID,
               A.DLR_ID,
               A.CAR_BRAND_CODE,
               A.PURCASH_TYPE_ID,
               A.CREATOR,
               A.MODIFIER,
               A.CREATED_DATE,
               A.LAST_UPDATED_DATE,
               A.IS_ENABLE,
               A.UPDATE_CONTROL_ID)
               SELECT SYS_GUID(),
                    E.CAR_STOCK_HOUSE_ID,
                    B.BASE_SERIES_ID,
                    C.DLR_ID,
                    B.CAR_BRAND_CODE,
                    D.PURCASH_TYPE_ID,
                    @USER_ID,
                    @USER_ID,
                    SYSDATE,
                    SYSDATE,
                    '1',
                    @UNIQUEID
                FROM MDM.T_MDM_VE_BASE_SERIES     B,
                    CYVATRA.V_CYVATRA_DLR_SALE_BRAND_INFO C,
                    VE.T_VE_DB_ORG_PURCASH_TYPE   D,
                    VE.T_VE_DB_CAR_STOCK_PRIORITY E

                WHERE B.CAR_BRAND_CODE = C.CAR_SALE_BRAND_CODE
                AND B.CAR_BRAND_CODE = D.CAR_BRAND_CODE
                AND B.CAR_BRAND_CODE = E.CAR_BRAND_CODE
                AND C.DLR_ID = D.DLR_ID
                AND C.DLR_ID = E.DLR_ID
                AND B.IS_ENABLE = '1'
                AND C.IS_ENABLE = '1'
                AND D.IS_ENABLE = '1'
                AND E.IS_ENABLE = '1'
                AND C.ORG_TYPE IN ('1','3')
                AND NOT EXISTS
                (SELECT 0
                        FROM VE.T_VE_DB_STORE_CASH_DEALER F
                        WHERE F.CAR_STOCK_HOUSE_ID = E.CAR_STOCK_HOUSE_ID
                        AND F.BASE_SERIES_ID = B.BASE_SERIES_ID
                        AND f.DLR_ID = C.DLR_ID
                        AND f.CAR_BRAND_CODE = B.CAR_BRAND_CODE
                        AND f.PURCASH_TYPE_ID = D.PURCASH_TYPE_ID)
            ";
            // Generates missing rows in bulk from master data: every enabled base series of a
            // brand is crossed with each dealer in the enabled sale-brand view (ORG_TYPE '1' or
            // '3'). Such a dealer also needs an enabled fund type setup and warehouse priority for
            // the brand, giving one row per base series, dealer, fund type and warehouse unless it
            // exists. The GUID in UNIQUEID becomes the UPDATE_CONTROL_ID of every inserted row,
            // which is how the report query finds this call's rows.
            string strWhere = "";
            string strbrandcode = "";
            string strbaseseriesid = "";
            string strdlrid = "";
            string strPURCASH_TYPE_ID = "";
            string strCAR_STOCK_HOUSE_ID = "";
            // The filter strings are built with the aliases B, C, D and E and are reused verbatim
            // in the count and report queries below. Those queries must keep the same aliases for
            // the same tables.
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                strbrandcode = StringHelper.SplitJointWhereStr("B.CAR_BRAND_CODE", dicParam["CAR_BRAND_CODE"]);
                strWhere += strbrandcode;
            }
            if (dicParam.ContainsKey("BASE_SERIES_ID") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_ID"]))
            {
                strbaseseriesid = StringHelper.SplitJointWhereStr("B.BASE_SERIES_ID", dicParam["BASE_SERIES_ID"]);
                strWhere += strbaseseriesid;
            }
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                strdlrid = StringHelper.SplitJointWhereStr("C.DLR_ID", dicParam["DLR_ID"]);
                strWhere += strdlrid;
            }
            if (dicParam.ContainsKey("PURCASH_TYPE_ID") && !string.IsNullOrEmpty(dicParam["PURCASH_TYPE_ID"]))
            {
                strPURCASH_TYPE_ID = StringHelper.SplitJointWhereStr("D.PURCASH_TYPE_ID", dicParam["PURCASH_TYPE_ID"]);
                strWhere += strPURCASH_TYPE_ID;
            }
            if (dicParam.ContainsKey("CAR_STOCK_HOUSE_ID") && !string.IsNullOrEmpty(dicParam["CAR_STOCK_HOUSE_ID"]))
            {
                strCAR_STOCK_HOUSE_ID = StringHelper.SplitJointWhereStr("E.CAR_STOCK_HOUSE_ID", dicParam["CAR_STOCK_HOUSE_ID"]);
                strWhere += strCAR_STOCK_HOUSE_ID;
            }

            // The filters come after the NOT EXISTS clause, so they restrict the outer cross join
            // only. The GROUP BY then collapses repeats of the same five values produced by the
            // join, for example a dealer with two matching priority rows for one warehouse,
            // leaving one insert per combination.
            sql = sql + strWhere;
            sql = sql + " GROUP BY B.CAR_BRAND_CODE, B.BASE_SERIES_ID, C.DLR_ID, D.PURCASH_TYPE_ID, E.CAR_STOCK_HOUSE_ID";
            int i = SqlQueryParser.Update(sql, dicParam, tran,
                     "USER_ID",
                     "UNIQUEID");

            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            //专营店信息回写到DT_RESULT
            SqlQueryParser qp = new SqlQueryParser();
            // When nothing was inserted, it first checks whether the brand, series and dealer
            // filters match any enabled base series and dealer at all; the fund type and warehouse
            // filters are not used in this count.
            if (i == 0)
            {
                qp.Sql(@"SELECT COUNT(0) N
                  FROM MDM.T_MDM_VE_BASE_SERIES B,  CYVATRA.V_CYVATRA_DLR_SALE_BRAND_INFO C
                 WHERE B.CAR_BRAND_CODE = C.CAR_SALE_BRAND_CODE
                   AND B.IS_ENABLE = '1'
                   AND C.IS_ENABLE = '1'
                   AND C.ORG_TYPE IN ('1', '3')");
                qp.Sql(strbrandcode + strbaseseriesid + strdlrid);
                DataTable tt = qp.Query(dicParam);
                // A null table, an empty table or an N of '0' all count as no match, and the
                // method returns only the 'no dealers found' message, without DT_RESULT.
                if (tt == null || tt.Rows.Count == 0 || tt.Rows[0]["N"].ToString() == "0")
                {
                    dicResult["USER_MSG"] = "未搜索到所选品牌和车系对应的专营店！";
                    return dicResult;
                }

                // Clear lets the same parser be reused for the report query; without it, the
                // report SQL would be appended to the count SQL.
                qp.Clear();
            }
            // Reports dealers in three groups through FLAG. FLAG 0 lists dealers that received
            // rows in this call, found by UPDATE_CONTROL_ID = UNIQUEID. FLAG 1 lists in-scope
            // dealers with no enabled fund type setup for the brand, narrowed by the fund type
            // filter. FLAG 2 lists those with no enabled warehouse priority, narrowed by the
            // warehouse filter. {3} applies the brand, series and dealer filters to groups 1 and
            // 2, and a dealer lacking both setups appears under both.
            qp.Sql(string.Format(@"
            SELECT DISTINCT C.DLR_ID, C.DLR_SHORT_NAME, 0 as FLAG
              FROM T_VE_DB_STORE_CASH_DEALER A, CYVATRA.V_CYVATRA_DLR_SALE_BRAND_INFO C 
             WHERE A.DLR_ID = C.DLR_ID
               AND A.UPDATE_CONTROL_ID = '{0}'
            UNION
            SELECT DISTINCT C.DLR_ID, C.DLR_SHORT_NAME, 1 as FLAG
              FROM MDM.T_MDM_VE_BASE_SERIES B, CYVATRA.V_CYVATRA_DLR_SALE_BRAND_INFO C
             WHERE B.CAR_BRAND_CODE = C.CAR_SALE_BRAND_CODE
               AND B.IS_ENABLE = '1'
               AND C.IS_ENABLE = '1'
               AND C.ORG_TYPE IN ('1', '3')
               AND NOT EXISTS (SELECT 1
                      FROM VE.T_VE_DB_ORG_PURCASH_TYPE D
                     WHERE D.CAR_BRAND_CODE = C.CAR_SALE_BRAND_CODE
                       AND D.DLR_ID = C.DLR_ID
                       AND D.IS_ENABLE = '1' {1})
               {3}
            UNION
            SELECT DISTINCT C.DLR_ID, C.DLR_SHORT_NAME, 2 as FLAG
              FROM MDM.T_MDM_VE_BASE_SERIES B, CYVATRA.V_CYVATRA_DLR_SALE_BRAND_INFO C 
             WHERE B.CAR_BRAND_CODE = C.CAR_SALE_BRAND_CODE
               AND B.IS_ENABLE = '1'
               AND C.IS_ENABLE = '1'
               AND C.ORG_TYPE IN ('1', '3')
               AND NOT EXISTS (SELECT 1
                      FROM VE.T_VE_DB_CAR_STOCK_PRIORITY E
                     WHERE E.CAR_BRAND_CODE = C.CAR_SALE_BRAND_CODE
                       AND E.DLR_ID = C.DLR_ID
                       AND E.IS_ENABLE = '1' {2})
              {3}", dicParam["UNIQUEID"], strPURCASH_TYPE_ID, strCAR_STOCK_HOUSE_ID, strbrandcode + strbaseseriesid + strdlrid));

            DataTable dt2 = qp.Query(dicParam, tran);

            // The message is '新增成功' whenever this point is reached, including when no row was
            // inserted; DT_RESULT then shows which setups the dealers lack.
            dicResult["USER_MSG"] = "新增成功";
            dicResult["DT_RESULT"] = dt2;

            return dicResult;
        }
        /// <summary>
        /// 修改仓库资金专营店设置
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicParam">参数</param>
        /// <returns>修改信息</returns>
        public IDictionary<string, object> UpdateStoreCashDLRConfig(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // Replaces the dealer lists of existing combinations. PARAIN is a DataTable with one
            // row per combination: CAR_STOCK_HOUSE_ID, PURCASH_TYPE_ID, BASE_SERIES_ID,
            // CAR_BRAND_CODE, DLR_IDS and optionally ROWNO. For each row, the current records are
            // copied to the log table and deleted, and then only dealers that pass the setup
            // checks are inserted again. A per-row summary goes to DT_RESULT, and the dealers
            // lacking setups are counted across all rows in the message.
            try
            {
                // PARAIN must hold a DataTable; the cast is applied before the null test, so a
                // value of another type fails in the cast instead of producing this message.
                if (!dicParam.ContainsKey("PARAIN") || (DataTable)dicParam["PARAIN"] == null)
                {
                    throw new DataAccessException("PARAIN参数为空！");
                }
                if (!dicParam.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"].ToString()))
                {
                    throw new DataAccessException("CAR_BRAND_CODE参数为空！");
                }
                if (!dicParam.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParam["USER_ID"].ToString()))
                {
                    throw new DataAccessException("USER_ID参数为空！");
                }

                DCommonRule comm = new DCommonRule();
                // The object dictionary is converted with ToStringDict because the
                // batch-assignment check takes string values.
                if (comm.CheckIsBatchAssignRunning(dicParam.ToStringDict()))
                {
                    throw new DataAccessException("批次分配中，不可以进行设置！");
                }

                // dtFina collects one report row per PARAIN row that has dealers, holding the row
                // number, a KEY built from brand, series, warehouse and fund type, and the message
                // text.
                DataTable dtFina = new DataTable();
                dtFina.Columns.Add("ROWNO", typeof(string));   //系统提示_行号
                dtFina.Columns.Add("KEY", typeof(string));     //系统提示_品牌
                dtFina.Columns.Add("USER_MSG", typeof(string)); //系统提示信息


                DataTable pDtParameter = (DataTable)dicParam["PARAIN"];    //参数集合
                // PARAIN is removed from the caller's dictionary before conversion, so the caller
                // no longer finds it there after this call.
                dicParam.Remove("PARAIN");
                IDictionary<string, string> dicParameters = dicParam.ToStringDict();

                //专营店/采购单可用资金类型设置
                Dictionary<string, int> dicUnPC = new Dictionary<string, int>(); //专营店未设置采购单可用资金类型，用来统计
                // Both dictionaries are keyed by dealer short name and live across all PARAIN
                // rows. The final counts are therefore distinct names over the whole update; a
                // dealer missing a warehouse in three rows counts once.
                Dictionary<string, int> dicUNC = new Dictionary<string, int>();//专营店未设置可使用仓库
                foreach (DataRow drv in pDtParameter.Rows)
                {
                    // These keys are overwritten for every row. CAR_BRAND_CODE from the row
                    // replaces the top-level value, which therefore only serves the checks above.
                    // DLR_ID takes the row's whole comma list, which the check helpers pass to
                    // GetQueryConditionUseOr.
                    dicParameters["CAR_STOCK_HOUSE_ID"] = drv["CAR_STOCK_HOUSE_ID"].ToString();
                    dicParameters["PURCASH_TYPE_ID"] = drv["PURCASH_TYPE_ID"].ToString();
                    dicParameters["BASE_SERIES_ID"] = drv["BASE_SERIES_ID"].ToString();
                    dicParameters["CAR_BRAND_CODE"] = drv["CAR_BRAND_CODE"].ToString();
                    dicParameters["DLR_ID"] = drv["DLR_IDS"].ToString();//专营店
                    // seriesArray holds the row's dealer ids and is used later only to count
                    // distinct dealers for the report.
                    string[] seriesArray = drv["DLR_IDS"].ToString().Split(',');

                    // The keys were just assigned, so these checks reject a row whose cell is
                    // empty or DBNull, because DBNull.ToString() returns an empty string.
                    if (!dicParameters.ContainsKey("CAR_STOCK_HOUSE_ID") || string.IsNullOrEmpty(dicParameters["CAR_STOCK_HOUSE_ID"].ToString()))
                    {
                        throw new DataAccessException("CAR_STOCK_HOUSE_ID参数为空！");
                    }
                    if (!dicParameters.ContainsKey("PURCASH_TYPE_ID") || string.IsNullOrEmpty(dicParameters["PURCASH_TYPE_ID"].ToString()))
                    {
                        throw new DataAccessException("PURCASH_TYPE_ID参数为空！");
                    }
                    if (!dicParameters.ContainsKey("BASE_SERIES_ID") || string.IsNullOrEmpty(dicParameters["BASE_SERIES_ID"].ToString()))
                    {
                        throw new DataAccessException("BASE_SERIES_ID参数为空！");
                    }
                    string strLog = @"      
                        INSERT INTO  T_VE_DB_STORE_CASH_DEALER_LOG A 	/*仓库资金专营店设置日志表*/
                      (
                      A.STORE_CASH_DEALER_LOG_ID,
                      A.CAR_STOCK_HOUSE_ID,
                      A.PURCASH_TYPE_ID,
                      A.BASE_SERIES_ID,
                      A.DLR_ID,
                      A.CAR_BRAND_CODE,
                      A.OPERATE_TYPE,
                      A.CREATOR,
                      A.CREATED_DATE,
                      A.MODIFIER,
                      A.LAST_UPDATED_DATE,
                      A.IS_ENABLE,
                      A.UPDATE_CONTROL_ID
                      )
                      SELECT 	SYS_GUID(),	/*仓库资金专营店设置日志ID*/
                      B.CAR_STOCK_HOUSE_ID,	/*整车仓库ID*/        B.PURCASH_TYPE_ID,	/*采购资金类型ID*/
                      B.BASE_SERIES_ID,	/*基准车系ID*/
                      B.DLR_ID,	/*专营店ID*/
                      B.CAR_BRAND_CODE,	/*品牌编码*/
                      '仓库资金专营店设置',
                      B.CREATOR,	/*创建人*/
                      B.CREATED_DATE,	/*创建时间*/
                      @USER_ID,	/*MODIFIER:最后更新人员*/
                      SYSDATE,	/*LAST_UPDATED_DATE:最后更新时间*/
                      B.IS_ENABLE,	/*是否可用*/
                      B.UPDATE_CONTROL_ID	/*并发控制字段*/
                      FROM  T_VE_DB_STORE_CASH_DEALER B 	/*仓库资金专营店设置日志表*/
                      WHERE B.IS_ENABLE IN('1','0')  AND B.CAR_STOCK_HOUSE_ID =@CAR_STOCK_HOUSE_ID AND B.PURCASH_TYPE_ID=@PURCASH_TYPE_ID AND   B.CAR_BRAND_CODE =@CAR_BRAND_CODE AND B.BASE_SERIES_ID= @BASE_SERIES_ID  ";
                    // Copies every existing record of the combination, enabled or not, to the log
                    // table with the current user as MODIFIER, before anything is removed. If no
                    // record exists the row throws ConcurrencyException, so new combinations
                    // cannot be created here. Logging must precede the delete below, or there
                    // would be nothing left to copy and the check would fail.
                    int a = SqlQueryParser.Update(strLog, dicParameters, tran, "USER_ID", "CAR_STOCK_HOUSE_ID", "PURCASH_TYPE_ID", "CAR_BRAND_CODE", "BASE_SERIES_ID");
                    if (!(a > 0))
                    {
                        throw new ConcurrencyException("记录新增仓库资金专营店设置日志失败！");
                    }

                    string strSql = @"DELETE FROM T_VE_DB_STORE_CASH_DEALER A
               WHERE 1 = 1
                 AND A.CAR_STOCK_HOUSE_ID = @CAR_STOCK_HOUSE_ID
                 AND A.PURCASH_TYPE_ID = @PURCASH_TYPE_ID
                 AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE
                 AND A.BASE_SERIES_ID = @BASE_SERIES_ID";

                    // Deletes all dealers of the combination whatever their IS_ENABLE value. The
                    // statement has no DLR_ID condition, so dealers left out of DLR_IDS disappear
                    // from the combination. Zero deleted rows throws ConcurrencyException, which
                    // aborts the whole update.
                    int i = SqlQueryParser.Update(strSql, dicParameters, tran, "CAR_STOCK_HOUSE_ID", "PURCASH_TYPE_ID", "CAR_BRAND_CODE", "BASE_SERIES_ID");

                    if (!(i > 0))
                    {
                        throw new ConcurrencyException("删除仓库资金专营店设置失败！");
                    }
                    else
                    {
                        //DLR_ID为空，则暂不保存仓库资金专营店设置
                        if (drv["DLR_IDS"].ToString() != "")
                        {
                            //判断该采购资金类型是否是采购单，是的话判断该采购资金类型是否已经在采购单可用类型里面设置
                            if (IsCashPurOrder(tran, dicParameters).Rows.Count > 0)
                            {
                                // For purchase-order fund types, the dealers allowed back are
                                // those ISPASS returns, which also requires an enabled entrust
                                // credit row. When it returns no dealer, nothing is inserted and
                                // the combination stays deleted without an error.
                                DataTable dtpass = ISPASS(tran, dicParameters);
                                string pass_ids = string.Empty; //方法传入参数的条件，将可分配的专营店制作成条件插入
                                if (dtpass.Rows.Count > 0)
                                {
                                    foreach (DataRow dr in dtpass.Rows)
                                    {
                                        pass_ids = pass_ids + dr["DLR_ID"] + ",";
                                    }
                                    // pass_ids becomes a comma list; for example rows D1 and D3
                                    // give "D1,D3" after the trailing comma is trimmed. A repeated
                                    // id does not repeat an insert, because the insert selects
                                    // dealers from T_MDM_ORG_DLR by this condition.
                                    pass_ids = pass_ids.TrimEnd(',');//去掉最后的逗号

                                    // Dealer ids are read from T_MDM_ORG_DLR, not from pass_ids
                                    // directly, so only ids present there are inserted. Each
                                    // insert gets fresh SYS_GUID keys, with the combination values
                                    // bound from dicParameters.
                                    string strSql1 = @"INSERT INTO T_VE_DB_STORE_CASH_DEALER A /*仓库资金专营店设置*/
                (A.STORE_CASH_DEALER_ID,
                 A.CAR_STOCK_HOUSE_ID,
                 A.PURCASH_TYPE_ID,
                 A.BASE_SERIES_ID,
                 A.DLR_ID,
                 A.CAR_BRAND_CODE,
                 A.CREATOR,
                 A.CREATED_DATE,
                 A.MODIFIER,
                 A.LAST_UPDATED_DATE,
                 A.IS_ENABLE,
                 A.UPDATE_CONTROL_ID) 
                select 

              SYS_GUID(),
                 @CAR_STOCK_HOUSE_ID,
                 @PURCASH_TYPE_ID,
                 @BASE_SERIES_ID,
                 A.DLR_ID,
                 @CAR_BRAND_CODE,
                 @USER_ID,
                 SYSDATE,
                 @USER_ID,
                 SYSDATE,
                 '1',
                 SYS_GUID()

 FROM T_MDM_ORG_DLR A  WHERE 1=1

" + StringHelper.GetQueryConditionUseOr(pass_ids, "A.DLR_ID");
                                    int j = SqlQueryParser.Update(strSql1, dicParameters, tran, "CAR_STOCK_HOUSE_ID", "PURCASH_TYPE_ID", "BASE_SERIES_ID", "CAR_BRAND_CODE", "USER_ID");
                                    // Zero inserted rows throws even though ISPASS found dealers,
                                    // for example when none of them exists in T_MDM_ORG_DLR.
                                    if (j < 1)
                                    {

                                        throw new Exception("更新仓库资金类型专营店设置失败!");
                                    }


                                }
                            }

                            else
                            {

                                //该采购资金类型是仓库资金  
                                DataTable dtpass = RuleDlrStoreAndCashTypeSetNew(tran, dicParameters);
                                // For other fund types, the allowed dealers come from
                                // RuleDlrStoreAndCashTypeSetNew, where an enabled warehouse
                                // priority and fund type setup are enough. An empty result leaves
                                // pass_ids empty, the insert is skipped and the combination stays
                                // deleted without an error.
                                string pass_ids = string.Empty; //方法传入参数的条件，将可分配的专营店制作成条件插入
                                if (dtpass != null && dtpass.Rows.Count > 0)
                                {
                                    foreach (DataRow dr in dtpass.Rows)
                                    {
                                        pass_ids = pass_ids + dr["DLR_ID"] + ",";
                                    }
                                }
                                pass_ids = pass_ids.TrimEnd(',');//去掉最后的逗号
                                if (!string.IsNullOrEmpty(pass_ids))
                                {

                                string strSql1 = @"INSERT INTO T_VE_DB_STORE_CASH_DEALER A /*仓库资金专营店设置*/
                (A.STORE_CASH_DEALER_ID,
                 A.CAR_STOCK_HOUSE_ID,
                 A.PURCASH_TYPE_ID,
                 A.BASE_SERIES_ID,
                 A.DLR_ID,
                 A.CAR_BRAND_CODE,
                 A.CREATOR,
                 A.CREATED_DATE,
                 A.MODIFIER,
                 A.LAST_UPDATED_DATE,
                 A.IS_ENABLE,
                 A.UPDATE_CONTROL_ID) 
              select SYS_GUID(),
                 @CAR_STOCK_HOUSE_ID,
                 @PURCASH_TYPE_ID,
                 @BASE_SERIES_ID,
               A.DLR_ID,
                 @CAR_BRAND_CODE,
                 @USER_ID,
                 SYSDATE,
                 @USER_ID,
                 SYSDATE,
                 '1',
                 SYS_GUID()   FROM T_MDM_ORG_DLR A  WHERE 1=1 " + StringHelper.GetQueryConditionUseOr(pass_ids, "A.DLR_ID");
                                int j = SqlQueryParser.Update(strSql1, dicParameters, tran, "CAR_STOCK_HOUSE_ID", "PURCASH_TYPE_ID", "BASE_SERIES_ID", "CAR_BRAND_CODE", "USER_ID");
                                if (j < 1)
                                {

                                    throw new Exception("更新仓库资金类型专营店设置失败!");
                                }
                                }
                            }
                        }
                    }
                    //设置用
                    try
                    {
                        // The report is built only for rows with dealers, so a row that just
                        // cleared its dealers adds nothing to DT_RESULT. Because of the empty
                        // catch below, a failure here drops only this row's report line, while the
                        // log, delete and insert above are kept.
                        if (drv["DLR_IDS"].ToString() != "")
                        {
                            // KEY joins the four values with '#'; brand B1, series S1, warehouse
                            // H1 and fund type T1 give "B1#S1#H1#T1".
                            string kValue = drv["CAR_BRAND_CODE"] + "#" + drv["BASE_SERIES_ID"] + "#" + drv["CAR_STOCK_HOUSE_ID"] + "#" + drv["PURCASH_TYPE_ID"];   //关键字（输出自定义）
                            //去除重复的专营店
                            List<string> listSerices = seriesArray.Distinct().ToList();
                            //拼接SQL
                            string strBrand = StringHelper.SplitJointWhereStr("A.DLR_ID", drv["DLR_IDS"].ToString());
                            // strBrand holds the A.DLR_ID condition for the row's dealers and
                            // strWhere holds the A.CAR_SALE_BRAND_CODE condition for its brand.
                            // Both are appended after each half of the union, so the two halves
                            // are narrowed the same way.
                            string strWhere = StringHelper.SplitJointWhereStr("A.CAR_SALE_BRAND_CODE", drv["CAR_BRAND_CODE"].ToString());
                            SqlQueryParser sp = new SqlQueryParser();
                            // Lists the row's dealers by short name: FLAG 0 when a dealer lacks an
                            // enabled fund type setup for this fund type, FLAG 1 when it lacks an
                            // enabled warehouse priority for this warehouse. Ids are written into
                            // the text with single quotes doubled, so a value containing a quote
                            // stays one SQL literal.
                            sp.Sql(string.Format(@"
                        SELECT DISTINCT A.DLR_SHORT_NAME, 0 as FLAG
                          FROM CYVATRA.V_CYVATRA_DLR_SALE_BRAND_INFO A, MDM.T_MDM_VE_BASE_SERIES B
                         WHERE B.CAR_BRAND_CODE = A.CAR_SALE_BRAND_CODE
                           AND A.IS_ENABLE = '1'
                           AND B.IS_ENABLE = '1'
                           AND A.ORG_TYPE IN ('1', '3')
                           AND NOT EXISTS (SELECT 1
                                  FROM VE.T_VE_DB_ORG_PURCASH_TYPE C
                                 WHERE C.CAR_BRAND_CODE = A.CAR_SALE_BRAND_CODE
                                   AND C.DLR_ID = A.DLR_ID
                                   AND C.IS_ENABLE = '1'
                                   and C.PURCASH_TYPE_ID = '{0}')", drv["PURCASH_TYPE_ID"].ToString().Replace("'", "''")));
                            sp.Sql(strWhere);
                            sp.Sql(strBrand);
                            sp.Sql(string.Format(@"
                        UNION
                        SELECT DISTINCT A.DLR_SHORT_NAME, 1 as FLAG
                          FROM CYVATRA.V_CYVATRA_DLR_SALE_BRAND_INFO A, MDM.T_MDM_VE_BASE_SERIES B
                         WHERE B.CAR_BRAND_CODE = A.CAR_SALE_BRAND_CODE
                           AND A.IS_ENABLE = '1'
                           AND B.IS_ENABLE = '1'
                           AND A.ORG_TYPE IN ('1', '3')
                           AND NOT EXISTS (SELECT 1
                                  FROM VE.T_VE_DB_CAR_STOCK_PRIORITY C
                                 WHERE C.CAR_BRAND_CODE = A.CAR_SALE_BRAND_CODE
                                   AND C.DLR_ID = A.DLR_ID
                                   AND C.IS_ENABLE = '1'
                                   AND C.CAR_STOCK_HOUSE_ID = '{0}')", drv["CAR_STOCK_HOUSE_ID"].ToString().Replace("'", "''")));
                            sp.Sql(strWhere);
                            sp.Sql(strBrand);
                            // The query gets an empty dictionary because every value is already
                            // written into the SQL text.
                            DataTable dt1 = sp.Query(new Dictionary<string, string>());


                            List<string> dlrShortNamesUnPC = new List<string>(); //专营店未设置采购单可用资金类型名称
                            List<string> dlrShortNamesUNC = new List<string>();//专营店未设置可使用仓库
                            Dictionary<string, int> dicDlrName = new Dictionary<string, int>();//本次更新的所有专营店名称-专营店名称唯一性

                            foreach (DataRow dr in dt1.Rows)
                            {
                                string dlrShortName = dr["DLR_SHORT_NAME"].ToString();

                                if (dr["FLAG"].ToString() == "0")
                                {
                                    //专营店未设置采购单可用资金类型
                                    dlrShortNamesUnPC.Add(dlrShortName);
                                    // Setting a key to 0 records the name once, however many rows
                                    // report it; only the key set is used, through Count.
                                    dicUnPC[dlrShortName] = 0;
                                }
                                else
                                {//专营店未绑定可用仓库
                                    dlrShortNamesUNC.Add(dlrShortName);
                                    dicUNC[dlrShortName] = 0;
                                }

                                // dicDlrName holds each distinct name reported in either group, so
                                // a dealer that lacks both setups is subtracted only once from the
                                // success count.
                                dicDlrName[dlrShortName] = 0;//专营店名称字典，临时用，用来统计
                            }

                            //生成返回消息，生成存储数据表，达到传专营店设置情况给前台目的
                            string strrltMsg = (listSerices.Count - dicDlrName.Count).ToString() + " 家专营店设置成功。";
                            string strrltMsg1 = "";
                            string strrltMsg2 = "";
                            if (dlrShortNamesUnPC.Count > 0)
                            {
                                strrltMsg1 = strrltMsg1 + " " + dlrShortNamesUnPC.Count + " 家未设置采购单资金类型；";
                                strrltMsg2 = strrltMsg2 + "未设置采购单资金类型的专营店：" + string.Join(",", dlrShortNamesUnPC) + "；";
                            }
                            if (dlrShortNamesUNC.Count > 0)
                            {
                                strrltMsg1 = strrltMsg1 + " " + dlrShortNamesUNC.Count + "家未设置可分配仓库；";
                                strrltMsg2 = strrltMsg2 + "未设置可分配仓库的专营店：" + string.Join(",", dlrShortNamesUNC) + "；";
                            }
                            dtFina.Rows.Add(dtFina.NewRow());
                            // ROWNO comes from PARAIN when that column exists; otherwise every
                            // report row gets 1.
                            dtFina.Rows[dtFina.Rows.Count - 1]["ROWNO"] = pDtParameter.Columns.Contains("ROWNO") ? drv["ROWNO"] : 1;
                            dtFina.Rows[dtFina.Rows.Count - 1]["KEY"] = kValue;
                            dtFina.Rows[dtFina.Rows.Count - 1]["USER_MSG"] = strrltMsg + strrltMsg1 + strrltMsg2;
                        }
                    }
                    catch { }
                }
                //生成专营店设置的提示信息
                string strrltupdMsg = "更新仓库资金专营店设置成功！\n";
                // The overall counts use the name dictionaries filled across all rows; two rows
                // that both report D3 without a warehouse add ' 1 家专营店未设置可分配仓库；' once.
                if (dicUNC.Count > 0) strrltupdMsg = strrltupdMsg + dicUNC.Count + " 家专营店未设置可分配仓库；\n";
                if (dicUnPC.Count > 0) strrltupdMsg = strrltupdMsg + dicUnPC.Count + " 家专营店未设置采购单资金类型；\n";

                IDictionary<string, object> dicResult = new Dictionary<string, object>();
                // Flag 1 is returned whenever the loop finishes; per-dealer problems are reported
                // in the text and in DT_RESULT, not through the flag.
                dicResult[MessageType.消息返回标记] = "1";
                dicResult[MessageType.用户提醒信息] = strrltupdMsg;
                dicResult[StaticConstant.DT_RESULT] = dtFina;//传递专营店设置结果
                return dicResult;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #region  判断将要更新|| 新增的仓库和设置的专营店 是否具有三者条件，后续是否需要过滤？
        /// <summary>
        /// 根据采购单资金类型，获取专营店
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable ISPASS(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Returns DLR_ID of dealers that have, for the brand, an enabled warehouse priority
            // for the warehouse, an enabled fund type setup and an enabled sale-brand row. They
            // also need an enabled entrust credit row for that same fund type, and the fund type
            // must be enabled with FUND_GROUP '2'. There is no DISTINCT, so a dealer appears once
            // per matching combination of rows.
            SqlQueryParser qp = new SqlQueryParser();
            qp.Sql(@" select  T.DLR_ID
          FROM
                T_VE_DB_CAR_STOCK_PRIORITY A,
               T_VE_DB_ORG_PURCASH_TYPE   B,
               V_CYVATRA_DLR_SALE_BRAND_INFO  C, 
              T_VE_DB_PURCASH_TYPE       PT,
               T_VE_DB_ENTRUST_CREDIT     T         
         WHERE 1 = 1
           AND A.DLR_ID = B.DLR_ID
           AND A.CAR_BRAND_CODE = B.CAR_BRAND_CODE
           AND A.DLR_ID = C.DLR_ID
           AND A.CAR_BRAND_CODE = C.CAR_SALE_BRAND_CODE
           AND PT.PURCASH_TYPE_ID = B.PURCASH_TYPE_ID    
           AND PT.PURCASH_TYPE_ID = T.PURCASH_TYPE_ID                           
           AND T.DLR_ID = A.DLR_ID  
           AND T.CAR_BRAND_CODE = A.CAR_BRAND_CODE  
           AND C.IS_ENABLE = '1'
           AND A.IS_ENABLE = '1'
           AND B.IS_ENABLE = '1'
           AND T.IS_ENABLE = '1'
           AND PT.IS_ENABLE = '1'
           AND PT.FUND_GROUP = '2' 
          ");
            qp.Sql("CAR_STOCK_HOUSE_ID", @"  AND A.CAR_STOCK_HOUSE_ID = @CAR_STOCK_HOUSE_ID");
            qp.Sql("PURCASH_TYPE_ID", @"  AND B.PURCASH_TYPE_ID = @PURCASH_TYPE_ID");
            qp.Sql("CAR_BRAND_CODE", @"   AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
            {
                // The dealer condition is on T.DLR_ID, the entrust credit alias; the join makes it
                // equal to A.DLR_ID, so the rows are the same as when filtering the priority
                // table.
                qp.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], "  T.DLR_ID"));
            }
            DataTable ls = qp.Query(dicParam, tran);

            return ls;

        }
        /// <summary>
        /// 根据id获取采购资金类型
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryPurCashType(DbTransaction tran, IDictionary<string, string> dicParam)
        {

            // Returns enabled entrust credit rows for PURCASH_TYPE_ID and DLR_ID;
            // AddStoreCashDLRConfig uses only whether any row comes back.
            SqlQueryParser qp = new SqlQueryParser();
            qp.Sql(@"SELECT * FROM T_VE_DB_ENTRUST_CREDIT T
                        WHERE 1=1
                        AND T.IS_ENABLE='1'
                        ");
            qp.Sql("PURCASH_TYPE_ID", @"   AND T.PURCASH_TYPE_ID = @PURCASH_TYPE_ID");
            qp.Sql("DLR_ID", @"   AND T.DLR_ID = @DLR_ID");

            return qp.Query(dicParam, tran);
        }
        /// <summary>
        /// 检测当前资金类型是否是采购单
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable IsCashPurOrder(DbTransaction tran, IDictionary<string, string> dicParam)
        {

            // Returns the fund type row when it is enabled and has FUND_GROUP '2'. Callers treat a
            // non-empty result as the purchase-order case, and AddStoreCashDLRConfig also reads
            // PURCASH_TYPE_NAME from row 0 for its message.
            SqlQueryParser qp = new SqlQueryParser();
            qp.Sql(@"SELECT * FROM T_VE_DB_PURCASH_TYPE PT
                        WHERE 1=1
                        AND PT.IS_ENABLE='1'
                        AND PT.FUND_GROUP='2'
                        ");
            qp.Sql("PURCASH_TYPE_ID", @"   AND PT.PURCASH_TYPE_ID = @PURCASH_TYPE_ID");

            return qp.Query(dicParam, tran);
        }
        /// <summary>
        /// 获取专营店名称
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryDlr_Name(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Returns T_MDM_ORG_DLR rows for DLR_ID; AddStoreCashDLRConfig reads DLR_SHORT_NAME
            // from row 0.
            SqlQueryParser qp = new SqlQueryParser();
            qp.Sql(@"SELECT *
                          FROM T_MDM_ORG_DLR T
                         WHERE 1 = 1
                        ");
            qp.Sql("DLR_ID", @"   AND T.DLR_ID = @DLR_ID");

            return qp.Query(dicParam, tran);
        }
        #endregion

        #region 新增修改情况下的开关检测，同时返回提示信息
        public IDictionary<string, string> CheckStoreCashDLRSwitch(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // Reads one switch for the brand and turns it into a flag. SWITCHTYPE '1' selects
            // SYS_VE_PV_00041 and '2' selects SYS_VE_PV_00042. A stored '1' gives flag '1' and '0'
            // gives flag '0'; any other value, or anything but exactly one matching row, throws.
            // An unknown SWITCHTYPE returns flag '0' with '未知开关' instead of throwing.
            if (dicParameter == null)
                throw new DataAccessException("参数dicParameter不能为空");
            if (!dicParameter.ContainsKey("SWITCHTYPE") || string.IsNullOrEmpty(dicParameter["SWITCHTYPE"]))
                throw new DataAccessException("参数SWITCHTYPE不能为空");
            if (!dicParameter.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParameter["CAR_BRAND_CODE"]))
                throw new DataAccessException("参数CAR_BRAND_CODE不能为空");
            IDictionary<string, string> dicResult = new Dictionary<string, string>();
            bool switchValue = true;
            string msg = string.Empty;
            // QueryStoreCashDLRSwitch writes DLR_ID and PARAMETER_CODE into the dictionary it
            // receives, which here is tmpDic built by DicConstruct. Both switches must exist for
            // the brand, or that lookup throws before either is examined.
            IDictionary<string, string> tmpDic = dicParameter.DicConstruct();
            tmpDic["CAR_BRAND_CODE"] = dicParameter["CAR_BRAND_CODE"];
            IDictionary<string, object> tmpResult = QueryStoreCashDLRSwitch(tran, tmpDic);
            DataRow[] drr;
            //1、一般采购单
            if (dicParameter["SWITCHTYPE"].ToString() == "1")
            {
                // DataTable.Select picks the row by PARAMETER_CODE, so the order in which
                // QueryStoreCashDLRSwitch added the two rows does not matter.
                drr = ((DataTable)tmpResult["DT_RESULT"]).Select("PARAMETER_CODE='SYS_VE_PV_00041'");
                if (drr.Length == 1)
                {
                    if (drr[0]["PARAMETER_VALUE"].ToString().Equals("1"))
                    {
                        switchValue = true;
                        msg = "一般采购单专营店仓库资金类型设置已开启";
                    }
                    else if (drr[0]["PARAMETER_VALUE"].ToString().Equals("0"))
                    {
                        switchValue = false;
                        msg = "一般采购单专营店仓库资金类型设置已关闭";
                    }
                    else
                    {
                        throw new DataAccessException("仓库资金专营店开关-一般采购单的开关值异常");
                    }
                }
                else
                {
                    throw new DataAccessException("仓库资金专营店开关-一般采购单的开关值异常");
                }
            }
            //2、特殊采购单
            else if (dicParameter["SWITCHTYPE"].ToString() == "2")
            {
                drr = ((DataTable)tmpResult["DT_RESULT"]).Select("PARAMETER_CODE='SYS_VE_PV_00042'");
                if (drr.Length == 1)
                {
                    if (drr[0]["PARAMETER_VALUE"].ToString().Equals("1"))
                    {
                        switchValue = true;
                        msg = "特殊采购单专营店仓库资金类型设置已开启";
                    }
                    else if (drr[0]["PARAMETER_VALUE"].ToString().Equals("0"))
                    {
                        switchValue = false;
                        msg = "特殊采购单专营店仓库资金类型设置已关闭";
                    }
                    else
                    {
                        throw new DataAccessException("仓库资金专营店开关-特殊采购单的开关值异常");
                    }
                }
                else
                {
                    throw new DataAccessException("仓库资金专营店开关-特殊采购单的开关值异常");
                }
            }
            //3、未知开关
            else
            {
                switchValue = false;
                msg = "未知开关";
            }
            dicResult[MessageType.消息返回标记] = switchValue ? "1" : "0";
            dicResult[MessageType.用户提醒信息] = msg;
            return dicResult;

        }
        #endregion
        #endregion
    }
}
