/*
 * Reads and maintains purchase fund types, car brands and the per-brand fund-type settings in
 * Oracle tables, plus one system parameter for stock that was received but not yet paid. Each
 * method builds its SQL with a fresh SqlQueryParser. Single values are bound as @ parameters from
 * a string dictionary, and comma-separated lists are inlined through ToSqlInList. Writes guard
 * against lost updates with UPDATE_CONTROL_ID: a statement that matches no row ends in a
 * ConcurrencyException, so the caller's transaction can be rolled back. The priority and
 * cancel-day saves first copy the current settings row into the log table and then update it, both
 * inside the caller's transaction.
 */
using System;
using System.Collections.Generic;
using EVRILIO.Tools;
using System.Data;
using System.Data.Common;

namespace EVRILIO.DataAccess.Vehicle.BaseData.CommonRule
{
    /// <summary>
    ///采购类品牌相关
    /// </summary>
    public class DPurCashBrand
    {
        /// <summary>
        /// 查询资金类型与品牌信息
        /// </summary>
        /// <param name="dicParam">查询条件Dictionary</param>
        /// <returns></returns>
        public DataTable QueryPurCashBrand(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlQuery = new SqlQueryParser();
            // Cross-joins every enabled brand with every enabled fund type, then left-joins the
            // settings table, so each pair appears even when it has no settings row. For example,
            // 3 brands and 4 types give 12 rows, with null PTB columns for pairs never saved.
            // DECODE maps IS_ENABLE '1' and '0' to labels, and maps anything else, including a
            // missing settings row, to its last argument.
            sqlQuery.Sql(@"SELECT A.CAR_BRAND_CODE, /*品牌编码*/
                               A.CAR_BRAND_CN, /*品牌名称*/
                               A.PURCASH_TYPE_ID, /*采购资金类型ID*/
                               A.PURCASH_TYPE_NAME, /*采购资金类型*/
                               PTB.PURCASH_TYPE_BRAND_ID, /*采购资金类型品牌设置ID*/
                               PTB.BAIL_TYPE, /*保证金判断*/
                               PTB.BUY_FLAG, /*采购单号标记*/
                               PTB.MESSAGE_SEND, /*分配到车后是否给物流发消息*/
                               PTB.CANCEL_DAY, /*自动配车解除天数*/
                               PTB.CAROUT_PRIORTIY, /*资金类型顺序*/
                               PTB.FREEZE_AMOUNT_TYPE, /*冻结款类型  1 表示冻结全款0 表示冻结指定款*/
                               PTB.IS_ENABLE, /*是否可用*/
                               DECODE(PTB.IS_ENABLE, '1', '启用', '0', '停用', '') IS_ENABLE_NAME, /*是否可用名*/
                               PTB.UPDATE_CONTROL_ID /*并发控制字段*/
                          FROM (SELECT CB.CAR_BRAND_CODE,
                                       CB.CAR_BRAND_CN,
                                       PT.PURCASH_TYPE_ID,
                                       PT.PURCASH_TYPE_NAME
                                  FROM T_MDM_CAR_BRAND CB, T_VE_DB_PURCASH_TYPE PT
                                 WHERE CB.IS_ENABLE = '1'
                                   AND PT.IS_ENABLE = '1') A
                          LEFT JOIN T_VE_DB_PURCASH_TYPE_BRAND PTB ON A.CAR_BRAND_CODE =
                                                                      PTB.CAR_BRAND_CODE
                                                                  AND A.PURCASH_TYPE_ID =
                                                                      PTB.PURCASH_TYPE_ID
                         WHERE 1 = 1
                        ")
               .Sql("CAR_BRAND_CODE", @"   AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE")
               ;

            // PURCASH_TYPE_ID may hold several comma-separated IDs, so it is inlined as an IN list
            // rather than bound as one parameter. The key check also keeps the indexer from
            // throwing when the entry is absent.
            if (dicParam.ContainsKey("PURCASH_TYPE_ID")
                && !string.IsNullOrEmpty(dicParam["PURCASH_TYPE_ID"]))
            {
                sqlQuery.Sql(
                    "PURCASH_TYPE_ID", 
                    @"   AND A.PURCASH_TYPE_ID IN (" + ToSqlInList(dicParam["PURCASH_TYPE_ID"]) + " )")
                    ;
            }

            // Sorting by brand and then by type keeps all fund types of one brand together in the
            // result.
            sqlQuery.Sql(@" ORDER BY A.CAR_BRAND_CODE, A.PURCASH_TYPE_ID ");

            // Hands dicParam and the caller's transaction to Query; dicParam also supplies the
            // @CAR_BRAND_CODE value.
            return sqlQuery.Query(dicParam, tran);
        }

        /// <summary>
        /// 保存采购资金类型品牌设置表
        /// </summary>
        /// <param name="dicParam">保存条件Dictionary</param>
        /// <returns></returns>
        public void UpdatePurCashBrand(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // These four keys must be present and non-empty. PURCASH_TYPE_BRAND_ID and
            // UPDATE_CONTROL_ID stay optional, because an absent settings ID is what selects the
            // insert path below.
            if (!dicParam.ContainsKey("PURCASH_TYPE_ID")
                || String.IsNullOrEmpty(dicParam["PURCASH_TYPE_ID"]))
            {
                throw new DataAccessException("参数PURCASH_TYPE_ID不能为空");
            }
            if (!dicParam.ContainsKey("CAR_BRAND_CODE")
                || String.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                throw new DataAccessException("参数CAR_BRAND_CODE不能为空");
            }
            if (!dicParam.ContainsKey("USER_ID")
               || String.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                throw new DataAccessException("参数USER_ID不能为空");
            }
            if (!dicParam.ContainsKey("IS_ENABLE")
               || String.IsNullOrEmpty(dicParam["IS_ENABLE"]))
            {
                throw new DataAccessException("参数IS_ENABLE不能为空");
            }

            SqlQueryParser sqlQuery = new SqlQueryParser();
            // Looks for an existing settings row using whichever of brand, token, type and
            // settings ID the caller sent. Only the row count is used afterwards, to choose
            // between update and insert.
            sqlQuery.Sql(@" SELECT *
                          FROM T_VE_DB_PURCASH_TYPE_BRAND A
                         WHERE 1 = 1
                         ")
                    .Sql("CAR_BRAND_CODE", @"    AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE ")
                    .Sql("UPDATE_CONTROL_ID", @"    AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID ")
                    .Sql("PURCASH_TYPE_ID", @"    AND A.PURCASH_TYPE_ID = @PURCASH_TYPE_ID ")
                    .Sql("PURCASH_TYPE_BRAND_ID", @"    AND A.PURCASH_TYPE_BRAND_ID = @PURCASH_TYPE_BRAND_ID ")
                    ;

            // Passing the caller's transaction lets this lookup see a row written earlier in that
            // transaction, so that row is updated instead of inserted again.
            DataTable dt = sqlQuery.Query(dicParam, tran);

            int iCnt = 0;
            // There are three outcomes. A found row is updated. With no row and no
            // PURCASH_TYPE_BRAND_ID, the pair was never saved, so a new row is inserted. With no
            // row but an ID given, neither branch runs, iCnt stays 0 and the ConcurrencyException
            // below is thrown, for example when the row with that ID and token is no longer found.
            if (dt.Rows.Count > 0)
            {
                // The WHERE needs the settings ID, the type and the caller's UPDATE_CONTROL_ID to
                // match, so a token that differs from the stored one updates nothing and leaves
                // iCnt at 0. This statement does not assign a new UPDATE_CONTROL_ID.
                iCnt = SqlQueryParser.Update(@"UPDATE T_VE_DB_PURCASH_TYPE_BRAND A
                                                 SET A.CAR_BRAND_CODE    = @CAR_BRAND_CODE, /*品牌*/
                                                     A.MODIFIER          = @USER_ID, /*最后更新人员*/
                                                     A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                                                    A.IS_ENABLE=@IS_ENABLE
                                               WHERE A.PURCASH_TYPE_BRAND_ID = @PURCASH_TYPE_BRAND_ID
                                                 AND A.PURCASH_TYPE_ID = @PURCASH_TYPE_ID
                                                 AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID"
                                , dicParam, tran, "CAR_BRAND_CODE", "USER_ID", "PURCASH_TYPE_BRAND_ID", "PURCASH_TYPE_ID", "UPDATE_CONTROL_ID", "IS_ENABLE");
            }
            else if (!dicParam.ContainsKey("PURCASH_TYPE_BRAND_ID")
                || String.IsNullOrEmpty(dicParam["PURCASH_TYPE_BRAND_ID"]))
            {
                // SYS_GUID supplies both the new settings ID and its first UPDATE_CONTROL_ID, and
                // USER_ID fills both creator and modifier. Columns such as BAIL_TYPE, CANCEL_DAY
                // and CAROUT_PRIORTIY are not set by this insert.
                iCnt = SqlQueryParser.Update(@"INSERT INTO T_VE_DB_PURCASH_TYPE_BRAND A
                                                (A.CAR_BRAND_CODE, /*品牌*/
                                                A.MODIFIER, /*最后更新人员*/
                                                A.LAST_UPDATED_DATE, /*最后更新时间*/
                                                A.IS_ENABLE,
                                                A.PURCASH_TYPE_BRAND_ID,
                                                A.PURCASH_TYPE_ID,
                                                A.CREATOR,
                                                A.UPDATE_CONTROL_ID)
                                            VALUES
                                                (@CAR_BRAND_CODE,
                                                @USER_ID,
                                                SYSDATE,
                                                @IS_ENABLE,
                                                SYS_GUID(),
                                                @PURCASH_TYPE_ID,
                                                @USER_ID,
                                         SYS_GUID()) "
                                , dicParam, tran, "CAR_BRAND_CODE", "USER_ID", "IS_ENABLE", "PURCASH_TYPE_ID");
            }


            // Zero affected rows from either path, or no path taken at all, is reported as a
            // concurrency failure.
            if (iCnt <= 0)
            {
                throw new ConcurrencyException("保存资金类型与品牌关系失败！");
            }

        }

        /// <summary>
        /// 初始化自动出货确认资金类型顺序
        /// </summary>
        /// <param name="dicIn">查询条件Dictionary</param>
        /// <returns></returns>
        public DataTable QueryPurCashTypeOrder(DbTransaction tran, IDictionary<string, string> dicIn)
        {
            SqlQueryParser sqlQuery = new SqlQueryParser();
            // Returns only enabled settings rows whose fund type is also enabled. The WHERE test
            // on B.IS_ENABLE discards the rows that the LEFT JOIN would keep without a type, so
            // the join behaves like an inner join. No ORDER BY is applied, so any ordering by
            // CAROUT_PRIORTIY is left to the caller.
            sqlQuery.Sql(@"SELECT A.PURCASH_TYPE_BRAND_ID,
                               A.PURCASH_TYPE_ID,
                               B.PURCASH_TYPE_NAME,
                               A.CAROUT_PRIORTIY,
                               A.CAR_BRAND_CODE,
                               A.UPDATE_CONTROL_ID
                          FROM T_VE_DB_PURCASH_TYPE_BRAND A
                          LEFT JOIN T_VE_DB_PURCASH_TYPE B ON A.PURCASH_TYPE_ID = B.PURCASH_TYPE_ID
                         WHERE A.IS_ENABLE = '1'
                           AND B.IS_ENABLE = '1'
                        ")
                    .Sql("CAR_BRAND_CODE", @"    AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE /*品牌编码*/");
            // CAR_BRAND_CODE_LIST takes several comma-separated brand codes and is inlined through
            // ToSqlInList.
            if (dicIn.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicIn["CAR_BRAND_CODE_LIST"]))
            {
                sqlQuery.Sql(@"     AND A.CAR_BRAND_CODE  IN (" + ToSqlInList(dicIn["CAR_BRAND_CODE_LIST"]) + " )  ");
            }
            // CAR_BRAND_CODE also feeds the @CAR_BRAND_CODE clause above. Here the same entry is
            // read as a comma-separated list, so "B1,B2" becomes IN ('B1','B2'). This check uses
            // StringHelper.IsNullOrEmpty rather than string.IsNullOrEmpty.
            if (dicIn.ContainsKey("CAR_BRAND_CODE") && !StringHelper.IsNullOrEmpty(dicIn["CAR_BRAND_CODE"]))
            {
                sqlQuery.Sql(@" AND A.CAR_BRAND_CODE IN ( " + ToSqlInList(dicIn["CAR_BRAND_CODE"]) + " ) ");
            }

            return sqlQuery.Query(dicIn, tran);
        }

        /// <summary>
        /// 保存采购资金类型品牌设置表
        /// </summary>
        /// <param name="dicParam">保存条件Dictionary</param>
        /// <returns></returns>
        public void UpdatePurCashTypeOrder(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Every ID used by the log copy and by the guarded update is required up front, so
            // neither statement runs with a missing parameter.
            if (!dicParam.ContainsKey("PURCASH_TYPE_BRAND_ID")
                  || String.IsNullOrEmpty(dicParam["PURCASH_TYPE_BRAND_ID"]))
            {
                throw new DataAccessException("参数PURCASH_TYPE_BRAND_ID不能为空");
            }

            if (!dicParam.ContainsKey("PURCASH_TYPE_ID")
                  || String.IsNullOrEmpty(dicParam["PURCASH_TYPE_ID"]))
            {
                throw new DataAccessException("参数PURCASH_TYPE_ID不能为空");
            }

            // Only presence is checked for CAROUT_PRIORTIY, so an empty string is accepted and
            // passed on to the update.
            if (!dicParam.ContainsKey("CAROUT_PRIORTIY"))
            {
                throw new DataAccessException("参数CAROUT_PRIORTIY不能为空");
            }

            if (!dicParam.ContainsKey("CAR_BRAND_CODE")
                || String.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                throw new DataAccessException("参数CAR_BRAND_CODE不能为空");
            }

            if (!dicParam.ContainsKey("UPDATE_CONTROL_ID")
              || String.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("参数UPDATE_CONTROL_ID不能为空");
            }

            if (!dicParam.ContainsKey("USER_ID")
               || String.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                throw new DataAccessException("参数USER_ID不能为空");
            }

            //记录日志
            int iCnt = SqlQueryParser.Update(
              @"INSERT INTO T_VE_DB_PURCASH_TYPE_BRAND_LOG A
                (A.PURCASH_TYPE_BRAND_ID,
                 A.PURCASH_TYPE_ID,
                 A.BAIL_TYPE,
                 A.BUY_FLAG,
                 A.CAR_BRAND_CODE,
                 A.MESSAGE_SEND,
                 A.CANCEL_DAY,
                 A.CAROUT_PRIORTIY,
                 A.FREEZE_AMOUNT_TYPE,
                 A.CREATOR,
                 A.CREATED_DATE,
                 A.MODIFIER,
                 A.LAST_UPDATED_DATE,
                 A.IS_ENABLE,
                 A.SDP_USER_ID,
                 A.SDP_ORG_ID,
                 A.UPDATE_CONTROL_ID)
                SELECT SYS_GUID(), /*采购资金类型品牌设置ID*/
                       A.PURCASH_TYPE_ID, /*采购资金类型ID  SE_DB_PUR_CASH_TYPE*/
                       A.BAIL_TYPE, /*保证金判断*/
                       A.BUY_FLAG, /*采购单号标记*/
                       A.CAR_BRAND_CODE, /*品牌编码*/
                       A.MESSAGE_SEND, /*分配到车后是否给物流发消息*/
                       A.CANCEL_DAY, /*自动配车解除天数*/
                       A.CAROUT_PRIORTIY, /*资金类型顺序*/
                       A.FREEZE_AMOUNT_TYPE, /*冻结款类型  1 表示冻结全款0 表示冻结指定款*/
                       A.CREATOR, /*创建人*/
                       A.CREATED_DATE, /*创建时间*/
                       @USER_ID, /*最后更新人员*/
                       SYSDATE, /*最后更新时间*/
                       A.IS_ENABLE, /*是否可用*/
                       
                       A.SDP_USER_ID, /*SDP用户ID*/
                       A.SDP_ORG_ID, /*SDP组织ID*/
                       A.UPDATE_CONTROL_ID /*并发控制字段*/
                  FROM T_VE_DB_PURCASH_TYPE_BRAND A /*采购资金类型品牌设置表*/
                 WHERE A.PURCASH_TYPE_ID = @PURCASH_TYPE_ID
                   AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID"
              , dicParam, tran, "USER_ID", "PURCASH_TYPE_ID", "UPDATE_CONTROL_ID");

            // The log INSERT above copies every settings row of this fund type whose
            // UPDATE_CONTROL_ID equals the caller's. Each copy gets a fresh SYS_GUID in its ID
            // column and records USER_ID and SYSDATE as modifier and time, and iCnt is the number
            // of rows copied. Zero copies means no row of this type carries the caller's token, so
            // the save stops before the update.
            if (iCnt <= 0)
            {
                throw new ConcurrencyException("记录更新自动出货确认资金类型顺序日志失败！");
            }

            // Changes only the priority and the modifier of the single row matched by settings ID,
            // type, brand and token. LAST_UPDATED_DATE and UPDATE_CONTROL_ID keep their values in
            // this statement.
            int iCut = SqlQueryParser.Update(@"UPDATE T_VE_DB_PURCASH_TYPE_BRAND 
              SET 
              CAROUT_PRIORTIY=@CAROUT_PRIORTIY,
              MODIFIER=@USER_ID
              WHERE 1=1 
              AND  PURCASH_TYPE_BRAND_ID=@PURCASH_TYPE_BRAND_ID
              AND PURCASH_TYPE_ID=@PURCASH_TYPE_ID
              AND CAR_BRAND_CODE=@CAR_BRAND_CODE
              AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID"
            , dicParam, tran, "CAROUT_PRIORTIY", "USER_ID", "PURCASH_TYPE_BRAND_ID", "PURCASH_TYPE_ID", "CAR_BRAND_CODE", "UPDATE_CONTROL_ID");
            // A mismatch here throws after the log rows were already inserted; rolling back the
            // caller's transaction discards those log rows as well.
            if (iCut <= 0)
            {
                throw new ConcurrencyException("更新自动出货确认资金类型顺序失败！");
            }
        }

        /// <summary>
        /// 初始化资金类型自动配车解除天数
        /// </summary>
        /// <param name="dicIn">查询条件Dictionary</param>
        /// <returns></returns>
        public DataTable QueryPurCashCancelDay(DbTransaction tran, IDictionary<string, string> dicIn)
        {
            SqlQueryParser sqlQuery = new SqlQueryParser();
            // The inner joins return only existing settings rows whose brand and fund type are
            // both enabled. IS_SELECTED is a constant 0 in every row, and ROWNUM numbers rows in
            // fetch order because no ORDER BY is applied.
            sqlQuery.Sql(@" SELECT ROWNUM,
                                0 IS_SELECTED,
                                B.CAR_BRAND_CN,
                                A.CAR_BRAND_CODE,
                                A.PURCASH_TYPE_ID,
                                A.PURCASH_TYPE_BRAND_ID,
                                A.UPDATE_CONTROL_ID,
                                PT.PURCASH_TYPE_NAME,
                                A.CANCEL_DAY,
                                A.IS_ENABLE
                           FROM T_VE_DB_PURCASH_TYPE_BRAND A,
                                T_MDM_CAR_BRAND            B,
                                T_VE_DB_PURCASH_TYPE       PT
                          WHERE A.CAR_BRAND_CODE = B.CAR_BRAND_CODE
                            AND A.PURCASH_TYPE_ID = PT.PURCASH_TYPE_ID
                            AND B.IS_ENABLE = '1'
                            AND PT.IS_ENABLE = '1'");

            // The brand and fund-type filters accept comma-separated lists and are inlined through
            // ToSqlInList, while the enable filter below is a bound parameter.
            if (dicIn.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicIn["CAR_BRAND_CODE"]))
            {
                sqlQuery.Sql(@"   AND A.CAR_BRAND_CODE IN (" + ToSqlInList(dicIn["CAR_BRAND_CODE"]) + ")");
            }

            sqlQuery.Sql("IS_ENABLE", @"    AND A.IS_ENABLE = @IS_ENABLE ");

            if (dicIn.ContainsKey("PURCASH_TYPE_ID") && !string.IsNullOrEmpty(dicIn["PURCASH_TYPE_ID"]))
            {
                sqlQuery.Sql(@"    AND A.PURCASH_TYPE_ID IN(" + ToSqlInList(dicIn["PURCASH_TYPE_ID"]) + ")");
            }
            // Hands dicIn, which supplies @IS_ENABLE, and the caller's transaction to Query.
            return sqlQuery.Query(dicIn,tran);
        }

        /// <summary>
        /// 保存资金类型自动配车解除天数
        /// </summary>
        /// <param name="dicParam">保存条件Dictionary</param>
        /// <returns></returns>
        public void UpdatePurCashCancelDay(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Unlike the priority save, this method requires CANCEL_DAY to be non-empty. It does
            // not require a brand code, because the update below locates the row by settings ID
            // and token only.
            if (!dicParam.ContainsKey("PURCASH_TYPE_BRAND_ID")
                || String.IsNullOrEmpty(dicParam["PURCASH_TYPE_BRAND_ID"]))
            {
                throw new DataAccessException("参数PURCASH_TYPE_BRAND_ID不能为空");
            }
            if (!dicParam.ContainsKey("IS_ENABLE")
                || String.IsNullOrEmpty(dicParam["IS_ENABLE"]))
            {
                throw new DataAccessException("参数IS_ENABLE不能为空");
            }
            if (!dicParam.ContainsKey("CANCEL_DAY")
                || String.IsNullOrEmpty(dicParam["CANCEL_DAY"]))
            {
                throw new DataAccessException("参数CANCEL_DAY不能为空");
            }
            if (!dicParam.ContainsKey("UPDATE_CONTROL_ID")
               || String.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("参数UPDATE_CONTROL_ID不能为空");
            }
            if (!dicParam.ContainsKey("USER_ID")
                || String.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                throw new DataAccessException("参数USER_ID不能为空");
            }
            //记录日志
            int iCnt = SqlQueryParser.Update(
              @"INSERT INTO T_VE_DB_PURCASH_TYPE_BRAND_LOG A
                (A.PURCASH_TYPE_BRAND_ID,
                 A.PURCASH_TYPE_ID,
                 A.BAIL_TYPE,
                 A.BUY_FLAG,
                 A.CAR_BRAND_CODE,
                 A.MESSAGE_SEND,
                 A.CANCEL_DAY,
                 A.CAROUT_PRIORTIY,
                 A.FREEZE_AMOUNT_TYPE,
                 A.CREATOR,
                 A.CREATED_DATE,
                 A.MODIFIER,
                 A.LAST_UPDATED_DATE,
                 A.IS_ENABLE,
                 A.SDP_USER_ID,
                 A.SDP_ORG_ID,
                 A.UPDATE_CONTROL_ID)
                SELECT SYS_GUID(), /*采购资金类型品牌设置ID*/
                       A.PURCASH_TYPE_ID, /*采购资金类型ID  SE_DB_PUR_CASH_TYPE*/
                       A.BAIL_TYPE, /*保证金判断*/
                       A.BUY_FLAG, /*采购单号标记*/
                       A.CAR_BRAND_CODE, /*品牌编码*/
                       A.MESSAGE_SEND, /*分配到车后是否给物流发消息*/
                       A.CANCEL_DAY, /*自动配车解除天数*/
                       A.CAROUT_PRIORTIY, /*资金类型顺序*/
                       A.FREEZE_AMOUNT_TYPE, /*冻结款类型  1 表示冻结全款0 表示冻结指定款*/
                       A.CREATOR, /*创建人*/
                       A.CREATED_DATE, /*创建时间*/
                       @USER_ID, /*最后更新人员*/
                       SYSDATE, /*最后更新时间*/
                       A.IS_ENABLE, /*是否可用*/
                       A.SDP_USER_ID, /*SDP用户ID*/
                       A.SDP_ORG_ID, /*SDP组织ID*/
                       A.UPDATE_CONTROL_ID /*并发控制字段*/
                  FROM T_VE_DB_PURCASH_TYPE_BRAND A /*采购资金类型品牌设置表*/
                 WHERE A.PURCASH_TYPE_ID = @PURCASH_TYPE_ID
                   AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID"
              , dicParam, tran, "USER_ID", "PURCASH_TYPE_ID", "UPDATE_CONTROL_ID");

            // iCnt counts the rows copied into the log by the INSERT above, which uses the same
            // type-and-token match as the priority save. Zero means no row of this type carries
            // the caller's token, so the update is skipped. The message text matches the one in
            // UpdatePurCashTypeOrder.
            if (iCnt <= 0)
            {
                throw new ConcurrencyException("记录更新自动出货确认资金类型顺序日志失败！");
            }

            // Sets the cancel days, modifier and enable flag on the row matched by settings ID and
            // token. UPDATE_CONTROL_ID and LAST_UPDATED_DATE are left unchanged by this statement.
            int iCut = SqlQueryParser.Update(@"UPDATE T_VE_DB_PURCASH_TYPE_BRAND
              SET 
              CANCEL_DAY=@CANCEL_DAY,
              MODIFIER=@USER_ID,
              IS_ENABLE=@IS_ENABLE
              WHERE 1=1
              AND PURCASH_TYPE_BRAND_ID=@PURCASH_TYPE_BRAND_ID
              AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID"
            , dicParam, tran, "CANCEL_DAY", "USER_ID",  "IS_ENABLE", "PURCASH_TYPE_BRAND_ID", "UPDATE_CONTROL_ID");
            // Zero affected rows after a successful log copy throws; rolling back the caller's
            // transaction removes the log rows too.
            if (iCut <= 0)
            {
                throw new ConcurrencyException("更新资金类型自动配车解除天数！");
            }
        }

        /// <summary>
        /// 查询资金类型与品牌信息
        /// </summary>
        /// <param name="dicParam">查询条件Dictionary</param>
        /// <returns></returns>
        public DataTable QueryPurCashBrand(IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlQuery = new SqlQueryParser();
            // Builds the same brand-by-type grid as the transactional overload, written with
            // Oracle (+) outer-join syntax, but returns only the enable state, settings ID and
            // token for each pair.
            sqlQuery.Sql(@"SELECT A.CAR_BRAND_CN, /*品牌名称*/
                               A.CAR_BRAND_CODE, /*品牌编码*/
                               A.PURCASH_TYPE_ID, /*资金类型ID*/
                               A.PURCASH_TYPE_NAME, /*资金类型*/
                               B.PURCASH_TYPE_BRAND_ID, /*资金类型品牌关系设置ID*/
                               B.IS_ENABLE, /*是否可用*/
                               DECODE(B.IS_ENABLE, '1', '启用', '0', '停用', '') IS_ENABLE_NAME, /*是否可用名*/
                               B.UPDATE_CONTROL_ID /*并发控制字段*/
                          FROM (SELECT CB.CAR_BRAND_CN,
                                       CB.CAR_BRAND_CODE,
                                       PT.PURCASH_TYPE_ID,
                                       PT.PURCASH_TYPE_NAME
                                  FROM T_MDM_CAR_BRAND CB, T_VE_DB_PURCASH_TYPE PT
                                 WHERE CB.IS_ENABLE = '1'
                                   AND PT.IS_ENABLE = '1') A,
                               T_VE_DB_PURCASH_TYPE_BRAND B
                         WHERE A.CAR_BRAND_CODE = B.CAR_BRAND_CODE(+)
                           AND A.PURCASH_TYPE_ID = B.PURCASH_TYPE_ID(+)
                        ")
            .Sql("CAR_BRAND_CODE", @"   AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE /*品牌编码*/");
            // This overload reads its type list from PURCASH_TYPE_IDS, not from PURCASH_TYPE_ID as
            // the other overload does.
            if (dicParam.ContainsKey("PURCASH_TYPE_IDS") && !string.IsNullOrEmpty(dicParam["PURCASH_TYPE_IDS"]))
            {
                sqlQuery.Sql(@"    AND A.PURCASH_TYPE_ID IN (" + ToSqlInList(dicParam["PURCASH_TYPE_IDS"].ToString()) + ") /*资金类型ID*/");
            }
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
            {
                sqlQuery.Sql(@"    AND A.CAR_BRAND_CODE IN (" + ToSqlInList(dicParam["CAR_BRAND_CODE_LIST"].ToString()) + ") /*品牌*/");
            }
            // The filter tests the outer-joined B.IS_ENABLE. When this clause is applied, pairs
            // with no settings row drop out, because their B.IS_ENABLE is null and cannot equal
            // the bound value.
            sqlQuery.Sql("IS_ENABLE", @"   AND B.IS_ENABLE = @IS_ENABLE /*是否可用*/");

            sqlQuery.Sql(@" ORDER BY A.CAR_BRAND_CODE, A.PURCASH_TYPE_ID
                        ");

            // No transaction is passed, so this read does not go through a caller's transaction.
            return sqlQuery.Query(dicParam);
        }

        /// <summary>
        /// 初始化页面
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicParam">查询条件</param>
        /// <returns></returns>
        public DataTable InitPurCash(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlQuery = new SqlQueryParser();

            // Lists the fund types themselves rather than brand settings. This DECODE labels every
            // value other than '1' as 停用, including null.
            sqlQuery.Sql(@"SELECT 	 A.PURCASH_TYPE_ID,	/*采购资金类型ID*/
	 A.PURCASH_TYPE_NAME,	/*采购资金类型名称*/
	 A.UPDATE_CONTROL_ID,	/*并发控制字段*/
     A.CASH_TYPE_FLAG, /*资金类型标记  采购单号标记*/
	 A.IS_ENABLE,	/*是否可用*/
	 DECODE( A.IS_ENABLE, '1', '启用', '停用') IS_ENABLE_NAME,	/*是否可用*/
	 A.ACCOUNT_MARK,	/*现金账户标识  账户标识，1：现金账户；0：非现金账户*/
	 A.FUND_GROUP	/*资金分组  资金分组，10自筹现金；11银行融资；12 DNAF现金；20 国内DLC；30 东风DLC；40 DNAF额度；80 免息额度*/
FROM  T_VE_DB_PURCASH_TYPE A 	/*采购资金类型表*/
 WHERE 1=1 ");
            // Several fund type IDs may be passed, separated by commas.
            if (dicParam.ContainsKey("PURCASH_TYPE_ID")
                && !string.IsNullOrEmpty(dicParam["PURCASH_TYPE_ID"]))
            {
                sqlQuery.Sql("AND A.PURCASH_TYPE_ID IN (" + ToSqlInList(dicParam["PURCASH_TYPE_ID"]) + ") ");
            }
            sqlQuery.Sql("IS_ENABLE", " AND A.IS_ENABLE=@IS_ENABLE ");
            // tran is not handed to Query, so the read does not go through the caller's
            // transaction.
            DataTable dt = sqlQuery.Query(dicParam);
            return dt;
        }

        /// <summary>
        /// 新增修改资金
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public void SavePurCash(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // The ID, user and enable flag are checked for both paths, while PURCASH_TYPE_NAME and
            // CASH_TYPE_FLAG are not validated here.
            if (!dicParam.ContainsKey("PURCASH_TYPE_ID") || String.IsNullOrEmpty(dicParam["PURCASH_TYPE_ID"]))
            {
                throw new DataAccessException("参数PURCASH_TYPE_ID不能为空");
            }
            if (!dicParam.ContainsKey("USER_ID") || String.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                throw new DataAccessException("参数USER_ID不能为空");
            }
            if (!dicParam.ContainsKey("IS_ENABLE") || String.IsNullOrEmpty(dicParam["IS_ENABLE"]))
            {
                throw new DataAccessException("参数IS_ENABLE不能为空");
            }
            int iCnt = 0;
            // UPDATA chooses the path: "UPDATA" updates and "ADD" inserts. Any other value runs
            // neither and ends in the ConcurrencyException at the bottom. The entry is read
            // through the indexer, so a dictionary without UPDATA throws before any SQL runs.
            if (dicParam["UPDATA"].ToString() == "UPDATA")
            {
                // The row is found by UPDATE_CONTROL_ID alone and is given a new SYS_GUID token. A
                // second save with the old token therefore matches nothing and reports a
                // concurrency failure. PURCASH_TYPE_ID is also overwritten with the submitted
                // value.
                iCnt = SqlQueryParser.Update(@"UPDATE  T_VE_DB_PURCASH_TYPE A 	/*采购资金类型表*/
                                            SET  A.PURCASH_TYPE_ID=@PURCASH_TYPE_ID,	/*采购资金类型ID*/
                                             A.PURCASH_TYPE_NAME=@PURCASH_TYPE_NAME,	/*采购资金类型名称*/
                                             A.CASH_TYPE_FLAG=@CASH_TYPE_FLAG,
                                             A.UPDATE_CONTROL_ID=SYS_GUID(),	/*并发控制字段*/
                                             A.MODIFIER=@USER_ID,	/*最后更新人员*/
                                             A.LAST_UPDATED_DATE=SYSDATE,	/*最后更新时间*/
                                             A.IS_ENABLE=@IS_ENABLE	/*是否可用*/
                                            WHERE  A.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID "
                                        , dicParam, tran, "UPDATE_CONTROL_ID", "PURCASH_TYPE_ID", "PURCASH_TYPE_NAME", "USER_ID", "IS_ENABLE", "CASH_TYPE_FLAG");
            }
            if (dicParam["UPDATA"].ToString() == "ADD")
           {

               // Before inserting, three lookups reject an existing ID, name or flag. The same
               // parser is reused for each lookup, and each binds its value from dicParam on the
               // caller's transaction.
               SqlQueryParser sqlQuery = new SqlQueryParser();
               sqlQuery.Sql(
                 @" SELECT  A.PURCASH_TYPE_ID
                          FROM T_VE_DB_PURCASH_TYPE A
                         WHERE 1 = 1   
                         ")
                     .Sql("PURCASH_TYPE_ID", @" AND  A.PURCASH_TYPE_ID = @PURCASH_TYPE_ID ");

               DataTable dt_PURCASH_TYPE = sqlQuery.Query(dicParam, tran);

               // A duplicate ID aborts the save with a message naming that value; the name and
               // flag checks below work the same way.
               if (dt_PURCASH_TYPE.Rows.Count > 0)
               {
                   throw new DataAccessException(
                       string.Format("采购资金类型ID:{0} 重复！", dicParam["PURCASH_TYPE_ID"]));
               }

               sqlQuery.Clear();
               sqlQuery.Sql(
                 @" SELECT  A.PURCASH_TYPE_NAME
                          FROM T_VE_DB_PURCASH_TYPE A
                         WHERE 1 = 1   
                         ")
                     .Sql("PURCASH_TYPE_NAME", @"    AND A.PURCASH_TYPE_NAME = @PURCASH_TYPE_NAME ");

               DataTable dt_PURCASH_TYPE_NAME = sqlQuery.Query(dicParam, tran);

               if (dt_PURCASH_TYPE_NAME.Rows.Count > 0)
               {
                   throw new DataAccessException(
                       string.Format("采购资金类型名称:{0} 重复！", dicParam["PURCASH_TYPE_NAME"]));
               }

               sqlQuery.Clear();
               sqlQuery.Sql(
                 @" SELECT  A.CASH_TYPE_FLAG 
                          FROM T_VE_DB_PURCASH_TYPE A
                         WHERE 1 = 1   
                         ")
                     .Sql("CASH_TYPE_FLAG", @"    AND A.CASH_TYPE_FLAG = @CASH_TYPE_FLAG ");

               DataTable dt_CASH_TYPE_FLAG = sqlQuery.Query(dicParam, tran);

               if (dt_CASH_TYPE_FLAG.Rows.Count > 0)
               {
                   throw new DataAccessException(
                       string.Format("采购资金类型标记:{0} 重复！", dicParam["CASH_TYPE_FLAG"]));
               }

                    // Inserts with a fresh SYS_GUID token, USER_ID as both creator and modifier,
                    // ACCOUNT_MARK fixed to '1' and FUND_GROUP fixed to '2'. Because
                    // QueryselectPURCASH_TYPE lists only ACCOUNT_MARK '1' types, types added here
                    // appear there once they are enabled.
                    iCnt = SqlQueryParser.Update(@"INSERT INTO  T_VE_DB_PURCASH_TYPE A 	/*采购资金类型表*/
                                    (
	                                        A.PURCASH_TYPE_ID,
	                                        A.PURCASH_TYPE_NAME,
	                                        A.UPDATE_CONTROL_ID,
	                                        A.CREATOR,
	                                        A.CREATED_DATE,
	                                        A.MODIFIER,
	                                        A.LAST_UPDATED_DATE,
	                                        A.IS_ENABLE,
	                                        A.ACCOUNT_MARK,
                                            A.CASH_TYPE_FLAG,
	                                        A.FUND_GROUP
                                    )
                                    VALUES
                                    (
	                                    @PURCASH_TYPE_ID,	/*PURCASH_TYPE_ID:采购资金类型ID*/
	                                    @PURCASH_TYPE_NAME,	/*PURCASH_TYPE_NAME:采购资金类型名称*/
	                                    SYS_GUID(),	/*UPDATE_CONTROL_ID:并发控制字段*/
	                                    @USER_ID,	/*CREATOR:创建人*/
	                                    SYSDATE,	/*CREATED_DATE:创建时间*/
	                                    @USER_ID,	/*MODIFIER:最后更新人员*/
	                                    SYSDATE,	/*LAST_UPDATED_DATE:最后更新时间*/
	                                    @IS_ENABLE,	/*IS_ENABLE:是否可用*/
	                                    '1',	/*ACCOUNT_MARK:现金账户标识  账户标识，1：现金账户；0：非现金账户*/
                                        @CASH_TYPE_FLAG,
	                                    '2'	
                                    )"
                                            , dicParam, tran, "PURCASH_TYPE_ID", "PURCASH_TYPE_NAME", "USER_ID", "CASH_TYPE_FLAG", "IS_ENABLE");
           }

            // A stale token on update, a failed insert and an unrecognised UPDATA value are all
            // reported by this same exception.
            if (iCnt <= 0)
            {
                throw new ConcurrencyException("保存资金类型与品牌关系失败！");
            }
        }

        /// <summary>
        /// 查询类型是资金
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryselectPURCASH_TYPE(IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlQuery = new SqlQueryParser();

            // Returns only enabled fund types with ACCOUNT_MARK '1', optionally narrowed by
            // comma-separated ID and flag lists. No transaction is passed to Query.
            sqlQuery.Sql(
                @"SELECT PURCASH_TYPE_ID, /*资金类型ID*/
                               PURCASH_TYPE_NAME, /*资金类型名称*/
                               UPDATE_CONTROL_ID, /*并发控制ID*/
                               CREATOR, /*创建人*/
                               CREATED_DATE, /*创建日期*/
                               MODIFIER, /*修改人*/
                               LAST_UPDATED_DATE, /*修改日期*/
                               IS_ENABLE, /*是否启用*/
                               CASH_TYPE_FLAG /*资金类型标记*/
                          FROM T_VE_DB_PURCASH_TYPE
                         WHERE ACCOUNT_MARK = '1'
                           AND IS_ENABLE = '1'
                        ");
            if (dicParam.ContainsKey("PURCASH_TYPE_ID")
                && !string.IsNullOrEmpty(dicParam["PURCASH_TYPE_ID"]))
            {
                sqlQuery.Sql(@"    AND PURCASH_TYPE_ID IN (" + ToSqlInList(dicParam["PURCASH_TYPE_ID"]) + ")");
            }
            if (dicParam.ContainsKey("CASH_TYPE_FLAG")
                && !string.IsNullOrEmpty(dicParam["CASH_TYPE_FLAG"]))
            {
                sqlQuery.Sql(@"  AND CASH_TYPE_FLAG IN (" + ToSqlInList(dicParam["CASH_TYPE_FLAG"]) + ")");
            }
           
            return sqlQuery.Query(dicParam);
        }

        /// <summary>
        /// 查询所有资金与品牌设置
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryBrandPurCash(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlQuery = new SqlQueryParser();
            // Unlike QueryPurCashBrand, these inner joins return only pairs that have a settings
            // row. The brand, the type and the settings row must all be enabled.
            sqlQuery.Sql(
                @"                          SELECT CB.CAR_BRAND_CODE, /*品牌编码*/
                                                         CB.CAR_BRAND_CN, /*品牌*/
                                                         PT.PURCASH_TYPE_ID,  /*采购资金类型ID*/
                                                         PT.PURCASH_TYPE_NAME, /*采购资金类型*/
                                                         PTB.PURCASH_TYPE_BRAND_ID, /*采购资金类型品牌设置ID*/
                                                         PTB.BAIL_TYPE, /*保证金判断*/
                                                         PTB.BUY_FLAG, /*采购单号标记*/
                                                         PTB.MESSAGE_SEND, /*分配到车后是否给物流发消息*/
                                                         PTB.CANCEL_DAY, /*自动配车解除天数*/
                                                         PTB.CAROUT_PRIORTIY, /*资金类型顺序*/
                                                         PTB.FREEZE_AMOUNT_TYPE, /*冻结款类型  1 表示冻结全款0 表示冻结指定款*/
                                                         PTB.IS_ENABLE, /*是否可用*/
                                                         DECODE(PTB.IS_ENABLE,
                                                                '1',
                                                                '启用',
                                                                '0',
                                                                '停用',
                                                                '') IS_ENABLE_NAME, /*是否可用名*/
                                                         PTB.UPDATE_CONTROL_ID /*并发控制字段*/
                                                    FROM T_MDM_CAR_BRAND            CB,
                                                         T_VE_DB_PURCASH_TYPE       PT,
                                                         T_VE_DB_PURCASH_TYPE_BRAND PTB
                                                   WHERE CB.IS_ENABLE = '1'
                                                     AND PT.IS_ENABLE = '1'
                                                     AND PTB.IS_ENABLE = '1'
                                                     AND CB.CAR_BRAND_CODE = PTB.CAR_BRAND_CODE
                                                     AND PT.PURCASH_TYPE_ID = PTB.PURCASH_TYPE_ID
                        ");
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
            {
                // A brand list takes precedence: its condition on PTB.CAR_BRAND_CODE comes from
                // StringHelper.GetQueryConditionUseOr with 600 passed. The single-brand clause is
                // added only when no list is given.
                sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_BRAND_CODE_LIST"], "PTB.CAR_BRAND_CODE", 600));
            }
            else
            {
                sqlQuery.Sql("CAR_BRAND_CODE", @"                             AND PTB.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            }
            // An optional ACCOUNT_MARK filter on the fund type table, bound from dicParam.
            sqlQuery.Sql("ACCOUNT_MARK", @"                             AND PT.ACCOUNT_MARK = @ACCOUNT_MARK");

            return sqlQuery.Query(dicParam, tran);
        }

        /// <summary>
        /// 查询所有启用资金与品牌设置
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryBrandPurCashEnable(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlQuery = new SqlQueryParser();
            // Runs the same statement and the same filters as QueryBrandPurCash.
            sqlQuery.Sql(
                @"                          SELECT CB.CAR_BRAND_CODE, /*品牌编码*/
                                                         CB.CAR_BRAND_CN, /*品牌*/
                                                         PT.PURCASH_TYPE_ID,  /*采购资金类型ID*/
                                                         PT.PURCASH_TYPE_NAME, /*采购资金类型*/
                                                         PTB.PURCASH_TYPE_BRAND_ID, /*采购资金类型品牌设置ID*/
                                                         PTB.BAIL_TYPE, /*保证金判断*/
                                                         PTB.BUY_FLAG, /*采购单号标记*/
                                                         PTB.MESSAGE_SEND, /*分配到车后是否给物流发消息*/
                                                         PTB.CANCEL_DAY, /*自动配车解除天数*/
                                                         PTB.CAROUT_PRIORTIY, /*资金类型顺序*/
                                                         PTB.FREEZE_AMOUNT_TYPE, /*冻结款类型  1 表示冻结全款0 表示冻结指定款*/
                                                         PTB.IS_ENABLE, /*是否可用*/
                                                         DECODE(PTB.IS_ENABLE,
                                                                '1',
                                                                '启用',
                                                                '0',
                                                                '停用',
                                                                '') IS_ENABLE_NAME, /*是否可用名*/
                                                         PTB.UPDATE_CONTROL_ID /*并发控制字段*/
                                                    FROM T_MDM_CAR_BRAND            CB,
                                                         T_VE_DB_PURCASH_TYPE       PT,
                                                         T_VE_DB_PURCASH_TYPE_BRAND PTB
                                                   WHERE CB.IS_ENABLE = '1'
                                                     AND PT.IS_ENABLE = '1'
                                                     AND PTB.IS_ENABLE = '1'
                                                     AND CB.CAR_BRAND_CODE = PTB.CAR_BRAND_CODE
                                                     AND PT.PURCASH_TYPE_ID = PTB.PURCASH_TYPE_ID
                        ");
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
            {
                sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_BRAND_CODE_LIST"], "PTB.CAR_BRAND_CODE", 600));
            }
            else
            {
                sqlQuery.Sql("CAR_BRAND_CODE", @"                             AND PTB.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            }
            sqlQuery.Sql("ACCOUNT_MARK", @"                             AND PT.ACCOUNT_MARK = @ACCOUNT_MARK");

            return sqlQuery.Query(dicParam, tran);
        }

        /// <summary>
        /// 将逗号分隔的值列表转换为带引号的IN列表
        /// </summary>
        /// <param name="strList">逗号分隔的值列表</param>
        /// <returns></returns>
        private static string ToSqlInList(string strList)
        {
            // Turns a comma-separated string into quoted SQL literals. Each item is trimmed, one
            // pair of surrounding quotes is removed if present, inner quotes are doubled, and the
            // item is wrapped in quotes again. For example, " A, 'B' ,C'D" gives 'A','B','C''D'.
            string[] arrItems = strList.Split(',');
            for (int i = 0; i < arrItems.Length; i++)
            {
                string strItem = arrItems[i].Trim();
                // The length check stops a lone quote from being stripped; "'" is kept as it is
                // and becomes '''' after the quotes are doubled.
                if (strItem.Length >= 2 && strItem.StartsWith("'") && strItem.EndsWith("'"))
                {
                    strItem = strItem.Substring(1, strItem.Length - 2);
                }
                // Doubling every remaining quote keeps each value inside its own literal, so the
                // list yields exactly one literal per item.
                arrItems[i] = "'" + strItem.Replace("'", "''") + "'";
            }
            // Items are joined with commas and no spaces, ready to sit between the IN parentheses
            // that each caller writes.
            return string.Join(",", arrItems);
        }

        /// <summary>
        /// The parameter code shared by the query and the update of the in-stock-not-paid setting.
        /// </summary>
        private readonly string strInStockNotPay = "SYS_VE_PV_00087";

        /// <summary>
        /// 查询入库未扣款配置参数
        /// </summary>
        /// <param name="Car_Brand_Code">品牌</param>
        /// <returns></returns>
        public IDictionary<string, string> QueryInStockNotPaySetting(string Car_Brand_Code)
        {
            try
            {
                // A missing brand raises DataAccessException, but the catch below turns it, like
                // any other exception in this block, into a returned dictionary.
                if (string.IsNullOrEmpty(Car_Brand_Code))
                    throw new DataAccessException("参数值品牌非空异常");
                Dictionary<string, string> dicParam = new Dictionary<string, string>();
                // DLR_ID "HOST" and PARAMETER_VALUE "1" are fixed lookup values, passed to
                // QuerySysInfoByCode together with the parameter code and the brand.
                dicParam.Add("DLR_ID", "HOST");
                dicParam.Add("PARAMETER_VALUE", "1");
                dicParam.Add("PARAMETER_CODE", strInStockNotPay);
                dicParam.Add("CAR_BRAND_CODE", Car_Brand_Code);
                // Null is passed as the transaction, so this read is not tied to any caller's
                // transaction.
                DataTable dt = Common.DSysInfoConfigure.QuerySysInfoByCode(dicParam, null);
                dicParam.Clear();
                // Only the first row is used. Its ATTRIBUTE1 and UPDATE_CONTROL_ID are returned
                // with the return flag set to "1", and the token can later be sent back through
                // UpdateInStockNotPaySetting.
                if (dt != null && dt.Rows != null && dt.Rows.Count > 0)
                {
                    Dictionary<string, string> dicRet = new Dictionary<string, string>();
                    dicRet[MessageType.消息返回标记] = "1";
                    dicRet[MessageType.用户提醒信息] = "查询入库未扣款超期天数设置成功！";
                    dicRet["ATTRIBUTE1"] = dt.Rows[0]["ATTRIBUTE1"].ToString();
                    dicRet["UPDATE_CONTROL_ID"] = dt.Rows[0]["UPDATE_CONTROL_ID"].ToString();
                    return dicRet;
                }
                // An empty result also goes through the catch, so callers tell outcomes apart by
                // the return flag rather than by an exception.
                throw new DataAccessException("查询结果为空");
            }
            catch (Exception e)
            {
                // Whatever ExceptionHelper.ExceptioinManage builds from the exception becomes the
                // method's result.
                return ExceptionHelper.ExceptioinManage(e);
            }
        }

        /// <summary>
        /// 修改入库未扣款配置参数
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public void UpdateInStockNotPaySetting(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            try
            {
                // Overwrites PARAMETER_CODE in the caller's own dictionary, so only this setting
                // can be targeted whatever code was sent. The caller sees the changed entry
                // afterwards.
                dicParam["PARAMETER_CODE"] = strInStockNotPay;
                // The remaining keys, including any UPDATE_CONTROL_ID, reach UpdateSysInfo
                // unchanged, under the caller's transaction.
                Common.DSysInfoConfigure.UpdateSysInfo(tran, dicParam);
            }
            catch (Exception e)
            {
                // Unlike the query method, failures are rethrown here rather than converted into a
                // dictionary, so they reach the caller, who can roll back.
                throw e;
            }
        }
    }
}
