/*
 * Builds dated log file paths under the application's base directory, appends timestamped text
 * entries to them, opens them for viewing, and provides small string and amount helpers. WriteFile
 * and ShowFile both pick one of three path builders by a numeric file type (1 general, 2 error, 3
 * bank, anything else general). Each builder creates a base folder and a year-month subfolder
 * before returning a daily file name. The other static methods stand alone: a numeric check, a
 * separator splitter, width counting and truncation where characters in 0x4E00–0x9FA5 count as
 * two, and a cent-to-yuan conversion.
 */
using System;
using System.IO;
using System.Diagnostics;

namespace EVRILIO.DataAccess.Common.BankService.Public
{
    /// <summary>
    /// 类名：pubMethod
    /// 功能:公用类。
    /// </summary>
    public class pubMethod
    {
        /// <summary>
        /// 获取保存路径
        /// </summary>
        public static string GetLogFilePath(string saveType)
        {
            // Trim throws on a null saveType; after trimming, an all-blank type counts as empty
            // and falls to the default prefix below.
            saveType = saveType.Trim();
            string filePath = string.Empty;

            //检查本年月目录是否存在
            filePath = System.AppDomain.CurrentDomain.BaseDirectory + "Log\\";
            if (System.IO.Directory.Exists(filePath) == false)
            {
                System.IO.Directory.CreateDirectory(filePath);
            }
            // The month is padded to two digits, e.g. March 2024 gives "Log\202403\".
            filePath = filePath + System.DateTime.Now.Year.ToString() + System.DateTime.Now.Month.ToString("00") + "\\";
            if (System.IO.Directory.Exists(filePath) == false)
            {
                System.IO.Directory.CreateDirectory(filePath);
            }

            //确定保存文件名
            if (saveType != string.Empty) //加入类型
            {
                filePath += saveType;
            }
            else //默认其它
            {
                filePath += "Oth";
            }
            // Example: saveType "cmd" on 5 March 2024 yields BaseDirectory +
            // "Log\202403\cmd20240305.txt".
            filePath = filePath + System.DateTime.Now.ToString("yyyyMMdd") + ".txt";

            return filePath;
        }

        //错误日志文件
        public static string GetLogErrPath(string saveType)
        {
            string filePath = string.Empty;
            //检查本年月目录是否存在
            string Path = System.AppDomain.CurrentDomain.BaseDirectory + "LogFile\\";
            if (System.IO.Directory.Exists(Path) == false)
                System.IO.Directory.CreateDirectory(Path);
            Path = Path + System.DateTime.Now.ToString("yyyyMM") + "\\";
            if (System.IO.Directory.Exists(Path) == false)
                System.IO.Directory.CreateDirectory(Path);
            // Unlike GetLogFilePath, saveType is used untrimmed and an empty type gives no prefix,
            // so the name is only the date, e.g. "LogFile\202403\20240305.txt".
            filePath = Path + saveType + System.DateTime.Now.ToString("yyyyMMdd") + ".txt";

            return filePath;
        }

        //发送银行数据日志文件
        public static string GetLogBankPath(string saveType)
        {
            string filePath = string.Empty;
            //检查本年月目录是否存在
            string Path = System.AppDomain.CurrentDomain.BaseDirectory + "LogBank\\";
            if (System.IO.Directory.Exists(Path) == false)
                System.IO.Directory.CreateDirectory(Path);
            Path = Path + System.DateTime.Now.ToString("yyyyMM") + "\\";
            if (System.IO.Directory.Exists(Path) == false)
                System.IO.Directory.CreateDirectory(Path);
            // Same layout as the error log, but under "LogBank\".
            filePath = Path + saveType + System.DateTime.Now.ToString("yyyyMMdd") + ".txt";

            return filePath;
        }

        /// <summary>
        /// 写文件(日志)
        /// </summary>
        /// <param name="saveType">cmd=执行命令日志,log=正常日志,err=异常日志</param>
        /// <param name="filetype">1:log(通用)，2:err(错误),3:Bank(发送银行数据日志),其它:log(通用)</param>
        public static string WriteFile(string saveType, int filetype, string data)
        {
            string filePath = string.Empty;

            // ShowFile repeats this switch; both must map the same numbers to the same builders so
            // that the file shown is the one written.
            switch (filetype)
            {
                case 1: //log(通用)
                    {
                        filePath = GetLogFilePath(saveType);
                        break;
                    }
                case 2: //err(错误)
                    {
                        filePath = GetLogErrPath(saveType);
                        break;
                    }
                case 3: //Bank(发送银行数据日志)
                    {
                        filePath = GetLogBankPath(saveType);
                        break;
                    }
                default: //log(通用)
                    {
                        filePath = GetLogFilePath(saveType);
                        break;
                    }
            }

            try
            {
                // OpenOrCreate keeps existing content, and the seek to the end before writing
                // makes each call append rather than overwrite.
                System.IO.FileStream fs = new System.IO.FileStream(filePath, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite);
                System.IO.StreamWriter sw = new System.IO.StreamWriter(fs);
                sw.BaseStream.Seek(0, System.IO.SeekOrigin.End);

                // Each entry is a timestamp line followed by the trimmed data, each ending in
                // CRLF.
                sw.Write(System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\r\n" + data.Trim() + "\r\n"); //数据 
                sw.Flush();
                sw.Close();
                fs.Close();
            }
            catch (Exception ex)
            {
                // Failures while opening or writing are not thrown; the caller gets the exception
                // message, and an empty string means success.
                return ex.Message;
            }

            return "";
        }

        /// <summary>
        /// 打开日志文件
        /// </summary>
        public static void ShowFile(string saveType, int filetype)
        {
            string filePath = string.Empty;

            switch (filetype)
            {
                case 1: //log(通用)
                    {
                        filePath = GetLogFilePath(saveType);
                        break;
                    }
                case 2: //err(错误)
                    {
                        filePath = GetLogErrPath(saveType);
                        break;
                    }
                case 3: //Bank(发送银行数据日志)
                    {
                        filePath = GetLogBankPath(saveType);
                        break;
                    }
                default: //log(通用)
                    {
                        filePath = GetLogFilePath(saveType);
                        break;
                    }
            }

            // Only an existing file is opened; Process.Start hands the path to the shell, which
            // opens it with the program associated with .txt files.
            if (System.IO.File.Exists(filePath))
            {
                Process.Start(filePath);
            }
        }

        public static bool IsNumeric(string strNum)
        {
            try
            {
                // Any text Convert.ToDecimal accepts under the current culture counts as numeric;
                // a null string converts to zero, so it returns true.
                Convert.ToDecimal(strNum);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 拆分字符串
        /// </summary>
        /// <param name="sStream">原始串</param>
        /// <param name="sDivide">分隔符</param>
        /// <param name="Count">子段数目</param>
        public static string[] ParseString(string sStream, string sDivide, ref int Count)
        {
            // The result array always has 65536 slots whatever the input; Count tells how many are
            // filled, and an empty or blank input returns it with Count 0.
            string[] sTemp = new string[65536];
            int index;
            int i = 0;
            string cTemp = sStream.Trim();

            if (cTemp.Length == 0)
            {
                Count = 0;
                return sTemp;
            }
            // Loop ends when the remainder becomes the "\0" sentinel set by the else branch, or
            // becomes empty after a trailing separator. A separator at position 0 gives an empty
            // field.
            while (cTemp.Length > 0 && cTemp.Substring(0, 1) != "\0")
            {
                index = cTemp.IndexOf(sDivide);

                // Example: "a,b,,c" with "," yields "a", "b", "", "c" and Count 4. An empty
                // separator makes IndexOf return 0 and falls to the else branch, giving the whole
                // string as one field.
                if (index > 0 || (index == 0 && sDivide.Length > 0))
                {
                    sTemp[i] = cTemp.Substring(0, index);
                    // The remainder drops the field and its separator; for "a,b," the remainder
                    // becomes empty after "b", so no trailing empty field is added and Count is 2.
                    cTemp = cTemp.Substring(index + sDivide.Length, cTemp.Length - index - sDivide.Length);
                    i++;
                }
                else
                {
                    // No separator remains, so the whole remainder becomes the last field.
                    sTemp[i] = cTemp;
                    cTemp = "\0";
                    i++;
                }
            }

            Count = i;
            return sTemp;
        }

        /// <summary>
        /// Counts display width: characters in 0x4E00–0x9FA5 add 2 and every other char adds 1,
        /// e.g. "ab中" gives 4.
        /// </summary>
        public static int getLength(string str1)
        {
            int str1Length = 0;
            char c;
            foreach (char tempCommand in str1)
            {
                c = tempCommand;
                if (c >= 0x4E00 && c <= 0x9FA5)
                {
                    str1Length += 2;
                }
                else
                {
                    str1Length += 1;
                }
            }
            return str1Length;
        }

        /// <summary>
        /// 获取当前长度的原始字符串
        /// </summary>
        public static string getString(string str1, int CharCount)
        {
            string return_str = "";
            int str1Length = 0;
            char c;
            foreach (char tempCommand in str1)
            {
                c = tempCommand;
                if (c >= 0x4E00 && c <= 0x9FA5)
                {
                    str1Length += 2;
                }
                else
                {
                    str1Length += 1;
                }
                // A char is kept only while the running width stays within CharCount. Later chars
                // are still counted but not added, so a wide char that would cross the limit is
                // dropped whole. Example: "ab中c" with 3 gives "ab".
                if (str1Length <= CharCount) return_str += c.ToString();
            }
            // Trimming can make the result narrower than CharCount.
            return return_str.Trim();
        }

        #region 数据转换

        /// <summary>
        /// 把以分为单位的金额转换成元，如1234转成12.34
        /// </summary>
        /// <param name="je"></param>
        public static string RMBParseCent(string je)
        {
            decimal decje;
            try
            {
                // Parsing uses the current culture; any failure, including null input, returns a
                // fixed error message instead of an amount.
                decje = decimal.Parse(je);
            }
            catch
            {
                return "无效的金额";
            }
            // Dividing by 100 moves the decimal point two places, e.g. "1234" gives 12.34; the
            // string is formatted under the current culture.
            decimal _Amount = Convert.ToDecimal(decje / 100);

            string _sAmount = System.Convert.ToString(_Amount);
            return _sAmount;
        }
        #endregion

    }
}
