/*
 * Sends a bill query for one bill number, using the credentials stored with a matching bank
 * account. It scans the rows from lyDB.GetBankAccount("3") for the row whose BANK_ACCOUNT equals
 * the given account. That row's CIS, BankCode and ID build an IcbcCommandBillQbiinfo, which
 * IcbcResultBill sends. The result's ErrData and the command's serial number then go to
 * IcbcInterfaceBillQbsinfo, and its ReceiveData output is returned.
 */
using static EVRILIO.DataAccess.Common.BankService.Public.DataAccess;
using System;
using System.Data;

namespace EVRILIO.DataAccess.Common.BankService.ICBCInterfaceBill
{
    public class UpdateBillDetail
    {
        public string UpdateDetail(string accno,string billno)
        {
            // Only whitespace is trimmed, on both sides of the comparison, so the match is still
            // case-sensitive.
            accno = accno.Trim();
            string receipt = string.Empty;
            DataTable dtBankAcc = lyDB.GetBankAccount("3");
            if (dtBankAcc != null)
            {
                for (int i = 0; i < dtBankAcc.Rows.Count; i++)
                {
                    if (dtBankAcc.Rows[i]["BANK_ACCOUNT"].ToString().Trim() != accno)
                    {
                        continue;
                    }
                    else
                    {
                        IcbcCommandBillQbiinfo cmdqbiinfo = new IcbcCommandBillQbiinfo(dtBankAcc.Rows[i]["CIS"].ToString(), dtBankAcc.Rows[i]["BankCode"].ToString(),
                                                              dtBankAcc.Rows[i]["ID"].ToString(), billno);

                        IcbcResultBill logbill = new IcbcResultBill(cmdqbiinfo);
                        logbill.SendCommand();
                        IcbcInterfaceBillQbsinfo icbcbillqbsinfo = new IcbcInterfaceBillQbsinfo(logbill.ErrData, cmdqbiinfo.GetFSeqno());
                        icbcbillqbsinfo.ReceiveData(out receipt);
                        // Stops at the first matching row, so later duplicate accounts are
                        // ignored.
                        break;
                    }
                }
               
            }
            // Empty when the table is null or no row matches.
            return receipt;
        }
    }
}
