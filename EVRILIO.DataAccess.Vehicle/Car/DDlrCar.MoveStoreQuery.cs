/*
 * Builds and runs the Oracle-style SQL queries behind dealer vehicle move-stock orders. It
 * provides a plain and a joined paged lookup of the orders, plus option lists of warehouses,
 * storage areas, storage places, employees, dealers and in/out store types. Every method creates
 * its own SqlQueryParser, appends a base statement, then appends fragments keyed to dicParam
 * entries, and finishes with Query (a DataTable) or QueryPage (a dictionary). No state is shared
 * between calls. The dealer-scoped lists reject a null dictionary or an absent or empty DLR_ID
 * before building SQL, and each scopes rows through a subquery on the V_CYVATRA_DLR_ORG_VE view.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;
using VELTALIX.TEC.Data.Data2;

namespace EVRILIO.DataAccess.Vehicle.Car
{
    /// <summary>
    /// 专营店车辆数据访问对象
    /// </summary>
    public partial class DDlrCar
    {
        /// <summary>
        /// 查询移库单信息
        /// </summary>
        /// <param name="dicParam">查询参数字典</param>
        /// <returns>移库单信息查询结果</returns>
        public IDictionary<string, object> QueryMoveStoreOrder(IDictionary<string, string> dicParam)
        {
            // A fresh parser per call keeps fragments from one query out of another. The base
            // statement ends in WHERE 1=1 so every optional filter below can begin with AND,
            // whichever of them end up appended.
            SqlQueryParser sqlParser = new SqlQueryParser();
            sqlParser.Sql(@"SELECT
                        MOVESTOCK_ORDER_ID   ,/*移库单ID*/
                        MOVESTOCK_ORDER_CODE   ,/*移库单号*/
                        CAR_ID   ,/*车籍ID*/
                        VIN   ,/*VIN码*/
                        OLD_PLACE_ID   ,/*源整车储位ID*/
                        OLD_AREA_ID   ,/*源整车储区ID*/
                        OLD_HOUSE_ID   ,/*源整车仓库ID*/
                        NEW_PLACE_ID   ,/*新整车储位ID*/
                        NEW_AREA_ID   ,/*新整车储区ID*/
                        NEW_HOUSE_ID   ,/*新整车仓库ID*/
                        NEW_DATE   ,/*移库日期*/
                        WAREHOUSE_EMP_NAME   ,/*仓库人员名称*/
                        DUTE_EMP_ID   ,/*责任人编码*/
                        AUDIT_EMP_ID   ,/*审核人员*/
                        REMARK   ,/*备注*/
                        MOVE_TYPE   ,/*移库类型*/
                        DLR_ID   ,/*专营店ID*/
                        CAR_BRAND_CODE   ,/*品牌编码*/
                        CREATOR   ,/*创建人*/
                        CREATED_DATE   ,/*创建时间*/
                        MODIFIER   ,/*最后更新人员*/
                        LAST_UPDATED_DATE   ,/*最后更新时间*/
                        IS_ENABLE   ,/*是否可用*/
                        SDP_USER_ID   ,/*SDP用户ID*/
                        SDP_ORG_ID   ,/*SDP组织ID*/
                        UPDATE_CONTROL_ID   /*并发控制字段*/
                        FROM 
                        T_VE_BU_MOVESTOCK_ORDER
                        WHERE 1=1
                        ");
            // Each filter is registered under the dicParam key matching its @ parameter name and
            // bound as VarChar. All are exact equality tests, including NEW_DATE, so a date value
            // here must carry the same text form as the stored column rather than describe a
            // range.
            sqlParser.Sql("MOVESTOCK_ORDER_ID", "AND MOVESTOCK_ORDER_ID = @MOVESTOCK_ORDER_ID/*移库单ID*/",
                              DbDataType.VarChar);
            sqlParser.Sql("MOVESTOCK_ORDER_CODE", "AND MOVESTOCK_ORDER_CODE = @MOVESTOCK_ORDER_CODE/*移库单号*/",
                              DbDataType.VarChar);
            sqlParser.Sql("CAR_ID", "AND CAR_ID = @CAR_ID/*车籍ID*/",
                              DbDataType.VarChar);
            sqlParser.Sql("VIN", "AND VIN = @VIN/*VIN码*/",
                              DbDataType.VarChar);
            sqlParser.Sql("OLD_PLACE_ID", "AND OLD_PLACE_ID = @OLD_PLACE_ID/*源整车储位ID*/",
                              DbDataType.VarChar);
            sqlParser.Sql("OLD_AREA_ID", "AND OLD_AREA_ID = @OLD_AREA_ID/*源整车储区ID*/",
                              DbDataType.VarChar);
            sqlParser.Sql("OLD_HOUSE_ID", "AND OLD_HOUSE_ID = @OLD_HOUSE_ID/*源整车仓库ID*/",
                              DbDataType.VarChar);
            sqlParser.Sql("NEW_PLACE_ID", "AND NEW_PLACE_ID = @NEW_PLACE_ID/*新整车储位ID*/",
                              DbDataType.VarChar);
            sqlParser.Sql("NEW_AREA_ID", "AND NEW_AREA_ID = @NEW_AREA_ID/*新整车储区ID*/",
                              DbDataType.VarChar);
            sqlParser.Sql("NEW_HOUSE_ID", "AND NEW_HOUSE_ID = @NEW_HOUSE_ID/*新整车仓库ID*/",
                              DbDataType.VarChar);
            sqlParser.Sql("NEW_DATE", "AND NEW_DATE = @NEW_DATE/*移库日期*/",
                              DbDataType.VarChar);
            sqlParser.Sql("MOVE_TYPE", "AND MOVE_TYPE = @MOVE_TYPE/*移库类型*/",
                              DbDataType.VarChar);
            sqlParser.Sql("DLR_ID", "AND DLR_ID = @DLR_ID/*专营店ID*/",
                              DbDataType.VarChar);
            sqlParser.Sql("CAR_BRAND_CODE", "AND CAR_BRAND_CODE = @CAR_BRAND_CODE/*品牌编码*/",
                              DbDataType.VarChar);
            sqlParser.Sql("IS_ENABLE", "AND IS_ENABLE = @IS_ENABLE/*是否可用*/",
                              DbDataType.VarChar);
            // The same dictionary supplies both the filter values and whatever QueryPage reads for
            // paging.
            return sqlParser.QueryPage(dicParam);
        }

        /// <summary>
        /// 查询DLRID对应的所有的仓库
        /// </summary>
        public DataTable QueryHouseByDLRID(IDictionary<string, string> dicParam)
        {
            // Both guards run before any SQL is built. A null dictionary and an absent or empty
            // DLR_ID each raise DataAccessException, so the keyed fragment below always has a
            // value to bind.
            if (dicParam == null)
            {
                throw new DataAccessException("参数dicParam 为空");
            }
            if (!dicParam.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                throw new DataAccessException("专营店ID 为空");
            }
            SqlQueryParser sqlParser = new SqlQueryParser();
            // The base text ends inside an open IN subquery over the dealer view. DISTINCT removes
            // repeats of the same house ID and name pair.
            sqlParser.Sql(@"SELECT DISTINCT
                          HOUSE.CAR_STOCK_HOUSE_ID,
                          HOUSE.CAR_HOUSE_NAME
                        FROM T_VE_DB_CAR_STOCK_HOUSE HOUSE
                        WHERE 
                        HOUSE.IS_ENABLE = '1'
                        AND HOUSE.DLR_ID IN (SELECT DLR_ID FROM V_CYVATRA_DLR_ORG_VE AA 
                        ");
            // Filters the view to the requested dealer. The fragment starts with WHERE rather than
            // AND because the subquery has no condition of its own yet.
            sqlParser.Sql("DLR_ID", "  WHERE AA.DLR_ID = @DLR_ID", DbDataType.VarChar);
            // Closes the IN subquery. It has to follow the keyed fragment; otherwise the dealer
            // filter would land outside the subquery and the statement would not parse.
            sqlParser.Sql(")");
            return sqlParser.Query(dicParam);
        }

        /// <summary>
        /// 查询专营店对应的储区
        /// </summary>
        public DataTable QueryAreaByDLRID(IDictionary<string, string> dicParam)
        {
            // Same guards as QueryHouseByDLRID, so a request without DLR_ID fails here instead of
            // reaching the database.
            if (dicParam == null)
            {
                throw new DataAccessException("参数dicParam 为空");
            }
            if (!dicParam.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                throw new DataAccessException("专营店ID 为空");
            }
            SqlQueryParser sqlParser = new SqlQueryParser();
            // Although HOUSE is LEFT JOINed, the WHERE test on HOUSE.DLR_ID drops any area whose
            // join produced nulls. Only areas where both the area's and the house's IS_ENABLE are
            // '1' survive: an enabled area in a disabled house yields HOUSE.DLR_ID null and is
            // excluded. CAR_STOCK_HOUSE_ID is returned with each area, linking it to its house.
            sqlParser.Sql(
                @"select DISTINCT AREA.CAR_STOCK_AREA_ID, AREA.CAR_AREA_NAME, AREA.CAR_STOCK_HOUSE_ID
                          from T_VE_DB_CAR_STOCK_AREA AREA
                          LEFT JOIN T_VE_DB_CAR_STOCK_HOUSE house 
                                ON HOUSE.CAR_STOCK_HOUSE_ID = AREA.CAR_STOCK_HOUSE_ID
                                AND HOUSE.IS_ENABLE = '1'
                                AND AREA.IS_ENABLE = '1'
                         WHERE HOUSE.DLR_ID in (
                            SELECT DLR_ID FROM V_CYVATRA_DLR_ORG_VE AA
                        ");
            // Same dealer filter inside the subquery as the house list.
            sqlParser.Sql("DLR_ID", "  WHERE AA.DLR_ID = @DLR_ID", DbDataType.VarChar);
            // Closes the subquery after the keyed filter, keeping the parentheses balanced.
            sqlParser.Sql(")");
            return sqlParser.Query(dicParam);
        }

        /// <summary>
        /// 查询专营店对应的储位
        /// </summary>
        public DataTable QueryPlaceByDLRID(IDictionary<string, string> dicParam)
        {
            // Rejects the request before any SQL is built, as the other dealer-scoped lists do.
            if (dicParam == null)
            {
                throw new DataAccessException("参数dicParam 为空");
            }
            if (!dicParam.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                throw new DataAccessException("专营店ID 为空");
            }
            SqlQueryParser sqlParser = new SqlQueryParser();
            // This join is INNER with both IS_ENABLE checks in the ON clause, so a place appears
            // only when it and its house are enabled. CAR_STOCK_AREA_ID is returned to link each
            // place to its area.
            sqlParser.Sql(
                @"          SELECT DISTINCT PLACE.CAR_STOCK_PLACE_ID,
                                                  PLACE.CAR_PLACE_NAME,
                                                  PLACE.CAR_STOCK_AREA_ID
                                          FROM T_VE_DB_CAR_STOCK_PLACE PLACE
                                         INNER JOIN T_VE_DB_CAR_STOCK_HOUSE HOUSE ON HOUSE.CAR_STOCK_HOUSE_ID =
                                                                                     PLACE.CAR_STOCK_HOUSE_ID
                                                                                 AND PLACE.IS_ENABLE = '1'
                                                                                 AND HOUSE.IS_ENABLE = '1'
                                         WHERE HOUSE.DLR_ID IN
                                               (SELECT DLR_ID
                                                  FROM V_CYVATRA_DLR_ORG_VE AA
                        ");
            // The closing parenthesis of the IN subquery is part of this fragment rather than a
            // separate Sql call. The statement is therefore complete only once this keyed fragment
            // is appended, which the DLR_ID guard above ensures has a value.
            sqlParser.Sql("DLR_ID", "                         WHERE AA.DLR_ID = @DLR_ID)", DbDataType.VarChar);
            return sqlParser.Query(dicParam);
        }

        /// <summary>
        /// 查询专营店下的仓管员
        /// </summary>
        public DataTable QueryEmpInDLRS(IDictionary<string, string> dicParam)
        {
            if (dicParam == null)
            {
                throw new DataAccessException("参数dicParam 为空");
            }
            if (!dicParam.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                throw new DataAccessException("专营店ID 为空");
            }
            SqlQueryParser sqlParser = new SqlQueryParser();
            // Employees are scoped by their own DLR_ID against the dealer view. Only enabled
            // employees are listed, and DISTINCT removes repeated ID and name pairs.
            sqlParser.Sql(
                @"SELECT DISTINCT
                        EE.EMP_ID, EE.EMP_NAME
                        FROM T_MDM_ORG_EMPLOYEE EE
                        WHERE EE.IS_ENABLE = '1'
                                AND EE.DLR_ID IN (select dlr_id
                                                  FROM V_CYVATRA_DLR_ORG_VE AA
                        ");
            sqlParser.Sql("DLR_ID", "                         WHERE AA.DLR_ID = @DLR_ID", DbDataType.VarChar);
            // Closes the IN subquery after the dealer filter; the trailing newline keeps the
            // statement text tidy but carries no condition.
            sqlParser.Sql(@"                         )
                        ");
            return sqlParser.Query(dicParam);
        }

        /// <summary>
        /// 查询入库类型
        /// </summary>
        public DataTable QueryInStoreType(IDictionary<string, string> dicParam)
        {

            // The statement has no parameters, so dicParam binds nothing here. The result is every
            // lookup row with this fixed type code and the literal DLR_ID 'DLR'.
            SqlQueryParser sqlParser = new SqlQueryParser();
            sqlParser.Sql(@"SELECT T.LOOKUP_VALUE_CODE, T.LOOKUP_VALUE_NAME FROM T_CYVATRA_LOOKUP_VALUE T
                        WHERE T.LOOKUP_TYPE_CODE = 'VE0052'
                        AND T.DLR_ID = 'DLR'
                        ");
            return sqlParser.Query(dicParam);
        }

        /// <summary>
        /// 查询出库类型
        /// </summary>
        public DataTable QueryOutStoreType(IDictionary<string, string> dicParam)
        {
            // Same shape as QueryInStoreType, differing only in the fixed lookup type code.
            SqlQueryParser sqlParser = new SqlQueryParser();
            sqlParser.Sql(@"SELECT T.LOOKUP_VALUE_CODE, T.LOOKUP_VALUE_NAME FROM T_CYVATRA_LOOKUP_VALUE T
                        WHERE T.LOOKUP_TYPE_CODE = 'VE0050'
                        AND T.DLR_ID = 'DLR'
                        ");
            return sqlParser.Query(dicParam);
        }

        /// <summary>
        /// 查询专营店
        /// </summary>
        public DataTable QueryDLRS(IDictionary<string, string> dicParam)
        {
            // Guards match the other dealer-scoped lists; DLR_ID is required even though it is the
            // only filter.
            if (dicParam == null)
            {
                throw new DataAccessException("参数dicParam 为空");
            }
            if (!dicParam.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                throw new DataAccessException("专营店ID 为空");
            }
            SqlQueryParser sqlParser = new SqlQueryParser();

            // The view is read with no base WHERE, so the keyed fragment below starts with WHERE
            // instead of AND. DISTINCT collapses repeated DLR_ID and short-name pairs coming from
            // the view.
            sqlParser.Sql(@"SELECT DISTINCT 
                        DLR.DLR_ID, DLR.DLR_SHORT_NAME
                        FROM V_CYVATRA_DLR_ORG_VE DLR
                        ");
            sqlParser.Sql("DLR_ID", "WHERE DLR.DLR_ID = @DLR_ID", DbDataType.VarChar);
            return sqlParser.Query(dicParam);
        }

        /// <summary>
        /// 移库申请单分页查询
        /// </summary>
        public IDictionary<string, object> QueryMoveStoreOrderPage(IDictionary<string, string> dicParam)
        {
            // Only a null dictionary is rejected; every filter in this query is optional.
            if (dicParam == null)
            {
                throw new DataAccessException("参数dicParam不存在！");
            }
            SqlQueryParser sqlParser = new SqlQueryParser();
            // In Oracle, ROWNUM is assigned as rows are produced, before the ORDER BY appended
            // later, so its numbers follow fetch order rather than NEW_DATE order. NEW_DATE is
            // stored as YYYYMMDDhh24miss text and reformatted as YYYY-MM-DD HH24:MI:SS. The
            // MOVE_TYPE column keeps its name but carries F_DB_GETLOOKVALUE's result. The INNER
            // JOIN to the dealer view drops orders whose dealer is absent from it. Every other
            // join is LEFT, so a missing car, storage record or auditor leaves null name columns
            // instead of removing the order.
            sqlParser.Sql(@"SELECT 
                                                ROWNUM,
                                                MV.DLR_ID   ,/*专营店ID*/
                                                DLR.DLR_SHORT_NAME,
                                                MV.MOVESTOCK_ORDER_ID   ,/*移库单ID*/
                                                MV.MOVESTOCK_ORDER_CODE   ,/*移库单号*/
                                                --MV.NEW_DATE   ,/*移库日期*/
                                            TO_CHAR(TO_timestamp(MV.NEW_DATE,'YYYYMMDDhh24miss'),'YYYY-MM-DD HH24:Mi:ss')  NEW_DATE,/*移库日期*/
                                                F_DB_GETLOOKVALUE('VE0051', MV.MOVE_TYPE,'') MOVE_TYPE,/*移库类型*/
                                                CFG.BASE_SERIES_ID,
                                                CFG.BASE_SERIES_CODE,
                                                CFG.SMALL_CAR_TYPE_CODE,
                                                CFG.SMALL_CAR_TYPE_CN,
                                                CFG.CAR_CONFIG_ID,
                                                CFG.CAR_CONFIG_CODE,
                                                MV.VIN   ,/*VIN码*/
                                                OLD_PLACE_ID   ,/*源整车储位ID*/
                                                OLDPLA.CAR_PLACE_NAME OLD_PLACE_NAME,
                                                OLD_AREA_ID   ,/*源整车储区ID*/
                                                OLDAREA.CAR_AREA_NAME OLD_AREA_NAME,
                                                OLD_HOUSE_ID   ,/*源整车仓库ID*/
                                                OLDHUS.CAR_HOUSE_NAME OLD_HOUSE_NAME,
                                                NEW_PLACE_ID   ,/*新整车储位ID*/
                                                PLA.CAR_PLACE_NAME NEW_PLACE_NAME,
                                                NEW_AREA_ID   ,/*新整车储区ID*/
                                                AREA.CAR_AREA_NAME NEW_AREA_NAME,
                                                NEW_HOUSE_ID   ,/*新整车仓库ID*/
                                                HUS.CAR_HOUSE_NAME NEW_HOUSE_NAME,
                                                MV.AUDIT_EMP_ID   ,/*审核人员*/
                                                EMPLOYEE.EMP_NAME,
                                                MV.REMARK   /*备注*/
                        FROM T_VE_BU_MOVESTOCK_ORDER MV
                        INNER JOIN V_CYVATRA_DLR_ORG_VE DLR ON DLR.DLR_ID = MV.DLR_ID
                        LEFT JOIN T_MDM_DLR_CAR CAR ON MV.VIN = CAR.VIN
                        LEFT JOIN V_VE_BASE_CARTYPECONFIG CFG ON CAR.CAR_CONFIG_ID =
                                                                 CFG.CAR_CONFIG_ID
                        LEFT JOIN T_VE_DB_CAR_STOCK_HOUSE HUS ON MV.NEW_HOUSE_ID =
                                                                 HUS.CAR_STOCK_HOUSE_ID
                                                             AND HUS.IS_ENABLE = 1 /*整车仓库*/
                        LEFT JOIN T_VE_DB_CAR_STOCK_HOUSE OLDHUS ON MV.OLD_HOUSE_ID =
                           OLDHUS.CAR_STOCK_HOUSE_ID
                        AND OLDHUS.IS_ENABLE = 1 /*整车仓库*/
                        LEFT JOIN T_VE_DB_CAR_STOCK_AREA AREA ON MV.NEW_AREA_ID =
                                                                 AREA.CAR_STOCK_AREA_ID
                                                             AND AREA.IS_ENABLE = 1 /*整车储区*/
                        LEFT JOIN T_VE_DB_CAR_STOCK_AREA OLDAREA ON MV.OLD_AREA_ID =
                           OLDAREA.CAR_STOCK_AREA_ID
                        AND OLDAREA.IS_ENABLE = 1 /*整车储区*/
                        LEFT JOIN T_VE_DB_CAR_STOCK_PLACE PLA ON MV.NEW_PLACE_ID =
                                                                 PLA.CAR_STOCK_PLACE_ID
                                                             AND PLA.IS_ENABLE = 1 /*整车储位*/
                        LEFT JOIN T_VE_DB_CAR_STOCK_PLACE OLDPLA ON MV.OLD_PLACE_ID =
                           OLDPLA.CAR_STOCK_PLACE_ID
                        AND OLDPLA.IS_ENABLE = 1 /*整车储位*/
                        LEFT JOIN T_MDM_ORG_EMPLOYEE EMPLOYEE ON MV.AUDIT_EMP_ID = EMPLOYEE.EMP_ID
                        /*AND EMPLOYEE.IS_ENABLE = '1'*/
                        WHERE 1=1
                    ");
            //专营店查询条件
            if (dicParam.ContainsKey("DLR_ID_LIST") && !string.IsNullOrEmpty(dicParam["DLR_ID_LIST"]))
            {
                // StringHelper builds condition text from the list value and the qualified column
                // MV.DLR_ID. Its result is appended verbatim rather than bound as a parameter, so
                // the whole condition comes from that helper.
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"], "MV.DLR_ID", 600));
            }
            //审核人员条件
            if (dicParam.ContainsKey("AUDIT_EMP_ID_LIST") && !string.IsNullOrEmpty(dicParam["AUDIT_EMP_ID_LIST"]))
            {
                // Same list-condition pattern for auditors, applied to the AUDIT_EMP_ID column.
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["AUDIT_EMP_ID_LIST"], "AUDIT_EMP_ID", 600));
            }
            //移库类型条件
            if (dicParam.ContainsKey("MOVE_TYPE_LIST") && !string.IsNullOrEmpty(dicParam["MOVE_TYPE_LIST"]))
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["MOVE_TYPE_LIST"], "MOVE_TYPE", 600));
            }
            //源车仓库查询条件
            if (dicParam.ContainsKey("OLD_HOUSE_ID_LIST") && !string.IsNullOrEmpty(dicParam["OLD_HOUSE_ID_LIST"]))
            {
                // The source and destination house, area and place filters follow the identical
                // pattern. Each is added only when its _LIST entry exists and is non-empty, so any
                // mix of them can be combined with AND.
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["OLD_HOUSE_ID_LIST"], "OLD_HOUSE_ID", 600));
            }
            //源车储区查询条件
            if (dicParam.ContainsKey("OLD_AREA_ID_LIST") && !string.IsNullOrEmpty(dicParam["OLD_AREA_ID_LIST"]))
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["OLD_AREA_ID_LIST"], "OLD_AREA_ID", 600));
            }
            //源车储位查询条件
            if (dicParam.ContainsKey("OLD_PLACE_ID_LIST") && !string.IsNullOrEmpty(dicParam["OLD_PLACE_ID_LIST"]))
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["OLD_PLACE_ID_LIST"], "OLD_PLACE_ID", 600));
            }
            //目车储位查询条件
            if (dicParam.ContainsKey("NEW_PLACE_ID_LIST") && !string.IsNullOrEmpty(dicParam["NEW_PLACE_ID_LIST"]))
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["NEW_PLACE_ID_LIST"], "NEW_PLACE_ID", 600));
            }
            //目车储区查询条件
            if (dicParam.ContainsKey("NEW_AREA_ID_LIST") && !string.IsNullOrEmpty(dicParam["NEW_AREA_ID_LIST"]))
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["NEW_AREA_ID_LIST"], "NEW_AREA_ID", 600));
            }
            //目车仓库查询条件
            if (dicParam.ContainsKey("NEW_HOUSE_ID_LIST") && !string.IsNullOrEmpty(dicParam["NEW_HOUSE_ID_LIST"]))
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["NEW_HOUSE_ID_LIST"], "NEW_HOUSE_ID", 600));
            }
            // Both sides go through TO_timestamp, so the comparison is chronological rather than
            // textual. The begin bound is inclusive.
            sqlParser.Sql("MOVE_BEGIN_DATE", @"   AND TO_timestamp(NEW_DATE,'YYYYMMDDhh24miss') >= TO_timestamp(@MOVE_BEGIN_DATE, 'YYYYMMDDhh24miss')/*移库开始日期*/", DbDataType.VarChar);
            // Adding 1 to an Oracle timestamp adds one day, so the upper bound is a day past
            // MOVE_END_DATE. An end value at midnight of day D admits orders up to and including
            // midnight of day D+1.
            sqlParser.Sql("MOVE_END_DATE", @"  AND TO_timestamp(NEW_DATE,'YYYYMMDDhh24miss') <= TO_timestamp(@MOVE_END_DATE, 'YYYYMMDDhh24miss')+1/*移库结束日期*/", DbDataType.VarChar);
            // An exact match on the order ID, bound like the other keyed filters.
            sqlParser.Sql("MOVESTOCK_ORDER_ID", @"  AND MOVESTOCK_ORDER_ID = @MOVESTOCK_ORDER_ID/*移库单ID*/", DbDataType.VarChar);
            // PercentSignStyle.Both asks the parser to put percent signs on both sides of the
            // value, so the code filter matches any order code containing the supplied text.
            sqlParser.Like("MOVESTOCK_ORDER_CODE", @"  AND MOVESTOCK_ORDER_CODE LIKE @MOVESTOCK_ORDER_CODE/*移库单号*/", PercentSignStyle.Both);
            
            // ORDER BY must be the last fragment appended, after every optional condition.
            // Otherwise a later AND would follow it and break the statement.
            sqlParser.Sql(" ORDER BY MV.NEW_DATE ASC ");

            //解析分页参数
            return sqlParser.QueryPage(dicParam);
        }
    }
}
