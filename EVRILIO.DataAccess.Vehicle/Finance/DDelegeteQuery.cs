/*
 * Builds Oracle queries over bill records and returns them either as a paged result for an
 * on-screen grid or as a whole DataTable. Each method starts a fresh SqlQueryParser. It writes a
 * SELECT over the current bill table T_FI_BILL_INFO, the history table T_FI_BILL_INFO_HIS, or both
 * joined by UNION ALL. After every WHERE clause it registers the same set of filter fragments,
 * each keyed by a name that also appears as its @ parameter. The caller's dictionary goes to
 * QueryPage or Query at the end, so its keys have to use those same names. The class holds no
 * fields, so calls do not affect one another and may come in any order.
 */
using System.Collections.Generic;
using EVRILIO.DataAccess.Common;
using EVRILIO.Tools;
using System.Data;
using System.Data.Common;


namespace EVRILIO.DataAccess.Vehicle.Finance
{
   /// <summary>
   /// Holds six query methods in three pairs. The QueryPageData methods return paged dictionaries
   /// with English column names, and the QueryOutData methods return DataTables whose columns are
   /// aliased to Chinese headings. Within each family, the unsuffixed method unions current and
   /// history rows, the 1 variant reads only T_FI_BILL_INFO and the 2 variant only
   /// T_FI_BILL_INFO_HIS.
   /// </summary>
   public class DDelegeteQuery
    {
      
        
              
      /// <summary>
      ///  上方表格数据    
      /// </summary>
      /// <param name="dicParam"></param>
      /// <returns></returns>
      public IDictionary<string, object> QueryPageData(IDictionary<string, string> dicParam)
      {
          // The parser is local to this call, so no fragment from an earlier query can reach this
          // one; the SQL text grows in the order of the calls below.
          SqlQueryParser sqlParser = new SqlQueryParser();
          // The status label joins two parts of BILL_STATE. The first character picks 持有, 贴现, 到期收款
          // or 背书 for '0', '3', '4', '5'. The sixth picks 汇总, 发送 or 历史 for '7', '8', 9. Oracle
          // treats the '' defaults as NULL, and || just joins whatever matched. For example, first
          // '0' with sixth '8' gives 持有发送, first '3' with an unmatched sixth gives 贴现, and no
          // match at all gives NULL. The LEFT JOINs keep every enabled bill even without
          // trusteeship, organization or enabled VE account rows, leaving those columns NULL.
          sqlParser.Sql(@"SELECT H.DLR_ACCOUNT_NAME /*账户*/,
                               DECODE(SUBSTR(A.BILL_STATE, 1, 1),
                                      '0',
                                      '持有',
                                      '3',
                                      '贴现',
                                      '4',
                                      '到期收款',
                                      '5',
                                      '背书',
                                      '') || DECODE(SUBSTR(A.BILL_STATE, 6, 1),
                                                    '7',
                                                    '汇总',
                                                    '8',
                                                    '发送',
                                                    9,
                                                    '历史',
                                                    '') AS BILL_STATE /*票据状态*/,
                               A.PV_COMP_CODE /*公司代码*/,
                               A.BILL_NO /* 票据号码*/,
                               A.BILL_OPEN_NAME /* 出票人*/,
                               A.BILL_ENDORSER_NAME /* 前手背书人*/,
                               A.BILL_OPEN_DATE /* 出票日期*/,
                               A.BILL_DUE_DATE /* 到期日期*/,
                              to_char( A.AMOUNT,  '999,999,999,999,999,999,999,990.00') as AMOUNT /* 票面金额*/,
                               A.BILL_OPEN_BANK /* 出票银行*/,
                               A.SIGN_DATE /* 收票日期*/,
                               G.DLR_SHORT_NAME /* 专营店*/,
                               A.DISCARD_REMARK /* 备注*/,
                               G.SAP_DLR_ID /* SAP客户号*/,
                               DECODE(A.IS_ELECTRO, 1, '电子票据', 2, '纸质票据') AS IS_ELECTRO /*票据形式*/,
                               F.TRUSTEESHIP_DATE /* 托管日期*/,
                               F.COMMISSION_DATE /* 托收日期*/
                          FROM T_FI_BILL_INFO A
    
                          LEFT JOIN T_FI_TRUSTEESHIP F ON A.BILL_INFO_ID = F.BILL_ID
                                                      AND F.IS_ENABLE = '1'
                          LEFT JOIN CYVATRA.V_CYVATRA_ORGANIZATION_ALL G ON A.DLR_ID = G.DLR_ID
                          LEFT JOIN (SELECT X.DLR_ACCOUNT_ID, X.DLR_ACCOUNT_CODE, X.DLR_ACCOUNT_NAME
                                       FROM T_VE_DB_DLR_ACCOUNT X
                                      WHERE X.IS_ENABLE = '1'
                                        AND X.MODEL_NAME = 'VE') H ON A.DLR_ACCOUNT_CODE =
                                                                      H.DLR_ACCOUNT_CODE
                         WHERE A.IS_ENABLE = '1'
                              
                        ");
          //公司代码
          sqlParser.Sql("PV_COMP_CODE", @"      AND A.PV_COMP_CODE = @PV_COMP_CODE/*公司代码*/");
          // The BILL_STATE key is compared with IS_ELECTRO, the electronic/paper flag decoded
          // above as 1 and 2, not with the BILL_STATE column; a value of 1 keeps rows shown as
          // 电子票据.
          sqlParser.Sql("BILL_STATE", @"   AND A.IS_ELECTRO = @BILL_STATE");
          // Exact match on the bill's DLR_ID, the same column that links to the organization view
          // for the short name and SAP customer number.
          sqlParser.Sql("DLR_ID", @"   AND A.DLR_ID = @DLR_ID");
          // The two text filters go through Like rather than Sql, so whatever LIKE handling the
          // parser applies to a value is used only for bank name and bill number.
          sqlParser.Like("BILL_OPEN_BANK", @"   AND A.BILL_OPEN_BANK LIKE @BILL_OPEN_BANK");
          sqlParser.Like("BILL_NO", @"   AND A.BILL_NO LIKE @BILL_NO");
          // The start of the due-date range is inclusive from midnight of the given day; the value
          // must be in YYYY-MM-DD form, or TO_DATE raises an Oracle error and the whole query
          // fails.
          sqlParser.Sql("S_BILL_DUE_DATE", @"   AND A.BILL_DUE_DATE >= TO_DATE(@S_BILL_DUE_DATE, 'YYYY-MM-DD')");
          // Adding 1 to the parsed end date and using < keeps every time on the end day itself. An
          // end value for day D keeps rows up to, but not including, the midnight that starts D+1,
          // so a bill due at 15:30 on D is still returned.
          sqlParser.Sql("E_BILL_DUE_DATE", @"   AND A.BILL_DUE_DATE < TO_DATE(@E_BILL_DUE_DATE, 'YYYY-MM-DD') + 1");
          // The open-date range uses the same pattern: inclusive start, and an exclusive end at
          // the next midnight.
          sqlParser.Sql("S_BILL_OPEN_DATE", @"   AND A.BILL_OPEN_DATE >= TO_DATE(@S_BILL_OPEN_DATE, 'YYYY-MM-DD')");
          sqlParser.Sql("E_BILL_OPEN_DATE", @"   AND A.BILL_OPEN_DATE < TO_DATE(@E_BILL_OPEN_DATE, 'YYYY-MM-DD') + 1");
          // Trusteeship dates come from the LEFT JOINed F rows. Once either bound is given, a bill
          // with no enabled trusteeship row has a NULL date, the comparison is not true, and that
          // bill drops out even though the join alone would have kept it.
          sqlParser.Sql("S_TRUSTEESHIP_DATE", @"   AND F.TRUSTEESHIP_DATE >= TO_DATE(@S_TRUSTEESHIP_DATE, 'YYYY-MM-DD')");
          sqlParser.Sql("E_TRUSTEESHIP_DATE", @"   AND F.TRUSTEESHIP_DATE < TO_DATE(@E_TRUSTEESHIP_DATE, 'YYYY-MM-DD') + 1");
          // Collection-date bounds behave like the trusteeship ones: only bills joined to an
          // enabled T_FI_TRUSTEESHIP row with a non-null COMMISSION_DATE can pass.
          sqlParser.Sql("S_COMMISSION_DATE", @"   AND F.COMMISSION_DATE >= TO_DATE(@S_COMMISSION_DATE, 'YYYY-MM-DD')");
          sqlParser.Sql("E_COMMISSION_DATE", @"   AND F.COMMISSION_DATE < TO_DATE(@E_COMMISSION_DATE, 'YYYY-MM-DD') + 1");
          // The amount bounds test the raw numeric column, not the formatted text in the SELECT.
          // Both ends are inclusive: S_AMOUNT 1000 with E_AMOUNT 5000 keeps amounts of exactly
          // 1000 and 5000.
          sqlParser.Sql("S_AMOUNT", @"   AND A.AMOUNT >= @S_AMOUNT");
          sqlParser.Sql("E_AMOUNT", @"   AND A.AMOUNT <= @E_AMOUNT");
          // The second branch repeats the first SELECT column for column against
          // T_FI_BILL_INFO_HIS. UNION ALL needs the same number of columns, in matching order and
          // with compatible types, so a column added to one branch must be added to the other.
          // UNION ALL removes no duplicates, so a bill in both tables comes back twice: once with
          // a plain label, once with a 历史- label. This text starts with the union keyword because
          // the fragments above already ended the first WHERE.
          sqlParser.Sql(@"UNION ALL
                        SELECT H.DLR_ACCOUNT_NAME /* 账户*/,
                               DECODE(SUBSTR(A.BILL_STATE, 1, 1),
                                      '0',
                                      '历史-持有',
                                      '3',
                                      '历史-贴现',
                                      '4',
                                      '历史-到期收款',
                                      '5',
                                      '历史-背书',
                                      '') || DECODE(SUBSTR(A.BILL_STATE, 6, 1),
                                                    '7',
                                                    '历史-汇总',
                                                    '8',
                                                    '历史-发送',
                                                    9,
                                                    '历史',
                                                    '') AS BILL_STATE /* 票据状态*/,
                               A.PV_COMP_CODE /* 公司代码*/,
                               A.BILL_NO /* 票据号码*/,
                               A.BILL_OPEN_NAME /* 出票人*/,
                               A.BILL_ENDORSER_NAME /* 前手背书人*/,
                               A.BILL_OPEN_DATE /* 出票日期*/,
                               A.BILL_DUE_DATE /* 到期日期*/,
                              to_char( A.AMOUNT,  '999,999,999,999,999,999,999,990.00') as AMOUNT /* 票面金额*/,
                               A.BILL_OPEN_BANK /* 出票银行*/,
                               A.SIGN_DATE /* 收票日期*/,
                               G.DLR_SHORT_NAME /* 专营店*/,
                               A.DISCARD_REMARK /* 备注*/,
                               G.SAP_DLR_ID /* SAP客户号*/,
                               DECODE(A.IS_ELECTRO, 1, '电子票据', 2, '纸质票据') AS IS_ELECTRO /* 票据形式*/,
                               F.TRUSTEESHIP_DATE /* 托管日期*/,
                               F.COMMISSION_DATE /* 托收日期*/
                          FROM T_FI_BILL_INFO_HIS A
    
                          LEFT JOIN T_FI_TRUSTEESHIP F ON A.BILL_INFO_ID = F.BILL_ID
                                                      AND F.IS_ENABLE = '1'
                          LEFT JOIN CYVATRA.V_CYVATRA_ORGANIZATION_ALL G ON A.DLR_ID = G.DLR_ID
                          LEFT JOIN (SELECT X.DLR_ACCOUNT_ID, X.DLR_ACCOUNT_CODE, X.DLR_ACCOUNT_NAME
                                       FROM T_VE_DB_DLR_ACCOUNT X
                                      WHERE X.IS_ENABLE = '1'
                                        AND X.MODEL_NAME = 'VE') H ON A.DLR_ACCOUNT_CODE =
                                                                      H.DLR_ACCOUNT_CODE
                         WHERE A.IS_ENABLE = '1'
                        ");
          //公司代码
          sqlParser.Sql("PV_COMP_CODE", @"      AND A.PV_COMP_CODE = @PV_COMP_CODE/*公司代码*/");
          // The same filter set again, this time extending the history branch's WHERE; without it,
          // nothing here would narrow the history half to the caller's criteria.
          sqlParser.Sql("BILL_STATE", @"   AND A.IS_ELECTRO = @BILL_STATE");
          sqlParser.Sql("DLR_ID", @"   AND A.DLR_ID = @DLR_ID");
          // The bank and bill-number text filters are applied again, now to the history columns.
          sqlParser.Like("BILL_OPEN_BANK", @"   AND A.BILL_OPEN_BANK LIKE @BILL_OPEN_BANK");
          sqlParser.Like("BILL_NO", @"   AND A.BILL_NO LIKE @BILL_NO");
          // The due and open date bounds here read the history table's own columns. The
          // trusteeship and collection bounds still read T_FI_TRUSTEESHIP, which both branches
          // reach through the same BILL_INFO_ID join.
          sqlParser.Sql("S_BILL_DUE_DATE", @"   AND A.BILL_DUE_DATE >= TO_DATE(@S_BILL_DUE_DATE, 'YYYY-MM-DD')");
          sqlParser.Sql("E_BILL_DUE_DATE", @"   AND A.BILL_DUE_DATE < TO_DATE(@E_BILL_DUE_DATE, 'YYYY-MM-DD') + 1");
          sqlParser.Sql("S_BILL_OPEN_DATE", @"   AND A.BILL_OPEN_DATE >= TO_DATE(@S_BILL_OPEN_DATE, 'YYYY-MM-DD')");
          sqlParser.Sql("E_BILL_OPEN_DATE", @"   AND A.BILL_OPEN_DATE < TO_DATE(@E_BILL_OPEN_DATE, 'YYYY-MM-DD') + 1");
          sqlParser.Sql("S_TRUSTEESHIP_DATE", @"   AND F.TRUSTEESHIP_DATE >= TO_DATE(@S_TRUSTEESHIP_DATE, 'YYYY-MM-DD')");
          sqlParser.Sql("E_TRUSTEESHIP_DATE", @"   AND F.TRUSTEESHIP_DATE < TO_DATE(@E_TRUSTEESHIP_DATE, 'YYYY-MM-DD') + 1");
          sqlParser.Sql("S_COMMISSION_DATE", @"   AND F.COMMISSION_DATE >= TO_DATE(@S_COMMISSION_DATE, 'YYYY-MM-DD')");
          sqlParser.Sql("E_COMMISSION_DATE", @"   AND F.COMMISSION_DATE < TO_DATE(@E_COMMISSION_DATE, 'YYYY-MM-DD') + 1");
          // With a start amount above the end amount, the two ANDed conditions can never both
          // hold, so the history half returns no rows rather than raising an error.
          sqlParser.Sql("S_AMOUNT", @"   AND A.AMOUNT >= @S_AMOUNT");
          sqlParser.Sql("E_AMOUNT", @"   AND A.AMOUNT <= @E_AMOUNT");

          // The whole union goes to QueryPage as one statement, so any paging it applies covers
          // the combined current and history rows, not each table on its own.
          return sqlParser.QueryPage(dicParam);
      }


      /// <summary>
      /// 下方表格数据-持有汇总表
      /// </summary>
      /// <param name="dicParam"></param>
      /// <returns></returns>
      public IDictionary<string, object> QueryPageData1(IDictionary<string, string> dicParam)
      {
          // Current-table-only variant. With no union branch, labels never carry the 历史- prefix
          // and no row from T_FI_BILL_INFO_HIS is returned.
          SqlQueryParser sqlParser = new SqlQueryParser();
          // to_char with the mask '999,...,990.00' turns 1234567.8 into 1,234,567.80 and 0.5 into
          // 0.50; the 0 before the point forces the leading zero. Oracle also keeps a leading
          // position for the sign, so the text may begin with a space. The amount therefore
          // reaches the caller as text. IS_ELECTRO codes other than 1 or 2, including NULL, decode
          // to NULL.
          sqlParser.Sql(@"SELECT H.DLR_ACCOUNT_NAME /*账户*/,
                               DECODE(SUBSTR(A.BILL_STATE, 1, 1),
                                      '0',
                                      '持有',
                                      '3',
                                      '贴现',
                                      '4',
                                      '到期收款',
                                      '5',
                                      '背书',
                                      '') || DECODE(SUBSTR(A.BILL_STATE, 6, 1),
                                                    '7',
                                                    '汇总',
                                                    '8',
                                                    '发送',
                                                    9,
                                                    '历史',
                                                    '') AS BILL_STATE /*票据状态*/,
                               A.PV_COMP_CODE /*公司代码*/,
                               A.BILL_NO /* 票据号码*/,
                               A.BILL_OPEN_NAME /* 出票人*/,
                               A.BILL_ENDORSER_NAME /* 前手背书人*/,
                               A.BILL_OPEN_DATE /* 出票日期*/,
                               A.BILL_DUE_DATE /* 到期日期*/,
                            to_char(   A.AMOUNT, '999,999,999,999,999,999,999,990.00') as AMOUNT  /* 票面金额*/,
                               A.BILL_OPEN_BANK /* 出票银行*/,
                               A.SIGN_DATE /* 收票日期*/,
                               G.DLR_SHORT_NAME /* 专营店*/,
                               A.DISCARD_REMARK /* 备注*/,
                               G.SAP_DLR_ID /* SAP客户号*/,
                               DECODE(A.IS_ELECTRO, 1, '电子票据', 2, '纸质票据') AS IS_ELECTRO /*票据形式*/,
                               F.TRUSTEESHIP_DATE /* 托管日期*/,
                               F.COMMISSION_DATE /* 托收日期*/
                          FROM T_FI_BILL_INFO A
 
                          LEFT JOIN T_FI_TRUSTEESHIP F ON A.BILL_INFO_ID = F.BILL_ID
                                                      AND F.IS_ENABLE = '1'
                          LEFT JOIN CYVATRA.V_CYVATRA_ORGANIZATION_ALL G ON A.DLR_ID = G.DLR_ID
                          LEFT JOIN (SELECT X.DLR_ACCOUNT_ID, X.DLR_ACCOUNT_CODE, X.DLR_ACCOUNT_NAME
                                       FROM T_VE_DB_DLR_ACCOUNT X
                                      WHERE X.IS_ENABLE = '1'
                                        AND X.MODEL_NAME = 'VE') H ON A.DLR_ACCOUNT_CODE =
                                                                      H.DLR_ACCOUNT_CODE
                         WHERE A.IS_ENABLE = '1'
                              
                        ");
          //公司代码
          sqlParser.Sql("PV_COMP_CODE", @"      AND A.PV_COMP_CODE = @PV_COMP_CODE/*公司代码*/");
          // In this single-table query the BILL_STATE key still filters IS_ELECTRO; none of these
          // fragments filters the status label column itself.
          sqlParser.Sql("BILL_STATE", @"   AND A.IS_ELECTRO = @BILL_STATE");
          sqlParser.Sql("DLR_ID", @"   AND A.DLR_ID = @DLR_ID");
          sqlParser.Like("BILL_OPEN_BANK", @"   AND A.BILL_OPEN_BANK LIKE @BILL_OPEN_BANK");
          sqlParser.Like("BILL_NO", @"   AND A.BILL_NO LIKE @BILL_NO");
          // Each bound is its own fragment, ANDed to the rest, so an end date earlier than the
          // start date gives an empty result rather than an error.
          sqlParser.Sql("S_BILL_DUE_DATE", @"   AND A.BILL_DUE_DATE >= TO_DATE(@S_BILL_DUE_DATE, 'YYYY-MM-DD')");
          sqlParser.Sql("E_BILL_DUE_DATE", @"   AND A.BILL_DUE_DATE < TO_DATE(@E_BILL_DUE_DATE, 'YYYY-MM-DD') + 1");
          sqlParser.Sql("S_BILL_OPEN_DATE", @"   AND A.BILL_OPEN_DATE >= TO_DATE(@S_BILL_OPEN_DATE, 'YYYY-MM-DD')");
          sqlParser.Sql("E_BILL_OPEN_DATE", @"   AND A.BILL_OPEN_DATE < TO_DATE(@E_BILL_OPEN_DATE, 'YYYY-MM-DD') + 1");
          // The trusteeship join keeps F.IS_ENABLE = '1' in its ON clause rather than the WHERE,
          // so disabled trusteeship rows are ignored without removing the bill. A bill with two
          // enabled trusteeship rows appears once per row.
          sqlParser.Sql("S_TRUSTEESHIP_DATE", @"   AND F.TRUSTEESHIP_DATE >= TO_DATE(@S_TRUSTEESHIP_DATE, 'YYYY-MM-DD')");
          sqlParser.Sql("E_TRUSTEESHIP_DATE", @"   AND F.TRUSTEESHIP_DATE < TO_DATE(@E_TRUSTEESHIP_DATE, 'YYYY-MM-DD') + 1");
          sqlParser.Sql("S_COMMISSION_DATE", @"   AND F.COMMISSION_DATE >= TO_DATE(@S_COMMISSION_DATE, 'YYYY-MM-DD')");
          sqlParser.Sql("E_COMMISSION_DATE", @"   AND F.COMMISSION_DATE < TO_DATE(@E_COMMISSION_DATE, 'YYYY-MM-DD') + 1");
          sqlParser.Sql("S_AMOUNT", @"   AND A.AMOUNT >= @S_AMOUNT");
          sqlParser.Sql("E_AMOUNT", @"   AND A.AMOUNT <= @E_AMOUNT");
          // The paged result here covers only T_FI_BILL_INFO rows.
          return sqlParser.QueryPage(dicParam);
      }



      /// <summary>
      /// 下方表格数据-历史持有汇总表
      /// </summary>
      /// <param name="dicParam"></param>
      /// <returns></returns>
      public IDictionary<string, object> QueryPageData2(IDictionary<string, string> dicParam)
      {
          // History-only variant: it reads T_FI_BILL_INFO_HIS alone, so every recognized state
          // carries the 历史- prefix.
          SqlQueryParser sqlParser = new SqlQueryParser();
          // Both halves of the history label carry the prefix: first character '4' with sixth '7'
          // gives 历史-到期收款历史-汇总, and a sixth character matching 9 adds plain 历史. The bill's
          // DLR_ACCOUNT_CODE still joins to enabled VE accounts in T_VE_DB_DLR_ACCOUNT, so an
          // account that is not enabled leaves the account name NULL on the history row.
          sqlParser.Sql(@"SELECT H.DLR_ACCOUNT_NAME /* 账户*/,
                               DECODE(SUBSTR(A.BILL_STATE, 1, 1),
                                      '0',
                                      '历史-持有',
                                      '3',
                                      '历史-贴现',
                                      '4',
                                      '历史-到期收款',
                                      '5',
                                      '历史-背书',
                                      '') || DECODE(SUBSTR(A.BILL_STATE, 6, 1),
                                                    '7',
                                                    '历史-汇总',
                                                    '8',
                                                    '历史-发送',
                                                    9,
                                                    '历史',
                                                    '') AS BILL_STATE /* 票据状态*/,
                               A.PV_COMP_CODE /* 公司代码*/,
                               A.BILL_NO /* 票据号码*/,
                               A.BILL_OPEN_NAME /* 出票人*/,
                               A.BILL_ENDORSER_NAME /* 前手背书人*/,
                               A.BILL_OPEN_DATE /* 出票日期*/,
                               A.BILL_DUE_DATE /* 到期日期*/,
                             to_char(  A.AMOUNT , '999,999,999,999,999,999,999,990.00') as AMOUNT /* 票面金额*/,
                               A.BILL_OPEN_BANK /* 出票银行*/,
                               A.SIGN_DATE /* 收票日期*/,
                               G.DLR_SHORT_NAME /* 专营店*/,
                               A.DISCARD_REMARK /* 备注*/,
                               G.SAP_DLR_ID /* SAP客户号*/,
                               DECODE(A.IS_ELECTRO, 1, '电子票据', 2, '纸质票据') AS IS_ELECTRO /* 票据形式*/,
                               F.TRUSTEESHIP_DATE /* 托管日期*/,
                               F.COMMISSION_DATE /* 托收日期*/
                          FROM T_FI_BILL_INFO_HIS A
   
                          LEFT JOIN T_FI_TRUSTEESHIP F ON A.BILL_INFO_ID = F.BILL_ID
                                                      AND F.IS_ENABLE = '1'
                          LEFT JOIN CYVATRA.V_CYVATRA_ORGANIZATION_ALL G ON A.DLR_ID = G.DLR_ID
                          LEFT JOIN (SELECT X.DLR_ACCOUNT_ID, X.DLR_ACCOUNT_CODE, X.DLR_ACCOUNT_NAME
                                       FROM T_VE_DB_DLR_ACCOUNT X
                                      WHERE X.IS_ENABLE = '1'
                                        AND X.MODEL_NAME = 'VE') H ON A.DLR_ACCOUNT_CODE =
                                                                      H.DLR_ACCOUNT_CODE
                         WHERE A.IS_ENABLE = '1'
                        ");
          //公司代码
          sqlParser.Sql("PV_COMP_CODE", @"      AND A.PV_COMP_CODE = @PV_COMP_CODE/*公司代码*/");
          // Same BILL_STATE-to-IS_ELECTRO mapping as in the other methods. The six sets of
          // fragments are identical, and that is what makes an export return the same rows as the
          // grid for the same dicParam.
          sqlParser.Sql("BILL_STATE", @"   AND A.IS_ELECTRO = @BILL_STATE");
          sqlParser.Sql("DLR_ID", @"   AND A.DLR_ID = @DLR_ID");
          sqlParser.Like("BILL_OPEN_BANK", @"   AND A.BILL_OPEN_BANK LIKE @BILL_OPEN_BANK");
          sqlParser.Like("BILL_NO", @"   AND A.BILL_NO LIKE @BILL_NO");
          sqlParser.Sql("S_BILL_DUE_DATE", @"   AND A.BILL_DUE_DATE >= TO_DATE(@S_BILL_DUE_DATE, 'YYYY-MM-DD')");
          // An E_BILL_DUE_DATE bound keeps every history bill due on or before that day, including
          // times late in the day, because the cut-off is the following midnight.
          sqlParser.Sql("E_BILL_DUE_DATE", @"   AND A.BILL_DUE_DATE < TO_DATE(@E_BILL_DUE_DATE, 'YYYY-MM-DD') + 1");
          sqlParser.Sql("S_BILL_OPEN_DATE", @"   AND A.BILL_OPEN_DATE >= TO_DATE(@S_BILL_OPEN_DATE, 'YYYY-MM-DD')");
          sqlParser.Sql("E_BILL_OPEN_DATE", @"   AND A.BILL_OPEN_DATE < TO_DATE(@E_BILL_OPEN_DATE, 'YYYY-MM-DD') + 1");
          sqlParser.Sql("S_TRUSTEESHIP_DATE", @"   AND F.TRUSTEESHIP_DATE >= TO_DATE(@S_TRUSTEESHIP_DATE, 'YYYY-MM-DD')");
          sqlParser.Sql("E_TRUSTEESHIP_DATE", @"   AND F.TRUSTEESHIP_DATE < TO_DATE(@E_TRUSTEESHIP_DATE, 'YYYY-MM-DD') + 1");
          sqlParser.Sql("S_COMMISSION_DATE", @"   AND F.COMMISSION_DATE >= TO_DATE(@S_COMMISSION_DATE, 'YYYY-MM-DD')");
          sqlParser.Sql("E_COMMISSION_DATE", @"   AND F.COMMISSION_DATE < TO_DATE(@E_COMMISSION_DATE, 'YYYY-MM-DD') + 1");
          sqlParser.Sql("S_AMOUNT", @"   AND A.AMOUNT >= @S_AMOUNT");
          sqlParser.Sql("E_AMOUNT", @"   AND A.AMOUNT <= @E_AMOUNT");
          // Returns the paged dictionary from QueryPage, holding history rows only.
          return sqlParser.QueryPage(dicParam);
      }




        /// <summary>
      ///  导出上方表格数据
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
      public DataTable QueryOutData(IDictionary<string, string> dicParam)
      {
          // The DataTable counterpart of QueryPageData, with the same tables, joins, labels and
          // filters. Its columns are aliased to Chinese names, so the returned DataTable uses
          // those names, and code that reads it by column must use them.
          SqlQueryParser sqlParser = new SqlQueryParser();
          // Unquoted aliases such as 账户 and SAP客户号 work as Oracle identifiers only while they hold
          // letters, digits, _, $ or #. A heading with spaces or brackets would need double
          // quotes.
          sqlParser.Sql(@"SELECT H.DLR_ACCOUNT_NAME AS 账户,
                               DECODE(SUBSTR(A.BILL_STATE, 1, 1),
                                      '0',
                                      '持有',
                                      '3',
                                      '贴现',
                                      '4',
                                      '到期收款',
                                      '5',
                                      '背书',
                                      '') || DECODE(SUBSTR(A.BILL_STATE, 6, 1),
                                                    '7',
                                                    '汇总',
                                                    '8',
                                                    '发送',
                                                    9,
                                                    '历史',
                                                    '') AS 票据状态,
                               A.PV_COMP_CODE AS 公司代码,
                               A.BILL_NO AS 票据号码,
                               A.BILL_OPEN_NAME AS 出票人,
                               A.BILL_ENDORSER_NAME AS 前手背书人,
                               A.BILL_OPEN_DATE AS 出票日期,
                               A.BILL_DUE_DATE AS 到期日期,
                              to_char( A.AMOUNT , '999,999,999,999,999,999,999,990.00')   AS 票面金额,
                               A.BILL_OPEN_BANK AS 出票银行,
                               A.SIGN_DATE AS 收票日期,
                               G.DLR_SHORT_NAME AS 专营店,
                               A.DISCARD_REMARK AS 备注,
                               G.SAP_DLR_ID AS SAP客户号,
                               DECODE(A.IS_ELECTRO, 1, '电子票据', 2, '纸质票据') AS 票据形式,
                               F.TRUSTEESHIP_DATE AS 托管日期,
                               F.COMMISSION_DATE AS 托收日期
                          FROM T_FI_BILL_INFO A
   
                          LEFT JOIN T_FI_TRUSTEESHIP F ON A.BILL_INFO_ID = F.BILL_ID
                                                      AND F.IS_ENABLE = '1'
                          LEFT JOIN CYVATRA.V_CYVATRA_ORGANIZATION_ALL G ON A.DLR_ID = G.DLR_ID
                          LEFT JOIN (SELECT X.DLR_ACCOUNT_ID, X.DLR_ACCOUNT_CODE, X.DLR_ACCOUNT_NAME
                                       FROM T_VE_DB_DLR_ACCOUNT X
                                      WHERE X.IS_ENABLE = '1'
                                        AND X.MODEL_NAME = 'VE') H ON A.DLR_ACCOUNT_CODE =
                                                                      H.DLR_ACCOUNT_CODE
                         WHERE A.IS_ENABLE = '1'
                              
                        ");
          //公司代码
          sqlParser.Sql("PV_COMP_CODE", @"      AND A.PV_COMP_CODE = @PV_COMP_CODE/*公司代码*/");
          // The BILL_STATE key again filters the IS_ELECTRO flag, which this SELECT exports as
          // 票据形式.
          sqlParser.Sql("BILL_STATE", @"   AND A.IS_ELECTRO = @BILL_STATE");
          sqlParser.Sql("DLR_ID", @"   AND A.DLR_ID = @DLR_ID");
          // Bank and bill-number filters go through Like here as well, matching the grid query so
          // both return the same rows.
          sqlParser.Like("BILL_OPEN_BANK", @"   AND A.BILL_OPEN_BANK LIKE @BILL_OPEN_BANK");
          sqlParser.Like("BILL_NO", @"   AND A.BILL_NO LIKE @BILL_NO");
          sqlParser.Sql("S_BILL_DUE_DATE", @"   AND A.BILL_DUE_DATE >= TO_DATE(@S_BILL_DUE_DATE, 'YYYY-MM-DD')");
          sqlParser.Sql("E_BILL_DUE_DATE", @"   AND A.BILL_DUE_DATE < TO_DATE(@E_BILL_DUE_DATE, 'YYYY-MM-DD') + 1");
          sqlParser.Sql("S_BILL_OPEN_DATE", @"   AND A.BILL_OPEN_DATE >= TO_DATE(@S_BILL_OPEN_DATE, 'YYYY-MM-DD')");
          sqlParser.Sql("E_BILL_OPEN_DATE", @"   AND A.BILL_OPEN_DATE < TO_DATE(@E_BILL_OPEN_DATE, 'YYYY-MM-DD') + 1");
          sqlParser.Sql("S_TRUSTEESHIP_DATE", @"   AND F.TRUSTEESHIP_DATE >= TO_DATE(@S_TRUSTEESHIP_DATE, 'YYYY-MM-DD')");
          // This fragment starts with two spaces instead of three. The leading whitespace is what
          // separates AND from the text before it, so at least one space must remain.
          sqlParser.Sql("E_TRUSTEESHIP_DATE", @"  AND F.TRUSTEESHIP_DATE < TO_DATE(@E_TRUSTEESHIP_DATE, 'YYYY-MM-DD') + 1");
          sqlParser.Sql("S_COMMISSION_DATE", @"   AND F.COMMISSION_DATE >= TO_DATE(@S_COMMISSION_DATE, 'YYYY-MM-DD')");
          sqlParser.Sql("E_COMMISSION_DATE", @"   AND F.COMMISSION_DATE < TO_DATE(@E_COMMISSION_DATE, 'YYYY-MM-DD') + 1");
          // The amount range tests the numeric column, so the text formatting of 票面金额 has no
          // effect on which rows pass.
          sqlParser.Sql("S_AMOUNT", @"   AND A.AMOUNT >= @S_AMOUNT");
          sqlParser.Sql("E_AMOUNT", @"   AND A.AMOUNT <= @E_AMOUNT");
          // In a UNION ALL, Oracle takes the result column names from the first branch, so the
          // Chinese aliases repeated here rename nothing. The branch must still supply the same
          // count and order of columns. With no ORDER BY, the database does not promise that
          // current rows come out before history rows.
          sqlParser.Sql(@"UNION ALL
                        SELECT H.DLR_ACCOUNT_NAME AS 账户,
                               DECODE(SUBSTR(A.BILL_STATE, 1, 1),
                                      '0',
                                      '历史-持有',
                                      '3',
                                      '历史-贴现',
                                      '4',
                                      '历史-到期收款',
                                      '5',
                                      '历史-背书',
                                      '') || DECODE(SUBSTR(A.BILL_STATE, 6, 1),
                                                    '7',
                                                    '历史-汇总',
                                                    '8',
                                                    '历史-发送',
                                                    9,
                                                    '历史',
                                                    '') AS 票据状态,
                               A.PV_COMP_CODE AS 公司代码,
                               A.BILL_NO AS 票据号码,
                               A.BILL_OPEN_NAME AS 出票人,
                               A.BILL_ENDORSER_NAME AS 前手背书人,
                               A.BILL_OPEN_DATE AS 出票日期,
                               A.BILL_DUE_DATE AS 到期日期,
                             to_char(  A.AMOUNT , '999,999,999,999,999,999,999,990.00') AS 票面金额,
                               A.BILL_OPEN_BANK AS 出票银行,
                               A.SIGN_DATE AS 收票日期,
                               G.DLR_SHORT_NAME AS 专营店,
                               A.DISCARD_REMARK AS 备注,
                               G.SAP_DLR_ID AS SAP客户号,
                               DECODE(A.IS_ELECTRO, 1, '电子票据', 2, '纸质票据') AS 票据形式,
                               F.TRUSTEESHIP_DATE AS 托管日期,
                               F.COMMISSION_DATE AS 托收日期
                          FROM T_FI_BILL_INFO_HIS A
    
                          LEFT JOIN T_FI_TRUSTEESHIP F ON A.BILL_INFO_ID = F.BILL_ID
                                                      AND F.IS_ENABLE = '1'
                          LEFT JOIN CYVATRA.V_CYVATRA_ORGANIZATION_ALL G ON A.DLR_ID = G.DLR_ID
                          LEFT JOIN (SELECT X.DLR_ACCOUNT_ID, X.DLR_ACCOUNT_CODE, X.DLR_ACCOUNT_NAME
                                       FROM T_VE_DB_DLR_ACCOUNT X
                                      WHERE X.IS_ENABLE = '1'
                                        AND X.MODEL_NAME = 'VE') H ON A.DLR_ACCOUNT_CODE =
                                                                      H.DLR_ACCOUNT_CODE
                         WHERE A.IS_ENABLE = '1'  ");
          //公司代码
          sqlParser.Sql("PV_COMP_CODE", @"      AND A.PV_COMP_CODE = @PV_COMP_CODE/*公司代码*/");
          // Filters for the history branch. The same dicParam values apply to both halves, so one
          // set of criteria selects current and history bills together.
          sqlParser.Sql("BILL_STATE", @"   AND A.IS_ELECTRO = @BILL_STATE");
          sqlParser.Sql("DLR_ID", @"   AND A.DLR_ID = @DLR_ID");
          sqlParser.Like("BILL_OPEN_BANK", @"   AND A.BILL_OPEN_BANK LIKE @BILL_OPEN_BANK");
          sqlParser.Like("BILL_NO", @"   AND A.BILL_NO LIKE @BILL_NO");
          // Due-date bounds on the history branch use the same inclusive start and next-midnight
          // exclusive end as the current branch.
          sqlParser.Sql("S_BILL_DUE_DATE", @"   AND A.BILL_DUE_DATE >= TO_DATE(@S_BILL_DUE_DATE, 'YYYY-MM-DD')");
          sqlParser.Sql("E_BILL_DUE_DATE", @"   AND A.BILL_DUE_DATE < TO_DATE(@E_BILL_DUE_DATE, 'YYYY-MM-DD') + 1");
          sqlParser.Sql("S_BILL_OPEN_DATE", @"   AND A.BILL_OPEN_DATE >= TO_DATE(@S_BILL_OPEN_DATE, 'YYYY-MM-DD')");
          sqlParser.Sql("E_BILL_OPEN_DATE", @"   AND A.BILL_OPEN_DATE < TO_DATE(@E_BILL_OPEN_DATE, 'YYYY-MM-DD') + 1");
          // Trusteeship bounds on this branch also drop history bills that have no enabled
          // trusteeship row.
          sqlParser.Sql("S_TRUSTEESHIP_DATE", @"   AND F.TRUSTEESHIP_DATE >= TO_DATE(@S_TRUSTEESHIP_DATE, 'YYYY-MM-DD')");
          sqlParser.Sql("E_TRUSTEESHIP_DATE", @"  AND F.TRUSTEESHIP_DATE < TO_DATE(@E_TRUSTEESHIP_DATE, 'YYYY-MM-DD') + 1");
          sqlParser.Sql("S_COMMISSION_DATE", @"   AND F.COMMISSION_DATE >= TO_DATE(@S_COMMISSION_DATE, 'YYYY-MM-DD')");
          sqlParser.Sql("E_COMMISSION_DATE", @"   AND F.COMMISSION_DATE < TO_DATE(@E_COMMISSION_DATE, 'YYYY-MM-DD') + 1");
          sqlParser.Sql("S_AMOUNT", @"   AND A.AMOUNT >= @S_AMOUNT");
          sqlParser.Sql("E_AMOUNT", @"   AND A.AMOUNT <= @E_AMOUNT");
              
         // Query returns a DataTable instead of the paged dictionary, so the number of rows is
         // limited only by the filters, not by a page size set here.
         return sqlParser.Query(dicParam);
      }

      /// <summary>
      /// 导出下方表格数据-持有汇总表
      /// </summary>
      /// <param name="dicParam"></param>
      /// <returns></returns>
      public DataTable QueryOutData1(IDictionary<string, string> dicParam)
      {
          // Current-table export: the DataTable counterpart of QueryPageData1, matching its SELECT
          // and filters apart from the Chinese aliases.
          SqlQueryParser sqlParser = new SqlQueryParser();
          // IS_ELECTRO is decoded to text and aliased 票据形式, so the exported table holds 电子票据 or
          // 纸质票据 (or NULL for any other code), never the 1 or 2 that the BILL_STATE filter
          // compares against.
          sqlParser.Sql(@"SELECT H.DLR_ACCOUNT_NAME AS 账户,
                               DECODE(SUBSTR(A.BILL_STATE, 1, 1),
                                      '0',
                                      '持有',
                                      '3',
                                      '贴现',
                                      '4',
                                      '到期收款',
                                      '5',
                                      '背书',
                                      '') || DECODE(SUBSTR(A.BILL_STATE, 6, 1),
                                                    '7',
                                                    '汇总',
                                                    '8',
                                                    '发送',
                                                    9,
                                                    '历史',
                                                    '') AS 票据状态,
                               A.PV_COMP_CODE AS 公司代码,
                               A.BILL_NO AS 票据号码,
                               A.BILL_OPEN_NAME AS 出票人,
                               A.BILL_ENDORSER_NAME AS 前手背书人,
                               A.BILL_OPEN_DATE AS 出票日期,
                               A.BILL_DUE_DATE AS 到期日期,
                              to_char( A.AMOUNT, '999,999,999,999,999,999,999,990.00')  AS 票面金额,
                               A.BILL_OPEN_BANK AS 出票银行,
                               A.SIGN_DATE AS 收票日期,
                               G.DLR_SHORT_NAME AS 专营店,
                               A.DISCARD_REMARK AS 备注,
                               G.SAP_DLR_ID AS SAP客户号,
                               DECODE(A.IS_ELECTRO, 1, '电子票据', 2, '纸质票据') AS 票据形式,
                               F.TRUSTEESHIP_DATE AS 托管日期,
                               F.COMMISSION_DATE AS 托收日期
                          FROM T_FI_BILL_INFO A
   
                          LEFT JOIN T_FI_TRUSTEESHIP F ON A.BILL_INFO_ID = F.BILL_ID
                                                      AND F.IS_ENABLE = '1'
                          LEFT JOIN CYVATRA.V_CYVATRA_ORGANIZATION_ALL G ON A.DLR_ID = G.DLR_ID
                          LEFT JOIN (SELECT X.DLR_ACCOUNT_ID, X.DLR_ACCOUNT_CODE, X.DLR_ACCOUNT_NAME
                                       FROM T_VE_DB_DLR_ACCOUNT X
                                      WHERE X.IS_ENABLE = '1'
                                        AND X.MODEL_NAME = 'VE') H ON A.DLR_ACCOUNT_CODE =
                                                                      H.DLR_ACCOUNT_CODE
                         WHERE A.IS_ENABLE = '1'
                              
                        ");
          //公司代码
          sqlParser.Sql("PV_COMP_CODE", @"      AND A.PV_COMP_CODE = @PV_COMP_CODE/*公司代码*/");
          // Even in the export, the BILL_STATE key selects by the electronic/paper flag, not by
          // the state label.
          sqlParser.Sql("BILL_STATE", @"   AND A.IS_ELECTRO = @BILL_STATE");
          sqlParser.Sql("DLR_ID", @"   AND A.DLR_ID = @DLR_ID");
          sqlParser.Like("BILL_OPEN_BANK", @"   AND A.BILL_OPEN_BANK LIKE @BILL_OPEN_BANK");
          sqlParser.Like("BILL_NO", @"   AND A.BILL_NO LIKE @BILL_NO");
          sqlParser.Sql("S_BILL_DUE_DATE", @"   AND A.BILL_DUE_DATE >= TO_DATE(@S_BILL_DUE_DATE, 'YYYY-MM-DD')");
          // An end bound for day D keeps bills due at any time on D, because the comparison is
          // with the midnight that starts D+1.
          sqlParser.Sql("E_BILL_DUE_DATE", @"   AND A.BILL_DUE_DATE < TO_DATE(@E_BILL_DUE_DATE, 'YYYY-MM-DD') + 1");
          sqlParser.Sql("S_BILL_OPEN_DATE", @"   AND A.BILL_OPEN_DATE >= TO_DATE(@S_BILL_OPEN_DATE, 'YYYY-MM-DD')");
          sqlParser.Sql("E_BILL_OPEN_DATE", @"   AND A.BILL_OPEN_DATE < TO_DATE(@E_BILL_OPEN_DATE, 'YYYY-MM-DD') + 1");
          // As in the grid version, trusteeship bounds on this export leave out bills that lack an
          // enabled trusteeship row.
          sqlParser.Sql("S_TRUSTEESHIP_DATE", @"   AND F.TRUSTEESHIP_DATE >= TO_DATE(@S_TRUSTEESHIP_DATE, 'YYYY-MM-DD')");
          sqlParser.Sql("E_TRUSTEESHIP_DATE", @"  AND F.TRUSTEESHIP_DATE < TO_DATE(@E_TRUSTEESHIP_DATE, 'YYYY-MM-DD') + 1");
          sqlParser.Sql("S_COMMISSION_DATE", @"   AND F.COMMISSION_DATE >= TO_DATE(@S_COMMISSION_DATE, 'YYYY-MM-DD')");
          // Collection-date bounds likewise keep only bills whose joined trusteeship row has a
          // COMMISSION_DATE in range.
          sqlParser.Sql("E_COMMISSION_DATE", @"   AND F.COMMISSION_DATE < TO_DATE(@E_COMMISSION_DATE, 'YYYY-MM-DD') + 1");
          sqlParser.Sql("S_AMOUNT", @"   AND A.AMOUNT >= @S_AMOUNT");
          sqlParser.Sql("E_AMOUNT", @"   AND A.AMOUNT <= @E_AMOUNT");
          // Returns only current-table rows, as a DataTable with the Chinese column headings.
          return sqlParser.Query(dicParam);
      }

      /// <summary>
      /// 导出下方表格数据-历史持有汇总表
      /// </summary>
      /// <param name="dicParam"></param>
      /// <returns></returns>
      public DataTable QueryOutData2(IDictionary<string, string> dicParam)
      {
          // History-only export: the DataTable counterpart of QueryPageData2.
          SqlQueryParser sqlParser = new SqlQueryParser();
          // With no union, this SELECT alone sets the column names, and all 票据状态 values come from
          // the 历史- labels. The dates are returned as selected from the table, not turned into
          // text the way the amount is.
          sqlParser.Sql(@"SELECT H.DLR_ACCOUNT_NAME AS 账户,
                               DECODE(SUBSTR(A.BILL_STATE, 1, 1),
                                      '0',
                                      '历史-持有',
                                      '3',
                                      '历史-贴现',
                                      '4',
                                      '历史-到期收款',
                                      '5',
                                      '历史-背书',
                                      '') || DECODE(SUBSTR(A.BILL_STATE, 6, 1),
                                                    '7',
                                                    '历史-汇总',
                                                    '8',
                                                    '历史-发送',
                                                    9,
                                                    '历史',
                                                    '') AS 票据状态,
                               A.PV_COMP_CODE AS 公司代码,
                               A.BILL_NO AS 票据号码,
                               A.BILL_OPEN_NAME AS 出票人,
                               A.BILL_ENDORSER_NAME AS 前手背书人,
                               A.BILL_OPEN_DATE AS 出票日期,
                               A.BILL_DUE_DATE AS 到期日期,
                             to_char(  A.AMOUNT, '999,999,999,999,999,999,999,990.00')  AS 票面金额,
                               A.BILL_OPEN_BANK AS 出票银行,
                               A.SIGN_DATE AS 收票日期,
                               G.DLR_SHORT_NAME AS 专营店,
                               A.DISCARD_REMARK AS 备注,
                               G.SAP_DLR_ID AS SAP客户号,
                               DECODE(A.IS_ELECTRO, 1, '电子票据', 2, '纸质票据') AS 票据形式,
                               F.TRUSTEESHIP_DATE AS 托管日期,
                               F.COMMISSION_DATE AS 托收日期
                          FROM T_FI_BILL_INFO_HIS A
   
                          LEFT JOIN T_FI_TRUSTEESHIP F ON A.BILL_INFO_ID = F.BILL_ID
                                                      AND F.IS_ENABLE = '1'
                          LEFT JOIN CYVATRA.V_CYVATRA_ORGANIZATION_ALL G ON A.DLR_ID = G.DLR_ID
                          LEFT JOIN (SELECT X.DLR_ACCOUNT_ID, X.DLR_ACCOUNT_CODE, X.DLR_ACCOUNT_NAME
                                       FROM T_VE_DB_DLR_ACCOUNT X
                                      WHERE X.IS_ENABLE = '1'
                                        AND X.MODEL_NAME = 'VE') H ON A.DLR_ACCOUNT_CODE =
                                                                      H.DLR_ACCOUNT_CODE
                         WHERE A.IS_ENABLE = '1'  ");
          //公司代码
          sqlParser.Sql("PV_COMP_CODE", @"      AND A.PV_COMP_CODE = @PV_COMP_CODE/*公司代码*/");
          // The BILL_STATE key filters IS_ELECTRO here too, keeping this export in step with
          // QueryPageData2.
          sqlParser.Sql("BILL_STATE", @"   AND A.IS_ELECTRO = @BILL_STATE");
          sqlParser.Sql("DLR_ID", @"   AND A.DLR_ID = @DLR_ID");
          // Bank and bill-number filters use Like, as in every other method.
          sqlParser.Like("BILL_OPEN_BANK", @"   AND A.BILL_OPEN_BANK LIKE @BILL_OPEN_BANK");
          sqlParser.Like("BILL_NO", @"   AND A.BILL_NO LIKE @BILL_NO");
          sqlParser.Sql("S_BILL_DUE_DATE", @"   AND A.BILL_DUE_DATE >= TO_DATE(@S_BILL_DUE_DATE, 'YYYY-MM-DD')");
          sqlParser.Sql("E_BILL_DUE_DATE", @"   AND A.BILL_DUE_DATE < TO_DATE(@E_BILL_DUE_DATE, 'YYYY-MM-DD') + 1");
          // The open-date range keeps history bills opened from the start day through the whole of
          // the end day.
          sqlParser.Sql("S_BILL_OPEN_DATE", @"   AND A.BILL_OPEN_DATE >= TO_DATE(@S_BILL_OPEN_DATE, 'YYYY-MM-DD')");
          sqlParser.Sql("E_BILL_OPEN_DATE", @"   AND A.BILL_OPEN_DATE < TO_DATE(@E_BILL_OPEN_DATE, 'YYYY-MM-DD') + 1");
          sqlParser.Sql("S_TRUSTEESHIP_DATE", @"   AND F.TRUSTEESHIP_DATE >= TO_DATE(@S_TRUSTEESHIP_DATE, 'YYYY-MM-DD')");
          sqlParser.Sql("E_TRUSTEESHIP_DATE", @"  AND F.TRUSTEESHIP_DATE < TO_DATE(@E_TRUSTEESHIP_DATE, 'YYYY-MM-DD') + 1");
          sqlParser.Sql("S_COMMISSION_DATE", @"   AND F.COMMISSION_DATE >= TO_DATE(@S_COMMISSION_DATE, 'YYYY-MM-DD')");
          sqlParser.Sql("E_COMMISSION_DATE", @"   AND F.COMMISSION_DATE < TO_DATE(@E_COMMISSION_DATE, 'YYYY-MM-DD') + 1");
          // The amount range tests the numeric history column; both bounds are inclusive.
          sqlParser.Sql("S_AMOUNT", @"   AND A.AMOUNT >= @S_AMOUNT");
          sqlParser.Sql("E_AMOUNT", @"   AND A.AMOUNT <= @E_AMOUNT");
         // Query runs the history-only text with dicParam and returns the DataTable; nothing here
         // sorts the rows.
         return sqlParser.Query(dicParam);
      }




    }
}
