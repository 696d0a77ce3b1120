/*
 * Reads the log of released manual assignments of in-stock cars. Each log row is joined to its
 * purchase order line, order header, product configuration, dealer car, dealer and stock record.
 * Both public methods build the same Oracle SELECT on a SqlQueryParser but add filters
 * differently. The first appends fixed keyed fragments plus a brand IN list built by
 * ToQuotedInList, while the second adds each filter only when its key holds a non-empty value,
 * also returns a creator name and can page. Each call creates its own local parser, so no state is
 * shared between calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    public class DManualWithCarReLog
    {
        /// <summary>
        /// 查询手工指定已占用现有车的操作日志
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public static DataTable QueryManualWithCarReLog(
            IDictionary<string, object> dic)
        {
            SqlQueryParser spTu = new SqlQueryParser();
            // WHERE 1 = 1 lets every later fragment begin with AND. The brand clause right after
            // it is appended with no check, so CAR_BRAND_CODE_LIST must be a key of dic; its value
            // is turned into a quoted IN list by ToQuotedInList.
            spTu.Sql(
@"SELECT 
                       P.CAR_BRAND_CN /*车辆品牌*/ ,                                                        
                       F_CYVATRA_GET_EMPNAME_BY_USERID(A.CREATOR) CREATOR /*操作人*/,
                       A.OPERATE_DATE /*解除时间*/,
                       M.PUR_ORDER_CODE /*采购单号*/,
                       D.PUR_ORDER_D_CODE /*子订单号*/,
                       O.DLR_SHORT_NAME /*专营店*/,
                       P.SMALL_CAR_TYPE_CODE||'/'||P.SMALL_CAR_TYPE_CN CAR_TYPE /*车型*/,
                       P.CAR_CONFIG_CODE /*车型配置18位码*/,
                       MM.VIN /*VIN码*/,
                       P.CAR_COLOR_NAMECODE /*车身颜色*/,
                       P.CAR_INCOLOR_NAMECODE /*内饰色*/,
                       M.PUR_DATE /*下单日期*/,
                       M.CONFIR_DATE /*确认日期*/,
                       Y.LAST_IN_HOSTSTOCK_DATE /*入库时间*/,
                       D.ASSIGN_DATE /*分配时间*/
                              FROM T_VE_BU_DISASSIGN_LOG A
                              LEFT JOIN T_VE_BU_PUR_ORDER_D D  
                              ON A.PUR_ORDER_D_ID = D.PUR_ORDER_D_ID 
                              INNER JOIN T_VE_BU_PUR_ORDER M 
                              ON D.PUR_ORDER_ID = M.PUR_ORDER_ID
                               INNER JOIN V_VE_PRODUCE P 
                              ON D.CAR_CONFIG_ID = P.CAR_CONFIG_ID 
                              INNER JOIN T_MDM_DLR_CAR MM  
                              ON D.CAR_ID = MM.CAR_ID 
                              LEFT JOIN T_MDM_ORG_DLR O  
                              ON O.DLR_ID = M.DLR_ID
                              LEFT JOIN T_MDM_DLR_CAR_STORE Y
                              ON MM.VIN=Y.VIN 
                              WHERE 1 = 1 ");
            //品牌码
            spTu.Sql(@"  AND D.CAR_BRAND_CODE IN (" + ToQuotedInList(dic["CAR_BRAND_CODE_LIST"]) + ")");
            // DLR_ID must be a key of dic with a non-null value, because the indexer and ToString
            // run before the emptiness test; an empty string leaves the dealer filter out.
            if (!String.IsNullOrEmpty(dic["DLR_ID"].ToString()))
                spTu.Sql("DLR_ID","  AND M.DLR_ID = @DLR_ID",DbDataType.Numeric);
            // The same BothSides percent-sign style is used for the order code and the VIN.
            spTu.Like("PUR_ORDER_CODE","   AND M.PUR_ORDER_CODE LIKE @PUR_ORDER_CODE"
                ,PercentSignStyle.BothSides);
            spTu.Like("VIN", "   AND MM.VIN LIKE @VIN"
                , PercentSignStyle.BothSides);
            //车型配置18位码
            spTu.Sql("CAR_CONFIG_ID","   AND D.CAR_CONFIG_ID = @CAR_CONFIG_ID",DbDataType.Numeric);
            spTu.Sql("CAR_COLOR_CODE","   AND P.CAR_COLOR_CODE = @CAR_COLOR_CODE",DbDataType.Numeric);
            spTu.Sql("CAR_INCOLOR_CODE", "  AND  P.CAR_INCOLOR_CODE = @CAR_INCOLOR_CODE", DbDataType.Numeric);
            // The two bounds form a half-open day range: from BEGIN_DATE at midnight up to, but
            // not including, midnight after END_DATE, since Oracle's TO_DATE(...)+1 adds one day.
            // A row stamped 18:30 on the END_DATE day is therefore still returned.
            spTu.Sql("BEGIN_DATE", "                            AND A.OPERATE_DATE >= TO_DATE(@BEGIN_DATE, 'YYYY-MM-DD')", DbDataType.Numeric);
                spTu.Sql("END_DATE", "                            AND A.OPERATE_DATE < TO_DATE(@END_DATE, 'YYYY-MM-DD')+1", DbDataType.Numeric);
                // The dictionary passed here is the same one whose keys were named in the
                // fragments above.
                return spTu.Query(dic);
            }
            /// <summary>
            /// 查询手工指定已占用现有车的操作日志
            /// </summary>
            /// <param name="dicParam">参数</param>
            /// <returns></returns>
            public static IDictionary<string, object> QueryManualWithCarInfoPage(
                IDictionary<string, object> dicParam)
            {
                // Unlike QueryManualWithCarReLog, every filter below is optional: each is guarded
                // by ContainsKey and a non-empty value, so a dictionary with none of these keys
                // returns every log row the joins produce.
                SqlQueryParser spTu = new SqlQueryParser();
                // The CREATOR_NAME subquery looks up the employee behind the login id in
                // A.CREATOR. ROWNUM=1 limits it to one row, so a login linked to several employees
                // cannot make the scalar subquery return more than one value.
                spTu.Sql(@"
            SELECT P.CAR_BRAND_CN /*车辆品牌*/,
                   F_CYVATRA_GET_EMPNAME_BY_USERID(A.CREATOR) CREATOR /*操作人*/,
                   (SELECT OE.EMP_NAME
                      FROM MDM.T_MDM_ORG_ACCOUNT OA, MDM.T_MDM_ORG_EMPLOYEE OE
                     WHERE OA.EMP_ID = OE.EMP_ID
                       and OA.Login_Id = A.CREATOR AND ROWNUM=1) CREATOR_NAME,
                   A.OPERATE_DATE /*解除时间*/,
                   M.PUR_ORDER_CODE /*采购单号*/,
                   D.PUR_ORDER_D_CODE /*子订单号*/,
                   O.DLR_SHORT_NAME /*专营店*/,
                   P.SMALL_CAR_TYPE_CODE || '/' || P.SMALL_CAR_TYPE_CN CAR_TYPE /*车型*/,
                   P.CAR_CONFIG_CODE /*车型配置18位码*/,
                   MM.VIN /*VIN码*/,
                   P.CAR_COLOR_NAMECODE /*车身颜色*/,
                   P.CAR_INCOLOR_NAMECODE /*内饰色*/,
                   M.PUR_DATE /*下单日期*/,
                   M.CONFIR_DATE /*确认日期*/,
                   Y.LAST_IN_HOSTSTOCK_DATE /*入库时间*/,
                   D.ASSIGN_DATE /*分配时间*/
              FROM T_VE_BU_DISASSIGN_LOG A
              LEFT JOIN T_VE_BU_PUR_ORDER_D D
                ON A.PUR_ORDER_D_ID = D.PUR_ORDER_D_ID
             INNER JOIN T_VE_BU_PUR_ORDER M
                ON D.PUR_ORDER_ID = M.PUR_ORDER_ID
             INNER JOIN V_VE_PRODUCE P
                ON D.CAR_CONFIG_ID = P.CAR_CONFIG_ID
             INNER JOIN T_MDM_DLR_CAR MM
                ON D.CAR_ID = MM.CAR_ID
              LEFT JOIN T_MDM_ORG_DLR O
                ON O.DLR_ID = M.DLR_ID
              LEFT JOIN T_MDM_DLR_CAR_STORE Y
                ON MM.VIN = Y.VIN
             WHERE 1 = 1");
                //品牌码
                if (dicParam.ContainsKey("CAR_BRAND_CODE")
                    && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"].ToString()))
                {
                    // Brand, dealer, configuration and colour filters hand the column name and the
                    // raw string value to StringHelper.SplitJointWhereStr and append the fragment
                    // it returns as is.
                    spTu.Sql(StringHelper.SplitJointWhereStr("D.CAR_BRAND_CODE", dicParam["CAR_BRAND_CODE"].ToString()));
                }
                if (dicParam.ContainsKey("DLR_ID")
                && !string.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
                {
                    spTu.Sql(StringHelper.SplitJointWhereStr("M.DLR_ID", dicParam["DLR_ID"].ToString()));
                }
                if (dicParam.ContainsKey("PUR_ORDER_CODE")
                && !string.IsNullOrEmpty(dicParam["PUR_ORDER_CODE"].ToString()))
                {
                    // A value with neither an ASCII nor a full-width comma is one partial search:
                    // "PO12" becomes a LIKE match. "PO12,PO13" or "PO12，PO13" is treated as a list
                    // and passed to SplitJointWhereStr.
                    if (dicParam["PUR_ORDER_CODE"].ToString().IndexOfAny(new char[] { ',', '，' }) < 0)
                    {
                        spTu.Like("PUR_ORDER_CODE", "AND M.PUR_ORDER_CODE LIKE @PUR_ORDER_CODE", PercentSignStyle.BothSides);
                    }
                    else
                    {
                        spTu.Sql(StringHelper.SplitJointWhereStr(
                            "M.PUR_ORDER_CODE", dicParam["PUR_ORDER_CODE"].ToString()));
                    }
                }
                if (dicParam.ContainsKey("VIN")
                     && !string.IsNullOrEmpty(dicParam["VIN"].ToString()))
                {
                    spTu.Sql(StringHelper.SplitJointWhereStr("MM.VIN", dicParam["VIN"].ToString(), 17));
                }
                //车型配置18位码
                if (dicParam.ContainsKey("CAR_CONFIG_ID")
                    && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"].ToString()))
                {
                    spTu.Sql(StringHelper.SplitJointWhereStr("D.CAR_CONFIG_ID", dicParam["CAR_CONFIG_ID"].ToString()));
                }
                if (dicParam.ContainsKey("CAR_COLOR_CODE")
                    && !string.IsNullOrEmpty(dicParam["CAR_COLOR_CODE"].ToString()))
                {
                    spTu.Sql(StringHelper.SplitJointWhereStr("P.CAR_COLOR_CODE", dicParam["CAR_COLOR_CODE"].ToString()));
                }
                if (dicParam.ContainsKey("CAR_INCOLOR_CODE")
                    && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_CODE"].ToString()))
                {
                    spTu.Sql(StringHelper.SplitJointWhereStr("P.CAR_INCOLOR_CODE", dicParam["CAR_INCOLOR_CODE"].ToString()));
                }
                // Same half-open day range as in the first method, but read from S_OPERATE_DATE
                // and E_OPERATE_DATE.
                spTu.Sql("S_OPERATE_DATE","     AND A.OPERATE_DATE >= TO_DATE(@S_OPERATE_DATE, 'YYYY-MM-DD')",DbDataType.Numeric);
                spTu.Sql("E_OPERATE_DATE","     AND A.OPERATE_DATE < TO_DATE(@E_OPERATE_DATE, 'YYYY-MM-DD')+1",DbDataType.Numeric);
                // Paging runs only when both PAGE_NO and PAGE_NUM are keys; either one alone falls
                // back to the unpaged query.
                if (dicParam.ContainsKey(StaticConstant.PAGE_NO)
                    && dicParam.ContainsKey(StaticConstant.PAGE_NUM))
                {
                    return spTu.QueryPage(dicParam);
                }
            else
                {
                    // The unpaged branch wraps the DataTable under DT_RESULT, so both branches
                    // return a dictionary to the caller.
                    Dictionary<string, object> result = new Dictionary<string, object>();
                    DataTable dt = spTu.Query(dicParam);
                    result.Add(StaticConstant.DT_RESULT, dt);
                    return result;
                }
            }

        /// <summary>
        /// Builds the body of a SQL IN list from a comma-separated value. Each item is trimmed, one
        /// pair of surrounding single quotes is removed, inner quotes are doubled, and the item is
        /// quoted again. For "A, 'B',C'D" the result is 'A','B','C''D'.
        /// </summary>
        private static string ToQuotedInList(object value)
        {
            List<string> items = new List<string>();
            // Convert.ToString turns null into an empty string, which splits into one empty item
            // and yields ''. Duplicate items and empty items between adjacent commas are kept.
            foreach (string part in Convert.ToString(value).Split(','))
            {
                string item = part.Trim();
                // The length test keeps a lone "'" from being stripped as if it were a pair;
                // instead it is doubled and quoted as ''''.
                if (item.Length >= 2 && item.StartsWith("'") && item.EndsWith("'"))
                    item = item.Substring(1, item.Length - 2);
                items.Add("'" + item.Replace("'", "''") + "'");
            }
            return string.Join(",", items.ToArray());
        }

    }
}
