/*
 * Both methods build the same Oracle query over enabled dealer cars whose store move state is
 * PM700 or PM600, whose purchase order line has status 700 or 600 and was last updated more than a
 * day ago, and whose VIN has no row in T_VE_BU_UNPB_INFO. Optional brand and move-state filters
 * are appended the same way in each, followed by the same ordering. QueryAbnormalOutStorageDetail
 * passes the statement to QueryPage for one page, while the NotPage variant returns every row as a
 * DataTable, so a change to the SQL must be made in both. Neither method takes a transaction, so
 * each passes null.
 */
namespace EVRILIO.DataAccess.Vehicle.Report
{
    using EVRILIO.Tools;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;

    public class DAbnormalOutStorageDetail
    {
        /// <summary>
        /// dicParam supplies the filter values and any paging keys QueryPage reads; trimmed filter
        /// values are written back into it, so the caller sees them changed.
        /// </summary>
        public IDictionary<string, object> QueryAbnormalOutStorageDetail(IDictionary<string, string> dicParam)
        {
            SqlQueryParser parser = new SqlQueryParser();
            // Inner joins drop any car lacking a matching product view row, enabled store row or
            // enabled dealer. SYSDATE - 1 means 24 hours before now: a line updated 23 hours ago
            // is left out. DECODE only needs labels for PM700 and PM600, since the IN test admits
            // no other state.
            parser.Sql(@"SELECT C.CAR_BRAND_CN,
                               C.CAR_SERIES_CNCODE,
                               C.BASE_SERIES_CNCODE,
                               C.SMALL_CAR_TYPE_CODE,
                               C.CAR_CONFIG_CODE,
                               C.CAR_COLOR_NAMECODE,
                               C.CAR_INCOLOR_NAMECODE,
                               A.VIN,
                               DECODE(D.MOVE_STATE, 'PM700', '已出货确认指示', 'PM600', '已分配') AS ORDER_STATE,
                               TO_CHAR(B.ASSIGN_DATE, 'YYYY-MM-DD HH24:MI:SS') AS ASSIGN_DATE,
                               TO_CHAR(B.OUT_CONFIRIM_DATE, 'YYYY-MM-DD HH24:MI:SS') AS OUT_DATE,
                               E.DLR_SHORT_NAME
                          FROM T_MDM_DLR_CAR A
                         INNER JOIN T_VE_BU_PUR_ORDER_D B ON A.VIN = B.VIN
                         INNER JOIN V_VE_OEM_PRODUCT C ON C.CAR_CONFIG_ID = A.CAR_CONFIG_ID
                                                      AND C.CAR_COLOR_ID = A.CAR_COLOR_ID
                                                      AND C.CAR_INCOLOR_ID = A.CAR_INCOLOR_ID
                         INNER JOIN T_MDM_DLR_CAR_STORE D ON D.VIN = A.VIN
                                                         AND D.IS_ENABLE = '1'
                         INNER JOIN T_MDM_ORG_DLR E ON E.DLR_ID = B.DLR_ID
                                                   AND E.IS_ENABLE = '1'
                         WHERE A.IS_ENABLE = '1'
                           AND B.LAST_UPDATED_DATE < SYSDATE - 1
                           AND D.MOVE_STATE IN ('PM700', 'PM600')
                           AND B.PUR_STATUS IN ('700', '600')
                           AND NOT EXISTS
                         (SELECT '1' FROM T_VE_BU_UNPB_INFO T WHERE T.VIN = A.VIN)                         
                        ");
            // The brand filter is on the car's own CAR_BRAND_CODE; the value is trimmed in place
            // first so the bound parameter carries no surrounding blanks.
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !StringHelper.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                dicParam["CAR_BRAND_CODE"] = dicParam["CAR_BRAND_CODE"].ToString().Trim();
                parser.Sql("CAR_BRAND_CODE", " AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.DBString);
            }
            // This narrows the fixed IN list: MOVE_STATE 'PM600' keeps only those cars, and any
            // value other than PM700 or PM600 returns no rows.
            if (dicParam.ContainsKey("MOVE_STATE") && !StringHelper.IsNullOrEmpty(dicParam["MOVE_STATE"]))
            {
                dicParam["MOVE_STATE"] = dicParam["MOVE_STATE"].ToString().Trim();
                parser.Sql("MOVE_STATE", " AND D.MOVE_STATE = @MOVE_STATE", DbDataType.DBString);
            }
            // Rows group by product from series down to interior colour, and within one product
            // the order line updated longest ago comes first.
            parser.Sql(@" ORDER BY C.CAR_SERIES_CNCODE,
                                   C.BASE_SERIES_CNCODE,
                                   C.SMALL_CAR_TYPE_CODE,
                                   C.CAR_CONFIG_CODE,
                                   C.CAR_COLOR_NAMECODE,
                                   C.CAR_INCOLOR_NAMECODE,
                                   B.LAST_UPDATED_DATE");
            // The casts only restate the argument types; null means no transaction is passed to
            // the query.
            return parser.QueryPage((IDictionary<string, string>)dicParam, (DbTransaction)null);
        }

        /// <summary>
        /// Same statement, filters and ordering as the paged method, but without paging.
        /// </summary>
        public DataTable QueryAbnormalOutStorageDetailNotPage(IDictionary<string, string> dicParam)
        {
            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql(@"SELECT C.CAR_BRAND_CN,
                               C.CAR_SERIES_CNCODE,
                               C.BASE_SERIES_CNCODE,
                               C.SMALL_CAR_TYPE_CODE,
                               C.CAR_CONFIG_CODE,
                               C.CAR_COLOR_NAMECODE,
                               C.CAR_INCOLOR_NAMECODE,
                               A.VIN,
                               DECODE(D.MOVE_STATE, 'PM700', '已出货确认指示', 'PM600', '已分配') AS ORDER_STATE,
                               TO_CHAR(B.ASSIGN_DATE, 'YYYY-MM-DD HH24:MI:SS') AS ASSIGN_DATE,
                               TO_CHAR(B.OUT_CONFIRIM_DATE, 'YYYY-MM-DD HH24:MI:SS') AS OUT_DATE,
                               E.DLR_SHORT_NAME
                          FROM T_MDM_DLR_CAR A
                         INNER JOIN T_VE_BU_PUR_ORDER_D B ON A.VIN = B.VIN
                         INNER JOIN V_VE_OEM_PRODUCT C ON C.CAR_CONFIG_ID = A.CAR_CONFIG_ID
                                                      AND C.CAR_COLOR_ID = A.CAR_COLOR_ID
                                                      AND C.CAR_INCOLOR_ID = A.CAR_INCOLOR_ID
                         INNER JOIN T_MDM_DLR_CAR_STORE D ON D.VIN = A.VIN
                                                         AND D.IS_ENABLE = '1'
                         INNER JOIN T_MDM_ORG_DLR E ON E.DLR_ID = B.DLR_ID
                                                   AND E.IS_ENABLE = '1'
                         WHERE A.IS_ENABLE = '1'
                           AND B.LAST_UPDATED_DATE < SYSDATE - 1
                           AND D.MOVE_STATE IN ('PM700', 'PM600')
                           AND B.PUR_STATUS IN ('700', '600')
                           AND NOT EXISTS
                         (SELECT '1' FROM T_VE_BU_UNPB_INFO T WHERE T.VIN = A.VIN)                         
                        ");
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !StringHelper.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                dicParam["CAR_BRAND_CODE"] = dicParam["CAR_BRAND_CODE"].ToString().Trim();
                parser.Sql("CAR_BRAND_CODE", " AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.DBString);
            }
            if (dicParam.ContainsKey("MOVE_STATE") && !StringHelper.IsNullOrEmpty(dicParam["MOVE_STATE"]))
            {
                dicParam["MOVE_STATE"] = dicParam["MOVE_STATE"].ToString().Trim();
                parser.Sql("MOVE_STATE", " AND D.MOVE_STATE = @MOVE_STATE", DbDataType.DBString);
            }
            parser.Sql(@" ORDER BY C.CAR_SERIES_CNCODE,
                                   C.BASE_SERIES_CNCODE,
                                   C.SMALL_CAR_TYPE_CODE,
                                   C.CAR_CONFIG_CODE,
                                   C.CAR_COLOR_NAMECODE,
                                   C.CAR_INCOLOR_NAMECODE,
                                   B.LAST_UPDATED_DATE");
            // Every matching row is loaded into one DataTable, so the result size depends only on
            // the filters.
            return parser.Query((IDictionary<string, string>)dicParam, (DbTransaction)null);
        }
        
    }
}
