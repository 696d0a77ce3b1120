/*
 * Checks that a bank command can be sent. It reads the bank-account rows for key "1" and builds a
 * "QHISD" command from the first row's CIS, BankCode, ID, BANK_ACCOUNT and AREA_CODE columns, with
 * an empty sequence number. It sends that command and returns true only if all of it completes
 * without an exception.
 */
using System;
using System.Data;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Common.BankService.Public;

namespace EVRILIO.DataAccess.Common.BankService.ICBCInterface
{
    public class IcbcRunTest
    {
        /// <summary>
        /// 工行的测试方法
        /// </summary>
        /// <returns></returns>
        public bool RuICBCTest()
        {
            bool flag = false;
            try
            {
                DataTable lis = Public.DataAccess.lyDB.GetBankAccount("1");
               
                // With no table or no rows, nothing is sent and the method returns false.
                if (lis != null && lis.Rows.Count >= 1)//工行对象设置
                {
                    int I = 0;
                    String s_DACCNO = lis.Rows[I]["BANK_ACCOUNT"].ToString()
                        .Trim();//转出账号
                    String Data_Sn = string.Empty; //报文的当前序号
                    IcbcResultAll icr_command = null;
                    IcbcCommandAll ic_command = null;
                    ic_command = new IcbcCommandAll("QHISD", lis.Rows[I]["CIS"].ToString(),
                        lis.Rows[I]["BankCode"].ToString(), lis.Rows[I]["ID"].ToString(), s_DACCNO, lis.Rows[I]["AREA_CODE"].ToString(), Data_Sn);
                    icr_command = new IcbcResultAll(ic_command);
                    icr_command.SendCommand();
                    flag = true;
                }
            }
            catch (System.Exception)
            {
                // Any failure, including a send error, is reported only as false, and the
                // exception is discarded.
                flag = false;
            }
            return flag;
        }
    }
}
