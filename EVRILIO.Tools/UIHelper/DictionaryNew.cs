/*
 * Builds the string-valued or object-valued parameter dictionaries handed to lower layers. Each
 * new dictionary gets a fresh GUID under the unique-flag key, optional paging defaults, and then
 * fifteen #-wrapped user and organisation keys copied from the static UserBusiInfo values. The
 * object and string overloads take the same steps and differ only in value type. SetPageInfo then
 * changes paging on an existing dictionary, and every method mutates and returns the instance it
 * works on.
 */
using System.Collections.Generic;

namespace EVRILIO.Tools.UIHelper
{
    /// <summary>
    /// UserBusiInfo is read at call time, so a dictionary holds the user values current when
    /// SetUserInfo ran, not later changes.
    /// </summary>
    public class DictionaryNew
    {
        /// <summary>
        /// 设置成底层可用的字典
        /// </summary>
        public static Dictionary<string, object> CreateObjectDictionary(bool isPage = false)
        {
            // Keys are written with the indexer throughout, so they are added or overwritten
            // without the duplicate-key exception that Add would throw.
            Dictionary<string, object> dic = new Dictionary<string, object>();
            // A new GUID on each call gives every dictionary its own unique-flag value.
            dic[StaticConstant.UNIQUE_FLAG] = StringHelper.GetGUID();
            if (isPage)
            {
                // Paging defaults are the strings "1" and "30" even here, meaning page 1 with 30
                // rows. SetPageInfo stores ints under the same keys, so the type under PAGE_NO
                // depends on which method wrote it last.
                dic[StaticConstant.PAGE_NO] = "1";
                dic[StaticConstant.PAGE_NUM] = "30";
            }

            // User keys go in last; the return value is ignored because dic is changed in place.
            SetUserInfo(dic);
            return dic;
        }


        /// <summary>
        /// 设置成底层可用的字典
        /// </summary>
        public static Dictionary<string, string> CreateStringDictionary(bool isPage = false)
        {
            // Same steps as CreateObjectDictionary, with every value a string.
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic[StaticConstant.UNIQUE_FLAG] = StringHelper.GetGUID();
            if (isPage)
            {
                dic[StaticConstant.PAGE_NO] = "1";
                dic[StaticConstant.PAGE_NUM] = "30";
            }
            SetUserInfo(dic);

            return dic;
        }

        /// <summary>
        /// Writes fifteen fixed keys on every call, replacing any value already stored under them.
        /// </summary>
        public static Dictionary<string, string> SetUserInfo(Dictionary<string, string> dicSource)
        {
            // Either branch leaves the key equal to the field: an empty field gives "", a
            // non-empty one its own text, and a null field passes the != "" test, so null is
            // stored.
            if (UserBusiInfo.BRAND_CODE != "")
                dicSource["#BRAND_CODE#"] = UserBusiInfo.BRAND_CODE;
            else
                dicSource["#BRAND_CODE#"] = "";

            if (UserBusiInfo.USER_ID != "")
                dicSource["#USER_ID#"] = UserBusiInfo.USER_ID;
            else
                dicSource["#USER_ID#"] = "";

            if (UserBusiInfo.USER_NAME != "")
                dicSource["#USER_NAME#"] = UserBusiInfo.USER_NAME;
            else
                dicSource["#USER_NAME#"] = "";

            if (UserBusiInfo.EMP_ID != "")
                dicSource["#EMP_ID#"] = UserBusiInfo.EMP_ID;
            else
                dicSource["#EMP_ID#"] = "";

            if (UserBusiInfo.EMP_NAME != "")
                dicSource["#EMP_NAME#"] = UserBusiInfo.EMP_NAME;
            else
                dicSource["#EMP_NAME#"] = "";

            if (UserBusiInfo.DEPT_ID != "")
                dicSource["#DEPT_ID#"] = UserBusiInfo.DEPT_ID;
            else
                dicSource["#DEPT_ID#"] = "";

            if (UserBusiInfo.DEPT_NAME != "")
                dicSource["#DEPT_NAME#"] = UserBusiInfo.DEPT_NAME;
            else
                dicSource["#DEPT_NAME#"] = "";

            if (UserBusiInfo.ORG_ID != "")
                dicSource["#ORG_ID#"] = UserBusiInfo.ORG_ID;
            else
                dicSource["#ORG_ID#"] = "";

            if (UserBusiInfo.ORG_NAME != "")
                dicSource["#ORG_NAME#"] = UserBusiInfo.ORG_NAME;
            else
                dicSource["#ORG_NAME#"] = "";

            if (UserBusiInfo.DLR_ID != "")
                dicSource["#DLR_ID#"] = UserBusiInfo.DLR_ID;
            else
                dicSource["#DLR_ID#"] = "";

            if (UserBusiInfo.DLR_NAME != "")
                dicSource["#DLR_NAME#"] = UserBusiInfo.DLR_NAME;
            else
                dicSource["#DLR_NAME#"] = "";

            if (UserBusiInfo.PARENT_DLR_ID != "")
                dicSource["#PARENT_DLR_ID#"] = UserBusiInfo.PARENT_DLR_ID;
            else
                dicSource["#PARENT_DLR_ID#"] = "";

            if (UserBusiInfo.PARENT_DLR_NAME != "")
                dicSource["#PARENT_DLR_NAME#"] = UserBusiInfo.PARENT_DLR_NAME;
            else
                dicSource["#PARENT_DLR_NAME#"] = "";

            if (UserBusiInfo.USER_COMP_IP != "")
                dicSource["#USER_COMP_IP#"] = UserBusiInfo.USER_COMP_IP;
            else
                dicSource["#USER_COMP_IP#"] = "";

            if (UserBusiInfo.ORG_TYPE != "")
                dicSource["#ORG_TYPE#"] = UserBusiInfo.ORG_TYPE;
            else
                dicSource["#ORG_TYPE#"] = "";

            // The dictionary passed in is returned, not a copy, so callers may chain the call or
            // ignore the result.
            return dicSource;
        }

        /// <summary>
        /// Keys and checks match the string overload one for one, so a change to one list needs the
        /// same change here.
        /// </summary>
        public static Dictionary<string, object> SetUserInfo(Dictionary<string, object> dicSource)
        {
            if (UserBusiInfo.BRAND_CODE != "")
                dicSource["#BRAND_CODE#"] = UserBusiInfo.BRAND_CODE;
            else
                dicSource["#BRAND_CODE#"] = "";

            if (UserBusiInfo.USER_ID != "")
                dicSource["#USER_ID#"] = UserBusiInfo.USER_ID;
            else
                dicSource["#USER_ID#"] = "";

            if (UserBusiInfo.USER_NAME != "")
                dicSource["#USER_NAME#"] = UserBusiInfo.USER_NAME;
            else
                dicSource["#USER_NAME#"] = "";

            if (UserBusiInfo.EMP_ID != "")
                dicSource["#EMP_ID#"] = UserBusiInfo.EMP_ID;
            else
                dicSource["#EMP_ID#"] = "";

            if (UserBusiInfo.EMP_NAME != "")
                dicSource["#EMP_NAME#"] = UserBusiInfo.EMP_NAME;
            else
                dicSource["#EMP_NAME#"] = "";

            if (UserBusiInfo.DEPT_ID != "")
                dicSource["#DEPT_ID#"] = UserBusiInfo.DEPT_ID;
            else
                dicSource["#DEPT_ID#"] = "";

            if (UserBusiInfo.DEPT_NAME != "")
                dicSource["#DEPT_NAME#"] = UserBusiInfo.DEPT_NAME;
            else
                dicSource["#DEPT_NAME#"] = "";

            if (UserBusiInfo.ORG_ID != "")
                dicSource["#ORG_ID#"] = UserBusiInfo.ORG_ID;
            else
                dicSource["#ORG_ID#"] = "";

            if (UserBusiInfo.ORG_NAME != "")
                dicSource["#ORG_NAME#"] = UserBusiInfo.ORG_NAME;
            else
                dicSource["#ORG_NAME#"] = "";

            if (UserBusiInfo.DLR_ID != "")
                dicSource["#DLR_ID#"] = UserBusiInfo.DLR_ID;
            else
                dicSource["#DLR_ID#"] = "";

            if (UserBusiInfo.DLR_NAME != "")
                dicSource["#DLR_NAME#"] = UserBusiInfo.DLR_NAME;
            else
                dicSource["#DLR_NAME#"] = "";

            if (UserBusiInfo.PARENT_DLR_ID != "")
                dicSource["#PARENT_DLR_ID#"] = UserBusiInfo.PARENT_DLR_ID;
            else
                dicSource["#PARENT_DLR_ID#"] = "";

            if (UserBusiInfo.PARENT_DLR_NAME != "")
                dicSource["#PARENT_DLR_NAME#"] = UserBusiInfo.PARENT_DLR_NAME;
            else
                dicSource["#PARENT_DLR_NAME#"] = "";

            if (UserBusiInfo.USER_COMP_IP != "")
                dicSource["#USER_COMP_IP#"] = UserBusiInfo.USER_COMP_IP;
            else
                dicSource["#USER_COMP_IP#"] = "";

            if (UserBusiInfo.ORG_TYPE != "")
                dicSource["#ORG_TYPE#"] = UserBusiInfo.ORG_TYPE;
            else
                dicSource["#ORG_TYPE#"] = "";

            return dicSource;
        }

        /// <summary>
        /// pageNo is always written, while pageNum and toatalCount are written only when non-zero,
        /// so passing zero keeps the current value.
        /// </summary>
        public static Dictionary<string, object> SetPageInfo(Dictionary<string, object> dicSource, int pageNo, int pageNum = 0, int toatalCount = 0)
        {
            dicSource[StaticConstant.PAGE_NO] = pageNo;
            // For example, SetPageInfo(dic, 3) on a dictionary from CreateObjectDictionary(true)
            // sets PAGE_NO to the int 3 and leaves PAGE_NUM as the string "30".
            if (pageNum != 0)
                dicSource[StaticConstant.PAGE_NUM] = pageNum;
            // A zero leaves any earlier TOTAL_COUNT in place, while negative values are non-zero
            // and get written.
            if (toatalCount != 0)
                dicSource[StaticConstant.TOTAL_COUNT] = toatalCount;
            return dicSource;
        }

        /// <summary>
        /// String twin of the method above: SetPageInfo(dic, 3, 20) stores "3" and "20" and leaves
        /// TOTAL_COUNT untouched.
        /// </summary>
        public static Dictionary<string, string> SetPageInfo(Dictionary<string, string> dicSource, int pageNo, int pageNum = 0, int toatalCount = 0)
        {
            dicSource[StaticConstant.PAGE_NO] = pageNo.ToString();
            if (pageNum != 0)
                dicSource[StaticConstant.PAGE_NUM] = pageNum.ToString();
            if (toatalCount != 0)
                dicSource[StaticConstant.TOTAL_COUNT] = toatalCount.ToString();
            return dicSource;
        }
    }
}
