/*
 * Builds and runs two read-only SQL queries: one lists enabled station assignments of employees
 * with their station, system position and dealer, the other lists enabled intent customers with
 * dealer, consultant, vehicle configuration, colour, recommender and sales order. Each method
 * creates its own SqlQueryParser, appends a fixed SELECT ending in WHERE 1=1, adds optional AND
 * clauses driven by dicParam, and finally executes it with that same dictionary. The two methods
 * share no state, and the order of the appended fragments matters because they form one SQL text.
 */
#region Tools
using System;
using EVRILIO.Tools;
using System.Data;


#endregion

namespace EVRILIO.DataAccess.Vehicle.Bill
{
    /// <summary>
    /// 功能描述：T_VE_BU_SALE_ORDER	
    /// </summary>	
    public partial class DSaleOrder
    {
        #region QueryEMPByPosition
        /// <summary>
        ///  按照系统岗位查询职员数据
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryEMPByPosition(System.Collections.Generic.IDictionary<string, string> dicParam)
        {
            // A new parser is made per call, so clauses appended here never leak into another
            // query.
            SqlQueryParser spqEmpOrg = new SqlQueryParser();
            // EMP.IS_ENABLE=1 sits in the ON clause of the EST join, so a disabled employee gets
            // no EST match, and the EST.IS_ENABLE=1 filter in WHERE then removes that employee;
            // only employees with an enabled station link are returned. WHERE 1=1 lets every later
            // fragment begin with AND.
            spqEmpOrg.Sql(@" 
                        SELECT 
                        EMP.EMP_ID   /*职员ID*/,
                        EMP.DEPT_ID   /*部门ID*/,
                        EMP.EMP_CODE   /*职员编码*/,
                        EMP.EMP_NAME   /*职员姓名*/,
                        STA.STATION_ID /*业务岗位ID*/,
                        STA.STATION_CODE /*业务岗位编码*/,
                        STA.STATION_NAME /*业务岗位名称*/,
                        POS.POSITION_ID, /*系统岗位ID*/
                        POS.POSITION_CODE,/*系统岗位编码*/
                        POS.POSITION_NAME,/*系统岗位*/
                        DLR.DLR_ID   /*专营店ID*/,
                        DLR.DLR_CODE   /*专营店编码*/,
                        DLR.DLR_SHORT_NAME   /*专营店简称*/,
                        DLR.DLR_FULL_NAME   /*专营店全称*/ 
                        FROM T_MDM_ORG_EMPLOYEE EMP
                        INNER JOIN V_CYVATRA_DLR_ORG_VE DLR ON EMP.DLR_ID =DLR.DLR_ID
                        LEFT JOIN T_MDM_ORG_EMPLOYEE_STATION EST ON EST.EMP_ID=EMP.EMP_ID AND EMP.IS_ENABLE=1
                        LEFT JOIN T_MDM_ORG_STATION STA ON EST.STATION_ID=STA.STATION_ID AND STA.IS_ENABLE=1
                        LEFT JOIN T_CYVATRA_SYS_POSITION_DETAIL POSD ON POSD.STATION_ID=STA.STATION_ID AND POSD.IS_ENABLE=1
                        LEFT JOIN  T_CYVATRA_SYS_POSITION POS ON POS.POSITION_ID =POSD.POSITION_ID AND POS.IS_ENABLE=1
                        WHERE 1=1 AND EST.IS_ENABLE=1
                        ");
            // The keyed overload ties this clause to the STATION_ID entry of dicParam, whose value
            // is bound as @STATION_ID when Query runs with the same dictionary.
            spqEmpOrg.Sql("STATION_ID", "AND STA.STATION_ID=@STATION_ID", DbDataType.Char);
            // Code lists are checked by hand here instead of through a keyed overload, because
            // their values are spliced into an IN list rather than bound as one parameter.
            if (dicParam.ContainsKey("STATION_CODE") && !string.IsNullOrEmpty(dicParam["STATION_CODE"].ToString()))
            {
                // Filters on station code through the list built by ToSqlInList from the
                // STATION_CODE value.
                spqEmpOrg.Sql("AND STA.STATION_CODE IN (" + ToSqlInList(dicParam["STATION_CODE"].ToString()) + ")");
            }
            // Same pattern for system position codes; since POS is left-joined, this filter also
            // drops rows with no matching enabled position.
            if (dicParam.ContainsKey("POSITION_CODE") && !string.IsNullOrEmpty(dicParam["POSITION_CODE"].ToString()))
            {
                spqEmpOrg.Sql("AND POS.POSITION_CODE IN (" + ToSqlInList(dicParam["POSITION_CODE"].ToString()) + ")");
            }
            // Narrows the result to one employee via the EMP_ID entry.
            spqEmpOrg.Sql("EMP_ID", "AND EMP.EMP_ID=@EMP_ID", DbDataType.Char);
            // Name search on the EMP_NAME entry, with wildcard handling left to
            // PercentSignStyle.Auto.
            spqEmpOrg.Like("EMP_NAME", "AND EMP.EMP_NAME LIKE @EMP_NAME", PercentSignStyle.Auto);
            //按照数据权限查询
            if (dicParam.ContainsKey("DLR_ID_List") && !StringHelper.IsNullOrEmpty(dicParam["DLR_ID_List"]))
            {
                // The condition text for EMP.DLR_ID is produced by StringHelper from the
                // DLR_ID_List value and appended as is.
                spqEmpOrg.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_List"], " EMP.DLR_ID", 600));
            }
            // DLR_ID is matched against PARENT_DLR_ID, so passing a dealer ID returns employees of
            // the dealers listed under that parent in the view, not of the dealer row itself
            // unless it is its own parent.
            spqEmpOrg.Sql("DLR_ID", "AND EMP.DLR_ID IN (SELECT DLR_ID FROM V_CYVATRA_DLR_ORG_VE DLR WHERE DLR.PARENT_DLR_ID =@DLR_ID)", DbDataType.Char);
            // ORDER BY must stay the last fragment; any clause appended after it would produce
            // invalid SQL.
            spqEmpOrg.Sql(@"ORDER BY DLR.DLR_CODE
                        ");
            // The same dictionary that chose the clauses supplies the parameter values.
            return spqEmpOrg.Query(dicParam);
        }
        #endregion

        #region QueryInterestCustomer
        /// <summary>
        /// 销售机会界面查询意向客户
        /// </summary>
        /// <returns></returns>
        public DataTable QueryInterestCustomer(System.Collections.Generic.IDictionary<string, string> dicParam)
        {
            // Separate parser for the customer query, built the same way as the employee query
            // above.
            SqlQueryParser spqCustomer = new SqlQueryParser();
            // The configuration join matches INTENT_CAR_TYPE against either the small car type
            // code or the config ID, and intents, orders and recommenders are left-joined, so one
            // intent can yield several rows when more than one config or sales order matches;
            // intents without an order still appear with an empty SALE_ORDER_CODE.
            spqCustomer.Sql(@"SELECT 
                                     INT.INTENT_CUST_NO   /*意向客户编码*/,
                                     INT.DLR_CUST_NO   /*专营店客户编码*/,
                                     INT.CA_EMP_ID   /*销售顾问ID*/,
                                     INT.INFO_SOURCE   /*信息来源*/,
                                     INT.INFO_SOURCE_DESC   /*信息来源说明*/,
                                     INT.CUSTOMER_SOURCE   /*客户来源*/,
                                     INT.BUY_FORM   /*购买形态*/,
                                     INT.INTENT_LEVEL   /*意向级别*/,
                                     INT.FIRST_INTENT_LEVEL   /*初洽级别字段*/,
                                     INT.INTENT_CAR_TYPE   /*意向车型配置*/,
                                     INT.INTENT_CAR_COLOR   /*意向车身颜色*/,
                                     INT.PRE_VISIT_DATE   /*预计回访日期*/,
                                     INT.IC_CARD_NO   /*会员IC卡号*/,
                                     INT.IS_RECOMMEND   /*是否推荐*/,
                                     INT.RETAIN_RECOMMEND_CODE   /*保有客户推荐人编码*/,
                                     INT.RETAIN_RECOMMEND_CARD_CODE   /*保有客户推荐人卡号*/,
                                     INT.RETAIN_RELATION_CODE   /*保有客户与介绍人关系*/,
                                     INT.INTRODUCER   /*介绍人*/,
                                     INT.INTRODUCER_SEX   /*介绍人性别*/,
                                     INT.INTRODUCER_PHONE   /*介绍人电话*/,
                                     INT.INTRODUCER_TYPE   /*介绍人类型*/,
                                     INT.IS_VIP   /*是否大客户*/,
                                     INT.VIP_TYPE_CODE   /*大客户类型编码*/,
                                     INT.INTENT_CUST_TYPE   /*意向客户类型*/,
                                     INT.COME_ORDER_CODE   /*来店登记编码*/,
                                     INT.SALE_PLAN_CODE   /*营销活动编码*/,
                                     INT.SALE_CLUE_CODE   /*销售线索编码*/,
                                     INT.VISIT_CODE   /*活动回访记录编码*/,
                                     INT.ASC_ID   /*意向客户全球ID（取消）*/,
                                     INT.DATA_SOURCE   /*数据来源类型*/,
                                     INT.CLUE_CUST_NO   /*潜客客户编码*/,
                                     INT.CAR_BRAND_CODE   /*品牌编码*/,
                                     INT.CREATOR   /*创建人*/,
                                     INT.CREATED_DATE   /*创建时间*/,
                                     INT.MODIFIER   /*最后更新人员*/,
                                     INT.LAST_UPDATED_DATE   /*最后更新时间*/,
                                     INT.IS_ENABLE   /*是否可用*/,
                                     INT.UPDATE_CONTROL_ID   /*并发控制字段*/,
                                     DLR.DLR_ID,/*专营店ID*/
                                     DLR.DLR_CODE,/*专营店编码*/
                                     DLR.DLR_SHORT_NAME,/*专营店简称*/
                                     EMP.EMP_CODE,/*销售顾问编码*/
                                     EMP.EMP_NAME,/*销售顾问名称*/
                                     CUS.CUST_NAME,/*意向客户*/
                                     CFG.SMALL_CAR_TYPE_CN,/*意向车型*/
       cfg.SMALL_CAR_TYPE_ID,
       cfg.SMALL_CAR_TYPE_CODE,
       cfg.CAR_SERIES_ID,
       cfg.CAR_SERIES_CNCODE,
       cfg.BASE_SERIES_ID,
       cfg.BASE_CAR_SERIES_CNCODE,
       cfg.CAR_BRAND_CODE CARBRANDCODE,
       cfg.CAR_BRAND_CN CARBRANDCN,
                                     COL.CAR_COLOR_NAME,/*意向车身颜色*/
                                     INT.RETAIN_RECOMMEND_CODE,/*推荐人编码*/
                                     INT.RETAIN_RECOMMEND_CARD_CODE,/*推荐人卡号*/
                                     REC.CUST_NAME AS RETAIN_RECOMMEND_NAME,/*推荐人*/
                                     DH.SALE_ORDER_CODE/*销售订单号*/,
                                     CUS.CUST_CLASS_CODE /*专营店客户类型*/
                                      FROM
                                     T_MDM_DLR_CUST_INTENT INT
                                     INNER JOIN T_MDM_DLR_CUST_INFO CUS ON INT.DLR_CUST_NO=CUS.DLR_CUST_NO AND CUS.IS_ENABLE=1
                                     INNER JOIN T_MDM_ORG_EMPLOYEE EMP ON INT.CA_EMP_ID=EMP.EMP_ID AND EMP.IS_ENABLE=1
                                     INNER JOIN V_CYVATRA_DLR_ORG_VE DLR ON CUS.DLR_ID=DLR.DLR_ID
                                     LEFT JOIN V_VE_BASE_CARTYPECONFIG CFG ON (INT.INTENT_CAR_TYPE=CFG.SMALL_CAR_TYPE_CODE OR INT.INTENT_CAR_TYPE=CFG.CAR_CONFIG_ID)
                                     LEFT JOIN T_MDM_CAR_COLOR COL ON INT.INTENT_CAR_COLOR=COL.CAR_COLOR_ID
                                     LEFT JOIN T_VE_BU_SALE_ORDER DH ON INT.INTENT_CUST_NO=DH.CUST_INTENT_ID
                                     LEFT JOIN T_MDM_DLR_CUST_INFO REC ON INT.RETAIN_RECOMMEND_CODE=REC.DLR_CUST_NO
                                     WHERE 1=1 
                                     AND INT.IS_ENABLE=1
                        ");
            // Looks up a single intent through the INTENT_CUST_NO entry.
            spqCustomer.Sql("INTENT_CUST_NO", "             AND INT.INTENT_CUST_NO=@INTENT_CUST_NO", DbDataType.Char);
            // Filters by the consultant through the EMP_ID entry, bound as @EMP_ID inside the IN
            // list.
            spqCustomer.Sql("EMP_ID", "             AND EMP.EMP_ID IN (@EMP_ID)", DbDataType.Char);
            // As in the employee query, DLR_ID is compared with PARENT_DLR_ID, selecting customers
            // of dealers under that parent.
            spqCustomer.Sql("DLR_ID", "             AND DLR.PARENT_DLR_ID = @DLR_ID", DbDataType.Char);
            // Customer name search on the CUST_NAME entry; this query appends no ORDER BY, so row
            // order is not fixed.
            spqCustomer.Like("CUST_NAME", "             AND CUS.CUST_NAME LIKE @CUST_NAME", PercentSignStyle.Auto);
            // Runs the assembled SQL with dicParam and hands back the resulting DataTable.
            return spqCustomer.Query(dicParam);
        }
        #endregion

    }
}
