/*
 * Data access for the vehicles a dealer holds in stock. One method builds its own SQL over the
 * stock table and the car table. The other queries run statements kept in configuration through
 * DBHelper, and one method updates a car's storage location with a concurrency check. Every public
 * method except QueryDlrCarStore takes a DbTransaction and rejects a null one. Several methods add
 * derived keys to the caller's own dictionary before handing it on: date predicates, group-by
 * fragments and fixed status values. That dictionary is therefore changed, and it must not already
 * hold those keys. The three Check methods report through MessageType.消息返回标记 ("1" or "0") and
 * MessageType.用户提醒信息 (the message), and date inputs pass through ToDateLiteral before they reach
 * any SQL text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Vehicle.Bill;

namespace EVRILIO.DataAccess.Vehicle.Car
{
    /// <summary>
    /// 汽车专营店车辆----数据访问
    /// 功能模块 ----汽车专营店车辆
    /// </summary>
    public partial class DDlrCar
    {
        /// <summary>
        /// 查询专营店车辆库存
        /// </summary>
        /// <param name="dicParam">查询参数</param>
        /// <returns>车辆信息数据集</returns>
        public DataTable QueryDlrCarStore(IDictionary<string, string> dicParam)
        {
            #region SQL
            // The fixed part of the statement selects enabled stock rows (A) joined to enabled car
            // records (B) on both CAR_ID and VIN. The fragments registered after it hold the
            // filters, each under the parameter name it uses.
            SqlQueryParser tmpSqlParser = new SqlQueryParser();
            // DECODE and NVL are Oracle functions: IS_ENABLE_NAME shows 启用 only for '1' and 停用 for
            // any other value, and WITH_TAX_COST comes back as 0 instead of null.
            // B.UPDATE_CONTROL_ID is renamed CAR_UPDATE_CONTROL_ID so the two concurrency columns
            // keep separate names. C and D contribute no selected columns, but as left joins on
            // VIN they still produce one row per matching order detail: a VIN with two in-store
            // details and three out-store details comes back as six rows.
            tmpSqlParser.Sql(@"SELECT 
                                      A.VIN,  /*VIN码*/
                                      A.PDI_LIMIT,  /*主机厂PDI限制*/
                                      A.DISCARD_TYPE,  /*主机厂报废类型*/
                                      A.DISCARD_DATE,  /*主机厂报废日期*/
                                      A.DISCARD_SET,  /*主机厂报废设置*/
                                      A.DISCARD_DESC,  /*主机厂报废原因*/
                                      A.OVER_STORE_LIMIT,  /*主机厂超库存限制*/
                                      A.LOGISTICS_LIMIT,  /*主机厂物流限制*/
                                      A.SHIFT_OUT_STOCK_LIMIT,  /*主机厂转库限制*/
                                      A.LEASE_LIMIT,  /*主机厂租借限制*/
                                      A.DLR_CODE,  /*专营店编码*/
                                      A.IS_ENABLE,  /*是否可用*/
                                      DECODE( A.IS_ENABLE, '1', '启用', '停用') IS_ENABLE_NAME,  /*是否可用*/
                                      A.UPDATE_CONTROL_ID,  /*并发控制字段*/
                                      A.CAR_ID,  /*车籍ID*/
                                      A.CAR_STORE_ID,  /*库存车ID*/
                                      A.DLR_ID,  /*专营店ID*/
                                      A.CAR_STOCK_HOUSE_ID,  /*整车仓库ID*/
                                      A.CAR_STOCK_AREA_ID,  /*整车储区ID*/
                                      A.CAR_STOCK_PLACE_ID,  /*整车储位ID*/
                                      A.MOVE_STATE,  /*流转状态*/
                                      A.PRE_MOVE_STATE,  /*前置流转状态*/
                                      A.OFFLINE_PER_DATE,  /*下线预定日*/
                                      A.VLS_OFFLINE_DATE,  /*流物下线日期(流物第一次在线变在库时间)*/
                                      A.DFDLC_FLAG,  /*东风车辆采购标识*/
                                      A.DF_MOVE_FLAG,  /*东风流转标识*/
                                      A.HOST_QUALITY_STATE,  /*主机厂质量状态*/
                                      A.HOST_LIMIT_STATE,  /*主机厂限制状态*/
                                      A.HOST_LIMITR_EASON_ID,  /*主机厂限制原因ID*/
                                      A.IF_ONLINE,  /*是否在线*/
                                      A.FIRST_PRE_INSTOCK_DATE,  /*第一次预计入库日期*/
                                      A.LAST_PRE_INSTOCK_DATE,  /*最新预计入库日期*/
                                      A.ASSING_CODE,  /*采购分配号*/
                                      A.ASSIGN_DATE,  /*采购配车时间*/
                                      A.ASSING_PERSON,  /*采购分配人*/
                                      A.ASSIGN_FLAG,  /*采购分配标志*/
                                      A.ASSIGN_PRO_FLAG,  /*采购分配过程中标志*/
                                      A.OUT_COMFIRM_DATE,  /*主机厂出货确认时间*/
                                      A.FIRST_IN_HOSTSTOCK_DATE,  /*主机店第一次入库日期*/
                                      A.LAST_IN_HOSTSTOCK_DATE,  /*主机店最一次入库日期*/
                                      A.FIRST_OUT_HOSTSTOCK_DATE,  /*主机店第一次出库日期*/
                                      A.LAST_OUT_HOSTSTOCK_DATE,  /*主机店最一次出库日期*/
                                      A.FIRST_IN_DLRSTOCK_DATE,  /*专营店第一次入库日期*/
                                      A.LAST_IN_DLRSTOCK_DATE,  /*专营店最一次入库日期*/
                                      A.FIRST_OUT_DLRSTOCK_DATE,  /*专营店第一次出库日期*/
                                      A.LAST_OUT_DLRSTOCK_DATE,  /*专营店最一次出库日期*/
                                      A.ASSIGN_STATE,  /*专营店销售配车状态*/
                                      A.ASSIGN_ORDER_CODE,  /*专营店销售配车关联单号*/
                                      A.IS_SPECITAL_PRICE,  /*专营店是否特价车*/
                                      A.SPECITAL_PRICE,  /*专营店销售特价*/
                                      NVL(A.WITH_TAX_COST,0) WITH_TAX_COST,  /*专营店含税成本价*/
                                      A.TAX_RATE,  /*专营店税率*/
                                      A.NO_TAX_COST,  /*专营店不含税成本价*/
                                      A.DLR_LIMIT_STATE,  /*专营店限制状态*/
                                      A.DLR_LIMIT_DESC,  /*专营店限制说明*/
                                      A.FI_STATE,  /*专营店财务状态*/
                                      A.DLR_QUALITY_STATE,  /*专营店质量状态 专营店财务状态*/
                                      A.REMARK,  /*专营店_备注*/
                                      
                                      B.CAR_BRAND_CODE,  /*品牌编码*/
                                      B.CAR_SERIES_CODE,  /*车系编码*/
                                      B.CAR_TYPE_CODE,  /*车型编码*/
                                      B.BASE_SERIES_CODE,  /*基准车系编码*/
                                      B.CAR_INCOLOR_CODE,  /*内饰颜色编码*/
                                      B.CAR_COLOR_CODE,  /*车身颜色编码*/
                                      B.CAR_COLOR_NAME,  /*车身颜色名称*/
                                      B.ETPT_CAR,  /*ETPT车*/
                                      B.TRAN_TYPE,  /*变速箱类型*/
                                      B.PRDDUCE_ADDR,  /*产地*/
                                      B.CAR_CONFIG_CODE,  /*车型配置编码*/
                                      B.ENGINE_NO,  /*发动机号*/
                                      B.ENGINE_CARPUSH,  /*发动机排量*/
                                      B.QUALIFIED_CERT_NO,  /*合格证号*/
                                      B.QUALIFIED_CERT_DATE,  /*合格证日期*/
                                      B.FUEL_TYPE,  /*燃油类型*/
                                      B.PRODUCE_DATE,  /*生产日期( 下线日期或物流下线日期 )*/
                                      B.OFFLINE_DATE,  /*下线日期*/
                                      B.CAR_KEY_NO,  /*钥匙号*/
                                      B.FACTORY_CODE,  /*制造工厂*/
                                      B.UNDERPAN_NO,  /*底盘号*/
                                      B.LICENSE_ADDR,  /*上牌地址*/
                                      B.LICENSE_DATE,  /*上牌日期*/
                                      B.CAR_LICENSE,  /*车牌号*/
                                      B.CAR_LICENSE_NO,  /*车牌号(全)*/
                                      B.CAR_LICENSE_FIRSTSECT,  /*车牌区号*/
                                      B.UPDATE_CONTROL_ID AS CAR_UPDATE_CONTROL_ID,  /*并发控制字段*/
                                      B.SALE_DATE,  /*销售日期*/
                                      B.CAR_CONFIG_ID,  /*车型配置ID*/
                                      B.CAR_COLOR_ID,  /*车身颜色ID*/
                                      B.CAR_INCOLOR_ID,  /*内饰颜色ID*/
                                      B.CAR_INCOLOR_NAME,  /*内饰颜色名称*/
                                      B.SUPPLIER_ID  /*供应商ID*/
                                FROM  T_MDM_DLR_CAR_STORE A   /*库存车*/
                                INNER JOIN T_MDM_DLR_CAR B   ON A.CAR_ID=B.CAR_ID AND A.VIN=B.VIN /*专营店车辆信息*/
                                LEFT JOIN (SELECT B.VIN FROM T_VE_BU_IN_STORE_ORDER A INNER JOIN T_VE_BU_IN_STORE_ORDER_D B ON A.IN_STORE_ID=B.IN_STORE_ID ) C   ON  A.VIN=C.VIN/*入库*/
                                LEFT JOIN (SELECT B.VIN FROM T_VE_BU_OUT_STORE_ORDER A INNER JOIN T_VE_BU_OUT_STORE_ORDER_D B ON A.OUT_STORE_ID=B.OUT_STORE_ID) D ON  A.VIN=D.VIN/*出库*/
                                WHERE A.IS_ENABLE='1' AND B.IS_ENABLE='1'
                        ");

            //------品牌编码----------
            tmpSqlParser.Sql("CAR_BRAND_CODE", @"            AND B.CAR_BRAND_CODE=@CAR_BRAND_CODE");
            //------车型配置列表----------
            tmpSqlParser.Sql("CAR_CONFIG_ID_LIST", @"            AND B.CAR_CONFIG_ID IN (@CAR_CONFIG_ID_LIST)");
            //------车型配置----------
            tmpSqlParser.Sql("CAR_CONFIG_ID", @"            AND B.CAR_CONFIG_ID = @CAR_CONFIG_ID");
            //------车身颜色列表----------
            tmpSqlParser.Sql("CAR_COLOR_ID_LIST", @"            AND B.CAR_COLOR_ID IN (@CAR_COLOR_ID_LIST)");
            //------车身颜色----------
            tmpSqlParser.Sql("CAR_COLOR_ID", @"            AND B.CAR_COLOR_ID = @CAR_COLOR_ID");
            //------内饰颜色列表----------
            tmpSqlParser.Sql("CAR_INCOLOR_ID_LIST", @"            AND B.CAR_INCOLOR_ID IN (@CAR_INCOLOR_ID_LIST)");
            //------内饰颜色----------
            tmpSqlParser.Sql("CAR_INCOLOR_ID", @"            AND B.CAR_INCOLOR_ID IN (@CAR_INCOLOR_ID)");
            //------专营店ID----------
            tmpSqlParser.Sql("DLR_ID", @"            AND A.DLR_ID IN (SELECT A.DLR_ID FROM T_MDM_ORG_DLR A WHERE A.PARENT_DLR_ID=@DLR_ID )");
            //------流转状态列表----------
            tmpSqlParser.Sql("MOVE_STATE_LIST", @"            AND A.MOVE_STATE IN (@MOVE_STATE_LIST)");
            //------流转状态----------
            tmpSqlParser.Sql("MOVE_STATE", @"            AND A.MOVE_STATE = @MOVE_STATE");
            //------整车仓库ID列表----------
            tmpSqlParser.Sql("CAR_STOCK_HOUSE_ID_LIST", @"            AND A.CAR_STOCK_HOUSE_ID IN (@CAR_STOCK_HOUSE_ID_LIST)");
            //------整车仓库ID----------
            tmpSqlParser.Sql("CAR_STOCK_HOUSE_ID", @"            AND A.CAR_STOCK_HOUSE_ID IN (@CAR_STOCK_HOUSE_ID)");
            //------VIN列表----------
            tmpSqlParser.Sql("VIN_LIST", @"            AND A.VIN IN (@VIN_LIST)");
            //------VIN----------
            tmpSqlParser.Sql("VIN", @"            AND A.VIN = @VIN");
            //------入库时间查询开始时间----------
            tmpSqlParser.Sql("LAST_IN_DLRSTOCK_DATE_BEGIN_CONDITION", @"            AND @LAST_IN_DLRSTOCK_DATE_BEGIN_CONDITION");

            //------入库时间查询结束时间----------
            tmpSqlParser.Sql("LAST_IN_DLRSTOCK_DATE_END_CONDITION", @"            AND @LAST_IN_DLRSTOCK_DATE_END_CONDITION");           

            #endregion
            // Note two of the filters above. DLR_ID selects stock of dealers whose PARENT_DLR_ID
            // equals the given ID, rather than matching A.DLR_ID directly. The two
            // LAST_IN_DLRSTOCK_DATE_*_CONDITION placeholders stand where a whole predicate must
            // go, of the form QueryDlrCarTotalStore builds, not a plain date value.
            return tmpSqlParser.Query(dicParam);
        }

        #region ---------------------查询库存--------------------
        /// <summary>
        /// 查询专营店库存总计信息
        /// </summary>
        /// <param name="tran">SQL数据库事务</param>
        /// <param name="dicParameter">dicParameter   CAR_BRAND_CODE--品牌编码(必填)  DLR_ID--专营店ID(必填)
        /// LAST_IN_DLRSTOCK_DATE_BEGIN--入库时间查询开始时间  LAST_IN_DLRSTOCK_DATE_END--入库时间查询结束时间  MOVE_STATE_LIST--流转状态列表
        /// CAR_STOCK_HOUSE_ID_LIST -- 整车仓库ID集合 VIN_LIST//Vin码集合  CAR_INCOLOR_ID--内饰颜色ID CAR_COLOR_ID--车身颜色ID CAR_CONFIG_ID--车型配置ID
        /// </param>
        /// <returns></returns>
        public DataTable QueryDlrCarTotalStore(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // The transaction is required. The optional begin and end dates are turned into
            // ready-made predicate strings before the configured statement runs with the enlarged
            // dictionary.
            if (tran == null) throw new DataAccessException("数据库事务不能为空");
            // Only a key that is present and non-empty is used; an absent or empty begin date
            // leaves the range open at that end.
            if (dicParameter.ContainsKey("LAST_IN_DLRSTOCK_DATE_BEGIN") && !string.IsNullOrEmpty(dicParameter["LAST_IN_DLRSTOCK_DATE_BEGIN"]))
            {
                // After ToDateLiteral, the text placed inside TO_DATE is either a yyyy-MM-dd
                // string produced by DateTime formatting or nothing.
                string beginDate = ToDateLiteral(dicParameter["LAST_IN_DLRSTOCK_DATE_BEGIN"]);
                // An unparseable value such as "abc" gives null, and the bound is then left out
                // without any error. The caller must not already have supplied the _CONDITION key,
                // because IDictionary.Add throws on an existing key.
                if (beginDate != null)
                    dicParameter.Add("LAST_IN_DLRSTOCK_DATE_BEGIN_CONDITION", string.Format("A.LAST_IN_DLRSTOCK_DATE >= TO_DATE('{0}','yyyy-MM-dd')", beginDate));
            }
            // The upper bound is handled the same way. The format has no time part, so TO_DATE
            // yields midnight at the start of the given day and rows are compared against that
            // instant.
            if (dicParameter.ContainsKey("LAST_IN_DLRSTOCK_DATE_END") && !string.IsNullOrEmpty(dicParameter["LAST_IN_DLRSTOCK_DATE_END"]))
            {
                string endDate = ToDateLiteral(dicParameter["LAST_IN_DLRSTOCK_DATE_END"]);
                if (endDate != null)
                    dicParameter.Add("LAST_IN_DLRSTOCK_DATE_END_CONDITION", string.Format("A.LAST_IN_DLRSTOCK_DATE <= TO_DATE('{0}','yyyy-MM-dd')", endDate));
            }
            // The configured statement is found under SQLPATH plus this name. It receives the
            // original begin and end keys as well as the predicate keys added above.
            return DBHelper.QueryDataFromConfig(string.Format("{0}{1}", SQLPATH, "查询专营店库存总计信息"), dicParameter, tran);
        }

        /// <summary>分组查询专营店在库车辆</summary>
        /// <remarks>返回表DataTable
        /// 字段：
        /// 品牌编码         CAR_BRAND_CODE
        /// 车系编码         CAR_SERIES_CODE
        /// 车系名称         CAR_SERIES_CN
        /// 基准车系编码     BASE_SERIES_CODE
        /// 基准车系名称     BASE_CAR_SERIES_CN
        /// 车型编码         CAR_TYPE_CODE
        /// 车型配置编码     CAR_CONFIG_CODE
        /// 库存汇总数       STORE_SUM
        /// 令车8天以下汇总     CAR_3_TO_7_DAY_SUM
        /// 令车0-3天汇总     CAR_0_TO_3_DAY_SUM
        /// 令车11-15天汇总     CAR_11_TO_15_DAY_SUM
        /// 令车同比变化           CAR_TONGBI_STORE_SUM
        /// 令车环比变化           CAR_HUANBI_STORE_SUM
        /// </remarks>
        /// <param name="tran">SQL数据库事务</param>
        /// <param name="dicParameter">dicParameter   GROUP_TYPE--分组类型(必填)  //only--二级经销商专用字段
        /// 18位码：GROUP BY B.CAR_BRAND_CODE, B.CAR_SERIES_CODE,B.CAR_TYPE_CODE,B.CAR_CONFIG_CODE,CONFIG.CAR_COLOR_ID,CONFIG.CAR_INCOLOR_ID 
        /// 车系：   GROUP BY B.CAR_BRAND_CODE,B.CAR_SERIES_CODE
        /// 基准车系：GROUP BY B.CAR_BRAND_CODE,B.CAR_SERIES_CODE,B.BASE_SERIES_CODE,B.BASE_CAR_SERIES_CN
        /// 车型  ：  GROUP BY B.CAR_BRAND_CODE, B.CAR_SERIES_CODE,B.CAR_TYPE_CODE
        /// 品牌  : GROUP BY B.CAR_BRAND_CODE
        /// 
        /// CAR_BRAND_CODE--品牌编码(必填)  CAR_SERIES_CODE--车系编码  BASE_SERIES_CODE--基准车系编码 CAR_TYPE_CODE--车型编码
        /// CAR_CONFIG_CODE--车型配置编码  DLR_ID--专营店ID(必填)   LAST_IN_DLRSTOCK_DATE_BEGIN--入库时间查询开始时间 
        /// LAST_IN_DLRSTOCK_DATE_END--入库时间查询结束时间 MOVE_STATE_LIST--流转状态列表
        /// CAR_STOCK_HOUSE_ID_LIST -- 整车仓库ID集合
        /// only--二级经销商专用字段
        /// </param>
        /// <returns></returns>
        public DataTable QueryDlrCarStoreGroup(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            if (tran == null) throw new DataAccessException("数据库事务不能为空");
            // Unlike QueryDlrCarTotalStore, this method rejects a null dictionary with its own
            // message before any key lookup.
            if (dicParameter == null) throw new DataAccessException("参数dicParameter不能为空");
            // GROUP_TYPE must be present and non-empty, but any text passes this check; a value
            // that no case below matches falls to the default branch.
            if (!dicParameter.ContainsKey("GROUP_TYPE") || string.IsNullOrEmpty(dicParameter["GROUP_TYPE"]))
            {
                throw new DataAccessException("参数#GROUP_TYPE#不能为空");
            }

            IDictionary<string, string> dicColortmp = dicParameter.DicConstruct();
            // Reading CAR_BRAND_CODE through the IDictionary indexer throws KeyNotFoundException
            // when the key is absent, so the brand is required in practice even though only
            // GROUP_TYPE is checked above.
            dicColortmp.Add("CAR_BRAND_CODE", dicParameter["CAR_BRAND_CODE"]);
            dicColortmp.Add("IS_ENABLE", "1");
            var prodd = new DProduct();
            // The colour lookup runs on the dictionary returned by DicConstruct, with the brand
            // and IS_ENABLE "1" added.
            DataTable dtColor = prodd.QueryCarColor(tran, dicColortmp);
            // If QueryCarColor returns no rows for the brand, the grouped query is abandoned with
            // 车身颜色查询异常 and no stock figures come back.
            if (dtColor == null || dtColor.Rows == null || dtColor.Rows.Count == 0 || dtColor.Rows[0] == null)
            {
                throw new DataAccessException("车身颜色查询异常");
            }
            List<string> colorNameList = new List<string>();
            foreach (DataRow dr in dtColor.Rows)
            {
                colorNameList.Add(dr["CAR_COLOR_NAME"].ToString());
            }
            // #SELECT_COLUMN#          select的中select后面的字段///根据分组类型分配的具体除GROUP_BY_COLUMN以外的字段
            // #GROUP_BY_COLUMN#        group type后面的字段///根据分组类型分配的具体字段
            string SELECT_COLUMN = string.Empty, GROUP_BY_COLUMN = string.Empty;
            // The switch fills two fragments for the configured statement: GROUP_BY_COLUMN over
            // alias T and SELECT_COLUMN over alias TT. Every branch's SELECT_COLUMN names the same
            // six columns in the same order, using '' for the levels it does not group on, so the
            // returned table has the same columns whatever the grouping.
            switch (dicParameter["GROUP_TYPE"])
            {
                case "车系":
                    {
                        // For 车系, rows are grouped by series code and name only, and
                        // BASE_SERIES_CODE, BASE_CAR_SERIES_CN, CAR_TYPE_CODE and CAR_CONFIG_CODE
                        // come back as empty strings.
                        GROUP_BY_COLUMN = " , T.CAR_SERIES_CODE,T.CAR_SERIES_CN ";
                        SELECT_COLUMN = " , TT.CAR_SERIES_CODE, TT.CAR_SERIES_CN, '' AS BASE_SERIES_CODE, '' AS BASE_CAR_SERIES_CN, '' AS CAR_TYPE_CODE , '' AS CAR_CONFIG_CODE ";
                        break;
                    }
                case "基准车系":
                    {
                        // 基准车系 adds the base series code and name to the grouping, so only
                        // CAR_TYPE_CODE and CAR_CONFIG_CODE stay empty.
                        GROUP_BY_COLUMN = " , T.CAR_SERIES_CODE,T.CAR_SERIES_CN, T.BASE_SERIES_CODE, T.BASE_CAR_SERIES_CN ";
                        SELECT_COLUMN = " , TT.CAR_SERIES_CODE, TT.CAR_SERIES_CN, TT.BASE_SERIES_CODE, TT.BASE_CAR_SERIES_CN, '' AS CAR_TYPE_CODE, '' AS CAR_CONFIG_CODE ";
                        break;
                    }
                case "车型":
                    {
                        // 车型 groups down to the type code, and only CAR_CONFIG_CODE is left as an
                        // empty string.
                        GROUP_BY_COLUMN = " , T.CAR_SERIES_CODE,T.CAR_SERIES_CN, T.BASE_SERIES_CODE, T.BASE_CAR_SERIES_CN, T.CAR_TYPE_CODE ";
                        SELECT_COLUMN = " , TT.CAR_SERIES_CODE, TT.CAR_SERIES_CN, TT.BASE_SERIES_CODE, TT.BASE_CAR_SERIES_CN, TT.CAR_TYPE_CODE, '' AS CAR_CONFIG_CODE ";
                        break;
                    }
                case "18位码":
                // 18位码 and every unmatched value end up here. That includes 品牌, which has no case
                // of its own, so a brand-level request is grouped at the finest level over all six
                // columns.
                default:
                    {
                        // Each fragment starts with a comma, so it is valid SQL only when it
                        // follows at least one other column in the configured statement.
                        GROUP_BY_COLUMN = " , T.CAR_SERIES_CODE,T.CAR_SERIES_CN, T.BASE_SERIES_CODE, T.BASE_CAR_SERIES_CN, T.CAR_TYPE_CODE, T.CAR_CONFIG_CODE ";
                        SELECT_COLUMN = " , TT.CAR_SERIES_CODE, TT.CAR_SERIES_CN, TT.BASE_SERIES_CODE, TT.BASE_CAR_SERIES_CN, TT.CAR_TYPE_CODE,  TT.CAR_CONFIG_CODE ";
                        break;
                    }
            }
            // Both keys are added to the caller's dictionary and stay there. A caller that already
            // set GROUP_BY_COLUMN or SELECT_COLUMN, or that reuses the same dictionary for a
            // second call, makes Add throw.
            dicParameter.Add("GROUP_BY_COLUMN", GROUP_BY_COLUMN);
            dicParameter.Add("SELECT_COLUMN", SELECT_COLUMN);
            // The configured statement receives the grouping fragments together with every filter
            // key the caller passed in.
            return DBHelper.QueryDataFromConfig(string.Format("{0}{1}", SQLPATH, "查询专营店库存统计信息"), dicParameter, tran);
        }

        /// <summary>
        /// 查询待入库车辆信息
        /// </summary>
        /// <param name="tran">SQL数据库事务</param>
        /// <param name="dicParameter">查询条件 PARENT_DLR_ID--父级专营店ID(必填)DLR_ID--专营店ID(可选)  PARENT_DLR_CODE--父级专营店编码(必填)
        /// DLR_CODE--专营店编码(可选)  OUT_STORE_STATUS --任意值，就不更新汇总订单状态  CON_PAGE--第几页  PAGE_COUNT--每页记录条数
        ///</param>
        /// <returns>返回查询待入库车辆信息</returns>
        public DataTable QueryCarWaitInStock(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            if (tran == null) throw new DataAccessException("数据库事务不能为空");
            // OUT_STORE_STATUS is always added here, so the caller must not supply it. Under
            // IDictionary.Add, a value from the caller makes this line throw rather than being
            // replaced.
            dicParameter.Add("OUT_STORE_STATUS", "");
            return DBHelper.QueryDataFromConfig(string.Format("{0}{1}", SQLPATH, "查询待入库车辆信息"), dicParameter, tran);
        }

        /// <summary>
        /// 查询符合DLC选择要求的车辆信息
        /// </summary>
        /// <param name="tran">SQL数据库事务</param>
        /// <param name="dicParameter">CON_PAGE--第几页  PAGE_COUNT--每页记录条数</param>
        /// <returns></returns>
        public DataTable QueryCarUptoDLC(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // The dictionary, including the paging keys CON_PAGE and PAGE_COUNT, goes to the
            // configured statement unchanged.
            if (tran == null) throw new DataAccessException("数据库事务不能为空");
            return DBHelper.QueryDataFromConfig(string.Format("{0}{1}", SQLPATH, "查询符合DLC选择要求的车辆信息"), dicParameter, tran);
        }

        /// <summary>
        /// 查询专营店待入库核对车辆信息
        /// </summary>
        /// <param name="tran">SQL数据库事务</param>
        /// <param name="dicParameter">
        /// DLR_ID--专营店(必填)  VIN--车辆(必填)  VIN_LIST--车辆集合(可选)  INVOICE_DATE_BEGIN--发票日期起始(可选)  INVOICE_DATE_END--发票日期结束(可选)
        /// IS_CHECK--核对标志(可选)   -1:全部 0：未核对 1：已核对    IN_STORE_STATUS--入库状态(可选)   0-未入库  1-已部分入库 2-已全部入库 3-已全部删除 4-已申请重置入库
        /// CON_PAGE--第几页  PAGE_COUNT--每页记录条数
        ///</param>
        /// <returns>返回查询专营店待入库核对车辆信息</returns>
        public DataTable QueryCarWaitInStockCheck(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            if (tran == null) throw new DataAccessException("数据库事务不能为空");
            // PUR_STATUS is fixed by this method and added without any check. A dictionary that
            // already holds PUR_STATUS makes Add throw, so callers cannot choose a different
            // purchase status through this method.
            dicParameter.Add("PUR_STATUS", "PM910");//--等待主机公司出货确认状态
            // The invoice dates follow the same pattern as the stock-in dates: a present,
            // parseable value becomes an A.INVOICE_DATE predicate, and an unparseable one is left
            // out.
            if (dicParameter.ContainsKey("INVOICE_DATE_BEGIN") && !string.IsNullOrEmpty(dicParameter["INVOICE_DATE_BEGIN"]))
            {
                string beginDate = ToDateLiteral(dicParameter["INVOICE_DATE_BEGIN"]);
                if (beginDate != null)
                    dicParameter.Add("INVOICE_DATE_BEGIN_CONDITION", string.Format("A.INVOICE_DATE >= TO_DATE('{0}','yyyy-MM-dd')", beginDate));
            }
            if (dicParameter.ContainsKey("INVOICE_DATE_END") && !string.IsNullOrEmpty(dicParameter["INVOICE_DATE_END"]))
            {
                string endDate = ToDateLiteral(dicParameter["INVOICE_DATE_END"]);
                if (endDate != null)
                    dicParameter.Add("INVOICE_DATE_END_CONDITION", string.Format("A.INVOICE_DATE <= TO_DATE('{0}','yyyy-MM-dd')", endDate));
            }
            // Example: IS_CHECK "0" adds a predicate requiring A.INVOICE_CODE to be null, and "1"
            // requires it to be non-null. "-1" or any other text adds nothing, so all rows are
            // returned in those cases.
            if (dicParameter.ContainsKey("IS_CHECK") && !string.IsNullOrEmpty(dicParameter["IS_CHECK"]))
            {
                switch (dicParameter["IS_CHECK"])
                {
                    case "-1": break;
                    case "0": dicParameter.Add("IS_CHECK_CONDITION", @" A.INVOICE_CODE IS NULL ");
                        break;
                    case "1": dicParameter.Add("IS_CHECK_CONDITION", @" A.INVOICE_CODE IS NOT NULL ");
                        break;
                    default: break;
                }
            }


            // The configured statement runs with the added PUR_STATUS, date and check-condition
            // keys together with the caller's own keys.
            return DBHelper.QueryDataFromConfig(string.Format("{0}{1}", SQLPATH, "查询专营店待入库核对车辆信息"), dicParameter, tran);
        }

        /// <summary>
        /// 校验车辆是否符合DLC选择要求
        /// </summary>
        /// <param name="tran">SQL数据库事务</param>
        /// <param name="dicParameter">PUR_ORDER_D_ID--等待出货确认的采购单明细ID(必填)</param>
        /// <returns>用字典返回车辆是否符合DLC选择要求的提示信息  返回消息标记 MessageType.消息返回标记</returns>
        public IDictionary<string, string> CheckCarUpToDLC(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            if (tran == null) throw new DataAccessException("数据库事务不能为空");
            if (dicParameter == null) throw new DataAccessException("参数dicParameter不能为空");
            if (!dicParameter.ContainsKey("PUR_ORDER_D_ID") || string.IsNullOrEmpty(dicParameter["PUR_ORDER_D_ID"]))
            {
                throw new DataAccessException("参数#PUR_ORDER_D_ID#不能为空");
            }
            // The result is a new two-entry dictionary, so the caller's parameters are never used
            // to carry the verdict.
            IDictionary<string, string> dicResult = new Dictionary<string, string>();
            bool IsSuccess = true;//是否校验成功
            string Message = string.Empty;
            IDictionary<string, string> dicTemp = dicParameter.DicConstruct();
            // The indexer is used rather than Add, so a PUR_ORDER_D_ID already present in the
            // constructed dictionary is overwritten instead of causing an exception.
            dicTemp["PUR_ORDER_D_ID"] = dicParameter["PUR_ORDER_D_ID"];
            DPurchaseOrder dPurchaseOrder = new DPurchaseOrder();
            DataTable dataTable = dPurchaseOrder.QueryPurchaseOrderDetailInfo(dicTemp,tran);
            // A missing purchase detail is reported as flag 0 with a message, not raised as an
            // exception.
            if (dataTable == null || dataTable.Rows == null || dataTable.Rows.Count == 0 || dataTable.Rows[0] == null)
            {
                IsSuccess = false;
                Message = "没有该采购单";
            }
            else
            {
                // Only the first returned row is inspected. ToString on a DBNull column gives an
                // empty string, which fails the status test below.
                string WL_STATUS = dataTable.Rows[0]["WL_STATUS"].ToString();
                //--若车辆物流状态为物流执行计划、送车通知、出库实绩、出门实绩，
                //则判断车辆的采购单状态是否为出货确认（PM920主机公司已满足出货确认条件），否则不满足。
                //--若车辆物流状态非物流执行计划、送车通知、出库实绩、出门实绩之一，
                //则判断采购资金类型是否为DLC, 采购单状态是否为等待中心店出货确认（PM910），否则不满足。

                if (!new string[] { "2", "3", "4", "5" }.Contains(WL_STATUS))
                {
                    // The checks run in order and the first one that fails sets the message.
                    // WL_STATUS must be one of the strings "2" to "5", then PUR_STATUS must equal
                    // "600", then the cash type must match. For example, WL_STATUS "1" stops here
                    // even if the other two would pass.
                    IsSuccess = false;
                    Message = "车辆物流状态必须是物流执行计划、送车通知、出库实绩、出门实绩之一";
                }
                else if (!dataTable.Rows[0]["PUR_STATUS"].ToString().Equals("600"))
                {
                    IsSuccess = false;
                    Message = "采购单状态是等待出货确认状态";
                }
                else if (!(dataTable.Rows[0]["PURCASH_TYPE_NAME"].ToString().Equals("东风DLC") || dataTable.Rows[0]["PURCASH_TYPE_NAME"].ToString().Equals("全国DLC")))
                {
                    // The cash type is matched by its display name with exact string equality, so
                    // only the text 东风DLC or 全国DLC passes.
                    IsSuccess = false;
                    Message = "判断采购资金类型必须是DLC";
                }
                else
                {
                    // Reached only when all three conditions hold for the first detail row.
                    IsSuccess = true;
                    Message = "车辆符合DLC选择要求";
                }
            }
            // "1" means every check passed and "0" means one failed; the message says which.
            dicResult[MessageType.消息返回标记] = (IsSuccess ? "1" : "0");
            dicResult[MessageType.用户提醒信息] = Message;
            return dicResult;
        }


        /// <summary>
        /// 查询车辆库存信息
        /// </summary>
        /// <param name="tran">SQL数据库事务</param>
        /// <param name="dicParameter">#DLR_ID#        专营店ID (必填)   VIN  vin码（必填）</param>
        /// <returns>返回查询车辆库存信息，包含储位信息</returns>
        public DataTable QueryCarStockInfo(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            if (tran == null) throw new DataAccessException("数据库事务不能为空");
            // QueryDlrCarStoreOnly finds the car's stock row from the caller's keys. Here a
            // missing row is an error, not an empty result.
            DataTable dataTable = QueryDlrCarStoreOnly(tran, dicParameter);
            if (dataTable == null || dataTable.Rows == null || dataTable.Rows.Count == 0 || dataTable.Rows[0] == null)
            {
                throw new DataAccessException("不存在该车辆");
            }
            string CAR_STOCK_PLACE_ID = dataTable.Rows[0]["CAR_STOCK_PLACE_ID"].ToString();
            // A car with no storage place returns a new DataTable with no columns, so callers
            // should test Rows.Count rather than read columns.
            if (string.IsNullOrEmpty(CAR_STOCK_PLACE_ID)) return new DataTable();
            IDictionary<string, string> dicTemp = dicParameter.DicConstruct();
            dicTemp.Add("CAR_STOCK_PLACE_ID", CAR_STOCK_PLACE_ID);
            //查询储位信息
            return DBHelper.QueryDataFromConfig(string.Format("{0}{1}", SQLPATH, "查询整车储位"), dicParameter, tran);
        }

        /// <summary>
        /// 查询专营店可分配的车辆库存
        /// </summary>
        /// <param name="tran">SQL数据库事务</param>
        /// <param name="dicParameter">DLR_ID--专营店ID(必填)   CON_PAGE--第几页  PAGE_COUNT--每页记录条数
        /// VIN--VIN码(可选)   CAR_CONFIG_ID_LIST--车型配置ID集合 CAR_COLOR_ID_LIST--车身颜色ID集合
        /// CAR_INCOLOR_ID_LIST--内饰颜色ID集合  FIRST_PRE_INSTOCK_DATE_BEGIN--查询条件[第一次预计入库时间]开始时间(可选)
        /// FIRST_PRE_INSTOCK_DATE_END--查询条件[第一次预计入库时间]结束时间（可选）LAST_PRE_INSTOCK_DATE_BEGIN--查询条件[最后次预计入库时间]开始时间(可选)
        /// LAST_PRE_INSTOCK_DATE_END--查询条件[最后次预计入库时间]结束时间（可选)DLR_LIMIT_IS_ENABLE--限制状态是否可用  1可用(可选)
        /// CAR_STORE_ID_LIST-- 库存表ID集合(可选)  LAST_IN_DLRSTOCK_DATE_BEGIN--入库时间查询开始时间 
        /// LAST_IN_DLRSTOCK_DATE_END--入库时间查询结束时间 MOVE_STATE_LIST--流转状态列表
        /// CAR_STOCK_HOUSE_ID_LIST -- 整车仓库ID集合 VIN_LIST//Vin码集合  CAR_INCOLOR_ID--内饰颜色ID  CAR_COLOR_ID--车身颜色ID 	PDICHECK--是否PDI确认
        /// PRE_QUALITY_STATE--质量限制状态
        /// </param>
        /// <returns>返回查询专营店可分配的车辆库存   最大时间差用MAX_DIFF字段区分 大于0的请返回</returns>
        public DataTable QueryDlrStoreCarForAssign(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            if (tran == null) throw new DataAccessException("数据库事务不能为空");

            // The transaction is checked and the dictionary is passed unchanged; all filtering and
            // paging happen in the configured statement.
            return DBHelper.QueryDataFromConfig(string.Format("{0}{1}", SQLPATH, "查询专营店可分配的车辆库存"), dicParameter, tran);
        }

        /// <summary>
        /// 查询是否是销售退回车
        /// </summary>
        /// <param name="tran">SQL数据库事务</param>
        /// <param name="dicParameter">CAR_ID--车籍ID(必填) </param>
        /// <returns>用字典返回车辆是否是销售退回车辆的提示信息  返回消息标记 MessageType.消息返回标记</returns>
        public IDictionary<string, string> CheckCarReturnOrder(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            if (tran == null) throw new DataAccessException("数据库事务不能为空");
            if (dicParameter == null) throw new DataAccessException("参数dicParameter不能为空");
            if (!dicParameter.ContainsKey("CAR_ID") || string.IsNullOrEmpty(dicParameter["CAR_ID"]))
            {
                throw new DataAccessException("参数#CAR_ID#不能为空");
            }
            IDictionary<string, string> dicResult = new Dictionary<string, string>();
            bool IsSuccess = true;//是否校验成功
            string Message = string.Empty;
            // The caller's whole dictionary goes to the statement as it is, with CAR_ID checked
            // above.
            DataTable dataTable = DBHelper.QueryDataFromConfig(string.Format("{0}{1}", SQLPATH, "查询销退申请明细单"), dicParameter, tran);
            // Only whether a row exists is tested. Any number of returned rows counts as a sales
            // return and gives flag 1.
            if (dataTable == null || dataTable.Rows == null || dataTable.Rows.Count == 0 || dataTable.Rows[0] == null)
            {
                IsSuccess = false;
                Message = "不是销售退回车辆";
            }
            else
            {
                IsSuccess = true;
                Message = "是销售退回车辆";
            }
            dicResult[MessageType.消息返回标记] = (IsSuccess ? "1" : "0");
            dicResult[MessageType.用户提醒信息] = Message;
            return dicResult;
        }

        /// <summary>
        /// 更新车籍信息
        /// </summary>
        /// <param name="tran">SQL数据库事务</param>
        /// <param name="dicParameter">
        /// #CAR_ID#             车籍ID
        /// USER_ID            用户ID
        /// UPDATE_CONTROL_ID            下位值，并发控制ID
        /// CAR_STOCK_HOUSE_ID   整车仓库ID
        /// CAR_STOCK_AREA_ID     整车储区ID
        /// CAR_STOCK_PLACE_ID     整车储位ID
        /// REMARK                备注
        /// </param>
        /// <returns></returns>
        public void UpdateDlrCarStoreForMoverStore(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // The six keys are checked in the order listed, so the exception names the first
            // missing one. REMARK is not checked and may be left out.
            if (tran == null) throw new DataAccessException("数据库事务不能为空");
            if (dicParameter == null) throw new DataAccessException("参数dicParameter不能为空");
            if (!dicParameter.ContainsKey("CAR_ID") || string.IsNullOrEmpty(dicParameter["CAR_ID"]))
            {
                throw new DataAccessException("参数#CAR_ID#不能为空");
            }
            if (!dicParameter.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParameter["USER_ID"]))
            {
                throw new DataAccessException("参数#USER_ID#不能为空");
            }
            if (!dicParameter.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParameter["UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("参数#UPDATE_CONTROL_ID#不能为空");
            }
            if (!dicParameter.ContainsKey("CAR_STOCK_HOUSE_ID") || string.IsNullOrEmpty(dicParameter["CAR_STOCK_HOUSE_ID"]))
            {
                throw new DataAccessException("参数#CAR_STOCK_HOUSE_ID#不能为空");
            }
            if (!dicParameter.ContainsKey("CAR_STOCK_AREA_ID") || string.IsNullOrEmpty(dicParameter["CAR_STOCK_AREA_ID"]))
            {
                throw new DataAccessException("参数#CAR_STOCK_AREA_ID#不能为空");
            }
            if (!dicParameter.ContainsKey("CAR_STOCK_PLACE_ID") || string.IsNullOrEmpty(dicParameter["CAR_STOCK_PLACE_ID"]))
            {
                throw new DataAccessException("参数#CAR_STOCK_PLACE_ID#不能为空");
            }

            // The update must affect exactly one row. Any other count, for instance 0 when no row
            // matched the statement's conditions for this CAR_ID and UPDATE_CONTROL_ID, raises
            // ConcurrencyException.
            if (DBHelper.UpdateDataInfo(string.Format("{0}{1}", SQLPATH, "专营店移库更新车籍"), dicParameter, tran) != 1)//更新车籍
                throw new ConcurrencyException("该车辆数据已经被修改");
        }

        /// <summary>
        /// 检查专营店库存是否已经存在
        /// </summary>
        /// <param name="tran">SQL数据库事务</param>
        /// <param name="dicParameter">#CAR_ID#             车籍ID（必填）
        /// #USER_ID#            用户ID（必填）
        /// #UPDATE_CONTROL_ID#            下位值，并发控制ID（必填）
        /// #CAR_STOCK_HOUSE_ID#   整车仓库ID（必填）
        /// #CAR_STOCK_AREA_ID#     整车储区ID（必填）
        /// #CAR_STOCK_PLACE_ID#     整车储位ID（必填）
        /// #REMARK#                备注（必填）
        /// </param>
        /// <returns>用字典返回检查专营店库存是否已经存在的提示信息 返回消息标记 MessageType.消息返回标记</returns>
        public IDictionary<string, string> CheckStockPlaceUsed(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            if (tran == null) throw new DataAccessException("数据库事务不能为空");
            if (dicParameter == null) throw new DataAccessException("参数dicParameter不能为空");
            // Only the three location keys are checked here before the lookup.
            if (!dicParameter.ContainsKey("CAR_STOCK_HOUSE_ID") || string.IsNullOrEmpty(dicParameter["CAR_STOCK_HOUSE_ID"]))
            {
                throw new DataAccessException("参数#CAR_STOCK_HOUSE_ID#不能为空");
            }
            if (!dicParameter.ContainsKey("CAR_STOCK_AREA_ID") || string.IsNullOrEmpty(dicParameter["CAR_STOCK_AREA_ID"]))
            {
                throw new DataAccessException("参数#CAR_STOCK_AREA_ID#不能为空");
            }
            if (!dicParameter.ContainsKey("CAR_STOCK_PLACE_ID") || string.IsNullOrEmpty(dicParameter["CAR_STOCK_PLACE_ID"]))
            {
                throw new DataAccessException("参数#CAR_STOCK_PLACE_ID#不能为空");
            }
            IDictionary<string, string> dicResult = new Dictionary<string, string>();
            bool IsSuccess = true;//是否校验成功
            string Message = string.Empty;
            
            // Flag mapping: the place-missing branch and the car-found branch both give "1". Only
            // a place that exists with no stock row found gives "0", so callers need the message
            // to tell the two "1" outcomes apart.
            if (!CheckStockPlaceExist(tran,dicParameter))
            {
                IsSuccess = true;
                Message = "该储位不存在";
            }
            else
            {
                // This is the same QueryDlrCarStoreOnly lookup that QueryCarStockInfo uses.
                // Occupancy depends on whatever keys the caller's dictionary holds.
                DataTable dataTable = QueryDlrCarStoreOnly(tran, dicParameter);
                if (dataTable == null || dataTable.Rows == null || dataTable.Rows.Count == 0 || dataTable.Rows[0] == null)
                {
                    IsSuccess = false;
                    Message = "未存放车辆";
                }
                else
                {
                    IsSuccess = true;
                    Message = "已存放车辆";
                }
            }
            dicResult[MessageType.消息返回标记] = (IsSuccess ? "1" : "0");
            dicResult[MessageType.用户提醒信息] = Message;
            return dicResult;
        }
        /// 储位存在检查
        private bool CheckStockPlaceExist(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            return true;
        }

        /// <summary>
        /// 将日期参数规范为yyyy-MM-dd格式，无法识别时返回null
        /// </summary>
        private static string ToDateLiteral(string value)
        {
            DateTime date;
            // Parsing uses the invariant culture with DateTimeStyles.None. It accepts forms such
            // as yyyy-MM-dd, yyyy/M/d and the invariant month-first MM/dd/yyyy, while null, empty
            // or unrecognised text makes TryParse fail and the method return null.
            if (!DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.None, out date)) return null;
            // Any time of day in the input is dropped. The year always prints as four digits, so
            // the result has the fixed yyyy-MM-dd shape that the TO_DATE format in the callers
            // expects.
            return date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        #endregion
    }
}
