/*
 * Builds and runs the customer car sale detail report. Each enabled car-owner record is joined
 * with its car, the sale order line and header, buyer and owner customer data, one owner address,
 * the purchase line and the delivery order. QueryCustomerCarSaledDetial creates one
 * SqlQueryParser, adds the fixed SQL first, and then appends optional filter fragments tied to
 * entries in dicData. IN_QueryCondition adds the dealer, config and color conditions, building the
 * IN lists through ToSafeInList. The same dicData is then passed to the parser, which runs either
 * an unpaged query or a paged query depending on IS_ALL.
 */
using System;
using System.Collections.Generic;

using EVRILIO.Tools;
using EVRILIO.DataAccess.Common;


namespace EVRILIO.DataAccess.Vehicle.Report
{
    /// <summary>
    /// Has no fields, so calls share no state; each query builds its own parser.
    /// </summary>
    public class DCustomerCarSaledDetial
    {


        #region 客户车辆详细查询

        /// <summary>
        /// 初始化客户车辆详细查询界面数据
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public IDictionary<string, object> InitFrmCustomerCarSaledDetial(IDictionary<string, object> dicData)
        {
            IDictionary<string, object> dicOut = null;

            return dicOut;

        }

        /// <summary>
        /// 查询客户车辆详细信息
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryCustomerCarSaledDetial(IDictionary<string, object> dicData)
        {
            // A new parser per call means fragments appended here never leak into another request.
            SqlQueryParser parser = new SqlQueryParser();

            // T_MDM_DLR_CUST_INFO is joined twice: CUSTINFO is the order's buyer (A.BUY_CUST_ID)
            // and OWNER is the car's actual owner (B.CAR_CUST_ID). The CADDR subquery keeps only
            // rows with r = 1, so an owner with several enabled '01' addresses still yields one
            // row per car. The WHERE condition on dlr.org_type also drops rows whose delivery
            // dealer is missing, even though dlr is left-joined.
            string sql = @"/**********************************
                        客户车辆信息查询 
                        主要以客户车辆信息表 T_MDM_DLR_CAROWNER_CUST来查询
                        函数1：F_CYVATRA_GET_EMPID_BY_EMPNAME
                        函数2：F_CYVATRA_GET_EMPCODE_BY_EMPID
                        函数3：F_CYVATRA_GET_DLRNAME_BY_DLRID
                        ***********************************/
                        SELECT 
                                   F_CYVATRA_GET_BRANDNAME_BY_CODE (CAR.CAR_BRAND_CODE) AS  CAR_BRAND_CODE,/*品牌*/
                               CUSTINFO.CUST_NAME, /*客户名称*/
                               CUSTINFO.PHONE, /*客户电话*/
                                VP.SMALL_CAR_TYPE_CN, /*车型小类中文名称*/
                               VP.CAR_SERIES_CNCODE, /*车系中文/编码*/
                               VP.BASE_SERIES_CNCODE, /*基准车系中文/编码*/
                                 VP.CAR_CONFIG_CODE, /*18位码 车型配置编码*/
                               VP.CAR_COLOR_NAMECODE, /*颜色编码*/
                               CUSCAR.VIN, /*VIN*/
                               CAR.ENGINE_NO, /*发动机号*/
                               CAR.QUALIFIED_CERT_NO, /*合格证号*/
                               CAR.CAR_LICENSE_NO, /*车牌号(全)*/   
                                 F_DB_GETLOOKVALUE('VE0117', A.BUY_TYPE_ID, '')  BUY_TYPE, /*付款方式*/
                                OWNER.DLR_CUST_NO, /*车主代号*/
owner.cust_name OWNER_CUST_NAME,
                                 OWNER.BIRTH_DATE,/*车主生日*/
                                 '' JOB_NAME, /*职务*/
                                 F_DB_GETLOOKVALUE('VE0216', A.BUY_USER_ID, '') BUY_USER_NAME,/*购车用途*/
                                  OWNER.CREATED_DATE, /*建立时间*/
                               OWNER.LAST_UPDATED_DATE, /*修改时间*/
                                PUR_D.PV_INSTORE_DATE, /*PV入库日期*/
                                A.CREATED_DATE  AS DH_DATE,/*订货时间*/
                                DEL.DELIVERY_DATE,/*交车日期*/
                                 PUR_D.ASSIGN_DATE, /*分配时间*/
                                 CADDR.ADDR_ZIP, /*车主邮编*/
                                 CADDR.ADDR, /*车主地址*/
                               OWNER.PHONE   AS MOBILEPHONE, /*手机*/
                                F_DB_GETLOOKVALUE('DB0022', OWNER.GENDER_CODE, '') AS GENDER, /*车主性别*/ 
                                  F_CYVATRA_GET_DLRNAME_BY_DLRID(A.DLR_ID) AS ORDER_DLR ,/*专营店简称*/
                                  F_CYVATRA_GET_EMPCODE_BY_EMPID(A.CA_EMP_ID) AS EMP_CODE, /*业代代号 */
                               F_CYVATRA_GET_EMPID_BY_EMPNAME(A.CA_EMP_ID) AS EMP_NAME, /*业代名称*/
                               NULL AS BAOXIANTYPE ,/*保险类型*/
                               DEL.PRE_DELIVERY_DATE,/*与交车时间*/
                               NULL AS DIANZIBAORDER,/*电子保单号*/
                                NULL AS  BAOXINACARD,/*保险卡号*/
                                NULL AS BXSTARTDATE,/*保险卡生效时间*/
                                NULL AS BXENDDATE,/*保险卡结束时间*/
                                   F_DB_GETLOOKVALUE('VE0112', A.SALE_CHANNELS_ID, '') AS SALE_CHANNELS, /*销售渠道*/
                                    F_DB_GETLOOKVALUE('VE0026', A.SALE_TYPE_ID, '') AS SALE_TYPE, /*销售订单类型*/
                                       DEL.SALE_PRICE, /*最终用户价*/
                               B.FACT_PRICE, /*实际成交价*/   
                            
                                CUSTINFO.REMARK AS REMARK, /*备注*/
                               F_CYVATRA_GET_DLRNAME_BY_DLRID(B.DELIVERY_DLR_ID) AS DL_DLR /*交车专营店*/
                               
                          FROM T_MDM_DLR_CAROWNER_CUST CUSCAR  /*车辆具体信息*/
                         INNER JOIN T_MDM_DLR_CAR CAR ON CUSCAR.IS_ENABLE = '1'
                                                     AND CAR.IS_ENABLE = '1'
                                                     AND CAR.VIN = CUSCAR.VIN
                          LEFT JOIN V_VE_BASE_CARTYPECONFIGCOLOR VP ON CAR.CAR_CONFIG_ID = VP.CAR_CONFIG_ID
                                                                    AND CAR.CAR_COLOR_ID =VP. CAR_COLOR_ID
                                                                       AND CAR.CAR_INCOLOR_ID =VP. CAR_INCOLOR_ID
                                                                   AND VP.IS_ENABLE = '1'
                         INNER JOIN T_VE_BU_SALE_ORDER_D B ON B.IS_ENABLE = '1'
                                                          AND B.VIN = CUSCAR.VIN
                                                          AND B.CAR_CUST_ID = CUSCAR.DLR_CUST_NO /*订单中的车主资料存在车辆客户关系中*/
                                                          
                         INNER JOIN T_VE_BU_SALE_ORDER A ON A.SALE_ORDER_ID = B.SALE_ORDER_ID
                                                        AND A.IS_ENABLE = '1'
                                                        AND B.IS_ENABLE = '1'
                         INNER JOIN T_MDM_DLR_CUST_INFO CUSTINFO ON A.BUY_CUST_ID =CUSTINFO.DLR_CUST_NO  /*客户详细信息*/
                                                                AND CUSTINFO.IS_ENABLE = '1' /*客户信息*/
                                                                
                         INNER JOIN T_MDM_DLR_CUST_INFO OWNER ON B.CAR_CUST_ID = OWNER.DLR_CUST_NO
                                                             AND OWNER.IS_ENABLE = '1' /*实际车主信息*/
                                                             
                          LEFT JOIN T_MDM_DLR_CUST_PERSON P ON P.DLR_CUST_NO = B.CAR_CUST_ID  /*专营店个人客户*/
                                                           AND P.IS_ENABLE = '1' 
                          left join (select a.is_enable, a.dlr_cust_no, a.addr_province, a.addr_city, a.addr_county, a.addr_street, a.addr, a.addr_zip, row_number()over(partition by dlr_cust_no order by dlr_cust_no) r
from t_mdm_dlr_cust_addr a
where a.addr_type_code='01' and a.is_enable='1') CADDR ON B.CAR_CUST_ID = CADDR.DLR_CUST_NO and caddr.r=1
                                                             AND CADDR.IS_ENABLE = '1' /*实际车主的地址信息*/
                          LEFT JOIN T_VE_BU_PUR_ORDER_D PUR_D ON B.LINK_ORDER_ID =PUR_D.PUR_ORDER_D_ID  /*整车采购明细单*/
                                                             AND PUR_D.IS_ENABLE = '1'
                          LEFT JOIN T_VE_BU_DELIVERY_ORDER DEL ON DEL.SALE_ORDER_D_ID = B.SALE_ORDER_D_ID    /*交车单*/
                                                              AND DEL.IS_ENABLE = '1'
left join t_mdm_org_dlr dlr on dlr.dlr_id = B.DELIVERY_DLR_ID
                         WHERE 1 = 1 
and dlr.org_type in ('1','3')
                        ";
            // The fixed SQL must be added first, because every later fragment begins with AND and
            // attaches after its WHERE clause.
            parser.Sql(sql);
            //是否有品牌区分
            parser.Sql("CAR_BRAND_CODE", " AND CAR.CAR_BRAND_CODE=@CAR_BRAND_CODE", DbDataType.VarChar);
            //用于查询条件

            IN_QueryCondition(dicData, parser);
            // CREATED_DATE and LAST_UPDATED_DATE both bound b.created_date, as its lower and upper
            // limit, not the OWNER columns of the same names.
            parser.Sql("CREATED_DATE", " and b.created_date >= TO_DATE (@CREATED_DATE, 'YYYY-MM-DD HH24:MI:SS') ", DbDataType.VarChar);
            parser.Sql("LAST_UPDATED_DATE", "and b.created_date <= TO_DATE(@LAST_UPDATED_DATE, 'YYYY-MM-DD HH24:MI:SS')", DbDataType.VarChar);
            //客户查询
            parser.Like("CUST_NAME", "AND   CUSTINFO.CUST_NAME Like @CUST_NAME  /*客户*/", PercentSignStyle.LeftRight);
            //客户身份证
            parser.Sql("CRED_NO", " and CUSTINFO.CRED_NO = @CRED_NO ", DbDataType.VarChar);

            //销售期间查询
            parser.Sql("SALE_ORDER_DATE_BEG", " AND A.SALE_ORDER_DATE>=TO_DATE (@SALE_ORDER_DATE_BEG, 'YYYY-MM-DD HH24:MI:SS') ", DbDataType.VarChar);

            // Adding 1 to the parsed date moves the exclusive upper bound one day later. An end
            // value given at midnight therefore still includes orders from anywhere in that day.
            parser.Sql("SALE_ORDER_DATE_END", " AND A.SALE_ORDER_DATE < TO_DATE(@SALE_ORDER_DATE_END, 'YYYY-MM-DD HH24:MI:SS')+1 ", DbDataType.VarChar);

            //VIN码查询
            parser.Like("VIN", " AND CAR.VIN LIKE @VIN", PercentSignStyle.LeftRight);

            //   默认查出所有
            if (dicData.ContainsKey("IS_ALL") && dicData["IS_ALL"].ToString() == "1")
            {
                IDictionary<string, object> dicOut = null;

                // The unpaged result table is stored under StaticConstant.DT_RESULT in the
                // dictionary built from dicData.
                dicOut = ObjectExtentions.DicConstruct(dicData);
                dicOut[StaticConstant.DT_RESULT] = parser.Query(dicData);
                return dicOut;
            }
            else return parser.QueryPage(dicData);

         
        }

        /// <summary>
        /// 销售查询条件
        /// </summary>
        /// <param name="dicparam"></param>
        /// <param name="parser"></param>
        private void IN_QueryCondition(IDictionary<string, object> dicparam, SqlQueryParser parser)
        {
            // Runs after the base SQL and brand fragment, so these conditions are also appended
            // after the WHERE clause.
            parser.Sql(@" ");

            // The dealer condition is added only when Dlr_Id is present and its string form is
            // non-empty.
            if (dicparam.ContainsKey("Dlr_Id") && !string.IsNullOrEmpty(dicparam["Dlr_Id"].ToString()))
            {
                // StringHelper builds the whole condition on B.DELIVERY_DLR_ID from the raw Dlr_Id
                // string.
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicparam["Dlr_Id"].ToString(), "B.DELIVERY_DLR_ID", 600));
            }

            if (dicparam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicparam["CAR_CONFIG_ID"].ToString()))
            {
                // VP is left-joined, so filtering on its columns here also drops cars that have no
                // matching VP row.
                parser.Sql(@"AND VP.CAR_CONFIG_ID IN (" + ToSafeInList(dicparam["CAR_CONFIG_ID"].ToString()) + ")");
            }

            if (dicparam.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(dicparam["CAR_COLOR_ID"].ToString()))
            {
                // Works the same way as the config filter, using the same list building.
                parser.Sql(@"AND VP.CAR_COLOR_ID IN (" + ToSafeInList(dicparam["CAR_COLOR_ID"].ToString()) + ")");
            }
        }

        /// <summary>
        /// 将逗号分隔的编号转为安全的IN列表
        /// </summary>
        /// <param name="values"></param>
        /// <returns></returns>
        private static string ToSafeInList(string values)
        {
            // Turns "A, 'B',,C'D" into "'A','B','C''D'": each entry is trimmed and unquoted, empty
            // entries are skipped, and embedded quotes are doubled.
            List<string> items = new List<string>();
            // Split keeps empty entries from doubled or trailing commas; the check below skips
            // them.
            foreach (string item in values.Split(','))
            {
                // Spaces are trimmed first, so quotes that were padded with spaces are also
                // stripped; only quotes at the ends are removed.
                string value = item.Trim().Trim('\'');
                if (!string.IsNullOrEmpty(value))
                {
                    // Doubling inner quotes keeps a value such as C'D inside one string literal.
                    items.Add("'" + value.Replace("'", "''") + "'");
                }
            }
            // If no usable entry remains, "NULL" is returned, giving IN (NULL), which matches no
            // rows. This keeps the SQL valid instead of producing an empty IN ().
            return items.Count > 0 ? string.Join(",", items.ToArray()) : "NULL";
        }

        #endregion 客户车辆详细查询
    }

}
