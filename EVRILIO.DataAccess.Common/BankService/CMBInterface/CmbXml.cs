/*
 * Takes a transaction-query response in XML, checks that it is the GetTransInfo function with
 * return code 0, and saves each transaction node as one row in T_FI_BANK_MSG plus a linked row in
 * T_FI_MONEY_SEND. TransInfoXml parses and validates the response, then hands each NTQTSINFZ node
 * to cmbTransInfoSaveDb and joins the per-record messages it returns. cmbTransInfoSaveDb first
 * checks for an existing row through the shared DB.myDB connection. Only when none exists does it
 * build both inserts as literal SQL and run them in one transaction through exeSql. SqlText and
 * SqlNumber format the values spliced into that SQL.
 */
using System;
using System.Globalization;
using System.Text;
using System.Data;
using System.Xml;
using EVRILIO.DataAccess.Common.BankService.Public;
using EVRILIO.Tools;
using System.Data.Common;
using VELTALIX.TEC.Data.Data2;

namespace EVRILIO.DataAccess.Common.BankService.CMBInterface
{
  /// <summary>
  /// CMB 接口实现类
  /// </summary>
  public class CmbXml
  {
    /// <summary>
    /// Set to a new transaction for each record just before exeSql runs. exeSql commits or rolls it
    /// back and then disposes it, so the field holds no usable transaction afterwards.
    /// </summary>
    private  DbTransaction tran;
    /// <summary>
    /// 保存流水XML明细
    /// </summary>
    /// <param name="xmlText"></param>
    /// <param name="msg"></param>
    /// <returns></returns>
    public bool TransInfoXml(string pvAccno, string xmlText, out string msg)
    {
      // Returns true once the response is accepted, even when single records fail to save; those
      // outcomes appear only as text in msg. False means a parse failure, a wrong function name, a
      // non-zero return code or an exception.
      msg = string.Empty;
      try
      {
        XmlDocument xmlDoc = new XmlDocument();
        // External entities or DTDs referenced by the response are not fetched while loading.
        xmlDoc.XmlResolver = null;

        try
        {
          xmlDoc.LoadXml(xmlText);
        }
        catch (Exception ex)
        {
          msg = "解析XML结构异常";
          pubMethod.WriteFile("cmb_error", 2, "解析XML结构异常:" + ex.Message);
          return false;
        }

        // If FUNNAM, RETCOD or ERRMSG is missing, SelectSingleNode returns null. The resulting
        // NullReferenceException reaches the outer catch, which returns false. The name is
        // compared after lowercasing and trimming, so ' GetTransInfo ' passes.
        if (xmlDoc.SelectSingleNode("CMBSDKPGK/INFO/FUNNAM").InnerText.ToLower().Trim() != "gettransinfo")
        {
          msg = "本方法只能处理招行的‘查询账户交易信息’";
          return false;
        }

        string szResult = xmlDoc.SelectSingleNode("CMBSDKPGK/INFO/RETCOD").InnerText.Trim();
        if (szResult != "0")
        {
          msg = xmlDoc.SelectSingleNode("CMBSDKPGK/INFO/ERRMSG").InnerText.Trim();
          return false;
        }
        // A record whose insert fails does not stop the loop. An exception from
        // cmbTransInfoSaveDb, such as a bad amount or a missing child element, does end it, and
        // records saved earlier stay committed.
        XmlNodeList nodeList = xmlDoc.SelectNodes("CMBSDKPGK/NTQTSINFZ");
        for (int i = 0; i < nodeList.Count; i++)
        {
          msg += cmbTransInfoSaveDb(pvAccno, nodeList.Item(i));
        }
      }
      catch (Exception ex)
      {
        msg += ex.Message;
        return false;
      }
      return true;
    }


    /// <summary>
    /// 保存数据库
    /// </summary>
    /// <param name="pvAccno"></param>
    /// <param name="node"></param>
    /// <returns></returns>
    private string cmbTransInfoSaveDb(string pvAccno, XmlNode node)
    {
      // Returns one line of text for the record's outcome. It returns an empty string when a row
      // with the same account, date and bank serial number already exists.
      string strMsg = string.Empty;

      string strDate = node.SelectSingleNode("ETYDAT").InnerText.ToString().Trim();
      // Date and time are joined into one string, an 8-digit ETYDAT followed by a 6-digit ETYTIM.
      // The detail insert later parses this string with YYYYMMDDHH24MISS.
      string strEndTimes = node.SelectSingleNode("ETYDAT").InnerText.ToString().Trim()
        + node.SelectSingleNode("ETYTIM").InnerText.ToString().Trim();
      string strAccNo = pvAccno;
      // The account name column also receives the account number.
      string strAccName = pvAccno;
      string strTransSum = node.SelectSingleNode("TRSAMTC").InnerText.ToString().Trim();
      string strTransType = node.SelectSingleNode("TRSAMT").InnerText.ToString().Trim();
      string strAimAccNo = node.SelectSingleNode("RPYACC").InnerText.ToString().Trim();
      string strAimAccName = node.SelectSingleNode("RPYNAM").InnerText.ToString().Trim();
      string strAimBank = node.SelectSingleNode("RPYBNK").InnerText.ToString().Trim();
      string strUse = "";
      string strSummary = node.SelectSingleNode("NARYUR").InnerText.ToString().Trim();
      string strBankLogCode = node.SelectSingleNode("REFNBR").InnerText.ToString().Trim();
      string strFlag = node.SelectSingleNode("AMTCDR").InnerText.ToString().Trim();
      string strBankOrderNo = "";
      string strBankMark = "";
      string strCMBOrderNo = node.SelectSingleNode("YURREF").InnerText.ToString().Trim();

      // One 32-character uppercase hex key without hyphens is shared by both inserted rows. It is
      // ELECTRO_MONEY_ID of the message row and both DEL_REP_ID and ELECTRO_MONEY_ID of the send
      // row.
      string strModelID = System.Guid.NewGuid().ToString("N").ToUpper();


      // SEND_FLAG is SQL NULL for positive amounts and 'N' otherwise. TryParse leaves d at 0 on
      // unparsable text, so '-5.00', '0' and 'abc' give 'N' while '100.00' gives NULL. This parse
      // uses the current culture, unlike SqlNumber.
      string flag = "NULL";
      double d = 0;
      double.TryParse(strTransSum, out d);
      if (d <= 0)
      {
        flag = "'N'";
      }

      // Duplicate check keyed on account, deal date and bank serial number. A null table is
      // reported as a check error. Existing rows skip the record with no message.
      StringBuilder strSqlRepeat = new StringBuilder("SELECT 1 FROM T_FI_BANK_MSG B WHERE 1=1 ");
      strSqlRepeat.Append(" AND B.ACCOUNT_NO='" + SqlText(strAccNo) + "'");
      strSqlRepeat.Append(" AND B.DEAL_DATE=TO_DATE('" + SqlText(strDate) + "','yyyymmdd')");
      strSqlRepeat.Append(" AND B.BANK_SERIAL_NO='" + SqlText(strBankLogCode) + "'");

      DataTable dtRepeat = DB.myDB.getDataTableFromSql(strSqlRepeat.ToString());
      if (dtRepeat != null && dtRepeat.Rows.Count == 0)
      {
        // SqlNumber can throw FormatException while this string is built, before any transaction
        // exists. IS_BAIL is '1' when the summary contains the literal shown, else '0'.
        // COMPANY_CODE comes from the lookup row's ATTRIBUTE3.
        StringBuilder strSql = new StringBuilder("INSERT INTO T_FI_BANK_MSG(ELECTRO_MONEY_ID,TIME_STAMP, DEAL_DATE," +
          "ACCOUNT_NO, ACCOUNT_NAME,AMOUNT, RECIPIENT_ACCOUNT, RECIPIENT_NAME," +
          "RECIPIENT_BANK, MONEY_USE,SUMMARY,  BANK_SERIAL_NO,   DEBIT_CREDIT,  RELATION_NO,  " +
          "CREATOR, MODIFIER,  IS_BAIL,COMPANY_CODE,GATHERING_BANK,STRIKE_MARK,PRE_VOUCHER_NO,BUSINESS_TYPE) " +
          "SELECT '" + strModelID + "'," +
          "'" + SqlText(strEndTimes) + "'," +
          "to_date('" + SqlText(strDate) + "','yyyymmdd')," +
          "'" + SqlText(strAccNo) + "'," +
          "'" + SqlText(strAccName) + "'," +
          SqlNumber(strTransSum) + "," +
          "'" + SqlText(strAimAccNo) + "'," +
          "'" + SqlText(strAimAccName) + "'," +
          "'" + SqlText(strAimBank) + "'," +
          "'" + strUse + "'," +
          "'" + SqlText(strSummary) + "'," +
          "'" + SqlText(strBankLogCode) + "'," +
          "'" + SqlText(strFlag) + "'," +
          "'" + strBankOrderNo + "'," +
          "'sys'," +
          "'sys'," +
          "'" + (strSummary.IndexOf("保证金") >= 0 ? "1" : "0") + "'," +
          "ATTRIBUTE3," +
          "'招商银行'," +
          "'" + strBankMark + "' " +
          ",'" + SqlText(strCMBOrderNo) + "','0' ");
        // The insert yields a row only when the account is configured as an enabled
        // LOOKUP_TYPE_CODE 'CMB' value whose code starts with ACCOUNT_NO.
        strSql.Append(" FROM T_FI_LOOKUP_VALUE WHERE IS_ENABLE='1' AND LOOKUP_TYPE_CODE='CMB' AND LOOKUP_VALUE_CODE LIKE 'ACCOUNT_NO%' AND LOOKUP_VALUE_NAME='" + SqlText(strAccNo) + "'");
        // NOT EXISTS repeats the duplicate check inside the statement. A row saved between the
        // check above and this insert makes it affect 0 rows, which exeSql treats as a failure.
        strSql.Append(" AND NOT EXISTS(SELECT 1 FROM T_FI_BANK_MSG B WHERE 1=1 ");
        strSql.Append(" AND B.ACCOUNT_NO='" + SqlText(strAccNo) + "'");
        strSql.Append(" AND B.DEAL_DATE=TO_DATE('" + SqlText(strDate) + "','yyyymmdd')");
        strSql.Append(" AND B.BANK_SERIAL_NO='" + SqlText(strBankLogCode) + "')");
        // Also selected from the lookup table, so it yields as many rows as the insert above.
        // SYSTEM_CODE is the first 25 characters of ATTRIBUTE4.
        StringBuilder strDetail = new StringBuilder("INSERT INTO T_FI_MONEY_SEND (DEL_REP_ID, SYSTEM_CODE, DEAL_DATE, ELECTRO_MONEY_ID, SEND_COUNT, SEND_FLAG, " +
                                                                    "CREATOR,  MODIFIER) ");
        strDetail.Append("SELECT '" + strModelID + "'," +
                                        "SUBSTR(ATTRIBUTE4,1,25)," +
                                        "TO_DATE('" + SqlText(strEndTimes) + "','YYYYMMDDHH24MISS')," +
                                        "'" + strModelID + "'," +
                                        "0," +
                                        flag + "," +
                                        "'sys','sys' FROM T_FI_LOOKUP_VALUE WHERE IS_ENABLE='1' AND LOOKUP_TYPE_CODE='CMB' AND LOOKUP_VALUE_CODE LIKE 'ACCOUNT_NO%' AND LOOKUP_VALUE_NAME='" + SqlText(strAccNo) + "'");
        tran = Gateway.Default.BeginTransaction();
        string[] sqlArr ={ strSql.ToString(), strDetail.ToString()};
        int retValue;
        try
        {
          // Each statement must affect exactly one row. No matching lookup row (0 rows) or two
          // matching rows (2 rows) makes exeSql roll back both and throw, giving retValue -1.
          retValue = exeSql(sqlArr, new int[] { 1, 1 },tran);
        }
        catch (ConcurrencyException)
        {
          retValue = -1;
        }
        if (retValue != 1)
        {
          // strMsg is still empty here, so each record's message starts with a line break. This
          // separates the records once TransInfoXml joins them.
          strMsg = strMsg + (strMsg == string.Empty ? "\r\n" : "") + strAimAccName + " "
            + strTransSum + " " + strDate + " " + strBankLogCode + "保存失败！";
        }
        else
        {
          strMsg = strMsg + (strMsg == string.Empty ? "\r\n" : "") + strAimAccName + " "
          + strTransSum + " " + strDate + " " + strBankLogCode + "保存成功";
        }
      }
      else if (dtRepeat == null)
      {
        strMsg = strMsg + (strMsg == string.Empty ? "\r\n" : "") + strAimAccName + " "
                + strTransSum + " " + strDate + " " + strBankLogCode + "判断是否重复异常";
      }
      return strMsg;
    }

    /// <summary>
    /// 转义SQL字符串中的单引号
    /// </summary>
    private static string SqlText(string value)
    {
      // Doubles single quotes so the value can sit inside a quoted SQL literal, e.g. O'Brien
      // becomes O''Brien. Null stays null and concatenates as empty text.
      return value == null ? null : value.Replace("'", "''");
    }

    /// <summary>
    /// 校验并格式化SQL金额
    /// </summary>
    private static string SqlNumber(string value)
    {
      // Empty text becomes 0. Otherwise the value must parse under the invariant culture with
      // NumberStyles.Float. '12.50' gives '12.50', while '1,234.00' or null throws
      // FormatException.
      if (value == string.Empty)
      {
        return "0";
      }
      decimal amount;
      if (!decimal.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out amount))
      {
        throw new FormatException("金额格式错误：" + value);
      }
      return amount.ToString(CultureInfo.InvariantCulture);
    }

    #region 回滚表数组与记录条数数组
    /// <summary>
    /// Runs each non-blank statement in tran and requires its affected count to equal the entry at
    /// the same index of effectArr. Blank entries are skipped but still use up their index. Returns
    /// the largest count, or -1 if every statement was blank.
    /// </summary>
    public int exeSql(String[] sqlArr,int[] effectArr, DbTransaction tran)
    {
      SqlQueryParser sqlDb = new SqlQueryParser();
      int iRows = -1;
      string strMsg = "";
      if (tran == null)
      {
        // Thrown before the try, so a null transaction is neither rolled back nor disposed.
        throw new ConcurrencyException("事物不能为空");
      }
      try
      {
        for (int i = 0; i < sqlArr.Length; i++)
        {
          if (sqlArr[i].ToString().Trim() != string.Empty)
          {
            sqlDb.Sql (sqlArr[i].ToString());
            int iResult =sqlDb.Update(new System.Collections.Generic.Dictionary <string ,string >(),tran);
            if (iResult != effectArr[i])
            {
              throw new ConcurrencyException("SQL执行错误--" + i.ToString());
            }
            else if (iResult > iRows)
            {
              iRows = iResult;
            }
          }
        }
        tran.Commit();
      }
      catch (Exception e)
      {
        // Any failure, including a count mismatch, rolls back every statement already run. It is
        // then rethrown as ConcurrencyException carrying the original message.
        tran.Rollback();
        strMsg = e.Message;
        throw new ConcurrencyException(strMsg);
      }
      finally
      {
        // Disposed on success and on failure alike, so the caller cannot reuse the transaction.
        tran.Dispose();
      }
      return iRows;
    }
    #endregion
  }
}
