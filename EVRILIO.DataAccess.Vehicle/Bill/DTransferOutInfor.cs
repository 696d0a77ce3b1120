/*
 * Reports cross-dealer vehicle transfers, one row per enabled transfer line, with Chinese column
 * aliases as report headers. Each row gives brand, model, colours, VIN, the outgoing and incoming
 * dealer short names and the apply date. Only transfers whose outgoing dealer is enabled with
 * ORG_TYPE '1' or '3' are included. Optional filters narrow by brand, outgoing dealer,
 * configuration, colour and apply-date range, and the whole result is returned as a DataTable.
 */
using System;
using System.Collections.Generic;
using System.Data;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Vehicle.BaseData;

namespace EVRILIO.DataAccess.Vehicle.Bill
{
    /// <summary>
    /// 跨区调拨查询
    /// </summary>
    public class DTransferOutInfor
    {
        public DataTable QueryTransferOutInfor(IDictionary<string, string> dicParam)
        {
            // The dealer names come from correlated subqueries, so an incoming dealer with no
            // match gives a null name and keeps the row. The outgoing dealer, by contrast, must
            // join through N.
            SqlQueryParser sqlParser = new SqlQueryParser()
                .Sql(@"
                              SELECT F.CAR_BRAND_CN as 品牌,

sc.small_car_type_cn  as 车型,
     
       D.CAR_COLOR_NAME as 车身颜色,
       E.CAR_INCOLOR_NAME as 内饰色,
       B.VIN as VIN,
    
       (SELECT BB.DLR_SHORT_NAME
          FROM T_MDM_ORG_DLR BB
         WHERE BB.DLR_ID = A.TRANSFER_OUT_DLR_ID) AS 调出专营店,
       (SELECT CC.DLR_SHORT_NAME
          FROM T_MDM_ORG_DLR CC
        WHERE CC.DLR_ID = A.TRANSFER_IN_DLR_ID) AS 调入专营店,
          
    A.APPLY_DATE  AS  调出确认时间
       
  FROM T_VE_BU_TRANSFER_ORDER A

 INNER JOIN T_VE_BU_TRANSFER_ORDER_D B

  ON A.TRANSFER_ORDER_ID = B.TRANSFER_ORDER_ID
    AND B.IS_ENABLE = '1'
 
 INNER JOIN T_MDM_VE_CAR_CONFIG C
 ON C.CAR_CONFIG_ID = B.CAR_CONFIG_ID
AND C.IS_ENABLE = '1'
 INNER JOIN T_MDM_SMALL_CAR_TYPE SC
    ON C.SMALL_CAR_TYPE_ID = SC.SMALL_CAR_TYPE_ID
 INNER JOIN T_MDM_CAR_COLOR D
    ON D.CAR_COLOR_ID = B.CAR_COLOR_ID
   AND D.IS_ENABLE = '1'
 INNER JOIN T_MDM_CAR_INCOLOR E
    ON E.CAR_INCOLOR_ID = B.CAR_INCOLOR_ID
   AND E.IS_ENABLE = '1'

 INNER JOIN T_MDM_ORG_DLR N
    ON N.DLR_ID = A.TRANSFER_OUT_DLR_ID
   AND N.IS_ENABLE = '1'
 
 INNER JOIN T_MDM_CAR_BRAND F
    ON B.CAR_BRAND_CODE = F.CAR_BRAND_CODE
   AND F.IS_ENABLE = '1'
 WHERE 1 = 1
  AND N.ORG_TYPE IN ('1', '3')
                ");

            //品牌字符串
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !String.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"].ToString()))
            {
                // Brand codes filter the transfer line's own brand.
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_BRAND_CODE_LIST"], "B.CAR_BRAND_CODE", 600));
            }
            //调出专营店
            if (dicParam.ContainsKey("DLR_ID_LIST") && !String.IsNullOrEmpty(dicParam["DLR_ID_LIST"].ToString()))
            {
                //如果专营店不为空 则加入查询条件

                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"], " A.TRANSFER_OUT_DLR_ID ", 600));
            }
            //没有专营店则调用过滤专营店规则
            else
            {
                // Without DLR_ID_LIST, outgoing dealers are limited to those assigned to USER_ID,
                // which must then be present in dicParam.
                IDictionary<string, string> iDic = new Dictionary<string, string>();
                //赋值当前USER_ID
                iDic["USER_ID"] = dicParam["USER_ID"];
                DCommonRule dCommonRule = new DCommonRule();
                string sDlrCodeList = dCommonRule.QueryUserDealer(iDic);

                //将查询到的专营店列表加入调出专营店
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(sDlrCodeList, "A.TRANSFER_OUT_DLR_ID", 600));

            }

            //车型配置字符串
            if (dicParam.ContainsKey("CAR_CONFIG_ID_LIST") && !String.IsNullOrEmpty(dicParam["CAR_CONFIG_ID_LIST"].ToString()))
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID_LIST"], "B.CAR_CONFIG_ID", 600));
            }

            //车身颜色字符串
            if (dicParam.ContainsKey("CAR_COLOR_ID_LIST") && !String.IsNullOrEmpty(dicParam["CAR_COLOR_ID_LIST"].ToString()))
            {
                // The colour filter is on the joined colour table, whose id equals B.CAR_COLOR_ID
                // through the join.
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_COLOR_ID_LIST"], "D.CAR_COLOR_ID", 600));
            }

            //调出开始时间
            if (dicParam.ContainsKey("BEGIN_DATE") && !String.IsNullOrEmpty(dicParam["BEGIN_DATE"].ToString()))
            {
                // Dates are bound as 'YYYY-MM-DD' text and converted in SQL.
                sqlParser.Sql("BEGIN_DATE",@"   AND  A.APPLY_DATE>= TO_DATE(@BEGIN_DATE,'YYYY-MM-DD') "); 
            }

            //调出结束时间
            if (dicParam.ContainsKey("END_DATE") && !String.IsNullOrEmpty(dicParam["END_DATE"].ToString()))
            {
                // Adding one day makes the end day inclusive: an END_DATE of day D admits
                // APPLY_DATE values up to midnight at the start of day D+1.
                sqlParser.Sql("END_DATE", "   AND  A.APPLY_DATE <= TO_DATE(@END_DATE,'YYYY-MM-DD')+1 "); 
            }

            // Every matching row is returned at once, with no paging.
            return sqlParser.Query(dicParam);
        }
    }
}
