/*
 * Reads delivered vehicles together with their row in the T_VE_DB_CARWINGS_SYN sync table, and
 * writes that table. It also reads the customer, vehicle, owner-relation and delivery-order data
 * for a delivered vehicle. Every query builds its SQL through a SqlQueryParser: a fixed SELECT,
 * then fragments keyed by names in dicParam, then a Query or QueryPage call. The insert and update
 * run inside the caller's DbTransaction and throw ConcurrencyException when no row is affected. An
 * update needs the SYN_ID and UPDATE_CONTROL_ID that the delivery query returns for the same row.
 */
using System;
using System.Collections.Generic;
using System.Data;

using EVRILIO.DataAccess.Common;
using EVRILIO.Tools;
using System.Data.Common;


namespace EVRILIO.DataAccess.Vehicle.Bill
{
    /// <summary>
    /// 交车信息同步数据层
    /// </summary>
    public class DCARWINGS
    {
        #region 交车相关信息同步到中心
        /// <summary>
        /// 查询已经交车的车辆信息
        /// </summary>
        /// <param name="dicParam">查询参数</param>
        /// <returns></returns>
        public IDictionary<string, object> QueryCARWINGSDeliveryInfo(IDictionary<string, string> dicParam)
        {
            //SQL解析器对象
            SqlQueryParser parser = new SqlQueryParser();
            // SYN is LEFT JOINed, so a delivered vehicle with no sync row still appears, with null
            // SYN columns. NVL then reports its status as '0' (未同步). IS_SELECTED is a constant 0
            // column that only this paged variant returns. The sync row must match both the VIN
            // and the order's dealer, so a sync row written under another DLR_ID is not picked up.
            parser.Sql(@"SELECT

0 as IS_SELECTED,
OD.SALE_ORDER_D_ID,
       CU.DLR_CUST_NO,
       CU.CUST_NAME,
       CI.CAR_BRAND_CN,
       CI.CAR_SERIES_CN,
       CI.SMALL_CAR_TYPE_CODE,
       SYN.SYN_ID,
       SYN.UPDATE_CONTROL_ID,
       OD.VIN,
       C.CAR_LICENSE_NO AS CAR_LICENSE,
       TO_CHAR(CS.DELIVERY_DATE, 'YYYY/MM/DD HH24:MI:SS') AS DELIVERY_DATE,
       TO_CHAR(SYN.CREATED_DATE, 'YYYY/MM/DD HH24:MI:SS') CREATED_DATE,
       NVL(SYN.SYSNC_STATUE, '0') SYSNC_STATUE,
       DECODE(NVL(SYN.SYSNC_STATUE, '0'), '0', '未同步', '1', '已同步') SYSNC_STATUE_NAME,
       TO_CHAR(SYN.LAST_UPDATED_DATE, 'YYYY/MM/DD HH24:MI:SS') LAST_UPDATED_DATE
  FROM T_VE_BU_SALE_ORDER_D OD
  JOIN T_VE_BU_SALE_ORDER O ON O.SALE_ORDER_ID = OD.SALE_ORDER_ID
  JOIN T_MDM_DLR_CAR_SALE CS ON CS.VIN=OD.VIN
  JOIN V_VE_BASE_CARTYPECONFIG CI
    ON CI.CAR_CONFIG_ID = OD.CAR_CONFIG_ID
  JOIN T_MDM_DLR_CAR C
    ON C.VIN = OD.VIN
 INNER JOIN T_MDM_DLR_CUST_INFO CU
    ON CU.DLR_CUST_NO = CS.CUST_ID
  LEFT JOIN T_VE_DB_CARWINGS_SYN SYN
    ON SYN.VIN = OD.VIN
   AND SYN.DLR_ID = O.DLR_ID
 WHERE 1 = 1
   AND OD.IS_ENABLE = '1'
                                    ");
            // Each keyed fragment starts with AND so it can follow the fixed WHERE 1 = 1. Its
            // @name placeholder matches the dicParam key given as the first argument.
            parser.Sql("DLR_ID", " AND O.DLR_ID=@DLR_ID", DbDataType.String);
            parser.Sql("CUST_NAME", "   AND CU.CUST_NAME = @CUST_NAME", DbDataType.String);
            parser.Sql("VIN", "   AND OD.VIN = @VIN", DbDataType.String);
            // The licence filter goes through Like, not an exact-match Sql fragment, and it reads
            // the C.CAR_LICENSE_NO column, which the SELECT exposes as CAR_LICENSE.
            parser.Like("CAR_LICENSE_NO", "   AND C.CAR_LICENSE_NO LIKE @CAR_LICENSE_NO");
            // The filter compares through the same NVL as the SELECT, so SYSNC_STATUE='0' matches
            // both rows marked unsynced and vehicles with no sync row at all.
            parser.Sql("SYSNC_STATUE", "   AND NVL(SYN.SYSNC_STATUE,'0') = @SYSNC_STATUE", DbDataType.String);
            parser.Sql("DELIVERY_DATE_BEG", "   AND CS.DELIVERY_DATE >= TO_DATE(@DELIVERY_DATE_BEG, 'YYYY/MM/DD')", DbDataType.String);
            // Adding 1 to the parsed end day and using < keeps the whole end day. Times up to
            // 23:59:59 on that day pass, and midnight of the next day does not.
            parser.Sql("DELIVERY_DATE_END", "   AND CS.DELIVERY_DATE < TO_DATE(@DELIVERY_DATE_END, 'YYYY/MM/DD') + 1", DbDataType.String);
            // These filters test SYN columns, which are null for vehicles without a sync row. Any
            // of the four date filters therefore drops those vehicles, as an inner join on SYN
            // would.
            parser.Sql("CREATED_DATE_BEG", "   AND SYN.CREATED_DATE >= TO_TIMESTAMP(@CREATED_DATE_BEG, 'YYYY/MM/DD')", DbDataType.String);
            parser.Sql("CREATED_DATE_END", "   AND SYN.CREATED_DATE < TO_TIMESTAMP(@CREATED_DATE_END, 'YYYY/MM/DD') + 1", DbDataType.String);
            parser.Sql("UPDATE_DATE_BEG", "         AND SYN.LAST_UPDATED_DATE >= TO_TIMESTAMP(@UPDATE_DATE_BEG, 'YYYY/MM/DD')", DbDataType.String);
            parser.Sql("UPDATE_DATE_END", "         AND SYN.LAST_UPDATED_DATE < TO_TIMESTAMP(@UPDATE_DATE_END, 'YYYY/MM/DD') + 1", DbDataType.String);
            // Appended after all optional fragments because ORDER BY must close the statement. The
            // null check drops sale rows that have no delivery date yet.
            parser.Sql(@" and cs.delivery_date is not  null ORDER BY OD.CREATED_DATE DESC");
            // QueryPage returns a dictionary rather than a DataTable. This is the one method here
            // that does not use Query.
            return parser.QueryPage(dicParam);
        }
       
        /// <summary>
        /// 查询已经交车的车辆信息
        /// </summary>
        /// <param name="dicParam">查询参数</param>
        /// <returns></returns>
        public DataTable QueryCARWINGSDeliveryInfoForReport(IDictionary<string, string> dicParam)
        {
            //SQL解析器对象
            SqlQueryParser parser = new SqlQueryParser();
            // Same joins, filters and ordering as QueryCARWINGSDeliveryInfo, without the
            // IS_SELECTED column. The result comes back as a DataTable through Query, not through
            // QueryPage. A change to one SQL usually needs the same change in the other.
            parser.Sql(@"SELECT OD.SALE_ORDER_D_ID,
       CU.DLR_CUST_NO,
       CU.CUST_NAME,
       CI.CAR_BRAND_CN,
       CI.CAR_SERIES_CN,
       CI.SMALL_CAR_TYPE_CODE,
       SYN.SYN_ID,
       SYN.UPDATE_CONTROL_ID,
       OD.VIN,
       C.CAR_LICENSE_NO AS CAR_LICENSE,
       TO_CHAR(CS.DELIVERY_DATE, 'YYYY/MM/DD HH24:MI:SS') AS DELIVERY_DATE,
       TO_CHAR(SYN.CREATED_DATE, 'YYYY/MM/DD HH24:MI:SS') CREATED_DATE,
       NVL(SYN.SYSNC_STATUE, '0') SYSNC_STATUE,
       DECODE(NVL(SYN.SYSNC_STATUE, '0'), '0', '未同步', '1', '已同步') SYSNC_STATUE_NAME,
       TO_CHAR(SYN.LAST_UPDATED_DATE, 'YYYY/MM/DD HH24:MI:SS') LAST_UPDATED_DATE
  FROM T_VE_BU_SALE_ORDER_D OD
  JOIN T_VE_BU_SALE_ORDER O ON O.SALE_ORDER_ID = OD.SALE_ORDER_ID
  JOIN T_MDM_DLR_CAR_SALE CS ON CS.VIN=OD.VIN
  JOIN V_VE_BASE_CARTYPECONFIG CI
    ON CI.CAR_CONFIG_ID = OD.CAR_CONFIG_ID
  JOIN T_MDM_DLR_CAR C
    ON C.VIN = OD.VIN
 INNER JOIN T_MDM_DLR_CUST_INFO CU
    ON CU.DLR_CUST_NO = CS.CUST_ID
  LEFT JOIN T_VE_DB_CARWINGS_SYN SYN
    ON SYN.VIN = OD.VIN
   AND SYN.DLR_ID = O.DLR_ID
 WHERE 1 = 1
   AND OD.IS_ENABLE = '1'
                                    ");
            parser.Sql("DLR_ID", " AND O.DLR_ID=@DLR_ID", DbDataType.String);
            parser.Sql("CUST_NAME", "   AND CU.CUST_NAME = @CUST_NAME", DbDataType.String);
            parser.Sql("VIN", "   AND OD.VIN = @VIN", DbDataType.String);
            parser.Like("CAR_LICENSE_NO", "   AND C.CAR_LICENSE_NO LIKE @CAR_LICENSE_NO");
            parser.Sql("SYSNC_STATUE", "   AND NVL(SYN.SYSNC_STATUE,'0') = @SYSNC_STATUE", DbDataType.String);
            parser.Sql("DELIVERY_DATE_BEG", "   AND CS.DELIVERY_DATE >= TO_DATE(@DELIVERY_DATE_BEG, 'YYYY/MM/DD')", DbDataType.String);
            parser.Sql("DELIVERY_DATE_END", "   AND CS.DELIVERY_DATE < TO_DATE(@DELIVERY_DATE_END, 'YYYY/MM/DD') + 1", DbDataType.String);
            parser.Sql("CREATED_DATE_BEG", "   AND SYN.CREATED_DATE >= TO_TIMESTAMP(@CREATED_DATE_BEG, 'YYYY/MM/DD')", DbDataType.String);
            parser.Sql("CREATED_DATE_END", "   AND SYN.CREATED_DATE < TO_TIMESTAMP(@CREATED_DATE_END, 'YYYY/MM/DD') + 1", DbDataType.String);
            parser.Sql("UPDATE_DATE_BEG", "         AND SYN.LAST_UPDATED_DATE >= TO_TIMESTAMP(@UPDATE_DATE_BEG, 'YYYY/MM/DD')", DbDataType.String);
            parser.Sql("UPDATE_DATE_END", "         AND SYN.LAST_UPDATED_DATE < TO_TIMESTAMP(@UPDATE_DATE_END, 'YYYY/MM/DD') + 1", DbDataType.String);
            // As in the paged query, the delivery-date check and the ORDER BY must stay the last
            // fragment.
            parser.Sql(@" and cs.delivery_date is not  null ORDER BY OD.CREATED_DATE DESC");
            return parser.Query(dicParam);
        }
        /// <summary>
        /// 新增数据到交车信息同步表
        /// </summary>
        /// <param name="tran">DbTransaction</param>
        /// <param name="dicParam">参数</param>
        /// <returns>影响行数</returns>
        public int AddCarWingsInfo(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // CREATOR and MODIFIER are both bound from the MODIFIER entry, so the caller supplies
            // one user value for both. UPDATE_CONTROL_ID is not in the column list.
            int count = SqlQueryParser.Update(@"INSERT INTO T_VE_DB_CARWINGS_SYN(
              SYN_ID,
              VIN,
              DLR_ID,
              CREATOR,
              MODIFIER,
              SYSNC_STATUE
              )
              VALUES
              (
              @SYN_ID,
              @VIN,
              @DLR_ID,
              @MODIFIER,
              @MODIFIER,
              @SYSNC_STATUE
              )", dicParam, tran,
              "SYN_ID", "VIN",
              "DLR_ID", "MODIFIER", "MODIFIER",
              "SYSNC_STATUE");

            // Zero affected rows is turned into an exception. The caller's transaction then does
            // not go on as though the sync row exists.
            if (count <= 0)
            {
                throw new ConcurrencyException();
            }

            return count;
        }

        /// <summary>
        /// 更新中心同步状态
        /// </summary>
        /// <param name="tran">DbTransaction</param>
        /// <param name="dicParam">参数</param>
        /// <returns>影响行数</returns>
        public int UpdateCARWINGSInfo(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // This is an optimistic lock. The row is matched by SYN_ID and by the
            // UPDATE_CONTROL_ID the caller read earlier, and SYS_GUID() then replaces that id. If
            // two callers read the same row, the first update changes the id. The second then
            // matches 0 rows and gets ConcurrencyException. LAST_UPDATED_DATE is set from the
            // database clock, not from the parameters.
            int count = SqlQueryParser.Update(@"UPDATE T_VE_DB_CARWINGS_SYN B
                 SET B.MODIFIER          = @MODIFIER,
                     B.LAST_UPDATED_DATE = SYSTIMESTAMP,
                     B.IS_ENABLE         = @IS_ENABLE,
                     B.SYSNC_STATUE      = @SYSNC_STATUE,
                     B.UPDATE_CONTROL_ID = SYS_GUID()
               WHERE 1 = 1
                 AND B.SYN_ID = @SYN_ID
                 AND B.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID", dicParam, tran,
                "MODIFIER", "IS_ENABLE", "SYSNC_STATUE",
                "SYN_ID", "UPDATE_CONTROL_ID");

            // A missing SYN_ID and a stale UPDATE_CONTROL_ID both give 0 rows, so both surface as
            // the same ConcurrencyException.
            if (count <= 0)
            {
                throw new ConcurrencyException();
            }

            return count;
        }

        #endregion

        /// <summary>
        /// 查询交付车辆的客户信息
        /// </summary>
        /// <param name="dicParam">SQL查询参数</param>
        /// <returns>DataTable</returns>
        public DataTable QueryDLRCustInfo(IDictionary<string, string> dicParam)
        {
            //SQL解析器对象
            SqlQueryParser parser = new SqlQueryParser();
            // CUST_CLASS_CODE '0' maps to 个人, and every other value, null included, maps to 公司.
            // The inner joins keep only customers who are linked as owner to a car record with the
            // same VIN and CAR_ID. D_FLAG, SEND_DATE, CREATED_DATE and PRIORITY are constants
            // built in the query. The car, person, company and relation queries below return the
            // same four columns.
            parser.Sql(
                        @"SELECT  A.DLR_CUST_NO AS CUST_NO ,
                                A.CUST_CLASS_CODE AS CUST_CLASS_CODE ,
                                 CASE  A.CUST_CLASS_CODE
                                WHEN '0' THEN '个人'
                                ELSE '公司'
                                END  CUST_CLASS ,
                                A.CUST_NAME ,
                                '0' D_FLAG,      
                                SYSDATE SEND_DATE,  
                                SYSDATE CREATED_DATE,
                                '0' PRIORITY    
                                FROM    T_MDM_DLR_CUST_INFO A
                               INNER  JOIN T_MDM_DLR_CAROWNER_CUST D ON A.DLR_CUST_NO = D.DLR_CUST_NO
                               INNER  JOIN T_MDM_DLR_CAR E ON D.VIN = E.VIN AND E.CAR_ID=D.CAR_ID
							   LEFT JOIN T_MDM_DLR_CUST_PERSON B ON A.DLR_CUST_NO = B.DLR_CUST_NO 
                               LEFT JOIN T_MDM_DLR_CUST_COMP C ON A.DLR_CUST_NO = C.DLR_CUST_NO
                                WHERE 1=1
                        ");

            
            // With neither DLR_CUST_NO nor VIN in dicParam, this query has no condition beyond the
            // joins.
            parser.Sql("DLR_CUST_NO", "        AND   A.DLR_CUST_NO = @DLR_CUST_NO", DbDataType.String);
            parser.Sql("VIN", "        AND   D.VIN = @VIN     ", DbDataType.String);

         
            return parser.Query(dicParam);
        }

        /// <summary>
        /// 查询交付车辆的车辆信息
        /// </summary>
        /// <param name="dicParam">SQL查询参数</param>
        /// <returns>DataTable</returns>
        public DataTable QueryCarInfo(IDictionary<string, string> dicParam)
        {
            //SQL解析器对象
            SqlQueryParser parser = new SqlQueryParser();
            // Both V_CARSERIES_CODE and V_CARSERIES_DESC are read from T.CAR_SERIES_CODE.
            // CARCONFIGID is taken from the config table's Old_Car_Config_Id column, not from
            // T.Car_Config_Id. DELIVERY_DLR_CODE comes from a scalar subquery on the sale table
            // and is null when the car has no sale row. Is_Enable='1' is placed in the inner
            // join's ON clause, so disabled cars are excluded.
            parser.Sql(
                        @"SELECT  VIN ,
                                T.CAR_SERIES_CODE V_CARSERIES_CODE ,
                                T.CAR_SERIES_CODE V_CARSERIES_DESC ,
                                C.Old_Car_Config_Id CARCONFIGID,
                                T.CAR_COLOR_CODE COLOR ,
                                T.CAR_LICENSE_FIRSTSECT CAR_LICENSE_FIRSTSECT ,
                                T.CAR_LICENSE CAR_LICENSE ,
                                T.CAR_LICENSE_NO CAR_LICENSE_NO ,
                               (SELECT A.SALE_DLR_CODE FROM T_MDM_DLR_CAR_SALE A WHERE A.CAR_ID =T.CAR_ID ) DELIVERY_DLR_CODE,
                                            '0' D_FLAG,      
                                            SYSDATE SEND_DATE,  
                                            SYSDATE CREATED_DATE,
                                            '0' PRIORITY    
                                            FROM    T_MDM_DLR_CAR T
                                             INNER JOIN t_mdm_ve_car_config C
                                              ON T.Car_Config_Id=C.Car_Config_Id AND T.Is_Enable='1'
                        ");

            
            // The base SQL has no WHERE, so this VIN fragment carries its own WHERE keyword. It is
            // the only filter this query has.
            parser.Sql("VIN", "        WHERE   T.VIN = @VIN     ", DbDataType.String);

         
            return parser.Query(dicParam);
        }

        /// <summary>
        /// 查询交付车辆的个人客户信息
        /// </summary>
        /// <param name="dicParam">SQL查询参数</param>
        /// <returns>DataTable</returns>
        public DataTable QueryPersonCustInfo(IDictionary<string, string> dicParam)
        {
            //SQL解析器对象
            SqlQueryParser parser = new SqlQueryParser();
            // DECODE gives 女 for gender code '0' and 男 for '1', and null for any other code. The
            // address join takes type '01' for class '0' customers and type '11' for class '1'
            // customers. A customer with no such address row gets a null ADDR. The certificate
            // type name comes from a scalar lookup on T_MDM_CRED_TYPE. EMAIL, phones and ZIP are
            // returned as empty constants.
            parser.Sql(
                        @"  SELECT A.DLR_CUST_NO AS CUST_NO,
       A.BIRTH_DATE,
       DECODE(A.GENDER_CODE, '0', '女', '1', '男') AS GENDER,
       A.CUST_NAME AS CUST_NAME,
       A.GENDER_CODE,
       A.CRED_TYPE_CODE AS CERT_TYPE_CODE,
       (SELECT CR.CRED_TYPE_NAME
          FROM T_MDM_CRED_TYPE CR
         WHERE CR.CRED_TYPE_CODE = A.CRED_TYPE_CODE) AS CERT_TYPE,
       A.CRED_NO CERT_NO,
       '' EMAIL,
       '' HOME_PHONE,
       '' OFFICE_PHONE,
       '' ZIP,
       ADDR.ADDR_PROVINCE || ADDR.ADDR_CITY || ADDR.ADDR_COUNTY ||
       ADDR.ADDR_STREET AS ADDR,
       '0' D_FLAG,
       SYSDATE SEND_DATE,
       SYSDATE CREATED_DATE,
       '0' PRIORITY
  FROM T_MDM_DLR_CUST_INFO A
 INNER JOIN T_MDM_DLR_CAROWNER_CUST D
    ON A.DLR_CUST_NO = D.DLR_CUST_NO
 INNER JOIN T_MDM_DLR_CAR E
    ON D.VIN = E.VIN
   AND E.CAR_ID = D.CAR_ID
  LEFT JOIN T_MDM_CUST_ADDR ADDR
    ON A.DLR_CUST_NO = ADDR.CUST_NO
   AND  ((A.CUST_CLASS_CODE = '0' AND ADDR.ADDR_TYPE_CODE = '01') OR
       (A.CUST_CLASS_CODE = '1' AND ADDR.ADDR_TYPE_CODE = '11'))
  LEFT JOIN T_MDM_DLR_CUST_PERSON B
    ON A.DLR_CUST_NO = B.DLR_CUST_NO
  LEFT JOIN T_MDM_DLR_CUST_COMP C
    ON A.DLR_CUST_NO = C.DLR_CUST_NO WHERE   1=1
                        ");

            
            // These fragments follow the fixed WHERE 1=1 at the end of the base SQL, so each one
            // starts with AND.
            parser.Sql("DLR_CUST_NO", "        AND A.DLR_CUST_NO = @DLR_CUST_NO     ", DbDataType.String);
            parser.Sql("VIN", "        AND   D.VIN = @VIN     ", DbDataType.String);

         
            return parser.Query(dicParam);
        }

        /// <summary>
        /// 查询交付车辆的公司客户信息
        /// </summary>
        /// <param name="dicParam">SQL查询参数</param>
        /// <returns>DataTable</returns>
        public DataTable QueryCompanyCustInfo(IDictionary<string, string> dicParam)
        {
            //SQL解析器对象
            SqlQueryParser parser = new SqlQueryParser();
            // CUST_CLASS_CODE = '1' is part of the inner join to T_MDM_DLR_CUST_COMP, so only
            // company customers with a company row are returned. The inner join to T_MDM_COMP_KIND
            // also drops companies whose kind code has no entry there. The address comes only from
            // an enabled type '11' row in T_MDM_DLR_CUST_ADDR. This is a different table from the
            // T_MDM_CUST_ADDR that the person query uses.
            parser.Sql(
                        @" SELECT A.DLR_CUST_NO AS CUST_NO,
       A.CUST_FULL_NAME COMP_FULL_NAME,
       A.CUST_NAME COMP_SHORT_NAME,
       '' GUNO,
       '' EMAIL,
       '' PHONE1,
       '' ZIP,
       NVL(H.ADDR_PROVINCE, '') || NVL(H.ADDR_CITY, '') || NVL(H.ADDR_COUNTY, '') ||
       NVL(H.ADDR_STREET, '') AS ADDR,
       B.COMP_KIND_CODE COMP_KIND_CODE,
       KD.COMP_KIND_NAME AS COMP_KIND,
       '' AS FAX1,
       '' TRADE,
       '0' D_FLAG,
       SYSDATE SEND_DATE,
       SYSDATE CREATED_DATE,
       '0' PRIORITY
  FROM T_MDM_DLR_CUST_INFO A
 INNER   JOIN T_MDM_DLR_CUST_COMP B
    ON A.CUST_CLASS_CODE = '1'   AND 
		A.DLR_CUST_NO = B.DLR_CUST_NO
INNER JOIN T_MDM_DLR_CAROWNER_CUST D
    ON A.DLR_CUST_NO = D.DLR_CUST_NO
	 INNER JOIN T_MDM_COMP_KIND KD
	 ON KD.COMP_KIND_CODE = B.COMP_KIND_CODE
	 LEFT JOIN T_MDM_DLR_CUST_ADDR H ON A.DLR_CUST_NO = H.DLR_CUST_NO
          AND H.IS_ENABLE = '1' AND (A.CUST_CLASS_CODE = '1' AND H.ADDR_TYPE_CODE = '11')
            WHERE 1=1 
                        ");

            // The VIN filter tests the owner-relation table D. The customer is found through
            // ownership, so no join to a car table is made.
            parser.Sql("DLR_CUST_NO", "        AND   A.DLR_CUST_NO = @DLR_CUST_NO ", DbDataType.String);
            parser.Sql("VIN", "        AND   D.VIN = @VIN     ", DbDataType.String);

         
            return parser.Query(dicParam);
        }

        /// <summary>
        /// 查询客户与车辆的关系信息
        /// </summary>
        /// <param name="dicParam">SQL查询参数</param>
        /// <returns>DataTable</returns>
        public DataTable QueryRelationInfo(IDictionary<string, string> dicParam)
        {
            //SQL解析器对象
            SqlQueryParser parser = new SqlQueryParser();
            // IS_ENABLE = '1' is fixed in the WHERE, so the FLAG column is '1' on every row
            // returned. The optional fragments below can therefore start with AND.
            parser.Sql(
                        @" SELECT  A.DLR_CUST_NO CUST_NO ,
                                A.VIN ,
                                A.IS_ENABLE FLAG ,
                                '0' D_FLAG,      
                                SYSDATE SEND_DATE,  
                                SYSDATE CREATED_DATE,
                                '0' PRIORITY    
                                FROM    T_MDM_DLR_CAROWNER_CUST A
                                WHERE   A.IS_ENABLE = '1'
                        ");
         
            // VIN and DLR_CUST_NO can be combined, which narrows the result to a single owner
            // relation.
            parser.Sql("VIN", "        AND A.VIN = @VIN ", DbDataType.String);
            parser.Sql("DLR_CUST_NO", "        AND A.DLR_CUST_NO = @DLR_CUST_NO ", DbDataType.String);

            return parser.Query(dicParam);
        }
        /// <summary>
        /// 查询交车信息
        /// </summary>
        /// <param name="dicParam">SQL查询参数</param>
        /// <returns>DataTable</returns>
        public DataTable QueryDeliveringInfo(IDictionary<string, string> dicParam)
        {
            //SQL解析器对象
            SqlQueryParser parser = new SqlQueryParser();
            // IC_CARD_NO falls back to RETAIN_RECOMMEND_CARD_CODE when the intent record has no
            // card number. The sale order reaches the intent customer through CUST_INTENT_ID =
            // INTENT_CUST_NO. All joins are inner joins, so a delivery order with no match in any
            // of them is not returned.
            parser.Sql(
                @" SELECT D.SUB_SALE_ORDER_CODE,DR.DELIVERY_CODE,NVL(INTE.IC_CARD_NO,INTE.RETAIN_RECOMMEND_CARD_CODE) IC_CARD_NO,INTE.CUSTOMER_SOURCE,ve.SMALL_CAR_TYPE_CODE,dr.delivery_order_id
                          FROM T_VE_BU_DELIVERY_ORDER DR
                          JOIN T_VE_BU_SALE_ORDER_D D
                          ON DR.SALE_ORDER_D_ID=D.SALE_ORDER_D_ID
                          JOIN T_VE_BU_SALE_ORDER M
                            ON M.SALE_ORDER_ID = D.SALE_ORDER_ID
                          JOIN T_MDM_DLR_CUST_INTENT INTE
                            ON M.CUST_INTENT_ID=INTE.INTENT_CUST_NO
                          JOIN v_ve_base_cartypeconfig VE
                            ON VE.car_config_id=d.car_config_id
                            WHERE 1=1
                        ");
            // SALE_ORDER_ID is the only filter. One sale order can have several detail lines, so
            // it can return one row per delivery order across those lines.
            parser.Sql("SALE_ORDER_ID", "        AND M.SALE_ORDER_ID = @SALE_ORDER_ID ", DbDataType.String);
         
            return parser.Query(dicParam);
        }
    }
}
