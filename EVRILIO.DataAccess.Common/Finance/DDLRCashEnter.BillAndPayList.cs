/*
 * Provides data access for finance cash entry: it queries and edits bill ledger rows in
 * T_FI_BILL_INFO, builds business-type and lookup lists, looks up the head-office name and tax
 * number, lists dealer account payment records, and numbers credit entries. The public methods
 * take a string dictionary that both chooses optional filters and supplies the bound values. They
 * build SQL with SqlQueryParser and return a DataTable, a string or a row count. The two update
 * methods run inside a DbTransaction passed in by the caller. UpdateAlterBill keeps the linked
 * draft record in step with the bill row, and UpdateBillHoldInfo guards its write with
 * UPDATE_CONTROL_ID. Several methods write extra keys back into the caller's dictionary.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Common.Finance
{
    public partial class DDLRCashEnter
    {
        /// <summary>
        /// 票据信息查询
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryAlterBill(IDictionary<string, string> dicParam)
        {
            // Only enabled bill rows (IS_ENABLE='1') are returned. Each later step appends one AND
            // filter, named by the dictionary key that supplies its value.
            SqlQueryParser parser = new SqlQueryParser();
            // AMOUNT is divided by 10000.0 in SQL, so a stored 250000 comes back as 25.
            // IS_OPENER_MAN is '是' only when IS_OPENER is '0'; any other value, null included,
            // gives '否'.
            parser.Sql(@"/*票据维护ISQ*/
                        SELECT 
                        F.DLR_ID,
                        (SELECT D.DLR_SHORT_NAME FROM  V_CYVATRA_ORGANIZATION_ALL D WHERE D.DLR_ID=F.DLR_ID) DLR_NAME, /*专营店名称*/
                        (F.AMOUNT / 10000.0 ) AMOUNT,  /*金额*/
                        F.RECEIVE_BANK,   /*到款银行*/
                        F.RECEIVE_ACCOUNT,  /*到款帐号*/
                        F.BILL_INFO_ID,   /*票据ID*/
                        F.BILL_NO,    /*票据号码*/
                        TO_CHAR(F.SIGN_DATE,'YYYY-MM-DD') SIGN_DATE,  /*收票日*/
                        TO_CHAR(F.BILL_OPEN_DATE,'YYYY-MM-DD') BILL_OPEN_DATE,  /*出票日*/
                        TO_CHAR(F.BILL_DUE_DATE,'YYYY-MM-DD') BILL_DUE_DATE,  /*到票日*/
                        F.IS_ELECTRO,   /*票据形式*/
                        CYVATRA.F_DB_GETLOOKVALUE('VE0143',F.IS_ELECTRO,'') IS_ELECTRO_CN,/*票据形式名称*/
                        F.IS_OPENER,   /*是否出票人*/
                        DECODE(F.IS_OPENER,'0','是','否') IS_OPENER_MAN,  /*发送状态*/
                        F.BILL_OPEN_NAME, /*出票人*/
                        F.BILL_OPEN_BANK,  /*出票银行*/
                        F.MODEL_NAME,  /*模块*/
                        F.BILL_HOLD_BANK ,/*当前持票人银行*/
                        F.BILL_HOLD_ACCOUNT,/* 当前持票人账号*/
                        F.DISCARD_REMARK /*备注*/
                        FROM T_FI_BILL_INFO F
                        WHERE F.IS_ENABLE='1'
                        ");
            // The DLR_ID filter is built as SQL text from the raw value by
            // StringHelper.GetQueryConditionUseOr, not as a bound parameter.
            if (dicParam.ContainsKey("DLR_ID"))
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], "F.DLR_ID", 600));
            }
            // This matches the sign date of a whole day. The value must be a 'YYYY-MM-DD' string,
            // or TO_DATE fails in the database.
            parser.Sql("SIGN_DATE", "AND F.SIGN_DATE = TO_DATE(@SIGN_DATE,'YYYY-MM-DD')", DbDataType.VarChar);
            // BILL_NO goes through Like with PercentSignStyle.Right. The bank and account filters
            // below instead wrap the value in '%' inside the SQL, so they match the text anywhere
            // in the column.
            parser.Like("BILL_NO", "AND F.BILL_NO LIKE @BILL_NO", PercentSignStyle.Right);
            parser.Condition("RECEIVE_BANK", "AND F.RECEIVE_BANK LIKE '%' || @RECEIVE_BANK || '%'", DbDataType.VarChar);
            parser.Condition("RECEIVE_ACCOUNT", "AND F.RECEIVE_ACCOUNT LIKE '%' || @RECEIVE_ACCOUNT || '%'", DbDataType.VarChar);
            parser.Condition("BILL_HOLD_BANK", "AND F.BILL_HOLD_BANK LIKE '%' || @BILL_HOLD_BANK || '%'", DbDataType.VarChar);
            parser.Condition("BILL_HOLD_ACCOUNT", "AND F.BILL_HOLD_ACCOUNT LIKE '%' || @BILL_HOLD_ACCOUNT || '%'", DbDataType.VarChar);
            return parser.Query(dicParam);
        }

        /// <summary>
        /// 修改台帐信息
        /// </summary>
        /// <param name="tran">事物</param>
        /// <param name="dicParam">参数</param>
        /// <returns></returns>
        public int UpdateAlterBill(DbTransaction tran,IDictionary<string, string> dicParam)
        {
             // The BILL_NO check below does not guard the update. The update itself needs the
             // BILL_NO_OLD key to locate the row and BILL_NO for the new number.
             IDictionary<string, string> dicParam1 = new Dictionary<string, string>();
            if (tran == null)
            {
                // The method has to run in the caller's transaction, because the bill table and
                // the draft table are both changed and must commit or roll back together.
                throw new ConcurrencyException("事物为空！");
            }
            //判断票据号码
            if (!dicParam.ContainsKey("BILL_NO") && dicParam["BILL_NO"] == "")
            {
                throw new ConcurrencyException("票据号码为空！");
            }
           // The WHERE uses the old bill number, so the bill number itself can be changed in the
           // same statement. BILL_NO_OLD must be supplied even when the number is not changing.
           string sql = @"UPDATE T_FI_BILL_INFO F
              SET 
              F.BILL_OPEN_NAME=@BILL_OPEN_NAME,  /*出票人*/
              F.BILL_OPEN_BANK=@BILL_OPEN_BANK,  /*出票银行*/
              F.BILL_NO=@BILL_NO,
              F.SIGN_DATE=TO_DATE(@SIGN_DATE,'YYYY-MM-DD'),
              F.BILL_OPEN_DATE=TO_DATE(@BILL_OPEN_DATE,'YYYY-MM-DD'),
              F.BILL_DUE_DATE=TO_DATE(@BILL_DUE_DATE,'YYYY-MM-DD'),
              F.RECEIVE_BANK=@RECEIVE_BANK,  /*到款银行*/
              F.RECEIVE_ACCOUNT=@RECEIVE_ACCOUNT,  /*到款帐户*/
              F.IS_ELECTRO=@IS_ELECTRO,  /*票据形式*/
              F.DISCARD_REMARK=@DISCARD_REMARK,
              F.IS_OPENER=@IS_OPENER,  /*是否出票人*/
              F.MODIFIER=@USER_ID,
              F.BILL_HOLD_BANK=@BILL_HOLD_BANK,
              F.BILL_HOLD_ACCOUNT=@BILL_HOLD_ACCOUNT,
              F.LAST_UPDATED_DATE=SYSTIMESTAMP
              WHERE 
              F.BILL_NO=@BILL_NO_OLD";
            int count = SqlQueryParser.Update(sql, dicParam, tran, "DISCARD_REMARK", "BILL_OPEN_NAME", "BILL_OPEN_BANK", "SIGN_DATE", "BILL_OPEN_DATE", "BILL_DUE_DATE", "RECEIVE_BANK", "RECEIVE_ACCOUNT", "IS_ELECTRO", "IS_OPENER", "USER_ID", "BILL_NO", "BILL_HOLD_BANK", "BILL_HOLD_ACCOUNT","BILL_NO_OLD");
            // Exactly one row must change. A missing old number gives 0, and a duplicated old
            // number gives more than 1; both throw before the draft table is touched.
            if (count != 1)
            {
                throw new ConcurrencyException("台账信息更新失败！");
            }
            //修改资金表的票据号码
            SqlQueryParser parser = new SqlQueryParser();
            // The draft lookup gets a dictionary built from BILL_NO_OLD alone. The draft table is
            // still keyed by the old ticket number, because only T_FI_BILL_INFO has been updated
            // so far.
            dicParam1 = ObjectExtentions.DicFilterToNew(dicParam, "BILL_NO_OLD");
            parser.Sql(@"SELECT 
                        T.DLR_ACCOUNT_R_DRAFT_ID,   /*ID*/
                        T.TICKET_NO
                        FROM 
                        T_VE_BU_DLR_ACCOUNT_R_DRAFT T
                        ");
            parser.Sql("BILL_NO_OLD", "WHERE T.TICKET_NO=@BILL_NO_OLD", DbDataType.VarChar);
            // When no draft row carries the old number, the method still returns 1 with only the
            // bill table updated.
            DataTable dt = parser.Query(dicParam1);
            if (dt.Rows.Count > 0)
            {
                // These Add calls write the draft ID and ticket number into the caller's
                // dictionary. IDictionary.Add throws if either key is already present, so callers
                // must not pass them in or reuse the dictionary for a second call.
                dicParam.Add("DLR_ACCOUNT_R_DRAFT_ID", dt.Rows[0]["DLR_ACCOUNT_R_DRAFT_ID"].ToString());
                dicParam.Add("TICKET_NO", dt.Rows[0]["TICKET_NO"].ToString());
                // The parameter dictionary for the draft update is rebuilt from the enlarged
                // dicParam, so the new DLR_ACCOUNT_R_DRAFT_ID is included.
                dicParam1 = ObjectExtentions.DicFilterToNew(dicParam, "DISCARD_REMARK,BILL_NO,BILL_OPEN_BANK,BILL_OPEN_DATE,BILL_DUE_DATE,SIGN_DATE,RECEIVE_BANK,RECEIVE_ACCOUNT,IS_ELECTRO,IS_OPENER,BILL_OPEN_NAME,USER_ID,DLR_ACCOUNT_R_DRAFT_ID,TICKET_NO,BILL_NO_OLD");
                // The draft row is matched on its ID, the old ticket number and IS_ENABLE='1'. A
                // row disabled since the lookup yields count 0 and throws below. The bill columns
                // map onto the draft's own names, for example BILL_OPEN_NAME to DLR_NAME and
                // IS_ELECTRO to TICKET_TYPE.
                string sql1 = @"UPDATE T_VE_BU_DLR_ACCOUNT_R_DRAFT T
              SET 
              T.TICKET_NO=@BILL_NO,  /*票据号码*/
              T.OUT_TICKET_BANK=@BILL_OPEN_BANK,   /*出票银行*/
              T.OUT_TICKET_DATE=TO_DATE(@BILL_OPEN_DATE,'YYYY-MM-DD'),  /*出票日*/
              T.END_TICKET_DATE=TO_DATE(@BILL_DUE_DATE,'YYYY-MM-DD'),  /*到期日*/
              T.RECEIVE_TICKET_DATE=TO_DATE(@SIGN_DATE,'YYYY-MM-DD'),  /*收票日*/
              T.PV_BANK=@RECEIVE_BANK,  /*到账银行*/
              T.PV_ACCOUNT=@RECEIVE_ACCOUNT,  
              T.TICKET_TYPE=@IS_ELECTRO,  
              T.IS_OUT_TICKET_MAN=@IS_OPENER,  /*是否出票人*/
              T.DLR_NAME=@BILL_OPEN_NAME,  /*出票人*/
              T.MODIFIER=@USER_ID,
              T.REMARK=@DISCARD_REMARK,
              T.LAST_UPDATED_DATE=SYSTIMESTAMP
              WHERE 
              T.DLR_ACCOUNT_R_DRAFT_ID=@DLR_ACCOUNT_R_DRAFT_ID
              AND T.TICKET_NO=@BILL_NO_OLD
              AND T.IS_ENABLE='1'";
                count = SqlQueryParser.Update(sql1, dicParam1, tran, "BILL_NO", "BILL_OPEN_BANK", "BILL_OPEN_DATE", "BILL_DUE_DATE", "SIGN_DATE", "RECEIVE_BANK", "RECEIVE_ACCOUNT", "IS_ELECTRO", "IS_OPENER", "BILL_OPEN_NAME", "USER_ID", "DLR_ACCOUNT_R_DRAFT_ID", "DISCARD_REMARK","BILL_NO_OLD");
                if (count != 1)
                {
                    throw new ConcurrencyException("资金表信息更新失败！");
                }
            }
            // A fixed 1 is returned on success, whether one table or two were updated. Every
            // failure throws instead of returning.
            return 1;
        }

        /// <summary>
        /// 修改票据持票信息
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int UpdateBillHoldInfo(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // The prefix puts the caller's row number into error messages, for example ROWNO "3"
            // gives "第3行，". It is empty when ROWNO is missing or blank.
            string strRowNo = (dicParam.ContainsKey("ROWNO") && !string.IsNullOrEmpty(dicParam["ROWNO"])) ? "第" + dicParam["ROWNO"] + "行，" : "";

            //判断要操作的票据信息是否存在
            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql(@"SELECT A.BILL_INFO_ID, A.UPDATE_CONTROL_ID
                          FROM T_FI_BILL_INFO A
                         WHERE A.IS_ENABLE = '1'");
            // BILL_NO is checked before the lookup query is run. A missing or empty number throws
            // an Exception with the row prefix.
            if (!dicParam.ContainsKey("BILL_NO") || string.IsNullOrEmpty(dicParam["BILL_NO"]))
            {
                throw new Exception(string.Format("{0}票据号为空！", strRowNo));
            }
            parser.Condition("BILL_NO", "AND A.BILL_NO = @BILL_NO", DbDataType.VarChar);
            // This select receives no transaction argument.
            DataTable dt = parser.Query(dicParam);

            if (dt == null || dt.Rows.Count <= 0)
            {
                throw new Exception(string.Format("{0}票据号“{1}”不存在！", strRowNo, dicParam["BILL_NO"]));
            }

            // The first enabled match supplies the row ID and the current UPDATE_CONTROL_ID. Both
            // are written into the caller's dictionary, overwriting any values already there.
            dicParam["BILL_INFO_ID"] = dt.Rows[0]["BILL_INFO_ID"].ToString();
            dicParam["UPDATE_CONTROL_ID"] = dt.Rows[0]["UPDATE_CONTROL_ID"].ToString();
            // This is an optimistic concurrency write. The row is updated only if
            // UPDATE_CONTROL_ID still equals the value just read, and SYS_GUID() then replaces it
            // so that any other writer holding the old value matches nothing.
            string strSql = @"UPDATE T_FI_BILL_INFO A
                           SET A.BILL_HOLD_BANK    = @BILL_HOLD_BANK /*当前持票人银行*/,
                               A.BILL_HOLD_ACCOUNT = @BILL_HOLD_ACCOUNT /*当前持票人账号*/,
                               A.MODIFIER          = @USER_ID /*最后更新人员*/,
                               A.LAST_UPDATED_DATE = SYSDATE /*最后更新时间*/,
                               A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                         WHERE 1 = 1
                           AND A.BILL_INFO_ID = @BILL_INFO_ID
                           AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID";

            int count = SqlQueryParser.Update(strSql, dicParam, tran,
                "BILL_HOLD_BANK",
                "BILL_HOLD_ACCOUNT",
                "USER_ID",
                "BILL_INFO_ID",
                "UPDATE_CONTROL_ID");
            // A count of 0 means the control ID changed after the select, because another update
            // got in first. This surfaces as ConcurrencyException rather than as a missing-bill
            // error.
            if (count <= 0)
            {
                throw new ConcurrencyException();
            }
            return count;
        }

        //获取业务类型
        public DataTable getBusiness_Class(IDictionary<string, string> idic)
        {
            // When the IS_INFI key is present, its value is ignored and the list comes from
            // getBusiness_ClassInfi.
            if (idic.ContainsKey("IS_INFI") )
                return getBusiness_ClassInfi(idic);
            DataTable dt = null;
            string sFundGroupAll = string.Empty;
            int tryInt = 0;
            // A missing key is not handled here. A non-numeric value leaves tryInt at 0, which
            // falls outside 100..110 and goes to the database lookup.
            int.TryParse(idic["PURCASH_TYPE_ID"],out tryInt);
            SqlQueryParser parser = new SqlQueryParser();
            // IDs 100 through 110 inclusive skip the lookup and use fund group "B" directly. For
            // example 105 gives "B", while 99 or 111 are looked up.
            if (tryInt >= 100 && tryInt <= 110)
            {
                sFundGroupAll ="B";
            }
            else
            {
                parser.Sql("SELECT PT.FUND_GROUP FROM T_VE_DB_PURCASH_TYPE PT WHERE PT.IS_ENABLE='1' ");
                parser.Condition("PURCASH_TYPE_ID"," AND  PT.PURCASH_TYPE_ID=@PURCASH_TYPE_ID", DbDataType.VarChar);
                dt = parser.Query(idic);
                //获取资金类型
                if (dt != null && dt.Rows.Count >= 1)
                {
                    sFundGroupAll = dt.Rows[0]["FUND_GROUP"].ToString().Trim();
                }
                // When no enabled purchase-cash type matches, or its FUND_GROUP is blank, the
                // method returns null rather than an empty table, so callers must check for null.
                if (sFundGroupAll == string.Empty)
                {
                    return null;
                }
            }
            // Clear lets the same parser be reused for the second query after the fund-group
            // select.
            parser.Clear();
            // A missing or empty LOOKUP_TYPE_CODE defaults to "VE0138", and the default is written
            // into the caller's dictionary.
            if (!idic.ContainsKey("LOOKUP_TYPE_CODE") || idic["LOOKUP_TYPE_CODE"] == string.Empty)
            {
                idic["LOOKUP_TYPE_CODE"] = "VE0138";
            }
            parser.Sql(@"SELECT V.LOOKUP_VALUE_CODE,V.LOOKUP_VALUE_NAME FROM T_CYVATRA_LOOKUP_VALUE V 
                    WHERE 1=1 AND V.IS_ENABLE='1'  ");
            // Wrapping both ATTRIBUTE5 and the group in commas makes this an exact list-member
            // test. Group "B" matches ",A,B," but not ",AB,". A null ATTRIBUTE5 matches every
            // group.
            parser.Sql("AND (V.ATTRIBUTE5 IS NULL OR INSTR(',' || V.ATTRIBUTE5 || ',',',"+ sFundGroupAll + ",') >=1)");
            parser.Condition("BUSINESS_TYPE", " AND V.ATTRIBUTE1=@BUSINESS_TYPE ", DbDataType.VarChar);
            parser.Condition("LOOKUP_TYPE_CODE", " AND V.LOOKUP_TYPE_CODE=@LOOKUP_TYPE_CODE ", DbDataType.VarChar);
            // Only for type code "VE0137" is lookup value '10' left out of the list.
            if (idic["LOOKUP_TYPE_CODE"].Trim() == "VE0137")
            {
                parser.Sql(" AND LOOKUP_VALUE_CODE<>'10' ");
            }
            dt = parser.Query(idic);
            return dt;
        }

        //获取INFI系统业务类型
        public DataTable getBusiness_ClassInfi(IDictionary<string, string> idic)
        {
            DataTable dt = null;
            SqlQueryParser parser = new SqlQueryParser();
            // Aliasing CODE and NAME to LOOKUP_VALUE_CODE and LOOKUP_VALUE_NAME gives these rows
            // the same column names that getBusiness_Class returns from its lookup query.
            parser.Sql(@"SELECT A.CODE AS LOOKUP_VALUE_CODE,A.NAME AS LOOKUP_VALUE_NAME
      FROM T_BASE_DATA A  WHERE A.TYPE = 59 AND A.STATUS = '1' 
      AND A.CODE IN ('10','30')  ");
            if (idic.ContainsKey("PURCASH_TYPE_ID") && idic["PURCASH_TYPE_ID"] == "8101")
            {
                parser.Sql(" AND A.CODE <>'40'");
            }
            dt = parser.Query(idic);
            return dt;
        }

        //获取总公司名称
        public string GetHostName(IDictionary<string, string> idic)
        {
            // This fixed name is returned whenever the query finds no row.
            string sMasterDlrCode = "示例汽车有限公司示例销售分公司";
            SqlQueryParser parser = new SqlQueryParser();
            // The head office is the organisation that F_CYVATRA_GET_BRAND_OEM returns for a brand
            // code of the dealer. The IN (...) subquery opened here is closed by the text appended
            // below. The DLR_ID and ACCOUNT_CODE conditions must be added in between, because they
            // filter the brand rows inside the subquery.
            parser.Sql(@"SELECT NVL(DLR_FULL_NAME,DLR_SHORT_NAME) DLR_FULL_NAME FROM T_MDM_ORG_DLR D WHERE D.DLR_ID IN (
                 SELECT F_CYVATRA_GET_BRAND_OEM(PB.CAR_BRAND_CODE)
                      FROM T_VE_DB_PURCASH_BRAND PB
                     WHERE PB.IS_ENABLE = '1'");
            parser.Condition("DLR_ID", " AND PB.DLR_ID = @DLR_ID ", DbDataType.VarChar);
            parser.Condition("ACCOUNT_CODE","     AND PB.USED_CAR_BRAND_CODE = @ACCOUNT_CODE", DbDataType.VarChar);
            // ROWNUM <= 1 limits the subquery to a single brand row, so only one OEM ID is looked
            // up even when the dealer has several brands.
            parser.Sql(" AND PB.MODEL_NAME = 'VE'  AND ROWNUM <= 1) ");
            DataTable dt = parser.Query(idic);
            if (dt != null && dt.Rows.Count >= 1)
            {
                sMasterDlrCode = dt.Rows[0][0].ToString();
            }
            return sMasterDlrCode;
        }
        
        //获取总公司税号
        public string GetHostTaxNo(IDictionary<string, string> idic)
        {
            // This uses the same subquery structure as GetHostName but reads TAX_NO from
            // T_VE_DB_DLR_SALEINFO. When nothing matches, the result is an empty string rather
            // than a fixed default.
            string sMasterDlrCode = "";
            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql(@"SELECT O.TAX_NO FROM T_VE_DB_DLR_SALEINFO O WHERE O.DLR_ID  IN (
                 SELECT F_CYVATRA_GET_BRAND_OEM(PB.CAR_BRAND_CODE)
                      FROM T_VE_DB_PURCASH_BRAND PB
                     WHERE PB.IS_ENABLE = '1'");
            parser.Condition("DLR_ID", " AND PB.DLR_ID = @DLR_ID ", DbDataType.VarChar);
            parser.Condition("ACCOUNT_CODE", "     AND PB.USED_CAR_BRAND_CODE = @ACCOUNT_CODE", DbDataType.VarChar);
            parser.Sql(" AND PB.MODEL_NAME = 'VE'  AND ROWNUM <= 1) ");
            DataTable dt = parser.Query(idic);
            if (dt != null && dt.Rows.Count >= 1)
            {
                sMasterDlrCode = dt.Rows[0][0].ToString();
            }
            return sMasterDlrCode;
        }

        /// <summary>
        /// 获取INFI业务类型
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable GetInfiBusinessClass(IDictionary<string, string> dicData)
        {
            SqlQueryParser parser = new SqlQueryParser();
            // BUSINESS_TYPE_INFI picks the source list. "1" reads cash types, while "30", "10" and
            // "40" each read a fixed set of codes of TYPE 59 from T_BASE_DATA.
            if (dicData["BUSINESS_TYPE_INFI"] == "1") //转账
            {
                parser.Sql("SELECT CASH_TYPE_NO AS CODE,CASH_TYPE_NAME AS NAME FROM T_BASE_CASH_TYPE  WHERE STATUS='1' ");
                // The PAYTYPECODE='1' filter is tied to the BUSINESS_TYPE_INFI key, but its text
                // uses no parameter.
                parser.Sql("BUSINESS_TYPE_INFI", " AND PAYTYPECODE='1'", DbDataType.VarChar);
            }
            else if (dicData["BUSINESS_TYPE_INFI"] == "30") //转款
            {
                parser.Sql("SELECT A.CODE, A.NAME  FROM T_BASE_DATA A  WHERE A.TYPE = 59 AND A.STATUS = '1' AND A.CODE IN ('32','33','34')");
            }
            else if (dicData["BUSINESS_TYPE_INFI"] == "10") //其他扣款
            {
                parser.Sql("SELECT A.CODE, A.NAME  FROM T_BASE_DATA A  WHERE A.TYPE = 59 AND A.STATUS = '1' AND A.CODE IN ('11','12','13','14','15','16')");
            }
            else if (dicData["BUSINESS_TYPE_INFI"] == "40") //信用证
            {
                parser.Sql("SELECT A.CODE, A.NAME  FROM T_BASE_DATA A  WHERE A.TYPE = 59 AND A.STATUS = '1' AND A.CODE IN ('40','50','55') ");
            }
            return parser.Query(dicData);
        }

        /// <summary>
        /// 获取付款记录列表
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable GetPayList(IDictionary<string, string> dicData)
        {
            // OPERTYPENAME is built by a CASE whose first matching branch wins, and ELSE gives
            // '其它'. A P5 bank receipt passes the WHERE but has no branch, so it shows '其它'. A
            // CRD_C row gets its credit-letter label only with PAYTYPE '40' and CASH_TYPE_NO '50'.
            // Rows must pass both the IN list and the OR block, so only the listed IN_A
            // combinations and CRD_B, CRD_C and CRD_D reach the result.
            string sql = @" SELECT  A.CHANGEID,
         A.CASHTYPEID,
        A.OPERTYPE, 
        (SELECT O.DLR_SHORT_NAME FROM V_CYVATRA_ORGANIZATION_ALL O WHERE O.DLR_ID= TO_CHAR(A.ORGID) ) AS COPNAME, 
        A.ORGID, 
        CASE
          WHEN OPERTYPE = 'IN_A' AND
               PAYTYPE = '1' AND
               CASH_TYPE_NO = 'P1' THEN
           '银行到款:电汇'
          WHEN OPERTYPE = 'IN_A' AND
               PAYTYPE = '1' AND
               CASH_TYPE_NO = 'P2' THEN
           '银行到款:银承'
          WHEN OPERTYPE = 'IN_A' AND
               PAYTYPE = '1' AND
               CASH_TYPE_NO = 'P3' THEN
           'DLC资金：DLC资金'
          WHEN OPERTYPE = 'IN_A' AND
               PAYTYPE = '10' AND
               CASH_TYPE_NO = '11' THEN
           '手工扣款:专营店培训费'
          WHEN OPERTYPE = 'IN_A' AND
               PAYTYPE = '10' AND
               CASH_TYPE_NO = '12' THEN
           '手工扣款:补办合格证'
          WHEN OPERTYPE = 'IN_A' AND
               PAYTYPE = '10' AND
               CASH_TYPE_NO = '13' THEN
           '手工扣款:商务罚款'
          WHEN OPERTYPE = 'IN_A' AND
               PAYTYPE = '10' AND
               CASH_TYPE_NO = '14' THEN
           '手工扣款:垫付扣款'
          WHEN OPERTYPE = 'IN_A' AND
               PAYTYPE = '10' AND
               CASH_TYPE_NO = '15' THEN
           '手工扣款:整车款转备件款'
          WHEN OPERTYPE = 'IN_A' AND
               PAYTYPE = '10' AND
               CASH_TYPE_NO = '16' THEN
           '手工扣款:其它'
          WHEN OPERTYPE = 'IN_A' AND
               PAYTYPE = '30' AND
               CASH_TYPE_NO = '31' THEN
           '手工转款:保证金转车款'
          WHEN OPERTYPE = 'IN_A' AND
               PAYTYPE = '30' AND
               CASH_TYPE_NO = '32' THEN
           '手工转款:备件款转整车款'
          WHEN OPERTYPE = 'IN_A' AND
               PAYTYPE = '30' AND
               CASH_TYPE_NO = '33' THEN
           '手工转款:垫付到款'
          WHEN OPERTYPE = 'IN_A' AND
               PAYTYPE = '30' AND
               CASH_TYPE_NO = '11' THEN
           '手工转款:专营店培训费'
          WHEN OPERTYPE = 'IN_A' AND
               PAYTYPE = '30' AND
               CASH_TYPE_NO = '12' THEN
           '手工转款:补办合格证'
          WHEN OPERTYPE = 'IN_A' AND
               PAYTYPE = '30' AND
               CASH_TYPE_NO = '13' THEN
           '手工转款:商务罚款'
          WHEN OPERTYPE = 'IN_A' AND
               PAYTYPE = '30' AND
               CASH_TYPE_NO = '14' THEN
           '手工转款:垫付扣款'
          WHEN OPERTYPE = 'IN_A' AND
               PAYTYPE = '30' AND
               CASH_TYPE_NO = '15' THEN
           '手工转款:整车款转备件款'
          WHEN OPERTYPE = 'IN_A' AND
               PAYTYPE = '30' AND
               CASH_TYPE_NO = '16' THEN
           '手工转款:其它'
          WHEN OPERTYPE = 'IN_A' AND
               PAYTYPE = '30' AND
               CASH_TYPE_NO = '34' THEN
           '手工转款:其它'
          WHEN OPERTYPE = 'CRD_A' THEN
           '信用额度置换'
          WHEN OPERTYPE = 'CRD_B' THEN
           '信用额度累加'
          WHEN OPERTYPE = 'ADJUST' THEN
           '调整上月余额'
          WHEN OPERTYPE = 'CRD_C' AND
               PAYTYPE = '40' AND
               CASH_TYPE_NO = '50' THEN
           '信用额度:示例信用证'
          WHEN OPERTYPE = 'CRD_D' THEN
           '免息信用额度调整'
          WHEN OPERTYPE = 'IN_A' AND
               PAYTYPE = '1' AND
               CASH_TYPE_NO = 'P4' THEN
           '银行到款:示例信用证'
          WHEN OPERTYPE = 'DNAF_A' THEN
           'DNAF到款:DNAF到款'
          ELSE
           '其它'
        END AS OPERTYPENAME, 
        A.PV_ACCOUNT, 
        CASH_TYPE_NO, 
        (SELECT BT.CASH_TYPE_NAME
            FROM T_BASE_CASH_TYPE BT
           WHERE BT.CASH_TYPE_NO = A.CASH_TYPE_NO
             AND BT.STATUS = '1') AS BUSINESS_CLASS_NAME, (SELECT BT.CASHTYPE
          FROM T_VCAR_BANKROLL_TYPE BT
         WHERE TO_CHAR(BT.CASHTYPEID) = A.CASHTYPEID
           AND BT.STATUS = '1') AS PURCASH_TYPE_ID_NAME,
        A.PV_BANK_NAME AS BANKNAMEK, 
        A.TICKET_NO, 
        CASH  AS TRAN_AMOUNT, 
        TO_CHAR(CDATE, 'YYYY-MM-DD HH24:MI:SS') AS CDATE, 
        TO_CHAR(INDATE, 'YYYY-MM-DD') AS INDATE, 
        NOTE, 
        PAYTYPE, 
        (SELECT DECODE(E.NAME, NULL, '', E.NAME)
            FROM T_BASE_DATA E
           WHERE TYPE = '59'
             AND A.PAYTYPE = E.CODE) AS PAYTYPENAME, 
        '' 
         AS CUSERID, A.BILLID,TO_CHAR(A.OUT_DATE,'YYYY-MM-DD') AS OUT_DATE,TO_CHAR(A.END_DATE,'YYYY-MM-DD') AS END_DATE,TO_CHAR(A.Ticket_Receive_Date,'YYYY-MM-DD') AS TRDate  ,A.BANK_TRAN_SERIAL,A.OUT_BANK_NAME,DECODE(A.TICKET_NO,NULL,'',DECODE(A.ISTRANS,NULL,'','1','是','否')) ISTRANS,DECODE(A.TICKET_NO,NULL,'',DECODE(A.BILLCLASS,'1','电子票据','纸质票据')) BILLCLASS,BILLOPENNAME,BILLCLASS AS BILLCLASS_CODE 
 ,CASHTYPEID AS PURCASH_TYPE_ID 
  FROM T_VORG_DEALERACCOUNT_R A
  WHERE A.OPERTYPE IN ('IN_A', 'CRD_A','CRD_B', 'ADJUST','CRD_C','DNAF_A','CRD_D')
  AND A.AUSTATUS = '1' AND A.STATUS='1' 
  AND ((A.OPERTYPE = 'IN_A' AND A.PAYTYPE = '1' AND A.CASH_TYPE_NO = 'P1' ) OR
          (A.OPERTYPE = 'IN_A' AND A.PAYTYPE = '1' AND A.CASH_TYPE_NO = 'P2') OR
          (A.OPERTYPE = 'IN_A' AND A.PAYTYPE = '1' AND A.CASH_TYPE_NO = 'P3') OR
          (A.OPERTYPE = 'IN_A' AND A.PAYTYPE = '1' AND A.CASH_TYPE_NO = 'P5') OR
          (A.OPERTYPE = 'IN_A' AND A.PAYTYPE = '10') OR
          (A.OPERTYPE = 'IN_A' AND A.PAYTYPE = '30') OR
          (A.OPERTYPE = 'CRD_B' OR A.OPERTYPE = 'CRD_C' OR A.OPERTYPE = 'CRD_D'))";
            //查询银行到款记录： PAYTYPE='1',查询交易记录不包括银行到款
            if (!dicData.ContainsKey("PAYTYPE")|| dicData["PAYTYPE"]== "1")
            {
                // This branch runs when no PAYTYPE key is given or it is "1", and returns bank
                // receipts only. The window runs from midnight one month back to the end of today;
                // a run at any time on the 15th covers the 15th of the previous month through the
                // end of the 15th.
                sql += " AND PAYTYPE='1'  AND CDATE >= TRUNC(ADD_MONTHS(SYSDATE,-1)) AND CDATE <TRUNC(SYSDATE)+1 ";
            }
            else if (dicData.ContainsKey("PAYTYPE") && dicData["PAYTYPE"] == "All")
            {
                // For "All" there is no pay-type or date limit, so the full history of matching
                // records is returned.
                sql += "  ";
                if (dicData.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicData["DLR_ID"]))
                {
                    // DLR_ID is a comma list turned into an IN list: quotes are stripped and each
                    // comma becomes "','", so "A,B" becomes ('A','B').
                    sql += " AND ORGID IN ('" + dicData["DLR_ID"].Replace("'", "").Replace(",", "','") + "') ";
                }
            }
            else
            {
                // Any other PAYTYPE value returns every non-bank record, not only that pay type,
                // within the same one-month window.
                sql += " AND PAYTYPE NOT IN ('1')  AND CDATE >= TRUNC(ADD_MONTHS(SYSDATE,-1)) AND CDATE <TRUNC(SYSDATE)+1 ";
            }
            // Newest records come first, ordered by CDATE.
            sql += " ORDER BY  CDATE DESC";
            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql(sql);
            return parser.Query(dicData);
        }
        /// <summary>
        ///  功能：查询类转成 DataTable
        ///  备注：KEY=返回的表名 VALUE：SQL查询
        ///  如果value大于字符串的某个值，则默认识别为SQL处理
        /// </summary>
        /// <param name="idic"></param>
        /// <returns></returns>
        public System.Collections.Generic.IDictionary<string, DataTable> GetDataTableFromSQL(IDictionary<string, string> idic)
        {
            // Each dictionary entry gives one result table stored under its key.
            System.Collections.Generic.IDictionary<string, DataTable> reData = new System.Collections.Generic.Dictionary<string, DataTable>();
            SqlQueryParser parser = new SqlQueryParser();
            foreach (KeyValuePair<string, string> keyValue in idic)
            {
                parser.Clear();
                // A trimmed value longer than 10 characters is run as SQL. A shorter one, such as
                // a six-character code like "VE0143", is treated as a lookup type code and returns
                // CODE and NAME columns.
                if (keyValue.Value.Trim().Length > 10)
                {
                    parser.Sql(keyValue.Value);
                }
                else
                {
                    parser.Sql(@"SELECT V.LOOKUP_VALUE_CODE CODE,V.LOOKUP_VALUE_NAME NAME FROM T_CYVATRA_LOOKUP_VALUE V
                              WHERE V.IS_ENABLE='1' AND V.LOOKUP_TYPE_CODE='" + keyValue.Value.Trim() + "'");
                }
                // The whole input dictionary is passed as parameters to every query, so SQL-valued
                // entries can refer to the other keys.
                reData[keyValue.Key] = parser.Query(idic);
            }
            return reData;
        }
        /// <summary>
        /// 获取信用额度类型的最大号
        /// </summary>
        /// <param name="tran"></param>
        /// <returns></returns>
        private string getCRDMaxNo(DbTransaction tran)
        {
            // The prefix is "AR" plus the eight-digit yyyyMMdd, ten characters in all.
            // SUBSTR(BILL_NO,11,4) therefore reads the four-digit sequence that follows it.
            string sDate = "AR" + DateTime.Now.ToString("yyyyMMdd") ;
            IDictionary<string, string> kvDIC = new Dictionary<string, string>();
            kvDIC["BILL_NO"] = sDate;
            SqlQueryParser parser = new SqlQueryParser();
            // Only today's CRD_B rows with today's prefix are searched. With none the result is
            // NVL(...,0)+1 = 1, and if the highest is "0007" the result is 8.
            parser.Sql(@" SELECT NVL(MAX(SUBSTR(BILL_NO,11,4)),0)+1 FROM T_VORG_DEALERACCOUNT_R  
WHERE CDATE>=TRUNC(SYSDATE) 
AND OPERTYPE='CRD_B' 
AND BILL_NO LIKE '" + sDate + "%'");
            // The query runs in the caller's transaction, so numbers inserted earlier in the same
            // transaction are taken into account.
            DataTable dtTemp= parser.Query(kvDIC,tran);
            int imaxNo = int.Parse(dtTemp.Rows[0][0].ToString());
           // The sequence is zero-padded to four digits, so 8 becomes "0008". The date is read
           // again from DateTime.Now, separately from sDate.
           return "AR" + DateTime.Now.ToString("yyyyMMdd") + imaxNo.ToString("0000");
        }
    }
}
