/*
 * Registers part shortages for a dealer inside the caller's transaction. AutoRegisterLackPart
 * reads the unshipped part lines of a repair order or an accessory sale order whose distributed
 * stock exceeds stock on hand. It can first reduce each line by its previously saved quantity,
 * then passes the lines to CalculateLackQty. CalculateLackQty groups the lines by part number and
 * returns copies of only the lines that are short. Any lines left go, as the PART table, to
 * SaveLackPartOrder with the operation set to add. SaveLackPartOrder also serves edits, where
 * header and detail updates are guarded by UPDATE_CONTROL_ID and throw ConcurrencyException when
 * no row matches.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Common.SparePart
{
    /// <summary>
    ///说明：自动缺件登记
    /// </summary>
    public class DAutoRegisterLackPart
    {

        #region 自动缺件登记

        /// <summary>
        /// 自动缺件登记
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> AutoRegisterLackPart(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // Holds the part lines as they stood before the current save, when the caller supplies
            // them; null means every unshipped quantity counts as new demand.
            DataTable dtBeforeChangedPart = null;
            if (dicParam.ContainsKey("BEFORE_SAVE_PART"))
            {
                dtBeforeChangedPart = (DataTable)dicParam["BEFORE_SAVE_PART"];
                // The table is removed from dicParam before the string dictionary is built and
                // before dicParam is handed to the queries below.
                dicParam.Remove("BEFORE_SAVE_PART");
            } 
            var strDict = dicParam.ToStringDict();
            string strDlrID = strDict["DLR_ID"].ToString();
            string strRelateType = strDict["RELATE_TYPE"].ToString();
            string strUserID = dicParam["USER_ID"].ToString();

            #region 获取缺件登记单

            DataTable dt = null;
            // RELATE_TYPE 1 reads repair order part lines and 2 reads accessory sale order lines;
            // both queries return the same columns, so CalculateLackQty and SaveLackPartOrder
            // treat them alike, and any other value throws.
            if (dicParam["RELATE_TYPE"].ToString() == "1")
            {
                var oracleSql = new SqlQueryParser();
                // Rows are limited to enabled lines that still have quantity to ship, for parts
                // whose distributed quantity exceeds stock on hand. SOURCE_BILL_QTY, LACK_QTY,
                // AUTO_LACK_QTY and THEN_CANUSE_STORE_QTY come back as zero so the DataTable has
                // columns for CalculateLackQty to fill. The expected arrival date is today plus
                // seven days, as a YYYY-MM-DD string.
                oracleSql.Sql(@"SELECT B.REPAIR_PART_ID AS SOURCE_DETAIL_ID, /*源备件明细ID*/
                                    C.PART_ID, /*备件ID*/
                                    B.PART_NO, /*备件号*/
                                    C.PART_NAME, /*备件名称*/
                                    C.UNIT, /*单位*/
                                    C.PART_BRAND_CODE, /*备件品牌*/
                                    B.BUSINESS_TYPE, /*业务类别*/
                                    B.PART_QTY - NVL(B.OUT_QTY, 0) AS NOT_OUT_QTY, /*未出库总数量*/
                                    0.00 AS SOURCE_BILL_QTY, /*原单需求数，取变化部分，在程序中计算得出*/
                                    0.00 AS LACK_QTY, /*缺件数量：在程序中计算得出*/
                                    0.00 AS AUTO_LACK_QTY,/*自动计算缺件*/
                                    0.00 AS THEN_CANUSE_STORE_QTY, /*当时可用库存数：在程序中计算得出*/
                                    B.PART_PRICE AS SALE_PRICE, /*销售单价*/
                                    B.PART_DISCOUNT, /*折扣*/
                                    NVL(E.STORE_QTY, 0) AS STORE_QTY, /*当前库存数量*/
                                    NVL(E.DISTRIBUTE_QTY, 0) AS DISTRIBUTE_QTY, /*当前分配库存数量*/
                                    E.CAN_USE_QTY_REAL,/*实际可用库存*/
                                    A.CREATOR, /*创建人员*/
                                    A.MODIFIER, /*更新人员*/
                                    C.DLR_PRICE, /*专营店价*/
                                    0 HAS_ORDER_GOODS, /*是否订货*/
                                    0 AUDIT_STATUS, /*审核状态*/
                                    TO_CHAR(TRUNC(SYSDATE) + 7,'YYYY-MM-DD') AS EXPECT_ARRIVE_DATE, /*希望到货日期*/
                                    A.DLR_ID,
                                    A.CAR_TYPE_CODE,
                                    A.SA_EMP_ID AS REG_EMP_ID,
                                    (SELECT T.EMP_NAME　FROM T_MDM_ORG_EMPLOYEE T WHERE T.EMP_ID = A.SA_EMP_ID AND ROWNUM=1) AS REG_EMP_NAME
                            FROM T_SE_BU_REPAIR_ORDER A /*委托维修估价单*/
                            JOIN T_SE_BU_REPAIR_PART B /*委托维修估价单—备件*/
                                ON A.REPAIR_ORDER_ID = B.REPAIR_ORDER_ID
                            JOIN V_PA_QUERY_PART_LIST C /*备件目录视图*/
                                ON B.PART_NO = C.PART_NO
                            LEFT JOIN V_PA_QUERY_DLR_PART_EXTEND E /*备件库存*/
                                ON C.PART_ID = E.PART_ID
                                AND A.DLR_ID = E.DLR_ID
                                AND B.PART_NO = E.PART_NO
                            WHERE A.BILL_TYPE = '31803' /*估价单*/
                                AND A.REPAIR_ORDER_STATUS NOT IN ('31014', '31010', '31011') /*排除掉作废31014、已结算31010、已交车31011的派工单*/
                                AND A.IS_ENABLE = '1'
                                AND B.IS_ENABLE = '1' /*可用的*/
                                AND B.IS_NEED_OUT = '1' /*需要出库*/
                                AND (NVL(B.PART_QTY, 0) - NVL(B.OUT_QTY, 0)) > 0
                                AND NVL(E.DISTRIBUTE_QTY, 0) - NVL(E.STORE_QTY, 0) > 0 
                ");
                // Narrows the query to the linked order and the dealer; each clause is bound to
                // the dicParam entry with the same name as its parameter.
                oracleSql.Sql("LINK_ORDER_ID", "AND A.REPAIR_ORDER_ID = @LINK_ORDER_ID");
                oracleSql.Sql("DLR_ID", "AND A.DLR_ID = @DLR_ID");
                // Runs on the caller's transaction, with dicParam supplying the parameter values.
                dt = oracleSql.Query(dicParam, tran);
            }
            else if (dicParam["RELATE_TYPE"].ToString() == "2")
            {
                var oracleSql = new SqlQueryParser();
                // Same shape as the repair order query, with three differences: accessory lines
                // carry no business type, so BUSINESS_TYPE is NULL; the registering employee comes
                // from SALE_EMP_ID instead of SA_EMP_ID; and there is no IS_NEED_OUT filter.
                oracleSql.Sql(@"SELECT B.ACCE_PART_ID AS SOURCE_DETAIL_ID, /*源备件明细ID*/
                                    C.PART_ID, /*备件ID*/
                                    B.PART_NO, /*备件号*/
                                    C.PART_NAME, /*备件名称*/
                                    C.UNIT, /*单位*/
                                    C.PART_BRAND_CODE, /*备件品牌*/
                                    NULL BUSINESS_TYPE, /*业务类别*/
                                    B.PART_QTY - NVL(B.OUT_QTY, 0) AS NOT_OUT_QTY, /*未出库总数量*/
                                    0.00 AS SOURCE_BILL_QTY, /*原单需求数，取变化部分，在程序中计算得出*/
                                    0.00 AS LACK_QTY, /*缺件数量：在程序中计算得出*/
                                    0.00 AS AUTO_LACK_QTY,/*自动计算缺件*/
                                    0.00 AS THEN_CANUSE_STORE_QTY, /*当时可用库存数：在程序中计算得出*/
                                    B.PART_PRICE AS SALE_PRICE, /*销售单价*/
                                    B.PART_DISCOUNT, /*折扣*/
                                    NVL(E.STORE_QTY, 0) AS STORE_QTY, /*当前库存数量*/
                                    NVL(E.DISTRIBUTE_QTY, 0) AS DISTRIBUTE_QTY, /*当前分配库存数量*/
                                    E.CAN_USE_QTY_REAL,/*实际可用库存*/
                                    A.CREATOR, /*创建人员*/
                                    A.MODIFIER, /*更新人员*/
                                    C.DLR_PRICE, /*专营店价*/
                                    0 HAS_ORDER_GOODS, /*是否订货*/
                                    0 AUDIT_STATUS, /*审核状态*/
                                    TO_CHAR(TRUNC(SYSDATE) + 7,'YYYY-MM-DD') AS EXPECT_ARRIVE_DATE, /*希望到货日期*/
                                    A.DLR_ID,
                                    A.CAR_TYPE_CODE,
                                    A.SALE_EMP_ID AS REG_EMP_ID,
                                    (SELECT T.EMP_NAME　FROM T_MDM_ORG_EMPLOYEE T WHERE T.EMP_ID = A.SALE_EMP_ID AND ROWNUM=1) AS REG_EMP_NAME
                                FROM T_SE_BU_ACCE_ORDER A /*精品销售单*/
                                JOIN T_SE_BU_ACCE_PART B /*精品销售单—备件*/
                                    ON A.ACCE_ORDER_ID = B.ACCE_ORDER_ID
                                JOIN V_PA_QUERY_PART_LIST C /*备件目录视图*/
                                    ON B.PART_NO = C.PART_NO
                                LEFT JOIN V_PA_QUERY_DLR_PART_EXTEND E
                                    ON C.PART_ID = E.PART_ID
                                      AND A.DLR_ID = E.DLR_ID
                                      AND B.PART_NO = E.PART_NO
                                WHERE A.ACCE_ORDER_STATE <> '32400' /*排除作废的*/
                                    AND A.IS_ENABLE = '1'
                                    AND B.IS_ENABLE = '1' /*可用的*/
                                    AND (NVL(B.PART_QTY, 0) - NVL(B.OUT_QTY, 0)) > 0
                                    AND NVL(E.DISTRIBUTE_QTY, 0) - NVL(E.STORE_QTY, 0) > 0
                        ");
                oracleSql.Sql("LINK_ORDER_ID", "AND A.ACCE_ORDER_ID = @LINK_ORDER_ID");
                oracleSql.Sql("DLR_ID", "AND A.DLR_ID=@DLR_ID");
                dt = oracleSql.Query(dicParam, tran);
            }
            else
            {
                // An unknown relate type fails before anything is written.
                throw new DataAccessException("传入参数错误，没有定义该类型！");
            }

            DataTable dtLackPartData = null;
            // With no earlier snapshot, the whole unshipped quantity of each line is treated as
            // demand.
            if (dtBeforeChangedPart == null || dtBeforeChangedPart.Rows.Count == 0)
            {
                dtLackPartData = CalculateLackQty(dt);
            }
            else
            { 
                 //将缺件的备件需求数除去修改类型为减少的差量
                foreach (DataRow lackPartDataRow in dt.Rows)
                {
                    // Earlier lines are matched by SOURCE_DETAIL_ID and only the first match is
                    // used; a line with no match keeps its full unshipped quantity.
                    string filterStr = "SOURCE_DETAIL_ID='" + lackPartDataRow["SOURCE_DETAIL_ID"].ToString() + "'";
                    decimal demandQty = Convert.ToDecimal(lackPartDataRow["NOT_OUT_QTY"]);
                    DataRow[] rows = dtBeforeChangedPart.Select(filterStr);
                    if (rows.Length > 0)
                    {
                        decimal saveDemandQty = Convert.ToDecimal(rows[0]["PART_QTY"]);
                        // Leaves only the change since the last save: 5 unshipped against 3 saved
                        // gives 2. A reduced line, 3 against 5, becomes -2, which CalculateLackQty
                        // never registers but which lowers its part's demand sum.
                        lackPartDataRow["NOT_OUT_QTY"] = demandQty - saveDemandQty;
                    }
                }
                dtLackPartData = CalculateLackQty(dt);
            } 
            // No short line means no order is created, and a plain success result is returned.
            if (dtLackPartData.Rows.Count == 0)
            {
                return ExecutionResult.Success();
            }
            #endregion
            //新增缺件登记单
            dicParam[OperationType.操作Key值定义] = OperationType.新增;
            // The automatic path always creates a new order, marked urgent with source type 4, and
            // passes the short lines to SaveLackPartOrder as the PART table.
            dicParam["PART"] = dtLackPartData;
            //紧急
            dicParam["URGENT_LEVEL"] = "1";
            //来源类型  0咨询、1交押金、2事故车、3意向车型、4其他
            dicParam["SOURCE_TYPE"] = "4";
            return SaveLackPartOrder(tran, dicParam);
        }

        /// <summary>
        /// 计算缺件数和当时可用库存数
        /// </summary>
        /// <param name="dtLackPart"></param>
        /// <returns></returns>
        private DataTable CalculateLackQty(DataTable dtLackPart)
        {
            // Clone copies only the schema, so the result starts empty and receives copies of
            // short lines through ImportRow.
            DataTable dtReturn = dtLackPart.Clone();
            foreach (DataRow row in dtLackPart.Rows)
            {
                // Lines are grouped by part number. A part number already in the result was
                // handled from an earlier row of its group, so its later rows are skipped. A part
                // whose earlier row imported nothing is evaluated again from this row.
                var filterStr = "PART_NO='" + row["PART_NO"] + "'";
                if (dtReturn.Select(filterStr).Length > 0)
                {
                    continue;
                }
                decimal storeNumber = Convert.ToDecimal(row["STORE_QTY"]);
                // Stock and distributed quantity are read from the current row and applied to the
                // whole group.
                decimal allocationNumber = Convert.ToDecimal(row["DISTRIBUTE_QTY"]);
                // Stock on hand above the distributed quantity means the part is not short; equal
                // values are not skipped here.
                if (storeNumber > allocationNumber)//判断当前库存是否大于当前分配库存
                {
                    continue;
                }
                // All lines of this part, in descending SOURCE_DETAIL_ID order; that order decides
                // which lines take the shortage first.
                DataRow[] sameDetailRows = dtLackPart.Select(filterStr, "SOURCE_DETAIL_ID desc");
                var reqNumberSum = sameDetailRows.Sum(r => Convert.ToDecimal(r["NOT_OUT_QTY"]));
                // Stock usable by these lines: stock on hand minus everything distributed, plus
                // these lines' own demand added back. Example: stock 4, distributed 7, and lines
                // needing 2 and 3 give 4 - 7 + 5 = 2.
                decimal canUseStore = storeNumber - allocationNumber + reqNumberSum;
                // A group whose demand nets to zero or less, for example after the snapshot
                // subtraction, registers nothing.
                if (reqNumberSum <= 0)
                {
                    continue;
                }
                if (canUseStore <= 0)
                {
                    foreach (var r in sameDetailRows)
                    {
                        var filterRow = r;
                        var billQty = Convert.ToDecimal(filterRow["NOT_OUT_QTY"]);
                        if (billQty > 0)//判断需求数量是否为0
                        {
                            // Usable stock is recorded before this line's demand is taken off.
                            filterRow["THEN_CANUSE_STORE_QTY"] = canUseStore;//当时可用库存数
                            filterRow["SOURCE_BILL_QTY"] = billQty;//原单需求数量
                            filterRow["LACK_QTY"] = billQty;//缺件数量
                            filterRow["AUTO_LACK_QTY"] = billQty;//自动缺件数量
                            dtReturn.ImportRow(filterRow);
                        }
                        // Every line, non-positive ones included, moves the running usable figure,
                        // so a negative line raises it.
                        canUseStore += -billQty;//当前可用库存数量
                    }
                }
                else
                {
                    // Only the demand beyond usable stock is short; in the 2-and-3 example the
                    // shortfall is 5 - 2 = 3.
                    var transferNumber =    reqNumberSum- canUseStore;//差额
                    foreach (var r in sameDetailRows)
                    {
                        var filterRow = r;
                        // Stops once the whole shortfall has been assigned; the remaining lines
                        // are covered by stock and are not imported.
                        if (transferNumber <= 0)
                        {
                            break;
                        }
                        //循环取需求数量累加
                        var billQty = Convert.ToDecimal(filterRow["NOT_OUT_QTY"]);
                        if (billQty > 0)
                        {
                            filterRow["THEN_CANUSE_STORE_QTY"] = canUseStore;
                            // SOURCE_BILL_QTY keeps the line's whole demand, while LACK_QTY may be
                            // only part of it.
                            filterRow["SOURCE_BILL_QTY"] = billQty;
                            // A line that fits inside the remaining shortfall is short in full;
                            // otherwise it takes what is left. Example: with shortfall 3, a first
                            // line of 2 lacks 2, leaving 1, and the next line of 3 lacks 1, ending
                            // the shortfall at 0.
                            if (transferNumber - billQty >= 0)
                            {
                                filterRow["LACK_QTY"] = billQty; //缺件数量
                                filterRow["AUTO_LACK_QTY"] = billQty; //自动缺件数量
                                transferNumber = transferNumber - billQty; //差额
                            }
                            else
                            {
                                filterRow["LACK_QTY"] = transferNumber; 
                                filterRow["AUTO_LACK_QTY"] = transferNumber;
                                transferNumber = 0;
                            }
                            dtReturn.ImportRow(filterRow);
                        }
                        // Running usable stock is lowered by this line's demand, so the next line
                        // records what remains.
                        canUseStore += -billQty;
                    }
                }
            }
            // Holds only short lines; an empty table tells the caller there is nothing to
            // register.
            return dtReturn;
        }

        #endregion

        private string strSqlPre = "CYVATRA/备件管理/专营店/缺件管理/缺件登记单/";
        /// <summary> 保存缺件登记单及其待处理缺件登记明细
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> SaveLackPartOrder(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // Starts as a success result; the order code is added to it below.
            IDictionary<string, object> dicReturn = ExecutionResult.Success();
            DataTable dtPart = (DataTable)dicParam["PART"];
            // PART is removed before the string dictionary is built, so the table stays out of it.
            dicParam.Remove("PART");
            var strDict = dicParam.ToStringDict();
            string strDlrID = strDict["DLR_ID"].ToString();
            string strRelateType = strDict["RELATE_TYPE"].ToString();
            string strUserID = dicParam["USER_ID"].ToString();
            // Order code and ID are generated on add or read from the parameters on edit, and both
            // are copied onto every new detail row.
            string strLogCode = "";
            string strLackPartID = "";
            // The operation key chooses between inserting the header and a guarded update of it;
            // any other value throws before anything is written.
            if (dicParam[OperationType.操作Key值定义].ToString() == OperationType.新增)
            {
                // New header ID, created here because the header insert and each detail row need
                // it.
                strLackPartID = StringHelper.GetGUID();
                var dicGetOrderPara = strDict.DicConstruct();
                dicGetOrderPara["FORM_TYPE_ID"] = OrderCodeType.缺件登记单;
                dicGetOrderPara["DLR_ID"] = strDlrID;
                // The dealer's next order code for the lack-part form type, fetched on the same
                // transaction.
                strLogCode = DBHelper.GetOrderCode(tran, dicGetOrderPara);
                dicReturn["LACK_PART_CODE"] = strLogCode;
                strDict["LACK_PART_ID"] = strLackPartID;
                strDict["LACK_PART_CODE"] = strLogCode;
                // An empty or 0 relate type is a manual registration, so the link fields are
                // cleared; DBNull.Value.ToString() is an empty string.
                if (string.IsNullOrEmpty(strRelateType) || strRelateType == "0")
                {
                    strDict["RELATE_TYPE"] = "0";
                    strDict["LINK_ORDER_ID"] = DBNull.Value.ToString();
                    strDict["RELATE_ORDER_CODE"] = DBNull.Value.ToString();
                }
                else
                {
                    // Linked registrations take car type and registering employee from the first
                    // part line, so dtPart must have a row here; AutoRegisterLackPart returns
                    // early when it is empty. Remark and prepay amount are cleared.
                    strDict["CAR_TYPE_CODE"] = dtPart.Rows[0]["CAR_TYPE_CODE"].ToString();
                    strDict["REG_EMP_ID"] = dtPart.Rows[0]["REG_EMP_ID"].ToString();
                    strDict["REG_EMP_NAME"] = dtPart.Rows[0]["REG_EMP_NAME"].ToString();
                    strDict["REMARK"] = DBNull.Value.ToString();
                    strDict["PREPAY_AMOUNT"] = DBNull.Value.ToString();
                }
                // CREATOR and MODIFIER both take @USER_ID, and UPDATE_CONTROL_ID starts as a fresh
                // SYS_GUID() that later edits must present.
                string sql = @" INSERT INTO  T_PA_BU_LACK_PART_ORDER	/**/
                            (
	                            LACK_PART_ID,
	                            LACK_PART_CODE,
	                            RELATE_TYPE,
	                            LINK_ORDER_ID,
	                            RELATE_ORDER_CODE,
	                            CAR_LICENSE,
	                            URGENT_LEVEL,
	                            SOURCE_TYPE,
	                            CUST_NAME,
	                            CUST_TEL,
	                            VIN,
	                            REMARK,
	                            DLR_ID,
	                            CREATOR, 
	                            MODIFIER,
	                            LAST_UPDATED_DATE,
	                            IS_ENABLE,
	                            UPDATE_CONTROL_ID,
	                            PREPAY_AMOUNT,
	                            CAR_TYPE_CODE,
	                            REG_EMP_ID,
	                            REG_EMP_NAME
                            )
                            VALUES
                            (
	                            @LACK_PART_ID,	/*LACK_PART_ID:专营店缺件登记单ID*/
	                            @LACK_PART_CODE,	/*LACK_PART_CODE:缺件登记单号*/
	                            @RELATE_TYPE,	/*RELATE_TYPE:关联类型  1派工单2精品销售单3网点调拨单若手工登记则不填写*/
	                            @LINK_ORDER_ID,	/*LINK_ORDER_ID:关联单据ID*/
	                            @RELATE_ORDER_CODE,	/*RELATE_ORDER_CODE:关联单据编码  关联单据ID*/
	                            @CAR_LICENSE,	/*CAR_LICENSE:车牌号*/
	                            @URGENT_LEVEL,	/*URGENT_LEVEL:紧急度  0一般、1紧急*/
                                @SOURCE_TYPE,  /*SOURCE_TYPE:来源类型  0咨询、1交押金、2事故车、3意向车型、4其他*/
                                @CUST_NAME,  /*CUST_NAME:客户名称*/
                                @CUST_TEL,  /*CUST_TEL:客户电话*/
                                @VIN,  /*VIN:VIN*/
                                @REMARK,  /*REMARK:备注*/
                                @DLR_ID,  /*DLR_ID:专营店ID*/
                                @USER_ID,  /*CREATOR:创建人*/ 
                                @USER_ID,  /*MODIFIER:修改人*/
                                SYSDATE,  /*LAST_UPDATED_DATE:最后更新时间*/
                                1,  /*IS_ENABLE:是否启用*/
                                SYS_GUID(),	/*UPDATE_CONTROL_ID:并发控制字段*/
	                            @PREPAY_AMOUNT,	/*PREPAY_AMOUNT:预付总额*/
	                            @CAR_TYPE_CODE,	/*CAR_TYPE_CODE:车型编码*/
	                            @REG_EMP_ID,	/*REG_EMP_ID:登记员工ID*/
	                            @REG_EMP_NAME	/*REG_EMP_NAME:登记员工姓名*/
                            )";
                // The array names the strDict entries used for the statement's @ parameters;
                // USER_ID serves both CREATOR and MODIFIER.
                SqlQueryParser.Update(sql, strDict, tran, new string[]{
                   "LACK_PART_ID",
                   "LACK_PART_CODE",
                   "RELATE_TYPE",
                   "LINK_ORDER_ID",
                   "RELATE_ORDER_CODE",
                   "CAR_LICENSE",
                   "URGENT_LEVEL",
                   "SOURCE_TYPE",
                   "CUST_NAME",
                   "CUST_TEL",
                   "VIN",
                   "REMARK",
                   "DLR_ID",
                   "USER_ID",
                   "PREPAY_AMOUNT",
                   "CAR_TYPE_CODE",
                   "REG_EMP_ID",
                   "REG_EMP_NAME"
                });
            }
            else if (dicParam[OperationType.操作Key值定义].ToString() == OperationType.修改)
            {
                // Edits reuse the existing ID and code, which the caller passes together with the
                // UPDATE_CONTROL_ID it last read.
                strLackPartID = strDict["LACK_PART_ID"];
                strLogCode = strDict["LACK_PART_CODE"];
                // Relate type, link and dealer are left unchanged on edit.
                string sql = @" UPDATE T_PA_BU_LACK_PART_ORDER A /**/
                       SET A.CAR_LICENSE       = @CAR_LICENSE, /*车牌号*/
                           A.URGENT_LEVEL      = @URGENT_LEVEL, /*紧急度  0一般、1紧急*/
                           A.SOURCE_TYPE       = @SOURCE_TYPE, /*来源类型  0咨询、1交押金、2事故车、3意向车型、4其他*/
                           A.CUST_NAME         = @CUST_NAME, /*客户名称*/
                           A.CUST_TEL          = @CUST_TEL, /*客户电话*/
                           A.VIN               = @VIN, /*VIN*/
                           A.REMARK            = @REMARK, /*备注*/
                           A.MODIFIER          = @USER_ID, /*修改人*/
                           A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                           A.UPDATE_CONTROL_ID = SYS_GUID(), /*并发控制ID*/
                           A.PREPAY_AMOUNT=@PREPAY_AMOUNT,	/*预付总额*/
                           A.CAR_TYPE_CODE=@CAR_TYPE_CODE,	/*车型编码*/
                           A.REG_EMP_ID=@REG_EMP_ID,	/*登记员工ID*/
                           A.REG_EMP_NAME=@REG_EMP_NAME	/*登记员工姓名*/
                     WHERE A.LACK_PART_ID = @LACK_PART_ID
                       AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID";
                // The returned row count tells whether the control ID still matched.
                int recordCount = SqlQueryParser.Update(sql, strDict, tran, new string[]{
                    "LACK_PART_ID",
                    "CAR_LICENSE",
                    "URGENT_LEVEL",
                    "SOURCE_TYPE",
                    "CUST_NAME",
                    "CUST_TEL",
                    "VIN",
                    "REMARK",
                    "USER_ID",
                    "UPDATE_CONTROL_ID",
                    "PREPAY_AMOUNT",
                    "CAR_TYPE_CODE",
                    "REG_EMP_ID",
                    "REG_EMP_NAME",
                });
                // No updated row means the ID is unknown or another save changed UPDATE_CONTROL_ID
                // after it was read; the exception stops the save before any detail is written.
                if (recordCount <= 0)
                {
                    throw new ConcurrencyException();
                }
            }
            else
            {
                throw new Exception("传入的操作类型错误！");
            }
            // strDict is reused for every line, so each value a statement needs is set again per
            // row, while header entries such as the order ID stay in place.
            foreach (DataRow lackPartRow in dtPart.Rows)
            {
                string strLackPartOrderD_ID = "";
                // On edit, a line with an existing detail ID is updated. A line with an empty ID
                // is inserted, as is every line on add.
                if (dicParam[OperationType.操作Key值定义].ToString() == OperationType.修改)
                {
                    strLackPartOrderD_ID = lackPartRow["LACK_PART_ORDER_D_ID"].ToString();
                }
                strDict["SOURCE_DETAIL_ID"] = lackPartRow["SOURCE_DETAIL_ID"].ToString();
                // Boolean column values render as True or False and are stored as 1 or 0; other
                // values, such as the 0 from the automatic queries, pass through unchanged.
                if (lackPartRow["HAS_ORDER_GOODS"].ToString() == "True")
                {
                    strDict["HAS_ORDER_GOODS"] = "1";
                }
                else if (lackPartRow["HAS_ORDER_GOODS"].ToString() == "False")
                {
                    strDict["HAS_ORDER_GOODS"] = "0";
                }
                else
                {
                    strDict["HAS_ORDER_GOODS"] = lackPartRow["HAS_ORDER_GOODS"].ToString();
                }
                // AUDIT_STATUS defaults to 0 only when the caller gave none; because strDict
                // persists, the first row's default also holds for later rows.
                if (!strDict.ContainsKey("AUDIT_STATUS"))
                {
                    strDict["AUDIT_STATUS"] = "0";
                }
                strDict["LACK_QTY"] = lackPartRow["LACK_QTY"].ToString();
                if (!string.IsNullOrEmpty(lackPartRow["EXPECT_ARRIVE_DATE"].ToString()))
                {
                    // The date is parsed and rewritten with ToShortDateString, and TO_DATE then
                    // reads it as YYYY-MM-DD, so the short date format of the current culture has
                    // to produce that pattern.
                    strDict["EXPECT_ARRIVE_DATE"] = Convert.ToDateTime(lackPartRow["EXPECT_ARRIVE_DATE"].ToString()).ToShortDateString();
                }
                else
                {
                    // Without a date, an empty string is passed to TO_DATE.
                    strDict["EXPECT_ARRIVE_DATE"] = DBNull.Value.ToString();
                }
                // Dealer and user are set again on each row from the values read before the loop.
                strDict["DLR_ID"] = strDlrID;
                strDict["USER_ID"] = strUserID;
                if (string.IsNullOrEmpty(strLackPartOrderD_ID))
                {
                    strDict["LACK_PART_ID"] = strLackPartID;
                    strDict["LACK_PART_CODE"] = strLogCode;
                    strDict["PART_NO"] = lackPartRow["PART_NO"].ToString();
                    // Business type is kept only for repair order lines; only that query selects
                    // one.
                    if (!string.IsNullOrEmpty(strRelateType) && strRelateType == "1")
                    {
                        strDict["BUSINESS_TYPE"] = lackPartRow["BUSINESS_TYPE"].ToString();
                    }
                    else
                    {
                        strDict["BUSINESS_TYPE"] = DBNull.Value.ToString();
                    }
                    strDict["UNIT"] = lackPartRow["UNIT"].ToString();
                    strDict["IS_CLOSE"] = "0";
                    strDict["IS_ADD"] = "0";
                    strDict["SOURCE_BILL_QTY"] = lackPartRow["SOURCE_BILL_QTY"].ToString();
                    strDict["THEN_CANUSE_STORE_QTY"] = lackPartRow["THEN_CANUSE_STORE_QTY"].ToString();
                    strDict["SALE_PRICE"] = lackPartRow["SALE_PRICE"].ToString();
                    strDict["DLR_PRICE"] = lackPartRow["DLR_PRICE"].ToString();
                    // THEN_STORE_QTY records the real usable stock read with the line.
                    strDict["THEN_STORE_QTY"] = lackPartRow["CAN_USE_QTY_REAL"].ToString();
                    // Tables from callers other than the automatic path may lack AUTO_LACK_QTY, in
                    // which case the column gets an empty value.
                    if (!dtPart.Columns.Contains("AUTO_LACK_QTY"))
                    {
                        strDict["AUTO_LACK_QTY"] = DBNull.Value.ToString();
                    }
                    else
                    {
                        strDict["AUTO_LACK_QTY"] = lackPartRow["AUTO_LACK_QTY"].ToString();
                    }

                    // The detail ID and its UPDATE_CONTROL_ID are generated with SYS_GUID(), and
                    // IS_CLOSE and IS_ENABLE are fixed literals.
                    string sql = @" INSERT INTO T_PA_BU_LACK_PART_ORDER_D(
	                        LACK_PART_ORDER_D_ID,
	                        LACK_PART_ID,
	                        LACK_PART_CODE,
	                        PART_NO,
	                        HAS_ORDER_GOODS,
	                        BUSINESS_TYPE,
	                        AUDIT_STATUS,
	                        UNIT,
	                        LACK_QTY,
	                        IS_CLOSE,
	                        SOURCE_BILL_QTY,
	                        THEN_CANUSE_STORE_QTY,
	                        EXPECT_ARRIVE_DATE,
	                        SALE_PRICE,
	                        DLR_PRICE,
	                        DLR_ID,
	                        CREATOR, 
	                        MODIFIER,
	                        LAST_UPDATED_DATE,
	                        IS_ENABLE,
	                        UPDATE_CONTROL_ID,
                            SOURCE_DETAIL_ID,
	                        THEN_STORE_QTY,
	                        AUTO_LACK_QTY
                        )
                        VALUES
                        (
	                        SYS_GUID(),	/*LACK_PART_ORDER_D_ID:专营店缺件登记单_明细ID*/
	                        @LACK_PART_ID,	/*LACK_PART_ID:专营店缺件登记单ID*/
	                        @LACK_PART_CODE,	/*LACK_PART_CODE:缺件登记单号*/
	                        @PART_NO,	/*PART_NO:备件编码*/
	                        @HAS_ORDER_GOODS,	/*HAS_ORDER_GOODS:是否订货*/
	                        @BUSINESS_TYPE,	/*BUSINESS_TYPE:业务类别*/
	                        @AUDIT_STATUS,	/*AUDIT_STATUS:审核状态*/
                            @UNIT,  /*UNIT:单位*/
                            @LACK_QTY,  /*LACK_QTY:缺件登记数量*/
                            '0',  /*IS_CLOSE:是否关闭  向PV采购：0否，1是 */
                            @SOURCE_BILL_QTY,  /*SOURCE_BILL_QTY:来源单据数量*/
                            @THEN_CANUSE_STORE_QTY,  /*THEN_CANUSE_STORE_QTY:当时可用库存数*/
                            TO_DATE(@EXPECT_ARRIVE_DATE,'YYYY-MM-DD'),  /*EXPECT_ARRIVE_DATE:希望到货日期*/
                            @SALE_PRICE,  /*SALE_PRICE:销售单价*/
                            @DLR_PRICE,  /*DLR_PRICE:专营店价*/
                            @DLR_ID,  /*DLR_ID:专营店ID*/
                            @USER_ID,  /*CREATOR:创建人*/ 
                            @USER_ID,  /*MODIFIER:修改人*/
                            SYSDATE,  /*LAST_UPDATED_DATE:最后更新时间*/
                            '1',  /*IS_ENABLE:是否启用*/
                            SYS_GUID(),  /*UPDATE_CONTROL_ID:并发控制ID*/
                            @SOURCE_DETAIL_ID,	/*SOURCE_DETAIL_ID:来源明细ID*/
	                        @THEN_STORE_QTY,	/*THEN_STORE_QTY:当时库存数量*/
	                        @AUTO_LACK_QTY	/*AUTO_LACK_QTY:自动缺件数量 由系统自动计算的缺件数量，不可修改，其值作为缺件登记数的最大值（即缺件登记数不能超过该值）。*/
                        )";
                    SqlQueryParser.Update(sql, strDict, tran, new string[]{
                        "LACK_PART_ID",
                        "LACK_PART_CODE",
                        "PART_NO",
                        "HAS_ORDER_GOODS",
                        "BUSINESS_TYPE",
                        "AUDIT_STATUS",
                        "UNIT",
                        "LACK_QTY",
                        "SOURCE_BILL_QTY",
                        "THEN_CANUSE_STORE_QTY",
                        "EXPECT_ARRIVE_DATE",
                        "SALE_PRICE",
                        "DLR_PRICE",
                        "DLR_ID",
                        "USER_ID",
                        "SOURCE_DETAIL_ID",
                        "THEN_STORE_QTY",
                        "AUTO_LACK_QTY"
                    });
                }
                else
                {
                    // Each existing detail is updated with the control ID read together with that
                    // row.
                    strDict["LACK_PART_ORDER_D_ID"] = lackPartRow["LACK_PART_ORDER_D_ID"].ToString();
                    strDict["UPDATE_CONTROL_ID"] = lackPartRow["UPDATE_CONTROL_ID"].ToString();
                    // Only the order-goods flag, audit status, lack quantity, arrival date and
                    // modifier change. Part number, prices and source quantities stay as inserted.
                    string sql = @" UPDATE T_PA_BU_LACK_PART_ORDER_D A /**/
                       SET A.HAS_ORDER_GOODS    = @HAS_ORDER_GOODS, /*是否订货*/
                           A.AUDIT_STATUS       = @AUDIT_STATUS, /*审核状态*/
                           A.LACK_QTY           = @LACK_QTY, /*缺件登记数量*/
                           A.EXPECT_ARRIVE_DATE = TO_DATE(@EXPECT_ARRIVE_DATE,'YYYY-MM-DD'), /*希望到货日期*/
                           A.MODIFIER           = @USER_ID, /*修改人*/
                           A.LAST_UPDATED_DATE  = SYSDATE, /*最后更新时间*/
                           A.UPDATE_CONTROL_ID  = SYS_GUID() /*并发控制ID*/
                     WHERE A.LACK_PART_ORDER_D_ID = @LACK_PART_ORDER_D_ID /*专营店缺件登记单_明细ID*/
                       AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID /*并发控制ID*/";
                    int detailCount = SqlQueryParser.Update(sql, strDict, tran, new string[]{
                        "LACK_PART_ORDER_D_ID",
                        "HAS_ORDER_GOODS",
                        "AUDIT_STATUS",
                        "LACK_QTY",
                        "EXPECT_ARRIVE_DATE",
                        "USER_ID",
                        "UPDATE_CONTROL_ID"
                    });
                    // Same optimistic check as the header: a stale or unknown detail row throws
                    // ConcurrencyException, and the remaining lines are not saved.
                    if (detailCount <= 0)
                    {
                        throw new ConcurrencyException();
                    }
                }
            }
            // Returns the code of the order that was added or edited.
            dicReturn["LACK_PART_CODE"] = strLogCode;
            return dicReturn;
        }
    }
}
