/*
 * Registers imported VAT invoices against existing invoice summary bills, and approves a
 * registered summary. The import path stages every input row in a backup table under one
 * sequence-issued batch ID and a per-call GUID. It then reads the staged rows back joined to their
 * summary bills to work out tax differences and validates them. Rows dated well after their
 * summary are either returned for confirmation or logged. Invoice records are then inserted or
 * updated, and summary, application and detail statuses move to '40'. The approval path moves a
 * summary and its applications to '45' and posts any linked discount orders; every write shown
 * passes the caller's transaction, so any thrown exception leaves rollback to the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EVRILIO.Tools;
using System.Data;
using System.Data.Common;

namespace EVRILIO.DataAccess.Vehicle.Finance
{
    /// <summary>
    /// 增值税发票登记2.0
    /// </summary>
    public partial class DHostInvoice_New
    {
        /// <summary>
        /// 增值税发票登记导入
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public IDictionary<string, object> IssueCollectInvoice_2(DbTransaction tran, IDictionary<string, object> dicData)
        {
            // The import rows arrive under the IMPORTDATA key; only columns named in the staging
            // list below are read from them.
            DataTable dtImportData = dicData["IMPORTDATA"] as DataTable;
            IDictionary<string, object> retDic = new Dictionary<string, object>();
            SqlQueryParser parser = new SqlQueryParser();
            Dictionary<string, string> dicParam = new Dictionary<string, string>();
            DataTable dtReturn;
            int r;
            // The GUID is written into REMARK of every staged row, and the read-back query filters
            // on it together with the batch ID.
            string guid = StringHelper.GetGUID();
            #region 插入临时表
            //获取bid
            parser.Clear();
            // One sequence value serves as the batch ID for all rows of this import; it is read
            // with a null transaction.
            parser.Sql(@"SELECT  SQE_CYVATRA_INVOICE_IMPORT_BAK.NEXTVAL AS BID FROM DUAL");
            dtReturn = parser.Query(new Dictionary<string, string>(), null);
            string strBid = dtReturn.Rows[0]["BID"].ToString();

            //未转换的
            string[] strParam = new string[]{"BID",         //"BID"
            "INVOICE_NO","COLLECT_BILL_NO","INVOICE_DATE","GROU_MONEY",
            "GROUP_NOTAX_MONEY","GROUP_TAX","COLLECT_NUM","USER_ID","RET_AMOUNT",
            "RET_AMOUNT_TAX","PNAME","CAR_TYPE_PRICE","CAR_TYPE_TAX", "REMARK"};
                
            //获取导入数据
            foreach (DataRow dr in dtImportData.Rows)
            {
                // The dictionary is reused for every row, so it is cleared first; otherwise a
                // column missing from this row would keep the previous row's value.
                dicParam.Clear();
                foreach (string item in strParam)
                {
                    // Columns absent from the import table are skipped here; BID, REMARK and
                    // USER_ID are set below whether or not the table has them.
                    if (dtImportData.Columns.Contains(item))
                        dicParam[item] = dr[item].ToString();
                }
                dicParam["BID"] = strBid;
                dicParam["REMARK"] = guid;
                dicParam["USER_ID"] = dicData["USER_ID"].ToString();

                #region 写入数据
                // The last argument names which dictionary keys are bound as parameters.
                // INVOICE_DATE must be text in YYYY-MM-DD form for TO_DATE. STATUS 0 marks the row
                // as pending; the queries below select only pending rows, and the final update
                // sets them to 1.
                r = SqlQueryParser.Update(@"INSERT INTO T_VE_DB_INVOICE_IMPORT_BAK
                      (BID,
                       INVOICE_NO,
                       COLLECT_BILL_NO,
                       INVOICE_DATE,
                       GROU_MONEY,
                       GROUP_NOTAX_MONEY,
                       GROUP_TAX,
                       COLLECT_NUM,
                       CREATOR,
                       CREATED_DATE,
                       MODIFIER,
                       LAST_UPDATED_DATE,
                       RET_AMOUNT,
                       RET_AMOUNT_TAX,
                       PNAME,
                       CAR_TYPE_PRICE,
                       CAR_TYPE_TAX,
                       STATUS,
                       REMARK)
                    VALUES
                      (@BID ,
                       @INVOICE_NO ,
                       @COLLECT_BILL_NO ,
                       TO_DATE(@INVOICE_DATE, 'YYYY-MM-DD') ,
                       @GROU_MONEY ,
                       @GROUP_NOTAX_MONEY ,
                       @GROUP_TAX ,
                       @COLLECT_NUM ,
                       @USER_ID ,
                       sysdate,
                       @USER_ID ,
                       sysdate,
                       @RET_AMOUNT ,
                       @RET_AMOUNT_TAX ,
                       @PNAME ,
                       @CAR_TYPE_PRICE ,
                       @CAR_TYPE_TAX ,
                       0,
                       @REMARK)", dicParam, tran, strParam);
                // A row that inserts nothing aborts the whole import by exception.
                if (r < 1)
                {
                    throw new Exception("新增数据失败！");
                }
                #endregion
            }
            #endregion
            //获取税额差异、申请单id、并发控制控制字符
            parser.Clear();
            // DIFF_2 is this row's invoice tax minus its summary bill's tax. Subquery B groups the
            // distinct bills by invoice number and computes the invoice tax minus the sum of their
            // summary taxes. It attaches that DIFF only to the bill with the greatest bill number;
            // other bills get 0 through NVL. Example: invoice tax 300 over bills with tax 100 and
            // 199.95 gives DIFF 0.05 and SPLIT_TAX = summary tax + DIFF on the greater bill.
            // IMPORT_ID finds an existing enabled record for the same bill, invoice, date and
            // product code. IS_SPLIT starts as '0'.
            parser.Sql(string.Format(@"
            SELECT A.*,
                   C.COLLECT_INVOICE_M_ID,
                   C.UPDATE_CONTROL_ID,
                   C.COLLECT_INVOICE_DATE,
                   C.CAR_BRAND_CODE,
                   C.TAX_MONEY,
                   (A.GROUP_TAX - NVL(C.TAX_MONEY, 0)) AS DIFF_2,
                   NVL(B.DIFF, 0) DIFF,
                   (C.TAX_MONEY + NVL(B.DIFF, 0)) SPLIT_TAX,
                   (SELECT D.IMPORT_ID
                      FROM VE.T_VE_DB_INVOICE_IMPORT D
                     WHERE D.COLLECT_BILL_NO = A.COLLECT_BILL_NO
                       AND D.INVOICE_NO = A.INVOICE_NO
                       AND D.INVOICE_DATE = A.INVOICE_DATE
                       AND D.PNAME = A.PNAME
                       AND D.IS_ENABLE = '1'
                       AND ROWNUM =1) IMPORT_ID,
                   '0' AS IS_SPLIT
              FROM CYVATRA.T_VE_DB_INVOICE_IMPORT_BAK A
              LEFT JOIN (SELECT MAX(T.COLLECT_BILL_NO) COLLECT_BILL_NO,
                                (MAX(T.GROUP_TAX) - SUM(T.TAX_MONEY)) AS DIFF
                           FROM (SELECT IB.INVOICE_NO,
                                        IB.COLLECT_BILL_NO,
                                        MAX(IB.GROUP_TAX) GROUP_TAX,
                                        MAX(CM.TAX_MONEY) TAX_MONEY
                                   FROM CYVATRA.T_VE_DB_INVOICE_IMPORT_BAK IB,
                                        VE.T_VE_BU_INV_COLLECT_M      CM
                                  WHERE IB.COLLECT_BILL_NO = CM.COLLECT_BILL_NO
                                    AND IB.STATUS = '0'
                                    AND IB.BID = '{0}'
                                    AND IB.REMARK = '{1}'
                                  GROUP BY IB.INVOICE_NO, IB.COLLECT_BILL_NO) T
                          GROUP BY T.INVOICE_NO) B
                ON A.COLLECT_BILL_NO = B.COLLECT_BILL_NO
              LEFT JOIN VE.T_VE_BU_INV_COLLECT_M C
                ON C.COLLECT_BILL_NO = A.COLLECT_BILL_NO
             WHERE A.STATUS = '0'
               AND A.BID = '{0}'
               AND A.REMARK = '{1}'
            ", strBid, guid));
            // The joins can return more than one row per staged row when a bill matches several
            // rows, which the count check below detects.
            dtReturn = parser.Query(new Dictionary<string, string>(), tran);

            //如果发票号重复
            if (dtReturn.Rows.Count > dtImportData.Rows.Count)
            {
                parser.Clear();
                // Counts distinct invoice numbers per bill within this batch and keeps bills that
                // have more than one.
                parser.Sql(string.Format(@"SELECT T.COLLECT_BILL_NO FROM (SELECT A.COLLECT_BILL_NO, COUNT(0) N
                  FROM (SELECT IB.INVOICE_NO, IB.COLLECT_BILL_NO
                          FROM T_VE_DB_INVOICE_IMPORT_BAK IB WHERE  IB.STATUS = '0' AND IB.BID = '{0}'
                         GROUP BY IB.INVOICE_NO, IB.COLLECT_BILL_NO) A
                 GROUP BY A.COLLECT_BILL_NO) T WHERE T.N>1", strBid));
                DataTable dtDup = parser.Query(new Dictionary<string, string>(), tran);
                string str = "";
                foreach (DataRow item in dtDup.Rows)
                {
                    // The bill numbers are joined with a trailing comma into one message.
                    str += item["COLLECT_BILL_NO"] + ",";
                }
                if (str != "")
                {
                    throw new Exception("@以下汇总单号" + str + "对应多个发票号，请检查！");
                }
            }
            #region 数据校验
            // Collects bill and invoice numbers whose invoice date is more than 7 days after the
            // summary date; these are warnings, not immediate failures.
            DataTable dtDiffError = new DataTable();
            dtDiffError.Columns.Add("COLLECT_BILL_NO");
            dtDiffError.Columns.Add("INVOICE_NO");

            double dtemp;
            DateTime dt1, dt2;
            foreach (DataRow dr in dtReturn.Rows)
            {
                // An empty summary ID means the left join found no summary bill for this row;
                // DBNull renders as an empty string.
                if(dr["COLLECT_INVOICE_M_ID"].ToString()=="")
                    throw new Exception(string.Format("@汇总单号“{0}”不存在，请检查！", dr["COLLECT_BILL_NO"]));

                // If the row's own tax is within 0.1 of its summary tax, the row is marked '1' and
                // keeps its own tax later. Example: 100.05 against 100 gives 0.05, so '1'. A gap
                // of exactly 0.1 leaves it '0'.
                if (double.TryParse(dr["DIFF_2"].ToString(), out dtemp) && Math.Abs(dtemp) < 0.1)
                {
                    dr["IS_SPLIT"] = "1";
                }
                //如果整单差异大于0.1且不知款税分摊单
                if (Math.Abs((Convert.ToDouble(dr["DIFF"]))) > 0.1 && dr["IS_SPLIT"].ToString()=="0")
                {
                    throw new Exception(string.Format("@发票号“{0}”的开票税额和汇总税额差异为“{1}”，请检查！", dr["INVOICE_NO"], dr["DIFF"]));
                }

                // Both dates are cut to the day, so times of day do not affect the comparisons.
                dt1 = Convert.ToDateTime(dr["INVOICE_DATE"]).Date;
                dt2 = Convert.ToDateTime(dr["COLLECT_INVOICE_DATE"]).Date;
                //如果发票登记日期小于开票日期
                if (dt1 < dt2)
                {
                    throw new Exception("@发票号“" + dr["INVOICE_NO"] + "”的发票日期早于汇总日期！");
                }

                //如果发票登记日期大于开票日期7天
                if ((dt1 - dt2).TotalDays > 7)
                {
                    dtDiffError.Rows.Add(dtDiffError.NewRow());
                    dtDiffError.Rows[dtDiffError.Rows.Count - 1]["COLLECT_BILL_NO"] = dr["COLLECT_BILL_NO"];
                    dtDiffError.Rows[dtDiffError.Rows.Count - 1]["INVOICE_NO"] = dr["INVOICE_NO"];
                }
            }
            if (dtDiffError.Rows.Count > 0)
            {
                //如果确认，则做日志，如果不做，则返回有错误的dt
                if (dicData.ContainsKey("CONFIRM") && dicData["CONFIRM"].ToString() == "1")
                {
                    List<string> strCollectBillNoList = new List<string>();
                    foreach (DataRow dr in dtDiffError.Rows)
                    {
                        strCollectBillNoList.Add(dr["COLLECT_BILL_NO"].ToString());
                    }
                    Dictionary<string, string> dicLogPara = new Dictionary<string, string>();
                    dicLogPara["BID"] = strBid;
                    string strLogSql = @"
                    INSERT INTO T_CYVATRA_LOG_INFO
                      (ID,
                       MODEL_TYPE,
                       PRO_FUN_NAME,
                       EXECUTE_STEP,
                       LOG_LEVEL,
                       LOG_MESSAGE,
                       LOG_TIME)
                      select SEQ_CYVATRA_LOGGER_SEQ.NEXTVAL, /*ID:日志ID*/
                             'VE', /*MODEL_TYPE:模块名称：VE-整车，PA-备件，SE-服务*/
                             'T_VE_BU_INV_COLLECT_M', /*PRO_FUN_NAME:存储过程或方法名称*/
                             '增值税发票登记', /*EXECUTE_STEP:存储过程或方法执行到什么步骤*/
                             'I', /*LOG_LEVEL:日志级别：I-信息，E-错误，W-警告*/
                             ('发票号码：[' || a.invoice_no || ']，发票日期：[' || a.invoice_date || ']。') as P_LOG_MESSAGE,
                             SYSDATE /*LOG_TIME:日志时间*/
                        from T_VE_DB_INVOICE_IMPORT_BAK a
                       where a.BID = @BID";
                    // Each bill number gets its own numbered parameter. Two flagged bills, for
                    // example, produce IN (@COLLECT_BILL_NO_0, @COLLECT_BILL_NO_1). A bill flagged
                    // twice gets two parameters with the same value.
                    List<string> strLogParamList = new List<string>();
                    for (int intL = 0; intL < strCollectBillNoList.Count; intL++)
                    {
                        dicLogPara["COLLECT_BILL_NO_" + intL] = strCollectBillNoList[intL];
                        strLogParamList.Add("COLLECT_BILL_NO_" + intL);
                    }
                    strLogSql += " AND a.COLLECT_BILL_NO IN (@" + string.Join(", @", strLogParamList) + ")";
                    // BID is added to the bound-name list only after the IN clause is built, so it
                    // is bound but not placed inside the list.
                    strLogParamList.Add("BID");
                    r = SqlQueryParser.Update(strLogSql, dicLogPara, tran, strLogParamList.ToArray());
                    // Zero inserted log rows aborts the import.
                    if (r == 0)
                    {
                        throw new Exception("新增日志失败！");
                    }
                }
                else
                {
                    retDic["DATA_WRONG"] = dtDiffError;
                    return retDic;
                }
            }
            #endregion

            // The second parameter list drops BID and REMARK and adds CAR_BRAND_CODE, which comes
            // from the summary bill in the read-back query.
            strParam = new string[]{"INVOICE_NO","CAR_BRAND_CODE",
            "COLLECT_BILL_NO","INVOICE_DATE","GROU_MONEY",
            "GROUP_NOTAX_MONEY","GROUP_TAX","COLLECT_NUM","USER_ID","RET_AMOUNT",
            "RET_AMOUNT_TAX","PNAME","CAR_TYPE_PRICE","CAR_TYPE_TAX"};

            // Row numbers start at 1 and follow the order in which the read-back query returns
            // rows. They appear only in the row-check error messages.
            int intRow = 1; //行号
            // Keyed by summary ID; the int value is not read. It lets each summary's status chain
            // run once even when several rows share that summary.
            Dictionary<string, int>
              dicCollectInvoiceM = new Dictionary<string, int>();//记录操作过的汇总单

            #region 数据处理
            foreach (DataRow dr in dtReturn.Rows)
            {
                // Cleared so no key from the staging phase or from the previous row is bound by
                // mistake.
                dicParam.Clear();
                //导入数据
                foreach (string item in strParam)
                {
                    if (dtReturn.Columns.Contains(item))
                        dicParam[item] = dr[item].ToString();
                }
                // Tax choice: a row marked '1' keeps its own invoice tax, and a row marked '0'
                // stores SPLIT_TAX. In the DIFF 0.05 example, the greater bill stores 199.95 +
                // 0.05 = 200.00.
                dicParam["GROUP_TAX"] = dr["GROUP_TAX"].ToString();
                if (dr["IS_SPLIT"].ToString() == "0")
                {
                    dicParam["GROUP_TAX"] = dr["SPLIT_TAX"].ToString();
                }
                // The date read back from the database is reformatted to the text that TO_DATE in
                // the insert expects.
                dicParam["INVOICE_DATE"] = Convert.ToDateTime(dicParam["INVOICE_DATE"]).ToString("yyyy-MM-dd");
                dicParam["USER_ID"] = dicData["USER_ID"].ToString();
                
                //对于单行进行数据校验
                CheckImportData(dicParam, intRow++);

                // No matching enabled record means a new registration; otherwise the existing
                // record's amounts are overwritten.
                if (dr["IMPORT_ID"].ToString() == "")
                {
                    #region 增值税发票登记
                    // The record ID and concurrency control ID are generated by SYS_GUID, and
                    // MODEL_NAME is fixed to 'VE'.
                    r = SqlQueryParser.Update(@"INSERT INTO T_VE_DB_INVOICE_IMPORT(IMPORT_ID,                    
                            CAR_BRAND_CODE,
                            INVOICE_NO,
                            COLLECT_BILL_NO,
                            INVOICE_DATE,
                            GROU_MONEY,
                            GROUP_NOTAX_MONEY,
                            GROUP_TAX,
                            COLLECT_NUM,
                            CREATOR,
                            CREATED_DATE,
                            MODIFIER,
                            LAST_UPDATED_DATE,
                            UPDATE_CONTROL_ID,
                            RET_AMOUNT,
	                        RET_AMOUNT_TAX	,
	                        PNAME,	
	                        CAR_TYPE_PRICE	,
	                        CAR_TYPE_TAX,
                            MODEL_NAME
                            )
                            VALUES(SYS_GUID(),/*导入记录ID*/
                            @CAR_BRAND_CODE,/*品牌编码*/
                            @INVOICE_NO,/*发票号 8位发票号*/
                            @COLLECT_BILL_NO,/*申请单号*/
                            TO_DATE(@INVOICE_DATE, 'YYYY-MM-DD'),/*开票日期*/
                            @GROU_MONEY,/*总金额*/
                            @GROUP_NOTAX_MONEY,/*不含税金额*/
                            @GROUP_TAX,/*税额*/
                            @COLLECT_NUM,/*数量*/
                            @USER_ID,/*创建人*/
                            SYSDATE,/*创建时间*/
                            @USER_ID,/*最后更新人员*/
                            SYSDATE,/*最后更新时间*/
                            SYS_GUID(), /*并发控制字段*/
                            @RET_AMOUNT,/*折扣返利金额*/
	                        @RET_AMOUNT_TAX	,/*折扣返利税额*/
	                        @PNAME	,/*14位车型码*/
	                        @CAR_TYPE_PRICE	,/*车型金额*/
	                        @CAR_TYPE_TAX ,/*车型税额*/
                            'VE'
                            )", dicParam, tran, strParam);
                    if (r <= 0)
                    {
                        throw new Exception("新增数据失败！");
                    }
                    #endregion
                }
                else
                {                    
                    // IMPORT_ID exists only on this branch, so it is added to the dictionary just
                    // here.
                    dicParam["IMPORT_ID"] = dr["IMPORT_ID"].ToString();
                    #region 修改增值税发票登记
                    // Only the money, tax, modifier and control columns change. The brand, product
                    // code and dates of the existing record stay as they were.
                    string sql = @"UPDATE T_VE_DB_INVOICE_IMPORT A
               SET A.GROU_MONEY        = @GROU_MONEY /*总金额*/,
                   A.GROUP_NOTAX_MONEY = @GROUP_NOTAX_MONEY /*不含税金额*/,
                   A.GROUP_TAX         = @GROUP_TAX /*税额*/,
                   A.LAST_UPDATED_DATE = sysdate /*最后更新时间*/,
                   A.UPDATE_CONTROL_ID = sys_guid() /*并发控制字段*/,
                   A.MODIFIER          = @USER_ID
             WHERE 1 = 1
               AND A.IMPORT_ID = @IMPORT_ID";
                    r = SqlQueryParser.Update(sql, dicParam, tran, "GROU_MONEY", "GROUP_NOTAX_MONEY", "GROUP_TAX", "USER_ID", "IMPORT_ID");
                    if (r <= 0)
                    {
                        throw new Exception("更新数据失败！");
                    }
                    #endregion
                }
                #region 更新汇总状态
                dicParam.Clear();
                // The summary status chain below runs once per summary ID. The check sits after
                // the invoice write, so every row is still written.
                string strCollectInvoiceId = dr["COLLECT_INVOICE_M_ID"].ToString();//汇总ID

                //避免重复更新
                if (dicCollectInvoiceM.ContainsKey(strCollectInvoiceId)) continue;
                dicCollectInvoiceM[strCollectInvoiceId] = 1;
                
                dicParam["USER_ID"] = dicData["USER_ID"].ToString();
                dicParam["INVOICE_NO"] = dr["INVOICE_NO"].ToString();
                dicParam["INVOICE_DATE"] = Convert.ToDateTime(dr["INVOICE_DATE"]).ToString("yyyy-MM-dd");
                dicParam["COLLECT_INVOICE_M_ID"] = dr["COLLECT_INVOICE_M_ID"].ToString();
                // The control ID read earlier serves as an optimistic lock. If another process
                // changed the summary since the read, the update matches zero rows and a
                // ConcurrencyException is thrown.
                dicParam["UPDATE_CONTROL_ID"] = dr["UPDATE_CONTROL_ID"].ToString();

                // Sets status 40 and stores the invoice number and date from the first row
                // processed for this summary. The three money columns are assigned their own
                // values.
                string strSQLCollect = @"UPDATE T_VE_BU_INV_COLLECT_M A
                   SET A.ASTATUS           = '40', /*汇总开票单状态 25,待发送SAP  35,已发送到SAP  40,SAP已返回凭证*/
                       A.MODIFIER          = @USER_ID, /*最后更新人员*/
                       A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                       A.UPDATE_CONTROL_ID = SYS_GUID(), /*并发控制字段*/
                       A.INVOICE_NO        = @INVOICE_NO, /*发票号码*/
                       A.TOTAL_MONEY_ALL   = A.TOTAL_MONEY_ALL, /*总金额*/
                       A.TOTAL_MONEY_NOTAX = A.TOTAL_MONEY_NOTAX, /*不含税金额*/
                       A.TAX_MONEY         = A.TAX_MONEY, /*税额*/
                       A.INVOICE_DATE      = TO_DATE(@INVOICE_DATE, 'YYYY-MM-DD') /*发票号码登记时间*/
                 WHERE A.COLLECT_INVOICE_M_ID = @COLLECT_INVOICE_M_ID 
                   AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID";
                r = SqlQueryParser.Update(strSQLCollect, dicParam, tran, "USER_ID", "INVOICE_NO", "INVOICE_DATE", "COLLECT_INVOICE_M_ID", "UPDATE_CONTROL_ID");
                if (r <= 0)
                {
                    throw new ConcurrencyException();
                }

                //更新申请单
                string strSQLAM = @"UPDATE T_VE_BU_INV_APPLY_M A
                               SET A.UPDATE_CONTROL_ID    = SYS_GUID(), /*并发控制字段*/
                                   A.INVOICE_APPLY_STATUS = '40', /*发票申请单状态*/
                                   A.MODIFIER             = @USER_ID, /*最后更新人员*/
                                   A.LAST_UPDATED_DATE    = SYSDATE /*最后更新时间*/
                             WHERE EXISTS (SELECT *
                                      FROM T_VE_BU_INV_COLLECT_M B
                                     WHERE B.COLLECT_INVOICE_M_ID = A.COLLECT_INVOICE_ID
                                       AND B.COLLECT_INVOICE_M_ID = @COLLECT_INVOICE_M_ID)";
                // At least one application row must point to this summary; otherwise the import
                // aborts with the bill number in the message.
                r = SqlQueryParser.Update(strSQLAM, dicParam, tran, "USER_ID", "COLLECT_INVOICE_M_ID");
                if (r <= 0)
                {
                    throw new Exception(string.Format("@序号{0}，数据错误！没有找到汇总单“{1}”对应的的申请单数据。",dr["ROWNO"],dr["COLLECT_BILL_NO"]));
                }

                //更新汇总明细
                string strSQLDetail = @"UPDATE T_VE_BU_INV_APPLY_D A
                               SET A.INVOICE_APPLY_STATUS = '40', /*发票申请单状态*/
                                   A.MODIFIER             = @USER_ID, /*最后更新人员*/
                                   A.LAST_UPDATED_DATE    = SYSDATE, /*最后更新时间*/
                                   A.UPDATE_CONTROL_ID    = SYS_GUID() /*并发控制字段*/
                             WHERE EXISTS
                                   (SELECT *
                                      FROM T_VE_BU_INV_COLLECT_M CM, T_VE_BU_INV_APPLY_M AM
                                     WHERE A.INV_APPLY_M_ID = AM.INV_APPLY_M_ID
                                       AND CM.COLLECT_INVOICE_M_ID = AM.COLLECT_INVOICE_ID
                                       AND CM.COLLECT_INVOICE_M_ID = @COLLECT_INVOICE_M_ID)";
                // Detail rows are found through their application rows, which point to this
                // summary, and get the same status 40.
                r = SqlQueryParser.Update(strSQLDetail, dicParam, tran, "USER_ID", "COLLECT_INVOICE_M_ID");
                #endregion
            }
            #endregion
            // Marks every pending staged row of this batch as done and replaces the GUID in REMARK
            // with a fixed label.
            dicCollectInvoiceM.Clear();
            dicParam.Clear();
            //将导入数据置为已导入
            dicParam["BID"] = strBid;
            string strImport = @"UPDATE T_VE_DB_INVOICE_IMPORT_BAK SET STATUS='1',REMARK='增值税专用发票登记' 
            WHERE STATUS='0' AND BID =@BID";
            SqlQueryParser.Update(strImport, dicParam, tran, "BID");

            // On success the dictionary is empty. DATA_WRONG is set only on the early-return path.
            return retDic;
        }



        /// <summary>
        /// 单行数据记录校验
        /// </summary>
        /// <param name="para"></param>
        /// <param name="rowIndex"></param>
        /// <returns></returns>
        private bool CheckImportData(Dictionary<string, string> para, int rowIndex)
        {
            // Any failure below is rethrown with a row prefix. For example, row 3 with no invoice
            // number gives "@第3行，发票号码不能为空！".
            try
            {
                // Checks run in order: bill number, invoice number, date present, then date
                // parsable. The first failure stops the rest.
                if (!para.ContainsKey("COLLECT_BILL_NO") || string.IsNullOrEmpty(para["COLLECT_BILL_NO"]))
                {
                    throw new Exception("汇总开票编号不能为空！");
                }

                if (!para.ContainsKey("INVOICE_NO") || string.IsNullOrEmpty(para["INVOICE_NO"]))
                {
                    throw new Exception("发票号码不能为空！");
                }
                if (!para.ContainsKey("INVOICE_DATE") || string.IsNullOrEmpty(para["INVOICE_DATE"]))
                {
                    throw new Exception("开票日期不能为空！");
                }
                DateTime dt;
                // DateTime.TryParse uses the current culture. The yyyy-MM-dd text produced by the
                // caller parses under common cultures.
                if (!DateTime.TryParse(para["INVOICE_DATE"], out dt))
                {
                    throw new Exception("开票日期格式不对！");
                }
                // The caller does not read the return value; only the exception matters.
                return true;
            }
            catch (Exception e)
            {
                throw new Exception("@第" + rowIndex + "行，" + e.Message);
            }
        }

        /// <summary>
        /// 增值税发票登记审核
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> CollectInvoiceCheck(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Both keys are required. UPDATE_CONTROL_ID must also be supplied, or the summary
            // update below can match no row.
            if (!dicParam.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                throw new Exception("操作人不能为空！");
            }
            if (!dicParam.ContainsKey("COLLECT_INVOICE_M_ID") || string.IsNullOrEmpty(dicParam["COLLECT_INVOICE_M_ID"]))
            {
                throw new Exception("汇总ID不能为空！");
            }
            dicParam["ASTATUS"] = "45";

            //更新汇总单状态为审核通过
            string sqlCollectM = @"UPDATE T_VE_BU_INV_COLLECT_M
                               SET MODIFIER           = @USER_ID /*最后更新人员*/,
                                   LAST_UPDATED_DATE  = SYSDATE /*最后更新时间*/,
                                   UPDATE_CONTROL_ID  = SYS_GUID() /*并发控制字段*/,
                                   ASTATUS            = '45' /*汇总开票单状态 */,
                                   CHECKDATE          = SYSDATE
                             WHERE 1 = 1
                               AND IS_ENABLE = '1'
                               AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                               AND COLLECT_INVOICE_M_ID = @COLLECT_INVOICE_M_ID";
            // Zero updated rows means the summary was changed since it was read, is disabled, or
            // does not exist. All three cases raise ConcurrencyException.
            int result = SqlQueryParser.Update(sqlCollectM, dicParam, tran, "USER_ID", "UPDATE_CONTROL_ID", "COLLECT_INVOICE_M_ID");
            if (result <= 0)
            {
                throw new ConcurrencyException();
            }
            #region 处理发票状态
            dicParam["INVOICE_APPLY_STATUS"] = "45";
            // The summary ID is copied under the name the application table uses, so the helper
            // call can key on it.
            dicParam["COLLECT_INVOICE_ID"] = dicParam["COLLECT_INVOICE_M_ID"];
            // The helper is given INVOICE_APPLY_STATUS as the column to set and COLLECT_INVOICE_ID
            // as the key column.
            result = Up_T_VE_BU_INV_APPLY_M(tran, dicParam, new string[] { "INVOICE_APPLY_STATUS" }, new string[] { "COLLECT_INVOICE_ID" });

            // 更新明细表信息
            string strIsUpdateDetail = @"UPDATE T_VE_BU_INV_APPLY_D D
                                       SET D.INVOICE_APPLY_STATUS = @INVOICE_APPLY_STATUS /*状态*/,
                                           D.MODIFIER             = @USER_ID /*最后更新人员*/,
                                           D.LAST_UPDATED_DATE    = SYSDATE /*最后更新时间*/,
                                           D.UPDATE_CONTROL_ID    = SYS_GUID() /*并发控制字段*/
                                     WHERE 1 = 1
                                       AND D.IS_ENABLE = '1'
                                       AND EXISTS (SELECT *
                                              FROM T_VE_BU_INV_APPLY_M M
                                             WHERE D.INV_APPLY_M_ID = M.INV_APPLY_M_ID
                                               AND M.COLLECT_INVOICE_ID = @COLLECT_INVOICE_ID)
                                    ";
            // Enabled detail rows whose application belongs to this summary take the same status
            // 45.
            result = SqlQueryParser.Update(strIsUpdateDetail, dicParam, tran, "INVOICE_APPLY_STATUS", "USER_ID", "COLLECT_INVOICE_ID");

            #endregion

            #region 如果存在折扣返利，修改折扣返利状态

            // Discount orders are linked to the summary through the bill number. The filter on the
            // summary ID is appended through Condition, and the query is run with a null
            // transaction.
            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql(@"SELECT A.DISCOUNT_ORDER_ID FROM T_CYVATRA_BU_DISCOUNT_ORDER A, T_VE_BU_INV_COLLECT_M CM
                            WHERE A.IS_ENABLE = '1' AND CM.COLLECT_BILL_NO = A.COLLECT_BILL_NO
                           ");
            parser.Condition("COLLECT_INVOICE_M_ID", " AND CM.COLLECT_INVOICE_M_ID = @COLLECT_INVOICE_M_ID", DbDataType.NONE);
            DataTable dt = parser.Query(dicParam, null);

            if (dt != null && dt.Rows.Count > 0)
            {
                List<string> strDiscountIdList = new List<string>();
                EVRILIO.DataAccess.Common.Finance.DDLRCashEnter dclass = new EVRILIO.DataAccess.Common.Finance.DDLRCashEnter();
                for (int intC = 0; intC < dt.Rows.Count; intC++)
                {
                    // The current discount ID is written into the shared parameter dictionary,
                    // which the cash-entry call receives along with the user and summary keys.
                    dicParam["DISCOUNT_ORDER_ID"] = dt.Rows[intC]["DISCOUNT_ORDER_ID"].ToString();

                    // Called once for each linked discount order, inside the caller's transaction.
                    dclass.IncreaseAmountByDiscount(tran, dicParam);

                    strDiscountIdList.Add(dicParam["DISCOUNT_ORDER_ID"]);

                }
                // A separate dictionary holds the numbered IN-list parameters, built the same way
                // as for the log insert in the import path.
                Dictionary<string, string> dicDiscountPara = new Dictionary<string, string>();
                List<string> strDiscountParamList = new List<string>();
                dicDiscountPara["USER_ID"] = dicParam["USER_ID"];
                for (int intD = 0; intD < strDiscountIdList.Count; intD++)
                {
                    dicDiscountPara["DISCOUNT_ORDER_ID_" + intD] = strDiscountIdList[intD];
                    strDiscountParamList.Add("DISCOUNT_ORDER_ID_" + intD);
                }
                string sql = @"UPDATE T_CYVATRA_BU_DISCOUNT_ORDER
                               SET COLLECT_PREPAY_DATE = SYSDATE,
                                   LAST_UPDATED_DATE   = SYSDATE,
                                   MODIFIER            = @USER_ID
                             WHERE 1 = 1
                               AND DISCOUNT_ORDER_ID IN (@" + string.Join(", @", strDiscountParamList) + ")";
                // USER_ID is added after the IN clause is built, so it is bound but not placed
                // inside the list.
                strDiscountParamList.Add("USER_ID");
                result = SqlQueryParser.Update(sql, dicDiscountPara, tran, strDiscountParamList.ToArray());
                // If no discount order row is updated, a DataAccessException is thrown.
                if (result < 1)
                {
                    throw new DataAccessException("折扣单上账修改失败!");
                }
            }
            #endregion
            // Success returns an empty dictionary; the outcome is carried by the database writes
            // alone.
            return new Dictionary<string, object>();
        }
    }
}
