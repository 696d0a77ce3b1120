/*
 * Reads warehouse records for dealers and the main plant, and saves a warehouse's per-brand hide
 * and transfer flags. Each query method builds one SQL statement with SqlQueryParser and returns
 * the DataTable from Query. That statement is a fixed SELECT ending in WHERE 1 = 1, followed by
 * AND fragments, each tied to the dictionary key whose value it binds. The save method validates
 * its dictionary, normalises one flag in place and runs an optimistic-concurrency UPDATE. The
 * methods share no state: each query creates its own parser, and all but QueryDlrCanUseStore run
 * inside the caller's transaction.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    /// <summary>
    /// 主机厂仓库—查询—明细查询|下拉框
    /// </summary>
    public class DHostStore
    {
        private readonly string SQLPATH = "CYVATRA/整车管理/基础数据/主机厂仓库/";

        /// <summary>
        ///  获取主机厂仓库信息
        /// </summary>
        /// <param name="tran">事物对象</param>
        /// <param name="dicParameter">参数列表</param>
        /// <returns>表信息</returns>
        public DataTable QueryHostStockHouseInfo(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            #region 前台校验

            // Validation runs only when a dictionary is given, so a null dictionary skips the
            // DLR_ID check and goes straight to Query.
            if (dicParameter != null)
            {
                if (!dicParameter.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParameter["DLR_ID"]))
                {
                    throw new DataAccessException("参数DLR_ID不能为空");
                }
            }
            #endregion

            SqlQueryParser sqlQuery = new SqlQueryParser();
            // The DECODE for IS_ENABLE_NAME turns '1' into 启用 and every other value, null
            // included, into 停用. The trailing WHERE 1 = 1 lets each filter below begin with AND.
            sqlQuery.Sql(@"SELECT A.CAR_STOCK_HOUSE_ID, /*整车仓库ID*/
                               A.CAR_HOUSE_CODE, /*车辆仓库编码*/
                               A.CAR_HOUSE_NAME, /*车辆仓库名称*/
                               A.CAR_HOUSE_ADDR, /*仓库地址描述*/
                               A.CAR_HOUSE_TEL, /*仓库电话*/
                               A.CAR_HOUSE_FAX, /*仓库传真*/
                               A.CAR_HOUSE_MANAGER, /*仓库管理者*/
                               A.ANSWER_CODE, /*ANSWER仓库编码*/
                               A.COMPANY_CODE, /*二级网店编码或者协议单位编码*/
                               A.CAR_HOUSE_TYPE, /*仓库类型  201601 本店仓库；（二网的仓库也是他自己的“本店仓库”）2 协议单位仓库（包括调拨网点仓库）；3 主机厂仓库；*/
                               A.REMARK, /*备注*/
                               A.CAR_STORE_USE, /*仓库用途*/
                               A.CAR_STORE_CLASS, /*仓库类别*/
                               A.DLR_ID, /*专营店ID*/
                               A.IS_DEFAULT_ADDR, /*是否默认搬入地*/
                               A.IS_ENABLE, /*是否可用*/
                               DECODE(A.IS_ENABLE, '1', '启用', '停用') IS_ENABLE_NAME, /*是否可用*/
                               A.UPDATE_CONTROL_ID /*并发控制字段*/
                          FROM T_VE_DB_CAR_STOCK_HOUSE A /*整车仓库*/
                         WHERE 1 = 1 ");

            // Each filter pairs a dictionary key with an AND fragment whose @ parameter has the
            // same name, typed VarChar.
            sqlQuery.Sql(@"CAR_STOCK_HOUSE_ID", "   AND A.CAR_STOCK_HOUSE_ID = @CAR_STOCK_HOUSE_ID", DbDataType.VarChar);
            sqlQuery.Sql(@"CAR_HOUSE_NAME", "   AND A.CAR_HOUSE_NAME = @CAR_HOUSE_NAME", DbDataType.VarChar);
            sqlQuery.Sql(@"IS_ENABLE", "   AND A.IS_ENABLE = @IS_ENABLE", DbDataType.VarChar);
            sqlQuery.Sql(@"DLR_ID", "   AND A.DLR_ID = @DLR_ID", DbDataType.VarChar);
            // Here the key DLR_STOCK_PRIORITY carries a dealer ID, not a priority. It keeps only
            // houses listed in an enabled row of the priority table for that dealer, e.g.
            // DLR_STOCK_PRIORITY = D1 returns houses with a priority row for D1 whose IS_ENABLE is
            // '1'.
            sqlQuery.Sql(@"DLR_STOCK_PRIORITY", " AND A.CAR_STOCK_HOUSE_ID IN (SELECT SP.CAR_STOCK_HOUSE_ID FROM T_VE_DB_CAR_STOCK_PRIORITY SP WHERE SP.IS_ENABLE = '1' AND SP.DLR_ID = @DLR_STOCK_PRIORITY)", DbDataType.VarChar);

            return sqlQuery.Query(dicParameter, tran);
        }

        /// <summary>
        ///  获取自由仓库信息
        /// </summary>
        /// <param name="tran">事物对象</param>
        /// <param name="dicParameter">参数列表</param>
        /// <returns>表信息</returns>
        public DataTable QueryFreeStockHouseInfo(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            #region 前台校验

            // Unlike the method above, this one requires CAR_STOCK_HOUSE_ID, which the first
            // fragment below binds; again a null dictionary bypasses the check.
            if (dicParameter != null)
            {
                if (!dicParameter.ContainsKey("CAR_STOCK_HOUSE_ID") || string.IsNullOrEmpty(dicParameter["CAR_STOCK_HOUSE_ID"]))
                {
                    throw new DataAccessException("参数CAR_STOCK_HOUSE_ID不能为空");
                }
            }
            #endregion

            SqlQueryParser sqlQuery = new SqlQueryParser();
            // NVL reports a missing MATCHING_BOARD_NUM as 0, so every enabled row returned carries
            // a number.
            sqlQuery.Sql(@"SELECT HM.CITY_HOUSE_M_ID,
                  HM.CITY_DLR_GROUP_NAME,
                  NVL(HM.MATCHING_BOARD_NUM,0) MATCHING_BOARD_NUM
             FROM T_VE_DB_CITY_HOUSE_M HM
            WHERE 1 = 1
              AND HM.IS_ENABLE = '1'  
             ");

            sqlQuery.Sql(@"CAR_STOCK_HOUSE_ID", " AND HM.CAR_STOCK_HOUSE_ID = @CAR_STOCK_HOUSE_ID", DbDataType.VarChar);
            sqlQuery.Sql(@"CITY_HOUSE_M_ID", "   AND HM.CITY_HOUSE_M_ID = @CITY_HOUSE_M_ID ", DbDataType.VarChar);

            return sqlQuery.Query(dicParameter, tran);
        }

        /// <summary>
        /// 查询经销商的可发车仓库
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryDlrCanUseStore(IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlQuery = new SqlQueryParser();
            // The first UNION branch yields one fixed row with code '0', so the list has that
            // generic entry even when the dealer has no priority rows. UNION also removes
            // duplicate rows across both branches.
            sqlQuery.Sql(@"        SELECT '0' AS CODE /*仓库编码*/,
                                       '可发车仓库' AS NAME /*仓库名称*/,
                                       '0' PRIORITY /*优先级*/
                                  FROM DUAL
                                UNION
                                SELECT B.ANSWER_CODE AS CODE /*仓库编码*/,
                                       B.CAR_HOUSE_NAME AS NAME /*仓库名称*/,
                                       A.PRIORITY /*优先级*/
                                  FROM T_VE_DB_CAR_STOCK_HOUSE B, T_VE_DB_CAR_STOCK_PRIORITY A
                                 WHERE B.CAR_STOCK_HOUSE_ID = A.CAR_STOCK_HOUSE_ID
                        ");
            // These optional filters and the IS_ENABLE conditions below follow the second SELECT's
            // WHERE, so they restrict only the joined rows and never the fixed row.
            sqlQuery.Sql("PV_DLR_ID", "           AND B.DLR_ID = @PV_DLR_ID", DbDataType.VarChar);
            sqlQuery.Sql("DLR_ID", "           AND A.DLR_ID = @DLR_ID", DbDataType.VarChar);
            sqlQuery.Sql("CAR_BRAND_CODE", "           AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.VarChar);
            // ORDER BY PRIORITY sorts the combined result of both UNION branches, not just the
            // joined rows.
            sqlQuery.Sql(@"           AND B.IS_ENABLE = '1'
                                   AND A.IS_ENABLE = '1'
                                   AND A.STORE_SHOW_STATUS = '1'
                                 ORDER BY PRIORITY
                        ");

            // No transaction is used here; the cast tells the compiler which Query overload to
            // call with null.
            return sqlQuery.Query(dicParam, (DbTransaction)null);
        }

        /// <summary>
        ///  获取主机厂仓库信息
        /// </summary>
        /// <param name="tran">事物对象</param>
        /// <param name="dicParam">参数列表</param>
        /// <returns>表信息</returns>
        public DataTable QueryHostStockHouseInfoSet(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            #region 前台校验

            // DLR_ID is always overwritten with StaticConstant.MAIN_ID, so any dealer the caller
            // passed is ignored and only warehouses of that ID are returned.
            dicParam["DLR_ID"] = StaticConstant.MAIN_ID;

            if (dicParam != null)
            {
                // CAR_BRAND_CODE is required because it feeds the brand filter below.
                if (!dicParam.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
                {
                    throw new DataAccessException("参数CAR_BRAND_CODE不能为空");
                }
            }
            #endregion

            SqlQueryParser sqlQuery = new SqlQueryParser();

            // C is inner-joined on B.CAR_BRAND_CODE, and A.IS_ENABLE sits inside the left-join
            // condition. A house with no enabled brand link, or one that is itself disabled,
            // therefore gets a null B and is dropped, so only enabled houses with a link appear.
            // UPDATE_CONTROL_ID comes from B, the relation row SaveCarStockHouseSet updates.
            sqlQuery.Sql(@"          SELECT A.CAR_STOCK_HOUSE_ID,
                               A.CAR_HOUSE_CODE,
                               A.CAR_HOUSE_NAME,
                               A.CAR_HOUSE_ADDR,
                               A.CAR_HOUSE_TEL,
                               A.CAR_HOUSE_FAX,
                               A.CAR_HOUSE_MANAGER,
                               A.ANSWER_CODE,
                               DECODE(A.IS_ENABLE, '1', '启用', '0', '停用') IS_ENABLE,
                               A.REMARK,
                               B.CAR_BRAND_CODE,
                               C.CAR_BRAND_CN,
                               B.IS_HIDDEN,
                               DECODE(IS_HIDDEN, '1', '显示', '0', '隐藏') IS_HIDDEN_NAME,
                               B.DF_CHANGE_STORE,
                               B.CAR_STOCK_BRAND_RF_ID,
                               TO_CHAR(A.CREATED_DATE,'YYYY-MM-DD') AS CREATED_DATE,
                               TO_CHAR(A.LAST_UPDATED_DATE,'YYYY-MM-DD') AS LAST_UPDATED_DATE,
                              DECODE(A.CAR_STORE_USE, '1', '汽车仓库', '2', '零件仓库') CAR_STORE_USE,
                               DECODE(A.CAR_STORE_CLASS, '1', '生产仓库', '2', '销售仓库', '3', '备件仓库') CAR_STORE_CLASS,
                               B.UPDATE_CONTROL_ID
                          FROM T_VE_DB_CAR_STOCK_HOUSE A
                          LEFT JOIN T_VE_DB_CAR_STOCK_BRAND_RF B ON A.CAR_STOCK_HOUSE_ID =
                                                                    B.CAR_STOCK_HOUSE_ID
                                                                AND A.IS_ENABLE = '1'
                                                                AND B.IS_ENABLE = '1'
                         INNER JOIN T_MDM_CAR_BRAND C ON B.CAR_BRAND_CODE = C.CAR_BRAND_CODE
                                                     AND C.IS_ENABLE = '1'
                         WHERE 1 = 1
                        ");

            sqlQuery.Sql("DLR_ID", "   AND A.DLR_ID = @DLR_ID", DbDataType.VarChar);
            sqlQuery.Sql("CAR_BRAND_CODE", "   AND B.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.VarChar);

            return sqlQuery.Query(dicParam, tran);
        }

        /// <summary>
        /// 保存仓库与品牌关系
        /// </summary>
        /// <param name="tran">Tran对象</param>
        /// <param name="dicParam">参数</param>
        public void SaveCarStockHouseSet(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Every missing field is collected before throwing, each message ending in a '$'
            // separator, so one exception reports all gaps. For example, missing USER_ID and
            // IS_HIDDEN yields two messages, each followed by $.
            StringBuilder ErrMsg = new StringBuilder();

            if (!dicParam.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                ErrMsg.Append("最后更新人员[USER_ID]不能为空;");
                ErrMsg.Append("$");
            }

            if (!dicParam.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
            {
                ErrMsg.Append("并发控制字段[UPDATE_CONTROL_ID]不能为空;");
                ErrMsg.Append("$");
            }

            if (!dicParam.ContainsKey("CAR_STOCK_BRAND_RF_ID") || string.IsNullOrEmpty(dicParam["CAR_STOCK_BRAND_RF_ID"]))
            {
                ErrMsg.Append("仓库与品牌关系ID[CAR_STOCK_BRAND_RF_ID]不能为空;");
                ErrMsg.Append("$");
            }

            if (!dicParam.ContainsKey("IS_HIDDEN") || string.IsNullOrEmpty(dicParam["IS_HIDDEN"]))
            {
                ErrMsg.Append("是否隐藏[IS_HIDDEN]不能为空;");
                ErrMsg.Append("$");
            }

            if (!dicParam.ContainsKey("DF_CHANGE_STORE") || string.IsNullOrEmpty(dicParam["DF_CHANGE_STORE"]))
            {
                ErrMsg.Append("转库标志[DF_CHANGE_STORE]不能为空;");
                ErrMsg.Append("$");
            }
            if (ErrMsg.Length > 0)
                throw new DataAccessException(ErrMsg.ToString());

            // DF_CHANGE_STORE is rewritten in the caller's dictionary: "True" or "1" become "1",
            // and anything else becomes "0". That includes "False" and "true", since the
            // comparison is case-sensitive.
            if (dicParam["DF_CHANGE_STORE"] == "True" || dicParam["DF_CHANGE_STORE"] == "1")
            {
                dicParam["DF_CHANGE_STORE"] = "1";
            }
            else
            {
                dicParam["DF_CHANGE_STORE"] = "0";
            }

            // The row is updated only if its UPDATE_CONTROL_ID still equals the value the caller
            // read, and SYS_GUID() then gives it a new one, so a second save with the same old
            // value matches nothing. The trailing names are the dictionary keys bound to the @
            // parameters.
            int resVal = SqlQueryParser.Update(@"                       UPDATE T_VE_DB_CAR_STOCK_BRAND_RF SET 
                           MODIFIER= @USER_ID /*最后更新人员*/,
                           LAST_UPDATED_DATE= SYSDATE /*最后更新时间*/,
                           UPDATE_CONTROL_ID= SYS_GUID() /*并发控制字段*/,
                           IS_HIDDEN= @IS_HIDDEN /*是否隐藏*/,
                           DF_CHANGE_STORE= @DF_CHANGE_STORE /*北辰DLC转库标志*/
                       WHERE 1=1 
                           AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID 
                           AND CAR_STOCK_BRAND_RF_ID=@CAR_STOCK_BRAND_RF_ID ", dicParam, tran
                , "USER_ID"
                , "IS_HIDDEN"
                , "DF_CHANGE_STORE"
                , "UPDATE_CONTROL_ID"
                , "CAR_STOCK_BRAND_RF_ID"
            );
            // Zero affected rows means either the control value changed since it was read or the
            // relation ID does not exist; both cases are reported as a concurrency failure.
            if (resVal == 0)
            {
                throw new ConcurrencyException("保存整车仓库仓位设置失败！");
            }
        }
    }
}
