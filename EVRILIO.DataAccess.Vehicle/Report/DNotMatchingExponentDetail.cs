/*
 * Builds the data for a report comparing the sale order a purchase order was originally linked to
 * with the sale order the vehicle was actually delivered under. One method loads enabled car
 * brands for the report's filter screen. The other assembles a query over purchase order lines,
 * mismatch records, vehicle configuration and dealer organisation, appends optional filters taken
 * from the parameter dictionary, and returns either one full result set for export or a paged
 * result. Both go through SqlQueryParser, which collects SQL fragments and runs them with the
 * dictionary as parameters.
 */
using System;
using System.Collections.Generic;
using EVRILIO.Tools;
using System.Data.Common;
using System.Data;

namespace EVRILIO.DataAccess.Vehicle.Report
{
    public class DNotMatchingExponentDetail
    {
        /// <summary>
        /// Returns the enabled brand codes and Chinese names under the "DT_RESULT" key; the SQL has
        /// no parameters, so dicParam carries no filter into it.
        /// </summary>
        public IDictionary<string, object> InitFrmNotMatchingExponentDetail(DbTransaction tran,
                                                  IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> ret = new Dictionary<string, object>();
            //品牌
            DataTable brand = null;
            var sqlBrand = new SqlQueryParser();
            sqlBrand.Sql(@"SELECT BR.CAR_BRAND_CODE,/*品牌编码*/
                                BR.CAR_BRAND_CN/*品牌CN*/
                               FROM T_MDM_CAR_BRAND BR
                               WHERE IS_ENABLE='1'");
            brand = sqlBrand.Query(dicParam);
            ret.Add("DT_RESULT", brand);
            return ret;
        }
        /// <summary>
        /// 查询精品报告非匹配指数详细
        /// </summary>
        public IDictionary<string, object> QuerynNotMatchingExponentDetail(IDictionary<string, string> dicParam)
        {
            var sqlHeader = new SqlQueryParser();
            // This writes into the caller's dictionary, replacing any ORG_TYPE it held, and the
            // value is already a quoted list so it can be pasted into the IN clause below.
            dicParam["ORG_TYPE"] = "'1','3'";  
            #region sql
            // The inner joins drop purchase lines with no enabled purchase order, dealer car sale,
            // mismatch record or dealer organisation row, while the vehicle configuration,
            // original sale order line and car joins are left joins, so their columns may be null.
            // IS_SAME shows '是' when the original and actual sale order codes are equal and '否'
            // otherwise. WHERE 1=1 lets every appended fragment begin with AND.
            sqlHeader.Sql(@"SELECT VD.AREA_NAME, /*地区*/
                               VD.BIG_AREA_NAME, /*大区*/
                               VD.SMALL_AREA_NAME, /*小区*/
                               VD.PROVINCE_NAME, /*省份*/
                               VD.CITY_NAME, /*城市*/
                               VD.DLR_SHORT_NAME, /* 专营店名称*/                              
                               BB.OLD_SALE_ORDER_CODE OLD_SALE_CODE, /*原销售订单单号  通过采购单的LINK_ORDER_CODE 关联的*/
                               BB.SALE_ORDER_CODE NEW_SALE_CODE, /*实际交车订单号 通过销售单的VIN关联*/
                               BB.OLD_CUST_CERT_NO OLD_CRED_NO, /*原客户证件号*/
                               BB.CUST_CERT_NO NEW_CRED_NO, /*实际客户证件号*/
                               TO_CHAR(BB.SUMB_DATE,'YYYY/MM/DD hh24:mi:ss') AS SALE_ORDER_DATE, /* 订单转采购单时间*/
                               TO_CHAR(SD.FIRST_GATHERING_DATE,'YYYY/MM/DD hh24:mi:ss') AS FIRST_GATHERING_DATE, /* 原订单确认时间*/
                               TO_CHAR(car.delivery_date,'YYYY/MM/DD hh24:mi:ss') AS DELIVERY_DATE, /*交车日期*/
                               BB.PUR_ORDER_CODE PUR_ORDER_CODE, /*采购单号*/
                               TO_CHAR(N.ASSIGN_DATE,'YYYY/MM/DD hh24:mi:ss') AS ASSIGN_DATE, /*分配时间*/
                               TO_CHAR(N.OUT_CONFIRIM_DATE,'YYYY/MM/DD hh24:mi:ss') AS OUT_CONFIRIM_DATE, /* 出货确认日期*/
                               DECODE(BB.DELIVERY_DATE,NULL,'否','是') ISDELIVERY, /*是否交车*/
                               DECODE(BB.OLD_SALE_ORDER_CODE, BB.SALE_ORDER_CODE, '是', '否') IS_SAME /*是否匹配*/,
                               N.VIN, /*VIN码*/
                               VE.CAR_CONFIG_ID, /* 车型配置ID*/
                               VE.CAR_SERIES_CNCODE, /*车系中文名/编码*/
                               VE.BASE_SERIES_CNCODE, /*基准车系中文名/编码*/
                               VE.SMALL_CAR_TYPE_CODE, /*车型小类编码*/
                               VE.SMALL_CAR_TYPE_CN, /*车型小类名称*/
                               VE.CAR_CONFIG_CODE /*车型配置编码*/
                          FROM  T_VE_BU_PUR_ORDER_D N 
                         INNER JOIN T_VE_BU_PUR_ORDER M ON N.PUR_ORDER_ID = M.PUR_ORDER_ID
                                                       AND M.IS_ENABLE = '1'
                                                       AND N.IS_ENABLE = '1'
                         INNER JOIN T_MDM_DLR_CAR_SALE VS ON VS.VIN = N.VIN
                                                         AND VS.IS_ENABLE = '1'
                         LEFT JOIN V_VE_BASE_CARTYPECONFIGCOLOR VE ON N.CAR_CONFIG_ID =
                                                                       VE.CAR_CONFIG_ID
                                                                       AND N.CAR_COLOR_ID=VE.CAR_COLOR_ID
                                                                       AND N.CAR_INCOLOR_ID=VE.CAR_INCOLOR_ID
                                                                   AND VE.IS_ENABLE = '1'
                         INNER JOIN T_VE_BU_ORDER_NOMISMATCHING BB ON BB.PUR_ORDER_CODE=M.PUR_ORDER_CODE
                         AND BB.IS_ENABLE='1'
                         LEFT JOIN T_VE_BU_SALE_ORDER_D SD ON SD.SUB_SALE_ORDER_CODE=BB.OLD_SALE_ORDER_CODE AND SD.IS_ENABLE='1'
                         left join t_mdm_car car on car.vin=sd.vin 
                         INNER JOIN V_CYVATRA_DLR_ORG_VE VD ON N.DLR_ID = VD.DLR_ID
                         WHERE 1=1
                              
                        ");
            #endregion
            // 品牌            
            if (dicParam.ContainsKey("CAR_BRAND_CODES") && (dicParam["CAR_BRAND_CODES"].ToString().Trim() != ""))
            {
                // The brand filter is added only when CAR_BRAND_CODES is present and not blank
                // after trimming; the helper turns the value into a condition on N.CAR_BRAND_CODE.
                sqlHeader.Sql(EVRILIO.Tools.StringHelper.GetQueryConditionUseOr(dicParam["CAR_BRAND_CODES"], "N.CAR_BRAND_CODE", 600));
            }
            //当专营店组织id不为空时
            if (dicParam.ContainsKey("DLR_IDS") && (dicParam["DLR_IDS"].ToString().Trim() != ""))
            {               
                // Dealer IDs follow the same pattern, producing a condition on N.DLR_ID.
                sqlHeader.Sql(EVRILIO.Tools.StringHelper.GetQueryConditionUseOr(dicParam["DLR_IDS"], "N.DLR_ID", 600));
            }
            // ORG_TYPE is concatenated rather than bound because it holds the fixed list set
            // above. The text filters that follow use LIKE with PercentSignStyle.Both. The match
            // filter compares against '1' or '0' rather than the displayed '是'/'否'. The date
            // bounds are inclusive and parsed with the 'YYYY-MM-DD HH24:MI:SS' mask, so their
            // strings must follow that layout.
            sqlHeader.Sql(" and vd.ORG_TYPE in   (" + dicParam["ORG_TYPE"] + ")  ");
            //专营店原订单号
            sqlHeader.Like("OLD_SALE_CODE", @"   AND  BB.OLD_SALE_ORDER_CODE LIKE @OLD_SALE_CODE",
                           EVRILIO.Tools.PercentSignStyle.Both);
            //销售确认订单号
            sqlHeader.Like("NEW_SALE_CODE", @"   AND BB.SALE_ORDER_CODE LIKE @NEW_SALE_CODE",
                           EVRILIO.Tools.PercentSignStyle.Both);
            //采购单号
            sqlHeader.Like("PUR_ORDER_CODE", @"   AND  M.PUR_ORDER_CODE LIKE @PUR_ORDER_CODE",
                           EVRILIO.Tools.PercentSignStyle.Both);
            //是否匹配
            sqlHeader.Sql("IS_SAME", @"   AND  DECODE(BB.OLD_SALE_ORDER_CODE , BB.SALE_ORDER_CODE, '1', '0')  = @IS_SAME", EVRILIO.Tools.DbDataType.String);
            // 车型
            if (dicParam.ContainsKey("CAR_CONFIG_IDS") && (dicParam["CAR_CONFIG_IDS"].ToString().Trim() != ""))
            {
                // The car configuration filter applies to VE.CAR_CONFIG_ID from the left-joined
                // view, so when it is given, rows without a matching configuration row are
                // excluded.
                sqlHeader.Sql(EVRILIO.Tools.StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_IDS"], "VE.CAR_CONFIG_ID", 600));
            }
            // Vin码
            sqlHeader.Like("VIN", @"   AND N.VIN LIKE @VIN", EVRILIO.Tools.PercentSignStyle.Both);
            //交车日期结束日期
            sqlHeader.Sql("DELIVERY_DATE_END", @"  AND BB.DELIVERY_DATE <=     TO_DATE(@DELIVERY_DATE_END, 'YYYY-MM-DD HH24:MI:SS') /*交车日期结束日期*/",
                           EVRILIO.Tools.DbDataType.String);
            //交车日期开始日期
            sqlHeader.Sql("DELIVERY_DATE_BEGIN", @"   AND BB.DELIVERY_DATE >=     TO_DATE(@DELIVERY_DATE_BEGIN, 'YYYY-MM-DD HH24:MI:SS') /*交车日期开始日期*/", EVRILIO.Tools.DbDataType.String);
            //出货确认日期结束日期
            sqlHeader.Sql("OUT_CONFIRIM_DATE_END", @"     AND N.OUT_CONFIRIM_DATE <=   TO_DATE(@OUT_CONFIRIM_DATE_END, 'YYYY-MM-DD HH24:MI:SS') /*出货确认日期结束日期*/", EVRILIO.Tools.DbDataType.String);
            //出货确认日期开始日期
            sqlHeader.Sql("OUT_CONFIRIM_DATE_BEGIN", @"   AND N.OUT_CONFIRIM_DATE >=     TO_DATE(@OUT_CONFIRIM_DATE_BEGIN, 'YYYY-MM-DD HH24:MI:SS') /*出货确认日期开始日期*/", EVRILIO.Tools.DbDataType.String);
            // IS_ALL equal to "1" marks an export, and the whole unpaged result is returned; any
            // other value, or no IS_ALL at all, gives QueryPage's paged result.
            if (dicParam.ContainsKey("IS_ALL") && !string.IsNullOrEmpty(dicParam["IS_ALL"])
                && dicParam["IS_ALL"].ToString() == "1")//导出
            {
                // The export result starts from the request parameters, converted to an object
                // dictionary and passed through DicConstruct, and the table is then stored under
                // StaticConstant.DT_RESULT.
                IDictionary<string, object> result = dicParam.ToObjectDict().DicConstruct();
                result[StaticConstant.DT_RESULT] = sqlHeader.Query(dicParam);
                return result;
            }
            else
                return sqlHeader.QueryPage(dicParam);
        }
    }
}
