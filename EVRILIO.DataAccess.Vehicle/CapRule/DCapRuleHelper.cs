/*
 * Checks a parameter dictionary against parallel arrays of required keys and display names,
 * returning an empty string when nothing is missing and otherwise the collected messages.
 */
using EVRILIO.Tools;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

namespace EVRILIO.DataAccess.Vehicle.CapRule
{
    internal class DCapRuleHelper
    {
        public static string CheckValue(IDictionary<string, object> dicParam, string[] keys, string[] msgs)
        {
            StringBuilder sb = new StringBuilder();

            if (dicParam != null && dicParam.Keys.Count > 0)
            {
                // Keys and msgs pair by index, so a null or empty key list, or one whose length
                // differs from msgs, skips the check and returns empty, the same result as
                // success.
                if (keys == null || keys.Count() == 0 || keys.Count() != msgs.Count())
                { return sb.ToString(); }

                for (int i = 0; i < keys.Count(); i++)
                {
                    if ((!dicParam.ContainsKey(keys[i].ToString())) ||
                        (dicParam.ContainsKey(keys[i].ToString()) && string.IsNullOrEmpty(dicParam[keys[i].ToString()].ToString()))
                        )
                        sb.Append(string.Format("参数：{0}为空\r\n", msgs[i].ToString()));
                }
            }
            else
            {
                sb.Append("参数为空");
            }

            return sb.ToString();
        }
    }
}
