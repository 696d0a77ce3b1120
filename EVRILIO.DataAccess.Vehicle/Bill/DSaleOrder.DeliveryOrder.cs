/*
 * Data access for the delivery orders of a sale order. It writes a header row in
 * T_VE_BU_DELIVERY_ORDER and item rows in T_VE_BU_DELIVERY_ORDER_D, and it also touches the sale
 * order line table T_VE_BU_SALE_ORDER_D and the dealer car sale table T_MDM_DLR_CAR_SALE. Every
 * write goes through SqlQueryParser.Update with the caller's DbTransaction, a parameter
 * dictionary, and the list of keys that feed the @ placeholders; nothing here commits. Each write
 * renews the row's UPDATE_CONTROL_ID with SYS_GUID(), and most updates match on the token the
 * caller last read, so a stale token matches zero rows. AddDeliveryOrder and UpdateDeliveryOrder
 * write the header first and then pass each row of the DT_ORDER_D table to the item methods; items
 * are soft-deleted by clearing IS_ENABLE.
 */
using System.Collections.Generic;
using System.Text;
using EVRILIO.Tools;
using System.Data.Common;
using System.Data;
using EVRILIO.DataAccess.Common;

namespace EVRILIO.DataAccess.Vehicle.Bill
{
    /// <summary>
    /// 销售订单
    /// </summary>
    public partial class DSaleOrder
    {

        #region 交车
        /// <summary>
        /// 添加交车单数据
        /// </summary>
        /// <param name="dicParam">参数</param>
        /// 参数格式SALE_ORDER_D_ID
        /// 必须参数：DT_ORDER_D 交车项
        /// DICT  必须参数：DELIVERY_ORDER_C_ID       交车单ID
        /// 必须参数：VEH_FILE_CODE     购车合同ID
        /// 必须参数：SALE_PRICE      
        /// 必须参数：INVOICE_DATE    
        /// 必须参数：INVOICE_PRINT_DATE 
        /// 必须参数：SALE_ORDER_STATE     交车任务状态01
        /// 必须参数：IS_MAKE_PAY_CASH 
        /// 必须参数：IS_CHANGE_OWNER
        /// 必须参数：IS_ALL_CERT
        /// 必须参数：HOPE_TYPE
        /// 必须参数：IS_GIVE_CRAD
        /// 必须参数：REPLAY_MORTGAGE
        /// 必须参数：SA_MANUAL_CODE
        /// 必须参数：SA_MANAGER_CODE  
        /// 必须参数：PDI_EMP_ID      
        /// 必须参数：DELIVERY_STATUS  交车状态
        /// 必须参数：DLR_ID         
        /// 必须参数：CAR_BRAND_CODE
        /// 必须参数：USER_ID         
        /// <param name="tran"></param>
        public void AddDeliveryOrder(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // All statements run on this transaction, and committing or rolling back the header
            // and its items together is left to the caller.
            if (tran == null) throw new DataAccessException("数据库事务不能为空");
            if (dicParam == null)
                throw new DataAccessException("参数dicParam不能为空");
            // Only SALE_ORDER_D_ID and CAR_USER are checked up front. DELIVERY_ORDER_ID,
            // DT_ORDER_D, DLR_ID, CAR_BRAND_CODE and USER_ID are read below by indexer without a
            // check. A key present with a null value fails on ToString() with a
            // NullReferenceException instead of the DataAccessException.
            if (!dicParam.ContainsKey("SALE_ORDER_D_ID") || string.IsNullOrEmpty(dicParam["SALE_ORDER_D_ID"].ToString()))
            {
                throw new DataAccessException("参数SALE_ORDER_D_ID不能为空");
            }
            if (!dicParam.ContainsKey("CAR_USER") || string.IsNullOrEmpty(dicParam["CAR_USER"].ToString()))
            {
                throw new DataAccessException("参数CAR_USER不能为空");
            }

            IDictionary<string, string> dicInsert = ((Dictionary<string, object>)dicParam.DicConstruct()).ToStringDict();

            dicInsert.Add("SALE_ORDER_D_ID", dicParam["SALE_ORDER_D_ID"].ToString());
            // The header id comes from the caller and is not generated here. It is kept so that
            // every item row below points at this same header.
            string strId = dicParam["DELIVERY_ORDER_ID"].ToString();
            dicParam.Add("IS_ENABLE", "1");
            // The keys after tran name the entries of dicParam that are bound to placeholders. The
            // three dates arrive as strings: DELIVERY_DATE and PRE_DELIVERY_DATE must match
            // 'YYYY-MM-DD hh24:mi:ss', while INVOICE_DATE is date-only 'YYYY-MM-DD'. USER_ID fills
            // both CREATOR and MODIFIER, IS_ENABLE is the literal 1, and UPDATE_CONTROL_ID starts
            // as a fresh SYS_GUID() that later header updates must present.
            int iResult = SqlQueryParser.Update(@"            INSERT INTO  T_VE_BU_DELIVERY_ORDER A 	/*交车单*/
                          (
                          	 A.DELIVERY_ORDER_ID,
                          	 A.DELIVERY_CODE,
                          	 A.SALE_ORDER_D_ID,
                          	 A.VIN,
                          	 A.IS_ALL_CERT,
                          	 A.HOPE_TYPE,
                          	 A.DELIVERY_DATE,
                          	 A.SALE_PRICE,
                          	 A.PRE_DELIVERY_DATE,
                          	 A.IS_CHANGE_OWNER,
                          	 A.INVOICE_DATE,
                          	 A.SA_MANUAL_CODE,
                          	 A.CAR_BRAND_CODE,
                          	 A.SA_ID,
                          	 A.SALE_MANAGE_ID,
                          	 A.BUY_MODLE,
                          	 A.INVOICE_AMOUNT,
                          	 A.PDI_EMP_ID,
                          	 A.NEW_CAR_PREPARE_CODE,
                          	 A.SA_MANAGER_CODE,
                          	 A.INVOICE_NO,
                          	 A.CAR_USER,
                          	 A.DELIVERY_STATUS,
                          	 A.DLR_ID,
                          	 A.CA_EMP_ID,
                          	 A.DELIVERY_DLR_ID,
                          	 A.CAR_CUST_ID,
                          	 A.CREATOR,
                          	 A.CREATED_DATE,
                          	 A.MODIFIER,
                          	 A.LAST_UPDATED_DATE,
                          	 A.IS_ENABLE,
                          	 A.UPDATE_CONTROL_ID
                          )
                          VALUES
                          (
                          	@DELIVERY_ORDER_ID,	/*DELIVERY_ORDER_ID:交车单ID*/
                          	@DELIVERY_CODE,	/*DELIVERY_CODE:交车单号*/
                          	@SALE_ORDER_D_ID,	/*SALE_ORDER_D_ID:销售子单ID*/
                          	@VIN,	/*VIN:VIN码*/
                          	@IS_ALL_CERT,	/*IS_ALL_CERT:证件是否齐全*/
                          	@HOPE_TYPE,	/*HOPE_TYPE:车辆交车类型*/
                          	TO_DATE(@DELIVERY_DATE,'YYYY-MM-DD hh24:mi:ss'),	/*DELIVERY_DATE:交车日期*/
                          	@SALE_PRICE,	/*SALE_PRICE:销售单价*/
                          	TO_DATE(@PRE_DELIVERY_DATE,'YYYY-MM-DD hh24:mi:ss'),	/*PRE_DELIVERY_DATE:预计交车日期*/
                          	@IS_CHANGE_OWNER,	/*IS_CHANGE_OWNER:是否更换车主*/
                          	TO_DATE(@INVOICE_DATE,'YYYY-MM-DD'),	/*INVOICE_DATE:开票日期*/
                          	@SA_MANUAL_CODE,	/*SA_MANUAL_CODE:服务手册号码*/
                          	@CAR_BRAND_CODE,	/*CAR_BRAND_CODE:品牌编码*/
                          	@SA_ID,	/*SA_ID:服务顾问ID*/
                          	@SALE_MANAGE_ID,	/*SALE_MANAGE_ID:销售经理ID*/
                          	@BUY_MODLE,	/*BUY_MODLE:购买形态*/
                          	@INVOICE_AMOUNT,	/*INVOICE_AMOUNT:发票金额*/
                          	@PDI_EMP_ID,	/*PDI_EMP_ID:PDI员工ID*/
                          	@NEW_CAR_PREPARE_CODE,	/*NEW_CAR_PREPARE_CODE:新车准备单号*/
                          	@SA_MANAGER_CODE,	/*SA_MANAGER_CODE:服务经理编码*/
                          	@INVOICE_NO,	/*INVOICE_NO:发票号  可重复*/
                          	@CAR_USER,	/*USER:使用人*/
                          	@DELIVERY_STATUS,	/*DELIVERY_STATUS:交车状态*/
                          	@DLR_ID,	/*DLR_ID:专营店ID*/
                          	@CA_EMP_ID,	/*CA_EMP_ID:销售顾问ID*/
                          	@DELIVERY_DLR_ID,	/*DELIVERY_DLR_ID:交货专营店ID*/
                          	@CAR_CUST_ID,	/*CAR_CUST_ID:车主客户ID*/
                          	@USER_ID,	/*CREATOR:创建人*/
                          	SYSDATE,	/*CREATED_DATE:创建时间*/
                          	@USER_ID,	/*MODIFIER:最后更新人员*/
                          	SYSDATE,	/*LAST_UPDATED_DATE:最后更新时间*/
                          	1,	/*IS_ENABLE:是否可用*/
                          	SYS_GUID()	/*UPDATE_CONTROL_ID:并发控制字段*/
                          )", dicParam, tran
                          , "DELIVERY_ORDER_ID"
                          , "DELIVERY_CODE"
                          , "SALE_ORDER_D_ID"
                          , "VIN"
                          , "IS_ALL_CERT"
                          , "HOPE_TYPE"
                          , "DELIVERY_DATE"
                         , "SALE_PRICE"
                         , "PRE_DELIVERY_DATE"
                         , "IS_CHANGE_OWNER"
                         , "INVOICE_DATE"
                         , "SA_MANUAL_CODE"
                         , "CAR_BRAND_CODE"
                         , "SA_ID"
                         , "SALE_MANAGE_ID"
                         , "BUY_MODLE"
                         , "INVOICE_AMOUNT"
                         , "PDI_EMP_ID"
                         , "NEW_CAR_PREPARE_CODE"
                         , "SA_MANAGER_CODE"
                         , "INVOICE_NO"
                         , "CAR_USER"
                         , "DELIVERY_STATUS"
                         , "DLR_ID"
                         , "CA_EMP_ID"
                         , "DELIVERY_DLR_ID"
                         , "CAR_CUST_ID"
                        , "USER_ID"
                        );
            // Exactly one inserted row is accepted. Any other count throws before any item row is
            // written.
            if (!(iResult == 1))
                throw new ConcurrencyException("新增交车单信息失败");


            // If the item table is null or has no rows, only the header is written and the method
            // returns here.
            DataTable dtOrderD = (DataTable)dicParam["DT_ORDER_D"];
            if (dtOrderD == null || dtOrderD.Rows == null || dtOrderD.Rows.Count == 0 || dtOrderD.Rows[0] == null) { return; }

            // One dictionary is shared by all item inserts. The fixed keys are added once, and the
            // per-row keys are assigned by indexer below, which replaces the previous row's value
            // instead of failing on a duplicate key as Add would.
            IDictionary<string, string> dicOrderD = ((Dictionary<string, object>)dicParam.DicConstruct()).ToStringDict();
            dicOrderD.Add("DELIVERY_ORDER_ID", strId);
            dicOrderD.Add("DLR_ID", dicParam["DLR_ID"].ToString());
            dicOrderD.Add("CAR_BRAND_CODE", dicParam["CAR_BRAND_CODE"].ToString());
            dicOrderD.Add("IS_ENABLE", "1");
            dicOrderD.Add("USER_ID", dicParam["USER_ID"].ToString());


            // Each row becomes a new item row with its own SYS_GUID() id. Item codes are not
            // de-duplicated, so two rows with the same DELIVERY_ITEM_CODE give two items.
            foreach (DataRow row in dtOrderD.Rows)
            {
                dicOrderD["DELIVERY_ITEM_CODE"] = row["DELIVERY_ITEM_CODE"].ToString();
                dicOrderD["IS_CHOOSE"] = row["IS_CHOOSE"].ToString();
                AddDeliveryOrderDetail(tran, dicOrderD);
            }
        }

        /// <summary>
        ///    修改交车单数据
        /// </summary>
        /// <param name="dicParam"></param>
        /// 必填参数: DELIVERY_ORDER_ID    交车单ID 
        ///           UPDATE_CONTROL_ID 
        ///           SALE_ORDER_D_ID    销售子单ID

        public void UpdateDeliveryOrder(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // As in AddDeliveryOrder, DT_ORDER_D, DLR_ID, CAR_BRAND_CODE and USER_ID are read
            // later without a check.
            if (tran == null) throw new DataAccessException("数据库事务不能为空");
            if (dicParam == null)
                throw new DataAccessException("参数dicParam不能为空");
            if (!dicParam.ContainsKey("DELIVERY_ORDER_ID") || string.IsNullOrEmpty(dicParam["DELIVERY_ORDER_ID"].ToString()))
            {
                throw new DataAccessException("参数DELIVERY_ORDER_ID不能为空");
            }
            // This must be the header token read before the edit, such as the UPDATE_CONTROL_ID
            // column returned by QueryDeliveryOrderOnly; the WHERE clause matches on it.
            if (!dicParam.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"].ToString()))
            {
                throw new DataAccessException("参数UPDATE_CONTROL_ID不能为空");
            }
            if (!dicParam.ContainsKey("SALE_ORDER_D_ID") || string.IsNullOrEmpty(dicParam["SALE_ORDER_D_ID"].ToString()))
            {
                throw new DataAccessException("参数SALE_ORDER_D_ID不能为空");
            }

            // This feeds SET A.IS_ENABLE=@IS_ENABLE, so the updated header stays enabled.
            dicParam.Add("IS_ENABLE", "1");
            // Every data column is overwritten from dicParam. DELIVERY_ORDER_ID, DELIVERY_CODE,
            // CREATOR and CREATED_DATE are not in the SET list, so they keep their insert values.
            // Only an enabled row whose id and token both match is changed, and its token is
            // replaced by a new SYS_GUID().
            int intResult = SqlQueryParser.Update(@"UPDATE  T_VE_BU_DELIVERY_ORDER A 	/*交车单*/
            SET  
                  A.SALE_ORDER_D_ID=@SALE_ORDER_D_ID,	/*销售子单ID*/
                  A.VIN=@VIN,	/*VIN码*/
                  A.IS_ALL_CERT=@IS_ALL_CERT,	/*证件是否齐全*/
                  A.HOPE_TYPE=@HOPE_TYPE,	/*车辆交车类型*/
                  A.DELIVERY_DATE=TO_DATE(@DELIVERY_DATE,'YYYY-MM-DD hh24:mi:ss'),	/*交车日期*/
                  A.SALE_PRICE=@SALE_PRICE,	/*销售单价*/
                  A.PRE_DELIVERY_DATE=TO_DATE(@PRE_DELIVERY_DATE,'YYYY-MM-DD hh24:mi:ss'),	/*预计交车日期*/
                  A.IS_CHANGE_OWNER=@IS_CHANGE_OWNER,	/*是否更换车主*/
                  A.INVOICE_DATE=TO_DATE(@INVOICE_DATE,'YYYY-MM-DD'),	/*开票日期*/
                  A.SA_MANUAL_CODE=@SA_MANUAL_CODE,	/*服务手册号码*/
                  A.CAR_BRAND_CODE=@CAR_BRAND_CODE,	/*品牌编码*/
                  A.SA_ID=@SA_ID,	/*服务顾问ID*/
                  A.SALE_MANAGE_ID=@SALE_MANAGE_ID,	/*销售经理ID*/
                  A.BUY_MODLE=@BUY_MODLE,	/*购买形态*/
                  A.INVOICE_AMOUNT=@INVOICE_AMOUNT,	/*发票金额*/
                  A.PDI_EMP_ID=@PDI_EMP_ID,	/*PDI员工ID*/
                  A.NEW_CAR_PREPARE_CODE=@NEW_CAR_PREPARE_CODE,	/*新车准备单号*/
                  A.SA_MANAGER_CODE=@SA_MANAGER_CODE,	/*服务经理编码*/
                  A.INVOICE_NO=@INVOICE_NO,	/*发票号  可重复*/
                  A.CAR_USER=@CAR_USER,	/*使用人*/
                  A.DELIVERY_STATUS=@DELIVERY_STATUS,	/*交车状态*/
                  A.DLR_ID=@DLR_ID,	/*专营店ID*/
                  A.CA_EMP_ID=@CA_EMP_ID,	/*销售顾问ID*/
                  A.DELIVERY_DLR_ID=@DELIVERY_DLR_ID,	/*交货专营店ID*/
                  A.CAR_CUST_ID=@CAR_CUST_ID,	/*车主客户ID*/
                  A.MODIFIER=@USER_ID,	/*最后更新人员*/
                  A.LAST_UPDATED_DATE=SYSDATE,	/*最后更新时间*/
                  A.IS_ENABLE=@IS_ENABLE,	/*是否可用*/
                  A.UPDATE_CONTROL_ID=SYS_GUID()	/*并发控制字段*/
            WHERE A.IS_ENABLE='1'
                  AND A.DELIVERY_ORDER_ID=@DELIVERY_ORDER_ID	/*交车单ID*/
                  AND A.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID   /*并发控制字段*/"
                   , dicParam, tran
                   , "UPDATE_CONTROL_ID"
                      , "DELIVERY_ORDER_ID"
                      , "IS_ENABLE"
                      , "USER_ID"
                      , "CAR_CUST_ID"
                      , "DELIVERY_DLR_ID"
                      , "CA_EMP_ID"
                      , "DLR_ID"
                      , "DELIVERY_STATUS"
                      , "CAR_USER"
                      , "INVOICE_NO"
                      , "SA_MANAGER_CODE"
                      , "NEW_CAR_PREPARE_CODE"
                      , "PDI_EMP_ID"
                      , "INVOICE_AMOUNT"
                      , "BUY_MODLE"
                      , "SALE_MANAGE_ID"
                      , "SA_ID"
                      , "CAR_BRAND_CODE"
                      , "SA_MANUAL_CODE"
                      , "INVOICE_DATE"
                      , "IS_CHANGE_OWNER"
                      , "PRE_DELIVERY_DATE"
                      , "SALE_PRICE"
                      , "DELIVERY_DATE"
                      , "HOPE_TYPE"
                      , "IS_ALL_CERT"
                      , "VIN"
                      , "SALE_ORDER_D_ID"
                );
            // Zero rows means the header is missing, is disabled, or was written by someone else
            // since it was read (its token changed). The exception is thrown before any item is
            // touched.
            if (!(intResult > 0))
                throw new ConcurrencyException("更新交车单信息失败");

            // From here the item rows are brought in line with the DT_ORDER_D table: new rows are
            // inserted, known rows are updated, and items missing from the table are disabled.
            DataTable dtOrderD = (DataTable)dicParam["DT_ORDER_D"];
            if (dtOrderD == null || dtOrderD.Rows == null || dtOrderD.Rows.Count == 0 || dtOrderD.Rows[0] == null)
            {//删除交车单全部交车项目
                // With no rows in the table, every enabled item of the header is disabled. No NOT
                // IN list is added to this dictionary, so DeleteDeliveryOrderDetail applies no
                // code filter.
                IDictionary<string, string> dicDeleteD = ((Dictionary<string, object>)dicParam.DicConstruct()).ToStringDict();
                dicDeleteD.Add("DELIVERY_ORDER_ID", dicParam["DELIVERY_ORDER_ID"].ToString());
                dicDeleteD.Add("USER_ID", dicParam["USER_ID"].ToString());

                DeleteDeliveryOrderDetail(tran, dicDeleteD);

            }
            else
            {
                // This uses the same shared-dictionary pattern as in AddDeliveryOrder. IS_ENABLE
                // "1" is bound by UpdateDeliveryOrderDetail, so updated items stay enabled.
                IDictionary<string, string> dicOrderD = ((Dictionary<string, object>)dicParam.DicConstruct()).ToStringDict();
                dicOrderD.Add("DELIVERY_ORDER_ID", dicParam["DELIVERY_ORDER_ID"].ToString());
                dicOrderD.Add("DLR_ID", dicParam["DLR_ID"].ToString());
                dicOrderD.Add("CAR_BRAND_CODE", dicParam["CAR_BRAND_CODE"].ToString());
                dicOrderD.Add("USER_ID", dicParam["USER_ID"].ToString());
                dicOrderD.Add("IS_ENABLE", "1");
                int intAddCount = 0;
                StringBuilder sbDeleteNotIn=new StringBuilder();

                foreach (DataRow row in dtOrderD.Rows)
                {
                    dicOrderD["DELIVERY_ITEM_CODE"] = row["DELIVERY_ITEM_CODE"].ToString();
                    dicOrderD["IS_CHOOSE"] = row["IS_CHOOSE"].ToString();
                    // An empty DELIVERY_ORDER_D_ID marks a new item. DBNull.Value.ToString() is
                    // also empty, so a null cell counts as new. Any other value is treated as an
                    // existing item id.
                    if (string.IsNullOrEmpty(row["DELIVERY_ORDER_D_ID"].ToString()))
                    {//交车单项目新增

                        AddDeliveryOrderDetail(tran, dicOrderD);
                        intAddCount++;
                    }
                    else
                    {//交车单项目更新
                        // These keys stay in the shared dictionary for later rows, but
                        // AddDeliveryOrderDetail does not bind them. The row's UPDATE_CONTROL_ID
                        // must be the item's own token, or UpdateDeliveryOrderDetail throws
                        // ConcurrencyException. After this call the token held in the DataTable is
                        // stale, because the database has set a new SYS_GUID().
                        dicOrderD["DELIVERY_ORDER_D_ID"] = row["DELIVERY_ORDER_D_ID"].ToString();
                        dicOrderD["UPDATE_CONTROL_ID"] = row["UPDATE_CONTROL_ID"].ToString();
                        UpdateDeliveryOrderDetail(tran, dicOrderD); 
                    }
                    // Every row's code goes into the keep list, whether it was added or updated.
                    // For example, rows A1 and B2 build " 'A1', 'B2',", and the trailing comma is
                    // trimmed on the next line.
                    sbDeleteNotIn.AppendFormat(" '{0}',", row["DELIVERY_ITEM_CODE"].ToString());
                }
                dicOrderD["DELIVERY_ITEM_CODE_NOTIN_LIST"] = sbDeleteNotIn.ToString().TrimEnd(',');
                // Enabled items of this header whose code is not in the keep list are disabled;
                // these are the items the caller removed from the table. If nothing matches, that
                // is not an error.
                DeleteDeliveryOrderDetail(tran, dicOrderD);

            }

        }
        /// <summary>
        ///    修改交车单变更车主数据
        /// </summary>
        /// <param name="dicParam"></param>
        /// 必填参数: DELIVERY_ORDER_ID    交车单ID
        ///           UPDATE_CONTROL_ID 
        ///           CAR_CUST_ID  车主客户ID
        ///           USER_ID      
        public void UpdateDeliveryOrderForChangeOwner(DbTransaction tran, IDictionary<string, string> dicParam)
        {

            // No argument checks are made here. The SQL binds DELIVERY_ORDER_ID,
            // UPDATE_CONTROL_ID, CAR_CUST_ID, IS_CHANGE_OWNER and USER_ID from dicParam.
            dicParam.Add("IS_ENABLE", "1");
            // Only the owner customer id and the change-owner flag are changed, along with the
            // modifier fields. The same id-plus-token match as UpdateDeliveryOrder applies, and
            // the token is renewed.
            int intResult = SqlQueryParser.Update(@"UPDATE  T_VE_BU_DELIVERY_ORDER A 	/*交车单*/
            SET  A.CAR_CUST_ID=@CAR_CUST_ID,	/*车主客户ID*/
                A.IS_CHANGE_OWNER=@IS_CHANGE_OWNER,/*是否变更车主*/
                  A.MODIFIER=@USER_ID,	/*最后更新人员*/
                  A.LAST_UPDATED_DATE=SYSDATE,	/*最后更新时间*/
                  A.UPDATE_CONTROL_ID=SYS_GUID()	/*并发控制字段*/
            WHERE A.IS_ENABLE='1'
                  AND A.DELIVERY_ORDER_ID=@DELIVERY_ORDER_ID	/*交车单ID*/
                  AND A.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID   /*并发控制字段*/"
                  , dicParam, tran
                  , "UPDATE_CONTROL_ID"
                      , "DELIVERY_ORDER_ID"
                      , "USER_ID"
                      , "CAR_CUST_ID"
                      , "IS_CHANGE_OWNER"

                );
            // On zero rows this throws DataAccessException, not the ConcurrencyException used by
            // the other token-checked updates here, so a handler that catches by type sees a stale
            // token differently.
            if (!(intResult > 0))
                throw new DataAccessException("更新交车单信息失败");
        }

        /// <summary>
        /// 查询交车单
        /// </summary>
        /// <param name="dicParam"></param>
        /// 参数格式SALE_ORDER_D_ID
        /// 必需参数：SALE_ORDER_D_ID    销售子单ID
        /// <returns></returns>
        public DataTable QueryDeliveryOrderOnly(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            IDictionary<string, object> dic = new Dictionary<string, object>();
            DataTable dt = null;

            // A new parser is built for each call. The statement is registered under the key
            // "SALE_ORDER_D_ID" for Oracle.
            SqlQueryParser sqp = new SqlQueryParser();
            sqp.Clear();

            // The left join gives one row per enabled item, with the header columns repeated on
            // each. A header with no enabled items still gives one row with null item columns, and
            // disabled headers are excluded. The item token is aliased UPDATE_CONTROL_ID_DETAIL so
            // that it does not clash with the header's UPDATE_CONTROL_ID. IS_CHOOSE is not among
            // the selected item columns.
            sqp.Sql("SALE_ORDER_D_ID",
                    @"SELECT    
                  A.DELIVERY_ORDER_ID,  /*交车单ID*/
                  A.DELIVERY_CODE,  /*交车单号*/
                  A.SALE_ORDER_D_ID,  /*销售子单ID*/
                  A.VIN,  /*VIN码*/
                  A.IS_ALL_CERT,  /*证件是否齐全*/
                  A.HOPE_TYPE,  /*车辆交车类型*/
                  A.DELIVERY_DATE,  /*交车日期*/
                  A.SALE_PRICE,  /*销售单价*/
                  A.PRE_DELIVERY_DATE,  /*预计交车日期*/
                  A.IS_CHANGE_OWNER,  /*是否更换车主*/
                  A.INVOICE_DATE,  /*开票日期*/
                  A.SA_MANUAL_CODE,  /*服务手册号码*/
                  A.CAR_BRAND_CODE,  /*品牌编码*/
                  A.SA_ID,  /*服务顾问ID*/
                  A.SALE_MANAGE_ID,  /*销售经理ID*/
                  A.BUY_MODLE,  /*购买形态*/
                  A.INVOICE_AMOUNT,  /*发票金额*/
                  A.PDI_EMP_ID,  /*PDI员工ID*/
                  A.NEW_CAR_PREPARE_CODE,  /*新车准备单号*/
                  A.SA_MANAGER_CODE,  /*服务经理编码*/
                  A.INVOICE_NO,  /*发票号  可重复*/
                  A.CAR_USER,  /*使用人*/
                  A.DELIVERY_STATUS,  /*交车状态*/
                  A.DLR_ID,  /*专营店ID*/
                  A.CA_EMP_ID,  /*销售顾问ID*/
                  A.DELIVERY_DLR_ID,  /*交货专营店ID*/
                  A.CAR_CUST_ID,  /*车主客户ID*/
                  A.IS_ENABLE,  /*是否可用*/
                  DECODE( A.IS_ENABLE, '1', '启用', '停用') IS_ENABLE_NAME,  /*是否可用*/
                  A.UPDATE_CONTROL_ID,  /*并发控制字段*/
                  B.DELIVERY_ITEM_CODE,/*详细交车项*/
                  B.DELIVERY_ORDER_D_ID,/*交车详单ID*/
				  B.UPDATE_CONTROL_ID UPDATE_CONTROL_ID_DETAIL/*详单的并发控制ID*/
            FROM  T_VE_BU_DELIVERY_ORDER A   /*交车单*/
			LEFT JOIN T_VE_BU_DELIVERY_ORDER_D B
						      ON B.DELIVERY_ORDER_ID=A.DELIVERY_ORDER_ID AND B.IS_ENABLE='1'
            WHERE A.IS_ENABLE='1'
                  AND A.SALE_ORDER_D_ID=@SALE_ORDER_D_ID ", DbDataType.Oracle);

            // dicParam must supply SALE_ORDER_D_ID. The tran argument is not passed on; Query
            // receives null in its place.
            dt = sqp.Query(dicParam, null);

            return dt;
        }
        #endregion


        #region 交车单明细
        /// <summary>
        /// 添加交车单明细
        /// </summary>
        /// <param name="dicParam"></param>
        /// 必需参数：DELIVERY_ORDER_ID    交车单ID
        /// 必需参数：DLR_ID    专营店ID
        /// 必需参数：CAR_BRAND_CODE    品牌编码
        /// 必需参数：USER_ID    创建人
        /// <returns></returns>
        public int AddDeliveryOrderDetail(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // The item id and token are both new SYS_GUID() values, and IS_ENABLE is the literal
            // 1. Besides the keys listed in the summary, DELIVERY_ITEM_CODE and IS_CHOOSE are
            // bound, and USER_ID fills both CREATOR and MODIFIER.
            int intResult = SqlQueryParser.Update(@"INSERT INTO T_VE_BU_DELIVERY_ORDER_D A /*交车单明细*/
                (A.DELIVERY_ORDER_D_ID,
                 A.DELIVERY_ORDER_ID,
                 A.DELIVERY_ITEM_CODE,
                 A.IS_CHOOSE,
                 A.DLR_ID,
                 A.CAR_BRAND_CODE,
                 A.CREATOR, 
                 A.MODIFIER, 
                 A.IS_ENABLE,
                 A.UPDATE_CONTROL_ID)
              VALUES
                (SYS_GUID(), /*交车单明细ID*/
                 @DELIVERY_ORDER_ID, /*交车单ID*/
                 @DELIVERY_ITEM_CODE, /*交车项目编码*/
                 @IS_CHOOSE, /*是否选择*/
                 @DLR_ID, /*专营店ID*/
                 @CAR_BRAND_CODE, /*品牌编码*/
                 @USER_ID, /*创建人*/ 
                 @USER_ID, /*最后更新人员*/ 
                 1, /*是否可用*/
                 SYS_GUID() /*并发控制字段*/)",
                                               dicParam, tran
                                               , "DELIVERY_ORDER_ID"
                                               , "DELIVERY_ITEM_CODE"
                                               , "IS_CHOOSE"
                                               , "DLR_ID"
                                               , "CAR_BRAND_CODE"
                                               , "USER_ID"
                                               );
            // If no row is inserted, a ConcurrencyException without a message is thrown. Otherwise
            // the insert count is returned.
            if (!(intResult > 0))
                throw new ConcurrencyException();
            return intResult;
        }
        /// <summary>
        /// 更新交车单明细
        /// </summary>
        /// <param name="dicParam"></param>
        /// 必需参数：DELIVERY_ORDER_D_ID    交车单明细ID
        /// 必需参数：UPDATE_CONTROL_ID    并发控制字段
        /// 必需参数：DLR_ID    专营店ID
        /// 必需参数：CAR_BRAND_CODE    品牌编码
        /// 必需参数：USER_ID    最后更新人员
        /// 必需参数：IS_ENABLE    是否可用
        /// <returns></returns>
        public int UpdateDeliveryOrderDetail(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // All item columns, including IS_ENABLE, are set from dicParam, so passing "0" would
            // disable the item; UpdateDeliveryOrder passes "1". Only an enabled item whose id and
            // token both match is changed, and its token is renewed.
            int intResult = SqlQueryParser.Update(@"UPDATE T_VE_BU_DELIVERY_ORDER_D A /*交车单明细*/
                 SET A.DELIVERY_ORDER_ID  = @DELIVERY_ORDER_ID, /*交车单ID*/
                     A.DELIVERY_ITEM_CODE = @DELIVERY_ITEM_CODE, /*交车项目编码*/
                     A.IS_CHOOSE          = @IS_CHOOSE, /*是否选择*/
                     A.DLR_ID             = @DLR_ID, /*专营店ID*/
                     A.CAR_BRAND_CODE     = @CAR_BRAND_CODE, /*品牌编码*/
                     A.MODIFIER           = @USER_ID, /*最后更新人员*/
                     A.LAST_UPDATED_DATE  = SYSDATE, /*最后更新时间*/
                     A.IS_ENABLE          = @IS_ENABLE, /*是否可用*/
                     A.UPDATE_CONTROL_ID  = SYS_GUID() /*并发控制字段*/
               WHERE A.IS_ENABLE = '1'
                 AND A.DELIVERY_ORDER_D_ID = @DELIVERY_ORDER_D_ID
                 AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID",
                                               dicParam, tran
                                               , "DELIVERY_ORDER_ID"
                                               , "DELIVERY_ITEM_CODE"
                                               , "IS_CHOOSE"
                                               , "DLR_ID"
                                               , "CAR_BRAND_CODE"
                                               , "USER_ID"
                                               , "IS_ENABLE"
                                               , "DELIVERY_ORDER_D_ID"
                                               , "UPDATE_CONTROL_ID"
                                               );

            // Zero rows means the item is missing, is already disabled, or its token changed since
            // it was read.
            if (!(intResult > 0))
                throw new ConcurrencyException();
            return intResult;
        }

        /// <summary>
        /// 删除交车单明细
        /// </summary>
        /// <param name="dicParam"></param>
        /// 参数格式USER_ID,DELIVERY_ORDER_ID,DELIVERY_ITEM_CODE_NOTIN_LIST
        /// <returns></returns>
        public int DeleteDeliveryOrderDetail(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Deletion is soft: IS_ENABLE is set to '0' and the token is renewed, so the rows stay
            // in the table. Items whose code is in DELIVERY_ITEM_CODE_NOTIN_LIST are left enabled;
            // without a list every enabled item of the order is disabled.
            string notInList = dicParam.SafeGet("DELIVERY_ITEM_CODE_NOTIN_LIST");
            // The NOT IN part is added to the SQL text itself rather than bound; only USER_ID and
            // DELIVERY_ORDER_ID are bound. Unlike the add and update item methods, a zero count
            // throws nothing.
            int intResult = SqlQueryParser.Update(@"UPDATE T_VE_BU_DELIVERY_ORDER_D A /*交车单明细*/
                 SET A.MODIFIER          = @USER_ID, /*最后更新人员*/
                     A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                     A.IS_ENABLE         = '0', /*是否可用*/
                     A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
               WHERE A.IS_ENABLE = '1'
                 AND A.DELIVERY_ORDER_ID = @DELIVERY_ORDER_ID"
                 + (string.IsNullOrEmpty(notInList) ? "" : " AND A.DELIVERY_ITEM_CODE NOT IN (" + ToSqlInList(notInList) + ")")
                                                , dicParam, tran
                                                , "USER_ID"
                                                , "DELIVERY_ORDER_ID");

            // When no enabled item matches, for example on an order that has no items left, this
            // returns 0.
            return intResult;
        }
        #endregion

        #region 交车车籍
        /// <summary>
        /// 交车中为销售车辆更新数据
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// 参数格式
        /// 必需参数：PRE_DELIVER_DATE    车辆预交车时间
        /// 必需参数：USER_ID    
        /// 必需参数：DELIVERY_DLR_ID    交车专营店ID
        /// 必需参数：VIN    VIN码
        /// 必需参数：CAR_ID    车籍ID
        /// 必需参数：UPDATE_CONTROL_ID    并发控制字段
        /// <returns></returns>
        public int UpdateSaleCarByPreDelivery(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // PRE_DELIVER_DATE is set from the database clock (SYSDATE). VIN, CAR_ID and the token
            // must all match the same car sale row for it to change, and a successful update
            // renews that row's token.
            int intResult = SqlQueryParser.Update(@"UPDATE T_MDM_DLR_CAR_SALE
                 SET PRE_DELIVER_DATE = SYSDATE, /*预交车时间*/
                                        MODIFIER = @USER_ID, /*最后更新人员*/
                                        LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                                        UPDATE_CONTROL_ID = SYS_GUID(), /*并发控制字段*/
                                        DELIVERY_DLR_ID = @DELIVERY_DLR_ID /*交车专营店ID*/
               WHERE 1=1
               AND VIN = @VIN /*VIN码*/
               AND CAR_ID = @CAR_ID /*车籍ID*/
               AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID /*并发控制字段*/"
                                                , dicParam, tran
                                                , "PRE_DELIVER_DATE"
                                                , "USER_ID"
                                                , "DELIVERY_DLR_ID"
                                                , "VIN"
                                                , "CAR_ID"
                                                , "UPDATE_CONTROL_ID");
            // The count is returned without a check. A zero count, from a stale token or no
            // matching VIN and CAR_ID, is left to the caller to handle.
            return intResult;
        }


        #endregion



        /// <summary>
        /// 更新销售在途单状态
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int UpdateSaleOrderState(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // The line's SALE_ORDER_STATE is taken from the DELIVERY_STATE key, and
            // LAST_UPDATED_DATE takes the column default. The token condition is inside a SQL
            // comment, so the row is matched by SALE_ORDER_D_ID alone and a concurrent change is
            // overwritten. The token is still renewed, so tokens held elsewhere for this line go
            // stale.
            int iResult = SqlQueryParser.Update(@"UPDATE T_VE_BU_SALE_ORDER_D T
                SET T.SALE_ORDER_STATE=@DELIVERY_STATE,
                T.UPDATE_CONTROL_ID=SYS_GUID(),
                T.LAST_UPDATED_DATE=DEFAULT,
                T.MODIFIER=@USER_ID/*,
                T.DELIVERY_DLR_ID=@DELIVERY_DLR_ID,
                T.DELIVERY_FAC_HW_CODE=@DELIVERY_FAC_HW_CODE */
                WHERE 
                1=1
                AND T.SALE_ORDER_D_ID=@SALE_ORDER_D_ID
                /*AND T.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID */", dicParam, tran, "DELIVERY_STATE", "USER_ID"
                      , "SALE_ORDER_D_ID"
                );
            // Any count other than 1, whether none or several, throws, and the follow-up status
            // updates below are then skipped.
            if (iResult != 1)
                throw new ConcurrencyException("交车更新销售订单状态失败");

            //如果状态是05,需要更新受理单和代办单状态
            if (dicParam["DELIVERY_STATE"].ToString() == "05")
            {
                //更新受理单状态
                UpdateSaleOrderAcceState(tran, dicParam);
                //更新代办单状态
                UpdateSaleOrderAgentState(tran, dicParam);
            }

            return iResult;
        }

        /// <summary>
        /// 变更车主时更新销售在途单客户ID
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam">SALE_ORDER_D_ID在途单ID，CAR_CUST_ID客户ID，USER_ID创建者，UPDATE_CONTROL_ID控制ID</param>
        /// <returns></returns>
        public int UpdateSaleOrderForChangeOwner(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // The sale order line gets the new owner customer id. Unlike the state update above,
            // this one matches on UPDATE_CONTROL_ID, so dicParam must carry the line's current
            // token.
            int iResult = SqlQueryParser.Update(@"UPDATE T_VE_BU_SALE_ORDER_D T
                SET T.CAR_CUST_ID=@CAR_CUST_ID,
                T.UPDATE_CONTROL_ID=SYS_GUID(),
                T.LAST_UPDATED_DATE=DEFAULT,
                T.MODIFIER=@USER_ID
                WHERE 
                1=1
                AND T.SALE_ORDER_D_ID=@SALE_ORDER_D_ID
                AND T.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID ", dicParam, tran, "CAR_CUST_ID", "USER_ID", "SALE_ORDER_D_ID"
                      , "UPDATE_CONTROL_ID"
                );
            // A stale token or an unknown line id gives zero rows and throws ConcurrencyException.
            if (iResult != 1)
                throw new ConcurrencyException("交车更新销售订单状态失败");

            return iResult;
        }



    }
}
