/*
 * Stores new-vehicle PDI repair orders and new-car preparation bills inside a database transaction
 * that the caller supplies, passing parameters as dictionaries keyed by column name. CreatePDI and
 * UpdatePDI write the order header and its part and labour lines through the private insert,
 * update and soft-delete helpers. They price labour through QueryWIPrice and end by calling
 * UpdatePDISumFees, which recomputes the header's totals and main items from the stored lines.
 * QueryRepairOrderStatus is shared by UpdatePDI, IsPDIQC, CheckPartCanEdit and CheckWICanEdit, so
 * once UpdateRepairDelivery marks an order delivered (31011), the edit paths refuse it.
 * CreateNewCarPrepare writes a preparation bill and then its audit row; no method here commits or
 * rolls back.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Data.Common;
using System;
using EVRILIO.Tools;
using EVRILIO.Tools.DataHandle;
using VELTALIX.TEC.Data;

namespace EVRILIO.DataAccess.Common.Service
{
    /// <summary>
    /// 服务顾问-新车PDI，新车准备
    /// </summary>
    public class DNewCarPrepare
    {
        #region 新车PDI

        /// <summary>
        /// 保存PDI
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicParam">
        /// 服务顾问（必填）	EMP_ID	String	 当前员工ID
        /// 专营店（必填）	DLR_ID	String	 当前专营店ID
        /// 客户名称（必填）	CUST_NAME	String	 物理实体客户ID：来自客户实体表（联系人）    
        /// 联系电话（必填）	CUST_TEL	String	联系电话
        /// 客户编码（必填）	DLR_CUST_NO	String	专营店客户编号
        /// 保有客户ID（必填）	CAR_OWNER_ID	String	保有客户ID：来自T_MDM_DLR_CAROWNER_CUST表
        /// 车辆ID（必填）	CAR_ID	String	来自客户车籍表（VIN）
        /// VIN号（必填）	VIN	String	来自客户车籍表（VIN）
        /// 询价报价日期（必填）	QUOTE_DATE	String	询价报价日期
        /// 销售单号（必填）	CAR_SALE_ORDER	String	新车销售单单号
        /// 车牌号（必填）	CAR_LICENSE	String	必填
        /// 车钥匙（必填）	CAR_KEY_NO	String	必填
        /// 发动机号（必填）	ENGINE_NO	String	必填
        /// 车架号（必填）	FRAME_NUMBER	String	必填
        /// 车系代码（必填）	CAR_SERIES_CODE	String	必填
        /// 车型代码（必填）	CAR_TYPE_CODE	String	必填
        /// 年款（必填）	YEAR_MODEL_CODE	String	必填
        /// 车身颜色（必填）	CAR_COLOR_NAME	String	必填
        /// 结算类型（必填）	PAY_TYPE	String	必填
        /// 品牌编码（必填）	CAR_BRAND_CODE	String	品牌编码
        /// 维修项目  WI_CODE	工时编码
        ///           WI_NAME	工时名称
        ///           SALE_WORK_QTY	销售工时数量
        /// 精品备件  PART_NO	备件编码
        ///           PART_NAME  备件名称
        ///           PART_PRICE 备件价格	
        ///           PART_DISCOUNT 备件折扣	
        ///           PART_QTY 备件数量	
        ///           IS_PRESENT 是否精品赠送 0 非赠送，1赠送
        ///           
        /// </param>
        /// <returns>
        /// 普通表IMessageResult：
        ///      　　　　　　　  消息返回标记："1"：成功；"0"：失败
        ///                　　　  用户提醒信息：操作成功用户提示
        /// 内置表USER_TABLE：
        ///                　　　  REPAIR_ORDER_CODE：估价单ID	          
        ///      
        /// </returns>
        public IDictionary<string, string> CreatePDI(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // Results use the MessageType keys: the return flag is "1" on success and "0" on
            // failure. REPAIR_ORDER_CODE is set on both paths and is empty on failure.
            IDictionary<string, string> resultDic = new Dictionary<string, string>();
            // DLR_ID is read with the indexer, so it must be present. It also scopes the
            // order-number sequence below.
            string dlrId = dicParam["DLR_ID"].ToString();
            // The order ID is a fresh GUID. Every part and labour line inserted below carries it
            // as REPAIR_ORDER_ID, and UpdatePDISumFees later sums the lines by this ID.
            string repairOrderId = StringHelper.GetGUID();
            // The dealer's service dispatch number gets one trailing "S", so a PDI code is the
            // next code of that sequence plus this letter.
            string repairOrderCode = DBHelper.GetOrderCode(tran, OrderCodeType.服务派工单号, dlrId)+"S";

            // The header insert gets a string-valued dictionary built from the caller's
            // parameters, with the generated ID and code added on top.
            IDictionary<string, string> dicMasterParam = dicParam.ToStringDict();
            dicMasterParam["REPAIR_ORDER_ID"] = repairOrderId;
            dicMasterParam["REPAIR_ORDER_CODE"] = repairOrderCode;

            // InsertRepairOrder returns the affected row count. Zero means no header was written,
            // so the method reports failure before inserting any line, and the transaction is left
            // to the caller.
            int insertCnt = InsertRepairOrder(tran, dicMasterParam);
            if (insertCnt == 0)
            {
                resultDic[MessageType.消息返回标记] = "0";
                resultDic[MessageType.用户提醒信息] = "PDI单保存失败";
                resultDic["REPAIR_ORDER_CODE"] = string.Empty;
                return resultDic;
            }

            //精品备件
            DataTable dtPart = dicParam.SafeGet("精品备件") as DataTable;
            if (dtPart != null && dtPart.Rows.Count > 0)
            {
                foreach (DataRow dataRow in dtPart.Rows)
                {
                    // Each row becomes a dictionary of its columns. The header's ID and code, the
                    // VIN and the current user and employee are then stamped onto it, overwriting
                    // any row values with these names.
                    IDictionary<string, string> dicSonParam = dataRow.ToDict();
                    dicSonParam["REPAIR_ORDER_ID"] = repairOrderId;//估价单ID
                    dicSonParam["REPAIR_ORDER_CODE"] = repairOrderCode;//PDI单号
                    // VIN, USER_ID, EMP_ID and EMP_NAME are read with the indexer on every row. A
                    // missing key therefore stops the loop after the header insert has already run
                    // inside the transaction.
                    dicSonParam["VIN"] = dicParam["VIN"].ToString();
                    dicSonParam["USER_ID"] = dicParam["USER_ID"].ToString();
                    dicSonParam["EMP_ID"] = dicParam["EMP_ID"].ToString();
                    dicSonParam["EMP_NAME"] = dicParam["EMP_NAME"].ToString();
                    // InsertRepairPart also writes PAY_KIND, BUSINESS_TYPE and IS_CUST_PAY into
                    // this row dictionary, deriving them from IS_PRESENT.
                    InsertRepairPart(tran, dicSonParam);
                }
            }
            // The labour rate is looked up once per call, always for pay type 30701 (self-pay, per
            // the inline note). That one rate is reused for every labour line, including the
            // default PDI line.
            IDictionary<string, string> wiPriceParam = new Dictionary<string, string>();
            wiPriceParam["DLR_ID"] = dlrId;
            wiPriceParam["PAY_TYPE"] = "30701";//固定传30701：自费
            wiPriceParam["CAR_TYPE_CODE"] = dicParam["CAR_TYPE_CODE"].ToString();
            // QueryWIPrice never returns zero or less: a missing, non-positive or failed lookup
            // yields 100. Line amounts below are therefore never zero when the quantity is not
            // zero.
            decimal WIPrice = QueryWIPrice(tran, wiPriceParam);

            //维修项目
            bool isWIPDI = false;//工时PDI标志
            // isWIPDI records whether the caller already listed the standard PDI labour item
            // WXPDI. The labour lines come from the table under the Chinese key for repair items
            // and get the same null handling as the parts table.
            DataTable dtWI = dicParam.SafeGet("维修项目") as DataTable;
            if (dtWI != null && dtWI.Rows.Count > 0)
            {
                foreach (DataRow dataRow in dtWI.Rows)
                {
                    IDictionary<string, string> dicSonParam = dataRow.ToDict();
                    dicSonParam["REPAIR_ORDER_ID"] = repairOrderId;//估价单ID
                    dicSonParam["REPAIR_ORDER_CODE"] = repairOrderCode;//PDI单号
                    dicSonParam["VIN"] = dicParam["VIN"].ToString();
                    dicSonParam["USER_ID"] = dicParam["USER_ID"].ToString();
                    dicSonParam["EMP_ID"] = dicParam["EMP_ID"].ToString();
                    dicSonParam["EMP_NAME"] = dicParam["EMP_NAME"].ToString();
                    // The dispatch quantity copies the sale quantity, and the amount is that
                    // quantity times the shared rate. With SALE_WORK_QTY "1.5" and a rate of 120,
                    // WI_PRICE is 120 and WI_AMOUNT comes to 180. SALE_WORK_QTY must be a column
                    // of the row, because it is read with the indexer.
                    dicSonParam["WI_WORK_QTY"] = dicSonParam["SALE_WORK_QTY"];
                    dicSonParam["WI_PRICE"] = WIPrice.ToString();
                    dicSonParam["WI_AMOUNT"] = (dicSonParam["SALE_WORK_QTY"].ToDecimal()*WIPrice).ToString();
                    InsertRepairWI(tran, dicSonParam);
                    // The match is an exact, case-sensitive comparison with the string WXPDI. Any
                    // matching row suppresses the default line added below.
                    if (dicSonParam["WI_CODE"].ToString() == "WXPDI")
                    {
                        isWIPDI = true;
                    }
                }
            }
            // When no submitted line is WXPDI, one is added with sale and dispatch quantity 1.
            // Every order that reaches this point therefore has this labour line, and its amount
            // equals the rate because 1 × rate = rate.
            if (!isWIPDI)
            {
                IDictionary<string, string> dicWIParam = new Dictionary<string, string>();
                dicWIParam["REPAIR_ORDER_ID"] = repairOrderId;//估价单ID
                dicWIParam["REPAIR_ORDER_CODE"] = repairOrderCode;//PDI单号
                dicWIParam["VIN"] = dicParam["VIN"].ToString();
                dicWIParam["USER_ID"] = dicParam["USER_ID"].ToString();
                dicWIParam["EMP_ID"] = dicParam["EMP_ID"].ToString();
                dicWIParam["EMP_NAME"] = dicParam["EMP_NAME"].ToString();
                dicWIParam["WI_CODE"] = "WXPDI";
                dicWIParam["WI_NAME"] = "新车准备PDI";
                dicWIParam["SALE_WORK_QTY"] ="1";
                dicWIParam["WI_WORK_QTY"] = "1";      
                dicWIParam["WI_PRICE"] = WIPrice.ToString();
                dicWIParam["WI_AMOUNT"] = WIPrice.ToString();//WI_PRICE *SALE_WORK_QTY                
                InsertRepairWI(tran, dicWIParam);
            }
            // Totals and main items are recomputed only after all lines exist, because
            // UpdatePDISumFees reads them back from the line tables. Running it earlier would
            // leave the header at the zero amounts written by the insert.
            IDictionary<string, string> updateParam = new Dictionary<string, string>();
            updateParam["REPAIR_ORDER_CODE"] = repairOrderCode;//PDI单号
            UpdatePDISumFees(tran, updateParam);
            // Success is reported once the summary update has run. REPAIR_ORDER_CODE returns the
            // generated code with its S suffix so the caller can reopen the order.
            resultDic[MessageType.消息返回标记] = "1";
            resultDic[MessageType.用户提醒信息] = "PDI单保存成功";
            resultDic["REPAIR_ORDER_CODE"] = repairOrderCode;
            return resultDic;
        }
        
        /// <summary>
        /// 修改PDI
        /// </summary>
        /// <returns>
        /// 普通表IMessageResult：
        ///      　　　　　　　  消息返回标记："1"：成功；"0"：失败
        ///                　　　  用户提醒信息：操作成功用户提示
        /// 内置表USER_TABLE：
        ///                　　　  REPAIR_ORDER_CODE：估价单ID
        /// </returns>
        public IDictionary<string, string> UpdatePDI(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // Only an existing, undelivered order can be edited. Every refusal returns flag "0"
            // with a message and writes nothing. Success returns "1" and no order code.
            IDictionary<string, string> resultDic = new Dictionary<string, string>();
            //判断PDI单是否已交车
            if (dicParam.SafeGet("REPAIR_ORDER_CODE") == null || dicParam["REPAIR_ORDER_CODE"].ToString().Length == 0)
            {
                // A null or empty REPAIR_ORDER_CODE is rejected before any query runs.
                resultDic[MessageType.消息返回标记] = "0";
                resultDic[MessageType.用户提醒信息] = "PDI单号不能为空";
                return resultDic;
            }
            // The status lookup gets a dictionary that holds only the order code, so nothing else
            // from the caller's parameters reaches that query.
            IDictionary<string, string> orderStatusParam = new Dictionary<string, string>();
            orderStatusParam["REPAIR_ORDER_CODE"] = dicParam["REPAIR_ORDER_CODE"].ToString();           
            // QueryRepairOrderStatus leaves out orders in status 31014, so such an order is
            // reported as not existing. Only the first returned row is used below, for both the
            // order ID and the status.
            DataTable dtOrderInfo = QueryRepairOrderStatus(tran, orderStatusParam);
            if (dtOrderInfo == null || dtOrderInfo.Rows.Count == 0)
            {
                resultDic[MessageType.消息返回标记] = "0";
                resultDic[MessageType.用户提醒信息] = "PDI单不存在";
                return resultDic;
            }

            // 31011 is the delivered status that UpdateRepairDelivery sets. A delivered order is
            // read-only here, the same rule CheckPartCanEdit and CheckWICanEdit apply.
            if (dtOrderInfo.Rows[0]["REPAIR_ORDER_STATUS"].ToString() == "31011")
            {
                resultDic[MessageType.消息返回标记] = "0";
                resultDic[MessageType.用户提醒信息] = "PDI单已交车不能修改";
                return resultDic;
            }
            
            //精品备件
            DataTable dtPart = dicParam.SafeGet("精品备件") as DataTable;
            if (dtPart != null && dtPart.Rows.Count > 0)
            {
                foreach (DataRow dataRow in dtPart.Rows)
                {
                    // EDIT_TYPE must be a column of the table. "1" inserts and "2" updates. Any
                    // other value soft-deletes the line by order code and part number, including a
                    // DBNull, whose ToString gives an empty string.
                    string editType = dataRow["EDIT_TYPE"].ToString();
                    if (editType == "1")
                    {
                        // New lines take the header ID from the stored order rather than from the
                        // caller, so the caller need not send REPAIR_ORDER_ID.
                        IDictionary<string, string> dicSonParam = dataRow.ToDict();
                        dicSonParam["REPAIR_ORDER_ID"] = dtOrderInfo.Rows[0]["REPAIR_ORDER_ID"].ToString();
                        dicSonParam["REPAIR_ORDER_CODE"] = dicParam["REPAIR_ORDER_CODE"].ToString();
                        dicSonParam["VIN"] = dicParam["VIN"].ToString();
                        dicSonParam["USER_ID"] = dicParam["USER_ID"].ToString();
                        dicSonParam["EMP_ID"] = dicParam["EMP_ID"].ToString();
                        dicSonParam["EMP_NAME"] = dicParam["EMP_NAME"].ToString();
                        InsertRepairPart(tran, dicSonParam);
                    }
                    else if (editType == "2")
                    {
                        // Only the listed columns are passed on. IS_PRESENT is carried over so
                        // UpdateRepairPart keeps the line's gift or sale classification.
                        IDictionary<string, string> dicSonParam = new Dictionary<string, string>();
                        dicSonParam["PART_NO"] = dataRow["PART_NO"].ToString();
                        dicSonParam["IS_PRESENT"] = dataRow.ToDict().SafeGet("IS_PRESENT");
                        dicSonParam["REPAIR_ORDER_CODE"] = dicParam["REPAIR_ORDER_CODE"].ToString();
                        // PART_QTY, PART_PRICE, PART_DISCOUNT, PART_AMOUNT and PRE_PART_AMOUNT are
                        // passed on exactly as sent. Nothing here recomputes the amounts, so the
                        // row must already hold matching figures.
                        dicSonParam["PART_QTY"] = dataRow["PART_QTY"].ToString();
                        dicSonParam["PART_PRICE"] = dataRow["PART_PRICE"].ToString();
                        dicSonParam["PART_DISCOUNT"] = dataRow["PART_DISCOUNT"].ToString();
                        dicSonParam["PART_AMOUNT"] = dataRow["PART_AMOUNT"].ToString();
                        dicSonParam["PRE_PART_AMOUNT"] = dataRow["PRE_PART_AMOUNT"].ToString();                        
                        UpdateRepairPart(tran, dicSonParam);
                    }
                    else
                    {
                        // The delete path needs only PART_NO and the order code. DeleteRepairPart
                        // keeps the row but sets IS_ENABLE to 0, and the summary update then
                        // leaves the line out of the totals.
                        IDictionary<string, string> dicSonParam = new Dictionary<string, string>();
                        dicSonParam["PART_NO"] = dataRow["PART_NO"].ToString();
                        dicSonParam["REPAIR_ORDER_CODE"] = dicParam["REPAIR_ORDER_CODE"].ToString();
                        DeleteRepairPart(tran, dicSonParam);
                    }
                }
            }
            bool isWIPDI = false;//工时PDI标志
            // The rate is looked up again with the caller's DLR_ID and CAR_TYPE_CODE. Added or
            // changed labour lines are priced at the current rate, not at the rate stored on the
            // existing lines.
            IDictionary<string, string> wiPriceParam = new Dictionary<string, string>();
            wiPriceParam["DLR_ID"] = dicParam["DLR_ID"].ToString();
            wiPriceParam["PAY_TYPE"] = "30701";//固定传30701：自费
            wiPriceParam["CAR_TYPE_CODE"] = dicParam["CAR_TYPE_CODE"].ToString();
            decimal WIPrice = QueryWIPrice(tran, wiPriceParam);
            DataTable dtWI = dicParam.SafeGet("维修项目") as DataTable;
            if (dtWI != null && dtWI.Rows.Count > 0)
            {
                foreach (DataRow dataRow in dtWI.Rows)
                {
                    // Labour lines follow the same EDIT_TYPE rule as parts: "1" inserts, "2"
                    // updates, and anything else soft-deletes, keyed by order code and WI_CODE.
                    string editType = dataRow["EDIT_TYPE"].ToString();
                    if (editType == "1")
                    {
                        // Added labour lines are priced exactly as in CreatePDI. Any added line
                        // sets isWIPDI, so in this method the flag means a labour line was added,
                        // whatever its WI_CODE.
                        IDictionary<string, string> dicSonParam = dataRow.ToDict();
                        dicSonParam["REPAIR_ORDER_ID"] = dtOrderInfo.Rows[0]["REPAIR_ORDER_ID"].ToString();
                        dicSonParam["REPAIR_ORDER_CODE"] = dicParam["REPAIR_ORDER_CODE"].ToString();
                        dicSonParam["VIN"] = dicParam["VIN"].ToString();
                        dicSonParam["USER_ID"] = dicParam["USER_ID"].ToString();
                        dicSonParam["EMP_ID"] = dicParam["EMP_ID"].ToString();
                        dicSonParam["EMP_NAME"] = dicParam["EMP_NAME"].ToString();                    
                        dicSonParam["WI_WORK_QTY"] = dicSonParam["SALE_WORK_QTY"];
                        dicSonParam["WI_PRICE"] = WIPrice.ToString();
                        dicSonParam["WI_AMOUNT"] = (dicSonParam["SALE_WORK_QTY"].ToDecimal() * WIPrice).ToString();

                        InsertRepairWI(tran, dicSonParam);
                        isWIPDI = true;
                    }
                    else if (editType == "2")
                    {
                        // UpdateRepairWI binds SALE_WORK_QTY, WI_PRICE, WI_AMOUNT,
                        // REPAIR_ORDER_CODE and WI_CODE.
                        IDictionary<string, string> dicSonParam = new Dictionary<string, string>();
                        // Updated lines are repriced: with SALE_WORK_QTY 2 and a rate of 100,
                        // WI_AMOUNT becomes 200. UpdateRepairWI's SQL fills the dispatch quantity
                        // column from @SALE_WORK_QTY.
                        dicSonParam["REPAIR_ORDER_CODE"] = dicParam["REPAIR_ORDER_CODE"].ToString();
                        dicSonParam["WI_CODE"] = dataRow["WI_CODE"].ToString();
                        dicSonParam["SALE_WORK_QTY"] = dataRow["SALE_WORK_QTY"].ToString();
                        dicSonParam["WI_WORK_QTY"] = dataRow["SALE_WORK_QTY"].ToString();
                        dicSonParam["WI_PRICE"] = WIPrice.ToString();
                        dicSonParam["WI_AMOUNT"] = (dataRow["SALE_WORK_QTY"].ToDecimal() * WIPrice).ToString(); 
                        UpdateRepairWI(tran, dicSonParam);
                    }
                    else
                    {
                        // Deleting a labour line needs only its WI_CODE and the order code. The
                        // line stays in the table with IS_ENABLE 0.
                        IDictionary<string, string> dicSonParam = new Dictionary<string, string>();                       
                        dicSonParam["REPAIR_ORDER_CODE"] = dicParam["REPAIR_ORDER_CODE"].ToString();
                        dicSonParam["WI_CODE"] = dataRow["WI_CODE"].ToString();
                        DeleteRepairWI(tran, dicSonParam);
                    }
                }
            }

            // The status checked here is the one read before the edits. An order still in 31001,
            // the status InsertRepairOrder writes, keeps that status. An order in any other status
            // that gained a labour line moves to 31004 through UpdateRepairAppended. Part edits
            // alone never trigger this.
            if (dtOrderInfo.Rows[0]["REPAIR_ORDER_STATUS"].ToString() != "31001" && isWIPDI)
            {
                IDictionary<string, string> appendedParam = new Dictionary<string, string>();               
                appendedParam["REPAIR_ORDER_CODE"] = dicParam["REPAIR_ORDER_CODE"].ToString();//PDI单号
                UpdateRepairAppended(tran, appendedParam);
            }
            // Totals are recomputed after all edits, so soft-deleted lines drop out and repriced
            // amounts are summed again.
            IDictionary<string, string> updateParam = new Dictionary<string, string>();
            updateParam["REPAIR_ORDER_CODE"] = dicParam["REPAIR_ORDER_CODE"].ToString();
            UpdatePDISumFees(tran, updateParam);
            resultDic[MessageType.消息返回标记] = "1";
            resultDic[MessageType.用户提醒信息] = "PDI单修改成功";
            return resultDic;

        }

        /// <summary>
        /// 判断PDI单是否已质检
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicParam">
        /// PDI单号（必填）	REPAIR_ORDER_CODE	String	估价单号
        /// </param>
        /// <returns>
        /// 普通表IMessageResult：
        ///      　　　　　　　  消息返回标记："1"：已完成质检；"0"：未完成质检
        ///                　　　  用户提醒信息：操作成功用户提示
        /// </returns>
        public IDictionary<string, string> IsPDIQC(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Unlike the other checks, an empty order code throws ArgumentException here instead
            // of returning flag "0".
            if (dicParam.SafeGet("REPAIR_ORDER_CODE").Length == 0)
            {
                throw new ArgumentException("PDI单号不能为空");
            }
            IDictionary<string, string> resultDic = new Dictionary<string, string>();
            string isQcFinished = "0";
            string msg = "";
            // The caller's whole dictionary goes to QueryRepairOrderStatus, which registers only
            // REPAIR_ORDER_CODE.
            DataTable dtOrderInfo = QueryRepairOrderStatus(tran, dicParam);
            // An order that is absent, or that the 31014 exclusion in QueryRepairOrderStatus
            // filters out, counts as not inspected.
            if (dtOrderInfo == null || dtOrderInfo.Rows.Count == 0)
            {
                isQcFinished = "0";
                msg = "PDI单不存在或已作废";
            }
            else
            {
                string orderStatus = dtOrderInfo.Rows[0]["REPAIR_ORDER_STATUS"].ToString(); 
                // Four statuses count as inspected: 31007, 31016, 31010 and 31011. 31011 is the
                // delivered status and 31016 is the status UpdatePDIWhenUnsubscribe sets. Any
                // other status, including the initial 31001, returns "0".
                if (orderStatus == "31007" || orderStatus == "31016" || orderStatus == "31010" || orderStatus == "31011")
                {
                    isQcFinished = "1";
                    msg = "PDI单已质检";
                }
                else
                {
                    isQcFinished = "0";
                    msg = "PDI单没有完成质检，请先做质检！";
                }
            }
            // The flag carries the answer, not success or failure. "1" means inspected, while "0"
            // covers both "not inspected" and "not found", and only the message tells these two
            // apart.
            resultDic[MessageType.消息返回标记] = isQcFinished;
            resultDic[MessageType.用户提醒信息] = msg;
            return resultDic;
        }
        #endregion

        #region 新车准备

        /// <summary>
        /// 保存新车准备单
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicParam">
        /// 品牌编码（必填）	CAR_BRAND_CODE	String	品牌编码
        /// 车型（必填）	CYVATRA_CAR_TYPE_CODE	String	mds车型编码
        /// 客户名称（必填）	CUST_NAME	String	客户名称
        /// 联系电话（必填）	CUST_TEL	String	客户电话
        /// 地址	ADDR	String	地址
        /// 客户类型ID（必填）	CUST_TYPE_ID	String	客户类型ID
        /// 证件号码	ID_CODE	String
        /// QQ	QQ	String
        /// 微信	WECHAT	String
        /// 客户性质（必填）	CUST_CLASS_CODE	String	0个人客户；1公司客户
        /// VIN码	VIN	String
        /// 年款	MODEL_YEAR	String
        /// 车系	CAR_SERIES_CODE	String	NT0497：一般车系（车系编码）；NT0498：新能源汽车（车系编码）
        /// 销售顾问	EMP_ID	String	专营店员工编码
        /// 开票日期	INVOICE_DATE	string	YYYY-MM-DD HH24:MI:ss
        /// 交车日期	DELIVERY_DATE	string	YYYY-MM-DD HH24:MI:ss
        /// 新车销售发票号（必填）	INVOICE_NO	String
        /// 说明	SPECIAL_NEEDS	String
        /// 当前登录用户（必填）	USER_ID	String
        /// 当前专营店（必填）	DLR_ID	String
        /// 当前专营店（必填）	DLR_CODE	String
        /// 
        /// </param>
        /// <returns>
        /// 普通表IMessageResult：
        ///      　　　　　　　  消息返回标记："1"：成功；"0"：失败
        ///                　　　  用户提醒信息：操作成功用户提示
        /// 内置表USER_TABLE：
        ///                　　　  NEW_CAR_PREPARE_ID：新车准备单ID
        ///                　　　  NEW_CAR_PREPARE_CODE：新车准备单号
        /// </returns>
        public IDictionary<string, string> CreateNewCarPrepare(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Every key set below is written into the caller's dictionary. After the call it also
            // holds NEW_CAR_PREPARE_ID, NEW_CAR_PREPARE_CODE, AUDIT_BILL_ID, BILL_ID, the mapped
            // brand code and any defaulted dates.
            string dlrId = dicParam["DLR_ID"].ToString();
            string bizPK = StringHelper.GetGUID();
            // The preparation number comes from its own dealer-scoped order-code sequence and gets
            // no suffix, unlike PDI codes.
            string newCarPrepareCode = DBHelper.GetOrderCode(tran, OrderCodeType.服务新车准备单号, dlrId);
            dicParam["NEW_CAR_PREPARE_ID"] = bizPK;//新车准备单ID
            dicParam["NEW_CAR_PREPARE_CODE"] = newCarPrepareCode;//新车准备单号	        
            // An empty delivery date becomes the current local time in a format that matches the
            // 'YYYY-MM-DD HH24:MI:SS' mask InsertNewCarPrepare gives to TO_DATE. A supplied date
            // must follow the same mask for TO_DATE to parse it.
            if (dicParam.SafeGet("DELIVERY_DATE").Length == 0)
            {
                dicParam["DELIVERY_DATE"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            }

            // An empty invoice date copies the delivery date, so when both are empty the two
            // columns get the same timestamp string. This step must run after the delivery
            // default, or it would copy an empty value.
            if (dicParam.SafeGet("INVOICE_DATE").Length == 0)
            {
                dicParam["INVOICE_DATE"] = dicParam["DELIVERY_DATE"];
            }
            // Brand code "4" is stored as "1". Any other value is kept as read with the indexer,
            // so the key must be present. The mapped value is used for both the bill and its audit
            // row.
            dicParam["CAR_BRAND_CODE"] = (dicParam.SafeGet("CAR_BRAND_CODE") == "4" ? "1" : dicParam["CAR_BRAND_CODE"]);
            IDictionary<string, string> resultDic = new Dictionary<string, string>();
            // Zero inserted rows means failure, and the audit row is then not attempted.
            int insertCnt = InsertNewCarPrepare(tran, dicParam);
            if (insertCnt == 0)
            {
                resultDic[MessageType.消息返回标记] = "0";
                resultDic[MessageType.用户提醒信息] = "生成新车准备单失败";
                return resultDic;
            }

            // The audit row gets a new GUID as its own key. It points back to the preparation bill
            // through BILL_ID, which holds the bill's primary key bizPK.
            string auditBillId = StringHelper.GetGUID();//审核单ID
            dicParam["AUDIT_BILL_ID"] = auditBillId;//审核单ID
            dicParam["BILL_ID"] = bizPK;//业务单据ID
            resultDic = new Dictionary<string, string>();
            insertCnt = InsertNewCarPrepareAudit(tran, dicParam);
            if (insertCnt == 0)
            {
                resultDic[MessageType.消息返回标记] = "0";
                resultDic[MessageType.用户提醒信息] = "生成新车准备单失败";
                return resultDic;
            }
            // On success the message is empty, and the new bill's ID and code are returned.
            // Neither failure path returns them.
            resultDic[MessageType.消息返回标记] = "1";
            resultDic[MessageType.用户提醒信息] = string.Empty;
            resultDic["NEW_CAR_PREPARE_ID"] = bizPK;
            resultDic["NEW_CAR_PREPARE_CODE"] = newCarPrepareCode;
            return resultDic;
        }        
        
        #endregion

        #region 私有方法

        #region PDI

        /// <summary>
        /// 新增委估单
        /// </summary>
        /// <returns>
        /// </returns>
        private int InsertRepairOrder(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Writes the PDI header with bill type 31802, initial status 31001 and every amount
            // column at zero; UpdatePDISumFees fills the amounts later. The SQL has no CAR_LICENSE
            // placeholder, so the plate column gets the fixed text 新车准备. REPAIR_MAN and REPAIR_TEL
            // repeat the customer name and phone. The employee ID fills both SA_EMP_ID and
            // DUTY_EMP_ID. The expected pickup time is one hour after the database time.
            int count = SqlQueryParser.Update(@"INSERT INTO T_SE_BU_REPAIR_ORDER A /*委托维修估价单*/
                              (A.REPAIR_ORDER_ID,
                               A.REPAIR_ORDER_CODE,
                               A.BILL_TYPE,
                               A.IS_REMAINTAIN,
                               A.IS_COMBO,
                               A.CAR_SALE_ORDER,
                               A.CUST_CAR_RELATION_CODE,
                               A.DLR_CUST_NO,
                               A.CUST_TEL,
                               A.CUST_NAME,
                               A.REPAIR_MAN,
                               A.REPAIR_TEL,
                               A.CAR_ID,
                               A.VIN,
                               A.CAR_LICENSE,
                               A.CAR_KEY_NO,
                               A.CAR_BRAND_CODE,
                               A.CAR_SERIES_CODE,
                               A.CAR_TYPE_CODE,
                               A.CAR_COLOR_NAME,
                               A.ENGINE_NO,
                               A.MILEAGE,
                               A.OIL,
                               A.IS_USED_CAR,
                               A.IS_ACCIDENT,
                               A.SA_EMP_ID,
                               A.SA_NAME,
                               A.DUTY_EMP_ID,
                               A.REPAIR_TIME,
                               A.PRE_GET_DATE,
                               A.IS_MESSAGE,
                               A.IS_FIRST,
                               A.IS_WAIT,
                               A.CS_DESC,
                               A.DISPOSE_INFO,
                               A.MAIN_WORKITEM,
                               A.IS_CANCEL_BALANCE,
                               A.REPAIR_ORDER_STATUS,
                               A.IS_CLEAN,
                               A.IS_COME_QTY,
                               A.WI_DUE_AMOUNT,
                               A.PART_DUE_FEE,
                               A.SUM_OTHER_DUE_AMOUNT,
                               A.REPAIR_ORDER_AMOUNT,
                               A.DISCOUNT_AMOUNT,
                               A.PART_AMOUNT,
                               A.OTHER_AMOUNT,
                               A.FACT_AMOUNT,
                               A.WI_AMOUNT,
                               A.RUNUP_AMOUNT,
                               A.IS_GATHER,
                               A.BALANCE_TIMES,
                               A.DLR_CODE,
                               A.DLR_ID,
                               A.CREATOR,
                               A.MODIFIER,
                               A.IS_ENABLE)
                            VALUES
                              (@REPAIR_ORDER_ID, /*估价单ID*/
                               @REPAIR_ORDER_CODE, /*估价单号*/
                               '31802', /*31802:新车PDI*/
                               '0', /*是否返修  0*/
                               '0', /*是否定期保养套餐*/
                               @CAR_SALE_ORDER, /*新车销售单号*/
                               '0', /*客户车辆关系编码*/
                               @DLR_CUST_NO, /*专营店客户编号*/
                               @CUST_TEL, /*客户电话*/
                               @CUST_NAME, /*客户名称*/
                               @CUST_NAME, /*客户名称*/
                               @CUST_TEL, /*客户电话*/
                               @CAR_ID, /*车籍ID*/
                               @VIN, /*VIN码*/
                               '新车准备', /*车牌号*/
                               @CAR_KEY_NO, /*钥匙号*/
                               @CAR_BRAND_CODE, /*品牌编码1表示BRAND_A,2表示BRAND_B*/
                               @CAR_SERIES_CODE, /*车系编码*/
                               @CAR_TYPE_CODE, /*车型编码*/
                               @CAR_COLOR_NAME, /*车身颜色名称*/
                               @ENGINE_NO, /*发动机号*/
                               '0', /*行驶里程 0*/
                               '1', /*OIL:油量*/
                               '0', /*IS_USED_CAR:是否二手车*/
                               '0', /*IS_ACCIDENT:是否事故车*/
                               @EMP_ID, /*服务顾问编码*/
                               @EMP_NAME, /*服务顾问名称*/
                               @EMP_ID, /*服务顾问编码*/
                               SYSDATE, /*REPAIR_TIME:报修时间*/
                               SYSDATE + NUMTODSINTERVAL(1, 'HOUR'), /*PRE_GET_DATE:预计交车时间*/
                               '0', /*IS_MESSAGE:是否发送短信*/
                               '0', /*IS_FIRST:是否优先派工*/
                               '0', /*IS_WAIT:客户是否在店等待*/
                               '新车准备PDI', /*CS_DESC:故障现象描述*/
                               '新车准备PDI', /*DISPOSE_INFO:处理方法*/
                               '新车准备PDI', /*MAIN_WORKITEM:主要维修项目*/
                               '0', /*IS_CANCEL_BALANCE:反结算标记  ~(0)~*/
                               '31001', /*REPAIR_ORDER_STATUS:估价单状态*/
                               '1', /*IS_CLEAN:是否洗车*/
                               '0', /*IS_COME_QTY:是否计入台次  0*/
                               '0', /*WI_DUE_AMOUNT:工时应收总费用*/
                               '0', /*PART_DUE_FEE:备件应收总费用*/
                               '0', /*SUM_OTHER_DUE_AMOUNT:其它应收总费用*/
                               '0', /*REPAIR_ORDER_AMOUNT:工单总费用  0*/
                               '0', /*DISCOUNT_AMOUNT:折扣金额*/
                               '0', /*PART_AMOUNT:备件费用  0*/
                               '0', /*OTHER_AMOUNT:其他费用  0*/
                               '0', /*FACT_AMOUNT:实收费用*/
                               '0', /*WI_AMOUNT:工时费用  0*/
                               '0', /*RUNUP_AMOUNT:结算挂账费用*/
                               '31102', /*IS_GATHER:结算状态*/
                               '1', /*BALANCE_TIMES:结算次数*/
                               @DLR_CODE, /*专营店编码*/
                               @DLR_ID, /*专营店ID*/
                               @USER_ID, /*当前用户ID*/
                               @USER_ID, /*当前用户ID*/
                               '1' /*是否可用*/)",
                            dicParam, tran, "REPAIR_ORDER_ID",
                            "REPAIR_ORDER_CODE", "CAR_SALE_ORDER",
                            "DLR_CUST_NO", "CUST_TEL", "CUST_NAME", "CAR_ID",
                            "VIN", "CAR_KEY_NO", "CAR_BRAND_CODE", "CAR_SERIES_CODE", "CAR_TYPE_CODE", "CAR_COLOR_NAME", "ENGINE_NO", "EMP_ID", "EMP_NAME",
                            "DLR_CODE", "DLR_ID", "USER_ID"
                            );
            // Returns the row count from SqlQueryParser.Update; CreatePDI treats 0 as failure.
            return count;
        }

        /// <summary>
        /// 新增备件
        /// </summary>
        /// <returns>
        /// </returns>
        private int InsertRepairPart(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // IS_PRESENT "1" marks a gift: the line becomes internal pay 31305 with business type
            // 30712 and is not customer-paid. Any other value, or no value, makes it a sale:
            // self-pay 31301, business type 30711, customer-paid. UpdateRepairPart applies the
            // same mapping, so the two must stay in step.
            if (dicParam.SafeGet("IS_PRESENT") == "1")//精品是否赠送（1是，0否）
            {
                dicParam["PAY_KIND"] = "31305";//精品内部
                dicParam["BUSINESS_TYPE"] = "30712";//精品赠送
                dicParam["IS_CUST_PAY"] = "0";
            }
            else
            {              
                dicParam["PAY_KIND"] = "31301";//自费
                dicParam["BUSINESS_TYPE"] = "30711";//精品出售
                dicParam["IS_CUST_PAY"] = "1";
            }
            // Each line gets a database GUID as its key, repair type 30802, OUT_QTY 0 and
            // IS_NEED_OUT 1. The same @PART_QTY fills both ACCE_QTY and PART_QTY, and the amounts
            // are stored as sent. Because OUT_QTY starts at 0, CheckPartCanEdit lets the line be
            // changed until stock is issued.
            int count = SqlQueryParser.Update(@"INSERT INTO T_SE_BU_REPAIR_PART A /*委托维修估价单_备件*/
                              (A.REPAIR_PART_ID,
                               A.REPAIR_ORDER_ID,
                               A.REPAIR_TYPE_CODE,
                               A.PART_PRICE,
                               A.IS_CAN_EDIT,
                               A.IS_ADD,
                               A.PART_DISCOUNT,
                               A.PAY_KIND,
                               A.GUARANTEE_ADD_PRICE_COEF,
                               A.DUTY_MAN,
                               A.IS_NEED_OUT,
                               A.APPLY_RETURN_QTY,
                               A.PART_NAME,
                               A.OUT_QTY,
                               A.ACCE_CODE,
                               A.ACCE_QTY,
                               A.IS_BACK_PART,
                               A.PART_BACK_REPIAR_QTY,
                               A.VIN,
                               A.IS_SHARE,
                               A.REPAIR_ORDER_CODE,
                               A.PART_NO,
                               A.IS_BACK_REPAIR,
                               A.RETURN_QTY,
                               A.PART_AMOUNT,
                               A.PRE_PART_AMOUNT,
                               A.IS_CUST_PAY,
                               A.BUSINESS_TYPE,
                               A.PART_QTY,
                               A.CREATOR,
                               A.MODIFIER,
                               A.IS_ENABLE,
                               A.DUTY_EMP_ID)
                            VALUES
                              (SYS_GUID(), /*派工备件表ID*/
                               @REPAIR_ORDER_ID, /*估价单ID*/
                               '30802', /*维修类型编码30802*/
                               @PART_PRICE, /*备件单价*/
                               '0', /*IS_CAN_EDIT:是否可以编辑*/
                               '0', /*IS_ADD:是否追加*/
                               @PART_DISCOUNT, /*备件折扣*/
                               @PAY_KIND, /*付费性质*/
                               '1', /*保修加价系数  1*/
                               @EMP_NAME, /*当前员工名称*/
                               '1', /*IS_NEED_OUT:是否需要出库*/
                               '0', /*APPLY_RETURN_QTY:申请退货数量*/
                               @PART_NAME, /*备件名称*/
                               '0', /*OUT_QTY:出库数量*/
                               @ACCE_CODE, /*精品项目编码*/
                               @PART_QTY, /*备件数量*/
                               '0', /*IS_BACK_PART:是否返修备件*/
                               '0', /*PART_BACK_REPIAR_QTY:备件返修数量*/
                               @VIN, /*VIN码*/
                               '0', /*IS_SHARE:是否费用分摊*/
                               @REPAIR_ORDER_CODE, /*估价单号*/
                               @PART_NO, /*备件号*/
                               '0', /*是否已做返修*/
                               '0', /*退货数量*/
                               @PART_AMOUNT, /*备件费用  0*/
                               @PRE_PART_AMOUNT, /*预估费用  0*/
                               @IS_CUST_PAY, /*是否客户付费*/
                               @BUSINESS_TYPE, /*业务类别*/
                               @PART_QTY, /*备件数量*/
                               @USER_ID, /*当前用户ID*/
                               @USER_ID, /*当前用户ID*/
                               '1', /*IS_ENABLE:是否可用*/
                               @EMP_ID /*当前员工ID*/)",
                            dicParam, tran, "REPAIR_ORDER_ID", "PART_PRICE",
                            "PART_DISCOUNT", "EMP_NAME", "PART_NAME", "ACCE_CODE",
                            "PART_QTY", "VIN", "REPAIR_ORDER_CODE", "PART_NO",
                            "PART_AMOUNT", "PRE_PART_AMOUNT", "USER_ID",
                            "EMP_ID", "BUSINESS_TYPE", "PAY_KIND", "IS_CUST_PAY"
                            );
            return count;
        }

        /// <summary>
        /// 新增工时
        /// </summary>
        /// <returns>
        /// </returns>
        private int InsertRepairWI(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Every labour line is written as internal pay 31305, not customer-paid, with business
            // type 30707, work type A, repair status 1 (not yet dispatched, per the inline note)
            // and WI_PRE_AMOUNT 0. CheckWICanEdit allows edits only while that status is still 1.
            // Because WI_PRE_AMOUNT is 0, the header's WI_DUE_AMOUNT total stays 0 for lines
            // written here.
            int count = SqlQueryParser.Update(@"INSERT INTO T_SE_BU_REPAIR_WI A /*委托维修估价单_工时*/
                              (A.REPAIR_WI_ID,
                               A.REPAIR_ORDER_ID,
                               A.REPAIR_TYPE_CODE,
                               A.IS_CAN_EDIT,
                               A.IS_ADD,
                               A.PAY_KIND,
                               A.WI_CODE,
                               A.WI_PRICE,
                               A.GUARANTEE_ADD_PRICE_COEF,
                               A.DUTY_EMP_ID,
                               A.WI_NAME,
                               A.VIN,
                               A.REPAIR_ORDER_CODE,
                               A.IS_BACK_REPAIR,
                               A.NOTE,
                               A.RRPAIR_STATUS,
                               A.WI_DISCOUNT_RATE,
                               A.SALE_WORK_QTY,
                               A.IS_CUST_PAY,
                               A.WI_PRE_AMOUNT,
                               A.WI_AMOUNT,
                               A.IS_BACK_WI,
                               A.BUSINESS_TYPE,
                               A.WI_TYPE_CODE,
                               A.WI_WORK_QTY,
                               A.CREATOR,
                               A.MODIFIER,
                               A.IS_ENABLE,
                               A.DUTY_MAN)
                            VALUES
                              (SYS_GUID(), /*维修估价工时ID*/
                               @REPAIR_ORDER_ID, /*估价单ID*/
                               '30802', /*维修类型：30802*/
                               '0', /*IS_CAN_EDIT:是否可以编辑*/
                               '0', /*IS_ADD:是否追加*/
                               '31305', /*付费性质：内部*/
                               @WI_CODE, /*工时编码*/
                               @WI_PRICE, /*工时单价*/
                               '1', /*保修加价系数  1*/
                               @EMP_ID, /*当前员工ID*/
                               @WI_NAME, /*工时名称*/
                               @VIN, /*VIN码*/
                               @REPAIR_ORDER_CODE, /*估价单号*/
                               '0', /*IS_BACK_REPAIR:是否已做返修*/
                               '新车PDI单', /*NOTE:说明*/
                               '1', /*维修状态1未派工*/
                               '0', /*工时折扣率*/
                               @SALE_WORK_QTY, /*销售工时数量*/
                               '0', /*IS_CUST_PAY:是否客户付费*/
                               '0', /*WI_PRE_AMOUNT:工时预估费用*/
                               @WI_AMOUNT, /*工时费用  0*/
                               '0', /*IS_BACK_WI:是否返修工时*/
                               '30707', /*业务类别:PDI*/
                               'A', /*工时类别编码*/
                               @WI_WORK_QTY, /*派工工时数量*/
                               @USER_ID, /*当前用户ID*/
                               @USER_ID, /*当前用户ID*/
                               '1', /*是否可用*/
                               @EMP_NAME /*当前员工名称*/)",
                            dicParam, tran, "REPAIR_ORDER_ID", "WI_CODE",
                            "WI_PRICE", "EMP_ID", "WI_NAME", "VIN",
                            "REPAIR_ORDER_CODE", "SALE_WORK_QTY",
                            "WI_AMOUNT", "WI_WORK_QTY", "USER_ID",
                            "EMP_NAME"
                            );
            return count;
        }

        /// <summary>
        /// 查询工时单价
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicParam">
        /// <price>CAR_TYPE_CODE   车型代码</price>
        /// <price>DLR_ID         专营店ID</price>
        /// <price>PAY_TYPE       估价单类型(30701-自费)</price>
        /// </param>
        /// <returns></returns>
        private decimal QueryWIPrice(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // The whole SELECT is registered under the CAR_TYPE_CODE key, so that key is set to a
            // single space when it is empty. The database function then receives a space rather
            // than an empty value.
            if (dicParam.SafeGet("CAR_TYPE_CODE").Length == 0)
            {
                dicParam["CAR_TYPE_CODE"] = " ";
            }
            // 100 is the fallback rate. It is returned when the query yields no row, when the
            // value is zero or negative, and when any exception is thrown, which the catch below
            // handles without rethrowing. For example, a result of 0 gives 100, while 85.5 is
            // returned unchanged.
            decimal wiPrice = 100M;
            try
            {
                SqlQueryParser sql = new SqlQueryParser();
                // F_SE_GET_REPAIRWI_PRICE is a database function, called once through DUAL with
                // car type, pay type and dealer. PAY_TYPE and DLR_ID are registered with empty SQL
                // text, so they add no text of their own.
                sql.Sql("CAR_TYPE_CODE", "SELECT F_SE_GET_REPAIRWI_PRICE(@CAR_TYPE_CODE, @PAY_TYPE, @DLR_ID)  FROM DUAL", DbDataType.None)
                   .Sql("PAY_TYPE", "", DbDataType.None)
                   .Sql("DLR_ID", "", DbDataType.None);
                DataTable dtRet = sql.Query(dicParam, tran);
                if (dtRet != null && dtRet.Rows.Count > 0)
                {
                    // Only the first column of the first row is read.
                    wiPrice = dtRet.Rows[0][0].ToDecimal();
                }
                if (wiPrice <= 0)
                {
                    wiPrice = 100M;
                }
            }
            catch
            {
                wiPrice = 100M;
            }
            return wiPrice;
        }
        #endregion

        #region 新车准备

        /// <summary>
        /// 保存新车准备单
        /// </summary>
        /// <returns>
        /// </returns>
        private int InsertNewCarPrepare(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Inserts the preparation bill. REPAIR_ORDER_CODE fills both PDI_CODE and
            // ASSIGN_WORK_CODE, which ties the bill to a PDI order, and CUST_NAME fills both
            // LINK_MAN and CUST_NAME. DELIVERY_DATE feeds both DELIVERY_DATE and PREPARE_DATE, and
            // TO_DATE parses it with the mask CreateNewCarPrepare formats to. EMP_NAME is stored
            // as PRINCIPAL, INVOICE_NO as CAR_SALE_INVOICE_NO, and TIMES starts at 0.
            int count = SqlQueryParser.Update(@"INSERT INTO T_SE_BU_NEWCAR_PREPARE A /*新车准备单*/
                (A.NEW_CAR_PREPARE_ID,
                 A.NEW_CAR_PREPARE_CODE,
                 A.PDI_CODE,
                 A.ASSIGN_WORK_CODE,
                 A.DLR_ID,
                 A.DLR_CODE,
                 A.LINK_MAN,
                 A.ADDR,
                 A.DELIVERY_DATE,
                 A.TIMES,
                 A.OWN_NET_CODE,
                 A.INVOICE_DATE,
                 A.DLR_CUST_NO,
                 A.CAR_BRAND_CODE,
                 A.VIN,
                 A.PRINCIPAL,
                 A.LINK_MAN_TEL,
                 A.CUST_CLASS_CODE,
                 A.CUST_NAME,
                 A.CAR_SALE_INVOICE_NO,
                 A.PREPARE_DATE,
                 A.CREATOR,
                 A.MODIFIER,
                 A.IS_ENABLE,
                 A.CAR_ID)
              VALUES
                (@NEW_CAR_PREPARE_ID, /*NEW_CAR_PREPARE_ID:新车准备单ID*/
                 @NEW_CAR_PREPARE_CODE, /*NEW_CAR_PREPARE_CODE:新车准备单号*/
                 @REPAIR_ORDER_CODE, /*估价单号*/
                 @REPAIR_ORDER_CODE, /*估价单号*/
                 @DLR_ID, /*一级专营店ID*/
                 @DLR_CODE, /*一级专营店编码*/
                 @CUST_NAME, /*客户名称*/
                 @ADDR, /*客户联系地址*/
                 TO_DATE(@DELIVERY_DATE, 'YYYY-MM-DD HH24:MI:SS'), /*DELIVERY_DATE:交车日期*/
                 '0', /*退回修改次数*/
                 @OWN_NET_CODE, /*当前专营店编码*/
                 TO_DATE(@INVOICE_DATE, 'YYYY-MM-DD HH24:MI:SS'), /*INVOICE_DATE:开票日期*/
                 @DLR_CUST_NO, /*DLR_CUST_NO:专营店客户编号*/
                 @CAR_BRAND_CODE, /*CAR_BRAND_CODE:品牌编码  1表示BRAND_A,2表示BRAND_B*/
                 @VIN, /*VIN码*/
                 @EMP_NAME, /*当前员工名称*/
                 @CUST_TEL, /*客户电话*/
                 @CUST_CLASS_CODE, /*客户类型编码 0个人客户；1公司客户*/
                 @CUST_NAME, /*客户名称*/
                 @INVOICE_NO, /*机动车销售发票号*/
                 TO_DATE(@DELIVERY_DATE, 'YYYY-MM-DD HH24:MI:SS'), /*交车日期*/
                 @USER_ID, /*当前登录人ID*/
                 @USER_ID, /*当前登录人ID*/
                 '1', /*IS_ENABLE:是否可用*/
                 @CAR_ID /*车籍ID*/)",
                            dicParam, tran, "NEW_CAR_PREPARE_ID",
                            "NEW_CAR_PREPARE_CODE", "REPAIR_ORDER_CODE", "DLR_ID",
                            "DLR_CODE", "CUST_NAME", "ADDR", "DELIVERY_DATE",
                            "OWN_NET_CODE", "INVOICE_DATE", "DLR_CUST_NO",
                            "CAR_BRAND_CODE", "VIN", "EMP_NAME", "CUST_TEL",
                            "CUST_CLASS_CODE", "INVOICE_NO", "USER_ID", "CAR_ID"
                            );
            // Returns the inserted row count; CreateNewCarPrepare skips the audit insert when it
            // is 0.
            return count;
        }

        /// <summary>
        /// 新车准备单-新增一条审核记录
        /// </summary>
        /// <returns>
        /// </returns>
        private int InsertNewCarPrepareAudit(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Creates the audit row for a preparation bill with BILL_TYPE 1 (new car preparation,
            // per the inline note), audit and business result 4 (normal), and the check flags at
            // 0. In Oracle an empty string literal is stored as NULL, so the reviewers, dates and
            // results that are not set start empty. Only AUDIT_BILL_ID, DLR_CODE, CAR_BRAND_CODE,
            // BILL_ID, USER_ID and DLR_ID come from the dictionary.
            int count = SqlQueryParser.Update(@"INSERT INTO T_SE_BU_NF_AUDIT
              	(AUDIT_BILL_ID,
              	 DLR_CODE,
              	 IS_DLR_CHECK,
              	 IS_WITHHOLD,
              	 AUDIT_STATUS,
              	 IS_BUSINESS_CHECK_RESULT,
              	 VARY_RATE,
              	 IS_BUSINESS_FINISH_CHECK,
              	 DLR_CHECK_MAN,
              	 DLR_CHECK_DATE,
              	 FI_DOUBLE_CHECK_DATE,
              	 AUTO_CHECK_DATE,
              	 FI_END_CHECK_MAN,
              	 IS_BUSINESS_CHECKER,
              	 VARY_REASON,
              	 IS_BUSINESS_CHECK,
              	 CAR_BRAND_CODE,
              	 BUSINESS_CHECK_END_DATE,
              	 PREPERSON,
              	 BILL_ID,
              	 IS_BUSINESS_CHECK_DATE,
              	 BILL_TYPE,
              	 FI_DOUBLE_CHECK_MAN,
              	 BUSINESS_CHECK_END_MAN,
              	 FI_END_CHECK_DATE,
              	 IS_FI_END_CHECK,
              	 IS_AUTO_CHECK,
              	 BALANCE_STATUS,
              	 IS_FI_CHECK,
              	 REVERSE_DEDUCT_TIME,
              	 IS_FI_CHECK_RESULT,
              	 IS_REPEAT_PREPARE,
              	 CREATOR,
              	 MODIFIER,
              	 DLR_ID)
              VALUES
              	(@AUDIT_BILL_ID, /*审核单ID*/
              	 @DLR_CODE, /*专营店编码*/
              	 '0', /*专营店审核标志  0-未审核1-已审核*/
              	 '0', /*扣款标志  扣款标志：取值范围：0,1*/
              	 '4', /*审核状态 0-通过,1-退回,2-拒绝,3-已结算,4-正常*/
              	 '4', /*主机厂业务审核结果标志  0-通过,1-退回,2-拒绝,3-已结算,4-正常*/
              	 '', /*变更系数*/
              	 '0', /*主机厂业务结束审核标志  业务结束审核标志0-未结束1-已结束*/
              	 '', /*专营店审核人  提交人*/
              	 '', /*专营店审核时间*/
              	 '', /*主机厂财务复核时间*/
              	 '', /*自动审核时间*/
              	 '', /*主机厂财务部结束复核人*/
              	 '', /*主机厂业务审核人*/
              	 '', /*变更原因*/
              	 '0', /*主机厂业务审核标志  业务审核标志0-未审核1-已审核2-财务部打回重审*/
              	 @CAR_BRAND_CODE, /*品牌编码  1表示BRAND_A,2表示BRAND_B*/
              	 '', /*主机厂业务审核结束时间*/
              	 '', /*变更操作人*/
              	 @BILL_ID, /*业务单据ID  为新车准备单或者免费保养单的主键ID*/
              	 '', /*主机厂业务审核时间*/
              	 '1', /*单据类型  1、新车准备 2免费保养*/
              	 '', /*主机厂财务复核人*/
              	 '', /*主机厂业务审核结束人*/
              	 '', /*主机厂财务部结束复核时间*/
              	 '', /*主机厂财务结束审核标志  财务结束审核标志0-未结束1-已结束*/
              	 '0', /*自动审核标志 0-未审核 1-已审核*/
              	 '', /*结算状态  结算标志0-未结算1-已结算*/
              	 '', /*主机厂财务复核标志  财务复核标志0-未复核1-已复核*/
              	 '', /*倒扣时间*/
              	 '', /*主机厂财务审核结果标志  财务审核结果标志0-通过1-打回*/
              	 '0', /*是否重复准备  0  取值范围：0,1*/
              	 @USER_ID, /*创建人*/
              	 @USER_ID, /*最后更新人员*/
              	 @DLR_ID /*专营店ID*/)",
                            dicParam, tran, "AUDIT_BILL_ID", "DLR_CODE",
                            "CAR_BRAND_CODE", "BILL_ID", "USER_ID", "DLR_ID");
            return count;
        }
        #endregion

        #region 公共

        /// <summary>
        /// 修改备件
        /// </summary>
        /// <returns></returns>
        private int UpdateRepairPart(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Uses the same gift or sale mapping as InsertRepairPart, so an update can move a line
            // between gift and sale when IS_PRESENT changes. The three derived keys are written
            // into the passed dictionary before binding.
            if (dicParam.SafeGet("IS_PRESENT") == "1")//精品是否赠送（1是，0否）
            {
                dicParam["PAY_KIND"] = "31305";//精品内部
                dicParam["BUSINESS_TYPE"] = "30712";//精品赠送
                dicParam["IS_CUST_PAY"] = "0";
            }
            else
            {
                dicParam["PAY_KIND"] = "31301";//自费
                dicParam["BUSINESS_TYPE"] = "30711";//精品出售
                dicParam["IS_CUST_PAY"] = "1";
            }
            // The WHERE clause matches on order code and part number with no IS_ENABLE condition,
            // so every row for that pair is updated, soft-deleted ones included. LAST_UPDATED_DATE
            // and UPDATE_CONTROL_ID are refreshed on each update.
            return SqlQueryParser.Update(@"UPDATE T_SE_BU_REPAIR_PART A
                 SET A.PART_QTY          = @PART_QTY, /*备件数量*/
                     A.PART_PRICE        = @PART_PRICE, /*备件单价*/
                     A.PART_DISCOUNT     = @PART_DISCOUNT, /*备件折扣*/
                     A.PART_AMOUNT       = @PART_AMOUNT, /*备件费用:(单价*数量)*/
                     A.PRE_PART_AMOUNT   = @PRE_PART_AMOUNT, /*预估费用(单价*数量*折扣/100)*/
                     A.LAST_UPDATED_DATE = SYSDATE,
                     A.UPDATE_CONTROL_ID = SYS_GUID(),
                     A.PAY_KIND          = @PAY_KIND,
                     A.BUSINESS_TYPE     = @BUSINESS_TYPE,
                     A.IS_CUST_PAY       = @IS_CUST_PAY
               WHERE 1 = 1
                 AND A.REPAIR_ORDER_CODE = @REPAIR_ORDER_CODE /*估价单号*/
                 AND A.PART_NO = @PART_NO /*备件号*/", dicParam, tran, "PART_QTY", "PART_PRICE", "PART_DISCOUNT", "PART_AMOUNT","PRE_PART_AMOUNT", "REPAIR_ORDER_CODE","PART_NO", "BUSINESS_TYPE", "PAY_KIND", "IS_CUST_PAY"
                );
        
        }

        /// <summary>
        /// 删除备件
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        private int DeleteRepairPart(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Soft delete: the row stays in the table with IS_ENABLE '0'. This drops it from the
            // UpdatePDISumFees totals and from QueryRepairPartQty, while the ranking MERGE
            // statements in UpdatePDISumFees read rows regardless of IS_ENABLE.
            return SqlQueryParser.Update(@"UPDATE T_SE_BU_REPAIR_PART A
                 SET A.IS_ENABLE         = '0',
                     A.LAST_UPDATED_DATE = SYSDATE,
                     A.UPDATE_CONTROL_ID = SYS_GUID()
               WHERE 1 = 1
                 AND A.REPAIR_ORDER_CODE = @REPAIR_ORDER_CODE
                 AND A.PART_NO = @PART_NO", dicParam, tran, "REPAIR_ORDER_CODE", "PART_NO");
        }

        /// <summary>
        /// 修改工时
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        private int UpdateRepairWI(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // SALE_WORK_QTY and WI_WORK_QTY are both set from @SALE_WORK_QTY, so the dispatch
            // quantity always follows the sale quantity. Rows are matched by order code and
            // WI_CODE with no IS_ENABLE condition.
            return SqlQueryParser.Update(@"UPDATE T_SE_BU_REPAIR_WI A
                 SET A.SALE_WORK_QTY     = @SALE_WORK_QTY, /*销售工时数量*/
                     A.WI_WORK_QTY       = @SALE_WORK_QTY, /*销售工时数量*/
                     A.WI_PRICE          = @WI_PRICE, /*工时单价*/
                     A.WI_AMOUNT         = @WI_AMOUNT, /*工时费用*/
                     A.LAST_UPDATED_DATE = SYSDATE,
                     A.UPDATE_CONTROL_ID = SYS_GUID()
               WHERE 1 = 1
                 AND A.REPAIR_ORDER_CODE = @REPAIR_ORDER_CODE /*估价单号*/
                 AND A.WI_CODE = @WI_CODE /*工时编码*/", dicParam, tran, "SALE_WORK_QTY", "WI_PRICE", "WI_AMOUNT", "REPAIR_ORDER_CODE", "WI_CODE");
        }

        /// <summary>
        /// 做废工时
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        private int DeleteRepairWI(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Soft delete of labour lines by order code and WI_CODE. Every matching row gets
            // IS_ENABLE '0', and the summary update then leaves them out of WI_AMOUNT.
            return SqlQueryParser.Update(@"UPDATE T_SE_BU_REPAIR_WI A
                 SET A.IS_ENABLE         = '0',
                     A.LAST_UPDATED_DATE = SYSDATE,
                     A.UPDATE_CONTROL_ID = SYS_GUID()
               WHERE 1 = 1
                 AND A.REPAIR_ORDER_CODE = @REPAIR_ORDER_CODE /*估价单号*/
                 AND A.WI_CODE = @WI_CODE /*工时编码*/", dicParam, tran, "REPAIR_ORDER_CODE", "WI_CODE");
        }

        /// <summary>
        /// 查询备件出库数量
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        private DataTable QueryRepairPartQty(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Returns enabled part lines with OUT_QTY, APPLY_RETURN_QTY and RETURN_QTY set to 0
            // when NULL, so callers can convert them without a null check. The join to the header
            // table keeps only lines whose order row exists. Each keyed fragment adds its
            // condition on REPAIR_ORDER_CODE or PART_NO.
            SqlQueryParser sql = new SqlQueryParser();
            sql.Sql(@"SELECT A.PART_NO, /*备件号*/
                               A.PART_QTY, /*需求数量*/
                               NVL(A.OUT_QTY, 0) OUT_QTY, /*出库数量*/
                               NVL(A.APPLY_RETURN_QTY, 0) APPLY_RETURN_QTY, /*申请退货数量*/
                               NVL(A.RETURN_QTY, 0) RETURN_QTY /*退货数量*/
                          FROM T_SE_BU_REPAIR_PART A
                          JOIN T_SE_BU_REPAIR_ORDER B
                            ON A.REPAIR_ORDER_ID = B.REPAIR_ORDER_ID
                         WHERE A.IS_ENABLE = '1'
                        ")
               .Sql("REPAIR_ORDER_CODE", "   AND A.REPAIR_ORDER_CODE = @REPAIR_ORDER_CODE", DbDataType.None)
               .Sql("PART_NO", "   AND A.PART_NO = @PART_NO", DbDataType.None);
            return sql.Query(dicParam, tran);
        }

        /// <summary>
        /// 查询退料申请单单号
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        private DataTable QueryReturnApplyCode(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Finds enabled return requests whose source code is the given order, with BILL_TYPE 1
            // and a part line still in return state 1 (request, per the inline note). Any row
            // found means a return is still pending for that part.
            SqlQueryParser sql = new SqlQueryParser();
            sql.Sql(@"SELECT A.RETURN_APPLY_ORDER_CODE
                          FROM T_SE_BU_RETURN_APPLY_ORDER A /*服务退料申请单*/
                          JOIN T_SE_BU_RETURN_APPLY_PART B /*服务退料申请备件*/
                            ON A.RETURN_APPLY_ORDER_ID = B.RETURN_APPLY_ORDER_ID
                         WHERE A.IS_ENABLE = '1'
                           AND B.IS_ENABLE = '1'
                           AND A.BILL_TYPE = '1'
                           AND B.RETURN_STATE = '1' /*退料状态：1退料申请；2已入库；3作废*/
                        ")
               .Sql("REPAIR_ORDER_CODE", "   AND A.SOURCE_CODE = @REPAIR_ORDER_CODE /*估价单号*/", DbDataType.None)
               .Sql("PART_NO", "   AND B.PART_NO = @PART_NO /*备件号*/", DbDataType.None);
            return sql.Query(dicParam, tran);
        }

        /// <summary>
        /// 查询维修项目信息
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        private DataTable QueryRepairWIInfo(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // A NULL repair status is read as '1' and returned under the name REPAIR_STATUS. A
            // line with no recorded status therefore counts as not dispatched in CheckWICanEdit.
            SqlQueryParser sql = new SqlQueryParser();
            sql.Sql(@"SELECT A.WI_CODE, /*工时编码*/
                               A.WI_NAME, /*工时内容*/
                               NVL(A.RRPAIR_STATUS, '1') REPAIR_STATUS /*维修项目状态*/
                          FROM T_SE_BU_REPAIR_WI A
                         WHERE A.IS_ENABLE = '1'
                        ")
               .Sql("REPAIR_ORDER_CODE", "   AND A.REPAIR_ORDER_CODE = @REPAIR_ORDER_CODE /*估价单号*/", DbDataType.None)
               .Sql("WI_CODE", "   AND A.WI_CODE = @WI_CODE /*工时编码*/", DbDataType.None);
            return sql.Query(dicParam, tran);
        }

        /// <summary>
        /// PDI单汇总费用
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int UpdatePDISumFees(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // The first MERGE ranks this order's labour lines by WI_AMOUNT, highest first, and
            // takes one top row; ROWNUM = 1 picks a single row when amounts tie. Its name becomes
            // MAIN_WORKITEM, and its repair type and business type become the header's MAX_
            // fields. The ranking reads lines regardless of IS_ENABLE, and Oracle sorts NULL
            // amounts first in descending order.
            string workItemSql = @"MERGE INTO T_SE_BU_REPAIR_ORDER A
                USING (SELECT *
                         FROM (SELECT A.BUSINESS_TYPE,
                                      A.REPAIR_TYPE_CODE,
                                      A.REPAIR_ORDER_CODE,
                                      A.WI_NAME,
                                      RANK() OVER(PARTITION BY A.REPAIR_ORDER_CODE ORDER BY A.WI_AMOUNT DESC) RK
                                 FROM T_SE_BU_REPAIR_WI A
                                WHERE A.REPAIR_ORDER_CODE = @REPAIR_ORDER_CODE) BB
                        WHERE BB.RK = 1
                          AND ROWNUM = 1) B
                ON (A.REPAIR_ORDER_CODE = B.REPAIR_ORDER_CODE)
                WHEN MATCHED THEN
                  UPDATE
                     SET MAX_REPAIR_TYPE_CODE = B.REPAIR_TYPE_CODE,
                         MAX_BUSINESS_TYPE    = B.BUSINESS_TYPE,
                         MAIN_WORKITEM        = B.WI_NAME
                   WHERE REPAIR_ORDER_CODE = B.REPAIR_ORDER_CODE";
            SqlQueryParser.Update(workItemSql, dicParam, tran, "REPAIR_ORDER_CODE");

            // The parts MERGE runs second and overwrites MAX_REPAIR_TYPE_CODE and
            // MAX_BUSINESS_TYPE whenever the order has any part line, so for those two fields the
            // top part wins over the top labour line. MAIN_PARTITEM takes the top part's name.
            // With no part lines the USING set is empty, and the labour result stands.
            string partItemSql = @"MERGE INTO T_SE_BU_REPAIR_ORDER A
                USING (SELECT *
                         FROM (SELECT A.BUSINESS_TYPE,
                                      A.REPAIR_TYPE_CODE,
                                      A.REPAIR_ORDER_CODE,
                                      A.PART_NAME,
                                      RANK() OVER(PARTITION BY A.REPAIR_ORDER_CODE ORDER BY A.PART_AMOUNT DESC) RK
                                 FROM T_SE_BU_REPAIR_PART A
                                WHERE A.REPAIR_ORDER_CODE = @REPAIR_ORDER_CODE) BB
                        WHERE BB.RK = 1
                          AND ROWNUM = 1) B
                ON (A.REPAIR_ORDER_CODE = B.REPAIR_ORDER_CODE)
                WHEN MATCHED THEN
                  UPDATE
                     SET MAX_REPAIR_TYPE_CODE = B.REPAIR_TYPE_CODE,
                         MAX_BUSINESS_TYPE    = B.BUSINESS_TYPE,
                         MAIN_PARTITEM        = B.PART_NAME
                   WHERE REPAIR_ORDER_CODE = B.REPAIR_ORDER_CODE";
            SqlQueryParser.Update(partItemSql, dicParam, tran, "REPAIR_ORDER_CODE");

            // Totals count only enabled lines. Two enabled labour lines of 180 and 100 plus a
            // disabled one of 50 give WI_AMOUNT 280. NVL turns an order with no enabled lines into
            // 0 instead of NULL. WI_DUE_AMOUNT and PART_DUE_FEE sum the pre-amount columns.
            string partSqlSql = @"UPDATE T_SE_BU_REPAIR_ORDER A
                 SET A.WI_AMOUNT     = (SELECT NVL(SUM(AA.WI_AMOUNT), 0) FROM T_SE_BU_REPAIR_WI AA  WHERE AA.IS_ENABLE = '1' AND AA.REPAIR_ORDER_ID = A.REPAIR_ORDER_ID ),
                     A.WI_DUE_AMOUNT = (SELECT NVL(SUM(AA.WI_PRE_AMOUNT), 0) FROM T_SE_BU_REPAIR_WI AA  WHERE AA.IS_ENABLE = '1' AND AA.REPAIR_ORDER_ID = A.REPAIR_ORDER_ID ),
                     A.PART_AMOUNT   = (SELECT NVL(SUM(AA.PART_AMOUNT), 0) FROM T_SE_BU_REPAIR_PART AA  WHERE AA.IS_ENABLE = '1' AND AA.REPAIR_ORDER_ID = A.REPAIR_ORDER_ID ),
                     A.PART_DUE_FEE  = (SELECT NVL(SUM(AA.PRE_PART_AMOUNT), 0) FROM T_SE_BU_REPAIR_PART AA  WHERE AA.IS_ENABLE = '1' AND AA.REPAIR_ORDER_ID = A.REPAIR_ORDER_ID )
               WHERE A.REPAIR_ORDER_CODE = @REPAIR_ORDER_CODE /*估价单号*/";

            // Only this last statement's row count is returned; the row counts of the two MERGE
            // statements are not kept.
            int count = SqlQueryParser.Update(partSqlSql, dicParam, tran, "REPAIR_ORDER_CODE");
            return count;
        }

        /// <summary>
        /// 修改PDI单（PDI单已有交车就不能修改）
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int UpdatePDIWhenUnsubscribe(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Sets status 31016 and IS_GATHER 31101 (the insert starts it at 31102) and records
            // the modifier. The statement matches on order code alone, with no status condition,
            // so any status check has to happen before the call. IsPDIQC counts 31016 as
            // inspected.
            int count = SqlQueryParser.Update(@"UPDATE T_SE_BU_REPAIR_ORDER A
                 SET A.REPAIR_ORDER_STATUS = '31016',
                     A.IS_GATHER           = '31101',
                     A.LAST_UPDATED_DATE   = SYSDATE,
                     A.UPDATE_CONTROL_ID   = SYS_GUID(),
                     A.MODIFIER            = @USER_ID /*当前登陆用户*/
               WHERE A.REPAIR_ORDER_CODE = @REPAIR_ORDER_CODE /*估价单号*/", dicParam, tran, "USER_ID", "REPAIR_ORDER_CODE");

            return count;
        }
        
        #endregion

        /// <summary>
        /// 生成保养提醒记录
        /// </summary>
        /// <returns>
        /// </returns>
        public int GenerateFirstRemind(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Copies brand, car, VIN, dealer, customer number and creator from the order row into
            // one reminder. It sets next maintenance type Y, next mileage 1000, current mileage 0,
            // and an expected return 30 days after the database date. Because this is INSERT ...
            // SELECT, an unknown order code inserts nothing and returns 0. The filter has no
            // status or IS_ENABLE condition.
            int count = SqlQueryParser.Update(@"INSERT INTO T_SE_BU_REMIND_RECORD /*定期保养提醒记录表*/
                (REMIND_BILL_ID,
                 NEXT_MAINTAIN_TYPE,
                 THE_REMIND_MILE,
                 CAR_BRAND_CODE,
                 NEXT_MAINTAIN_MILE,
                 REPAIR_ORDER_CODE,
                 EXPECT_RETURN_DATE,
                 THE_MAINTAIN_TYPE,
                 CAR_ID,
                 VIN,
                 PRINT_DM,
                 THE_COME_DATE,
                 COMBO_CODE,
                 CREATOR,
                 MODIFIER,
                 IS_ENABLE,
                 UPDATE_CONTROL_ID,
                 DLR_ID,
                 DLR_CUST_NO)
                SELECT SYS_GUID(),
                       'Y' AS NEXT_MAINTAIN_TYPE, /*下次保养类型：首保Y*/
                       0 AS THE_REMIND_MILE, /*本次保养里程*/
                       A.CAR_BRAND_CODE,
                       1000, /*NEXT_MAINTAIN_MILE下次保养里程*/
                       A.REPAIR_ORDER_CODE,
                       (SYSDATE + 30) AS EXPECT_RETURN_DATE, /*下次保养日期*/
                       '' AS THE_MAINTAIN_TYPE, /*本次保养类型*/
                       A.CAR_ID,
                       A.VIN,
                       '0' AS PRINT_DM,
                       NULL AS THE_COME_DATE, /*本次回厂时间*/
                       '0' AS COMBO_CODE,
                       A.CREATOR,
                       A.MODIFIER,
                       '1' AS IS_ENABLE,
                       SYS_GUID() AS UPDATE_CONTROL_ID,
                       A.DLR_ID,
                       A.DLR_CUST_NO
                  FROM T_SE_BU_REPAIR_ORDER A
                 WHERE A.REPAIR_ORDER_CODE = @REPAIR_ORDER_CODE /*PDI单号*/", dicParam, tran, "REPAIR_ORDER_CODE");
            return count;
        }
        #endregion

        #region 新车PDI，新车准备-公共方法

        /// <summary>
        /// 更改为已交车
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicParam">
        /// 保有客户ID（必填）	CAR_OWNER_ID	String	保有客户ID：来自T_MDM_DLR_CAROWNER_CUST表
        /// 估价单号（必填）	REPAIR_ORDER_CODE	String	估价单号
        /// </param>
        /// <returns> int</returns>
        public int UpdateRepairDelivery(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Marks the order delivered (31011), with the database time as the delivery date, and
            // stores CAR_OWNER_ID in CUST_CAR_RELATION_CODE, which the insert left at '0'. From
            // then on UpdatePDI, CheckPartCanEdit and CheckWICanEdit refuse changes to this order.
            int count = SqlQueryParser.Update(@"UPDATE T_SE_BU_REPAIR_ORDER A
                 SET A.REPAIR_ORDER_STATUS    = '31011', /*已交车*/
                     A.DELIVERY_DATE          = SYSDATE,
                     A.UPDATE_CONTROL_ID      = SYS_GUID(),
                     A.CUST_CAR_RELATION_CODE = @CAR_OWNER_ID, /*保有客户ID：来自T_MDM_DLR_CAROWNER_CUST表*/
                     A.LAST_UPDATED_DATE      = SYSDATE
               WHERE A.REPAIR_ORDER_CODE = @REPAIR_ORDER_CODE /*估价单号*/", dicParam, tran, "CAR_OWNER_ID", "REPAIR_ORDER_CODE");

            return count;
        }

        /// <summary>
        /// 更改委托维修估价单为追加
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicParam">
        /// 估价单号（必填）	REPAIR_ORDER_CODE	String	估价单号
        /// </param>
        /// <returns> int</returns>
        public int UpdateRepairAppended(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Sets status 31004 (appended, per the inline note). UpdatePDI calls this only when
            // labour lines were added to an order that is no longer in 31001.
            int count = SqlQueryParser.Update(@"UPDATE T_SE_BU_REPAIR_ORDER A
                 SET A.REPAIR_ORDER_STATUS = '31004', /*追加*/
                     A.UPDATE_CONTROL_ID   = SYS_GUID(),
                     A.LAST_UPDATED_DATE   = SYSDATE
               WHERE A.REPAIR_ORDER_CODE = @REPAIR_ORDER_CODE /*估价单号*/", dicParam, tran, "REPAIR_ORDER_CODE");

            return count;
        }

        /// <summary>
        /// 获取工单状态
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicParam">
        /// 估价单号（必填）	REPAIR_ORDER_CODE	String	估价单号
        /// </param>
        /// <returns>
        /// </returns>
        public DataTable QueryRepairOrderStatus(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Returns ID, code and status for orders that are not in status 31014, so every caller
            // treats a 31014 order as not found. The callers here read only Rows[0].
            SqlQueryParser sql = new SqlQueryParser();
            sql.Sql(@"SELECT A.REPAIR_ORDER_ID, /*估价单ID*/
                               A.REPAIR_ORDER_CODE, /*估价单编号*/
                               A.REPAIR_ORDER_STATUS /*维修状态：值列表SE0026*/
                          FROM T_SE_BU_REPAIR_ORDER A
                         WHERE 1 = 1
                           AND A.REPAIR_ORDER_STATUS <> '31014'
                        ")
               .Sql("REPAIR_ORDER_CODE", "   AND A.REPAIR_ORDER_CODE = @REPAIR_ORDER_CODE", DbDataType.None);
            return sql.Query(dicParam, tran);
        }

        /// <summary>
        /// 判断是否可新增或修改（或者删除）备件
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicParam">
        /// 估价单号（必填）	REPAIR_ORDER_CODE	String	估价单号
        /// 编辑类型（必填）	EDIT_TYPE	String	编辑类型1新增，2修改，3删除  该字段是前台表格插件带入的
        /// 备件编码（修改删除必填）	PART_NO	String	备件编码
        /// 需求数量（修改时必填）	PART_QTY	String	备件需求数量
        /// </param>
        /// <returns>
        /// 普通表IMessageResult：
        ///      　　　　　　　  消息返回标记："1"：可操作；"0"：不可操作
        ///                　　　  用户提醒信息：用户提示
        /// </returns>
        public IDictionary<string, string> CheckPartCanEdit(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Checks run in a fixed order and stop at the first refusal: code present, order
            // found, not delivered; then, for edit types 2 and 3, no pending return, part present,
            // and the issued quantity. Adding (type 1) passes once the status checks pass.
            IDictionary<string, string> resultDic = new Dictionary<string, string>();
            //判断PDI单是否已交车
            if (dicParam.SafeGet("REPAIR_ORDER_CODE") == null || dicParam["REPAIR_ORDER_CODE"].ToString().Length == 0)
            {
                resultDic[MessageType.消息返回标记] = "0";
                resultDic[MessageType.用户提醒信息] = "PDI单号不能为空";
                return resultDic;
            }
            //判断PDI单状态
            IDictionary<string, string> dicOrderInfoParam = new Dictionary<string, string>();
            // Only the order code goes to the status query. The return and quantity queries below
            // receive the whole dictionary, so they also filter by PART_NO.
            dicOrderInfoParam["REPAIR_ORDER_CODE"] = dicParam["REPAIR_ORDER_CODE"].ToString();            
            DataTable dtOrderInfo = QueryRepairOrderStatus(tran, dicOrderInfoParam);
            if (dtOrderInfo == null || dtOrderInfo.Rows.Count == 0)
            {
                resultDic[MessageType.消息返回标记] = "0";
                resultDic[MessageType.用户提醒信息] = "PDI单不存在";
                return resultDic;
            }

            if (dtOrderInfo.Rows[0]["REPAIR_ORDER_STATUS"].ToString() == "31011")
            {
                resultDic[MessageType.消息返回标记] = "0";
                resultDic[MessageType.用户提醒信息] = "PDI单已交车不能修改";
                return resultDic;
            }
            // EDIT_TYPE is read with the indexer and must be present. Values other than "2" and
            // "3" skip the per-part checks.
            string editType = dicParam["EDIT_TYPE"].ToString();
            if (editType == "2" || editType == "3")
            {
                //判断退料单中备件是否有已入库
                DataTable dtReturnApply = QueryReturnApplyCode(tran, dicParam);
                // A pending return request blocks both changing and deleting the part. The message
                // names the first request code found.
                if (dtReturnApply.Rows.Count > 0)
                {
                    resultDic[MessageType.消息返回标记] = "0";
                    resultDic[MessageType.用户提醒信息] = string.Format("存在未入库(作废)的退料申请单：{0}", dtReturnApply.Rows[0]["RETURN_APPLY_ORDER_CODE"]);
                    return resultDic;
                }

                //判断出库数量
                DataTable dtPart = QueryRepairPartQty(tran, dicParam);
                // If no enabled line exists for this order and part number, there is nothing to
                // change or delete, so the edit is refused.
                if (dtPart.Rows.Count == 0)
                {
                    resultDic[MessageType.消息返回标记] = "0";
                    resultDic[MessageType.用户提醒信息] = string.Format("PDI单中不存在该备件：{0}", dicParam["PART_NO"]);
                    return resultDic;
                }

                if (editType == "2")
                {
                    // A new quantity may not fall below what has already been issued. With OUT_QTY
                    // 3, a PART_QTY of 2 is refused and 3 or more is allowed; with OUT_QTY 0 any
                    // quantity passes. Only the first matching line is compared.
                    decimal curPartQty = dicParam["PART_QTY"].ToDecimal();
                    decimal outQty = dtPart.Rows[0]["OUT_QTY"].ToDecimal();
                    if (outQty > 0 && curPartQty < outQty)
                    {
                        resultDic[MessageType.消息返回标记] = "0";
                        resultDic[MessageType.用户提醒信息] = string.Format("备件数量不能小于已出库数量：{0}", outQty);
                        return resultDic;
                    }
                }
                else if (editType == "3")
                {
                    // Any issued quantity above zero blocks deletion, whatever quantity the caller
                    // sends.
                    decimal outQty = dtPart.Rows[0]["OUT_QTY"].ToDecimal();
                    if (outQty > 0)
                    {
                        resultDic[MessageType.消息返回标记] = "0";
                        resultDic[MessageType.用户提醒信息] = "该备件已出库不能删除";
                        return resultDic;
                    }
                }
            }
            // Flag "1" with an empty message means the edit may go ahead.
            resultDic[MessageType.消息返回标记] = "1";
            resultDic[MessageType.用户提醒信息] = "";          
            return resultDic;
        }

        /// <summary>
        /// 判断是否可新增或修改（或者删除）工时
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicParam">
        ///  估价单号（必填）	REPAIR_ORDER_CODE	String	估价单号
        ///  编辑类型（必填）	EDIT_TYPE	String	编辑类型1新增，2修改，3删除  该字段是前台表格插件带入的
        ///  工时编码（修改删除时必填）	WI_CODE	String	工时编码
        /// </param>
        /// <returns>
        /// 普通表IMessageResult：
        ///      　　　　　　　  消息返回标记："1"：可操作；"0"：不可操作
        ///                　　　  用户提醒信息：用户提示
        /// </returns>
        public IDictionary<string, string> CheckWICanEdit(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Applies the same code, existence and delivered checks as CheckPartCanEdit. For types
            // 2 and 3 it then requires the labour line to exist and not yet be dispatched.
            IDictionary<string, string> resultDic = new Dictionary<string, string>();
            //判断PDI单是否已交车
            if (dicParam.SafeGet("REPAIR_ORDER_CODE") == null || dicParam["REPAIR_ORDER_CODE"].ToString().Length == 0)
            {
                resultDic[MessageType.消息返回标记] = "0";
                resultDic[MessageType.用户提醒信息] = "PDI单号不能为空";
                return resultDic;
            }
            //判断PDI单状态
            IDictionary<string, string> dicOrderInfoParam = new Dictionary<string, string>();
            dicOrderInfoParam["REPAIR_ORDER_CODE"] = dicParam["REPAIR_ORDER_CODE"].ToString();
            DataTable dtOrderInfo = QueryRepairOrderStatus(tran, dicOrderInfoParam);
            if (dtOrderInfo == null || dtOrderInfo.Rows.Count == 0)
            {
                resultDic[MessageType.消息返回标记] = "0";
                resultDic[MessageType.用户提醒信息] = "PDI单不存在";
                return resultDic;
            }

            if (dtOrderInfo.Rows[0]["REPAIR_ORDER_STATUS"].ToString() == "31011")
            {
                resultDic[MessageType.消息返回标记] = "0";
                resultDic[MessageType.用户提醒信息] = "PDI单已交车不能修改";
                return resultDic;
            }
            // EDIT_TYPE is read with the indexer and must be present; adding a labour line (type
            // 1) needs no line check.
            string editType = dicParam["EDIT_TYPE"].ToString();
            if (editType == "2" || editType == "3")
            {
                //判断已派工不能解派
                DataTable dtWI = QueryRepairWIInfo(tran, dicParam);
                // If no enabled line exists for this order and WI_CODE, the change or delete is
                // refused and the message names the code.
                if (dtWI.Rows.Count == 0)
                {
                    resultDic[MessageType.消息返回标记] = "0";
                    resultDic[MessageType.用户提醒信息] = string.Format("PDI单中不存在该项目：{0}", dicParam["WI_CODE"]);
                    return resultDic;
                }
                // A REPAIR_STATUS other than '1' means the line has been dispatched.
                // QueryRepairWIInfo already maps NULL to '1', so only a status that has been set
                // blocks the edit. Only the first matching row is checked.
                if (dtWI.Rows[0]["REPAIR_STATUS"].ToString() != "1")
                {

                    resultDic[MessageType.消息返回标记] = "0";
                    resultDic[MessageType.用户提醒信息] = "该项目已派工，不能修改或者删除(请先撤销派工)！";
                    return resultDic;
                }
            }

            // Flag "1" with an empty message means the labour edit may go ahead.
            resultDic[MessageType.消息返回标记] = "1";
            resultDic[MessageType.用户提醒信息] = "";
            return resultDic;
        }
              

        #endregion
    }
}
