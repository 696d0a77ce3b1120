/*
 * Reads and writes big-customer authorization records in T_VE_BU_BC_AUTHORIZATION, and looks up
 * the dealer, intent-customer and competitor-car data that go with them. Each method writes its
 * SQL as text with @-named parameters and runs it through SqlQueryParser. Queries use an instance
 * that appends fragments and then queries. Writes call the static SqlQueryParser.Update with the
 * dictionary, the caller's transaction and the names of the parameters the statement uses. Every
 * method that changes an existing row matches AUTHORIZATION_ID plus the UPDATE_CONTROL_ID the
 * caller last read, replaces that token with SYS_GUID(), and throws ConcurrencyException when the
 * affected count is not as required, so callers must query first and pass the token they got back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Common;
using EVRILIO.DataAccess.Vehicle.BaseData;
using System.Data.Common;
using System.Data;

namespace EVRILIO.DataAccess.Vehicle.BigCustomer
{
    /// <summary>
    /// All input arrives as string dictionaries keyed by column or parameter name. Write methods
    /// take an open DbTransaction and never commit or roll it back themselves, so that stays with
    /// the caller.
    /// </summary>
    public class DAuthorization
    {
        // SQL文件保存路径
        private readonly string SQLPATH = "CYVATRA/整车管理/大客户结算/大客户授权/";
        private DBCSaleOrderLog dBCSaleOrderLog = new DBCSaleOrderLog();
        private DBCCommon common = new DBCCommon();
        /// <summary>
        /// 查询大客户授权信息
        /// </summary>
        /// <param name="dicParam">参数</param>
        /// <returns>查询结果</returns>
        public IDictionary<string, object> QueryAuthorizationAPPLY(IDictionary<string, string> dicParam)
        {
            // The outer SELECT reads from subquery AB, which this first fragment opens. Filters
            // are then appended inside AB, and the closing parenthesis with the display-name joins
            // comes last, so the order of the appends below must be kept.
            SqlQueryParser parser = new SqlQueryParser();
            // Inside AB, AUTHORIZATION_STATUS is recomputed rather than read. A stored '1' with
            // begin < now < end (both strict) gives '1'; otherwise a BC_APPLY_STATUS of '1' or '2'
            // gives '3'; anything else gives '0'. The outer CASE maps these to 有效, 待审核 and 无效.
            // Example: stored '1', end date already past and BC_APPLY_STATUS '2' yields '3', shown
            // as 待审核. The (+) outer joins keep authorizations with no policy, VIN or square row,
            // and an authorization with several rows in one of those tables appears once per
            // combination.
            parser.Sql(@"SELECT AB.AUTHORIZATION_ID /*授权ID*/,
                            AB.AUTHORIZATION_CODE /*大客户授权编码*/,
                           ab.AUTHORIZATION_STATUS, /*大客户授权状态 大客户授权状态:0 无效  1有效（有效还需要判断截止日期）*/
CASE AB.AUTHORIZATION_STATUS WHEN '1' then '有效' when '3' then '待审核' else '无效' end AUTHORIZATION_STATUS_CN,
AB.AUTHORIZATION_BEGIN_DATE /*授权有效期起始*/,
                           AB.AUTHORIZATION_END_DATE /*授权有效期截止*/,
                           AB.DLR_ID /*专营店ID*/,
                           AB.DLR_SHORT_NAME /*专营店简称*/,
                           AB.BC_APPLY_STATUS /*大客户申请状态 大客户申请状态（无复核）值列表VE0197*/,
                           STATUS_LIST.LOOKUP_VALUE_NAME BC_APPLY_STATUS_NAME,
                           AB.APPLY_DATE /*申请时间*/,
                           AB.APPLY_USER /*申请者*/,
                           f_cyvatra_get_empname_by_userid(ab.apply_user) APPLY_USER_NAME,
                           AB.AUDIT_DATE /*审核日期*/,
                           AB.AUDIT_USER /*审批者*/,
                           f_cyvatra_get_empname_by_userid(AB.AUDIT_USER) AUDIT_USER_NAME,
                           AB.AUDIT_REMARK /*审批备注*/,
                           AB.INTENT_CUST_ID /*意向客户ID*/,
CUST.CUST_NAME,
                           AB.PURCHASE_COMPANY_NAME /*采购单位名称*/,
                           AB.PURCHASE_COMPANY_PROPERTY /*采购单位性质 采购单位性质值列表VE0194*/,
                           LOOKUP.LOOKUP_VALUE_NAME PURCHASE_COMPANY_PROPERTY_NAME,
                           AB.ADDR_PROVINCE /*联系地址-省份*/,
                           AB.ADDR_CITY /*联系地址-城市*/,
                           AB.ADDR_COUNTY /*联系地址-区县*/,
                           AB.ADDR_STREET /*联系地址-街道*/,
                           AB.LINK_MAN /*联系人 联系人姓名*/,
                           AB.LINK_MAN_DEPT /*部门*/,
                           AB.LINK_MAN_STATION /*职务*/,
                           AB.LINK_TEL /*联系电话 办公电话*/,
                           AB.LINK_MOBILE /*手机号*/,
                           AB.USE_COMPANY_NAME /*使用单位名称*/,
                           AB.USE_COMPANY_PROPERTY /*使用单位性质 使用单位性质值列表VE0194*/,
                           LOOKUP2.LOOKUP_VALUE_NAME USE_COMPANY_PROPERTY_NAME,
                           AB.IS_OPEN_TENDER /*是否公开招标 是否公开招标：0不是1是*/,
                           AB.USE_PROPERTY /*使用性质*/,
                           AB.IS_SUB_NET_SALE /*是否二网销售 是否二网销售：0不是1是*/,
                           AB.IS_ATTEND_TENDER /*是否陪标 是否陪标：0不是1是*/,
                           AB.RELATION_DLR /*相关专营店 相关专营店,专营店ID1，专营店ID2*/,
                           AB.RELATION_DLR_ATTENTION /*相关专营店配合*/,
                           AB.MOST_PRE_AMOUNT /*相关专营店最大优惠额度*/,
'专营店配合:'||AB.RELATION_DLR_ATTENTION||',最大优惠额:'||AB.MOST_PRE_AMOUNT RELATION_DLR_INFO,/*专营店配合信息*/
                           AB.COMPETE_CAR_INFO /*竞品车数据 竞品车数据：品牌1,车型1;品牌2,车型2*/,
                           AB.REMARK /*备注*/,
AB.POLICY_BC_APPLY_STATUS,
       AB.VIN_BC_APPLY_STATUS,
       AB.VIN_BC_SQUARE_STATUS,
       AB.SQUARE_BC_APPLY_STATUS,
       AB.SQUARE_BC_SQUARE_STATUS,
                           AB.IS_ENABLE /*是否可用*/,
                           AB.UPDATE_CONTROL_ID /*并发控制字段*/
                    FROM (SELECT A.AUTHORIZATION_ID /*授权ID*/,
       A.AUTHORIZATION_CODE /*大客户授权编码*/,
       case when A.AUTHORIZATION_STATUS='1' and a.authorization_begin_date<sysdate and a.authorization_end_date >sysdate then '1'
        when a.bc_apply_status in ('1','2') then '3'
        else '0' end authorization_status /*大客户授权状态 大客户授权状态:0 无效  1有效（有效还需要判断截止日期）*/,
       A.AUTHORIZATION_BEGIN_DATE /*授权有效期起始*/,
       A.AUTHORIZATION_END_DATE /*授权有效期截止*/,
       A.DLR_ID /*专营店ID*/,
       B.DLR_SHORT_NAME /*专营店简称*/,
       A.BC_APPLY_STATUS /*大客户申请状态 大客户申请状态（无复核）值列表VE0197*/,
       A.APPLY_DATE /*申请时间*/,
       A.APPLY_USER /*申请者*/,
       A.AUDIT_DATE /*审核日期*/,
       A.AUDIT_USER /*审批者*/,
       A.AUDIT_REMARK /*审批备注*/,
       A.INTENT_CUST_ID /*意向客户ID*/,
       A.PURCHASE_COMPANY_NAME /*采购单位名称*/,
       A.PURCHASE_COMPANY_PROPERTY /*采购单位性质 采购单位性质值列表VE0194*/,
       A.ADDR_PROVINCE /*联系地址-省份*/,
       A.ADDR_CITY /*联系地址-城市*/,
       A.ADDR_COUNTY /*联系地址-区县*/,
       A.ADDR_STREET /*联系地址-街道*/,
       A.LINK_MAN /*联系人 联系人姓名*/,
       A.LINK_MAN_DEPT /*部门*/,
       A.LINK_MAN_STATION /*职务*/,
       A.LINK_TEL /*联系电话 办公电话*/,
       A.LINK_MOBILE /*手机号*/,
       A.USE_COMPANY_NAME /*使用单位名称*/,
       A.USE_COMPANY_PROPERTY /*使用单位性质 使用单位性质值列表VE0194*/,
       A.IS_OPEN_TENDER /*是否公开招标 是否公开招标：0不是1是*/,
       A.USE_PROPERTY /*使用性质*/,
       A.IS_SUB_NET_SALE /*是否二网销售 是否二网销售：0不是1是*/,
       A.IS_ATTEND_TENDER /*是否陪标 是否陪标：0不是1是*/,
       A.RELATION_DLR /*相关专营店 相关专营店,专营店ID1，专营店ID2*/,
       A.RELATION_DLR_ATTENTION /*相关专营店配合*/,
       A.MOST_PRE_AMOUNT /*相关专营店最大优惠额度*/,
       A.COMPETE_CAR_INFO /*竞品车数据 竞品车数据：品牌1,车型1;品牌2,车型2*/,
       A.REMARK /*备注*/,
       A.IS_ENABLE /*是否可用*/,
       A.UPDATE_CONTROL_ID /*并发控制字段*/,
       P.BC_APPLY_STATUS POLICY_BC_APPLY_STATUS,
       V.BC_APPLY_STATUS VIN_BC_APPLY_STATUS,
       V.BC_SQUARE_STATUS VIN_BC_SQUARE_STATUS,
       S.BC_APPLY_STATUS SQUARE_BC_APPLY_STATUS,
       S.BC_SQUARE_STATUS SQUARE_BC_SQUARE_STATUS
  FROM T_VE_BU_BC_AUTHORIZATION A /*大客户授权表*/, V_CYVATRA_DLR_ORG_VE B /*专营店表*/,
       T_VE_BU_BC_DLR_POLICY P, T_VE_BU_BC_VIN_LIST V, T_VE_BU_BC_DATA_SQUARE S
 WHERE A.DLR_ID = B.DLR_ID AND A.AUTHORIZATION_CODE=P.AUTHORIZATION_CODE(+)
 AND A.AUTHORIZATION_CODE=V.AUTHORIZATION_CODE(+)
 AND A.AUTHORIZATION_CODE=S.AUTHORIZATION_CODE(+)
   AND A.IS_ENABLE = '1' AND A.AUTHORIZATION_CODE IS NOT NULL ");
            // The IS_ENABLE key filters on the validity window alone, '1' inside it and '0'
            // outside, and never yields '3'. The row's own IS_ENABLE column is already fixed to
            // '1' in the base text, so deleted rows can't be reached through this key.
            parser.Sql("IS_ENABLE", " AND CASE WHEN (A.AUTHORIZATION_STATUS='1' AND A.AUTHORIZATION_BEGIN_DATE<SYSDATE AND A.AUTHORIZATION_END_DATE> SYSDATE) THEN '1' ELSE '0' END =@IS_ENABLE");
            // This repeats the AB status expression word for word, because a SELECT alias can't be
            // used in the WHERE of the same query level. A change to the status rule has to be
            // made here, in the SELECT and in the IS_ENABLE filter alike.
            parser.Sql("AUTHORIZATION_STATUS", " AND (case when A.AUTHORIZATION_STATUS='1' and a.authorization_begin_date<sysdate and a.authorization_end_date >sysdate then '1' when a.bc_apply_status in ('1','2') then '3' else '0' end)=@AUTHORIZATION_STATUS");
            parser.Sql("BC_APPLY_STATUS", "   AND A.BC_APPLY_STATUS = @BC_APPLY_STATUS");
            parser.Sql("PURCHASE_COMPANY_NAME", "   AND A.PURCHASE_COMPANY_NAME = @PURCHASE_COMPANY_NAME");
            parser.Sql("USE_COMPANY_NAME", "   AND A.USE_COMPANY_NAME = @USE_COMPANY_NAME");
            parser.Sql("AUTHORIZATION_CODE", "   AND A.AUTHORIZATION_CODE = @AUTHORIZATION_CODE");
            // Both apply-date bounds are parsed with the 'yyyy/MM/dd' mask, so callers must send
            // dates in that shape; the two bounds can be given separately.
            parser.Sql("APPLY_START_DATE", "   AND A.APPLY_DATE >= to_date(@APPLY_START_DATE, 'yyyy/MM/dd')");
            parser.Sql("APPLY_END_DATE", "   AND A.APPLY_DATE <= to_date(@APPLY_END_DATE, 'yyyy/MM/dd')");
            // Dealer scoping takes one of three paths: an explicit DLR_ID list, no dealer limit
            // when QUERY is "1", or otherwise the dealers attached to USER_ID.
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                // QuoteIdList turns "12, 34" into "'12','34'" before
                // StringHelper.GetQueryConditionUseOr builds the condition on A.DLR_ID from it.
                parser.Sql(StringHelper.GetQueryConditionUseOr(QuoteIdList(dicParam["DLR_ID"].ToString()), "A.DLR_ID", 600));
            }
            else
            {
                // 查询明细不按用户限定查询权限               
                if (dicParam.SafeGet("QUERY") == "1")
                {
                }
                else
                {
                    // This branch reads dicParam["USER_ID"] through the indexer, so that key has
                    // to be present whenever neither DLR_ID nor QUERY "1" is supplied.
                    DCommonRule dcr = new DCommonRule();
                    IDictionary<string, string> dicDLR = new Dictionary<string, string>();
                    dicDLR["USER_ID"] = dicParam["USER_ID"];
                    string userDealer = dcr.QueryUserDealer(dicDLR);
                    // The comma list from QueryUserDealer is quoted by replacing each comma with
                    // ',' and wrapping the whole in quotes, so "101,102" becomes "'101','102'".
                    // Unlike QuoteIdList, the items are not trimmed.
                    parser.Sql(StringHelper.GetQueryConditionUseOr("'" + userDealer.Replace(",", "','") + "'", "A.DLR_ID", 600));
                }
            }
            // This matches the owning dealer, or any row whose comma separated RELATION_DLR list
            // holds the ID as a whole item.
            parser.Sql("QUERY_DLR_ID", " AND (A.DLR_ID=@QUERY_DLR_ID OR instr(',' || a.relation_dlr || ',', ',' || @QUERY_DLR_ID || ',')>0)");

            parser.Sql("IS_ATTEND_TENDER", " AND A.IS_ATTEND_TENDER=@IS_ATTEND_TENDER");
            // NVL turns a missing policy row into 'NA', so passing 'NA' for POLICY_BC_APPLY_STATUS
            // selects authorizations that have no policy row at all. The VIN and square filters
            // below follow the same pattern.
            parser.Sql("POLICY_BC_APPLY_STATUS", " AND NVL(P.BC_APPLY_STATUS,'NA')=@POLICY_BC_APPLY_STATUS");
            parser.Sql("VIN_BC_APPLY_STATUS", " AND NVL(V.BC_APPLY_STATUS,'NA') = @VIN_BC_APPLY_STATUS");
            parser.Sql("SQUARE_BC_APPLY_STATUS", " AND NVL(S.BC_APPLY_STATUS,'NA')= @SQUARE_BC_APPLY_STATUS");
            // The condition key is SQUARE_BC_SQUARE_STATUS, and the bound parameter takes its
            // value from that same dictionary key.
            parser.Sql("SQUARE_BC_SQUARE_STATUS", " AND NVL(S.BC_SQUARE_STATUS,'NA')=@SQUARE_BC_SQUARE_STATUS");
            // ORDER BY sits inside AB, so any new filter has to be appended before this line;
            // appended after it, the filter would land behind the ORDER BY.
            parser.Sql(" ORDER BY A.CREATED_DATE DESC");
            // These joins only fill in display names for lookup codes, staff and the customer. The
            // EMP and EMP2 joins produce no selected column, and user names come from
            // f_cyvatra_get_empname_by_userid instead.
            parser.Sql(@")  AB
                        LEFT JOIN (SELECT AC.LOGIN_ID, EMP.EMP_NAME
                                       FROM T_MDM_ORG_ACCOUNT AC
                                       JOIN T_MDM_ORG_EMPLOYEE EMP ON AC.EMP_ID = EMP.EMP_ID WHERE EMP.IS_ENABLE='1') EMP
                        ON AB.Apply_User = emp.LOGIN_ID
                        LEFT JOIN  T_MDM_ORG_EMPLOYEE EMP2
                        ON AB.AUDIT_USER = EMP2.EMP_ID
                        LEFT JOIN t_Cyvatra_Lookup_Value LOOKUP
                        ON AB.PURCHASE_COMPANY_PROPERTY = LOOKUP.LOOKUP_VALUE_CODE
                        AND LOOKUP.LOOKUP_TYPE_CODE='VE0194'
                        LEFT JOIN t_Cyvatra_Lookup_Value LOOKUP2
                        ON AB.USE_COMPANY_PROPERTY = LOOKUP2.LOOKUP_VALUE_CODE
                        AND LOOKUP2.LOOKUP_TYPE_CODE='VE0194'
                        LEFT JOIN t_Cyvatra_Lookup_Value STATUS_LIST
                        ON AB.BC_APPLY_STATUS = STATUS_LIST.LOOKUP_VALUE_CODE
                        AND STATUS_LIST.LOOKUP_TYPE_CODE='VE0197'
LEFT JOIN (SELECT I.INTENT_CUST_NO, C.CUST_NAME FROM T_MDM_DLR_CUST_INTENT I JOIN T_MDM_DLR_CUST_INFO C ON C.DLR_CUST_NO=I.DLR_CUST_NO) CUST ON CUST.INTENT_CUST_NO=AB.INTENT_CUST_ID");

            // The assembled text and the whole dicParam go to QueryPage, and its dictionary result
            // is returned unchanged.
            return parser.QueryPage(dicParam);
        }

        /// <summary>
        /// 新增大客户授权申请
        /// </summary>
        /// <param name="tran">数据库连接</param>
        /// <param name="dicParam">参数（大客户授权对象）</param>
        /// <returns>是否成功</returns>
        public int AddAuthorizationApply(DbTransaction tran, IDictionary<string, string> dicParam) 
        {
            // Only the transaction, the dictionary and these five keys are checked before the
            // insert runs, each with its own exception message.
            if (tran == null) throw new DataAccessException("数据库事务不能为空");
            if (dicParam == null) throw new DataAccessException("参数dicParameter不能为空");

            if (!dicParam.ContainsKey("AUTHORIZATION_STATUS") || string.IsNullOrEmpty(dicParam["AUTHORIZATION_STATUS"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BigCustomer.AddAuthorizationApply传入大客户授权为空");
            }
            if (!dicParam.ContainsKey("AUTHORIZATION_CODE") || string.IsNullOrEmpty(dicParam["AUTHORIZATION_CODE"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BigCustomer.AddAuthorizationApply传入大客户编码为空");
            }
            if (!dicParam.ContainsKey("BC_APPLY_STATUS") || string.IsNullOrEmpty(dicParam["BC_APPLY_STATUS"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BigCustomer.AddAuthorizationApply传入的参数为空");
            }
            if (!dicParam.ContainsKey("IS_ATTEND_TENDER") || string.IsNullOrEmpty(dicParam["IS_ATTEND_TENDER"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BigCustomer.AddAuthorizationApply传入的参数为空");
            }
            if (!dicParam.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BigCustomer.AddAuthorizationApply传入的用户ID参数为空");
            }

            // CREATOR and MODIFIER both take USER_ID, IS_ENABLE starts at 1, and UPDATE_CONTROL_ID
            // gets a fresh SYS_GUID() that later updates must echo back. APPLY_DATE is parsed with
            // the 'YYYY/MM/DD' mask. The validity dates and audit fields are not written here, so
            // until AuthorizationApply sets the dates, QueryAuthorizationAPPLY derives the new
            // row's status from BC_APPLY_STATUS alone.
            int lRes = SqlQueryParser.Update(@"INSERT INTO  T_VE_BU_BC_AUTHORIZATION A 	/*大客户授权表*/
              (
              	 A.AUTHORIZATION_ID,
              	 A.AUTHORIZATION_CODE,
              	 A.AUTHORIZATION_STATUS,
              	 A.DLR_ID,
              	 A.BC_APPLY_STATUS,
              	 A.APPLY_DATE,
              	 A.APPLY_USER,
              	 A.INTENT_CUST_ID,
              	 A.PURCHASE_COMPANY_NAME,
              	 A.PURCHASE_COMPANY_PROPERTY,
              	 A.ADDR_PROVINCE,
              	 A.ADDR_CITY,
              	 A.ADDR_COUNTY,
              	 A.ADDR_STREET,
              	 A.LINK_MAN,
              	 A.LINK_MAN_DEPT,
              	 A.LINK_MAN_STATION,
              	 A.LINK_TEL,
              	 A.LINK_MOBILE,
              	 A.USE_COMPANY_NAME,
              	 A.USE_COMPANY_PROPERTY,
              	 A.IS_OPEN_TENDER,
              	 A.USE_PROPERTY,
              	 A.IS_SUB_NET_SALE,
              	 A.IS_ATTEND_TENDER,
              	 A.RELATION_DLR,
              	 A.RELATION_DLR_ATTENTION,
              	 A.MOST_PRE_AMOUNT,
              	 A.COMPETE_CAR_INFO,
              	 A.REMARK,
              	 A.CREATOR,
              	 A.CREATED_DATE,
              	 A.MODIFIER,
              	 A.LAST_UPDATED_DATE,
              	 A.IS_ENABLE,
              	 A.UPDATE_CONTROL_ID
              )
              VALUES
              (
              	@AUTHORIZATION_ID,	/*AUTHORIZATION_ID:授权ID*/
              	@AUTHORIZATION_CODE,	/*AUTHORIZATION_CODE:大客户授权编码*/
              	@AUTHORIZATION_STATUS,	/*AUTHORIZATION_STATUS:大客户授权状态 大客户授权状态:0 无效  1有效（有效还需要判断截止日期）*/
              	@DLR_ID,	/*DLR_ID:专营店ID*/
              	@BC_APPLY_STATUS,	/*BC_APPLY_STATUS:大客户申请状态 大客户申请状态（无复核）值列表VE0197*/
              	TO_DATE(@APPLY_DATE,'YYYY/MM/DD'),	/*APPLY_DATE:申请时间*/
              	@APPLY_USER,	/*APPLY_USER:申请者*/
              	@INTENT_CUST_ID,	/*INTENT_CUST_ID:意向客户ID*/
              	@PURCHASE_COMPANY_NAME,	/*PURCHASE_COMPANY_NAME:采购单位名称*/
              	@PURCHASE_COMPANY_PROPERTY,	/*PURCHASE_COMPANY_PROPERTY:采购单位性质 采购单位性质值列表VE0194*/
              	@ADDR_PROVINCE,	/*ADDR_PROVINCE:联系地址-省份*/
              	@ADDR_CITY,	/*ADDR_CITY:联系地址-城市*/
              	@ADDR_COUNTY,	/*ADDR_COUNTY:联系地址-区县*/
              	@ADDR_STREET,	/*ADDR_STREET:联系地址-街道*/
              	@LINK_MAN,	/*LINK_MAN:联系人 联系人姓名*/
              	@LINK_MAN_DEPT,	/*LINK_MAN_DEPT:部门*/
              	@LINK_MAN_STATION,	/*LINK_MAN_STATION:职务*/
              	@LINK_TEL,	/*LINK_TEL:联系电话 办公电话*/
              	@LINK_MOBILE,	/*LINK_MOBILE:手机号*/
              	@USE_COMPANY_NAME,	/*USE_COMPANY_NAME:使用单位名称*/
              	@USE_COMPANY_PROPERTY,	/*USE_COMPANY_PROPERTY:使用单位性质 使用单位性质值列表VE0194*/
              	@IS_OPEN_TENDER,	/*IS_OPEN_TENDER:是否公开招标 是否公开招标：0不是1是*/
              	@USE_PROPERTY,	/*USE_PROPERTY:使用性质*/
              	@IS_SUB_NET_SALE,	/*IS_SUB_NET_SALE:是否二网销售 是否二网销售：0不是1是*/
              	@IS_ATTEND_TENDER,	/*IS_ATTEND_TENDER:是否陪标 是否陪标：0不是1是*/
              	@RELATION_DLR,	/*RELATION_DLR:相关专营店 相关专营店,专营店ID1，专营店ID2*/
              	@RELATION_DLR_ATTENTION,	/*RELATION_DLR_ATTENTION:相关专营店配合*/
              	@MOST_PRE_AMOUNT,	/*MOST_PRE_AMOUNT:相关专营店最大优惠额度*/
              	@COMPETE_CAR_INFO,	/*COMPETE_CAR_INFO:竞品车数据 竞品车数据：品牌1,车型1;品牌2,车型2*/
              	@REMARK,	/*REMARK:备注*/
              	@USER_ID,	/*CREATOR:创建人*/
              	SYSDATE,	/*CREATED_DATE:创建时间*/
              	@USER_ID,	/*MODIFIER:最后更新人员*/
              	SYSDATE,	/*LAST_UPDATED_DATE:最后更新时间*/
              	1,	/*IS_ENABLE:是否可用*/
              	SYS_GUID()	/*UPDATE_CONTROL_ID:并发控制字段*/
              )", dicParam, tran, new string[] { "AUTHORIZATION_ID", "AUTHORIZATION_CODE", "AUTHORIZATION_STATUS", "DLR_ID",
                  "BC_APPLY_STATUS", "APPLY_DATE", "APPLY_USER", "INTENT_CUST_ID", "PURCHASE_COMPANY_NAME", "PURCHASE_COMPANY_PROPERTY",
                  "ADDR_PROVINCE", "ADDR_CITY", "ADDR_COUNTY", "ADDR_STREET", "LINK_MAN", "LINK_MAN_DEPT", "LINK_MAN_STATION",
                  "LINK_TEL", "LINK_MOBILE", "USE_COMPANY_NAME", "USE_COMPANY_PROPERTY", "IS_OPEN_TENDER", "USE_PROPERTY",
                  "IS_SUB_NET_SALE", "IS_ATTEND_TENDER", "RELATION_DLR", "RELATION_DLR_ATTENTION", "MOST_PRE_AMOUNT",
                  "COMPETE_CAR_INFO", "REMARK", "USER_ID" });

            // An insert that affects no row is reported as ConcurrencyException. On success the
            // method returns 1, not the row count.
            if (!(lRes > 0))
            {
                throw new ConcurrencyException("新增大客户失败！");
            }

            return 1;
        }

        /// <summary>
        /// 查询意向客户信息
        /// </summary>
        /// <param name="dicParam">参数（意向客户代码）</param>
        /// <returns>结果</returns>
        public System.Data.DataTable QueryIntentCustInfo(IDictionary<string, string> dicParam) 
        {
            SqlQueryParser parser = new SqlQueryParser();
            // The address columns fall back one at a time: a NULL in T_MDM_DLR_CUST_INFO is
            // replaced by the matching column of the customer's ADDR row, so province and street
            // can come from different sources. ROW_NUMBER with the filter R = 1 keeps one enabled
            // address per DLR_CUST_NO, so that join adds at most one row per customer. The inner
            // JOIN to CUST_INFO drops intents that have no customer record.
            parser.Sql(@"SELECT CI.DLR_CUST_NO,
                               CO.COMP_KIND_CODE,
                               CO.PRINCIPAL_NAME,
                               CI.CUST_NAME,
                               CO.PRINCIPAL_PHONE,
                               CO.PRINCIPAL_DEPT,
                               C.IS_ENABLE,
                               C.INTENT_LEVEL,
                               NVL(CI.ADDR_PROVINCE, ADDR.ADDR_PROVINCE) ADDR_PROVINCE,
                               NVL(CI.ADDR_CITY, ADDR.ADDR_CITY) ADDR_CITY,
                               NVL(CI.ADDR_COUNTY, ADDR.ADDR_COUNTY) ADDR_COUNTY,
                               NVL(CI.ADDR_STREET, ADDR.ADDR_STREET) ADDR_STREET
                          FROM T_MDM_DLR_CUST_INTENT C
                          JOIN T_MDM_DLR_CUST_INFO CI ON C.DLR_CUST_NO = CI.DLR_CUST_NO
                          LEFT JOIN T_MDM_DLR_CUST_COMP CO ON CO.DLR_CUST_NO = C.DLR_CUST_NO
                          LEFT JOIN (
                        SELECT DLR_CUST_NO, ADDR_PROVINCE, ADDR_CITY, ADDR_COUNTY, ADDR_STREET
                          FROM (SELECT A.DLR_CUST_NO,
                                       A.ADDR_PROVINCE,
                                       A.ADDR_CITY,
                                       A.ADDR_COUNTY,
                                       A.ADDR_STREET,
                                       ROW_NUMBER() OVER(PARTITION BY A.DLR_CUST_NO ORDER BY A.DLR_CUST_NO) R
                                  FROM T_MDM_DLR_CUST_ADDR A
                                  WHERE 1=1 AND A.IS_ENABLE='1') T
                         WHERE T.R = 1
                        ) ADDR ON ADDR.DLR_CUST_NO=C.DLR_CUST_NO
                        WHERE 1=1
                        ");
            // The base text ends in WHERE 1=1, which lets this fragment start with AND.
            parser.Sql("DLR_CUST_NO", "AND C.DLR_CUST_NO=@DLR_CUST_NO");

            return parser.Query(dicParam);

        }

        /// <summary>
        /// 更新大客户授权
        /// </summary>
        /// <param name="tran">数据库连接</param>
        /// <param name="dicParam">参数（大客户授权对象）</param>
        /// <returns></returns>
        public string UpdateAuthorizationApply(DbTransaction tran, IDictionary<string, string> dicParam) 
        {
            // Both checks run before any SQL is sent. The WHERE clause itself matches on
            // AUTHORIZATION_ID and UPDATE_CONTROL_ID.
            if (tran == null) throw new DataAccessException("数据库事务不能为空");
            if (dicParam == null) throw new DataAccessException("参数dicParameter不能为空");

            if (!dicParam.ContainsKey("AUTHORIZATION_CODE") || string.IsNullOrEmpty(dicParam["AUTHORIZATION_CODE"]))
            {
                throw new DataAccessException("传入的参数AUTHORIZATION_CODE为空！");
            }

            if (!dicParam.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("传入的参数UPDATE_CONTROL_ID为空！");
            }

            // Every listed column is overwritten from the dictionary, so callers must pass the
            // full record and not only the changed fields. IS_ENABLE is set back to '1', and
            // APPLY_DATE uses the 'YYYY-MM-DD' mask here rather than the insert's 'YYYY/MM/DD'.
            // AUTHORIZATION_CODE is not in the SET list.
            int lRes = SqlQueryParser.Update(@"UPDATE  T_VE_BU_BC_AUTHORIZATION A 	/*大客户授权表*/
              SET  A.AUTHORIZATION_STATUS=@AUTHORIZATION_STATUS,	/*大客户授权状态 大客户授权状态:0 无效  1有效（有效还需要判断截止日期）*/
               A.DLR_ID=@DLR_ID,	/*专营店ID*/
               A.BC_APPLY_STATUS=@BC_APPLY_STATUS,	/*大客户申请状态 大客户申请状态（无复核）值列表VE0197*/
               A.APPLY_DATE=TO_DATE(@APPLY_DATE,'YYYY-MM-DD'),	/*申请时间*/
               A.APPLY_USER=@APPLY_USER,	/*申请者*/
               A.INTENT_CUST_ID=@INTENT_CUST_ID,	/*意向客户ID*/
               A.PURCHASE_COMPANY_NAME=@PURCHASE_COMPANY_NAME,	/*采购单位名称*/
               A.PURCHASE_COMPANY_PROPERTY=@PURCHASE_COMPANY_PROPERTY,	/*采购单位性质 采购单位性质值列表VE0194*/
               A.ADDR_PROVINCE=@ADDR_PROVINCE,	/*联系地址-省份*/
               A.ADDR_CITY=@ADDR_CITY,	/*联系地址-城市*/
               A.ADDR_COUNTY=@ADDR_COUNTY,	/*联系地址-区县*/
               A.ADDR_STREET=@ADDR_STREET,	/*联系地址-街道*/
               A.LINK_MAN=@LINK_MAN,	/*联系人 联系人姓名*/
               A.LINK_MAN_DEPT=@LINK_MAN_DEPT,	/*部门*/
               A.LINK_MAN_STATION=@LINK_MAN_STATION,	/*职务*/
               A.LINK_TEL=@LINK_TEL,	/*联系电话 办公电话*/
               A.LINK_MOBILE=@LINK_MOBILE,	/*手机号*/
               A.USE_COMPANY_NAME=@USE_COMPANY_NAME,	/*使用单位名称*/
               A.USE_COMPANY_PROPERTY=@USE_COMPANY_PROPERTY,	/*使用单位性质 使用单位性质值列表VE0194*/
               A.IS_OPEN_TENDER=@IS_OPEN_TENDER,	/*是否公开招标 是否公开招标：0不是1是*/
               A.USE_PROPERTY=@USE_PROPERTY,	/*使用性质*/
               A.IS_SUB_NET_SALE=@IS_SUB_NET_SALE,	/*是否二网销售 是否二网销售：0不是1是*/
               A.IS_ATTEND_TENDER=@IS_ATTEND_TENDER,	/*是否陪标 是否陪标：0不是1是*/
               A.RELATION_DLR=@RELATION_DLR,	/*相关专营店 相关专营店,专营店ID1，专营店ID2*/
               A.RELATION_DLR_ATTENTION=@RELATION_DLR_ATTENTION,	/*相关专营店配合*/
               A.MOST_PRE_AMOUNT=@MOST_PRE_AMOUNT,	/*相关专营店最大优惠额度*/
               A.COMPETE_CAR_INFO=@COMPETE_CAR_INFO,	/*竞品车数据 竞品车数据：品牌1,车型1;品牌2,车型2*/
               A.REMARK=@REMARK,	/*备注*/
               A.MODIFIER=@USER_ID,	/*最后更新人员*/
               A.LAST_UPDATED_DATE=SYSDATE,	/*最后更新时间*/
               A.IS_ENABLE='1',	/*是否可用*/
               A.UPDATE_CONTROL_ID=SYS_GUID()	/*并发控制字段*/
              WHERE  A.AUTHORIZATION_ID=@AUTHORIZATION_ID	
               AND  A.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID	", dicParam, tran, new string[] { "AUTHORIZATION_STATUS", "DLR_ID",
                  "BC_APPLY_STATUS", "APPLY_DATE", "APPLY_USER", "INTENT_CUST_ID", "PURCHASE_COMPANY_NAME", "PURCHASE_COMPANY_PROPERTY",
                  "ADDR_PROVINCE", "ADDR_CITY", "ADDR_COUNTY", "ADDR_STREET", "LINK_MAN", "LINK_MAN_DEPT", "LINK_MAN_STATION",
                  "LINK_TEL", "LINK_MOBILE", "USE_COMPANY_NAME", "USE_COMPANY_PROPERTY", "IS_OPEN_TENDER", "USE_PROPERTY",
                  "IS_SUB_NET_SALE", "IS_ATTEND_TENDER", "RELATION_DLR", "RELATION_DLR_ATTENTION", "MOST_PRE_AMOUNT",
                  "COMPETE_CAR_INFO", "REMARK", "USER_ID", "AUTHORIZATION_ID", "UPDATE_CONTROL_ID" });

            // 并发数据库操作失败抛出异常
            if (!(lRes > 0))
            {
                // A stale UPDATE_CONTROL_ID matches no row, because every write replaces it with
                // SYS_GUID(), so a second writer holding the old token ends up here.
                throw new ConcurrencyException("更新大客户失败！");
            }

            // Success returns the string "1".
            return "1";
        }

        /// <summary>
        /// 删除大客户申请授权
        /// </summary>
        /// <param name="tran">数据库连接</param>
        /// <param name="dicParameter">参数（大客户授权对象）</param>
        public void DeleteAuthorizationApply(DbTransaction tran, IDictionary<string, string> dicParameter) 
        {
            if (tran == null) throw new DataAccessException("数据库事务不能为空");
            if (dicParameter == null) throw new DataAccessException("参数dicParameter不能为空");

            // This is a soft delete. The flag is written into the caller's own dictionary before
            // binding, so the caller sees IS_ENABLE "0" afterwards. QueryAuthorizationAPPLY then
            // stops listing the row, because it requires A.IS_ENABLE = '1'.
            dicParameter["IS_ENABLE"] = "0";
            int lRes = SqlQueryParser.Update(@"UPDATE  T_VE_BU_BC_AUTHORIZATION A 	/*大客户授权表*/
              SET  A.MODIFIER=@USER_ID,	/*最后更新人员*/
               A.LAST_UPDATED_DATE=SYSDATE,	/*最后更新时间*/
               A.IS_ENABLE=@IS_ENABLE,	/*是否可用*/
               A.UPDATE_CONTROL_ID=SYS_GUID()	/*并发控制字段*/
              WHERE  A.AUTHORIZATION_ID=@AUTHORIZATION_ID	
               AND  A.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID	", dicParameter, tran, new string[] { "USER_ID", "IS_ENABLE", "AUTHORIZATION_ID", "UPDATE_CONTROL_ID" });
            // Zero rows means either an unknown ID or a stale token; both surface as the same
            // ConcurrencyException.
            if (!(lRes > 0))
            {
                throw new ConcurrencyException("删除大客户授权申请失败");
            }
        }


        /// <summary>
        /// 提交大客户授权申请
        /// </summary>
        /// <param name="tran">数据库连接</param>
        /// <param name="dicParameter">数据字典（参数）</param>
        public void SubmitAuthorizationApply(DbTransaction tran, IDictionary<string, string> dicParameter) 
        {
            if (tran == null) throw new DataAccessException("数据库事务不能为空");
            if (dicParameter == null) throw new DataAccessException("参数dicParameter不能为空");

            // Only BC_APPLY_STATUS and the audit columns change, and the new status comes from the
            // caller. Setting '1' or '2' here makes the row show as '3' (待审核) in
            // QueryAuthorizationAPPLY, unless it has stored status '1' and is inside its validity
            // window.
            int lRes = SqlQueryParser.Update(@"UPDATE  T_VE_BU_BC_AUTHORIZATION A 	/*大客户授权表*/
              SET  A.BC_APPLY_STATUS=@BC_APPLY_STATUS,	/*大客户申请状态 大客户申请状态（无复核）值列表VE0197*/
               A.MODIFIER=@USER_ID,	/*最后更新人员*/
               A.LAST_UPDATED_DATE=SYSDATE,	/*最后更新时间*/
               A.UPDATE_CONTROL_ID=SYS_GUID()	/*并发控制字段*/
              WHERE  A.AUTHORIZATION_ID=@AUTHORIZATION_ID	
               AND  A.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID	", dicParameter, tran, new string[] { "BC_APPLY_STATUS", "USER_ID", "AUTHORIZATION_ID", "UPDATE_CONTROL_ID" });

            // 并发数据库操作失败抛出异常
            if (!(lRes == 1))
            {
                // This method requires exactly one affected row, where the other writes accept any
                // positive count.
                throw new ConcurrencyException("大客户授权申请提交审核失败");
            }
        }

        /// <summary>
        /// 授权大客户授权申请
        /// </summary>
        /// <param name="tran">数据库连接</param>
        /// <param name="dicParam">参数（大客户授权对象和邮箱）</param>
        /// <returns>是否成功</returns>
        public int AuthorizationApply(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // MODIFIER fills both AUDIT_USER and MODIFIER, AUDIT_DATE takes the database clock,
            // and both validity dates use the 'YYYY/MM/DD' mask. Together with
            // AUTHORIZATION_STATUS, these dates decide whether QueryAuthorizationAPPLY reports the
            // row as valid: the status must be '1' and begin < now < end must hold, both
            // comparisons strict.
            int lRes = SqlQueryParser.Update(@"UPDATE T_VE_BU_BC_AUTHORIZATION
                 SET AUTHORIZATION_STATUS     = @AUTHORIZATION_STATUS /*大客户授权状态*/,
                     AUTHORIZATION_BEGIN_DATE = TO_DATE(@AUTHORIZATION_BEGIN_DATE,'YYYY/MM/DD') /*授权有效期起始*/,
                     AUTHORIZATION_END_DATE   = TO_DATE(@AUTHORIZATION_END_DATE,'YYYY/MM/DD') /*授权有效期截止*/,
                     BC_APPLY_STATUS          = @BC_APPLY_STATUS /*大客户申请状态*/,
                     AUDIT_DATE               = sysdate /*审核日期*/,
                     AUDIT_USER               = @MODIFIER /*审批者*/,
                     AUDIT_REMARK             = @AUDIT_REMARK /*审批备注*/,
                     MODIFIER                 = @MODIFIER /*最后更新人员*/,
                     LAST_UPDATED_DATE        = SYSTIMESTAMP /*最后更新时间*/,
                     UPDATE_CONTROL_ID        = SYS_GUID() /*并发控制字段*/
               WHERE 1 = 1
                 AND AUTHORIZATION_ID = @AUTHORIZATION_ID /*授权ID*/
                 AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID /*并发控制字段*/", dicParam, tran, new string[] { "AUTHORIZATION_STATUS",
                  "AUTHORIZATION_BEGIN_DATE", "AUTHORIZATION_END_DATE", "BC_APPLY_STATUS", "AUDIT_REMARK", "MODIFIER",
                  "AUTHORIZATION_ID", "UPDATE_CONTROL_ID" });

            // 并发数据库操作失败抛出异常
            if (!(lRes > 0))
            {
                throw new ConcurrencyException();
            }

            // Returns the affected row count, which is at least 1 at this point.
            return lRes;
        }

        /// <summary>
        /// 展期大客户授权
        /// </summary>
        /// <param name="tran">数据库连接</param>
        /// <param name="dicParam">参数（大客户授权对象和邮箱）</param>
        /// <returns>是否成功</returns>
        public int DeferAuthorization(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Adds 30 days to the stored end date, not to today, so an authorization that lapsed
            // long ago can still end in the past. A NULL end date stays NULL, because Oracle date
            // arithmetic with NULL gives NULL. Example: an end date of day N becomes day N + 30,
            // and the begin date is left as it was.
            int lRes = SqlQueryParser.Update(@"UPDATE T_VE_BU_BC_AUTHORIZATION
                 SET AUTHORIZATION_STATUS     = @AUTHORIZATION_STATUS /*大客户授权状态*/,
                     AUTHORIZATION_END_DATE   = (AUTHORIZATION_END_DATE + 30) /*授权有效期截止*/,
                     MODIFIER                 = @MODIFIER /*最后更新人员*/,
                     LAST_UPDATED_DATE        = SYSTIMESTAMP /*最后更新时间*/,
                     UPDATE_CONTROL_ID        = SYS_GUID() /*并发控制字段*/
               WHERE 1 = 1
                 AND AUTHORIZATION_ID = @AUTHORIZATION_ID /*授权ID*/
                 AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID /*并发控制字段*/", dicParam, tran, new string[] { "AUTHORIZATION_STATUS",
                  "MODIFIER", "AUTHORIZATION_ID", "UPDATE_CONTROL_ID" });

            // 并发数据库操作失败抛出异常
            if (!(lRes > 0))
            {
                throw new ConcurrencyException();
            }

            return lRes;
        }

        /// <summary>
        /// 终止大客户授权
        /// </summary>
        /// <param name="tran">数据库连接</param>
        /// <param name="dicParam">参数（大客户授权对象和邮箱）</param>
        /// <returns>是否成功</returns>
        public int EndAuthorization(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Changes only AUTHORIZATION_STATUS and the audit columns and leaves the validity
            // dates in place. The row stops counting as valid in QueryAuthorizationAPPLY only when
            // the new status is anything other than '1'.
            int lRes = SqlQueryParser.Update(@"UPDATE T_VE_BU_BC_AUTHORIZATION
                 SET AUTHORIZATION_STATUS     = @AUTHORIZATION_STATUS /*大客户授权状态*/,
                     MODIFIER                 = @MODIFIER /*最后更新人员*/,
                     LAST_UPDATED_DATE        = SYSTIMESTAMP /*最后更新时间*/,
                     UPDATE_CONTROL_ID        = SYS_GUID() /*并发控制字段*/
               WHERE 1 = 1
                 AND AUTHORIZATION_ID = @AUTHORIZATION_ID /*授权ID*/
                 AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID /*并发控制字段*/", dicParam, tran, new string[] { "AUTHORIZATION_STATUS",
                  "MODIFIER", "AUTHORIZATION_ID", "UPDATE_CONTROL_ID" });

            // 并发数据库操作失败抛出异常
            if (!(lRes > 0))
            {
                throw new ConcurrencyException();
            }

            return lRes;
        }

        /// <summary>
        /// 初始化大客户授权VIN信息
        /// </summary>
        /// <param name="tran">数据库连接</param>
        /// <param name="dicParameter">参数（大客户授权对象）</param>
        /// <returns></returns>
        public System.Data.DataTable InitBCVINInfo(DbTransaction tran, IDictionary<string, string> dicParameter) 
        {
            return new DataTable();

        }

        /// <summary>
        /// 统计大客户授权VIN信息
        /// </summary>
        /// <param name="tran">数据库连接</param>
        /// <param name="dicParameter">参数（大客户授权对象）</param>
        /// <returns></returns>
        public System.Data.DataTable StatBCVINInfo(DbTransaction tran, IDictionary<string, string> dicParameter) 
        {
            return new DataTable();

        }       

        /// <summary>
        /// 查询专营店信息
        /// </summary>
        /// <param name="dicParam">参数</param>
        /// <returns>专营信息</returns>
        public System.Data.DataTable QueryDLRInfo(IDictionary<string, string> dicParam) 
        {
            SqlQueryParser parser = new SqlQueryParser();
            // Returns ID, code, short name and full name from T_MDM_ORG_DLR, narrowed by DLR_ID
            // and limited to enabled rows.
            parser.Sql(@"SELECT DLR_ID, DLR_CODE, DLR_SHORT_NAME, DLR_FULL_NAME
                          FROM T_MDM_ORG_DLR
                        ");
            parser.Sql("DLR_ID", " WHERE DLR_ID = @DLR_ID");
            parser.Sql("   AND IS_ENABLE = '1'");

            return parser.Query(dicParam);
        }

        /// <summary>
        /// 查询竟品车信息
        /// </summary>
        /// <param name="dicParam">参数</param>
        /// <returns>竞品车信息</returns>
        public System.Data.DataTable QueryCompeteCarInfo(IDictionary<string, string> dicParam) 
        {
            SqlQueryParser parser = new SqlQueryParser();
            // The inner joins chain brand to series to type and require IS_ENABLE = '1' at every
            // level. A brand with no enabled series or type therefore returns nothing, and the
            // result holds one row per car type.
            parser.Sql(@"SELECT B.COMP_BRAND_CODE,
                               B.COMP_BRAND_CN,
                               S.COMP_CARSERIES_CODE,
                               S.COMP_CARSERIES_NAME,
                               S.COMP_CARSERIES_ID,
                               T.COMP_CARTYPE_ID,
                               T.COMP_CARTYPE_CODE,
                               T.COMP_CARTYPE_CN
                          FROM T_MDM_COMP_BRAND B
                          JOIN T_MDM_COMP_CAR_SERIES S ON B.COMP_BRAND_CODE = S.COMP_BRAND_CODE
                                                      AND S.IS_ENABLE = '1'
                          JOIN T_MDM_COMP_CAR_TYPE T ON S.COMP_CARSERIES_ID = T.COMP_CARSERIES_ID
                                                    AND T.IS_ENABLE = '1'
                         WHERE B.IS_ENABLE = '1'
                        ");
            // The three keyed filters can be combined; COMP_CARTYPE_ID and COMP_CARTYPE_CODE both
            // narrow the same car-type level.
            parser.Sql("COMP_BRAND_CODE", "   AND B.COMP_BRAND_CODE = @COMP_BRAND_CODE");
            parser.Sql("COMP_CARTYPE_ID", "   AND T.COMP_CARTYPE_ID = @COMP_CARTYPE_ID");
            parser.Sql("COMP_CARTYPE_CODE", "   AND T.COMP_CARTYPE_CODE=@COMP_CARTYPE_CODE");
            return parser.Query(dicParam);
        }


        /// <summary>
        /// Returns only DLR_SHORT_NAME for the dealers in DLR_ID_LIST. That key is read with the
        /// indexer, so it must be present in dicParam. QuoteIdList builds the IN list, so "A, B"
        /// becomes IN ('A','B').
        /// </summary>
        public System.Data.DataTable QueryDLRShortNames(IDictionary<string, string> dicParam)
        {
            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql(@"SELECT DLR_SHORT_NAME 
                        FROM T_MDM_ORG_DLR 
                        ");
            parser.Sql("WHERE DLR_ID IN (" + QuoteIdList(dicParam["DLR_ID_LIST"]) + ")");
            return parser.Query(dicParam);
        }

        /// <summary>
        /// 将逗号分隔的ID列表转为带引号的SQL值列表
        /// </summary>
        /// <param name="idList">ID列表</param>
        /// <returns>SQL值列表</returns>
        private static string QuoteIdList(string idList)
        {
            // A null list is treated as empty. Split then yields one empty item, so the result is
            // '' rather than an empty string; a trailing comma likewise adds a '' item.
            string[] ids = (idList ?? string.Empty).Split(',');
            for (int i = 0; i < ids.Length; i++)
            {
                // Each item is trimmed of spaces, then of surrounding single quotes, then has any
                // inner quote doubled before it is wrapped in quotes. For example, " 12 ", "'34'"
                // and "O'K" become '12', '34' and 'O''K'.
                ids[i] = "'" + ids[i].Trim().Trim('\'').Replace("'", "''") + "'";
            }
            // The items are joined with a bare comma, ready to be placed inside an IN list or
            // passed to the OR-condition helper.
            return string.Join(",", ids);
        }
    }
}
