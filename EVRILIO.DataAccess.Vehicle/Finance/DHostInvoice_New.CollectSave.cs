/*
 * Builds one collected invoice inside the caller's transaction from the invoice applications and
 * discount orders staged in the temp tables under a given control id. First it counts the staged
 * rows. It then runs no-op updates that lock the live rows and checks that every staged row still
 * qualifies. Next it inserts one header row, vehicle detail rows and discount detail rows, and
 * stamps the status, the header id and the bill number back onto the source rows. Last it fills in
 * the tax split on the header and on each detail. Every failed check throws, and the caller
 * handles the transaction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using EVRILIO.Tools;
namespace EVRILIO.DataAccess.Vehicle.Finance
{
    public partial class DHostInvoice_New
    {
        /// <summary>
        ///     将临时表中选中的专营店发票申请单及折扣单汇总，生成发票汇总主单及明细单，
        ///并回写发票申请单状态、折扣单汇总单号，计算汇总发票的税额等金额；
        /// </summary>
        /// <date>2015-01-08</date>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <param name="guid"></param>
        /// <returns></returns>
        private IDictionary<string, object> SaveInvoice0709(DbTransaction tran, IDictionary<string,string> dicData,string guid )
        {
            IDictionary<string, object> dicReturn = new Dictionary<string, object>();
            // Writes the guid into dicData itself, so the caller's dictionary carries it
            // afterward; every later statement binds this value to select the staged rows.
            dicData["UPDATE_CONTROL_ID"] = guid;
            string strItemName = string.Empty;
            // When INVOICE_ITEM is missing or empty, strItemName stays empty; it is used only as
            // the item text for discount groups whose total is negative.
            if (dicData.ContainsKey("INVOICE_ITEM") && !string.IsNullOrEmpty(dicData["INVOICE_ITEM"]))
            {
                strItemName=dicData["INVOICE_ITEM"].Trim();
            }
            //判断是否有可以保存的数据  专营店发票申请
            IDictionary<string ,string> dicInvData = dicData.DicFilterToNew("UPDATE_CONTROL_ID");
            StringBuilder strBuilder = new StringBuilder();
            // COUNT always yields exactly one row, so MYROWNUM holds the number of enabled staged
            // applications, which may be 0; the later lock step compares its result against this
            // number.
            strBuilder.Append("SELECT NVL(COUNT(1),0) MYROWNUM FROM T_VE_BU_INV_APPLY_M_TMP TM WHERE 1=1 \r\n                AND  IS_ENABLE='1' AND TM.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");
            // Neither count query is given tran; only the updates and inserts run inside the
            // transaction.
            DataTable dataTable = DBVairable.QueryDataByVairable(strBuilder.ToString(), dicInvData, dicData[StaticConstant.UNIQUE_FLAG].ToString(), (string)null);
            if (dataTable == null || dataTable.Rows.Count <= 0)
            {
                throw new Exception("无汇总信息");
            } 
            //判断是否有可以保存的数据  折扣单
            strBuilder = new StringBuilder();
            strBuilder.Append("SELECT NVL(COUNT(1),0) MYROWNUM FROM T_VE_BU_DISCOUNT_ORDER_TMP TM WHERE 1=1  AND  IS_ENABLE='1' AND TM.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");
            DataTable dataTableDis = DBVairable.QueryDataByVairable(strBuilder.ToString(), dicInvData, dicData[StaticConstant.UNIQUE_FLAG].ToString(), (string)null);
            // Only a null result aborts here; a discount count of 0 is allowed, and the discount
            // lock step is then skipped.
            if (dataTableDis == null)
            {
                throw new Exception("折扣单汇总信息异常");
            }

            /*判断已选择的发票申请是否已被其他人汇总*/
            strBuilder = new StringBuilder();
            // SET CREATOR=CREATOR leaves the data unchanged, but it takes row locks inside tran
            // and returns how many staged applications are still in one of the listed statuses and
            // have no COLLECT_INVOICE_ID yet.
            strBuilder.Append(@"UPDATE T_VE_BU_INV_APPLY_M M SET CREATOR=CREATOR 
                        WHERE M.INVOICE_APPLY_STATUS IN ('1','4','5','15')
                          AND COLLECT_INVOICE_ID IS NULL
                          AND EXISTS(SELECT 1 FROM T_VE_BU_INV_APPLY_M_TMP TM
                          WHERE TM.INV_APPLY_M_ID=M.INV_APPLY_M_ID AND TM.IS_ENABLE='1'
                            AND TM.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID)
                     ");
            int intNum = DBVairable.UpdateDataByVairableWithTrans(strBuilder.ToString(), dicInvData, dicData[StaticConstant.UNIQUE_FLAG].ToString(),tran);
            // A mismatch means at least one staged application changed status or was collected
            // after staging. For example, 5 staged rows but only 4 rows updated throws here,
            // before anything is inserted.
            if (intNum != int.Parse(dataTable.Rows[0]["MYROWNUM"].ToString()))
            {
                throw new Exception("发票申请单存在并发处理,操作已被中断！");
            }
            //判断折扣单是否在并发 发票申请单存在 折扣单折扣单汇总信息才>0
            if (dataTableDis.Rows.Count >= 1 && int.Parse(dataTableDis.Rows[0]["MYROWNUM"].ToString()) >= 1)
            {
                strBuilder = new StringBuilder();
                // This uses the same no-op lock pattern as the applications: discount orders must
                // be enabled, in module VE, have FI_CHECK_FLAG 1, be unlocked and have no
                // COLLECT_BILL_NO, or the count will not match.
                strBuilder.Append(@"UPDATE T_CYVATRA_BU_DISCOUNT_ORDER D SET CREATOR=CREATOR 
                        WHERE D.IS_ENABLE='1' AND MODULE_ID='VE' 
                         AND D.FI_CHECK_FLAG='1' AND NVL(D.IS_LOCK,'0')='0' AND D.COLLECT_BILL_NO IS NULL 
                         AND EXISTS(SELECT 1 FROM T_VE_BU_DISCOUNT_ORDER_TMP TMP WHERE TMP.DISCOUNT_ORDER_ID=D.DISCOUNT_ORDER_ID
                          AND TMP.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID AND TMP.IS_ENABLE='1')
                     ");
                intNum = DBVairable.UpdateDataByVairableWithTrans(strBuilder.ToString(), dicInvData, dicData[StaticConstant.UNIQUE_FLAG].ToString(), tran);
                if (intNum != int.Parse(dataTableDis.Rows[0]["MYROWNUM"].ToString()) )
                {
                    throw new Exception("折扣单存在并发处理,程序中断");
                }
            } 
            #region 发票汇总操作
            //创建发票汇总主单数据
            strBuilder = new StringBuilder();
            // Columns are filled by position from the SELECT below, so both lists must stay in the
            // same order and have the same length.
            strBuilder.Append(@"INSERT INTO T_VE_BU_INV_COLLECT_M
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
            // COLLECT_TYPE is filled from A.CUST_TYPE, while @COLLECT_TYPE only feeds INVOICETYPE
            // through DECODE ('2' gives 'add', '3' gives 'red', and any other value is copied as
            // is). The three amounts are sums over all staged rows, not values of the single
            // source row.
            strBuilder.Append(@"SELECT @COLLECT_INVOICE_M_ID,	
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
                       (SELECT NVL(SUM(TRANSPORT_COST),0) FROM T_VE_BU_INV_APPLY_M_TMP TMP WHERE 1=1   
                     AND IS_ENABLE='1' AND TMP.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID ),
                       '20',
                      /*@INV_AMOUNT,*/
                      (SELECT NVL(SUM(INV_APPLY_AMOUNT),0) FROM T_VE_BU_INV_APPLY_M_TMP TMP WHERE  1=1   
                     AND IS_ENABLE='1' AND TMP.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID ),
	                  /*@RET_AMOUNT,*/
                      (SELECT NVL(SUM(DISCOUNT_AMOUNT),0) FROM T_VE_BU_DISCOUNT_ORDER_TMP TMP WHERE  1=1   
                     AND IS_ENABLE='1' AND TMP.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID),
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
            // ROWNUM<=1 picks one staged application to supply the party, address, brand and
            // account fields. For cust type A, each non-null sale-info value from S replaces the
            // matching applicant field.
            strBuilder.Append("  FROM  T_VE_BU_INV_APPLY_M A LEFT JOIN T_VE_DB_DLR_SALEINFO S ON A.CUST_ID=S.DLR_ID WHERE 1=1 AND ROWNUM<=1 AND EXISTS(SELECT INV_APPLY_M_ID FROM T_VE_BU_INV_APPLY_M_TMP AAA WHERE AAA.INV_APPLY_M_ID=A.INV_APPLY_M_ID" + "\r\n" +
"   AND AAA.IS_ENABLE='1'" + "\r\n" +
"   AND AAA.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID ) ");
            // This statement binds exactly these seven keys, so dicData must contain all of them.
            IDictionary<string, string> dicCollectData =
                dicData.DicFilterToNew(@"COLLECT_INVOICE_M_ID,COLLECT_BILL_NO,COLLECT_TYPE,
                                 COLLECT_SPAN_BEGIN,COLLECT_SPAN_END,USER_ID,UPDATE_CONTROL_ID");
            intNum = DBVairable.UpdateDataByVairableWithTrans(strBuilder.ToString(), dicCollectData,   dicData[StaticConstant.UNIQUE_FLAG].ToString(), tran);
            // The header insert must produce exactly one row; 0 means no enabled application
            // matched the EXISTS.
            if (intNum != 1)
            {
                throw new DataAccessException("汇总发票主单失败");
            }

            strBuilder = new StringBuilder();
            //创建发票汇总明细单数据
            strBuilder.Append(@"INSERT INTO T_VE_BU_INV_COLLECT_D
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
            // Values are placed by position: HOST_ID goes into INV_APPLY_D_ID, and the sum aliased
            // TOTAL_MONEY_NOTAX goes into TOTAL_MONEY_ALL. DETAIL_NO is ROWNUM, so vehicle lines
            // are numbered from 1.
            strBuilder.Append(@"SELECT ROWNUM ROWNO,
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
                 DECODE(SUM(CASE WHEN INVOICE_AMOUNT<0 THEN -1 ELSE 1 END),0,0,
                   SUM(INVOICE_AMOUNT) / SUM(CASE WHEN INVOICE_AMOUNT<0 THEN -1 ELSE 1 END)
                  ) AS CAR_PRICE,
                     SUM(INVOICE_AMOUNT) AS TOTAL_MONEY_NOTAX,
                     '0' AS DISCOUNT_ITEM_FLAG
                FROM T_VE_BU_INV_APPLY_D CD, T_VE_BU_INV_APPLY_M_TMP TM
               WHERE CD.IS_ENABLE = '1' AND TM.IS_ENABLE='1'
                 AND CD.INV_APPLY_M_ID = TM.INV_APPLY_M_ID
                 AND TM.DLR_ID IS NOT NULL");
            strBuilder.Append(" AND TM.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID");
            // There is one line per dealer, car config and brand. QTY counts rows with sign; for
            // example amounts 100000, 100000 and -100000 give QTY 1, sum 100000 and CAR_PRICE
            // 100000. When the signs cancel to QTY 0, DECODE sets the price to 0 instead of
            // dividing by zero.
            strBuilder.Append(" GROUP BY TM.CUST_ID,CD.CAR_CONFIG_ID,TM.CAR_BRAND_CODE) RR");
            dicCollectData =
              dicData.DicFilterToNew(@"COLLECT_INVOICE_M_ID,USER_ID,UPDATE_CONTROL_ID");
            intNum = DBVairable.UpdateDataByVairableWithTrans(strBuilder.ToString(), dicCollectData,  dicData[StaticConstant.UNIQUE_FLAG].ToString(),tran);
            // Only a negative count throws, so a collection with no vehicle detail rows still goes
            // on.
            if (intNum < 0)
            {
                throw new ConcurrencyException("新增发票汇总明细单失败");
            }  
            //创建发票汇总明细单数据  折扣信息明细单
            strBuilder = new StringBuilder();
            // This insert list puts INV_APPLY_D_ID before DLR_ID and adds DISCOUNT_ITEM. RR.* is
            // mapped to it by position, so the brand value lands in INV_APPLY_D_ID.
            strBuilder.Append(@"INSERT INTO T_VE_BU_INV_COLLECT_D
                      (DETAIL_NO,
                       COLLECT_INVOICE_D_ID,
                       INV_APPLY_D_ID,
                       DLR_ID,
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
                       DISCOUNT_ITEM_FLAG,
                       DISCOUNT_ITEM)");
            strBuilder.Append(@" select ROWNUM + (SELECT TO_NUMBER(NVL(MAX(DETAIL_NO),0))
                     FROM T_VE_BU_INV_COLLECT_D ICD
                    WHERE ICD.COLLECT_INVOICE_M_ID = @COLLECT_INVOICE_M_ID),
         RR.*
    from (SELECT SYS_GUID() AS COLLECT_INVOICE_D_ID,
                 F_CYVATRA_GET_BRAND_OEM(CD.CAR_BRAND_CODE), /*主机厂*/
                 DLR_ID AS DLR_ID,
                 '　' AS CAR_CONFIG_ID,
                  @USER_ID AS CREATOR,
                  @USER_ID AS MODIFIER,
                 @COLLECT_INVOICE_M_ID AS COLLECT_INVOICE_M_ID,
                 NULL AS CAR_CONFIG_CODE,
                 CAR_SERIES_ID AS CAR_SERIES_ID,
                 NULL AS PNAME,
                 NULL AS QTY,
                 NULL AS UNIT,
                 NULL AS CAR_PRICE,
                 SUM(DISCOUNT_AMOUNT) AS TOTAL_MONEY_NOTAX,
                 (CASE
                   WHEN SUM(DISCOUNT_AMOUNT) > 0 THEN
                    '1'
                   ELSE
                    '2'
                 END) AS DISCOUNT_ITEM_FLAG,");
                            // A group whose sum is positive gets flag 1 and no item. A negative
                            // sum gets flag 2 and the INVOICE_ITEM text. A sum of exactly 0 gets
                            // flag 2 but an empty item, which Oracle stores as NULL.
                            strBuilder.Append(" (CASE WHEN SUM(DISCOUNT_AMOUNT) < 0 THEN @INVOICE_ITEM ELSE '' END ) AS DISCOUNT_ITEM ");
                            strBuilder.Append("FROM T_VE_BU_DISCOUNT_ORDER_TMP CD WHERE 1=1 AND CD.IS_ENABLE='1' AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID AND CD.DLR_ID IS NOT NULL ");
                            strBuilder.Append(" GROUP BY DLR_ID,CAR_SERIES_ID,CAR_BRAND_CODE ) RR");
                            dicCollectData =
                               dicData.DicFilterToNew(@"COLLECT_INVOICE_M_ID,USER_ID,UPDATE_CONTROL_ID");
                            // INVOICE_ITEM is added after filtering so that the trimmed value, or
                            // an empty string, is always bound, even when dicData lacks the key.
                            dicCollectData["INVOICE_ITEM"] = strItemName;
                            intNum = DBVairable.UpdateDataByVairableWithTrans(strBuilder.ToString(), dicCollectData, dicData[StaticConstant.UNIQUE_FLAG].ToString(), tran);
                            if (intNum < 0)
                            {
                                throw new ConcurrencyException("新增发票汇总明细单失败");
                            }
                            #endregion
                            #region 修改发票申请的汇总单号
            //修改发票申请的汇总单号
            dicData["INVOICE_APPLY_STATUS"] = "20";
            // INVOICE_APPLY_STATUS was set to 20 in dicData just above, so the caller's dictionary
            // also sees that value, and both status updates below bind it.
            strBuilder = new StringBuilder();
            // Only enabled applications still without a COLLECT_INVOICE_ID are linked to the new
            // header. Each one gets a fresh SYS_GUID as UPDATE_CONTROL_ID, so it no longer matches
            // the control id it carried before this update.
            strBuilder.Append(@"UPDATE  T_VE_BU_INV_APPLY_M A 	/*主机厂发票主单*/
              SET A.INVOICE_APPLY_STATUS=@INVOICE_APPLY_STATUS,	/*发票申请单状态*/
              A.COLLECT_INVOICE_ID=@COLLECT_INVOICE_M_ID,  /*汇总发票ID*/
              A.MODIFIER=@USER_ID,	/*最后更新人员*/
              A.LAST_UPDATED_DATE=SYSDATE,	/*最后更新时间*/
              A.UPDATE_CONTROL_ID=SYS_GUID()	/*并发控制字段*/
             WHERE 1=1 AND A.IS_ENABLE='1' 
              AND A.COLLECT_INVOICE_ID IS NULL ");
            strBuilder.Append(" AND EXISTS(SELECT INV_APPLY_M_ID FROM T_VE_BU_INV_APPLY_M_TMP AAA  WHERE AAA.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID AND AAA.IS_ENABLE='1' AND AAA.INV_APPLY_M_ID=A.INV_APPLY_M_ID) ");
            dicCollectData =
              dicData.DicFilterToNew(@"COLLECT_INVOICE_M_ID,USER_ID,INVOICE_APPLY_STATUS,UPDATE_CONTROL_ID");
            intNum = DBVairable.UpdateDataByVairableWithTrans(strBuilder.ToString(), dicCollectData, dicData[StaticConstant.UNIQUE_FLAG].ToString(),tran);
            // At least one application header must be updated; 0 rows throws even though the
            // header and detail rows were already inserted in this transaction.
            if (intNum <= 0)
            {
                throw new DataAccessException("批量修改主机厂发票申请主单状态失败");
            }
            strBuilder = new StringBuilder();
            // This matches the staged applications through their INV_APPLY_M_ID, so it gives every
            // enabled detail line of each staged application the same status. A count of 0 is
            // accepted.
            strBuilder.Append(@"UPDATE T_VE_BU_INV_APPLY_D A /*主机厂发票主单*/
                       SET A.INVOICE_APPLY_STATUS = @INVOICE_APPLY_STATUS, /*发票申请单状态*/
                           A.MODIFIER             = @USER_ID, /*最后更新人员*/
                           A.LAST_UPDATED_DATE    = SYSDATE, /*最后更新时间*/
                           A.UPDATE_CONTROL_ID    = SYS_GUID() /*并发控制字段*/
                     WHERE 1 = 1
                       AND A.IS_ENABLE = '1'
                      AND EXISTS(SELECT * FROM T_VE_BU_INV_APPLY_M_TMP M WHERE M.INV_APPLY_M_ID=A.INV_APPLY_M_ID
                       AND M.IS_ENABLE='1'
                       AND M.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID) ");
            dicCollectData =
              dicData.DicFilterToNew(@"UPDATE_CONTROL_ID,USER_ID,INVOICE_APPLY_STATUS");
            intNum = DBVairable.UpdateDataByVairableWithTrans(strBuilder.ToString(), dicCollectData, dicData[StaticConstant.UNIQUE_FLAG].ToString(),tran);
            if (intNum < 0)
            {
                throw new DataAccessException("批量修改主机厂发票申请明细单状态失败");
            }

            dicCollectData =
             dicData.DicFilterToNew(@"COLLECT_BILL_NO,USER_ID,UPDATE_CONTROL_ID");
            strBuilder = new StringBuilder();
            // Writes the collection bill number onto every discount order staged under this
            // control id; this relies on the lock check above to have confirmed they were all
            // still uncollected.
            strBuilder.Append(@"UPDATE T_CYVATRA_BU_DISCOUNT_ORDER A
                          SET A.COLLECT_BILL_NO=@COLLECT_BILL_NO,
                              A.MODIFIER=@USER_ID,
                              A.LAST_UPDATED_DATE=SYSDATE,	/*最后更新时间*/
                              A.UPDATE_CONTROL_ID=SYS_GUID()	/*并发控制字段*/ ");
            strBuilder.Append(@"  WHERE 1=1 AND EXISTS(SELECT AA.DISCOUNT_ORDER_ID FROM T_VE_BU_DISCOUNT_ORDER_TMP AA 
            WHERE AA.IS_ENABLE='1' AND AA.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID AND AA.DISCOUNT_ORDER_ID=A.DISCOUNT_ORDER_ID)  ");
            intNum = DBVairable.UpdateDataByVairableWithTrans(strBuilder.ToString(), dicCollectData,  dicData[StaticConstant.UNIQUE_FLAG].ToString(), tran);
            if (intNum < 0)
            {
                throw new DataAccessException("批量设置折扣的汇总单号失败");
            }
            #endregion
            #region 计算发票的其他金额
            // Both amount updates bind only the header id; the statements read everything else
            // from rows already written.
            IDictionary<string, string> dic =
                new Dictionary<string, string>();
            dic["COLLECT_INVOICE_M_ID"] = dicData["COLLECT_INVOICE_M_ID"];
            {              
                // Tax is taken out of the gross total. The rate defaults to 0.17 when null, NOTAX
                // is truncated to 2 decimals, and TAX is the remainder, so the two always add up
                // to the total. For example, 100 gives 85.47 and 14.53. Since RET_AMOUNT is
                // subtracted, a negative discount sum raises the total.
                const string strSql=@"UPDATE T_VE_BU_INV_COLLECT_M
                               SET TOTAL_MONEY_ALL   = NVL(INV_AMOUNT,0)-NVL(RET_AMOUNT,0),
                                   TOTAL_MONEY_NOTAX = TRUNC((NVL(INV_AMOUNT,0)-NVL(RET_AMOUNT,0)) / (1 + NVL(TAX_RATE, 0.17)), 2),
                                                       TAX_MONEY = (NVL(INV_AMOUNT,0)-NVL(RET_AMOUNT,0)) -
                                                       TRUNC((NVL(INV_AMOUNT,0)-NVL(RET_AMOUNT,0)) / (1 + NVL(TAX_RATE, 0.17)), 2),
                                   TAX_RATE          = NVL(TAX_RATE, 0.17)
                             WHERE COLLECT_INVOICE_M_ID = @COLLECT_INVOICE_M_ID
                            ";

                intNum = SqlQueryParser.Update(strSql, dic, tran, new string[] { "COLLECT_INVOICE_M_ID" });
            }

            {
                // Each detail line uses the same rate as its header, defaulting to 0.17, and the
                // same truncate-then-remainder split applied to its own TOTAL_MONEY_ALL. For
                // example, 117000 at the default rate gives 100000 and 17000.
                const string strSql = @"UPDATE T_VE_BU_INV_COLLECT_D D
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

                intNum = SqlQueryParser.Update(strSql, dic, tran, new string[] { "COLLECT_INVOICE_M_ID" });
            }

            // intNum at this point holds the row count of the detail amount update. A header with
            // no detail lines therefore ends in this exception.
            if (intNum <= 0)
            {
                throw new DataAccessException("计算其他金额失败");
            }

            #endregion

            // Success is signalled by flag 1 together with the user message; every failure instead
            // leaves by an exception.
            dicReturn[MessageType.消息返回标记] = "1";
            dicReturn[MessageType.用户提醒信息] = "发票汇总成功！";
            // INV_APPLY_M_ID_LIST is read with the indexer and never used above, so the caller
            // must supply it in dicData just so it can be echoed back.
            dicReturn["INV_APPLY_M_ID_LIST"]=dicData["INV_APPLY_M_ID_LIST"];
            return dicReturn;
        }


    }
}
