/*
 * Finds pairs of open dealer account log rows (IS_ENABLE '1', LOG_STATUS '1') in
 * T_VE_BU_DLR_ACCOUNT_R_LOG that cancel each other, and sets both rows of each pair to LOG_STATUS
 * '3'. AutoStrickAmountLogFlag groups the open rows, walks each group in BUSINESS_DATE order, and
 * hands every matched pair to UpdateStrickAmountLogFlag. That method checks the pair again inside
 * its own transaction and writes each row through UpdateStrickAmountLogFlagSQL. The discount entry
 * point only fills in a default business type first. The same class also updates a requisition's
 * print count with an UPDATE_CONTROL_ID check, reads one lookup list, and runs a filtered query
 * over T_VE_BU_DLR_ACCOUNT_R_INFO.
 */
using System;
using System.Data.Common;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using EVRILIO.Tools;
using VELTALIX.TEC.Data.Data2;

namespace EVRILIO.DataAccess.Common.Finance
{
    public partial class DDLRCashEnter
    {
        /// <summary>
        /// 自动打冲销标记
        /// </summary>
        /// <param name="dicData">
        /// DLR_ID-可多个
        /// BUSINESS_TYPE-可多个
        /// </param>
        /// <returns></returns>
        public bool AutoStrickAmountLogFlag(IDictionary<string, string> dicData)
        {
            // Becomes true once at least one pair has been written. If it is still false after
            // every group has been walked, the method throws at the end instead of returning.
            bool flag = false;
           
            // BUSINESS_TYPE and USER_ID are mandatory. A missing key and an empty value are both
            // rejected before any query runs.
            if (!dicData.ContainsKey("BUSINESS_TYPE") || string.IsNullOrEmpty(dicData["BUSINESS_TYPE"]))
            { throw new EVRILIO.Tools.DataAccessException("日志业务类型为空"); }
            if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"]))
            { throw new EVRILIO.Tools.DataAccessException("操作人字段为空"); }
            string dlr_id = string.Empty;
            if (dicData.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicData["DLR_ID"]))
            { dlr_id = dicData["DLR_ID"].Trim(); }
            System.Data.DataTable dt = null;
            IDictionary<string, string> dic = new Dictionary<string, string>();
            StringBuilder sb = new StringBuilder();
            // Keeps only the key combinations that have at least two open rows, because a lone row
            // cannot be paired. For example, two open rows with the same six key values give one
            // result row with NUM 2, while a combination with a single row is dropped by HAVING.
            sb.Append(@" SELECT RELATE_TYPE, DLR_ID, PURCASH_TYPE_ID, BUSINESS_TYPE, MODEL_NAME,CAR_BRAND_CODE,COUNT(1) NUM
          FROM T_VE_BU_DLR_ACCOUNT_R_LOG R
          WHERE IS_ENABLE='1' AND LOG_STATUS='1'  ");
            if (dicData.ContainsKey("BUSINESS_TYPE") && dicData["BUSINESS_TYPE"].ToString() != "")
            {
                sb.Append(" AND R.BUSINESS_TYPE=@BUSINESS_TYPE ");
                dic.Add("BUSINESS_TYPE", dicData["BUSINESS_TYPE"].ToString());
            }
            if (dicData.ContainsKey("DLR_ID") && dicData["DLR_ID"].ToString() != "")
            {
                // DLR_ID may hold several dealer ids. The value goes through InStringCondition and
                // is spliced into the SQL text, so it is not a bound parameter like BUSINESS_TYPE.
                sb.AppendFormat(" AND R.DLR_ID IN ({0}) ", this.InStringCondition(dicData["DLR_ID"]));
            }
                 
            sb.Append(@" GROUP BY RELATE_TYPE, DLR_ID, PURCASH_TYPE_ID, BUSINESS_TYPE,
               MODEL_NAME,CAR_BRAND_CODE HAVING COUNT(1)>=2 ");

            // The UNIQUE_FLAG entry is read with no ContainsKey check, so the caller must always
            // supply it. The same entry is used again for the per-group query below.
            dt = DBVairable.QueryDataByVairable(sb.ToString(), dic, dicData[StaticConstant.UNIQUE_FLAG].ToString());
            if (dt == null)
            { throw new EVRILIO.Tools.DataAccessException("查询异常，请确认查询条件"); }
            // If no key combination has two or more open rows, the call counts as success and
            // returns true. This differs from the case further down where groups exist but none
            // pair up, which throws.
            if (dt.Rows.Count <= 0)
            { return true; }
            // Each result row is one key combination. Its open rows are loaded again in full so
            // that they can be paired one by one.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // dicNew starts from DicConstruct(dicData) and then takes the six key values of
                // the current group. The group row therefore decides the filter values, not the
                // caller's input.
                IDictionary<string, string> dicNew = new Dictionary<string, string>();
                dicNew = ObjectExtentions.DicConstruct(dicData);
                dicNew["DLR_ID"] = dt.Rows[i]["DLR_ID"].ToString();
                dicNew["PURCASH_TYPE_ID"] = dt.Rows[i]["PURCASH_TYPE_ID"].ToString();
                dicNew["BUSINESS_TYPE"] = dt.Rows[i]["BUSINESS_TYPE"].ToString();
                dicNew["RELATE_TYPE"] = dt.Rows[i]["RELATE_TYPE"].ToString();                
                dicNew["MODEL_NAME"] = dt.Rows[i]["MODEL_NAME"].ToString();
                dicNew["CAR_BRAND_CODE"] = dt.Rows[i]["CAR_BRAND_CODE"].ToString();
                dic = new Dictionary<string, string>();
                sb = new StringBuilder();
                // Loads every open row of the group, oldest BUSINESS_DATE first, together with
                // display names from lookups and subqueries. UPDATE_CONTROL_ID is fetched here
                // because UpdateStrickAmountLogFlag requires it for both rows of a pair.
                sb.Append(@"SELECT BUSINESS_DATE,DLR_ACCOUNT_R_LOG_ID, RELATE_TYPE, LINK_ORDER_ID,0 IS_SELECTED ,
          DLR_ID,
          (SELECT D.DLR_SHORT_NAME FROM  T_VE_DB_DLR_SALEINFO D WHERE D.DLR_ID=R.DLR_ID) DLR_NAME, /*专营店名称*/
          PURCASH_TYPE_ID,
          (SELECT T.PURCASH_TYPE_NAME FROM T_VE_DB_PURCASH_TYPE T WHERE T.PURCASH_TYPE_ID=R.PURCASH_TYPE_ID) PURCASH_TYPE_NAME,/*资金名称*/
          BUSINESS_TYPE,
          F_DB_GETLOOKVALUE('DB0053',R.BUSINESS_TYPE,'') BUSINESS_TYPE_NAME, /*资金操作类型名称*/
          TRAN_AMOUNT, MODEL_NAME,
          (SELECT N.CAR_BRAND_CN FROM T_MDM_CAR_BRAND N WHERE N.CAR_BRAND_CODE=R.CAR_BRAND_CODE) CAR_BRAND_CODE_CN,
          R.CAR_BRAND_CODE,
          UPDATE_CONTROL_ID,
          LOG_STATUS,
          F_DB_GETLOOKVALUE('VE0170',R.LOG_STATUS,'') LOG_STATUS_NAME /*冲账状态名称*/
          FROM T_VE_BU_DLR_ACCOUNT_R_LOG R
          WHERE IS_ENABLE='1' AND R.LOG_STATUS='1' ");
                // Each of these conditions tests for the key in dicData but reads its value from
                // dicNew. A filter is therefore appended only when the caller's dictionary has
                // that key and the group's value is not empty.
                if (dicData.ContainsKey("DLR_ID") && dicNew["DLR_ID"].ToString() != "")
                {
                    sb.AppendFormat(" AND R.DLR_ID IN ({0}) ", this.InStringCondition(dicNew["DLR_ID"]));
                }
                if (dicData.ContainsKey("PURCASH_TYPE_ID") && dicNew["PURCASH_TYPE_ID"].ToString() != "")
                {
                    sb.Append(" AND R.PURCASH_TYPE_ID=@PURCASH_TYPE_ID ");
                    dic.Add("PURCASH_TYPE_ID", dicNew["PURCASH_TYPE_ID"].ToString());
                }
                if (dicData.ContainsKey("BUSINESS_TYPE") && dicNew["BUSINESS_TYPE"].ToString() != "")
                {
                    sb.Append(" AND R.BUSINESS_TYPE=@BUSINESS_TYPE ");
                    dic.Add("BUSINESS_TYPE", dicNew["BUSINESS_TYPE"].ToString());
                }
                if (dicData.ContainsKey("MODEL_NAME") && dicNew["MODEL_NAME"].ToString() != "")
                {
                    sb.Append(" AND R.MODEL_NAME=@MODEL_NAME ");
                    dic.Add("MODEL_NAME", dicNew["MODEL_NAME"].ToString());
                }
                if (dicData.ContainsKey("CAR_BRAND_CODE") && dicNew["CAR_BRAND_CODE"].ToString() != "")
                {
                    sb.Append(" AND R.CAR_BRAND_CODE=@CAR_BRAND_CODE ");
                    dic.Add("CAR_BRAND_CODE", dicNew["CAR_BRAND_CODE"].ToString());
                }
                // The BUSINESS_DATE order matters: the pairing loop below treats the first open
                // row as the oldest one.
                sb.Append(" ORDER BY BUSINESS_DATE");
                DataTable dtData = DBVairable.QueryDataByVairable(sb.ToString(), dic, dicData[StaticConstant.UNIQUE_FLAG].ToString());
                if (dtData == null)
                { throw new EVRILIO.Tools.DataAccessException("查询异常"); }
                // A group that returns no rows here is skipped, and the loop moves on to the next
                // group.
                if (dtData.Rows.Count <= 0)
                { continue; }
                decimal operAmount = dtData.Rows[0]["TRAN_AMOUNT"] is DBNull ? 0 : decimal.Parse(dtData.Rows[0]["TRAN_AMOUNT"].ToString());
                bool bFlag = true;
                // Each pass resolves the oldest row that is still open in memory, and at least one
                // row is set to '3' every time. The loop therefore ends once fewer than two open
                // rows remain. Example: rows +500, +300 and -500 in date order. Pass one pairs
                // +500 with -500. Pass two finds only +300 open and stops.
                while (bFlag)
                {
                    // LOG_STATUS changes below are made only in this in-memory DataTable. This
                    // Select is what makes rows already handled drop out of later passes.
                    DataRow[] drOld = dtData.Select("LOG_STATUS = '1'", "BUSINESS_DATE");
                    if (drOld.Length <= 1)
                    { bFlag = false; }
                    if (drOld.Length >= 2)
                    {
                        // The candidate must be a different open row whose six key values equal
                        // those of the oldest open row drOld[0].
                        string filter = "DLR_ACCOUNT_R_LOG_ID<>'" + drOld[0]["DLR_ACCOUNT_R_LOG_ID"].ToString() + "' AND LOG_STATUS='1'";//注意:字符型的数据过滤条件需要加单括号
                        filter += " AND RELATE_TYPE='" + drOld[0]["RELATE_TYPE"].ToString() + "'";
                        filter += " AND DLR_ID='" + drOld[0]["DLR_ID"].ToString() + "'";
                        filter += " AND PURCASH_TYPE_ID='" + drOld[0]["PURCASH_TYPE_ID"].ToString() + "'";
                        filter += " AND BUSINESS_TYPE='" + drOld[0]["BUSINESS_TYPE"].ToString() + "'";
                        filter += " AND MODEL_NAME='" + drOld[0]["MODEL_NAME"].ToString() + "'";
                        filter += " AND CAR_BRAND_CODE='" + drOld[0]["CAR_BRAND_CODE"].ToString() + "'";
                        // Asks for the exact negative of the oldest amount. For example, a
                        // TRAN_AMOUNT of 500 gives the condition TRAN_AMOUNT=-1 *500, which
                        // matches a row holding -500.
                        string opStripFilter = " AND TRAN_AMOUNT=-1 *" + drOld[0]["TRAN_AMOUNT"].ToString();

                        // If several rows cancel the oldest one, sorting by BUSINESS_DATE makes
                        // drNew[0] the earliest of them.
                        DataRow[] drNew = dtData.Select(filter + opStripFilter, "BUSINESS_DATE");

                        if (drNew.Length >= 1)
                        {
                            // Supplies the four keys and USER_ID that UpdateStrickAmountLogFlag
                            // validates. The _1 entries are the older row and the _2 entries are
                            // its counterpart.
                            IDictionary<string, string> dicNewUpd = new Dictionary<string, string>();
                            dicNewUpd = ObjectExtentions.DicConstruct(dicData);
                            dicNewUpd["USER_ID"] = dicData["USER_ID"].Trim();
                            dicNewUpd["DLR_ACCOUNT_R_LOG_ID_1"] = drOld[0]["DLR_ACCOUNT_R_LOG_ID"].ToString();
                            dicNewUpd["UPDATE_CONTROL_ID_1"] = drOld[0]["UPDATE_CONTROL_ID"].ToString();
                            dicNewUpd["DLR_ACCOUNT_R_LOG_ID_2"] = drNew[0]["DLR_ACCOUNT_R_LOG_ID"].ToString();
                            dicNewUpd["UPDATE_CONTROL_ID_2"] = drNew[0]["UPDATE_CONTROL_ID"].ToString();
                            // UpdateStrickAmountLogFlag returns false for any failure, including a
                            // changed row or an amount check that fails. The false result is
                            // turned into an exception here, which ends the whole run. Each pair
                            // has its own transaction inside that call.
                            if (UpdateStrickAmountLogFlag(dicNewUpd) == false)
                            { throw new EVRILIO.Tools.DataAccessException("更新冲销状态失败");  }
                            flag = true;
                            // Both rows are closed in memory so that the next pass looks for a new
                            // oldest row.
                            drOld[0]["LOG_STATUS"] = "3";
                            drNew[0]["LOG_STATUS"] = "3"; //更新datatable后续再找符合条件的记录
                        }
                        else
                        {
                            // An oldest row with no counterpart is closed only in memory, so that
                            // the loop can go on. Its LOG_STATUS in the database stays '1'.
                            drOld[0]["LOG_STATUS"] = "3"; //更新datatable后续再找符合条件的记录
                        }
                    }
                }
                
            }
            // Reached only when groups with two or more open rows existed but no pair was written.
            // In that case the method throws rather than return true.
            if (flag == false)
            { throw new EVRILIO.Tools.DataAccessException("此条记录无需冲账！"); }

            return true;
        }

        /// <summary>
        /// 更新冲销状态
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public bool AutoStrickAmountLogFlagOfDiscount(IDictionary<string, string> dicData)
        {
            // The default is written into the caller's own dictionary. A missing or empty
            // BUSINESS_TYPE therefore reads "CADD" after the call.
            if (!dicData.ContainsKey("BUSINESS_TYPE") || string.IsNullOrEmpty(dicData["BUSINESS_TYPE"]))
            { dicData["BUSINESS_TYPE"] = "CADD"; }//优惠折扣日志的资金业务类型

            // All other checks and the pairing itself are those of AutoStrickAmountLogFlag,
            // including the exceptions it throws.
            return AutoStrickAmountLogFlag(dicData);            
        }
        #region 专营店资金账户上账

        /// <summary>
        /// 更新冲销状态
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public bool UpdateStrickAmountLogFlag(System.Collections.Generic.IDictionary<string, string> dicData)
        {
            // The transaction is opened before validation. Because the checks below throw inside
            // the try block, a missing key also ends in rollback and a false return, not in an
            // exception for the caller.
            System.Data.Common.DbTransaction tran = Gateway.Default.BeginTransaction();
            try
            {
                if (!dicData.ContainsKey("DLR_ACCOUNT_R_LOG_ID_1") || string.IsNullOrEmpty(dicData["DLR_ACCOUNT_R_LOG_ID_1"]))
                { throw new EVRILIO.Tools.DataAccessException("记录1为空"); }
                if (!dicData.ContainsKey("UPDATE_CONTROL_ID_1") || string.IsNullOrEmpty(dicData["UPDATE_CONTROL_ID_1"]))
                { throw new EVRILIO.Tools.DataAccessException("并发1为空"); }
                if (!dicData.ContainsKey("DLR_ACCOUNT_R_LOG_ID_2") || string.IsNullOrEmpty(dicData["DLR_ACCOUNT_R_LOG_ID_2"]))
                { throw new EVRILIO.Tools.DataAccessException("记录2为空"); }
                if (!dicData.ContainsKey("UPDATE_CONTROL_ID_2") || string.IsNullOrEmpty(dicData["UPDATE_CONTROL_ID_2"]))
                { throw new EVRILIO.Tools.DataAccessException("并发2为空"); }
                if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"]))
                { throw new EVRILIO.Tools.DataAccessException("操作人字段为空"); }
                //开始修改数据
                IDictionary<string, string> dic = new Dictionary<string, string>();
                dic = ObjectExtentions.DicConstruct(dicData);
                // Builds a quoted, comma-separated list of the two ids and adds single quotes only
                // where they are missing. For example, A1 and B2 become 'A1','B2', and an id
                // already written as 'A1' is not quoted a second time.
                dic["DLR_ACCOUNT_R_LOG_ID_LIST"] = (dicData["DLR_ACCOUNT_R_LOG_ID_1"].Trim().Substring(0, 1) == "'" ? "" : "'")
                    + dicData["DLR_ACCOUNT_R_LOG_ID_1"].Trim()
                    + (dicData["DLR_ACCOUNT_R_LOG_ID_1"].Trim().Substring(dicData["DLR_ACCOUNT_R_LOG_ID_1"].Trim().Length - 1, 1) == "'" ? "" : "'")
                    + (dicData["DLR_ACCOUNT_R_LOG_ID_2"].Trim() == string.Empty ? "" : ",")
                    + (dicData["DLR_ACCOUNT_R_LOG_ID_2"].Trim().Substring(0, 1) == "'" ? "" : "'")
                    + dicData["DLR_ACCOUNT_R_LOG_ID_2"].Trim()
                    + (dicData["DLR_ACCOUNT_R_LOG_ID_2"].Trim().Substring(dicData["DLR_ACCOUNT_R_LOG_ID_2"].Trim().Length - 1, 1) == "'" ? "" : "'");
                System.Data.DataTable dtData = null;
                EVRILIO.Tools.SqlQueryParser qp = new EVRILIO.Tools.SqlQueryParser();
                // Sums the amounts of the two rows per key combination, counting only rows that
                // are still enabled and open in the database.
                qp.Sql(@"  SELECT DLR_ID,
                                         PURCASH_TYPE_ID,
                                         BUSINESS_TYPE,
                                         MODEL_NAME,
                                         CAR_BRAND_CODE,
                                         SUM(NVL(TRAN_AMOUNT, 0)) TRAN_AMOUNT
                                    FROM T_VE_BU_DLR_ACCOUNT_R_LOG
                                   WHERE IS_ENABLE = '1'
                                     AND LOG_STATUS = '1'
                        ");
                qp.Sql(@"             AND DLR_ACCOUNT_R_LOG_ID IN (" + this.InStringCondition(dic["DLR_ACCOUNT_R_LOG_ID_LIST"].ToString()) + ")");
                qp.Sql(@"           GROUP BY DLR_ID,
                                            PURCASH_TYPE_ID,
                                            BUSINESS_TYPE,
                                            MODEL_NAME,
                                            CAR_BRAND_CODE
                        ");
                dtData=qp.Query(dic, tran);
                // Exactly one result row means both ids exist, are still open and share the same
                // five grouping columns. Keys that differ give two rows, and ids that are not
                // found give none.
                if (dtData == null || dtData.Rows.Count != 1)
                {
                    throw new EVRILIO.Tools.DataAccessException("校验冲销逻辑不合法");
                }
                // The two amounts must cancel exactly. For example, 500 and -500 sum to 0 and
                // pass, while 500 and -400 sum to 100 and are rejected. A row that is already
                // closed is left out of the sum, so the sum is no longer zero and this check also
                // fails.
                if (decimal.Parse(dtData.Rows[0]["TRAN_AMOUNT"].ToString().Trim()) != 0)
                {
                    throw new EVRILIO.Tools.DataAccessException("校验记录的金额不符合冲销条件");
                }
                //更新第一条记录
                dic["USER_ID"] = dicData["USER_ID"].Trim();
                dic["DLR_ACCOUNT_R_LOG_ID"] = dicData["DLR_ACCOUNT_R_LOG_ID_1"].Trim();
                dic["UPDATE_CONTROL_ID"] = dicData["UPDATE_CONTROL_ID_1"].Trim();
                // Anything other than one updated row throws a ConcurrencyException. The catch
                // block turns it into a rollback of both rows and a false return.
                int iNum = UpdateStrickAmountLogFlagSQL(tran, dic);
                if (iNum != 1)
                { throw new EVRILIO.Tools.ConcurrencyException("更新上账冲销匹配记录"); }

                dic["DLR_ACCOUNT_R_LOG_ID"] = dicData["DLR_ACCOUNT_R_LOG_ID_2"].Trim();
                dic["UPDATE_CONTROL_ID"] = dicData["UPDATE_CONTROL_ID_2"].Trim();
                iNum = UpdateStrickAmountLogFlagSQL(tran, dic);
                if (iNum != 1)
                { throw new EVRILIO.Tools.ConcurrencyException("更新上账冲销匹配记录"); }
                // The commit comes only after both rows have been updated, so the pair is closed
                // together or not at all.
                tran.Commit();
                return true;
            }
            catch (Exception ex)
            {
                // Every exception ends up here, and its message is not passed on. The caller only
                // sees false.
                tran.Rollback();
                string strErrer = ex.Message;
                return false;
            }
            finally
            {
                tran.Dispose();
            }
        }

        /// <summary>
        /// 冲账标记-更新
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dic"></param>
        /// <returns></returns>
        private int UpdateStrickAmountLogFlagSQL(System.Data.Common.DbTransaction tran, System.Collections.Generic.IDictionary<string, string> dic)
        {
            int iNum = 0;
            IDictionary<string, string> dicNew = new Dictionary<string, string>();
            // The UPDATE statement below binds only @USER_ID as a parameter, and dicNew is built
            // from dic filtered to that key name.
            dicNew = ObjectExtentions.DicFilterToNew(dic, @"USER_ID");
            // The id string is split on commas and each piece gets its own UPDATE. Empty pieces
            // are skipped.
            string[] arrTemp = dic["DLR_ACCOUNT_R_LOG_ID"].Split(',');//可能存在单引号
            for (int i = 0; i < arrTemp.Length; i++)
            {
                if (arrTemp[i].Trim() == string.Empty)
                { continue; }
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.Append(@"UPDATE T_VE_BU_DLR_ACCOUNT_R_LOG
                  SET LOG_STATUS='3',
                  UPDATE_CONTROL_ID=SYS_GUID(),	/*并发控制字段*/
                  MODIFIER=@USER_ID,	/*最后更新人员*/
                  LAST_UPDATED_DATE=SYSDATE	/*最后更新时间*/
                  WHERE IS_ENABLE='1'");
                // The id is placed in the SQL text through InStringCondition, while MODIFIER comes
                // from the bound @USER_ID parameter. SYS_GUID() gives the row a new
                // UPDATE_CONTROL_ID.
                sb.AppendFormat(@"  AND DLR_ACCOUNT_R_LOG_ID in ({0})", this.InStringCondition(arrTemp[i]));
                iNum = DBVairable.UpdateDataByVairableWithTrans(sb.ToString(), dicNew, dic[StaticConstant.UNIQUE_FLAG].ToString(), tran);
                // Each piece must update exactly one row. If any piece does not, the method
                // returns -1 at once, and the pieces already updated are left for the caller's
                // transaction to roll back.
                if (iNum != 1)
                { return -1; }
            }

            // After a run where every piece succeeded this is the last count, which is 1. If every
            // piece was empty, no UPDATE ran and the result is 0.
            return iNum;
        }
        #endregion
        #region 修改打印次数
        /// <summary>
        /// 修改打印次数
        /// </summary>
        /// <returns></returns>
        public int UpdatePRINT_TIME(DbTransaction tran, IDictionary<string, string> dicParam)
        {

            // The row is updated only when the caller's UPDATE_CONTROL_ID still matches, and a new
            // GUID replaces it. A stale id or a wrong REQUISTION_ID therefore affects 0 rows. The
            // names listed after tran are the four @ placeholders used in the statement.
            int iAffectedNum = EVRILIO.Tools.SqlQueryParser.Update(@"UPDATE T_VE_BU_FIN_REQUISTION N
              SET
              N.PRINT_TIME=@PRINT_TIME,  /*打印次数*/
              N.MODIFIER=@USER_ID,   /*最后更新人*/
              N.LAST_UPDATED_DATE=SYSDATE ,
              N.UPDATE_CONTROL_ID=SYS_GUID()
              WHERE 1=1
              AND N.IS_ENABLE='1'
              AND N.REQUISTION_ID=@REQUISTION_ID /*通知单ID*/
              AND N.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID", dicParam, tran,
                  @"PRINT_TIME", @"USER_ID",@"REQUISTION_ID",@"UPDATE_CONTROL_ID");
           
            // The affected-row count is returned as is, and the caller must treat 0 as "not
            // updated".
            return iAffectedNum;
        }

        #endregion

        #region 取值操作类型
        /// <summary>
        /// 取值操作类型--资金应收查询用
        /// </summary>
        /// <returns></returns>
        public DataTable Query_VALUE_NAME(IDictionary<string, string> dicParam)
        {
            EVRILIO.Tools.SqlQueryParser qp = new EVRILIO.Tools.SqlQueryParser();
            // Returns the code and name pairs of lookup type VE0137, leaving out codes '10' and
            // '50'. The statement has no placeholders.
            qp.Sql(@"SELECT P.LOOKUP_VALUE_CODE,P.LOOKUP_VALUE_NAME FROM T_CYVATRA_LOOKUP_VALUE P WHERE P.LOOKUP_TYPE_CODE='VE0137' AND P.LOOKUP_VALUE_CODE NOT IN ('10','50')
                        ");
            return qp.Query(dicParam);
        }

        #endregion
        #region 查询专营店账户资金信息

        /// <summary>
        /// 查询专营店账户资金信息
        /// </summary>
        /// <returns></returns>
        public DataTable QueryRecortDlrAccountCash(DbTransaction tran, IDictionary<string, string> dic)
        {
            DataTable dt = null;
            IDictionary<string, string> dicData = new Dictionary<string, string>();
            EVRILIO.Tools.SqlQueryParser qp = new EVRILIO.Tools.SqlQueryParser();
            // The SELECT is built from fragments in a fixed order. Every column fragment ends with
            // a comma, up to the final column list that contains the FROM clause.
            qp.Sql(@"SELECT R.DLR_ACCOUNT_R_INFO_ID AS DLR_ACCOUNT_R_ID, /*记录ID*/
                  R.DLR_ID,/*专营店ID*/
                  R.DLR_ACCOUNT,    /*专营店转出账户*/
                  R.CREATOR,    /*创建人*/
                  R.CREATED_DATE,   /*创建时间*/
                  R.PURCASH_TYPE_ID,/*资金ID*/ 
                  R.CAR_BRAND_CODE AS DLR_ACCOUNT_CODE,   /*账户编码*/");
            // DLR_ACCOUNT_NAME is looked up by account code together with @MODEL_NAME, and this
            // fragment is registered under the MODEL_NAME key.
            qp.Sql("MODEL_NAME",@"   (SELECT T.DLR_ACCOUNT_NAME FROM T_VE_DB_DLR_ACCOUNT T WHERE T.DLR_ACCOUNT_CODE=R.CAR_BRAND_CODE AND T.MODEL_NAME=@MODEL_NAME AND T.IS_ENABLE='1') DLR_ACCOUNT_NAME,/*账户*/",EVRILIO.Tools.DbDataType.VARCHAR2);
            qp.Sql(@" R.PV_BANK AS PV_BANK_NAME,  (SELECT LOOKUP_VALUE_NAME FROM T_CYVATRA_LOOKUP_VALUE P WHERE P.LOOKUP_TYPE_CODE='VE0141' AND P.LOOKUP_VALUE_CODE=R.AUDIT_STATUS) AS AUDIT_STATUS_NAME,   /*审核状态名称*/
                  (SELECT S.PURCASH_TYPE_NAME FROM(
                             SELECT
                              P.PURCASH_TYPE_ID,  /*资金类型ID*/
                              PURCASH_TYPE_NAME    /*资金类型名称*/
                              FROM T_VE_DB_PURCASH_TYPE P 
                              WHERE 1=1
                              AND IS_ENABLE='1'                           
                              UNION
                              SELECT
                              E.LOOKUP_VALUE_CODE AS  PURCASH_TYPE_ID,    /*值编码*/
                              LOOKUP_VALUE_NAME AS PURCASH_TYPE_NAME     /*值名称*/
                              FROM T_CYVATRA_LOOKUP_VALUE E 
                              WHERE LOOKUP_TYPE_CODE='VE0173'
                              AND IS_ENABLE='1'
                            ) S
                   WHERE S.PURCASH_TYPE_ID=R.PURCASH_TYPE_ID) AS PURCASH_TYPE_ID_NAME,/*资金名称*/
                  R.BUSINESS_TYPE, /*操作类型*/
                   BUSINESS_CLASS,/*明细类别*/");
            // MODEL_NAME "PA" selects the PA0032/PA0036 lookup types for the type and class names.
            // Every other value, or no value, uses VE0137/VE0138.
            if (dic.ContainsKey("MODEL_NAME") && dic["MODEL_NAME"] == "PA")
            {
                qp.Sql(@"   CYVATRA.F_DB_GETLOOKVALUE('PA0032',R.BUSINESS_TYPE,'') BUSINESS_TYPE_NAME, /*操作类型名称*/ 
                             CYVATRA.F_DB_GETLOOKVALUE('PA0036',R.BUSINESS_CLASS,'') BUSINESS_CLASS_NAME,/*明细类别名称*/");
            }            
            else
            {
                qp.Sql(@"   CYVATRA.F_DB_GETLOOKVALUE('VE0137',R.BUSINESS_TYPE,'') BUSINESS_TYPE_NAME, /*操作类型名称*/ 
                             CYVATRA.F_DB_GETLOOKVALUE('VE0138',R.BUSINESS_CLASS,'') BUSINESS_CLASS_NAME,/*明细类别名称*/");
            }
            // The ticket columns are constant empty strings. OFFSETSTATUS_NAME maps '0' and '1' to
            // fixed texts and any other value to an empty string.
            qp.Sql(@"  R.TRAN_AMOUNT,/*金额*/ 
                  TO_CHAR( R.BUSINESS_DATE,'YYYY-MM-DD') AS BUSINESS_DATE, /*日期*/
                  R.REMARK, /*备注*/
                  R.PV_BANK, /*到账银行*/
                  R.PV_ACCOUNT, /*到账账号*/
                  R.BANK_NUMBER, /*银行流水号*/
                  (SELECT D.DLR_SHORT_NAME FROM  T_MDM_ORG_DLR D WHERE D.DLR_ID=R.DLR_ID) DLR_NAME, /*专营店名称*/
                 '' AS   OUT_TICKET_BANK,/*出票银行*/
                 '' AS TICKET_NO, /*汇票号码*/
                 '' AS RECEIVE_TICKET_DATE,/*收票日期*/
                 '' AS OUT_TICKET_DATE, /*出票日期*/
                 '' AS END_TICKET_DATE, /*到期日*/
                 '' AS IS_OUT_TICKET_MAN, /*是否出票人*/
                 '' AS IS_OUT_TICKET_MAN_NAME,/*是否出票人名称*/
                 '' AS TICKET_TYPE,/*票据类型*/
                 '' AS TICKET_TYPE_NAME, /*票据类型名称*/
                 OFFSETSTATUS,/*冲销标示*/
                 DECODE(OFFSETSTATUS,'0','正常','1','冲销','') OFFSETSTATUS_NAME, /*冲销标示名称*/
                 AUDIT_STATUS,/*审核状态*/
                 CYVATRA.F_DB_GETLOOKVALUE('VE0141',R.AUDIT_STATUS,'') AUDIT_STATUS_NAME,/*审核状态名称*/
                 MODEL_NAME,/*模块名称*/
                 f_cyvatra_get_empname_by_userid(CREATOR) CREATOR,
                 UPDATE_CONTROL_ID /*并发控制字段*/ 
                 ,''   IS_OPEN_COMP   /*出票人*/ 
                 ,AUDIT_DATE
                 FROM T_VE_BU_DLR_ACCOUNT_R_INFO  R
                 WHERE 1=1 AND R.IS_ENABLE='1'
                 ");
            // DLR_ID can be a list and is spliced into the SQL through InStringCondition, not
            // bound as a parameter.
            if (dic.ContainsKey("DLR_ID") && dic["DLR_ID"].ToString() != "")
            {
                qp.Sql(" AND R.DLR_ID IN (" + this.InStringCondition(dic["DLR_ID"].ToString()) + ")");
            }
            if (dic.ContainsKey("BUSINESS_TYPE") && dic["BUSINESS_TYPE"].ToString() != "")
            {
                // BUSINESS_TYPE here excludes rows: a given type removes that type from the result
                // instead of selecting it.
                qp.Sql(@"BUSINESS_TYPE", " AND R.BUSINESS_TYPE NOT IN (@BUSINESS_TYPE) ", EVRILIO.Tools.DbDataType.VARCHAR2);
                dicData.Add("BUSINESS_TYPE", dic["BUSINESS_TYPE"].ToString());
            }
            if (dic.ContainsKey("BUSINESS_CLASS") && dic["BUSINESS_CLASS"].ToString() != "")
            {
                qp.Sql(@"BUSINESS_CLASS"," AND R.BUSINESS_CLASS=@BUSINESS_CLASS ",EVRILIO.Tools.DbDataType.VARCHAR2);
                dicData.Add("BUSINESS_CLASS", dic["BUSINESS_CLASS"].ToString());
            }
            if (dic.ContainsKey("AUDIT_STATUS") && dic["AUDIT_STATUS"].ToString() != "")
            {
                // AUDIT_STATUS is also spliced in as an IN list, so several statuses can be
                // requested at once.
                qp.Sql(" AND R.AUDIT_STATUS IN (" + this.InStringCondition(dic["AUDIT_STATUS"].ToString()) +")");
            }
            if (dic.ContainsKey("DLR_ACCOUNT_R_INFO_ID") && dic["DLR_ACCOUNT_R_INFO_ID"].ToString() != "")
            {
                qp.Sql(@"DLR_ACCOUNT_R_INFO_ID"," AND R.DLR_ACCOUNT_R_INFO_ID=@DLR_ACCOUNT_R_INFO_ID ", EVRILIO.Tools.DbDataType.VARCHAR2);
                dicData.Add("DLR_ACCOUNT_R_INFO_ID", dic["DLR_ACCOUNT_R_INFO_ID"].ToString());
            }
            if (dic.ContainsKey("MODEL_NAME") && dic["MODEL_NAME"].ToString() != "")
            {
                qp.Sql("MODEL_NAME", " AND R.MODEL_NAME=@MODEL_NAME ", EVRILIO.Tools.DbDataType.VARCHAR2);
                dicData.Add("MODEL_NAME", dic["MODEL_NAME"].ToString());
            }
            if (dic.ContainsKey("BUSINESS_DATE_BEG") && dic["BUSINESS_DATE_BEG"].ToString() != "")
            {
                // The date range includes the whole end day. BEG is compared with >= at midnight,
                // and END is compared with < END+1, the midnight after the end day.
                qp.Sql(@"BUSINESS_DATE_BEG", " AND R.BUSINESS_DATE>=TO_DATE(@BUSINESS_DATE_BEG,'YYYY-MM-DD') ", EVRILIO.Tools.DbDataType.VARCHAR2);
                dicData.Add("BUSINESS_DATE_BEG", dic["BUSINESS_DATE_BEG"].ToString());
            }
            if (dic.ContainsKey("BUSINESS_DATE_END") && dic["BUSINESS_DATE_END"].ToString() != "")
            {
                qp.Sql(@"BUSINESS_DATE_END", " AND R.BUSINESS_DATE<TO_DATE(@BUSINESS_DATE_END,'YYYY-MM-DD')+1 ", EVRILIO.Tools.DbDataType.VARCHAR2);
                dicData.Add("BUSINESS_DATE_END", dic["BUSINESS_DATE_END"].ToString());
            }
            if (dic.ContainsKey("TICKET_BEG") && dic["TICKET_BEG"].ToString() != "")
            {
                // The TICKET_ bounds filter on TRAN_AMOUNT as a half-open range. For example, BEG
                // 100 and END 200 keep 100 but not 200.
                qp.Sql(@"TICKET_BEG", " AND R.TRAN_AMOUNT>= @TICKET_BEG ", EVRILIO.Tools.DbDataType.VARCHAR2);
                dicData.Add("TICKET_BEG", dic["TICKET_BEG"].ToString());
            }
            if (dic.ContainsKey("TICKET_END") && dic["TICKET_END"].ToString() != "")
            {
                qp.Sql(@"TICKET_END", " AND R.TRAN_AMOUNT< @TICKET_END ", EVRILIO.Tools.DbDataType.VARCHAR2);
                dicData.Add("TICKET_END", dic["TICKET_END"].ToString());
            }
            if (dic.ContainsKey("PV_BANK") && dic["PV_BANK"].ToString() != "")
            {
                // These four filters use LIKE through qp.Like instead of exact equality.
                qp.Like(@"PV_BANK", " AND R.PV_BANK LIKE @PV_BANK ");
                dicData.Add("PV_BANK", dic["PV_BANK"].ToString());
            }
            if (dic.ContainsKey("PV_ACCOUNT") && dic["PV_ACCOUNT"].ToString() != "")
            {
                qp.Like(@"PV_ACCOUNT", " AND R.PV_ACCOUNT LIKE @PV_ACCOUNT");
                dicData.Add("PV_ACCOUNT", dic["PV_ACCOUNT"].ToString());
            }
            if (dic.ContainsKey("DLR_ACCOUNT") && dic["DLR_ACCOUNT"].ToString() != "")
            {
                qp.Like(@"DLR_ACCOUNT", " AND R.DLR_ACCOUNT LIKE @DLR_ACCOUNT");
                dicData.Add("DLR_ACCOUNT", dic["DLR_ACCOUNT"].ToString());
            }
            if (dic.ContainsKey("BANK_NUMBER") && dic["BANK_NUMBER"].ToString() != "")
            {
                qp.Like(@"BANK_NUMBER", " AND R.BANK_NUMBER LIKE @BANK_NUMBER");
                dicData.Add("BANK_NUMBER", dic["BANK_NUMBER"].ToString());
            }
            if (dic.ContainsKey("UPDATE_CONTROL_ID") && dic["UPDATE_CONTROL_ID"].ToString() != "")
            {
                qp.Sql("UPDATE_CONTROL_ID", " AND R.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID", EVRILIO.Tools.DbDataType.VARCHAR2);
                dicData.Add("UPDATE_CONTROL_ID", dic["UPDATE_CONTROL_ID"].ToString());
            }
            if (dic.ContainsKey("PURCASH_TYPE_ID") && dic["PURCASH_TYPE_ID"].ToString() != "")
            {
                qp.Sql("PURCASH_TYPE_ID", " AND R.PURCASH_TYPE_ID=@PURCASH_TYPE_ID", EVRILIO.Tools.DbDataType.VARCHAR2);
                dicData.Add("PURCASH_TYPE_ID", dic["PURCASH_TYPE_ID"].ToString());
            }
            if (dic.ContainsKey("DLR_ACCOUNT_CODE") && dic["DLR_ACCOUNT_CODE"].ToString() != "")
            {
                // DLR_ACCOUNT_CODE filters on R.CAR_BRAND_CODE, the same column the SELECT returns
                // under the alias DLR_ACCOUNT_CODE.
                qp.Sql("DLR_ACCOUNT_CODE", " AND R.CAR_BRAND_CODE=@DLR_ACCOUNT_CODE", EVRILIO.Tools.DbDataType.VARCHAR2);
                dicData.Add("DLR_ACCOUNT_CODE", dic["DLR_ACCOUNT_CODE"].ToString());
            }

            // The newest records come first.
            qp.Sql(" ORDER BY R.CREATED_DATE DESC");
            // The query runs with the caller's dic and not inside the tran argument.
            dt = qp.Query(dic);
            return dt;
        }
        #endregion
    }
}
