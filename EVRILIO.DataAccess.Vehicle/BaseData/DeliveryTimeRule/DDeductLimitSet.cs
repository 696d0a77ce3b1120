/*
 * Reads and writes delivery-time deduction limits, which are kept per base car series and purchase
 * cash type in T_VE_DB_BASE_DEDUCT_LIMIT, along with two day settings held in a lookup table and
 * the system info table. QueryDeductLimit lists every enabled series and purchase-type pairing
 * with any stored limit. Its rows carry the DEDUCT_LIMIT_ID and UPDATE_CONTROL_ID that
 * SaveDeductLimit needs in order to update rather than insert. The save methods run inside the
 * caller's DbTransaction, and QueryTransferStorageDay and QueryOnLineStorageDay read back the
 * values that SaveDays writes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

using EVRILIO.Tools;
using EVRILIO.DataAccess.Common;
using System.Data.Common;

namespace EVRILIO.DataAccess.Vehicle.BaseData.DeliveryTimeRule
{
   public class DDeductLimitSet
    {
        private readonly string strPath = "CYVATRA/整车管理/基础数据/纳期规则/扣款时限设置/";

        /// <summary>
        /// 扣款时限设置查询
        /// </summary>
        public IDictionary<string,object> QueryDeductLimit(IDictionary<string,string> dicParam)
        {
            SqlQueryParser query = new SqlQueryParser();

            // Inner query A pairs every enabled base series with each purchase type linked to its
            // brand. The Oracle (+) outer joins then attach a limit row where one exists, so
            // pairings with no stored limit still appear, with DEDUCT_DAY shown as 0 and null ID
            // and control fields.
            query.Sql(@" SELECT 0 IS_SELECTED,
       A.CAR_BRAND_CODE, /*品牌编码*/
       A.CAR_BRAND_CN, /*品牌名称*/
       A.BASE_SERIES_ID, /*基准车系ID**/
       A.CAR_SERIES_CNCODE, /*车系*/
       A.CAR_SERIES_ID,
       A.BASE_CAR_SERIES_CNCODE, /*基准车系*/
       A.PURCASH_TYPE_ID, /*资金类型ID*/
       A.PURCASH_TYPE_NAME, /*资金类型*/
       DL.DEDUCT_LIMIT_ID, /*扣款时限ID*/
       NVL(DL.DEDUCT_DAY, 0) DEDUCT_DAY, /*扣款时限*/
       DL.IS_ENABLE, /*是否可用*/
       DECODE(DL.IS_ENABLE, '1', '启用', '0', '停用', '') IS_ENABLE_NAME, /*是否可用*/
       DL.UPDATE_CONTROL_ID /*并发控制字段*/
  FROM (SELECT BB.CAR_BRAND_CODE,
               BB.CAR_BRAND_CN,
               BB.BASE_SERIES_ID,
               BB.CAR_SERIES_CNCODE,
                BB.CAR_SERIES_ID,
               BB.BASE_CAR_SERIES_CNCODE,
               PT.PURCASH_TYPE_ID,
               PT.PURCASH_TYPE_NAME
          FROM V_VE_BASE_BASESERIES       BB,
               T_VE_DB_PURCASH_TYPE       PT,
               T_VE_DB_PURCASH_TYPE_BRAND PB
         WHERE BB.IS_ENABLE = '1'
           AND BB.CAR_BRAND_CODE = PB.CAR_BRAND_CODE
           AND PB.PURCASH_TYPE_ID = PT.PURCASH_TYPE_ID) A,
       T_VE_DB_BASE_DEDUCT_LIMIT DL /*扣款时限设置表*/
 WHERE A.BASE_SERIES_ID = DL.BASE_SERIES_ID(+)
   AND A.PURCASH_TYPE_ID = DL.CASH_TYPE_ID(+)");
            // The list filters below are appended only when their list value is present and
            // non-empty.
            query.Sql("CAR_BRAND_CODE", @"     AND  A.CAR_BRAND_CODE=@CAR_BRAND_CODE  ");
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
            {
                query.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_BRAND_CODE_LIST"], "A.CAR_BRAND_CODE", 600));
            }
            if (dicParam.ContainsKey("BASE_SERIES_IDS") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_IDS"]))
            {
                query.Sql(StringHelper.GetQueryConditionUseOr(dicParam["BASE_SERIES_IDS"], "A.BASE_SERIES_ID", 600));
            }
            if (dicParam.ContainsKey("PURCASH_TYPE_IDS") && !string.IsNullOrEmpty(dicParam["PURCASH_TYPE_IDS"]))
            {
                query.Sql(StringHelper.GetQueryConditionUseOr(dicParam["PURCASH_TYPE_IDS"], "A.PURCASH_TYPE_ID", 600));
            }
            // ORDER BY is appended after every filter fragment, because each fragment is added to
            // the end of the SQL text.
            query.Sql("  ORDER BY A.PURCASH_TYPE_ID, A.BASE_SERIES_ID ");
            // ALL = "1" returns every row unpaged, wrapped under the DT_RESULT key so callers get
            // a dictionary in both branches; any other or absent value goes to QueryPage.
            if (dicParam.ContainsKey("ALL") && !string.IsNullOrEmpty(dicParam["ALL"]) && dicParam["ALL"] == "1")
            {
                DataTable temp = query.Query(dicParam);
                IDictionary<string, object> result = new Dictionary<string, object>();
                result["DT_RESULT"] = temp;
                return result;
            }
            else
            {
                return query.QueryPage(dicParam);
            }
        }

        /// <summary>
        /// 保存扣款时限设置
        /// </summary>
        public IDictionary<string, object> SaveDeductLimit(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // DEDUCT_DAY is required for both insert and update; a missing key or empty value
            // stops the save before any SQL runs.
            if (!dicParam.ContainsKey("DEDUCT_DAY") || StringHelper.IsNullOrEmpty(dicParam["DEDUCT_DAY"]))
            {
                throw new DataAccessException("扣款时限不能为空");
            }

            SqlQueryParser Query = new SqlQueryParser();
            // The next VLS_REL_CODE is the numeric maximum over the whole table plus one, read
            // inside tran. Stored codes '9' and '10' give 10 through to_number, so the new code is
            // 11; an empty table gives NVL 0, so the first code is 1.
            Query.Sql("  select  nvl(MAX(to_number(VLS_REL_CODE)),0) AS VLS_REL_CODE   from T_VE_DB_BASE_DEDUCT_LIMIT  ");

            DataTable dataTable = Query.Query(dicParam, tran);
            dicParam["VLS_REL_CODE"] = Convert.ToInt32(dataTable.Rows[0][0]) + 1;

            int total;
            // A non-empty UPDATE_CONTROL_ID marks an existing row to update; without it a new row
            // is inserted.
            if (dicParam.ContainsKey("UPDATE_CONTROL_ID") && dicParam["UPDATE_CONTROL_ID"] != null && dicParam["UPDATE_CONTROL_ID"].ToString() != "")
            {
                SqlQueryParser Query1 = new SqlQueryParser();
                // Reads the stored VLS_REL_CODE of the row matching both DEDUCT_LIMIT_ID and
                // UPDATE_CONTROL_ID, to decide whether this update also assigns a code.
                Query1.Sql(@"SELECT A.VLS_REL_CODE
                              FROM T_VE_DB_BASE_DEDUCT_LIMIT A
                             WHERE 1 = 1 ");
              Query1.Sql("DEDUCT_LIMIT_ID", @" AND A.DEDUCT_LIMIT_ID = @DEDUCT_LIMIT_ID");
                Query1.Sql("UPDATE_CONTROL_ID", @"  AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID");
                DataTable dataTable2 = Query1.Query(dicParam);
                total = 0;
                // When the matching row has no code yet, it receives the new code. When it already
                // has one, or no row matched, the second statement leaves the code unchanged.
                if (dataTable2.Rows.Count > 0 && StringHelper.IsNullOrEmpty(dataTable2.Rows[0][0]))
                {
                    // The WHERE clause requires the caller's UPDATE_CONTROL_ID, and the statement
                    // replaces both it and DEDUCT_LIMIT_ID with new SYS_GUID values. A caller
                    // holding values from before another save therefore matches no row, and must
                    // re-query to get the new ID and control value before saving the same row
                    // again.
                    total = SqlQueryParser.Update(@"  UPDATE T_VE_DB_BASE_DEDUCT_LIMIT A /*扣款时限设置表*/
                     SET A.DEDUCT_LIMIT_ID   = SYS_GUID(), /*扣款时限ID*/
                         A.CASH_TYPE_ID      = @CASH_TYPE_ID, /*资金类型ID*/
                         A.BASE_SERIES_ID    = @BASE_SERIES_ID, /*基准车系ID*/
                         A.DEDUCT_DAY        = @DEDUCT_DAY, /*扣款时限*/
                         A.MODIFIER          = @USER_ID, /*最后更新人员*/
                         A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                         A.UPDATE_CONTROL_ID = SYS_GUID(), /*并发控制字段*/
                         A.VLS_REL_CODE=@VLS_REL_CODE 
                   WHERE A.DEDUCT_LIMIT_ID = @DEDUCT_LIMIT_ID
                     AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID ", dicParam, tran, "CASH_TYPE_ID", "BASE_SERIES_ID", "DEDUCT_DAY", "USER_ID", "DEDUCT_LIMIT_ID", "UPDATE_CONTROL_ID","VLS_REL_CODE");
                }
                else
                {
                    total = SqlQueryParser.Update(@"  UPDATE T_VE_DB_BASE_DEDUCT_LIMIT A /*扣款时限设置表*/
                     SET A.DEDUCT_LIMIT_ID   = SYS_GUID(), /*扣款时限ID*/
                         A.CASH_TYPE_ID      = @CASH_TYPE_ID, /*资金类型ID*/
                         A.BASE_SERIES_ID    = @BASE_SERIES_ID, /*基准车系ID*/
                         A.DEDUCT_DAY        = @DEDUCT_DAY, /*扣款时限*/
                         A.MODIFIER          = @USER_ID, /*最后更新人员*/
                         A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                         A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                   WHERE A.DEDUCT_LIMIT_ID = @DEDUCT_LIMIT_ID
                     AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID ", dicParam, tran, "CASH_TYPE_ID", "BASE_SERIES_ID", "DEDUCT_DAY", "USER_ID", "DEDUCT_LIMIT_ID", "UPDATE_CONTROL_ID");
                }
                // Zero rows updated means the row was changed or removed since it was read, and
                // this is reported as ConcurrencyException.
                if (total == 0)
                {
                    throw new ConcurrencyException();
                }
            }
            else
            {
                total = SqlQueryParser.Update(@"
                  INSERT INTO T_VE_DB_BASE_DEDUCT_LIMIT A /*扣款时限设置表*/
                            (A.DEDUCT_LIMIT_ID, 
                             A.CASH_TYPE_ID, 
                             A.BASE_SERIES_ID,
                             A.DEDUCT_DAY, 
                             A.CREATOR,
                             A.MODIFIER,
                             A.VLS_REL_CODE
                             )
                          VALUES
                            (
                              SYS_GUID(),
                              @CASH_TYPE_ID, /*CASH_TYPE_ID:资金类型ID*/
                              @BASE_SERIES_ID, /*BASE_SERIES_ID:基准车系ID*/
                              @DEDUCT_DAY, /*DEDUCT_DAY:扣款时限*/
                              @USER_ID, /*CREATOR:创建人*/
                              @USER_ID, /*MODIFIER:最后更新人员*/
                              @VLS_REL_CODE ) ", dicParam, tran, "CASH_TYPE_ID", "BASE_SERIES_ID", "DEDUCT_DAY", "USER_ID","VLS_REL_CODE");
                // Zero inserted rows is reported with the same ConcurrencyException as a failed
                // update.
                if (total == 0)
                {
                    throw new ConcurrencyException();
                }
            }
            return ExecutionResult.Success();
        }

        /// <summary>
        ///查询资金类型的调出顺序
        /// </summary>
        public DataTable QueryPurCashTypeOrder(IDictionary<string, string> dicIn)
        {
            SqlQueryParser query = new SqlQueryParser();
            // Lists enabled brand-to-purchase-type links with their CAROUT_PRIORTIY. Because
            // B.IS_ENABLE is tested in WHERE, a link whose purchase type is missing or disabled is
            // left out, as with an inner join.
            query.Sql(@"SELECT A.PURCASH_TYPE_BRAND_ID,
                               A.PURCASH_TYPE_ID,
                               B.PURCASH_TYPE_NAME,
                               A.CAROUT_PRIORTIY,
                               A.CAR_BRAND_CODE,
                               A.UPDATE_CONTROL_ID
                          FROM T_VE_DB_PURCASH_TYPE_BRAND A
                          LEFT JOIN T_VE_DB_PURCASH_TYPE B ON A.PURCASH_TYPE_ID = B.PURCASH_TYPE_ID
                         WHERE A.IS_ENABLE = '1'
                           AND B.IS_ENABLE = '1'
                        ");
            if (dicIn.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicIn["CAR_BRAND_CODE_LIST"]))
            {
                query.Sql(StringHelper.GetQueryConditionUseOr(dicIn["CAR_BRAND_CODE_LIST"], "A.CAR_BRAND_CODE", 600));
            }
            return query.Query(dicIn);
        }

        /// <summary>
        /// 查询转库存天数
        /// </summary>
        public string QueryTransferStorageDay(IDictionary<string, string> dicParam)
        {
            SqlQueryParser query = new SqlQueryParser();
            // Reads the transfer-to-storage day count from the enabled lookup value of type
            // VE0245; NVL turns a null code into '0'.
            query.Sql(@"SELECT NVL(LV.LOOKUP_VALUE_CODE, '0') TransferStorageDay
          FROM T_CYVATRA_LOOKUP_VALUE LV
         WHERE LV.IS_ENABLE = '1'
           AND LV.LOOKUP_TYPE_CODE = 'VE0245'");
            DataTable temp = query.Query(dicParam);
            // Only the first row is read; with no enabled row, Rows[0] throws
            // IndexOutOfRangeException.
            return temp.Rows[0]["TransferStorageDay"].ToString();
        }
        
        /// <summary>
        /// 查询异常已处理在线车纳期天数
        /// </summary>
        public string QueryOnLineStorageDay(IDictionary<string, string> dicParam)
        {
            SqlQueryParser query = new SqlQueryParser();
            // TO_NUMBER normalizes the stored text, so a stored '07' comes back as "7"; the
            // optional CAR_BRAND_CODE fragment narrows the result to one brand's parameter.
            query.Sql(@"SELECT TO_NUMBER(SI.PARAMETER_VALUE) MONLINE_DAYS
       FROM T_CYVATRA_SYS_INFO SI
       WHERE SI.PARAMETER_CODE = 'SYS_VE_PV_00099'
         
         AND SI.IS_ENABLE = '1'");
            query.Sql("CAR_BRAND_CODE", @" AND SI.CAR_BRAND_CODE = @CAR_BRAND_CODE ");
            DataTable temp = query.Query(dicParam);
            // With no matching enabled row, the day count falls back to "0".
            if (temp.Rows.Count > 0)
            {
                return temp.Rows[0]["MONLINE_DAYS"].ToString();
            }
            else
                   return "0";
            
        }

        //保存天数设置
        public int SaveDays(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // Both day values must be present as keys. CAR_BRAND_CODE is read later by indexer, so
            // its absence raises inside the try and ends as a 0 result.
            if (!dicParam.ContainsKey("TransferStorageDay") || !dicParam.ContainsKey("MONLINE_DAYS"))
            {
                throw new DataAccessException("在线车存放天数、不能为空,在线车存放天数不能为空");
            }

            IDictionary<string, object> dic2 = new Dictionary<string, object>();
            dic2["TransferStorageDay"] = dicParam["TransferStorageDay"];
      
            int count;
            try
            {
                // Writes the transfer day to every enabled VE0245 lookup row, which are the rows
                // QueryTransferStorageDay reads.
                count = SqlQueryParser.Update(@"UPDATE  T_CYVATRA_LOOKUP_VALUE LV 
         SET LV.LOOKUP_VALUE_CODE =@TransferStorageDay
        WHERE LV.IS_ENABLE = '1'
           AND LV.LOOKUP_TYPE_CODE = 'VE0245'", dic2, tran, "TransferStorageDay");
                if (count <= 0)
                {
                    throw new ConcurrencyException();
                }

                IDictionary<string, object> dic1 = new Dictionary<string, object>();
                dic1["MONLINE_DAYS"] = dicParam["MONLINE_DAYS"];
                dic1["CAR_BRAND_CODE"] = dicParam["CAR_BRAND_CODE"];
                // Runs only after the lookup update changed at least one row, and writes the
                // online-vehicle day to the given brand's enabled SYS_VE_PV_00099 row.
                count = SqlQueryParser.Update(@"UPDATE  T_CYVATRA_SYS_INFO SI 
         SET SI.PARAMETER_VALUE =@MONLINE_DAYS
        WHERE SI.PARAMETER_CODE = 'SYS_VE_PV_00099'
         AND SI.CAR_BRAND_CODE = @CAR_BRAND_CODE
         AND SI.IS_ENABLE = '1'", dic1, tran, "MONLINE_DAYS", "CAR_BRAND_CODE");
                if (count <= 0)
                {
                    throw new ConcurrencyException();
                }
            }
            catch (Exception)
            {
                // Any exception, including the ConcurrencyExceptions above, becomes a 0 return. A
                // failure in the second UPDATE leaves the first one applied within tran, so the
                // caller's commit or rollback decides its fate. On success the result is the row
                // count of the second UPDATE.
                count = 0;
            }
          
            return count;
        }
    }
}
