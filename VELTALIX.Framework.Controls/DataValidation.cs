/*
 * Static checks for form input. Regex tests cover URLs, postal codes, e-mail addresses, phone
 * numbers and 15-digit identity numbers, and a checksum test covers 18-digit identity numbers.
 * There is also a converter from the 15-digit to the 18-digit form, character scans for plain
 * numbers, and comparison helpers that test two values against a chosen CompareSymbol. Most checks
 * return a bool, but per15To18 and IsCid throw an Exception on bad input, so the LYTextBox
 * overload of Validation wraps IsCid in a try/catch. The check character per15To18 appends is the
 * one IsCid's checksum accepts.
 */
using System;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace VELTALIX.Framework.Controls
{
  public static class DataValidation
  {
    /// <summary>
    /// 验证URL
    /// </summary>
    /// <param name="url"></param>
    /// <returns></returns>
    public static bool IsURL(string url)
    {
      bool ok = Regex.IsMatch(url, @"^http(s)?://([\w-]+\.)+[\w-]+(/[\w- ./?%&=]*)?$");
      if (!ok)
        return false;
      return true;
    }

    /// <summary>
    /// 15位身份证号码转为18位
    /// </summary>
    /// <param name="perIDSrc"></param>
    /// <returns></returns>
    public static string per15To18(string perIDSrc)
    {
      // wMulti collects the weighted digit sum, with one pWeight weight for each of the 17 body
      // digits. tableVerifyCode maps that sum modulo 11 (0 to 10) onto the check character.
      int wMulti = 0;
      int[] pWeight = new int[] { 7, 9, 10, 5, 8, 4, 2, 1, 6, 3, 7, 9, 10, 5, 8, 4, 2 };
      string tableVerifyCode = "10X98765432";
      string destInvCode;
      Regex rxCode = new Regex(@"^\d{15}$");
      Match match = rxCode.Match(perIDSrc);
      if (!match.Success)
        throw new Exception("number length error");
      // 17位固定数字(年月日)
      destInvCode = perIDSrc.Substring(0, 6);
      destInvCode += "19";
      destInvCode += perIDSrc.Substring(6, 9);
      for (int i = 0; i < 17; i++)
      {
        wMulti += int.Parse(destInvCode.Substring(i, 1)) * pWeight[i];
      }
      // Example: a sum of 46 gives 46 % 11 = 2 and the check character 'X'. Each table entry makes
      // the sum plus the entry's value (X counting as 10) equal 1 modulo 11, which is the
      // condition IsCid tests.
      int wMod = wMulti % 11;
      destInvCode += tableVerifyCode.Substring(wMod, 1);
      return destInvCode;
    }

    /// <summary>
    /// 身份证验证
    /// </summary>
    /// <param name="cid"></param>
    /// <returns></returns>
    public static bool IsCid(string cid)
    {
      // Indexed by the first two digits of the number. Only the slots set below are non-null, and
      // the array length 92 bounds the accepted codes.
      string[] area = new string[92];
      area[11] = "北京";
      area[12] = "天津";
      area[13] = "河北";
      area[14] = "山西";
      area[15] = "内蒙古";
      area[21] = "辽宁";
      area[22] = "吉林";
      area[23] = "黑龙江";
      area[31] = "上海";
      area[32] = "江苏";
      area[33] = "浙江";
      area[34] = "安微";
      area[35] = "福建";
      area[36] = "江西";
      area[37] = "山东";
      area[41] = "河南";
      area[42] = "湖北";
      area[43] = "湖南";
      area[44] = "广东";
      area[45] = "广西";
      area[46] = "海南";
      area[50] = "重庆";
      area[51] = "四川";
      area[52] = "贵州";
      area[53] = "云南";
      area[54] = "西藏";
      area[61] = "陕西";
      area[62] = "甘肃";
      area[63] = "青海";
      area[64] = "宁夏";
      area[65] = "新疆";
      area[71] = "台湾";
      area[81] = "香港";
      area[82] = "澳门";
      area[91] = "国外";
      double iSum = 0;
      // Exactly 17 digits followed by a digit or an upper or lower X; anything else throws before
      // any other check.
      Regex rx = new Regex(@"^\d{17}(\d|X|x)$");
      Match mc = rx.Match(cid);
      if (!mc.Success)
        throw new Exception("number length error");

      // Lowering the case and then turning x into "a" lets the check character be parsed below as
      // the hexadecimal digit 10.
      cid = cid.ToLower();
      cid = cid.Replace("x", "a");
      // The length test runs first, so codes 92 to 99 throw "area error" rather than an index
      // error. For example, "11" passes and "10" throws.
      if (int.Parse(cid.Substring(0, 2)) >= area.Length || area[int.Parse(cid.Substring(0, 2))] == null)
        throw new Exception("area error");

      try
      {
        // Digits 6 to 13 are read as year, month and day. A date that Parse rejects, such as month
        // 13, becomes "birthday error".
        DateTime.Parse(cid.Substring(6, 4) + "-" + cid.Substring(10, 2) + "-" + cid.Substring(12, 2));
      }
      catch
      {
        throw new Exception("birthday error");
      }

      // The character at position 17 - i gets weight 2^i mod 11. The first digit weighs 2^17 mod
      // 11 = 7 and the check character weighs 1.
      for (int i = 17; i >= 0; i--)
        iSum += (Math.Pow(2, i) % 11) * int.Parse(cid[17 - i].ToString(), System.Globalization.NumberStyles.HexNumber);

      // A valid number leaves a weighted sum of 1 modulo 11. Every failure path throws, so the
      // method never returns false.
      if (iSum % 11 != 1)
        throw new Exception("error");
      return (true);
    }

    /// <summary>
    /// 验证15位身份证
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static bool IsIDNum15(string id)
    {
      // Fifteen characters: a non-zero first digit, seven more digits, a two-digit month field, a
      // two-digit day field and three digits. Returns false rather than throwing.
      Regex reg15 = new Regex(@"^[1-9]\d{7}((0\d)|(1[0-2]))(([0|1|2]\d)|3[0-1])\d{3}$");
      bool isMatch15 = reg15.IsMatch(id);
      return isMatch15;
    }

    /// <summary>
    /// 验证邮编
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static bool IsZip(string str)
    {
      // Exactly six digits, nothing else.
      bool ok = Regex.IsMatch(str, @"^\d{6}$");
      if (!ok)
        return false;
      return true;
    }

    /// <summary>
    /// 验证邮箱
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static bool IsEmail(string str)
    {
      // Word characters joined by - + . or ' before the @, then a domain that needs at least one
      // dot before its last part.
      bool ok = Regex.IsMatch(str, @"^\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*$");
      if (!ok)
        return false;
      return true;
    }

    /// <summary>
    /// 验证电话
    /// </summary>
    /// <param name="number"></param>
    /// <returns></returns>
    public static bool IsPhone(string number)
    {
      //国内电话或座机
      if (number.Length == 7 || number.Length == 8) return (true);
      // Strings of length 7 or 8 have already returned true. Otherwise this wants 0 plus 10, a 2x
      // code or a three-digit code starting 3 to 9, an optional hyphen or em dash, then 7 or 8
      // digits, e.g. "010-12345678".
      Regex r = new Regex(@"^(?:0(?:10|2[0-57-9]|[3-9]\d{2})[-—]?)\d{7,8}$");
      if (r.IsMatch(number)) return (true);
      // Last fallback: eleven digits starting with 1.
      Regex r2 = new Regex(@"^1\d{10}$");
      if (r2.IsMatch(number)) return (true);
      else return (false);
    }

    #region 字符串验证

    /// <summary>
    /// 验证字符串
    /// </summary>
    /// <param name="strValue">待验证的字符串</param>
    /// <returns>是否包含非法字符</returns>
    public static bool IsNumeric(string strValue)
    {
      // Passes when at most one dot appears and every other character is a digit. An empty string
      // and "." both return true, since neither holds a disallowed character.
      bool flag = false;
      if (!IsDotCount(strValue)) return false;
      foreach (char chr in strValue)
      {
        if (!char.IsDigit(chr) && chr != '.')
          return flag;
      }
      return true;
    }

    /// <summary>
    /// 验证小数
    /// </summary>
    /// <param name="strValue">待验证的字符串</param>
    /// <returns>是否非法</returns>
    public static bool IsFloat(string strValue)
    {
      return IsNumeric(strValue);
    }

    /// <summary>
    /// 验证整数
    /// </summary>
    /// <param name="strValue">待验证的字符串</param>
    /// <returns></returns>
    public static bool IsInt(string strValue)
    {
      // Digits only, so signs and dots fail. An empty string returns true.
      bool flag = false;
      foreach (char chr in strValue)
      {
        if (!char.IsDigit(chr))
          return flag;
      }
      return true;
    }

    /// <summary>
    /// Returns false once more than one '.' is counted, as in "1.2.3".
    /// </summary>
    private static bool IsDotCount(string strValue)
    {
      int num = 0;
      foreach (char chr in strValue)
      {
        if (chr == '.')
        {
          ++num;
        }
      }
      if (num > 1)
        return false;
      return true;
    }
    #endregion

    #region LYTextBox格式验证
    /// <summary>
    /// 自动验证当前控件内容是否合法
    /// </summary>
    /// <param name="control">当前控件</param>
    public static bool Validation(LYTextBox control)
    {
      // Convert.ToString turns a null Value into an empty string, so a required box with no value
      // fails on the next line.
      string vaule = Convert.ToString(control.Value);
      if (control.Required && string.IsNullOrEmpty(vaule))//如果控件必填不能为空
        return false;
      if (!string.IsNullOrEmpty(vaule))
      {
        // LYTextBox's DataType is the C1 value Type, which holds no DataTypeEnum: no format check.
        DataTypeEnum dataType = DataTypeEnum.ANY;
        switch (dataType)
        {
          case DataTypeEnum.Email:
            return DataValidation.IsEmail(vaule) ? true : false;
          case DataTypeEnum.IDCARD:
            // A 15-digit match is enough. Otherwise the exceptions from the 18-digit check become
            // false.
            if (DataValidation.IsIDNum15(vaule)) return true;
            try { return DataValidation.IsCid(vaule); }
            catch { return false; }
          case DataTypeEnum.TEL:
            return DataValidation.IsPhone(vaule) ? true : false;
          case DataTypeEnum.URL:
            return DataValidation.IsURL(vaule) ? true : false;
          case DataTypeEnum.ZIP:
            return DataValidation.IsZip(vaule) ? true : false;
          case DataTypeEnum.ANY:
          case DataTypeEnum.LetterToUpper:
          default:
            return true;
        }
      }
      return true;
    }
    #endregion

    #region 条件验证
    /// <summary>
    /// 验证输入的值是否符合搜索界面上面设定的条件
    /// </summary>
    /// <param name="m"></param>
    /// <param name="n"></param>
    /// <param name="CompareSymbol"></param>
    /// <returns></returns>
    public static bool Validation(int m, int n, CompareSymbol CompareSymbol)
    {
      // Tests m against n with the chosen operator; for example, m = 5 and n = 3 with 大于 gives
      // true. 任意 accepts any pair, and a value outside the listed symbols gives false.
      switch (CompareSymbol)
      {
        case CompareSymbol.任意:
          return true;
        case CompareSymbol.等于:
          return m == n ? true : false;
        case CompareSymbol.不等于:
          return m != n ? true : false;
        case CompareSymbol.大于:
          return m > n ? true : false;
        case CompareSymbol.大于等于:
          return m >= n ? true : false;
        case CompareSymbol.小于:
          return m < n ? true : false;
        case CompareSymbol.小于等于:
          return m <= n ? true : false;
        default:
          return false;
      }
    }

    /// <summary>
    /// 验证输入的值是否符合搜索界面上面设定的条件
    /// </summary>
    /// <param name="m"></param>
    /// <param name="n"></param>
    /// <param name="CompareSymbol"></param>
    /// <returns></returns>
    public static bool Validation(float m, float n, CompareSymbol CompareSymbol)
    {
      // Same operator table for floats. If either value is NaN, every comparison gives false
      // except 不等于.
      switch (CompareSymbol)
      {
        case CompareSymbol.任意:
          return true;
        case CompareSymbol.等于:
          return m == n ? true : false;
        case CompareSymbol.不等于:
          return m != n ? true : false;
        case CompareSymbol.大于:
          return m > n ? true : false;
        case CompareSymbol.大于等于:
          return m >= n ? true : false;
        case CompareSymbol.小于:
          return m < n ? true : false;
        case CompareSymbol.小于等于:
          return m <= n ? true : false;
        default:
          return false;
      }
    }

    /// <summary>
    /// 验证输入的值是否符合搜索界面上面设定的条件
    /// </summary>
    /// <param name="m"></param>
    /// <param name="n"></param>
    /// <param name="CompareSymbol"></param>
    /// <returns></returns>
    public static bool Validation(DateTime m, DateTime n, CompareSymbol CompareSymbol)
    {
      // Same table for dates. DateTime comparison uses ticks only, so values that differ only in
      // Kind count as equal.
      switch (CompareSymbol)
      {
        case CompareSymbol.任意:
          return true;
        case CompareSymbol.等于:
          return m == n ? true : false;
        case CompareSymbol.不等于:
          return m != n ? true : false;
        case CompareSymbol.大于:
          return m > n ? true : false;
        case CompareSymbol.大于等于:
          return m >= n ? true : false;
        case CompareSymbol.小于:
          return m < n ? true : false;
        case CompareSymbol.小于等于:
          return m <= n ? true : false;
        default:
          return false;
      }
    }
    #endregion
  }
}
