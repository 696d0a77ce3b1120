/*
 * Builds and runs a paged report for one car brand. It lists sales order detail rows with their
 * area, province, dealer, first gathering date and order code, plus car type, configuration code
 * and colour looked up per dealer. The brand code is spliced directly into the SQL text, while the
 * colour, order code, configuration, date and dealer filters are added as keyed fragments with
 * bound parameters. The query text is assembled across several parser.Sql calls whose order
 * matters, and the result is the dictionary QueryPage produces.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using EVRILIO.Tools;
namespace EVRILIO.DataAccess.Vehicle.Report
{
    /// <summary>
    /// Holds no state; each call builds its own parser.
    /// </summary>
    public class DOleOrderCompare
    {
        /// <summary>
        /// 查询接口销售单匹配报表
        /// </summary>
        /// <returns></returns>
        public IDictionary<string, object> QueryOleOrderCompare(IDictionary<string, object> dicData)
        {
            // Single quotes are doubled because this value is concatenated into quoted SQL
            // literals below, e.g. O'X becomes O''X. A null value throws here, before any SQL is
            // built.
            string carBrandCode = dicData["CAR_BRAND_CODE"].ToString().Replace("'", "''");
            SqlQueryParser parser = new SqlQueryParser();
            // This fragment ends inside the colour subquery, and the next call supplies its
            // closing parenthesis, so the two calls must stay adjacent and in this order.
            parser.Sql(@"select *
                from (select c.big_area_name bigarea,
               d.province_name province,
               b.dlr_short_name,
               b.dlr_id,
               a.first_gathering_date,
               e.SALE_ORDER_CODE  订单号,
               (select SMALL_CAR_TYPE_ID
                  from (SELECT A.DLR_ID,B.SMALL_CAR_TYPE_ID, B.CAR_CONFIG_CODE, A.CAR_CONFIG_ID
               FROM T_VE_DB_VE_ORG_CAR_CONFIG A, T_MDM_VE_CAR_CONFIG B
              WHERE A.CAR_CONFIG_ID = B.CAR_CONFIG_ID AND a.car_brand_code='" + carBrandCode + @"' --品牌
              ) I
                 where CAR_CONFIG_ID = a.CAR_CONFIG_ID   
                   and DLR_ID = b.DLR_ID) 预订单车型,
               (select CAR_CONFIG_CODE
                  from (SELECT A.DLR_ID,B.SMALL_CAR_TYPE_ID, B.CAR_CONFIG_CODE, A.CAR_CONFIG_ID
               FROM T_VE_DB_VE_ORG_CAR_CONFIG A, T_MDM_VE_CAR_CONFIG B
              WHERE A.CAR_CONFIG_ID = B.CAR_CONFIG_ID  AND a.car_brand_code='" + carBrandCode + @"' --品牌
              ) I
                 where CAR_CONFIG_ID = a.CAR_CONFIG_ID  
                   and DLR_ID = b.DLR_ID) 预订单18位码,
               (SELECT CAR_COLOR_NAME
             FROM T_MDM_CAR_COLOR 
             WHERE CAR_COLOR_ID = A.CAR_COLOR_ID ");
            parser.Sql(@"     ) 预订单车型颜色,
               (select SMALL_CAR_TYPE_ID
                  from (SELECT A.DLR_ID,B.SMALL_CAR_TYPE_ID, B.CAR_CONFIG_CODE, A.CAR_CONFIG_ID
               FROM T_VE_DB_VE_ORG_CAR_CONFIG A, T_MDM_VE_CAR_CONFIG B
              WHERE A.CAR_CONFIG_ID = B.CAR_CONFIG_ID AND a.car_brand_code='" + carBrandCode + @"' --品牌
              ) I
                 where CAR_CONFIG_ID = a.CAR_CONFIG_ID   
                   and DLR_ID = b.DLR_ID) 正式订单车型,
               (select CAR_CONFIG_CODE
                  from (SELECT A.DLR_ID,B.SMALL_CAR_TYPE_ID, B.CAR_CONFIG_CODE, A.CAR_CONFIG_ID
               FROM T_VE_DB_VE_ORG_CAR_CONFIG A, T_MDM_VE_CAR_CONFIG B
              WHERE A.CAR_CONFIG_ID = B.CAR_CONFIG_ID AND a.car_brand_code='" + carBrandCode + @"' --品牌
              ) I
                 where CAR_CONFIG_ID = a.CAR_CONFIG_ID   
                   and DLR_ID = b.DLR_ID) 正式订单18位码,
               (SELECT CAR_COLOR_NAME
          FROM T_MDM_CAR_COLOR 
         WHERE CAR_COLOR_ID = A.CAR_COLOR_ID) 正式订单车型颜色
          from T_VE_BU_SALE_ORDER_D   a,
               T_MDM_ORG_DLR b,
               T_MDM_ORG_BIG_AREA     c,
               T_MDM_ORG_PROVINCE     d,
               T_VE_BU_SALE_ORDER e
         where 1 = 1
           and a.CAR_CONFIG_ID is not null
           and a.CAR_COLOR_ID is not NULL 
           AND a.sale_order_id=e.sale_order_id");
            // Colour codes are translated to IDs through T_MDM_CAR_COLOR, so CAR_COLOR carries
            // colour codes rather than colour IDs.
            parser.Sql("CAR_COLOR", "  AND A.CAR_COLOR_ID in (SELECT CAR_COLOR_ID FROM T_MDM_CAR_COLOR WHERE CAR_COLOR_CODE in (@CAR_COLOR)) ", DbDataType.CharVarChar);
            parser.Sql("ORDER_CODE", "  AND E.SALE_ORDER_CODE =@ORDER_CODE--销售单ID ", DbDataType.CharVarChar);

            // This fragment closes the inner select, so every filter added after it applies to the
            // aliased columns of the outer query.
            parser.Sql(@"   AND e.car_brand_code='" + carBrandCode + @"' --品牌
           AND b.car_brand_code='" + carBrandCode + @"'--品牌
           and b.dlr_id = e.dlr_id
           and b.BIG_AREA_ID = c.BIG_AREA_ID
           and b.PROVINCE_ID = d.PROVINCE_ID)
           where 1 = 1
          /* and 预订单18位码 in
           (select EIGTEEN_CODE from T_VE_CAP_CARTYPE_PLAN where isuse = '1')--预订单18位码 */
");
            // Compares against the 预订单车型 alias, which holds SMALL_CAR_TYPE_ID, so the values
            // passed under CAR_CONFIG_CODE are matched as small car type IDs; renaming that alias
            // would break this filter.
            parser.Sql("CAR_CONFIG_CODE", "and 预订单车型 in (@CAR_CONFIG_CODE)", DbDataType.CharVarChar);
            // Both date bounds are inclusive, and the strings are parsed with the yyyy-MM-dd
            // hh24:mi:ss format.
            parser.Sql("CHA_START_DATE", @"    
             AND first_gathering_date >=
             to_date(@CHA_START_DATE, 'yyyy-MM-dd hh24:mi:ss')--确认开始日期
", DbDataType.CharVarChar);
            parser.Sql("CHA_END_DATE", @"
             AND first_gathering_date <=
            to_date(@CHA_END_DATE, 'yyyy-MM-dd hh24:mi:ss')--确认结束日期
", DbDataType.CharVarChar);
            parser.Sql("DLR_ID", @"
           AND dlr_id in (@DLR_ID)--专营店
", DbDataType.CharVarChar);
            parser.Sql(@"
            order by bigarea, province, dlr_short_name, first_gathering_date desc");
            // The whole dicData, CAR_BRAND_CODE included, is handed to QueryPage, and the query
            // runs without a transaction.
            IDictionary<string, object> result = parser.QueryPage(dicData, (DbTransaction)null);
            return result;
        }


    }
}
