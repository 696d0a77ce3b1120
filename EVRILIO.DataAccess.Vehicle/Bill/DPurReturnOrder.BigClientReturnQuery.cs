/*
 * Reads and updates big-customer sales-return orders for vehicles in an Oracle database.
 * QuerySaleReturnBigClient builds one joined header/detail SELECT, appends filters taken from the
 * string dictionary, and returns either every row or one page; the private ToSafeInList turns
 * comma-separated values into quoted IN lists for it. The rows it returns carry the control ids
 * and ids (M_UPDATE_CONTROL_ID, D_UPDATE_CONTROL_ID, UPDATE_CONTROL_CAR_STORE_ID, INV_APPLY_D_ID)
 * that the update methods compare against, and each guarded update replaces the control id with
 * SYS_GUID(), so a caller holding an old value changes no row. All updates run on the caller's
 * DbTransaction, and those that check their row count throw ConcurrencyException when nothing
 * matched. Three small queries read a VIN by RFID, a purchase order type, and the latest sale and
 * VIP order rows for a VIN.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Vehicle.Car;

namespace EVRILIO.DataAccess.Vehicle.Bill
{
    public partial class DPurReturnOrder
    {
        /// <summary>
        /// 销退申请单【大客户】查询
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QuerySaleReturnBigClient(IDictionary<string, string> dicParam)
        {
            #region sql
            // The parser is local to this call, so every condition appended below belongs to this
            // query only. Several selected aliases are shaped for the update methods further down:
            // M_UPDATE_CONTROL_ID and D_UPDATE_CONTROL_ID for the header and detail updates,
            // UPDATE_CONTROL_CAR_STORE_ID for the car store update, and INV_APPLY_D_ID for the
            // invoice application update.
            SqlQueryParser sqlPaser = new SqlQueryParser();
            // All joins are plain inner joins, so a detail row B is returned only when its car
            // also has a matching row in T_MDM_DLR_CAR (by brand, CAR_ID and VIN), in
            // T_MDM_DLR_CAR_STORE, in the configuration/colour view and in V_VE_PUR_ORDER. A car
            // missing from any of them drops out instead of showing empty columns. Name columns
            // come from scalar subqueries: no match gives NULL, while more than one match makes
            // Oracle reject the statement. Colour columns join name and code, e.g. Red and R01
            // give Red/R01.
            sqlPaser.Sql(@"SELECT 0 IS_SELECTED,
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
                                   F_CYVATRA_GET_EMPNAME_BY_USERID(A.AUDIT_EMP_ID) AUDIT_EMP_NAME, /*审核人员NAME*/
                                   A.AUDIT_DATE, /*审核日期*/
                                   A.FI_AUDIT_EMP_ID, /*财务审核人员ID*/
                                   F_CYVATRA_GET_EMPNAME_BY_USERID(A.FI_AUDIT_EMP_ID) FI_AUDIT_EMP_NAME, /*财务审核人员NAME*/
                                   A.FI_AUDIT_TIME, /*财务审核时间*/
       
                                   DECODE(A.IS_ENABLE, '1', '启用', '停用') M_IS_ENABLE_NAME, /*是否可用*/
                                   A.UPDATE_CONTROL_ID AS M_UPDATE_CONTROL_ID, /*并发控制字段*/
                                   A.PV_AUDIT_EMP_ID, /*PV审核人员ID*/
                                   F_CYVATRA_GET_EMPNAME_BY_USERID(A.PV_AUDIT_EMP_ID) PV_AUDIT_EMP_NAME, /*PV审核人员NAME*/
                                   A.PV_AUDIT_DATE, /*PV审核日期*/
                                   A.PV_FI_AUDIT_EMP_ID, /*PV财务审核人员ID*/
                                   F_CYVATRA_GET_EMPNAME_BY_USERID(A.PV_FI_AUDIT_EMP_ID) PV_FI_AUDIT_EMP_NAME, /*PV审核人员NAME*/
                                   A.PV_FI_AUDIT_TIME, /*PV财务审核时间*/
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
                                   VP.CAR_COLOR_NAME || '/' || VP.CAR_COLOR_CODE CAR_COLOR, /*车身颜色*/
                                   VP.CAR_INCOLOR_NAME || '/' || VP.CAR_INCOLOR_CODE CAR_INCOLOR, /*内饰颜色*/
                                   B.OUT_HOUSE_ID, /*出库仓库*/
                                   (SELECT SH.CAR_HOUSE_NAME
                                      FROM T_VE_DB_CAR_STOCK_HOUSE SH
                                     WHERE SH.ANSWER_CODE = B.OUT_HOUSE_ID
                                       AND SH.IS_ENABLE = '1') OUT_HOUSE, /*出库仓库名*/
                                   B.PUR_RETURN_HOUSE_ID, /*销退仓库*/
                                   (SELECT SH.CAR_HOUSE_NAME
                                      FROM T_VE_DB_CAR_STOCK_HOUSE SH
                                     WHERE SH.ANSWER_CODE = B.PUR_RETURN_HOUSE_ID
                                       AND SH.IS_ENABLE = '1') PUR_RETURN_HOUSE, /*销退仓库名*/
                                   B.RETURN_AMOUNT, /*销退车款*/
                                   B.RETURN_QTY, /*销退数量  可重复*/
                                   B.INVOICE_NO, /*发票号*/
                                   B.INVOICE_HANDLE_METHOD, /*发票处理方式  1.未申请发票2.已经申请发票但是没有开发票3.回收作废4.开红票*/
                                   B.IS_DEDUCT, /*是否抵扣  0-发票未抵扣；1-发票已抵扣*/
                                   TO_CHAR(VPO.CHECK_INSTOCK_DATE,'YYYY-MM-DD HH24:MI:SS') AS ACCEPTANCE_DATE, /*验收时间*/
                                   B.REMARK, /*备注*/
                                   B.CAR_BRAND_CODE, /*品牌编码*/
                                   (SELECT CB.CAR_BRAND_CN
                                      FROM T_MDM_CAR_BRAND CB
                                     WHERE CB.CAR_BRAND_CODE = B.CAR_BRAND_CODE
                                       AND CB.IS_ENABLE = '1') CAR_BRAND_CN, /*品牌编码名*/
                                   B.IS_ENABLE, /*是否可用*/
                                   DECODE(B.IS_ENABLE, '1', '启用', '停用') D_IS_ENABLE_NAME, /*是否可用*/
                                   B.UPDATE_CONTROL_ID D_UPDATE_CONTROL_ID, /*并发控制字段*/
                                   B.RETURN_STATUS AS D_RETURN_STATUS, /*子单销退状态*/
                                   F_DB_GETLOOKVALUE('VE0040', B.RETURN_STATUS, '') D_RETURN_STATUS_NAME, /*子单销退状态名*/
                                   VPO.PUR_ORDER_CODE, /*采购单编号*/
                                   VPO.PURCASH_TYPE_NAME, /*采购单类型*/
                                   VPO.CONFIR_DATE, /*确认时间*/
                                   VPO.CAR_COLOR_PRICE, /*颜色价格*/
                                   VPO.CAR_INCOLOR_PRICE, /*内饰价格*/
                                   VPO.CAR_PRICE, /*车辆单价*/
                                   VPO.CAR_PRODUCT_PRICE,
                                   VP.BASE_SERIES_CNCODE, /* 基准车系名称*/
                                   VP.CAR_SERIES_CNCODE /* 车系名称*/,
                                   VP.CAR_INCOLOR_NAMECODE /*内饰色名称&编码*/,
                                   VP.CAR_COLOR_NAMECODE /* 车身颜色名称&编码*/,
                                   A.BIG_CUS_RETURN_TYPE,
                                   CS.MOVE_STATE,
                                   F_DB_GETLOOKVALUE('VE0272', A.BIG_CUS_RETURN_TYPE, '') AS BIG_CUS_RETURN_TYPE_NAME,
                                   (SELECT IND.INV_APPLY_D_ID
                                        FROM T_VE_BU_INV_APPLY_M INM, T_VE_BU_INV_APPLY_D IND
                                        WHERE INM.INV_APPLY_M_ID = IND.INV_APPLY_M_ID
                                        AND IND.IS_ENABLE = '1'
                                        AND IND.LINK_ORDER_ID=B.PUR_ORDER_D_ID) AS INV_APPLY_D_ID,
                                    (SELECT IND.INVOICE_APPLY_STATUS
                                        FROM T_VE_BU_INV_APPLY_M INM, T_VE_BU_INV_APPLY_D IND
                                        WHERE INM.INV_APPLY_M_ID = IND.INV_APPLY_M_ID                                        
                                        AND IND.IS_ENABLE = '1'
                                        AND IND.LINK_ORDER_ID=B.PUR_ORDER_D_ID) AS INV_APPLY_STATUS,       
                                   F_CYVATRA_GET_EMPNAME_BY_USERID(A.CREATOR) CREATOR_NAME
                              FROM T_VE_BU_PUR_RETURN_ORDER     A /*采购销退主单*/,
                                   T_VE_BU_PUR_RETURN_ORDER_D   B, /*采购销退明细单*/
                                   T_MDM_DLR_CAR                C,
                                   T_MDM_DLR_CAR_STORE          CS,
                                   V_VE_BASE_CARTYPECONFIGCOLOR VP,
                                   V_VE_PUR_ORDER               VPO
                             WHERE A.PUR_RETURN_ID = B.PUR_RETURN_ID
                               AND B.CAR_BRAND_CODE = C.CAR_BRAND_CODE
                               AND B.CAR_ID = C.CAR_ID
                               AND B.VIN = C.VIN
                               AND B.CAR_ID = CS.CAR_ID
                               AND B.VIN = CS.VIN
                               AND C.CAR_CONFIG_ID=VP.CAR_CONFIG_ID
                               AND B.CAR_COLOR_ID = VP.CAR_COLOR_ID
                               AND B.CAR_INCOLOR_ID = VP.CAR_INCOLOR_ID
                               AND B.PUR_ORDER_D_ID = VPO.PUR_ORDER_D_ID
                               AND A.IS_ENABLE = '1'
                               AND B.IS_ENABLE = '1'   
                        ");
            #endregion

            #region 查询依据
            // The brand list is quoted item by item. For example, CAR_BRAND_CODE_LIST = "A1,B2"
            // appends AND B.CAR_BRAND_CODE IN ('A1','B2'). An absent or empty value adds no
            // condition.
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && dicParam["CAR_BRAND_CODE_LIST"].ToString() != string.Empty)
            {
                sqlPaser.Sql("   AND B.CAR_BRAND_CODE IN (" + ToSafeInList(dicParam["CAR_BRAND_CODE_LIST"].ToString()) + ")");
            }
            // The single brand code is bound as a CHAR parameter under its key rather than pasted
            // into the text. When both this and the list above apply, the two conditions are
            // ANDed, so a row must satisfy each.
            sqlPaser.Sql("CAR_BRAND_CODE", "   AND B.CAR_BRAND_CODE =@CAR_BRAND_CODE", DbDataType.CHAR);

            // This configuration filter works on the dealer-car row C, not on the detail row B.
            // The condition text is produced by StringHelper.GetQueryConditionUseOr from the raw
            // value, the column name and 600, and is appended as returned.
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && dicParam["CAR_CONFIG_ID"].ToString() != string.Empty)
            {
                sqlPaser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"].ToString(), "C.CAR_CONFIG_ID", 600));
            }

            // The body and interior colour filters also target C and take comma-separated values
            // through ToSafeInList. For example, CAR_COLOR_ID = "X, 'Y'" becomes IN ('X','Y'),
            // because the second item is trimmed and its own quotes are stripped before
            // re-quoting.
            if (dicParam.ContainsKey("CAR_COLOR_ID") && dicParam["CAR_COLOR_ID"].ToString() != string.Empty)
            {
                sqlPaser.Sql("   AND C.CAR_COLOR_ID IN (" + ToSafeInList(dicParam["CAR_COLOR_ID"]) + ")");
            }

            if (dicParam.ContainsKey("CAR_INCOLOR_ID") && dicParam["CAR_INCOLOR_ID"].ToString() != string.Empty)
            {
                sqlPaser.Sql("   AND C.CAR_INCOLOR_ID IN (" + ToSafeInList(dicParam["CAR_INCOLOR_ID"]) + ")");
            }

            // VIN accepts either a list or a single value. A comma anywhere after the first
            // character selects the exact-match IN list. A single VIN, or one whose only comma is
            // in first position (IndexOf returns 0), takes the LIKE branch.
            if (dicParam.ContainsKey("VIN") && dicParam["VIN"].ToString() != string.Empty)
            {
                if (dicParam["VIN"].ToString().IndexOf(",") > 0)
                {
                    sqlPaser.Sql("   AND C.VIN IN (" + ToSafeInList(dicParam["VIN"].ToString()) + ")");
                }
                else
                {
                    // A single VIN is bound as a parameter and matched with LIKE, with the
                    // wildcard placement set by PercentSignStyle.After.
                    sqlPaser.Like("VIN", "   AND C.VIN LIKE @VIN", PercentSignStyle.After);
                }
            }
            // Return type and status are bound as CHAR parameters under their own keys.
            // RETURN_STATUS here filters the detail status B.RETURN_STATUS, not the header status.
            sqlPaser.Sql("PUR_RETURN_TYPE", "   AND A.PUR_RETURN_TYPE=@PUR_RETURN_TYPE", DbDataType.CHAR);
            sqlPaser.Sql("RETURN_STATUS", "   AND B.RETURN_STATUS=@RETURN_STATUS", DbDataType.CHAR);

           

            // APPLY_FLAG = "1" narrows the result to return type '11' and to detail rows whose
            // status fits the big-customer return type. Types '1', '2' and '3' need detail status
            // '850', and type '0' needs '102'. Rows with a NULL big-customer type are excluded.
            // Any other flag value, or no flag, leaves these conditions out.
            if (dicParam.ContainsKey("APPLY_FLAG") && dicParam["APPLY_FLAG"].ToString() == "1")
            {
                sqlPaser.Sql("  AND A.PUR_RETURN_TYPE='11'");
                sqlPaser.Sql("  AND (((A.BIG_CUS_RETURN_TYPE='2' OR A.BIG_CUS_RETURN_TYPE='1' OR A.BIG_CUS_RETURN_TYPE='3') AND B.RETURN_STATUS='850') OR (A.BIG_CUS_RETURN_TYPE='0' AND B.RETURN_STATUS='102'))");
            }

            // The return code is matched with LIKE on the bound parameter, and only when a
            // non-empty code is given.
            if (dicParam.ContainsKey("PUR_RETURN_CODE") && dicParam["PUR_RETURN_CODE"].ToString() != string.Empty)
            {
                sqlPaser.Like("PUR_RETURN_CODE", " AND A.PUR_RETURN_CODE LIKE @PUR_RETURN_CODE", PercentSignStyle.After);
            }
            #endregion

            #region 查询
            // IS_ALL chooses between the full result and a page. Only the exact string "1" selects
            // the full result; "0", "true", an empty value or a missing key all fall through to
            // paging.
            bool bl = false;

            if (dicParam.ContainsKey("IS_ALL") && !string.IsNullOrEmpty(dicParam["IS_ALL"]))
            {
                if (dicParam["IS_ALL"].ToString() == "1")
                {
                    bl = true;
                }
            }

            if (bl)
            {
                // The full result is wrapped in a new dictionary under StaticConstant.DT_RESULT,
                // matching the IDictionary return type. The paged branch returns whatever
                // dictionary QueryPage builds.
                IDictionary<string, object> dic3 = new Dictionary<string, object>();
                dic3[StaticConstant.DT_RESULT] = sqlPaser.Query(dicParam);
                return dic3;
            }

            else
            {
                return sqlPaser.QueryPage(dicParam);
            }
            #endregion
        }

        /// <summary>
        /// 将逗号分隔的值列表转为带引号转义的IN列表
        /// </summary>
        /// <param name="strList"></param>
        /// <returns></returns>
        private static string ToSafeInList(string strList)
        {
            // The input is split on commas and each item is trimmed. One pair of surrounding
            // single quotes is stripped, any remaining single quote is doubled, and the item is
            // wrapped in quotes. For example, "A1, 'B2',O'K" gives 'A1','B2','O''K'. Empty items
            // are kept: "A,,B" gives 'A','','B', and an empty input gives ''.
            List<string> lstItem = new List<string>();
            foreach (string strItem in strList.Split(','))
            {
                string strValue = strItem.Trim();
                // The length check stops a lone quote from counting as both the opening and the
                // closing quote. A single "'" is instead doubled and wrapped, giving ''''.
                if (strValue.Length >= 2 && strValue.StartsWith("'") && strValue.EndsWith("'"))
                {
                    strValue = strValue.Substring(1, strValue.Length - 2);
                }
                // Doubling quotes after stripping is what keeps a value such as O'K inside its
                // literal, so the IN list stays one list of string constants.
                lstItem.Add("'" + strValue.Replace("'", "''") + "'");
            }
            return string.Join(",", lstItem.ToArray());
        }

        /// <summary>
        /// 修改采购售后单主信息【大客户】
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int UpdateBigClientReturnM(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            #region 校验
            // Five keys must be present and non-empty. The first one that is absent or empty
            // throws DataAccessException, and a null dictionary throws as well, so no update is
            // sent without them.
            if (dicParam != null)
            {
                if (!dicParam.ContainsKey("RETURN_STATUS") || string.IsNullOrEmpty(dicParam["RETURN_STATUS"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.UpdateBigClientReturnM,获取RETURN_STATUS失败！");
                }
                if (!dicParam.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParam["USER_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.UpdateBigClientReturnM,获取USER_ID失败！");
                }
                if (!dicParam.ContainsKey("M_UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParam["M_UPDATE_CONTROL_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.UpdateBigClientReturnM,获取M_UPDATE_CONTROL_ID失败！");
                }
                if (!dicParam.ContainsKey("PUR_RETURN_ID") || string.IsNullOrEmpty(dicParam["PUR_RETURN_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.UpdateBigClientReturnM,获取M_UPDATE_CONTROL_ID失败！");
                }
                if (!dicParam.ContainsKey("PUR_RETURN_STATUS") || string.IsNullOrEmpty(dicParam["PUR_RETURN_STATUS"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.UpdateBigClientReturnM,获取PUR_RETURN_STATUS失败！");
                }

            }
            else
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.UpdateBigClientReturnM,获取数据输入参数失败！");
            }
            #endregion

            #region

           // This is an optimistic update of the header. The row changes only while its control id
           // still equals M_UPDATE_CONTROL_ID and its status still equals PUR_RETURN_STATUS, the
           // status the caller expects to move from; RETURN_STATUS is the status to move to. A
           // header read in status S1 moves to S2 only if it is still S1. Writing SYS_GUID() into
           // UPDATE_CONTROL_ID makes a second caller holding the old id match no row. The PV
           // finance audit fields are stamped with EMP_ID and the database time.
           int iCnt= SqlQueryParser.Update(@"UPDATE T_VE_BU_PUR_RETURN_ORDER A /*采购销退主单*/
                 SET A.RETURN_STATUS      = @RETURN_STATUS, /*销退状态*/
                     A.PV_FI_AUDIT_EMP_ID = @EMP_ID, /*PV审核人员ID*/
                     A.PV_FI_AUDIT_TIME   = SYSDATE, /*PV审核日期*/
                     A.MODIFIER           = @USER_ID, /*最后更新人员*/
                     A.LAST_UPDATED_DATE  = SYSDATE, /*最后更新时间*/
                     A.UPDATE_CONTROL_ID  = SYS_GUID() /*并发控制字段*/
               WHERE A.UPDATE_CONTROL_ID = @M_UPDATE_CONTROL_ID
                 AND A.PUR_RETURN_ID = @PUR_RETURN_ID
                 AND A.RETURN_STATUS = @PUR_RETURN_STATUS", dicParam, tran,
                 new string[] { "RETURN_STATUS", "USER_ID", "M_UPDATE_CONTROL_ID", "PUR_RETURN_ID", "PUR_RETURN_STATUS", "EMP_ID" }); 

            // Zero rows means the header was changed by someone else, has moved to another status,
            // or does not exist. Each case is reported as ConcurrencyException so the work in the
            // transaction does not go on from a stale header.
            if (iCnt <= 0)
            {
                throw new ConcurrencyException();
            }
            return iCnt;
            #endregion
        }

        /// <summary>
        /// 修改采购售后单子信息
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int UpdateBigClientReturnD(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            #region 校验
            // These are the same checks as the header update, plus INVOICE_HANDLE_METHOD, which is
            // written into the detail rows. D_UPDATE_CONTROL_ID is the detail control id that the
            // query above returns under that alias.
            if (dicParam != null)
            {
                if (!dicParam.ContainsKey("RETURN_STATUS") || string.IsNullOrEmpty(dicParam["RETURN_STATUS"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.UpdateBigClientReturnD,获取RETURN_STATUS失败！");
                }
                if (!dicParam.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParam["USER_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.UpdateBigClientReturnD,获取USER_ID失败！");
                }
                if (!dicParam.ContainsKey("D_UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParam["D_UPDATE_CONTROL_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.UpdateBigClientReturnD,获取D_UPDATE_CONTROL_ID失败！");
                }
                if (!dicParam.ContainsKey("PUR_RETURN_ID") || string.IsNullOrEmpty(dicParam["PUR_RETURN_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.UpdateBigClientReturnD,获取M_UPDATE_CONTROL_ID失败！");
                }
                if (!dicParam.ContainsKey("PUR_RETURN_STATUS") || string.IsNullOrEmpty(dicParam["PUR_RETURN_STATUS"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.UpdateBigClientReturnD,获取PUR_RETURN_STATUS失败！");
                }
                if (!dicParam.ContainsKey("INVOICE_HANDLE_METHOD") || string.IsNullOrEmpty(dicParam["INVOICE_HANDLE_METHOD"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.UpdateBigClientReturnD,获取INVOICE_HANDLE_METHOD失败！");
                }
               
            }
            else
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.UpdateBigClientReturnD,获取数据输入参数失败！");
            }
            #endregion

            // Detail rows are chosen by the header id PUR_RETURN_ID together with the detail
            // control id and the expected old status. The header id alone would match every detail
            // of the return; the control id limits the update to rows still carrying the value the
            // caller read. Each updated row gets its own new SYS_GUID().
            int iCnt = SqlQueryParser.Update(@"UPDATE T_VE_BU_PUR_RETURN_ORDER_D A /*采购销退明细单*/
                    SET A.MODIFIER          = @USER_ID, /*最后更新人员*/
                        A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                        A.UPDATE_CONTROL_ID = SYS_GUID(), /*并发控制字段*/
                        A.INVOICE_HANDLE_METHOD=@INVOICE_HANDLE_METHOD,
                        A.RETURN_STATUS     = @RETURN_STATUS /*销退状态*/          
                  WHERE A.UPDATE_CONTROL_ID = @D_UPDATE_CONTROL_ID
                    AND A.PUR_RETURN_ID = @PUR_RETURN_ID
                    AND A.RETURN_STATUS = @PUR_RETURN_STATUS"
                    , dicParam, tran
                    , new string[] { "USER_ID", "INVOICE_HANDLE_METHOD", "D_UPDATE_CONTROL_ID", "PUR_RETURN_ID", "PUR_RETURN_STATUS", "RETURN_STATUS" });

            // No matching detail raises ConcurrencyException. If more than one row matches, that
            // is accepted and the count is returned.
            if (iCnt <= 0)
            {
                throw new ConcurrencyException();
            }
            return iCnt;
        }

        /// <summary>
        /// 修改发票申请单状态
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int UpdateINVApplyStatus(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            #region 校验
            // The new status, the user and the invoice application detail id (INV_APPLY_D_ID from
            // the query above) are required. If any of them is missing, the update is never
            // issued.
            if (dicParam != null)
            {
                if (!dicParam.ContainsKey("INVOICE_APPLY_STATUS") || string.IsNullOrEmpty(dicParam["INVOICE_APPLY_STATUS"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.UpdateINVApplyStatus,获取INVOICE_APPLY_STATUS失败！");
                }
                if (!dicParam.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParam["USER_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.UpdateINVApplyStatus,获取USER_ID失败！");
                }
                if (!dicParam.ContainsKey("INV_APPLY_D_ID") || string.IsNullOrEmpty(dicParam["INV_APPLY_D_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.UpdateINVApplyStatus,获取INV_APPLY_D_ID失败！");
                }
                
            }
            else
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurReturnOrder.UpdateINVApplyStatus,获取数据输入参数失败！");
            }
            #endregion

            // The invoice application detail is cancelled by setting IS_ENABLE to '0' and takes the
            // given status. No control id is compared here, so zero rows can only mean that
            // INV_APPLY_D_ID was not found.
            int iCnt = SqlQueryParser.Update(@"UPDATE T_VE_BU_INV_APPLY_D D
                SET D.IS_ENABLE='0',
                    D.INVOICE_APPLY_STATUS = @INVOICE_APPLY_STATUS,
                    D.MODIFIER             = @USER_ID,
                    D.LAST_UPDATED_DATE    = SYSDATE,
                    D.UPDATE_CONTROL_ID    = SYS_GUID()
                WHERE D.INV_APPLY_D_ID = @INV_APPLY_D_ID
            "
                    , dicParam, tran
                    , new string[] { "USER_ID", "INV_APPLY_D_ID", "INVOICE_APPLY_STATUS" });
            // When at least one row is cancelled, the count is returned to the caller unchanged.
            if (iCnt <= 0)
            {
                throw new ConcurrencyException();
            }
            return iCnt;
        }

        /// <summary>
        /// 修改车辆状态
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int UpdateCarStoreAssginInfo(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // This releases the car's assignment. ASSING_CODE is set to '', which Oracle stores as
            // NULL, and ASSIGN_FLAG is set to '0'. The row is found by VIN and guarded by
            // UPDATE_CONTROL_CAR_STORE_ID, the store control id returned by
            // QuerySaleReturnBigClient. It then gets a new SYS_GUID(), so the same id cannot
            // update it twice.
            int iCnt = SqlQueryParser.Update(@"UPDATE T_MDM_DLR_CAR_STORE CS
                 SET CS.ASSING_CODE='',
                     CS.ASSIGN_FLAG='0',
                     LAST_UPDATED_DATE = SYSDATE,
                     MODIFIER          = @USER_ID,
                     UPDATE_CONTROL_ID = SYS_GUID()
               WHERE CS.VIN = @VIN   
                 AND CS.UPDATE_CONTROL_ID = @UPDATE_CONTROL_CAR_STORE_ID", dicParam, tran,
                 new string[] { "USER_ID", "VIN", "UPDATE_CONTROL_CAR_STORE_ID" });

            // A changed or missing store row raises ConcurrencyException, like the header and
            // detail updates.
            if (iCnt <= 0)
            {
                throw new ConcurrencyException();
            }
            return iCnt;
        }

        /// <summary>
        /// 修改车籍状态
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>        
        public int UpdateSaleCar(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // This clears the customer and the delivery dealer code on the sale record for the
            // VIN; '' stores NULL in Oracle. The IN subquery reads control ids from the same table
            // for the same VIN, so every row with that VIN and a non-NULL control id passes it,
            // and the rows are in effect selected by VIN alone.
            int iCnt = SqlQueryParser.Update(@"UPDATE T_MDM_DLR_CAR_SALE CS
                 SET CS.CUST_ID='',
                     CS.DELIVERY_DLR_CODE='',
                     LAST_UPDATED_DATE = SYSDATE,
                     MODIFIER          = @USER_ID,
                     UPDATE_CONTROL_ID = SYS_GUID()
               WHERE CS.VIN = @VIN
                 AND CS.UPDATE_CONTROL_ID IN (SELECT A.UPDATE_CONTROL_ID FROM T_MDM_DLR_CAR_SALE A WHERE A.VIN=@VIN)", dicParam, tran,
                 new string[] { "USER_ID", "VIN" });

            // Unlike the other updates, zero rows is not an error here: a VIN with no sale record
            // simply returns 0.
            return iCnt;
        }

        /// <summary>
        /// 根据RFDI获取VIN三个号集团要求  
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryVINByRFID(IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlPaser = new SqlQueryParser();
            // The whole statement is registered under the RFID key and binds both @RFID and
            // @DLR_ID from dicParam. The result is a table of VIN values for that RFID and dealer,
            // which may be empty or hold several rows.
            sqlPaser.Sql("RFID", "SELECT A.VIN FROM T_VE_BU_CAR_RFID A WHERE A.RFID=@RFID AND A.DLR_ID=@DLR_ID", DbDataType.CHAR);
            return sqlPaser.Query(dicParam);
        }

        /// <summary>
        /// 查询采购单类型
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryPurOrderType(IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlPaser = new SqlQueryParser();
            // The purchase order header and detail are joined so the order type can be read from
            // the header while the filter works on the detail VIN. When one VIN appears in several
            // order details, one row per detail is returned.
            sqlPaser.Sql(@"SELECT M.PURCHASE_ORDER_TYPE_ID
                           FROM T_VE_BU_PUR_ORDER M, T_VE_BU_PUR_ORDER_D D
                          WHERE M.PUR_ORDER_ID = D.PUR_ORDER_ID
                        ");
            // The VIN filter is bound as a CHAR parameter under its key.
            sqlPaser.Sql("VIN"
                                      , "    AND D.VIN=@VIN"
                                      , DbDataType.CHAR);
            return sqlPaser.Query(dicParam);
        }

        /// <summary>
        /// 查询大客户VIP记录
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QuerySaleOrder(IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlPaser = new SqlQueryParser();
            // This ties a sale order detail to its header, to its VIP order detail and header, and
            // to a customer relation row of type '01' whose RELATION_NO equals the VIP detail
            // code. The correlated subquery keeps only the detail with the latest
            // LAST_UPDATED_DATE for its VIN, and two details sharing that latest time both come
            // back. The four control ids are returned under separate aliases so each table's value
            // reaches the caller. WHERE 1 = 1 lets every condition, including the appended one,
            // start with AND.
            sqlPaser.Sql(@"SELECT OD.SALE_ORDER_ID,OD.SALE_ORDER_STATE,
       VOD.VIP_ORDER_D_ID,VO.VIP_ORDER_ID,VO.UPDATE_CONTROL_ID AS UPDATE_CONTROL_ID_VIP_M,
       VOD.UPDATE_CONTROL_ID AS UPDATE_CONTROL_ID_VIP_D,
       OD.UPDATE_CONTROL_ID AS UPDATE_CONTROL_D_ID,
       M.UPDATE_CONTROL_ID AS UPDATE_CONTROL_M_ID,
       M.SALE_ORDER_ID,
       M.SALE_TYPE_ID
  FROM VE.T_VE_BU_SALE_ORDER_D OD,
       VE.T_VE_BU_SALE_ORDER   M,
       T_VE_BU_VIP_ORDER_D     VOD,
       T_VE_BU_VIP_ORDER       VO,
       T_MDM_DLR_CUST_RELATION CR
 WHERE 1 = 1
   AND M.SALE_ORDER_ID = OD.SALE_ORDER_ID
   AND OD.SALE_ORDER_D_ID = VOD.SALE_ORDER_D_ID
   AND VOD.VIP_ORDER_D_CODE = CR.RELATION_NO
   AND VO.VIP_ORDER_ID = VOD.VIP_ORDER_ID
   AND CR.RELATION_TYPE_CODE = '01'
   AND OD.LAST_UPDATED_DATE =
       (SELECT MAX(LAST_UPDATED_DATE)
          FROM VE.T_VE_BU_SALE_ORDER_D ODD
         WHERE ODD.VIN = OD.VIN)
                             ");

            // The VIN filter applies to the sale order detail. Since the subquery above compares
            // by the same VIN, the latest detail is chosen among that VIN's rows.
            sqlPaser.Sql("VIN"
                                      , "    AND OD.VIN=@VIN"
                                      , DbDataType.CHAR);
            return sqlPaser.Query(dicParam);
        }

        string strPath = @"CYVATRA/整车管理/单据/采购销退单/";
        /// <summary>
        /// Field initializers run when a DPurReturnOrder is constructed, so each instance holds its
        /// own helper objects.
        /// </summary>
        DHostCar dHostCar = new DHostCar();
        DCarChange dCarChange = new DCarChange();
        DDlrCar dDlrCar = new DDlrCar();
    }
}
