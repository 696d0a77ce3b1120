/*
 * Creates, edits, enables or disables, and queries a dealer's gathering items through named
 * statements run by DBHelper inside the caller's transaction. Add and update first collect a
 * message for every missing field and throw them together. They then run QueryGatheringItem with
 * dealer, brand, business type and name to reject duplicates before writing. The state change
 * accepts only "0" or "1" and skips the write when the query already returns the item with that
 * state. A write that affects zero rows throws ConcurrencyException.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.Common;
using EVRILIO.Tools;
using System.Data;

namespace EVRILIO.DataAccess.Common.Finance.DLRGathering
{
    /// <summary>
    /// 专营店财务收款项目
    /// </summary>
    public class DGatheringItem
    {

        #region 新增专营店财务收款项目
        /// <summary>
        /// 新增专营店财务收款项目
        /// </summary>
        /// <param name="tran">数据库事务</param>
        /// <param name="dicParam">数据参数集</param>
        /// <returns>GATHERING_ITEM_CODE</returns>
        public string AddGatheringItem(DbTransaction tran, IDictionary<string, string> dicParam)
        {

            // The new GUID becomes GATHERING_ITEM_CODE and is written into the caller's dictionary
            // before validation, so it stays there even when the method throws; on success it is
            // also the return value.
            string Gathering_no = StringHelper.GetGUID();
            dicParam["GATHERING_ITEM_CODE"] = Gathering_no;
            // Each missing field adds its message, ending in ";", followed by "$", so a single
            // exception lists every problem; a call missing both name and creator gives two
            // segments.
            StringBuilder Sb = new StringBuilder();

            if (!dicParam.ContainsKey("GATHERING_ITEM_NAME") || string.IsNullOrEmpty(dicParam["GATHERING_ITEM_NAME"]))
            {
                Sb.Append("收款项目名称[GATHERING_ITEM_NAME]不能为空;");
                Sb.Append("$");
            }

            if (!dicParam.ContainsKey("BUSINESS_TYPE") || string.IsNullOrEmpty(dicParam["BUSINESS_TYPE"]))
            {
                Sb.Append("业务类别[BUSINESS_TYPE]不能为空;");
                Sb.Append("$");
            }

            if (!dicParam.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                Sb.Append("专营店ID[DLR_ID]不能为空;");
                Sb.Append("$");
            }

            if (!dicParam.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                Sb.Append("品牌编码[CAR_BRAND_CODE]不能为空;");
                Sb.Append("$");
            }

            if (!dicParam.ContainsKey("CREATOR") || string.IsNullOrEmpty(dicParam["CREATOR"]))
            {
                Sb.Append("创建人[CREATOR]不能为空;");
                Sb.Append("$");
            }

            if (Sb.Length > 0)
            {
                throw new DataAccessException(Sb.ToString());
            }
            // The query dictionary starts from DicConstruct(dicParam) and then has the four
            // identity fields set explicitly; these four values define what counts as the same
            // item.
            IDictionary<string, string> Paraque = new Dictionary<string, string>();
            Paraque = ObjectExtentions.DicConstruct(dicParam);
            Paraque["DLR_ID"] = dicParam["DLR_ID"];
            Paraque["CAR_BRAND_CODE"] = dicParam["CAR_BRAND_CODE"];
            Paraque["BUSINESS_TYPE"] = dicParam["BUSINESS_TYPE"];
            Paraque["GATHERING_ITEM_NAME"] = dicParam["GATHERING_ITEM_NAME"];
            // For an add, any matching row means the item already exists.
            if (QueryGatheringItem(tran, Paraque).Rows.Count > 0)
            {
                throw new DataAccessException("相同的收款项目已存在.");
            }


            IDictionary<string, string> dic = new Dictionary<string, string>();
            dic = ObjectExtentions.DicConstruct(dicParam);

            // The insert reads dicParam itself, which now carries the generated
            // GATHERING_ITEM_CODE.
            int n = DBHelper.UpdateDataInfo(dicParam, "CYVATRA/系统公共/财务/专营店收款/专营店财务收款项目/新增专营店财务收款项目", tran);

            // The exception message includes the statement path, so the failing statement can be
            // identified from the message.
            if (n == 0)
            {
                throw new ConcurrencyException("[CYVATRA/系统公共/财务/专营店收款/专营店财务收款项目/新增专营店财务收款项目]影响行数为0.");
            }
            return Gathering_no;
        }
        #endregion


        #region 更新专营店财务收款项目
        /// <summary>
        /// 更新专营店财务收款项目
        /// </summary>
        /// <param name="tran">数据库事务</param>
        /// <param name="dicParam">数据参数集</param>
        /// <returns>1.成功</returns>
        public string UpdateGatheringItem(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            StringBuilder Sb = new StringBuilder();
            if (!dicParam.ContainsKey("GATHERING_ITEM_CODE") || string.IsNullOrEmpty(dicParam["GATHERING_ITEM_CODE"]))
            {
                Sb.Append("收款项目编码[GATHERING_ITEM_CODE]不能为空;");
                Sb.Append("$");
            }

            if (!dicParam.ContainsKey("GATHERING_ITEM_NAME") || string.IsNullOrEmpty(dicParam["GATHERING_ITEM_NAME"]))
            {
                Sb.Append("收款项目名称[GATHERING_ITEM_NAME]不能为空;");
                Sb.Append("$");
            }

            if (!dicParam.ContainsKey("BUSINESS_TYPE") || string.IsNullOrEmpty(dicParam["BUSINESS_TYPE"]))
            {
                Sb.Append("业务类别[BUSINESS_TYPE]不能为空;");
                Sb.Append("$");
            }

            if (!dicParam.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                Sb.Append("专营店ID[DLR_ID]不能为空;");
                Sb.Append("$");
            }

            if (!dicParam.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                Sb.Append("品牌编码[CAR_BRAND_CODE]不能为空;");
                Sb.Append("$");
            }
            // An edit also needs MODIFIER and the UPDATE_CONTROL_ID passed to the update
            // statement.
            if (!dicParam.ContainsKey("MODIFIER") || string.IsNullOrEmpty(dicParam["MODIFIER"]))
            {
                Sb.Append("最后更新人员[MODIFIER]不能为空;");
                Sb.Append("$");
            }
            if (!dicParam.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
            {
                Sb.Append("并发控制字段[UPDATE_CONTROL_ID]不能为空;");
                Sb.Append("$");
            }

            if (Sb.Length > 0)
            {
                throw new DataAccessException(Sb.ToString());
            }
            IDictionary<string, string> Paraque = new Dictionary<string, string>();
            Paraque = ObjectExtentions.DicConstruct(dicParam);
            Paraque["DLR_ID"] = dicParam["DLR_ID"];
            Paraque["CAR_BRAND_CODE"] = dicParam["CAR_BRAND_CODE"];
            Paraque["BUSINESS_TYPE"] = dicParam["BUSINESS_TYPE"];
            Paraque["GATHERING_ITEM_NAME"] = dicParam["GATHERING_ITEM_NAME"];
            DataTable Seldt = QueryGatheringItem(tran, Paraque);
            // More than one match is rejected outright.
            if (Seldt.Rows.Count > 1)
            {
                throw new DataAccessException("相同的收款项目已存在.");
            }
            // A single match passes only if it is the item being edited. Renaming item A to the
            // name of item B returns B's row, whose code differs, so the method throws; saving A
            // unchanged returns A's own row and passes.
            if (Seldt.Rows.Count == 1 && Seldt.Rows[0]["GATHERING_ITEM_CODE"].ToString() != dicParam["GATHERING_ITEM_CODE"])
            {
                throw new DataAccessException("相同的收款项目已存在.");
            }



            IDictionary<string, string> dic = new Dictionary<string, string>();
            dic = ObjectExtentions.DicConstruct(dicParam);

            int n = DBHelper.UpdateDataInfo(dicParam, "CYVATRA/系统公共/财务/专营店收款/专营店财务收款项目/更新专营店财务收款项目", tran);

            if (n == 0)
            {
                throw new ConcurrencyException("[CYVATRA/系统公共/财务/专营店收款/专营店财务收款项目/更新专营店财务收款项目]影响行数为0.");
            }
            return "1";
        }
        #endregion

        #region 查询专营店财务收款项目
        /// <summary>
        /// 查询专营店财务收款项目
        /// </summary>
        /// <param name="tran">数据库事务</param>
        /// <param name="dicParam">数据参数集</param>
        /// <returns>数据结果集</returns>
        public System.Data.DataTable QueryGatheringItem(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // All filtering is done by the named statement; because the query runs in the same
            // tran, the other methods' duplicate and state checks also see rows written earlier in
            // that transaction.
            DataTable Dt = DBHelper.QueryDataFromConfig("CYVATRA/系统公共/财务/专营店收款/专营店财务收款项目/查询专营店财务收款项目", dicParam, tran);
            return Dt;
        }
        #endregion

        #region 更新专营店财务收款项目状态
        /// <summary>
        /// 更新专营店财务收款项目状态
        /// </summary>
        /// <param name="tran">数据库事务</param>
        /// <param name="dicParam">数据参数集</param>
        /// <returns>1.成功</returns>
        public string UpdateGatheringItemState(DbTransaction tran, IDictionary<string, string> dicParam)
        {

            StringBuilder Sb = new StringBuilder();
            if (!dicParam.ContainsKey("MODIFIER") || string.IsNullOrEmpty(dicParam["MODIFIER"]))
            {
                Sb.Append("最后更新人员[MODIFIER]不能为空;");
                Sb.Append("$");
            }
            if (!dicParam.ContainsKey("IS_ENABLE") || string.IsNullOrEmpty(dicParam["IS_ENABLE"]))
            {
                Sb.Append("是否可用[IS_ENABLE]不能为空;");
                Sb.Append("$");
            }
            if (!dicParam.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
            {
                Sb.Append("并发控制字段[UPDATE_CONTROL_ID]不能为空;");
                Sb.Append("$");
            }
            if (!dicParam.ContainsKey("GATHERING_ITEM_CODE") || string.IsNullOrEmpty(dicParam["GATHERING_ITEM_CODE"]))
            {
                Sb.Append("收款项目编码[GATHERING_ITEM_CODE]不能为空;");
                Sb.Append("$");
            }
            if (Sb.Length > 0)
            {
                throw new DataAccessException(Sb.ToString());
            }

            // Only a single character found in "01" passes: "1" gives IndexOf 1 and passes, "2"
            // gives -1 and throws, and "01" fails the length check.
            if (!((dicParam["IS_ENABLE"].Length) == 1 && ("01").IndexOf(dicParam["IS_ENABLE"]) >= 0))
            {
                throw new DataAccessException("是否可用[IS_ENABLE]不在定义范围内.");
            }

            IDictionary<string, string> Paraque = new Dictionary<string, string>();
            Paraque = ObjectExtentions.DicConstruct(dicParam);
            Paraque["GATHERING_ITEM_CODE"] = dicParam["GATHERING_ITEM_CODE"];
            Paraque["IS_ENABLE"] = dicParam["IS_ENABLE"];
            // If the query with this code and the requested IS_ENABLE returns any row, the method
            // returns "1" without running the update or checking the control id.
            if (QueryGatheringItem(tran, Paraque).Rows.Count > 0)
            {
                return "1";
            }

            // The update receives the full dicParam, including MODIFIER and UPDATE_CONTROL_ID.
            int n = DBHelper.UpdateDataInfo(dicParam, "CYVATRA/系统公共/财务/专营店收款/专营店财务收款项目/更新专营店财务收款项目状态", tran);

            if (n == 0)
            {
                throw new ConcurrencyException("[CYVATRA/系统公共/财务/专营店收款/专营店财务收款项目/更新专营店财务收款项目状态]影响行数为0.");
            }
            return "1";
        }
        #endregion

    }
}
