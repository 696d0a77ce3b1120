/*
 * Reads dealer purchase-return orders and moves them through review steps. QueryPurReturnOrderInfo
 * builds one Oracle SELECT that joins each return header to its enabled detail rows and to
 * vehicle, stock, colour, purchase-order and invoice-apply data. It then adds optional filters,
 * chosen by which keys in dicParam are present and non-empty, and returns either every matching
 * row or one page. ToSqlInList quotes comma-separated values for the IN filters.
 * FIBalancePurReturnOrder and AuditPurReturnOrder each update a header and then its details inside
 * the given transaction, using update-control ids as optimistic locks and raising
 * ConcurrencyException when no row matches; the audit also writes a vehicle change record.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Vehicle.BaseData;
using EVRILIO.DataAccess.Vehicle.Car;

namespace EVRILIO.DataAccess.Vehicle.Bill
{
    public partial class DPurReturnOrder
    {
        /// <summary>
        /// 专营店销退申请单查询
        /// </summary>
        /// <param name="tran">The tran.</param>
        /// <param name="dicParam">The dic param.</param>
        /// <returns></returns>
        public IDictionary<string, object> QueryPurReturnOrderInfo(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // The parser builds up SQL text: the base SELECT comes first, then each filter
            // fragment in call order. Every fragment therefore starts with AND so it can follow
            // the WHERE 1=1 clause.
            SqlQueryParser paser = new SqlQueryParser();

            // The inner joins drop any detail whose VIN has no dealer-car or car-store row, or
            // whose config, colours or purchase-order line is missing. The invoice-apply and brand
            // joins are left joins. The invoice subquery keeps only enabled details under type '2'
            // headers, and if several such details link to the same purchase-order line, the
            // detail appears once per match. M_UPDATE_CONTROL_ID and D_UPDATE_CONTROL_ID are the
            // header and detail lock values that AuditPurReturnOrder later expects under these
            // same keys.
            paser.Sql(@"SELECT 0 IS_SELECTED,
                               A.PUR_RETURN_CODE, /*专营店销退申请单号  专营店编码+销退类型+日期+4位流水号：V2321BU2012030009*/
                               A.PUR_RETURN_TYPE, /*销退类型*/
                               F_DB_GETLOOKVALUE('VE0039', A.PUR_RETURN_TYPE, '') PUR_RETURN_TYPE_NAME, /*销退类型名*/
                               A.RETURN_DLR_ID, /*销退专营店ID*/
                               (SELECT OD.DLR_SHORT_NAME
                                  FROM T_MDM_ORG_DLR OD
                                 WHERE OD.DLR_ID = A.RETURN_DLR_ID) RETURN_DLR_NAME, /*销退专营店简称*/
                               A.PURCHASE_DLR_ID, /*采购专营店ID*/
                               (SELECT OD.DLR_SHORT_NAME
                                  FROM T_MDM_ORG_DLR OD
                                 WHERE OD.DLR_ID = A.PURCHASE_DLR_ID) PURCHASE_DLR_NAME, /*采购专营店简称*/
                               A.OUT_DLR_ID, /*出库专营店ID*/
                               (SELECT OD.DLR_SHORT_NAME
                                  FROM T_MDM_ORG_DLR OD
                                 WHERE OD.DLR_ID = A.OUT_DLR_ID) OUT_DLR_NAME, /*出库专营店简称*/
                               A.DELIVER_MODE_CODE, /*送货方式*/
                               F_DB_GETLOOKVALUE('VE0108', A.DELIVER_MODE_CODE, '') DELIVER_MODE_NAME, /*送货方式名*/
                               TO_CHAR(A.RETURN_DATE, 'YYYY-MM-DD') RETURN_DATE, /*销退日期*/
                               A.RETURN_STATUS AS M_RETURN_STATUS, /*销退状态*/
                               F_DB_GETLOOKVALUE('VE0040', A.RETURN_STATUS, '') M_RETURN_STATUS_NAME, /*销退状态名*/
                               A.CAR_RETURN_TYPE, /*车损退回类型*/
                               F_DB_GETLOOKVALUE('VE0097', A.CAR_RETURN_TYPE, '') CAR_RETURN_TYPE_NAME, /*车损退回类型名*/
                               A.AUDIT_EMP_ID, /*审核人员ID*/
                               F_CYVATRA_GET_EMPNAME_BY_EMPID(A.AUDIT_EMP_ID) AUDIT_EMP_NAME, /*审核人员NAME*/
                               TO_CHAR(A.AUDIT_DATE, 'YYYY-MM-DD HH24:mi:SS') AS AUDIT_DATE, /*审核日期*/
                               A.FI_AUDIT_EMP_ID, /*财务审核人员ID*/
                               F_CYVATRA_GET_EMPNAME_BY_EMPID(A.FI_AUDIT_EMP_ID) FI_AUDIT_EMP_NAME, /*财务审核人员NAME*/
                               TO_CHAR(A.FI_AUDIT_TIME, 'YYYY-MM-DD HH24:mi:SS') AS FI_AUDIT_TIME, /*财务审核时间*/
       
                               DECODE(A.IS_ENABLE, '1', '启用', '停用') M_IS_ENABLE_NAME, /*是否可用*/
                               A.UPDATE_CONTROL_ID AS M_UPDATE_CONTROL_ID, /*并发控制字段*/
                               A.PV_AUDIT_EMP_ID, /*PV审核人员ID*/
                               F_CYVATRA_GET_EMPNAME_BY_EMPID(A.PV_AUDIT_EMP_ID) PV_AUDIT_EMP_NAME, /*PV审核人员NAME*/
                               TO_CHAR(A.PV_AUDIT_DATE, 'YYYY-MM-DD HH24:mi:SS') AS PV_AUDIT_DATE, /*PV审核日期*/
                               A.PV_FI_AUDIT_EMP_ID, /*PV财务审核人员ID*/
                               F_CYVATRA_GET_EMPNAME_BY_EMPID(A.PV_FI_AUDIT_EMP_ID) PV_FI_AUDIT_EMP_NAME, /*PV审核人员NAME*/
                               TO_CHAR(A.PV_FI_AUDIT_TIME, 'YYYY-MM-DD HH24:mi:SS') AS PV_FI_AUDIT_TIME, /*PV财务审核时间*/
                               B.PUR_RETURN_D_ID, /*专营店销退申请明细ID  GUID*/
                               B.PUR_RETURN_ID, /*专营店销退申请ID*/
                               B.PUR_ORDER_D_ID, /*整车采购单明细ID*/
                               B.CAR_ID, /*车籍ID*/
                               B.VIN, /*VIN*/
                               B.ORG_CAR_CONFIG_ID, /*车型配置网点关系ID*/
                               B.CAR_CONFIG_ID, /*车型配置ID*/
                               B.CAR_COLOR_ID, /*车身颜色ID*/
                               B.CAR_INCOLOR_ID, /*内饰颜色ID*/
                               CS.CAR_STORE_ID,
                               CS.UPDATE_CONTROL_ID AS UPDATE_CONTROL_CAR_STORE_ID,
                               VP.BASE_SERIES_CODE, /*基准车系*/
                               VP.CAR_CONFIG_CODE, /*车型配置*/
                               D.CAR_COLOR_NAME || '/' || D.CAR_COLOR_CODE CAR_COLOR, /*车身颜色*/
                               E.CAR_INCOLOR_NAME || '/' || E.CAR_INCOLOR_CODE CAR_INCOLOR, /*内饰颜色*/
                               B.OUT_HOUSE_ID, /*出库仓库*/
                               (SELECT SH.CAR_HOUSE_NAME
                                  FROM T_VE_DB_CAR_STOCK_HOUSE SH
                                 WHERE SH.CAR_STOCK_HOUSE_ID = B.OUT_HOUSE_ID
                                   AND SH.IS_ENABLE = '1') OUT_HOUSE, /*出库仓库名*/
                               B.PUR_RETURN_HOUSE_ID, /*销退仓库*/
                               (SELECT SH.CAR_HOUSE_NAME
                                  FROM T_VE_DB_CAR_STOCK_HOUSE SH
                                 WHERE SH.CAR_STOCK_HOUSE_ID = B.PUR_RETURN_HOUSE_ID
                                   AND SH.IS_ENABLE = '1') PUR_RETURN_HOUSE, /*销退仓库名*/
                               B.RETURN_AMOUNT, /*销退车款*/
                               B.RETURN_QTY, /*销退数量  可重复*/
                               B.INVOICE_NO, /*发票号*/
                               B.INVOICE_HANDLE_METHOD, /*发票处理方式  1.未申请发票2.已经申请发票但是没有开发票3.回收作废4.开红票*/
                               B.IS_DEDUCT, /*是否抵扣  0-发票未抵扣；1-发票已抵扣*/
                               TO_CHAR(VPO.CHECK_INSTOCK_DATE, 'YYYY-MM-DD HH24:MI:SS') AS ACCEPTANCE_DATE, /*验收时间*/
                               B.REMARK, /*备注*/
                               B.CAR_BRAND_CODE, /*品牌编码*/
                               CB.CAR_BRAND_CN,
      
                               B.IS_ENABLE, /*是否可用*/
                               DECODE(B.IS_ENABLE, '1', '启用', '停用') D_IS_ENABLE_NAME, /*是否可用*/
                               B.UPDATE_CONTROL_ID D_UPDATE_CONTROL_ID, /*并发控制字段*/
                               B.RETURN_STATUS AS D_RETURN_STATUS, /*子单销退状态*/
                               F_DB_GETLOOKVALUE('VE0040', B.RETURN_STATUS, '') D_RETURN_STATUS_NAME, /*子单销退状态名*/
                               VPO.PUR_ORDER_CODE, /*采购单编号*/
                               VPO.PURCASH_TYPE_NAME, /*采购单类型*/
                               VPO.CONFIR_DATE, /*确认时间*/
                               VPO.CAR_COLOR_PRICE AS COLORPRICE, /*颜色价格*/
                               VPO.CAR_INCOLOR_PRICE AS INCOLORPRICE, /*内饰价格*/
                               VPO.CAR_PRICE AS DLRPURPRICE, /*车辆单价*/
                               VP.BASE_CAR_SERIES_CNCODE AS BASE_SERIES_CNCODE, /* 基准车系名称*/
                               VP.CAR_SERIES_CNCODE /* 车系名称*/,
                               VP.SMALL_CAR_TYPE_CN,
                               E.CAR_INCOLOR_NAME || '/' || E.CAR_INCOLOR_CODE AS CAR_INCOLOR_NAMECODE /*内饰色名称&编码*/,
                               D.CAR_COLOR_NAME || '/' || D.CAR_COLOR_CODE AS CAR_COLOR_NAMECODE /* 车身颜色名称&编码*/,
                               VPO.CAR_PRODUCT_PRICE - VPO.CAR_CONFIG_PRICE AS PUR_PRICE, /*采购金额*/
                               CS.HOUSE_DLR_ID,
                                  TAB1.INVOICE_APPLY_STATUS,
                                  TAB1.INVOICE_APPLY_STATUS AS INV_APPLY_STATUS ,TAB1.INV_APPLY_D_ID ,
                               F_CYVATRA_GET_EMPNAME_BY_USERID(A.CREATOR) CREATOR_NAME,
                               A.BIG_CUS_RETURN_TYPE
                          FROM T_VE_BU_PUR_RETURN_ORDER      A  
                               join T_VE_BU_PUR_RETURN_ORDER_D    B  on  A.PUR_RETURN_ID = B.PUR_RETURN_ID 
                               join T_MDM_DLR_CAR  C on  B.VIN = C.VIN    
                               join T_MDM_DLR_CAR_STORE CS on  B.VIN = CS.VIN
                               join VE.V_VE_BASE_CARTYPECONFIG_MV VP on  B.CAR_CONFIG_ID = VP.CAR_CONFIG_ID
                               join T_MDM_CAR_COLOR               D on  C.CAR_COLOR_ID = D.CAR_COLOR_ID
                               join T_MDM_CAR_INCOLOR             E on  C.CAR_INCOLOR_ID = E.CAR_INCOLOR_ID
                               join V_VE_PUR_ORDER                VPO on  B.PUR_ORDER_D_ID = VPO.PUR_ORDER_D_ID
     
                               LEFT JOIN (SELECT IND.INVOICE_APPLY_STATUS ,IND.INV_APPLY_D_ID ,IND.LINK_ORDER_ID 
                                  FROM T_VE_BU_INV_APPLY_M INM, T_VE_BU_INV_APPLY_D IND
                                 WHERE 1=1
                                   AND INM.INVOICE_APPLY_TYPE = '2'
                                   AND INM.INV_APPLY_M_ID = IND.INV_APPLY_M_ID
                                   AND IND.IS_ENABLE = '1'   ) tab1
                                    on tab1.LINK_ORDER_ID=   B.PUR_ORDER_D_ID
                                LEFT JOIN T_MDM_CAR_BRAND  CB
                                 ON CB.CAR_BRAND_CODE = B.CAR_BRAND_CODE
       
                         WHERE 1=1 
  
                           AND A.IS_ENABLE = '1'
                           AND B.IS_ENABLE = '1'                           
                        ");
            // A fragment with an @ placeholder is added together with the dicParam key of the same
            // name, and the dictionary itself is handed to Query or QueryPage at the end. This
            // filter and the RETURN_TYPE one below both test A.PUR_RETURN_TYPE, so supplying both
            // with different values matches nothing.
            if (dicParam.ContainsKey("PUR_RETURN_TYPE") && !string.IsNullOrEmpty(dicParam["PUR_RETURN_TYPE"]))
                paser.Sql("PUR_RETURN_TYPE", @"          AND A.PUR_RETURN_TYPE = @PUR_RETURN_TYPE");
            // CAR_BRAND_CODE filters on the brand held in the config view VP, not on the detail's
            // own B.CAR_BRAND_CODE.
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
                paser.Sql("CAR_BRAND_CODE", @"          AND VP.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            if (dicParam.ContainsKey("PUR_ORDER_D_ID") && !string.IsNullOrEmpty(dicParam["PUR_ORDER_D_ID"]))
                paser.Sql("PUR_ORDER_D_ID", @"          AND B.PUR_ORDER_D_ID = @PUR_ORDER_D_ID");
            // Only the presence of a non-empty NOT_RETURN matters; its value is never read, and
            // headers with status 'C', 'N' or 'R' are then excluded.
            if (dicParam.ContainsKey("NOT_RETURN") && !string.IsNullOrEmpty(dicParam["NOT_RETURN"]))
                paser.Sql("  AND A.RETURN_STATUS NOT IN ('C','N','R')");

            // The list is written into the SQL text through ToSqlInList rather than bound as a
            // parameter, so each item is quoted there and its inner quotes are doubled.
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
                paser.Sql(@"          AND VP.CAR_BRAND_CODE IN (" + ToSqlInList(dicParam["CAR_BRAND_CODE_LIST"]) + ")");

            // RETURN_STATUS tests the header status, while RETURN_STATUS_LIST below tests each
            // detail's status; both can apply at once.
            if (dicParam.ContainsKey("RETURN_STATUS")
                && !string.IsNullOrEmpty(dicParam["RETURN_STATUS"]))
            {
                paser.Sql("RETURN_STATUS", @"          AND A.RETURN_STATUS = @RETURN_STATUS ");
            }
            if (dicParam.ContainsKey("RETURN_STATUS_LIST")
                && !string.IsNullOrEmpty(dicParam["RETURN_STATUS_LIST"]))
            {
                paser.Sql(@"          AND B.RETURN_STATUS IN (" + ToSqlInList(dicParam["RETURN_STATUS_LIST"]) + ") ");
            }
            // As with NOT_RETURN, the value of this key is ignored. A fixed condition is added
            // that keeps details at '850' on headers whose type is not '11', plus details at '600'
            // on type '4' headers whose CAR_RETURN_TYPE is '0'.
            if (dicParam.ContainsKey("RETURN_STATUS_LIST_FOR_PV_FI_APPROVE") && !string.IsNullOrEmpty(dicParam["RETURN_STATUS_LIST_FOR_PV_FI_APPROVE"].ToString()))
            {
                paser.Sql(@"          AND ((B.RETURN_STATUS='850' AND  A.PUR_RETURN_TYPE<>'11') OR (B.RETURN_STATUS='600' AND A.PUR_RETURN_TYPE='4' AND A.CAR_RETURN_TYPE='0'))");
            }
            if (dicParam.ContainsKey("RETURN_TYPE")
                && !string.IsNullOrEmpty(dicParam["RETURN_TYPE"]))
            {
                paser.Sql("RETURN_TYPE", @"          AND A.PUR_RETURN_TYPE = @RETURN_TYPE ");
            }
            // This filter checks only Length, so an empty string is skipped, but a null value
            // throws when Length is read.
            if (dicParam.ContainsKey("RETURN_TYPE_LIST") && dicParam["RETURN_TYPE_LIST"].Length > 0)
            {
                paser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["RETURN_TYPE_LIST"].ToString(), "A.PUR_RETURN_TYPE ", 600));
            }
            // When RETURN_DLR_ID is absent or empty and there is no NO_DLR key, results are
            // limited to the dealers linked to the current user. NO_DLR only has to be present,
            // even with an empty value, to lift that limit.
            if (dicParam.ContainsKey("RETURN_DLR_ID")
                && !string.IsNullOrEmpty(dicParam["RETURN_DLR_ID"]))
            {
                paser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["RETURN_DLR_ID"].ToString(), "A.RETURN_DLR_ID ", 600));
            }
            else if (!dicParam.ContainsKey("NO_DLR"))
            {
                // This branch reads dicParam["USER_ID"] directly, so a caller that omits both
                // RETURN_DLR_ID and NO_DLR must supply USER_ID or the lookup fails.
                IDictionary<string, string> dic = new Dictionary<string, string>
                {
                    {"USER_ID",dicParam["USER_ID"]}
                };
                DCommonRule commonRule = new DCommonRule();
                // The dealer list from QueryUserDealer becomes a condition on A.RETURN_DLR_ID
                // through the same helper used for explicit dealer ids.
                var ndlr = commonRule.QueryUserDealer(dic);
                paser.Sql(StringHelper.GetQueryConditionUseOr(ndlr, "A.RETURN_DLR_ID", 600));
            }
            // This list is applied on top of the RETURN_DLR_ID or user-dealer condition above, so
            // a row must satisfy both.
            if (dicParam.ContainsKey("RETURN_DLR_ID_LIST")
                && !string.IsNullOrEmpty(dicParam["RETURN_DLR_ID_LIST"]))
                paser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["RETURN_DLR_ID_LIST"].ToString(), "A.RETURN_DLR_ID ", 600));

            if (dicParam.ContainsKey("OUT_DLR_ID")
                && !string.IsNullOrEmpty(dicParam["OUT_DLR_ID"].ToString()))
            {
                paser.Sql("OUT_DLR_ID", @"          AND A.OUT_DLR_ID=@OUT_DLR_ID ");
            }
            if (dicParam.ContainsKey("VIN")
                && !string.IsNullOrEmpty(dicParam["VIN"]))
            {
                // VIN filtering is handed to StringHelper.SplitJointWhereStr, which gets the raw
                // input value and the column B.VIN.
                paser.Sql(StringHelper.SplitJointWhereStr("B.VIN", dicParam["VIN"], 17));
            }
            if (dicParam.ContainsKey("CAR_CONFIG_ID")
                && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"]))
                paser.Sql("CAR_CONFIG_ID", @"          AND B.CAR_CONFIG_ID=@CAR_CONFIG_ID ");

            // The config and colour id lists filter the detail columns of B, and each adds its own
            // AND condition.
            if (dicParam.ContainsKey("CAR_CONFIG_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID_LIST"]))
                paser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID_LIST"].ToString(), "B.CAR_CONFIG_ID", 600));

            if (dicParam.ContainsKey("CAR_COLOR_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID_LIST"]))
                paser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_COLOR_ID_LIST"].ToString(), "B.CAR_COLOR_ID", 600));
            if (dicParam.ContainsKey("CAR_INCOLOR_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID_LIST"]))
                paser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_INCOLOR_ID_LIST"].ToString(), "B.CAR_INCOLOR_ID", 600));


            // The return date is turned into an eight-digit year-month-day string and compared as
            // text, so BEGIN_DATE and END_DATE must use that same form. Fixed-width digits make
            // text order match date order, and both bounds are inclusive.
            if (dicParam.ContainsKey("BEGIN_DATE") && !string.IsNullOrEmpty(dicParam["BEGIN_DATE"]))
                paser.Sql("BEGIN_DATE", @"          AND TO_CHAR(A.RETURN_DATE,'YYYYMMDD')>=@BEGIN_DATE");
            if (dicParam.ContainsKey("END_DATE") && !string.IsNullOrEmpty(dicParam["END_DATE"]))
                paser.Sql("END_DATE", @"          AND TO_CHAR(A.RETURN_DATE,'YYYYMMDD')<=@END_DATE ");

            //在弹出页面需要把所有符合条件的记录全部查询出来
            bool isAll = false;
            // Only the exact value "1" switches to an unpaged result; any other non-empty value
            // falls through to QueryPage.
            if (dicParam.ContainsKey("IS_ALL") && !String.IsNullOrEmpty(dicParam["IS_ALL"]))
            {
                if (dicParam["IS_ALL"].ToString() == "1")
                {
                    isAll = true;
                }
            }
            if (isAll)
            {
                // The unpaged result places the rows under StaticConstant.DT_RESULT with FLAG set
                // to "1", in a new dictionary instead of the one QueryPage would return.
                IDictionary<string, object> dict = new Dictionary<string, object>();
                dict[StaticConstant.DT_RESULT] = paser.Query(dicParam);
                dict["FLAG"] = "1";
                return dict;

            }
            return paser.QueryPage(dicParam);
        }

        /// <summary>
        /// 将逗号分隔的值转换为带引号的SQL IN列表
        /// </summary>
        /// <param name="values"></param>
        /// <returns></returns>
        private static string ToSqlInList(string values)
        {
            // Each comma-separated item is trimmed of spaces, then of single quotes at its ends,
            // and then any inner quote is doubled. For example, "A, 'B',C'D" becomes
            // 'A','B','C''D'. Empty items, and an empty input, produce '' entries.
            List<string> items = new List<string>();
            foreach (string item in values.Split(','))
            {
                string value = item.Trim().Trim('\'').Replace("'", "''");
                items.Add("'" + value + "'");
            }
            return string.Join(",", items.ToArray());
        }

        /// <summary>
        /// PV财务结算
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        public void FIBalancePurReturnOrder(DbTransaction tran, IDictionary<string, string> dicData)
        {
            int resultNum = 0;
            // All four #-delimited keys must be present and non-empty before any update runs; a
            // null dictionary or a missing or empty key raises DataAccessException, and nothing is
            // written.
            if (dicData != null)
            {
                if (!dicData.ContainsKey("#PUR_RETURN_ID#") || string.IsNullOrEmpty(dicData["#PUR_RETURN_ID#"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.PVFIBalancePurReturnOrder,获取专营店销退申请ID失败！");
                }
                if (!dicData.ContainsKey("#USER_ID#") || string.IsNullOrEmpty(dicData["#USER_ID#"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.PVFIBalancePurReturnOrder,获取当前登录用户ID失败！");
                }
                if (!dicData.ContainsKey("#UPDATE_CONTROL_ID_M#") || string.IsNullOrEmpty(dicData["#UPDATE_CONTROL_ID_M#"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.PVFIBalancePurReturnOrder，获取并发控制字段主单失败！");
                }
                if (!dicData.ContainsKey("#UPDATE_CONTROL_ID#") || string.IsNullOrEmpty(dicData["#UPDATE_CONTROL_ID#"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.PVFIBalancePurReturnOrder，获取并发控制字段失败！");
                }
            }
            else
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.PVFIBalancePurReturnOrder,获取数据输入参数失败！");
            }

            /*更新采购销退主单并选择主单的并发控制字段*/
            resultNum = DBHelper.UpdateDataInfo(strPath + "更新采购销退单PV财务结算主", dicData, tran);
            // The statement is looked up by strPath plus a name and runs with the whole dicData
            // inside tran. If no rows are affected, a ConcurrencyException is raised and the
            // detail update is never attempted.
            if (!(resultNum > 0))
            {
                throw new ConcurrencyException();
            }

            /*更新采购销退子单并选择子单的并发控制字段*/
            resultNum = DBHelper.UpdateDataInfo(strPath + "更新采购销退单PV财务结算明细", dicData, tran);
            // The detail update runs in the same transaction, so a ConcurrencyException here comes
            // after a header change already made in tran; nothing here commits or rolls back that
            // transaction.
            if (!(resultNum > 0))
            {
                throw new ConcurrencyException();
            }
        }

        /// <summary>
        /// 审核采购单销单
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        public void AuditPurReturnOrder(DbTransaction tran, IDictionary<string, string> dicData)
        {
            int resultNum = 0;
            // Only the four keys below are checked. EMP_ID is bound in the header update, and
            // DLR_ID, CAR_BRAND_CODE, CAR_ID and PUR_RETURN_CODE are read after both updates
            // without any check, so callers must supply them as well.
            if (dicData != null)
            {
                if (!dicData.ContainsKey("PUR_RETURN_ID") || string.IsNullOrEmpty(dicData["PUR_RETURN_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.AuditPurReturnOrder,获取专营店销退申请ID失败！");
                }
                if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.AuditPurReturnOrder,获取当前登录用户ID失败！");
                }
                if (!dicData.ContainsKey("M_UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicData["M_UPDATE_CONTROL_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.AuditPurReturnOrder，获取并发控制字段主单失败！");
                }
                if (!dicData.ContainsKey("D_UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicData["D_UPDATE_CONTROL_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.AuditPurReturnOrder，获取并发控制字段失败！");
                }
            }
            else
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.AuditPurReturnOrder,获取数据输入参数失败！");
            }

            /*更新采购销退主单并选择主单的并发控制字段*/
            string strSql = @"UPDATE T_VE_BU_PUR_RETURN_ORDER A /*采购销退主单*/
                   SET A.RETURN_STATUS     = '200', /*销退状态*/
                       A.AUDIT_EMP_ID      = @EMP_ID, /*审核人员ID*/
                       A.AUDIT_DATE        = SYSDATE, /*审核日期*/
                       A.MODIFIER          = @USER_ID, /*最后更新人员*/
                       A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                       A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
                 WHERE A.UPDATE_CONTROL_ID = @M_UPDATE_CONTROL_ID
                   AND A.PUR_RETURN_ID = @PUR_RETURN_ID
                   AND A.RETURN_STATUS = '100'";
            // The header moves from status '100' to '200' only when its stored UPDATE_CONTROL_ID
            // equals M_UPDATE_CONTROL_ID. SYS_GUID() then replaces the control id, so a second
            // audit with the same old value, or a header not at '100', affects no rows and throws
            // ConcurrencyException. The listed names match the @ placeholders in strSql.
            resultNum = SqlQueryParser.Update(strSql, dicData, tran, "USER_ID", "M_UPDATE_CONTROL_ID", "PUR_RETURN_ID", "EMP_ID");
            if (!(resultNum > 0))
            {
                throw new ConcurrencyException();
            }

            /*更新采购销退子单并选择子单的并发控制字段*/
            string strSql1 = @"UPDATE T_VE_BU_PUR_RETURN_ORDER_D A /*采购销退明细单*/
                   SET A.MODIFIER          = @USER_ID, /*最后更新人员*/
                       A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                       A.UPDATE_CONTROL_ID = SYS_GUID(), /*并发控制字段*/
                       A.RETURN_STATUS     = '200' /*销退状态*/
                 WHERE A.UPDATE_CONTROL_ID = @D_UPDATE_CONTROL_ID
                   AND A.PUR_RETURN_ID = @PUR_RETURN_ID
                   AND A.RETURN_STATUS = '100'";
            // Details are matched by one D_UPDATE_CONTROL_ID together with PUR_RETURN_ID, so only
            // details that carry that control id and are still at '100' move to '200'. When none
            // match, the header change already made in tran is followed by a ConcurrencyException.
            resultNum = SqlQueryParser.Update(strSql1, dicData, tran, "USER_ID", "D_UPDATE_CONTROL_ID", "PUR_RETURN_ID");
            if (!(resultNum > 0))
            {
                throw new ConcurrencyException();
            }
            //插入车辆变更履历表
            IDictionary<string, string> dicData1 = new Dictionary<string, string>();
            // The change record uses DLR_ID as both source and target place, each with place type
            // '2'. It links back to this return through CHANGE_BILL_ID, CHANGE_BILL_CODE and bill
            // type '4'.
            dicData1["DLR_ID"] = dicData["DLR_ID"].ToString();
            dicData1["CHANGE_EMP_ID"] = dicData["EMP_ID"].ToString();
            dicData1["TAGET_PLACE_ID"] = dicData["DLR_ID"].ToString();
            dicData1["SOURCE_PLACE_ID"] = dicData["DLR_ID"].ToString();
            dicData1["SOURCE_PLACE_TYPE"] = "2";
            dicData1["TAGET_PLACE_TYPE"] = "2";
            dicData1["CAR_BRAND_CODE"] = dicData["CAR_BRAND_CODE"].ToString();
            dicData1["CAR_ID"] = dicData["CAR_ID"].ToString();
            dicData1["USER_ID"] = dicData["USER_ID"].ToString();
            dicData1["CHANGE_BILL_ID"] = dicData["PUR_RETURN_ID"].ToString();
            dicData1["CHANGE_BILL_CODE"] = dicData["PUR_RETURN_CODE"].ToString();
            dicData1["CHANGE_BILL_TYPE"] = "4";
            dicData1["CHANGE_TYPE_ID"] = "RETDLRBUS";

            // The record is written through dCarChange in the same transaction, and only after
            // both status updates have affected at least one row.
            dCarChange.AddCarChangeRecord(tran, dicData1);
        }
    }
}
