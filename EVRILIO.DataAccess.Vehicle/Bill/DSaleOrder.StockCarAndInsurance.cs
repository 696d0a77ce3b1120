/*
 * Finds a dealer's in-stock cars that can be picked for a sale order, and reads and inserts
 * insurance sale orders. Each query method builds a SqlQueryParser, starting with a fixed SELECT
 * that ends in `WHERE 1=1`. It then adds `AND` fragments, each tied to a dictionary key, and runs
 * the whole thing with the caller's dictionary. The stock-car query picks one of three filter sets
 * from the sale type. Rows outside the chosen state rules are never returned. The insert runs
 * inside a transaction the caller owns and raises ConcurrencyException when no row is written. The
 * methods share no state, and their SQL uses Oracle functions such as NVL, DECODE, SYSDATE and
 * SYS_GUID.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using EVRILIO.DataAccess.Common;
using EVRILIO.Tools;
using EVRILIO.Tools.DataHandle;

namespace EVRILIO.DataAccess.Vehicle.Bill
{
   public partial class DSaleOrder
   {

        #region 现车配车开单
        /// <summary>
        /// Returns cars that can be attached to an order of the given sale type. Types -1, 1, 2 and
        /// 6 take free or self-assigned cars in moving state PM910. Type 3 takes unassigned cars
        /// with no exchange flag. Types 4, 5 and 7 take cars in assign state 2 or 3 and moving
        /// state 20 that are tied to the given order code. Any other type runs no query and returns
        /// an empty table with no columns.
        /// </summary>
        public DataTable QueryContractStockCar(IDictionary<string, string> dicParam)
        {
            // SALE_TYPE_ID must be present and non-empty because it selects the branch below. It
            // is compared as an exact string, so a value such as "01" or " 1" matches no branch.
            DictionaryCheck.CheckStringNoEmpty(dicParam, "SALE_TYPE_ID", "销售类型");
            string saleTypeId = string.Empty;
            saleTypeId = dicParam["SALE_TYPE_ID"];
            // Stays as this empty, column-less table when the sale type matches none of the three
            // branches, so callers must handle a table with no rows and no schema.
            DataTable result = new DataTable();
            //查询门店现车--货车--现货销售，现车批售，零售
            if (saleTypeId == "-1" || saleTypeId == "1" || saleTypeId == "2" || saleTypeId=="6")
            {
                // This branch reads T_VE_DLR_CAR_STORE, while the other two branches read
                // T_MDM_DLR_CAR_STORE.
                SqlQueryParser parser = new SqlQueryParser();
                // The inner joins drop any car whose config, body color or interior color has no
                // master row under the same brand code. NET_SALE_PRICE takes the dealer's price
                // for the exact config and colors, or falls back to the HOST config price.
                // STOCK_DAYS truncates the elapsed days, so a car stocked 3.7 days ago shows "3".
                // The WHERE clause requires the quality state to be listed in both lookup types
                // VE0102 and VE0098, and the limit state (null read as '0') to be listed in
                // VE0103.
                parser.Sql(@"SELECT NVL(A.ASSIGN_STATE, '0') AS ASSIGN_STATE,
       DECODE(NVL(A.ASSIGN_STATE, '0'), '0', '未配车', '已配车') AS ASSIGN_STATE_NAME /*配车状态*/,
       A.MOVE_STATE,
       F_DB_GETLOOKVALUE('VE0212', A.MOVE_STATE, NULL) AS MOVE_STATE_NAME,
       A.CAR_ID, /*车籍ID*/
       A.VIN /*VIN码*/,
       D.CAR_HOUSE_NAME /*仓库*/,
       D.CAR_STOCK_HOUSE_ID /*仓库ID*/,
       C.CAR_BRAND_CODE, /* 品牌*/
       C.CAR_BRAND_CN, /* 品牌中文名称*/
       C.CAR_SERIES_ID, /*车系ID*/
       C.CAR_SERIES_CNCODE, /*车系中文名称*/
       C.BASE_SERIES_ID, /*基准车系ID*/
       C.BASE_CAR_SERIES_CN BASE_SERIES_CNCODE, /*基准车系中文名称*/
       C.SMALL_CAR_TYPE_CN, /* 车型小类中文名称*/
       C.CAR_CONFIG_ID, /*车型配置ID*/
       C.CAR_CONFIG_CODE, /*车型配置编码(18位码)*/
       CCL.CAR_COLOR_ID,
       CCL.CAR_COLOR_CODE, /*车辆颜色*/
       CCL.CAR_COLOR_NAME,
       CICL.CAR_INCOLOR_ID,
       CICL.CAR_INCOLOR_CODE, /*内饰颜色*/
       CICL.CAR_INCOLOR_NAME,
       TO_CHAR(TRUNC(SYSDATE - A.LAST_IN_DLRSTOCK_DATE)) AS STOCK_DAYS, /*库存天数*/
       H.CAR_SALE_PRICE, /*市场指导价*/
       A.ASSIGN_ORDER_CODE, /*配车关联单号*/
       A.IS_SPECITAL_PRICE, /*是否特价车*/
       B.ENGINE_NO, /*发动机号*/
       NVL(G.NET_SALE_PRICE, H.CAR_SALE_PRICE) AS NET_SALE_PRICE, /*销售价*/
       B.EXCHANGE_FLAG /*退换车标志*/
  /*FROM T_MDM_DLR_CAR_STORE A*/
     from T_VE_DLR_CAR_STORE A
 INNER JOIN T_MDM_DLR_CAR B
    ON A.VIN = B.VIN
   AND B.IS_ENABLE = 1

 INNER JOIN V_VE_BASE_CARTYPECONFIG C
    ON B.CAR_CONFIG_ID = C.CAR_CONFIG_ID
   AND B.CAR_BRAND_CODE = C.CAR_BRAND_CODE

 INNER JOIN T_MDM_CAR_COLOR CCL
    ON B.CAR_COLOR_ID = CCL.CAR_COLOR_ID
   AND B.CAR_BRAND_CODE = CCL.CAR_BRAND_CODE

 INNER JOIN T_MDM_CAR_INCOLOR CICL
    ON B.CAR_INCOLOR_ID = CICL.CAR_INCOLOR_ID
   AND B.CAR_BRAND_CODE = CICL.CAR_BRAND_CODE

  LEFT JOIN T_VE_DB_CAR_SALE_PRICE G
    ON G.CAR_CONFIG_ID = B.CAR_CONFIG_ID
   AND G.DLR_ID = A.DLR_ID
   AND G.CAR_INCOLOR_ID = B.CAR_INCOLOR_ID
   AND G.CAR_COLOR_ID = B.CAR_COLOR_ID
   AND G.IS_ENABLE = '1'
  LEFT JOIN T_MDM_VE_CAR_CONFIG_PRICE H
    ON B.CAR_CONFIG_ID = H.CAR_CONFIG_ID
   AND H.DLR_ID = 'HOST'
   AND H.IS_ENABLE = '1'

  LEFT JOIN T_VE_DB_CAR_STOCK_HOUSE D
    ON A.CAR_STOCK_HOUSE_ID = D.CAR_STOCK_HOUSE_ID
   AND D.IS_ENABLE = 1

                         WHERE 1 = 1
                           AND EXISTS (SELECT 1
                                  FROM T_CYVATRA_LOOKUP_VALUE
                                 WHERE LOOKUP_TYPE_CODE = 'VE0102'
                                   AND A.DLR_QUALITY_STATE = LOOKUP_VALUE_CODE)
                           AND EXISTS (SELECT 1
                                  FROM T_CYVATRA_LOOKUP_VALUE
                                 WHERE LOOKUP_TYPE_CODE = 'VE0103'
                                   AND NVL(A.DLR_LIMIT_STATE, '0') = LOOKUP_VALUE_CODE)
                           AND A.IS_ENABLE = 1
                           AND A.MOVE_STATE = 'PM910'
                           AND EXISTS (SELECT 1
                                          FROM T_CYVATRA_LOOKUP_VALUE
                                         WHERE LOOKUP_TYPE_CODE = 'VE0098'
                                           AND A.DLR_QUALITY_STATE = LOOKUP_VALUE_CODE)
                        ");
                // Each fragment is registered under the dictionary key of the same name, and that
                // key's value binds the same-named parameter. DLR_ID limits the result to one
                // dealer's stock.
                parser.Sql("DLR_ID", "AND A.DLR_ID=@DLR_ID", DbDataType.NVarChar);
                parser.Sql("CAR_CONFIG_ID", "AND B.CAR_CONFIG_ID = @CAR_CONFIG_ID", DbDataType.NVarChar);
                parser.Sql("CAR_COLOR_ID", "AND B.CAR_COLOR_ID = @CAR_COLOR_ID", DbDataType.NVarChar);
                parser.Sql("CAR_INCOLOR_ID", "AND B.CAR_INCOLOR_ID =@CAR_INCOLOR_ID", DbDataType.NVarChar);
                // A car with assign state '0' is kept. A car with assign state '1' is kept only
                // when it is assigned to the given order code.
                parser.Sql("ASSIGN_ORDER_CODE","AND (A.ASSIGN_STATE='0' OR (A.ASSIGN_STATE='1' AND A.ASSIGN_ORDER_CODE=@ASSIGN_ORDER_CODE))",DbDataType.NVarChar);
                // The explicit check means an empty ASSIGN_STATE adds no filter at all, instead of
                // a condition on an empty value.
                if (dicParam.ContainsKey("ASSIGN_STATE") && !string.IsNullOrEmpty(dicParam["ASSIGN_STATE"]))
                {
                      parser.Sql("ASSIGN_STATE", "AND A.ASSIGN_STATE = @ASSIGN_STATE", DbDataType.NVarChar);
                }
                // Handles VIN the same way as the other two branches. A missing or empty VIN adds
                // no condition.
                if (dicParam.ContainsKey("VIN") && !string.IsNullOrEmpty(dicParam["VIN"]))
                {
                    string _vin = dicParam["VIN"];
                    // A value of 17 or more characters (a full VIN) is matched exactly. A shorter
                    // value is matched anywhere in the VIN. For example, "A12345" becomes `LIKE
                    // '%A12345%'` and can return several cars.
                    if (_vin.Length >=17 )
                        parser.Sql("VIN", " AND A.VIN = @VIN", DbDataType.NVarChar);
                    else
                        parser.Sql("VIN", " AND A.VIN LIKE '%' || @VIN || '%'", DbDataType.NVarChar);
                }
                // Runs the built SQL with dicParam supplying every bound parameter, including ones
                // registered without an explicit check.
                result = parser.Query(dicParam);
            }
            //退车
            if (saleTypeId == "3")
            {
                // Return branch (type 3).
                SqlQueryParser parser = new SqlQueryParser();
                // Unlike the first branch, this base query has no VE0098 lookup check and no
                // moving-state condition. The moving-state check is added further down, with the
                // fixed conditions.
                parser.Sql(@"SELECT NVL(A.ASSIGN_STATE, '0') AS ASSIGN_STATE,
       DECODE(NVL(A.ASSIGN_STATE, '0'), '0', '未配车', '已配车') AS ASSIGN_STATE_NAME /*配车状态*/,
       A.MOVE_STATE,
       F_DB_GETLOOKVALUE('VE0212', A.MOVE_STATE, NULL) AS MOVE_STATE_NAME,
       A.CAR_ID, /*车籍ID*/
       A.VIN /*VIN码*/,
       D.CAR_HOUSE_NAME /*仓库*/,
       D.CAR_STOCK_HOUSE_ID /*仓库ID*/,
       C.CAR_BRAND_CODE, /* 品牌*/
       C.CAR_BRAND_CN, /* 品牌中文名称*/
       C.CAR_SERIES_ID, /*车系ID*/
       C.CAR_SERIES_CNCODE, /*车系中文名称*/
       C.BASE_SERIES_ID, /*基准车系ID*/
       C.BASE_CAR_SERIES_CN BASE_SERIES_CNCODE, /*基准车系中文名称*/
       C.SMALL_CAR_TYPE_CN, /* 车型小类中文名称*/
       C.CAR_CONFIG_ID, /*车型配置ID*/
       C.CAR_CONFIG_CODE, /*车型配置编码(18位码)*/
       CCL.CAR_COLOR_ID,
       CCL.CAR_COLOR_CODE, /*车辆颜色*/
       CCL.CAR_COLOR_NAME,
       CICL.CAR_INCOLOR_ID,
       CICL.CAR_INCOLOR_CODE, /*内饰颜色*/
       CICL.CAR_INCOLOR_NAME,
       TO_CHAR(TRUNC(SYSDATE - A.LAST_IN_DLRSTOCK_DATE)) AS STOCK_DAYS, /*库存天数*/
       H.CAR_SALE_PRICE, /*市场指导价*/
       A.ASSIGN_ORDER_CODE, /*配车关联单号*/
       A.IS_SPECITAL_PRICE, /*是否特价车*/
       B.ENGINE_NO, /*发动机号*/
       NVL(G.NET_SALE_PRICE, H.CAR_SALE_PRICE) AS NET_SALE_PRICE, /*销售价*/
       B.EXCHANGE_FLAG /*退换车标志*/
  FROM T_MDM_DLR_CAR_STORE A
 INNER JOIN T_MDM_DLR_CAR B
    ON A.VIN = B.VIN
   AND B.IS_ENABLE = 1

 INNER JOIN V_VE_BASE_CARTYPECONFIG C
    ON B.CAR_CONFIG_ID = C.CAR_CONFIG_ID
   AND B.CAR_BRAND_CODE = C.CAR_BRAND_CODE

 INNER JOIN T_MDM_CAR_COLOR CCL
    ON B.CAR_COLOR_ID = CCL.CAR_COLOR_ID
   AND B.CAR_BRAND_CODE = CCL.CAR_BRAND_CODE

 INNER JOIN T_MDM_CAR_INCOLOR CICL
    ON B.CAR_INCOLOR_ID = CICL.CAR_INCOLOR_ID
   AND B.CAR_BRAND_CODE = CICL.CAR_BRAND_CODE

  LEFT JOIN T_VE_DB_CAR_SALE_PRICE G
    ON G.CAR_CONFIG_ID = B.CAR_CONFIG_ID
   AND G.DLR_ID = A.DLR_ID
   AND G.CAR_INCOLOR_ID = B.CAR_INCOLOR_ID
   AND G.CAR_COLOR_ID = B.CAR_COLOR_ID
   AND G.IS_ENABLE = '1'
  LEFT JOIN T_MDM_VE_CAR_CONFIG_PRICE H
    ON B.CAR_CONFIG_ID = H.CAR_CONFIG_ID
   AND H.DLR_ID = 'HOST'
   AND H.IS_ENABLE = '1'

  LEFT JOIN T_VE_DB_CAR_STOCK_HOUSE D
    ON A.CAR_STOCK_HOUSE_ID = D.CAR_STOCK_HOUSE_ID
   AND D.IS_ENABLE = 1

                        WHERE 1=1
                        AND  EXISTS(SELECT 1 FROM T_CYVATRA_LOOKUP_VALUE WHERE LOOKUP_TYPE_CODE='VE0102' AND A.DLR_QUALITY_STATE= LOOKUP_VALUE_CODE)
                        AND  EXISTS(SELECT 1 FROM T_CYVATRA_LOOKUP_VALUE WHERE LOOKUP_TYPE_CODE='VE0103' AND NVL(A.DLR_LIMIT_STATE,'0')= LOOKUP_VALUE_CODE)
                        AND A.IS_ENABLE=1 
                        ");
                parser.Sql("DLR_ID", "AND A.DLR_ID=@DLR_ID", DbDataType.NVarChar);
                parser.Sql("CAR_CONFIG_ID", "AND B.CAR_CONFIG_ID = @CAR_CONFIG_ID", DbDataType.NVarChar);
                parser.Sql("CAR_COLOR_ID", "AND B.CAR_COLOR_ID = @CAR_COLOR_ID", DbDataType.NVarChar);
                parser.Sql("CAR_INCOLOR_ID", "AND B.CAR_INCOLOR_ID =@CAR_INCOLOR_ID", DbDataType.NVarChar);
                // Same VIN rule as the first branch: 17 or more characters gives an exact match,
                // fewer gives a substring match.
                if (dicParam.ContainsKey("VIN") && !string.IsNullOrEmpty(dicParam["VIN"]))
                {
                    string _vin = dicParam["VIN"];
                    if (_vin.Length >= 17)
                        parser.Sql("VIN", " AND A.VIN = @VIN", DbDataType.NVarChar);
                    else
                        parser.Sql("VIN", " AND A.VIN LIKE '%' || @VIN || '%'", DbDataType.NVarChar);
                }
                // Fixed conditions for returns: the car must be unassigned, have no exchange flag
                // (null counts as '0') and be in moving state PM910. They are appended after the
                // keyed fragments. Every fragment starts with AND after `WHERE 1=1`, so the order
                // in which they are added does not change the result.
                parser.Sql(@"AND A.ASSIGN_STATE='0' 
                        AND NVL(B.EXCHANGE_FLAG,'0')='0'
                        AND A.MOVE_STATE='PM910'
                        ");
                // The ASSIGN_ORDER_CODE value is not used in this branch even when the caller
                // supplies it.
                result = parser.Query(dicParam);
            }

            //换车
            if (saleTypeId == "4" || saleTypeId=="5" || saleTypeId=="7")
            {
                // Exchange branch (types 4, 5 and 7). It selects cars already in assign state 2 or
                // 3 rather than free stock.
                SqlQueryParser parser = new SqlQueryParser();
                parser.Sql(@"SELECT NVL(A.ASSIGN_STATE, '0') AS ASSIGN_STATE,
       DECODE(NVL(A.ASSIGN_STATE, '0'), '0', '未配车', '已配车') AS ASSIGN_STATE_NAME /*配车状态*/,
       A.MOVE_STATE,
       F_DB_GETLOOKVALUE('VE0212', A.MOVE_STATE, NULL) AS MOVE_STATE_NAME,
       A.CAR_ID, /*车籍ID*/
       A.VIN /*VIN码*/,
       D.CAR_HOUSE_NAME /*仓库*/,
       D.CAR_STOCK_HOUSE_ID /*仓库ID*/,
       C.CAR_BRAND_CODE, /* 品牌*/
       C.CAR_BRAND_CN, /* 品牌中文名称*/
       C.CAR_SERIES_ID, /*车系ID*/
       C.CAR_SERIES_CNCODE, /*车系中文名称*/
       C.BASE_SERIES_ID, /*基准车系ID*/
       C.BASE_CAR_SERIES_CN BASE_SERIES_CNCODE, /*基准车系中文名称*/
       C.SMALL_CAR_TYPE_CN, /* 车型小类中文名称*/
       C.CAR_CONFIG_ID, /*车型配置ID*/
       C.CAR_CONFIG_CODE, /*车型配置编码(18位码)*/
       CCL.CAR_COLOR_ID,
       CCL.CAR_COLOR_CODE, /*车辆颜色*/
       CCL.CAR_COLOR_NAME,
       CICL.CAR_INCOLOR_ID,
       CICL.CAR_INCOLOR_CODE, /*内饰颜色*/
       CICL.CAR_INCOLOR_NAME,
       TO_CHAR(TRUNC(SYSDATE - A.LAST_IN_DLRSTOCK_DATE)) AS STOCK_DAYS, /*库存天数*/
       H.CAR_SALE_PRICE, /*市场指导价*/
       A.ASSIGN_ORDER_CODE, /*配车关联单号*/
       A.IS_SPECITAL_PRICE, /*是否特价车*/
       B.ENGINE_NO, /*发动机号*/
       NVL(G.NET_SALE_PRICE, H.CAR_SALE_PRICE) AS NET_SALE_PRICE, /*销售价*/
       B.EXCHANGE_FLAG /*退换车标志*/
  FROM T_MDM_DLR_CAR_STORE A
 INNER JOIN T_MDM_DLR_CAR B
    ON A.VIN = B.VIN
   AND B.IS_ENABLE = 1

 INNER JOIN V_VE_BASE_CARTYPECONFIG C
    ON B.CAR_CONFIG_ID = C.CAR_CONFIG_ID
   AND B.CAR_BRAND_CODE = C.CAR_BRAND_CODE

 INNER JOIN T_MDM_CAR_COLOR CCL
    ON B.CAR_COLOR_ID = CCL.CAR_COLOR_ID
   AND B.CAR_BRAND_CODE = CCL.CAR_BRAND_CODE

 INNER JOIN T_MDM_CAR_INCOLOR CICL
    ON B.CAR_INCOLOR_ID = CICL.CAR_INCOLOR_ID
   AND B.CAR_BRAND_CODE = CICL.CAR_BRAND_CODE

  LEFT JOIN T_VE_DB_CAR_SALE_PRICE G
    ON G.CAR_CONFIG_ID = B.CAR_CONFIG_ID
   AND G.DLR_ID = A.DLR_ID
   AND G.CAR_INCOLOR_ID = B.CAR_INCOLOR_ID
   AND G.CAR_COLOR_ID = B.CAR_COLOR_ID
   AND G.IS_ENABLE = '1'
  LEFT JOIN T_MDM_VE_CAR_CONFIG_PRICE H
    ON B.CAR_CONFIG_ID = H.CAR_CONFIG_ID
   AND H.DLR_ID = 'HOST'
   AND H.IS_ENABLE = '1'

  LEFT JOIN T_VE_DB_CAR_STOCK_HOUSE D
    ON A.CAR_STOCK_HOUSE_ID = D.CAR_STOCK_HOUSE_ID
   AND D.IS_ENABLE = 1

                        WHERE 1=1
                        AND  EXISTS(SELECT 1 FROM T_CYVATRA_LOOKUP_VALUE WHERE LOOKUP_TYPE_CODE='VE0102' AND A.DLR_QUALITY_STATE= LOOKUP_VALUE_CODE)
                        AND  EXISTS(SELECT 1 FROM T_CYVATRA_LOOKUP_VALUE WHERE LOOKUP_TYPE_CODE='VE0103' AND NVL(A.DLR_LIMIT_STATE,'0')= LOOKUP_VALUE_CODE)
                        AND A.IS_ENABLE=1 
                        ");
                parser.Sql("DLR_ID", "AND A.DLR_ID=@DLR_ID", DbDataType.NVarChar);
                parser.Sql("CAR_CONFIG_ID", "AND B.CAR_CONFIG_ID = @CAR_CONFIG_ID", DbDataType.NVarChar);
                parser.Sql("CAR_COLOR_ID", "AND B.CAR_COLOR_ID = @CAR_COLOR_ID", DbDataType.NVarChar);
                parser.Sql("CAR_INCOLOR_ID", "AND B.CAR_INCOLOR_ID= @CAR_INCOLOR_ID", DbDataType.NVarChar);
                // Same VIN rule as the other branches: 17 or more characters gives an exact match,
                // fewer gives a substring match.
                if (dicParam.ContainsKey("VIN") && !string.IsNullOrEmpty(dicParam["VIN"]))
                {
                    string _vin = dicParam["VIN"];
                    if (_vin.Length >= 17)
                        parser.Sql("VIN", " AND A.VIN = @VIN", DbDataType.NVarChar);
                    else
                        parser.Sql("VIN", " AND A.VIN LIKE '%' || @VIN || '%'", DbDataType.NVarChar);
                }
                // Fixed conditions for exchanges: quality state '0', assign state 2 or 3, and
                // moving state 20. These replace the PM910 state used by the other two branches.
                parser.Sql(@"AND A.DLR_QUALITY_STATE='0'
                        AND A.ASSIGN_STATE IN ('2','3')
                        AND A.MOVE_STATE='20' ");
                // Unlike the first branch, there is no `ASSIGN_STATE='0'` alternative here. When
                // this fragment is applied, only cars already linked to this order code remain.
                parser.Sql("ASSIGN_ORDER_CODE","AND A.ASSIGN_ORDER_CODE=@ASSIGN_ORDER_CODE",DbDataType.NVarChar);
                result = parser.Query(dicParam);
            }
            // Holds the result of whichever branch ran, or the empty table from the start of the
            // method.
            return result;
        }


        #endregion
        /// <summary>
        /// 保险销售单查询
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryInsureSale(IDictionary<string,string> dicParam)
        {
            // Reads insurance sale orders. No key is mandatory, so an empty dictionary leaves only
            // the base query.
            SqlQueryParser parser = new SqlQueryParser();
            // The base query has no IS_ENABLE condition, so disabled rows are included unless the
            // caller passes IS_ENABLE.
            parser.Sql(@"SELECT 
                        INSURE_SALE_ORDER_ID   ,/*保险销售单ID*/
                        INSURE_SALE_ORDER_CODE   ,/*保险销售单编码*/
                        SALE_ORDER_D_ID   ,/*销售子单ID*/
                        VIN   ,/*VIN码*/
                        INSURE_COMP_ID   ,/*保险公司ID*/
                        INSURE_TOTAL_AMOUNT   ,/*投保金额*/
                        INSURE_PRESENT_AMOUNT   ,/*赠送金额*/
                        INSURE_DUE_AMOUNT   ,/*保险应收金额*/
                        INSURE_RECEIVED_AMOUNT   ,/*保险已收金额*/
                        DLR_ID   ,/*专营店ID*/
                        CAR_BRAND_CODE   ,/*车辆品牌编码*/
                        CREATOR   ,/*创建人*/
                        CREATED_DATE   ,/*创建时间*/
                        MODIFIER   ,/*最后更新人员*/
                        LAST_UPDATED_DATE   ,/*最后更新时间*/
                        IS_ENABLE   ,/*是否可用*/
                        UPDATE_CONTROL_ID   /*并发控制字段*/
                         FROM T_VE_BU_INSURE_SALE_ORDER
                         WHERE 1=1
                        ");
            // Every filter is an exact equality on one column, so there is no partial VIN match
            // here, unlike in the stock-car query.
            parser.Sql("INSURE_SALE_ORDER_ID", " AND INSURE_SALE_ORDER_ID = @INSURE_SALE_ORDER_ID/*保险销售单ID*/", DbDataType.NVarChar);
            parser.Sql("INSURE_SALE_ORDER_CODE", "AND INSURE_SALE_ORDER_CODE = @INSURE_SALE_ORDER_CODE/*保险销售单编码*/", DbDataType.NVarChar);
            parser.Sql("SALE_ORDER_D_ID", "AND SALE_ORDER_D_ID = @SALE_ORDER_D_ID/*销售子单ID*/", DbDataType.NVarChar);
            parser.Sql("VIN", "AND VIN = @VIN/*VIN码*/", DbDataType.NVarChar);
            parser.Sql("INSURE_COMP_ID", "AND INSURE_COMP_ID = @INSURE_COMP_ID/*保险公司ID*/", DbDataType.NVarChar);
            parser.Sql("DLR_ID", "AND DLR_ID = @DLR_ID/*专营店ID*/", DbDataType.NVarChar);
            parser.Sql("CAR_BRAND_CODE", "AND CAR_BRAND_CODE = @CAR_BRAND_CODE/*车辆品牌编码*/", DbDataType.NVarChar);
            parser.Sql("IS_ENABLE", "AND IS_ENABLE = @IS_ENABLE/*是否可用*/", DbDataType.NVarChar);
            // Filtering on UPDATE_CONTROL_ID can confirm that a row still carries the GUID written
            // when it was last changed.
            parser.Sql("UPDATE_CONTROL_ID", "AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID/*并发控制字段*/", DbDataType.NVarChar);

            // Returns the matching rows with the columns listed in the SELECT.
            return parser.Query(dicParam);
        }
        /// <summary>
        /// 保险销售单添加
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int AddInsureSalle(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // These checks guard the keys that the insert needs. INSURE_PRESENT_AMOUNT and
            // INSURE_RECEIVED_AMOUNT are bound as well but not checked, so they may be left out.
            // INSURE_COMP_ID is neither checked nor inserted, although the query above reads and
            // filters it.
            DictionaryCheck.CheckStringNoEmpty(dicParam, "INSURE_SALE_ORDER_ID", "保险销售单ID");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "INSURE_SALE_ORDER_CODE", "保险销售单编码");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "SALE_ORDER_D_ID", "销售子单ID");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "VIN", "VIN码");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "INSURE_TOTAL_AMOUNT", "投保金额");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "INSURE_DUE_AMOUNT", "保险应收金额");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "DLR_ID", "专营店ID");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "CAR_BRAND_CODE", "车辆品牌编码");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "USER_ID", "USER_ID");
            // CREATOR and MODIFIER both take USER_ID, and both dates take the database SYSDATE.
            // IS_ENABLE is fixed to '1', and UPDATE_CONTROL_ID gets a fresh SYS_GUID, which the
            // concurrency filter can later compare against. The string array lists the dictionary
            // keys bound as parameters. The statement runs inside the caller's transaction, so the
            // caller commits or rolls back.
            int count = SqlQueryParser.Update(@"INSERT INTO  T_VE_BU_INSURE_SALE_ORDER
              (
              INSURE_SALE_ORDER_ID   ,/*保险销售单ID*/
              INSURE_SALE_ORDER_CODE   ,/*保险销售单编码*/
              SALE_ORDER_D_ID   ,/*销售子单ID*/
              VIN   ,/*VIN码*/ 
              INSURE_TOTAL_AMOUNT   ,/*投保金额*/
              INSURE_PRESENT_AMOUNT   ,/*赠送金额*/
              INSURE_DUE_AMOUNT   ,/*保险应收金额*/
              INSURE_RECEIVED_AMOUNT   ,/*保险已收金额*/
              DLR_ID   ,/*专营店ID*/
              CAR_BRAND_CODE   ,/*车辆品牌编码*/
              CREATOR   ,/*创建人*/
              CREATED_DATE   ,/*创建时间*/
              MODIFIER   ,/*最后更新人员*/
              LAST_UPDATED_DATE   ,/*最后更新时间*/
              IS_ENABLE   ,/*是否可用*/
              UPDATE_CONTROL_ID   /*并发控制字段*/
              )
              VALUES
              (
              @INSURE_SALE_ORDER_ID,/*保险销售单ID*/
              @INSURE_SALE_ORDER_CODE,/*保险销售单编码*/
              @SALE_ORDER_D_ID,/*销售子单ID*/
              @VIN,/*VIN码*/ 
              @INSURE_TOTAL_AMOUNT,/*投保金额*/
              @INSURE_PRESENT_AMOUNT,/*赠送金额*/
              @INSURE_DUE_AMOUNT,/*保险应收金额*/
              @INSURE_RECEIVED_AMOUNT,/*保险已收金额*/
              @DLR_ID,/*专营店ID*/
              @CAR_BRAND_CODE,/*车辆品牌编码*/
              @USER_ID,/*创建人*/
              SYSDATE,/*创建时间*/
              @USER_ID,/*最后更新人员*/
              SYSDATE,/*最后更新时间*/
              '1',/*是否可用*/
              SYS_GUID()/*并发控制字段*/
              )",
              dicParam,
              tran,
              new string[] { 
              "INSURE_SALE_ORDER_ID",
              "INSURE_SALE_ORDER_CODE",
              "SALE_ORDER_D_ID",
              "VIN",
              "INSURE_TOTAL_AMOUNT",
              "INSURE_PRESENT_AMOUNT",
              "INSURE_DUE_AMOUNT",
              "INSURE_RECEIVED_AMOUNT",
              "DLR_ID",
              "CAR_BRAND_CODE",
              "USER_ID"
              }
              );
            // A single-row INSERT that succeeds reports 1. A count of zero or less is treated as a
            // concurrency failure rather than returned.
            if (count <= 0)
            {
                // The exception leaves the caller's transaction open, so the caller decides
                // whether to roll back.
                throw new ConcurrencyException();
            }
            // Returns the affected row count, which is 1 when the single row is written.
            return count;
        }

    }
}
