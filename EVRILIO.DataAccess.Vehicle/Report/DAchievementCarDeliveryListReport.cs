/*
 * Builds and runs an Oracle report with one row for each vehicle achievement record in
 * V_VE_BU_DELIVER_FEAT_REPORT, covering deliveries and sales returns. Each row is joined to car
 * configuration, vehicle, stock, dealer, colour, sale order and customer data, and the customer's
 * address and phone are partly masked. Both methods build the same statement in the same order:
 * the fixed SELECT and joins, then optional AND filters driven by keys in the parameter
 * dictionary, then an optional NOT EXISTS block, then a fixed ORDER BY that must come last. Query
 * passes string-converted parameters to QueryPage and returns its result. Querydaochu passes the
 * raw parameters to Query, wraps the rows under DT_RESULT and labels the sale channel with a fixed
 * DECODE. Each call builds its own SqlQueryParser, so calls share no state.
 */
using System.Collections.Generic;
using System.Linq;
using EVRILIO.Tools;
using VELTALIX.TEC.Data;

namespace EVRILIO.DataAccess.Vehicle.Report
{
    /// <summary>
    /// 销售商下载发票附件
    /// </summary>
    public class DAchievementCarDeliveryListReport
    {


        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> Query(IDictionary<string, object> dicParam)
        {



            // The parser joins SQL text in the order of the Sql calls. The filter fragments below
            // start with AND because the base SELECT already ends inside its WHERE clause. Calls
            // that pass a name and a DbDataType tie the @ placeholder in the fragment to the
            // parameter of that name, whose value comes from the dictionary given when the
            // statement is run.
            var parser = new SqlQueryParser();

            // Every row comes from M, inner-joined to A, B, C, D, E, F and G, so a record whose
            // configuration, VIN, dealer or colour finds no match is dropped. X (order header plus
            // order detail) and CUST are outer-joined, so rows without an order or customer stay,
            // with those columns null. DELIVERY_DATE is M's own date when DEL_TYPE is '0'. When
            // DEL_TYPE is '33' it is the date of the DEL_TYPE '0' row for the same VIN and order,
            // and M's own date then shows as PUR_DELIVERY_DATE. Any other DEL_TYPE gives no date.
            parser.Sql(@"SELECT X.SALE_ORDER_D_ID,
                               X.PRE_DELIVER_DATE,
                               A.CAR_BRAND_CODE,
                               A.CAR_BRAND_CN /*品牌*/,
                               A.CAR_SERIES_CN || '/' || A.CAR_SERIES_CODE CAR_SERIES_CNCODE /*车系*/,
                               A.BASE_CAR_SERIES_CN || '/' || A.BASE_SERIES_CODE BASE_SERIES_CNCODE /*基准车系*/,
                               A.SMALL_CAR_TYPE_CN /*车型*/,
                               A.CAR_CONFIG_CODE /*18位码*/,
                               E.CAR_COLOR_NAME || '/' || E.CAR_COLOR_CODE CAR_COLOR_NAMECODE /*颜色*/,
                               F.CAR_INCOLOR_NAME || '/' || F.CAR_INCOLOR_CODE CAR_INCOLOR_NAMECODE /*内饰颜色*/,
                               M.VIN, /*VIN码*/
                               DECODE(M.FEAT_TYPE,
                                      '1',
                                      '业绩交车',
                                      '2',
                                      '业绩交车',
                                      '4',
                                      '业绩销退') AS FEAT_TYPE_NAME, /*业绩类型*/
                               '附件下载' INVOICE_FILE, /*发票附件 未取到*/
                               (SELECT SI.INVOICE_NO
                                  FROM T_FI_BU_CAR_SALE_INVOICE SI
                                 WHERE SI.SUB_SALE_ORDER_CODE = X.SUB_SALE_ORDER_CODE
                                   AND SI.IS_ENABLE = '1'
                                   AND SI.INVOICE_STATE = '1'
                                   AND ROWNUM = 1) AS INVOICE_NO, /*发票号Y*/
                               B.ENGINE_NO, /*发动机号*/
                               B.QUALIFIED_CERT_NO, /*合格证号*/
                               B.CAR_LICENSE_NO /*车牌号*/,
                                 case
                                 when CUST.cust_class_code = '0' then
                                  (select PERSON_ID
                                     from t_mdm_dlr_cust_person N
                                    where N.DLR_CUST_NO = CUST.DLR_CUST_NO
                                      AND ROWNUM = 1)
                                 else
                                  (select COMP_ID
                                     from t_mdm_dlr_cust_comp P
                                    where P.DLR_CUST_NO = CUST.DLR_CUST_NO)
                               end as CUST_NO, /*车主代号*/
                               CUST.CUST_NAME, /*车主Y*/
                               CUST.GENDER_CODE,
                               F_DB_GETLOOKVALUE('DB0022', CUST.GENDER_CODE, '') AS GENDER_NAME, /*性别Y*/
                               TO_CHAR(CUST.BIRTH_DATE, 'YYYY-MM-DD') AS BIRTH_DATE, /*出生日期Y*/
                                  (CASE
                                 WHEN CUST.CUST_CLASS_CODE = '0' THEN
                                  ''
                                 ELSE
                                  (SELECT VV.LOOKUP_VALUE_NAME
                                     FROM T_MDM_DLR_CUST_COMP CC, T_CYVATRA_LOOKUP_VALUE VV
                                    WHERE VV.LOOKUP_TYPE_CODE = 'DB0038'
                                      AND VV.LOOKUP_VALUE_CODE = CC.COMP_KIND_CODE
                                      AND CC.DLR_CUST_NO = CUST.DLR_CUST_NO)
                               END) AS ADDRESS,  /*职业未取到*/
                               F_DB_GETLOOKVALUE('DB0009', X.BUY_USER_ID, '') AS BUY_USER_NAME, /*购车用途Y*/
                               TO_CHAR(X.CREATED_DATE, 'YYYY-MM-DD') as CREATED_DATE, /*建立时间Y*/
                               TO_CHAR(X.LAST_UPDATED_DATE, 'YYYY-MM-DD') as LAST_UPDATED_DATE, /*修改时间Y*/
                               TO_CHAR(C.FIRST_IN_HOSTSTOCK_DATE, 'YYYY-MM-DD HH24:MI:SS') as FIRST_IN_HOSTSTOCK_DATE /*PV入库时间*/,
                               X.FIRST_GATHERING_DATE, /*订货时间Y*/
                               DECODE(M.DEL_TYPE,
                                      '0',
                                      TO_CHAR(M.DELIVERY_DATE, 'YYYY-MM-DD'),
                                      '33',
                                      (SELECT TO_CHAR(Q.DELIVERY_DATE, 'YYYY-MM-DD')
                                         FROM T_VE_BU_DELIVER_FEAT_REPORT Q
                                        WHERE Q.VIN = M.VIN
                                          AND Q.ORDER_CODE = M.ORDER_CODE
                                          AND Q.DEL_TYPE = '0'
                                          AND ROWNUM = 1),
                                      '') AS DELIVERY_DATE, /*交车时间*/
                               CASE
                                 WHEN M.FEAT_TYPE = '4' THEN
                                  TO_CHAR(M.DELIVERY_DATE, 'YYYY-MM-DD')
                                 ELSE
                                  ''
                               END AS RETRUN_DATE /*销退时间*/,
                               TO_CHAR(C.FIRST_IN_DLRSTOCK_DATE, 'YYYY-MM-DD HH24:MI:SS') as FIRST_IN_DLRSTOCK_DATE, /*专营店验收入库时间Y*/
                                TO_CHAR(NVL(X.ASSIGN_DATE,C.ASSIGN_DATE),'YYYY-MM-DD') AS ASSIGN_DATE /*配车时间*/,
                               /*邮政编码Y*/
                               CASE
                                 WHEN (SELECT CA.ADDR
                                         FROM T_MDM_DLR_CUST_ADDR CA
                                        WHERE CA.DLR_CUST_NO = CUST.DLR_CUST_NO
                                          AND ROWNUM = 1
                                          AND CA.IS_ENABLE = '1') IS NULL THEN
                                  ''
                                 ELSE
                                  SUBSTR((SELECT CA.ADDR
                                           FROM T_MDM_DLR_CUST_ADDR CA
                                          WHERE CA.DLR_CUST_NO = CUST.DLR_CUST_NO
                                            AND ROWNUM = 1
                                            AND CA.IS_ENABLE = '1'),
                                         0,
                                         3) || '*****'
                               END AS ADDR_NAME, /*地址Y*/
                               (SELECT CA.ADDR_ZIP
                                  FROM T_MDM_DLR_CUST_ADDR CA
                                 WHERE CA.DLR_CUST_NO = CUST.DLR_CUST_NO
                                   AND ROWNUM = 1
                                   AND CA.IS_ENABLE = '1') AS ADDR_ZIP, /*邮政编码Y*/
                                          CASE
                                 WHEN CUST.PHONE IS NULL THEN
                                  ''
                                 ELSE
                                  REPLACE(CUST.PHONE, SUBSTR(CUST.PHONE, 4, 4), '****')
                               END MOBILE, /*联系电话Y*/
                               CASE
                                 WHEN CUST.PHONE IS NULL THEN
                                  ''
                                 ELSE
                                  REPLACE(CUST.PHONE, SUBSTR(CUST.PHONE, 4, 4), '****')
                               END PHONE, /*联系电话Y*/
                              G.DLR_SHORT_NAME AS DLR_NAME /*专营店简称*/,
       CASE
         WHEN D.PARENT_DLR_ID IS NULL THEN
          ''
         WHEN D.PARENT_DLR_ID = D.DLR_ID THEN
          ''
         ELSE
          D.DLR_SHORT_NAME
       END SDLR_SHORT_NAME,
                               (SELECT OE.EMP_CODE
                                  FROM T_MDM_ORG_EMPLOYEE OE
                                 WHERE OE.EMP_ID = X.CA_EMP_ID
                                   AND ROWNUM = 1) AS YEZHU_NO, /*业代代号*/
                               (SELECT OE.EMP_NAME
                                  FROM T_MDM_ORG_EMPLOYEE OE
                                 WHERE OE.EMP_ID = X.CA_EMP_ID
                                   AND ROWNUM = 1) AS YEZHU_NAME, /*业代代称*/
                               '' AS BAOXIANKA_TYPE_NAME, /*保险卡类型*/
                               CASE
                                 WHEN M.DEL_TYPE = '33' THEN
                                  TO_CHAR(M.DELIVERY_DATE, 'YYYY-MM-DD')
                                 ELSE
                                  ''
                               END AS PUR_DELIVERY_DATE /*预交车时间*/,
                               '' AS BD_NO, /*电子保单号*/
                               '' AS BX_NO, /*保险卡号*/
                               '' AS BX_START_TIME, /*保险卡生效时间*/
                               '' AS BX_END_TIME, /*保险卡结束时间*/
                               F_DB_GETLOOKVALUE('VE0112', X.SALE_CHANNELS_ID, '') SALE_CHANNELS_NAME,
                               F_DB_GETLOOKVALUE('VE0117', X.BUY_TYPE_ID, '') AS BUY_TYPE_NAME, /*付款方式Y*/
                               F_DB_GETLOOKVALUE('VE0026', X.SALE_TYPE_ID, '') AS SALE_TYPE_NAME, /*订单类型Y*/
                               X.CONTRACT_PRICE, /*最终用户价Y*/
                               X.FACT_PRICE, /*实际成交价Y*/
                               '' AS REMARK /*备注*/
                          FROM V_VE_BU_DELIVER_FEAT_REPORT M,
                               V_VE_BASE_CARTYPECONFIG_MV A,
                               T_MDM_DLR_CAR B,
                               T_MDM_DLR_CAR_STORE C,
                               T_MDM_ORG_DLR D,
                               T_MDM_CAR_COLOR E,
                               T_MDM_CAR_INCOLOR F,
                               T_MDM_ORG_DLR G,
                               (SELECT SM.SALE_ORDER_CODE,
                                       SD.VIN,
                                       SD.SALE_ORDER_D_ID,
                                       SD.SUB_SALE_ORDER_CODE,
                                       SM.BUY_USER_ID,
                                       SM.CREATED_DATE,
                                       SD.LAST_UPDATED_DATE,
                                       SD.FIRST_GATHERING_DATE,
                                       SD.ASSIGN_DATE,
                                       SM.CA_EMP_ID,
                                       SM.SALE_CHANNELS_ID,
                                       SM.BUY_TYPE_ID,
                                       SM.SALE_TYPE_ID,
                                       SD.CONTRACT_PRICE,
                                       SD.FACT_PRICE,
                                       SM.BUY_CUST_ID,
                                       SD.PRE_DELIVER_DATE,
                                       SD.CAR_CUST_ID
                                  FROM T_VE_BU_SALE_ORDER SM, T_VE_BU_SALE_ORDER_D SD
                                 WHERE SM.SALE_ORDER_ID = SD.SALE_ORDER_ID) X,
                               T_MDM_DLR_CUST_INFO CUST
                         WHERE M.CAR_CONFIG_ID = A.CAR_CONFIG_ID
                           AND M.VIN = B.VIN
                           AND M.VIN = C.VIN
                           AND M.DLR_ID = D.DLR_ID
                           AND M.CAR_COLOR_ID = E.CAR_COLOR_ID
                           AND M.CAR_INCOLOR_ID = F.CAR_INCOLOR_ID
                           AND DECODE(D.PARENT_DLR_ID, '', D.DLR_ID, D.PARENT_DLR_ID) = G.DLR_ID
                           AND M.ORDER_CODE = X.SALE_ORDER_CODE(+)
                           AND M.VIN = X.VIN(+)
                           AND X.CAR_CUST_ID = CUST.DLR_CUST_NO(+)");



            // The test needs both the key and a non-empty value, so a key with an empty value adds
            // no condition. The same key also narrows the NOT EXISTS subquery further down, so the
            // two brand conditions must stay in step.
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !dicParam["CAR_BRAND_CODE"].IsNullOrEmpty())
            {
                // Filters on M's brand code, bound as VarChar through @CAR_BRAND_CODE, rather than
                // on the configuration view A.
                parser.Sql("CAR_BRAND_CODE", " AND M.CAR_BRAND_CODE=@CAR_BRAND_CODE", DbDataType.VarChar);
            }


            //VIN
            if (dicParam.ContainsKey("VIN") && !dicParam["VIN"].IsNullOrEmpty())
            {

                // SplitQueryConditionUseLike builds the VIN condition from the raw input string on
                // column M.VIN. The returned text is appended as it is, with no named parameter
                // registered, unlike the brand filter above.
                parser.Sql(dicParam["VIN"].ToString().SplitQueryConditionUseLike("M.VIN"));
            }


            //客户名称

            if (dicParam.ContainsKey("CUST_NAME") && !dicParam["CUST_NAME"].IsNullOrEmpty())
            {
                // Substring match on the owner's name. Because CUST is outer-joined, giving a name
                // also drops rows with no matched customer: LIKE against a null name is never
                // true.
                parser.Sql("CUST_NAME", "  AND CUST.CUST_NAME LIKE '%' || @CUST_NAME || '%'", DbDataType.VarChar);
            }

            





            //经销商ID
            if (dicParam.ContainsKey("DLR_ID") && !dicParam["DLR_ID"].IsNullOrEmpty())
            {

                // The condition is built on G.DLR_ID, the dealer reached through D.PARENT_DLR_ID,
                // not on M.DLR_ID. Records of a dealer that has a parent therefore match on the
                // parent's id. The value string and the number 600 go to GetQueryConditionUseOr
                // unchanged, and its text is appended as it is.
                parser.Sql(dicParam["DLR_ID"].ToString().GetQueryConditionUseOr("G.DLR_ID", 600));
            }

            //车型配置编码

            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !dicParam["CAR_CONFIG_ID"].IsNullOrEmpty())
            {
                // Same OR-style condition as the dealer filter, but on M's configuration id, so it
                // selects the records themselves rather than A's catalogue rows.
                parser.Sql(dicParam["CAR_CONFIG_ID"].ToString().GetQueryConditionUseOr("M.CAR_CONFIG_ID", 600));

            }


            

            //车辆颜色

            if (dicParam.ContainsKey("CAR_COLOR_ID") && !dicParam["CAR_COLOR_ID"].IsNullOrEmpty())
            {
                // Exterior colour filter on M.CAR_COLOR_ID, built and appended in the same way as
                // the configuration filter.
                parser.Sql(dicParam["CAR_COLOR_ID"].ToString().GetQueryConditionUseOr("M.CAR_COLOR_ID", 600));

            }

            //车辆内饰颜色

            if (dicParam.ContainsKey("CAR_INCOLOR_ID") && !dicParam["CAR_INCOLOR_ID"].IsNullOrEmpty())
            {
                // Interior colour filter on M.CAR_INCOLOR_ID, built and appended in the same way
                // as the configuration filter.
                parser.Sql(dicParam["CAR_INCOLOR_ID"].ToString().GetQueryConditionUseOr("M.CAR_INCOLOR_ID", 600));

            }




            // 交车时间
            if (dicParam.ContainsKey("START_DATE") && !dicParam["START_DATE"].IsNullOrEmpty())
            {
                // Lower bound, inclusive from midnight of the given day. The value is trimmed and
                // read with the 'YYYY-MM-DD' mask, and Oracle raises an error when the statement
                // runs if the text does not fit that mask.
                parser.Sql("START_DATE", " AND M.DELIVERY_DATE >=  TO_DATE(TRIM(@START_DATE),'YYYY-MM-DD')", DbDataType.VarChar);
            }

            // Like the start date, this only applies when a non-empty END_DATE is supplied. With
            // neither date supplied, the report has no delivery-date limit at all.
            if (dicParam.ContainsKey("END_DATE") && !dicParam["END_DATE"].IsNullOrEmpty())
            {
                // Adding one day and using strict less-than keeps the whole end day. For an end
                // day D, a delivery at 23:59:59 on D is included and one at midnight starting D+1
                // is not.
                parser.Sql("END_DATE", " AND M.DELIVERY_DATE <  TO_DATE(TRIM(@END_DATE),'YYYY-MM-DD') + 1", DbDataType.VarChar);
            }

            // Only the presence of NOT_GY counts, whatever its value, even an empty one. Without
            // it, configurations whose SUPPLY_STATUS is PR or TR are left out.
            if (!dicParam.ContainsKey("NOT_GY"))
            {
                // Applies to the catalogue row A joined through M.CAR_CONFIG_ID. A row whose
                // SUPPLY_STATUS is null is also left out, because NOT IN is not true for null.
                parser.Sql("  AND A.SUPPLY_STATUS NOT IN ('PR','TR')");
            }


            // Presence of IS_STOP, with any value, keeps records whose configuration is disabled.
            // By default only configurations with IS_ENABLE '1' are reported.
            if (!dicParam.ContainsKey("IS_STOP"))
            {
                parser.Sql("  AND  A.IS_ENABLE='1' ");
            }

            // Presence of IS_XT, with any value, turns off the counterpart exclusion below, so
            // both sides of a delivery-and-return order are listed.
            if (!dicParam.ContainsKey("IS_XT"))
            {
                // Opens a correlated subquery on the same view that stays open on purpose. The
                // brand and date conditions below are appended inside it, and the last call closes
                // the parenthesis, so no other fragment may go between these calls. The match is
                // on ORDER_CODE only, not on VIN.
                parser.Sql(@"  AND NOT EXISTS 
                                  (SELECT 1 FROM V_VE_BU_DELIVER_FEAT_REPORT W  
                                    WHERE W.ORDER_CODE = M.ORDER_CODE");


                // The brand is applied to W as well, so only counterpart rows of the requested
                // brand can exclude a record. This binds the same @CAR_BRAND_CODE name a second
                // time.
                if (dicParam.ContainsKey("CAR_BRAND_CODE") && !dicParam["CAR_BRAND_CODE"].IsNullOrEmpty())
                {
                    // Same placeholder and type as the outer brand filter, so W's brand test uses
                    // the value that also filters M.
                    parser.Sql("CAR_BRAND_CODE", " AND W.CAR_BRAND_CODE=@CAR_BRAND_CODE", DbDataType.VarChar);
                }

                // Restricts counterpart rows to the same delivery window as M, so a counterpart
                // dated outside the requested range does not hide a record inside it.
                if (dicParam.ContainsKey("START_DATE") && !dicParam["START_DATE"].IsNullOrEmpty())
                {
                    // Same inclusive lower bound as the outer filter, applied to W's delivery
                    // date.
                    parser.Sql("START_DATE", " AND W.DELIVERY_DATE >=  TO_DATE(TRIM(@START_DATE),'YYYY-MM-DD')", DbDataType.VarChar);
                }

                // Upper bound for W, kept in step with the outer END_DATE filter.
                if (dicParam.ContainsKey("END_DATE") && !dicParam["END_DATE"].IsNullOrEmpty())
                {
                    // Same day-plus-one exclusive bound as for M, applied to W's delivery date.
                    parser.Sql("END_DATE", " AND W.DELIVERY_DATE <  TO_DATE(TRIM(@END_DATE),'YYYY-MM-DD') + 1", DbDataType.VarChar);
                }

                // Closes the subquery. DECODE looks for DELIVERY_QTY '1' when M is a return
                // (FEAT_TYPE '4') and '-1' for any other FEAT_TYPE, including null. Example: an
                // order has a row with FEAT_TYPE '1' and quantity 1, and a row with FEAT_TYPE '4'
                // and quantity -1, both in the window. The first finds the -1 row and the second
                // finds the 1 row, so neither is reported.
                parser.Sql("   AND W.DELIVERY_QTY = DECODE(M.FEAT_TYPE,'4','1','-1')) ");
            }


            //按业务类型过滤
            if (dicParam.ContainsKey("BUSINESS_TYPE") && !dicParam["BUSINESS_TYPE"].IsNullOrEmpty())
            {
                // The value is compared as an exact string. "1" keeps everything except returns,
                // "2" keeps only returns, and any other value adds no condition.
                if (dicParam["BUSINESS_TYPE"].ToString() == "1")
                {
                    // NVL counts a null FEAT_TYPE as '0', so records without a type are kept as
                    // non-returns rather than lost to the null comparison.
                    parser.Sql("  AND NVL(M.FEAT_TYPE,'0') <> '4'");
                }
                else if (dicParam["BUSINESS_TYPE"].ToString() == "2")
                {
                    // Only FEAT_TYPE '4' passes here, and rows with a null type are excluded.
                    parser.Sql("  AND NVL(M.FEAT_TYPE,'0') = '4'");
                }
            }

            // Must be the last fragment, because every filter above is an AND clause in the WHERE
            // clause and would be invalid after ORDER BY. Rows sort by brand, then A's series,
            // base series, model and configuration order numbers, then VIN.
            parser.Sql(@"
 ORDER BY A.CAR_BRAND_CODE,
          A.SERIES_ORDER_NO,
          A.BASE_SERIES_ORDER_NO,
          A.SMALL_CAR_TYPE_ORDER_NO,
          A.CAR_CONFIG_ORDER_NO,
          M.VIN ");

            // QueryPage is called here with string values, so the object-valued dictionary is
            // converted first. How each value is rendered is up to ToStringDict.
            IDictionary<string, string> stringParam = dicParam.ToStringDict();
            // The whole converted dictionary is passed, flag keys such as NOT_GY included, and
            // QueryPage's result is returned unchanged.
            return parser.QueryPage(stringParam);
        }


        /// <summary>
        /// Runs the same report as Query, with the same filter keys, flags and ordering, but calls
        /// parser.Query on the unconverted dictionary instead of QueryPage. The result is put under
        /// the single key DT_RESULT of a new dictionary. The statement differs from Query's only in
        /// how SALE_CHANNELS_NAME is produced.
        /// </summary>
        public IDictionary<string, object> Querydaochu(IDictionary<string, object> dicParam)
        {



            // A fresh parser per call, so fragments from an earlier call never carry over.
            var parser = new SqlQueryParser();

            // SALE_CHANNELS_NAME is a DECODE here instead of the VE0112 lookup. Channel ids '4',
            // '5' and '7' get one label, and every other value gets the default label, including
            // the null id of a row with no matched order. In both statements the phone's
            // characters four to seven are replaced with ****, so 13812345678 becomes 138****5678.
            // The address keeps its first three characters followed by five asterisks.
            parser.Sql(@"SELECT X.SALE_ORDER_D_ID,
                              X.PRE_DELIVER_DATE,
                               A.CAR_BRAND_CODE,
                               A.CAR_BRAND_CN /*品牌*/,
                               A.CAR_SERIES_CN || '/' || A.CAR_SERIES_CODE CAR_SERIES_CNCODE /*车系*/,
                               A.BASE_CAR_SERIES_CN || '/' || A.BASE_SERIES_CODE BASE_SERIES_CNCODE /*基准车系*/,
                               A.SMALL_CAR_TYPE_CN /*车型*/,
                               A.CAR_CONFIG_CODE /*18位码*/,
                               E.CAR_COLOR_NAME || '/' || E.CAR_COLOR_CODE CAR_COLOR_NAMECODE /*颜色*/,
                               F.CAR_INCOLOR_NAME || '/' || F.CAR_INCOLOR_CODE CAR_INCOLOR_NAMECODE /*内饰颜色*/,
                               M.VIN, /*VIN码*/
                               DECODE(M.FEAT_TYPE,
                                      '1',
                                      '业绩交车',
                                      '2',
                                      '业绩交车',
                                      '4',
                                      '业绩销退') AS FEAT_TYPE_NAME, /*业绩类型*/
                               '附件下载' INVOICE_FILE, /*发票附件 未取到*/
                               (SELECT SI.INVOICE_NO
                                  FROM T_FI_BU_CAR_SALE_INVOICE SI
                                 WHERE SI.SUB_SALE_ORDER_CODE = X.SUB_SALE_ORDER_CODE
                                   AND SI.IS_ENABLE = '1'
                                   AND SI.INVOICE_STATE = '1'
                                   AND ROWNUM = 1) AS INVOICE_NO, /*发票号Y*/
                               B.ENGINE_NO, /*发动机号*/
                               B.QUALIFIED_CERT_NO, /*合格证号*/
                               B.CAR_LICENSE_NO /*车牌号*/,
                                 case
                                 when CUST.cust_class_code = '0' then
                                  (select PERSON_ID
                                     from t_mdm_dlr_cust_person N
                                    where N.DLR_CUST_NO = CUST.DLR_CUST_NO
                                      AND ROWNUM = 1)
                                 else
                                  (select COMP_ID
                                     from t_mdm_dlr_cust_comp P
                                    where P.DLR_CUST_NO = CUST.DLR_CUST_NO)
                               end as CUST_NO, /*车主代号*/
                               CUST.CUST_NAME, /*车主Y*/
                               CUST.GENDER_CODE,
                               F_DB_GETLOOKVALUE('DB0022', CUST.GENDER_CODE, '') AS GENDER_NAME, /*性别Y*/
                               TO_CHAR(CUST.BIRTH_DATE, 'YYYY-MM-DD') AS BIRTH_DATE, /*出生日期Y*/
                                  (CASE
                                 WHEN CUST.CUST_CLASS_CODE = '0' THEN
                                  ''
                                 ELSE
                                  (SELECT VV.LOOKUP_VALUE_NAME
                                     FROM T_MDM_DLR_CUST_COMP CC, T_CYVATRA_LOOKUP_VALUE VV
                                    WHERE VV.LOOKUP_TYPE_CODE = 'DB0038'
                                      AND VV.LOOKUP_VALUE_CODE = CC.COMP_KIND_CODE
                                      AND CC.DLR_CUST_NO = CUST.DLR_CUST_NO)
                               END) AS ADDRESS,  /*职业未取到*/
                               F_DB_GETLOOKVALUE('DB0009', X.BUY_USER_ID, '') AS BUY_USER_NAME, /*购车用途Y*/
                               TO_CHAR(X.CREATED_DATE, 'YYYY-MM-DD') as CREATED_DATE, /*建立时间Y*/
                               TO_CHAR(X.LAST_UPDATED_DATE, 'YYYY-MM-DD') as LAST_UPDATED_DATE, /*修改时间Y*/
                               TO_CHAR(C.FIRST_IN_HOSTSTOCK_DATE, 'YYYY-MM-DD HH24:MI:SS') as FIRST_IN_HOSTSTOCK_DATE /*PV入库时间*/,
                               X.FIRST_GATHERING_DATE, /*订货时间Y*/
                               DECODE(M.DEL_TYPE,
                                      '0',
                                      TO_CHAR(M.DELIVERY_DATE, 'YYYY-MM-DD'),
                                      '33',
                                      (SELECT TO_CHAR(Q.DELIVERY_DATE, 'YYYY-MM-DD')
                                         FROM T_VE_BU_DELIVER_FEAT_REPORT Q
                                        WHERE Q.VIN = M.VIN
                                          AND Q.ORDER_CODE = M.ORDER_CODE
                                          AND Q.DEL_TYPE = '0'
                                          AND ROWNUM = 1),
                                      '') AS DELIVERY_DATE, /*交车时间*/
                               CASE
                                 WHEN M.FEAT_TYPE = '4' THEN
                                  TO_CHAR(M.DELIVERY_DATE, 'YYYY-MM-DD')
                                 ELSE
                                  ''
                               END AS RETRUN_DATE /*销退时间*/,
                               TO_CHAR(C.FIRST_IN_DLRSTOCK_DATE, 'YYYY-MM-DD HH24:MI:SS') as FIRST_IN_DLRSTOCK_DATE, /*专营店验收入库时间Y*/
                                TO_CHAR(NVL(X.ASSIGN_DATE,C.ASSIGN_DATE),'YYYY-MM-DD') AS ASSIGN_DATE /*配车时间*/,
                               /*邮政编码Y*/
                               CASE
                                 WHEN (SELECT CA.ADDR
                                         FROM T_MDM_DLR_CUST_ADDR CA
                                        WHERE CA.DLR_CUST_NO = CUST.DLR_CUST_NO
                                          AND ROWNUM = 1
                                          AND CA.IS_ENABLE = '1') IS NULL THEN
                                  ''
                                 ELSE
                                  SUBSTR((SELECT CA.ADDR
                                           FROM T_MDM_DLR_CUST_ADDR CA
                                          WHERE CA.DLR_CUST_NO = CUST.DLR_CUST_NO
                                            AND ROWNUM = 1
                                            AND CA.IS_ENABLE = '1'),
                                         0,
                                         3) || '*****'
                               END AS ADDR_NAME, /*地址Y*/
                               (SELECT CA.ADDR_ZIP
                                  FROM T_MDM_DLR_CUST_ADDR CA
                                 WHERE CA.DLR_CUST_NO = CUST.DLR_CUST_NO
                                   AND ROWNUM = 1
                                   AND CA.IS_ENABLE = '1') AS ADDR_ZIP, /*邮政编码Y*/
                                          CASE
                                 WHEN CUST.PHONE IS NULL THEN
                                  ''
                                 ELSE
                                  REPLACE(CUST.PHONE, SUBSTR(CUST.PHONE, 4, 4), '****')
                               END MOBILE, /*联系电话Y*/
                               CASE
                                 WHEN CUST.PHONE IS NULL THEN
                                  ''
                                 ELSE
                                  REPLACE(CUST.PHONE, SUBSTR(CUST.PHONE, 4, 4), '****')
                               END PHONE, /*联系电话Y*/
                               G.DLR_SHORT_NAME AS DLR_NAME /*专营店简称*/,
       CASE
         WHEN D.PARENT_DLR_ID IS NULL THEN
          ''
         WHEN D.PARENT_DLR_ID = D.DLR_ID THEN
          ''
         ELSE
          D.DLR_SHORT_NAME
       END SDLR_SHORT_NAME,
                               (SELECT OE.EMP_CODE
                                  FROM T_MDM_ORG_EMPLOYEE OE
                                 WHERE OE.EMP_ID = X.CA_EMP_ID
                                   AND ROWNUM = 1) AS YEZHU_NO, /*业代代号*/
                               (SELECT OE.EMP_NAME
                                  FROM T_MDM_ORG_EMPLOYEE OE
                                 WHERE OE.EMP_ID = X.CA_EMP_ID
                                   AND ROWNUM = 1) AS YEZHU_NAME, /*业代代称*/
                               '' AS BAOXIANKA_TYPE_NAME, /*保险卡类型*/
                               CASE
                                 WHEN M.DEL_TYPE = '33' THEN
                                  TO_CHAR(M.DELIVERY_DATE, 'YYYY-MM-DD')
                                 ELSE
                                  ''
                               END AS PUR_DELIVERY_DATE /*预交车时间*/,
                               '' AS BD_NO, /*电子保单号*/
                               '' AS BX_NO, /*保险卡号*/
                               '' AS BX_START_TIME, /*保险卡生效时间*/
                               '' AS BX_END_TIME, /*保险卡结束时间*/
                                  DECODE(
       X.SALE_CHANNELS_ID,'4','直营二级网点','5','直营二级网点','7','直营二级网点','本店展厅') SALE_CHANNELS_NAME,
                               F_DB_GETLOOKVALUE('VE0117', X.BUY_TYPE_ID, '') AS BUY_TYPE_NAME, /*付款方式Y*/
                               F_DB_GETLOOKVALUE('VE0026', X.SALE_TYPE_ID, '') AS SALE_TYPE_NAME, /*订单类型Y*/
                               X.CONTRACT_PRICE, /*最终用户价Y*/
                               X.FACT_PRICE, /*实际成交价Y*/
                               '' AS REMARK /*备注*/
                          FROM V_VE_BU_DELIVER_FEAT_REPORT M,
                               V_VE_BASE_CARTYPECONFIG_MV A,
                               T_MDM_DLR_CAR B,
                               T_MDM_DLR_CAR_STORE C,
                               T_MDM_ORG_DLR D,
                               T_MDM_CAR_COLOR E,
                               T_MDM_CAR_INCOLOR F,
                               T_MDM_ORG_DLR G,
                               (SELECT SM.SALE_ORDER_CODE,
                                       SD.VIN,
                                       SD.SALE_ORDER_D_ID,
                                       SD.SUB_SALE_ORDER_CODE,
                                       SM.BUY_USER_ID,
                                       SM.CREATED_DATE,
                                       SD.LAST_UPDATED_DATE,
                                       SD.FIRST_GATHERING_DATE,
                                       SD.ASSIGN_DATE,
                                       SM.CA_EMP_ID,
                                       SM.SALE_CHANNELS_ID,
                                       SM.BUY_TYPE_ID,
                                       SM.SALE_TYPE_ID,
                                       SD.CONTRACT_PRICE,
                                       SD.FACT_PRICE,
                                       SM.BUY_CUST_ID,
                                       SD.PRE_DELIVER_DATE,
                                       SD.CAR_CUST_ID
                                  FROM T_VE_BU_SALE_ORDER SM, T_VE_BU_SALE_ORDER_D SD
                                 WHERE SM.SALE_ORDER_ID = SD.SALE_ORDER_ID) X,
                               T_MDM_DLR_CUST_INFO CUST
                         WHERE M.CAR_CONFIG_ID = A.CAR_CONFIG_ID
                           AND M.VIN = B.VIN
                           AND M.VIN = C.VIN
                           AND M.DLR_ID = D.DLR_ID
                           AND M.CAR_COLOR_ID = E.CAR_COLOR_ID
                           AND M.CAR_INCOLOR_ID = F.CAR_INCOLOR_ID
                           AND DECODE(D.PARENT_DLR_ID, '', D.DLR_ID, D.PARENT_DLR_ID) = G.DLR_ID
                           AND M.ORDER_CODE = X.SALE_ORDER_CODE(+)
                           AND M.VIN = X.VIN(+)
                           AND X.CAR_CUST_ID = CUST.DLR_CUST_NO(+)");



            // Brand filter on M. As in Query, it is paired with the brand condition inside the NOT
            // EXISTS block below.
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !dicParam["CAR_BRAND_CODE"].IsNullOrEmpty())
            {
                // Bound through @CAR_BRAND_CODE, whose value comes from the raw dictionary passed
                // at the end of this method.
                parser.Sql("CAR_BRAND_CODE", " AND M.CAR_BRAND_CODE=@CAR_BRAND_CODE", DbDataType.VarChar);
            }


            //VIN
            if (dicParam.ContainsKey("VIN") && !dicParam["VIN"].IsNullOrEmpty())
            {

                // The VIN condition text is appended as it is, built from the input string on
                // column M.VIN.
                parser.Sql(dicParam["VIN"].ToString().SplitQueryConditionUseLike("M.VIN"));
            }


            //客户名称

            if (dicParam.ContainsKey("CUST_NAME") && !dicParam["CUST_NAME"].IsNullOrEmpty())
            {
                // Needs a matched customer row, so records without an order customer drop out
                // whenever a name is given.
                parser.Sql("CUST_NAME", "  AND CUST.CUST_NAME LIKE '%' || @CUST_NAME || '%'", DbDataType.VarChar);
            }






            //经销商ID
            if (dicParam.ContainsKey("DLR_ID") && !dicParam["DLR_ID"].IsNullOrEmpty())
            {

                // Matches G, the dealer resolved through PARENT_DLR_ID, so a child dealer's
                // records are found under its parent's id.
                parser.Sql(dicParam["DLR_ID"].ToString().GetQueryConditionUseOr("G.DLR_ID", 600));
            }

            //车型配置编码

            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !dicParam["CAR_CONFIG_ID"].IsNullOrEmpty())
            {
                // Configuration filter on M.CAR_CONFIG_ID, using the same OR-condition helper and
                // argument as the dealer filter.
                parser.Sql(dicParam["CAR_CONFIG_ID"].ToString().GetQueryConditionUseOr("M.CAR_CONFIG_ID", 600));

            }




            //车辆颜色

            if (dicParam.ContainsKey("CAR_COLOR_ID") && !dicParam["CAR_COLOR_ID"].IsNullOrEmpty())
            {
                // Exterior colour filter on M.CAR_COLOR_ID.
                parser.Sql(dicParam["CAR_COLOR_ID"].ToString().GetQueryConditionUseOr("M.CAR_COLOR_ID", 600));

            }

            //车辆内饰颜色

            if (dicParam.ContainsKey("CAR_INCOLOR_ID") && !dicParam["CAR_INCOLOR_ID"].IsNullOrEmpty())
            {
                // Interior colour filter on M.CAR_INCOLOR_ID.
                parser.Sql(dicParam["CAR_INCOLOR_ID"].ToString().GetQueryConditionUseOr("M.CAR_INCOLOR_ID", 600));

            }




            // 交车时间
            if (dicParam.ContainsKey("START_DATE") && !dicParam["START_DATE"].IsNullOrEmpty())
            {
                // Inclusive lower bound on M's delivery date from midnight of the trimmed
                // 'YYYY-MM-DD' value.
                parser.Sql("START_DATE", " AND M.DELIVERY_DATE >=  TO_DATE(TRIM(@START_DATE),'YYYY-MM-DD')", DbDataType.VarChar);
            }

            // Like the start date, this applies only when a non-empty value is given.
            if (dicParam.ContainsKey("END_DATE") && !dicParam["END_DATE"].IsNullOrEmpty())
            {
                // Adding one day with strict less-than keeps every time on the end day itself.
                parser.Sql("END_DATE", " AND M.DELIVERY_DATE <  TO_DATE(TRIM(@END_DATE),'YYYY-MM-DD') + 1 ", DbDataType.VarChar);
            }

            // The key's presence alone switches off the PR/TR supply-status exclusion.
            if (!dicParam.ContainsKey("NOT_GY"))
            {
                // Also leaves out configurations with a null SUPPLY_STATUS, because NOT IN is not
                // true for null.
                parser.Sql("  AND A.SUPPLY_STATUS NOT IN ('PR','TR')");
            }


            // The key's presence alone keeps disabled configurations in the export.
            if (!dicParam.ContainsKey("IS_STOP"))
            {
                // Default: only configurations whose IS_ENABLE is '1'.
                parser.Sql("  AND  A.IS_ENABLE='1' ");
            }

            // The key's presence alone skips the counterpart exclusion, so paired delivery and
            // return rows both appear.
            if (!dicParam.ContainsKey("IS_XT"))
            {
                // Starts the unclosed subquery. The conditions appended next belong inside it
                // until the closing call below.
                parser.Sql(@"  AND NOT EXISTS 
                                  (SELECT 1 FROM V_VE_BU_DELIVER_FEAT_REPORT W  
                                    WHERE W.ORDER_CODE = M.ORDER_CODE");


                // Keeps W's brand in step with M's, so counterparts of another brand do not
                // exclude a record.
                if (dicParam.ContainsKey("CAR_BRAND_CODE") && !dicParam["CAR_BRAND_CODE"].IsNullOrEmpty())
                {
                    // Reuses the @CAR_BRAND_CODE name inside the subquery.
                    parser.Sql("CAR_BRAND_CODE", " AND W.CAR_BRAND_CODE=@CAR_BRAND_CODE", DbDataType.VarChar);
                }

                // Applies the same window start to counterpart rows.
                if (dicParam.ContainsKey("START_DATE") && !dicParam["START_DATE"].IsNullOrEmpty())
                {
                    // Inclusive lower bound on W's delivery date.
                    parser.Sql("START_DATE", " AND W.DELIVERY_DATE >=  TO_DATE(TRIM(@START_DATE),'YYYY-MM-DD')", DbDataType.VarChar);
                }

                // Applies the same window end to counterpart rows.
                if (dicParam.ContainsKey("END_DATE") && !dicParam["END_DATE"].IsNullOrEmpty())
                {
                    // Exclusive next-day bound on W's delivery date.
                    parser.Sql("END_DATE", " AND W.DELIVERY_DATE <  TO_DATE(TRIM(@END_DATE),'YYYY-MM-DD') + 1", DbDataType.VarChar);
                }

                // Closes the subquery. A return looks for a quantity of 1 on its order, and any
                // other record, including one with a null type, looks for -1.
                parser.Sql("   AND W.DELIVERY_QTY = DECODE(M.FEAT_TYPE,'4','1','-1')) ");
            }


            //按业务类型过滤
            if (dicParam.ContainsKey("BUSINESS_TYPE") && !dicParam["BUSINESS_TYPE"].IsNullOrEmpty())
            {
                // Exact string comparison. "1" drops returns and "2" keeps only returns.
                if (dicParam["BUSINESS_TYPE"].ToString() == "1")
                {
                    // A null FEAT_TYPE counts as '0' and so stays in the non-return set.
                    parser.Sql("  AND NVL(M.FEAT_TYPE,'0') <> '4'");
                }
                else if (dicParam["BUSINESS_TYPE"].ToString() == "2")
                {
                    // Only returns pass, and rows with a null type are excluded.
                    parser.Sql("  AND NVL(M.FEAT_TYPE,'0') = '4'");
                }
            }

            // Appended after every filter so the WHERE clause is complete. Uses the same catalogue
            // and VIN ordering as Query.
            parser.Sql(@"
 ORDER BY A.CAR_BRAND_CODE,
          A.SERIES_ORDER_NO,
          A.BASE_SERIES_ORDER_NO,
          A.SMALL_CAR_TYPE_ORDER_NO,
          A.CAR_CONFIG_ORDER_NO,
          M.VIN ");
            // The caller receives a dictionary rather than the raw query result, with the rows at
            // a single key.
            var dir = new Dictionary<string, object>();
            // The object-valued dictionary goes to parser.Query without conversion, flag keys
            // included.
            dir["DT_RESULT"] = parser.Query(dicParam);
            // The only entry is DT_RESULT, holding whatever parser.Query returned.
            return dir;

        }
    }
}
