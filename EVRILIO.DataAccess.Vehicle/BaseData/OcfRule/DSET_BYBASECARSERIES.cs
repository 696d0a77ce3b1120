/*
 * Reads and maintains the dealer assignments of each base car series, plus an on/off switch stored
 * as a system configuration parameter. QueryByBaseCarSeriesData returns one row per enabled base
 * series, with its assigned dealers folded into comma-separated strings. UpdateByBaseCarSeriesData
 * takes such a comma-separated dealer list and rewrites the assignment rows of one base series
 * inside the caller's transaction. SetSwitch_base reads parameter SYS_VE_PV_00085 for the main
 * dealer ID and returns its UPDATE_CONTROL_ID, which UpdateSwitch_base then requires to write the
 * same parameter. The three methods that take a transaction throw when it is null, and they write
 * keys into the caller's dictionary.
 */
using System;
using System.Collections.Generic;
using EVRILIO.Tools;
using System.Data;
using System.Data.Common;
using EVRILIO.DataAccess.Common;

namespace EVRILIO.DataAccess.Vehicle.BaseData.OcfRule
{
    public class DSET_BYBASECARSERIES
    {
        /// <summary>
        /// 查询车系信息（包括专营店） 分页
        /// </summary>
        public DataTable QueryByBaseCarSeriesData(IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlQuery = new SqlQueryParser();
            // The left join keeps base series that have no enabled dealer assignment; their
            // aggregated dealer columns come out null. An assignment joins only when the dealer's
            // sale brand matches the base series' brand, and both the assignment row and the
            // dealer brand row must be enabled. IS_SELECTED is the constant '0' on every row.
            sqlQuery.Sql(@"SELECT '0' IS_SELECTED,
                                   G.CAR_BRAND_CODE,
                                   G.CAR_BRAND_CN,
                                   G.CAR_SERIES_ID,
                                   G.CAR_SERIES_CNCODE,
                                   G.BASE_CAR_SERIES_CNCODE,
                                   G.BASE_SERIES_ID,
                                   WM_CONCAT(T.DLR_ID) DLR_IDS,
                                   WM_CONCAT(T.BATCH_BASE_SERIES_ID) BATCH_BASE_SERIES_IDS,
                                   wm_concat(T.DLR_SHORT_NAME) DLR_SHORT_NAMES
                              FROM V_VE_BASE_BASESERIES G
                              LEFT JOIN (SELECT B.DLR_ID,
                                                B.BASE_SERIES_ID,
                                                B.BATCH_BASE_SERIES_ID,
                                                B.UPDATE_CONTROL_ID,
                                                N.DLR_SHORT_NAME,
                                                N.CAR_SALE_BRAND_CODE CAR_BRAND_CODE,
                                                N.CAR_SALE_BRAND_CN CAR_BRAND_CN
                                           FROM T_VE_DB_BATCH_BASE_SERIES B
                                          INNER JOIN V_CYVATRA_DLR_SALE_BRAND_INFO N ON B.DLR_ID = N.DLR_ID
                                                                     AND B.IS_ENABLE = '1'
                                                                     AND N.IS_ENABLE = '1') T ON G.BASE_SERIES_ID =
                                                                                                 T.BASE_SERIES_ID
                                                                                             AND G.CAR_BRAND_CODE =
                                                                                                 T.CAR_BRAND_CODE
                                                                                             WHERE 1 = 1  AND G.IS_ENABLE = '1' ");

            // The base series filter is added only when the key exists with a non-empty value; the
            // helper builds the condition text from that value against G.BASE_SERIES_ID.
            if (dicParam.ContainsKey("BASE_SERIES_ID") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_ID"].ToString()))
            {
                sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicParam["BASE_SERIES_ID"], "G.BASE_SERIES_ID", 600));
            }
            sqlQuery.Sql("CAR_BRAND_CODE", "AND G.CAR_BRAND_CODE=@CAR_BRAND_CODE");
            // Grouping by the base series columns collapses the joined rows, one per dealer, into
            // one row per base series, and WM_CONCAT joins the grouped values with commas. For
            // example, base series S assigned to dealers D1 and D2 yields a single row with
            // DLR_IDS "D1,D2", the same shape UpdateByBaseCarSeriesData splits.
            sqlQuery.Sql(@"GROUP BY G.CAR_BRAND_CODE,
                                  G.CAR_BRAND_CN,
                                  G.CAR_SERIES_ID,
                                  G.CAR_SERIES_CNCODE,
                                  G.BASE_CAR_SERIES_CNCODE,
                                  G.BASE_SERIES_ID
                         ORDER BY G.CAR_BRAND_CODE,
                                  G.CAR_BRAND_CN,
                                  G.CAR_SERIES_ID,
                                  G.CAR_SERIES_CNCODE,
                                  G.BASE_CAR_SERIES_CNCODE");

            DataTable dt = sqlQuery.Query(dicParam);

            return dt;
        }
        /// <summary>
        /// 根据基准车系修改规则
        /// </summary>
        public int UpdateByBaseCarSeriesData(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // The delete and all the inserts run in this one transaction, so the new dealer set is
            // committed or rolled back as a unit by the caller.
            if (tran == null)
            {
                throw new DataAccessException("事物为空");
            }
            // DLR_IDS is read as a comma-separated list with empty entries dropped: "D1,,D2,"
            // gives two dealers. An empty list leaves only the delete to run.
            string[] DLRIDS = dicParam["DLR_IDS"].ToString().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            SqlQueryParser sqlQuery = new SqlQueryParser();
            // Existing assignments for the base series are deleted first, enabled or not, so the
            // inserts below replace the set instead of adding to it. For example, with D1 and D2
            // stored and "D2,D3" sent, D2 and D3 remain.
            sqlQuery.Sql("  DELETE T_VE_DB_BATCH_BASE_SERIES S ");
            sqlQuery.Sql("BASE_SERIES_ID", "   WHERE S.BASE_SERIES_ID=@BASE_SERIES_ID");
            int i = sqlQuery.Update(dicParam, tran);
            // DLR_ID is cleared before the loop because IDictionary.Add throws when the key
            // already exists.
            if (dicParam.ContainsKey("DLR_ID"))
            {
                dicParam.Remove("DLR_ID");
            }
            for (int j = 0; j < DLRIDS.Length; j++)
            {
                dicParam.Add("DLR_ID", DLRIDS[j]);
                // Each insert gets fresh SYS_GUID values for its row ID and UPDATE_CONTROL_ID, and
                // stamps both creator and modifier with USER_ID.
                int id = Convert.ToInt32(SqlQueryParser.Update(@"  INSERT INTO T_VE_DB_BATCH_BASE_SERIES S
                                    (
                                     BATCH_BASE_SERIES_ID,
                                     BASE_SERIES_ID,
                                     DLR_ID,
                                     CREATOR,
                                     CREATED_DATE,
                                     MODIFIER,
                                     LAST_UPDATED_DATE,
                                     UPDATE_CONTROL_ID
                                    )
                                    VALUES
                                    (
                                    SYS_GUID(),
                                    @BASE_SERIES_ID,
                                    @DLR_ID,
                                    @USER_ID,
                                    SYSTIMESTAMP,
                                    @USER_ID,
                                    SYSTIMESTAMP,
                                    SYS_GUID()
                                    )", dicParam, tran, "BASE_SERIES_ID", "DLR_ID", "USER_ID"));

                // Anything other than exactly one affected row aborts with an exception, leaving
                // the delete and earlier inserts to the caller's transaction.
                if (id != 1)
                {
                    throw new DataAccessException("更新专营店失败！");
                }
                // Removing the key after each insert lets the next pass Add it again; on return
                // dicParam no longer holds DLR_ID.
                if (dicParam.ContainsKey("DLR_ID"))
                {
                    dicParam.Remove("DLR_ID");
                }
            }
            // The result is 1 on every normal return, however many dealers were written; failures
            // surface only as exceptions.
            return 1;
        }
        /// <summary>
        /// 查询基准车系开关
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter"></param>
        /// <returns></returns>
        public IDictionary<string, string> SetSwitch_base(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            if (tran == null)
                throw new DataAccessException("数据库事务不能为空");
            if (dicParameter == null)
                throw new DataAccessException("参数dicParameter不能为空");

            // CAR_BRAND_CODE must be present, but this method only passes it along inside
            // dicParameter to the configuration query.
            if (!dicParameter.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParameter["CAR_BRAND_CODE"]))
                throw new DataAccessException("参数CAR_BRAND_CODE不能为空");

            // DLR_ID and PARAMETER_CODE are overwritten with the main dealer ID and the switch
            // code, whatever the caller put in dicParameter.
            dicParameter["DLR_ID"] = StaticConstant.MAIN_ID;
            dicParameter["PARAMETER_CODE"] = "SYS_VE_PV_00085";
            DataTable datatable = DSysInfoConfigure.QuerySysInfoByCode(tran, dicParameter);
            // Only the first row is used. PARAMETER_VALUE is returned as SwitchValue, and
            // UPDATE_CONTROL_ID is passed back so the caller can hand it to UpdateSwitch_base.
            if (datatable != null && datatable.Rows != null && datatable.Rows.Count > 0)
            {
                IDictionary<string, string> re_dic = new Dictionary<string, string>();
                re_dic[MessageType.消息返回标记] = "1";
                re_dic[MessageType.用户提醒信息] = "查询批次分配基准车系开关成功！";
                re_dic["SwitchValue"] = datatable.Rows[0]["PARAMETER_VALUE"].ToString();
                re_dic["UPDATE_CONTROL_ID"] = datatable.Rows[0]["UPDATE_CONTROL_ID"].ToString();
                return re_dic;
            }
            // A missing configuration row is an error, not a default switch value.
            throw new DataAccessException("查询结果为空");
        }
        /// <summary>
        /// 修改基准车系开关
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter"></param>
        public void UpdateSwitch_base(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            if (tran == null)
                throw new DataAccessException("数据库事务不能为空");
            if (dicParameter == null)
                throw new DataAccessException("参数dicParameter不能为空");
            // All four keys must be present and non-empty before anything is written;
            // SetSwitch_base returns an UPDATE_CONTROL_ID for the last of them.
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
            // Code and dealer are forced to the same pair that SetSwitch_base reads, so the update
            // targets that switch row whatever the caller passed.
            dicParameter["PARAMETER_CODE"] = "SYS_VE_PV_00085";//开关编码
            dicParameter["DLR_ID"] = StaticConstant.MAIN_ID;
            DSysInfoConfigure.UpdateSysInfo(tran, dicParameter);
        }
    }
}
