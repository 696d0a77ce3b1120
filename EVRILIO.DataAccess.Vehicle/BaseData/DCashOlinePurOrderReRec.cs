/*
 * Lists vehicles whose cash-purchase assignment was cancelled, joined with dealer and vehicle
 * product details. There are two forms: a full table for export and a paged result, which also
 * shows who made the change. Both expect CAR_BRAND_CODE_LIST and DLR_ID in the dictionary, because
 * they are read without a key check. The brand list is written into the SQL as given, so it must
 * already be a quoted, comma-separated list. Colour filters go through ToSqlInList, while
 * configuration filters, and the paged dealer filter, use StringHelper.GetQueryConditionUseOr. The
 * cancellation date range includes the whole end day.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    /// <summary>
    /// Holds only static methods, so no instance state is shared between calls.
    /// </summary>
    public class DCashOlinePurOrderReRec
    {
        #region 解除现金车

        /// <summary>
        /// 解除现金车导出查询
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public static DataTable QueryCashOlinePurOrderReRec(IDictionary<string, object> dic)
        {
            SqlQueryParser query = new SqlQueryParser();
            // A cancellation row needs a matching row in V_VE_PRODUCE on dealer, configuration and
            // both colours, and a matching dealer row in the dealer view. If either is missing,
            // the row is left out. Dates are returned as formatted text, not date values.
            query.Sql(@"SELECT A.BIG_AREA_NAME        /*大区*/,
                               A.PROVINCE_NAME        /*省份*/,
                               A.CITY_NAME            /*城市*/,
                               A.DLR_SHORT_NAME       /*专营店*/,
                               B.CAR_SERIES_CNCODE    /*车系*/,
                               B.BASE_SERIES_CNCODE   /*基准车系*/,
                               B.SMALL_CAR_TYPE_CN    /*车型*/,
B.small_car_type_code,
                               B.CAR_CONFIG_CODE      /*配置18位码*/,
                               C.PUR_ORDER_CODE       /*采购单号*/,
                               C.VIN                  /*VIN码*/,
                               B.CAR_COLOR_NAMECODE   /*车身颜色*/,
                               B.CAR_INCOLOR_NAMECODE /*内饰色*/,
                               TO_CHAR(C.ASSIGN_DATE,'YYYY-MM-DD HH24:MI:SS') AS ASSIGN_DATE     /*分配日期*/,
                               TO_CHAR(C.PV_INSTORE_DATE,'YYYY-MM-DD HH24:MI:SS') AS  PV_INSTORE_DATE    /*入库时间*/,
                               TO_CHAR(C.ASSIGN_CANCEL_DATE,'YYYY-MM-DD HH24:MI:SS') AS  ASSIGN_CANCEL_DATE  /*解除时间*/,
                               C.REMAIN_AMOUNT        /*解除时DLR可用金额*/,
                               C.CAR_PRODUCT_PRICE    /*经销价*/,
                               A.CAR_BRAND_CN         /*车辆品牌*/
                          FROM V_CYVATRA_DLR_INFO A, V_VE_PRODUCE B, T_VE_BU_CASH_CANCEL C
                         WHERE C.DLR_ID = B.DLR_ID
                           AND C.DLR_ID = A.DLR_ID
                           AND C.CAR_CONFIG_ID = B.CAR_CONFIG_ID
                           AND C.CAR_COLOR_ID = B.CAR_COLOR_ID
                           AND C.CAR_INCOLOR_ID = B.CAR_INCOLOR_ID ");
            //采购单类
            query.Sql("  AND A.CAR_BRAND_CODE IN (" + dic["CAR_BRAND_CODE_LIST"] + ")");
            //专营店
            if (!string.IsNullOrEmpty(dic["DLR_ID"].ToString()))
            {
                // The export accepts one dealer id bound as a parameter. The paged query below
                // accepts a list instead.
                query.Sql("DLR_ID", "  AND C.DLR_ID = @DLR_ID", DbDataType.NVarChar);
            }
            //采购单号
            query.Like("PUR_ORDER_CODE", "   AND C.PUR_ORDER_CODE LIKE @PUR_ORDER_CODE", PercentSignStyle.Both);
            //VIN码
            query.Like("VIN", "   AND C.VIN LIKE @VIN", PercentSignStyle.Both);
            //配置代码
            if (dic.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dic["CAR_CONFIG_ID"].ToString()))
            {
                // The configuration condition is built by StringHelper.GetQueryConditionUseOr from
                // the raw value, the column name and 600. The result is appended as SQL text.
                query.Sql(StringHelper.GetQueryConditionUseOr(dic["CAR_CONFIG_ID"].ToString(), "B.CAR_CONFIG_ID", 600));
            }
            //车身颜色
            if (dic.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(dic["CAR_COLOR_ID"].ToString()))
            {
                // Body and interior colour lists are turned into quoted IN lists by ToSqlInList.
                query.Sql("      AND B.CAR_COLOR_ID IN (" + ToSqlInList(dic["CAR_COLOR_ID"].ToString()) + ")");
            }
            //内饰颜色
            if (dic.ContainsKey("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(dic["CAR_INCOLOR_ID"].ToString()))
            {
                // Here the interior colour filter matches against the product row B, not the
                // cancellation row C.
                query.Sql("      AND B.CAR_INCOLOR_ID IN (" + ToSqlInList(dic["CAR_INCOLOR_ID"].ToString()) + ") ");
            }
            //解除开始时间
            query.Sql("BEGIN_DATE", "                            AND C.ASSIGN_CANCEL_DATE >= TO_DATE(@BEGIN_DATE, 'YYYY-MM-DD')", DbDataType.NVarChar);
            //解除结束时间
            query.Sql("END_DATE", "                            AND C.ASSIGN_CANCEL_DATE < TO_DATE(@END_DATE, 'YYYY-MM-DD')+1", DbDataType.NVarChar);
            // The same dictionary binds DLR_ID and the LIKE and date parameters. For END_DATE of
            // day D, '< D+1' admits every time on D itself.
            return query.Query(dic);
        }


        /// <summary>
        /// 查询解除现金车辆
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public static IDictionary<string, object> QueryCashOlinePurOrderInfoPage(IDictionary<string, object> dicParam)
        {
            SqlQueryParser query = new SqlQueryParser();
            // T_EMP maps a login id to an employee name. DECODE shows '系统' when the modifier is
            // VESYS, and otherwise looks up the name. A login with no employee gives a null
            // MODIFIER_N.
            query.Sql(@"WITH T_EMP AS
                         (SELECT OE.EMP_NAME, OA.LOGIN_ID
                            FROM T_MDM_ORG_ACCOUNT OA, T_MDM_ORG_EMPLOYEE OE
                           WHERE OA.EMP_ID = OE.EMP_ID)
                        SELECT A.BIG_AREA_NAME        /*大区*/,
                               A.PROVINCE_NAME        /*省份*/,
                               A.CITY_NAME            /*城市*/,
                               A.DLR_SHORT_NAME       /*专营店*/,
                               B.CAR_SERIES_CNCODE    /*车系*/,
                               B.BASE_SERIES_CNCODE   /*基准车系*/,
                            
B.small_car_type_code,
                               B.SMALL_CAR_TYPE_CN    /*车型*/,
                               B.CAR_CONFIG_CODE      /*配置18位码*/,
                               C.PUR_ORDER_CODE       /*采购单号*/,
                               C.VIN                  /*VIN码*/,
                               B.CAR_COLOR_NAMECODE   /*车身颜色*/,
                               B.CAR_INCOLOR_NAMECODE /*内饰色*/,

 TO_CHAR( C.ASSIGN_DATE,'YYYY-MM-DD HH24:MI:SS')  as  ASSIGN_DATE   /*分配日期*/,
TO_CHAR(   C.PV_INSTORE_DATE ,'YYYY-MM-DD HH24:MI:SS')  as PV_INSTORE_DATE    /*入库时间*/,
        TO_CHAR( C.ASSIGN_CANCEL_DATE  , 'YYYY-MM-DD HH24:MI:SS' )  as  ASSIGN_CANCEL_DATE   /*解除时间*/,                    
                             
                               
                               C.REMAIN_AMOUNT        /*解除时DLR可用金额*/,
                               C.CAR_PRODUCT_PRICE    /*经销价*/,
                               B.CAR_BRAND_CN         /*车辆品牌*/,
                            DECODE(C.MODIFIER,
                                          'VESYS',
                                          '系统',
                                          (SELECT T_EMP.EMP_NAME
                                             FROM T_EMP
                                            WHERE T_EMP.LOGIN_ID = C.MODIFIER)) MODIFIER_N
                          FROM V_CYVATRA_DLR_INFO A, V_VE_PRODUCE B, T_VE_BU_CASH_CANCEL C
                         WHERE C.DLR_ID = B.DLR_ID
                           AND C.DLR_ID = A.DLR_ID
                           AND C.CAR_CONFIG_ID = B.CAR_CONFIG_ID
                           AND C.CAR_COLOR_ID = B.CAR_COLOR_ID
                           AND C.CAR_INCOLOR_ID = B.CAR_INCOLOR_ID ");

            //采购单类
            query.Sql("  AND A.CAR_BRAND_CODE IN (" + dicParam["CAR_BRAND_CODE_LIST"] + ")");
            //专营店
            if (!string.IsNullOrEmpty(dicParam["DLR_ID"].ToString()))
            {
                // Unlike the export, the dealer filter here allows several ids, built through
                // StringHelper.GetQueryConditionUseOr.
                query.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"].ToString(), "C.DLR_ID", 600));
            }
            //采购单号
            query.Like("PUR_ORDER_CODE", "   AND C.PUR_ORDER_CODE LIKE @PUR_ORDER_CODE", PercentSignStyle.Both);
            //VIN码
            query.Like("VIN", "   AND C.VIN LIKE @VIN", PercentSignStyle.Both);
            //配置代码
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"].ToString()))
            {
                // The configuration filter matches the export, so both return the same vehicles
                // for the same input.
                query.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"].ToString(), "B.CAR_CONFIG_ID", 600));
            }
            //车身颜色
            if (dicParam.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID"].ToString()))
            {
                query.Sql("      AND B.CAR_COLOR_ID IN (" + ToSqlInList(dicParam["CAR_COLOR_ID"].ToString()) + ")");
            }
            //内饰颜色
            if (dicParam.ContainsKey("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"].ToString()))
            {
                query.Sql("      AND B.CAR_INCOLOR_ID IN (" + ToSqlInList(dicParam["CAR_INCOLOR_ID"].ToString()) + ") ");
            }
            //解除开始时间
            query.Sql("BEGIN_DATE", "                            AND C.ASSIGN_CANCEL_DATE >= TO_DATE(@BEGIN_DATE, 'YYYY-MM-DD')", DbDataType.NVarChar);
            //解除结束时间
            query.Sql("END_DATE", "                            AND C.ASSIGN_CANCEL_DATE < TO_DATE(@END_DATE, 'YYYY-MM-DD')+1", DbDataType.NVarChar);

            // The filters match the export except for the dealer condition, and QueryPage pages
            // the result.
            return query.QueryPage(dicParam);
        }

        /// <summary>
        /// 将逗号分隔的ID转换为带引号的IN列表
        /// </summary>
        private static string ToSqlInList(string value)
        {
            // Empty and duplicate pieces are kept, so "X,,X" gives 'X','','X'.
            List<string> items = new List<string>();
            foreach (string part in value.Split(','))
            {
                // Trim('\'') removes every leading and trailing quote, not just one pair, so " 'X'
                // " and "X" both become X.
                string item = part.Trim().Trim('\'');
                // Any quote left inside the value is doubled so it stays within the literal.
                items.Add("'" + item.Replace("'", "''") + "'");
            }
            // Joins the items with commas for the IN parentheses that callers add around the
            // result.
            return string.Join(",", items.ToArray());
        }
        #endregion
    }
}
