/*
 * Builds Oracle SQL through SqlQueryParser for several sale order tasks: a numbered export of the
 * order list, writes to accessory, agent, performance and pact company link tables, and lookups of
 * brand factory and pact company. It also upserts the dealer store record for a vehicle. Write
 * methods run inside a DbTransaction supplied by the caller and take their values from a parameter
 * dictionary whose keys match the @ names in the SQL. Methods that splice values into SQL text
 * pass them through EscapeSqlLiteral first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Data;

using EVRILIO.Tools;
using EVRILIO.DataAccess.Common;
using System.Data.Common;
using VE=EVRILIO.DataAccess.Vehicle;

namespace EVRILIO.DataAccess.Vehicle.Bill
{
    /// <summary> 
    /// 描述：销售订单
    /// </summary> 
    public partial class DSaleOrder
    {
        /// <summary>
        /// 导出订单管理列表
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable ExportSaleOrderlyGrid(IDictionary<string, string> dicParam)
        {
         // The outer SELECT wraps the whole filtered and ordered query, so ROWNUM numbers the rows
         // in their final order. The newest created row gets 1.
         SqlQueryParser parser = new SqlQueryParser();
        parser.Sql("SELECT ROWNUM 序号,AA.* FROM (");

        // Only detail and header rows with IS_ENABLE = '1' are kept. Two lookup subqueries turn
        // the state code and the abnormal state code into display names. The Chinese column
        // aliases become the export's column headers.
        parser.Sql( @"SELECT 
       DLR.DLR_SHORT_NAME 专营店,
       B.SALE_ORDER_CODE 订单编号,
       A.SALE_CONTRACT_CODE 合同编号,
       E.CUST_NAME 客户名称,
       
       C.SMALL_CAR_TYPE_CODE 车型,
       C.CAR_CONFIG_CODE 位码,
   A.VIN                 VIN码,
       COL.CAR_COLOR_NAME 车身颜色,
       INCOL.CAR_INCOLOR_NAME 内饰颜色,
       D.EMP_NAME 销售顾问,
       (SELECT TML.LOOKUP_VALUE_NAME
          FROM T_CYVATRA_LOOKUP_VALUE TML
         WHERE TML.LOOKUP_TYPE_CODE = 'VE0020'
           AND TML.LOOKUP_VALUE_CODE = A.SALE_ORDER_STATE) 订单状态,
       
       (SELECT TML.LOOKUP_VALUE_NAME
          FROM T_CYVATRA_LOOKUP_VALUE TML
         WHERE TML.LOOKUP_TYPE_CODE = 'VE0022'
           AND TML.LOOKUP_VALUE_CODE = A.ABNORMAL_STATE) 异常状态,
       A.FACT_PRICE      销售价格,
      
       A.PRE_DESPOIST        应收订金,
       A.RECEIVED_DESPOIST  实收订金,
        A.RECE_CONTRACT_PRICE 实收车款,
       B.SALE_ORDER_DATE     下单日期,
      TO_CHAR(A.LAST_UPDATED_DATE, 'YYYY-MM-DD HH24:MI:SS')  修改日期
      
  FROM T_VE_BU_SALE_ORDER_D A /*销售订单明细*/
  INNER JOIN T_VE_BU_SALE_ORDER B
    ON A.SALE_ORDER_ID = B.SALE_ORDER_ID /*销售订单*/
  LEFT JOIN V_VE_BASE_CARTYPECONFIG C ON A.CAR_CONFIG_ID = C.CAR_CONFIG_ID  /*车型配置视图*/
  LEFT JOIN T_MDM_CAR_COLOR COL ON   A.CAR_COLOR_ID = COL.CAR_COLOR_ID /*车身颜色*/ 
  LEFT JOIN T_MDM_CAR_INCOLOR INCOL ON   A.CAR_INCOLOR_ID = INCOL.CAR_INCOLOR_ID /*内饰颜色*/
  LEFT JOIN T_MDM_DLR_CUST_INFO E
    ON B.BUY_CUST_ID = E.DLR_CUST_NO /*客户信息*/
  LEFT JOIN V_CYVATRA_DLR_ORG_VE DLR
    ON DLR.DLR_ID = B.DLR_ID /*专营店基本信息*/
  LEFT JOIN T_MDM_ORG_EMPLOYEE D
    ON B.CA_EMP_ID = D.EMP_ID
  LEFT JOIN T_MDM_ORG_ACCOUNT AC
    ON A.MODIFIER = AC.LOGIN_ID
  LEFT JOIN T_MDM_ORG_EMPLOYEE DD
    ON AC.EMP_ID = DD.EMP_ID
 WHERE A.IS_ENABLE = '1'
   AND B.IS_ENABLE = '1' 
/* AND B.SALE_TYPE_ID in (select lv.lookup_value_code
  from t_cyvatra_lookup_value lv
 where lv.lookup_type_code = 'VE0101') 导出sql要和查询sql保持一致，放开 订单管理页面允许查看订单类型 条件限制  by devuser */ 
");

        // Each fragment is tied to the parameter key named first. The @ placeholder takes its
        // value from dicParam when Query runs, so the key must match the placeholder name.
        parser.Sql("SALE_ORDER_D_ID", "            AND A.SALE_ORDER_D_ID = @SALE_ORDER_D_ID");
        parser.Like("SUB_SALE_ORDER_CODE", "            AND A.SUB_SALE_ORDER_CODE LIKE @SUB_SALE_ORDER_CODE");
        parser.Sql("SALE_ORDER_ID", "            AND B.SALE_ORDER_ID = @SALE_ORDER_ID");
        parser.Like("SALE_ORDER_CODE", "            AND B.SALE_ORDER_CODE LIKE @SALE_ORDER_CODE");
        parser.Sql("CA_EMP_ID_LIST", "            AND B.CA_EMP_ID IN (@CA_EMP_ID_LIST)");
        parser.Sql("CA_EMP_ID", "            AND B.CA_EMP_ID = @CA_EMP_ID");
        parser.Sql("BUY_CUST_ID", "            AND B.BUY_CUST_ID = @BUY_CUST_ID");
        parser.Like("CUST_NAME", "            AND E.CUST_NAME LIKE @CUST_NAME");
        parser.Sql("SALE_ORDER_STATE", "            AND A.SALE_ORDER_STATE = @SALE_ORDER_STATE");
        // The start date is compared against midnight of that day, so orders from the whole start
        // day pass.
        parser.Sql("SALE_ORDER_DATE_START", "            AND B.SALE_ORDER_DATE >= TO_DATE(@SALE_ORDER_DATE_START, 'YYYY-MM-DD')");
        // The +1 moves the end bound to midnight of the next day. With an end day D, an order
        // placed late on D still passes.
        parser.Sql("SALE_ORDER_DATE_END", "            AND B.SALE_ORDER_DATE <= TO_DATE(@SALE_ORDER_DATE_END, 'YYYY-MM-DD')+1");
        // A missing or empty DLR_ID_LIST falls back to the single DLR_ID filter. Otherwise
        // StringHelper builds the B.DLR_ID condition from the list, and the DLR_ID key is then not
        // used.
        if (!dicParam.ContainsKey("DLR_ID_LIST") || dicParam["DLR_ID_LIST"] == string.Empty)
        {
            parser.Sql("DLR_ID", "            AND B.DLR_ID = @DLR_ID");
        }
        else
        {
            parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"].ToString(), "B.DLR_ID ", 600));
        }
        parser.Sql("CAR_CUST_ID", "            AND A.CAR_CUST_ID = @CAR_CUST_ID");
        parser.Sql("SALE_TYPE_ID", "            AND B.SALE_TYPE_ID = @SALE_TYPE_ID");
        parser.Sql("ABNORMAL_TYPE", "           AND NVL(A.ABNORMAL_TYPE, 0) = @ABNORMAL_TYPE");
        parser.Like("VIN", "            AND A.VIN LIKE @VIN");
        // A DAYS value of '0' turns this condition into a no-op. Any other value keeps only orders
        // with no contract code whose age in whole days reaches DAYS. For example, with DAYS = 3,
        // an order placed three calendar days ago passes and one placed two days ago does not.
        parser.Sql("DAYS", "            AND ((@DAYS <> '0' AND A.SALE_CONTRACT_CODE IS NULL AND ( TRUNC( SYSDATE) - TRUNC(B.SALE_ORDER_DATE))>= @DAYS) OR (@DAYS ='0' AND 1=1))");

        // These three fragments are added only when PRE_DELIVERY_DAY has a value. They keep orders
        // whose planned delivery date is at least that many days past. The state must not be '04'
        // or '05', and there must be a positive deposit or a positive contract payment; a null
        // amount counts as 0.
        if (dicParam.ContainsKey("PRE_DELIVERY_DAY") && !String.IsNullOrEmpty(dicParam["PRE_DELIVERY_DAY"].ToString()))
        {
            parser.Sql("PRE_DELIVERY_DAY", "AND (  ( TRUNC( SYSDATE) - TRUNC(A.PRE_DELIVER_DATE))>= @PRE_DELIVERY_DAY)");
            parser.Sql("AND A.SALE_ORDER_STATE NOT IN ('04', '05')");
            parser.Sql(@" AND ( NVL(A.PRE_DESPOIST, 0) > 0 
                         OR NVL(A.RECE_CONTRACT_PRICE,0)>0)");
        }
        // When CanPreAssignCar is "1", only orders in state '01' that have received some contract
        // payment are kept.
        if (dicParam.ContainsKey("CanPreAssignCar") && dicParam["CanPreAssignCar"] == "1")
        {
            parser.Sql(" AND (A.RECE_CONTRACT_PRICE >0 AND A.SALE_ORDER_STATE='01')");
        }
        // ORDER BY sits inside the subquery, which closes as AA, so the outer ROWNUM follows this
        // order.
        parser.Sql(" ORDER BY  A.CREATED_DATE DESC");
        parser.Sql(" ) AA");
            return parser.Query(dicParam);
        }
        /// <summary>
        /// 销售更新保有车辆订单信息
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        private int UpdateSaleOrderAcceState(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // Updates every accessory row of one order detail: the fact amount becomes the due sum
            // and the state is set to '3'. The affected count is returned as is, and zero is not
            // treated as an error.
            int count = SqlQueryParser.Update(@"UPDATE T_VE_BU_SALE_ORDER_ACCE A
                SET A.FACT_AMOUNT = A.SUM_DUE_AMOUNT,
                A.ACCE_ORDER_STATE='3'  /*VE0037 1:制作 2:已收款 3:已出库*/ 
                WHERE A.SALE_ORDER_D_ID=@SALE_ORDER_D_ID ", dicParam, tran, "SALE_ORDER_D_ID");

            return count;
        }
          /// <summary>
        /// 销售更新代办订单信息
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        private int UpdateSaleOrderAgentState(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // Sets the received amount to the due amount plus the service fee, with nulls read as
            // 0. For example, a due amount of 1000 with a null fee gives 1000. The agent state is
            // set to '3'. A count of zero is returned without an error.
            int count = SqlQueryParser.Update(@"UPDATE T_VE_BU_SALE_ORDER_AGENT A
                SET A.RECEIVED_AMOUNT=NVL(A.AGENT_DUE_AMOUNT,0) + NVL(A.SERVICE_FEE,0),
                A.SALE_AGENT_STATE='3'
                WHERE A.SALE_ORDER_D_ID=@SALE_ORDER_D_ID ", dicParam, tran, "SALE_ORDER_D_ID");
            return count;
        }

        /// <summary>
        /// 添加订单业绩信息
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam">订单类型 ，订车:1、销退:0、取消:-1 </param>
        /// <returns></returns>
        public int AddSaleFeatReport(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Both SALE_ORDER_CODE and ORDER_TYPE must be present and non-empty, or a plain
            // Exception is thrown before any SQL runs.
            if (!dicParam.ContainsKey("SALE_ORDER_CODE") || string.IsNullOrEmpty(dicParam["SALE_ORDER_CODE"]))
            {
                throw new Exception("缺少参数SALE_ORDER_CODE.");
            }
            if (!dicParam.ContainsKey("ORDER_TYPE") || string.IsNullOrEmpty(dicParam["ORDER_TYPE"]))
            {
                throw new Exception("缺少参数ORDER_TYPE.");
            }
            // ORDER_TYPE "1" gives a quantity of 1 and "0" gives -1. Any other value, such as
            // "-1", keeps the default of 1.
            string pur_qty = "1";  
            if (dicParam["ORDER_TYPE"] == "1") //订车
            {
                pur_qty = "1";
            }
            else if (dicParam["ORDER_TYPE"] == "0")  //销退
            {
                pur_qty = "-1";
            }            
            // pur_qty can only be "1" or "-1" and is written into the text as a number literal,
            // while ORDER_TYPE is bound. The query inserts one report row per detail row of the
            // order. The dealer is the detail's SALE_DLR_ID when the sale type is '4' and the
            // header's DLR_ID otherwise.
            int iCount = SqlQueryParser.Update(@"INSERT INTO T_VE_BU_SALE_FEAT_REPORT
  (SALE_FEAT_ID /*订单业绩明细ID*/,
   CAR_BRAND_CODE /*车辆品牌编码*/,
   CAR_COLOR_ID /*车身颜色ID*/,
   CAR_CONFIG_ID /*车型配置ID*/,
   CAR_INCOLOR_ID /*内饰颜色ID*/,
   CREATOR /*创建人*/,
   DLR_ID /*专营店ID*/,
   ORDER_TYPE /*订单类型  订单类型 1、订单 0、退订*/,
   PUR_QTY /*订单数量  订单数量(订车:1、销退:-1 )*/,
   SALE_ORDER_CODE /*销售单编号*/,
   SALE_ORDER_DATE /*订单确认日期  订单确认日期(合同制作，换车,销退)*/,
   SALE_TYPE_ID /*销售类型ID  值列表：VE0026*/,
   VIN,
   CUST_TYPE /*客户类型*/,
   CA_EMP_ID /*销售顾问ID*/)
  SELECT SYS_GUID(),
         D.CAR_BRAND_CODE,
         D.CAR_COLOR_ID,
         D.CAR_CONFIG_ID,
         D.CAR_INCOLOR_ID,
         'system',
         DECODE(M.SALE_TYPE_ID, '4', D.SALE_DLR_ID, M.DLR_ID),
         @ORDER_TYPE," + pur_qty + @",
         M.SALE_ORDER_CODE,
         SYSDATE,
         M.SALE_TYPE_ID,
         D.VIN,
         '1',
         M.CA_EMP_ID
    FROM T_VE_BU_SALE_ORDER M
   INNER JOIN T_VE_BU_SALE_ORDER_D D
      ON M.SALE_ORDER_ID = D.SALE_ORDER_ID
   WHERE M.SALE_ORDER_CODE = @SALE_ORDER_CODE", dicParam, tran, "SALE_ORDER_CODE", "ORDER_TYPE");
            // Zero inserted rows means no order with that code, or an order with no detail rows.
            // This case raises ConcurrencyException so the caller's transaction can be abandoned.
            if (iCount <= 0)
            {
                throw new ConcurrencyException();
            }
            return iCount;
        }

        /// <summary>
        /// The incoming SALE_ORDER_CODE is matched against the detail's sub order code, not the
        /// header code. The query runs inside the caller's transaction, so it sees uncommitted
        /// changes made by that transaction.
        /// </summary>
        public DataTable QuerySaleOrderFirstGatheringDate(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql("SALE_ORDER_CODE", @"SELECT D.First_Gathering_Date FROM
 t_ve_bu_sale_order_d D 
 WHERE D.Sub_Sale_Order_Code=@SALE_ORDER_CODE");
            return parser.Query(dicParam, tran);
        }

        public string GET_BRAND_OEM(string CAR_BRAND_CODE)
        {
            string oem = string.Empty;
            SqlQueryParser parser = new SqlQueryParser();
            // Calls the database function through dual. The brand code is escaped before it is
            // spliced into the text.
            parser.Sql("select F_CYVATRA_GET_BRAND_OEM('" + EscapeSqlLiteral(CAR_BRAND_CODE) + "') H from dual");
            DataTable parent_dlr_info = parser.Query(new Dictionary<string, string>());
            // A null table or an empty result throws rather than returning an empty string.
            if (parent_dlr_info == null || parent_dlr_info.Rows.Count < 1)
            {
                throw new Exception("未找到该品牌的主机厂ID.");
            }
            // Reads the function result through its column alias H.
            oem = parent_dlr_info.Rows[0]["H"].ToString();
            return oem;
        }

        /// <summary>
        /// 匹配协议单位ID
        /// </summary>
        /// <param name="dlr_cust_no"></param>
        /// <param name="dlr_id"></param>
        /// <returns></returns>
        public string IsPactCompany(string dlr_cust_no, string dlr_id)
        {
            // Returns the first pact_company_id matching both the customer and the dealer, or
            // string.Empty when there is none. With several matches and no ORDER BY, which row
            // comes first is not fixed.
            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql("select pact_company_id from t_ve_db_pact_company p where 1=1");
            parser.Sql(" and p.cust_id='" + EscapeSqlLiteral(dlr_cust_no) + "'");
            parser.Sql(" and p.dlr_id='" + EscapeSqlLiteral(dlr_id) + "'"); 
          DataTable dt = parser.Query(new Dictionary<string, string>());
          if (dt == null || dt.Rows.Count == 0) return string.Empty;
          else
              return dt.Rows[0][0].ToString();
        }

        /// <summary>
        /// 判断是否需要添加协议单位关联信息
        /// </summary>
        /// <param name="sale_order_id"></param>
        /// <returns></returns>
        public bool IsInsertCompanyInfo(string sale_order_id)
        {
            // Returns false as soon as any link row exists for this sale order id, so callers
            // insert a link only once per order.
            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql("select UNCTM_ORDER_ID from t_ve_bu_unctm_order p where 1=1");
            parser.Sql(" and p.CTMORDERID='" + EscapeSqlLiteral(sale_order_id) + "'");
            DataTable dt = parser.Query(new Dictionary<string, string>());
            if (dt.Rows.Count >0)
            {
                return false;
            }
            return true;
        }


        public int AddPactCompanyLinkInfo(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            SqlQueryParser parser = new SqlQueryParser();
            // CA_EMP_ID fills both the creator and the modifier columns. Both timestamps are set
            // to sysdate, and STATUS starts at '1'.
            int iCount = SqlQueryParser.Update(@"insert into ve.t_ve_bu_unctm_order
  (UNCTM_ORDER_ID,
   CTMORDERID, /*销售单主单ID*/
   ORDSN, /*销售单号*/
   ORGID, /*DLR_ID*/
   S_ORGID, /*协议单位主键ID*/
   CUSERID, /*创建人*/
   MUSERID, /*修改人*/
   CDATE, /*创建时间*/
   MDATE, /*修改时间*/
   STATUS, /*状态 默认1*/
   OLD_ID, /*旧系统对应单据ID*/
   CAR_BRAND_CODE)
values
  (sys_guid(),
   @SALE_ORDER_ID,
   @SALE_ORDER_CODE,
   @DLR_ID,
   @PACT_COMPANY_ID,
   @CA_EMP_ID,
   @CA_EMP_ID,
   sysdate,
   sysdate,
   '1',
   NULL,
   @CAR_BRAND_CODE)
", dicParam, tran, "SALE_ORDER_ID", "SALE_ORDER_CODE", "DLR_ID", "PACT_COMPANY_ID", "CA_EMP_ID","CAR_BRAND_CODE");
            // An insert that affects no row raises ConcurrencyException so the caller's
            // transaction can be abandoned.
            if (iCount <= 0)
            {
                throw new ConcurrencyException();
            }
            return iCount;
        }

        public int SaveStoreCarLog(DbTransaction tran,string vin, string dlr_id,string car_id, string car_store_id="")
        {
            // An empty VIN throws at once, before any query runs.
            if (string.IsNullOrEmpty(vin)) throw new DataAccessException("VIN码为空!");
            SqlQueryParser parser = new SqlQueryParser();
            IDictionary<string, string> dicParam = new Dictionary<string, string>();
            dicParam["VIN"] = vin;
            dicParam["CAR_ID"] = car_id;
            dicParam["CAR_STORE_ID"] = car_store_id;
            // Looks up the vehicle by VIN, CAR_ID and CAR_STORE_ID inside the same transaction. A
            // missing vehicle throws with the VIN in the message.
            DataTable dt = QueryStoreCarInfoByVIN(tran, dicParam);
            if (dt == null || dt.Rows.Count == 0) throw new DataAccessException("没找到【" + vin + "】对应的库存车信息！");
            dicParam.Clear();
            // The dictionary is replaced by the columns of the first found row, so the insert or
            // update below works from that row's values rather than from the method's arguments.
            dicParam = dt.Rows[0].ToDict();
            //查询在库存车辆表中有没有信息,还要加条件DLR_ID
            string sql = "select CAR_STORE_ID, UPDATE_CONTROL_ID " +
                "from T_VE_DLR_CAR_STORE t " +
                "where t.vin='" + EscapeSqlLiteral(vin) + "' " +
                "and t.dlr_id='" + EscapeSqlLiteral(dlr_id) + "'";
            // Checks whether this dealer already holds a store record for the VIN. The result
            // decides between insert and update.
            parser.Sql(sql);
            DataTable dt1 = parser.Query(new Dictionary<string, string>(), tran);
            int iCount = 0;
           //存在，更新，不存在插入
            if (dt1 == null || dt1.Rows.Count == 0)
            {                
                // Only DLR_ID is added for a new store record.
                dicParam["DLR_ID"] = dlr_id;
                iCount = InsertStoreCarLogSQL(tran, dicParam);
            }
            else
            {
                // The existing row's CAR_STORE_ID and UPDATE_CONTROL_ID are copied in with DLR_ID
                // so UpdateStoreCarLog targets that record.
                dicParam["CAR_STORE_ID"] = dt1.Rows[0]["CAR_STORE_ID"].ToString();
                dicParam["UPDATE_CONTROL_ID"] = dt1.Rows[0]["UPDATE_CONTROL_ID"].ToString();
                dicParam["DLR_ID"] = dlr_id;
                iCount = UpdateStoreCarLog(tran, dicParam);
            }
            return iCount;
        }

        /// <summary>
        /// Doubles every single quote so a value stays inside its quoted SQL literal. For example,
        /// A'B becomes A''B, and null is returned as null.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
