/*
 * Reads and writes the links between purchase order types and car brands in
 * T_VE_DB_ORDER_TYPE_BRAND, and writes history rows to T_VE_DB_ORDER_TYPE_BRAND_LOG. Each method
 * builds its SQL with SqlQueryParser and takes its parameter values from the caller's string
 * dictionary. Most methods also run inside the caller's DbTransaction. Writes match on
 * ORDER_TYPE_BRAND_ID plus UPDATE_CONTROL_ID. UpdatePurOrderBrand and UpdatePurOrderTypeOrder
 * throw ConcurrencyException when nothing is affected, while UpdateOrderTypeOrder and
 * INSERTPurOrderLog return the affected count for the caller to check. Read methods join the link
 * table to enabled brands and enabled order types, and free-form IN lists pass through a regex
 * check before they are concatenated into the SQL text.
 */
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using EVRILIO.Tools;
using System.Collections;
using EVRILIO.DataAccess.Common;
using System.Data.Common;
using VELTALIX.TEC.Data.Data2;

namespace EVRILIO.DataAccess.Vehicle.BaseData.CommonRule
{
    /// <summary>
    /// Every method either creates its own SqlQueryParser or calls the static Update, and the only
    /// fields are readonly, so one instance carries nothing from one call to the next.
    /// </summary>
    public class DPurchaseOrderBrand
    {
        /// <summary>
        /// Accepts one or more comma-separated items, with optional whitespace around items and
        /// commas; each item is either a single-quoted run with no quote inside, or a bare run of
        /// word characters, hyphens and dots. For example "'BR1', 'BR-2'" and "101,102" match,
        /// while "'A'B'" fails because of the inner quote, "A;B" fails on the semicolon, and an
        /// empty or blank string fails because at least one item is needed.
        /// </summary>
        private static readonly Regex InListPattern = new Regex(@"^\s*('[^']*'|[\w\-\.]+)(\s*,\s*('[^']*'|[\w\-\.]+))*\s*$");

        /// <summary>
        /// 校验IN条件列表格式
        /// </summary>
        private static string CheckInList(string strList, string strKey)
        {
            // Returns the list unchanged when the whole string matches the pattern. Otherwise it
            // throws DataAccessException with a message that names strKey, before any SQL is
            // built, so callers concatenate only lists that passed the check.
            if (!InListPattern.IsMatch(strList))
            {
                throw new DataAccessException("参数" + strKey + "格式不正确");
            }
            return strList;
        }

        /// <summary>
        /// 查询采购单与品牌关系
        /// </summary>
        /// <returns></returns>
        public DataTable QueryPurOrderBrand(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // A missing key and an empty value are both rejected here before any SQL is built, so
            // this read never runs without an order type.
            if (!dicParam.ContainsKey("ORDER_TYPE_ID") || string.IsNullOrEmpty(dicParam["ORDER_TYPE_ID"]))
            {
                throw new DataAccessException("ORDER_TYPE_ID参数不存在");
            }
            SqlQueryParser query = new SqlQueryParser();
            // The fixed "WHERE 1 = 1" lets every appended fragment begin with AND, whichever of
            // them end up in the statement.
            query.Sql(@"SELECT ORDER_TYPE_BRAND_ID,
                               ORDER_TYPE_ID,
                               CAR_BRAND_CODE,
                               UPDATE_CONTROL_ID
                          FROM T_VE_DB_ORDER_TYPE_BRAND
                         WHERE 1 = 1
                        ");
            query.Sql("ORDER_TYPE_ID", "   AND ORDER_TYPE_ID = @ORDER_TYPE_ID", DbDataType.VARCHAR);

            // Runs on the caller's transaction, so rows written earlier in that transaction are
            // visible. The returned UPDATE_CONTROL_ID is the value that later writes must send
            // back.
            return query.Query(dicParam, tran);
        }

        /// <summary>
        /// 修改采购单类型品牌关系
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public void UpdatePurOrderBrand(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // ORDER_TYPE_ID, CAR_BRAND_CODE, USER_ID and IS_ENABLE are mandatory, and each missing
            // or empty one throws before any database access. ORDER_TYPE_BRAND_ID and
            // UPDATE_CONTROL_ID are not checked here; whether ORDER_TYPE_BRAND_ID is present
            // decides the insert path below.
            if (!dicParam.ContainsKey("ORDER_TYPE_ID") || string.IsNullOrEmpty(dicParam["ORDER_TYPE_ID"]))
            {
                throw new DataAccessException("参数ORDER_TYPE_ID不能为空");
            }
            if (!dicParam.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                throw new DataAccessException("参数CAR_BRAND_CODE不能为空");
            }
            if (!dicParam.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                throw new DataAccessException("参数USER_ID不能为空");
            }
            if (!dicParam.ContainsKey("IS_ENABLE") || string.IsNullOrEmpty(dicParam["IS_ENABLE"]))
            {
                throw new DataAccessException("参数IS_ENABLE不能为空");
            }

            SqlQueryParser query = new SqlQueryParser();
            query.Sql(@" SELECT *
                          FROM T_VE_DB_ORDER_TYPE_BRAND A
                         WHERE 1 = 1
                         ");
            // The lookup is given the same CAR_BRAND_CODE value that the update later writes,
            // alongside the token, order type and link id, so a row is found only when it already
            // carries that brand code.
            query.Sql("CAR_BRAND_CODE", "    AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE ", DbDataType.VARCHAR);
            query.Sql("UPDATE_CONTROL_ID", "    AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID ", DbDataType.VARCHAR);
            query.Sql("ORDER_TYPE_ID", "    AND A.ORDER_TYPE_ID = @ORDER_TYPE_ID ", DbDataType.VARCHAR);
            query.Sql("ORDER_TYPE_BRAND_ID", "    AND A.ORDER_TYPE_BRAND_ID = @ORDER_TYPE_BRAND_ID ", DbDataType.VARCHAR);

            // The lookup runs on the same transaction as the write that follows, so both see the
            // same uncommitted state.
            DataTable dt = query.Query(dicParam, tran);

            int iResult = 0;
            // The UPDATE matches the link id, the order type and UPDATE_CONTROL_ID again. If the
            // row's token changes between this lookup and the update, zero rows are affected and
            // the check at the end throws. ORDER_TYPE_ID is only matched and never set, so a link
            // cannot move to another order type through this path.
            if (dt.Rows.Count > 0)// 如果存在品牌关系配置,修改
            {
                iResult = SqlQueryParser.Update(@"UPDATE T_VE_DB_ORDER_TYPE_BRAND A
                 SET A.CAR_BRAND_CODE    = @CAR_BRAND_CODE, /*品牌*/
                     A.MODIFIER          = @USER_ID, /*最后更新人员*/
                     A.LAST_UPDATED_DATE = SYSDATE ,/*最后更新时间*/
                     A.IS_ENABLE=@IS_ENABLE
               WHERE 1 = 1
                 AND A.ORDER_TYPE_BRAND_ID = @ORDER_TYPE_BRAND_ID
                 AND A.ORDER_TYPE_ID = @ORDER_TYPE_ID
                 AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID",
                  dicParam, tran, "CAR_BRAND_CODE", "USER_ID", "ORDER_TYPE_BRAND_ID", "ORDER_TYPE_ID", "UPDATE_CONTROL_ID", "IS_ENABLE");

            }
            else if (!dicParam.ContainsKey("ORDER_TYPE_BRAND_ID") || string.IsNullOrEmpty(dicParam["ORDER_TYPE_BRAND_ID"])) // 如果不存在,则新增
            {
                // No link row matched and none was named, so a new one is inserted (a named link
                // that no longer matches saves nothing: iResult stays 0). Both ORDER_TYPE_BRAND_ID
                // and UPDATE_CONTROL_ID come from SYS_GUID(), and USER_ID is written as both
                // creator and modifier.
                iResult = SqlQueryParser.Update(@"INSERT INTO T_VE_DB_ORDER_TYPE_BRAND A
                                                (A.CAR_BRAND_CODE, /*品牌*/
                                                A.MODIFIER, /*最后更新人员*/
                                                A.LAST_UPDATED_DATE, /*最后更新时间*/
                                                A.IS_ENABLE,
                                                A.ORDER_TYPE_BRAND_ID,
                                                A.ORDER_TYPE_ID,
                                                A.CREATOR,
                                                A.UPDATE_CONTROL_ID)
                                            VALUES
                                                (@CAR_BRAND_CODE,
                                                @USER_ID,
                                                SYSDATE,
                                                @IS_ENABLE,
                                                SYS_GUID(),
                                                @ORDER_TYPE_ID,
                                                @USER_ID,
                                                SYS_GUID()) ",
                     dicParam, tran, "CAR_BRAND_CODE", "USER_ID", "IS_ENABLE", "ORDER_TYPE_ID");
            }

            // This covers every branch. Zero affected rows means a stale UPDATE_CONTROL_ID on
            // update, a named link that no longer matches, or a failed insert, and the caller's
            // transaction should be rolled back.
            if (iResult <= 0)
            {
                throw new EVRILIO.Tools.ConcurrencyException("保存采购单与品牌关系失败！");
            }
        }

        /// <summary>
        /// 查询采购单与品牌关系设置
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicIn"></param>
        /// <returns></returns>
        public DataTable QueryPurOrderTypeOrder(DbTransaction tran, IDictionary<string, string> dicIn)
        {
            // A.IS_ENABLE = '1' keeps only enabled links, and the subquery holds only enabled
            // order types. Because the outer WHERE also demands B.IS_ENABLE = '1', a link whose
            // order type is missing or disabled is dropped, so the LEFT JOIN returns only the rows
            // an inner join would.
            EVRILIO.Tools.SqlQueryParser query = new SqlQueryParser();
            query.Sql(@"SELECT A.IS_ONLINE_STATUS,
                           A.IS_BATCH_STATUS,
                           A.ORDER_TYPE_BRAND_ID, /*采购单类型品牌关系设置ID*/
                           A.ORDER_TYPE_ID, /*采购单类型ID*/
                           B.ORDER_TYPE_NAME, /*采购单类型NAME*/
                           A.CAROUT_ORDER, /*自动出货确认顺序*/
                           A.CAR_BRAND_CODE, /*品牌*/
                           A.UPDATE_CONTROL_ID /*并发控制字段*/
                      FROM T_VE_DB_ORDER_TYPE_BRAND A
                      LEFT JOIN (SELECT *
                                   FROM T_VE_DB_ORDER_TYPE OT
                                  WHERE OT.IS_ENABLE = '1' ) B ON A.ORDER_TYPE_ID =
                                                                           B.ORDER_TYPE_ID
                                                                       AND A.IS_ENABLE = '1'
                                                                       AND B.IS_ENABLE = '1'
                     WHERE 1 = 1
                       AND A.IS_ENABLE = '1'
                       AND B.IS_ENABLE = '1'");



            query.Sql("CAR_BRAND_CODE", @" AND  A.CAR_BRAND_CODE=@CAR_BRAND_CODE  ", DbDataType.VARCHAR);
            // The ORDER BY is added after the brand filter. A new filter belongs before this call,
            // because a condition placed after ORDER BY would not be valid SQL.
            query.Sql(@"   ORDER BY A.CAROUT_ORDER");
            return query.Query(dicIn, tran);
        }

        /// <summary>
        /// 查询采购单与品牌关系设置批量
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicIn"></param>
        /// <returns></returns>
        public DataTable QueryPurOrderTypeOrderNotBitch(DbTransaction tran, IDictionary<string, string> dicIn)
        {
            SqlQueryParser query = new SqlQueryParser();
            // NVL turns null status flags into 0 in the output. The subquery keeps only order
            // types whose IS_BATCH_ORDER_TYPE is '1', and a null counts as 0, so it is not a batch
            // type. As in QueryPurOrderTypeOrder, the outer B.IS_ENABLE test drops links without a
            // matching type. Rows are sorted by DIS_ORDER instead of CAROUT_ORDER.
            query.Sql(@"SELECT NVL(A.IS_ONLINE_STATUS,0) IS_ONLINE_STATUS,
                           NVL(A.IS_BATCH_STATUS,0) IS_BATCH_STATUS,
                           A.ORDER_TYPE_BRAND_ID, /*采购单类型品牌关系设置ID*/
                           A.ORDER_TYPE_ID, /*采购单类型ID*/
                           B.ORDER_TYPE_NAME, /*采购单类型NAME*/
                           A.DIS_ORDER, /*自动出货确认顺序*/
                           A.CAR_BRAND_CODE, /*品牌*/
                           A.UPDATE_CONTROL_ID /*并发控制字段*/
                      FROM T_VE_DB_ORDER_TYPE_BRAND A
                      LEFT JOIN (SELECT *
                                   FROM T_VE_DB_ORDER_TYPE OT
                                  WHERE OT.IS_ENABLE = '1'
                                    AND NVL(OT.IS_BATCH_ORDER_TYPE,0)='1') B ON A.ORDER_TYPE_ID =
                                                                           B.ORDER_TYPE_ID
                                                                       AND A.IS_ENABLE = '1'
                                                                       AND B.IS_ENABLE = '1'
                     WHERE 1 = 1
                       AND A.IS_ENABLE = '1'
                       AND B.IS_ENABLE = '1'");



            query.Sql("CAR_BRAND_CODE", @" AND  A.CAR_BRAND_CODE=@CAR_BRAND_CODE  ", DbDataType.VARCHAR);
            query.Sql(@"   ORDER BY A.DIS_ORDER");
            return query.Query(dicIn, tran);
        }
        /// <summary>
        /// 修改采购单顺序表
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public void UpdatePurOrderTypeOrder(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            ////在操作之前将旧的配置保存到日志表中
            int LogInfo = SqlQueryParser.Update(@"   INSERT INTO  T_VE_DB_ORDER_TYPE_BRAND_LOG A 	/*采购单类型品牌关系设置表日志表*/
                                (
	                                A.ORDER_TYPE_BRAND_ID,
	                                A.ORDER_TYPE_ID,
	                                A.DIS_ORDER,
	                                A.CAROUT_ORDER,
	                                A.ISC,
	                                A.ISDIS,
	                                A.ISCAROUT,
	                                A.REMARK,
	                                A.ISOUT,
	                                A.IS_ONLINE_STATUS,
	                                A.IS_BATCH_STATUS,
	                                A.CAR_BRAND_CODE,
	                                A.REJECT_SET,
	                                A.STORE_CASH_DLR_SET,
	                                A.CREATOR,
	                                A.CREATED_DATE,
	                                A.MODIFIER,
	                                A.LAST_UPDATED_DATE,
	                                A.IS_ENABLE,
	                                A.SDP_USER_ID,
	                                A.SDP_ORG_ID,
	                                A.UPDATE_CONTROL_ID
                                )
                  
                                SELECT 	  SYS_GUID(),	/*采购单类型品牌关系设置ID*/
	                                A.ORDER_TYPE_ID,	/*采购单类型ID*/
	                                A.DIS_ORDER,	/*批次分配顺序*/
	                                A.CAROUT_ORDER,	/*自动出货确认顺序*/
	                                A.ISC,	/*是否配车解除*/
	                                A.ISDIS,	/*是否分配*/
	                                A.ISCAROUT,	/*是否出货确认*/
	                                A.REMARK,	/*备注*/
	                                A.ISOUT,	/*是否自动出货*/
	                                A.IS_ONLINE_STATUS,	/*是否参与实时分配*/
	                                A.IS_BATCH_STATUS,	/*是否参与批次分配*/
	                                A.CAR_BRAND_CODE,	/*品牌编码*/
	                                A.REJECT_SET,	/*车型分配模式切换采购单驳回设置*/
	                                A.STORE_CASH_DLR_SET,	/*仓库资金专营店设置*/
	                                A.CREATOR,	/*创建人*/
	                                A.CREATED_DATE,	/*创建时间*/
                                        @USER_ID ,	/*最后更新人员*/
	                                SYSDATE,	/*最后更新时间*/
	                                A.IS_ENABLE,	/*是否可用*/
	                                A.SDP_USER_ID,	/*SDP用户ID*/
	                                A.SDP_ORG_ID,	/*SDP组织ID*/
	                                A.UPDATE_CONTROL_ID	/*并发控制字段*/
                                FROM  T_VE_DB_ORDER_TYPE_BRAND A 	

                                WHERE  A.ORDER_TYPE_BRAND_ID =@ORDER_TYPE_BRAND_ID  
                            AND A.UPDATE_CONTROL_ID =@UPDATE_CONTROL_ID ",
                                dicParam, tran, "USER_ID", "ORDER_TYPE_BRAND_ID", "UPDATE_CONTROL_ID");
            // The snapshot insert copies the current row selected by link id and token, and it
            // runs before the update, so the log holds the old CAROUT_ORDER. The copy gets a new
            // SYS_GUID id and keeps the row's UPDATE_CONTROL_ID, with MODIFIER set to USER_ID and
            // LAST_UPDATED_DATE set to SYSDATE. Zero copied rows means no row has that id and
            // token, and the throw means the update is never attempted.
            if (LogInfo == 0)
            {
                throw new EVRILIO.Tools.ConcurrencyException("记录保存采购单与品牌关系日志失败！");
            }
            //修改个性化配置中数据
            int i = SqlQueryParser.Update(@"  UPDATE  T_VE_DB_ORDER_TYPE_BRAND A 	/**/
          SET   
           A.CAROUT_ORDER=@CAROUT_ORDER,	/*自动出货确认顺序*/
           A.MODIFIER=@USER_ID,	        /*最后更新人员*/
           A.LAST_UPDATED_DATE=SYSDATE	    /*最后更新时间*/
          WHERE   A.IS_ENABLE ='1' AND  A.ORDER_TYPE_BRAND_ID=@ORDER_TYPE_BRAND_ID AND A.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID	
          AND A.CAR_BRAND_CODE=@CAR_BRAND_CODE"
                , dicParam, tran, "CAROUT_ORDER", "USER_ID", "ORDER_TYPE_BRAND_ID", "UPDATE_CONTROL_ID", "CAR_BRAND_CODE");

            // The update also demands IS_ENABLE = '1' and a matching CAR_BRAND_CODE, which the
            // snapshot did not check. A disabled row or a brand mismatch can therefore be logged
            // and then fail here. Only CAROUT_ORDER, MODIFIER and LAST_UPDATED_DATE change. The
            // log row was written on the same transaction, so a rollback by the caller discards it
            // too.
            if (i == 0)
            {
                throw new EVRILIO.Tools.ConcurrencyException("保存采购单类型顺序失败！");
            }
        }
        /// <summary>
        /// 品牌与采购单类型管理查询
        /// </summary>
        /// <param name="dicParam"></param>
        public DataTable QueryPurOrderBrand(IDictionary<string, string> dicParam)
        {
            // The inner select pairs every enabled brand with every enabled order type, because
            // the comma join has no condition: 2 brands and 3 types give 6 rows. The (+) on both
            // keys outer-joins the link table, so a pair with no link still appears, with null
            // link id and token, IS_ENABLE shown as '0', and IS_ENABLE_NAME shown as 停用.
            SqlQueryParser query = new SqlQueryParser();
            query.Sql(@"SELECT A.CAR_BRAND_CN, /*品牌名称*/
                               A.CAR_BRAND_CODE, /*品牌编码*/
                               A.ORDER_TYPE_ID, /*采购单类型ID*/
                               A.ORDER_TYPE_NAME, /*采购单类型*/
                               B.ORDER_TYPE_BRAND_ID, /*采购单类型品牌关系设置ID*/
                               nvl(B.IS_ENABLE,'0') AS IS_ENABLE, /*是否可用*/
                               DECODE(B.IS_ENABLE, '1', '启用', '0', '停用', '停用') IS_ENABLE_NAME, /*是否可用名*/
                               B.UPDATE_CONTROL_ID /*并发控制字段*/
                          FROM (SELECT CB.CAR_BRAND_CN,
                                       CB.CAR_BRAND_CODE,
                                       OT.ORDER_TYPE_ID,
                                       OT.ORDER_TYPE_NAME
                                  FROM T_MDM_CAR_BRAND CB, T_VE_DB_ORDER_TYPE OT
                                 WHERE CB.IS_ENABLE = '1'
                                   AND OT.IS_ENABLE = '1') A,
                               T_VE_DB_ORDER_TYPE_BRAND B
                         WHERE A.CAR_BRAND_CODE = B.CAR_BRAND_CODE(+)
                           AND A.ORDER_TYPE_ID = B.ORDER_TYPE_ID(+) 
                        ");
            query.Sql("CAR_BRAND_CODE", "    AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE /*品牌编码*/", DbDataType.VARCHAR);
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
            {
                // The checked list is pasted into the SQL text as written, not bound as a
                // parameter. For example "'BR1','BR2'" becomes IN ('BR1','BR2' ), while a bare
                // item such as 101 goes in unquoted.
                query.Sql("     AND A.CAR_BRAND_CODE  IN (" + CheckInList(dicParam["CAR_BRAND_CODE_LIST"], "CAR_BRAND_CODE_LIST") + " )  ");
            }
            if (dicParam.ContainsKey("ORDER_TYPE_IDS") && !string.IsNullOrEmpty(dicParam["ORDER_TYPE_IDS"]))
            {
                query.Sql("    AND A.ORDER_TYPE_ID IN (" + CheckInList(dicParam["ORDER_TYPE_IDS"].ToString(), "ORDER_TYPE_IDS") + ") /*采购单类型ID*/");
            }
            // This filter compares the raw B.IS_ENABLE, not the NVL value that is shown. A pair
            // with no link row has a null here, so asking for '0' returns only links stored as
            // '0', not the unlinked pairs that display '0'.
            query.Sql("IS_ENABLE", "    AND B.IS_ENABLE = @IS_ENABLE /*是否可用*/", DbDataType.VARCHAR);
            query.Sql(@" ORDER BY A.CAR_BRAND_CODE
                        ");

            // Unlike the other reads, this one runs without a transaction, so it does not see
            // uncommitted writes from the caller's transaction.
            return query.Query(dicParam);
        }
        /// <summary>
        /// 修改采购单类型优先级设置
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int UpdateOrderTypeOrder(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // 修改个性化配置中数据
            int i = SqlQueryParser.Update(@"UPDATE T_VE_DB_ORDER_TYPE_BRAND D
                 SET D.IS_ONLINE_STATUS  = @IS_ONLINE_STATUS,
                     D.IS_BATCH_STATUS   = @IS_BATCH_STATUS,
                     D.DIS_ORDER      = @DIS_ORDER,
                     D.MODIFIER          = @USER_ID,
                     D.LAST_UPDATED_DATE = SYSDATE
               WHERE D.IS_ENABLE = '1'
                 AND D.ORDER_TYPE_BRAND_ID = @ORDER_TYPE_BRAND_ID
                 AND D.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                 AND D.CAR_BRAND_CODE = @CAR_BRAND_CODE", dicParam
      , tran, "IS_ONLINE_STATUS", "IS_BATCH_STATUS",
      "DIS_ORDER", "USER_ID", "ORDER_TYPE_BRAND_ID", "UPDATE_CONTROL_ID", "CAR_BRAND_CODE");
            // Returns the affected row count without throwing. The count is 0 when the link id or
            // token is stale, when the row is disabled, or when the brand differs, so the caller
            // must check the count and roll back itself, unlike UpdatePurOrderTypeOrder.
            return i;
        }
        /// <summary>
        /// 插入采购单顺序修改日志
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        public int INSERTPurOrderLog(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // All values come from the dictionary and are not copied from the link table. Both
            // ORDER_TYPE_BRAND_ID and UPDATE_CONTROL_ID are fresh SYS_GUID() values, so the log
            // row carries no key of the link it records. IS_ENABLE is fixed to '1', USER_ID fills
            // both CREATOR and MODIFIER, and both dates are SYSDATE.
            int i = SqlQueryParser.Update(@"INSERT INTO T_VE_DB_ORDER_TYPE_BRAND_LOG
                (ORDER_TYPE_BRAND_ID,
                 ORDER_TYPE_ID,
                 DIS_ORDER,
                 IS_ONLINE_STATUS,
                 IS_BATCH_STATUS,
                 CAR_BRAND_CODE,
                 CREATOR,
                 CREATED_DATE,
                 MODIFIER,
                 LAST_UPDATED_DATE,
                 IS_ENABLE,
                 UPDATE_CONTROL_ID)
              VALUES
                (SYS_GUID(),
                 @ORDER_TYPE_ID,
                 @DIS_ORDER,
                 @IS_ONLINE_STATUS,
                 @IS_BATCH_STATUS,
                 @CAR_BRAND_CODE,
                 @USER_ID,
                 SYSDATE,
                 @USER_ID,
                 SYSDATE,
                 '1',
                 SYS_GUID())", dicParam
           , tran, "ORDER_TYPE_ID",
           "DIS_ORDER", "IS_ONLINE_STATUS", "IS_BATCH_STATUS", "CAR_BRAND_CODE",
           "USER_ID");
            // Returns the inserted row count (one on success) and leaves failure handling to the
            // caller.
            return i;
        }

        /// <summary>
        /// 查询采购单优先级设置
        /// </summary>
        /// <param name="dicParam"></param>
        public DataTable QueryPurOrder(IDictionary<string, string> dicParam)
        {
            SqlQueryParser query = new SqlQueryParser();
            // Only the brand key carries (+). The ORDER_TYPE_ID join and B.IS_ENABLE = '1' have no
            // (+), so pairs without an enabled link are removed and this behaves as an inner join.
            // As a result IS_ENABLE_NAME here is always 启用, and an IS_ENABLE filter of '0' returns
            // no rows.
            query.Sql(@"SELECT A.CAR_BRAND_CN, /*品牌名称*/
                               A.CAR_BRAND_CODE, /*品牌编码*/
                               A.ORDER_TYPE_ID, /*采购单类型ID*/
                               A.ORDER_TYPE_NAME, /*采购单类型*/
                               B.ORDER_TYPE_BRAND_ID, /*采购单类型品牌关系设置ID*/
                               B.IS_ENABLE, /*是否可用*/
                               DECODE(B.IS_ENABLE, '1', '启用', '0', '停用', '') IS_ENABLE_NAME, /*是否可用名*/
                               B.UPDATE_CONTROL_ID /*并发控制字段*/
                          FROM (SELECT CB.CAR_BRAND_CN,
                                       CB.CAR_BRAND_CODE,
                                       OT.ORDER_TYPE_ID,
                                       OT.ORDER_TYPE_NAME
                                  FROM T_MDM_CAR_BRAND CB, T_VE_DB_ORDER_TYPE OT
                                 WHERE CB.IS_ENABLE = '1'
                                   AND OT.IS_ENABLE = '1') A,
                               T_VE_DB_ORDER_TYPE_BRAND B
                         WHERE A.CAR_BRAND_CODE = B.CAR_BRAND_CODE(+)
                           AND A.ORDER_TYPE_ID = B.ORDER_TYPE_ID    AND B.IS_ENABLE='1' 
                        ");
            query.Sql("CAR_BRAND_CODE", "    AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE /*品牌编码*/", DbDataType.VARCHAR);
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
            {
                // The same checked, concatenated IN list as in the other QueryPurOrderBrand
                // overload, so the same quoting rules apply.
                query.Sql("     AND A.CAR_BRAND_CODE  IN (" + CheckInList(dicParam["CAR_BRAND_CODE_LIST"], "CAR_BRAND_CODE_LIST") + " )  ");
            }
            if (dicParam.ContainsKey("ORDER_TYPE_IDS") && !string.IsNullOrEmpty(dicParam["ORDER_TYPE_IDS"]))
            {
                query.Sql("    AND A.ORDER_TYPE_ID IN (" + CheckInList(dicParam["ORDER_TYPE_IDS"].ToString(), "ORDER_TYPE_IDS") + ") /*采购单类型ID*/");
            }
            query.Sql("IS_ENABLE", "    AND B.IS_ENABLE = @IS_ENABLE /*是否可用*/", DbDataType.VARCHAR);
            query.Sql(@" ORDER BY A.CAR_BRAND_CODE
                        ");

            return query.Query(dicParam);
        }

        private readonly string strSqlPre = "CYVATRA/整车管理/基础数据/采购类/品牌相关/";
        /// <summary>
        /// 查询品牌与采购单类型
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryBrandOrderType(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            SqlQueryParser query = new SqlQueryParser();
            // Joins enabled brands and enabled order types to their links with plain equality, so
            // only existing links come back, whether they are enabled or disabled.
            query.Sql(@"                          SELECT CB.CAR_BRAND_CN, /*品牌名称*/
                                                         CB.CAR_BRAND_CODE, /*品牌编码*/
                                                         OT.ORDER_TYPE_ID, /*采购单类型ID*/
                                                         OT.ORDER_TYPE_NAME, /*采购单类型*/
                                                         B.ORDER_TYPE_BRAND_ID, /*采购单类型品牌关系设置ID*/
                                                         B.IS_ENABLE, /*是否可用*/
                                                         DECODE(B.IS_ENABLE,
                                                                '1',
                                                                '启用',
                                                                '0',
                                                                '停用',
                                                                '') IS_ENABLE_NAME, /*是否可用名*/
                                                         B.UPDATE_CONTROL_ID /*并发控制字段*/
                                                    FROM T_MDM_CAR_BRAND          CB,
                                                         T_VE_DB_ORDER_TYPE       OT,
                                                         T_VE_DB_ORDER_TYPE_BRAND B
                                                   WHERE CB.IS_ENABLE = '1'
                                                     AND OT.IS_ENABLE = '1'
                                                     AND CB.CAR_BRAND_CODE = B.CAR_BRAND_CODE
                                                     AND OT.ORDER_TYPE_ID = B.ORDER_TYPE_ID
                        ");
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
            {
                // When a brand list is given, the condition text comes from StringHelper and the
                // single CAR_BRAND_CODE fragment is skipped, so the two filters are never
                // combined.
                query.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_BRAND_CODE_LIST"], "B.CAR_BRAND_CODE", 600));
            }
            else
            {
                query.Sql("CAR_BRAND_CODE", @"                             AND B.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.VARCHAR);
            }
            
            // Runs on the caller's transaction and returns each link's UPDATE_CONTROL_ID for later
            // writes.
            return query.Query(dicParam, tran);
        }

        /// <summary>
        /// 查询品牌采购单启用子表数据
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryBrandOrderTypeEnable(DbTransaction tran, IDictionary<string, string> dicParam)
        { 
            SqlQueryParser query = new SqlQueryParser();
            // This is the same join as QueryBrandOrderType plus B.IS_ENABLE = '1', so disabled
            // links are left out and IS_ENABLE_NAME is always 启用. It offers no brand-list option.
            query.Sql(@"                          SELECT CB.CAR_BRAND_CN, /*品牌名称*/
                                                         CB.CAR_BRAND_CODE, /*品牌编码*/
                                                         OT.ORDER_TYPE_ID, /*采购单类型ID*/
                                                         OT.ORDER_TYPE_NAME, /*采购单类型*/
                                                         B.ORDER_TYPE_BRAND_ID, /*采购单类型品牌关系设置ID*/
                                                         B.IS_ENABLE, /*是否可用*/
                                                         DECODE(B.IS_ENABLE,
                                                                '1',
                                                                '启用',
                                                                '0',
                                                                '停用',
                                                                '') IS_ENABLE_NAME, /*是否可用名*/
                                                         B.UPDATE_CONTROL_ID /*并发控制字段*/
                                                    FROM T_MDM_CAR_BRAND          CB,
                                                         T_VE_DB_ORDER_TYPE       OT,
                                                         T_VE_DB_ORDER_TYPE_BRAND B
                                                   WHERE CB.IS_ENABLE = '1'
                                                     AND OT.IS_ENABLE = '1'
                                                     AND B.IS_ENABLE='1'
                                                     AND CB.CAR_BRAND_CODE = B.CAR_BRAND_CODE
                                                     AND OT.ORDER_TYPE_ID = B.ORDER_TYPE_ID
                        ");
            // The single-brand condition is the only optional filter here.
            query.Sql("CAR_BRAND_CODE", @"                             AND B.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.VARCHAR);

            return query.Query(dicParam, tran);
        }
    }
}
