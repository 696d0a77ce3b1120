/*
 * Reads and saves the per-brand purchase-order rejection setting held on order-type/brand rows
 * whose order type and brand link are both enabled. The query joins each brand row to its order
 * type. It returns REJECT_SET with 0 in place of null, plus the UPDATE_CONTROL_ID a caller must
 * send back when saving. The save walks a supplied table row by row inside the caller's
 * transaction: it checks the row, copies the current database row into the log table, then updates
 * REJECT_SET and replaces the control value. Both statements match on ID and control value
 * together, so a row changed since it was read makes the save throw a ConcurrencyException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    /// <summary>
    /// 类名：DCartypeAssignRejectSet
    /// 描述：车型分配模式切换采购单驳回设置Dal实现
    /// </summary>
    public class DCartypeAssignRejectSet
    {
        /// <summary>
        /// 查询车型分配模式切换采购单驳回设置
        /// </summary>
        /// <param name="tran">事务处理</param>
        /// <param name="dicData">查询条件</param>
        /// <returns>车型分配模式切换采购单驳回设置</returns>
        public DataTable QueryCartypeAssignRejectSet(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // A null or empty brand code is rejected before any SQL is built, so the conditional
            // brand filter appended below always has a non-empty value to bind.
            if (string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"]))
            {
                throw new DataAccessException("传入参数CAR_BRAND_CODE为空！");
            }
            System.Data.DataTable dataTable = null;

            SqlQueryParser p = new SqlQueryParser();
            p.Sql(@"SELECT A.ORDER_TYPE_BRAND_ID /*采购单类型品牌关系设置ID*/,
                         A.ORDER_TYPE_ID /*采购单类型ID*/,
                         A.CAR_BRAND_CODE /*品牌编码*/,
                         NVL(A.REJECT_SET,0) REJECT_SET /*车型分配模式切换采购单驳回设置*/,
                         A.UPDATE_CONTROL_ID /*并发控制字段*/,
                         B.ORDER_TYPE_NAME /*采购单类型名称*/
                    FROM T_VE_DB_ORDER_TYPE_BRAND A
                   INNER JOIN T_VE_DB_ORDER_TYPE B ON A.ORDER_TYPE_ID = B.ORDER_TYPE_ID
                                                  AND A.IS_ENABLE = '1'
                                                  AND B.IS_ENABLE = '1'
                   WHERE 1 = 1 ");

            /*参数中存在的查询条件，才会查询*/
            p.Sql("CAR_BRAND_CODE", @" AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            dataTable = p.Query(dicData, tran);
            return dataTable;
        }

        /// <summary>
        /// 保存车型分配模式切换采购单驳回设置
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicData">数据列表</param>
        public void SaveCartypeAssignRejectSet(DbTransaction tran, IDictionary<string, object> dicData)
        {
            // Casting a null entry gives null, which the next check turns into a
            // DataAccessException, as it does for a table with zero rows; an entry of another type
            // fails at the cast itself.
            System.Data.DataTable data = (System.Data.DataTable)dicData["CartypeAssignRejectSet"];
            if (data == null || data.Rows.Count == 0)
            {
                throw new DataAccessException("没有传入车型分配模式切换采购单驳回设置数据！");
            }
            IDictionary<string, string> dicInput = dicData.DicConstructWithChange();
            // USER_ID is bound by both statements: as MODIFIER in the log insert and in the
            // update.
            dicInput["USER_ID"] = dicData["USER_ID"].ToString();

            int inLoop = 0;
            int inResult;

            foreach (DataRow row in data.Rows)
            {
                // ToString turns a DBNull cell into an empty string, so a missing value in any of
                // these three columns is caught by the checks below instead of reaching the
                // database.
                dicInput["ORDER_TYPE_BRAND_ID"] = row["ORDER_TYPE_BRAND_ID"].ToString();
                dicInput["REJECT_SET"] = row["REJECT_SET"].ToString();
                dicInput["UPDATE_CONTROL_ID"] = row["UPDATE_CONTROL_ID"].ToString();
                if (String.IsNullOrEmpty(dicInput["REJECT_SET"]))
                {
                    throw new DataAccessException("传入车型分配模式切换采购单驳回设置状态为空！");
                }
                if (String.IsNullOrEmpty(dicInput["ORDER_TYPE_BRAND_ID"]))
                {
                    throw new DataAccessException("传入采购单类型为空！");
                }
                if (String.IsNullOrEmpty(dicInput["UPDATE_CONTROL_ID"]))
                {
                    throw new DataAccessException("传入并发控制字段为空！");
                }
                #region 记录更新日志
                // The log copies the row as it stands before the update, keeping the old
                // REJECT_SET and old control value, with a fresh SYS_GUID as its own key and the
                // saving user and current time as modifier and update time. It has to run before
                // the update, because afterwards the control value has changed and this SELECT
                // would match nothing.
                string logSql = @"INSERT INTO  T_VE_DB_ORDER_TYPE_BRAND_LOG A 	 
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
                                SELECT 	 SYS_GUID(),	/*采购单类型品牌关系设置ID*/
	                                ORDER_TYPE_ID,	/*采购单类型ID*/
	                                DIS_ORDER,	/*批次分配顺序*/
	                                CAROUT_ORDER,	/*自动出货确认顺序*/
	                                ISC,	/*是否配车解除*/
	                                ISDIS,	/*是否分配*/
	                                ISCAROUT,	/*是否出货确认*/
	                                REMARK,	/*备注*/
	                                ISOUT,	/*是否自动出货*/
	                                IS_ONLINE_STATUS,	/*是否参与实时分配*/
	                                IS_BATCH_STATUS,	/*是否参与批次分配*/
	                                CAR_BRAND_CODE,	/*品牌编码*/
	                                REJECT_SET,	/*车型分配模式切换采购单驳回设置*/
	                                STORE_CASH_DLR_SET,	/*仓库资金专营店设置*/
	                                CREATOR,	/*创建人*/
	                                CREATED_DATE,	/*创建时间*/
                                        @USER_ID,	/*最后更新人员*/
	                                        SYSDATE,	/*最后更新时间*/
	                                IS_ENABLE,	/*是否可用*/
	
	                                SDP_USER_ID,	/*SDP用户ID*/
	                                SDP_ORG_ID,	/*SDP组织ID*/
	                                UPDATE_CONTROL_ID	/*并发控制字段*/
                                FROM  T_VE_DB_ORDER_TYPE_BRAND  	/*采购单类型品牌关系设置表*/
                                        WHERE 1=1 
                                            AND ORDER_TYPE_BRAND_ID=@ORDER_TYPE_BRAND_ID 
                                            AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID ";
                // Zero inserted rows means no row has this ID with this control value, i.e. it was
                // changed or removed after the caller read it, so the save stops before this row
                // is updated.
                if (!(SqlQueryParser.Update(logSql, dicInput, tran, "USER_ID", "ORDER_TYPE_BRAND_ID", "UPDATE_CONTROL_ID") > 0))
                {
                    throw new ConcurrencyException("记录车型分配模式切换采购单驳回设置日志失败！");
                }
                #endregion

                // The update keeps the row's ORDER_TYPE_BRAND_ID and gives it a new
                // UPDATE_CONTROL_ID. After a save, callers holding the old control value can no
                // longer match this row and must query again.
                string sql = @"UPDATE T_VE_DB_ORDER_TYPE_BRAND SET 
                                                   REJECT_SET= @REJECT_SET /*车型分配模式切换采购单驳回设置*/,
                                                   MODIFIER= @USER_ID /*最后更新人员*/,
                                                   LAST_UPDATED_DATE= SYSDATE /*最后更新时间*/,
                                                   UPDATE_CONTROL_ID= SYS_GUID() /*并发控制字段*/
                                               WHERE 1=1 
                                                   AND ORDER_TYPE_BRAND_ID=@ORDER_TYPE_BRAND_ID 
                                                   AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID ";


                // The ID and control value that matched the log insert are used again, so within
                // the transaction this normally affects one row; zero means the row no longer
                // matches.
                inResult = SqlQueryParser.Update(sql, dicInput, tran, "REJECT_SET", "USER_ID", "ORDER_TYPE_BRAND_ID", "UPDATE_CONTROL_ID");

                if (!(inResult > 0))
                {
                    // Earlier rows have already been logged and updated through tran: with three
                    // rows and a stale control value on the second, row one is already written
                    // when this throws, and undoing it rests on the caller rolling back tran.
                    throw new ConcurrencyException("保存车型分配模式切换采购单驳回设置失败！");
                }

                // Counts rows that finished both statements; every failure above throws before
                // this point.
                inLoop = inLoop + 1;
            }

            if (inLoop != data.Rows.Count)
            {
                throw new DataAccessException("保存失败！");
            }
        }
        #region 编码标识
        private string SQLpath = "CYVATRA/整车管理/基础数据/车型分配模式切换采购单驳回设置/";
		#endregion
	}
}
