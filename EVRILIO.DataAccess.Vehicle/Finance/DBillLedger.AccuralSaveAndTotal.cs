/*
 * Keeps non-dealer rows in T_FI_NONDLR and the accrual (贴息) records in T_FI_ACCURAL, and writes
 * bill status logs and the discount order that follows a summarized accrual. Every write uses the
 * caller's DbTransaction and a caller-supplied string dictionary. Several methods write values
 * back into that dictionary (ACCRUAL_RATE, TOTAL_NO, BILL_STATE, BILL_INFO_ID,
 * DISCOUNT_ORDER_CODE, REMARK), so the caller sees them after the call. Accrual updates guard
 * against concurrent edits by matching the row's current UPDATE_CONTROL_ID and replacing it with
 * SYS_GUID(), so a caller must re-read the row before its next edit. An accrual normally gets a
 * car series through AlterSeriesOfBillAccural before TotalBillAccural can summarize it, and that
 * summary then inserts a discount order through SaveDiscountBil in the same transaction.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using System.Data.Common;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Finance
{
    public partial class DBillLedger
    {
        /// <summary>
        /// Nondlr
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public bool SaveNonDlr(DbTransaction tran, IDictionary<string, string> dicData)
        {
            #region 参数校验
            // Both arguments are checked before any SQL runs, so a null transaction or dictionary
            // fails with DataAccessException and nothing is queried or written.
            if (tran == null)
                throw new DataAccessException("数据库事务不能为空");
            if (dicData == null)
                throw new DataAccessException("参数dicParameter不能为空");
            #endregion

            // Looks for an existing non-dealer row with the given DLR_CODE. Its result only
            // decides between UPDATE and INSERT. The Query call here is given no transaction
            // argument, while the writes below go through tran.
            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql("SELECT 1 FROM T_FI_NONDLR WHERE 1=1 ");
            parser.Sql("DLR_CODE", " AND DLR_CODE=@DLR_CODE", DbDataType.Str);

            DataTable dt = parser.Query(dicData);
            int i = 0;

            StringBuilder sb = new StringBuilder();

            string[] colName;
            // Any matching row, one or many, leads to the UPDATE branch. Only a null or empty
            // result leads to INSERT.
            if (dt != null && dt.Rows.Count >= 1)
            {
                // The UPDATE locates its row by UPDATE_CONTROL_ID, not by DLR_CODE, so the caller
                // must pass the control ID read with the row. Unlike the accrual updates below,
                // this statement does not issue a new control ID, so the same ID stays valid for
                // later saves.
                sb.Append(@"
                     UPDATE T_FI_NONDLR R
                      SET 
                      R.DLR_CODE=@DLR_CODE,
                      R.DLR_SHORT_NAME=@DLR_SHORT_NAME,
                      R.SAP_ORGID=@SAP_ORGID,
                      R.DEALER_RELEATION=@DEALER_RELEATION,  /*类型*/
                      R.DEALER_TYPE=@DEALER_TYPE,  /*所属公司代码*/
                      R.INV_ADDR=@INV_ADDR,
                      R.IS_ENABLE=@IS_ENABLE,
                      R.MODIFIER=@USER_ID,
                      R.LAST_UPDATED_DATE=systimestamp,
                      R.SECOND_SAP_ORGID=@SECOND_SAP_ORGID
                      WHERE R.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID
                    ");
                // These dictionary keys are bound as parameters. USER_ID supplies the MODIFIER
                // column.
                colName = new string[] { "UPDATE_CONTROL_ID", "DLR_CODE", "DLR_SHORT_NAME", "SAP_ORGID", "DEALER_RELEATION", "DEALER_TYPE", "INV_ADDR", "IS_ENABLE", "USER_ID", "SECOND_SAP_ORGID" };
                i = SqlQueryParser.Update(sb.ToString(), dicData, tran, colName);

            }
            else 
            {
            // A new row gets its DLR_ID from SYS_GUID(). USER_ID is bound to both CREATOR and
            // MODIFIER.
            sb.Append(@"INSERT INTO T_FI_NONDLR
  (DLR_ID, DLR_CODE, DLR_SHORT_NAME, DEALER_RELEATION, DEALER_TYPE, SAP_ORGID, INV_ADDR, IS_ENABLE, CREATOR, MODIFIER,
  SECOND_SAP_ORGID)
VALUES(SYS_GUID(),@DLR_CODE,@DLR_SHORT_NAME,@DEALER_RELEATION,@DEALER_TYPE,@SAP_ORGID,
@INV_ADDR,@IS_ENABLE,@USER_ID,@USER_ID,@SECOND_SAP_ORGID)");
            colName = new string[] { "DLR_CODE", "DLR_SHORT_NAME", "SAP_ORGID", "DEALER_RELEATION", "DEALER_TYPE", "INV_ADDR", "IS_ENABLE", "USER_ID", "SECOND_SAP_ORGID" };
            i = SqlQueryParser.Update(sb.ToString(), dicData, tran, colName);
            }
            string s= StringHelper.GetGUID();
            // Success means exactly one row was affected. For example, an UPDATE with a stale
            // UPDATE_CONTROL_ID matches 0 rows and the method returns false without throwing.
            if (i == 1)
            {
                return true;
            }
            else
            {
                return false; 
            }
        }
        /// <summary>
        /// 获取代码表值
        /// </summary>
        /// <param name="lookup_type_code">类型code</param>
        /// <param name="columnIdx">属性列</param>
        /// <param name="attributeValue">属性值</param>
        /// <returns></returns>
        private string GetLookupValueByAttribute(string lookup_type_code, int columnIdx, string attributeValue, int columnIdx2, string attributeValue2)
        {
            // Returns the LOOKUP_VALUE_NAME of an enabled lookup row of the given type whose
            // numbered ATTRIBUTE column equals attributeValue. It returns an empty string when
            // nothing matches.
            string strResult = string.Empty;
            try
            {
                IDictionary<string, string> dicParameter = new Dictionary<string, string>();
                dicParameter["LOOKUP_TYPE_CODE"] = lookup_type_code;
                // The attribute values are bound as parameters. The second condition is added only
                // when columnIdx2 is greater than zero.
                dicParameter["ATTRIBUTE_VALUE"] = attributeValue;
                dicParameter["ATTRIBUTE_VALUE2"] = attributeValue2;

                var parser = new SqlQueryParser();
                parser.Sql(@" SELECT LOOKUP_VALUE_NAME,ATTRIBUTE1,ATTRIBUTE2,ATTRIBUTE3,ATTRIBUTE4,ATTRIBUTE5 
                                              FROM  CYVATRA.T_CYVATRA_LOOKUP_VALUE WHERE IS_ENABLE='1' 
                        ");
                parser.Sql("LOOKUP_TYPE_CODE", @"                      AND LOOKUP_TYPE_CODE = @LOOKUP_TYPE_CODE", DbDataType.Str);
                parser.Sql("LOOKUP_VALUE_CODE", @"                      AND LOOKUP_VALUE_CODE=@LOOKUP_VALUE_CODE", DbDataType.Str);
                // The column name is built from the integer index. For example, columnIdx 3 gives
                // " AND ATTRIBUTE3 = @ATTRIBUTE_VALUE". The SELECT exposes ATTRIBUTE1 to
                // ATTRIBUTE5, and the index must name a real column, because the database rejects
                // an unknown one.
                parser.Sql("ATTRIBUTE_VALUE", " AND ATTRIBUTE" + columnIdx.ToString() + " = @ATTRIBUTE_VALUE", DbDataType.Str);
                if (columnIdx2 > 0)
                    parser.Sql("ATTRIBUTE_VALUE2", " AND ATTRIBUTE" + columnIdx2.ToString() + " = @ATTRIBUTE_VALUE2", DbDataType.Str);
                parser.Sql(@"   AND 1=1  ");

                DataTable dtResult = parser.Query(dicParameter);
                // When several rows match, the name comes from whichever row the database returns
                // first, since the query has no ORDER BY.
                if (dtResult != null)
                {
                    if (dtResult.Rows.Count >= 1)
                    {
                        strResult = dtResult.Rows[0]["LOOKUP_VALUE_NAME"].ToString();
                    }
                }
            }
            catch (DataAccessException ex)
            {
                // A DataAccessException is absorbed and turned into an empty string, so the caller
                // sees the same result as for no match. Exceptions of other types still propagate.
                string s = ex.Message;
                strResult = string.Empty;
            }
            return strResult;
        }

        /// <summary>
        /// 修改专营店贴息信息
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int SaveAccural(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Only rows not yet summarized (TOTAL_NO IS NULL) and still holding the caller's
            // UPDATE_CONTROL_ID can change. The new SYS_GUID() control ID makes a repeated call
            // with the old ID match 0 rows. The statement also sets IS_ENABLE back to '1'. The
            // affected-row count is returned unchecked, so the caller decides whether 0 is an
            // error.
            int flag = SqlQueryParser.Update(@"   UPDATE  T_FI_ACCURAL A 	/*专营店贴息单*/
                          SET 
                           A.EXEMPT_DAYS=@EXEMPT_DAYS,	/*减免天数*/
                           A.ACCRUAL_DAYS=@ACCRUAL_DAYS,	/*贴息天数*/
                           A.PREFERENCE_RATE=@PREFERENCE_RATE,	/*优惠利率*/
                           A.ACCRUAL_AMOUNT=@ACCRUAL_AMOUNT,	/*贴息金额*/            
                           A.MODIFIER=@MODIFIER,	/*最后更新人员*/
                           A.LAST_UPDATED_DATE=SYSDATE,	/*最后更新时间*/            
                           A.UPDATE_CONTROL_ID=SYS_GUID(),	/*并发控制字段*/
                           IS_ENABLE='1'
                           WHERE 1=1 AND A.TOTAL_NO IS NULL
                           AND A.BILL_INFO_ID=@BILL_INFO_ID
                           AND  A.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID", dicParam,
                tran, new string[] { "EXEMPT_DAYS", "ACCRUAL_DAYS", "PREFERENCE_RATE", "ACCRUAL_AMOUNT",
      "MODIFIER", "BILL_INFO_ID", "UPDATE_CONTROL_ID" });

            return flag;
        }
        /// <summary>
        /// 删除专营店贴息
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int DeleteAccural(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // A missing transaction is reported as a ConcurrencyException, not as a
            // DataAccessException.
            if (tran == null)
            {
                throw new ConcurrencyException("事物为空!");
            }
            // Removes the accrual row matching both the bill ID and the current control ID, and
            // returns the affected count for the caller to judge. Unlike SaveAccural, the WHERE
            // clause has no TOTAL_NO condition, so summarized rows also qualify.
            int iResult = SqlQueryParser.Update(@"  DELETE FROM T_FI_ACCURAL A 	/*专营店贴息单*/
                                         WHERE 1=1 
                                         AND A.BILL_INFO_ID=@BILL_INFO_ID
                                         AND  A.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID", dicParam,
        tran, new string[] { "BILL_INFO_ID", "UPDATE_CONTROL_ID" });
            return iResult;
        }
        /// <summary>
        /// 增加专营店贴息
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int AddAccural(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Both rate keys must be present, because the indexer throws KeyNotFoundException
            // otherwise. An empty rate is replaced by "0" in the caller's dictionary before
            // binding.
            if (dicParam["ACCRUAL_RATE"] == "") dicParam["ACCRUAL_RATE"] = "0";
            if (dicParam["PREFERENCE_RATE"] == "") dicParam["PREFERENCE_RATE"] = "0";
            // The new row gets '' for CAR_SERIES_ID and TOTAL_NO, which Oracle stores as NULL, and
            // SEND_FLAG '0'. TotalBillAccural requires a non-null CAR_SERIES_ID, so a freshly
            // added accrual cannot be summarized until a series is assigned. SDP_USER_ID and
            // SDP_ORG_ID come from the session context, with fixed fallbacks when the context is
            // unset.
            int iResult = SqlQueryParser.Update(@"                         
                  /*新增专营店贴息*/
                INSERT INTO T_FI_ACCURAL 
                (
                DLR_ACCRUAL_ID,   /*专营店贴息单ID*/
                BILL_INFO_ID,  /*票据ID*/
                EXEMPT_DAYS,  /*减免天数*/
                ACCRUAL_DAYS,   /*贴现天数*/
                ACCRUAL_RATE,  /*贴现利率*/
                PREFERENCE_RATE,   /*优惠利率*/
                ACCRUAL_AMOUNT,   /*贴息金额*/
                CAR_SERIES_ID,   /*车系ID*/
                TOTAL_NO,  /*汇总单号*/
                SEND_FLAG,  /*发送标记*/
                CREATOR,
                CREATED_DATE,
                MODIFIER,
                LAST_UPDATED_DATE,
                IS_ENABLE,
                SDP_USER_ID,
                SDP_ORG_ID,
                UPDATE_CONTROL_ID
                )
                VALUES
                (
                SYS_GUID(),
                @BILL_INFO_ID,
                @EXEMPT_DAYS,
                @ACCRUAL_DAYS,
                @ACCRUAL_RATE,
                @PREFERENCE_RATE,
                @ACCRUAL_AMOUNT,
                '',
                '',
                '0',
                @USER_ID,
                SYSTIMESTAMP,
                @USER_ID,
                SYSTIMESTAMP,
                '1',
                NVL(SYS_CONTEXT('SDP_CONTEXT','USERID'),'88888'),
                NVL(SYS_CONTEXT('SDP_CONTEXT','ORGID'),'2'),
                SYS_GUID()
                )", dicParam,
                tran, new string[] { "BILL_INFO_ID", "EXEMPT_DAYS", "ACCRUAL_DAYS", "ACCRUAL_RATE",
                    "PREFERENCE_RATE","ACCRUAL_AMOUNT",
      "USER_ID" });
            return iResult;
        }
        /// <summary>
        /// 贴息汇总
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        public IDictionary<string, object> TotalBillAccural(DbTransaction tran, IDictionary<string, string> dicData)
        {
            IDictionary<string, object> dictResult = new Dictionary<string, object>();
            string msg = string.Empty;
            int i = 0;
            #region 参数校验
                // The accrual ID, the control ID and the operator are mandatory and raise
                // DataAccessException when missing or empty. A missing TOTAL_NO is generated
                // instead of rejected.
                if (!dicData.ContainsKey("DLR_ACCRUAL_ID") || string.IsNullOrEmpty(dicData["DLR_ACCRUAL_ID"]))
                {
                    throw new DataAccessException("专营店贴息ID为空");
                }
                if (!dicData.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicData["UPDATE_CONTROL_ID"]))
                {
                    throw new DataAccessException("并发控制字段为空");
                }
                // A blank TOTAL_NO is filled with a new order code for the summary form type,
                // keyed by StaticConstant.MAIN_ID. The code is written back into dicData so the
                // caller can read it.
                if (!dicData.ContainsKey("TOTAL_NO") || string.IsNullOrEmpty(dicData["TOTAL_NO"]))
                {
                    IDictionary<string, string> dicParamCode = dicData.DicConstruct();
                    dicParamCode["DLR_ID"] = StaticConstant.MAIN_ID;
                    dicParamCode["FORM_TYPE_ID"] = OrderCodeType.专营店贴息汇总单号;
                    dicData["TOTAL_NO"] = DBHelper.GetOrderCode(dicParamCode);
                }
                if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"]))
                {
                    throw new DataAccessException("操作人为空");
                }
            #endregion
                // The summary stamps TOTAL_NO and TOTAL_DATE only on an enabled accrual that is
                // unsummarized, already has a car series, is unsent (SEND_FLAG '0') and still
                // holds the caller's control ID.
                int iResult = SqlQueryParser.Update(@"  UPDATE  T_FI_ACCURAL A   /*专营店贴息单*/
                           SET   A.TOTAL_DATE=SYSDATE,  /*汇总日期*/
                           A.TOTAL_NO=@TOTAL_NO,  /*汇总单号*/            
                           A.MODIFIER=@USER_ID,  /*最后更新人员*/
                           A.LAST_UPDATED_DATE=SYSDATE,  /*最后更新时间*/            
                           A.UPDATE_CONTROL_ID=SYS_GUID()  /*并发控制字段*/
                           WHERE  IS_ENABLE='1'
                           AND  A.TOTAL_NO IS NULL
                           AND A.CAR_SERIES_ID IS NOT NULL
                           AND A.SEND_FLAG ='0' 
                           AND A.DLR_ACCRUAL_ID=@DLR_ACCRUAL_ID
                           AND A.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID", dicData,
                tran, new string[] { "TOTAL_NO", "USER_ID", "DLR_ACCRUAL_ID", "UPDATE_CONTROL_ID" });
                // Anything but one updated row, for example a row already summarized or a stale
                // control ID, aborts with ConcurrencyException before any discount order is
                // created.
                if (iResult != 1)
                {
                    throw new ConcurrencyException("汇总专营店贴息失败");
                }
                // Stores in dicData the state that GetBillState returns for the 贴息/汇总 pair, for
                // the caller to use.
                dicData["BILL_STATE"] = GetBillState("贴息", "汇总");
                SqlQueryParser parser = new SqlQueryParser();
                // Re-reads the accrual inside the same transaction, so it sees the row just
                // updated, with its new control ID and TOTAL_NO.
                parser.Sql(@"     SELECT A.DLR_ACCRUAL_ID,/*票据贴现登记单ID*/
                                    A.BILL_INFO_ID,/*票据ID*/
                                    A.UPDATE_CONTROL_ID,/*并发控制字段*/
                                    A.TOTAL_NO /*汇总单号*/
                            FROM T_FI_ACCURAL A WHERE 1=1 
                        ");
                parser.Sql("BILL_INFO_ID", @"     AND A.BILL_INFO_ID=@BILL_INFO_ID", DbDataType.Str);
                parser.Sql("DLR_ACCRUAL_ID", @"     AND A.DLR_ACCRUAL_ID=@DLR_ACCRUAL_ID", DbDataType.Str);
                // BILL_INFO_ID, when the caller supplies it, narrows the lookup with DLR_ACCRUAL_ID.
                // Exactly one accrual row is expected; zero or several rows abort the summary.
                DataTable dtBill = parser.Query(dicData, tran);
                if (dtBill.Rows.Count != 1)
                {
                    throw new DataAccessException("查询票据贴息失败");
                }
            // The bill ID found on the accrual replaces any value the caller passed, so later use
            // of dicData refers to this accrual's bill.
            dicData["BILL_INFO_ID"] = dtBill.Rows[0]["BILL_INFO_ID"].ToString();
            // The discount order is inserted in the same transaction. A false result becomes a
            // DataAccessException, leaving the caller to roll back the summary update above.
            if (!SaveDiscountBil(tran, dicData))
            {
                throw new DataAccessException("产生折扣单失败,请确认折扣单的类型QTZK和项目02是否维护。");
            }
            // Reports success in the result dictionary and echoes the accrual ID back to the
            // caller.
            dictResult[MessageType.消息返回标记] = "1";
            dictResult[MessageType.用户提醒信息] = "专营店贴息取消汇总成功！";
            dictResult["DLR_ACCRUAL_ID"] = dicData["DLR_ACCRUAL_ID"];//用于指定grid的行
            return dictResult;
        }
        /// <summary>
        /// 专营店贴息产生折扣单
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        private bool SaveDiscountBil(DbTransaction tran, IDictionary<string, string> dicData)
        {
            try
            {
                //折扣单单号
                string order_code = "QTZK02" + DBHelper.GetOrderCode(tran,OrderCodeType.主机厂折扣单,"");
                dicData["DISCOUNT_ORDER_CODE"] = order_code;
                IDictionary<string, string> dictParam = new Dictionary<string, string>();
                dictParam["DISCOUNT_TYPE_CODE"] = "QTZK";
                //贴息
                dictParam["DISCOUNT_PROJECT_CODE"] = "02";
                var parser = new SqlQueryParser();
                // INSERT…SELECT produces one discount order per matching accrual.
                // DISCOUNT_ORDER_ID reuses the accrual's DLR_ACCRUAL_ID, and CancelDiscountBil
                // relies on that link to find the order again.
                parser.Sql(@"INSERT INTO T_CYVATRA_BU_DISCOUNT_ORDER
                          (DISCOUNT_ORDER_ID,
                          DISCOUNT_ORDER_CODE,
                         DLR_ID,
                          DISCOUNT_TYPE_ID,
                          DISCOUNT_PROJECT_ID,
                          PERIOD,
                          DISCOUNT_AMOUNT,
                          MODULE_ID,
                          BRAND_CODE,
                          BU_CHECK_FLAG,
                          FI_CHECK_FLAG,
                          REMARK,
                          BELONG_TYPE_ID,
                          BELONG_SERIES_ID,
                          BELONG_TYPE_NAME,
                          BELONG_SERIES_NAME,
                          IS_LOCK,
                          IS_PREPAY,
                          DISCOUNT_BEGIN_DATE,
                          DISCOUNT_END_DATE,
                          CREATOR,
                          MODIFIER)
                         SELECT C.DLR_ACCRUAL_ID,");
                parser.Sql("DISCOUNT_ORDER_CODE", @" @DISCOUNT_ORDER_CODE,",DbDataType.Str);
                // Type and project IDs are looked up from the enabled QTZK type and its project
                // coded 02. The amount is the accrual amount negated, so 1200.00 becomes -1200.00.
                // The brand comes from the accrual's car series.
                parser.Sql(@" B.DLR_ID,
                                (SELECT T.DISCOUNT_TYPE_ID
                                   FROM T_CYVATRA_DB_DISCOUNT_TYPE T
                                  WHERE T.IS_ENABLE = '1'
                                    AND T.DISCOUNT_TYPE_CODE = 'QTZK'),
                                (SELECT P.DISCOUNT_PROJECT_ID
                                   FROM T_CYVATRA_DB_DISCOUNT_PROJECT P, T_CYVATRA_DB_DISCOUNT_TYPE T
                                  WHERE P.DISCOUNT_TYPE_ID = T.DISCOUNT_TYPE_ID
                                    AND P.IS_ENABLE = '1'
                                    AND T.IS_ENABLE = '1'
                                    AND P.DISCOUNT_PROJECT_CODE = '02'
                                    AND T.DISCOUNT_TYPE_CODE = 'QTZK'),
                                '1', /*单月*/
                                C.ACCRUAL_AMOUNT * (-1),
                                'VE',
                                /*(SELECT PB.CAR_BRAND_CODE
                                   FROM T_VE_DB_PURCASH_BRAND PB
                                  WHERE PB.IS_ENABLE = '1'
                                   AND PB.DLR_ID = B.DLR_ID
                                    AND PB.USED_CAR_BRAND_CODE = B.DLR_ACCOUNT_CODE
                                    AND PB.MODEL_NAME = 'VE'),*/
                                (SELECT CS.CAR_BRAND_CODE FROM T_MDM_VE_CAR_SERIES CS WHERE CS.IS_ENABLE='1' AND CS.CAR_SERIES_ID=C.CAR_SERIES_ID) , 
                                '0',
                                '0',
                                TO_CHAR(B.SIGN_DATE, 'YYYYMM ') || B.BILL_NO || '提车费', 
                                '1',
                                C.CAR_SERIES_ID,
                                '车系',
                                '',
                                '0',
                                '0',
                                TO_DATE(TO_CHAR(B.SIGN_DATE, 'YYYYMM'), 'YYYYMM'),
                                ADD_MONTHS(TO_DATE(TO_CHAR(B.SIGN_DATE, 'YYYYMM'), 'YYYYMM'), 1) - 1,
                                ");
                // USER_ID is bound twice, once for CREATOR (with a trailing comma) and once for
                // MODIFIER. Both are mapped to an employee ID by the database function.
                parser.Sql("USER_ID", @"PACK_VE_BASE_DATA.F_CYVATRA_GET_EMPID_BY_USERID(@USER_ID),",DbDataType.Str);
                parser.Sql("USER_ID",@"PACK_VE_BASE_DATA.F_CYVATRA_GET_EMPID_BY_USERID(@USER_ID)",DbDataType.Str);
                // Bills are read from the union of the current and history bill tables, so an
                // accrual still finds its bill after the bill has moved to history.
                parser.Sql(@" FROM T_FI_ACCURAL C,
                                (SELECT BILL_INFO_ID, DLR_ID, DLR_ACCOUNT_CODE, SIGN_DATE, BILL_NO
                                   FROM T_FI_BILL_INFO
                       UNION
                                 SELECT BILL_INFO_ID, DLR_ID, DLR_ACCOUNT_CODE, SIGN_DATE, BILL_NO
                                   FROM T_FI_BILL_INFO_HIS) B
                          WHERE C.BILL_INFO_ID = B.BILL_INFO_ID  ");
                parser.Sql("DLR_ACCRUAL_ID"," AND DLR_ACCRUAL_ID=@DLR_ACCRUAL_ID ",DbDataType.Str);
                

                int iResult = parser.Update(dicData, tran);
                // Exactly one inserted row counts as success. Any other count is thrown and then
                // caught below, so the method reports false.
                if (iResult != 1)
                {
                    throw new Exception("产生折扣单失败");
                }
                return true;
            }
            catch (Exception ex)
            {
                // Every exception, including order-code or SQL failures, is turned into a false
                // return. The cause is not passed on, and the caller only sees the generic message
                // thrown by TotalBillAccural.
                string str1 = ex.Message;
                return false;
            }
        }
        /// <summary>
        /// 专营店贴息作废折扣单
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        private bool CancelDiscountBil(DbTransaction tran, IDictionary<string, string> dicData)
        {
            try
            {
                // Deletes the QTZK discount order whose ID equals the accrual ID. This applies
                // only while BU_CHECK_FLAG is NULL or '0', so an order that has passed business
                // review is left in place and 0 rows are affected.
                string sql ="DELETE T_CYVATRA_BU_DISCOUNT_ORDER WHERE DISCOUNT_ORDER_ID =(SELECT DLR_ACCRUAL_ID\r\n" +
                                   "                                   FROM T_FI_ACCURAL WHERE DLR_ACCRUAL_ID=@DLR_ACCRUAL_ID) "+
                                    "AND DISCOUNT_TYPE_ID=(SELECT T.DISCOUNT_TYPE_ID\r\n                                   FROM T_CYVATRA_DB_DISCOUNT_TYPE T\r\n                                  WHERE T.IS_ENABLE = '1'\r\n                                    AND T.DISCOUNT_TYPE_CODE = 'QTZK') AND NVL(BU_CHECK_FLAG,'0')='0' ";
                int iResult = SqlQueryParser.Update(sql, dicData, tran, new string[] { "DLR_ACCRUAL_ID" });
                // Zero or several deleted rows are treated as failure. The exception is caught
                // below, so the method returns false.
                if (iResult != 1)
                {
                    throw new Exception("作废折扣单失败，请确认折扣单是否已业务审核");
                }
                return true;
            }
            catch (Exception ex)
            {
                string str1 = ex.Message;
                return false;
            }
        }

        /// <summary>
        /// 增加票据状态操作日志
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        public IDictionary<string, object> AddBillLog(DbTransaction tran, IDictionary<string, string> dicData)
        {
                //统一执行返回值
                IDictionary<string, object> dictResult = new Dictionary<string, object>();
                string msg = string.Empty;
                int i = 0;
                #region 参数校验
                // Bill ID, state and operator are mandatory. REMARK may be absent and is then set
                // to "", which Oracle stores as NULL.
                if (!dicData.ContainsKey("BILL_INFO_ID") || string.IsNullOrEmpty(dicData["BILL_INFO_ID"]))
                {
                    throw new DataAccessException("票据ID为空");
                }
                if (!dicData.ContainsKey("BILL_STATE") || string.IsNullOrEmpty(dicData["BILL_STATE"]))
                {
                    throw new DataAccessException("票据状态为空");
                }
                if (!dicData.ContainsKey("REMARK"))
                {
                    dicData["REMARK"] = "";
                }
                if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"]))
                {
                    throw new DataAccessException("操作人为空");
                }
                #endregion
                // Appends one log row with new GUIDs for BILL_LOG_ID and UPDATE_CONTROL_ID and the
                // database time as the business date. The session-context fallbacks match the ones
                // in AddAccural.
                int iResult = SqlQueryParser.Update(@"    INSERT INTO T_FI_BILL_INFO_LOG /**/
                  (BILL_LOG_ID,
                   BILL_INFO_ID,
                   BUSINESS_DATE,
                   BILL_STATE,
                   REMARK,
                   CREATOR,
                   CREATED_DATE,
                   MODIFIER,
                   LAST_UPDATED_DATE,
                   IS_ENABLE,
                   SDP_USER_ID,
                   SDP_ORG_ID,
                   UPDATE_CONTROL_ID)
                  VALUES
                  (SYS_GUID(), /*BILL_LOG_ID:台账异动ID*/
                   @BILL_INFO_ID, /*BILL_INFO_ID:票据ID*/
                   SYSDATE, /*BUSINESS_DATE:日志日期*/
                   @BILL_STATE, /*BILL_STATE:状态*/
                   @REMARK, /*REMARK:备注*/
                   @USER_ID, /*CREATOR:创建人*/
                   SYSDATE,
                   @USER_ID, /*MODIFIER:最后更新人员*/
                   SYSDATE,
                   '1',
                   NVL(SYS_CONTEXT('SDP_CONTEXT', 'USERID'), '88888'),
                   NVL(SYS_CONTEXT('SDP_CONTEXT', 'ORGID'), '2'),
                   SYS_GUID())", dicData, tran, new string[] { "BILL_INFO_ID", "BILL_STATE", "REMARK", "USER_ID" });
                // A failed insert is reported as ConcurrencyException, the same type the accrual
                // updates use.
                if (iResult != 1)
                {
                    throw new ConcurrencyException("新增票据日志失败");
                }
                dictResult[MessageType.消息返回标记] = "1";
                dictResult[MessageType.用户提醒信息] = "新增票据日志成功！";
                return dictResult;
           
        }
        /// <summary>
        /// 分票贴息车系
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public IDictionary<string, object> AlterSeriesOfBillAccural(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Assigns a car series to an accrual. TotalBillAccural needs this first, because it
            // summarizes only rows whose CAR_SERIES_ID is set.
            IDictionary<string, object> dictResult = new Dictionary<string, object>();
            string msg = string.Empty;
            int i = 0;
            #region 参数校验
                // All four keys are required and raise DataAccessException when missing or empty.
                if (!dicData.ContainsKey("DLR_ACCRUAL_ID") || string.IsNullOrEmpty(dicData["DLR_ACCRUAL_ID"]))
                {
                    throw new DataAccessException("专营店贴息ID为空");
                }
                if (!dicData.ContainsKey("CAR_SERIES_ID") || string.IsNullOrEmpty(dicData["CAR_SERIES_ID"]))
                {
                    throw new DataAccessException("车系ID为空");
                }
                if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"]))
                {
                    throw new DataAccessException("操作人为空");
                }
                if (!dicData.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicData["UPDATE_CONTROL_ID"]))
                {
                    throw new DataAccessException("并发控制字段为空");
                }
            #endregion
                // Unlike the summary, this update does not check TOTAL_NO or SEND_FLAG, so the
                // series of a summarized accrual can also change if its control ID matches. The
                // new SYS_GUID() control ID means the caller must re-read the row before
                // summarizing it.
                int iResult = SqlQueryParser.Update(@"  UPDATE  T_FI_ACCURAL A   /*专营店贴息单*/
                          SET   A.CAR_SERIES_ID=@CAR_SERIES_ID,  /*车系ID*/        
                           A.MODIFIER=@USER_ID,  /*最后更新人员*/
                           A.LAST_UPDATED_DATE=SYSDATE,  /*最后更新时间*/            
                           A.UPDATE_CONTROL_ID=SYS_GUID()  /*并发控制字段*/            
                          WHERE  IS_ENABLE='1' 
                           AND A.DLR_ACCRUAL_ID=@DLR_ACCRUAL_ID
                           AND A.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID	", dicData,
                tran, new string[] { "CAR_SERIES_ID", "USER_ID", "DLR_ACCRUAL_ID", "UPDATE_CONTROL_ID" });
                // Zero updated rows, for example from a stale control ID or a disabled row, raises
                // ConcurrencyException.
                if (iResult != 1)
                {
                    throw new ConcurrencyException("修改专营店贴息的车系失败");
                }
                dictResult[MessageType.消息返回标记] = "1";
                dictResult[MessageType.用户提醒信息] = "专营店贴息维护成功！";
                dictResult["DLR_ACCRUAL_ID"] = dicData["DLR_ACCRUAL_ID"];//用于指定grid的行
                return dictResult;
        }

    }
}
