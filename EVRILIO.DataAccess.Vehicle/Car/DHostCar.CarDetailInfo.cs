/*
 * Builds and runs a paged search over stocked vehicles, joining each car record to its store row,
 * model configuration, body colour, interior colour and a series view. A fixed SELECT ending in
 * WHERE 1 = 1 is created first. Optional filters read from dicParam are then appended as AND
 * fragments, and the same dictionary is finally handed to the parser's QueryPage. A value
 * containing a comma after its first character becomes an IN list through ToInList; a single value
 * becomes an exact, substring or LIKE condition depending on the field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Common;
using System.Data;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Car
{
    /// <summary>
    /// 库存车资料集
    /// </summary>
    public partial class DHostCar
    {
        /// <summary>
        /// 分页查询库存车资料
        /// </summary>
        /// <param name="dicParam">查询参数</param>
        /// <returns>查询结果</returns>
        public IDictionary<string, object> QueryCarDetailInfoPage(IDictionary<string, string> dicParam)
        {
            // One parser collects the base SQL and every later fragment in order, so all filters
            // must be appended to this instance before QueryPage runs.
            var parser = new SqlQueryParser();
            // The inner joins drop any car that lacks a matching store, configuration, colour or
            // interior colour row. Scalar subqueries add the dealer short name, a house-area-place
            // location text joined with hyphens, the customer name from the sale row with the
            // latest LAST_UPDATED_DATE for the VIN, and the area name for the store's area and the
            // car's brand. A null HOST_QUALITY_STATE is treated as 'A' and so labelled as a normal
            // vehicle; only 'B' is labelled NG. WHERE 1 = 1 lets each appended fragment start with
            // AND.
            parser.Sql(
            @"SELECT 0 IS_SELECTED,
                                    A.CAR_STORE_ID /*库存车ID*/,
                                    A.CAR_STOCK_PLACE_ID /*储位ID*/,
                                    A.CAR_STOCK_HOUSE_ID /*整车仓库ID*/,
                                    A.ASSING_CODE,
                                    A.MOVE_STATE /*流转状态*/,
                                    f_db_getlookvalue('VE0212', A.MOVE_STATE, '') AS MOVE_STATE_NAME,
                                    M.CAR_ID /*车籍ID*/,
                                    M.VIN /*VIN*/,
                                    M.CAR_BRAND_CODE /*品牌编码*/,
                                    B.CAR_BRAND_CN /*品牌名称*/,
                                    M.PRDDUCE_ADDR /*产地*/,
                                    M.ENGINE_NO /*发动机号*/,
                                    M.PRODUCE_DATE /*生产日期(*/,
                                    M.CAR_LICENSE /*车牌号*/,
                                    M.CAR_LICENSE_NO,
                                    M.QUALIFIED_CERT_NO /*合格证号*/,
                                     A.FIRST_IN_HOSTSTOCK_DATE,/*首次入库日期*/
                                    A.LAST_IN_HOSTSTOCK_DATE /*主机店最一次入库日期*/,
                                    M.CAR_CONFIG_ID /*车型配置ID*/,
                                    COL.CAR_COLOR_ID /*车身颜色ID*/,
                                    ICOL.CAR_INCOLOR_ID /*内饰颜色ID*/,
                                    ICOL.CAR_INCOLOR_NAME /*内饰颜色名称*/,
                                    ICOL.CAR_INCOLOR_CODE /*内饰颜色编码*/,
                                    ICOL.CAR_INCOLOR_NAME || '/' || ICOL.CAR_INCOLOR_CODE AS CAR_INCOLOR_NAMECODE /*内饰颜色名称编码*/,
                                    COL.CAR_COLOR_CODE /*车身颜色编码*/,
                                    COL.CAR_COLOR_NAME /*车身颜色名称*/,
                                    COL.CAR_COLOR_NAME || '/' || COL.CAR_COLOR_CODE AS CAR_COLOR_NAMECODE /*车身颜色名称编码*/,
                                    B.CAR_SERIES_ID /*车系ID*/,
                                    B.CAR_SERIES_CN AS CAR_SERIES_NAME /*车系名称*/,
                                    B.CAR_SERIES_CODE /*车系编码*/,
                                    B.CAR_SERIES_CNCODE AS CAR_SERIES_CNCODE /*车系名称编码*/,
                                    B.BASE_SERIES_ID /*基准车系ID*/,
                                    B.BASE_CAR_SERIES_CN AS BASE_SERIES_NAME /*基准车系名称*/,
                                    B.BASE_SERIES_CODE /*基准车系编码*/,
                                    B.BASE_CAR_SERIES_CNCODE /*基准车系名称编码*/ AS BASE_SERIES_CNCODE,
                                    B.CAR_CONFIG_CODE /*车型配置ID*/,
                                    B.CAR_CONFIG_CN /*车型名称*/,
                                    B.SMALL_CAR_TYPE_CODE /*车型*/,
                                    M.ETPT_CAR /*ET/PT*/,M.BATTERY_NUMBER,/*电池编号*/
                                    DECODE(M.IS_WATER_CAR, '0', '非水浸车', '1', '水浸车') AS IS_WATER_NAME,
                                    DECODE(NVL(A.HOST_QUALITY_STATE, 'A'), 'B', 'NG车辆', '正常车辆') HOST_QUALITY_STATE_NAME, /*主机厂质量状态名*/
                                    DECODE(M.ETPT_CAR, 'ET/PT', 'ETPT车', '非ETPT车') ETPT_CAR_NAME, /*ETPT车名*/
                                    A.OFFLINE_PER_DATE /*下线预定日*/,
                                    M.OFFLINE_DATE /*下线日期*/,
                                    (SELECT DLR.DLR_SHORT_NAME FROM T_MDM_ORG_DLR DLR WHERE DLR.DLR_ID=A.DLR_ID) AS DLR_NAME,
                                     A.LAST_PRE_INSTOCK_DATE,
                                    CON.PNAME,
                                    '查看' AS OPERATE /*操作*/,
                                   -- (SELECT H.CAR_HOUSE_NAME
                                   --     FROM T_VE_DB_CAR_STOCK_HOUSE H
                                   --     WHERE H.CAR_STOCK_HOUSE_ID = A.CAR_STOCK_HOUSE_ID) AS CAR_HOUSE_NAME /*整车仓库名字*/,
                                (SELECT H.CAR_HOUSE_NAME || '-' || SA.CAR_AREA_NAME || '-' ||
                                               SP.CAR_PLACE_NAME
                                          FROM T_VE_DB_CAR_STOCK_HOUSE H,
                                               T_VE_DB_CAR_STOCK_AREA  SA,
                                               T_VE_DB_CAR_STOCK_PLACE SP
                                         WHERE H.CAR_STOCK_HOUSE_ID = SA.CAR_STOCK_HOUSE_ID
                                           AND SA.CAR_STOCK_AREA_ID = SP.CAR_STOCK_AREA_ID
                                           AND SP.CAR_STOCK_PLACE_ID = A.CAR_STOCK_PLACE_ID) CAR_HOUSE_NAME,
                                    (SELECT I.CUST_NAME
                                        FROM T_MDM_DLR_CUST_INFO I, T_MDM_DLR_CAR_SALE C
                                        WHERE I.DLR_CUST_NO = C.CUST_ID
                                        AND C.VIN = M.VIN
                                        AND C.LAST_UPDATED_DATE =
                                            (SELECT MAX(CS.LAST_UPDATED_DATE)
                                                FROM T_MDM_DLR_CAR_SALE CS
                                                WHERE CS.VIN = M.VIN)) AS CUST_NAEM,
                                    A.REMARK, /*REMARK*/
                                    (SELECT VAB.AREA_NAME
                                        FROM V_CYVATRA_VE_AREA_BRAND VAB
                                        WHERE VAB.AREA_ID = A.AREA_ID AND VAB.CAR_BRAND_CODE = M.CAR_BRAND_CODE) AREA_NAME
                                FROM T_MDM_DLR_CAR M
                                INNER JOIN T_MDM_DLR_CAR_STORE A ON M.VIN = A.VIN
                                INNER JOIN T_MDM_VE_CAR_CONFIG CON ON M.CAR_CONFIG_ID = CON.CAR_CONFIG_ID
                                INNER JOIN VE.V_VE_BASE_CARTYPECONFIG_MV B ON M.CAR_CONFIG_ID =
                                                                            B.CAR_CONFIG_ID
                                INNER JOIN T_MDM_CAR_COLOR COL ON M.CAR_COLOR_ID = COL.CAR_COLOR_ID
                                INNER JOIN T_MDM_CAR_INCOLOR ICOL ON M.CAR_INCOLOR_ID =
                                                                    ICOL.CAR_INCOLOR_ID

                                WHERE 1 = 1 

                        ");


            // Brand codes always go through ToInList, so a single code also becomes a one-item IN
            // list; a missing or empty key adds no condition.
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && dicParam["CAR_BRAND_CODE"].ToString() != string.Empty)
                parser.Sql("AND M.CAR_BRAND_CODE IN (" + ToInList(dicParam["CAR_BRAND_CODE"].ToString()) + ")/*品牌编码*/");

            //处理VIN码查询条件是输入时的特殊处理
            if (dicParam.ContainsKey("VIN") && dicParam["VIN"].ToString() != string.Empty)
            {
                // IndexOf(",") > 0 requires a comma after the first character. A value such as
                // ",ABC" has its comma at index 0, so it skips this branch and, because it still
                // contains a comma, falls to the substring branch below.
                if (dicParam["VIN"].IndexOf(",") > 0)
                {
                    // For "VIN1,VIN2" the whole string is passed to ToInList and matched as an IN
                    // list.
                    parser.Sql("AND M.VIN IN (" + ToInList(dicParam["VIN"].ToString()) + ")");
                }
                else if (dicParam["VIN"].Contains(",") == false && dicParam["VIN"].ToString().Length == 17)
                {
                    // Only a comma-free value of exactly 17 characters is matched by equality; the
                    // key name VIN is given to the parser together with the fragment that refers
                    // to @VIN.
                    parser.Sql("VIN", "AND M.VIN = @VIN/*VIN*/");
                }
                else
                {
                    // Any other value, for example the last 8 characters of a VIN, is matched
                    // anywhere in M.VIN by INSTR > 0. Single quotes are doubled so that the typed
                    // text stays inside the SQL string literal.
                    parser.Sql("AND INSTR(M.VIN,'" + dicParam["VIN"].ToString().Replace("'", "''") + "')>0");
                }
            }

            //专门处理发动机：包括多条件处理
            if (dicParam.ContainsKey("ENGINE_NO") && dicParam["ENGINE_NO"].ToString() != string.Empty)
            {
                // Engine numbers use the same comma rule as VIN, so a comma at index 0 does not
                // select the IN branch.
                if (dicParam["ENGINE_NO"].IndexOf(",") > 0)
                {
                    // Several engine numbers separated by commas are matched exactly through an IN
                    // list.
                    parser.Sql(" AND M.ENGINE_NO  IN (" + ToInList(dicParam["ENGINE_NO"].ToString()) + ")");
                }
                else
                {
                    // A single engine number goes to parser.Like under its key; unlike VIN, there
                    // is no length-based exact match here.
                    parser.Like("ENGINE_NO", "AND M.ENGINE_NO LIKE @ENGINE_NO/*发动机号*/");
                }
            }

            //专门处理车牌号：包括多条件处理
            if (dicParam.ContainsKey("CAR_LICENSE") && dicParam["CAR_LICENSE"].ToString() != string.Empty)
            {
                // License plates follow the engine number pattern: a comma after the first
                // character gives an IN list, otherwise a LIKE condition is used.
                if (dicParam["CAR_LICENSE"].IndexOf(",") > 0)
                {
                    // Plates in the list are compared exactly, so partial plates only take the
                    // LIKE path when entered alone.
                    parser.Sql(" AND M.CAR_LICENSE IN (" + ToInList(dicParam["CAR_LICENSE"].ToString()) + ")");
                }
                else
                {
                    parser.Like("CAR_LICENSE", "AND M.CAR_LICENSE LIKE @CAR_LICENSE/*车牌号*/");
                }
            }

            //专门处理采购分配号：包括多条件的处理
            if (dicParam.ContainsKey("ASSING_CODE") && dicParam["ASSING_CODE"].ToString() != string.Empty)
            {
                // Allocation codes are filtered on the store row A rather than the car row M,
                // using the same comma test.
                if (dicParam["ASSING_CODE"].IndexOf(",") > 0)
                {
                    parser.Sql(" AND A.ASSING_CODE IN (" + ToInList(dicParam["ASSING_CODE"].ToString()) + ")");
                }
                else
                {
                    parser.Like("ASSING_CODE", "AND A.ASSING_CODE LIKE @ASSING_CODE/*采购分配号*/");
                }
            }
            // QueryPage receives the whole dicParam, not only the filter keys used above, and its
            // dictionary is returned directly.
            return parser.QueryPage(dicParam);
        }
    }
}
