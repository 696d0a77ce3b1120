/*
 * Reads and writes per-dealer, per-brand switch settings in T_VE_DB_DLR_CASH_SWITCH. Each method
 * builds its SQL with SqlQueryParser and draws its values from a dictionary of string parameters.
 * The listing query pairs every dealer-brand row of the brand view with its enabled switch row,
 * and returns the UPDATE_CONTROL_ID the save needs. The save counts the existing rows for the
 * dealer and brand. It then either updates under that token or inserts a new row. Each update
 * replaces the token with SYS_GUID(), so a save based on an older read matches no row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;


using EVRILIO.Tools;
using EVRILIO.DataAccess.Common;

namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    public class DDlrCashSwitch
    {
        private string SQLpath = "CYVATRA/整车管理/基础数据/专营店资金开关/";

        /// <summary>
        /// 查询专营店资金开关设置
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>

        public DataTable QueryDlrCashSwitch(DbTransaction tran, IDictionary<string, string> dicData)
        {
            #region check
            // CAR_BRAND_CODE is required. A null or empty value stops the query here, so whenever
            // execution passes this check the brand IN list below is appended.
            if (string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"]))
            {
                throw new DataAccessException("传入参数CAR_BRAND_CODE为空！");
            }
            #endregion
            SqlQueryParser sqlQuery = new SqlQueryParser();
            // Because D.IS_ENABLE = '1' sits in the ON clause and not in the WHERE, dealers with
            // no enabled switch row still appear, with the D columns null. Only ORG_TYPE '1' and
            // '3' are listed.
            sqlQuery.Sql(@"SELECT  A.AREA_NAME, /*地区*/
                                    A.BIG_AREA_NAME, /*大区*/
                                    A.PROVINCE_NAME, /*省份*/
                                    A.SMALL_AREA_NAME, /*小区*/
                                    A.CITY_NAME, /*城市*/
                                    A.DLR_SHORT_NAME, /* 专营店*/
                                    A.CAR_SALE_BRAND_CODE AS CAR_BRAND_CODE, /*品牌编码*/
                                    A.CAR_SALE_BRAND_CN AS CAR_BRAND_CN, /*品牌*/
                                    A.DLR_ID, /*专营店ID*/
                                    D.SEND_FREEZE_MES_DAYS, /* 发送冻结消息天数*/
                                    D.ORDER_CONFIRM_SWITCH /*采购单确认开关*/,
                                    D.ASSIGN_SWITCH, /* 分配开关*/
                                    D.CAROUT_CONFIRM_SWITCH, /*出货确认开关*/
                                    D.UPDATE_CONTROL_ID, /*并发控制字段*/
                                    D.IS_ENABLE, /*是否可用状态*/
                                    A.ORDER_NO/*是否可用状态*/
                                    FROM V_CYVATRA_DLR_SALE_BRAND_INFO A
                                    LEFT JOIN T_VE_DB_DLR_CASH_SWITCH D ON A.DLR_ID = D.DLR_ID
                                                                       AND A.CAR_SALE_BRAND_CODE=D.CAR_BRAND_CODE
                                                                       AND D.IS_ENABLE = '1'
                                   WHERE 1 = 1
                                      AND a.ORG_TYPE  in ('1','3')
                        ");
            if (dicData.ContainsKey("CAR_BRAND_CODE") && dicData["CAR_BRAND_CODE"] != null && dicData["CAR_BRAND_CODE"].ToString() != "")
            {
                // Each comma-separated code is wrapped in single quotes with inner quotes doubled,
                // and only the last one closes the parenthesis. For example, A,B'C appends 'A',
                // for i=0, then 'B''C') for i=1, giving IN ('A','B''C').
                string[] strARRIVAL_TYPE_CODES = dicData["CAR_BRAND_CODE"].Split(',');

                sqlQuery.Sql("  AND A.CAR_SALE_BRAND_CODE IN ( ");
                for (int i = 0; i < strARRIVAL_TYPE_CODES.Length; i++)
                {
                    if (i < strARRIVAL_TYPE_CODES.Length - 1)
                        sqlQuery.Sql("'" + strARRIVAL_TYPE_CODES[i].ToString().Replace("'", "''") + "',");
                    else
                        sqlQuery.Sql("'" + strARRIVAL_TYPE_CODES[i].ToString().Replace("'", "''") + "')");
                }
            }
            if (dicData.ContainsKey("DLR_IDS") && dicData["DLR_IDS"] != null && dicData["DLR_IDS"].ToString() != "")
            {
                // The DLR_IDS text and the column A.DLR_ID are handed to
                // StringHelper.GetQueryConditionUseOr, with 600 as its third argument. The
                // returned fragment is appended after the brand list and before ORDER BY, so it
                // lands in the same WHERE.
                sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_IDS"], "A.DLR_ID", 600));
            }
            // Rows come out grouped by brand, then in the view's own order columns for zone, big
            // area, small area, province, city and dealer.
            sqlQuery.Sql(@"           ORDER BY A.CAR_SALE_BRAND_CODE, A.ZONE_ORDER_NO, /*地区排列顺序*/
          A.BIG_AREA_ORDER_NO, /*大区排列顺序*/
          A.SMALL_AREA_ORDER_NO, /*小区排列顺序*/
          A.PROVINCE_ORDER_NO, /*省份排列顺序*/
          A.CITY_ORDER_NO, /*城市排列顺序*/
          A.DLR_ORDER_NO /*专营店排列顺序*/
                        ");

            // The whole dictionary is the parameter source, and the read runs inside the caller's
            // transaction.
            DataTable dt = sqlQuery.Query(dicData, tran);
            return dt;
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public string SaveDlrCashSwitch(DbTransaction tran, IDictionary<string, string> dicData)
        {
            #region check
            // Only DLR_ID is required here. CAR_BRAND_CODE is not checked, although it is used by
            // the existence count and by both the update and the insert.
            if (string.IsNullOrEmpty(dicData["DLR_ID"]))
            {
                throw new DataAccessException("传入参数DLR_ID为空！");
            }
            // SEND_FREEZE_MES_DAYS is optional. When given, its trimmed text must pass
            // StringHelper.IsLargeInter, or the error is raised before anything is read or
            // written.
            if (!string.IsNullOrEmpty(dicData["SEND_FREEZE_MES_DAYS"]))
            {
                if (!StringHelper.IsLargeInter(dicData["SEND_FREEZE_MES_DAYS"].ToString().Trim()))
                {
                    throw new DataAccessException("传入参数SEND_FREEZE_MES_DAYS必须为正整数！");
                }
            }
            // Blank switch flags default to "0". The defaults are written into the caller's
            // dictionary, so they remain there after the call.
            if (string.IsNullOrEmpty(dicData["ORDER_CONFIRM_SWITCH"]))
            {
                dicData["ORDER_CONFIRM_SWITCH"] = "0";
            }
            if (string.IsNullOrEmpty(dicData["ASSIGN_SWITCH"]))
            {
                dicData["ASSIGN_SWITCH"] = "0";
            }
            if (string.IsNullOrEmpty(dicData["CAROUT_CONFIRM_SWITCH"]))
            {
                dicData["CAROUT_CONFIRM_SWITCH"] = "0";
            }
            #endregion

            #region 查询是否已存在

            SqlQueryParser qccxsql = new SqlQueryParser();
            // Counts the rows for this dealer and brand without any IS_ENABLE condition. The
            // result decides between update and insert.
            qccxsql.Sql(@" SELECT COUNT(1) /* 检查是否已存在设置数据*/
                                                    FROM T_VE_DB_DLR_CASH_SWITCH A
                                                   WHERE 1 = 1
                                        ");
            qccxsql.Sql("DLR_ID", "             AND A.DLR_ID = @DLR_ID");
            qccxsql.Sql("CAR_BRAND_CODE", "             AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE");

            DataTable CCXDTDT = qccxsql.Query(dicData, tran);
            #endregion

            // A count of exactly 1 takes the update branch. Any other count, including 0, takes
            // the insert branch.
            if (int.Parse(CCXDTDT.Rows[0][0].ToString()) == 1)
            {
                // Everything thrown in the update branch is caught, including the
                // ConcurrencyException below and database errors. Its message is returned instead
                // of thrown, so callers must compare the result with "1" to know whether the
                // update happened. The insert branch throws instead.
                try
                {
                    if (string.IsNullOrEmpty(dicData["UPDATE_CONTROL_ID"]))
                    {
                        throw new DataAccessException("传入参数UPDATE_CONTROL_ID为空！");
                    }

                    #region 修改
                    // The row matches only while its UPDATE_CONTROL_ID equals the value the caller
                    // read and IS_ENABLE is '1'. SYS_GUID() then replaces the token, so repeating
                    // a save with the same old token updates nothing.
                    string sql = @"UPDATE   T_VE_DB_DLR_CASH_SWITCH SET  
                         SEND_FREEZE_MES_DAYS= @SEND_FREEZE_MES_DAYS /*发送冻结消息天数*/,
                         ORDER_CONFIRM_SWITCH= @ORDER_CONFIRM_SWITCH /*采购单确认开关*/,
                         ASSIGN_SWITCH= @ASSIGN_SWITCH /*分配开关*/,
                         CAROUT_CONFIRM_SWITCH= @CAROUT_CONFIRM_SWITCH /*出货确认开关*/,
                         MODIFIER= @USER_ID /*最后更新人员*/,
                         LAST_UPDATED_DATE= SYSDATE /*最后更新时间*/,
                         IS_ENABLE= '1' /*是否可用*/,
                         UPDATE_CONTROL_ID= SYS_GUID() /*并发控制字段*/
                     WHERE 1=1 
                     AND IS_ENABLE='1'
                     AND  DLR_ID= @DLR_ID
                     AND CAR_BRAND_CODE=@CAR_BRAND_CODE
                     AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID
                        ";

                    int intResult = SqlQueryParser.Update(sql, dicData, tran, "SEND_FREEZE_MES_DAYS", "ORDER_CONFIRM_SWITCH", "ASSIGN_SWITCH", "CAROUT_CONFIRM_SWITCH", "USER_ID", "DLR_ID", "CAR_BRAND_CODE", "UPDATE_CONTROL_ID");
                    // Zero affected rows means a stale token or a disabled row. This becomes a
                    // ConcurrencyException whose message the catch returns.
                    if (intResult <= 0)
                    {
                        throw new ConcurrencyException("当前没有更新任何数据！");
                    }
                    return "1";
                    #endregion
                }
                catch (Exception ex)
                {
                    return ex.Message;
                }
            }
            else
            {
                #region 新增
                // The new row is enabled and gets a fresh UPDATE_CONTROL_ID from SYS_GUID().
                // USER_ID fills both CREATOR and MODIFIER.
                string sql = "INSERT INTO T_VE_DB_DLR_CASH_SWITCH (\r\n                           DLR_ID /*专营店ID*/,\r\n                           SEND_FREEZE_MES_DAYS /*发送冻结消息天数*/,\r\n                           ORDER_CONFIRM_SWITCH /*采购单确认开关*/,\r\n                           ASSIGN_SWITCH /*分配开关*/,\r\n                           CAROUT_CONFIRM_SWITCH /*出货确认开关*/,\r\n                           CAR_BRAND_CODE /*品牌编码*/,\r\n                           CREATOR /*创建人*/,\r\n                           CREATED_DATE /*创建时间*/,\r\n                           MODIFIER /*最后更新人员*/,\r\n                           LAST_UPDATED_DATE /*最后更新时间*/,\r\n                           IS_ENABLE /*是否可用*/,\r\n                           UPDATE_CONTROL_ID /*并发控制字段*/\r\n                      )\r\n                       VALUES(\r\n                           @DLR_ID,\r\n                           @SEND_FREEZE_MES_DAYS,\r\n                           @ORDER_CONFIRM_SWITCH,\r\n                           @ASSIGN_SWITCH,\r\n                           @CAROUT_CONFIRM_SWITCH,\r\n                           @CAR_BRAND_CODE,\r\n                           @USER_ID,\r\n                           SYSDATE,\r\n                           @USER_ID,\r\n                           SYSDATE,\r\n                           '1',\r\n                           SYS_GUID()\r\n                           )";
                int intreusle = SqlQueryParser.Update(sql, dicData, tran, "DLR_ID", "SEND_FREEZE_MES_DAYS", "ORDER_CONFIRM_SWITCH", "ASSIGN_SWITCH", "CAROUT_CONFIRM_SWITCH", "CAR_BRAND_CODE", "USER_ID");
                // A failed insert throws out of the method, unlike the update branch, which
                // returns the message.
                if (intreusle <= 0)
                {
                    throw new DataAccessException("专营店" + dicData["#DLR_ID#"] + "资金开关设置失败！");
                }
                return "1";
                #endregion
            }
        }
        /// <summary>
        /// 查询专营的发冻、出货、采购开关相关设置
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable QueryDlrSwitch(DbTransaction tran, IDictionary<string, string> dicData)
        {
            #region  check
            // ContainsKey is checked first, so a missing DLR_ID key gives the same error as an
            // empty value.
            if (!dicData.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicData["DLR_ID"]))
            {
                throw new DataAccessException("专营店ID为空");
            }
            #endregion
            DataTable dt = null;
            SqlQueryParser sqlQuery = new SqlQueryParser();
            // Only the three switch flags of enabled rows are selected. There is no brand
            // condition, so a dealer with enabled rows for several brands yields several rows.
            sqlQuery.Sql("SELECT S.ORDER_CONFIRM_SWITCH,S.ASSIGN_SWITCH,S.CAROUT_CONFIRM_SWITCH FROM T_VE_DB_DLR_CASH_SWITCH  S WHERE S.IS_ENABLE='1' ");
            sqlQuery.Condition("DLR_ID", " AND S.DLR_ID=@DLR_ID");
            dt = sqlQuery.Query(dicData);

            return dt;
        }

    }
}
