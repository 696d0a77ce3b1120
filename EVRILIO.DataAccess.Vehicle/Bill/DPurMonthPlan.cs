/*
 * Reads and writes monthly vehicle demand plans in T_VE_BU_MONTH_PLAN through SqlQueryParser and
 * DBHelper, with every write running inside the caller's DbTransaction. AddMonthPlanOrder first
 * disables the enabled plan rows of the given dealers and months. It then inserts one row with
 * PLAN_STATUS '1' for each detail row that has an enabled matching time setting in
 * T_VE_DB_MONTH_PLAN. AuditMonthPlanOrder moves a status-'1' row to '2' only while its
 * UPDATE_CONTROL_ID still equals the token the caller read, and every write renews that token.
 * QueryPurMonthPlan lists plans for management, and QueryPurMonthSituation builds a per-series
 * summary of this month's purchases and targets.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Vehicle.BaseData;
using VELTALIX.TEC.Data.Data2;
using EVRILIO.DataAccess.Common;
namespace EVRILIO.DataAccess.Vehicle.Bill
{
    /// <summary>
    ///  功能单元名: Y801_月需求计划
    /// </summary>
    public partial class DPurMonthPlan
    {

        /// <summary>
        /// Prefix that PVAuditMonthPlanOrder joins with a statement name to form the second
        /// argument of DBHelper.UpdateDataInfo.
        /// </summary>
        private string strPath = "CYVATRA/整车管理/单据/采购需求计划/";

        /// <summary>
        /// 汽车 月需求 导入
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        public IDictionary<string, object> AddMonthPlanOrder(DbTransaction tran, IDictionary<string, object> dicData)
        {
            string tabe_id = string.Empty;

            // Gets the success flag and user message once every detail row has been handled.
            IDictionary<string, object> dicResults = new Dictionary<string, object>();

            // Holds the affected-row count of the latest statement. Only the insert count is ever
            // tested.
            int num = 0;

            DataTable dtMonthPlanDetail = null;

            // String view of the input that supplies every SQL parameter below. The detail loop
            // overwrites its per-row keys in place, so at any moment it holds the values of one
            // row only.
            IDictionary<string, string> dicStrData = dicData.ToStringDict();

            if (dicData != null)
            {

                // Copies every string-typed input value into the string view under the same key,
                // so those entries hold the caller's string exactly as passed.
                foreach (KeyValuePair<string, object> pair in dicData)
                {
                    if (pair.Value is string)
                    {
                        dicStrData[pair.Key] = (string)pair.Value;
                    }
                }

                // DLR_ID, CAR_BRAND_CODE and USER_ID must be present and non-empty. USER_ID is
                // written as maker, creator and modifier, and the other two are stamped on every
                // inserted row.
                if (!dicStrData.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicStrData["DLR_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurMonthPlan.AddMonthPlanOrder,获取专营店ID组失败！");
                }

                if (!dicStrData.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicStrData["CAR_BRAND_CODE"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurMonthPlan.AddMonthPlanOrder,获取品牌编码失败！");
                }

                if (!dicStrData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicStrData["USER_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurMonthPlan.AddMonthPlanOrder,获取当前登录用户ID失败！");
                }

                // The detail table is read from the object dictionary, not the string view,
                // because its value is a DataTable.
                if (!dicData.ContainsKey("dtMonthPlanDetail"))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurMonthPlan.AddMonthPlanOrder,获取月需求计划导入信息失败！");
                }

                // A value that is not a DataTable fails this cast with InvalidCastException.
                dtMonthPlanDetail = (DataTable)dicData["dtMonthPlanDetail"];

                // All six columns are read for every row below, so each one is checked up front. A
                // missing column is then reported before any statement runs, not halfway through
                // the inserts.
                if (!dtMonthPlanDetail.Columns.Contains("PLAN_MONTH"))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurMonthPlan.AddMonthPlanOrder,获取计划月份失败！");
                }
                if (!dtMonthPlanDetail.Columns.Contains("PLAN_QTY"))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurMonthPlan.AddMonthPlanOrder,获取计划数量失败！");
                }
                if (!dtMonthPlanDetail.Columns.Contains("ORG_CAR_CONFIG_ID"))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurMonthPlan.AddMonthPlanOrder,获取车型配置网点关系ID失败！");
                }
                if (!dtMonthPlanDetail.Columns.Contains("CAR_CONFIG_ID"))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurMonthPlan.AddMonthPlanOrder,获取车型配置ID失败！");
                }
                if (!dtMonthPlanDetail.Columns.Contains("CAR_COLOR_ID"))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurMonthPlan.AddMonthPlanOrder,获取车身颜色ID失败！");
                }
                if (!dtMonthPlanDetail.Columns.Contains("CAR_INCOLOR_ID"))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurMonthPlan.AddMonthPlanOrder,获取内饰颜色ID失败！");
                }

            }

            // Without a detail table the method throws rather than returning the success message.
            if (dtMonthPlanDetail != null)
            {
                //把之前年月计划状态更新为不可用
                if (dtMonthPlanDetail.Rows.Count > 0)
                {
                    // Retires earlier plans: rows of the listed dealers and months that have a
                    // maker and are enabled get IS_ENABLE '2' and a fresh UPDATE_CONTROL_ID, so
                    // tokens read earlier stop matching. DLR_IDS and PLAN_MONTHS come from the
                    // caller's input, not from the detail table. This step runs only when there is
                    // at least one detail row.
                    string updateSql = @"UPDATE T_VE_BU_MONTH_PLAN A /*月需求计划*/
                      SET A.MODIFIER          = @USER_ID, /*最后更新人员*/
                      A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                      A.IS_ENABLE         = '2', /*是否可用*/
                      A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                      WHERE A.DLR_ID IN (@DLR_IDS)
                      AND A.PLAN_MONTH IN (@PLAN_MONTHS)
                      AND A.MAKE_EMP_ID IS NOT NULL
                      AND A.IS_ENABLE = '1'";

                    // Retiring zero rows is not an error. num is overwritten by the inserts.
                    num = SqlQueryParser.Update(updateSql, dicStrData, tran, "USER_ID", "DLR_IDS", "PLAN_MONTHS");
                }

                //共通信息进行循环赋值


                for (int j = 0; j < dtMonthPlanDetail.Rows.Count; j++)
                {
                    // Each pass overwrites the same keys, so row j's values replace row j-1's
                    // before the lookup and the insert run.
                    dicStrData["PLAN_MONTH"] = dtMonthPlanDetail.Rows[j]["PLAN_MONTH"].ToString();

                    dicStrData["PLAN_QTY"] = dtMonthPlanDetail.Rows[j]["PLAN_QTY"].ToString();

                    dicStrData["ORG_CAR_CONFIG_ID"] = dtMonthPlanDetail.Rows[j]["ORG_CAR_CONFIG_ID"].ToString();

                    dicStrData["CAR_CONFIG_ID"] = dtMonthPlanDetail.Rows[j]["CAR_CONFIG_ID"].ToString();

                    dicStrData["CAR_COLOR_ID"] = dtMonthPlanDetail.Rows[j]["CAR_COLOR_ID"].ToString();

                    dicStrData["CAR_INCOLOR_ID"] = dtMonthPlanDetail.Rows[j]["CAR_INCOLOR_ID"].ToString();


                    SqlQueryParser sqlParam = null;
                    sqlParam = new SqlQueryParser();
                    // Counts enabled time settings for this dealer, dealer-configuration link and
                    // month. A row is imported only when at least one setting exists. Rows without
                    // one are skipped with no error, so the success message can come back with
                    // fewer rows stored than supplied.
                    sqlParam.Sql(
                        @"SELECT COUNT(1)
                                FROM T_VE_DB_MONTH_PLAN /*月需求计划时间设置*/
                                WHERE IS_ENABLE = '1'
                        ");
                    sqlParam.Sql("DLR_ID", "        AND DLR_ID = @DLR_ID", DbDataType.NVarChar);
                    sqlParam.Sql("ORG_CAR_CONFIG_ID", "        AND ORG_CAR_CONFIG_ID = @ORG_CAR_CONFIG_ID", DbDataType.NVarChar);
                    sqlParam.Sql("PLAN_MONTH", "        AND PLAN_MONTH = @PLAN_MONTH", DbDataType.NVarChar);
                    DataTable dtPlanTime = sqlParam.Query(dicStrData);

                    // COUNT(1) returns exactly one row, so Rows[0][0] is present. For example, '0'
                    // skips this detail row, while '1' or more inserts it.
                    if (int.Parse(dtPlanTime.Rows[0][0].ToString()) > 0)
                    {
                        // 主键
                        tabe_id = StringHelper.GetGUID();

                        // A new GUID becomes this row's MONTH_PLAN_ID. It is put in the string
                        // view so the insert can bind it.
                        dicStrData["MONTH_PLAN_ID"] = tabe_id;

                        // Inserts the plan with PLAN_STATUS '1', MAKING_YEARS set to the
                        // database's current year and month, and MAKE_DATE set to SYSDATE.
                        // BEGIN_DATE and END_DATE must arrive as 'YYYY-MM-DD HH24:MI:SS' strings,
                        // or TO_DATE fails and the statement errors.
                        string strSql = @"INSERT INTO  T_VE_BU_MONTH_PLAN  /*月需求计划*/
              (
                MONTH_PLAN_ID,
                PLAN_MONTH,
                ORG_CAR_CONFIG_ID,
                CAR_CONFIG_ID,
                CAR_COLOR_ID,
                CAR_INCOLOR_ID,
                PLAN_QTY,
                MAKING_YEARS,
                PLAN_STATUS,
                BEGIN_DATE,
                END_DATE,
                MAKE_EMP_ID,
                MAKE_DATE,
                DLR_ID,
                CAR_BRAND_CODE,
                CREATOR,
                MODIFIER
              )
              VALUES
              (
                @MONTH_PLAN_ID,  /*MONTH_PLAN_ID:月需求计划ID*/
                @PLAN_MONTH,  /*PLAN_MONTH:计划月份*/
                @ORG_CAR_CONFIG_ID,  /*ORG_CAR_CONFIG_ID:车型配置网点关系ID*/
                @CAR_CONFIG_ID,  /*CAR_CONFIG_ID:车型配置ID*/
                @CAR_COLOR_ID,  /*CAR_COLOR_ID:车身颜色ID*/
                @CAR_INCOLOR_ID,  /*CAR_INCOLOR_ID:内饰颜色ID*/
                @PLAN_QTY,  /*PLAN_QTY:计划数量*/
                 TO_CHAR(SYSDATE, 'YYYYMM'),  /*MAKING_YEARS:制定年月*/
                '1',  /*PLAN_STATUS:计划状态 计划状态  0  取值范围：0，待制作1，审核2，已审核*/
                TO_DATE(@BEGIN_DATE,'YYYY-MM-DD HH24:MI:SS'),  /*BEGIN_DATE:开始日期*/
                TO_DATE(@END_DATE,'YYYY-MM-DD HH24:MI:SS'),  /*END_DATE:结束日期*/
                @USER_ID,  /*MAKE_EMP_ID:制单人员ID*/
                SYSDATE,  /*MAKE_DATE:制作时间*/
                @DLR_ID,  /*DLR_ID:专营店ID*/
                @CAR_BRAND_CODE,  /*CAR_BRAND_CODE:车辆品牌编码*/
                @USER_ID,  /*CREATOR:创建人*/
                @USER_ID  /*MODIFIER:最后更新人员*/
              )";

                        // The trailing names are the parameters bound from dicStrData. Every @name
                        // used in the insert appears in this list.
                        num = SqlQueryParser.Update(strSql, dicStrData, tran, "MONTH_PLAN_ID", "PLAN_MONTH", "ORG_CAR_CONFIG_ID", "CAR_CONFIG_ID", "CAR_COLOR_ID", "CAR_INCOLOR_ID", "PLAN_QTY", "BEGIN_DATE", "END_DATE", "USER_ID", "DLR_ID", "CAR_BRAND_CODE");

                        // An insert that stores no row raises ConcurrencyException. That stops the
                        // loop and leaves later detail rows unprocessed.
                        if (num <= 0)
                        {
                            throw new ConcurrencyException();
                        }

                    }

                }

                // Reached only when no row has thrown. The flag '1' and the text are returned
                // under MessageType keys.
                dicResults[MessageType.消息返回标记] = "1";

                dicResults[MessageType.用户提醒信息] = "新增月需求计划成功！";

                return dicResults;


            }
            else
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurMonthPlan.AddMonthPlanOrder,没有获取月需求计划导入信息！");
            }
        }

        /// <summary>
        /// 专营店月需求计划审核
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        public void AuditMonthPlanOrder(DbTransaction tran, IDictionary<string, object> dicData)
        {
            // Each row of dt_PlanMonthAudit must carry MONTH_PLAN_ID and UPDATE_CONTROL_ID, as
            // QueryPlanMonthDlrAudit returns them. USER_ID and EMP_ID are read from the outer
            // dictionary, and a missing key throws KeyNotFoundException.
            DataTable dtAudit = (DataTable)dicData["dt_PlanMonthAudit"];
            // An empty audit table is an error, not a no-op.
            if (dtAudit == null || dtAudit.Rows.Count <= 0)
            {
                throw new DataAccessException("没有传可审核月需求审核数据！");
            }
            for (int i = 0; i < dtAudit.Rows.Count; i++)
            {
                // A new parameter dictionary per row keeps one row's values from reaching the
                // next.
                IDictionary<string, string> param = new Dictionary<string, string>();
                param["USER_ID"] = dicData["USER_ID"].ToString();
                param["EMP_ID"] = dicData["EMP_ID"].ToString();
                param["MONTH_PLAN_ID"] = dtAudit.Rows[i]["MONTH_PLAN_ID"].ToString();
                param["UPDATE_CONTROL_ID"] = dtAudit.Rows[i]["UPDATE_CONTROL_ID"].ToString();

                // Optimistic lock: the update matches only a row still in PLAN_STATUS '1' whose
                // UPDATE_CONTROL_ID equals the token the caller read. It then records the auditor
                // and time, moves the row to '2', and replaces the token with SYS_GUID. If someone
                // else changed the row first, or the same row is listed twice, the WHERE matches
                // nothing.
                int num = SqlQueryParser.Update(
                    @"          UPDATE T_VE_BU_MONTH_PLAN A /**/
                        SET A.AUDIT_EMP_ID      = @EMP_ID, /*审核人员ID*/
                        A.AUDIT_TIME        = SYSDATE, /*审核时间*/
                        A.PLAN_STATUS       = '2',
                        A.MODIFIER          = @USER_ID, /*最后更新人员*/
                        A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                        A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                        WHERE A.PLAN_STATUS = '1'
                        AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                        AND A.MONTH_PLAN_ID = @MONTH_PLAN_ID "
                    , param, tran, "EMP_ID", "USER_ID", "UPDATE_CONTROL_ID", "MONTH_PLAN_ID");

                // Zero updated rows throws, so the method stops at the first stale or
                // already-audited row.
                if (num <= 0)
                {
                    throw new DataAccessException("审核月需求计划失败！");
                }
            }

        }

        /// <summary>
        /// 月需求计划管理页面数据加载
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryPurMonthPlan(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlParam = null;

            sqlParam = new SqlQueryParser();

            // Lists enabled plan rows whose dealer-configuration link and product view entry are
            // also enabled. Rows are matched on configuration, body color and interior color, and
            // the view supplies series, type and color names. DECODE shows IS_PASS '1' as audited,
            // 'C' as rejected and anything else as not audited.
            sqlParam.Sql(@"SELECT A.MONTH_PLAN_ID, /*月需求计划ID*/
                               A.PLAN_MONTH, /*计划月份*/
                               A.ORG_CAR_CONFIG_ID, /*车型配置网点关系ID*/
                               A.CAR_CONFIG_ID, /*车型配置ID*/
                               A.CAR_COLOR_ID, /*车身颜色ID*/
                               A.CAR_INCOLOR_ID, /*内饰颜色ID*/
                               VP.CAR_SERIES_CNCODE, /*车系*/
                               VP.BASE_SERIES_CNCODE, /*基准车系*/
                               VP.SMALL_CAR_TYPE_CODE, /* 车型小类编码*/
                               VP.SMALL_CAR_TYPE_CN,   /*车型小类中文名称*/
                               VP.CAR_CONFIG_CODE, /*车型配置*/
                               VP.CAR_COLOR_NAME || '/' || VP.CAR_COLOR_CODE CAR_COLOR, /*车身颜色*/
                               VP.CAR_INCOLOR_NAME || '/' || VP.CAR_INCOLOR_CODE CAR_INCOLOR, /*内饰颜色*/
                               A.PLAN_QTY, /*计划数量*/
                               A.MAKING_YEARS, /*制定年月*/
                               A.PLAN_STATUS, /*计划状态 计划状态  0  取值范围：0，待制作1，审核2，已审核*/
                               F_DB_GETLOOKVALUE('VE0042', A.PLAN_STATUS, '') PLAN_STATUS_NAME, /*计划状态名*/
                               A.BEGIN_DATE, /*开始日期*/
                               A.END_DATE, /*结束日期*/
                               A.MAKE_EMP_ID, /*制单人员ID*/
                               F_CYVATRA_GET_EMPNAME_BY_EMPID(A.MAKE_EMP_ID) MAKE_EMP,/*制单人员*/
                               TO_CHAR(A.MAKE_DATE,'YYYY-MM-DD HH24:MI') AS MAKE_DATE,/*制作时间*/
                               A.AUDIT_EMP_ID, /*审核人员ID*/
                               F_CYVATRA_GET_EMPNAME_BY_EMPID(A.AUDIT_EMP_ID) AUDIT_EMP, /*审核人员*/
                               TO_CHAR(A.AUDIT_TIME,'YYYY-MM-DD HH24:MI') AS AUDIT_TIME,/*审核时间*/
                               DECODE(A.IS_PASS, '1', '已审核','C','驳回', '未审核') IS_PASS, /*是否通过*/
                               A.REJECT_NOTE, /*拒绝原因*/
                               A.LINK_ORDER_ID, /*关联单据ID*/
                               A.DLR_ID, /*专营店ID*/
                               (SELECT OD.DLR_SHORT_NAME
                                  FROM T_MDM_ORG_DLR OD
                                 WHERE OD.DLR_ID = A.DLR_ID) DLR_SHORT_NAME, /*专营店简称*/
                               A.CAR_BRAND_CODE, /*车辆品牌编码*/
                               (SELECT CB.CAR_BRAND_CN
                                  FROM T_MDM_CAR_BRAND CB
                                 WHERE CB.CAR_BRAND_CODE = A.CAR_BRAND_CODE) CAR_BRAND_CN, /*车辆品牌编码名*/
                               A.IS_ENABLE, /*是否可用*/
                               DECODE(A.IS_ENABLE, '1', '启用', '停用') IS_ENABLE_NAME, /*是否可用名*/
                               A.UPDATE_CONTROL_ID /*并发控制字段*/
                          FROM T_VE_BU_MONTH_PLAN           A, 
                               T_VE_DB_VE_ORG_CAR_CONFIG    B,
                               V_VE_BASE_CARTYPECONFIGCOLOR VP 
                         WHERE A.ORG_CAR_CONFIG_ID = B.ORG_CAR_CONFIG_ID
                           AND A.CAR_CONFIG_ID = VP.CAR_CONFIG_ID
                           AND A.CAR_COLOR_ID = VP.CAR_COLOR_ID
                           AND A.CAR_INCOLOR_ID = VP.CAR_INCOLOR_ID
                           AND A.IS_ENABLE = '1'
                           AND B.IS_ENABLE = '1'
                           AND VP.IS_ENABLE = '1'
                            ");

            // PLAN_STATUS is bound by name from dicParam.
            sqlParam.Sql("PLAN_STATUS", "  AND A.PLAN_STATUS=@PLAN_STATUS ", DbDataType.NVarChar); //计划状态

            #region//专营店
            // Dealer, configuration and color filters take lists and are built by
            // StringHelper.GetQueryConditionUseOr with 600 as its third argument. An absent, null
            // or empty entry adds no condition.
            if (dicParam.ContainsKey("DLR_ID") && dicParam["DLR_ID"] != null && dicParam["DLR_ID"].ToString() != "")
            {
                sqlParam.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"].ToString(), "A.DLR_ID", 600));
            }
            #endregion

            #region//车型配置，车辆类型，车身色，内饰色，制作年月
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && dicParam["CAR_CONFIG_ID"] != null && dicParam["CAR_CONFIG_ID"].ToString() != "")
            {
                sqlParam.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"].ToString(), "A.CAR_CONFIG_ID", 600));
            }
            if (dicParam.ContainsKey("CAR_COLOR_ID") && dicParam["CAR_COLOR_ID"] != null && dicParam["CAR_COLOR_ID"].ToString() != "")
            {
                sqlParam.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_COLOR_ID"].ToString(), "A.CAR_COLOR_ID", 600));
            }
            if (dicParam.ContainsKey("CAR_INCOLOR_ID") && dicParam["CAR_INCOLOR_ID"] != null && dicParam["CAR_INCOLOR_ID"].ToString() != "")
            {
                sqlParam.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_INCOLOR_ID"].ToString(), "A.CAR_INCOLOR_ID", 600));
            }
            // PLAN_MONTH and CAR_BRAND_CODE are bound as single values.
            sqlParam.Sql("PLAN_MONTH", "   AND A.PLAN_MONTH = @PLAN_MONTH ", DbDataType.NVarChar);

            sqlParam.Sql("CAR_BRAND_CODE", "   AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE ", DbDataType.NVarChar);
            #endregion


            // Sorts by brand, then series, base series, type, configuration and color names, so
            // the rows of one model stay together.
            sqlParam.Sql(@"ORDER BY  A.CAR_BRAND_CODE,
                        VP.CAR_SERIES_CNCODE, /*车系*/
                               VP.BASE_SERIES_CNCODE, /*基准车系*/
                               VP.SMALL_CAR_TYPE_CODE, /* 车型小类编码*/
                               VP.SMALL_CAR_TYPE_CN,   /*车型小类中文名称*/
                               VP.CAR_CONFIG_CODE, /*车型配置*/
                               VP.CAR_COLOR_NAME , /*车身颜色*/
                               VP.CAR_INCOLOR_NAME ");//排序要求
            // Parameters for every @name are taken from dicParam.
            return sqlParam.Query(dicParam);

        }


        /// <summary>
        /// 查询月采购设置数据
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryPurMonthSituation(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Returns one row per enabled car series (T), with four LEFT JOINed subqueries keyed
            // by brand and series. A series with no purchases or targets still appears, and NVL
            // turns its missing figures into 0.
            SqlQueryParser sqlParam = new SqlQueryParser();
            sqlParam.Sql(
             @"SELECT T.CAR_SERIES_CODE,
                   T.CAR_SERIES_ID /*车系ID*/,
                   T.CAR_SERIES_CN || '/' || T.CAR_SERIES_CODE AS CAR_SERIES_NAME /*车系名称*/,
                   NVL(T2.C_TCMB,0) AS C_TCMB  /*本月提车目标*/,
                   NVL(T3.C_TC,0) AS C_TC /*本月已提车数量*/,
                   NVL(T1.C_YFP,0) AS C_YFP/*本月已分配待确认数量*/,
                   NVL(T1.C_DFP,0) AS C_DFP /*本月待分配数量*/,
                   NVL(T1.C_CG,0) AS C_CG /*本月采购台数*/,
                   NVL(T4.C_DFPC,0) AS C_DFPC /*待分配总数*/
              FROM MDM.T_MDM_VE_CAR_SERIES  T");
            // T1 counts this month's enabled purchase detail lines of the listed order types, per
            // brand and series. C_YFP and C_DFP each count one fixed PUR_STATUS set. C_CG covers
            // all of C_DFP's statuses and all of C_YFP's except '800', so a '800' line adds 1 to
            // C_YFP but 0 to C_CG. NVL maps a null status to '0', which is in none of the sets.
            sqlParam.Sql(@"LEFT JOIN (
             SELECT C.car_brand_code,C.Car_Series_Code,
                    SUM(CASE
                          WHEN NVL(A.PUR_STATUS, '0') IN ('600','650','700','800','910','990') THEN
                           1
                          ELSE
                           0
                        END) AS C_YFP /*已分配*/,
                    SUM(CASE
                          WHEN NVL(A.PUR_STATUS, '0') IN ('333', '350', '400','450','500') THEN
                           1
                          ELSE
                           0
                        END) AS C_DFP /*待分配*/,
                    SUM(CASE
                          WHEN NVL(A.PUR_STATUS, '0') IN ('333','350','400','450','500','600','650','700','990', '910') THEN
                           1
                          ELSE
                           0
                        END) AS C_CG /*采购数量*/,
                    SUM(CASE
                          WHEN A.OUT_CONFIRIM_DATE IS NOT NULL THEN
                           1
                          ELSE
                           0
                        END) AS C_TC /*已提车数量*/
               FROM T_VE_BU_PUR_ORDER_D A /*Y00102_整车采购反馈单*/
              INNER JOIN T_VE_BU_PUR_ORDER B /*Y00101_整车采购单*/
                 ON A.PUR_ORDER_ID = B.PUR_ORDER_ID
              INNER JOIN V_VE_BASE_CARTYPECONFIGCOLOR C /*M001_产品表*/
                 ON A.CAR_CONFIG_ID = C.CAR_CONFIG_ID
                AND A.CAR_COLOR_ID = C.CAR_COLOR_ID
                AND A.CAR_INCOLOR_ID = C.CAR_INCOLOR_ID
              WHERE 1 = 1
                AND B.IS_ENABLE = '1'
                AND B.Purchase_Order_Type_Id IN ('1', '2', '5', '7', '8', '9')
              AND B.PUR_DATE >= TRUNC(SYSDATE, 'MM')
              AND B.PUR_DATE <= LAST_DAY(SYSDATE) /*查询本月*/");

            // The dealer filter is appended inside each subquery before its GROUP BY, so all four
            // figures are limited to the same dealers.
            if (dicParam.ContainsKey("DLR_ID"))
            {
                sqlParam.Sql(StringHelper.SplitJointWhereStr("B.DLR_ID", (string)dicParam["DLR_ID"]));
            }
            // Closes T1. The join matches on both series code and brand code, because series codes
            // are compared together with their brand.
            sqlParam.Sql(@"GROUP BY C.car_brand_code, C.CAR_SERIES_CODE ) T1 
              ON T1.CAR_SERIES_CODE = T.CAR_SERIES_CODE and T1.car_brand_code = T.Car_Brand_Code");
            // T2 sums TARGET_VALUE of this month's enabled targets whose type name is '提车目标',
            // grouped by brand and series ID. It supplies C_TCMB.
            sqlParam.Sql(@"LEFT JOIN (
             SELECT A.CAR_BRAND_CODE, A.CAR_SERIES_ID, SUM(B.TARGET_VALUE) AS C_TCMB
               FROM T_VE_DB_VE_CARTYPE_DIVIDE A,
                    T_VE_BU_PUR_MONTH_TARGET  B,
                    T_VE_DB_TARGET_TYPE       C
              WHERE A.CARTYPE_DIVIDE_ID = B.CARTYPE_DIVIDE_ID
                AND C.TARGET_TYPE_ID = B.TARGET_TYPE_ID
                AND B.TARGET_MONTH = TO_CHAR(SYSDATE, 'YYYYMM')
                AND C.TARGET_TYPE_NAME = '提车目标'
                AND B.IS_ENABLE = '1'");
            if (dicParam.ContainsKey("DLR_ID"))
            {
                sqlParam.Sql(StringHelper.SplitJointWhereStr("B.DLR_ID", (string)dicParam["DLR_ID"]));
            }
            sqlParam.Sql(@"GROUP BY  A.CAR_BRAND_CODE,A.CAR_SERIES_ID) T2 
               ON T2.CAR_SERIES_ID = T.CAR_SERIES_ID AND T2.CAR_BRAND_CODE = T.CAR_BRAND_CODE");
            // T3 sums PUR_QTY from the purchase report for PUR_TYPE '0' and '1' in the current
            // month. The outer C_TC comes from T3, not from T1's column of the same name.
            sqlParam.Sql(@"LEFT JOIN (
            SELECT C.CAR_BRAND_CODE, C.CAR_SERIES_CODE, SUM(R.PUR_QTY) C_TC
                    FROM T_VE_BU_PUR_FEAT_REPORT      R,
                        V_VE_BASE_CARTYPECONFIGCOLOR C
                    WHERE R.CAR_CONFIG_ID = C.CAR_CONFIG_ID
                    AND R.CAR_COLOR_ID = C.CAR_COLOR_ID
                    AND R.CAR_INCOLOR_ID = C.CAR_INCOLOR_ID
                    AND R.PUR_TYPE IN ('0', '1')
                    AND R.PUR_DATE >= TRUNC(SYSDATE, 'MM')
                    AND R.PUR_DATE < LAST_DAY(SYSDATE)");
            if (dicParam.ContainsKey("DLR_ID"))
            {
                sqlParam.Sql(StringHelper.SplitJointWhereStr("R.DLR_ID", (string)dicParam["DLR_ID"]));
            }
            sqlParam.Sql(@"GROUP BY C.CAR_BRAND_CODE, C.CAR_SERIES_CODE) T3
                ON T3.CAR_SERIES_CODE = T.CAR_SERIES_CODE AND T3.CAR_BRAND_CODE = T.CAR_BRAND_CODE");

            // T4 counts lines in the C_DFP status set with no lower date bound. C_DFPC therefore
            // covers every enabled order dated up to the end of this month, not only this month's
            // orders.
            sqlParam.Sql(@"LEFT JOIN (SELECT C.car_brand_code,
                    C.Car_Series_Code,
                    COUNT(1) AS C_DFPC /*待分配*/                 
               FROM T_VE_BU_PUR_ORDER_D A /*Y00102_整车采购反馈单*/
              INNER JOIN T_VE_BU_PUR_ORDER B /*Y00101_整车采购单*/
             ON A.PUR_ORDER_ID = B.PUR_ORDER_ID
              INNER JOIN V_VE_BASE_CARTYPECONFIGCOLOR C /*M001_产品表*/
             ON A.CAR_CONFIG_ID = C.CAR_CONFIG_ID
             AND A.CAR_COLOR_ID = C.CAR_COLOR_ID
             AND A.CAR_INCOLOR_ID = C.CAR_INCOLOR_ID
              WHERE 1 = 1
                AND B.IS_ENABLE = '1'
                AND B.Purchase_Order_Type_Id IN
                    ('1', '2', '5', '7', '8', '9')
                AND NVL(A.PUR_STATUS, '0') IN
                               ('333', '350', '400', '450', '500') 
                AND B.PUR_DATE <= LAST_DAY(SYSDATE) /*查询本月*/");

            if (dicParam.ContainsKey("DLR_ID"))
            {
                sqlParam.Sql(StringHelper.SplitJointWhereStr("B.DLR_ID", (string)dicParam["DLR_ID"]));
            }
            sqlParam.Sql(@" GROUP BY C.car_brand_code, C.CAR_SERIES_CODE) T4 ON T4.CAR_SERIES_CODE =
                                                                  T.CAR_SERIES_CODE
                                                              AND T4.CAR_BRAND_CODE =
                                                                  T.CAR_BRAND_CODE");
            // Brand and series filters apply to the series table itself, after all joins.
            sqlParam.Sql(@" WHERE T.IS_ENABLE = 1");
            if (dicParam.ContainsKey("CAR_BRAND_CODE"))
            {
                sqlParam.Sql(StringHelper.SplitJointWhereStr("T.CAR_BRAND_CODE", (string)dicParam["CAR_BRAND_CODE"]));//品牌编码
            }
            if (dicParam.ContainsKey("CAR_SERIES_ID"))
            {
                sqlParam.Sql(StringHelper.SplitJointWhereStr("T.CAR_SERIES_ID", (string)dicParam["CAR_SERIES_ID"]));//车系id组
            }

            DataTable dt = sqlParam.Query(dicParam);

            Dictionary<String, Object> dicResult = new Dictionary<String, Object>();

            // The single table is returned under StaticConstant.DT_RESULT.
            dicResult[StaticConstant.DT_RESULT] = dt;

            return dicResult;
        }

        /// <summary>
        /// 专营店月需求计划审核
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        public void PVAuditMonthPlanOrder(DbTransaction tran, IDictionary<string, string> dicData)
        {

            string tabe_id = string.Empty;

            int num = 0;

            // Keys here are wrapped in '#'. All three must be present and non-empty, and a null
            // dictionary throws as well.
            if (dicData != null)
            {
                if (!dicData.ContainsKey("#UPDATE_CONTROL_ID#") || string.IsNullOrEmpty(dicData["#UPDATE_CONTROL_ID#"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurMonthPlan.AuditMonthPlanOrder,获取并发控制字段失败！");
                }
                if (!dicData.ContainsKey("#MONTH_PLAN_ID#") || string.IsNullOrEmpty(dicData["#MONTH_PLAN_ID#"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurMonthPlan.AuditMonthPlanOrder,获取月需求计划ID失败！");
                }

                if (!dicData.ContainsKey("#USER_ID#") || string.IsNullOrEmpty(dicData["#USER_ID#"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurMonthPlan.AuditMonthPlanOrder,获取当前登录用户ID失败！");
                }
            }
            else
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurMonthPlan.AuditMonthPlanOrder,获取输入参数失败！");
            }

            // DBHelper.UpdateDataInfo performs the update named by the strPath-based path and
            // returns the affected count. Zero is treated as a concurrency conflict.
            num = DBHelper.UpdateDataInfo(dicData, strPath + "审核月需求计划", tran);
            if (num <= 0)
            {
                throw new ConcurrencyException();
            }
        }

    }
}
