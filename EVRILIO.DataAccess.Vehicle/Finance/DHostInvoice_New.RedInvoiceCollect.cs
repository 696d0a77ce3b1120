/*
 * Turns a set of invoice applications into one red-invoice collection: a header row in
 * T_VE_BU_INV_COLLECT_M and grouped detail rows in T_VE_BU_INV_COLLECT_D. Every step runs inside
 * the caller's transaction and is tied together by one GUID, stored as UPDATE_CONTROL_ID, which
 * keys the temporary rows in T_VE_BU_INV_APPLY_M_TMP and T_VE_BU_DISCOUNT_ORDER_TMP. The order is
 * fixed: validate the input, lock and count the applications, insert the header, insert the
 * details, mark the applications as collected, then derive the tax-exclusive amounts. Any failed
 * check throws, so the caller must roll back the transaction. The method also writes several keys
 * back into the caller's dicData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;
using VELTALIX.TEC.Data.Data2;

namespace EVRILIO.DataAccess.Vehicle.Finance
{
    public partial class DHostInvoice_New
    {
        /// <summary>
        /// 产生红字发票汇总单
        /// </summary>
        public IDictionary<string, object> ExeCollectInvoice_RED_NEW(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Result returned to the caller; it is filled only after every step has succeeded.
            IDictionary<string, object> dic = new Dictionary<string, object>();
            //产生汇总发票单号
            if (!dicData.ContainsKey("COLLECT_BILL_NO") || string.IsNullOrEmpty(dicData["COLLECT_BILL_NO"]))
            {
                // The order-code request is a copy of the input with DLR_ID and FORM_TYPE_ID
                // overridden, so dicData itself keeps its own DLR_ID.
                IDictionary<string, string> dicGetOrder = dicData.DicConstruct();
                dicGetOrder["DLR_ID"] = StaticConstant.MAIN_ID;
                dicGetOrder["FORM_TYPE_ID"] = OrderCodeType.销售发票汇总单;

                // Draws codes until one is not already used as a COLLECT_BILL_NO in the collection
                // header table. A code that exists there is discarded and another is drawn; a null
                // or empty result ends the loop.
                bool isCollect = true;
                while (isCollect)
                {
                    // Each pass writes the candidate into dicData, because the duplicate check
                    // below reads its parameter from there.
                    dicData["COLLECT_BILL_NO"] = GetOrderCode(dicGetOrder);
                    SqlQueryParser sqlCollect = new SqlQueryParser();
                    sqlCollect.Sql("SELECT 1 FROM VE.T_VE_BU_INV_COLLECT_M M WHERE 1=1 ");
                    //注：汇总单号
                    sqlCollect.Sql("COLLECT_BILL_NO", " AND M.COLLECT_BILL_NO=@COLLECT_BILL_NO", DbDataType.Char);

                    DataTable dtCollect = sqlCollect.Query(dicData, tran);

                    if (dtCollect != null && dtCollect.Rows.Count >= 1)
                    {
                        isCollect = true;
                    }
                    else
                    {
                        isCollect = false;
                    }
                }
            }

            // Required fields are checked only after a bill number has been generated. An empty
            // string counts the same as a missing key.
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
            // RET_AMOUNT and TRANSPORT_COST are optional and default to "0". The header's
            // transport cost and return amount are later summed from the temporary tables, not
            // read from these keys.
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

            //填充发票汇总主单
            dicData["COLLECT_INVOICE_M_ID"] = StringHelper.GetGUID();
            //影响行数
            int effect = 0;
            // This GUID is the batch key. It is also written into UPDATE_CONTROL_ID below, and
            // every later statement selects the temporary rows through it.
            string guid = StringHelper.GetGUID();

            // GetSqlByAddAppID receives the raw ID list and the batch GUID; an empty string from
            // it is treated as failure.
            string sqlAddAppId = GetSqlByAddAppID(dicData["INV_APPLY_M_ID_LIST"], guid);

            if (sqlAddAppId == string.Empty)
            {
                throw new Exception("产生发票汇总中间数据异常");
            }

            // The discount list is optional. An empty discount result aborts only when a non-blank
            // discount list was supplied.
            string strDiscount = string.Empty;
            if (dicData.ContainsKey("DISORDER_LIST") && !string.IsNullOrEmpty(dicData["DISORDER_LIST"]))
            {
                strDiscount = dicData["DISORDER_LIST"].Trim();
            }
            string sqlAddDiscount = GetSqlByDiscountID(strDiscount, guid);

            if (sqlAddDiscount == string.Empty && strDiscount.Trim() != string.Empty)
            {
                throw new Exception("产生折扣单中间数据异常");
            }
            // The key is written into dicData so that DicFilterToNew can copy it into each
            // narrowed parameter set used below.
            dicData["UPDATE_CONTROL_ID"] = guid;
            IDictionary<string, string> dicUpdate = dicData.DicFilterToNew("UPDATE_CONTROL_ID");
            StringBuilder sql_ = new StringBuilder();
            // Counts the temporary application rows in this batch. COUNT always returns exactly
            // one row, so the later comparison always has a number to check against.
            sql_.Append(@"SELECT NVL(COUNT(1),0) MYROWNUM FROM T_VE_BU_INV_APPLY_M_TMP TM WHERE 1=1 AND TM.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");
            // This count runs through QueryDataByVairable without the transaction argument.
            // dicData must contain the StaticConstant.UNIQUE_FLAG key, as every DBVairable call
            // below does.
            DataTable dt = DBVairable.QueryDataByVairable(sql_.ToString(), dicUpdate, dicData[StaticConstant.UNIQUE_FLAG].ToString());
            if (dt == null || dt.Rows.Count <= 0)
            {
                throw new Exception("无汇总信息");
            }
            //1.锁定发票申请单并校验并发
            sql_ = new StringBuilder();
            // The no-op update (CREATOR=CREATOR) row-locks every eligible application in the batch
            // for the rest of the transaction. Eligible means status 1, 4, 5 or 15 and not yet
            // collected.
            sql_.Append(@"UPDATE T_VE_BU_INV_APPLY_M M SET CREATOR=CREATOR 
                        WHERE M.INVOICE_APPLY_STATUS IN ('1','4','5','15')
                          AND COLLECT_INVOICE_ID IS NULL
                          AND EXISTS(SELECT 1 FROM T_VE_BU_INV_APPLY_M_TMP TM
                          WHERE TM.INV_APPLY_M_ID=M.INV_APPLY_M_ID
                            AND TM.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID)
                     ");
            effect = DBVairable.UpdateDataByVairableWithTrans(sql_.ToString(), dicUpdate, dicData[StaticConstant.UNIQUE_FLAG].ToString(), tran);
            // If any batch application is missing from the locked set, the counts differ and the
            // whole collection is aborted. For example, with 3 temp rows but 2 locked, one was
            // already collected or had its status changed.
            if (effect != int.Parse(dt.Rows[0]["MYROWNUM"].ToString()))
            {
                throw new Exception("发票申请单存在并发处理,操作已被中断！");
            }
            //2.插入发票汇总主单
            sql_ = new StringBuilder();
            // Header insert. ROWNUM<=1 takes the descriptive fields from a single application in
            // the batch. The amounts are batch-wide sums from the temporary tables.
            sql_.Append(@"INSERT INTO T_VE_BU_INV_COLLECT_M
                          (COLLECT_INVOICE_M_ID,
                          COLLECT_INVOICE_DATE,
                          DLR_ID,
                          COLLECT_BILL_NO,                       
                          APPLY_DLR_ID,
                          COLLECT_TYPE,
                          SOURCE_COLLECT_ID,
                          FS_STATUS,
                          CUST_TYPE,
                          APPLY_COMP_SHORT_NAME,
                          APPLICANT_NAME,
                          APPLICANT_ADDR,
                          APPLICANT_BANK,
                          APPLICANT_TAX,
                          APPLICANT_BANK_ACCOUNT,
                          TRANSPORT_ARRIVE_PLACE,
                          TRANSPORT_START_PLACE,
                          TRANSPORT_COST,
                          ASTATUS,
                          INV_AMOUNT,
                          RET_AMOUNT,
                          INV_ZIP,  
                          REMARK,
                          COLLECT_SPAN_BEGIN,
                          COLLECT_SPAN_END,
                          INVOICETYPE,                        
                          IFMODIFY,
                          MODEL_NAME,
                          CAR_BRAND_CODE,
                          CREATOR,
                          MODIFIER,  
                         TAX_RATE,
                          DLR_ACCOUNT_CODE
                     )");
            // For customer type 'A', each non-null sale-info field from T_VE_BU_DB_DLR_SALEINFO
            // replaces the matching applicant field. INVOICETYPE maps COLLECT_TYPE '2' to 'add'
            // and '3' to 'red'; any other value passes through unchanged. When lookup VE0254/20 is
            // enabled with name '1', brand '4' is stored as '1'. TAX_RATE comes from lookup
            // VE0237/1. For application type '4', the account code comes from PACK_DLR_ACCOUNT
            // rather than from the application.
            sql_.Append(@"SELECT @COLLECT_INVOICE_M_ID,	
	                    TRUNC(SYSDATE),		                  
	                    F_CYVATRA_GET_BRAND_OEM(A.CAR_BRAND_CODE),	/*主机厂*/
                        @COLLECT_BILL_NO,
                        A.CUST_ID,	/*专营店ID*/
                       A.CUST_TYPE, /*@COLLECT_TYPE*/
                        NULL,
                       '0',
                       A.CUST_TYPE,	/*客户类别*/
	                   A.APPLY_COMP_SHORT_NAME,	/*申请单位简称*/
	                  CASE WHEN A.CUST_TYPE='A' AND S.INV_NAME IS NOT NULL THEN S.INV_NAME ELSE A.APPLICANT_NAME END,	/*申请单位名称*/
	                  CASE WHEN A.CUST_TYPE='A' AND S.INV_ADDR IS NOT NULL THEN S.INV_ADDR ELSE A.APPLICANT_ADDR END,	/*申请单位地址*/
	                  CASE WHEN A.CUST_TYPE='A' AND S.INV_BANK IS NOT NULL THEN S.INV_BANK ELSE A.APPLICANT_BANK END,	/*申请单位开户行*/
	                  CASE WHEN A.CUST_TYPE='A' AND S.TAX_NO IS NOT NULL THEN S.TAX_NO ELSE  A.APPLICANT_TAX END,	/*申请单位税号*/
	                  CASE WHEN A.CUST_TYPE='A' AND S.INV_ACCOUNT IS NOT NULL THEN S.INV_ACCOUNT ELSE   A.APPLICANT_BANK_ACCOUNT END,	/*申请单位开户行账号*/
                       A.TRANSPORT_ARRIVE_PLACE,	/*运输送达地*/
	                   A.TRANSPORT_START_PLACE,	/*运输起始地*/
                       /*@TRANSPORT_COST,*/	/*运费*/
                       (SELECT NVL(SUM(TRANSPORT_COST),0) FROM T_VE_BU_INV_APPLY_M_TMP TMP WHERE TMP.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID ),
                       '20',
                      /*@INV_AMOUNT,*/
                      (SELECT NVL(SUM(INV_APPLY_AMOUNT),0) FROM T_VE_BU_INV_APPLY_M_TMP TMP WHERE TMP.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID ),
	                  /*@RET_AMOUNT,*/
                      (SELECT NVL(SUM(DISCOUNT_AMOUNT),0) FROM T_VE_BU_DISCOUNT_ORDER_TMP TMP WHERE TMP.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID),
                      A.INV_ZIP,/*邮政编号*/
                      NULL,
                     TO_DATE( @COLLECT_SPAN_BEGIN,'YYYY-MM-DD'),
	                 TO_DATE(@COLLECT_SPAN_END,'YYYY-MM-DD'),
                      DECODE(@COLLECT_TYPE,'2','add','3','red',@COLLECT_TYPE),/*发票类型 add：增值税,red：红票*/
                      '0',
                      'VE',
                    (CASE WHEN (SELECT COUNT(1) FROM CYVATRA.T_CYVATRA_LOOKUP_VALUE V
                         WHERE V.LOOKUP_TYPE_CODE='VE0254' AND V.LOOKUP_VALUE_CODE='20' AND V.IS_ENABLE='1' AND V.LOOKUP_VALUE_NAME='1') >=1 THEN DECODE(A.CAR_BRAND_CODE,'4','1',A.CAR_BRAND_CODE)  ELSE A.CAR_BRAND_CODE END) AS CAR_BRAND_CODE,
                      
                      @USER_ID,
                      @USER_ID,
                      (SELECT LOOKUP_VALUE_NAME FROM T_CYVATRA_LOOKUP_VALUE WHERE IS_ENABLE='1' AND LOOKUP_TYPE_CODE='VE0237' AND LOOKUP_VALUE_CODE='1') 
                      ,DECODE(A.INVOICE_APPLY_TYPE,'4',PACK_DLR_ACCOUNT.FUN_GET_ACCOUNTCODE_BYCARBRAND( A.CUST_ID,A.CAR_BRAND_CODE,'VE'), A.DLR_ACCOUNT_CODE)
                ");
            sql_.Append(@"  FROM  T_VE_BU_INV_APPLY_M A LEFT JOIN T_VE_DB_DLR_SALEINFO S ON S.DLR_ID=A.CUST_ID WHERE 1=1 AND ROWNUM<=1 AND EXISTS(SELECT INV_APPLY_M_ID FROM T_VE_BU_INV_APPLY_M_TMP AAA WHERE AAA.INV_APPLY_M_ID=A.INV_APPLY_M_ID 
  AND AAA.IS_ENABLE='1' AND AAA.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID ) ");

            // Only the parameters named in the header SQL are passed. DicFilterToNew builds the
            // narrowed dictionary from the comma-separated key list.
            IDictionary<string, string> dicNew = dicData.DicFilterToNew(@"COLLECT_INVOICE_M_ID,COLLECT_BILL_NO,COLLECT_TYPE,
                                 COLLECT_SPAN_BEGIN,COLLECT_SPAN_END,USER_ID,UPDATE_CONTROL_ID");
            effect = DBVairable.UpdateDataByVairableWithTrans(sql_.ToString(), dicNew, dicData[StaticConstant.UNIQUE_FLAG].ToString(), tran);
            // Exactly one header row must be created. Zero rows means no enabled temporary
            // application matched the batch key.
            if (effect != 1)
            {
                throw new DataAccessException("汇总发票主单失败");
            }

            //插入发票汇总明细单
            sql_ = new StringBuilder();
            // Detail rows are grouped by customer, car configuration and brand. DETAIL_NO takes
            // the ROWNUM of the outer select, so the numbering runs 1, 2, 3 in output order.
            sql_.Append(@"INSERT INTO T_VE_BU_INV_COLLECT_D
                (DETAIL_NO,COLLECT_INVOICE_D_ID,
                DLR_ID,
                INV_APPLY_D_ID,
                CAR_CONFIG_ID,
                CREATOR,
                MODIFIER,
                COLLECT_INVOICE_M_ID,
                CAR_CONFIG_CODE,
                CAR_SERIES_ID,
                PNAME,
                QTY,
                UNIT,
                CAR_PRICE, 
                TOTAL_MONEY_ALL,              
                DISCOUNT_ITEM_FLAG)");
            // QTY sums +1 for each non-negative amount and -1 for each negative one. CAR_PRICE is
            // QTY times the average, or 0 when QTY is 0. Worked example: amounts -100000 and
            // -100000 give QTY -2, a sum of -200000 and an average of 100000, so CAR_PRICE is
            // -200000. TOTAL_MONEY_ALL receives the plain sum, so the two match whenever QTY is
            // not 0.
            sql_.Append(@"SELECT ROWNUM ROWNO,
             RR.COLLECT_INVOICE_D_ID,
             RR.DLR_ID,
             RR.HOST_ID,
             RR.CAR_CONFIG_ID,
             RR.CREATOR,
             RR.MODIFIER,
             RR.COLLECT_INVOICE_M_ID,
             RR.CAR_CONFIG_CODE,
             RR.CAR_SERIES_ID,
             RR.PNAME,
             RR.QTY,
             RR.UNIT,
             RR.CAR_PRICE,
             RR.TOTAL_MONEY_NOTAX,
             RR.DISCOUNT_ITEM_FLAG
        FROM (SELECT SYS_GUID() AS COLLECT_INVOICE_D_ID,
                     TM.CUST_ID AS DLR_ID,
                     F_CYVATRA_GET_BRAND_OEM(TM.CAR_BRAND_CODE) HOST_ID, /*主机厂*/
                     CAR_CONFIG_ID AS CAR_CONFIG_ID,
                     @USER_ID AS CREATOR,
                     @USER_ID AS MODIFIER,
                     @COLLECT_INVOICE_M_ID AS COLLECT_INVOICE_M_ID,
                     (SELECT G.CAR_CONFIG_CODE
                        FROM T_MDM_VE_CAR_CONFIG G
                       WHERE G.CAR_CONFIG_ID = CD.CAR_CONFIG_ID) AS CAR_CONFIG_CODE,
                     (SELECT G.CAR_SERIES_ID
                        FROM V_VE_BASE_CARTYPECONFIG G
                       WHERE G.CAR_CONFIG_ID = CD.CAR_CONFIG_ID) AS CAR_SERIES_ID,
                     (SELECT V.SMALL_CAR_TYPE_CN FROM V_VE_BASE_CARTYPECONFIG V
                          WHERE V.CAR_CONFIG_ID=CD.CAR_CONFIG_ID) AS PNAME,
                     SUM(CASE WHEN INVOICE_AMOUNT<0 THEN -1 ELSE 1 END) AS QTY,
                     '辆' AS UNIT,
                SUM(CASE WHEN INVOICE_AMOUNT<0 THEN -1 ELSE 1 END) *
                DECODE(SUM(CASE WHEN INVOICE_AMOUNT<0 THEN -1 ELSE 1 END),0,0,
                   SUM(INVOICE_AMOUNT) / SUM(CASE WHEN INVOICE_AMOUNT<0 THEN -1 ELSE 1 END)) AS CAR_PRICE,
                     SUM(INVOICE_AMOUNT) AS TOTAL_MONEY_NOTAX,
                     '0' AS DISCOUNT_ITEM_FLAG
                FROM T_VE_BU_INV_APPLY_D CD, T_VE_BU_INV_APPLY_M_TMP TM
               WHERE CD.IS_ENABLE = '1'
                 AND CD.INV_APPLY_M_ID = TM.INV_APPLY_M_ID
                 AND TM.DLR_ID IS NOT NULL");
            // TM.DLR_ID IS NOT NULL excludes temp rows without a dealer from the details, even
            // though the header counted them.
            sql_.Append(@" AND TM.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");
            sql_.Append(@" GROUP BY TM.CUST_ID,CD.CAR_CONFIG_ID,TM.CAR_BRAND_CODE) RR");
            dicNew = dicData.DicFilterToNew("COLLECT_INVOICE_M_ID,USER_ID,UPDATE_CONTROL_ID");

            effect = DBVairable.UpdateDataByVairableWithTrans(sql_.ToString(), dicNew, dicData[StaticConstant.UNIQUE_FLAG].ToString(), tran);
            // Zero inserted details passes this check. It is caught later, when the tax update on
            // the details affects no rows.
            if (effect < 0)
            {
                throw new ConcurrencyException("新增发票汇总明细单失败");
            }
            //修改发票申请单主单和详细状态
            dicData["INVOICE_APPLY_STATUS"] = "20";
            // Status "20" marks the applications as collected and links them to the new header.
            // The COLLECT_INVOICE_ID IS NULL condition stops a row from being linked twice.
            sql_ = new StringBuilder();
            sql_.Append(@"UPDATE  T_VE_BU_INV_APPLY_M A 	/*主机厂发票主单*/
              SET A.INVOICE_APPLY_STATUS=@INVOICE_APPLY_STATUS,	/*发票申请单状态*/
              A.COLLECT_INVOICE_ID=@COLLECT_INVOICE_M_ID,  /*汇总发票ID*/
              A.MODIFIER=@USER_ID,	/*最后更新人员*/
              A.LAST_UPDATED_DATE=SYSDATE,	/*最后更新时间*/
              A.UPDATE_CONTROL_ID=SYS_GUID()	/*并发控制字段*/
             WHERE 1=1 AND A.IS_ENABLE='1' 
              AND A.COLLECT_INVOICE_ID IS NULL ");
            // A fresh SYS_GUID replaces each application's UPDATE_CONTROL_ID. Concurrent holders
            // of the old value can therefore detect the change.
            sql_.Append(" AND EXISTS(SELECT INV_APPLY_M_ID FROM T_VE_BU_INV_APPLY_M_TMP AAA " +
                       " WHERE AAA.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID AND AAA.INV_APPLY_M_ID=A.INV_APPLY_M_ID) ");

            dicNew =
                dicData.DicFilterToNew(
                    "COLLECT_INVOICE_M_ID,USER_ID,INVOICE_APPLY_STATUS,UPDATE_CONTROL_ID");

            effect = DBVairable.UpdateDataByVairableWithTrans(sql_.ToString(), dicNew, dicData[StaticConstant.UNIQUE_FLAG].ToString(), tran);
            // At least one master row must be updated; zero means none of the locked batch rows
            // was still enabled and uncollected.
            if (effect <= 0)
            {
                throw new DataAccessException("批量修改主机厂发票申请主单状态失败");
            }

            sql_ = new StringBuilder();
            // Detail lines of every batch application get the same status. An application with no
            // enabled details updates zero rows, and that is accepted.
            sql_.Append(@"UPDATE T_VE_BU_INV_APPLY_D A /*主机厂发票主单*/
                       SET A.INVOICE_APPLY_STATUS = @INVOICE_APPLY_STATUS, /*发票申请单状态*/
                           A.MODIFIER             = @USER_ID, /*最后更新人员*/
                           A.LAST_UPDATED_DATE    = SYSDATE, /*最后更新时间*/
                           A.UPDATE_CONTROL_ID    = SYS_GUID() /*并发控制字段*/
                     WHERE 1 = 1
                       AND A.IS_ENABLE = '1'
                      AND EXISTS(SELECT * FROM T_VE_BU_INV_APPLY_M_TMP M WHERE M.INV_APPLY_M_ID=A.INV_APPLY_M_ID
                       AND M.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID) ");
            dicNew =
                dicData.DicFilterToNew("UPDATE_CONTROL_ID,USER_ID,INVOICE_APPLY_STATUS");

            effect = DBVairable.UpdateDataByVairableWithTrans(sql_.ToString(), dicNew, dicData[StaticConstant.UNIQUE_FLAG].ToString(), tran);
            if (effect < 0)
            {
                throw new DataAccessException("批量修改主机厂发票申请明细单状态失败");
            }
            //计算汇总单及明细的不含税金额、税额
            IDictionary<string, string> dicKey = new Dictionary<string, string>();
            // The tax recalculation uses only the new header ID as its parameter.
            dicKey["COLLECT_INVOICE_M_ID"] = dicData["COLLECT_INVOICE_M_ID"];
            // The total is INV_AMOUNT minus RET_AMOUNT. The tax-exclusive part is the total
            // divided by 1 plus the rate, truncated toward zero to 2 decimals, and the tax is the
            // remainder. Worked example: a total of 100 at rate 0.17 gives 85.47 tax-exclusive and
            // 14.53 tax. A missing rate defaults to 0.17 and is written back.
            string sql = @"UPDATE T_VE_BU_INV_COLLECT_M
                               SET TOTAL_MONEY_ALL   = NVL(INV_AMOUNT,0)-NVL(RET_AMOUNT,0),
                                   TOTAL_MONEY_NOTAX = TRUNC((NVL(INV_AMOUNT,0)-NVL(RET_AMOUNT,0)) / (1 + NVL(TAX_RATE, 0.17)), 2),
                                                       TAX_MONEY = (NVL(INV_AMOUNT,0)-NVL(RET_AMOUNT,0)) -
                                                       TRUNC((NVL(INV_AMOUNT,0)-NVL(RET_AMOUNT,0)) / (1 + NVL(TAX_RATE, 0.17)), 2),
                                   TAX_RATE          = NVL(TAX_RATE, 0.17)
                             WHERE COLLECT_INVOICE_M_ID = @COLLECT_INVOICE_M_ID
                            ";
            // The row count from the header update is overwritten by the detail update below and
            // is not checked.
            int TOTAL_MONEY_ALL = SqlQueryParser.Update(sql, dicKey, tran, "COLLECT_INVOICE_M_ID");

            // Each detail uses the header's rate, with the same 0.17 default, and splits its own
            // TOTAL_MONEY_ALL the same way. For a red amount of -11700, that gives -10000
            // tax-exclusive and -1700 tax.
            sql = @"UPDATE T_VE_BU_INV_COLLECT_D D
                        SET TOTAL_MONEY_NOTAX = TRUNC(TOTAL_MONEY_ALL /
                                                      (1 + (SELECT NVL(TAX_RATE, 0.17)
                                                              FROM T_VE_BU_INV_COLLECT_M M
                                                             WHERE M.COLLECT_INVOICE_M_ID =
                                                                   D.COLLECT_INVOICE_M_ID)),
                                                      2),
                            TAX_MONEY         = TOTAL_MONEY_ALL -
                                                TRUNC(TOTAL_MONEY_ALL /
                                                      (1 + (SELECT NVL(TAX_RATE, 0.17)
                                                              FROM T_VE_BU_INV_COLLECT_M M
                                                             WHERE M.COLLECT_INVOICE_M_ID =
                                                                   D.COLLECT_INVOICE_M_ID)),
                                                      2)
                      WHERE 1=1 AND COLLECT_INVOICE_M_ID = @COLLECT_INVOICE_M_ID";

            TOTAL_MONEY_ALL = SqlQueryParser.Update(sql, dicKey, tran, "COLLECT_INVOICE_M_ID");

            // This check reads the detail-update count, so a collection with no detail rows fails
            // here and the transaction is expected to roll back.
            if (TOTAL_MONEY_ALL <= 0)
            {
                throw new DataAccessException("计算其他金额失败");
            }
            // Flag "1" with the user message signals success to the caller.
            dic[MessageType.消息返回标记] = "1";
            dic[MessageType.用户提醒信息] = "发票汇总成功！";
            // The input application ID list is echoed back unchanged.
            dic["INV_APPLY_M_ID_LIST"] = dicData["INV_APPLY_M_ID_LIST"];
            return dic;
        }
    }
}
