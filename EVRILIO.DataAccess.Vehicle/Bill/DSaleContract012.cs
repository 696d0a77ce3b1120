/*
 * Serves a sale-contract flow whose orders carry SALE_TYPE_ID '5'. Lookup queries find a dealer
 * and its default stock house, a product's configuration and color ids with its price, a dealer's
 * sales managers and employees, and an existing customer number. Insert methods add customer info,
 * phone, address and intent rows, then an order header and its detail line, all through the
 * caller's DbTransaction. Rows are linked only by the key values the caller passes in: child
 * customer rows and the order's BUY_CUST_ID take DLR_CUST_NO, and the detail takes the header's
 * SALE_ORDER_ID. Query012Contract pages over these orders, joined back to customer, configuration
 * and colors.
 */
#region using

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using EVRILIO.DataAccess.Common;
using EVRILIO.Tools;
using EVRILIO.DataAccess;

#endregion using

namespace EVRILIO.DataAccess.Vehicle.Bill
{
    /// <summary>
    /// 建议保有客户
    /// </summary>
    public class DSaleContract012
    {
        /// <summary>
        /// 查询dlrid
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable GetDlrID(IDictionary<string, object> dicParam)
        {
            // The LEFT JOIN keeps dealers that have no enabled default stock house and returns
            // null answer_code and car_house_name for them. A dealer with several enabled default
            // houses returns one row per house.
            SqlQueryParser sqlQueryParser = new SqlQueryParser();

            sqlQueryParser.Sql(
              @"select t.answer_code, t.car_house_name, d.dlr_id, d.dlr_code
              from t_mdm_org_dlr d
              left join t_ve_db_car_stock_house t on t.dlr_id = d.dlr_id and t.is_default_addr = '1'
               and t.is_enable = '1'
             where 1=1
               and d.is_enable = '1'");

            // Dealers are matched on the exact short name, so a short name shared by two dealers
            // gives more than one row.
            sqlQueryParser.Sql(
                "DLR_SHORT_NAME",
                " and d.dlr_short_name=@DLR_SHORT_NAME",
                DbDataType.VarChar);
            DataTable dt = sqlQueryParser.Query(dicParam);
            return dt;
        }

        /// <summary>
        /// 查询车辆信息
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryCarInfo(IDictionary<string, object> dicParam)
        {
            SqlQueryParser sqlQueryParser = new SqlQueryParser();
            // Only enabled products are read, and NVL turns a missing NET_SALE_PRICE into 0, so
            // callers never get a null price from this column.
            sqlQueryParser.Sql(@"SELECT CAR_CONFIG_ID, CAR_COLOR_ID, CAR_INCOLOR_ID, SMALL_CAR_TYPE_CODE, 
                        CAR_COLOR_NAME, CAR_BRAND_CODE, NVL(NET_SALE_PRICE,0) NET_SALE_PRICE
                        FROM V_VE_PRODUCE P
                        WHERE 1=1
                        AND P.IS_ENABLE='1'
                        ");
            // Configuration, exterior color and interior color are matched by code, and the ids
            // returned are the values the detail insert stores in CAR_CONFIG_ID, CAR_COLOR_ID and
            // CAR_INCOLOR_ID.
            sqlQueryParser.Sql(
                "CAR_CONFIG_CODE",
                "AND P.CAR_CONFIG_CODE=@CAR_CONFIG_CODE",
                DbDataType.VarChar);
            sqlQueryParser.Sql(
               "CAR_COLOR_CODE",
               "AND P.CAR_COLOR_CODE=@CAR_COLOR_CODE",
               DbDataType.VarChar);
            sqlQueryParser.Sql(
                "CAR_INCOLOR_CODE",
                "AND P.CAR_INCOLOR_CODE=@CAR_INCOLOR_CODE",
                DbDataType.VarChar);
            // The PARENT_DLR_ID key of dicParam is compared to the view's DLR_ID column, not to a
            // column of the same name.
            sqlQueryParser.Sql(
               "PARENT_DLR_ID",
               "AND P.DLR_ID=@PARENT_DLR_ID",
               DbDataType.VarChar);
            return sqlQueryParser.Query(dicParam);
        }



        /// <summary>
        /// Returns name and id of the employees who hold the sales-manager station, optionally
        /// limited to one dealer by DLR_ID.
        /// </summary>
        public DataTable GetSaleManager(IDictionary<string, object> dicParam)
        {
            SqlQueryParser sqlQueryParser = new SqlQueryParser();
            // Employees qualify through their station. The subquery takes enabled dealer stations
            // (IS_DLR_STATION '1') whose name equals the literal station name, so a station stored
            // under any other name is not matched.
            sqlQueryParser.Sql(@"SELECT EMP_NAME, EMP_ID
                          FROM T_MDM_ORG_EMPLOYEE 
                         WHERE IS_ENABLE='1' 
                           AND STATION_ID IN (SELECT STATION_ID
                                                FROM t_mdm_org_station S
                                               WHERE S.IS_ENABLE = '1'
                                                 AND S.STATION_NAME = '销售部经理'
                                                 AND S.IS_DLR_STATION = '1')
                        ");
            sqlQueryParser.Sql(
               "DLR_ID",
               "   AND DLR_ID = @DLR_ID",
               DbDataType.VarChar);
            return sqlQueryParser.Query(dicParam);
        }


        /// <summary>
        /// 查询销售人员
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable GetEmpInfo(IDictionary<string, object> dicParam)
        {
            SqlQueryParser sqlQueryParser = new SqlQueryParser();
            // Unlike GetSaleManager, any enabled employee qualifies, whatever the station.
            sqlQueryParser.Sql(@"SELECT EMP_NAME, EMP_ID
                          FROM T_MDM_ORG_EMPLOYEE 
                         WHERE IS_ENABLE='1' 
                        ");
            sqlQueryParser.Sql(
               "DLR_ID",
               "   AND DLR_ID = @DLR_ID",
               DbDataType.VarChar);
            // EMP_NAME is matched with LIKE rather than equality, using the RightMatch
            // percent-sign style.
            sqlQueryParser.Like(
               "EMP_NAME",
              " AND EMP_NAME LIKE @EMP_NAME",
              PercentSignStyle.RightMatch);
            return sqlQueryParser.Query(dicParam);
        }

        /// <summary>
        /// 新增客户意向
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int AddIntentCust(
          DbTransaction tran,
          IDictionary<string, object> dicParam)
        {
            // Seven keys are required and checked in this order. The first one that is missing or
            // empty throws with its key name, before anything is written.
            if (!dicParam.ContainsKey("INTENT_CUST_NO") ||
                StringHelper.IsNullOrEmpty(dicParam["INTENT_CUST_NO"]))
            {
                throw new Exception("缺少参数INTENT_CUST_NO.");
            }
            if (!dicParam.ContainsKey("DLR_CUST_NO") ||
                StringHelper.IsNullOrEmpty(dicParam["DLR_CUST_NO"]))
            {
                throw new Exception("缺少参数DLR_CUST_NO.");
            }
            if (!dicParam.ContainsKey("CREATOR") ||
                 StringHelper.IsNullOrEmpty(dicParam["CREATOR"]))
            {
                throw new Exception("缺少参数CREATOR.");
            }
            if (!dicParam.ContainsKey("BUY_MODLE_ID") ||
                StringHelper.IsNullOrEmpty(dicParam["BUY_MODLE_ID"]))
            {
                throw new Exception("缺少参数BUY_MODLE_ID.");
            }
            if (!dicParam.ContainsKey("CA_EMP_ID") ||
                StringHelper.IsNullOrEmpty(dicParam["CA_EMP_ID"]))
            {
                throw new Exception("缺少参数CA_EMP_ID.");
            }
            if (!dicParam.ContainsKey("SMALL_CAR_TYPE_CODE") ||
               StringHelper.IsNullOrEmpty(dicParam["SMALL_CAR_TYPE_CODE"]))
            {
                throw new Exception("缺少参数SMALL_CAR_TYPE_CODE.");
            }
            if (!dicParam.ContainsKey("CAR_COLOR_NAME") ||
               StringHelper.IsNullOrEmpty(dicParam["CAR_COLOR_NAME"]))
            {
                throw new Exception("缺少参数CAR_COLOR_NAME.");
            }
            // Several dicParam keys fill columns with other names: BUY_MODLE_ID fills BUY_FORM,
            // SMALL_CAR_TYPE_CODE fills INTENT_CAR_TYPE and CAR_COLOR_NAME fills INTENT_CAR_COLOR.
            // CAR_LICENSE_STATUS, INTENT_LEVEL, INTENT_CUST_TYPE and INTENT_TYPE are fixed
            // literals. CREATOR also fills MODIFIER, and UPDATE_CONTROL_ID gets a fresh SYS_GUID.
            int addCount =

         SqlQueryParser.Update(
                @"INSERT INTO T_MDM_DLR_CUST_INTENT
                  (INTENT_CUST_NO,
                   DLR_CUST_NO,
                   CA_EMP_ID,
                   BUY_FORM,
                   INTENT_CAR_TYPE,
                   CAR_LICENSE_STATUS,
                   INTENT_LEVEL,
                   INTENT_CUST_TYPE,
                   INTENT_TYPE,
                   INTENT_CAR_COLOR,
                   CREATOR,
                   MODIFIER,
                   IS_ENABLE,
                   UPDATE_CONTROL_ID)
                VALUES
                  (@INTENT_CUST_NO,
                   @DLR_CUST_NO,
                   @CA_EMP_ID,
                   @BUY_MODLE_ID,
                   @SMALL_CAR_TYPE_CODE,
                   '4',
                   'O',
                   '4',
                   '1',
                   @CAR_COLOR_NAME,
                   @CREATOR,
                   @CREATOR,
                   '1',
                   SYS_GUID())",
                dicParam,
                tran,
                "INTENT_CUST_NO",
                "DLR_CUST_NO",
                "BUY_MODLE_ID",
                "CA_EMP_ID",
                "SMALL_CAR_TYPE_CODE",
                "CAR_COLOR_NAME",
                "CREATOR");

            // An insert that reports zero rows is raised as ConcurrencyException, so the count is
            // returned only when at least one row was written.
            if (addCount <= 0)
            {
                throw new ConcurrencyException();
            }

            return addCount;
        }

        /// <summary>
        /// 查询客户编号
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public string GetDlrCustNo(
           DbTransaction tran,
           IDictionary<string, object> dicParam)
        {
            // The lookup runs inside tran, so a customer inserted earlier in the same transaction,
            // for example by AddDlrCustInfo, is found before commit.
            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql(@"SELECT CU.DLR_CUST_NO
                        FROM T_MDM_DLR_CUST_INFO CU
                        WHERE 1=1
                        AND CU.IS_ENABLE='1'
                        ");
            // Name, phone and dealer are all exact matches, so a customer stored with a
            // differently formatted phone is not found.
            parser.Sql(
              "CUST_NAME",
              "AND CU.CUST_NAME=@CUST_NAME",
              DbDataType.VarChar);
            parser.Sql(
              "PHONE",
              "AND CU.PHONE=@PHONE",
              DbDataType.VarChar);
            parser.Sql(
               "DLR_ID",
               "AND CU.DLR_ID=@DLR_ID",
               DbDataType.VarChar);
            DataTable dt = parser.Query(dicParam, tran);
            // When several enabled customers match, the first row wins, and with no ORDER BY that
            // row is not fixed. No match, or a null table, gives an empty string rather than null,
            // so callers test for "".
            if (dt != null && dt.Rows.Count > 0)
            {
                return dt.Rows[0]["DLR_CUST_NO"].ToString();
            }
            else
            {
                return "";
            }
        }
        /// <summary>
        /// 新增客户
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int AddDlrCustInfo(
          DbTransaction tran,
          IDictionary<string, object> dicParam)
        {
            // Unlike every other insert in this class, the affected count is returned without a
            // check, so a zero count reaches the caller as 0 rather than as an exception. No
            // customer number is generated here: DLR_CUST_NO comes from dicParam, and USER_ID
            // fills both CREATOR and MODIFIER.
            int addCount =
         SqlQueryParser.Update(
                @"INSERT INTO T_MDM_DLR_CUST_INFO
                (DLR_CUST_NO,
                 DLR_CODE,
                 DLR_ID,
                 CUST_SOURCE_CODE,
                 CUST_CLASS_CODE,
                 CUST_NAME,
                 CUST_FULL_NAME,
                 PHONE,
                 CREATOR,
                 MODIFIER)
              VALUES
                (@DLR_CUST_NO,
                 @DLR_CODE,
                 @DLR_ID,
                 @CUST_SOURCE_CODE,
                 @CUST_CLASS_CODE,
                 @CUST_NAME,
                 @CUST_FULL_NAME,
                 @PHONE,
                 @USER_ID,
                 @USER_ID)",
                dicParam,
                tran,
                "DLR_CUST_NO",
                "DLR_CODE",
                "DLR_ID",
                "CUST_SOURCE_CODE",
                "CUST_CLASS_CODE",
                "CUST_NAME",
                "CUST_FULL_NAME",
                "PHONE",
                "USER_ID");
            return addCount;
        }
        /// <summary>
        /// 新增客户电话
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int AddCustTel(
          DbTransaction tran,
          IDictionary<string, object> dicParam)
        {
            // CUST_TEL_ID is supplied by the caller, not generated here. TEL_TYPE takes one of the
            // codes listed in the column comment, and DLR_CUST_NO ties the phone to the customer
            // row.
            int addCount =
         SqlQueryParser.Update(
                @"INSERT INTO T_MDM_DLR_CUST_TEL(
              CUST_TEL_ID,	/*客户联系电话ID 流水号*/
              DLR_CUST_NO,	/*专营店客户编码  T_MDM_DLR_CUST_INFO DLR_CUST_NO*/
              TEL_TYPE,	/*电话类型 个人 00：移动电话 01：家庭电话 02：办公电话 03：个人传真 04:    CW注册手机号 05 ：所在公司电话   06: 所在公司传真  公司 11：公司电话1 12：公司电话2 13：公司电话3 14：公司传真1 15：公司传真2 16：负责人联系电话*/
              PHONE,	/*电话  规则：1.电话区号-号码：更新时同时更新区号、号码、电话3个字段；2.手机；*/
              CREATOR,	/*创建人*/
              MODIFIER	/*最后更新人员*/
              )
              VALUES
              (
              @CUST_TEL_ID,	/*客户联系电话ID 流水号*/
              @DLR_CUST_NO,	/*专营店客户编码  T_MDM_DLR_CUST_INFO DLR_CUST_NO*/
              @TEL_TYPE,	/*电话类型 个人 00：移动电话 01：家庭电话 02：办公电话 03：个人传真 04:    CW注册手机号 05 ：所在公司电话   06: 所在公司传真  公司 11：公司电话1 12：公司电话2 13：公司电话3 14：公司传真1 15：公司传真2 16：负责人联系电话*/
              @PHONE,	/*电话  规则：1.电话区号-号码：更新时同时更新区号、号码、电话3个字段；2.手机；*/
              @USER_ID,	/*创建人*/
              @USER_ID	/*最后更新人员*/
              )",
                dicParam,
                tran,
                "CUST_TEL_ID",
                "DLR_CUST_NO",
                "TEL_TYPE",
                "PHONE",
                "USER_ID");

            if (addCount <= 0)
            {
                throw new ConcurrencyException();
            }
            return addCount;
        }
        /// <summary>
        /// 新增 客户地址
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int AddCustAddr(
        DbTransaction tran,
        IDictionary<string, object> dicParam)
        {
            // Province, city, county, street and full address are fixed literals in the SQL. Only
            // CUST_ADDR_ID, DLR_CUST_NO, ADDR_TYPE_CODE and USER_ID come from dicParam, so every
            // address written here has the same location fields.
            int addCount =
         SqlQueryParser.Update(
                @"INSERT INTO T_MDM_DLR_CUST_ADDR(
              CUST_ADDR_ID,	/*客户联系地址ID 流水号*/
              DLR_CUST_NO,	/*专营店客户编码  T_MDM_DLR_CUST_INFO DLR_CUST_NO*/
              ADDR_TYPE_CODE,	/*地址类型 个人：01：家庭地址  02 ： 所在公司地址 公司 11：公司地址 12：公司注册地址 13： 公司发票地址*/
              ADDR_PROVINCE,	/*联系地址-省份*/
              ADDR_CITY,	/*联系地址-城市*/
              ADDR_COUNTY,	/*联系地址-区县*/
              ADDR_STREET,	/*联系地址-街道*/
              ADDR,	/*联系地址*/
              CREATOR,	/*创建人*/
              MODIFIER	/*最后更新人员*/
              )
              VALUES(
              @CUST_ADDR_ID,	/*客户联系地址ID 流水号*/
              @DLR_CUST_NO,	/*专营店客户编码  T_MDM_DLR_CUST_INFO DLR_CUST_NO*/
              @ADDR_TYPE_CODE,	/*地址类型 个人：01：家庭地址  02 ： 所在公司地址 公司 11：公司地址 12：公司注册地址 13： 公司发票地址*/
              '10001',	/*联系地址-省份*/
              '90157',	/*联系地址-城市*/
              '9255',	/*联系地址-区县*/
              '无',	/*联系地址-街道*/
              '其它其它其它无',	/*联系地址*/
              @USER_ID,	/*创建人*/
              @USER_ID	/*最后更新人员*/
              )",
                dicParam,
                tran,
                "CUST_ADDR_ID",
                "DLR_CUST_NO",
                "ADDR_TYPE_CODE",
                "USER_ID");

            if (addCount <= 0)
            {
                throw new ConcurrencyException();
            }
            return addCount;
        }

        /// <summary>
        /// ppc0012新增合同
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int AddSaleContract012(
          DbTransaction tran,
          IDictionary<string, object> dicParam)
        {
            // SALE_TYPE_ID is fixed to '5' and IS_TO_PURCHASE to '0', and DLR_VIP_DATE,
            // SALE_ORDER_DATE and SALE_CONTRACT_DATE all take the database time. Query012Contract
            // lists such an order only when DLR_VIP_STATE is 'A' and joins BUY_CUST_ID to
            // T_MDM_DLR_CUST_INFO.DLR_CUST_NO, so BUY_CUST_ID must carry that customer number for
            // the order to appear.
            int addCount =

         SqlQueryParser.Update(
                @"INSERT INTO T_VE_BU_SALE_ORDER
                (SALE_ORDER_ID,
                 SALE_ORDER_CODE,
                 SALE_TYPE_ID,
                 BUY_CUST_ID,
                 CUST_INTENT_ID,
                 CA_EMP_ID,
                 SALE_CHANNELS_ID,
                 BUY_MODLE_ID,
                 BUY_TYPE_ID,
                 SALE_MODE_ID,
                 BUY_USER_ID,
                 DLR_VIP_STATE,
                 DLR_VIP_DATE,
                 IS_TO_PURCHASE,
                 CAR_BRAND_CODE,
                 DLR_ID,
                 CREATOR,
                 MODIFIER,
                 SALE_ORDER_DATE,
                 SALE_CONTRACT_DATE)
              VALUES
                (@SALE_ORDER_ID,
                 @SALE_ORDER_CODE,
                 '5',
                 @BUY_CUST_ID,
                 @CUST_INTENT_ID,
                 @CA_EMP_ID,
                 @SALE_CHANNELS_ID,
                 @BUY_MODLE_ID,
                 @BUY_TYPE_ID,
                 @SALE_MODE_ID,
                 @BUY_USER_ID,
                 @DLR_VIP_STATE,
                 sysdate,
                 '0',
                 @CAR_BRAND_CODE,
                 @DLR_ID,
                 @USER_ID,
                 @USER_ID,
                 SYSDATE,
                 SYSDATE)",
                dicParam,
                tran,
                "SALE_ORDER_ID",
                "SALE_ORDER_CODE",
                "BUY_CUST_ID",
                "CUST_INTENT_ID",
                "CA_EMP_ID",
                "SALE_CHANNELS_ID",
                "BUY_MODLE_ID",
                "BUY_TYPE_ID",
                "SALE_MODE_ID",
                "BUY_USER_ID",
                "DLR_VIP_STATE",
                "CAR_BRAND_CODE",
                "DLR_ID",
                "USER_ID");

            if (addCount <= 0)
            {
                throw new ConcurrencyException();
            }

            return addCount;
        }

        /// <summary>
        /// Inserts one order line, which Query012Contract joins to its header through
        /// SALE_ORDER_ID. PRE_DELIVER_DATE is SYSDATE+21, which is 21 days after the insert because
        /// Oracle date arithmetic counts in days. CREATOR and MODIFIER both take USER_ID, and every
        /// other column comes straight from dicParam.
        /// </summary>
        public int AddSaleContractDetail012(
          DbTransaction tran,
          IDictionary<string, object> dicParam)
        {
            int addCount =

         SqlQueryParser.Update(
                @"INSERT INTO T_VE_BU_SALE_ORDER_D
                (SALE_ORDER_D_ID,
                 SALE_ORDER_ID,
                 CAR_CUST_ID,
                 SUB_SALE_ORDER_CODE,
                 CAR_CONFIG_ID,
                 CAR_COLOR_ID,
                 CAR_INCOLOR_ID,
                 PRE_DESPOIST,
                 SALE_ORDER_STATE,
                 FAVO_APPLY_STATE,
                 ABNORMAL_TYPE,
                 ABNORMAL_STATE,
                 PRE_DELIVER_DATE,
                 SALE_CONTRACT_CODE,
                 DELIVERY_DLR_ID,
                 DELIVERY_FAC_HW_CODE,
                 SALE_DLR_ID,
                 CAR_BRAND_CODE,
                 CREATOR,
                 MODIFIER,
                 FACT_PRICE,
                 CONTRACT_PRICE,
                 INTENT_LEVEL_CODE)
              VALUES
                (@SALE_ORDER_D_ID,
                 @SALE_ORDER_ID,
                 @CAR_CUST_ID,
                 @SUB_SALE_ORDER_CODE,
                 @CAR_CONFIG_ID,
                 @CAR_COLOR_ID,
                 @CAR_INCOLOR_ID,
                 @PRE_DESPOIST,
                 @SALE_ORDER_STATE,
                 @FAVO_APPLY_STATE,
                 @ABNORMAL_TYPE,
                 @ABNORMAL_STATE,
                 sysdate+21,
                 @SALE_CONTRACT_CODE,
                 @DELIVERY_DLR_ID,
                 @DELIVERY_FAC_HW_CODE,
                 @SALE_DLR_ID,
                 @CAR_BRAND_CODE,
                 @USER_ID,
                 @USER_ID,
                 @FACT_PRICE,
                 @CONTRACT_PRICE,
                 @INTENT_LEVEL_CODE)",
                dicParam,
                tran,
                "SALE_ORDER_D_ID",
                "SALE_ORDER_ID",
                "CAR_CUST_ID",
                "SUB_SALE_ORDER_CODE",
                "CAR_CONFIG_ID",
                "CAR_COLOR_ID",
                "CAR_INCOLOR_ID",
                "PRE_DESPOIST",
                "SALE_ORDER_STATE",
                "FAVO_APPLY_STATE",
                "ABNORMAL_TYPE",
                "ABNORMAL_STATE",
                "SALE_CONTRACT_CODE",
                "DELIVERY_DLR_ID",
                "DELIVERY_FAC_HW_CODE",
                "SALE_DLR_ID",
                "CAR_BRAND_CODE",
                "USER_ID",
                "FACT_PRICE",
                "CONTRACT_PRICE",
                "INTENT_LEVEL_CODE");

            // Query012Contract lists only lines with SALE_ORDER_STATE '02', so a line written with
            // another state is saved but stays out of that query.
            if (addCount <= 0)
            {
                throw new ConcurrencyException();
            }

            return addCount;
        }

        /// <summary>
        /// ppc0012查询客户售后
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> Query012Contract(
             IDictionary<string, string> dicParam)
        {
            // The inner joins drop any line whose customer, configuration, exterior color or
            // interior color row is missing. The fixed WHERE clause keeps only SALE_TYPE_ID '5',
            // DLR_VIP_STATE 'A' and line state '02'. contract_price falls back to fact_price when
            // CONTRACT_PRICE is null, and loan_poundage falls back to 0.
            SqlQueryParser sqlpParser = new SqlQueryParser();
            sqlpParser.Sql(
                @"SELECT O.BUY_CUST_ID,
                               CU.CUST_NAME,
       od.sale_order_d_id,
       o.dlr_vip_state,
       v.car_brand_cn,
       od.car_brand_code brand_code,
       od.car_brand_code,
       o.cust_intent_id,
       o.sale_order_code,
       o.sale_order_id,
       o.update_control_id,
       od.update_control_id update_control_id_detail,
       od.abnormal_type,
       od.abnormal_state,
                               OD.SALE_CONTRACT_CODE,
                               F_CYVATRA_GET_DLRNAME_BY_DLRID(O.DLR_ID) DLR_NAME,
                               O.DLR_ID,
                               O.CA_EMP_ID,
                               F_CYVATRA_GET_EMPNAME_BY_EMPID(O.CA_EMP_ID) EMP_NAME,
                               O.SALE_TYPE_ID,
                               f_db_getlookvalue('VE0026', O.SALE_TYPE_ID,'') sale_type_id_cn,
                               O.SALE_CHANNELS_ID,
                               O.BUY_TYPE_ID,
                               O.BUY_USER_ID,
                               O.BUY_MODLE_ID,
                               OD.FACT_PRICE,
                               OD.PRE_DELIVER_DATE,
                               od.sale_order_state,
                               f_db_getlookvalue('VE0020', od.sale_order_state,'') sale_order_state_cn,
                               nvl(OD.CONTRACT_PRICE, od.fact_price) contract_price,
                               OD.DELIVERY_DLR_ID,
                               F_CYVATRA_GET_DLRNAME_BY_DLRID(OD.DELIVERY_DLR_ID) DELIVERY_DLR_NAME,
                               OD.DELIVERY_FAC_HW_CODE,
                               OD.CAR_CONFIG_ID,
                               OD.VIN,
                               V.CAR_CONFIG_CODE,
                               V.CAR_SERIES_CNCODE,
                               V.CAR_CONFIG_CN,
                               COL.CAR_COLOR_NAME,
                               CI.CAR_INCOLOR_NAME,
       v.small_car_type_cn,
       v.car_series_cn,
       od.agent_delivery_state,
       od.agent_delivery_link,
       od.consign_falg,
       o.sale_contract_date,
       nvl(od.loan_poundage,0) loan_poundage,
       od.sub_sale_order_code,
       v.small_car_type_code
                          FROM T_VE_BU_SALE_ORDER_D OD
                          JOIN T_VE_BU_SALE_ORDER O ON O.SALE_ORDER_ID = OD.SALE_ORDER_ID
                          JOIN T_MDM_DLR_CUST_INFO CU ON CU.DLR_CUST_NO = O.BUY_CUST_ID
                          JOIN V_VE_BASE_CARTYPECONFIG V ON V.CAR_CONFIG_ID = OD.CAR_CONFIG_ID
                          JOIN T_MDM_CAR_COLOR COL ON COL.CAR_COLOR_ID = OD.CAR_COLOR_ID
                          JOIN T_MDM_CAR_INCOLOR CI ON CI.CAR_INCOLOR_ID = OD.CAR_INCOLOR_ID
                         WHERE 1 = 1
                           AND O.SALE_TYPE_ID = '5'
                           AND O.DLR_VIP_STATE = 'A'
                           AND OD.SALE_ORDER_STATE = '02'
                        ");

            // Dealer, order code, contract code and VIN below are exact matches.
            sqlpParser.Sql(
             "DLR_ID",
             "   AND O.DLR_ID = @DLR_ID",
             DbDataType.VarChar);
            sqlpParser.Sql(
             "SALE_ORDER_CODE",
             "   AND O.SALE_ORDER_CODE=@SALE_ORDER_CODE",
             DbDataType.VarChar);
            sqlpParser.Sql(
             "SALE_CONTRACT_CODE",
             "   AND OD.SALE_CONTRACT_CODE=@SALE_CONTRACT_CODE",
             DbDataType.VarChar);
            sqlpParser.Sql(
             "VIN",
             "   AND OD.VIN = @VIN",
             DbDataType.VarChar);
            // CUST_NAME is the only LIKE filter among the single-value filters.
            sqlpParser.Like(
              "CUST_NAME",
              "  AND CU.CUST_NAME LIKE @CUST_NAME",
              PercentSignStyle.RightMatch);
            // The id lists are added only when the key holds a non-empty value. SafeGet makes the
            // test work for an absent key, and the indexer below runs only after the test has
            // passed.
            if (
                 !StringHelper.IsNullOrEmpty(
                     dicParam.SafeGet("CAR_CONFIG_ID_LIST")))
            {
                sqlpParser.Sql(
                    StringHelper.GetQueryConditionUseOr(
                        dicParam["CAR_CONFIG_ID_LIST"],
                        "od.car_config_id",
                        600));
            }
            if (
    !StringHelper.IsNullOrEmpty(
        dicParam.SafeGet("CA_EMP_ID_LIST")))
            {
                sqlpParser.Sql(
                    StringHelper.GetQueryConditionUseOr(
                        dicParam["CA_EMP_ID_LIST"],
                        "o.CA_EMP_ID",
                        600));
            }
            // BEG_DATE and END_DATE are YYYY-MM-DD text. BEG_DATE counts from midnight of its day.
            // Adding 1 to END_DATE together with a strict less-than takes in the whole end day: an
            // END_DATE of day D admits contracts up to, but not including, midnight at the start
            // of D+1.
            sqlpParser.Sql(
               "BEG_DATE",
               "   AND O.SALE_CONTRACT_DATE >= TO_DATE(@BEG_DATE, 'YYYY-MM-DD')",
               DbDataType.VarChar);
            sqlpParser.Sql(
               "END_DATE",
               "   AND O.SALE_CONTRACT_DATE < TO_DATE(@END_DATE, 'YYYY-MM-DD') + 1",
               DbDataType.VarChar);

            // Unlike the other queries in this class, the result is the dictionary built by
            // QueryPage rather than a DataTable.
            return sqlpParser.QueryPage(dicParam);
        }
    }
}
