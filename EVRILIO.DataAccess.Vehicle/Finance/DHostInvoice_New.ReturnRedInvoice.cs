/*
 * Creates red (negative) invoice applications from blue invoice applications tied to a sales
 * return, then moves that return's statuses forward, all on the caller's transaction.
 * AddRedInvoice_New checks four list inputs. It has GetSqlByInvApp_red stage the chosen source
 * applications into T_VE_BU_INV_APPLY_M_TMP under a batch identifier, then groups the staged rows
 * by customer, customer type, deduction flag, red-invoice status and brand. Each staged source
 * gets a new header, with a fresh GUID and an order code from GetOrderCode, plus copies of its
 * enabled detail lines with amounts multiplied by -1. Every statement uses the passed transaction
 * and nothing here commits, so a thrown exception leaves the whole batch to the caller.
 */
using EVRILIO.Tools;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;

namespace EVRILIO.DataAccess.Vehicle.Finance
{
    public partial class DHostInvoice_New
    {
        /// <summary>
        /// 新增红票
        /// </summary>
        public IDictionary<string, object> AddRedInvoice_New(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Filled only after every step succeeds; any failure throws instead of returning a
            // result.
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            // Holds the affected-row count of the most recent Update, so each check must follow
            // its own statement before the next Update overwrites it.
            int iValue = 0;

            #region 参数判断
            // Each of the four keys must be present and non-empty, or a DataAccessException is
            // thrown before anything is written. The values are passed on as raw strings and are
            // not parsed here.
            if (!dicData.ContainsKey("OLD_INV_APPLY_M_ID_LIST") || string.IsNullOrEmpty(dicData["OLD_INV_APPLY_M_ID_LIST"]))
            {
                throw new DataAccessException("发票申请单为空");
            }

            if (!dicData.ContainsKey("DK_LIST") || string.IsNullOrEmpty(dicData["DK_LIST"]))
            {
                throw new DataAccessException("是否抵扣为空");
            }

            if (!dicData.ContainsKey("RED_LIST") || string.IsNullOrEmpty(dicData["RED_LIST"]))
            {
                throw new DataAccessException("开红票状态为空");
            }

            if (!dicData.ContainsKey("PUR_RETURN_D_ID") || string.IsNullOrEmpty(dicData["PUR_RETURN_D_ID"]))
            {
                throw new DataAccessException("销退单号为空");
            }
            #endregion

            // Starts empty; GetSqlByInvApp_red receives it and returns the identifier that tags
            // the rows it staged.
            string updateControlID = string.Empty;//返利审核出来数据存表标识号

            // Must run before the group query below, since every later query filters the staging
            // table by the identifier returned here.
            updateControlID = this.GetSqlByInvApp_red(dicData["OLD_INV_APPLY_M_ID_LIST"], dicData["DK_LIST"], dicData["RED_LIST"], dicData["PUR_RETURN_D_ID"], updateControlID);

            // Written back into dicData so that SqlQueryParser can bind @UPDATE_CONTROL_ID from
            // the same dictionary.
            dicData["UPDATE_CONTROL_ID"] = updateControlID;

            // The staging table carries the deduction flag in CREATOR and the red-invoice status
            // in MODIFIER, read here as DK and REDINVTYPE. DISTINCT gives one row per combination:
            // two staged sources with the same customer, type, flags and brand become one group
            // row.
            string strSql = @"SELECT DISTINCT CUST_ID,CUST_TYPE,CREATOR AS DK,MODIFIER AS REDINVTYPE,CAR_BRAND_CODE 
                   FROM T_VE_BU_INV_APPLY_M_TMP WHERE UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID";

            SqlQueryParser sqlQueryParser = new SqlQueryParser();
            sqlQueryParser.Sql("UPDATE_CONTROL_ID", strSql);
            var dt = sqlQueryParser.Query(dicData);
            // Only a null result is an error. An empty table creates nothing, and the final header
            // update then matches no rows and throws ConcurrencyException.
            if (dt == null)
            {
                throw new Exception("获取客户信息失败");
            }


            string insertSql = "";
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                string custID = dt.Rows[i]["CUST_ID"].ToString();//客户ID
                string custType = dt.Rows[i]["CUST_TYPE"].ToString();//客户类型
                string dk = dt.Rows[i]["DK"].ToString();//是否抵扣
                string redInvType = dt.Rows[i]["REDINVTYPE"].ToString();//开票状态
                string carBrandCode = dt.Rows[i]["CAR_BRAND_CODE"].ToString();//品牌编码
                // Per-group parameter set built from dicData through DicFilterToNew("USER_ID"),
                // then filled with the group's values. The same dictionary is reused for every
                // source in the group, so the per-source keys set below are overwritten on each
                // pass.
                IDictionary<string, string> dicDataTemp = dicData.DicFilterToNew("USER_ID");
                dicDataTemp["CUST_ID"] = custID;
                dicDataTemp["CUST_TYPE"] = custType;
                dicDataTemp["DK"] = dk;
                dicDataTemp["REDINVTYPE"] = redInvType;
                dicDataTemp["CAR_BRAND_CODE"] = carBrandCode;
                dicDataTemp["UPDATE_CONTROL_ID"] = updateControlID;

                SqlQueryParser sqlCommand = new SqlQueryParser();
                // Lists the staged sources in this group, reading ETPT_CAR as the arrival place
                // and PRDDUCE_ADDR as the start place for the new header.
                sqlCommand.Sql("SELECT INV_APPLY_M_ID,ETPT_CAR AS TRANSPORT_ARRIVE_PLACE,PRDDUCE_ADDR AS TRANSPORT_START_PLACE FROM T_VE_BU_INV_APPLY_M_TMP AA WHERE 1=1");
                // Each Condition ties one dictionary key to an AND filter. All six keys are set
                // above, so only staged rows matching the whole group are returned.
                sqlCommand.Condition("UPDATE_CONTROL_ID", " AND AA.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID ");
                sqlCommand.Condition("CUST_ID", " AND AA.CUST_ID=@CUST_ID ");
                sqlCommand.Condition("CUST_TYPE", " AND AA.CUST_TYPE=@CUST_TYPE ");
                sqlCommand.Condition("DK", " AND AA.CREATOR=@DK ");
                sqlCommand.Condition("REDINVTYPE", " AND AA.MODIFIER=@REDINVTYPE ");
                sqlCommand.Condition("CAR_BRAND_CODE", " AND AA.CAR_BRAND_CODE=@CAR_BRAND_CODE ");
                var dtInvApp = sqlCommand.Query(dicDataTemp);
                for (int j = 0; j < dtInvApp.Rows.Count; j++)
                {

                    // Each staged source produces exactly one red header and its detail copy.
                    string invAppMID = dtInvApp.Rows[j]["INV_APPLY_M_ID"].ToString();
                    dicDataTemp["SOURCE_INV_APPLY_M_ID"] = invAppMID;
                    dicDataTemp["TRANSPORT_ARRIVE_PLACE"] = dtInvApp.Rows[j]["TRANSPORT_ARRIVE_PLACE"].ToString();
                    dicDataTemp["TRANSPORT_START_PLACE"] = dtInvApp.Rows[j]["TRANSPORT_START_PLACE"].ToString();
                    // The new GUID is the header id, and the detail insert below uses it too,
                    // which links the copied lines to this header.
                    dicDataTemp["INV_APPLY_M_ID"] = StringHelper.GetGUID();
                    // A separate dictionary is used for GetOrderCode so that DLR_ID and
                    // FORM_TYPE_ID stay out of dicDataTemp. The number is requested for the main
                    // id with the red application form type.
                    IDictionary<string, string> dicDataTempp = dicData.DicConstruct();
                    dicDataTempp["DLR_ID"] = StaticConstant.MAIN_ID;
                    dicDataTempp["FORM_TYPE_ID"] = OrderCodeType.红票申请单;
                    dicDataTemp["INVOICE_APPLY_NO"] = this.GetOrderCode(dicDataTempp);
                    // Always "1" here, written to RED_INV_APPLY_TYPE on the new header.
                    dicDataTemp["RED_INV_APPLY_TYPE"] = "1";
                    dicDataTemp["CAR_BRAND_CODE"] = carBrandCode;

                    //开票类型
                    string invoiceApplyType = redInvType == "1" ? "3" : "2";

                    // redInvType "1" gives INVOICE_APPLY_TYPE 3 and any other value gives 2, so
                    // only one of those two fixed literals is spliced into the SQL. Customer types
                    // other than "1" and "2" take billing name, address, bank, tax number and
                    // account from the customer's enabled T_VE_DB_DLR_SALEINFO row, with
                    // PV_COMP_CODE looked up in T_MDM_ORG_DLR. Both branches negate the amount
                    // (150000 becomes -150000), set status '2' and print count '0', and reuse the
                    // application number as PV_SEND_CAR_NO.
                    if (custType != "1" && custType != "2")
                    {
                        insertSql = @"INSERT INTO T_VE_BU_INV_APPLY_M /*主机厂发票主单*/
                              (INV_APPLY_M_ID,
                               INVOICE_APPLY_NO,
                               INVOICE_APPLY_TYPE,
                               DLR_ID,
                               CUST_ID,
                               CUST_TYPE,
                               APPLY_COMP_SHORT_NAME,
                               APPLICANT_NAME,
                               APPLICANT_ADDR,
                               APPLICANT_BANK,
                               APPLICANT_TAX,
                               APPLICANT_BANK_ACCOUNT,
                               TRANSPORT_COST,
                               TRANSPORT_ARRIVE_PLACE,
                               TRANSPORT_START_PLACE,
                               INV_APPLY_AMOUNT,
                               INVOICE_APPLY_STATUS,
                               PRINT_TIMES,
                               PV_SEND_CAR_NO,
                               CREDIT_CONTRACT_ID,
                               DFDLC_INV_STATE,
                               RED_INV_APPLY_TYPE,
                               CAR_BRAND_CODE,
                               DLR_ACCOUNT_CODE,
                               MODEL_NAME,
                               CREATOR,
                               MODIFIER,
                               PV_COMP_CODE)
                              SELECT @INV_APPLY_M_ID, /*INV_APPLY_M_ID:发票申请单ID*/
                                     @INVOICE_APPLY_NO, /*INVOICE_APPLY_NO:发票申请单号  IV+八位日期+四位流水(含字母)*/
                                     " + invoiceApplyType + @", /*INVOICE_APPLY_TYPE:发票申请单类别  1.销售发票2.增值税发票3.红票*/
                                     M.DLR_ID, /*DLR_ID 主机厂代码*/
                                     M.CUST_ID, /*CUST_ID*/
                                     M.CUST_TYPE, /*CUST_TYPE:客户类别*/
                                     A.DLR_SHORT_NAME, /*专营店简称*/
                                     A.INV_NAME, /*开票名称*/
                                     A.INV_ADDR, /*开票地址*/
                                     A.INV_BANK, /*开户银行*/
                                     A.TAX_NO, /*增值税号*/
                                     A.INV_ACCOUNT, /*开户银行帐号*/
                                     M.TRANSPORT_COST, /*TRANSPORT_COST:运费*/
                                     @TRANSPORT_ARRIVE_PLACE, /*TRANSPORT_ARRIVE_PLACE:运输送达地*/
                                     @TRANSPORT_START_PLACE, /*TRANSPORT_START_PLACE:运输起始地*/
                                     -1 * INV_APPLY_AMOUNT, /*INV_APPLY_AMOUNT:发票申请单总金额,一车一单就是单价*/
                                     '2', /*INVOICE_APPLY_STATUS:发票申请单状态*/
                                     '0', /*PRINT_TIMES:打印次数*/
                                     @INVOICE_APPLY_NO, /*PV_SEND_CAR_NO:PV发车单号，与 发票申请单号一样*/
                                     NULL, /*CREDIT_CONTRACT_ID:国内信用证合同信息表ID*/
                                     '0', /*DFDLC_INV_STATE:东风信用证发票标志  0: 非东风信用证发票；1：东风信用证发票*/
                                     @RED_INV_APPLY_TYPE, /*RED_INV_APPLY_TYPE:红票申请单开票类型  单独开红票3或汇总开票2*/
                                     M.CAR_BRAND_CODE, /*CAR_BRAND_CODE:品牌编码*/
                                     M.DLR_ACCOUNT_CODE,
                                     'VE',
                                     @USER_ID, /*CREATOR:创建人*/
                                     @USER_ID /*MODIFIER:最后更新人员*/,
                                     (SELECT O.PV_COMP_CODE
                                        FROM T_MDM_ORG_DLR O
                                       WHERE O.DLR_ID = A.DLR_ID)
                                FROM T_VE_DB_DLR_SALEINFO A, T_VE_BU_INV_APPLY_M M
                     WHERE A.IS_ENABLE='1' AND A.DLR_ID=M.CUST_ID AND M.INV_APPLY_M_ID=@SOURCE_INV_APPLY_M_ID ";
                    }
                    else
                    {
                        // Customer types "1" and "2" copy the applicant fields and PV_COMP_CODE
                        // straight from the enabled source header.
                        insertSql = @"INSERT INTO T_VE_BU_INV_APPLY_M /*主机厂发票主单*/
                                  (INV_APPLY_M_ID,
                                   INVOICE_APPLY_NO,
                                   INVOICE_APPLY_TYPE,
                                   DLR_ID,
                                   CUST_ID,
                                   CUST_TYPE,
                                   APPLY_COMP_SHORT_NAME,
                                   APPLICANT_NAME,
                                   APPLICANT_ADDR,
                                   APPLICANT_BANK,
                                   APPLICANT_TAX,
                                   APPLICANT_BANK_ACCOUNT,
                                   TRANSPORT_COST,
                                   TRANSPORT_ARRIVE_PLACE,
                                   TRANSPORT_START_PLACE,
                                   INV_APPLY_AMOUNT,
                                   INVOICE_APPLY_STATUS,
                                   PRINT_TIMES,
                                   PV_SEND_CAR_NO,
                                   CREDIT_CONTRACT_ID,
                                   DFDLC_INV_STATE,
                                   RED_INV_APPLY_TYPE,
                                   CAR_BRAND_CODE,
                                   DLR_ACCOUNT_CODE,
                                   MODEL_NAME,
                                   CREATOR,
                                   MODIFIER,
                                   PV_COMP_CODE)
                                  SELECT @INV_APPLY_M_ID, /*INV_APPLY_M_ID:发票申请单ID*/
                                         @INVOICE_APPLY_NO, /*INVOICE_APPLY_NO:发票申请单号  IV+八位日期+四位流水(含字母)*/
                                         " + invoiceApplyType + @", /*INVOICE_APPLY_TYPE:发票申请单类别  2.增值税发票3.红票*/
                                         DLR_ID,
                                         CUST_ID,
                                         CUST_TYPE, /*CUST_TYPE:客户类别*/
                                         APPLY_COMP_SHORT_NAME,
                                         APPLICANT_NAME,
                                         APPLICANT_ADDR,
                                         APPLICANT_BANK,
                                         APPLICANT_TAX,
                                         APPLICANT_BANK_ACCOUNT,
                                         M.TRANSPORT_COST, /*TRANSPORT_COST:运费*/
                                         @TRANSPORT_ARRIVE_PLACE, /*TRANSPORT_ARRIVE_PLACE:运输送达地*/
                                        @TRANSPORT_START_PLACE, /*TRANSPORT_START_PLACE:运输起始地*/
                                         -1 * INV_APPLY_AMOUNT, /*INV_APPLY_AMOUNT:发票申请单总金额,一车一单就是单价*/
                                         '2', /*INVOICE_APPLY_STATUS:发票申请单状态*/
                                         '0', /*PRINT_TIMES:打印次数*/
                                         @INVOICE_APPLY_NO, /*PV_SEND_CAR_NO:PV发车单号，与 发票申请单号一样*/
                                         NULL, /*CREDIT_CONTRACT_ID:国内信用证合同信息表ID*/
                                         '0', /*DFDLC_INV_STATE:东风信用证发票标志  0: 非东风信用证发票；1：东风信用证发票*/
                                         @RED_INV_APPLY_TYPE, /*RED_INV_APPLY_TYPE:红票申请单开票类型  单独开红票3或汇总开票2*/
                                         M.CAR_BRAND_CODE, /*CAR_BRAND_CODE:品牌编码*/
                                         M.DLR_ACCOUNT_CODE,
                                         'VE',
                                         @USER_ID, /*CREATOR:创建人*/
                                         @USER_ID /*MODIFIER:最后更新人员*/,
                                         PV_COMP_CODE
                                    FROM T_VE_BU_INV_APPLY_M M
                         WHERE M.IS_ENABLE='1' AND M.INV_APPLY_M_ID=@SOURCE_INV_APPLY_M_ID ";
                    }

                    // The trailing names are the dicDataTemp keys bound as parameters; the other
                    // values in the SQL come from the selected rows.
                    iValue = SqlQueryParser.Update(insertSql, dicDataTemp, tran, "INV_APPLY_M_ID", "INVOICE_APPLY_NO", "RED_INV_APPLY_TYPE", "USER_ID", "TRANSPORT_ARRIVE_PLACE", "TRANSPORT_START_PLACE", "SOURCE_INV_APPLY_M_ID");

                    // Exactly one row must be inserted. In the sale-info branch, no enabled
                    // sale-info row (or a disabled source) gives zero, and several enabled rows
                    // for the customer give more than one. Both cases throw.
                    if (!(iValue == 1))
                    {
                        throw new DataAccessException("生成红票主单失败");
                    }

                    //生成红票明细

                    insertSql = @"INSERT INTO T_VE_BU_INV_APPLY_D /*主机厂发票明细单*/
                                      (INV_APPLY_D_ID,
                                       INV_APPLY_M_ID,
                                       DLR_ID,
                                       CAR_CONFIG_ID,
                                       CAR_COLOR_ID,
                                       CAR_INCOLOR_ID,
                                       INVOICE_APPLY_DATE,
                                       CAR_PRICE,
                                       INVOICE_APPLY_STATUS,
                                       VIN,
                                       INVOICE_AMOUNT,
                                       INV_APPLY_PERSON_ID,
                                       SEND_CAR_DATE,
                                       CAR_ID,
                                       LINK_ORDER_ID,
                                       CREATOR,
                                       MODIFIER)
                                      SELECT SYS_GUID(),
                                             @INV_APPLY_M_ID,
                                             D.DLR_ID,
                                             D.CAR_CONFIG_ID,
                                             D.CAR_COLOR_ID,
                                             D.CAR_INCOLOR_ID,
                                             TRUNC(SYSDATE),
                                             -1 * D.INVOICE_AMOUNT,
                                             '2',
                                             D.VIN,
                                             -1 * D.INVOICE_AMOUNT,
                                             @USER_ID,
                                             SYSDATE,
                                             D.CAR_ID,
                                             D.INV_APPLY_D_ID,
                                             @USER_ID,
                                             @USER_ID
                                        FROM T_VE_BU_INV_APPLY_D D
                                       WHERE D.IS_ENABLE = '1'
                         AND D.INV_APPLY_M_ID=@SOURCE_INV_APPLY_M_ID ";

                    // Each copied line gets a SYS_GUID id, today's date from TRUNC(SYSDATE), a
                    // negated price and amount, and LINK_ORDER_ID set to the source detail id.
                    // That ties each red line to its blue line.
                    iValue = SqlQueryParser.Update(insertSql, dicDataTemp, tran, "INV_APPLY_M_ID", "USER_ID", "SOURCE_INV_APPLY_M_ID");
                    // The insert copies every enabled line of the blue application, one per car.
                    // Zero lines throws.
                    if (iValue < 1)
                    {
                        throw new DataAccessException("生成红票明细单失败");
                    }
                }
            }

            #region 更新销退单明细及销退单主单状态
            // A fresh dictionary holding only the batch identifier, which is the one parameter
            // both status updates bind.
            Dictionary<string, string> dicDataa = new Dictionary<string, string>();
            dicDataa["UPDATE_CONTROL_ID"] = updateControlID;

            // The match goes through the staged source headers and their detail lines, not the new
            // red rows, whose headers are not in the staging table. A return line qualifies when a
            // source detail's LINK_ORDER_ID equals its PUR_ORDER_D_ID, and only lines still at 980
            // move to 990.
            insertSql = @"UPDATE T_VE_BU_PUR_RETURN_ORDER_D DD
                           SET DD.RETURN_STATUS = '990'
                         WHERE DD.RETURN_STATUS = '980'
                               AND EXISTS (SELECT 1
                                  FROM T_VE_BU_INV_APPLY_D     D,
                                       T_VE_BU_INV_APPLY_M     M,
                                       T_VE_BU_INV_APPLY_M_TMP TM
                                 WHERE D.INV_APPLY_M_ID = M.INV_APPLY_M_ID
                                   AND M.INV_APPLY_M_ID = TM.INV_APPLY_M_ID
                                   AND D.LINK_ORDER_ID = DD.PUR_ORDER_D_ID
                                   AND TM.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID )";

            // This count is not checked, so updating zero return lines does not fail the call.
            iValue = SqlQueryParser.Update(insertSql, dicDataa, tran, "UPDATE_CONTROL_ID");

            // A return header moves from 980 to 990 when any of its lines links to a staged source
            // detail. It does not require those lines to be at 990 already.
            insertSql = @"UPDATE T_VE_BU_PUR_RETURN_ORDER MM
                           SET MM.RETURN_STATUS = '990'
                         WHERE MM.RETURN_STATUS = '980'
                               AND EXISTS(SELECT 1
                                  FROM T_VE_BU_PUR_RETURN_ORDER_D DD,
                                       T_VE_BU_INV_APPLY_D        D,
                                       T_VE_BU_INV_APPLY_M        M,
                                       T_VE_BU_INV_APPLY_M_TMP    TM
                                 WHERE D.INV_APPLY_M_ID = M.INV_APPLY_M_ID
                                   AND M.INV_APPLY_M_ID = TM.INV_APPLY_M_ID
                                   AND D.LINK_ORDER_ID = DD.PUR_ORDER_D_ID
                                   AND DD.PUR_RETURN_ID = MM.PUR_RETURN_ID
                                   AND TM.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID)";

            iValue = SqlQueryParser.Update(insertSql, dicDataa, tran, "UPDATE_CONTROL_ID");

            // Zero headers updated throws ConcurrencyException, for example when an earlier run
            // already set them to 990 or the batch staged nothing.
            if (!(iValue > 0))
            {
                throw new ConcurrencyException();
            }
            #endregion

            // The success flag "1" and the user message are the only entries returned.
            dicResult[MessageType.消息返回标记] = "1";
            dicResult[MessageType.用户提醒信息] = "新增红票申请主单成功！";
            return dicResult;
        }
    }
}
