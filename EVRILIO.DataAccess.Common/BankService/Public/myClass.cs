/*
 * Builds one SQL text of 500 SELECTs over T_FI_BANK_MSG, each matching one ELECTRO_MONEY_ID, and
 * joins them with UNION. It runs the text through DB.myDB.getDataTableFromSql and reads the row
 * count of the returned table.
 */
using System.Linq;
using System.Text;
using EVRILIO.Tools;
using System.Data;
using System.Data.Common;

namespace EVRILIO.DataAccess.Common.BankService.Public
{
    public class myClass
    {
        public void getTextSql()
        {
            // A StringBuilder keeps the 500 appends from creating a new string each time.
            StringBuilder mySql = new StringBuilder();

            mySql.Append("SELECT ELECTRO_MONEY_ID, DEAL_DATE, ACCOUNT_NO, AMOUNT, RECIPIENT_ACCOUNT, RECIPIENT_NAME, TOTAL_NUMBER, PRE_VOUCHER_NO, ADD_INFO, MONEY_USE, SUMMARY, ACCOUNT_NAME, BANK_SERIAL_NO, RECIPIENT_BANK, BUSINESS_CODE, SECONDLY_ACCOUNT, ENGLISH_SUMMARY, DEBIT_CREDIT, AREA_CODE, VOUCHER_TYPE, CURRENCY_TYPE, BUSINESS_TYPE, RETURN_BILL, TIME_STAMP, RELATION_NO, POST_SCRIPT, CREATOR, CREATED_DATE, MODIFIER, LAST_UPDATED_DATE, IS_ENABLE, SDP_USER_ID, SDP_ORG_ID, UPDATE_CONTROL_ID, IS_BAIL, DEBIT_AMOUNT, CREDIT_AMOUNT, GATHERING_BANK, STRIKE_MARK, COMPANY_CODE FROM T_FI_BANK_MSG WHERE ELECTRO_MONEY_ID='CC8C8B90B698425F9F4189A367E0A9FF'");

            // i runs from 1 to 499, so with the first SELECT there are 500 branches.
            // ToString("00000") pads i to five digits, e.g. 7 becomes 00007, and this is appended
            // to a fixed prefix to form each ID.
            for (int i = 1; i < 500; i++)
            {
                // UNION, unlike UNION ALL, drops duplicate rows, so Rows.Count counts distinct
                // rows across all branches.
                mySql.Append(" UNION SELECT ELECTRO_MONEY_ID, DEAL_DATE, ACCOUNT_NO, AMOUNT, RECIPIENT_ACCOUNT, RECIPIENT_NAME, TOTAL_NUMBER, PRE_VOUCHER_NO, ADD_INFO, MONEY_USE, SUMMARY, ACCOUNT_NAME, BANK_SERIAL_NO, RECIPIENT_BANK, BUSINESS_CODE, SECONDLY_ACCOUNT, ENGLISH_SUMMARY, DEBIT_CREDIT, AREA_CODE, VOUCHER_TYPE, CURRENCY_TYPE, BUSINESS_TYPE, RETURN_BILL, TIME_STAMP, RELATION_NO, POST_SCRIPT, CREATOR, CREATED_DATE, MODIFIER, LAST_UPDATED_DATE, IS_ENABLE, SDP_USER_ID, SDP_ORG_ID, UPDATE_CONTROL_ID, IS_BAIL, DEBIT_AMOUNT, CREDIT_AMOUNT, GATHERING_BANK, STRIKE_MARK, COMPANY_CODE FROM T_FI_BANK_MSG WHERE ELECTRO_MONEY_ID='CC8C8B90B698425F9F4189A367" + (i).ToString("00000") + "'");
            }

            DataTable dt = DB.myDB.getDataTableFromSql(mySql.ToString());

            int count = dt.Rows.Count;

        }

    }
}
