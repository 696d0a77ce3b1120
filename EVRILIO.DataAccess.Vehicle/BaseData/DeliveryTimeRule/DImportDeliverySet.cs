/*
 * Reads and writes delivery-cycle settings for imported vehicles, kept as one row per car
 * configuration. QueryImportDelivery joins enabled car configurations to their settings rows. It
 * can narrow the result by brand and by a comma-separated list of configuration ids, which
 * ToSqlInList turns into quoted SQL literals. SaveImportDelivery updates a row when the caller
 * supplies its concurrency token and inserts one otherwise, running inside the caller's
 * transaction. The UPDATE_CONTROL_ID value returned by the query is the token the save needs to
 * change an existing row.
 */
#region namespace
using System;
using System.Collections.Generic;
using System.Data;
using EVRILIO.DataAccess.Common;
using EVRILIO.Tools;
using System.Data.Common;
#endregion

namespace EVRILIO.DataAccess.Vehicle.BaseData.DeliveryTimeRule
{
    public class DImportDeliverySet
    {
        private readonly string strPath = "CYVATRA/整车管理/基础数据/纳期规则/进口车纳期参数设置/";

        /// <summary>
        /// Returns one row per enabled car configuration, whether or not it has a settings row yet;
        /// dicParam carries the optional CAR_BRAND_CODE and CAR_CONFIG_IDS filters.
        /// </summary>
        public DataTable QueryImportDelivery(IDictionary<string, string> dicParam)
        {
            var sqlQueryParser = new SqlQueryParser();
            // IS_SELECTED is a constant 0 column. The DECODE turns IS_ENABLE '1' and '0' into
            // display labels and any other value, including null, into an empty string.
            sqlQueryParser.Sql(@"  SELECT 0 IS_SELECTED,
                                 VB.CAR_BRAND_CODE, /*品牌编码*/
                                 VB.CAR_BRAND_CN, /*品牌名称*/
                                 VB.CAR_SERIES_CNCODE, /*车系*/
                                 VB.CAR_SERIES_ID,
                                 VB.BASE_SERIES_ID,
                                 VB.BASE_CAR_SERIES_CNCODE, /*基准车系*/
                                 VB.SMALL_CAR_TYPE_CODE, /*车型小类编码*/
                                 VB.CAR_CONFIG_CODE, /*18位码*/
                                 VB.CAR_CONFIG_ID, /*车型配置ID*/
                                 A.IMPORT_DELIVERY_SET_ID, /*进口车纳期参数设置ID*/
                                 A.CAR_CONFIG_ID, /*车型配置ID*/
                                 A.PRODUCT_CYCLE, /*生产周期*/
                                 A.CUSTOMS_CYCLE, /*通关周期*/
                                 A.DEDUCT_CYCLE, /*扣款周期*/
                                 A.TRAN_TIME, /*运输周期*/
                                 A.ATTRIBUTE1, /*属性1*/
                                 A.ATTRIBUTE2, /*属性2*/
                                 A.ATTRIBUTE3, /*属性3*/
                                 A.CAR_BRAND_CODE, /*车辆品牌编码*/
                                 A.IS_ENABLE, /*是否可用*/
                                 DECODE(A.IS_ENABLE, '1', '启用', '0', '停用', '') IS_ENABLE_NAME, /*是否可用*/
                                 A.UPDATE_CONTROL_ID /*并发控制字段*/
                            FROM V_VE_BASE_CARTYPECONFIG VB, T_VE_DB_IMPORT_DELIVERY_SET A ");

            // The (+) marks A as the optional side of an outer join. Configurations with no
            // settings row still appear, with every A column null and so no UPDATE_CONTROL_ID,
            // which sends a later save down the insert path.
            sqlQueryParser.Sql(@"  WHERE    VB.IS_ENABLE = '1'    AND VB.CAR_CONFIG_ID = A.CAR_CONFIG_ID(+)   ");
            sqlQueryParser.Sql("CAR_BRAND_CODE", " AND VB.CAR_BRAND_CODE =@CAR_BRAND_CODE ", DbDataType.VarChar);
            if (dicParam.ContainsKey("CAR_CONFIG_IDS") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_IDS"]))
            {
                // The id list is built into the SQL text rather than bound as a parameter, so each
                // id goes through ToSqlInList for quoting; for example "A1, B'2" becomes
                // 'A1','B''2'.
                sqlQueryParser.Sql("AND VB.CAR_CONFIG_ID IN (" + ToSqlInList(dicParam["CAR_CONFIG_IDS"]) + ")");
            }
            return sqlQueryParser.Query(dicParam);
        }

        /// <summary>
        /// Splits on commas and trims spaces, then any leading or trailing single quotes, from each
        /// piece. It drops pieces left empty, doubles the quotes that remain and wraps each id in
        /// quotes. Input ",, ''" yields no ids, so the fallback '' keeps the IN clause well formed.
        /// </summary>
        private static string ToSqlInList(string ids)
        {
            var items = new List<string>();
            foreach (var item in ids.Split(','))
            {
                var id = item.Trim().Trim('\'');
                if (id.Length == 0)
                {
                    continue;
                }
                items.Add("'" + id.Replace("'", "''") + "'");
            }
            return items.Count == 0 ? "''" : string.Join(",", items);
        }

        /// <summary>
        /// Chooses update or insert by UPDATE_CONTROL_ID alone: a missing, null or empty value
        /// always inserts. tran is neither committed nor rolled back here; that stays with the
        /// caller.
        /// </summary>
        public  IDictionary<string, object> SaveImportDelivery(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            var sqlQueryParser = new SqlQueryParser();
            int intRow = 0;
            if (dicParam.ContainsKey("UPDATE_CONTROL_ID")
                && dicParam["UPDATE_CONTROL_ID"] != null
                && dicParam["UPDATE_CONTROL_ID"].ToString() != "")
            {
               //修改
                string sqlU = @"UPDATE  T_VE_DB_IMPORT_DELIVERY_SET A 	/*进口车纳期参数设置表*/
                                            SET  A.IMPORT_DELIVERY_SET_ID=@IMPORT_DELIVERY_SET_ID,	/*进口车纳期参数设置ID  滚动需求误差月权重系数设置ID*/
                                             A.CAR_CONFIG_ID=@CAR_CONFIG_ID,	/*车型配置ID*/
                                             A.PRODUCT_CYCLE=@PRODUCT_CYCLE,	/*生产周期*/
                                             A.CUSTOMS_CYCLE=@CUSTOMS_CYCLE,	/*通关周期*/
                                             A.DEDUCT_CYCLE=@DEDUCT_CYCLE,	/*扣款周期*/
                                             A.TRAN_TIME=@TRAN_TIME,	/*运输周期*/
                                             A.CAR_BRAND_CODE=@CAR_BRAND_CODE,	/*车辆品牌编码*/
                                             A.MODIFIER=@USER_ID,	/*最后更新人员*/
                                             A.LAST_UPDATED_DATE=SYSDATE,	/*最后更新时间*/
                                             A.UPDATE_CONTROL_ID=SYS_GUID()	/*并发控制字段*/
                                            WHERE  A.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID	
                                            ";
                // The update finds the row by the token the caller read, then replaces that token
                // with a fresh SYS_GUID, so a second save with the same old token finds no row.
                // The trailing arguments name the dictionary keys the statement uses.
                intRow = SqlQueryParser.Update(sqlU, dicParam, tran, "UPDATE_CONTROL_ID", "IMPORT_DELIVERY_SET_ID",
                                               "CAR_CONFIG_ID", "PRODUCT_CYCLE", "CUSTOMS_CYCLE", "DEDUCT_CYCLE",
                                               "TRAN_TIME", "CAR_BRAND_CODE", "USER_ID");
                // Zero rows means the token no longer matches, because the row was changed or
                // removed since it was read, and this is raised as ConcurrencyException.
                if (intRow == 0)
                {
                    throw new ConcurrencyException();
                }
            }
            else
            {
                //保存
                string sqlI = @"INSERT INTO  T_VE_DB_IMPORT_DELIVERY_SET A 	/*进口车纳期参数设置表*/
                                             (A.IMPORT_DELIVERY_SET_ID,	/*进口车纳期参数设置ID  滚动需求误差月权重系数设置ID*/
                                             A.CAR_CONFIG_ID,	/*车型配置ID*/
                                             A.PRODUCT_CYCLE,	/*生产周期*/
                                             A.CUSTOMS_CYCLE,	/*通关周期*/
                                             A.DEDUCT_CYCLE,	/*扣款周期*/
                                             A.TRAN_TIME,	/*运输周期*/
                                             A.CAR_BRAND_CODE,	/*车辆品牌编码*/
                                              A.CREATOR,
                                             A.MODIFIER,	/*最后更新人员*/
                                             A.LAST_UPDATED_DATE,	/*最后更新时间*/
                                             A.UPDATE_CONTROL_ID	/*并发控制字段*/
                                            )
                                            VALUES
                                          (
                                            SYS_GUID(),
                                            @CAR_CONFIG_ID,
                                            @PRODUCT_CYCLE,
                                            @CUSTOMS_CYCLE,
                                            @DEDUCT_CYCLE,
                                            @TRAN_TIME,
                                            @CAR_BRAND_CODE,
                                            @USER_ID,
                                            @USER_ID,
                                            SYSDATE,
                                            SYS_GUID()
                                           )
                                            ";
                // The new row's IMPORT_DELIVERY_SET_ID and its first token both come from
                // SYS_GUID, and USER_ID fills both CREATOR and MODIFIER, so neither key is read
                // from dicParam here.
                intRow = SqlQueryParser.Update(sqlI, dicParam, tran, "CAR_CONFIG_ID", "PRODUCT_CYCLE", "CUSTOMS_CYCLE",
                                               "DEDUCT_CYCLE", "TRAN_TIME", "CAR_BRAND_CODE", "USER_ID");
                if (intRow == 0)
                {
                    throw new ConcurrencyException();
                }
            }
            return ExecutionResult.Success();
        }
    }
}
