/*
 * Builds and runs a paged query that lists area-identifier import rows with status '0' and
 * enriches each VIN with store, vehicle, configuration and area-name data. Every join is a LEFT
 * JOIN, so an import row is still returned when no matching store, vehicle, configuration or area
 * record exists; the missing columns are simply null. Filter fragments are appended in a fixed
 * order, and the join conditions they extend are decided by where they sit, so reordering the Sql
 * calls changes the results. The parameter dictionary is passed to QueryPage to run the assembled
 * statement.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

using EVRILIO.Tools;
using System.Data.Common;

namespace EVRILIO.DataAccess.Vehicle.Car
{
    public partial class DHostCar
    {
        /// <summary>
        /// These members are created once for each DHostCar instance and are shared by every part
        /// of the partial class.
        /// </summary>
        private string strPath = "CYVATRA/整车管理/车/主机厂车籍/";
        private DCarChange dCarChange = new DCarChange();
        private EVRILIO.DataAccess.Vehicle.Bill.DPurchaseOrder dPurchaseOrder = new EVRILIO.DataAccess.Vehicle.Bill.DPurchaseOrder();

        /// <summary>
        /// 查询地区标识失败数据
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryAreaStockFailInfo(IDictionary<string, string> dicParam)
        {
            SqlQueryParser query = new SqlQueryParser();

            // IS_SELECTED is a constant 0 added to every row. CREATED_DATE is returned as
            // formatted text rather than as a date value.
            query.Sql(@"SELECT 0 IS_SELECTED,
                               DC.CAR_BRAND_CODE, /*品牌编码*/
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
                               VAB.AREA_NAME, /*地区标识*/
                               TO_CHAR(CAI.CREATED_DATE, 'yyyy-mm-dd hh24:mi:ss') CREATED_DATE, /*导入时间*/
                               F_CYVATRA_GET_EMPNAME_BY_USERID(CAI.CREATOR) CREATOR, /*导入人*/
                               CAI.IMPORT_FAIL_REASON,
                               CAI.UPDATE_CONTROL_ID,
                               CAI.CAR_AREA_IMPORT_ID
                          FROM T_VE_BU_CAR_AREA_IMPORT CAI
                          LEFT JOIN T_MDM_DLR_CAR_STORE DCS ON CAI.VIN = DCS.VIN
                        ");

            // This fragment lands inside the ON clause of the DCS join. A false condition
            // therefore nulls the store columns for that row instead of removing the import row.
            query.Sql("IF_ONLINE", @"                                   AND DCS.IF_ONLINE = @IF_ONLINE");
            query.Sql(@"  LEFT JOIN T_MDM_DLR_CAR DC ON DCS.VIN = DC.VIN
                          LEFT JOIN V_VE_BASE_CARTYPECONFIGCOLOR BC ON DC.CAR_CONFIG_ID =
                                                                       BC.CAR_CONFIG_ID
                                                                   AND DC.CAR_COLOR_ID =
                                                                       BC.CAR_COLOR_ID
                                                                   AND DC.CAR_INCOLOR_ID =
                                                                       BC.CAR_INCOLOR_ID
                                                                   AND DC.CAR_BRAND_CODE =
                                                                       BC.CAR_BRAND_CODE
                        ");
            // Here and in the list filters below, the condition extends the ON clause of the BC
            // join. A non-matching brand, configuration or color blanks the BC columns but keeps
            // the row.
            query.Sql("CAR_BRAND_CODE", "                               AND BC.CAR_BRAND_CODE = @CAR_BRAND_CODE");

            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
            {
                // The brand list is passed through ToSafeInList before being spliced into the IN
                // clause.
                query.Sql(@"   AND BC.CAR_BRAND_CODE IN (" + ToSafeInList(dicParam["CAR_BRAND_CODE_LIST"].ToString()) + ") ");
            }
            if (dicParam.ContainsKey("CAR_CONFIG_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID_LIST"]))
            {
                query.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID_LIST"].ToString(), "BC.CAR_CONFIG_ID", 600));
            }
            if (dicParam.ContainsKey("CAR_COLOR_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID_LIST"]))
            {
                query.Sql(@"   AND BC.CAR_COLOR_ID IN (" + ToSafeInList(dicParam["CAR_COLOR_ID_LIST"].ToString()) + ") ");
            }
            if (dicParam.ContainsKey("CAR_INCOLOR_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID_LIST"]))
            {
                query.Sql(@"   AND BC.CAR_INCOLOR_ID IN (" + ToSafeInList(dicParam["CAR_INCOLOR_ID_LIST"].ToString()) + ") ");
            }
            // The area join matches on DC.CAR_BRAND_CODE, so AREA_NAME stays null whenever no
            // vehicle row was found. WHERE 1 = 1 lets every later filter begin with AND.
            query.Sql(@"  LEFT JOIN V_CYVATRA_VE_AREA_BRAND VAB ON CAI.AREA_ID = VAB.AREA_ID AND DC.CAR_BRAND_CODE = VAB.CAR_BRAND_CODE
                         WHERE 1 = 1
                           AND CAI.IMPORT_STATUS = '0'
                        ");
            query.Like("VIN", "   AND CAI.VIN LIKE @VIN ");
            query.Like("IMPORT_FAIL_REASON", "   AND CAI.IMPORT_FAIL_REASON LIKE @IMPORT_FAIL_REASON ");
            query.Sql("DO_BEGIN_DATE", " AND  CAI.CREATED_DATE>=TO_DATE(@DO_BEGIN_DATE,'YYYY-MM-DD HH24:MI:SS')");
            // Adding 1 to an Oracle date adds one day. An end value at midnight of some day
            // therefore also admits rows created during that day.
            query.Sql("DO_END_DATE", "AND CAI.CREATED_DATE<TO_DATE(@DO_END_DATE,'YYYY-MM-DD HH24:MI:SS')+1");


            return query.QueryPage(dicParam);
        }
    }
}
