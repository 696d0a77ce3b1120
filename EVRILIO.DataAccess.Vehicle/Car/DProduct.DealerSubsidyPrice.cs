/*
 * Data-access methods for dealer car-model subsidies, dealer base-series sale status, car and
 * color prices, and online-store accessory gifts. Each method builds its SQL through
 * SqlQueryParser and runs it on the caller's DbTransaction. Inputs arrive as string dictionaries
 * whose keys name the SQL parameters; required keys are checked up front, and a missing or empty
 * one raises DataAccessException. A subsidy update first copies the current row into the history
 * table and then updates it under an UPDATE_CONTROL_ID check, and the history query reads those
 * copies back. QueryCarPrice adds the dealer purchase price to the body-color and interior-color
 * prices by calling the two color lookups, each of which demands exactly one matching row.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using EVRILIO.Tools;
using EVRILIO.Tools.DataHandle;

namespace EVRILIO.DataAccess.Vehicle.Car
{
    public partial class DProduct
    {

        #region 更新专营店车型补贴
        /// <summary>
        /// 更新专营店车型补贴
        /// </summary>
        public string UpdateDLRSubSidyPrice(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Each optional amount is trimmed and parsed with double.Parse, so non-numeric text
            // fails inside double.Parse instead of raising DataAccessException. Only values below
            // zero are rejected, so 0 and fractional values such as 1500.5 pass. An absent key
            // skips its check entirely.
            if (dicParam.ContainsKey("COUNTRY_SUBSIDY") && double.Parse(dicParam["COUNTRY_SUBSIDY"].ToString().Trim()) < 0)
            {
                throw new DataAccessException("传入的COUNTRY_SUBSIDY参数必须为正整数！");
            }
            if (dicParam.ContainsKey("AREA_SUBSIDY") && double.Parse(dicParam["AREA_SUBSIDY"].ToString().Trim()) < 0)
            {
                throw new DataAccessException("传入的AREA_SUBSIDY参数必须为正整数！");
            }
            if (dicParam.ContainsKey("OTHER_SUBSIDY") && double.Parse(dicParam["OTHER_SUBSIDY"].ToString().Trim()) < 0)
            {
                throw new DataAccessException("传入的OTHER_SUBSIDY参数必须为正整数！");
            }
            if (dicParam.ContainsKey("CAR_CONFIG_AMOUNT") && double.Parse(dicParam["CAR_CONFIG_AMOUNT"].ToString().Trim()) < 0)
            {
                throw new DataAccessException("传入的CAR_CONFIG_AMOUNT参数必须为正整数！");
            }
            //保存历史
            SqlQueryParser sqlSaveHis = new SqlQueryParser();
            // The history copy runs before the update so that the history row keeps the values as
            // they were before this change. It copies the columns of the current row, gives the
            // copy a fresh SYS_GUID id and control id, and marks it IS_ENABLE '0'.
            sqlSaveHis.Sql(@"INSERT INTO T_VE_BU_DLR_SUBSIDY_HISTORY (
                   DLR_SUBSIDY_HISTORY_ID /*专营店车型补贴ID*/,
                   CAR_CONFIG_ID /*车型配置ID*/,
                   DLR_ID /*专营店编码*/,
               
                   CAR_BRAND_CODE /*品牌编码*/,
                   COUNTRY_SUBSIDY /*国家补贴*/,
                   AREA_SUBSIDY /*地方补贴*/,
                   OTHER_SUBSIDY /*其他补贴*/,
                   CAR_CONFIG_AMOUNT /*车型价格*/,
                   CREATOR /*创建人*/,
                   CREATED_DATE /*创建时间*/,
                   MODIFIER /*最后更新人员*/,
                   LAST_UPDATED_DATE /*最后更新时间*/,
                   IS_ENABLE /*是否可用*/,
                   SDP_USER_ID /*SDP用户ID*/,
                   SDP_ORG_ID /*SDP组织ID*/,
                   UPDATE_CONTROL_ID /*并发控制字段*/
               ) SELECT
                   SYS_GUID() /*专营店车型补贴ID*/,
                   CAR_CONFIG_ID /*车型配置ID*/,
                   DLR_ID /*专营店编码*/,
                
                   CAR_BRAND_CODE /*品牌编码*/,
                   COUNTRY_SUBSIDY /*国家补贴*/,
                   AREA_SUBSIDY /*地方补贴*/,
                   OTHER_SUBSIDY /*其他补贴*/,
                   CAR_CONFIG_AMOUNT /*车型价格*/,
                   CREATOR /*创建人*/,
                   CREATED_DATE /*创建时间*/,
                   MODIFIER /*最后更新人员*/,
                   LAST_UPDATED_DATE /*最后更新时间*/,
                   '0' /*是否可用*/,
                   SDP_USER_ID /*SDP用户ID*/,
                   SDP_ORG_ID /*SDP组织ID*/,
                   SYS_GUID() /*并发控制字段*/
               FROM T_VE_BU_DLR_SUBSIDY A");
            // The WHERE fragment is tied to the DLR_SUBSIDY_ID parameter, which limits the copy to
            // the subsidy row being edited.
            sqlSaveHis.Sql("DLR_SUBSIDY_ID", "   WHERE A.DLR_SUBSIDY_ID=@DLR_SUBSIDY_ID", DbDataType.String);
            int saveCount = sqlSaveHis.Update(dicParam, tran);
            // Only a negative count counts as failure. A copy of zero rows, for example when
            // DLR_SUBSIDY_ID matches nothing, passes here, and the UPDATE below then matches zero
            // rows and throws.
            if (saveCount < 0) { throw new DataAccessException("保存历史专营店车型补贴失败！"); }

            //更新专营店车型补贴
            SqlQueryParser sql = new SqlQueryParser();
            // Each optional amount line ends with a comma because the fixed LAST_UPDATED_DATE and
            // UPDATE_CONTROL_ID assignments always follow, and the last of those has no comma
            // before WHERE.
            sql.Sql(@"UPDATE T_VE_BU_DLR_SUBSIDY SET");
            sql.Sql("COUNTRY_SUBSIDY", @"      COUNTRY_SUBSIDY=@COUNTRY_SUBSIDY /*国家补贴*/,", DbDataType.String);
            sql.Sql("AREA_SUBSIDY", @"      AREA_SUBSIDY=@AREA_SUBSIDY /*地方补贴*/,", DbDataType.String);
            sql.Sql("OTHER_SUBSIDY", @"      OTHER_SUBSIDY=@OTHER_SUBSIDY /*其他补贴*/,", DbDataType.String);
            sql.Sql("CAR_CONFIG_AMOUNT", @"      CAR_CONFIG_AMOUNT=@CAR_CONFIG_AMOUNT /*车型价格*/,", DbDataType.String);
            // MODIFIER is filled from the USER_ID key, not from a MODIFIER key.
            sql.Sql("USER_ID", @"      MODIFIER=@USER_ID /*最后更新人员*/,", DbDataType.String);
            sql.Sql(@"      LAST_UPDATED_DATE=SYSDATE,");
            // A new SYS_GUID replaces the control id on every successful update, so any other
            // caller still holding the old UPDATE_CONTROL_ID will match no row on its own update.
            sql.Sql(@"      UPDATE_CONTROL_ID=SYS_GUID() /*并发控制字段*/");
            sql.Sql("DLR_SUBSIDY_ID", @"    WHERE DLR_SUBSIDY_ID=@DLR_SUBSIDY_ID", DbDataType.String);
            // Optimistic concurrency: the row changes only if the caller's UPDATE_CONTROL_ID still
            // equals the stored one. QueryDLRSubSidyPrice returns that column for this purpose.
            sql.Sql("UPDATE_CONTROL_ID", @"    AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID", DbDataType.String);
            int num = sql.Update(dicParam, tran);
            // Zero rows means either a stale control id or an unknown DLR_SUBSIDY_ID, and both
            // raise ConcurrencyException. The history INSERT already ran in the same transaction,
            // so whether it persists depends on how the caller ends the transaction.
            if (num <= 0)
            {
                throw new ConcurrencyException("更新专营店车型补贴失败！");
            }
            // "1" is the only success value; every failure path throws.
            return "1";
        }
        #endregion
        #region 查询专营店的车型的国补地补价格信息
        /// <summary>
        /// 查询专营店的车型的国补地补价格信息
        /// </summary>
        public DataTable QueryDLRSubSidyPrice(DbTransaction tran, IDictionary<string, string> dicData)
        {
            SqlQueryParser sql = new SqlQueryParser();
            // The car configuration view and the dealer table are inner-joined, so a subsidy whose
            // configuration or dealer is missing there is dropped. The price table is left-joined
            // on enabled rows only. Derived prices subtract all three subsidies from the base
            // price, with NVL turning nulls into 0. For example, a purchase price of 100000 with
            // country 5000, area 2000 and a null other subsidy gives DLR_PUR_PRICE 93000. With no
            // enabled price row, the base counts as 0 and the result is minus the subsidy total.
            sql.Sql(@"SELECT A.DLR_ID /*专营店ID*/,
       D.DLR_SHORT_NAME /*专营店简称*/,
       A.DLR_SUBSIDY_ID /*专营店车型补贴ID*/,
       A.CAR_CONFIG_ID /*车型配置ID*/,
       E.CAR_CONFIG_CODE /*车型配置编码(18位码)*/,
       A.CAR_BRAND_CODE /*品牌编码*/,
       E.CAR_BRAND_CN /*品牌编码*/,
       A.COUNTRY_SUBSIDY /*国家补贴*/,
       A.AREA_SUBSIDY /*地方补贴*/,
       A.OTHER_SUBSIDY /*其他补贴*/,
       A.CAR_CONFIG_AMOUNT /*车型价格*/,
       A.UPDATE_CONTROL_ID /*并发控制字段*/,
       E.CAR_SERIES_CNCODE /*车系名称&编码*/,
       E.BASE_CAR_SERIES_CNCODE /*基准车系名称&编码*/,
       E.SMALL_CAR_TYPE_CN /* 车型小类中文名称*/,
       A.CAR_BRAND_CODE /* 品牌*/,
       E.CAR_BRAND_CN /* 品牌中文名称*/,
       nvl(p.dlr_pur_price, 0) - nvl(a.country_subsidy, 0) -
       nvl(a.area_subsidy, 0) - nvl(a.other_subsidy, 0) DLR_PUR_PRICE, /*各店车型提车价=车型提车价-国补-地补-其他调减*/
       nvl(p.car_sale_price, 0) - nvl(a.country_subsidy, 0) -
       nvl(a.area_subsidy, 0) - nvl(a.other_subsidy, 0) DLR_SALE_PRICE /*各店零售指导价=市场指导价-国补-地补-其他*/
  FROM T_VE_BU_DLR_SUBSIDY A
 INNER JOIN V_VE_BASE_CARTYPECONFIG E ON A.CAR_CONFIG_ID = E.CAR_CONFIG_ID
 left join t_mdm_ve_car_config_price p on p.car_config_id =
                                           a.car_config_id
                                       and p.is_enable = '1'
 INNER JOIN T_MDM_ORG_DLR D ON A.DLR_ID = D.DLR_ID
 WHERE 1 = 1");
            // A list filter is added only when its key is present and non-empty. AppendInList
            // receives the column prefix and the key that holds the list.
            if (dicData.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicData["CAR_BRAND_CODE_LIST"]))
            {
                AppendInList(sql, dicData, "  AND A.CAR_BRAND_CODE", "CAR_BRAND_CODE_LIST");
            }
            if (dicData.ContainsKey("BASE_SERIES_ID_LIST") && !string.IsNullOrEmpty(dicData["BASE_SERIES_ID_LIST"]))
            {
                AppendInList(sql, dicData, "  AND E.BASE_SERIES_ID", "BASE_SERIES_ID_LIST");
            }
            if (dicData.ContainsKey("DLR_ID_LIST") && !string.IsNullOrEmpty(dicData["DLR_ID_LIST"]))
            {
                AppendInList(sql, dicData, "  AND A.DLR_ID", "DLR_ID_LIST");
            }
            // Only enabled subsidy rows are returned. History copies live in a separate table and
            // are not read here.
            sql.Sql(@"  AND A.IS_ENABLE='1'");
            // Each single-value filter below is optional, and they combine with AND. With no
            // filters at all, the query returns every enabled subsidy row.
            if (dicData.ContainsKey("DLR_SUBSIDY_ID") && !string.IsNullOrEmpty(dicData["DLR_SUBSIDY_ID"]))
            {
                sql.Sql("DLR_SUBSIDY_ID", @"  AND A.DLR_SUBSIDY_ID=@DLR_SUBSIDY_ID", DbDataType.String);
            }
            if (dicData.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicData["CAR_CONFIG_ID"]))
            {
                sql.Sql("CAR_CONFIG_ID", @"  AND A.CAR_CONFIG_ID=@CAR_CONFIG_ID", DbDataType.String);
            }
            if (dicData.ContainsKey("CAR_CONFIG_CODE") && !string.IsNullOrEmpty(dicData["CAR_CONFIG_CODE"]))
            {
                sql.Sql("CAR_CONFIG_CODE", @"  AND E.CAR_CONFIG_CODE=@CAR_CONFIG_CODE", DbDataType.String);
            }
            if (dicData.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"]))
            {
                sql.Sql("CAR_BRAND_CODE", @"  AND A.CAR_BRAND_CODE=@CAR_BRAND_CODE", DbDataType.String);
            }
            // These two filters use SafeGet with StringHelper.IsNullOrEmpty instead of
            // ContainsKey. They match brand name and dealer short name exactly, not by pattern.
            if (!StringHelper.IsNullOrEmpty(dicData.SafeGet("CAR_BRAND_CN")))
            {
                sql.Sql("CAR_BRAND_CN", " and e.car_brand_cn =@CAR_BRAND_CN", DbDataType.String);
            }
            if (!StringHelper.IsNullOrEmpty(dicData.SafeGet("DLR_SHORT_NAME")))
            {
                sql.Sql("DLR_SHORT_NAME", " and d.dlr_short_name =@DLR_SHORT_NAME", DbDataType.String);
            }
            DataTable dt = sql.Query(dicData, tran);
            return dt;
        }
        #endregion
        #region 查询专营店车型补贴历史
        /// <summary>
        /// 查询专营店车型补贴历史
        /// </summary>
        public DataTable QueryDLRSubSidyPriceHistory(DbTransaction tran, IDictionary<string, string> dicData)
        {
            //DLR_ID
            DictionaryCheck.CheckStringNoEmpty(dicData, "DLR_ID", "专营店");
            SqlQueryParser sql = new SqlQueryParser();
            // The computed prices pair each historical subsidy with the price row that is enabled
            // now, not the price from the time of the change. So DLR_PUR_PRICE and DLR_SALE_PRICE
            // move whenever the base price changes. The price join matches on CAR_CONFIG_ID and
            // IS_ENABLE only, so each enabled price row for a configuration yields its own output
            // row.
            sql.Sql(@"SELECT
               A.DLR_SUBSIDY_HISTORY_ID /*专营店车型补贴ID*/,
               A.CAR_CONFIG_ID /*车型配置ID*/,
            
               A.CAR_BRAND_CODE /*品牌编码*/,
            
               A.COUNTRY_SUBSIDY /*国家补贴*/,
               A.AREA_SUBSIDY /*地方补贴*/,
               A.OTHER_SUBSIDY /*其他补贴*/,
       nvl(p.dlr_pur_price, 0) - nvl(a.country_subsidy, 0) -
       nvl(a.area_subsidy, 0) - nvl(a.other_subsidy, 0) DLR_PUR_PRICE, /*各店车型提车价=车型提车价-国补-地补-其他调减*/
       nvl(p.car_sale_price, 0) - nvl(a.country_subsidy, 0) -
       nvl(a.area_subsidy, 0) - nvl(a.other_subsidy, 0) DLR_SALE_PRICE, /*各店零售指导价=市场指导价-国补-地补-其他*/
               A.CAR_CONFIG_AMOUNT /*车型价格*/,
               A.UPDATE_CONTROL_ID /*并发控制字段*/,
               E.CAR_SERIES_CNCODE /*车系名称&编码*/,
               E.BASE_CAR_SERIES_CNCODE /*基准车系名称&编码*/,
               E.SMALL_CAR_TYPE_CN /* 车型小类中文名称*/,
               A.CAR_BRAND_CODE /* 品牌*/,
               E.CAR_BRAND_CN /* 品牌中文名称*/,
               f_cyvatra_get_empname_by_userid(A.MODIFIER) AS EMP_NAME /*修改人*/,
               A.LAST_UPDATED_DATE /*最后更新日期*/
               FROM T_VE_BU_DLR_SUBSIDY_HISTORY A
 left join t_mdm_ve_car_config_price p on p.car_config_id =
                                           a.car_config_id
                                       and p.is_enable = '1'
               INNER JOIN V_VE_BASE_CARTYPECONFIG E ON A.CAR_CONFIG_ID=E.CAR_CONFIG_ID
               LEFT JOIN T_MDM_ORG_EMPLOYEE C ON A.MODIFIER = C.EMP_ID
               WHERE 1=1");
            if (dicData.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicData["CAR_BRAND_CODE_LIST"]))
            {
                AppendInList(sql, dicData, "  AND A.CAR_BRAND_CODE", "CAR_BRAND_CODE_LIST");
            }
            if (dicData.ContainsKey("BASE_SERIES_ID_LIST") && !string.IsNullOrEmpty(dicData["BASE_SERIES_ID_LIST"]))
            {
                AppendInList(sql, dicData, "  AND E.BASE_SERIES_ID", "BASE_SERIES_ID_LIST");
            }
            // This filter is added without a guard because DLR_ID was already checked to be
            // non-empty, so history is always scoped to one dealer.
            sql.Sql("DLR_ID", @"  AND A.DLR_ID=@DLR_ID", DbDataType.String);
            if (dicData.ContainsKey("DLR_SUBSIDY_HISTORY_ID") && !string.IsNullOrEmpty(dicData["DLR_SUBSIDY_HISTORY_ID"]))
            {
                sql.Sql("DLR_SUBSIDY_HISTORY_ID", @"  AND A.DLR_SUBSIDY_HISTORY_ID=@DLR_SUBSIDY_HISTORY_ID", DbDataType.String);
            }
            if (dicData.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicData["CAR_CONFIG_ID"]))
            {
                sql.Sql("CAR_CONFIG_ID", @"  AND A.CAR_CONFIG_ID=@CAR_CONFIG_ID", DbDataType.String);
            }
            if (dicData.ContainsKey("CAR_CONFIG_CODE") && !string.IsNullOrEmpty(dicData["CAR_CONFIG_CODE"]))
            {
                sql.Sql("CAR_CONFIG_CODE", @"  AND E.CAR_CONFIG_CODE=@CAR_CONFIG_CODE", DbDataType.String);
            }
            if (dicData.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"]))
            {
                sql.Sql("CAR_BRAND_CODE", @"  AND A.CAR_BRAND_CODE=@CAR_BRAND_CODE", DbDataType.String);
            }
            // Newest changes come first. Because each update copies the row before changing it,
            // the top row holds the values most recently replaced, not the current values.
            sql.Sql(@"ORDER BY A.LAST_UPDATED_DATE DESC");
            DataTable dt = sql.Query(dicData, tran);
            return dt;
        }
        #endregion

        /// <summary>
        /// 更新专营店基准车系产品在销状态
        /// </summary>
        public string UpdateDlrBaseSeriesCanSale(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // All four keys are mandatory, and an empty string counts as missing.
            if (!dicData.ContainsKey("IS_CAN_SALE") || string.IsNullOrEmpty(dicData["IS_CAN_SALE"]))
            {
                throw new DataAccessException("传入参数IS_CAN_SALE为空！");
            }
            if (!dicData.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicData["DLR_ID"]))
            {
                throw new DataAccessException("传入参数DLR_ID为空！");
            }
            if (!dicData.ContainsKey("BASE_SERIES_ID") || string.IsNullOrEmpty(dicData["BASE_SERIES_ID"]))
            {
                throw new DataAccessException("传入参数BASE_SERIES_ID为空！");
            }
            if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"]))
            {
                throw new DataAccessException("传入参数USER_ID为空！");
            }
            SqlQueryParser sql = new SqlQueryParser();
            // The update touches every row of this dealer whose car configuration belongs to the
            // given base series, so one call can change many configuration rows.
            sql.Sql(@"UPDATE T_VE_DB_VE_ORG_CAR_CONFIG T");
            sql.Sql("IS_CAN_SALE", @"  SET IS_CAN_SALE = @IS_CAN_SALE,", DbDataType.String);
            sql.Sql(@"  LAST_UPDATED_DATE = SYSDATE,");
            sql.Sql("USER_ID", @" MODIFIER  = @USER_ID,", DbDataType.String);
            // No UPDATE_CONTROL_ID match is required here. The control id is still regenerated on
            // each touched row, so callers holding an older id for these rows will fail their own
            // concurrency checks.
            sql.Sql(@" T.UPDATE_CONTROL_ID=SYS_GUID()
                WHERE 1 = 1
                 AND EXISTS (SELECT 1
                        FROM V_VE_BASE_CARTYPECONFIG A
                       WHERE A.CAR_CONFIG_ID = T.CAR_CONFIG_ID");
            // This fragment also closes the EXISTS subquery. It must come before the DLR_ID
            // condition so that the dealer filter lands in the outer query on T.
            sql.Sql("BASE_SERIES_ID", "   AND A.BASE_SERIES_ID = @BASE_SERIES_ID)", DbDataType.String);
            sql.Sql("DLR_ID", "   AND T.DLR_ID = @DLR_ID", DbDataType.String);
            int count = sql.Update(dicData, tran);
            // Zero rows, meaning the dealer has no configuration in that base series, raises
            // ConcurrencyException even though no control id was compared.
            if (count <= 0)
            {
                throw new ConcurrencyException("更新专营店基准车系产品在销状态失败！");
            }
            return "1";
        }

        #region 查询车辆价格
        /// <summary>
        /// 专营店车辆 车身颜色 内饰颜色无管理涉及到各种价格（零售指导价 
        /// 专营店采购价格 车身颜色价格 内饰价格）
        /// </summary>
        public double QueryCarColorPrice(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // All three ids are required because the color price query filters on configuration,
            // body color and interior color together.
            if (!dicParam.ContainsKey("CAR_CONFIG_ID") || string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"]))
            {
                throw new DataAccessException("传入参数CAR_CONFIG_ID为空！");
            }
            if (!dicParam.ContainsKey("CAR_COLOR_ID") || string.IsNullOrEmpty(dicParam["CAR_COLOR_ID"]))
            {
                throw new DataAccessException("传入参数CAR_COLOR_ID为空！");
            }

            if (!dicParam.ContainsKey("CAR_INCOLOR_ID") || string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"]))
            {
                throw new DataAccessException("传入参数CAR_INCOLOR_ID为空！");
            }
            SqlQueryParser sqlParameter = new SqlQueryParser();

            // NVL turns a null SUPPLY_COLOR_PRICE into 0, so a row that exists without a price
            // yields 0 instead of failing.
            sqlParameter.Sql(@"SELECT  NVL(T.SUPPLY_COLOR_PRICE, 0) AS COLORPRICE
                FROM T_MDM_CAR_TYPE_COLOR T
                WHERE 1 = 1
                AND T.IS_ENABLE='1'");
            sqlParameter.Sql("CAR_CONFIG_ID", "  AND T.CAR_CONFIG_ID = @CAR_CONFIG_ID", DbDataType.String);
            sqlParameter.Sql("CAR_COLOR_ID", "  AND T.CAR_COLOR_ID=@CAR_COLOR_ID", DbDataType.String);
            sqlParameter.Sql("CAR_INCOLOR_ID", "AND T.CAR_INCOLOR_ID=@CAR_INCOLOR_ID", DbDataType.String);

            DataTable dt = sqlParameter.Query(dicParam, tran);
            // Exactly one enabled row is required. Zero rows and duplicate rows both throw, so a
            // duplicated color setup blocks pricing rather than letting one row be picked.
            if (dt != null && dt.Rows.Count == 1)
            {
                return double.Parse(dt.Rows[0][0].ToString());
            }
            else
            {
                // The message names the color by the optional CarColorName key when it is given,
                // otherwise by the raw CAR_COLOR_ID.
                if (dicParam.ContainsKey("CarColorName") && !string.IsNullOrEmpty(dicParam["CarColorName"]))
                {
                    throw new DataAccessException(dicParam["CarColorName"] + "颜色价格没有维护或价格不是唯一的！");
                }
                else
                {
                    throw new DataAccessException(dicParam["CAR_COLOR_ID"] + "颜色价格没有维护或价格不是唯一的！");
                }
            }

        }
        #endregion

        #region 查询车辆内饰色价格
        /// <summary>
        /// 专营店车辆 车身颜色 内饰颜色无管理涉及到各种价格（零售指导价 
        /// 专营店采购价格 车身颜色价格 内饰价格）
        /// </summary>
        public double QueryCarInColorPrice(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Unlike the body-color lookup, only configuration and interior color are needed;
            // CAR_COLOR_ID is ignored.
            if (!dicParam.ContainsKey("CAR_CONFIG_ID") || string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"]))
            {
                throw new DataAccessException("传入参数CAR_CONFIG_ID为空！");
            }
            if (!dicParam.ContainsKey("CAR_INCOLOR_ID") || string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"]))
            {
                throw new DataAccessException("传入参数CAR_INCOLOR_ID为空！");
            }
            SqlQueryParser sqlParameter = new SqlQueryParser();

            // A null price becomes 0, as in the body-color lookup, but here it is read from the
            // interior color table.
            sqlParameter.Sql(@"SELECT  NVL(T.SUPPLY_COLOR_PRICE, 0) AS INCOLORPRICE
                FROM T_MDM_CAR_TYPE_INCOLOR T
                WHERE 1 = 1
                AND T.IS_ENABLE='1'");
            sqlParameter.Sql("CAR_CONFIG_ID", "  AND T.CAR_CONFIG_ID = @CAR_CONFIG_ID", DbDataType.String);
            sqlParameter.Sql("CAR_INCOLOR_ID", "  AND T.CAR_INCOLOR_ID=@CAR_INCOLOR_ID", DbDataType.String);

            DataTable dt = sqlParameter.Query(dicParam, tran);
            // Exactly one row is required, as in QueryCarColorPrice; zero or several rows throw.
            if (dt != null && dt.Rows.Count == 1)
            {
                return double.Parse(dt.Rows[0][0].ToString());
            }
            else
            {
                // When CarInColorName is present it names the interior color in the message;
                // otherwise CAR_INCOLOR_ID is used.
                if (dicParam.ContainsKey("CarInColorName") && !string.IsNullOrEmpty(dicParam["CarInColorName"]))
                {
                    throw new DataAccessException(dicParam["CarInColorName"] + "颜色价格没有维护或价格不是唯一的！");
                }
                else
                {
                    throw new DataAccessException(dicParam["CAR_INCOLOR_ID"] + "内饰色价格没有维护或价格不是唯一的！");
                }
            }
        }
        #endregion

        #region 查询车辆价格
        /// <summary>
        /// 专营店车辆 车身颜色 内饰颜色无管理涉及到各种价格（零售指导价 
        /// 专营店采购价格 车身颜色价格 内饰价格）
        /// </summary>
        public double QueryCarPrice(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // These checks repeat those in the two color lookups called later, so a missing key
            // fails before any query runs.
            if (!dicData.ContainsKey("CAR_CONFIG_ID") || string.IsNullOrEmpty(dicData["CAR_CONFIG_ID"]))
            {
                throw new DataAccessException("传入参数CAR_CONFIG_ID为空！");
            }
            if (!dicData.ContainsKey("CAR_COLOR_ID") || string.IsNullOrEmpty(dicData["CAR_COLOR_ID"]))
            {
                throw new DataAccessException("传入参数CAR_COLOR_ID为空！");
            }

            if (!dicData.ContainsKey("CAR_INCOLOR_ID") || string.IsNullOrEmpty(dicData["CAR_INCOLOR_ID"]))
            {
                throw new DataAccessException("传入参数CAR_INCOLOR_ID为空！");
            }


            //专营店车辆 车身颜色 内饰颜色无管理涉及到各种价格（零售指导价 
            //专营店采购价格 车身颜色价格 内饰价格）
            dicData["DLR_ID"] = StaticConstant.MAIN_ID;
            // DLR_ID was just overwritten with StaticConstant.MAIN_ID in the caller's own
            // dictionary. The purchase price therefore always comes from that entry's price row,
            // whatever dealer was passed. The caller also sees the replaced DLR_ID after the call
            // returns.
            SqlQueryParser sqlParameter = new SqlQueryParser();

            sqlParameter.Sql(@"SELECT NVL(T.DLR_PUR_PRICE, 0) AS DLRPURPRICE
                FROM T_MDM_VE_CAR_CONFIG_PRICE T
                WHERE 1 = 1
                AND T.IS_ENABLE = '1'");
            sqlParameter.Sql("CAR_CONFIG_ID", "  AND T.CAR_CONFIG_ID = @CAR_CONFIG_ID", DbDataType.String);
            sqlParameter.Sql("DLR_ID", "  AND T.DLR_ID = @DLR_ID", DbDataType.String);

            DataTable dt = sqlParameter.Query(dicData, tran);
            double carPrice = 0;
            // A single enabled price row is required. Zero or several rows throw before any color
            // price is queried.
            if (dt != null && dt.Rows.Count == 1)
            {
                carPrice = double.Parse(dt.Rows[0][0].ToString());
            }
            else
            {
                // The message uses the CAR_CONFING_CODE key when it is present; otherwise a
                // generic message is thrown.
                if (dicData.ContainsKey("CAR_CONFING_CODE") && !string.IsNullOrEmpty(dicData["CAR_CONFING_CODE"]))
                {
                    throw new DataAccessException(dicData["CAR_CONFING_CODE"] + "颜色价格没有维护或价格不是唯一的！");
                }
                else
                {
                    throw new DataAccessException("车辆销售价格没有维护或价格不是唯一的！");
                }
            }
            // Both helpers receive the same dictionary, which now carries the replaced DLR_ID, and
            // each throws unless it finds exactly one row. Example: purchase price 100000, body
            // color 1500 and interior 800 give 102300.
            double carColorPrice = QueryCarColorPrice(tran, dicData);
            double carInColorPrice = QueryCarInColorPrice(tran, dicData);
            double carPriceAll = carPrice + carColorPrice + carInColorPrice;
            return carPriceAll;

        }
        #endregion

        #region 查询网店精品赠送
        /// <summary>
        /// 查询网店精品赠送
        /// </summary>
        public DataTable QueryProductPersenetAcce(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Both keys are mandatory, so the guarded filters further down are always added.
            if (!dicParam.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                throw new DataAccessException("传入参数DLR_ID为空！");
            }
            if (!dicParam.ContainsKey("CAR_SALE_PRICE_ID") || string.IsNullOrEmpty(dicParam["CAR_SALE_PRICE_ID"]))
            {
                throw new DataAccessException("传入参数CAR_SALE_PRICE_ID为空！");
            }
            SqlQueryParser sqlParameter = new SqlQueryParser();

            // Only enabled gift rows, with IS_ENABLE '1', form the current gift list for this sale
            // price and dealer.
            sqlParameter.Sql(@"SELECT
                ACCE_PERSONET_ID /*精品赠送ID*/,
                CAR_SALE_PRICE_ID /*产品网店销售价ID*/,
                CAR_CONFIG_ID /*车型配置ID*/,
                CAR_INCOLOR_ID /*内饰颜色ID*/,
                CAR_COLOR_ID /*车身颜色ID*/,
                ACCE_NO /*精品编码*/,
                ACCE_NAME /*精品名称*/,
                ACCE_PRICE /*产品网店销售价*/,
                DLR_ID /*专营店ID*/,
                CAR_BRAND_CODE /*品牌编码*/,
                IS_ENABLE /*是否可用*/,
                UPDATE_CONTROL_ID /*并发控制字段*/
                FROM T_VE_DB_ACCE_PERSENET
                WHERE 1=1
                AND IS_ENABLE='1'");
            if (dicParam.ContainsKey("CAR_SALE_PRICE_ID") && !string.IsNullOrEmpty(dicParam["CAR_SALE_PRICE_ID"]))
            {
                sqlParameter.Sql("CAR_SALE_PRICE_ID", "  AND CAR_SALE_PRICE_ID=@CAR_SALE_PRICE_ID", DbDataType.String);
            }
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                sqlParameter.Sql("DLR_ID", "  AND DLR_ID=@DLR_ID", DbDataType.String);
            }
            DataTable dt = sqlParameter.Query(dicParam, tran);
            return dt;
        }
        #endregion

        #region 查询网店精品历史
        /// <summary>
        /// 查询网店精品赠送历史
        /// </summary>
        public DataTable QueryProductPersenetAcceHistory(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            if (!dicParam.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                throw new DataAccessException("传入参数DLR_ID为空！");
            }
            if (!dicParam.ContainsKey("CAR_SALE_PRICE_ID") || string.IsNullOrEmpty(dicParam["CAR_SALE_PRICE_ID"]))
            {
                throw new DataAccessException("传入参数CAR_SALE_PRICE_ID为空！");
            }
            SqlQueryParser sqlParameter = new SqlQueryParser();

            // History reads the same table with IS_ENABLE '0'. Disabled gift rows serve as the
            // record of earlier gifts, and otherwise this query matches the current-gift query.
            sqlParameter.Sql(@"SELECT
                ACCE_PERSONET_ID /*精品赠送ID*/,
                CAR_SALE_PRICE_ID /*产品网店销售价ID*/,
                CAR_CONFIG_ID /*车型配置ID*/,
                CAR_INCOLOR_ID /*内饰颜色ID*/,
                CAR_COLOR_ID /*车身颜色ID*/,
                ACCE_NO /*精品编码*/,
                ACCE_NAME /*精品名称*/,
                ACCE_PRICE /*产品网店销售价*/,
                DLR_ID /*专营店ID*/,
                CAR_BRAND_CODE /*品牌编码*/,
                IS_ENABLE /*是否可用*/,
                UPDATE_CONTROL_ID /*并发控制字段*/
                FROM T_VE_DB_ACCE_PERSENET
                WHERE 1=1
                AND IS_ENABLE='0'");
            if (dicParam.ContainsKey("CAR_SALE_PRICE_ID") && !string.IsNullOrEmpty(dicParam["CAR_SALE_PRICE_ID"]))
            {
                sqlParameter.Sql("CAR_SALE_PRICE_ID", "  AND CAR_SALE_PRICE_ID=@CAR_SALE_PRICE_ID", DbDataType.String);
            }
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                sqlParameter.Sql("DLR_ID", "  AND DLR_ID=@DLR_ID", DbDataType.String);
            }
            DataTable dt = sqlParameter.Query(dicParam, tran);
            return dt;
        }
        #endregion

    }
}
