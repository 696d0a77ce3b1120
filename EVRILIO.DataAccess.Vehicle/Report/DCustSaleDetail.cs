/*
 * Queries vehicle sale order lines for a report, plus two lookups that go with it.
 * QueryCustSaleDetail joins each order line to its header, dealer, product, customer, owner,
 * invoice, return and insurance rows. It then appends optional filters from dicData and, when TYPE
 * is set, a report-mode fragment that closes the inner subquery; IS_PAGE decides between paged and
 * full execution. QueryColorAndInColorByCarConfig lists colors and interiors for one small car
 * type. GetOrderSatusAll returns the VE0020 lookup that the report also uses to name order states.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EVRILIO.Tools;
using System.Data;
using EVRILIO.DataAccess.Common;

namespace EVRILIO.DataAccess.Vehicle.Report
{
    public class DCustSaleDetail
    {
        /// <summary>
        /// Builds the statement in three layers: a fixed SELECT that numbers the rows of subquery A
        /// as XUHAO, filters appended after WHERE 1 = 1 for non-empty dicData keys, and a TYPE
        /// fragment that ends A. dicData must hold IS_PAGE. It is also the dictionary passed on to
        /// QueryPage or Query, and it is changed here when TYPE fills in STARTTIME and ENDTIME.
        /// </summary>
        public IDictionary<string, object> QueryCustSaleDetail(IDictionary<string, string> dicData)
        {
            SqlQueryParser sqlPar = new SqlQueryParser();
            // ABNORMAL_TYPE null or 0 names the state from lookup VE0020; 1 or 2 puts 退订- or 销退-
            // before the VE0033 return-state lookup, with 未知状态 when that is null. Addresses join
            // only type 01 for class 0 customers and 11 for class 1. The plate number and licence
            // date fall back to the agent row, which counts only with AGENT_DUE_AMOUNT > 0 and at
            // least one detail row. IS_INSURE depends on Oracle reading '' as NULL, so a line
            // without an insurance row gets 否. Delivery dates are the latest enabled delivery
            // order per line, as 'YYYY-MM-DD HH24:MI' text that sorts in time order.
            sqlPar.Sql(@"SELECT ROWNUM XUHAO, /*序号*/ A.*
                              FROM (SELECT DECODE(NVL(D.ABNORMAL_TYPE, 0),
                                                  '0',
                                                  F_DB_GETLOOKVALUE('VE0020', D.SALE_ORDER_STATE, ''),
                                                  '1',
                                                  '退订-' ||
                                                  NVL(F_DB_GETLOOKVALUE('VE0033', RE1.RETURN_STATE, ''),
                                                      '未知状态'),
                                                  '2',
                                                  '销退-' ||
                                                  NVL(F_DB_GETLOOKVALUE('VE0033', RE1.RETURN_STATE, ''),
                                                      '未知状态')) AS SALE_ORDER_STATE_NAME, /*单据状态*/
                                           M.SALE_ORDER_CODE, /*订单编号*/
                                           D.SALE_CONTRACT_CODE, /*合同编码*/
                                           EMP.EMP_NAME, /*销售顾问*/
                                           EMP.EMP_ID, /**/
                                           DECODE(CU.CUST_CLASS_CODE, '0', '个人', '公司') CUST_PROPERTY, /*购车人性质*/
                                           CU.CUST_NAME /*购车人客户名称*/,
                                           CU.PHONE, /*购车人电话*/
                                           ADDR_CU.ADDR_PROVINCE || ADDR_CU.ADDR_CITY ||
                                           ADDR_CU.ADDR_COUNTY || ADDR_CU.ADDR_STREET ADDRESSBUY, /*购车人地址*/
                                           ADDR_CU.ADDR_ZIP ZIPBUY, /*购车人邮编*/
                                           F_DB_GETLOOKVALUE('VE0026', M.SALE_TYPE_ID, '') SALE_TYPE,
                                           VE.CAR_SERIES_NAME, /*车系中文名*/
                                           VE.CAR_SERIES_CODE, /*车系*/
                                           VE.BASE_SERIES_NAME, /*基准车系中文名*/
                                           VE.BASE_SERIES_CODE, /*基准车系*/
                                           CG.CAR_CONFIG_CN AS SMALL_CAR_TYPE_CN, /*车型名称*/
                                           VE.SMALL_CAR_TYPE_CODE, /*车型编号*/
                                           VE.CAR_CONFIG_CODE, /*18位码*/
                                           VE.CAR_COLOR_NAME, /*车身颜色*/
                                           VE.CAR_INCOLOR_NAME, /*内饰颜色*/
                                           D.VIN, /*VIN码*/
                                           VC.ENGINE_NO, /*发动机号*/
                                           VC.QUALIFIED_CERT_NO, /*合格证号*/
                                           NVL(VC.CAR_LICENSE_NO,
                                               to_char(AG.CAR_FIRST_NO || AG.CAR_LICENSE)) AS CAR_LICENSE_NO, /*车牌号(全)*/
                                           NVL(VC.LICENSE_DATE, AG.CAR_LICENSE_DATE) AS LICENSE_DATE, /*上牌日期*/
                                           F_DB_GETLOOKVALUE('VE0117', m.BUY_TYPE_ID, '') BUY_TYPE_NAME,
                                           M.BUY_USER_ID, /*购车用途ID*/
                                           F_DB_GETLOOKVALUE('VE0216', M.BUY_USER_ID, '') BUY_USER_NAME,
                                           M.SALE_CHANNELS_ID, /*销售渠道*/
                                           F_DB_GETLOOKVALUE('VE0112', M.SALE_CHANNELS_ID, '') SALE_CHANNELS_NAME,
                                           F_DB_GETLOOKVALUE('VE0061', CA.CUSTOMER_SOURCE, '') AS CUSTOMER_SOURCE_NAME,
                                           M.SALE_MODE_ID, /*销售模式*/
                                           F_DB_GETLOOKVALUE('VE0018', M.SALE_MODE_ID, '') SALE_MODLE_NAME,
                                           DECODE(INS.INSURE_SALE_ORDER_ID, '', '否', '是') AS IS_INSURE,
                                           TO_CHAR(M.SALE_ORDER_DATE, 'YYYY-MM-DD HH24:MI') AS CREATED_DATE, /*建立日期*/
                                           D.FIRST_GATHERING_DATE,
                                           TO_CHAR(CA.CREATED_DATE, 'YYYY-MM-DD HH24:MI') AS YX_CREATED_DATE, /*意向客户创建日期*/
                                           TO_CHAR(M.SALE_CONTRACT_DATE, 'YYYY-MM-DD HH24:MI') AS HT_DATE, /*合同日期*/
                                           TO_CHAR(D.ASSIGN_DATE, 'YYYY-MM-DD HH24:MI') AS ASSIGN_DATE, /*配车日期*/
                                           PUR.INVOICE_DATE, /*开票日期*/
                                           (SELECT TO_CHAR(MAX(PRE_DELIVERY_DATE), 'YYYY-MM-DD HH24:MI')
                                              FROM T_VE_BU_DELIVERY_ORDER
                                             WHERE 1 = 1 /* AND HOPE_TYPE = '0'*/
                                               AND IS_ENABLE = '1'
                                               AND SALE_ORDER_D_ID = D.SALE_ORDER_D_ID) PRE_DELIVERY_DATE, /*预交车日期*/
                                           (SELECT TO_CHAR(MAX(DELIVERY_DATE), 'YYYY-MM-DD HH24:MI')
                                              FROM T_VE_BU_DELIVERY_ORDER
                                             WHERE 1 = 1 /*HOPE_TYPE = '1'*/
                                               AND IS_ENABLE = '1'
                                               AND SALE_ORDER_D_ID = D.SALE_ORDER_D_ID) DELIVERY_DATE, /*交车日期*/
                                           TO_CHAR(RE1.APPLY_DATE, 'YYYY-MM-DD HH24:MI:SS') AS TD_CREATED_DATE, /*销退日期*/
                                           TO_CHAR(D.LAST_UPDATED_DATE, 'YYYY-MM-DD HH24:MI') LAST_UPDATED_DATE, /*修改日期*/
                                           D.ADVICE_PRICE, /*建议销售价,销售指导价*/
                                           D.FACT_PRICE, /*实际销售价*/
                                           EMP.EMP_CODE,
                                           M.BUY_CUST_ID, /*购车人类型 */
                                           F_DB_GETLOOKVALUE('DB0006', CU.CUST_CLASS_CODE, '') AS CUST_CLASS_CODE, /*客户类型*/
                                           CAR_OWNER.CUST_NAME AS CUST_NAME2, /*车主姓名*/
                                           CAR_OWNER.CRED_NO CRED_NO, /*证件号 个人证件号或者公司组织机构代码*/
                                           CAR_OWNER.PHONE OWNER_PHONE, /*车主电话*/
                                           ADDR_COWNER.ADDR_ZIP ZIPOWNER, /*车主邮编*/
                                           ADDR_COWNER.ADDR_PROVINCE || ADDR_COWNER.ADDR_CITY ||
                                           ADDR_COWNER.ADDR_COUNTY || ADDR_COWNER.ADDR_STREET OWNER_ADDR /*车主地址*/
                        FROM T_VE_BU_SALE_ORDER M
                        INNER JOIN T_VE_BU_SALE_ORDER_D D ON M.SALE_ORDER_ID = D.SALE_ORDER_ID
                        INNER JOIN T_MDM_ORG_DLR DLR ON M.DLR_ID = DLR.DLR_ID
                        LEFT JOIN V_VE_PRODUCE VE ON D.CAR_CONFIG_ID = VE.CAR_CONFIG_ID
                                                AND D.CAR_COLOR_ID = VE.CAR_COLOR_ID
                                                AND D.CAR_INCOLOR_ID = VE.CAR_INCOLOR_ID 
                                                AND DLR.PARENT_DLR_ID = VE.DLR_ID
                        LEFT JOIN T_MDM_VE_CAR_CONFIG CG  ON CG.CAR_CONFIG_ID=VE.CAR_CONFIG_ID
                        LEFT JOIN T_MDM_DLR_CAR VC ON D.VIN = VC.VIN
                        LEFT JOIN T_VE_BU_SALE_ORDER_AGENT AG 
                                  ON AG.SALE_ORDER_D_ID = D.SALE_ORDER_D_ID  
                                  AND AG.AGENT_DUE_AMOUNT>0
                                  AND EXISTS (SELECT 1 FROM T_VE_BU_SALE_ORDER_AGENT_D AGD WHERE AGD.SALE_ORDER_AGENT_ID=AG.SALE_ORDER_AGENT_ID)
                        LEFT  JOIN T_FI_BU_CAR_SALE_INVOICE PUR ON PUR.SUB_SALE_ORDER_CODE = D.SUB_SALE_ORDER_CODE AND PUR.INVOICE_STATE ='1'
                        LEFT  JOIN T_MDM_DLR_CAR_SALE SALE ON SALE.VIN = D.VIN
                        LEFT JOIN T_MDM_DLR_CAR_STORE INSTOCK ON INSTOCK.VIN = D.VIN
                        LEFT JOIN T_MDM_ORG_EMPLOYEE EMP ON M.CA_EMP_ID = EMP.EMP_ID
                        LEFT JOIN T_MDM_DLR_CUST_INFO CU ON M.BUY_CUST_ID = CU.DLR_CUST_NO
                        LEFT JOIN T_MDM_DLR_CUST_ADDR ADDR_CU ON ADDR_CU.DLR_CUST_NO=CU.DLR_CUST_NO
                        AND ((CU.CUST_CLASS_CODE = '0' AND ADDR_CU.ADDR_TYPE_CODE = '01') OR
                        (CU.CUST_CLASS_CODE = '1' AND ADDR_CU.ADDR_TYPE_CODE = '11'))
                        LEFT JOIN T_MDM_DLR_CUST_INTENT CA ON CA.INTENT_CUST_NO = M.CUST_INTENT_ID
                        LEFT JOIN T_MDM_DLR_CUST_INFO CAR_OWNER ON D.CAR_CUST_ID = CAR_OWNER.DLR_CUST_NO
                        LEFT JOIN T_MDM_DLR_CUST_ADDR ADDR_COWNER ON ADDR_COWNER.DLR_CUST_NO=CAR_OWNER.DLR_CUST_NO
                        AND ((CAR_OWNER.CUST_CLASS_CODE = '0' AND ADDR_COWNER.ADDR_TYPE_CODE = '01') 
                            OR (CAR_OWNER.CUST_CLASS_CODE = '1' AND ADDR_COWNER.ADDR_TYPE_CODE = '11'))
                        LEFT JOIN T_VE_BU_SALE_RETURN_ORDER RE1 ON D.SALE_ORDER_D_ID = RE1.SALE_ORDER_D_ID
                                                                AND RE1.IS_ENABLE = '1'
                       LEFT JOIN T_VE_BU_INSURE_SALE_ORDER INS ON D.SALE_ORDER_D_ID=INS.SALE_ORDER_D_ID
                         AND INS.IS_ENABLE='1'");/*订单明细表*/

           

            // WHERE 1 = 1 lets every filter below begin with AND, whichever of them are added. All
            // of these apply inside subquery A.
            sqlPar.Sql(" WHERE 1 = 1 ");
            sqlPar.Like("CUST_NAME", @" AND CU.CUST_NAME LIKE @CUST_NAME", PercentSignStyle.Both);
            sqlPar.Sql("CUST_TEL_ONE", @"   AND CU.PHONE = @CUST_TEL_ONE", DbDataType.UnKnown);
            // DLR_ID, EMP_id, SALE_ORDER_STATE and CAR_CONFIG_ID_LIST are turned into conditions
            // by StringHelper.GetQueryConditionUseOr rather than bound through an @ placeholder.
            // Each is appended only after its key is found and holds a non-empty value.
            // ContainsKey runs first because reading a missing key through the indexer throws.
            if (dicData.ContainsKey("DLR_ID") && !StringHelper.IsNullOrEmpty(dicData["DLR_ID"]))
            {
                sqlPar.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID"], "dlr.dlr_id", 600));
            }
            sqlPar.Like("VIN", @"  AND D.VIN  like  @VIN", PercentSignStyle.Both);
            if (dicData.ContainsKey("CUSTSource") && !StringHelper.IsNullOrEmpty(dicData["CUSTSource"]))
            {
                sqlPar.Sql("CUSTSource", @"  AND CA.Customer_Source    in @CUSTSource", DbDataType.UnKnown);
            }
            if (dicData.ContainsKey("EMP_id") && !StringHelper.IsNullOrEmpty(dicData["EMP_id"]))
            {
                sqlPar.Sql(StringHelper.GetQueryConditionUseOr(dicData["EMP_id"], "EMP.EMP_id", 600));
            }
            // Same guard as the other list filters, done through SafeGet in one call before the
            // indexer reads the value.
            if (!StringHelper.IsNullOrEmpty(dicData.SafeGet("CAR_CONFIG_ID_LIST")))
            {
                sqlPar.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_CONFIG_ID_LIST"], "D.CAR_CONFIG_ID", 600));
            }
            // VE is left-joined, so once this filter applies, a line with no matching V_VE_PRODUCE
            // row drops out, since a NULL code never satisfies IN.
            sqlPar.Sql("SMALL_CAR_TYPE_CODE", @"   AND VE.SMALL_CAR_TYPE_CODE IN (@SMALL_CAR_TYPE_CODE)", DbDataType.UnKnown);
            sqlPar.Sql("CAR_COLOR_ID", @"   AND D.CAR_COLOR_ID IN (@CAR_COLOR_ID)", DbDataType.UnKnown);
            sqlPar.Sql("CAR_INCOLOR_ID", @" AND D.CAR_INCOLOR_ID IN (@CAR_INCOLOR_ID)", DbDataType.UnKnown);
            if (dicData.ContainsKey("SALE_ORDER_STATE") && !StringHelper.IsNullOrEmpty(dicData["SALE_ORDER_STATE"]))
            {
                sqlPar.Sql(StringHelper.GetQueryConditionUseOr(dicData["SALE_ORDER_STATE"], "D.SALE_ORDER_STATE", 600));
            }
            // SALE_TYPE_ID also steers TYPE 3 below: the value "4" picks the branch limited to
            // sale type 4.
            sqlPar.Sql("SALE_TYPE_ID", @"   AND M.SALE_TYPE_ID IN (@SALE_TYPE_ID)", DbDataType.UnKnown);
            // TYPE picks one report mode. The text of every branch ends with )A, which closes
            // subquery A, so a new branch must end the same way. Branches 3, 4, 6 and 7 put an
            // ORDER BY inside A, so the outer ROWNUM numbers rows in that order. A TYPE outside 1
            // to 10 matches no branch, and strsql stays empty.
            if (dicData.ContainsKey("TYPE") && dicData["TYPE"].ToString().Trim() != "")
            {
                // A missing or blank STARTTIME or ENDTIME is replaced in dicData itself with a
                // far-past or far-future default, which leaves that side of the window open. The
                // caller's dictionary keeps these values, and it is what Query or QueryPage later
                // receives.
                dicData["STARTTIME"] = (dicData.ContainsKey("STARTTIME") && dicData["STARTTIME"].ToString().Trim() != "") ? dicData["STARTTIME"] : "1900/01/01";
                dicData["ENDTIME"] = (dicData.ContainsKey("ENDTIME") && dicData["ENDTIME"].ToString().Trim() != "") ? dicData["ENDTIME"] : "2900/01/01";
                string type = dicData["TYPE"].ToString().Trim();
                string strsql = "";
                // Type 1 keeps orders created in the window that have no FIRST_GATHERING_DATE yet,
                // state 01 or 02, and no abnormal type. Type 2 keeps lines with IS_INVOICE '1'
                // whose valid invoice date falls in the window. Every window adds 1 to
                // TO_DATE(ENDTIME), so an ENDTIME of day D takes rows up to, but not including,
                // midnight after D.
                if (type == "1")
                {
                    //新增
                    strsql = @"
                               AND M.CREATED_DATE >= TO_DATE(@STARTTIME, 'YYYY-MM-DD HH24:MI:SS')
                               AND M.CREATED_DATE < TO_DATE(@ENDTIME, 'YYYY-MM-DD HH24:MI:SS')+1
                               AND D.FIRST_GATHERING_DATE IS NULL 
                               AND D.SALE_ORDER_STATE IN ('01', '02') AND NVL(D.ABNORMAL_TYPE,'0')='0' )A";
                }
                else if (type == "2")
                {
                    //开票
                    strsql = @" 
                               AND PUR.INVOICE_DATE >= TO_DATE(@STARTTIME, 'YYYY-MM-DD HH24:MI:SS')
                               AND PUR.INVOICE_DATE < TO_DATE(@ENDTIME, 'YYYY-MM-DD HH24:MI:SS') + 1
                               AND D.IS_INVOICE = '1' )A";
                }
                else if (type == "3")
                {
                    //合同追踪
                    if (dicData.ContainsKey("SALE_TYPE_ID") && dicData["SALE_TYPE_ID"].ToString().Trim() == "4")
                    {
                        // With SALE_TYPE_ID "4", the window applies to FIRST_GATHERING_DATE and
                        // only sale type 4 is kept. The newest order date comes first in XUHAO.
                        strsql = @"
                                    AND D.FIRST_GATHERING_DATE >= TO_DATE(@STARTTIME, 'YYYY-MM-DD HH24:MI:SS')
                                    AND M.SALE_TYPE_ID ='4'
                                    AND D.FIRST_GATHERING_DATE < TO_DATE(@ENDTIME, 'YYYY-MM-DD HH24:MI:SS') + 1
                                    ORDER BY M.SALE_ORDER_DATE DESC )A  ";
                    }
                    else
                    {
                        // Any other SALE_TYPE_ID, including none, uses the same window but drops
                        // sale types 3, 4 and 7. That exclusion is combined with any SALE_TYPE_ID
                        // IN filter appended earlier.
                        strsql = @"
                                   AND D.FIRST_GATHERING_DATE >= TO_DATE(@STARTTIME, 'YYYY-MM-DD HH24:MI:SS')
                                   AND D.FIRST_GATHERING_DATE < TO_DATE(@ENDTIME, 'YYYY-MM-DD HH24:MI:SS') + 1
                                   AND M.SALE_TYPE_ID NOT IN ('3','4', '7')
                                   ORDER BY M.SALE_ORDER_DATE DESC  )A";
                    }


                }
                else if (type == "4")
                {
                    // Type 4 keeps sale types 1, 2, 5 and 6 whose FIRST_GATHERING_DATE is in the
                    // window and whose ABNORMAL_TYPE is null or '0', newest order date first.
                    strsql = @"
                              AND M.SALE_TYPE_ID IN ('1', '2', '5', '6')
                              AND ((D.FIRST_GATHERING_DATE >= TO_DATE(@STARTTIME, 'YYYY-MM-DD HH24:MI:SS')
                                    AND D.FIRST_GATHERING_DATE < TO_DATE(@ENDTIME, 'YYYY-MM-DD HH24:MI:SS') + 1)
                                   AND (NVL(D.ABNORMAL_TYPE,'0')='0'/*时间段内*/ 
                                  ))
                              ORDER BY M.SALE_ORDER_DATE DESC )A ";
                }
                else if (type == "5")
                {
                    // Type 5 reads the T_VE_ table and needs a report row for the order code with
                    // DEL_TYPE '0' and a delivery date in the window. Types 6 and 7 read the V_VE_
                    // view instead. Type 6 needs a report in the window whose FEAT_TYPE is not
                    // '4', with null counted as '0', and no report with '4'. Type 7 takes any
                    // report in the window. Both sort by NVL(DELIVERY_DATE, PRE_DELIVERY_DATE),
                    // which are A's text date columns.
                    strsql = @"
                                     AND EXISTS(SELECT 1 FROM T_VE_BU_DELIVER_FEAT_REPORT REP WHERE 1=1 
                                                  AND (REP.DELIVERY_DATE >= TO_DATE(@STARTTIME, 'YYYY-MM-DD HH24:MI:SS')
                                                       AND REP.DELIVERY_DATE < TO_DATE(@ENDTIME, 'YYYY-MM-DD HH24:MI:SS') + 1
                                                       AND REP.ORDER_CODE = M.SALE_ORDER_CODE
                                                       AND REP.DEL_TYPE='0'))                        
                                     AND M.SALE_TYPE_ID IN ('1', '2', '5', '6'))A";
                }
                else if (type == "6")
                {
                    //交车跟踪(非抽检车量)
                    strsql = @"
                                AND M.SALE_TYPE_ID IN ('1', '2', '5', '6')
                                AND EXISTS(SELECT 1 FROM V_VE_BU_DELIVER_FEAT_REPORT REP WHERE 1=1 
                                              AND REP.ORDER_CODE = M.SALE_ORDER_CODE
                                              AND REP.DELIVERY_DATE >= TO_DATE(@STARTTIME, 'YYYY-MM-DD HH24:MI:SS') 
                                              AND REP.DELIVERY_DATE < TO_DATE(@ENDTIME, 'YYYY-MM-DD HH24:MI:SS') + 1 
                                              and NVL(REP.FEAT_TYPE,'0') <>'4')
                                AND NOT EXISTS(SELECT 1 FROM V_VE_BU_DELIVER_FEAT_REPORT REP WHERE 1=1 
                                              AND REP.ORDER_CODE = M.SALE_ORDER_CODE
                                              AND REP.DELIVERY_DATE >= TO_DATE(@STARTTIME, 'YYYY-MM-DD HH24:MI:SS') 
                                              AND REP.DELIVERY_DATE < TO_DATE(@ENDTIME, 'YYYY-MM-DD HH24:MI:SS') + 1 
                                              and NVL(REP.FEAT_TYPE,'0') = '4')
                                ORDER BY NVL(DELIVERY_DATE,PRE_DELIVERY_DATE) DESC )A  ";
                }
                else if (type == "7")
                {
                    //抽检车追踪
                    strsql = @"
                               AND  M.SALE_TYPE_ID IN ('1', '2', '5', '6') 
                               AND  EXISTS(SELECT 1
                                              FROM V_VE_BU_DELIVER_FEAT_REPORT REP
                                             WHERE REP.ORDER_CODE = M.SALE_ORDER_CODE
                                               AND REP.DELIVERY_DATE >=
                                                   TO_DATE(@STARTTIME, 'YYYY-MM-DD HH24:MI:SS')
                                               AND REP.DELIVERY_DATE <
                                                   TO_DATE(@ENDTIME, 'YYYY-MM-DD HH24:MI:SS') + 1
                                            )
                                ORDER BY NVL(DELIVERY_DATE,PRE_DELIVERY_DATE) DESC )A ";
                }
                else if (type == "8")
                {
                    // Type 8 needs a FEAT_TYPE '4' report in the window, ABNORMAL_TYPE 2,
                    // ABNORMAL_STATE 15 and RETURN_STATE 3, 5 or 7. The RE1 test turns the return
                    // join into a requirement, so lines without an enabled return row drop out.
                    strsql = @"
                                     AND EXISTS(SELECT 1 FROM V_VE_BU_DELIVER_FEAT_REPORT REP WHERE 1=1 
                                                   AND REP.ORDER_CODE = M.SALE_ORDER_CODE
                                                   AND REP.FEAT_TYPE = '4'
                                                   AND REP.DELIVERY_DATE >= TO_DATE(@STARTTIME, 'YYYY-MM-DD HH24:MI:SS')
                                                   AND REP.DELIVERY_DATE < TO_DATE(@ENDTIME, 'YYYY-MM-DD HH24:MI:SS') + 1)
                                     AND M.SALE_TYPE_ID IN ('1', '2', '5', '6')
                                     AND NVL(D.ABNORMAL_TYPE,'0') IN ('2')
                                     AND RE1.RETURN_STATE IN ('3','5','7')
                                     AND NVL(D.ABNORMAL_STATE,'0') IN ('15'))A";
                }
                else if (type == "9")
                {
                    // Type 9 keeps lines of sale types 1, 2, 5 and 6 that have a
                    // FIRST_GATHERING_DATE in the window and an IS_INVOICE of null or '0'.
                    strsql = @"
                                /*AND D.IS_INVOICE IS NULL */ AND NVL(D.IS_INVOICE,'0')='0'
                                AND M.SALE_TYPE_ID IN ('1', '2', '5', '6') 
                                AND D.FIRST_GATHERING_DATE IS NOT NULL 
                                AND D.FIRST_GATHERING_DATE >= TO_DATE(@STARTTIME, 'YYYY-MM-DD HH24:MI:SS') 
                                AND D.FIRST_GATHERING_DATE < TO_DATE(@ENDTIME, 'YYYY-MM-DD HH24:MI:SS') + 1)A";

                }
                else if (type == "10")
                {
                    // Type 10 keeps lines with no VIN yet, state 01 to 03, no abnormal state or
                    // type, and a FIRST_GATHERING_DATE in the window.
                    strsql = @"
                                AND M.SALE_TYPE_ID IN ('1', '2', '5', '6') 
                                AND D.VIN IS NULL 
                                AND D.SALE_ORDER_STATE IN ('01', '02', '03')
                                AND D.FIRST_GATHERING_DATE IS NOT NULL 
                                AND NVL(D.ABNORMAL_STATE, '0')='0' 
                                AND NVL(D.ABNORMAL_TYPE,'0') = '0'
                                AND D.FIRST_GATHERING_DATE >= TO_DATE(@STARTTIME, 'YYYY-MM-DD HH24:MI:SS') 
                                AND D.FIRST_GATHERING_DATE < TO_DATE(@ENDTIME, 'YYYY-MM-DD HH24:MI:SS') + 1 )A";

                }
                // STARTTIME and ENDTIME are inlined as quoted literals, with any single quote
                // doubled, so O'X becomes 'O''X'. TO_DATE reads them with format 'YYYY-MM-DD
                // HH24:MI:SS'. This runs after the defaults above are set.
                strsql = strsql.Replace("@TYPE", dicData["TYPE"].ToString()).Replace("@STARTTIME", "'" + dicData["STARTTIME"].ToString().Replace("'", "''") + "'").Replace("@ENDTIME", "'" + dicData["ENDTIME"].ToString().Replace("'", "''") + "'");

                // Appended after all filters, so this fragment comes last and ends subquery A.
                sqlPar.Sql(strsql);

            }
            // dicData must contain IS_PAGE, because the indexer throws for a missing key.
            // Convert.ToBoolean accepts "True" or "False" in any case, returns false for null, and
            // throws FormatException for other text such as "1".
            if (Convert.ToBoolean(dicData["IS_PAGE"]))
            {
                return sqlPar.QueryPage(dicData);
            }
            else
            {
                // The non-paged path returns the full DataTable under StaticConstant.DT_RESULT in
                // the dictionary from ExecutionResult.QuerySuccess, so callers get a dictionary
                // from both paths.
                IDictionary<string, object> dicResult = ExecutionResult.QuerySuccess();
                dicResult[StaticConstant.DT_RESULT] = sqlPar.Query(dicData);
                return dicResult;
            }
        }

        /// <summary>
        /// 根据选中的配置查询该配置下的色彩，内饰
        /// </summary>
        public DataTable QueryColorAndInColorByCarConfig(string _SMALL_CAR_TYPE_ID)
        {
            SqlQueryParser sqlpar = new SqlQueryParser();
            // Colors and interiors both join on car_config_id, so each config yields every pairing
            // of its colors with its interiors. For example, 3 colors and 2 interiors give 6 rows.
            // A config with no color or no interior rows gives none, and with no DISTINCT a
            // pairing shared by two configs appears twice.
            sqlpar.Sql(@"select 
                              
                               COLOR.CAR_COLOR_ID,
                               COLOR.CAR_COLOR_NAME,
                               INCOLOR.CAR_INCOLOR_ID,
                               INCOLOR.CAR_INCOLOR_NAME
                          from t_mdm_small_car_type car
                         inner join T_MDM_VE_CAR_CONFIG config on car.small_car_type_id =
                                                                  config.small_car_type_id
                         inner join T_MDM_CAR_TYPE_COLOr tc on config.car_config_id =
                                                               tc.car_config_id
                         inner join T_MDM_CAR_TYPE_INCOLOR ti on config.car_config_id =
                                                                 ti.car_config_id
                         inner join T_MDM_CAR_COLOR color on tc.car_color_id = color.car_color_id
                         inner join T_MDM_CAR_INCOLOR  inColor on  ti.car_incolor_id =inColor.Car_Incolor_Id
                        ");
            // The whole WHERE clause, including the config.is_enable = '1' test, lives in this
            // SMALL_CAR_TYPE_ID-keyed fragment.
            sqlpar.Sql("SMALL_CAR_TYPE_ID", @" where config.is_enable = '1' and  car.small_car_type_id =@SMALL_CAR_TYPE_ID", DbDataType.UnKnown);
            // The argument goes into a new dictionary under the key the fragment names, so Query
            // gets only that one value.
            IDictionary<string, string> dicpar = new Dictionary<string, string>();
            dicpar["SMALL_CAR_TYPE_ID"] = _SMALL_CAR_TYPE_ID;
            return sqlpar.Query(dicpar);
        }

        /// <summary>
        /// 获取订单状态
        /// </summary>
        public DataTable GetOrderSatusAll()
        {
            // dic stays empty, since the SQL below has no placeholders.
            IDictionary<string, object> dic = new Dictionary<string, object>();
            SqlQueryParser sqlPar = new SqlQueryParser();
            // Returns the enabled VE0020 lookup values as code and name. This is the same lookup
            // QueryCustSaleDetail uses for SALE_ORDER_STATE_NAME when a line has no abnormal type.
            sqlPar.Sql(@"select  t.lookup_value_code as  code ,t.lookup_value_name  as  name 

              from T_CYVATRA_LOOKUP_VALUE T
             WHERE 1 = 1
               AND T.IS_ENABLE = '1'
               AND LOOKUP_TYPE_CODE = 'VE0020'");
            return sqlPar.Query(dic);
        }
    }
}
