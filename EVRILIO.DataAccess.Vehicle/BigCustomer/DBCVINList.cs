/*
 * Reads and writes VIN lists in a big-customer settlement flow: a header row in
 * T_VE_BU_BC_VIN_LIST, its detail rows in T_VE_BU_BC_VIN_LIST_D, and a lookup of sale order lines
 * for building those details. Every method takes a string dictionary whose keys match the @ names
 * in its SQL, and most run inside a caller-supplied transaction. Writes go through
 * SqlQueryParser.Update, and each one throws ConcurrencyException when no row is affected. Updates
 * use UPDATE_CONTROL_ID as an optimistic lock: a row changes only when the caller sends the token
 * it last read, and the statement then replaces the token with SYS_GUID(). Deletes only set
 * IS_ENABLE to '0', and the queries skip such rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using EVRILIO.Tools;
using System.Data.Common;

namespace EVRILIO.DataAccess.Vehicle.BigCustomer
{
    /// <summary>
    /// Stateless apart from its helper fields, so one instance can serve many calls; each method
    /// builds its own SqlQueryParser or calls the static Update.
    /// </summary>
    public class DBCVINList
    {
        private readonly string SQLPATH = "CYVATRA/整车管理/大客户结算/VIN清单/";
        /// <summary>
        /// 获取VIN清单信息记录集合
        /// </summary>
        public DataTable QueryVINListApply(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            //获取VIN清单信息记录集合
            SqlQueryParser parser = new SqlQueryParser();
            // Inner joins drop any list whose dealer or authorization row is missing. The PUR
            // subquery is also an inner join, so a list shows up only if its authorization code
            // has at least one enabled purchase record of bill type '2' linked through an enabled
            // dealer policy. The three US joins turn the apply, audit and settlement login IDs
            // into employee names, and stay null when no enabled employee matches. VIN_NUM counts
            // only enabled detail rows.
            parser.Sql("SELECT VL.VIN_LIST_ID, /*VIN清单ID*/\r\n                               VL.AUTHORIZATION_CODE, /*大客户授权编码*/\r\n                               VL.BC_APPLY_STATUS, /*大客户申请状态*/\r\n                               VL.DLR_ID, /*专营店ID*/\r\nDLR.DLR_SHORT_NAME,\r\n                               VL.APPLY_DATE, /*申请时间*/\r\n                               VL.APPLY_USER, /*申请者*/\r\n       US1.EMP_NAME APPLY_USER_NAME,\r\n                               VL.AUDIT_DATE, /*审核日期*/\r\n                               VL.AUDIT_USER, /*审批者*/\r\nUS2.EMP_NAME AUDIT_USER_NAME,\r\n                               VL.AUDIT_REMARK, /*审批备注*/\r\n                               VL.BC_SQUARE_STATUS, /*大客户结算状态*/\r\n                               VL.BC_SQUARE_DATE, /*大客户结算日期*/\r\n                               VL.BC_SQUARE_USER, /*大客户结算人*/\r\nUS3.EMP_NAME BC_SQUARE_USER_NAME,\r\n                               VL.BC_SQUARE_REMARK, /*大客户结算备注*/\r\n                               VL.UPDATE_CONTROL_ID, /*并发控制字段*/\r\n                               A.AUTHORIZATION_ID, /*授权ID*/\r\n                               A.AUTHORIZATION_STATUS, /*大客户授权状态*/\r\n                               A.AUTHORIZATION_BEGIN_DATE, /*授权有效期起始*/\r\n                               A.AUTHORIZATION_END_DATE, /*授权有效期截止*/\r\n                               A.BC_APPLY_STATUS, /*大客户申请状态*/\r\n                               A.INTENT_CUST_ID, /*意向客户ID*/\r\n                               A.PURCHASE_COMPANY_NAME, /*采购单位名称*/\r\n                               A.PURCHASE_COMPANY_PROPERTY, /*采购单位性质*/\r\n                               A.ADDR_PROVINCE, /*联系地址-省份*/\r\n                               A.ADDR_CITY, /*联系地址-城市*/\r\n                               A.ADDR_COUNTY, /*联系地址-区县*/\r\n                               A.ADDR_STREET, /*联系地址-街道*/\r\n                               A.LINK_MAN, /*联系人*/\r\n                               A.LINK_MAN_DEPT, /*部门*/\r\n                               A.LINK_MAN_STATION, /*职务*/\r\n                               A.LINK_TEL, /*联系电话*/\r\n                               A.LINK_MOBILE, /*手机号*/\r\n                               A.USE_COMPANY_NAME, /*使用单位名称*/\r\n                               A.USE_COMPANY_PROPERTY, /*使用单位性质*/\r\n                               A.IS_OPEN_TENDER, /*是否公开招标*/\r\n                               A.USE_PROPERTY, /*使用性质*/\r\n                               A.IS_SUB_NET_SALE, /*是否二网销售*/\r\n                               A.IS_ATTEND_TENDER, /*是否陪标*/\r\n                               A.RELATION_DLR, /*相关专营店*/\r\n                               A.RELATION_DLR_ATTENTION, /*相关专营店配合*/\r\n                               A.MOST_PRE_AMOUNT, /*相关专营店最大优惠额度*/\r\n                               A.COMPETE_CAR_INFO, /*竞品车数据*/\r\n                               A.REMARK /*备注*/,\r\nTC.VIN_NUM,\r\nTO_CHAR(PUR.PUR_QTY) PUR_QTY\r\n                          FROM T_VE_BU_BC_VIN_LIST VL\r\nJOIN T_MDM_ORG_DLR DLR ON DLR.DLR_ID=VL.DLR_ID\r\n                          JOIN T_VE_BU_BC_AUTHORIZATION A ON A.AUTHORIZATION_CODE = VL.AUTHORIZATION_CODE\r\nJOIN (SELECT V.AUTHORIZATION_CODE, sum(nvl(PUR.PUR_QTY,0)) PUR_QTY\r\nFROM T_VE_BU_BC_VIN_LIST V\r\nJOIN T_VE_BU_BC_DLR_POLICY P ON P.AUTHORIZATION_CODE=V.AUTHORIZATION_CODE\r\nJOIN T_VE_BU_BC_PURCHASE_INFO PUR ON PUR.RELAT_BC_BILL_ID=P.DLR_POLICY_ID\r\nWHERE 1=1\r\nAND P.IS_ENABLE='1'\r\nAND V.IS_ENABLE='1'\r\nAND PUR.IS_ENABLE='1' \r\nAND PUR.RELATE_BC_BILL_TYPE='2' group by v.authorization_code) PUR ON PUR.AUTHORIZATION_CODE= VL.AUTHORIZATION_CODE\r\nLEFT JOIN (SELECT AC.LOGIN_ID, EMP.EMP_NAME FROM T_MDM_ORG_ACCOUNT AC JOIN T_MDM_ORG_EMPLOYEE EMP ON AC.EMP_ID = EMP.EMP_ID WHERE EMP.IS_ENABLE='1') US1 ON US1.LOGIN_ID = VL.APPLY_USER\r\nLEFT JOIN (SELECT AC.LOGIN_ID, EMP.EMP_NAME FROM T_MDM_ORG_ACCOUNT AC JOIN T_MDM_ORG_EMPLOYEE EMP ON AC.EMP_ID = EMP.EMP_ID WHERE EMP.IS_ENABLE='1') US2 ON US2.LOGIN_ID = VL.AUDIT_USER\r\nLEFT JOIN (SELECT AC.LOGIN_ID, EMP.EMP_NAME FROM T_MDM_ORG_ACCOUNT AC JOIN T_MDM_ORG_EMPLOYEE EMP ON AC.EMP_ID = EMP.EMP_ID WHERE EMP.IS_ENABLE='1') US3 ON US3.LOGIN_ID = VL.BC_SQUARE_USER\r\nLEFT JOIN (SELECT T.VIN_LIST_ID, COUNT(T1.VIN_LIST_D_ID) VIN_NUM FROM T_VE_BU_BC_VIN_LIST T JOIN T_VE_BU_BC_VIN_LIST_D T1 ON T.VIN_LIST_ID=T1.VIN_LIST_ID AND T1.IS_ENABLE='1' GROUP BY T.VIN_LIST_ID) TC ON TC.VIN_LIST_ID=VL.VIN_LIST_ID\r\n                         WHERE 1=1 AND VL.IS_ENABLE='1'\r\n                        ");
            // An explicit DLR_ID limits the result to the given dealers; without one, or with an
            // empty one, the result falls back to the dealers of the calling user.
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                // Hands the DLR_ID value, the column VL.DLR_ID and a size of 500 to the DBCCommon
                // helper held in the common field, and appends the condition it returns.
                parser.Sql(common.SplitDLRString(dicParam["DLR_ID"], "VL.DLR_ID", 500));
            }
            else
            {
                // Fallback path: asks DCommonRule for the dealers tied to the user, passing it a
                // fresh dictionary that carries only USER_ID.
                EVRILIO.DataAccess.Vehicle.BaseData.DCommonRule cr = new EVRILIO.DataAccess.Vehicle.BaseData.DCommonRule();
                IDictionary<string, string> dictParam = new Dictionary<string, string>();
                // Reads dicParam["USER_ID"] without a key check, so a caller that sends no usable
                // DLR_ID must send USER_ID.
                dictParam["USER_ID"] = dicParam["USER_ID"];
                // The result is used as a comma-separated list of dealer IDs.
                string DlrInfo = cr.QueryUserDealer(dictParam);
                // Turns the list into quoted SQL literals before building the OR condition, e.g.
                // "D1,D2" becomes "'D1','D2'". An empty result becomes "''".
                parser.Sql(StringHelper.GetQueryConditionUseOr("'" + DlrInfo.Replace(",", "','") + "'", "VL.DLR_ID", 600));
            }
            // Each keyed fragment pairs a dicParam key with a clause that binds the parameter of
            // the same name. The status filters act on the VIN list row (VL), not on the
            // authorization row.
            parser.Sql("BC_APPLY_STATUS", "   AND VL.BC_APPLY_STATUS= @BC_APPLY_STATUS");
            parser.Sql("BC_SQUARE_STATUS", "  AND VL.BC_SQUARE_STATUS=@BC_SQUARE_STATUS");
            // Like is used for the two company names, so these keys do a partial match instead of
            // the exact match the Sql form gives.
            parser.Like("PURCHASE_COMPANY_NAME", "   AND A.PURCHASE_COMPANY_NAME LIKE @PURCHASE_COMPANY_NAME");
            parser.Like("USE_COMPANY_NAME", "   AND A.USE_COMPANY_NAME LIKE @USE_COMPANY_NAME");
            parser.Sql("AUTHORIZATION_CODE", "   AND A.AUTHORIZATION_CODE= @AUTHORIZATION_CODE");
            // Both dates must be in YYYY/MM/DD form. The start bound is inclusive from midnight.
            parser.Sql("APPLY_DATE_BEG", "   AND VL.APPLY_DATE >= TO_DATE(@APPLY_DATE_BEG, 'YYYY/MM/DD')");
            // Adding 1 to the end date makes the whole end day count: an end of day D matches
            // times up to, but not including, midnight at the start of day D+1.
            parser.Sql("APPLY_DATE_END", "  AND VL.APPLY_DATE < TO_DATE(@APPLY_DATE_END, 'YYYY/MM/DD')+1");
            // Must stay the last fragment appended, because any filter added after ORDER BY would
            // produce invalid SQL.
            parser.Sql(" ORDER BY VL.CREATED_DATE DESC");
            // Runs with the full dicParam, so every key the fragments name is bound from that
            // dictionary, inside the caller's transaction.
            return parser.Query(dicParam,tran);
        }

        ///<summary>
        ///增加一条【VIN清单】
        ///</summary>
        ///<param name = "dicParam" >查询条件</param>
        public int AddVINListApply(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Inserts a new header with APPLY_DATE set to the database clock. The caller supplies
            // VIN_LIST_ID, and the key array names the dicParam entries bound to the @ parameters.
            // Approval, audit and settlement fields are left for the later update methods.
            int result = SqlQueryParser.Update("INSERT INTO T_VE_BU_BC_VIN_LIST\r\n              (\r\n              VIN_LIST_ID   ,/*VIN清单ID*/\r\n              AUTHORIZATION_CODE   ,/*大客户授权编码*/\r\n              BC_APPLY_STATUS   ,/*大客户申请状态*/\r\n              DLR_ID   ,/*专营店ID*/\r\n              APPLY_DATE   ,/*申请时间*/\r\n              APPLY_USER   ,/*申请者*/\r\n              CREATOR   ,/*创建人*/\r\n              MODIFIER   /*最后更新人员*/\r\n              )\r\n              VALUES\r\n              (\r\n              @VIN_LIST_ID,/*VIN清单ID*/\r\n              @AUTHORIZATION_CODE,/*大客户授权编码*/\r\n              @BC_APPLY_STATUS,/*大客户申请状态*/\r\n              @DLR_ID,/*专营店ID*/\r\n              SYSDATE,/*申请时间*/\r\n              @APPLY_USER,/*申请者*/\r\n              @CREATOR,/*创建人*/\r\n              @MODIFIER/*最后更新人员*/\r\n              )", dicParam, tran, new[]{"VIN_LIST_ID",
"AUTHORIZATION_CODE",
"BC_APPLY_STATUS",
"DLR_ID",
"APPLY_USER",
"CREATOR",
"MODIFIER" });
            // Zero affected rows is reported as ConcurrencyException, the same as a lost update in
            // the methods below, so callers handle one exception type for every failed write.
            if (result <= 0)
            {
                throw new ConcurrencyException();
            }
            return result;
        }
        ///<summary>
        ///修改一条【VIN清单】
        ///</summary>
        ///<param name = "dicParam" >查询条件</param>
        public int UpdateVINListApply_AuthorizationCode(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Moves the list to another authorization code and resets APPLY_DATE to now. The WHERE
            // clause on UPDATE_CONTROL_ID together with SET UPDATE_CONTROL_ID = SYS_GUID() means
            // the token the caller holds stops working after one successful update; the caller
            // must re-query before updating the same row again.
            int result = SqlQueryParser.Update("UPDATE T_VE_BU_BC_VIN_LIST\r\n                 SET AUTHORIZATION_CODE = @AUTHORIZATION_CODE, /*大客户授权编码*/\r\nAPPLY_DATE= SYSDATE,\r\nMODIFIER = @MODIFIER,\r\nLAST_UPDATED_DATE = systimestamp,\r\n                     IS_ENABLE          = @IS_ENABLE, /*是否可用*/\r\n                     UPDATE_CONTROL_ID  = SYS_GUID() /*并发控制字段*/\r\n               WHERE VIN_LIST_ID = @VIN_LIST_ID /*VIN清单ID*/\r\n                 AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID /*并发控制字段*/", dicParam, tran, new[]{"AUTHORIZATION_CODE",
"MODIFIER",
"IS_ENABLE",
"VIN_LIST_ID",
"UPDATE_CONTROL_ID" });
            // A stale or wrong token, or an unknown VIN_LIST_ID, matches no row and ends here, so
            // the caller's transaction can be rolled back.
            if (result <= 0)
            {
                throw new ConcurrencyException();
            }
            return result;
        }

        ///<summary>
        ///修改一条【VIN清单】
        ///</summary>
        ///<param name = "dicParam" >查询条件</param>
        public int UpdateVINListApply_Audit(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Records the audit outcome on the header: status, auditor, remark and the database
            // time as AUDIT_DATE. It also rewrites AUTHORIZATION_CODE and IS_ENABLE, so the caller
            // must send their current values to avoid changing them.
            int result = SqlQueryParser.Update("UPDATE T_VE_BU_BC_VIN_LIST\r\n                 SET AUTHORIZATION_CODE = @AUTHORIZATION_CODE, /*大客户授权编码*/\r\n                     BC_APPLY_STATUS    = @BC_APPLY_STATUS, /*大客户申请状态*/\r\n                     AUDIT_DATE         = SYSDATE, /*审核日期*/\r\n                     AUDIT_USER         = @AUDIT_USER, /*审批者*/\r\n                     AUDIT_REMARK       = @AUDIT_REMARK, /*审批备注*/\r\n                     MODIFIER           = @MODIFIER, /*最后更新人员*/\r\n                     LAST_UPDATED_DATE  = SYSTIMESTAMP, /*最后更新时间*/\r\n                     IS_ENABLE          = @IS_ENABLE, /*是否可用*/\r\n                     UPDATE_CONTROL_ID  = SYS_GUID() /*并发控制字段*/\r\n               WHERE VIN_LIST_ID = @VIN_LIST_ID /*VIN清单ID*/\r\n                 AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID /*并发控制字段*/", dicParam, tran, new[]{"AUTHORIZATION_CODE",
"BC_APPLY_STATUS",
"AUDIT_USER",
"AUDIT_REMARK",
"MODIFIER",
"IS_ENABLE",
"VIN_LIST_ID",
"UPDATE_CONTROL_ID" });
            // Zero rows means the token no longer matches; the audit is not applied.
            if (result <= 0)
            {
                throw new ConcurrencyException();
            }
            return result;
        }

        ///<summary>
        ///修改一条【VIN清单】
        ///</summary>
        ///<param name = "dicParam" >查询条件</param>
        public int UpdateVINList_SQUARE(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Writes the settlement status, user and remark on the header, with BC_SQUARE_DATE set
            // from SYSDATE rather than from dicParam. IS_ENABLE is also overwritten, so the caller
            // must pass its current value.
            int result = SqlQueryParser.Update("UPDATE T_VE_BU_BC_VIN_LIST\r\n                 SET BC_SQUARE_STATUS   = @BC_SQUARE_STATUS, /*大客户结算状态*/\r\n                     BC_SQUARE_DATE     = SYSDATE, /*大客户结算日期*/\r\n                     BC_SQUARE_USER     = @BC_SQUARE_USER, /*大客户结算人*/\r\n                     BC_SQUARE_REMARK   = @BC_SQUARE_REMARK, /*大客户结算备注*/\r\n                     MODIFIER           = @MODIFIER, /*最后更新人员*/\r\n                     LAST_UPDATED_DATE  = SYSTIMESTAMP, /*最后更新时间*/\r\n                     IS_ENABLE          = @IS_ENABLE, /*是否可用*/\r\n                     UPDATE_CONTROL_ID  = SYS_GUID() /*并发控制字段*/\r\n               WHERE VIN_LIST_ID = @VIN_LIST_ID /*VIN清单ID*/\r\n                 AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID /*并发控制字段*/", dicParam, tran, new[]{"AUTHORIZATION_CODE",
"BC_APPLY_STATUS",
"DLR_ID",
"BC_SQUARE_STATUS",
"BC_SQUARE_DATE",
"BC_SQUARE_USER",
"BC_SQUARE_REMARK",
"MODIFIER",
"IS_ENABLE",
"VIN_LIST_ID",
"UPDATE_CONTROL_ID" });
            if (result <= 0)
            {
                throw new ConcurrencyException();
            }
            return result;
        }

        ///<summary>
        ///删除一条【VIN清单】
        ///</summary>
        ///<param name = "dicParam" >查询条件</param>
        public int DeleteVINListApply(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Soft delete: the row stays in the table, but QueryVINListApply filters on
            // VL.IS_ENABLE='1' and QueryVINListDetail joins only enabled headers, so the list and
            // its details drop out of both queries. Detail rows themselves are not changed.
            int result = SqlQueryParser.Update("UPDATE T_VE_BU_BC_VIN_LIST\r\n                 SET IS_ENABLE          = '0', /*是否可用*/\r\n                     UPDATE_CONTROL_ID  = SYS_GUID() /*并发控制字段*/\r\n               WHERE VIN_LIST_ID = @VIN_LIST_ID /*VIN清单ID*/\r\n                 AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID /*并发控制字段*/", dicParam, tran, new[]{"VIN_LIST_ID",
"UPDATE_CONTROL_ID" });
            if (result <= 0)
            {
                throw new ConcurrencyException();
            }
            return result;
        }

        ///<summary>
        ///修改一条【VIN清单】
        ///</summary>
        ///<param name = "dicParam" >查询条件</param>
        public int SubmitVINListApply(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Changes only the apply status and the token; MODIFIER and LAST_UPDATED_DATE keep
            // their old values.
            int result = SqlQueryParser.Update("UPDATE T_VE_BU_BC_VIN_LIST\r\n                 SET BC_APPLY_STATUS = @BC_APPLY_STATUS, UPDATE_CONTROL_ID = SYS_GUID()\r\n               WHERE VIN_LIST_ID = @VIN_LIST_ID\r\n                 AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID", dicParam, tran, new[]{"BC_APPLY_STATUS",
"VIN_LIST_ID",
"UPDATE_CONTROL_ID" });
            if (result <= 0)
            {
                throw new ConcurrencyException();
            }
            return result;
        }






        ///<summary>
        ///修改一条【VIN清单】
        ///</summary>
        ///<param name = "dicParam" >查询条件</param>
        public int UpdateVINSquare(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Targets detail rows by their parent VIN_LIST_ID, not by VIN_LIST_D_ID, and only rows
            // whose own UPDATE_CONTROL_ID equals the token passed in. The result is the number of
            // detail rows changed, and it throws only when none match.
            int result = SqlQueryParser.Update("UPDATE T_VE_BU_BC_VIN_LIST_D\r\n                 SET BC_SQUARE_STATUS  = @BC_SQUARE_STATUS /*大客户结算状态*/,\r\n                     BC_SQUARE_DATE    = SYSDATE /*大客户结算日期*/,\r\n                     BC_SQUARE_USER    = @BC_SQUARE_USER /*大客户结算人*/,\r\n                     BC_SQUARE_REMARK  = @BC_SQUARE_REMARK /*大客户结算备注*/,\r\n                     MODIFIER          = @MODIFIER /*最后更新人员*/,\r\n                     LAST_UPDATED_DATE = SYSDATE /*最后更新时间*/,\r\n                     IS_ENABLE         = @IS_ENABLE /*是否可用*/,\r\n                     UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/\r\n               WHERE 1 = 1\r\n                 AND VIN_LIST_ID = @VIN_LIST_ID /*VIN清单ID*/\r\n                 AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID /*并发控制字段*/", dicParam, tran, new[]{"BC_SQUARE_STATUS",
"BC_SQUARE_USER",
"BC_SQUARE_REMARK",
"MODIFIER",
"IS_ENABLE",
"VIN_LIST_ID",
"UPDATE_CONTROL_ID" });
            // Zero matched detail rows, for example a stale token, raises the same
            // ConcurrencyException as the header updates.
            if (result <= 0)
            {
                throw new ConcurrencyException();
            }
            return result;
        }
        ///<summary>
        ///获取【VIN清单】
        ///</summary>
        ///<param name = "dicParam" >查询条件</param>
        public DataTable QueryVINListDetail(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            //获取VIN清单信息记录集合
            SqlQueryParser parser = new SqlQueryParser();
            // Inner joins keep a detail only if its parent list, its sale order line and its
            // authorization are enabled and its dealer exists. The left joins to car configuration
            // and colors leave those columns null when no enabled row matches. The decode treats a
            // null detail status as '0', so null and '0' both show as 待审核, '1' as 已审核 and '2' as
            // 驳回; any other value gives null.
            parser.Sql("SELECT B.VIN_LIST_D_ID /*VIN清单细则ID*/,\r\n       B.VIN_LIST_ID /*VIN清单ID*/,\r\n       B.AUTHORIZATION_CODE /*大客户授权编码*/,\r\n       B.SALE_ORDER_D_ID /*销售子单ID*/,\r\n       B.DELIVERY_ORDER_ID /*交车单ID*/,\r\n       B.SALE_CONTRACT_CODE /*销售合同号*/,\r\n       B.CAR_ID /*车籍ID*/,\r\n       B.VIN /*VIN码*/,\r\n       B.CAR_CONFIG_ID /*车型配置ID*/,\r\n       B.CAR_COLOR_ID /*车身颜色ID*/,\r\n       B.CAR_INCOLOR_ID /*内饰颜色ID*/,\r\n       B.FACT_PRCIE /*实际销售价*/,\r\n       B.CREATOR /*创建人*/,\r\n       B.CREATED_DATE /*创建时间*/,\r\n       B.MODIFIER /*最后更新人员*/,\r\n       B.LAST_UPDATED_DATE /*最后更新时间*/,\r\n       B.IS_ENABLE /*是否可用*/,\r\n       B.UPDATE_CONTROL_ID /*并发控制字段*/,\r\nb.bc_apply_status,\r\ndecode(nvl(b.bc_apply_status,'0'),'0','待审核','1','已审核','2','驳回') bc_apply_status_cn,\r\n       B.DELIVERY_DATE /*交车日期*/,\r\n       F.AUTHORIZATION_CODE /*大客户授权编码*/,\r\n       F.PURCHASE_COMPANY_NAME /*采购单位名称*/,\r\n       F.LINK_MAN /*联系人*/,\r\n       F.LINK_MAN_DEPT /*部门*/,\r\n       F.LINK_MAN_STATION /*职务*/,\r\n       F.LINK_TEL /*联系电话*/,\r\n       F.LINK_MOBILE,\r\n       F.USE_COMPANY_NAME /*使用单位名称*/,\r\n       C.CAR_CONFIG_CODE,\r\n       C.SMALL_CAR_TYPE_CODE,\r\n       C.CAR_SERIES_CN,\r\n       CL.CAR_COLOR_NAME,\r\n       CIL.CAR_INCOLOR_NAME,\r\n       D.SALE_CONTRACT_CODE,\r\n       D.FACT_PRICE,\r\n       DLR.DLR_SHORT_NAME\r\n  FROM T_VE_BU_BC_VIN_LIST_D B\r\n  JOIN T_VE_BU_BC_VIN_LIST A ON A.VIN_LIST_ID = B.VIN_LIST_ID\r\n                            AND A.IS_ENABLE = '1'\r\n  JOIN T_VE_BU_SALE_ORDER_D D ON B.SALE_ORDER_D_ID = D.SALE_ORDER_D_ID\r\n                             AND D.IS_ENABLE = '1'\r\n  JOIN T_VE_BU_BC_AUTHORIZATION F ON F.AUTHORIZATION_CODE =\r\n                                     A.AUTHORIZATION_CODE\r\n                                 AND F.IS_ENABLE = '1'\r\n  JOIN T_MDM_ORG_DLR DLR ON DLR.DLR_ID = A.DLR_ID\r\n  LEFT JOIN V_VE_BASE_CARTYPECONFIG C ON C.CAR_CONFIG_ID=B.CAR_CONFIG_ID AND C.IS_ENABLE='1'\r\n  LEFT JOIN T_MDM_CAR_COLOR CL ON CL.CAR_COLOR_ID = B.CAR_COLOR_ID AND CL.IS_ENABLE = '1'\r\n  LEFT JOIN T_MDM_CAR_INCOLOR CIL ON CIL.CAR_INCOLOR_ID = B.CAR_INCOLOR_ID AND CIL.IS_ENABLE = '1'\r\n WHERE 1 = 1");
            // The detail row's own enable flag is filtered only through this keyed clause, while
            // the joined tables have their IS_ENABLE checks fixed in the joins.
            parser.Sql("IS_ENABLE", " AND B.IS_ENABLE=@IS_ENABLE");
            // Filtering by VIN_LIST_ID lists the details of one header, and VIN_LIST_D_ID picks a
            // single detail.
            parser.Sql("VIN_LIST_ID", "   AND B.VIN_LIST_ID = @VIN_LIST_ID");
            parser.Sql("AUTHORIZATION_CODE", " AND F.AUTHORIZATION_CODE=@AUTHORIZATION_CODE");
            parser.Sql("BC_APPLY_STATUS", " AND B.BC_APPLY_STATUS=@BC_APPLY_STATUS");
            parser.Sql("VIN_LIST_D_ID", " AND B.VIN_LIST_D_ID=@VIN_LIST_D_ID");
            // Newest details first; this stays after all filters for the same reason as in
            // QueryVINListApply.
            parser.Sql(" ORDER BY B.CREATED_DATE DESC");
            // Runs inside the caller's transaction, so details inserted earlier in that
            // transaction are visible to it.
            return parser.Query(dicParam, tran);
        }

        ///<summary>
        ///增加一条【VIN清单】
        ///</summary>
        ///<param name = "dicParam" >查询条件</param>
        public int AddVINListDetail(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Inserts one detail with BC_APPLY_STATUS fixed to '0', so every new detail starts in
            // the state QueryVINListDetail labels 待审核. DELIVERY_DATE is parsed as yyyy/mm/dd, the
            // format QuerySaleOrderVIN returns it in, so a row from that query can supply it
            // directly. The @FACT_PRICE parameter fills the column named FACT_PRCIE.
            int result = SqlQueryParser.Update("INSERT INTO T_VE_BU_BC_VIN_LIST_D\r\n                (VIN_LIST_D_ID, /*VIN清单细则ID*/\r\n                 VIN_LIST_ID, /*VIN清单ID*/\r\n                 AUTHORIZATION_CODE, /*大客户授权编码*/\r\n                 SALE_ORDER_D_ID, /*销售子单ID*/\r\n                 DELIVERY_ORDER_ID, /*交车单ID*/\r\n                 SALE_CONTRACT_CODE, /*销售合同号*/\r\n                 CAR_ID, /*车籍ID*/\r\n                 VIN, /*VIN码*/\r\n                 CAR_CONFIG_ID, /*车型配置ID*/\r\n                 CAR_COLOR_ID, /*车身颜色ID*/\r\n                 CAR_INCOLOR_ID, /*内饰颜色ID*/\r\n                 FACT_PRCIE, /*实际销售价*/\r\n                 CREATOR, /*创建人*/\r\n                 MODIFIER, /*最后更新人员*/\r\n                 DELIVERY_DATE, /*交车日期*/\r\nBC_APPLY_STATUS)\r\n              VALUES\r\n                (@VIN_LIST_D_ID, /*VIN清单细则ID*/\r\n                 @VIN_LIST_ID, /*VIN清单ID*/\r\n                 @AUTHORIZATION_CODE, /*大客户授权编码*/\r\n                 @SALE_ORDER_D_ID, /*销售子单ID*/\r\n                 @DELIVERY_ORDER_ID, /*交车单ID*/\r\n                 @SALE_CONTRACT_CODE, /*销售合同号*/\r\n                 @CAR_ID, /*车籍ID*/\r\n                 @VIN, /*VIN码*/\r\n                 @CAR_CONFIG_ID, /*车型配置ID*/\r\n                 @CAR_COLOR_ID, /*车身颜色ID*/\r\n                 @CAR_INCOLOR_ID, /*内饰颜色ID*/\r\n                 @FACT_PRICE, /*实际销售价*/\r\n                 @CREATOR, /*创建人*/\r\n                 @MODIFIER, /*最后更新人员*/\r\n                 to_date(@DELIVERY_DATE,'yyyy/mm/dd'), /*交车日期*/\r\n'0')", dicParam, tran, new[]{"VIN_LIST_D_ID",
"VIN_LIST_ID",
"AUTHORIZATION_CODE",
"SALE_ORDER_D_ID",
"DELIVERY_ORDER_ID",
"SALE_CONTRACT_CODE",
"CAR_ID",
"VIN",
"CAR_CONFIG_ID",
"CAR_COLOR_ID",
"CAR_INCOLOR_ID",
"FACT_PRICE",
"CREATOR",
"MODIFIER",
"DELIVERY_DATE" });
            // Zero rows inserted is reported the same way as a failed update.
            if (result <= 0)
            {
                throw new ConcurrencyException();
            }
            return result;
        }
        ///<summary>
        ///修改一条【VIN清单】
        ///</summary>
        ///<param name = "dicParam" >查询条件</param>
        public int AuditVINListDetail(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Audits a single detail by its VIN_LIST_D_ID and token. IS_ENABLE is rewritten from
            // dicParam as well, so it must be sent with its current value.
            int result = SqlQueryParser.Update("UPDATE T_VE_BU_BC_VIN_LIST_D SET\r\n              BC_APPLY_STATUS = @BC_APPLY_STATUS, /*明细审核状态 1审核 0未审核 2驳回*/\r\n              MODIFIER = @MODIFIER/*最后更新人员*/,\r\n              LAST_UPDATED_DATE = SYSTIMESTAMP/*最后更新时间*/,\r\n              IS_ENABLE = @IS_ENABLE/*是否可用*/,\r\n              UPDATE_CONTROL_ID = SYS_GUID()/*并发控制字段*/\r\n              WHERE 1=1\r\n              AND VIN_LIST_D_ID = @VIN_LIST_D_ID/*VIN清单细则ID*/\r\n              AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID/*并发控制字段*/", dicParam, tran, new[]{"BC_APPLY_STATUS",
"MODIFIER",
"IS_ENABLE",
"VIN_LIST_D_ID",
"UPDATE_CONTROL_ID" });
            // A detail changed since it was read matches no row and raises ConcurrencyException.
            if (result <= 0)
            {
                throw new ConcurrencyException();
            }
            return result;
        }

        ///<summary>
        ///删除一条【VIN清单】
        ///</summary>
        ///<param name = "dicParam" >查询条件</param>
        public int DeleteVINListDetail(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Soft-deletes one detail. VIN_NUM in QueryVINListApply counts only enabled details,
            // so that count drops by one, and the row leaves QueryVINListDetail whenever the
            // IS_ENABLE filter is set to '1'.
            int result = SqlQueryParser.Update("UPDATE T_VE_BU_BC_VIN_LIST_D\r\n              SET IS_ENABLE='0',\r\n              UPDATE_CONTROL_ID=SYS_GUID()\r\n              WHERE VIN_LIST_D_ID = @VIN_LIST_D_ID\r\n              AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID", dicParam, tran, new[]{"VIN_LIST_D_ID",
"UPDATE_CONTROL_ID" });
            // Zero matched rows, from a stale token or an unknown id, raises ConcurrencyException.
            if (result <= 0)
            {
                throw new ConcurrencyException();
            }
            return result;
        }
        /// <summary>
        /// 专营店新增大客户VIN清单时查询专营店已开票未组vin清单的销售子单信息
        /// </summary>
        public DataTable QuerySaleOrderVIN(IDictionary<string, string> dicParam)
        {
            //查询开票清单
            SqlQueryParser parser = new SqlQueryParser();
            // Inner joins require an enabled sales consultant, an enabled dealer and an enabled
            // customer record, so sale lines missing any of them are not returned. The delivery
            // order is a left join on both VIN and sale line ID; DELIVERY_DATE is returned as
            // yyyy/mm/dd text, and is null when no delivery matches.
            parser.Sql("SELECT O.SALE_ORDER_ID /*销售单ID*/,\r\n                               O.SALE_ORDER_CODE /*销售单编号*/,\r\n                               O.SALE_TYPE_ID /*销售类型ID*/,\r\n                               O.CUST_INTENT_ID /*意向客户ID*/,\r\n                               O.CA_EMP_ID /*销售顾问ID*/,\r\n                               O.SALE_CHANNELS_ID /*销售渠道ID*/,\r\n                               O.RECOMMEND_CUST_ID /*推荐人客户ID*/,\r\n                               O.RECOMMEND_MEMBER_CODE /*推荐人车主卡号*/,\r\n                               O.BUY_MEMBER_CODE /*购车人车主卡号*/,\r\n                               O.BUY_MODLE_ID /*购买形态ID*/,\r\n                               O.BUY_TYPE_ID /*购买方式ID*/,\r\n                               O.SALE_MODE_ID /*销售方式ID*/,\r\n                               O.BUY_USER_ID /*购买用途ID*/,\r\n                               O.DLR_VIP_STATE /*专营店大客户异店状态*/,\r\n                               O.DLR_VIP_DATE /*专营店大客户异店时间*/,\r\n                               O.IS_TO_PURCHASE /*是否转采购单*/,\r\n                               O.CAR_BRAND_CODE /*品牌编码*/,\r\n                               O.DLR_ID /*专营店ID*/,\r\nO.SALE_ORDER_DATE,\r\n                               OD.SALE_ORDER_D_ID /*销售子单ID*/,\r\n                               OD.CAR_CUST_ID /*车主客户ID*/,\r\n                               OD.SUB_SALE_ORDER_CODE /*销售子订单号*/,\r\n                               OD.CAR_ID /*车籍ID*/,\r\n                               OD.VIN /*VIN码*/,\r\n                               OD.CAR_CONFIG_ID /*车型配置ID*/,\r\n                               OD.CAR_COLOR_ID /*车身颜色ID*/,\r\n                               OD.CAR_INCOLOR_ID /*内饰颜色ID*/,\r\n                               OD.FACT_PRICE /*实际销售价*/,\r\n                               OD.ADVICE_PRICE /*建议销售价*/,\r\n                               OD.PRE_DESPOIST /*预收订金*/,\r\n                               OD.RECEIVED_DESPOIST /*已收订金*/,\r\n                               OD.RECEIVED_AMOUNT /*已收金额*/,\r\n                               OD.LOAN_BANK_CODE /*按揭银行编码*/,\r\n                               OD.LOAN_POUNDAGE /*按揭手续费*/,\r\n                               OD.LOAN_BANK_PAY /*按揭手首付*/,\r\n                               OD.LOAN_AMOUNT /*按揭款*/,\r\n                               OD.SALE_ORDER_STATE /*子订单状态*/,\r\n                               OD.FAVO_APPLY_STATE /*优惠申请状态*/,\r\n                               OD.ABNORMAL_TYPE /*异常类型*/,\r\n                               OD.ABNORMAL_STATE /*异常状态*/,\r\n                               OD.PRE_DELIVER_DATE /*预交车日期*/,\r\n                               OD.SALE_CONTRACT_CODE /*合同编码*/,\r\n                               OD.LINK_ORDER_ID /*关联单据ID*/,\r\n                               OD.DELIVERY_DLR_ID /*交货专营店ID*/,\r\n                               OD.DELIVERY_FAC_HW_CODE /*交车网点仓库PV编码*/,\r\n                               OD.IS_INVOICE /*是否开票*/,\r\n                               OD.REPLACE_CAR_BRAND /*置换车辆品牌*/,\r\n                               OD.REPLACE_CAR_NO /*置换车辆车牌*/,\r\n                               OD.REPLACE_VIN /*置换车辆VIN码*/,\r\n                               OD.REPLACE_CONTRACT_CODE /*置换合同编号*/,\r\n                               OD.CONSIGN_FALG /*发车控制标志*/,\r\n                               OD.ASSIGN_DATE /*配车时间*/,\r\n                               OD.ASSIGN_EMP_NO /*配车人*/,\r\n                               OD.SALE_DLR_ID /*销售专营店ID*/,\r\n                               OD.GATHERING_DATE /*收款日期*/,\r\n                               OD.GATHERING_MAN /*收款人*/,\r\n                               OD.INVOICE_PRICE /*发票金额*/,\r\n                               OD.DLR_POINT_AMOUNT /*DLR积分金额*/,\r\n                               OD.FACTORY_POINT_AMOUNT /*主机厂积分金额*/,\r\n                               OD.CONSUME_CARD_AMOUNT /*会员卡消费金额*/,\r\n                               OD.RECEIVED_LOAN_POUNDAGE /*已收按揭手续费*/,\r\n                               OD.CONTRACT_PRICE, /*合同款*/\r\n                               OD.RECE_CONTRACT_PRICE, /*已收合同款*/\r\nD.DELIVERY_ORDER_ID,\r\nD.DELIVERY_CODE,\r\nto_char(D.DELIVERY_DATE,'yyyy/mm/dd') DELIVERY_DATE,\r\nDLR.DLR_FULL_NAME,\r\nDLR.DLR_SHORT_NAME,\r\n                               EMP.EMP_NAME,\r\n                               A.CAR_CONFIG_CODE,\r\n                               A.CAR_CONFIG_CN,\r\n                               B.CAR_COLOR_NAME,\r\n                               B.CAR_COLOR_CODE,\r\n                               C.CAR_INCOLOR_NAME,\r\n                               C.CAR_INCOLOR_CODE,\r\n                               CU.CUST_NAME,\r\n                               CU.CUST_FULL_NAME,\r\n       CU.PHONE\r\n                          FROM T_VE_BU_SALE_ORDER O\r\n                          JOIN T_VE_BU_SALE_ORDER_D OD ON O.SALE_ORDER_ID = OD.SALE_ORDER_ID\r\n                          JOIN T_MDM_ORG_EMPLOYEE EMP ON EMP.EMP_ID = O.CA_EMP_ID\r\n                                                     AND EMP.IS_ENABLE = '1'\r\nJOIN T_MDM_ORG_DLR DLR ON DLR.DLR_ID= O.DLR_ID AND DLR.IS_ENABLE='1'\r\n                          JOIN T_MDM_DLR_CUST_INFO CU ON CU.DLR_CUST_NO = OD.CAR_CUST_ID\r\n                                                     AND CU.IS_ENABLE = '1'\r\n                          LEFT JOIN T_MDM_VE_CAR_CONFIG A ON A.CAR_CONFIG_ID = OD.CAR_CONFIG_ID\r\n                                                         AND A.IS_ENABLE = '1'\r\n                          LEFT JOIN T_MDM_CAR_COLOR B ON B.CAR_COLOR_ID = OD.CAR_COLOR_ID\r\n                                                     AND B.IS_ENABLE = '1'\r\n                          LEFT JOIN T_MDM_CAR_INCOLOR C ON C.CAR_INCOLOR_ID = OD.CAR_INCOLOR_ID\r\n                                                       AND C.IS_ENABLE = '1'\r\n                          LEFT JOIN T_VE_BU_DELIVERY_ORDER D ON D.VIN = OD.VIN AND D.SALE_ORDER_D_ID= OD.SALE_ORDER_D_ID\r\n                         WHERE 1 = 1\r\n                        ");
            parser.Sql("SALE_ORDER_D_ID", " AND OD.SALE_ORDER_D_ID=@SALE_ORDER_D_ID");
            parser.Sql("DLR_ID", " AND O.DLR_ID=@DLR_ID ");
            // CUST_ID is bound as one parameter inside IN, while BUY_CUST_ID below goes through
            // the OR-condition helper.
            parser.Sql("CUST_ID", "   AND CU.DLR_CUST_NO IN (@CUST_ID)");
            // SafeGet with IsNullOrEmpty skips the filter both when the key is absent and when its
            // value is empty.
            if (!dicParam.SafeGet("BUY_CUST_ID").IsNullOrEmpty())
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["BUY_CUST_ID"], "CU.DLR_CUST_NO", 600));
            parser.Sql("SALE_TYPE_ID", "   AND O.SALE_TYPE_ID IN (@SALE_TYPE_ID)");
            parser.Sql("VIN", "   AND OD.VIN = @VIN");
            parser.Sql("CA_EMP_ID", "   AND O.CA_EMP_ID = @CA_EMP_ID");
            parser.Sql("SALE_ORDER_STATE", "   AND OD.SALE_ORDER_STATE IN (@SALE_ORDER_STATE)");
            // Only the key's presence is checked here, so an empty CAR_BRAND_CODE value is still
            // passed to the OR-condition helper.
            if (dicParam.ContainsKey("CAR_BRAND_CODE"))
            {
                // Uses the same helper and size, 600, as the dealer fallback in QueryVINListApply.
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_BRAND_CODE"], "OD.CAR_BRAND_CODE", 600));
            }
            parser.Sql("SALE_ORDER_CODE", "   AND O.SALE_ORDER_CODE = @SALE_ORDER_CODE");
            parser.Sql("SALE_CONTRACT_CODE", "   AND OD.SALE_CONTRACT_CODE = @SALE_CONTRACT_CODE");
            // Exactly "1" keeps lines that have a delivery date. Any other value, including empty,
            // keeps only lines with no delivery date, which also covers lines with no delivery
            // order at all because of the left join. Without the key, delivery does not filter the
            // result.
            if (dicParam.ContainsKey("IS_DELIVERY"))
            {
                if (dicParam["IS_DELIVERY"] == "1")
                    parser.Sql(" AND D.DELIVERY_DATE IS NOT NULL");
                else
                    parser.Sql(" AND D.DELIVERY_DATE IS NULL");
            }
            // Same rule for vehicle assignment: "1" requires ASSIGN_DATE to be set, and any other
            // present value requires it to be null.
            if (dicParam.ContainsKey("IS_ASSIGN"))
            {
                if (dicParam["IS_ASSIGN"] == "1")
                    parser.Sql(" AND OD.ASSIGN_DATE IS NOT NULL");
                else
                    parser.Sql(" AND OD.ASSIGN_DATE IS NULL");
            }
            // No ORDER BY is appended, so the row order is not fixed.
            return parser.Query(dicParam);
        }
        #region 私有方法定义
        DBCSaleOrderLog dBCSaleOrderLog = new DBCSaleOrderLog();
        /// <summary>
        /// Used only by QueryVINListApply, to build the condition for an explicit DLR_ID.
        /// </summary>
        DBCCommon common = new DBCCommon();
        #endregion
    }
}
