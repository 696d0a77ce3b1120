/*
 * Reads and writes the records that assign stock vehicles to areas: import rows, area-change log
 * rows, and the AREA_ID on each vehicle's stock row. The query methods build Oracle SQL with
 * SqlQueryParser: a fixed joined base query, then optional filters driven by dicParam keys. List
 * filters are quoted through ToSafeInList. The write methods pass every value as a named
 * parameter, run inside the caller's DbTransaction, and throw ConcurrencyException when no row is
 * affected. The updates match on UPDATE_CONTROL_ID, which QueryAreaStockImportInfo and
 * QueryFreeStock return for the import row and the stock row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Car
{
    public partial class DHostCar
    {
        /// <summary>
        /// 查询地区库存导入信息
        /// </summary>
        public IDictionary<string, object> QueryAreaStockImportInfo(IDictionary<string, string> dicParam)
        {
            SqlQueryParser parser = new SqlQueryParser();

            // Every join is an inner join, so an import row appears only if its VIN has a stock
            // row, a car row, an area row for the car's own brand, and a matching
            // config/colour/interior row. IS_SELECTED is a constant 0 on each row. Both control
            // IDs are returned: UPDATE_CONTROL_ID for the import row and UPDATE_CONTROL_ID_CAR for
            // the stock row.
            parser.Sql(@"SELECT  /*+ ALL_ROWS */0 IS_SELECTED,DC.CAR_BRAND_CODE, /*品牌编码*/
                               BC.CAR_BRAND_CN, /*品牌名称*/
                               BC.CAR_SERIES_CNCODE, /*车系*/
                               BC.BASE_SERIES_CNCODE, /*基准车系*/
                               BC.SMALL_CAR_TYPE_CODE, /*车型*/
                               BC.CAR_CONFIG_CODE, /*18位码*/
                               BC.CAR_COLOR_NAMECODE, /*车身颜色*/
                               BC.CAR_INCOLOR_NAMECODE, /*内饰颜色*/
                               CAI.VIN, /*VIN*/
                               DCS.OFFLINE_PER_DATE, /*受入预定日*/
                               DCS.FIRST_IN_HOSTSTOCK_DATE, /*入库日期*/
                               DCS.AREA_ID,
                               VAB.AREA_NAME, /*地区标识*/
                               TO_CHAR(CAI.CREATED_DATE, 'yyyy-mm-dd hh24:mi:ss') CREATED_DATE, /*导入时间*/
                               F_CYVATRA_GET_EMPNAME_BY_USERID(CAI.CREATOR) CREATOR, /*导入人*/
                               CAI.IMPORT_FAIL_REASON,
                               CAI.UPDATE_CONTROL_ID,
                               DCS.UPDATE_CONTROL_ID UPDATE_CONTROL_ID_CAR,
                               CAI.CAR_AREA_IMPORT_ID
                          FROM T_VE_BU_CAR_AREA_IMPORT      CAI,
                               T_MDM_DLR_CAR_STORE          DCS,
                               T_MDM_DLR_CAR                DC,
                               V_CYVATRA_VE_AREA_BRAND          VAB,
                               V_VE_BASE_CARTYPECONFIGCOLOR BC
                         WHERE CAI.VIN = DCS.VIN
                           AND DCS.AREA_ID = VAB.AREA_ID
                           AND DCS.VIN = DC.VIN
                           AND BC.CAR_BRAND_CODE = VAB.CAR_BRAND_CODE
                           AND DC.CAR_CONFIG_ID = BC.CAR_CONFIG_ID
                           AND DC.CAR_COLOR_ID = BC.CAR_COLOR_ID
                           AND DC.CAR_INCOLOR_ID = BC.CAR_INCOLOR_ID
                           AND DC.CAR_BRAND_CODE = BC.CAR_BRAND_CODE
                        ");
            // The two-argument form passes the fragment together with the dicParam key it depends
            // on, and leaves that key to the parser. The list filters below are instead checked
            // here and built into the SQL text directly.
            parser.Sql("COMPANYID", "   AND VAB.COMPANYID = @COMPANYID");

            if (dicParam.ContainsKey("VIN") && !string.IsNullOrEmpty(dicParam["VIN"]))
            {
                // A comma after the first character switches to an exact IN list, so "V1,V2"
                // matches two whole VINs. A single VIN, or a string whose first character is a
                // comma, goes to the LIKE branch instead.
                if (dicParam["VIN"].IndexOf(",") > 0)
                {
                    parser.Sql("AND CAI.VIN IN (" + ToSafeInList(dicParam["VIN"]) + ")");
                }
                else
                {
                    parser.Like("VIN", "AND CAI.VIN LIKE @VIN/*VIN*/");
                }
            }

            // Brand codes are joined into the SQL text rather than bound, so each value goes
            // through ToSafeInList. For example, A,'B' becomes 'A','B'.
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
            {
                parser.Sql("   AND BC.CAR_BRAND_CODE IN (" + ToSafeInList(dicParam["CAR_BRAND_CODE_LIST"]) + ") ");
            }

            // This adds to any brand list filter above. If both keys are given, a row must satisfy
            // both.
            parser.Sql("CAR_BRAND_CODE", "   AND BC.CAR_BRAND_CODE = @CAR_BRAND_CODE");


            parser.Sql("IF_ONLINE", "   AND DCS.IF_ONLINE = @IF_ONLINE");

            parser.Sql("AREA_ID", "   AND DCS.AREA_ID = @AREA_ID");

            parser.Sql("IMPORT_STATUS", "   AND CAI.IMPORT_STATUS = @IMPORT_STATUS");


            if (dicParam.ContainsKey("CAR_CONFIG_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID_LIST"]))
            {
                // Config IDs are turned into a condition by StringHelper, not by ToSafeInList, so
                // their quoting and splitting depend on that helper.
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID_LIST"].ToString(), "BC.CAR_CONFIG_ID", 600));
            }

            if (dicParam.ContainsKey("CAR_COLOR_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID_LIST"]))
            {
                parser.Sql("   AND BC.CAR_COLOR_ID IN (" + ToSafeInList(dicParam["CAR_COLOR_ID_LIST"]) + ") ");
            }

            if (dicParam.ContainsKey("CAR_INCOLOR_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID_LIST"]))
            {
                parser.Sql("   AND BC.CAR_INCOLOR_ID IN (" + ToSafeInList(dicParam["CAR_INCOLOR_ID_LIST"]) + ") ");
            }


            // Begin bounds are inclusive, and the text must match the YYYY-MM-DD HH24:MI:SS mask
            // or TO_DATE fails.
            parser.Sql("PER_BEGIN_DATE", @" AND  DCS.OFFLINE_PER_DATE>=TO_DATE(@PER_BEGIN_DATE,'YYYY-MM-DD HH24:MI:SS')");
            // Adding 1 to an Oracle DATE adds one day, so an end value at midnight of day D keeps
            // every time on D and stops just before midnight of D+1.
            parser.Sql("PER_END_DATE", @"AND DCS.OFFLINE_PER_DATE<TO_DATE(@PER_END_DATE,'YYYY-MM-DD HH24:MI:SS')+1");

            parser.Sql("STOCK_BEGIN_DATE", @" AND DCS.FIRST_IN_HOSTSTOCK_DATE>=TO_DATE(@STOCK_BEGIN_DATE,'YYYY-MM-DD HH24:MI:SS')");
            parser.Sql("STOCK_END_DATE", @"AND DCS.FIRST_IN_HOSTSTOCK_DATE<TO_DATE(@STOCK_END_DATE,'YYYY-MM-DD HH24:MI:SS')+1");

            parser.Sql("DO_BEGIN_DATE", @" AND  CAI.CREATED_DATE>=TO_DATE(@DO_BEGIN_DATE,'YYYY-MM-DD HH24:MI:SS')");
            parser.Sql("DO_END_DATE", @"AND CAI.CREATED_DATE<TO_DATE(@DO_END_DATE,'YYYY-MM-DD HH24:MI:SS')+1");

            // Newest-modified import rows come first, so rows just updated by UpdateAreaStockIn or
            // UpdateAreaStockInAgain rise to the top.
            parser.Sql(@" ORDER BY CAI.LAST_UPDATED_DATE DESC ");

            // QueryPage receives dicParam, which is also where the keyed fragments and
            // @-parameters take their values.
            return parser.QueryPage(dicParam);
        }


        /// <summary>
        /// 查询地区库存变更日志
        /// </summary>
        public IDictionary<string, object> QueryAreaStockModifyLog(IDictionary<string, string> dicParam)
        {
            // This stays an empty dictionary unless one of the branches at the end fills or
            // replaces it.
            IDictionary<string, object> result = new Dictionary<string, object>();
            SqlQueryParser parser = new SqlQueryParser();

            // Uses the same joins and filters as the import query, but over the log table. CONTENT
            // joins the before and after area names with "=>", so a move from area X to Y reads
            // X=>Y.
            parser.Sql(@"  SELECT DC.CAR_BRAND_CODE, /*品牌编码*/
                                 BC.CAR_BRAND_CN, /*品牌名称*/
                                 BC.CAR_SERIES_CNCODE, /*车系*/
                                 BC.BASE_SERIES_CNCODE, /*基准车系*/
                                 BC.SMALL_CAR_TYPE_CODE, /*车型*/
                                 BC.CAR_CONFIG_CODE, /*18位码*/
                                 BC.CAR_COLOR_NAMECODE, /*车身颜色*/
                                 BC.CAR_INCOLOR_NAMECODE, /*内饰颜色*/
                                 CAL.VIN, /*VIN*/
                                 DCS.OFFLINE_PER_DATE, /*受入预定日*/
                                 DCS.FIRST_IN_HOSTSTOCK_DATE, /*入库日期*/
                                 VAB.AREA_NAME, /*地区标识*/
                                 TO_CHAR(CAL.CREATED_DATE, 'yyyy-mm-dd hh24:mi:ss') CREATED_DATE, /*操作时间*/
                                 F_CYVATRA_GET_EMPNAME_BY_USERID(CAL.CREATOR) CREATOR, /*操作人*/
                                 CAL.BEFORE_AREA_NAME || '=>' || CAL.AFTER_AREA_NAME CONTENT
                            FROM T_VE_BU_CAR_AREA_LOG         CAL,
                                 T_MDM_DLR_CAR_STORE          DCS,
                                 T_MDM_DLR_CAR                DC,
                                 V_CYVATRA_VE_AREA_BRAND          VAB,
                                 V_VE_BASE_CARTYPECONFIGCOLOR BC
                           WHERE CAL.VIN = DCS.VIN
                             AND DCS.AREA_ID = VAB.AREA_ID
                             AND DCS.VIN = DC.VIN
                             AND BC.CAR_BRAND_CODE = VAB.CAR_BRAND_CODE
                             AND DC.CAR_CONFIG_ID = BC.CAR_CONFIG_ID
                             AND DC.CAR_COLOR_ID = BC.CAR_COLOR_ID
                             AND DC.CAR_INCOLOR_ID = BC.CAR_INCOLOR_ID
                             AND DC.CAR_BRAND_CODE = BC.CAR_BRAND_CODE
                        ");
            parser.Sql("COMPANYID", "   AND VAB.COMPANYID = @COMPANYID");

            // The VIN here is always a LIKE filter; unlike the import query, there is no
            // comma-separated IN branch.
            parser.Like("VIN", "   AND CAL.VIN LIKE @VIN ");

            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
            {
                parser.Sql("   AND BC.CAR_BRAND_CODE IN (" + ToSafeInList(dicParam["CAR_BRAND_CODE_LIST"]) + ") ");
            }

            parser.Sql("CAR_BRAND_CODE", "   AND BC.CAR_BRAND_CODE = @CAR_BRAND_CODE");

            parser.Sql("IF_ONLINE", "   AND DCS.IF_ONLINE = @IF_ONLINE");

            parser.Sql("AREA_ID", "   AND DCS.AREA_ID = @AREA_ID");

            if (dicParam.ContainsKey("CAR_CONFIG_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID_LIST"]))
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID_LIST"].ToString(), "BC.CAR_CONFIG_ID", 600));
            }

            if (dicParam.ContainsKey("CAR_COLOR_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID_LIST"]))
            {
                parser.Sql("   AND BC.CAR_COLOR_ID IN (" + ToSafeInList(dicParam["CAR_COLOR_ID_LIST"]) + ") ");
            }

            if (dicParam.ContainsKey("CAR_INCOLOR_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID_LIST"]))
            {
                parser.Sql("   AND BC.CAR_INCOLOR_ID IN (" + ToSafeInList(dicParam["CAR_INCOLOR_ID_LIST"]) + ") ");
            }


            parser.Sql("PER_BEGIN_DATE", @" AND  DCS.OFFLINE_PER_DATE>=TO_DATE(@PER_BEGIN_DATE,'YYYY-MM-DD HH24:MI:SS')");
            parser.Sql("PER_END_DATE", @"AND DCS.OFFLINE_PER_DATE<TO_DATE(@PER_END_DATE,'YYYY-MM-DD HH24:MI:SS')+1");

            parser.Sql("STOCK_BEGIN_DATE", @" AND DCS.FIRST_IN_HOSTSTOCK_DATE>=TO_DATE(@STOCK_BEGIN_DATE,'YYYY-MM-DD HH24:MI:SS')");
            parser.Sql("STOCK_END_DATE", @"AND DCS.FIRST_IN_HOSTSTOCK_DATE<TO_DATE(@STOCK_END_DATE,'YYYY-MM-DD HH24:MI:SS')+1");

            parser.Sql("DO_BEGIN_DATE", @" AND  CAL.CREATED_DATE>=TO_DATE(@DO_BEGIN_DATE,'YYYY-MM-DD HH24:MI:SS')");
            parser.Sql("DO_END_DATE", @"AND CAL.CREATED_DATE<TO_DATE(@DO_END_DATE,'YYYY-MM-DD HH24:MI:SS')+1");

            // Any non-empty ALL value returns every matching row without paging. Otherwise the
            // paged result is returned.
            if (dicParam.ContainsKey("ALL") && !string.IsNullOrEmpty(dicParam["ALL"]))
            {
                // Only DT_RESULT is set here, so callers get none of the other entries QueryPage
                // would add.
                result["DT_RESULT"] = parser.Query(dicParam);
            }
            else
            {
                // Replaces the empty dictionary, so whatever keys QueryPage returns are passed
                // through unchanged.
                result = parser.QueryPage(dicParam);
            }

            return result;
        }

        /// <summary>
        /// 查询地区类型对应品牌
        /// </summary>
        public DataTable QueryVeAreaInfo(IDictionary<string, string> dicParam)
        {
            SqlQueryParser parser = new SqlQueryParser();

            // WHERE 1=1 lets every optional fragment start with AND, whether or not any is added.
            parser.Sql(@"     SELECT VAB.AREA_ID, VAB.AREA_NAME
                               FROM V_CYVATRA_VE_AREA_BRAND VAB
                              WHERE 1=1
                        ");
            parser.Sql("COMPANYID", "      AND VAB.COMPANYID = @COMPANYID");
            parser.Sql("CAR_BRAND_CODE", "        AND VAB.CAR_BRAND_CODE = @CAR_BRAND_CODE");

            // Sits beside the single CAR_BRAND_CODE filter; if both are present, both must hold.
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
            {
                parser.Sql("   AND VAB.CAR_BRAND_CODE IN (" + ToSafeInList(dicParam["CAR_BRAND_CODE_LIST"]) + ")");
            }

            parser.Sql("AREA_ID", "        AND VAB.AREA_ID = @AREA_ID");
            parser.Sql("AREA_NAME", "        AND VAB.AREA_NAME = @AREA_NAME");



            return parser.Query(dicParam);
        }


        /// <summary>
        /// 查询用户关联地区信息
        /// </summary>
        public DataTable QueryUserAreaInfo(IDictionary<string, string> dicParam)
        {
            SqlQueryParser parser = new SqlQueryParser();

            // The left join keeps each user setting even without a matching area, defaulting
            // AREA_ID to '1' and the name to a placeholder text.
            parser.Sql(@"     select us.user_id, nvl(a.AREA_ID,'1') AREA_ID, us.car_brand_code, nvl(a.AREA_NAME,'未关联区域信息') AREA_NAME
from t_ve_db_zone_user_set us 
left join v_cyvatra_ve_area_brand a on a.AREA_ID=us.area_id and a.CAR_BRAND_CODE=us.CAR_BRAND_CODE where 1=1 
                        ");
            // These filters are on the joined view in WHERE. Once any of them applies, unmatched
            // rows have NULL there and drop out, so the defaults appear only when none of them is
            // given.
            parser.Sql("COMPANYID", "      AND a.COMPANYID = @COMPANYID");
            parser.Sql("CAR_BRAND_CODE", "        AND a.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            parser.Sql("AREA_ID", "        AND a.AREA_ID = @AREA_ID");
            parser.Sql("AREA_NAME", "        AND a.AREA_NAME = @AREA_NAME");
            parser.Sql("USER_ID", "  and us.user_id = @USER_ID");
            
            return parser.Query(dicParam);
        }


        /// <summary>
        /// 保存地区库存导入
        /// </summary>
        public void SaveAreaStock(IDictionary<string, string> dicParam, DbTransaction tran)
        {


            // The ID comes from SYS_GUID on the database side, and USER_ID fills both creator and
            // modifier. The listed names are the dicParam keys this statement binds.
            int rows = SqlQueryParser.Update(@"INSERT INTO  T_VE_BU_CAR_AREA_IMPORT A 	/*地区库存导入信息表*/
            (
	             A.CAR_AREA_IMPORT_ID,
	             A.AREA_ID,
	             A.VIN,
	             A.IMPORT_STATUS,
	             A.IMPORT_FAIL_REASON,
	             A.CREATOR,
	             A.MODIFIER
            )
            VALUES
            (
	            SYS_GUID(),	/*CAR_AREA_IMPORT_ID:地区库存导入ID*/
	            @AREA_ID,	/*AREA_ID:地区ID*/
	            @VIN,	/*VIN:VIN码*/
	            @IMPORT_STATUS,	/*IMPORT_STATUS:导入状态  导入状态:1导入成功，0导入失败*/
	            @IMPORT_FAIL_REASON,	/*IMPORT_FAIL_REASON:导入失败原因  导入失败原因:1非自由库存，2VIN码错误*/
	            @USER_ID,	/*CREATOR:创建人*/
	            @USER_ID	/*MODIFIER:最后更新人员*/
            )
            ", dicParam, tran, new string[]{
				"AREA_ID",
				"VIN",
				"IMPORT_STATUS",
				"IMPORT_FAIL_REASON",
				"USER_ID"});

            // An INSERT that reports no rows is treated the same as a lost update.
            if (rows == 0)
            {
                throw new ConcurrencyException();
            }
        }

        /// <summary>
        /// 更新地区库存导入地区
        /// </summary>
        public void UpdateAreaStockIn(IDictionary<string, string> dicParam, DbTransaction tran)
        {


            // The row is changed only if its UPDATE_CONTROL_ID still equals the value read
            // earlier. LAST_UPDATED_DATE moves to SYSDATE, which reorders the import list.
            int rows = SqlQueryParser.Update(@"UPDATE  T_VE_BU_CAR_AREA_IMPORT A 	/*地区库存导入信息表*/
       SET  A.AREA_ID=@AREA_ID,	/*地区ID*/
            A.MODIFIER=@USER_ID,	/*最后更新人员*/
            A.LAST_UPDATED_DATE=SYSDATE	/*最后更新时间*/
     WHERE  A.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID AND  A.CAR_AREA_IMPORT_ID=@CAR_AREA_IMPORT_ID	/*地区库存导入ID*/
", dicParam, tran, new string[]{
				"AREA_ID",
				"USER_ID",
				"UPDATE_CONTROL_ID",
				"CAR_AREA_IMPORT_ID"});

            // Zero rows means the row is gone or its control ID has changed since it was read; the
            // exception lets the caller's transaction be abandoned.
            if (rows == 0)
            {
                throw new ConcurrencyException();
            }
        }


        /// <summary>
        /// 更新地区库存导入状态
        /// </summary>
        public void UpdateAreaStockInAgain(IDictionary<string, string> dicParam, DbTransaction tran)
        {


            // Besides the area, this forces the status to '1' and sets a fixed success text as the
            // reason. It matches the control ID under the key UPDATE_CONTROL_ID_AREA, so one
            // dictionary can carry this row's control ID alongside the UPDATE_CONTROL_ID that
            // UpdateStockArea checks.
            int rows = SqlQueryParser.Update(@"UPDATE  T_VE_BU_CAR_AREA_IMPORT A 	/*地区库存导入信息表*/
       SET  A.AREA_ID=@AREA_ID,	/*地区ID*/
            A.IMPORT_STATUS      = '1',
            A.IMPORT_FAIL_REASON = '导入成功',
            A.MODIFIER=@USER_ID,	/*最后更新人员*/
            A.LAST_UPDATED_DATE=SYSDATE	/*最后更新时间*/
     WHERE  A.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID_AREA AND  A.CAR_AREA_IMPORT_ID=@CAR_AREA_IMPORT_ID	/*地区库存导入ID*/
", dicParam, tran, new string[]{
				"AREA_ID",
				"USER_ID",
				"UPDATE_CONTROL_ID_AREA",
				"CAR_AREA_IMPORT_ID"});

            // As with the other updates, a stale or missing row aborts through
            // ConcurrencyException.
            if (rows == 0)
            {
                throw new ConcurrencyException();
            }
        }

        /// <summary>
        /// 查询自由库存
        /// </summary>
        public DataTable QueryFreeStock(IDictionary<string, string> dicParam)
        {
            SqlQueryParser parser = new SqlQueryParser();

            // A vehicle counts here only if every flag listed holds. For each limit flag, NULL is
            // treated the same as '0'. AREA_NAME comes from a scalar subquery on the car's own
            // brand and is NULL when no area row matches.
            parser.Sql(@"SELECT DCS.VIN, DCS.AREA_ID, DC.CAR_BRAND_CODE, DCS.DLR_ID,(SELECT VA.AREA_NAME
                                              FROM V_CYVATRA_VE_AREA_BRAND VA
                                             WHERE VA.AREA_ID = DCS.AREA_ID
                                               AND VA.CAR_BRAND_CODE = DC.CAR_BRAND_CODE) AS AREA_NAME, DCS.UPDATE_CONTROL_ID
                          FROM T_MDM_DLR_CAR DC, /*车辆信息*/ T_MDM_DLR_CAR_STORE DCS /*库存车*/
                         WHERE DC.CAR_ID = DCS.CAR_ID
                           AND DCS.MOVE_STATE IN ('HS001') /*库存车*/
                           AND DCS.DLR_ID = F_CYVATRA_GET_BRAND_OEM(DC.CAR_BRAND_CODE)
                           AND (DCS.HOST_LIMIT_STATE < 3 OR DCS.HOST_LIMIT_STATE IS NULL) /*正常手动限制或者配车解除限制，参考特殊采购单*/
                           AND (DCS.ASSIGN_FLAG = '0' OR DCS.ASSIGN_FLAG IS NULL) /*未分配*/
                           AND (DCS.ASSIGN_PRO_FLAG = '0' OR DCS.ASSIGN_PRO_FLAG IS NULL) /*未预分配*/
                           AND (DCS.HOST_QUALITY_STATE = 'A' OR DCS.HOST_QUALITY_STATE IS NULL) /*质量状态正常*/
                           AND (DCS.PDI_LIMIT = '0' OR DCS.PDI_LIMIT IS NULL) /*无PDI限制*/
                           AND (DCS.OVER_STORE_LIMIT = '0' OR DCS.OVER_STORE_LIMIT IS NULL) /*无超库存限制*/
                           AND (DCS.LOGISTICS_LIMIT = '0' OR DCS.LOGISTICS_LIMIT IS NULL) /*无物流限制*/
                           AND (DCS.SHIFT_OUT_STOCK_LIMIT = '0' OR
                               DCS.SHIFT_OUT_STOCK_LIMIT IS NULL) /*无转库限制*/
                           AND (DCS.LEASE_LIMIT = '0' OR DCS.LEASE_LIMIT IS NULL) /*无租借限制*/
                           AND (DC.ETPT_CAR = '0' OR DC.ETPT_CAR IS NULL) /*ETPT车*/
                           AND DCS.CAR_STOCK_HOUSE_ID IS NOT NULL /*整车仓库ID不为空*/
                           AND (DCS.DISCARD_SET = '0' OR DCS.DISCARD_SET IS NULL) /*无报废设置*/
                           AND DCS.IS_ENABLE = '1'
                           AND DC.IS_ENABLE = '1'
                           AND NVL(DCS.OCF_FLAG, 0) <> '1' /*没有OCF分配*/
                        ");

            // Without a VIN key, the whole free stock set is returned.
            parser.Sql("VIN", "   AND DCS.VIN = @VIN");

            return parser.Query(dicParam);
        }


        /// <summary>
        /// 查询地区库存导入临时表
        /// </summary>
        public DataTable QueryAreaStockIn(IDictionary<string, string> dicParam)
        {
            SqlQueryParser parser = new SqlQueryParser();

            // Returns the control ID and import ID, which are the two values UpdateAreaStockIn
            // needs to find the row.
            parser.Sql(@"SELECT CAI.VIN, CAI.AREA_ID ,CAI.UPDATE_CONTROL_ID,CAI.CAR_AREA_IMPORT_ID
                          FROM T_VE_BU_CAR_AREA_IMPORT CAI
                         WHERE 1 = 1
                        ");

            parser.Sql("VIN", "   AND CAI.VIN = @VIN");

            return parser.Query(dicParam);
        }

        /// <summary>
        /// 保存地区库存变更日志
        /// </summary>
        public void SaveAreaStockLog(IDictionary<string, string> dicParam, DbTransaction tran)
        {


            // Records a move as both IDs and both names, so QueryAreaStockModifyLog can show the
            // names without another lookup.
            int rows = SqlQueryParser.Update(@"INSERT INTO  T_VE_BU_CAR_AREA_LOG A 	/*地区标识修改日志表*/
            (
	             A.CAR_AREA_LOG_ID,
	             A.VIN,
	             A.BEFORE_AREA_ID,
	             A.AFTER_AREA_ID,
	             A.CREATOR,
	             A.MODIFIER,
	             A.BEFORE_AREA_NAME,
	             A.AFTER_AREA_NAME
            )
            VALUES
            (
	            SYS_GUID(),	/*CAR_AREA_LOG_ID:地区标识修改日志ID*/
	            @VIN,	/*VIN:VIN码*/
	            @BEFORE_AREA_ID,	/*BEFORE_AREA_ID:修改前地区ID*/
	            @AFTER_AREA_ID,	/*AFTER_AREA_ID:修改后地区ID*/
	            @USER_ID,	/*CREATOR:创建人*/
	            @USER_ID,	/*MODIFIER:最后更新人员*/
	            @BEFORE_AREA_NAME,	/*BEFORE_AREA_NAME:修改前地区名称*/
	            @AFTER_AREA_NAME	/*AFTER_AREA_NAME:修改后地区名称*/
            )
            ", dicParam, tran, new string[]{
				"VIN",
				"BEFORE_AREA_ID",
				"AFTER_AREA_ID",
				"USER_ID",
				"BEFORE_AREA_NAME",
				"AFTER_AREA_NAME"});

            // No rows inserted is reported as ConcurrencyException, as in SaveAreaStock.
            if (rows == 0)
            {
                throw new ConcurrencyException();
            }
        }


        /// <summary>
        /// 取得列表绑定工作
        /// </summary>
        public DataTable QueryBatchAssignWork(IDictionary<string, string> dicParam)
        {
            SqlQueryParser parser = new SqlQueryParser();

            // Returns a single trimmed, unnamed column read from a fixed lookup type and code.
            // dicParam adds no filters here.
            parser.Sql(@"  SELECT RTRIM(V.LOOKUP_VALUE_NAME)
                            FROM T_CYVATRA_LOOKUP_VALUE V
                           WHERE V.IS_ENABLE = '1'
                             AND V.LOOKUP_TYPE_CODE = 'VE0254'
                             AND V.LOOKUP_VALUE_CODE = '6'
                        ");

            return parser.Query(dicParam);
        }

        /// <summary>
        /// 更新库存表地区信息
        /// </summary>
        public void UpdateStockArea(IDictionary<string, string> dicParam, DbTransaction tran)
        {


            // Only AREA_ID changes, and only on the stock row whose VIN and control ID both match.
            // The control ID to pass here is the UPDATE_CONTROL_ID from QueryFreeStock, or
            // UPDATE_CONTROL_ID_CAR from the import query.
            int rows = SqlQueryParser.Update(@"UPDATE T_MDM_DLR_CAR_STORE DCS
                 SET DCS.AREA_ID = @AREA_ID
               WHERE DCS.VIN = @VIN
                 AND DCS.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID", dicParam, tran, new string[]{
				"AREA_ID", "VIN", "UPDATE_CONTROL_ID"});

            // Any count of zero or less is treated as a stale or missing stock row.
            if (rows <= 0)
            {
                throw new ConcurrencyException();
            }
        }

        /// <summary>
        /// 将逗号分隔的值列表转换为带引号并转义的IN条件列表
        /// </summary>
        private static string ToSafeInList(string list)
        {
            // Null or empty input is returned as is, so a caller that skips the emptiness check
            // would produce "IN ()".
            if (string.IsNullOrEmpty(list))
            {
                return list;
            }

            // Splitting on commas means a value containing a comma becomes two items.
            string[] items = list.Split(',');
            for (int i = 0; i < items.Length; i++)
            {
                string item = items[i].Trim();
                // One pair of surrounding quotes is stripped, so 'A' and A give the same result. A
                // lone ' is too short to strip and is kept as content.
                if (item.Length >= 2 && item.StartsWith("'") && item.EndsWith("'"))
                {
                    item = item.Substring(1, item.Length - 2);
                }
                // Embedded quotes are doubled before wrapping, so O'K becomes 'O''K'.
                items[i] = "'" + item.Replace("'", "''") + "'";
            }

            // For example, the input A, 'B' ,C'D gives 'A','B','C''D'.
            return string.Join(",", items);
        }
    }
}
