/*
 * Stores rows from a purchase-order import and later finds the imported rows whose vehicles can
 * still become purchase orders. AddPurOrderIn checks the import dictionary and sets BUILD_STATUS
 * from IN_STATUS. It also fills a concurrency token when one is missing, then inserts one row into
 * T_VE_BU_PUR_ORDER_IN inside the caller's transaction. QueryWaitBuildPurOrder reads those rows
 * back. It joins them by VIN to stock cars, vehicle product pricing, the warehouse and the
 * importing dealer, and keeps only unassigned, unrestricted stock. Optional filters taken from
 * dicParam are appended in order, and QuoteCodeList turns a comma-separated brand list into quoted
 * SQL literals for the two brand filters that use it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Common;
using System.Collections;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Bill
{
    /// <summary>
    /// 采购单维护
    /// </summary>
    public partial class DPurchaseOrder
    {
        /// <summary>
        /// 新增导入的采购单信息（存储导入数据）
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        public void AddPurOrderIn(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // A null dictionary is rejected outright. Five keys must be present and non-empty:
            // USER_ID, IN_STATUS, PURCASH_TYPE_NAME, VIN and REMARK. The other keys bound by the
            // insert, such as DLR_ANSWER_CODE or CAR_CONFIG_ID, are not checked here.
            if (dicData != null)
            {
                if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.AddPurOrderIn,获取当前登录用户ID失败！");
                }
                if (!dicData.ContainsKey("IN_STATUS") || string.IsNullOrEmpty(dicData["IN_STATUS"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.AddPurOrderIn，获取生成状态失败！");
                }
                if (!dicData.ContainsKey("PURCASH_TYPE_NAME") || string.IsNullOrEmpty(dicData["PURCASH_TYPE_NAME"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.AddPurOrderIn，获取采购资金类型名称失败！");
                }
                if (!dicData.ContainsKey("VIN") || string.IsNullOrEmpty(dicData["VIN"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.AddPurOrderIn，获取VIN码失败！");
                }
                if (!dicData.ContainsKey("REMARK") || string.IsNullOrEmpty(dicData["REMARK"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.AddPurOrderIn，获取备注失败！");
                }
            }
            else
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.AddPurOrderIn,获取数据输入参数失败！");
            }
            #region 字段处理
                // BUILD_STATUS is derived rather than supplied: IN_STATUS "1" gives "1", and any
                // other value, for example "2", gives "0". Among rows inserted here, only those
                // with IN_STATUS "1" can match the BUILD_STATUS = '1' filter in
                // QueryWaitBuildPurOrder.
                if (dicData["IN_STATUS"].ToString() == "1")
                {
                    dicData["BUILD_STATUS"] = "1";
                }
                else
                {
                    dicData["BUILD_STATUS"] = "0";
                }
            #endregion
            #region 新增
            // A caller-supplied non-blank UPDATE_CONTROL_ID is kept. A missing key or an
            // all-whitespace value is replaced with a new GUID, so every inserted row carries a
            // token.
            if(!dicData.ContainsKey("UPDATE_CONTROL_ID") || !(dicData["UPDATE_CONTROL_ID"].Trim() != string.Empty))
            {
                dicData["UPDATE_CONTROL_ID"] = StringHelper.GetGUID();  //并发控制字段
            }
            // Only the keys named in the trailing array are bound as parameters. The primary key
            // comes from the database's SYS_GUID(), and USER_ID fills both CREATOR and MODIFIER.
            // The DLR_CODE column receives the DLR_ANSWER_CODE value, and the query later joins
            // that column to T_MDM_ORG_DLR.DLR_ANSWER_CODE.
            int insertCount = SqlQueryParser.Update(@"INSERT INTO T_VE_BU_PUR_ORDER_IN A /*采购单导入信息*/
                (A.PUR_ORDER_IN_ID,
                 A.DLR_CODE,
                 A.DLR_SHORT_NAME,
                 A.PURCASH_TYPE_NAME,
                 A.VIN,
                 A.IN_STATUS,
                 A.BUILD_STATUS,
                 A.REMARK,
                 A.CAR_BRAND_CODE,
                 A.CREATOR,
                 A.MODIFIER,
                 A.CAR_CONFIG_ID,
                 A.CAR_COLOR_ID,
                 A.CAR_INCOLOR_ID,
                 UPDATE_CONTROL_ID)
              VALUES
                (SYS_GUID(), /*PUR_ORDER_IN_ID:采购单导入ID*/
                 @DLR_ANSWER_CODE, /*DLR_CODE:专营店编码*/
                 @DLR_SHORT_NAME, /*DLR_SHORT_NAME:专营店简称*/
                 @PURCASH_TYPE_NAME, /*PURCASH_TYPE_NAME:采购资金类型名称*/
                 @VIN, /*VIN:VIN码*/
                 @IN_STATUS, /*IN_STATUS:导入状态 导入状态  VE0168*/
                 @BUILD_STATUS,
                 @REMARK, /*REMARK:备注*/
                 @CAR_BRAND_CODE, /*CAR_BRAND_CODE:车辆品牌编码*/
                 @USER_ID, /*CREATOR:创建人*/
                 @USER_ID /*MODIFIER:最后更新人员*/,
                 @CAR_CONFIG_ID,
                 @CAR_COLOR_ID,
                 @CAR_INCOLOR_ID,
                 @UPDATE_CONTROL_ID)", dicData, tran, new string[] { "DLR_ANSWER_CODE","DLR_SHORT_NAME","PURCASH_TYPE_NAME","VIN","IN_STATUS","BUILD_STATUS","REMARK","CAR_BRAND_CODE","USER_ID","CAR_CONFIG_ID","CAR_COLOR_ID","CAR_INCOLOR_ID","UPDATE_CONTROL_ID"});
            // An insert that reports zero affected rows is surfaced as a ConcurrencyException
            // instead of returning silently.
            if (insertCount <= 0)
            {
                throw new ConcurrencyException();
            } 
            #endregion
        }

        /// <summary>
        /// 查询可以生成的采购单信息
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryWaitBuildPurOrder(IDictionary<string, string> dicParam)
        {
            // The statement is assembled by appending fragments in sequence, so each later
            // fragment continues the WHERE clause begun in the first one. The overloads that take
            // a key name attach a bound @parameter of that name.
            SqlQueryParser parser = new SqlQueryParser();

            #region 注

            /*
             * 可生成的采购单需要满足的条件：
             * 1、可用！
             * 2、导入状态：成功
             * 3、生成状态：等待生成
             * 4、车辆质量状态：正常
             * 5、回避库存状态：
             *    a、无PDI、超库存、物流、转库、租借限制
             *    b、长库存可产生采购单（ 转长库存才限制）
             *    c、ETPT车可以采购
             * 6、未分配
             * 7、正常情况、根据账号去匹配用户权限过滤后：
             *     a、仓库为最初的主机厂库
             *     b、专营店为导入数据的专营店
             * 
             */
            #endregion

            parser.Sql(@"SELECT 0 IS_SELECTED,
                               A.PUR_ORDER_IN_ID, /*采购单导入ID */
                               A.PUR_ORDER_CODE, /*采购单编号 专营店编码(5位)+单据编码(BU)+时间戳(YYYYMMDD)+5位流水号(00001)*/
                               A.ORDER_TYPE_ID, /*采购单类型ID*/
                               A.DLR_SHORT_NAME, /*专营店简称*/
                                (SELECT PT.PURCASH_TYPE_ID
                                          FROM T_VE_DB_PURCASH_TYPE PT
                                         WHERE PT.PURCASH_TYPE_NAME = A.PURCASH_TYPE_NAME) PURCASH_TYPE_ID,
                               A.PURCASH_TYPE_NAME, /*采购资金类型名称*/
                               A.IN_STATUS, /*导入状态 导入状态  VE0168*/
                               F_DB_GETLOOKVALUE('VE0168', A.IN_STATUS, '') IN_STATUS_NAME, /*导入状态名*/
                               A.BUILD_STATUS, /*生成状态 生成状态  VE0169*/
                               F_DB_GETLOOKVALUE('VE0169', A.BUILD_STATUS, '') BUILD_STATUS_NAME, /*生成状态名*/
                               A.REMARK, /*备注*/
                               A.IS_ENABLE, /*是否可用*/
                               DECODE(A.IS_ENABLE, '1', '启用', '停用') IS_ENABLE_NAME, /*是否可用*/
                               A.UPDATE_CONTROL_ID, /*并发控制字段*/
                               A.INTERVENE_WAY,
                               DC.CAR_BRAND_CODE, /*品牌编码*/
                               VP.CAR_BRAND_CN, /*品牌名称*/
                               VP.CAR_SERIES_CNCODE, /*车系*/
                               VP.BASE_SERIES_CNCODE, /*基准车系*/
                               VP.SMALL_CAR_TYPE_CODE, /*车型*/
                               VP.CAR_CONFIG_CODE, /*18位码*/
                               VP.CAR_COLOR_NAMECODE, /*车身颜色*/
                               VP.CAR_INCOLOR_NAMECODE, /*内饰颜色*/
                               VP.COLORPRICE, /*颜色价格*/
                               VP.INCOLORPRICE, /*内饰价格*/
                               VP.CARRPRICE, /*车身单价*/
                               VP.DLRPURPRICE, /*车辆单价*/
                               VP.SUBSIDY, /*补贴价*/
                               NVL(VP.DLRPURPRICE, 0) - NVL(VP.SUBSIDY, 0) CAR_PRODUCT_PRICE, /*总价*/
                               DC.ETPT_CAR, /*ETPT车*/
                               DECODE(DC.ETPT_CAR, 'ET/PT', 'ETPT车', '非ETPT车') ETPT_CAR_NAME, /*ETPT车名*/
                               DC.CAR_CONFIG_ID, /*车型配置ID*/
                               DC.CAR_COLOR_ID, /*车身颜色ID*/
                               DC.CAR_INCOLOR_ID, /*内饰颜色ID*/
                               DC.CAR_INCOLOR_NAME, /*内饰颜色名称*/
                               DC.SUPPLIER_ID, /*供应商ID*/
                               DCS.VIN, /*VIN码*/
                                (SELECT VAB.AREA_NAME
                                  FROM V_CYVATRA_VE_AREA_BRAND VAB
                                 WHERE VAB.AREA_ID = DCS.AREA_ID AND DC.CAR_BRAND_CODE=VAB.CAR_BRAND_CODE) AREA_NAME,
                               DCS.PDI_LIMIT, /*主机厂PDI限制*/
                               DECODE(DCS.PDI_LIMIT, '1', '是', '否') PDI_LIMIT_NAME, /*主机厂PDI限制名*/
                               DCS.DISCARD_TYPE, /*主机厂报废类型*/
                               F_DB_GETLOOKVALUE('VE0211', DCS.DISCARD_TYPE, '') DISCARD_TYPE_NAME, /*主机厂报废类型名*/
                               DCS.DISCARD_DATE, /*主机厂报废日期*/
                               DCS.DISCARD_SET, /*主机厂报废设置*/
                               DECODE(DCS.DISCARD_SET, '1', '已设置', '未设置') DISCARD_SET_NAME, /*主机厂报废设置名*/
                               DCS.DISCARD_DESC, /*主机厂报废原因*/
                               DCS.OVER_STORE_LIMIT, /*主机厂超库存限制*/
                               DECODE(DCS.OVER_STORE_LIMIT, '1', '是', '否') OVER_STORE_LIMIT_NAME, /*主机厂超库存限制名*/
                               DCS.LOGISTICS_LIMIT, /*主机厂物流限制*/
                               DECODE(DCS.LOGISTICS_LIMIT, '1', '是', '否') LOGISTICS_LIMIT_NAME, /*主机厂物流限制名*/
                               DCS.SHIFT_OUT_STOCK_LIMIT, /*主机厂转库限制*/
                               DECODE(DCS.SHIFT_OUT_STOCK_LIMIT, '1', '是', '否') SHIFT_OUT_STOCK_LIMIT_NAME, /*主机厂转库限制名*/
                               DCS.LEASE_LIMIT, /*主机厂租借限制*/
                               DECODE(DCS.LEASE_LIMIT, '1', '是', '否') EASE_LIMIT_NAME, /*主机厂租借限制名*/
                               DCS.DLR_CODE, /*专营店编码*/
                               DCS.CAR_ID, /*车籍ID*/
                               DCS.CAR_STORE_ID, /*库存车ID*/
                               DCS.DLR_ID DLR_ID_HOST, /*专营店ID*/
                               DCS.CAR_STOCK_HOUSE_ID, /*整车仓库ID*/
                               DCS.CAR_STOCK_AREA_ID, /*整车储区ID*/
                               DCS.CAR_STOCK_PLACE_ID, /*整车储位ID*/
                               DCS.MOVE_STATE, /*流转状态*/
                               F_DB_GETLOOKVALUE('VE0212', DCS.MOVE_STATE, '') MOVE_STATE_NAME, /*流转状态名*/
                               DCS.PRE_MOVE_STATE, /*前置流转状态*/
                               DCS.HOST_QUALITY_STATE, /*主机厂质量状态*/
                               DECODE(NVL(DCS.HOST_QUALITY_STATE, 'A'), 'B', 'NG车辆', '正常车辆') HOST_QUALITY_STATE_NAME, /*主机厂质量状态名*/
                               DCS.HOST_LIMIT_STATE, /*主机厂限制状态*/
                               F_DB_GETLOOKVALUE('VE0213', DCS.HOST_LIMIT_STATE, '') HOST_LIMIT_STATE_NAME, /*主机厂限制状态名*/
                               DCS.HOST_LIMITR_EASON_ID, /*主机厂限制原因ID*/
                               DCS.IF_ONLINE, /*库存类型*/
                               F_DB_GETLOOKVALUE('VE0005', DCS.IF_ONLINE, '') IF_ONLINE_NAME, /*库存类型名*/
                               DCS.LONG_STORE_LIMIT, /*主机厂长库存限制*/
                               DECODE(DCS.LONG_STORE_LIMIT, '1', '长库存', '非长库存') LONG_STORE_LIMIT_NAME, /*主机厂长库存限制名*/
                               SH.CAR_HOUSE_CODE, /*车辆仓库编码*/
                               SH.CAR_HOUSE_NAME, /*车辆仓库名称*/
                               SH.ANSWER_CODE, /*ANSWER仓库编码*/
                               VP.CAR_COST, /*车辆成本价*/
                               DCS.CAR_COST_LIMIT, /*车辆成本限制*/
                               DECODE(DCS.CAR_COST_LIMIT, '1', '车辆成本限制', '非车辆成本限制') CAR_COST_LIMIT_NAME, /*车辆成本限制名*/
                               '1' AS DELIMODE, /*送货方式*/
                              -- '1' AS DELIMODEID, /*送货方式ID*/
                               DCS.LIMIT_EASON_REMARK, /*限制原因备注*/
                               OD.DLR_ID,
                               OD.COMP_TYPE,
                               (SELECT SH.ANSWER_CODE
          FROM T_VE_DB_CAR_STOCK_HOUSE SH
         WHERE SH.DLR_ID = OD.DLR_ID
           AND SH.IS_DEFAULT_ADDR = '1'
           AND SH.IS_ENABLE='1'
           AND ROWNUM <= 1) DLR_STORE    
                          FROM T_MDM_DLR_CAR           DC, /*车辆信息*/
                               T_MDM_DLR_CAR_STORE     DCS, /*库存车*/
                               T_VE_DB_CAR_STOCK_HOUSE SH,
                               V_VE_PRODUCE            VP,
                               T_VE_BU_PUR_ORDER_IN    A, /*采购单导入信息*/
                               T_MDM_ORG_DLR           OD,
                               T_VE_DB_VE_ORG_CAR_CONFIG OCC
                         WHERE A.IS_ENABLE = '1'
                           AND A.IN_STATUS = '1'
                           AND SH.IS_ENABLE='1'
                           AND A.BUILD_STATUS = '1'
                           AND A.VIN = DCS.VIN /*关联条件*/
                           AND DC.CAR_ID = DCS.CAR_ID
                           AND DCS.CAR_STOCK_HOUSE_ID = SH.CAR_STOCK_HOUSE_ID
                           AND DCS.MOVE_STATE IN ('HS001') /*库存车*/
                        ");
            // Paired with the DLR_ID fragments further down, this requires the stock car and its
            // warehouse to belong to the given DLR_ID. The importing dealer, by contrast, must be
            // a different one.
            parser.Sql("DLR_ID", @"   AND DCS.DLR_ID = @DLR_ID /*属于厂商*/", DbDataType.String);
            // Pricing rows from V_VE_PRODUCE must match the car's configuration, body colour,
            // interior colour and the stock dealer, and they must be enabled at all three levels.
            // The configuration must also be enabled for that dealer in T_VE_DB_VE_ORG_CAR_CONFIG.
            parser.Sql(@"   AND VP.CAR_CONFIG_ID = DC.CAR_CONFIG_ID
                           AND VP.CAR_COLOR_ID = DC.CAR_COLOR_ID
                           AND VP.CAR_INCOLOR_ID = DC.CAR_INCOLOR_ID
                           AND VP.DLR_ID = DCS.DLR_ID
                           AND DC.CAR_CONFIG_ID = OCC.CAR_CONFIG_ID
                           AND DCS.DLR_ID = OCC.DLR_ID
                           AND OCC.IS_ENABLE = '1'
                           --AND VP.DLR_ID = OD.DLR_ID
                           AND VP.IS_ENABLE = '1'
                           AND VP.COLOR_IS_ENABLE = '1'
                           AND VP.INCOLOR_IS_ENABLE = '1'
                           AND A.DLR_CODE = OD.DLR_ANSWER_CODE /*关联条件*/
                        ");
            // This excludes rows whose importing dealer is the same DLR_ID that owns the stock, so
            // a dealer cannot generate an order against its own stock.
            parser.Sql("DLR_ID", @"   AND OD.DLR_ID <> @DLR_ID /*不处理导入专营店为主机厂的数据*/", DbDataType.String);
            // Each restriction flag passes only as '0' or NULL. HOST_LIMIT_STATE passes when it is
            // NULL or below 3, so 2 passes and 3 is excluded. Quality state passes only as 'A' or
            // NULL.
            parser.Sql(@"   AND (DCS.HOST_LIMIT_STATE < 3 OR DCS.HOST_LIMIT_STATE IS NULL) /*正常手动限制或者配车解除限制??参考特殊采购单*/
                           AND (DCS.ASSIGN_FLAG = '0' OR DCS.ASSIGN_FLAG IS NULL) /*未分配*/
                           AND (DCS.HOST_QUALITY_STATE = 'A' OR DCS.HOST_QUALITY_STATE IS NULL) /*质量状态正常*/
                           AND (DCS.PDI_LIMIT = '0' OR DCS.PDI_LIMIT IS NULL) /*无PDI限制*/
                           AND (DCS.OVER_STORE_LIMIT = '0' OR DCS.OVER_STORE_LIMIT IS NULL) /*无超库存限制*/
                           AND (DCS.LOGISTICS_LIMIT = '0' OR DCS.LOGISTICS_LIMIT IS NULL) /*无物流限制*/
                           AND (DCS.SHIFT_OUT_STOCK_LIMIT = '0' OR
                               DCS.SHIFT_OUT_STOCK_LIMIT IS NULL) /*无转库限制*/
                           AND (DCS.LEASE_LIMIT = '0' OR DCS.LEASE_LIMIT IS NULL) /*无租借限制*/
                          -- AND (DC.ETPT_CAR = '0' OR DC.ETPT_CAR IS NULL) /*ETPT车*/
                           AND DCS.CAR_STOCK_HOUSE_ID IS NOT NULL /*整车仓库ID不为空*/
                           AND (DCS.DISCARD_SET = '0' OR DCS.DISCARD_SET IS NULL) /*无报废设置*/
                              /*AND DC.CAR_INCOLOR_NAME IS NOT NULL /*内饰颜色不为空:测试先注释*/
                        ");
            parser.Sql("DLR_ID", @"   AND SH.DLR_ID = @DLR_ID", DbDataType.String);
            // The comparison VP.CAR_COST > 0 also drops rows whose cost is NULL, because a NULL
            // comparison is never true in SQL.
            parser.Sql(@"   AND DCS.IS_ENABLE = '1'
                           AND DC.IS_ENABLE = '1'
                           AND SH.IS_ENABLE = '1'
                           AND VP.CAR_COST > 0
                        ");

            
            //用户区域
            if (dicParam.ContainsKey("USER_AREA") && dicParam["USER_AREA"] == "1")
            {
                // Area filtering applies only when USER_AREA is "1". In that case a missing or
                // empty USER_ID stops the query with an exception instead of running it without
                // the area restriction.
                if (!string.IsNullOrEmpty(dicParam.SafeGet("USER_ID")))
                {
                    // The user ID and brand codes are spliced into the SQL text rather than bound,
                    // so quotes are doubled here and in QuoteCodeList. A NULL area_id is mapped to
                    // '1', so such cars pass only if the user holds area '1'. If
                    // CAR_BRAND_CODE_LIST is missing or empty, the area subquery is not limited
                    // by brand.
                    string userBrandCodes = QuoteCodeList(dicParam.SafeGet("CAR_BRAND_CODE_LIST"));
                    // For example, USER_ID "u1" with CAR_BRAND_CODE_LIST "A,B" appends "and
                    // nvl(dcs.area_id,'1') in (select area_id from t_ve_db_zone_user_set t where
                    // t.user_id='u1' and t.car_brand_code IN ('A','B'))".
                    parser.Sql(string.Format(@"   and nvl(dcs.area_id,'1') in (select area_id from 
        t_ve_db_zone_user_set t where t.user_id='{0}'{1}) /*用户区域权限关联*/",
        dicParam["USER_ID"].Replace("'", "''"), userBrandCodes.Length > 0 ? " and t.car_brand_code IN (" + userBrandCodes + ")" : string.Empty));
                }
                else
                {
                    throw new DataAccessException("USER_ID没有传入！");
                }
            }
                        
            //品牌编码
            parser.Sql("CAR_BRAND_CODE", @"   AND DC.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.String);
            //创建人
            parser.Sql("USER_ID", "   AND A.CREATOR = @USER_ID", DbDataType.String);
            //品牌CODE
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
            {
                // This is a second use of the brand list. Beyond the area subquery, it restricts
                // the car's own brand to the listed codes. Input "A, 'B'" becomes "AND
                // DC.CAR_BRAND_CODE IN ('A','B')".
                parser.Sql("   AND DC.CAR_BRAND_CODE IN (" + QuoteCodeList(dicParam["CAR_BRAND_CODE_LIST"]) + ") ");
            }
            //ETPT车型
            if (dicParam.ContainsKey("ETPT_CAR") && !string.IsNullOrEmpty(dicParam["ETPT_CAR"]))
            {
                // NVL maps a NULL ETPT_CAR to 0. Passing "0" therefore matches cars whose ETPT_CAR
                // is NULL as well as cars whose value is '0'.
                parser.Sql("   AND NVL(DC.ETPT_CAR,0) = '" + dicParam["ETPT_CAR"].ToString().Replace("'", "''") + "' /*ETPT车型*/");
            }

            // The assembled statement runs with dicParam as the value source for its bound
            // parameters. The resulting dictionary is returned to the caller as-is.
            return parser.QueryPage(dicParam, null);
        }

        /// <summary>
        /// 将逗号分隔的编码列表转换为带引号的SQL字符串列表
        /// </summary>
        private static string QuoteCodeList(string codeList)
        {
            // Null or empty input returns an empty string. The area filter checks for that length
            // and omits its brand condition.
            if (string.IsNullOrEmpty(codeList))
            {
                return string.Empty;
            }
            // Each item is trimmed. If it is wrapped in single quotes, one pair is stripped and
            // any doubled inner quotes are undoubled. Empty items are dropped, and the rest are
            // re-quoted with inner quotes doubled. Example: "A, 'B', ,C'D" gives "'A','B','C''D'",
            // because "'B'" becomes B, the blank item is removed and C'D becomes 'C''D'.
            return string.Join(",", codeList.Split(',')
                .Select(s => s.Trim())
                .Select(s => s.Length >= 2 && s.StartsWith("'") && s.EndsWith("'") ? s.Substring(1, s.Length - 2).Replace("''", "'") : s)
                .Where(s => s.Length > 0)
                .Select(s => "'" + s.Replace("'", "''") + "'")
                .ToArray());
        }

    }

}
