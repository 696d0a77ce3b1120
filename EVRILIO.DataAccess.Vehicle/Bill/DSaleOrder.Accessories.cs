/*
 * Reads and writes the accessory sale orders attached to vehicle sale orders: a header table
 * (T_VE_BU_SALE_ORDER_ACCE), its part-level detail rows (_D), labour-hour rows (_WI), plus one
 * insurance sale order update and a gift-amount lookup in the vehicle price table. Every method
 * takes a string dictionary, and SqlQueryParser binds the entries named after the SQL. Writes run
 * inside a caller-owned DbTransaction, so commit or rollback of a multi-step save (header, then
 * details, then labour hours) is up to the caller. Header, insurance and detail writes set
 * UPDATE_CONTROL_ID to a fresh SYS_GUID(), and the updates match on the value the caller last
 * read. Writes other than the two deletes raise ConcurrencyException when no row is affected.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Common;
using EVRILIO.Tools.DataHandle;
using System.Data.SqlClient;
using System.Collections;
namespace EVRILIO.DataAccess.Vehicle.Bill
{
    /// <summary>
    /// 整车销售单与整车预约订单
    /// </summary>
    public partial class DSaleOrder
    {
        /// <summary>
        ///  修改保险销售单
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicParam">参数</param>
        /// <returns>更新记录条数</returns>
        public int UpdateInsureSale(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // All three keys must hold non-empty strings before any SQL runs; the third argument
            // is the label used in the check's message, so USER_ID is labelled with its own key
            // name.
            DictionaryCheck.CheckStringNoEmpty(dicParam, Constant.DataField.INSURE_SALE_ORDER_ID, "保险销售单ID");
            DictionaryCheck.CheckStringNoEmpty(dicParam, Constant.DataField.INSURE_TOTAL_AMOUNT, "投保金额");
            DictionaryCheck.CheckStringNoEmpty(dicParam, Constant.DataField.USER_ID, Constant.DataField.USER_ID);
            int effect = 0;
            // This is an exact string comparison, so only the literal "0" takes the delete branch;
            // "0.00" or "0.0" falls through to the UPDATE and stores a zero amount instead.
            if (dicParam[Constant.DataField.INSURE_TOTAL_AMOUNT] == "0")
            {
                // A zero insured amount removes the insurance order row outright, and the delete
                // matches on the ID alone, so no UPDATE_CONTROL_ID check applies on this path.
                string sql = @"DELETE FROM T_VE_BU_INSURE_SALE_ORDER
               WHERE 1 = 1 
                 AND INSURE_SALE_ORDER_ID = @INSURE_SALE_ORDER_ID /*代办服务销售单ID*/";
                // Only the order ID is bound here; the other dictionary entries are ignored by
                // this statement.
                effect = SqlQueryParser.Update(sql, dicParam, tran, Constant.DataField.INSURE_SALE_ORDER_ID);
            }
            else
            {
                // Optimistic concurrency: the row is matched on both the ID and the caller's
                // UPDATE_CONTROL_ID, and the same statement sets a new GUID, so a second save with
                // the old control ID matches nothing.
                string sql = @"UPDATE  T_VE_BU_INSURE_SALE_ORDER
              SET  
              INSURE_TOTAL_AMOUNT = @INSURE_TOTAL_AMOUNT/*投保金额*/,
              INSURE_PRESENT_AMOUNT = @INSURE_PRESENT_AMOUNT/*赠送金额*/,
              INSURE_DUE_AMOUNT = @INSURE_DUE_AMOUNT/*保险应收金额*/ ,
              DLR_ID = @DLR_ID/*专营店ID*/,
              CAR_BRAND_CODE = @CAR_BRAND_CODE/*车辆品牌编码*/,
              MODIFIER = @USER_ID/*最后更新人员*/,
              LAST_UPDATED_DATE =SYSDATE/*最后更新时间*/,
              IS_ENABLE = @IS_ENABLE/*是否可用*/,
              UPDATE_CONTROL_ID = SYS_GUID()/*并发控制字段*/
              WHERE 1=1
              AND INSURE_SALE_ORDER_ID = @INSURE_SALE_ORDER_ID/*保险销售单ID*/    
              AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID/*并发控制字段*/";
                // The present amount, due amount, dealer, brand, enable flag and control ID are
                // bound here but are not checked above, so their presence and values are left to
                // the caller.
                effect = SqlQueryParser.Update(sql, dicParam, tran, Constant.DataField.INSURE_SALE_ORDER_ID, Constant.DataField.INSURE_TOTAL_AMOUNT, Constant.DataField.INSURE_PRESENT_AMOUNT, Constant.DataField.INSURE_DUE_AMOUNT, Constant.DataField.DLR_ID, Constant.DataField.CAR_BRAND_CODE,
                      Constant.DataField.USER_ID, Constant.DataField.IS_ENABLE, Constant.DataField.UPDATE_CONTROL_ID);
            }
            // Zero rows means the ID was not found on the delete path, or the ID or control ID did
            // not match on the update path; both raise ConcurrencyException, which the caller's
            // transaction can roll back.
            if (effect <= 0)
            {
                throw new ConcurrencyException();
            }
            return effect;
        }

        /// <summary>
        /// 精品查询
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QuerySaleOrderAcc(IDictionary<string, string> dicParam)
        {
            // Returns one row per enabled detail line of each enabled header. A header with no
            // enabled details still returns one row, with the detail columns null.
            SqlQueryParser builder = new SqlQueryParser();
            // For such header-only rows the NVL defaults apply: ACCE_CODE becomes 'NA',
            // ACCESSORY_QTY becomes 1, and both AMOUNT_TOTAL and ACCESSORY_PRICE fall back to the
            // header's SUM_DUE_AMOUNT. REMARK comes from the detail, not the header. The dealer
            // join is inner, so headers whose DLR_ID is not in t_mdm_org_dlr are dropped. Package
            // discount and part amount are looked up under the parent dealer. The detail control
            // ID is aliased UPDATE_CONTROL_ID_D so it does not clash with the header's.
            builder.Sql(@"SELECT DH.SALE_ORDER_ACCE_ID /*精品销售单ID*/,
       DH.BALANCE_MAN /*结算人员*/,
       DH.ACCE_ORDER_CODE /*精品销售单号*/,
       DH.SALE_EMP_ID /*销售人员*/,
       DH.PRE_AMOUNT /*费用预估*/,
       DH.ADDR /*联系地址*/,
       DH.SUM_DUE_AMOUNT /*应收总费用*/,
       DH.FACT_AMOUNT /*实收费用*/,
       DH.ACCE_ORDER_STATE /*精品销售单状态*/,
       DH.BALANCE_DATE /*结算日期*/,
       DD.REMARK /*备注*/,
       DH.CUST_CAR_RELATION_CODE /*客户车辆关系编码*/,
       DH.CAR_BRAND_CODE /*品牌编码*/,
       DH.LINK_MAN_TEL /*联系人电话*/,
       DH.BUY_DATE /*购买时间*/,
       DH.VIN /*VIN码*/,
       DH.CAR_ID /*车籍ID*/,
       DH.BUY_CUST_ID /*购车客户*/,
       DH.DLR_ID /*专营店ID*/,
       DH.CAN_PRESENT_AMOUNT /*可赠送金额*/,
       DH.PERSENT_AMOUNT /*赠送金额*/,
       DH.UPDATE_CONTROL_ID /*并发控制字段*/,
       DH.SALE_ORDER_D_ID /*销售子订单号*/,
       DH.REPAIR_ORDER_CODE /*估价单号*/,
       DD.SALE_ORDER_ACCE_D_ID /*精品销售单明细ID*/,
       DD.PART_NO /*备件编码*/,
       DD.PART_NAME /*备件名称*/,
       DD.PART_SOURCE /*精品来源*/,
       DD.ADVICE_PRICE /*建议销售价*/,
       DD.LOWEST_PRICE /*最低销售价格*/,
       DD.DISCOUNT /*折扣*/,
       DD.SALE_PRICE /*销售价格*/,
       DD.SALE_QTY /*销售数量*/,
       DD.SALE_DISCOUNT /*销售折扣*/,
       DD.SALE_AMOUNT /*销售金额*/,
       DD.OUT_QTY /*出库数量*/,
       DD.IS_PRESENT /*是否赠送*/,
       DD.IS_RECOMMEND /*是否推荐*/,
       DD.IS_FIX /*是否安装*/,
       DD.COST_AMOUNT /*成本金额*/,
       DD.RETURN_QTY /*退货数量*/,
       DD.LEAST_SALE_QTY /*最小使用量*/,
       DD.SALE_SALE_QTY /*销售数量  必须是最小销售包装含量的整数倍*/,
       DD.UPDATE_CONTROL_ID AS UPDATE_CONTROL_ID_D /*并发控制字段*/,
       NVL(DD.ACCE_CODE,'NA') ACCE_CODE,
       NVL(DD.ACCESSORY_QTY, 1) ACCESSORY_QTY,
       NVL(DD.AMOUNT_TOTAL, DH.SUM_DUE_AMOUNT) AMOUNT_TOTAL,
       NVL(DD.ACCESSORY_PRICE, DH.SUM_DUE_AMOUNT) ACCESSORY_PRICE,
       ac.acce_discount,
       p.SALE_USER_PART_AMOUNT
  FROM T_VE_BU_SALE_ORDER_ACCE DH
  join t_mdm_org_dlr d on d.dlr_id = dh.dlr_id
  LEFT JOIN T_VE_BU_SALE_ORDER_ACCE_D DD ON DH.SALE_ORDER_ACCE_ID = DD.SALE_ORDER_ACCE_ID AND DD.IS_ENABLE = 1
  left join t_se_db_acce ac on ac.acce_code = dd.acce_code and ac.dlr_id = d.parent_dlr_id
  left join t_se_db_acce_part p on p.part_no = dd.part_no and ac.acce_id = p.acce_id
 WHERE 1 = 1
   AND DH.IS_ENABLE = 1
                        ");

            // Header-level filters; each fragment is keyed by the dictionary entry that supplies
            // its parameter.
            builder.Sql("SALE_ORDER_ACCE_ID", "AND DH.SALE_ORDER_ACCE_ID = @SALE_ORDER_ACCE_ID/*精品销售单ID*/");
            builder.Sql("ACCE_ORDER_CODE", "AND DH.ACCE_ORDER_CODE = @ACCE_ORDER_CODE/*精品销售单号*/");
            builder.Sql("SALE_ORDER_D_ID", "AND DH.SALE_ORDER_D_ID = @SALE_ORDER_D_ID/*销售子订单号*/");
            // The filters from here on test detail columns in WHERE, so header-only rows (detail
            // columns null) never satisfy them.
            builder.Sql("SALE_ORDER_ACCE_D_ID", "AND DD.SALE_ORDER_ACCE_D_ID = @SALE_ORDER_ACCE_D_ID/*精品销售单明细ID*/ ");
            builder.Sql("PART_NO", "AND DD.PART_NO = @PART_NO/*备件编码*/");
            builder.Sql("PART_NAME", "AND DD.PART_NAME = @PART_NAME/*备件名称*/");
            // No extra parameter set is passed; only the values in dicParam feed the query.
            return builder.Query(dicParam, null);
        }

        /// <summary>
        /// 查询精品套餐
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryAcceInfo(IDictionary<string, string> dicParam)
        {
            // Lists the accessory packages sold on sale orders and enriches them with the package
            // definition held by the parent dealer.
            SqlQueryParser builder = new SqlQueryParser();
            // The inner query groups detail rows by package-level columns, so several part lines
            // of one package that share code, price, quantity, total, discount and present flag
            // collapse into one row. Discounts come out as whole percentages: low_discount 0.9 and
            // acce_amount 1000 give LOW_DISCOUNT 90 and LOW_AMOUNT 900. A missing definition gives
            // LOW_DISCOUNT 100, LOW_AMOUNT 0 and the name '自定义套餐'. AMOUNT prefers the definition
            // price, while ACCE_AMOUNT prefers the sold price.
            builder.Sql(@"SELECT A.ACCE_ID,
       NVL(NVL(A.ACCE_CODE, T.ACCE_CODE),'NA') ACCE_CODE,
       ROUND(NVL(A.LOW_DISCOUNT, 1) * 100, 0) LOW_DISCOUNT,
       NVL(A.ACCE_NAME, '自定义套餐' ) ACCE_NAME,
       NVL(round(a.low_discount * a.acce_amount, 2),0) LOW_AMOUNT,
       NVL(A.ACCE_AMOUNT,T.ACCESSORY_PRICE) AMOUNT,
       NVL(A.ACCE_DISCOUNT, 1) * 100 ACCE_DISCOUNT,
       NVL(t.ACCESSORY_PRICE, A.ACCE_AMOUNT) ACCE_AMOUNT,
       t.SALE_ORDER_D_ID,
       t.sale_discount,
       t.ACCESSORY_QTY PART_QTY,
       t.ACCESSORY_QTY SALE_NUM,
       t.AMOUNT_TOTAL SALE_AMOUNT,
       t.is_present
  FROM (select ad.acce_code,
               ao.sale_order_d_id,
               ad.accessory_price,
               ad.accessory_qty,
               ad.amount_total,
               ad.dlr_id dlr_id,
               ad.sale_discount,
               ad.is_present
          from T_VE_BU_SALE_ORDER_ACCE_D AD
          JOIN T_VE_BU_SALE_ORDER_ACCE AO ON AO.SALE_ORDER_ACCE_ID =
                                             AD.SALE_ORDER_ACCE_ID
          join t_mdm_org_dlr d on d.dlr_id=ad.dlr_id
         group by ad.acce_code,
                  ao.sale_order_d_id,
                  ad.accessory_price,
                  ad.accessory_qty,
                  ad.amount_total,
                  ad.dlr_id,
                  ad.sale_discount,
                  ad.is_present) t 
  join t_mdm_org_dlr d on d.dlr_id=t.dlr_id
  left join T_SE_DB_ACCE A on a.dlr_id=d.parent_dlr_id and a.acce_code=t.acce_code
 WHERE 1 = 1
                        ");

            // The dealer filter is optional and applies only when DLR_ID_LIST is present and
            // non-empty; SafeGet is used, so a missing key does not throw here.
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet(Constant.DataField.DLR_ID_LIST)))
            {
                // The list is turned into a condition on the outer query's d.dlr_Id, which is the
                // dealer of the grouped detail rows; 600 is passed through to the helper as given.
                builder.Sql(StringHelper.GetQueryConditionUseOr(dicParam[Constant.DataField.DLR_ID_LIST], "d.dlr_Id", 600));
            }
            // Restricts the packages to one vehicle sale sub-order when SALE_ORDER_D_ID is
            // supplied.
            builder.Sql("SALE_ORDER_D_ID", "AND t.SALE_ORDER_D_ID=@SALE_ORDER_D_ID");
            // ORDER BY must be appended after every condition. With Oracle's default NULLS FIRST
            // for DESC, custom packages with no definition (null CREATED_DATE) sort ahead of
            // defined ones.
            builder.Sql(" ORDER BY A.CREATED_DATE DESC,A.ACCE_AMOUNT DESC");
            
            return builder.Query(dicParam, null);
        }




        /// <summary>
        /// 精品套餐精品赠送额
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryPersentAcceByCarConfig(IDictionary<string, string> dicParam)
        {
            // Reads the gift-accessory flag and gift amount from the vehicle price table for a
            // configuration, colour pair and dealer.
            SqlQueryParser builder = new SqlQueryParser();
            builder.Sql(@"SELECT
                         IS_PERSENT_ACCE, /*是否指定赠送精品*/ 
                         ACCE_PERSENT /*精品赠送额*/
                          FROM T_VE_DB_CAR_SALE_PRICE
                         WHERE 1 = 1
                        ");
            // Each of these filters narrows the price rows; the result may hold several rows if
            // the caller supplies only some of the keys.
            builder.Sql("CAR_CONFIG_ID", "   AND CAR_CONFIG_ID = @CAR_CONFIG_ID /*车型配置ID*/");
            builder.Sql("CAR_INCOLOR_ID", "   AND CAR_INCOLOR_ID = @CAR_INCOLOR_ID /*内饰颜色ID*/");
            builder.Sql("CAR_COLOR_ID", "   AND CAR_COLOR_ID = @CAR_COLOR_ID /*车身颜色ID*/");
            builder.Sql("DLR_ID", "   AND DLR_ID = @DLR_ID /*专营店ID*/");
            builder.Sql("UPDATE_CONTROL_ID", "   AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID /*并发控制字段*/");
            // The fixed enabled-row filter is appended last, after the optional filters, and
            // compares against the string '1'.
            builder.Sql(@"   AND IS_ENABLE = '1'
                        ");
            return builder.Query(dicParam, null);
        }

        /// <summary>
        /// 30引入:精品销售单(表头)
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicParam">参数</param>
        /// <returns>更新记录条数</returns>
        public int AddSaleOrderAcce(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Inserts one header row. REPAIR_ORDER_CODE is always stored as the literal '1', and
            // the creator and modifier are both USER_ID. BUY_DATE must be a string in YYYY-MM-DD
            // form because Oracle parses it with TO_DATE. IS_ENABLE comes from the caller here,
            // unlike the detail insert. The new row gets a fresh UPDATE_CONTROL_ID, so a later
            // UpdateSaleOrderAcce needs that value re-read by a query.
            int effect = SqlQueryParser.Update(@"INSERT INTO T_VE_BU_SALE_ORDER_ACCE
              (
              SALE_ORDER_ACCE_ID   ,/*精品销售单ID*/
              ACCE_ORDER_CODE   ,/*精品销售单号*/
              SALE_EMP_ID   ,/*销售人员*/
              PRE_AMOUNT   ,/*费用预估*/
              ADDR   ,/*联系地址*/
              SUM_DUE_AMOUNT   ,/*应收总费用*/
              FACT_AMOUNT   ,/*实收费用*/
              ACCE_ORDER_STATE   ,/*精品销售单状态*/
              REMARK   ,/*备注*/
              CUST_CAR_RELATION_CODE   ,/*客户车辆关系编码*/
              CAR_BRAND_CODE   ,/*品牌编码*/
              LINK_MAN_TEL   ,/*联系人电话*/
              BUY_DATE   ,/*购买时间*/
              VIN   ,/*VIN码*/
              CAR_ID   ,/*车籍ID*/
              BUY_CUST_ID   ,/*购车客户*/
              DLR_ID   ,/*专营店ID*/
              CAN_PRESENT_AMOUNT   ,/*可赠送金额*/
              PERSENT_AMOUNT   ,/*赠送金额*/
              REPAIR_ORDER_CODE,
              CREATOR   ,/*创建人*/
              CREATED_DATE   ,/*创建时间*/
              MODIFIER   ,/*最后更新人员*/
              LAST_UPDATED_DATE   ,/*最后更新时间*/
              IS_ENABLE   ,/*是否可用*/
              UPDATE_CONTROL_ID   ,/*并发控制字段*/
              SALE_ORDER_D_ID   /*销售子订单号*/
              )
              VALUES
              (
                  @SALE_ORDER_ACCE_ID,/*精品销售单ID*/
              @ACCE_ORDER_CODE,/*精品销售单号*/
              @SALE_EMP_ID,/*销售人员*/
              @PRE_AMOUNT,/*费用预估*/
              @ADDR,/*联系地址*/
              @SUM_DUE_AMOUNT,/*应收总费用*/
              @FACT_AMOUNT,/*实收费用*/
              @ACCE_ORDER_STATE,/*精品销售单状态*/
              @REMARK,/*备注*/
              @CUST_CAR_RELATION_CODE,/*客户车辆关系编码*/
              @CAR_BRAND_CODE,/*品牌编码*/
              @LINK_MAN_TEL,/*联系人电话*/
              TO_DATE(@BUY_DATE,'YYYY-MM-DD'),/*购买时间*/
              @VIN,/*VIN码*/
              @CAR_ID,/*车籍ID*/
              @BUY_CUST_ID,/*购车客户*/
              @DLR_ID,/*专营店ID*/
              @CAN_PRESENT_AMOUNT,/*可赠送金额*/
              @PERSENT_AMOUNT,/*赠送金额*/
              '1',
              @USER_ID,/*创建人*/
              SYSDATE,/*创建时间*/
              @USER_ID,/*最后更新人员*/
              SYSDATE,/*最后更新时间*/
              @IS_ENABLE,/*是否可用*/
              SYS_GUID(),/*并发控制字段*/
              @SALE_ORDER_D_ID/*销售子订单号*/
                 
              )", dicParam, tran, Constant.DataField.SALE_ORDER_ACCE_ID, Constant.DataField.ACCE_ORDER_CODE, Constant.DataField.SALE_EMP_ID, Constant.DataField.PRE_AMOUNT, Constant.DataField.ADDR, Constant.DataField.SUM_DUE_AMOUNT,
              Constant.DataField.FACT_AMOUNT, Constant.DataField.ACCE_ORDER_STATE, Constant.DataField.REMARK, Constant.DataField.CUST_CAR_RELATION_CODE, Constant.DataField.CAR_BRAND_CODE, Constant.DataField.LINK_MAN_TEL, Constant.DataField.BUY_DATE,
              Constant.DataField.VIN, Constant.DataField.CAR_ID, Constant.DataField.BUY_CUST_ID, Constant.DataField.DLR_ID, Constant.DataField.CAN_PRESENT_AMOUNT, Constant.DataField.PERSENT_AMOUNT, Constant.DataField.USER_ID, Constant.DataField.IS_ENABLE, Constant.DataField.SALE_ORDER_D_ID);
            // An insert that affects no rows is reported with the same ConcurrencyException as a
            // failed update.
            if (effect <= 0)
            {
                throw new ConcurrencyException();
            }
            return effect;
        }

        /// <summary>
        /// 30引入:精品销售单(表头)
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicParam">参数</param>
        /// <returns>更新记录条数</returns>
        public int UpdateSaleOrderAcce(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Changes only the sales employee, amounts and enable flag; other header fields keep
            // their inserted values. Setting IS_ENABLE to anything other than 1 hides the header
            // from QuerySaleOrderAcc. The update needs the current UPDATE_CONTROL_ID and replaces
            // it with a new GUID.
            int effect = SqlQueryParser.Update(@"UPDATE T_VE_BU_SALE_ORDER_ACCE
                            SET 
                            SALE_EMP_ID = @SALE_EMP_ID/*销售人员*/,
                            SUM_DUE_AMOUNT = @SUM_DUE_AMOUNT/*应收总费用*/,   
                            CAN_PRESENT_AMOUNT = @CAN_PRESENT_AMOUNT/*可赠送金额*/,
                            PERSENT_AMOUNT = @PERSENT_AMOUNT/*赠送金额*/,
                            MODIFIER = @USER_ID/*最后更新人员*/,
                            LAST_UPDATED_DATE = SYSDATE/*最后更新时间*/,
                            IS_ENABLE = @IS_ENABLE/*是否可用*/,
                            UPDATE_CONTROL_ID = SYS_GUID()/*并发控制字段*/
                            WHERE 
                            1=1
                            AND SALE_ORDER_ACCE_ID = @SALE_ORDER_ACCE_ID/*精品销售单ID*/ 
                            AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID/*并发控制字段*/ ", dicParam, tran, Constant.DataField.SALE_EMP_ID,
             Constant.DataField.SUM_DUE_AMOUNT, Constant.DataField.CAN_PRESENT_AMOUNT, Constant.DataField.PERSENT_AMOUNT, Constant.DataField.USER_ID, Constant.DataField.IS_ENABLE, Constant.DataField.SALE_ORDER_ACCE_ID, Constant.DataField.UPDATE_CONTROL_ID);
            // Zero rows means the ID was not found or the control ID was stale, and both raise
            // ConcurrencyException.
            if (effect <= 0)
            {
                throw new ConcurrencyException();
            }
            return effect;
        }

        /// <summary>
        /// 30引入:精品销售单明细
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicParam">参数</param>
        /// <returns>更新记录条数</returns>
        public int AddSaleOrderAcceDetail(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Inserts one part line. The package fields (ACCE_CODE, ACCESSORY_PRICE,
            // ACCESSORY_QTY, AMOUNT_TOTAL) are repeated on every part line of a package, and
            // QueryAcceInfo groups on them. IS_ENABLE is fixed to '1' whatever the dictionary
            // holds. The SQL names SALE_QTY and LEAST_SALE_QTY separately, each bound from its own
            // key.
            int effect = SqlQueryParser.Update(@"INSERT INTO T_VE_BU_SALE_ORDER_ACCE_D
              (
              SALE_ORDER_ACCE_D_ID   ,/*精品销售单明细ID*/
              SALE_ORDER_ACCE_ID   ,/*精品销售单ID*/
              SALE_ORDER_ACCE_CODE   ,/*精品销售单号*/
              PART_NO   ,/*备件编码*/
              PART_NAME   ,/*备件名称*/
              PART_SOURCE   ,/*精品来源*/
              ADVICE_PRICE   ,/*建议销售价*/
              LOWEST_PRICE   ,/*最低销售价格*/
              DISCOUNT   ,/*折扣*/
              SALE_PRICE   ,/*销售价格*/
              SALE_QTY   ,/*销售数量*/
              SALE_DISCOUNT   ,/*销售折扣*/
              SALE_AMOUNT   ,/*销售金额*/
              OUT_QTY   ,/*出库数量*/
              IS_PRESENT   ,/*是否赠送*/
              IS_RECOMMEND   ,/*是否推荐*/
              IS_FIX   ,/*是否安装*/
              COST_AMOUNT   ,/*成本金额*/
              RETURN_QTY   ,/*退货数量*/
              LEAST_SALE_QTY   ,/*销售数量*/
              REMARK   ,/*备注*/
              DLR_ID   ,/*专营店ID*/
              CAR_BRAND_CODE   ,/*品牌编码*/
              CREATOR   ,/*创建人*/
              CREATED_DATE   ,/*创建时间*/
              MODIFIER   ,/*最后更新人员*/
              LAST_UPDATED_DATE   ,/*最后更新时间*/
              IS_ENABLE   ,/*是否可用*/
              ACCE_CODE   ,/*套餐编号*/
              ACCESSORY_PRICE   ,/*套餐单价*/
              ACCESSORY_QTY   ,/*套餐数*/
              AMOUNT_TOTAL   ,/*套餐总价*/
              UPDATE_CONTROL_ID   /*并发控制字段*/
              )
              VALUES
              (
              @SALE_ORDER_ACCE_D_ID,/*精品销售单明细ID*/
              @SALE_ORDER_ACCE_ID,/*精品销售单ID*/
              @SALE_ORDER_ACCE_CODE,/*精品销售单号*/
              @PART_NO,/*备件编码*/
              @PART_NAME,/*备件名称*/
              @PART_SOURCE,/*精品来源*/
              @ADVICE_PRICE,/*建议销售价*/
              @LOWEST_PRICE,/*最低销售价格*/
              @DISCOUNT,/*折扣*/
              @SALE_PRICE,/*销售价格*/
              @SALE_QTY,/*销售数量 必须是最小销售包装含量的整数倍*/
              @SALE_DISCOUNT,/*销售折扣*/
              @SALE_AMOUNT,/*销售金额*/
              @OUT_QTY,/*出库数量*/
              @IS_PRESENT,/*是否赠送*/
              @IS_RECOMMEND,/*是否推荐*/
              @IS_FIX,/*是否安装*/
              @COST_AMOUNT,/*成本金额*/
              @RETURN_QTY,/*退货数量*/
              @LEAST_SALE_QTY,/*销售数量  */
              @REMARK,/*备注*/
              @DLR_ID,/*专营店ID*/
              @CAR_BRAND_CODE,/*品牌编码*/
              @USER_ID,/*创建人*/
              SYSDATE,/*创建时间*/
              @USER_ID,/*最后更新人员*/
              SYSDATE,/*最后更新时间*/
              '1',/*是否可用*/
              @ACCE_CODE,/*套餐编号*/
              @ACCESSORY_PRICE   ,/*套餐单价*/
              @ACCESSORY_QTY   ,/*套餐数*/
              @AMOUNT_TOTAL   ,/*套餐总价*/
              SYS_GUID()/*并发控制字段*/
              )", dicParam, tran, Constant.DataField.SALE_ORDER_ACCE_D_ID, Constant.DataField.SALE_ORDER_ACCE_ID, Constant.DataField.SALE_ORDER_ACCE_CODE, Constant.DataField.PART_NO, Constant.DataField.PART_NAME, Constant.DataField.PART_SOURCE,
              Constant.DataField.ADVICE_PRICE, Constant.DataField.LOWEST_PRICE, Constant.DataField.DISCOUNT, Constant.DataField.SALE_PRICE, Constant.DataField.SALE_QTY, Constant.DataField.SALE_DISCOUNT, Constant.DataField.SALE_AMOUNT, Constant.DataField.OUT_QTY,
              Constant.DataField.IS_PRESENT, Constant.DataField.IS_RECOMMEND, Constant.DataField.IS_FIX, Constant.DataField.COST_AMOUNT, Constant.DataField.RETURN_QTY, Constant.DataField.LEAST_SALE_QTY, Constant.DataField.REMARK, Constant.DataField.DLR_ID,
              Constant.DataField.CAR_BRAND_CODE, Constant.DataField.ACCE_CODE, Constant.DataField.ACCESSORY_PRICE, Constant.DataField.ACCESSORY_QTY, Constant.DataField.AMOUNT_TOTAL, Constant.DataField.USER_ID);
            // A line that is not inserted fails the whole call, so the caller's transaction can
            // roll back the partly saved order.
            if (effect <= 0)
            {
                throw new ConcurrencyException();
            }
            return effect;
        }

        /// <summary>
        /// 销售精品单明细按精品单ID删除
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicParam">参数</param>
        /// <returns>更新记录条数</returns>
        public int DeleteSaleOrderAcceDetail(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Physically removes every detail line of one header, not just disabled ones. There is
            // no concurrency check, and zero rows is returned as 0 without throwing, so a header
            // with no details can pass through the same delete-and-reinsert path.
            int effect = SqlQueryParser.Update(@"DELETE T_VE_BU_SALE_ORDER_ACCE_D
              WHERE  
               SALE_ORDER_ACCE_ID = @SALE_ORDER_ACCE_ID/*精品销售单ID*/ ", dicParam, tran, Constant.DataField.SALE_ORDER_ACCE_ID);
            // The count is the number of detail lines removed, which may be any value from zero
            // upward.
            return effect;
        }

        /// <summary>
        /// 销售精品单按精品单ID删除
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicParam">参数</param>
        /// <returns>更新记录条数</returns>
        public int DeleteSaleOrderAcceMaster(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Deletes only the header row; detail and labour-hour rows carrying the same
            // SALE_ORDER_ACCE_ID are not touched by this statement and need their own calls within
            // the same transaction.
            int effect = SqlQueryParser.Update(@"DELETE T_VE_BU_SALE_ORDER_ACCE
              WHERE  
               SALE_ORDER_ACCE_ID = @SALE_ORDER_ACCE_ID/*精品销售单ID*/ ", dicParam, tran, Constant.DataField.SALE_ORDER_ACCE_ID);
            // A missing header returns 0 rather than raising ConcurrencyException.
            return effect;
        }

        /// <summary>
        /// 整车精品销售工时查询
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QuerySaleOrderAcceWI(IDictionary<string, string> dicParam)
        {
            // Returns the enabled labour-hour rows of one accessory order.
            SqlQueryParser builder = new SqlQueryParser();
            // SALE_WI_QTY is returned twice, null mapped to 0, so a caller editing SALE_WI_QTY in
            // the returned table still has the loaded value in SRC_SALE_WI_QTY.
            builder.Sql(@"SELECT
                         SALE_ORDER_ACCE_WI_ID, /*整车精品销售工时ID*/
                         SALE_ORDER_ACCE_ID, /*整车精品销售单ID*/
                         WI_CODE, /*工时编码*/
                         WI_NAME, /*工时名称*/
                         NVL(SALE_WI_QTY,0) as SALE_WI_QTY, /*销售工时*/
                         NVL(SALE_WI_QTY,0) as SRC_SALE_WI_QTY, /*原销售工时*/
                         ADAPT_CAR_TYPE_CODE, /*适用车型编码*/
                         CREATOR, /*创建人*/
                         CREATED_DATE, /*创建时间*/
                         MODIFIER, /*最后更新人员*/
                         LAST_UPDATED_DATE, /*最后更新时间*/
                         IS_ENABLE, /*是否可用*/
                         SDP_USER_ID, /*SDP用户ID*/
                         SDP_ORG_ID, /*SDP组织ID*/
                         UPDATE_CONTROL_ID /*并发控制字段*/
                          FROM T_VE_BU_SALE_ORDER_ACCE_WI
                         WHERE 1 = 1
                        ");
            // The labour-hour ID filter narrows within the header below; it does not replace the
            // header requirement.
            builder.Sql("SALE_ORDER_ACCE_WI_ID", "   AND SALE_ORDER_ACCE_WI_ID = @SALE_ORDER_ACCE_WI_ID /*整车精品销售工时ID*/");
            // A missing or empty header ID adds the always-false 1=0, so the call returns an empty
            // table with the column layout instead of every enabled labour-hour row.
            if (!dicParam.ContainsKey("SALE_ORDER_ACCE_ID") || string.IsNullOrEmpty(dicParam["SALE_ORDER_ACCE_ID"]))
            {
                builder.Sql("   AND 1=0  ");
            }
            else
            {
                // Reached only when the header ID is present and non-empty.
                builder.Sql("SALE_ORDER_ACCE_ID", "   AND SALE_ORDER_ACCE_ID = @SALE_ORDER_ACCE_ID /*整车精品销售单ID*/");
            }
            builder.Sql(@"   AND IS_ENABLE = '1' /*是否可用*/
                        ");
            return builder.Query(dicParam, null);
        }

        /// <summary>
        /// 添加精品销售工时
        /// </summary>
        /// <param name="tran">事务</param>
        /// <param name="dicParam">参数</param>
        /// <returns>更新记录条数</returns>
        public int AddSaleOrderAcceWI(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Inserts one labour-hour row enabled as '1' with a fresh control ID. DLR_ID and
            // CAR_BRAND_CODE are stored here, although QuerySaleOrderAcceWI does not return them,
            // and the created and updated dates are not part of the column list.
            int effect = SqlQueryParser.Update(@"INSERT INTO T_VE_BU_SALE_ORDER_ACCE_WI
                (SALE_ORDER_ACCE_WI_ID, /*整车精品销售工时ID*/
                 SALE_ORDER_ACCE_ID, /*整车精品销售单ID*/
                 WI_CODE, /*工时编码*/
                 WI_NAME, /*工时名称*/
                 SALE_WI_QTY, /*销售工时*/
                 ADAPT_CAR_TYPE_CODE, /*适用车型编码*/
                 DLR_ID,/*专营店ID*/
                 CAR_BRAND_CODE,/*车辆品牌*/
                 CREATOR, /*创建人*/
                 MODIFIER, /*最后更新人员*/
                 IS_ENABLE, /*是否可用*/
                 UPDATE_CONTROL_ID /*并发控制字段*/
                 )
              VALUES
                (
                @SALE_ORDER_ACCE_WI_ID, /*整车精品销售工时ID*/
                 @SALE_ORDER_ACCE_ID, /*整车精品销售单ID*/
                 @WI_CODE, /*工时编码*/
                 @WI_NAME, /*工时名称*/
                 @SALE_WI_QTY, /*销售工时*/
                 @ADAPT_CAR_TYPE_CODE, /*适用车型编码*/
                 @DLR_ID,/*专营店ID*/
                 @CAR_BRAND_CODE,/*车辆品牌*/
                 @USER_ID, /*创建人*/
                 @USER_ID, /*最后更新人员*/
                 '1', /*是否可用*/
                 SYS_GUID() /*并发控制字段*/
                 )", dicParam, tran,
              Constant.DataField.SALE_ORDER_ACCE_WI_ID, Constant.DataField.SALE_ORDER_ACCE_ID, Constant.DataField.WI_CODE, Constant.DataField.WI_NAME, Constant.DataField.SALE_WI_QTY, Constant.DataField.ADAPT_CAR_TYPE_CODE,
              Constant.DataField.DLR_ID, Constant.DataField.CAR_BRAND_CODE, Constant.DataField.USER_ID);
            // Zero inserted rows raises ConcurrencyException, matching the other inserts in this
            // class.
            if (effect <= 0)
            {
                throw new ConcurrencyException();
            }
            return effect;
        }
    }
}
