/*
 * Reads and writes big-customer data-square rows in T_VE_BU_BC_DATA_SQUARE and runs two read
 * queries over them. QueryDataSquare lists enabled VIN list details with any data-square row they
 * have, and QuerySquareReport joins VIN, authorization and data-square data into a summary table.
 * The write methods run inside a DbTransaction supplied by the caller. Every UPDATE matches on
 * DATA_SQUARE_ID plus the current UPDATE_CONTROL_ID and then replaces that id with SYS_GUID(), so
 * callers must pass the control id they last read. The SQL relies on Oracle functions such as
 * DECODE, NVL, SYSDATE and SYS_GUID.
 */
using System;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Vehicle.BaseData;
using System.Collections.Generic;

namespace EVRILIO.DataAccess.Vehicle.BigCustomer
{
    /// <summary>
    /// Each instance creates its own helper objects, and each query method starts its own
    /// SqlQueryParser, so no query state carries over between calls.
    /// </summary>
    public class DBCDataSquare
    {
        private readonly string SQLPATH = "CYVATRA/整车管理/大客户结算/大客户资料结算/";

        private DBCSaleOrderLog dBCSaleOrderLog = new DBCSaleOrderLog();

        /// <summary>
        /// Provides SplitDLRString, which builds the dealer restriction for both query methods.
        /// </summary>
        DBCCommon common = new DBCCommon();
        /// <summary>
        /// 查询大客户资料备案
        /// </summary>
        /// <param name="dicParam"></param>
        public IDictionary<string, object> QueryDataSquare(IDictionary<string, string> dicParam)
        {
            // The parser gathers SQL fragments in the order they are added, so the base SELECT
            // must come first and ORDER BY last.
            SqlQueryParser sqlPaser = new SqlQueryParser();
            // VD drives the query, so only enabled VIN details with BC_APPLY_STATUS '1' and an
            // enabled authorization appear. The LEFT JOIN to B keeps details that have no
            // data-square row yet, and their B columns are null. DECODE(NVL(FILE_PATH,'')) relies
            // on Oracle treating '' as null and on DECODE matching null to null: a null path gives
            // '0'/未上传 and any stored path gives '1'/已上传. US1 to US4 map four login ids to enabled
            // employee names and stay null when there is no match.
            sqlPaser.Sql(@"SELECT B.DATA_SQUARE_ID /*资料结算ID*/,
       A.AUTHORIZATION_CODE /*大客户授权编码*/,
       VD.VIN_LIST_D_ID /*VIN清单细则ID*/,
       VD.VIN_LIST_ID /*VIN清单ID*/,
V.UPDATE_CONTROL_ID VD_UPDATE_CONTROL_ID,
       VD.DELIVERY_DATE,
       VD.VIN,
       A.DLR_ID /*专营店ID*/,
       DLR.DLR_SHORT_NAME,
       B.FILE_PATH /*文件路径*/,
       DECODE(NVL(B.FILE_PATH, ''), '', '0', '1') IS_UPLOAD,
DECODE(NVL(B.FILE_PATH, ''), '', '未上传', '已上传') IS_UPLOAD_CN,
       B.BC_APPLY_STATUS /*大客户申请状态 大客户申请状态（有复核）值列表VE0198*/,
       B.APPLY_DATE /*申请时间*/,
       B.APPLY_USER /*申请者*/,
       US1.EMP_NAME APPLY_USER_NAME,
       B.AUDIT_DATE /*审核日期*/,
       B.AUDIT_USER /*审批者*/,
       US2.EMP_NAME AUDIT_USER_NAME,
       B.AUDIT_REMARK /*审批备注*/,
       B.RECHECK_DATE /*复核日期*/,
       B.RECHECK_USER /*复核者 复核人*/,
       US3.EMP_NAME RECHECK_USER_NAME,
       B.RECHECK_REMARK /*复核备注*/,
       B.BC_SQUARE_STATUS /*大客户结算状态 大客户结算状态,0未结算 1已结算*/,
       B.BC_SQUARE_DATE /*大客户结算日期*/,
       B.BC_SQUARE_USER /*大客户结算人*/,
       US4.EMP_NAME BC_SQUARE_USER_NAME,
       B.BC_SQUARE_REMARK /*大客户结算备注*/,
       B.BC_SQUARE_AMOUNT /*大客户结算金额*/,
       B.IS_ENABLE /*是否可用*/,
       B.UPDATE_CONTROL_ID /*并发控制字段*/,
       A.PURCHASE_COMPANY_NAME,
       A.LINK_MAN,
       A.LINK_TEL,
       A.LINK_MOBILE,
       C.CAR_SERIES_CN,
       C.CAR_CONFIG_CODE,
       C.SMALL_CAR_TYPE_CODE,
OD.SALE_ORDER_D_ID,
       OD.FACT_PRICE,
       OD.SALE_CONTRACT_CODE,
       A.USE_COMPANY_NAME,
       CC.CAR_COLOR_NAME,
       CIC.CAR_INCOLOR_NAME
  FROM T_VE_BU_BC_VIN_LIST_D VD
JOIN T_VE_BU_BC_VIN_LIST V ON V.VIN_LIST_ID=VD.VIN_LIST_ID
  JOIN T_VE_BU_BC_AUTHORIZATION A ON A.AUTHORIZATION_CODE =
                                     VD.AUTHORIZATION_CODE
                                 AND A.IS_ENABLE = '1'
  JOIN T_MDM_ORG_DLR DLR ON DLR.DLR_ID = A.DLR_ID
  LEFT JOIN T_VE_BU_BC_DATA_SQUARE B ON VD.VIN_LIST_D_ID = B.VIN_LIST_D_ID
  JOIN V_VE_BASE_CARTYPECONFIG C ON C.CAR_CONFIG_ID = VD.CAR_CONFIG_ID
  LEFT JOIN T_MDM_CAR_COLOR CC ON CC.CAR_COLOR_ID=VD.CAR_COLOR_ID
  LEFT JOIN T_MDM_CAR_INCOLOR CIC ON CIC.CAR_INCOLOR_ID=VD.CAR_INCOLOR_ID
  LEFT JOIN T_VE_BU_SALE_ORDER_D OD ON OD.SALE_ORDER_D_ID =
                                       VD.SALE_ORDER_D_ID
                                   AND OD.IS_ENABLE = '1'
  LEFT JOIN (SELECT AC.LOGIN_ID, EMP.EMP_NAME FROM T_MDM_ORG_ACCOUNT AC JOIN T_MDM_ORG_EMPLOYEE EMP ON AC.EMP_ID = EMP.EMP_ID
              WHERE EMP.IS_ENABLE = '1') US1 ON US1.LOGIN_ID = B.APPLY_USER
  LEFT JOIN (SELECT AC.LOGIN_ID, EMP.EMP_NAME FROM T_MDM_ORG_ACCOUNT AC JOIN T_MDM_ORG_EMPLOYEE EMP ON AC.EMP_ID = EMP.EMP_ID
              WHERE EMP.IS_ENABLE = '1') US2 ON US2.LOGIN_ID = B.AUDIT_USER
  LEFT JOIN (SELECT AC.LOGIN_ID, EMP.EMP_NAME FROM T_MDM_ORG_ACCOUNT AC JOIN T_MDM_ORG_EMPLOYEE EMP ON AC.EMP_ID = EMP.EMP_ID
              WHERE EMP.IS_ENABLE = '1') US3 ON US3.LOGIN_ID = B.RECHECK_USER
  LEFT JOIN (SELECT AC.LOGIN_ID, EMP.EMP_NAME FROM T_MDM_ORG_ACCOUNT AC JOIN T_MDM_ORG_EMPLOYEE EMP ON AC.EMP_ID = EMP.EMP_ID
              WHERE EMP.IS_ENABLE = '1') US4 ON US4.LOGIN_ID = B.BC_SQUARE_USER
 WHERE 1 = 1 AND VD.IS_ENABLE='1' AND VD.BC_APPLY_STATUS='1'");
            //权限过滤
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                // The dealer restriction is built against the V alias, the VIN list, not against A
                // or B.
                sqlPaser.Sql(common.SplitDLRString(dicParam["DLR_ID"], "v.DLR_ID", 500));
            }
            else
            {
                // With no non-empty DLR_ID, the dealers come from the user's data role. dicParam
                // must then contain USER_ID, or the dictionary indexer throws
                // KeyNotFoundException.
                DCommonRule dcCommonRule = new DCommonRule();
                IDictionary<string, string> dicCon = new Dictionary<string, string>();
                dicCon["USER_ID"] = dicParam["USER_ID"];
                string dataRole = dcCommonRule.QueryUserDealer(dicCon);
                // QueryUserDealer's comma list is turned into quoted SQL literals before being
                // applied to v.DLR_ID, for example "D1,D2" becomes "'D1','D2'".
                sqlPaser.Sql(StringHelper.GetQueryConditionUseOr("'" + dataRole.Replace(",", "','") + "'", "v.DLR_ID", 600));
            }
            // Each optional fragment is keyed by the dicParam entry named in its @ placeholder,
            // and all of them must be added before the ORDER BY below. Filters on B columns drop
            // details that have no data-square row, because B.BC_APPLY_STATUS is null there and
            // null never equals a value.
            sqlPaser.Sql("BC_APPLY_STATUS", "   AND B.BC_APPLY_STATUS = @BC_APPLY_STATUS");
            sqlPaser.Sql("AUTHORIZATION_CODE", "   AND A.AUTHORIZATION_CODE = @AUTHORIZATION_CODE");
            sqlPaser.Sql("PURCHASE_COMPANY_NAME", "   AND A.PURCHASE_COMPANY_NAME = @PURCHASE_COMPANY_NAME");
            sqlPaser.Sql("USE_COMPANY_NAME", "   AND A.USE_COMPANY_NAME = @USE_COMPANY_NAME");
            sqlPaser.Sql("APPLY_DATE_BEG", "   AND B.APPLY_DATE >= TO_DATE(@APPLY_DATE_BEG, 'YYYY/MM/DD')");
            // Adding one day to the end date and comparing with < keeps the whole end day: an
            // application at 23:59 on the end date matches, but one at the following midnight does
            // not.
            sqlPaser.Sql("APPLY_DATE_END", "   AND B.APPLY_DATE < TO_DATE(@APPLY_DATE_END, 'YYYY/MM/DD') + 1");
            // This repeats the select-list expression, so IS_UPLOAD '0' also returns details with
            // no data-square row at all.
            sqlPaser.Sql("IS_UPLOAD", "   AND DECODE(NVL(B.FILE_PATH, ''), '', '0', '1') = @IS_UPLOAD");
            //排序
            sqlPaser.Sql(" ORDER BY VD.CREATED_DATE DESC");

            // The same dicParam that chose the filters is passed on, so it also supplies the
            // placeholder values.
            return sqlPaser.QueryPage(dicParam);
        }

        /// <summary>
        /// 新增大客户资料备案
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns>int</returns>
        public int AddDataSquare(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // The new row starts with BC_APPLY_STATUS '1', APPLY_DATE from the database clock and
            // BC_SQUARE_STATUS '0'. The caller supplies DATA_SQUARE_ID, and @MODIFIER fills both
            // CREATOR and MODIFIER, so no CREATOR key is needed.
            string sql = @"INSERT INTO T_VE_BU_BC_DATA_SQUARE
              (
              DATA_SQUARE_ID   ,/*资料结算ID*/
              AUTHORIZATION_CODE   ,/*大客户授权编码*/
              VIN_LIST_D_ID   ,/*VIN清单细则ID*/
              VIN_LIST_ID   ,/*VIN清单ID*/
              DLR_ID   ,/*专营店ID*/
              FILE_PATH   ,/*文件路径*/
              BC_APPLY_STATUS   ,/*大客户申请状态 大客户申请状态（有复核）值列表VE0198*/
              APPLY_DATE   ,/*申请时间*/
              APPLY_USER   ,/*申请者*/
BC_SQUARE_STATUS   ,/*大客户结算状态 大客户结算状态,0未结算 1已结算*/
              CREATOR   ,/*创建人*/
              MODIFIER   /*最后更新人员*/
              )
              VALUES
              (
              @DATA_SQUARE_ID,/*资料结算ID*/
              @AUTHORIZATION_CODE,/*大客户授权编码*/
              @VIN_LIST_D_ID,/*VIN清单细则ID*/
              @VIN_LIST_ID,/*VIN清单ID*/
              @DLR_ID,/*专营店ID*/
              @FILE_PATH,/*文件路径*/
              '1',/*大客户申请状态 大客户申请状态（有复核）值列表VE0198*/
              SYSDATE,/*申请时间*/
              @APPLY_USER,/*申请者*/
'0',
              @MODIFIER,/*创建人*/
              @MODIFIER/*最后更新人员*/
              )";

            // Only the listed keys are bound from dicParam. Even for this insert, a row count of
            // zero or less is raised as ConcurrencyException, and the transaction owner decides
            // whether to roll back.
            int rowCount = SqlQueryParser.Update(sql, dicParam, tran, "DATA_SQUARE_ID", "AUTHORIZATION_CODE", "VIN_LIST_D_ID", "VIN_LIST_ID", "DLR_ID", "FILE_PATH", "APPLY_USER", "MODIFIER");
            if (rowCount <= 0)
                throw new ConcurrencyException();

            return rowCount;
        }

        /// <summary>
        /// 修改大客户资料备案
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter"></param>
        public void UpdateDataSquare(DbTransaction tran, IDictionary<string, string> dicParameter)
        {

            if (tran == null) throw new DataAccessException("数据库事务不能为空");
            if (dicParameter == null) throw new DataAccessException("参数dicParameter不能为空");
        }

        /// <summary>
        /// 删除大客户资料备案
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns>int</returns>
        public int DeleteDataSquare(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // This is a soft delete: the row stays, but IS_ENABLE becomes '0'. That removes it
            // from QuerySquareReport's B subquery, but QueryDataSquare's LEFT JOIN has no
            // IS_ENABLE condition, so that query still returns the row's columns. Matching on the
            // old UPDATE_CONTROL_ID makes a stale caller match nothing.
            const string sql = @"UPDATE T_VE_BU_BC_DATA_SQUARE
                 SET MODIFIER          = @MODIFIER /*最后更新人员*/,
                     LAST_UPDATED_DATE = SYSTIMESTAMP /*最后更新时间*/,
                     IS_ENABLE         = '0' /*是否可用*/,
                     UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
               WHERE 1 = 1
                 AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID /*并发控制字段*/
                 AND DATA_SQUARE_ID = @DATA_SQUARE_ID /*资料结算ID*/";

            // Zero matched rows means either the control id has changed or DATA_SQUARE_ID is
            // unknown, and both cases surface as ConcurrencyException.
            int rowCount = SqlQueryParser.Update(sql, dicParam, tran, "MODIFIER", "UPDATE_CONTROL_ID", "DATA_SQUARE_ID");
            if (rowCount <= 0)
                throw new ConcurrencyException();

            return rowCount;
        }

        /// <summary>
        /// 上传资料
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int UploadDataSquare(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // File path, applicant and status come from the caller, and APPLY_DATE is restamped
            // with SYSDATE. IS_ENABLE is also caller-supplied, so an upload can set a soft-deleted
            // row back to '1'.
            const string sql = @"UPDATE T_VE_BU_BC_DATA_SQUARE
                 SET FILE_PATH         = @FILE_PATH /*文件路径*/,
                     BC_APPLY_STATUS   = @BC_APPLY_STATUS /*大客户申请状态 大客户申请状态（有复核）值列表VE0198*/,
                     APPLY_DATE        = SYSDATE /*申请时间*/,
                     APPLY_USER        = @APPLY_USER /*申请者*/,
                     MODIFIER          = @MODIFIER /*最后更新人员*/,
                     LAST_UPDATED_DATE = SYSTIMESTAMP /*最后更新时间*/,
                     UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/,
                     IS_ENABLE         = @IS_ENABLE
               WHERE 1 = 1
                 AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID /*并发控制字段*/
                 AND DATA_SQUARE_ID = @DATA_SQUARE_ID /*资料结算ID*/";

            // A zero count throws ConcurrencyException, so an upload against a row changed since
            // it was read fails rather than doing nothing silently.
            int rowCount = SqlQueryParser.Update(sql, dicParam, tran, "FILE_PATH", "BC_APPLY_STATUS", "APPLY_USER", "MODIFIER", "IS_ENABLE", "UPDATE_CONTROL_ID", "DATA_SQUARE_ID");
            if (rowCount <= 0)
                throw new ConcurrencyException();

            return rowCount;
        }
        /// <summary>
        /// 提交资料结算审批流程
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int SubmitDataSquare(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Moves the row to status '2' and forces IS_ENABLE to '1', whatever it was before.
            const string sql = @"UPDATE T_VE_BU_BC_DATA_SQUARE
                 SET BC_APPLY_STATUS   = '2' /*大客户申请状态 大客户申请状态（有复核）值列表VE0198*/,
                     MODIFIER          = @MODIFIER /*最后更新人员*/,
                     LAST_UPDATED_DATE = SYSTIMESTAMP /*最后更新时间*/,
                     IS_ENABLE         = '1' /*是否可用*/,
                     UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
               WHERE 1 = 1
                 AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID /*并发控制字段*/
                 AND DATA_SQUARE_ID = @DATA_SQUARE_ID /*资料结算ID*/";

            // Unlike the delete, upload, recheck and settle methods, a zero count is returned
            // rather than thrown. The caller must check it to detect a stale UPDATE_CONTROL_ID.
            int rowCount = SqlQueryParser.Update(sql, dicParam, tran, "MODIFIER", "UPDATE_CONTROL_ID", "DATA_SQUARE_ID");

            return rowCount;
        }
        /// <summary>
        /// 审批资料结算
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int AuditDataSquare(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // The caller chooses the new BC_APPLY_STATUS, and AUDIT_DATE is taken from the
            // database clock rather than from client time.
            const string sql = @"UPDATE T_VE_BU_BC_DATA_SQUARE
                 SET BC_APPLY_STATUS   = @BC_APPLY_STATUS /*大客户申请状态 大客户申请状态（有复核）值列表VE0198*/,
                     AUDIT_DATE        = SYSDATE /*审核日期*/,
                     AUDIT_USER        = @AUDIT_USER /*审批者*/,
                     AUDIT_REMARK      = @AUDIT_REMARK /*审批备注*/,
                     MODIFIER          = @MODIFIER /*最后更新人员*/,
                     LAST_UPDATED_DATE = SYSTIMESTAMP /*最后更新时间*/,
                     IS_ENABLE         = '1' /*是否可用*/,
                     UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
               WHERE 1 = 1
                 AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID /*并发控制字段*/
                 AND DATA_SQUARE_ID = @DATA_SQUARE_ID /*资料结算ID*/";

            // The count is returned unchecked, so zero means the audit was not recorded and the
            // caller must treat it as a conflict itself.
            int rowCount = SqlQueryParser.Update(sql, dicParam, tran, "BC_APPLY_STATUS", "AUDIT_USER", "AUDIT_REMARK", "MODIFIER", "UPDATE_CONTROL_ID", "DATA_SQUARE_ID");

            return rowCount;
        }

        /// <summary>
        /// 提交资料结算审批流程（有复核）
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int SubmitRecheckDataSquare(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Works like SubmitDataSquare except that the status becomes '8', and it also returns
            // the count without throwing on zero.
            const string sql = @"UPDATE T_VE_BU_BC_DATA_SQUARE
                 SET BC_APPLY_STATUS   = '8' /*大客户申请状态 大客户申请状态（有复核）值列表VE0198*/,
                     MODIFIER          = @MODIFIER /*最后更新人员*/,
                     LAST_UPDATED_DATE = SYSTIMESTAMP /*最后更新时间*/,
                     IS_ENABLE         = '1' /*是否可用*/,
                     UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
               WHERE 1 = 1
                 AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID /*并发控制字段*/
                 AND DATA_SQUARE_ID = @DATA_SQUARE_ID /*资料结算ID*/";

            int rowCount = SqlQueryParser.Update(sql, dicParam, tran, "MODIFIER", "UPDATE_CONTROL_ID", "DATA_SQUARE_ID");

            return rowCount;
        }

        /// <summary>
        /// 复核资料结算
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int RecheckDataSquare(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Records the recheck user, remark and database date with a status chosen by the
            // caller.
            const string sql = @"UPDATE T_VE_BU_BC_DATA_SQUARE
                 SET BC_APPLY_STATUS   = @BC_APPLY_STATUS /*大客户申请状态 大客户申请状态（有复核）值列表VE0198*/,
                     RECHECK_DATE      = SYSDATE /*复核日期*/,
                     RECHECK_USER      = @RECHECK_USER /*复核者 复核人*/,
                     RECHECK_REMARK    = @RECHECK_REMARK /*复核备注*/,
                     MODIFIER          = @MODIFIER /*最后更新人员*/,
                     LAST_UPDATED_DATE = SYSTIMESTAMP /*最后更新时间*/,
                     IS_ENABLE         = '1' /*是否可用*/,
                     UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
               WHERE 1 = 1
                 AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID /*并发控制字段*/
                 AND DATA_SQUARE_ID = @DATA_SQUARE_ID /*资料结算ID*/";

            // Unlike AuditDataSquare, a stale control id here throws ConcurrencyException instead
            // of returning zero.
            int rowCount = SqlQueryParser.Update(sql, dicParam, tran, "BC_APPLY_STATUS", "RECHECK_USER", "RECHECK_REMARK", "MODIFIER", "UPDATE_CONTROL_ID", "DATA_SQUARE_ID");
            if (rowCount <= 0)
                throw new ConcurrencyException();

            return rowCount;
        }

        /// <summary>
        /// 进行资料结算
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int SquareDataSquare(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Settlement status, user, remark and amount all come from the caller, and only
            // BC_SQUARE_DATE is taken from SYSDATE.
            const string sql = @"UPDATE T_VE_BU_BC_DATA_SQUARE
                 SET BC_SQUARE_STATUS  = @BC_SQUARE_STATUS /*大客户结算状态 大客户结算状态,0未结算 1已结算*/,
                     BC_SQUARE_DATE    = SYSDATE /*大客户结算日期*/,
                     BC_SQUARE_USER    = @BC_SQUARE_USER /*大客户结算人*/,
                     BC_SQUARE_REMARK  = @BC_SQUARE_REMARK /*大客户结算备注*/,
                     BC_SQUARE_AMOUNT  = @BC_SQUARE_AMOUNT /*大客户结算金额*/,
                     MODIFIER          = @MODIFIER /*最后更新人员*/,
                     LAST_UPDATED_DATE = SYSTIMESTAMP /*最后更新时间*/,
                     IS_ENABLE         = '1' /*是否可用*/,
                     UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
               WHERE 1 = 1
                 AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID /*并发控制字段*/
                 AND DATA_SQUARE_ID = @DATA_SQUARE_ID /*资料结算ID*/";

            // A stale or unknown key yields zero rows and ConcurrencyException, so a settlement
            // cannot overwrite a newer edit made since the row was read.
            int rowCount = SqlQueryParser.Update(sql, dicParam, tran, "BC_SQUARE_STATUS", "BC_SQUARE_USER", "BC_SQUARE_REMARK", "BC_SQUARE_AMOUNT", "MODIFIER", "UPDATE_CONTROL_ID", "DATA_SQUARE_ID");
            if (rowCount <= 0)
                throw new ConcurrencyException();

            return rowCount;
        }

        /// <summary>
        /// 大客户结算汇总表查询
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QuerySquareReport(IDictionary<string, string> dicParam)
        {
            // A fresh parser per call keeps fragments from earlier reports out of this one.
            SqlQueryParser sqlPaser = new SqlQueryParser();
            // All three subqueries are inner-joined. A VIN appears only if it has an enabled list,
            // an enabled dealer, an enabled authorization with the same code and dealer, and an
            // enabled data-square row for the same detail. NVL turns a null BC_SQUARE_STATUS into
            // '0', shown as 未结算. NVL turns a null file path into 'M', which DECODE maps to 未上传,
            // and other paths map to 已上传. Status texts come from f_db_getlookvalue, with list
            // VE0198 for the VIN and data-square statuses and VE0197 for the authorization status.
            sqlPaser.Sql(@"SELECT A.DLR_SHORT_NAME,
       A.DLR_ID,
       A.VIN,
       A.CAR_SERIES_CN,
       A.SMALL_CAR_TYPE_CODE,
       A.CAR_CONFIG_ID,
       A.SALE_CONTRACT_CODE,
       A.VIN_LIST_D_ID,
       A.CAR_CONFIG_CODE,
       A.AUTHORIZATION_CODE,
       A.BC_APPLY_STATUS VIN_BC_APPLY_STATUS,
       f_db_getlookvalue('VE0198',a.bc_apply_status,'') VIN_BC_APPLY_STATUS_CN,
       C.AUTHORIZATION_STATUS,
       DECODE(C.AUTHORIZATION_STATUS, '0', '无效', '1', '有效') AUTHORIZATION_STATUS_CN,
       C.AUTHORIZATION_BEGIN_DATE,
       C.AUTHORIZATION_END_DATE,
       C.PURCHASE_COMPANY_NAME,
       C.LINK_MAN,
       C.LINK_TEL,
       C.LINK_MOBILE,
       C.USE_COMPANY_NAME,
       C.BC_APPLY_STATUS AUTHORIZATION_BC_APPLY_STATUS,
       f_db_getlookvalue('VE0197',c.bc_apply_status,'') AU_BC_APPLY_STATUS_CN,
       C.APPLY_USER,
       C.APPLY_USER_NAME,
       C.APPLY_DATE,
       C.AUDIT_USER,
       C.AUDIT_USER_NAME,
       C.AUDIT_DATE,
       C.AUDIT_REMARK,
       A.FACT_PRCIE,
       A.DELIVERY_DATE,
       B.IS_UPLOAD,
       B.BC_APPLY_STATUS SQUARE_BC_APPLY_STATUS,
       f_db_getlookvalue('VE0198',b.bc_apply_status,'') SQUARE_BC_APPLY_STATUS_CN,
       B.BC_SQUARE_STATUS,
       decode(nvl(b.bc_square_status,'0'),'0','未结算','1','已结算') BC_SQUARE_STATUS_CN,
       B.BC_SQUARE_DATE,
       B.BC_SQUARE_USER,
       B.BC_SQUARE_USER_NAME,
       B.BC_SQUARE_AMOUNT,
       B.BC_SQUARE_REMARK
  FROM (SELECT V.AUTHORIZATION_CODE,
               V.DLR_ID,
               DLR.DLR_SHORT_NAME,
               VD.VIN_LIST_D_ID,
               VD.VIN_LIST_ID,
               V.BC_APPLY_STATUS, /*3:审核通过，流程完成*/
               VD.SALE_CONTRACT_CODE,
               VD.DELIVERY_DATE,
               VD.VIN,
               VD.FACT_PRCIE,
               C.CAR_CONFIG_ID,
               C.CAR_SERIES_CN,
               C.SMALL_CAR_TYPE_CODE,
               C.CAR_CONFIG_CODE
          FROM T_VE_BU_BC_VIN_LIST V
          JOIN T_VE_BU_BC_VIN_LIST_D VD ON V.VIN_LIST_ID = VD.VIN_LIST_ID
          JOIN V_VE_BASE_CARTYPECONFIG C ON C.CAR_CONFIG_ID =
                                            VD.CAR_CONFIG_ID
                                        AND VD.BC_APPLY_STATUS = '1'
          JOIN T_MDM_ORG_DLR DLR ON DLR.DLR_ID = V.DLR_ID
                                AND DLR.IS_ENABLE = '1'
         WHERE V.IS_ENABLE = '1') A /*VIN清单信息*/
  JOIN (SELECT A.AUTHORIZATION_CODE,
               A.AUTHORIZATION_STATUS,
               A.AUTHORIZATION_BEGIN_DATE,
               A.AUTHORIZATION_END_DATE,
               A.DLR_ID,
               A.PURCHASE_COMPANY_NAME,
               A.LINK_MAN,
               A.LINK_TEL,
               A.LINK_MOBILE,
               A.USE_COMPANY_NAME,
               A.BC_APPLY_STATUS,
               A.APPLY_USER,
               f_cyvatra_get_empname_by_userid(a.APPLY_USER) APPLY_USER_NAME,
               A.APPLY_DATE,
               A.AUDIT_USER,
               A.AUDIT_REMARK,
               f_cyvatra_get_empname_by_userid(a.audit_user) AUDIT_USER_NAME,
               A.AUDIT_DATE
          FROM T_VE_BU_BC_AUTHORIZATION A
         WHERE A.IS_ENABLE = '1') C /*报备信息*/
ON C.AUTHORIZATION_CODE = A.AUTHORIZATION_CODE
AND C.DLR_ID = A.DLR_ID
  JOIN (SELECT DS.AUTHORIZATION_CODE,
               DS.VIN_LIST_D_ID,
               DS.VIN_LIST_ID,
               DS.DLR_ID,
               DECODE(NVL(DS.FILE_PATH, 'M'), 'M', '未上传', '已上传') IS_UPLOAD,
               DS.BC_APPLY_STATUS,
               DS.BC_SQUARE_STATUS,
               DS.BC_SQUARE_DATE,
               DS.BC_SQUARE_USER,
               f_cyvatra_get_empname_by_userid(DS.BC_SQUARE_USER) BC_SQUARE_USER_NAME,
               DS.BC_SQUARE_AMOUNT,
               DS.BC_SQUARE_REMARK
          FROM T_VE_BU_BC_DATA_SQUARE DS
         WHERE DS.IS_ENABLE = '1') B /*结算信息*/
ON B.AUTHORIZATION_CODE = A.AUTHORIZATION_CODE
AND B.VIN_LIST_D_ID = A.VIN_LIST_D_ID
AND A.DLR_ID = B.DLR_ID
 WHERE 1 = 1
                        ");
            //权限过滤
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                // Unlike QueryDataSquare, there is no fallback to the user's data role, so an
                // absent or empty DLR_ID leaves the report unrestricted by dealer.
                sqlPaser.Sql(common.SplitDLRString(dicParam["DLR_ID"], "A.DLR_ID", 500));
            }
            // VIN and authorization code are exact matches, while the two company-name filters use
            // LIKE fragments.
            sqlPaser.Sql("VIN", " AND A.VIN = @VIN");
            sqlPaser.Sql("AUTHORIZATION_CODE", "AND C.AUTHORIZATION_CODE=@AUTHORIZATION_CODE");
            sqlPaser.Like("PURCHASE_COMPANY_NAME", "AND C.PURCHASE_COMPANY_NAME LIKE @PURCHASE_COMPANY_NAME", PercentSignStyle.Both);
            sqlPaser.Like("USE_COMPANY_NAME", "AND C.USE_COMPANY_NAME LIKE @USE_COMPANY_NAME", PercentSignStyle.Both);
            //报备日期
            sqlPaser.Sql("BEGIN_DATE_BEG", " AND C.AUTHORIZATION_BEGIN_DATE >= TO_DATE(@BEGIN_DATE_BEG,'YYYY/MM/DD')");
            // The +1 with < includes the whole final day, the same pattern used for the
            // authorization end-date range that follows.
            sqlPaser.Sql("BEGIN_DATE_END", " AND C.AUTHORIZATION_BEGIN_DATE < TO_DATE(@BEGIN_DATE_END,'YYYY/MM/DD')+1");

            //授权有效期
            sqlPaser.Sql("END_DATE_BEG", " AND C.AUTHORIZATION_END_DATE >= TO_DATE(@END_DATE_BEG,'YYYY/MM/DD')");
            sqlPaser.Sql("END_DATE_END", " AND C.AUTHORIZATION_END_DATE < TO_DATE(@END_DATE_END,'YYYY/MM/DD')+1");

            //结算资料上传情况
            sqlPaser.Sql("IS_UPLOAD", "AND B.IS_UPLOAD=DECODE(@IS_UPLOAD,'0', '未上传', '已上传')");
            //资料结算审批状态
            sqlPaser.Sql("BC_APPLY_STATUS", "AND B.BC_APPLY_STATUS=@BC_APPLY_STATUS");
            //结算状态
            sqlPaser.Sql("BC_SQUARE_STATUS", "AND B.BC_SQUARE_STATUS=@BC_SQUARE_STATUS");
            //车型配置中基本政策的查询条件
            sqlPaser.Sql("BC_POLICY_ID_LIST", @"AND EXISTS (SELECT 1 FROM T_VE_BU_BC_DLR_POLICY_D PO
                            WHERE PO.AUTHORIZATION_CODE = B.AUTHORIZATION_CODE
                            AND PO.BASIC_POLICY_ID IN (@BC_POLICY_ID_LIST))");
            // IS_UPLOAD is compared against B's Chinese text, so '0' selects 未上传 and any other
            // value selects 已上传. BC_POLICY_ID_LIST keeps rows whose authorization code has a
            // policy detail among the listed ids. The result comes back as a DataTable from Query,
            // not as the dictionary that QueryDataSquare gets from QueryPage.
            return sqlPaser.Query(dicParam);
        }
    }
}
