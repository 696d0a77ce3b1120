/*
 * Pulls bill data from the bank for every account row returned by lyDB.GetBankAccount("3"), and
 * sends one bill operation for a chosen account. The three receive methods share one pattern. For
 * each account they build a command, send it through IcbcResultBill and pass the response's
 * ErrData to an interface class. That class's ReceiveData returns a continuation value plus text
 * for the log, and the request repeats while that value is non-empty. Errors go into the returned
 * log text instead of being thrown, and a failure ends only that account's loop.
 */
using System;
using System.Data;
using static EVRILIO.DataAccess.Common.BankService.Public.DataAccess;
using EVRILIO.DataAccess.Common.BankService.ICBCInterfaceBill;

namespace EVRILIO.DataAccess.Common.BankService.IcbcBillClass
{
  /// <summary>
  /// 报文查询服务（可签收票据信息）
  /// </summary>
  public class QueryCanOP
  {
    /// <summary> 
    /// 可签收票据信息签收报文 
    /// </summary>
    /// <returns></returns>
    public string ReceiveOperate(string trackCode)
    {

      // GetOptype(trackCode) only labels the log text at the start and end.
      string strMsg = "可签收票据信息正在处理：" + lyDB.GetOptype(trackCode);
      try
      {
        DataTable dt = lyDB.GetBankAccount("3");
        DataRow dr;
        if (dt != null)
        {
          for (int i = 0; i < dt.Rows.Count; i++)
          {
            // Empty for each account's first request. After that it holds the value ReceiveData
            // returned, which goes into the next command.
            string currentday = string.Empty;
            do
            {
              try
              {
                dr = dt.Rows[i];

                IcbcCommandBillQCanOP ldCommand = new IcbcCommandBillQCanOP(trackCode, dr["CIS"].ToString(), dr["BankCode"].ToString(), dr["ID"].ToString(), currentday);

                IcbcResultBill ldResultBill = new IcbcResultBill(ldCommand);

                // A false SendCommand result becomes an exception, so the catch below logs the
                // transaction code and package sequence number.
                if (!ldResultBill.SendCommand())
                {
                  throw new Exception("票据信息接收失败(" + ldCommand.GetTransCode() + ") : PackageID " + ldCommand.GetFSeqno());
                }

                IcbcInterfaceBillCanOP ldInterfaceBill = new IcbcInterfaceBillCanOP(ldResultBill.ErrData, ldCommand.GetFSeqno());
                string sqlstr = string.Empty;
                currentday = ldInterfaceBill.ReceiveData(out sqlstr);
                strMsg += "\r\n" + sqlstr;

              }
              catch (Exception e)
              {
                // Clearing currentday ends this account's loop after an error, so repeated
                // failures cannot loop forever and the next account is still tried.
                strMsg += "\r\n" + e.Message;
                currentday = string.Empty;
              }

            } while (currentday != string.Empty);

          }

        }
        strMsg += "可签收票据信息接收完成(" + lyDB.GetOptype(trackCode) + ") ";
      }
      catch (Exception e)
      {
        // Reached only by failures outside the per-request try, such as GetBankAccount throwing.
        strMsg += "\r\n可签收票据信息接收失败(" + lyDB.GetOptype(trackCode) + ") 错误信息：" + e.Message;
      }

      return strMsg;
    }

    /// <summary>
    /// 票据签收接收
    /// </summary>
    /// <param name="accno"></param>
    /// <param name="billno"></param>
    /// <param name="preid"></param>
    /// <param name="singstate"></param>
    /// <returns></returns>
    public string OpertatorBIll(string trancecode, string accno, string billno, string preid, string singstate)
    {
      // A null accno throws here. The first row whose trimmed BANK_ACCOUNT equals accno is used.
      // An empty string is returned when no row matches or the table is null.
      accno = accno.Trim();
      string strMsg = string.Empty;

      DataTable dt_info = lyDB.GetBankAccount("3");

      if (dt_info != null)
      {
        for (int i = 0; i < dt_info.Rows.Count; i++)
        {
          if (dt_info.Rows[i]["BANK_ACCOUNT"].ToString().Trim() != accno)
          {
            continue;
          }


          IcbcCommandBillOperate ldCommand = new IcbcCommandBillOperate(trancecode, dt_info.Rows[i]["CIS"].ToString(),
            dt_info.Rows[i]["BankCode"].ToString(), dt_info.Rows[i]["ID"].ToString(), accno, billno, singstate);


          IcbcResultBillOperate ldResultBill = new IcbcResultBillOperate(ldCommand);
          // The SendCommand result is not checked. ReceiveData on the response, given preid,
          // supplies the returned message.
          ldResultBill.SendCommand();

          IcbcInterfaceBillOperater ldInterface = new IcbcInterfaceBillOperater(ldResultBill.ErrData, preid);
          strMsg = ldInterface.ReceiveData();

          break;
        }
      }

      return strMsg;
    }

    /// <summary>
    /// 简单票据信息接收报文  
    /// </summary>
    /// <returns></returns>
    public string ReceiveSimple(string trackCode)
    {
      string strMsg = "简单票据信息正在处理：" + lyDB.GetOptype(trackCode);
      try
      {
        DataTable dt = lyDB.GetBankAccount("3");
        DataRow dr;
        if (dt != null)
        {
          for (int i = 0; i < dt.Rows.Count; i++)
          {
            string currentday = string.Empty;
            do
            {
              try
              {
                dr = dt.Rows[i];

                // Same repeating loop as ReceiveOperate, but the command takes no trackCode.
                IcbcCommandBillQbsinfo ldCommand = new IcbcCommandBillQbsinfo(dr["CIS"].ToString(), dr["BankCode"].ToString(), dr["ID"].ToString(), currentday);

                IcbcResultBill ldResultBill = new IcbcResultBill(ldCommand);

                if (!ldResultBill.SendCommand())
                {
                  throw new Exception("票据信息接收失败(" + ldCommand.GetTransCode() + ") : PackageID " + ldCommand.GetFSeqno());
                }

                IcbcInterfaceBillQbsinfo ldInterfaceBill = new IcbcInterfaceBillQbsinfo(ldResultBill.ErrData, ldCommand.GetFSeqno());
                string sqlstr = string.Empty;
                currentday = ldInterfaceBill.ReceiveData(out sqlstr);
                strMsg += "\r\n" + sqlstr;

              }
              catch (Exception e)
              {
                strMsg += "\r\n" + e.Message;
                currentday = string.Empty;
              }

            } while (currentday != string.Empty);

          }

        }
        strMsg += "简单票据信息接收完成(" + lyDB.GetOptype(trackCode) + ") ";
      }
      catch (Exception e)
      {
        strMsg += "\r\n简单票据信息接收失败(" + lyDB.GetOptype(trackCode) + ") 错误信息：" + e.Message;
      }

      return strMsg;
    }

    /// <summary>
    /// 简单票据信息接收报文  
    /// </summary>
    /// <returns></returns>
    public string ReceiveDetail(string trackCode, string billno)
    {
      string strMsg = "简单票据信息正在处理：" + lyDB.GetOptype(trackCode);
      try
      {
        DataTable dt = lyDB.GetBankAccount("3");
        DataRow dr;
        if (dt != null)
        {
          for (int i = 0; i < dt.Rows.Count; i++)
          {
            string currentday = string.Empty;
            do
            {
              try
              {
                dr = dt.Rows[i];

                // The command is built from billno instead of currentday, so every pass sends the
                // same request. The loop still repeats while ReceiveData returns a non-empty
                // value.
                IcbcCommandBillQbiinfo ldCommand = new IcbcCommandBillQbiinfo(dr["CIS"].ToString(), dr["BankCode"].ToString(), dr["ID"].ToString(), billno);

                IcbcResultBill ldResultBill = new IcbcResultBill(ldCommand);

                if (!ldResultBill.SendCommand())
                {
                  throw new Exception("票据信息接收失败(" + ldCommand.GetTransCode() + ") : PackageID " + ldCommand.GetFSeqno());
                }

                IcbcInterfaceBillQbsinfo ldInterfaceBill = new IcbcInterfaceBillQbsinfo(ldResultBill.ErrData, ldCommand.GetFSeqno());
                string sqlstr = string.Empty;
                currentday = ldInterfaceBill.ReceiveData(out sqlstr);
                strMsg += "\r\n" + sqlstr;

              }
              catch (Exception e)
              {
                strMsg += "\r\n" + e.Message;
                currentday = string.Empty;
              }

            } while (currentday != string.Empty);

          }

        }
        strMsg += "简单票据信息接收完成(" + lyDB.GetOptype(trackCode) + ") ";
      }
      catch (Exception e)
      {
        strMsg += "\r\n简单票据信息接收失败(" + lyDB.GetOptype(trackCode) + ") 错误信息：" + e.Message;
      }

      return strMsg;
    }

    /// <summary>
    /// 测试
    /// </summary>
    /// <returns></returns>
    public bool RunBillTest()
    {
      bool retBool = false;
      try
      {

        DataTable dt = lyDB.GetBankAccount("3");

        DataRow dr;

        if (dt != null)
        {
          if (dt.Rows.Count < 1) return false;
          dr = dt.Rows[0];
          // Queries a fixed bill number literal with the first account row and reports only
          // whether SendCommand succeeded; the response is not read. A null or empty table or any
          // exception gives false.
          IcbcCommandBillQbiinfo ldCommand = new IcbcCommandBillQbiinfo(dr["CIS"].ToString(), dr["BankCode"].ToString(), dr["ID"].ToString(), "130758100901320100913000461213");

          IcbcResultBill ldResultBill = new IcbcResultBill(ldCommand);

          if (!ldResultBill.SendCommand())
          {
            retBool=false;
          }
          else
          {
            retBool = true;
          }
        }
      }

      catch (Exception e)
      {
        string s = e.Message;
        retBool = false;
      }
      return retBool;
    }
  }
}
