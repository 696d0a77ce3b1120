/*
 * Reads and writes VIP customer and VIP order data on an Oracle database. The queries find VIP
 * customers together with their vehicle users, brands, addresses and contacts, and also list
 * banks. The writes insert and update rows in the order header table T_VE_BU_VIP_ORDER and its
 * detail table T_VE_BU_VIP_ORDER_D. Each query builds its text with a SqlQueryParser: filter
 * fragments are tied to parameter names, and when CAR_BRAND_CODE_LIST is non-empty, an IN list
 * from QuoteCodeList is added. The writes share a token in UPDATE_CONTROL_ID: inserts seed it with
 * SYS_GUID(), updates match the caller's copy and replace it, and zero affected rows throws
 * ConcurrencyException.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Common;

namespace EVRILIO.DataAccess.Vehicle.Bill
{
    public partial class DBigCustOrder
    {
        /// <summary>
        /// 查询大客户信息
        /// </summary>
        public IDictionary<string, object> QueryBigCustPage(IDictionary<string, string> dicParam)
        {
            // The base query joins the VIP customer CI to its vehicle user CIF through relation
            // rows of type '01', where CR.RELATION_NO holds the VIP number and CR.DLR_CUST_NO
            // holds the user. The address join is an Oracle outer join (+), so a user with no
            // address row still appears, with ADDR null.
            SqlQueryParser sql = new SqlQueryParser();
            sql.Sql(@"  SELECT CB.CAR_BRAND_CN /*品牌名称*/,
                                 CI.CUST_NAME, /*大客户*/
                                 CIF.PHONE, /*用车人联系电话*/
                                 CA.ADDR, /*用车人地址*/
                                 CI.DLR_CUST_NO  /*专营店客户编码*/
                            FROM T_MDM_DLR_CUST_INFO     CI,
                                 T_MDM_DLR_CUST_RELATION CR,
                                 T_MDM_DLR_CUST_INFO     CIF,
                                 T_MDM_DLR_CUST_INTENT   CIN,
                                 T_MDM_CAR_BRAND         CB,
                                 T_MDM_DLR_CUST_ADDR     CA
                           WHERE CI.IS_VIP = '1'
                             AND CI.DLR_CUST_NO = CR.RELATION_NO
                             AND CR.RELATION_TYPE_CODE = '01'
                             AND CR.DLR_CUST_NO = CIF.DLR_CUST_NO
                             AND CI.DLR_CUST_NO = CIN.DLR_CUST_NO
                             AND CIF.DLR_CUST_NO = CA.DLR_CUST_NO(+)
                             AND CIN.CAR_BRAND_CODE = CB.CAR_BRAND_CODE
                        ");
            // Each two-argument fragment is keyed by the name of the parameter it binds, so the
            // filter reads its value from dicParam under that same key.
            sql.Sql("CAR_BRAND_CODE", "     AND CIN.CAR_BRAND_CODE = @CAR_BRAND_CODE /*品牌编码*/");
            sql.Sql("DLR_ID", "     AND CI.DLR_ID = @DLR_ID /*当前专营店ID：PV*/");
            // Name, phone and address go through Like rather than Sql, so these three filter by
            // pattern, while brand and dealer must match exactly.
            sql.Like("CUST_NAME", "     AND CI.CUST_NAME LIKE @CUST_NAME /*大客户*/");
            sql.Like("PHONE", "     AND CIF.PHONE LIKE @PHONE /*用车人联系电话*/");
            sql.Like("ADDR", "     AND CA.ADDR LIKE @ADDR /*用车人地址*/");
            // Both the key check and the IsNullOrEmpty check are needed: a missing key would make
            // the indexer throw, and an empty string would produce "IN ('')", which matches no
            // brand.
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
            {
                // The codes are spliced into the text instead of bound, because one bind value
                // cannot stand for a variable-length IN list. QuoteCodeList wraps each code in
                // quotes and doubles any inner quotes.
                sql.Sql("   AND CIN.CAR_BRAND_CODE IN (" + QuoteCodeList(dicParam["CAR_BRAND_CODE_LIST"].ToString()) + ") ");
            }

            // The newest VIP customers come first; this ordering also fixes the order of rows
            // across pages.
            sql.Sql(" ORDER BY CI.CREATED_DATE DESC ");

            // QueryPage receives dicParam both for the bind values and for the paging settings,
            // and it returns a dictionary rather than a DataTable.
            return sql.QueryPage(dicParam);
        }

        /// <summary>
        /// 校验客户是否在专营店范围内
        /// </summary>
        public DataTable CheckDlrBigCust(IDictionary<string, string> dicParam, DbTransaction tran)
        {
            // Looks for a customer CII whose name and phone both equal those of customer CI, where
            // CI and CI's intent row are enabled. It returns CII's customer number and one of
            // CII's intent numbers, so an empty table means no such match.
            SqlQueryParser sql = new SqlQueryParser();
            sql.Sql(@"    SELECT CII.DLR_CUST_NO, CINN.INTENT_CUST_NO
                               FROM T_MDM_DLR_CUST_INFO   CI,
                                    T_MDM_DLR_CUST_INTENT CIN,
                                    T_MDM_DLR_CUST_INFO   CII,
                                    T_MDM_DLR_CUST_INTENT CINN
                              WHERE CI.DLR_CUST_NO = CIN.DLR_CUST_NO
                                AND CI.IS_ENABLE = '1'
                                AND CIN.IS_ENABLE = '1'
                                AND CII.CUST_NAME = CI.CUST_NAME
                                AND CII.DLR_CUST_NO = CINN.DLR_CUST_NO
                                AND CII.PHONE = CI.PHONE
                                AND ROWNUM < 2
                        ");
            // DLR_CUST_NO picks the source customer CI, while DLR_ID restricts the matched
            // customer CII to the current dealer. Together they test whether the same person is on
            // file at that dealer.
            sql.Sql("DLR_CUST_NO", "     AND CI.DLR_CUST_NO = @DLR_CUST_NO /*客户编码*/");
            sql.Sql("DLR_ID", "     AND CII.DLR_ID = @DLR_ID /*当前专营店ID*/");
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
            {
                // The brand list restricts the source customer's intent brand (CIN), not the
                // intent of the matched customer (CINN).
                sql.Sql("   AND CIN.CAR_BRAND_CODE IN (" + QuoteCodeList(dicParam["CAR_BRAND_CODE_LIST"].ToString()) + ") ");
            }

            return sql.Query(dicParam, tran);
        }

        /// <summary>
        /// 校验客户是否大客户
        /// </summary>
        public DataTable CheckBigCust(IDictionary<string, string> dicParam, DbTransaction tran)
        {
            // Uses the same joins as QueryBigCustPage, but name and phone are compared with "=",
            // the whole result is returned without paging, and the query runs inside the caller's
            // transaction. A non-empty result means a VIP customer with exactly that name and user
            // phone exists.
            SqlQueryParser sql = new SqlQueryParser();
            sql.Sql(@"  SELECT CB.CAR_BRAND_CN /*品牌名称*/,
                                 CI.CUST_NAME, /*大客户*/
                                 CIF.PHONE, /*用车人联系电话*/
                                 CA.ADDR, /*用车人地址*/
                                 CI.DLR_CUST_NO  /*专营店客户编码*/
                            FROM T_MDM_DLR_CUST_INFO     CI,
                                 T_MDM_DLR_CUST_RELATION CR,
                                 T_MDM_DLR_CUST_INFO     CIF,
                                 T_MDM_DLR_CUST_INTENT   CIN,
                                 T_MDM_CAR_BRAND         CB,
                                 T_MDM_DLR_CUST_ADDR     CA
                           WHERE CI.IS_VIP = '1'
                             AND CI.DLR_CUST_NO = CR.RELATION_NO
                             AND CR.RELATION_TYPE_CODE = '01'
                             AND CR.DLR_CUST_NO = CIF.DLR_CUST_NO
                             AND CI.DLR_CUST_NO = CIN.DLR_CUST_NO
                             AND CIF.DLR_CUST_NO = CA.DLR_CUST_NO(+)
                             AND CIN.CAR_BRAND_CODE = CB.CAR_BRAND_CODE
                        ");
            sql.Sql("CAR_BRAND_CODE", "     AND CIN.CAR_BRAND_CODE = @CAR_BRAND_CODE /*品牌编码*/");
            sql.Sql("DLR_ID", "     AND CI.DLR_ID = @DLR_ID /*当前专营店ID：PV*/");
            sql.Sql("CUST_NAME", "     AND CI.CUST_NAME = @CUST_NAME /*大客户*/");
            sql.Sql("PHONE", "     AND CIF.PHONE = @PHONE /*用车人联系电话*/");
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
            {
                sql.Sql("   AND CIN.CAR_BRAND_CODE IN (" + QuoteCodeList(dicParam["CAR_BRAND_CODE_LIST"].ToString()) + ") ");
            }

            sql.Sql(" ORDER BY CI.CREATED_DATE DESC ");

            // Rows come back newest first, so a caller reading only the first row sees the most
            // recently created match.
            return sql.Query(dicParam, tran);
        }

        /// <summary>
        /// 查询大客户明细
        /// </summary>
        public DataTable QueryBigCustDetail(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Brings together one VIP customer with its vehicle user (relation '01'), its contact
            // person (relation '02', pre-filtered in an inline view), company principal data,
            // telephone rows and two addresses. CA is the user's address and CA1 is the VIP
            // customer's own address. VIP_TYPE_CODE_NAME is resolved through F_DB_GETLOOKVALUE
            // with lookup type VE0013.
            SqlQueryParser sql = new SqlQueryParser();
            sql.Sql(@"  SELECT CB.CAR_BRAND_CN, /*品牌名称*/
       CI.CUST_NAME, /*大客户*/
       CIN.INTENT_CUST_NO, /*意向客户编码*/
       CIN.VIP_TYPE_CODE,
       CB.CAR_BRAND_CODE,
       CIF.DLR_CUST_NO DLR_CUST_NO_USE, /*用车客户编码*/
       CIR.DLR_CUST_NO DLR_CUST_NO_RE, /*联系客户编码*/
       F_DB_GETLOOKVALUE('VE0013', CIN.VIP_TYPE_CODE, '') VIP_TYPE_CODE_NAME, /*大客户类型*/
       CIF.CUST_NAME CUST_NAME_USE, /*用车人姓名*/
       CIF.PHONE, /*用车人联系电话*/
       CA.ADDR_PROVINCE ADDR_PROVINCE_USE,
       CA.ADDR_CITY ADDR_CITY_USE,
       CA.ADDR_COUNTY ADDR_COUNTY_USE,
       CA.ADDR_STREET ADDR_STREET_USE,
       CA.ADDR ADDR_USE /*用车人地址*/,
       CC.PRINCIPAL_NAME, /*负责人*/
       CC.PRINCIPAL_PHONE, /*负责人电话*/
       CC.PRINCIPAL_DEPT, /*负责人部门*/
       -- CT.*,
       CA1.ADDR_PROVINCE,
       CA1.ADDR_CITY,
       CA1.ADDR_COUNTY,
       CA1.ADDR_STREET,
       CA1.ADDR, /*客户地址*/
       CIR.CUST_NAME CUST_NAME_RE, /*联系人姓名*/
       CIR.PHONE PHONE_RE, /*联系人电话*/
       CI.DLR_CUST_NO
  FROM T_MDM_DLR_CUST_INFO CI, /*大客户*/
       T_MDM_DLR_CUST_RELATION CR,
       T_MDM_DLR_CUST_INFO CIF, /*用车人*/
       (SELECT *
          FROM T_MDM_DLR_CUST_RELATION CRR
         WHERE CRR.RELATION_TYPE_CODE = '02') CRR,
       T_MDM_DLR_CUST_INFO CIR, /*联系人*/
       T_MDM_DLR_CUST_INTENT CIN,
       T_MDM_CAR_BRAND CB,
       T_MDM_DLR_CUST_ADDR CA,
       T_MDM_DLR_CUST_ADDR CA1,
       T_MDM_DLR_CUST_COMP CC,
       T_MDM_DLR_CUST_TEL CT
 WHERE CI.IS_VIP = '1'
   AND CI.DLR_CUST_NO = CR.RELATION_NO
   AND CR.RELATION_TYPE_CODE = '01'
   AND CI.DLR_CUST_NO = CC.DLR_CUST_NO(+)
   AND CI.DLR_CUST_NO = CT.DLR_CUST_NO(+)
   AND CI.DLR_CUST_NO = CRR.RELATION_NO(+)
   AND CRR.DLR_CUST_NO = CIR.DLR_CUST_NO(+)
   AND CR.DLR_CUST_NO = CIF.DLR_CUST_NO
   AND CI.DLR_CUST_NO = CIN.DLR_CUST_NO
   AND CIF.DLR_CUST_NO = CA.DLR_CUST_NO(+)
   AND CI.DLR_CUST_NO = CA1.DLR_CUST_NO(+)
   AND CIN.CAR_BRAND_CODE = CB.CAR_BRAND_CODE
                        ");
            // Without DLR_CUST_NO, no customer filter is appended, and every VIP customer with its
            // joins is returned.
            sql.Sql("DLR_CUST_NO", "     AND CI.DLR_CUST_NO = @DLR_CUST_NO");

            return sql.Query(dicParam, tran);
        }

        /// <summary>
        /// 查询银行
        /// </summary>
        public DataTable QueryBank(IDictionary<string, string> dicParam)
        {
            // The "1 = 1" condition lets the fragment below begin with AND, whether or not more
            // filters are added. DISTINCT keeps each bank ID and name pair once.
            SqlQueryParser sql = new SqlQueryParser();
            sql.Sql(@"  SELECT DISTINCT BANK_ID, BANK_NAME FROM T_MDM_BANK WHERE 1 = 1
                        ");
            sql.Sql(@"      AND IS_ENABLE = '1'
                        ");

            // No placeholder here reads dicParam, and no transaction is passed, so the query runs
            // outside any caller transaction.
            return sql.Query(dicParam);
        }

        /// <summary>
        /// 添加大客户订单
        /// </summary>
        public void AddBigCustOrder(IDictionary<string, string> dicParam, DbTransaction tran)
        {
            // Writes one order header. The status literal 'A', SYSDATE, IS_ENABLE 1 and the
            // SYS_GUID() token are set in SQL, so they do not come from dicParam. The names after
            // tran list the keys bound from dicParam; USER_ID appears once but fills both CREATOR
            // and MODIFIER. EXPECT_DELIVERY_DATE must be a string in year-month-day form, or
            // TO_DATE fails.
            int iAffect = SqlQueryParser.Update(@"INSERT INTO  T_VE_BU_VIP_ORDER A 	/*大客户订单主表*/
                (
	                 A.VIP_ORDER_ID,
	                 A.DELIVERY_DIVISION,
	                 A.BUY_FOR,
	                 A.BUY_TYPE,
	                 A.PAY_TYPE,
	                 A.CBANK_ID,
	                 A.MORTGAGE_FEE,
	                 A.MORTGAGE_TIMES,
	                 A.EXPECT_DELIVERY_DATE,
	                 A.PRICE,
	                 A.TOTAL_AMOUNT,
	                 A.TAX_RATE,
	                 A.OTHER_ITEM_1,
	                 A.OTHER_SUM_1,
	                 A.OTHER_ITEM_2,
	                 A.OTHER_SUM_2,
	                 A.TRAVAL_FEE,
                     A.VIP_ORDER_STATUS,
                     A.ORDER_EMP_ID,
                     A.FEAT_EMP_ID,
	                 A.CREATOR,
	                 A.CREATED_DATE,
	                 A.MODIFIER,
	                 A.LAST_UPDATED_DATE,
	                 A.IS_ENABLE,
	                 A.UPDATE_CONTROL_ID
                )
                VALUES
                (
	                @VIP_ORDER_ID,	/*VIP_ORDER_ID:大客户订单ID*/
	                @DELIVERY_DIVISION,	/*DELIVERY_DIVISION:发车区分  发车区分:VE0214*/
	                @BUY_FOR,	/*BUY_FOR:订单用途  订单用途:VE0216*/
	                @BUY_TYPE,	/*BUY_TYPE:购车类型  购车类型:VE0215*/
	                @PAY_TYPE,	/*PAY_TYPE:付款方式  付款方式:VE0117*/
	                @CBANK_ID,	/*CBANK_ID:贷款银行ID*/
	                @MORTGAGE_FEE,	/*MORTGAGE_FEE:按揭款*/
	                @MORTGAGE_TIMES,	/*MORTGAGE_TIMES:按揭期数*/
	                TO_DATE(@EXPECT_DELIVERY_DATE,'YYYY-MM-DD'),	/*EXPECT_DELIVERY_DATE:希望交车日期*/
	                @PRICE,	/*PRICE:价格*/
	                @TOTAL_AMOUNT,	/*TOTAL_AMOUNT:总金额*/
	                @TAX_RATE,	/*TAX_RATE:购置费率*/
	                @OTHER_ITEM_1,	/*OTHER_ITEM_1:其他项目一*/
	                @OTHER_SUM_1,	/*OTHER_SUM_1:其他项目金额一*/
	                @OTHER_ITEM_2,	/*OTHER_ITEM_2:其他项目二*/
	                @OTHER_SUM_2,	/*OTHER_SUM_2:其他项目金额二*/
	                @TRAVAL_FEE,	/*TRAVAL_FEE:运输费用*/
                    'A',
                    @ORDER_EMP_ID,	/*ORDER_EMP_ID:下单业代*/
                    @FEAT_EMP_ID,	/*FEAT_EMP_ID:业绩业代*/
	                @USER_ID,	/*CREATOR:创建人*/
	                SYSDATE,	/*CREATED_DATE:创建时间*/
	                @USER_ID,	/*MODIFIER:最后更新人员*/
	                SYSDATE,	/*LAST_UPDATED_DATE:最后更新时间*/
	                1,	/*IS_ENABLE:是否可用*/
	                SYS_GUID()	/*UPDATE_CONTROL_ID:并发控制字段*/
                )
                ", dicParam, tran,
                "VIP_ORDER_ID",
                "DELIVERY_DIVISION",
                "BUY_FOR",
                "BUY_TYPE",
                "PAY_TYPE",
                "CBANK_ID",
                "MORTGAGE_FEE",
                "MORTGAGE_TIMES",
                "EXPECT_DELIVERY_DATE",
                "PRICE",
                "TOTAL_AMOUNT",
                "TAX_RATE",
                "OTHER_ITEM_1",
                "OTHER_SUM_1",
                "OTHER_ITEM_2",
                "OTHER_SUM_2",
                "TRAVAL_FEE",
                "ORDER_EMP_ID",
                "FEAT_EMP_ID",
                "USER_ID"
                );

            // For a single-row INSERT ... VALUES, zero affected rows is reported as a
            // ConcurrencyException, the same as for the update methods.
            if (0 == iAffect)
            {
                throw new ConcurrencyException();
            }
        }

        /// <summary>
        /// 添加大客户订单明细
        /// </summary>
        public void AddBigCustOrderD(IDictionary<string, string> dicParam, DbTransaction tran)
        {
            // Writes one detail row. Its VIP_ORDER_ID ties it to a header written by
            // AddBigCustOrder. Passing the same tran to both methods lets a caller commit or roll
            // back the header and its details together. VIP_ORDER_STATUS starts at 'A', as on the
            // header.
            int iAffect = SqlQueryParser.Update(@"INSERT INTO  T_VE_BU_VIP_ORDER_D A 	/*大客户订单明细表*/
            (
	             A.VIP_ORDER_D_ID,
	             A.VIP_ORDER_ID,
	             A.PUR_ORDER_D_ID,
	             A.SALE_ORDER_D_ID,
	             A.ASSIGN_NO,
	             A.DELIVERY_QTY,
	             A.CAR_BRAND_CODE,
                 A.VIP_ORDER_STATUS,
                 A.VIP_ORDER_D_CODE,
	             A.CREATOR,
	             A.CREATED_DATE,
	             A.MODIFIER,
	             A.LAST_UPDATED_DATE,
	             A.IS_ENABLE,
	             A.UPDATE_CONTROL_ID
            )
            VALUES
            (
	            @VIP_ORDER_D_ID,	/*VIP_ORDER_D_ID:大客户订单明细ID*/
	            @VIP_ORDER_ID,	/*VIP_ORDER_ID:大客户订单ID*/
	            @PUR_ORDER_D_ID,	/*PUR_ORDER_D_ID:整车采购单明细ID*/
	            @SALE_ORDER_D_ID,	/*SALE_ORDER_D_ID:销售子单ID*/
	            @ASSIGN_NO,	/*ASSIGN_NO:车辆分配号*/
	            @DELIVERY_QTY,	/*DELIVERY_QTY:交车数  交货数量*/
	            @CAR_BRAND_CODE,	/*CAR_BRAND_CODE:车辆品牌编码*/
                'A',
                @VIP_ORDER_D_CODE,
	            @USER_ID,	/*CREATOR:创建人*/
	            SYSDATE,	/*CREATED_DATE:创建时间*/
	            @USER_ID,	/*MODIFIER:最后更新人员*/
	            SYSDATE,	/*LAST_UPDATED_DATE:最后更新时间*/
	            1,	/*IS_ENABLE:是否可用*/
	            SYS_GUID()	/*UPDATE_CONTROL_ID:并发控制字段*/
            )
            ", dicParam, tran,
                "VIP_ORDER_D_ID",
                "VIP_ORDER_ID",
                "PUR_ORDER_D_ID",
                "SALE_ORDER_D_ID",
                "ASSIGN_NO",
                "DELIVERY_QTY",
                "CAR_BRAND_CODE",
                "VIP_ORDER_D_CODE",
                "USER_ID"
                );

            // A zero row count surfaces as ConcurrencyException, so a caller handling failure
            // treats this insert the same way as a lost update.
            if (0 == iAffect)
            {
                throw new ConcurrencyException();
            }
        }

        /// <summary>
        /// 更新大客户订单
        /// </summary>
        public IDictionary<string, object> UpdateBigCustOrder(IDictionary<string, object> dicParam, DbTransaction tran)
        {
            // The match is on UPDATE_CONTROL_ID alone, and the same statement replaces it with a
            // new SYS_GUID(). For example, two users load the same token; the first update
            // succeeds and changes the token; the second update matches nothing and throws.
            // VIP_ORDER_STATUS, ORDER_EMP_ID, FEAT_EMP_ID, CREATOR and CREATED_DATE are not in the
            // SET list, so they keep their insert values.
            int iAffect = SqlQueryParser.Update(@"UPDATE  T_VE_BU_VIP_ORDER A 	/*大客户订单主表*/
                SET  A.VIP_ORDER_ID=@VIP_ORDER_ID,	/*大客户订单ID*/
                 A.DELIVERY_DIVISION=@DELIVERY_DIVISION,	/*发车区分  发车区分:VE0214*/
                 A.BUY_FOR=@BUY_FOR,	/*订单用途  订单用途:VE0216*/
                 A.BUY_TYPE=@BUY_TYPE,	/*购车类型  购车类型:VE0215*/
                 A.PAY_TYPE=@PAY_TYPE,	/*付款方式  付款方式:VE0117*/
                 A.CBANK_ID=@CBANK_ID,	/*贷款银行ID*/
                 A.MORTGAGE_FEE=@MORTGAGE_FEE,	/*按揭款*/
                 A.MORTGAGE_TIMES=@MORTGAGE_TIMES,	/*按揭期数*/
                 A.EXPECT_DELIVERY_DATE=@EXPECT_DELIVERY_DATE,	/*希望交车日期*/
                 A.PRICE=@PRICE,	/*价格*/
                 A.TOTAL_AMOUNT=@TOTAL_AMOUNT,	/*总金额*/
                 A.TAX_RATE=@TAX_RATE,	/*购置费率*/
                 A.OTHER_ITEM_1=@OTHER_ITEM_1,	/*其他项目一*/
                 A.OTHER_SUM_1=@OTHER_SUM_1,	/*其他项目金额一*/
                 A.OTHER_ITEM_2=@OTHER_ITEM_2,	/*其他项目二*/
                 A.OTHER_SUM_2=@OTHER_SUM_2,	/*其他项目金额二*/
                 A.TRAVAL_FEE=@TRAVAL_FEE,	/*运输费用*/
                 A.MODIFIER=@USER_ID,	/*最后更新人员*/
                 A.LAST_UPDATED_DATE=SYSDATE,	/*最后更新时间*/
                 A.IS_ENABLE=@IS_ENABLE,	/*是否可用*/
                 A.UPDATE_CONTROL_ID=SYS_GUID()	/*并发控制字段*/
                WHERE  A.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID	
                ", dicParam, tran,
                "UPDATE_CONTROL_ID",
                "VIP_ORDER_ID",
                "DELIVERY_DIVISION",
                "BUY_FOR",
                "BUY_TYPE",
                "PAY_TYPE",
                "CBANK_ID",
                "MORTGAGE_FEE",
                "MORTGAGE_TIMES",
                "EXPECT_DELIVERY_DATE",
                "PRICE",
                "TOTAL_AMOUNT",
                "TAX_RATE",
                "OTHER_ITEM_1",
                "OTHER_SUM_1",
                "OTHER_ITEM_2",
                "OTHER_SUM_2",
                "TRAVAL_FEE",
                "USER_ID",
                "IS_ENABLE"
                );

            // Zero rows means the caller's token no longer matches any header row, because another
            // write replaced it. The exception lets the caller roll back the transaction.
            if (0 == iAffect)
            {
                throw new ConcurrencyException();
            }
            // Success is returned only after exactly the token-matched rows were changed. A caller
            // that goes on to update the order must use the new token, which it does not get back
            // from here.
            return ExecutionResult.Success();
        }

        /// <summary>
        /// 更新大客户订单明细
        /// </summary>
        public IDictionary<string, object> UpdateBigCustOrderD(IDictionary<string, object> dicParam, DbTransaction tran)
        {
            // Follows the same token rule as the header update, but against the detail table. A
            // detail row and its header each carry their own token, so a caller needs both tokens
            // to update both rows.
            int iAffect = SqlQueryParser.Update(@"UPDATE  T_VE_BU_VIP_ORDER_D A 	/*大客户订单明细表*/
                SET  A.VIP_ORDER_D_ID=@VIP_ORDER_D_ID,	/*大客户订单明细ID*/
                 A.VIP_ORDER_ID=@VIP_ORDER_ID,	/*大客户订单ID*/
                 A.PUR_ORDER_D_ID=@PUR_ORDER_D_ID,	/*整车采购单明细ID*/
                 A.SALE_ORDER_D_ID=@SALE_ORDER_D_ID,	/*销售子单ID*/
                 A.ASSIGN_NO=@ASSIGN_NO,	/*车辆分配号*/
                 A.DELIVERY_QTY=@DELIVERY_QTY,	/*交车数  交货数量*/
                 A.CAR_BRAND_CODE=@CAR_BRAND_CODE,	/*车辆品牌编码*/
                 A.MODIFIER=@USER_ID,	/*最后更新人员*/
                 A.LAST_UPDATED_DATE=SYSDATE,	/*最后更新时间*/
                 A.IS_ENABLE=@IS_ENABLE,	/*是否可用*/
                 A.UPDATE_CONTROL_ID=SYS_GUID()	/*并发控制字段*/
                WHERE  A.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID	
                ", dicParam, tran,
                "UPDATE_CONTROL_ID",
                "VIP_ORDER_D_ID",
                "VIP_ORDER_ID",
                "PUR_ORDER_D_ID",
                "SALE_ORDER_D_ID",
                "ASSIGN_NO",
                "DELIVERY_QTY",
                "CAR_BRAND_CODE",
                "USER_ID",
                "IS_ENABLE"
                );

            // Zero rows means the detail row's token was already replaced by another write, or
            // that no detail row ever had it.
            if (0 == iAffect)
            {
                throw new ConcurrencyException();
            }
            return ExecutionResult.Success();
        }

        /// <summary>
        /// 将品牌编码列表转为安全的带引号列表
        /// </summary>
        private static string QuoteCodeList(string codeList)
        {
            List<string> items = new List<string>();
            // Splits only on commas. For example, "A01, 'B02',C'3" gives "A01", " 'B02'" and
            // "C'3", which become 'A01', 'B02' and 'C''3', joined as "'A01','B02','C''3'". An
            // empty segment, as in "A01,,B02", becomes the literal ''.
            foreach (string item in codeList.Split(','))
            {
                string code = item.Trim();
                // The length check keeps a lone "'" from being treated as both its opening and its
                // closing quote. That input stays as it is, becomes "''" after doubling, and is
                // emitted as "''''".
                if (code.Length >= 2 && code.StartsWith("'") && code.EndsWith("'"))
                {
                    // Removing a pair of quotes the caller supplied stops already-quoted codes
                    // from being quoted twice. Any quotes left inside the code are then doubled by
                    // the next line.
                    code = code.Substring(1, code.Length - 2);
                }
                items.Add("'" + code.Replace("'", "''") + "'");
            }
            return string.Join(",", items.ToArray());
        }
    }
}
