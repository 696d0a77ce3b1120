/*
 * Builds and reads a per-run batch of invoice applications in T_VE_BU_INV_APPLY_M_TMP, then runs
 * the invoice collection on that batch. Each batch is tagged with a GUID written to
 * UPDATE_CONTROL_ID, and every temp-table query in the collection methods filters on that GUID, so
 * the tag must be set before those queries run. SaveTempData and GetSqlByInvApp_red fill the temp
 * table from comma lists or arrays of application IDs with their DK flag and red-invoice type, and
 * GetSqlByInvApp only returns SQL text. The two ExeCollectInvoice methods check the request
 * dictionary, tag a batch through GetSqlByAddAppID and GetSqlByDiscountID, and pass the result to
 * SaveInvoice0709. ExeCollectInvoice_22_NEW first drops applications from PNAME/brand groups whose
 * count or total is zero or below, and compares the application total with the discount total.
 */
#region 系统引用
using System; using System.Collections; using System.Collections.Generic;using System.Data;
using System.Data.Common; using VELTALIX.TEC.Data.Data2;
using System.Text;

using EVRILIO.Tools;

using EVRILIO.DataAccess.Common.Finance;
#endregion

namespace EVRILIO.DataAccess.Vehicle.Finance
{
    public partial class DHostInvoice_New
    {
        #region 处理临时表
        /// <summary>
        ///保存临时表数据
        /// </summary>
        /// <param name="INV_APPLY_M_ID_LIST">发票申请ID列表</param>
        /// <param name="DK_LIST">是否担扣列表</param>
        /// <param name="RED_TYPE_LIST">红字发票类型列表</param>
        /// <param name="isDKList">担扣标记</param>
        /// <returns>临时表guid</returns>
        private string SaveTempData(string[] INV_APPLY_M_ID_LIST, string[] DK_LIST,string[] RED_TYPE_LIST,
            out Dictionary<string,string> isDKList)
        {
            // If anything throws before the GUID is made, the caller gets an empty string back; a
            // failure after that point still returns the GUID, with an empty flag map.
            string guid = "";
            try
            {
                isDKList = new Dictionary<string, string>();
                // The purge and every insert run in this one transaction, which is committed only
                // after all IDs are processed.
                DbTransaction tran = Gateway.Default.BeginTransaction();
                // TRUNC(SYSDATE)-1 is midnight at the start of yesterday, so rows created
                // yesterday or today stay and older batches are removed.
                string sql = "DELETE T_VE_BU_INV_APPLY_M_TMP WHERE CREATED_DATE < TRUNC(SYSDATE) - 1";
                Dictionary<string, string> d = new Dictionary<string, string>();
                SqlQueryParser.Update(sql, d, tran, new string[] { "" });
                string appSql = "";
                Dictionary<string, string> dicData = new Dictionary<string, string>();
                int num = 0;
                // One GUID per call is written to UPDATE_CONTROL_ID on every inserted row, so
                // later queries can pick out exactly this batch.
                guid = StringHelper.GetGUID();
                // i is the shared position in the three arrays; the ID list drives the loop, and a
                // shorter DK or red-type list falls back to "0".
                int i = 0;
                foreach (string id in INV_APPLY_M_ID_LIST)
                {
                    // INSERT…SELECT copies the application master row; if no row has the ID,
                    // nothing is inserted and the loop goes on. MODIFIER is fixed to '1' and
                    // CREATED_DATE is SYSDATE, which the purge above reads.
                    appSql = @" INSERT INTO T_VE_BU_INV_APPLY_M_TMP
                                              (INV_APPLY_M_ID,
                                               INVOICE_APPLY_NO,
                                               CUST_ID,
                                               CUST_TYPE,
                                               INV_APPLY_AMOUNT,
                                               TRANSPORT_COST,
                                               CAR_BRAND_CODE,
                                               RED_INV_APPLY_TYPE,
                                               UPDATE_CONTROL_ID,
                                               CREATOR,
                                               MODIFIER,
                                               CREATED_DATE)
                                              SELECT M.INV_APPLY_M_ID,
                                                     M.INVOICE_APPLY_NO,
                                                     M.CUST_ID,
                                                     M.CUST_TYPE,
                                                     M.INV_APPLY_AMOUNT,
                                                     M.TRANSPORT_COST,
                                                     M.CAR_BRAND_CODE,
                                                     @RED_INV_APPLY_TYPE,
                                                     @UPDATE_CONTROL_ID,
                                                     @CREATOR,
                                                     '1',
                                                     SYSDATE
                                                FROM T_VE_BU_INV_APPLY_M M
                                               WHERE M.INV_APPLY_M_ID = @INV_APPLY_M_ID";
                    dicData["INV_APPLY_M_ID"] = id;
                    // Example: three IDs with a one-item RED_TYPE_LIST give the first row that
                    // item and the second and third rows "0".
                    dicData["RED_INV_APPLY_TYPE"] = RED_TYPE_LIST.Length>i?RED_TYPE_LIST[i]:"0";
                    dicData["UPDATE_CONTROL_ID"] = guid;
                    // CREATOR holds the row's DK flag, as in GetSqlByInvApp_red.
                    dicData["CREATOR"] = DK_LIST.Length > i ? DK_LIST[i] : "0";
                    // num adds up the return values of each Update, but it is not returned or
                    // checked.
                    num = num + SqlQueryParser.Update(appSql, dicData, tran, new string[]
                    {
                        "INV_APPLY_M_ID","UPDATE_CONTROL_ID","RED_INV_APPLY_TYPE","CREATOR"
                    });
                    // Each row writes its flag under its own application ID.
                    isDKList[id] = DK_LIST.Length > i ? DK_LIST[i] : "0";
                    i++;
                }
                tran.Commit();
            }
            catch (Exception)
            {
                // On any failure the flag map is replaced with an empty one and the exception is
                // not rethrown, so the caller sees no flags.
                isDKList = new Dictionary<string, string>();
            }
            return guid;
        }
        #endregion

        #region 处理网络发票申请
        /// <summary>
        /// 将网络发票填入中间临时表中
        /// </summary>
        /// <param name="invAppNo_list">网络发票申请ID列表</param>
        /// <param name="inv_dk_list">是否担扣列表</param>
        /// <param name="inv_red_single_list">红字发票类型列表</param>
        /// <param name="pur_return_d_id_list">退货单明细ID列表</param>
        /// <param name="guid">临时表guid</param>
        /// <returns>临时表guid</returns>
        private string GetSqlByInvApp_red(string invAppNo_list, string inv_dk_list, string inv_red_single_list,string pur_return_d_id_list,string guid)
        {
            // A blank GUID gets a fresh one; a non-blank GUID is kept, so several calls can add
            // rows to the same batch.
            if (guid.Trim() == string.Empty)
            {
                guid = StringHelper.GetGUID();
            }
            DbTransaction tran = null;
            // The four lists are split on commas and read at the same index j, so they must line
            // up by position; "a,,c" gives an empty middle entry, not a shorter array.
            string[] invAppNos = invAppNo_list.Split(new char[] { ',' });
            string[] invDKs = inv_dk_list.Split(new char[] { ',' });
            string[] invRedTypes = inv_red_single_list.Split(new char[] { ',' });
            string[] pReturnIds = pur_return_d_id_list.Split(new char[] { ',' });
            IDictionary<string, string> dicData = new Dictionary<string, string>();
            SqlQueryParser parser = new SqlQueryParser();
            int num = 0;
            // The purge runs with a null transaction before the insert transaction begins, so it
            // is not part of the inserts below.
            parser.Sql(@"DELETE T_VE_BU_INV_APPLY_M_TMP WHERE CREATED_DATE<TRUNC(SYSDATE)-1");
            num = parser.Update(dicData,null);
            tran = Gateway.Default.BeginTransaction();
            for (int j = 0; j < invAppNos.Length; j++)
            {
                // A blank ID is skipped but still uses up its position j in the other three lists.
                if (invAppNos[j].Trim() == string.Empty)
                {
                    continue;
                }
                dicData = new Dictionary<string, string>();
                dicData["INV_APPLY_M_ID"] = invAppNos[j].Trim();
                // CREATOR carries the DK flag and MODIFIER the red-invoice type; the collection
                // queries group by TM.MODIFIER as PNAME.
                dicData["CREATOR"] = invDKs[j].Trim();
                dicData["MODIFIER"] = invRedTypes[j].Trim();
                string pReturnId = pReturnIds[j].Trim();
                dicData["UPDATE_CONTROL_ID"] = guid;
                // Blank flags become "0", so the temp row never holds an empty DK or red type.
                if (dicData["CREATOR"].Trim() == string.Empty)
                {
                    dicData["CREATOR"] = "0";
                }
                if (dicData["MODIFIER"].Trim() == string.Empty)
                {
                    dicData["MODIFIER"] = "0";
                }
                // A new parser for each row keeps the previous row's SQL fragments from piling up.
                parser = new SqlQueryParser();

                parser.Sql(@"INSERT INTO T_VE_BU_INV_APPLY_M_TMP
                     (INV_APPLY_M_ID, INVOICE_APPLY_NO, INVOICE_APPLY_TYPE, RED_INV_APPLY_TYPE, 
                     DLR_ID, CUST_ID, CUST_TYPE, TRANSPORT_COST, INV_APPLY_AMOUNT, INVOICE_APPLY_STATUS, 
                      RET_AMOUNT, MODEL_NAME, CAR_BRAND_CODE, UPDATE_CONTROL_ID,CREATOR,MODIFIER,ETPT_CAR,PRDDUCE_ADDR)
                        SELECT INV_APPLY_M_ID, INVOICE_APPLY_NO, INVOICE_APPLY_TYPE, RED_INV_APPLY_TYPE, 
                     DLR_ID, CUST_ID, CUST_TYPE, TRANSPORT_COST, ");
                // INV_APPLY_AMOUNT is taken from the return-order detail's RETURN_AMOUNT, not from
                // the application; the ID is concatenated with its single quotes doubled, and with
                // no matching detail the subquery gives NULL.
                parser.Sql("(SELECT RD.RETURN_AMOUNT FROM T_VE_BU_PUR_RETURN_ORDER_D RD WHERE RD.PUR_RETURN_D_ID='" + pReturnId.Replace("'", "''") + "') AS INV_APPLY_AMOUNT,  ");
                // INSERT…SELECT maps columns by position, so the order of these fragments must
                // match the column list; the last two source columns fill ETPT_CAR and
                // PRDDUCE_ADDR.
                parser.Sql("UPDATE_CONTROL_ID", @" INVOICE_APPLY_STATUS,RET_AMOUNT, MODEL_NAME, DLR_ACCOUNT_CODE, @UPDATE_CONTROL_ID ");
                parser.Sql("CREATOR", ",@CREATOR ");
                parser.Sql("MODIFIER", ",@MODIFIER ");
                
                // Only enabled applications are copied; a disabled or unknown ID inserts nothing.
                parser.Sql("INV_APPLY_M_ID",@",TRANSPORT_ARRIVE_PLACE,TRANSPORT_START_PLACE FROM T_VE_BU_INV_APPLY_M WHERE IS_ENABLE='1' 
                            AND INV_APPLY_M_ID=@INV_APPLY_M_ID");
                num = parser.Update(dicData,tran);
            }
            // Commit comes once after all rows, and the GUID is returned for the caller's later
            // batch queries.
            tran.Commit();
            return guid;
            
        }
        /// <summary>
        /// 根据发票申请单编号生成查询语句
        /// </summary>
        /// <param name="invAppNo_list">发票申请单编号列表</param>
        /// <param name="inv_dk_list">是否担扣列表</param>
        /// <param name="inv_red_single_list">红字发票类型列表</param>
        /// <returns>sql语句</returns>
        private string GetSqlByInvApp(string invAppNo_list, string inv_dk_list, string inv_red_single_list)
        {
            // Returns SQL text without running it: one SELECT per application number, joined by
            // union, with the DK flag and red type as literal columns.
            StringBuilder sbSql = new StringBuilder();
            
            string[] invAppNos = invAppNo_list.Split(new char[] { ',' });
            string[] invDKs = inv_dk_list.Split(new char[] { ',' });
            string[] invRedTypes = inv_red_single_list.Split(new char[] { ',' });
            
            // If the three lists differ in length, the result is a one-row placeholder with empty
            // and zero values, which matches no real application.
            if (invAppNos.Length != invDKs.Length || invDKs.Length != invRedTypes.Length)
            {
                sbSql.Append("SELECT '' AS INV_APPLY_M_ID,'' AS INVOICE_APPLY_NO,'' AS CUST_ID,'' AS CUST_TYPE,0 INV_APPLY_AMOUNT,0 AS TRANSPORT_COST,'' AS CAR_BRAND_CODE,'' AS DK,'' AS REDINVTYPE FROM DUAL ");
                return sbSql.ToString();
            }
            for (int i = 0; i < invAppNos.Length; i++)
            {
                if (invAppNos[i].Trim() == string.Empty)
                {
                    continue;
                }
                // Example: after the first SELECT the builder already holds far more than 10
                // characters, so every later part is prefixed with " union " and the first is not.
                // UNION drops duplicate rows, so a number listed twice with the same flags appears
                // once.
                sbSql.Append(sbSql.Length >= 10 ? " union " : "");
                //开票申请单编号
                sbSql.AppendFormat(@"SELECT M.INV_APPLY_M_ID,M.INVOICE_APPLY_NO,M.CUST_ID,M.CUST_TYPE,M.INV_APPLY_AMOUNT,M.TRANSPORT_COST,M.CAR_BRAND_CODE,'{1}' AS DK,'{2}' AS REDINVTYPE
                     FROM T_VE_BU_INV_APPLY_M M WHERE M.IS_ENABLE='1' AND M.INVOICE_APPLY_NO='{0}'", invAppNos[i].Trim().Replace("'", "''"), invDKs[i].Trim().Replace("'", "''"), invRedTypes[i].Trim().Replace("'", "''"));
            }
            // If every entry was blank, nothing was appended and the same placeholder row is
            // returned.
            if (sbSql.ToString().Trim() == string.Empty)
            {
                sbSql.Append("SELECT '' AS INV_APPLY_M_ID,'' AS INVOICE_APPLY_NO,'' AS CUST_ID,'' AS CUST_TYPE,0 AS INV_APPLY_AMOUNT,0 AS TRANSPORT_COST,'' AS CAR_BRAND_CODE,'' AS DK,'' AS REDINVTYPE FROM DUAL ");
            }
            return sbSql.ToString();
        }
        #endregion

        #region 发票汇总
        /// <summary>
        /// 发票汇总(09290168和20100926需求)
        /// </summary>
        /// <param name="tran">事务对象</param>
        /// <param name="dicData">查询条件</param>
        /// <returns>查询结果或异常信息</returns>
        public IDictionary<string, object> ExeCollectInvoice_22_NEW(DbTransaction tran, IDictionary<string, string> dicData)
        {
            IDictionary<string, object> dicReturn = new Dictionary<string, object>();
            string sql = string.Empty;
            // Missing or empty required keys throw DataAccessException, while RET_AMOUNT and
            // TRANSPORT_COST default to "0" and are written back into the caller's dictionary.
            if (!dicData.ContainsKey("INV_APPLY_M_ID_LIST") || string.IsNullOrEmpty(dicData["INV_APPLY_M_ID_LIST"]))
            {
                throw new DataAccessException("发票申请ID为空");
            }
            if (!dicData.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"]))
            {
                throw new DataAccessException("品牌为空");
            }
            if (!dicData.ContainsKey("DLR_ACCOUNT_CODE") || string.IsNullOrEmpty(dicData["DLR_ACCOUNT_CODE"]))
            {
                throw new DataAccessException("账户为空");
            }
            if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"]))
            {
                throw new DataAccessException("操作人为空");
            }
            if (!dicData.ContainsKey("INV_AMOUNT") || string.IsNullOrEmpty(dicData["INV_AMOUNT"]))
            {
                throw new DataAccessException("发票金额为空");
            }
            if (!dicData.ContainsKey("COLLECT_TYPE") || string.IsNullOrEmpty(dicData["COLLECT_TYPE"]))
            {
                throw new DataAccessException("汇总类型为空");
            }
            if (!dicData.ContainsKey("RET_AMOUNT") || string.IsNullOrEmpty(dicData["RET_AMOUNT"]))
            {
                dicData["RET_AMOUNT"] = "0";
            }
            if (!dicData.ContainsKey("TRANSPORT_COST") || string.IsNullOrEmpty(dicData["TRANSPORT_COST"]))
            {
                dicData["TRANSPORT_COST"] = "0";

            }
            if (!dicData.ContainsKey("COLLECT_SPAN_BEGIN") || string.IsNullOrEmpty(dicData["COLLECT_SPAN_BEGIN"]))
            {
                throw new DataAccessException("汇总开始日期区间为空");
            }
            if (!dicData.ContainsKey("COLLECT_SPAN_END") || string.IsNullOrEmpty(dicData["COLLECT_SPAN_END"]))
            {
                throw new DataAccessException("汇总结束日期区间为空");
            }
            string invoiceItem = string.Empty;
            if (dicData.ContainsKey("INVOICE_ITEM") && !string.IsNullOrEmpty(dicData["INVOICE_ITEM"]))
            {
                invoiceItem = dicData["INVOICE_ITEM"].Trim();
            }
            // The new COLLECT_INVOICE_M_ID is stored in dicData, which SaveInvoice0709 receives.
            dicData["COLLECT_INVOICE_M_ID"] = StringHelper.GetGUID();
            int iCount = 0;
            // guid is the batch tag given to both builders and later set as UPDATE_CONTROL_ID, the
            // filter every temp-table query below uses.
            String guid = StringHelper.GetGUID();
            string appSql = GetSqlByAddAppID(dicData["INV_APPLY_M_ID_LIST"], guid);
            // An empty string from GetSqlByAddAppID is treated as failure and raises a plain
            // Exception.
            if (appSql == string.Empty)
            {
                throw new Exception("产生发票汇总中间数据异常");
            }
            string discountIds = string.Empty;
            if (dicData.ContainsKey("DISORDER_LIST") && !string.IsNullOrEmpty(dicData["DISORDER_LIST"]))
            {
                discountIds = dicData["DISORDER_LIST"].Trim();
            }
            string discountSql = GetSqlByDiscountID(discountIds, guid);
            // An empty discount result fails only when discount IDs were given; with no discounts
            // it is expected.
            if (discountSql == string.Empty && discountIds.Trim() != string.Empty)
            {
                throw new Exception("产生折扣单中间数据异常");
            }
            dicData["UPDATE_CONTROL_ID"] = guid;
            SqlQueryParser parser = new SqlQueryParser();
            // QTY adds 1 per non-negative detail amount and -1 per negative one. A group is
            // returned if QTY or the sum is zero or below. Example: details 100, -30 and -80 give
            // QTY -1 and sum -10, so the group is flagged.
            parser.Sql(@"SELECT TM.MODIFIER AS PNAME,TM.CAR_BRAND_CODE,
                     SUM(CASE WHEN INVOICE_AMOUNT<0 THEN -1 ELSE 1 END) AS QTY,                               
                     SUM(INVOICE_AMOUNT) AS INVOICE_AMOUNT
                FROM T_VE_BU_INV_APPLY_D CD, T_VE_BU_INV_APPLY_M_TMP TM
               WHERE CD.IS_ENABLE = '1'
                 AND CD.INV_APPLY_M_ID = TM.INV_APPLY_M_ID
                 ");
            parser.Sql("UPDATE_CONTROL_ID", " AND TM.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");
            parser.Sql(@"  GROUP BY TM.MODIFIER,TM.CAR_BRAND_CODE 
                     HAVING SUM(CASE WHEN INVOICE_AMOUNT<0 THEN -1 ELSE 1 END)<=0 OR  SUM(INVOICE_AMOUNT)<=0 ");
            // These reads and the disabling update below are passed a null transaction, not tran.
            DataTable dtTemp = parser.Query(dicData, null);
            if (dtTemp != null && dtTemp.Rows.Count >= 1)
            {
                //费货车差额部分最终金额为负进行处理
                for (int tn = 0; tn < dtTemp.Rows.Count; tn++)
                {
                    bool isSoleHave = true;
                    bool isSeleHave2 = true;
                    // Each flagged group loops, disabling one application per pass, until the
                    // group passes or has no negative details left; isSeleHave2 is the flag that
                    // ends it.
                    while (isSoleHave && isSeleHave2)
                    {
                        string pname = dtTemp.Rows[tn]["PNAME"].ToString();

                        string car = dtTemp.Rows[tn]["CAR_BRAND_CODE"].ToString();

                        IDictionary<string, string> dicData_sole = new Dictionary<string, string>();
                        dicData_sole["UPDATE_CONTROL_ID"] = guid;
                        dicData_sole["CAR_BRAND_CODE"] = car;
                        dicData_sole["PNAME"] = pname;
                        parser.Clear();
                        // ORDER BY DESC on negative amounts puts the one closest to zero first, so
                        // -30 is removed before -80.
                        parser.Sql(@"SELECT TM.INV_APPLY_M_ID,INVOICE_AMOUNT,
                           CASE WHEN INVOICE_AMOUNT<0 THEN -1 ELSE 1 END AS QTY
                      FROM T_VE_BU_INV_APPLY_D CD, T_VE_BU_INV_APPLY_M_TMP TM
                     WHERE CD.IS_ENABLE = '1' AND TM.IS_ENABLE = '1'
                      AND CD.INV_APPLY_M_ID = TM.INV_APPLY_M_ID
                       ");
                        parser.Sql("UPDATE_CONTROL_ID", " AND TM.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");
                        parser.Sql("CAR_BRAND_CODE", " AND TM.CAR_BRAND_CODE=@CAR_BRAND_CODE");
                        parser.Sql("PNAME", " AND TM.MODIFIER=@PNAME");
                        parser.Sql(" AND CD.INVOICE_AMOUNT<0 ORDER BY CD.INVOICE_AMOUNT DESC");


                        DataTable dtTemp2 = parser.Query(dicData_sole, null);
                        if (dtTemp2 != null && dtTemp2.Rows.Count > 0)
                        {
                            parser.Clear();
                            // The whole application is disabled in the temp table, so all its
                            // detail rows, positive ones too, leave the group.
                            dicData_sole["INV_APPLY_M_ID"] = dtTemp2.Rows[0]["INV_APPLY_M_ID"].ToString();
                            parser.Sql(@"UPDATE T_VE_BU_INV_APPLY_M_TMP TM SET IS_ENABLE='0'
                           WHERE TM.IS_ENABLE = '1'
                      ");
                            parser.Sql("UPDATE_CONTROL_ID", " AND TM.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");
                            parser.Sql("INV_APPLY_M_ID", " AND TM.INV_APPLY_M_ID=@INV_APPLY_M_ID");

                            parser.Update(dicData_sole, null);


                            parser.Clear();
                            parser.Sql(@"SELECT TM.MODIFIER AS PNAME,TM.CAR_BRAND_CODE,
                     SUM(CASE WHEN INVOICE_AMOUNT<0 THEN -1 ELSE 1 END) AS QTY,                               
                     SUM(INVOICE_AMOUNT) AS INVOICE_AMOUNT
                FROM T_VE_BU_INV_APPLY_D CD, T_VE_BU_INV_APPLY_M_TMP TM
               WHERE CD.IS_ENABLE = '1'
                 AND CD.INV_APPLY_M_ID = TM.INV_APPLY_M_ID
                  ");
                            parser.Sql("UPDATE_CONTROL_ID", " AND TM.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");
                            parser.Sql("CAR_BRAND_CODE", " AND TM.CAR_BRAND_CODE=@CAR_BRAND_CODE");
                            parser.Sql("PNAME", " AND TM.MODIFIER=@PNAME");
                            // The re-check counts by the sign of the amount, as the first query
                            // does, and reads only the enabled applications of the group.
                            parser.Sql(" AND TM.IS_ENABLE = '1'");
                            parser.Sql(@"  GROUP BY TM.MODIFIER,TM.CAR_BRAND_CODE 
                     HAVING SUM(CASE WHEN INVOICE_AMOUNT<0 THEN -1 ELSE 1 END)<=0 OR  SUM(INVOICE_AMOUNT)<=0 ");
                            dtTemp2 = parser.Query(dicData_sole, null);
                            // No rows from the re-check means the group now passes. Continuing the
                            // example: removing -30 leaves 100 and -80, QTY 0, still flagged; the
                            // next pass removes -80, leaving 100 with QTY 1.
                            if (dtTemp2 == null || dtTemp2.Rows.Count <= 0)
                            {
                                isSeleHave2 = false;
                            }
                        }
                        else
                        {
                            // With no negative details left the loop stops even if the group still
                            // fails; the final check below then rejects the batch.
                            isSeleHave2 = false;
                        }
                    }
                }
            }
            parser.Clear();
            // This is the final gate. It only looks at enabled rows with a DLR_ID. If any PNAME/brand
            // group still has a count or total of zero or below, nothing is saved and the caller
            // is told to handle it manually.
            parser.Sql(@"SELECT TM.MODIFIER AS PNAME,TM.CAR_BRAND_CODE,
                     SUM(CASE WHEN INVOICE_AMOUNT<0 THEN -1 ELSE 1 END) AS QTY,                               
                     SUM(INVOICE_AMOUNT) AS TOTAL_MONEY_NOTAX
                FROM T_VE_BU_INV_APPLY_D CD, T_VE_BU_INV_APPLY_M_TMP TM
               WHERE CD.IS_ENABLE = '1'
                 AND CD.INV_APPLY_M_ID = TM.INV_APPLY_M_ID
                 AND TM.IS_ENABLE = '1'
                 AND TM.DLR_ID IS NOT NULL ");
            parser.Sql("UPDATE_CONTROL_ID", " AND TM.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");
            parser.Sql(@"  GROUP BY TM.MODIFIER,TM.CAR_BRAND_CODE 
                     HAVING SUM(CASE WHEN INVOICE_AMOUNT<0 THEN -1 ELSE 1 END)<=0 OR  SUM(INVOICE_AMOUNT)<=0 ");
            // dicData already holds UPDATE_CONTROL_ID = guid, so only this batch is checked.
            dtTemp = parser.Query(dicData, null);
            if (dtTemp != null && dtTemp.Rows.Count >= 1)
            {
                dicReturn[MessageType.消息返回标记] = "0";
                dicReturn[MessageType.用户提醒信息] = "自动汇总失败，请手工处理！";
                return dicReturn;
            }
            SqlQueryParser dis_par = new SqlQueryParser();
            // NVL and COUNT always return one row, even for an empty batch, so Rows[0] can be
            // read; only enabled applications count, which leaves out the pruned ones.
            dis_par.Sql(@"SELECT NVL(SUM(INV_APPLY_AMOUNT),0) TOTALAMT,COUNT(1) MYROWNUM 
                       FROM T_VE_BU_INV_APPLY_M_TMP AA WHERE 1=1 AND  IS_ENABLE='1' ");
            dis_par.Condition("UPDATE_CONTROL_ID", " AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID ");
            DataTable data_dis = dis_par.Query(dicData, null);
            if (data_dis == null)
            {
                throw new Exception("获取专营店发票申请单总金额失败");
            }
            decimal myAppTotalAmt = decimal.Parse(data_dis.Rows[0]["TOTALAMT"].ToString());
            int invRowCount = int.Parse(data_dis.Rows[0]["MYROWNUM"].ToString());
            //获取折扣单总金额
            dis_par = new SqlQueryParser();
            // The discount total is summed over enabled discount temp rows with the same GUID.
            dis_par.Sql(@"SELECT NVL(SUM(DISCOUNT_AMOUNT),0) TOTALAMT FROM T_VE_BU_DISCOUNT_ORDER_TMP AA WHERE 1=1   AND  IS_ENABLE='1' ");
            dis_par.Condition("UPDATE_CONTROL_ID", " AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID ");
            data_dis = dis_par.Query(dicData, null);
            if (data_dis == null)
            {
                throw new Exception("获取专营店折扣单总金额失败");
            }
            decimal myDiscountTotalAmt = decimal.Parse(data_dis.Rows[0]["TOTALAMT"].ToString());
            // Example: applications totalling 12000 against discounts of 12000 leave 0, so nothing
            // is saved and the user is asked to handle it manually.
            if ((myAppTotalAmt - myDiscountTotalAmt) <= 0)
            {
                dicReturn[MessageType.消息返回标记] = "0";
                dicReturn[MessageType.用户提醒信息] = "自动汇总失败，请手工处理";
                return dicReturn;
            }
            
            // Reached only when every check passes; tran is first used here.
            return SaveInvoice0709(tran, dicData, guid);
        }
        #endregion

        #region 发票汇总(01312006)
        /// <summary>
        /// 发票汇总(01312006需求)
        /// </summary>
        /// <param name="tran">事务对象</param>
        /// <param name="dicData">查询条件</param>
        /// <returns>查询结果或异常信息</returns>
        public IDictionary<string, object> ExeCollectInvoice_NEW(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Same request checks as ExeCollectInvoice_22_NEW, plus bill-number generation, but
            // without the negative-group pruning or total checks.
            IDictionary<string, object> dicReturn = new Dictionary<string, object>();
            string sql = string.Empty;
            if (!dicData.ContainsKey("INV_APPLY_M_ID_LIST") || string.IsNullOrEmpty(dicData["INV_APPLY_M_ID_LIST"]))
            {
                throw new DataAccessException("发票申请ID为空");
            }
            if (!dicData.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"]))
            {
                throw new DataAccessException("品牌为空");
            }
            if (!dicData.ContainsKey("DLR_ACCOUNT_CODE") || string.IsNullOrEmpty(dicData["DLR_ACCOUNT_CODE"]))
            {
                throw new DataAccessException("账户为空");
            }
            if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"]))
            {
                throw new DataAccessException("操作人为空");
            }
            if (!dicData.ContainsKey("INV_AMOUNT") || string.IsNullOrEmpty(dicData["INV_AMOUNT"]))
            {
                throw new DataAccessException("发票金额为空");
            }
            if (!dicData.ContainsKey("COLLECT_TYPE") || string.IsNullOrEmpty(dicData["COLLECT_TYPE"]))
            {
                throw new DataAccessException("汇总类型为空");
            }
            if (!dicData.ContainsKey("RET_AMOUNT") || string.IsNullOrEmpty(dicData["RET_AMOUNT"]))
            {
                dicData["RET_AMOUNT"] = "0";
            }
            if (!dicData.ContainsKey("TRANSPORT_COST") || string.IsNullOrEmpty(dicData["TRANSPORT_COST"]))
            {
                dicData["TRANSPORT_COST"] = "0";

            }
            if (!dicData.ContainsKey("COLLECT_SPAN_BEGIN") || string.IsNullOrEmpty(dicData["COLLECT_SPAN_BEGIN"]))
            {
                throw new DataAccessException("汇总开始日期区间为空");
            }
            if (!dicData.ContainsKey("COLLECT_SPAN_END") || string.IsNullOrEmpty(dicData["COLLECT_SPAN_END"]))
            {
                throw new DataAccessException("汇总结束日期区间为空");
            }

            // A bill number is generated only when none is supplied; a supplied COLLECT_BILL_NO is
            // used as given.
            if (!dicData.ContainsKey("COLLECT_BILL_NO") || string.IsNullOrEmpty(dicData["COLLECT_BILL_NO"]))
            {
                // pars sets the dealer to StaticConstant.MAIN_ID and the form type to the sales
                // invoice collection type for GetOrderCode.
                IDictionary<string, string> pars = dicData.DicConstruct();
                pars["DLR_ID"] = StaticConstant.MAIN_ID;
                pars["FORM_TYPE_ID"] = OrderCodeType.销售发票汇总单;
                bool isExistCode = true;
                //如果生成的单据编码存在重复，自动生成新的汇总单编号
                while (isExistCode)
                {
                    string sc = this.GetOrderCode(pars).Trim();
                    // sc_last drops the first character, so sc must be at least one character
                    // long. Example: "X0012" gives "0012", and brands "2" and "5" then get
                    // "V0012".
                    string sc_last = sc.Substring(1, sc.Length - 1);
                    if (dicData["CAR_BRAND_CODE"] == "2" || dicData["CAR_BRAND_CODE"] == "5")
                    {
                        dicData["COLLECT_BILL_NO"] = "V" + sc_last;
                    }
                    else
                    {
                        dicData["COLLECT_BILL_NO"] = sc;
                    }
                    SqlQueryParser parser = new SqlQueryParser();
                    parser.Sql(@"SELECT 1 FROM VE.T_VE_BU_INV_COLLECT_M M WHERE 1=1 ");
                    // LIKE '%' + sc_last matches any existing bill ending in the same text
                    // whatever its first character, so "A0012" or "V0012" both count as taken. The
                    // loop ends only when a code finds no match.
                    parser.Sql(" AND M.COLLECT_BILL_NO LIKE '%" + sc_last.Replace("'", "''") + "'");
                    // This check runs inside the caller's transaction tran.
                    DataTable dt = parser.Query(dicData, tran);
                    if (dt != null && dt.Rows.Count >= 1)
                    {
                        //说明存在重复，需要后台自动生成新的编码
                        isExistCode = true;
                    }
                    else
                    {
                        isExistCode = false;
                    }
                }
            }
            // Each call gets a new master ID for the collection record.
            dicData["COLLECT_INVOICE_M_ID"] = StringHelper.GetGUID();
            int iCount = 0;
            String guid = StringHelper.GetGUID();
            // Same batch tagging as ExeCollectInvoice_22_NEW: an empty builder result for
            // applications, or for discounts that were given, throws.
            string appSql = GetSqlByAddAppID(dicData["INV_APPLY_M_ID_LIST"], guid);
            if (appSql == string.Empty)
            {
                throw new Exception("产生发票汇总中间数据异常");
            }
            string discountIds = string.Empty;
            if (dicData.ContainsKey("DISORDER_LIST") && !string.IsNullOrEmpty(dicData["DISORDER_LIST"]))
            {
                discountIds = dicData["DISORDER_LIST"].Trim();
            }
            string discountSql = GetSqlByDiscountID(discountIds, guid);
            if (discountSql == string.Empty && discountIds.Trim() != string.Empty)
            {
                throw new Exception("产生折扣单中间数据异常");
            }
            dicData["UPDATE_CONTROL_ID"] = guid;
            // Goes straight to the save with the GUID, so groups with a zero or negative total are
            // not pruned or rejected here.
            return SaveInvoice0709(tran, dicData, guid);
        }
        #endregion
    }
}
