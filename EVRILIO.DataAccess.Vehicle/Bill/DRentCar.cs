/*
 * Reads and writes lease settings for vehicles that have been sold and delivered, keeping them in
 * T_MDM_VE_LEASEHOLD_CAR keyed by VIN. The queries join sale order lines to their order, customer,
 * delivery, car type and dealer car rows, then attach the lease row, and filter by values taken
 * from dicParam. Each SqlQueryParser is built up by appending SQL fragments in order, so where a
 * fragment is added decides whether it lands in a join condition or the WHERE clause. A lease
 * change is never edited in place: UpdateRentCar disables the current row under a concurrency
 * check and inserts a new row, both inside the caller's transaction, and QueryHistoryRentCar later
 * reads those disabled rows back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using VELTALIX.TEC.Data.Data2;
using EVRILIO.Tools;
using System.Data.Common;

namespace EVRILIO.DataAccess.Vehicle.Bill
{
    /// <summary>
    ///租赁车录入 DataAccess
    /// </summary>
    public class DRentCar
    {

        /// <summary>
        /// 取得　
        /// </summary>
        public IDictionary<string, object> InitFormControl(IDictionary<string, string> dicParam)
        {

            // Returns the VE0239 lookup codes and names under the key "VE0239";
            // QueryHistoryRentCar decodes HOLD_STATUS through the same lookup type.
            IDictionary<string, object> dic = new Dictionary<string, object>();
            SqlQueryParser sp = new SqlQueryParser();
            sp.Sql(
@"SELECT LOOKUP_VALUE_CODE CODE,/*CODE*/
                        LOOKUP_VALUE_NAME VALUE/*VALUE*/
                          FROM T_CYVATRA_LOOKUP_VALUE
                         WHERE LOOKUP_TYPE_CODE = 'VE0239'
                        ");

            dic["VE0239"] = sp.Query(dicParam);
            return dic;
        }

        /// <summary>
        /// QueryEnableCarOrder
        /// </summary>
        public IDictionary<string, object> QueryEnableCarOrder(IDictionary<string, string> dicParam)
        {
            // Builds two independent tables in one dictionary: DT_CAR holds candidate vehicles and
            // DT_L holds active lease rows. They are not joined in SQL, but both carry VIN, so
            // rows can be matched on it.
            IDictionary<string, object> dic = new Dictionary<string, object>();

            SqlQueryParser sp = new SqlQueryParser();
            // Keeps only sale order lines that are not abnormal, are enabled and have
            // sale_order_state '05'.
            sp.Sql(
@"select od.vin,
       od.car_id,
       o.buy_cust_id,
       cu.cust_name,
       c.CAR_BRAND_CN,
       c.CAR_SERIES_CNCODE CAR_SERIES_CN,
       c.SMALL_CAR_TYPE_CN,
       d.delivery_date,
       car.car_license_no
from t_ve_bu_sale_order_d od
join t_ve_bu_sale_order o on o.sale_order_id=od.sale_order_id
join t_mdm_dlr_cust_info cu on cu.dlr_cust_no=o.buy_cust_id
join t_ve_bu_delivery_order d on d.sale_order_d_id=od.sale_order_d_id
join v_ve_base_cartypeconfig c on c.car_config_id=od.car_config_id
join t_mdm_dlr_car car on car.car_id=od.car_id
where 1=1
and od.abnormal_type='0'
and od.is_enable='1'
and od.sale_order_state='05'
                        ");
            sp.Like("VIN", @"   AND OD.VIN LIKE @VIN/*VIN*/");
            sp.Sql("DLR_ID", @" AND O.DLR_ID=@DLR_ID");
            sp.Like("CUST_FULL_NAME", @"   AND CU.CUST_FULL_NAME LIKE @CUST_FULL_NAME/*客户姓名*/");
            sp.Like("CAR_LICENSE_NO", @"   AND CAR.CAR_LICENSE_NO LIKE @CAR_LICENSE_NO/*车牌*/");
            sp.Sql("DELIVERY_DATE_BEG", @"   AND d.DELIVERY_DATE>=TO_DATE(@DELIVERY_DATE_BEG,'YYYY/MM/DD')/*起始交车日期*/");
            // Adding 1 to the end date makes the end day inclusive: an end day D becomes "< D+1",
            // so a delivery at any time on D still matches.
            sp.Sql("DELIVERY_DATE_END", @"   AND d.DELIVERY_DATE< TO_DATE(@DELIVERY_DATE_END,'YYYY/MM/DD')+1/*结束交车日期*/");
            // Brand codes are placed straight into the SQL text as an IN list, so they go through
            // ToSqlInList first. For example "A,B" becomes 'A','B'.
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                sp.Sql(@" AND c.CAR_BRAND_CODE IN (" + ToSqlInList(dicParam["CAR_BRAND_CODE"]) + ")");
            }
            dic["DT_CAR"] = sp.Query(dicParam);
            // Clears the parser so the lease query starts from empty SQL and is not appended to
            // the vehicle query.
            sp.Clear();
            sp.Sql(
@"SELECT L.VIN, /*VIN*/
                               L.LH_CAR_ID, /*租赁车ID*/
                               L.HOLD_TIME, /*租赁设定日期*/
                               L.HOLD_STATUS, /*租赁状态*/
                               L.UPDATE_CONTROL_ID /*更新标志*/
                          FROM T_MDM_VE_LEASEHOLD_CAR L
                         WHERE L.IS_ENABLE = '1'
                        ");
            sp.Sql("DLR_CODE", @"   AND L.NETCODE = @DLR_CODE /*DLR_CODE专营店CODE*/");
            sp.Sql("HOLD_TIME_BEG", @"   AND L.HOLD_TIME>=TO_DATE(@HOLD_TIME_BEG,'YYYY/MM/DD')/*租赁设置日期起始*/");
            sp.Sql("HOLD_TIME_END", @"   AND L.HOLD_TIME< TO_DATE(@HOLD_TIME_END,'YYYY/MM/DD')+1/*租赁设置日期结束*/");
            sp.Sql("HOLD_STATUS", @"   AND L.HOLD_STATUS IN (@HOLD_STATUS)/*租赁状态*/");
            dic["DT_L"] = sp.Query(dicParam);

            return dic;
        }

        /// <summary>
        /// 取得　
        /// </summary>
        public DataTable QueryRentCar(IDictionary<string, string> dicParam)
        {
            // The lease table is LEFT JOINed, so vehicles with no active lease still appear, with
            // null lease columns.
            SqlQueryParser sp = new SqlQueryParser();
            sp.Sql(
@"SELECT C.CAR_BRAND_CN,
                               C.CAR_SERIES_CNCODE CAR_SERIES_CN,
                               C.SMALL_CAR_TYPE_CN,
                               OD.VIN,
                               OD.CAR_ID,
                               O.BUY_CUST_ID,
                               CU.CUST_NAME,
                               D.DELIVERY_DATE,
                               CAR.CAR_LICENSE_NO,
                               L.HOLD_TIME,
                               L.HOLD_STATUS,
                               L.LH_CAR_ID,
                               L.UPDATE_CONTROL_ID
                          FROM T_VE_BU_SALE_ORDER_D OD
                         INNER JOIN T_VE_BU_SALE_ORDER O ON O.SALE_ORDER_ID = OD.SALE_ORDER_ID
                         INNER JOIN T_MDM_DLR_CUST_INFO CU ON CU.DLR_CUST_NO = O.BUY_CUST_ID
                         INNER JOIN T_VE_BU_DELIVERY_ORDER D ON D.SALE_ORDER_D_ID = OD.SALE_ORDER_D_ID and nvl(od.abnormal_type,'0')='0'
                         INNER JOIN T_MDM_DLR_CAR CAR ON CAR.CAR_ID = OD.CAR_ID
                         INNER JOIN V_VE_BASE_CARTYPECONFIG C ON C.CAR_CONFIG_ID = OD.CAR_CONFIG_ID
                          LEFT JOIN T_MDM_VE_LEASEHOLD_CAR L ON L.VIN = OD.VIN AND L.IS_ENABLE = '1'
                        ");
            // Added before the WHERE fragment, so this filter joins the LEFT JOIN's ON condition.
            // It only limits which lease rows attach and does not drop vehicles; moving it after
            // the WHERE would drop vehicles that have no lease.
            sp.Sql("DLR_CODE", @"       AND L.NETCODE=@DLR_CODE");
            // Leaves out orders whose sale_type_id is '3' or '4'.
            sp.Sql(@" WHERE 1 = 1 and o.sale_type_id not in ('3','4') 
                        ");
            sp.Sql("CAR_BRAND_CODE", @"       AND C.CAR_BRAND_CODE IN (@CAR_BRAND_CODE)");
            sp.Like("VIN", @"       AND OD.VIN LIKE @VIN");
            sp.Sql("DLR_ID", @"       AND O.DLR_ID=@DLR_ID");
            sp.Like("CUST_FULL_NAME", @"       AND CU.CUST_FULL_NAME LIKE @CUST_FULL_NAME");
            sp.Like("CAR_LICENSE_NO", @"       AND CAR.CAR_LICENSE_NO LIKE @CAR_LICENSE_NO");
            sp.Sql("DELIVERY_DATE_BEG", @"       AND D.DELIVERY_DATE>=TO_DATE(@DELIVERY_DATE_BEG,'YYYY/MM/DD')");
            sp.Sql("DELIVERY_DATE_END", @"       AND D.DELIVERY_DATE<TO_DATE(@DELIVERY_DATE_END,'YYYY/MM/DD')+1");
            // These lease filters sit in the WHERE clause, so when any of them is given, vehicles
            // without a matching lease row drop out.
            sp.Sql("HOLD_TIME_BEG", @"       AND L.HOLD_TIME>= TO_DATE(@HOLD_TIME_BEG, 'YYYY/MM/DD')");
            sp.Sql("HOLD_TIME_END", @"       AND L.HOLD_TIME < TO_DATE(@HOLD_TIME_END, 'YYYY/MM/DD')+1");
            sp.Sql("HOLD_STATUS", @"       AND L.HOLD_STATUS IN (@HOLD_STATUS)");

            return sp.Query(dicParam);
        }


        /// <summary>
        /// 取得　
        /// </summary>
        public IDictionary<string, object> QueryRentCar(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Runs inside the caller's transaction and returns either one page of rows or, in
            // report mode, the full result.
            SqlQueryParser sp = new SqlQueryParser();

            sp.Sql(
@"select od.vin,
       od.car_id,
       o.buy_cust_id,
       cu.cust_name,
       c.CAR_BRAND_CN,
       c.CAR_SERIES_CNCODE CAR_SERIES_CN,
       c.SMALL_CAR_TYPE_CN,C.SMALL_CAR_TYPE_EN,
       TO_CHAR(  d.delivery_date,'YYYY-MM-DD HH24:MI:SS') AS delivery_date,
       car.car_license_no,
       rent.lh_car_id,
       rent.update_control_id,
       rent.hold_status,
       rent.hold_time,
       rent.is_enable
from t_ve_bu_sale_order_d od
join t_ve_bu_sale_order o on o.sale_order_id=od.sale_order_id
join t_mdm_dlr_cust_info cu on cu.dlr_cust_no=o.buy_cust_id
join t_ve_bu_delivery_order d on d.sale_order_d_id=od.sale_order_d_id
join v_ve_base_cartypeconfig c on c.car_config_id=od.car_config_id
join t_mdm_dlr_car car on car.car_id=od.car_id
left join T_MDM_VE_LEASEHOLD_CAR rent on rent.vin=od.vin and rent.is_enable='1' ");
                           // Like the other LEFT JOIN query, this goes into the ON condition
                           // before the WHERE fragment, so the dealer code restricts lease rows
                           // but not vehicles.
                           sp.Sql("DLR_CODE", @"       AND rent.NETCODE=@DLR_CODE");
                           // Only sale types '1' and '6' on enabled orders qualify here, a
                           // narrower set than the non-transactional QueryRentCar.
                           sp.Sql(@"
where 1=1
and od.abnormal_type='0'
and od.is_enable='1'
and o.sale_type_id  in ('1','6')
and od.sale_order_state='05'
                           AND O.IS_ENABLE = 1
                        ");
                           // SafeGet is used because the key may be absent; the brand condition on
                           // od.car_brand_code is built as text by
                           // StringHelper.GetQueryConditionUseOr.
                           if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("CAR_BRAND_CODE")))
                           {
                               sp.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_BRAND_CODE"], "od.car_brand_code", 600));
                           }

                           sp.Sql("HOLD_STATUS", @"   AND rent.HOLD_STATUS IN (@HOLD_STATUS)/*租赁状态*/");

                           sp.Sql("HOLD_TIME_BEG", @"   AND rent.HOLD_TIME>=TO_DATE(@HOLD_TIME_BEG,'YYYY/MM/DD') /*租赁设置时间_起始*/");
                           sp.Sql("HOLD_TIME_END", @"   AND rent.HOLD_TIME<TO_DATE(@HOLD_TIME_END,'YYYY/MM/DD')+1 /*租赁设置时间_结束*/");
                           // DLR_ID feeds two conditions, so the vehicle must be both delivered by
                           // and sold by that dealer.
                           sp.Sql("DLR_ID", @" AND od.delivery_dlr_id=@DLR_ID");
                           sp.Sql("DLR_ID", @" and o.dlr_id=@DLR_ID");
                           // VIN is matched exactly here, whereas the other queries use LIKE.
                           sp.Sql("VIN", @"   AND OD.VIN=@VIN/*VIN*/");
                           sp.Like("CAR_LICENSE_NO", @"   AND car.CAR_LICENSE_NO LIKE @CAR_LICENSE_NO/*车牌号*/");
                           sp.Like("CUST_NAME", @"   AND CU.CUST_NAME LIKE @CUST_NAME/*客户姓名*/");
                           sp.Sql("DELIVERY_DATE_BEG", @"   AND d.DELIVERY_DATE >= TO_DATE(@DELIVERY_DATE_BEG,'YYYY/MM/DD') /*交车时间_起始*/");
                           sp.Sql("DELIVERY_DATE_END", @"   AND d.DELIVERY_DATE<TO_DATE(@DELIVERY_DATE_END,'YYYY/MM/DD')+1/*交车时间_结束*/");

                           // Newest deliveries come first, which also sets the page order for
                           // QueryPage.
                           sp.Sql(@" ORDER BY D.DELIVERY_DATE DESC");

            // Any IS_REPORT value other than "1", including a missing one, gives the paged result.
            // "1" gives the full table wrapped with DT_RESULT and a return flag of "1".
            if (dicParam.SafeGet("IS_REPORT") != "1")
            {
                return sp.QueryPage(dicParam, tran);
            }
            DataTable dt = sp.Query(dicParam, tran);
            IDictionary<string, object> dic = new Dictionary<string, object>();
            dic[StaticConstant.DT_RESULT] = dt;
            dic[MessageType.消息返回标记] = "1"; 
            return dic;
        }

        /// <summary>
        /// 新增　
        /// </summary>
        public int InsertRentCar(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // HOLD_TIME and LAST_UPDATED_DATE take the database SYSDATE and IS_ENABLE is fixed at
            // 1. Only the six listed dicParam keys are bound as parameters.
            int iRecordCount = SqlQueryParser.Update(
@"INSERT INTO T_MDM_VE_LEASEHOLD_CAR
(
 LH_CAR_ID   ,/*租车ID*/
 VIN   ,/*VIN码*/
 HOLD_STATUS   ,/*租赁状态*/
 HOLD_TIME   ,/*设置日期*/
 MODIFIER   ,/*设定人员*/
 IS_ENABLE   ,/*是否有效*/
 NETCODE   ,/*网点编码*/
 LAST_UPDATED_DATE   ,/*最后修改日期*/
 SEC_NETCODE   /*二网编码*/
)
VALUES
(
 @LH_CAR_ID   ,/*租车ID*/
 @VIN   ,/*VIN码*/
 @HOLD_STATUS   ,/*租赁状态*/
 SYSDATE   ,/*设置日期*/
 @MODIFIER   ,/*设定人员*/
 1   ,/*是否有效*/
 @NETCODE   ,/*网点编码*/
 SYSDATE   ,/*最后修改日期*/
 @SEC_NETCODE   /*二网编码*/
)", dicParam, tran, "LH_CAR_ID", "VIN", "HOLD_STATUS", "MODIFIER", "NETCODE", "SEC_NETCODE");
            // An insert that affects no rows is reported as a ConcurrencyException, the same as a
            // failed version check.
            if (iRecordCount <= 0)
            {
                throw new ConcurrencyException();
            }
            return iRecordCount;
        }

        /// <summary>
        /// 更新　
        /// </summary>
        public int UpdateRentCar(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            int iRecordCount;

            // An empty LH_CAR_ID means there is no current lease row to retire, so only the insert
            // runs.
            if (!string.IsNullOrEmpty(dicParam["LH_CAR_ID"]))
            {
                // The row is disabled only if UPDATE_CONTROL_ID still matches the value the caller
                // read. If another change has already altered it, no row is updated and the
                // ConcurrencyException stops the insert.
                iRecordCount = SqlQueryParser.Update(
@"UPDATE T_MDM_VE_LEASEHOLD_CAR B
              SET
              B.IS_ENABLE = 0 /*是否有效*/
              WHERE 1=1 
              AND B.LH_CAR_ID=@LH_CAR_ID /*租车ID*/
              AND B.UPDATE_CONTROL_ID= @UPDATE_CONTROL_ID/*并发控制字段*/", dicParam, tran, "LH_CAR_ID", "UPDATE_CONTROL_ID");
                if (iRecordCount <= 0)
                {
                    throw new ConcurrencyException();
                }
            }
            // Overwrites the caller's LH_CAR_ID with a new GUID, so after the call dicParam holds
            // the new row's id, not the disabled one.
            dicParam["LH_CAR_ID"] = StringHelper.GetGUID();
            iRecordCount = InsertRentCar(tran, dicParam);
            if (iRecordCount <= 0)
            {
                throw new ConcurrencyException();
            }
            return iRecordCount;
        }

        /// <summary>
        /// Lists superseded lease settings: an inner join on rows with is_enable '0' returns only
        /// disabled lease rows, with status decoded through VE0239 and times formatted as text.
        /// </summary>
        public DataTable QueryHistoryRentCar(IDictionary<string, string> dicParam)
        {
            SqlQueryParser sp = new SqlQueryParser();
            sp.Sql(
@"select od.vin,
       od.car_id,
       o.buy_cust_id,
       cu.cust_name,
       c.CAR_BRAND_CN,
       c.CAR_SERIES_CNCODE CAR_SERIES_CN,
       c.SMALL_CAR_TYPE_CN,
c.SMALL_CAR_TYPE_en,
       TO_CHAR(  d.delivery_date,'YYYY-MM-DD HH24:MI:SS') AS delivery_date,
       car.car_license_no,
       rent.lh_car_id,
       rent.update_control_id,
       f_db_getlookvalue('VE0239', rent.hold_status,'') hold_status,
       to_char(rent.hold_time, 'yyyy-mm-dd hh24:mi:ss') hold_time,
       rent.is_enable
from t_ve_bu_sale_order_d od
join t_ve_bu_sale_order o on o.sale_order_id=od.sale_order_id
join t_mdm_dlr_cust_info cu on cu.dlr_cust_no=o.buy_cust_id
join t_ve_bu_delivery_order d on d.sale_order_d_id=od.sale_order_d_id
join v_ve_base_cartypeconfig c on c.car_config_id=od.car_config_id
join t_mdm_dlr_car car on car.car_id=od.car_id
Join T_MDM_VE_LEASEHOLD_CAR rent on rent.vin=od.vin
WHERE 1=1 AND rent.is_enable='0' and nvl(od.abnormal_type,'0')='0' 
                        ");
            // The lease table is inner joined here, so a dealer code filter in the WHERE clause
            // has the same effect as one in the join.
            sp.Sql("DLR_CODE", @"AND rent.NETCODE= @DLR_CODE");
            sp.Sql("DLR_ID", @" and O.DLR_ID=@DLR_ID");
            sp.Sql("VIN", @" AND OD.VIN=@VIN");

            return sp.Query(dicParam);
        }

        /// <summary>
        /// 将逗号分隔的编码转为安全的 SQL 字符串列表
        /// </summary>
        private static string ToSqlInList(string codes)
        {
            // An empty or null input gives an empty string, which would leave "IN ()" in the
            // caller's SQL. QueryEnableCarOrder only calls this with a non-empty value.
            if (string.IsNullOrEmpty(codes))
            {
                return string.Empty;
            }
            string[] items = codes.Split(',');
            for (int i = 0; i < items.Length; i++)
            {
                string item = items[i].Trim();
                // Each item is trimmed and loses one pair of surrounding quotes, then any inner
                // quotes are doubled before wrapping. For example " A, 'B' ,C'D" becomes
                // 'A','B','C''D', and an empty item becomes ''.
                if (item.Length >= 2 && item.StartsWith("'") && item.EndsWith("'"))
                {
                    item = item.Substring(1, item.Length - 2);
                }
                items[i] = "'" + item.Replace("'", "''") + "'";
            }
            return string.Join(",", items);
        }

    }
}
