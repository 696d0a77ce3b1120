/*
 * Serves dealer-side sale-order work around vehicle delivery and dispatch. It checks that a
 * contract has an invoice before delivery and copies one order line's vehicle and customer data
 * into T_IFS_VE_NEW_VEHICLE. It lists undelivered orders whose pre-delivery date plus a configured
 * number of days has been reached, and queries vehicles for dispatch from the dealer store, the
 * vehicle store and purchase-order lines. Day limits come from system parameters read through
 * DSysInfoConfigure and from per-dealer, per-brand settings read through DCarDeliveryDaySet.
 * Queries are built per call with a fresh SqlQueryParser: fixed SQL text plus filter fragments
 * keyed to entries of dicParam.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Common;
using System.Data;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Common;
using EVRILIO.DataAccess.Vehicle.BaseData;
using EVRILIO.Tools.DataHandle;


namespace EVRILIO.DataAccess.Vehicle.Bill
{
    public partial class DSaleOrder
    {
        /// <summary>
        /// Either returns true or throws; it never returns false. The transaction and
        /// SALE_ORDER_D_ID, SUB_SALE_ORDER_CODE and DLR_ID in dicParam are required, but the
        /// invoice lookup itself filters only on the sub-order code and the dealer.
        /// </summary>
        public bool CheckSaleOrderInvoiceState(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            if (tran == null)
                throw new DataAccessException("数据库事务不能为空");
            if (dicParam == null)
                throw new DataAccessException("参数dicParam不能为空");
            // A missing key and an empty value are both rejected here with the same message.
            if (!dicParam.ContainsKey("SALE_ORDER_D_ID") || string.IsNullOrEmpty(dicParam["SALE_ORDER_D_ID"]))
            {
                throw new DataAccessException("参数SALE_ORDER_D_ID不能为空");
            }
            //判断数据库事务
            if (tran == null)
                throw new DataAccessException("数据库事务不能为空");
            if (dicParam == null)
                throw new DataAccessException("参数dicParam不能为空");
            //检查是否传入所需参数,没传入则抛出异常
            DictionaryCheck.CheckStringNoEmpty(dicParam, "SUB_SALE_ORDER_CODE");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "DLR_ID");

            SqlQueryParser queryParser = new SqlQueryParser();
            // Only enabled invoice rows are read; the keyed fragments below bind
            // @SUB_SALE_ORDER_CODE and @DLR_ID from dicParam.
            queryParser.Sql(@"SELECT INVOICE_STATE
                          FROM T_FI_BU_CAR_SALE_INVOICE
                          WHERE 1=1
                        ");
            queryParser.Sql(@"   AND IS_ENABLE = '1'");
            queryParser.Sql("SUB_SALE_ORDER_CODE", " AND SUB_SALE_ORDER_CODE = @SUB_SALE_ORDER_CODE");
            queryParser.Sql("DLR_ID", "   AND DLR_ID = @DLR_ID");
            // The query is given null rather than tran, so the transaction passed in is not handed
            // to this read.
            DataTable saleOrderDt = queryParser.Query(dicParam, null);
            // Having no enabled invoice row raises the same error as an invoice whose state is
            // "0".
            if (saleOrderDt == null || saleOrderDt.Rows.Count < 1)
            {
                throw new DataAccessException("合同未开发票不能交车！");
            }
            else
            {
                // Only the first row is checked, and with no ORDER BY the row that decides is not
                // fixed when several match. Only "0" blocks delivery: a DBNull state turns into ""
                // through ToString and passes, as does any other value, such as "1".
                if (saleOrderDt.Rows[0]["INVOICE_STATE"].ToString() == "0")
                {
                    throw new DataAccessException("合同未开发票不能交车！");
                }
            }
            return true;
        }

        /// <summary>
        /// 根据订单明细ID将客户信息插入表
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int AddIFS_VE_NEW_VEHICLE(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // INSERT ... SELECT copies one sale-order line into the interface table, with STATE
            // and SEND_FLAG set to '0' and both timestamps set to SYSDATE. The header,
            // customer-info and dealer joins are inner joins, so all three must match. Product,
            // delivery, address and agent joins are outer joins and leave their columns null when
            // they do not match. CAROUTDATE falls back to SYSDATE when there is no delivery date.
            // Orders with SALE_TYPE_ID '3' are skipped. One row is inserted per joined
            // combination, so two delivery or agent rows for the line give two inserts.
            int row = SqlQueryParser.Update(@"INSERT INTO T_IFS_VE_NEW_VEHICLE
                    (
                    VIN,
                    CUSTOMER_CODE,
                    DLR_CODE,
                    V_CARSERIES_CODE,
                    V_CARSERIES_DESC,
                    V_CARTYPE_CODE,
                    V_CARTYPE_DESC,
                    CAR_COLOR_CODE,
                    CAROUTDATE,
                    CARUSE,
                    LAST_CHECK_DATE,
                    ACCDATE,
                    FIST_MAINTAIN_DAY,
                    CAR_NO,
                    CUST_CLASS_CODE,
                    CUST_NAME,
                    SHORT_NAME,
                    LINK_PERSON_NAME,
                    CERT_TYPE,
                    CERT_NO,
                    GENDER_CODE,
                    MOBILE,
                    HOME_PHONE_FIRSTSECT,
                    HOME_PHONE,
                    OFFICE_PHONE_FIRSTSECT,
                    OFFICE_PHONE,
                    PHONE,
                    EMAIL,
                    ZIP,
                    ADDR_PROVINCE,
                    ADDR_CITY,
                    ADDR_COUNTY,
                    ADDR_STREET,
                    ADDR,
                    HOBBY,
                    BIRTH_DATE,
                    JOB_CODE,
                    STATE,
                    SEND_FLAG,
                    INSERT_DATE,
                    CREATED_DATE,
                    CREATOR,
                    REMARK,
                    SALEORDERNO
                    )

                    SELECT
                    OD.Vin,
                    OM.CUST_INTENT_ID,
                    DLR.DLR_CODE,
                    PRO.CAR_SERIES_CODE, 
                    PRO.CAR_SERIES_NAME,
                    PRO.SMALL_CAR_TYPE_CODE,
                    PRO.SMALL_CAR_TYPE_CN,
                    PRO.CAR_COLOR_NAME,
                    nvl(DEL.Delivery_Date,SYSDATE),
                    OM.Buy_User_Id,
                    NULL,
                    DEL.Pre_Delivery_Date,
                    NULL,
                    AG.Car_License,
                        CI.CUST_CLASS_CODE,
                    CI.Cust_Full_Name,
                    CI.Cust_Name,
                    NULL, 
                    CI.Cred_Type_Name,
                    CI.Cred_No,
                    CI.Gender_Code,
                    CI.Phone,
                    NULL,
                    NULL,
                    NULL,
                    NULL,
                    CI.Phone,
                    NULL,
                    NULL,
nvl(H.ADDR_PROVINCE,''),
nvl(H.ADDR_CITY,''),
nvl(H.ADDR_COUNTY,''),
nvl(H.ADDR_STREET,''),
                    NULL,
                    NULL,
                    CI.Birth_Date,
                    NULL,
                    '0',
                    '0',
                    SYSDATE,
                    SYSDATE,
                    OM.Ca_Emp_Id,
                    NULL, 
                    OM.Sale_Order_Code 
                        FROM t_ve_bu_sale_order OM
                    INNER JOIN t_ve_bu_sale_order_d OD
                    ON OM.SALE_ORDER_ID=OD.SALE_ORDER_ID
                    INNER JOIN t_mdm_dlr_cust_info CI
                    ON OM.BUY_CUST_ID=CI.DLR_CUST_NO
                    INNER JOIN t_mdm_org_dlr DLR
					ON OM.Dlr_Id=DLR.DLR_ID 
                    LEFT JOIN T_MDM_DLR_CUST_ADDR H ON CI.DLR_CUST_NO = H.DLR_CUST_NO
                                                                         AND H.IS_ENABLE = '1'
                                                                         AND ((CI.CUST_CLASS_CODE = '0' AND
                                                                             H.ADDR_TYPE_CODE = '01') OR
                                                                             (CI.CUST_CLASS_CODE = '1' AND
                                                                             H.ADDR_TYPE_CODE = '11'))

                    left JOIN t_ve_bu_delivery_order DEL
                    ON DEL.Sale_Order_d_Id=OD.SALE_ORDER_D_ID 
                    LEFT JOIN v_ve_oem_product PRO
                    ON OD.Car_Config_Id=PRO.CAR_CONFIG_ID
                    AND OD.Car_Brand_Code=PRO.CAR_BRAND_CODE 
                    AND OD.Car_Color_Id=PRO.CAR_COLOR_ID
                    AND OD.Car_Incolor_Id=PRO.CAR_INCOLOR_ID 
                    LEFT JOIN t_ve_bu_sale_order_agent AG
                    ON AG.SALE_ORDER_D_ID=OD.SALE_ORDER_D_ID
                    WHERE OD.SALE_ORDER_D_ID=@SALE_ORDER_D_ID and OM.SALE_TYPE_ID<>'3'
                    ", dicParam, tran, "SALE_ORDER_D_ID");
            // The count of inserted rows is returned as is. A result of 0 means the line is
            // missing, has sale type '3' or lacks a required joined row; the method does not throw
            // for that.
            return row;
        }

        /// <summary>
        /// 验证是否超过预交车后的交车时间判断
        /// </summary>
        /// <param name="DLR_ID">专营店ID</param>
        /// <returns></returns>
        public DataTable CheckPreDeliveryLimitDelivery(string DLR_ID)
        {
            // A fresh dictionary carries only the parameter code for the config lookup, and a null
            // second argument is passed instead of a transaction.
            IDictionary<string, string> dicParam = new Dictionary<string, string>();
            dicParam["PARAMETER_CODE"] = "SYS_VE_PV_00089";
            DataTable resultDt = DSysInfoConfigure.QuerySysInfoByCode(dicParam, null);
            // A missing config row stops the check instead of falling back to a default day count.
            if (resultDt == null || resultDt.Rows.Count < 1)
            {
                throw new DataAccessException("未设置预交车之后的交车期限设置！");
            }
            // The value is pasted into the SQL as a day count added to a date, so it must be
            // numeric text for the Oracle date arithmetic to parse.
            string PARAMETER_VALUE = resultDt.Rows[0]["PARAMETER_VALUE"].ToString();
            SqlQueryParser queryParser = new SqlQueryParser();
            // Lists contract code, sales consultant name and line id for the dealer's delivery
            // orders still at DELIVERY_STATUS '0' whose pre-delivery date plus N days is on or
            // before today. Both sides become 'yyyy-mm-dd' strings, so the time of day is dropped,
            // and string order matches date order. With N = 3, an order pre-delivered on day D
            // appears from day D+3 on. Apostrophes in DLR_ID are doubled to stay inside the
            // literal, and null becomes an empty literal.
            queryParser.Sql(@"SELECT D.SALE_CONTRACT_CODE,E.EMP_NAME,T.SALE_ORDER_D_ID
                        FROM T_VE_BU_DELIVERY_ORDER T
                         INNER JOIN T_VE_BU_SALE_ORDER_D D
                         ON T.SALE_ORDER_D_ID=D.SALE_ORDER_D_ID
                         INNER JOIN T_VE_BU_SALE_ORDER M
                         ON D.SALE_ORDER_ID=M.SALE_ORDER_ID
                         INNER JOIN T_MDM_ORG_EMPLOYEE E
                         ON M.CA_EMP_ID=E.EMP_ID 
                    WHERE 1=1
                    AND T.DLR_ID='" + (DLR_ID ?? "").Replace("'", "''") + @"'
                    AND T.DELIVERY_STATUS='0'
                    AND TO_char(t.pre_delivery_date+" + PARAMETER_VALUE + @",'yyyy-mm-dd')<=TO_char(SYSDATE,'yyyy-mm-dd')");
            // All values are already inlined in the SQL text, so an empty dictionary is passed.
            DataTable dt = queryParser.Query(new Dictionary<string, string>(), null);
            return dt;
        }

        /// <summary>
        /// 验证是否超过预交车后的交车时间判断(根据板信息设置)
        /// </summary>
        /// <param name="dlr_id">专营店ID</param>
        /// <param name="car_brand_code">品牌编码</param>
        /// <returns></returns>
        public DataTable CheckPreDeliveryLimitDeliveryDay(string dlr_id, string car_brand_code)
        {
            // The brand-specific parameter SYS_VE_PV_00093 acts as a switch. Only when it reads
            // "1" is the day count taken from the dealer's delivery-day setting for that brand.
            IDictionary<string, string> dicParam = new Dictionary<string, string>();
            string sysparam = "";
            string param = "";
            dicParam["PARAMETER_CODE"] = "SYS_VE_PV_00093";
            dicParam["CAR_BRAND_CODE"] = car_brand_code;
            DataTable resultDt = DSysInfoConfigure.QuerySysInfoByCode(dicParam, null);
            // A missing switch row throws, while a present row with any value other than "1" skips
            // the check.
            if (resultDt != null && resultDt.Rows != null && resultDt.Rows.Count > 0)
            {
                sysparam = resultDt.Rows[0]["PARAMETER_VALUE"].ToString();
            }
            else
                throw new DataAccessException("未设置预交车之后的预交车转交车期限设置开关！");
            SqlQueryParser queryParser = new SqlQueryParser();
            // When the switch is off, the returned DataTable has no columns, so callers must not
            // read columns from it by name.
            if (sysparam == "1")
            {
                // The dictionary is cleared so that PARAMETER_CODE is not sent to the day-setting
                // query. The dealer id is passed under the key DLR_ID_LIST.
                dicParam.Clear();
                dicParam["CAR_BRAND_CODE"] = car_brand_code;
                dicParam["DLR_ID_LIST"] = dlr_id;
                dicParam["IS_ENABLE"] = "1";
                DCarDeliveryDaySet delivery_dao = new DCarDeliveryDaySet();
                DataTable deliveryday_dt = delivery_dao.QueryCarDeliveryDaySetNotPage(null, dicParam);
                if (deliveryday_dt.Rows.Count > 0)
                {
                    // Only the first setting row's DELIVERY_NUM is used. It is spliced into the
                    // SQL below, so it must be numeric text.
                    param = deliveryday_dt.Rows[0]["DELIVERY_NUM"].ToString();
                }
                else
                {
                    throw new DataAccessException("没找到该专营店对应品牌下的预交车转交车期限设置");
                }
                // Same query and date rule as CheckPreDeliveryLimitDelivery, but N comes from
                // DELIVERY_NUM. For example, DELIVERY_NUM 5 lists orders pre-delivered five or
                // more calendar days before today.
                queryParser.Sql(@"SELECT D.SALE_CONTRACT_CODE,E.EMP_NAME,T.SALE_ORDER_D_ID
                        FROM T_VE_BU_DELIVERY_ORDER T
                         INNER JOIN T_VE_BU_SALE_ORDER_D D
                         ON T.SALE_ORDER_D_ID=D.SALE_ORDER_D_ID
                         INNER JOIN T_VE_BU_SALE_ORDER M
                         ON D.SALE_ORDER_ID=M.SALE_ORDER_ID
                         INNER JOIN T_MDM_ORG_EMPLOYEE E
                         ON M.CA_EMP_ID=E.EMP_ID 
                    WHERE 1=1
                    AND T.DLR_ID='" + (dlr_id ?? "").Replace("'", "''") + @"'
                    AND T.DELIVERY_STATUS='0'
                    AND TO_char(t.pre_delivery_date+" + param + ",'yyyy-mm-dd')<=TO_char(SYSDATE,'yyyy-mm-dd')");
                DataTable dt = queryParser.Query(new Dictionary<string, string>(), null);
                return dt;
            }
            else return new DataTable();
        }

        /// <summary>
        /// 系统里判断超预交车转交车期限天数
        /// </summary>
        /// <param name="dlr_id"></param>
        /// <param name="car_brand_code_list"></param>
        /// <returns></returns>
        public DataTable GetPreDeliveryLimitDeliveryDay(string dlr_id, string car_brand_code_list)
        {
            // Builds a CAR_BRAND_CODE/DAYS table for a comma-separated brand list. Brands are
            // looked up one at a time, and a brand with no day-setting row is left out instead of
            // raising an error. A null list throws on Split.
            IDictionary<string, string> dicParam = new Dictionary<string, string>();
            string sysparam = "";
            DataTable return_dt = new DataTable();
            return_dt.Columns.Add("CAR_BRAND_CODE");
            return_dt.Columns.Add("DAYS");
            // Brands may arrive in quoted SQL form; for example "'A','B'" splits into 'A' and 'B',
            // which become A and B once quotes are removed below.
            foreach (string car_brand_code in car_brand_code_list.Split(','))
            {
                // PARAMETER_CODE is set again on each pass because the dictionary may have been
                // cleared for the previous brand's day-setting lookup.
                dicParam["PARAMETER_CODE"] = "SYS_VE_PV_00093";
                dicParam["CAR_BRAND_CODE"] = car_brand_code.Replace("'", "");
                DataTable resultDt = DSysInfoConfigure.QuerySysInfoByCode(dicParam, null);
                if (resultDt != null && resultDt.Rows != null && resultDt.Rows.Count > 0)
                {
                    sysparam = resultDt.Rows[0]["PARAMETER_VALUE"].ToString();
                }
                // Brands whose switch is not "1" get no row in the result.
                if (sysparam == "1")
                {
                    dicParam.Clear();
                    dicParam["CAR_BRAND_CODE"] = car_brand_code.Replace("'", "");
                    dicParam["DLR_ID_LIST"] = dlr_id;
                    dicParam["IS_ENABLE"] = "1";
                    DCarDeliveryDaySet delivery_dao = new DCarDeliveryDaySet();
                    DataTable deliveryday_dt = delivery_dao.QueryCarDeliveryDaySetNotPage(null, dicParam);
                    if (deliveryday_dt.Rows.Count > 0)
                    {
                        // DAYS is stored as the DELIVERY_NUM text; the added columns have no
                        // declared type.
                        return_dt.Rows.Add(car_brand_code.Replace("'", ""), deliveryday_dt.Rows[0]["DELIVERY_NUM"].ToString());
                    }
                }
            }
            return return_dt;
        }
        #region 整车发车用到的方法
        /// <summary>
        /// 库存查询
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryStoreCar(IDictionary<string, string> dicParam)
        {
            // Lists enabled dealer-store cars with MOVE_STATE 'PM910' that are not discarded and
            // have quality and limit states of 0 or null. The order-line subquery is left-joined,
            // but the following inner joins to employee and product use its columns, so only cars
            // with an enabled order line, a known sales consultant and an enabled product row are
            // returned. ASSIGN_STATE is shown as text, with a null state counted as not assigned.
            SqlQueryParser queryParser = new SqlQueryParser();
            queryParser.Sql(@"SELECT C.VIN, /*VIN*/
                                C.CAR_ID, /*CAR_ID*/
                                OO.CUST_NAME, /*客户姓名*/
                                OO.SALE_ORDER_CODE, /*订单编号*/
                                CI.CAR_CONFIG_CODE, /*CAR_CONFIG_CODE*/
                                CI.CAR_SERIES_CODE, /*车系编号*/
                                CI.CAR_SERIES_NAME, /*车系名*/
                                CC.ENGINE_NO,/*发动机app端需要发动机号*/ 
                                CI.CAR_COLOR_NAME, /*车色*/
                                CI.CAR_INCOLOR_NAME, /*内色*/
                                CI.CAR_CONFIG_ID, /*车配置ID*/
                                CI.CAR_COLOR_ID, /*车色ID*/
                                CI.CAR_INCOLOR_ID, /*内色ID*/
                                CI.CAR_BRAND_CODE, /*品牌编码*/
                                OO.PRE_DELIVER_DATE, /*预交车日期*/
                                OO.FACT_PRICE, /*价格*/
                                OO.RECEIVED_DESPOIST, /*订金*/
                                OO.SALE_ORDER_DATE, /*下单日期*/
                                OO.ASSIGN_EMP_NO, /*配车员*/
                                OO.ASSIGN_DATE, /*配车日期*/
                                OO.SALE_ORDER_STATE, /*订单状态*/
                                OO.PRODUCE_DATE, /*生产日期*/
                                D.EMP_NAME, /*销售顾问*/
                                C.UPDATE_CONTROL_ID,
                               DECODE(NVL(OO.ASSIGN_STATE,'0'),'0','未配车','已配车')  ASSIGN_STATE /*配车状态*/
                           FROM T_MDM_DLR_CAR_STORE C
                           LEFT JOIN T_MDM_DLR_CAR CC ON C.VIN=CC.VIN    /*发动机app端需要发动机号*/ 
                           LEFT JOIN (SELECT OD.UPDATE_CONTROL_ID UPDATE_CONTROL_ID_DETAIL,
                                             OD.SALE_ORDER_D_ID,
                                             O.CA_EMP_ID,
                                             O.SALE_ORDER_ID,
                                             O.SALE_ORDER_CODE,
                                             CU.DLR_CUST_NO,
                                             OD.VIN,
                                             OD.CAR_ID,
                                             OD.CAR_CONFIG_ID,
                                             OD.CAR_COLOR_ID,
                                             OD.CAR_INCOLOR_ID,
                                             CU.CUST_NAME,
                                             OD.PRE_DELIVER_DATE,
                                             OD.FACT_PRICE,
                                             OD.RECEIVED_DESPOIST,
                                             O.SALE_ORDER_DATE,
                                             OD.ASSIGN_EMP_NO,
                                             OD.ASSIGN_DATE,
                                             OD.SALE_ORDER_STATE,
                                             O.DLR_ID,
                                             CC.PRODUCE_DATE,
                                             ctr.assign_state
                                        FROM T_VE_BU_SALE_ORDER_D OD
                                       inner join t_mdm_dlr_car_store ctr
                                          on ctr.car_id = OD.Car_Id
                                        JOIN T_VE_BU_SALE_ORDER O
                                          ON OD.SALE_ORDER_ID = O.SALE_ORDER_ID
                                        JOIN T_MDM_DLR_CUST_INFO CU
                                          ON CU.DLR_CUST_NO = O.BUY_CUST_ID
                                            INNER JOIN T_MDM_DLR_CAR CC
                                        ON CTR.VIN=CC.VIN 
                                       WHERE OD.IS_ENABLE = '1'
                                         AND O.IS_ENABLE = '1'
                                         order by cc.produce_date
                                         ) OO
                             ON OO.VIN = C.VIN
                           inner JOIN T_MDM_ORG_EMPLOYEE D
                             ON OO.CA_EMP_ID = D.EMP_ID
                           inner JOIN V_VE_OEM_PRODUCT CI
                             ON OO.CAR_CONFIG_ID = CI.CAR_CONFIG_ID
                            AND OO.CAR_COLOR_ID = CI.CAR_COLOR_ID
                            AND OO.CAR_INCOLOR_ID=CI.CAR_INCOLOR_ID 
                         and CI.IS_ENABLE='1' 
                          WHERE C.IS_ENABLE = '1'
                            AND C.MOVE_STATE = 'PM910'
                            AND C.DISCARD_TYPE IS NULL
                            AND (C.DLR_QUALITY_STATE = 0 OR C.DLR_QUALITY_STATE IS NULL)
                            AND (C.DLR_LIMIT_STATE = 0 OR C.DLR_LIMIT_STATE IS NULL)
                        ");
            // Each keyed fragment is bound to the dicParam entry of the same name. CAR_SERIES_NAME
            // goes through Like instead of Sql.
            queryParser.Sql("DLR_ID", "   AND C.DLR_ID = @DLR_ID/*专营店ID*/");
            queryParser.Like("CAR_SERIES_NAME", "   AND CI.CAR_SERIES_NAME LIKE @CAR_SERIES_NAME/*车系名*/");
            queryParser.Sql("CAR_COLOR_ID", "   AND CI.CAR_COLOR_ID IN (@CAR_COLOR_ID)/*车色ID*/");
            queryParser.Sql("CAR_INCOLOR_ID", "   AND CI.CAR_INCOLOR_ID IN (@CAR_INCOLOR_ID)/*内色ID*/");
            queryParser.Sql("CAR_CONFIG_CODE", " AND CI.CAR_CONFIG_CODE=@CAR_CONFIG_CODE");
            queryParser.Sql("VIN", " AND C.VIN=@VIN");
            // A car passes only when C.ASSIGN_STATE is null and IS_ASSIGN equals '1'. An IS_ASSIGN
            // of "0" makes the condition false for every row, so the result is empty, not the
            // assigned cars.
            queryParser.Sql("IS_ASSIGN", "   AND (C.ASSIGN_STATE IS NULL AND '1' = @IS_ASSIGN)/*只显示未分配的*/");
            DataTable dt = queryParser.Query(dicParam, null);
            return dt;
        }

        /// <summary>
        /// 在途查询
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryStoreCarYp(IDictionary<string, string> dicParam)
        {
            // Lists enabled t_ve_dlr_car_store rows with MOVE_STATE 'PM910', joined on VIN to the
            // dealer car, the dealer car-store row and the produce view. Both stores'
            // update-control ids are returned. The warehouse name comes from a per-row subquery.
            SqlQueryParser queryParser = new SqlQueryParser();
            queryParser.Sql(@"select /* LEADING(C S) NO_MERGE(P) */ S.Vin,
          C.Car_Config_Code,
        f_mdm_get_carbrand_by_code(C.CAR_BRAND_CODE) CAR_BRAND_CN,
            c.car_config_id,
         P.CAR_SERIES_NAME,
       P.CAR_COLOR_NAME,
       P.CAR_INCOLOR_NAME,
       C.Produce_Date,
       DECODE(NVL(S.ASSIGN_STATE, '0'), '0', '未配车', '已配车') ASSIGN_STATE /*配车状态*/,
       P.CAR_SALE_PRICE,
       S.Update_Control_Id ,
       Cs.UPDATE_CONTROL_ID UPDATE_CONTRAOL_ID_STORE,
      ( select car_house_name from T_VE_DB_CAR_STOCK_HOUSE t where t.CAR_STOCK_HOUSE_ID= S.CAR_STOCK_HOUSE_ID) CAR_HOUSE_NAME ,/*仓库*/
       c.car_id,
       c.car_brand_code,
       c.car_color_id,
       c.car_incolor_id,
       p.SMALL_CAR_TYPE_CODE
       from t_ve_dlr_car_store S
       inner join t_mdm_dlr_car C on S.Vin = C.Vin
       inner join t_mdm_dlr_car_store cs on cs.vin=c.vin
        inner join v_ve_produce P on C.Car_Config_Id = P.CAR_CONFIG_ID
                          and C.Car_Color_Id = P.CAR_COLOR_ID
                          and C.Car_Incolor_Id = P.CAR_INCOLOR_ID ");
            // The fragment is appended before the WHERE text, so it extends the ON clause of the
            // v_ve_produce join. With DLR_ID given, product rows are those of the given dealer's
            // parent, or of the dealer itself when it has no parent. Without it, each stock row is
            // matched to its own dealer's parent.
            if (dicParam.ContainsKey("DLR_ID"))
            {
                queryParser.Sql("DLR_ID", " and P.DLR_ID = (select nvl(parent_dlr_id, dlr_id) dlr_id from t_mdm_org_dlr where dlr_id=@DLR_ID) ");
            }
            else
            {
                queryParser.Sql(" and P.DLR_ID = (select nvl(od.parent_dlr_id, od.dlr_id) dlr_id from t_mdm_org_dlr od where od.dlr_id=s.DLR_ID) ");
            }
            // This WHERE text must come after all join fragments, or the ON condition above would
            // end up in the wrong clause.
            queryParser.Sql(@" where  S.Is_Enable=1 
                   AND S.MOVE_STATE='PM910' ");
            // DLR_ID is used a second time to keep only the stock rows of that dealer.
            queryParser.Sql("DLR_ID", "   AND S.Dlr_Id = @DLR_ID/*专营店ID*/");
            // Color and interior-color conditions are added only for non-empty values and are
            // built by StringHelper.GetQueryConditionUseOr from the raw value and the column name.
            if (dicParam.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID"].ToString()))
            {
                queryParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_COLOR_ID"].ToString(), "C.CAR_COLOR_ID ", 600));
            }
            if (dicParam.ContainsKey("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"].ToString()))
            {
                queryParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_INCOLOR_ID"].ToString(), "C.CAR_INCOLOR_ID ", 600));
            }
            queryParser.Sql("CAR_CONFIG_CODE", " AND C.CAR_CONFIG_CODE=@CAR_CONFIG_CODE");
            // A value shorter than 17 characters is a fragment search; for example "12345" becomes
            // LIKE '%12345%'. A value of 17 or more characters must match exactly.
            if (dicParam.ContainsKey("VIN") && !string.IsNullOrEmpty(dicParam["VIN"]))
            {
                if (dicParam["VIN"].Length < 17)
                    queryParser.Sql("VIN", " AND C.VIN LIKE '%' || @VIN || '%'");
                else
                    queryParser.Sql("VIN", " AND C.VIN=@VIN");
            }
            // A null ASSIGN_STATE counts as '0', so passing "0" also returns cars that never had a
            // state set.
            queryParser.Sql("ASSIGN_STATE", " AND NVL(S.ASSIGN_STATE,'0')=@ASSIGN_STATE");
            queryParser.Sql("CAR_BRAND_CODE", " AND C.CAR_BRAND_CODE=@CAR_BRAND_CODE");
            DataTable dt = queryParser.Query(dicParam, null);
            return dt;
        }

        /// <summary>
        /// 车辆采购单查询
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryPurCar(IDictionary<string, string> dicParam)
        {
            // Lists purchase-order lines with PUR_STATUS 700 or 800 from enabled orders. The store
            // row is left-joined, but the WHERE clause needs CS.IS_ENABLE = '1' and one of the
            // listed move states, so lines without a matching store row are dropped.
            // Configuration, color and interior color come from outer joins and may be null.
            SqlQueryParser queryParser = new SqlQueryParser();
            queryParser.Sql(@"SELECT OD.VIN, /*VIN*/
       OD.CAR_ID,
       V.CAR_CONFIG_CODE, /*CAR_CONFIG_CODE*/
       col.CAR_COLOR_NAME, /*车色*/
       ci.CAR_INCOLOR_NAME, /*内色*/
       v.CAR_SERIES_CODE, /*车系编码*/
       v.car_series_cncode CAR_SERIES_NAME, /*车系名*/
       CC.ENGINE_NO, /*发动机app端需要发动机号*/
       v.CAR_CONFIG_ID, /*车配置ID*/
       col.CAR_COLOR_ID, /*车色ID*/
       ci.CAR_INCOLOR_ID, /*内色ID*/
       v.CAR_BRAND_CODE, /*品牌编码*/
       f_mdm_get_carbrand_by_code(v.car_brand_code) CAR_BRAND_CN,
       OD.DRI_NAME, /*司机*/
       DECODE(NVL(CS.ASSIGN_STATE, '0'), '0', '未配车', '已配车') ASSIGN_STATE, /*配车状态*/
       OD.DRIMOBILE, /*司机手机*/
       OD.CAR_PRODUCT_PRICE, /*产品价格*/
       OD.PRE_PUR_STATUS, /*预计到达时间*/
       CS.UPDATE_CONTROL_ID,
       cs.update_control_id UPDATE_CONTROL_ID_MDMCAR,
       v.small_car_type_code
  FROM T_VE_BU_PUR_ORDER_D OD
  LEFT JOIN T_MDM_DLR_CAR CC ON OD.VIN = CC.VIN /*app端需要发动机号*/
 INNER JOIN T_VE_BU_PUR_ORDER O ON O.PUR_ORDER_ID = OD.PUR_ORDER_ID
  left join v_ve_base_cartypeconfig_mv v on v.car_config_id=od.car_config_id
  left join t_mdm_car_color col on col.car_color_id = od.car_color_id
  left join t_mdm_car_incolor ci on ci.car_incolor_id = od.car_incolor_id
  left join t_mdm_dlr_car_store cs on cs.vin= od.vin
 WHERE 1 = 1
   AND O.IS_ENABLE = '1'
   AND CS.IS_ENABLE = '1'
   AND OD.PUR_STATUS IN ('700', '800')
   AND CS.MOVE_STATE IN ('PL040', 'PL041', 'PL042', 'PM700', 'PM800', 'HS001', 'HS082', 'PR009')
                        ");
            queryParser.Sql("DLR_ID", "   AND od.DLR_ID = @DLR_ID /*专营店ID*/");
            // The Like filter uses the CAR_SERIES_NAME key but tests V.CAR_SERIES_CN, while the
            // returned CAR_SERIES_NAME column comes from car_series_cncode.
            queryParser.Like("CAR_SERIES_NAME", "   AND V.CAR_SERIES_CN LIKE @CAR_SERIES_NAME /*车系名*/");
            if (dicParam.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID"].ToString()))
            {
                queryParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_COLOR_ID"].ToString(), "COL.CAR_COLOR_ID ", 600));
            }
            if (dicParam.ContainsKey("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"].ToString()))
            {
                queryParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_INCOLOR_ID"].ToString(), "CI.CAR_INCOLOR_ID ", 600));
            }
            // Passes only unassigned cars (null or '0'), and only when IS_ASSIGN is '1'; any other
            // given value returns no rows.
            queryParser.Sql("IS_ASSIGN", "   AND (NVL(CS.ASSIGN_STATE, '0') = '0' AND '1' = @IS_ASSIGN) /*只显示未分配的*/");
            queryParser.Sql("CAR_CONFIG_CODE", "   AND V.CAR_CONFIG_CODE = @CAR_CONFIG_CODE /*18位码*/");
            queryParser.Sql("DRI_NAME", "   AND OD.DRI_NAME = @DRI_NAME /*司机名*/");
            // Same VIN rule as the store query: a value under 17 characters is searched with LIKE
            // on both sides, and a longer one is matched exactly.
            if (dicParam.ContainsKey("VIN") && !string.IsNullOrEmpty(dicParam["VIN"]))
            {
                if (dicParam["VIN"].Length < 17)
                    queryParser.Sql("VIN", " AND OD.VIN LIKE '%' || @VIN || '%'");
                else
                    queryParser.Sql("VIN", " AND OD.VIN = @VIN");
            }
            // The brand is tested on the left-joined dealer car row, so lines with no
            // T_MDM_DLR_CAR row drop out whenever a brand is given.
            queryParser.Sql("CAR_BRAND_CODE", " AND cC.CAR_BRAND_CODE=@CAR_BRAND_CODE");

            // The result is returned directly; a null second argument is passed to Query instead
            // of a transaction, as in the other reads here.
            return queryParser.Query(dicParam, null);
        }
        #endregion
    }
}
