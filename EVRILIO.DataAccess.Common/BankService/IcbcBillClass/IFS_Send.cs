/*
 * Copies records not yet sent into the interface table T_IFR_VE_FI_Y2V_YQ and flags each source
 * row as sent. Both methods select candidates whose SEND_FLAG is null. For each row they pass an
 * INSERT ... SELECT and an UPDATE together to myDB.exeSql and add one line to a report string,
 * which they return. Send2CYVATRA handles money records from T_FI_BANK_MSG joined to
 * T_FI_MONEY_SEND, and SendBill2CYVATRA handles bill records from T_FI_BILL_SEND joined to bill
 * operations and details.
 */
using EVRILIO.Tools;
using System;
using System.Data;
using System.Text;

namespace EVRILIO.DataAccess.Common.BankService.IcbcBillClass
{
    /**
    * 跳账服务器启动类
    */
    class IFS_Send
    {

        /**
        * 通过数据库数据并拼写跳账XML上送MDS跳账服务器
        */
        public String Send2CYVATRA()
        {
            // Collects one line per row, joined by \r\n with no break before the first line; with
            // zero candidate rows the method returns an empty string.
            String message = string.Empty;
            StringBuilder sql = new StringBuilder("SELECT A.ELECTRO_MONEY_ID,A.RECIPIENT_NAME,A.AMOUNT ");
            sql.Append(" FROM T_FI_BANK_MSG A ,T_FI_MONEY_SEND B WHERE A.IS_ENABLE='1' AND A.ELECTRO_MONEY_ID=B.DEL_REP_ID");
            sql.Append(" AND B.SEND_FLAG IS NULL  ");
            //查件
            DataTable dt = EVRILIO.DataAccess.Common.BankService.Public.DB.myDB.getDataTableFromSql(sql.ToString());
            // Only a null table gives this message; an empty table just skips the loop.
            if (dt == null)
            {
                message = message + "无法送记录";
                return message;
            }
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // The id is concatenated into both statements, so single quotes are doubled to
                // keep it inside the SQL literals.
                string moneyId = dt.Rows[i]["ELECTRO_MONEY_ID"].ToString().Replace("'", "''");
                //组织插入语句
                StringBuilder strSql = new StringBuilder("INSERT INTO T_IFR_VE_FI_Y2V_YQ(Y2V_YQ_ID, SENDID, BUSINESS_DATE, REMARK,");
                strSql.Append("TRAN_AMOUNT, INVUNAME, INVACCOUNT, INVBANKNAME, PV_BANK_NAME, PV_ACCOUNT,");             
                strSql.Append("CAR_BRAND_CODE, MODEL_NAME , BANK_NUMBER, COMP_CODE,TICKET_NO, HANDLE_FLAG, IFSTATUS, CREATOR,  MODIFIER)" ); 
                strSql.Append(" SELECT ");
                // Each inserted row gets a new key: an uppercase 32-character GUID made on the
                // client.
                strSql.Append("'" + Guid.NewGuid().ToString("N").ToUpper() + "',");                
                strSql.Append(" A.ELECTRO_MONEY_ID,");
                strSql.Append(" A.DEAL_DATE,");
                strSql.Append(" A.SUMMARY,");
                strSql.Append(" A.AMOUNT,");
                strSql.Append(" A.RECIPIENT_NAME,");
                strSql.Append(" A.RECIPIENT_ACCOUNT,");
                strSql.Append(" A.RECIPIENT_BANK,");
                strSql.Append(" A.GATHERING_BANK,");
                strSql.Append(" A.ACCOUNT_NO,"); 
                // Values map to the column list by position: this empty literal fills
                // CAR_BRAND_CODE, so SYSTEM_CODE lands in MODEL_NAME, BANK_SERIAL_NO in
                // BANK_NUMBER, COMPANY_CODE in COMP_CODE and RELATION_NO in TICKET_NO.
                strSql.Append("'',");
                //系统编码
                strSql.Append("B.SYSTEM_CODE,");
                strSql.Append(" A.BANK_SERIAL_NO,");
                strSql.Append(" A.COMPANY_CODE,");
                strSql.Append(" A.RELATION_NO,");
                strSql.Append("'0','0','sys','sys'");
                strSql.Append(" FROM T_FI_BANK_MSG A ,T_FI_MONEY_SEND B WHERE A.IS_ENABLE='1' AND A.ELECTRO_MONEY_ID=B.DEL_REP_ID");
                // The null SEND_FLAG test is repeated here, so a row flagged after the first query
                // inserts nothing.
                strSql.Append(" AND B.SEND_FLAG IS NULL  ");
                // The UPDATE that follows counts the attempt, treating a null SEND_COUNT as 0, and
                // sets SEND_FLAG to Y, so the selection above no longer picks the row on later
                // runs.
                strSql.Append(" AND A.ELECTRO_MONEY_ID='" + moneyId + "'" );
                //修改发送状态语句
                string upSql = "UPDATE T_FI_MONEY_SEND SET SEND_COUNT=NVL(SEND_COUNT,0)+1, SEND_FLAG='Y',LAST_UPDATED_DATE=SYSDATE,UPDATE_CONTROL_ID=SYS_GUID() WHERE DEL_REP_ID='" + moneyId + "'";

                //执行事务 
                int exeInt = EVRILIO.DataAccess.Common.BankService.Public.DB.myDB.exeSql(new String[]{ strSql.ToString(),upSql },
                    new int[]{ 1, 1 });

                // Any return other than 1 from exeSql is reported as a failure for this row; the
                // loop goes on with the next row either way.
                if (exeInt != 1)
                {
                    message = message + (message == String.Empty ? "" : "\r\n" ) + dt.Rows[i]["ELECTRO_MONEY_ID"].ToString() + " " + dt.Rows[i]["RECIPIENT_NAME"].ToString() + " " + dt.Rows[i]["AMOUNT"].ToString() + "发送失败！";
                }
                else
                {
                    message = message + (message == String.Empty ? "" : "\r\n" ) + dt.Rows[i]["ELECTRO_MONEY_ID"].ToString() + " " + dt.Rows[i]["RECIPIENT_NAME"].ToString() + " " + dt.Rows[i]["AMOUNT"].ToString() + "发送成功";
                }
                
            }

            return message;
        }
        /**
      * 通过数据库数据并拼写跳账XML上送MDS跳账服务器
      */
        public String SendBill2CYVATRA()
        {
            String message = string.Empty;
            StringBuilder sql = new StringBuilder("SELECT A.DEL_REP_ID,D.BILL_NO ");
            sql.Append(" FROM T_FI_BILL_SEND A,T_FI_BILL_OPERATION B,T_FI_BILL_Detail D ");
            sql.Append(" WHERE A.DEL_REP_ID=B.BILL_SIGN_CODE AND B.BILL_NO=D.BILL_NO AND A.SEND_FLAG IS NULL  ");
            //查件
            DataTable dt = EVRILIO.DataAccess.Common.BankService.Public.DB.myDB.getDataTableFromSql(sql.ToString());
            if (dt == null)
            {
                message = message + "无法送记录";
                return message;
            }
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                string repId = dt.Rows[i]["DEL_REP_ID"].ToString().Replace("'", "''");
                //组织插入语句
                StringBuilder strSql = new StringBuilder("INSERT INTO T_IFR_VE_FI_Y2V_YQ(Y2V_YQ_ID, SENDID, BUSINESS_DATE, REMARK, TRAN_AMOUNT, ");
                strSql.Append("INVUNAME, INVACCOUNT, INVBANKNAME, PV_BANK_NAME, PV_ACCOUNT, ");
                strSql.Append("TICKET_NO, RECEIVE_TICKET_DATE, OUT_TICKET_DATE, END_TICKET_DATE, CAR_BRAND_CODE,  BANK_NUMBER, TICKET_STATE, ");
                strSql.Append("IS_OUT_TICKET_MAN, BILLOPENNAME, COMP_CODE, MODEL_NAME,HANDLE_FLAG,IFSTATUS, CREATOR, MODIFIER)");

                // Unlike Send2CYVATRA, no GUID is made: DEL_REP_ID itself becomes Y2V_YQ_ID and
                // BILL_DETAIL_ID becomes SENDID. By position the two empty literals fill
                // CAR_BRAND_CODE and BANK_NUMBER, and SYSTEM_CODE fills MODEL_NAME.
                strSql.Append(" SELECT A.DEL_REP_ID,D.BILL_DETAIL_ID,A.DEAL_DATE,D.BILL_OPEN_BANK AS REMARK,D.AMOUNT,");//REMARK
                strSql.Append(" B.REC_LIST AS INVUNAME,D.BILL_OPEN_ACCOUNT AS INVACCOUNT,D.BILL_OPEN_BANK AS INVBANKNAME,D.RECEIVE_BANK,D.SIGN_ACCOUNT,");//SIGN_ACCOUNT → PV_ACCOUNT
                strSql.Append(" D.BILL_NO,B.OPERATE_DATE,D.BILL_OPEN_DATE,D.BILL_DUE_DATE,'','',D.BILL_STATE,");//OPERATE_DATE → RECEIVE_TICKET_DATE
                    // IS_OUT_TICKET_MAN is '1' only when the bill's open name equals the
                    // operation's REC_LIST; a NULL on either side gives '0'.
                    strSql.Append(" CASE WHEN D.BILL_OPEN_NAME=B.REC_LIST THEN '1' ELSE '0' END,D.BILL_OPEN_NAME,");
                strSql.Append(" D.COMPANY_CODE,A.SYSTEM_CODE,'0','0','SYS','SYS'");
                strSql.Append(" FROM T_FI_BILL_SEND A,T_FI_BILL_OPERATION B,T_FI_BILL_Detail D");
                strSql.Append(" WHERE A.DEL_REP_ID=B.BILL_SIGN_CODE AND B.BILL_NO=D.BILL_NO");
                strSql.Append(" AND A.DEL_REP_ID='" + repId + "'");
                //修改发送状态语句
                string upSql = "UPDATE T_FI_BILL_SEND SET SEND_COUNT=NVL(SEND_COUNT,0)+1, SEND_FLAG='Y',LAST_UPDATED_DATE=SYSDATE,UPDATE_CONTROL_ID=SYS_GUID() WHERE DEL_REP_ID='" + repId + "'";

                //执行事务 
                int exeInt = EVRILIO.DataAccess.Common.BankService.Public.DB.myDB.exeSql(new String[] { strSql.ToString(), upSql },
                    new int[] { 1, 1 });

                // Report lines in this method name only the bill number.
                if (exeInt != 1)
                {
                    message = message + (message == String.Empty ? "" : "\r\n") + dt.Rows[i]["BILL_NO"].ToString() + "发送失败！";
                }
                else
                {
                    message = message + (message == String.Empty ? "" : "\r\n") + dt.Rows[i]["BILL_NO"].ToString() + "发送成功";
                }

            }

            return message;
        }
    }
}
