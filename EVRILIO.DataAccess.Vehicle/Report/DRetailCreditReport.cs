/*
 * Assembles three Oracle report queries in SqlQueryParser and returns each result as a DataTable.
 * Each method appends fixed SQL and optional keyed filter fragments in the order they must appear
 * in the statement. It then runs the query once, passing the same dictionary that supplies the
 * @-placeholders. The two bank reports join a per-dealer totals subquery to a per-bank PIVOT, and
 * the PIVOT's IN list is spliced in as literal text through QuoteListBody. Ratios are computed in
 * SQL and returned as text ending in a percent sign.
 */
using System.Collections.Generic;
using System.Data;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Report
{
    /// <summary>
    /// Has no state, so each call builds its own parser and the methods share only the
    /// QuoteListBody helper.
    /// </summary>
    public class DRetailCreditReport
    {
        /// <summary>
        /// Counts purchase-intent rows per dealer, brand, series and car type, together with how
        /// many of them have IS_CREDIT = '1'. The outer query turns each pair of counts into the
        /// 分期占比 text.
        /// </summary>
        public DataTable QueryIntentCustCreditReport(IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlParser = new SqlQueryParser();
            // The CASE guards against dividing by a zero count. With 8 intents of which 3 are
            // credit, 3.0 / 8 * 100 = 37.5, which the '990.99' mask formats as 37.50 (Oracle pads
            // the sign position with a space), giving 37.50% with the appended sign. The mask
            // holds values up to 999.99.
            sqlParser.Sql(@"SELECT A.*,
                               CASE
                                 WHEN 购车意向客户数 <> 0 THEN
                                  TO_CHAR((分期意向客户量 + 0.0) / 购车意向客户数 * 100, '990.99') || '%'
                                 ELSE
                                  '0.00%'
                               END AS 分期占比
                          FROM (SELECT BD.DLR_SHORT_NAME AS 专营店,
                                       P.CAR_BRAND_CN AS 品牌,
                                       P.CAR_SERIES_CN AS 车系,
                                       P.SMALL_CAR_TYPE_CODE AS 车型,
                                       NVL(COUNT(1), 0) AS 购车意向客户数,
                                       NVL(COUNT(CASE
                                                   WHEN CA.IS_CREDIT = '1' THEN
                                                    1
                                                 END),
                                           0) AS 分期意向客户量
                                  FROM T_MDM_DLR_CUST_INTENT CA
                                  JOIN T_MDM_DLR_CUST_INFO CU ON CA.DLR_CUST_NO = CU.DLR_CUST_NO
                                                             AND CA.IS_ENABLE = '1'
                                                             AND CU.IS_ENABLE = '1'
                                 INNER JOIN T_MDM_ORG_DLR BD ON CU.DLR_ID = BD.DLR_ID
                                                            AND BD.IS_ENABLE = '1'
                                  LEFT JOIN V_VE_BASE_CARTYPECONFIG P ON P.SMALL_CAR_TYPE_CODE =
                                                                         CA.INTENT_CAR_TYPE
                                 WHERE 1 = 1
                        ");

            // The dealer filter goes into the inner WHERE, before grouping. The raw value, the
            // column and 600 are handed to StringHelper.GetQueryConditionUseOr, and whatever
            // condition it returns is appended.
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("DLR_ID")))
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], "BD.DLR_ID",600));
            }
            // This key is tested only for presence, so an empty value still adds the IN clause.
            // Because P is left-joined, a condition on P here in the WHERE drops intents that have
            // no matching car-type config row.
            if (dicParam.ContainsKey("CAR_BRAND_CODE"))
            {
                // IN needs each brand code quoted. QuoteListBody returns the inner text, and the
                // surrounding quote and parentheses are added here.
                sqlParser.Sql("           AND P.CAR_BRAND_CODE IN ('" + QuoteListBody(dicParam["CAR_BRAND_CODE"]) + "')");
            }

            // Each keyed fragment names the dictionary key whose value its @-placeholder takes.
            // The end bound adds one day and uses a strict <, so rows from any time on the end day
            // itself are included.
            sqlParser.Sql("DATE_BEG", @"           AND CA.CREATED_DATE >= TO_TIMESTAMP(@DATE_BEG, 'YYYY/MM/DD')");
            sqlParser.Sql("DATE_END", @"           AND CA.CREATED_DATE < TO_TIMESTAMP(@DATE_END, 'YYYY/MM/DD') + 1");
            sqlParser.Sql("CAR_CONFIG_ID", @"           AND P.CAR_CONFIG_ID = @CAR_CONFIG_ID");
            // This closes the inner select and groups it. Every fragment meant for the inner WHERE
            // must be appended before this call.
            sqlParser.Sql(@"         GROUP BY BD.DLR_SHORT_NAME,
                                          P.CAR_BRAND_CN,
                                          P.CAR_SERIES_CN,
                                          P.SMALL_CAR_TYPE_CODE) A where 1=1 ");


            // The dealer-name filter tests the outer alias 专营店, so it runs on grouped rows rather
            // than on the joined detail rows.
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("DLR_NAME")))
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_NAME"], "A.专营店", 600));
            }

            sqlParser.Sql(@" ORDER BY A.品牌, A.专营店, A.车系, A.车型
                        ");

            // The same dictionary is passed again here, after the text is complete, so that the
            // @-placeholders are bound from it.
            DataTable dt = sqlParser.Query(dicParam);

            return dt;
        }


        /// <summary>
        /// For each dealer, counts sale orders excluding sale types 3 and 4, then pivots the count
        /// of BUY_MODLE_ID = '2' orders into one column per bank name. It fails early if no bank
        /// code list is given.
        /// </summary>
        public DataTable QuerySaleOrderCustCreditReport(IDictionary<string, string> dicParam)
        {
            if (!dicParam.ContainsKey("BANK_CODE_LIST"))
            {
                throw new DataAccessException("参数_银行信息没有传入！");
            }

            SqlQueryParser sqlParser = new SqlQueryParser();

            // The outer select returns the dealer short name, the pivoted bank columns and two
            // ratios over 合同量. The COUNT(CASE … END) forms count only rows where the condition
            // holds, because rows that don't match yield null.
            sqlParser.Sql(@"SELECT  DLR.DLR_SHORT_NAME 专营店简称, C.* ,
                        CASE WHEN 合同量 <> 0 THEN TO_CHAR((合计 + 0.0)/合同量 * 100,'990.99')||'%' ELSE '0.00%' END AS 分期占比 ,
                        CASE WHEN 合同量 <> 0 THEN TO_CHAR(( 贴息量 + 0.0 ) / 合同量 * 100 ,'990.99')|| '%' ELSE '0.00%' END AS 贴息占比 
                        FROM  
                        ( SELECT    M.DLR_ID ,
                        COUNT(1) AS 合同量 ,COUNT(CASE M.BUY_MODLE_ID WHEN 2 THEN 1 END) AS 合计 , 
                        COUNT(CASE WHEN M.BUY_TYPE_ID = '2' THEN 1 END) AS 贴息量 
                        FROM      T_VE_BU_SALE_ORDER M 
                        INNER JOIN T_VE_BU_SALE_ORDER_D D ON M.SALE_ORDER_ID = D.SALE_ORDER_ID  AND M.DLR_ID=D.SALE_DLR_ID
                        LEFT JOIN T_VE_DB_CREDIT_BANK BI ON D. LOAN_BANK_CODE= BI.CBANK_ID AND BI.DLR_ID=D.SALE_DLR_ID 
                        INNER JOIN V_VE_BASE_CARTYPECONFIG PD ON D.CAR_CONFIG_ID = PD.CAR_CONFIG_ID AND D.CAR_BRAND_CODE=PD.CAR_BRAND_CODE
                        WHERE     M.IS_ENABLE = '1' AND M.SALE_TYPE_ID NOT IN('3','4') 
                        ");
            // The date and config filters go into the totals subquery here and are repeated for
            // the bank subquery below. This keeps both halves over the same orders.
            sqlParser.Sql("DATE_BEG", "AND M.SALE_ORDER_DATE >= TO_DATE(@DATE_BEG,'YYYY/MM/DD')");
            sqlParser.Sql("DATE_END", "AND M.SALE_ORDER_DATE < TO_DATE(@DATE_END,'YYYY/MM/DD')+1");
            sqlParser.Sql("CAR_CONFIG_ID", "AND D.CAR_CONFIG_ID=@CAR_CONFIG_ID");
            // This closes the totals subquery A and starts the per-bank subquery. That subquery
            // inner-joins the bank table, so only orders with a bank row are counted per bank.
            sqlParser.Sql(@" GROUP BY  M.DLR_ID
                         ) A  
                        LEFT JOIN 
                        ( SELECT    BS.DLR_ID, BS.DLR_SHORT_NAME
                        FROM   T_MDM_ORG_DLR BS ) B ON A.DLR_ID = B.DLR_ID
                        LEFT JOIN 
                         (SELECT * FROM(
                        SELECT  M.DLR_ID ,BI.CBANK_SHORT_NAME ,COUNT(1) AS COUNTNUM 
                        FROM    T_VE_BU_SALE_ORDER M 
                        INNER JOIN T_VE_BU_SALE_ORDER_D D ON M.SALE_ORDER_ID = D.SALE_ORDER_ID AND M.DLR_ID=D.SALE_DLR_ID 
                        INNER JOIN T_VE_DB_CREDIT_BANK BI ON D.LOAN_BANK_CODE = BI.CBANK_ID 
                        INNER JOIN V_VE_BASE_CARTYPECONFIG PD ON D.CAR_CONFIG_ID = PD.CAR_CONFIG_ID AND D.CAR_BRAND_CODE=PD.CAR_BRAND_CODE
                        WHERE M.BUY_MODLE_ID = '2' AND M.SALE_TYPE_ID NOT IN('3','4') AND M.IS_ENABLE = '1'
                        ");
            sqlParser.Sql("DATE_BEG", "AND M.SALE_ORDER_DATE >= TO_DATE(@DATE_BEG,'YYYY/MM/DD')");
            sqlParser.Sql("DATE_END", "AND M.SALE_ORDER_DATE < TO_DATE(@DATE_END,'YYYY/MM/DD')+1");
            // The bank-code filter applies only to the per-bank half. The totals in A still cover
            // every bank.
            sqlParser.Sql("BANK_CODE_LIST", "AND D.LOAN_BANK_CODE IN (@BANK_CODE_LIST)");
            sqlParser.Sql("CAR_CONFIG_ID", "AND D.CAR_CONFIG_ID=@CAR_CONFIG_ID");
            sqlParser.Sql(@"GROUP BY M.DLR_ID ,  BI.CBANK_SHORT_NAME)
                        ");
            // A PIVOT IN list takes constants, so the bank names are written into the SQL text.
            // Each (dealer, bank) pair comes from one grouped row, so SUM returns that row's
            // count. A dealer with no orders for a listed bank gets null in that column.
            sqlParser.Sql(" PIVOT(SUM(COUNTNUM) FOR CBANK_SHORT_NAME IN( '" + QuoteListBody(dicParam["BANK_NAME_LIST"]) + "' )");
            // The final JOIN to T_MDM_ORG_DLR on A.DLR_ID is inner, so only dealers found in that
            // table appear.
            sqlParser.Sql(@" ))C  ON C.DLR_ID = B.DLR_ID  
                    JOIN T_MDM_ORG_DLR DLR ON DLR.DLR_ID=A.DLR_ID where 1=1 
                        ");
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("DLR_NAME")))
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_NAME"], "DLR.DLR_SHORT_NAME", 600));
            }

            DataTable dt = sqlParser.Query(dicParam);

            return dt;
        }


        /// <summary>
        /// Like QuerySaleOrderCustCreditReport, but counts orders by their delivery record rather
        /// than by order date. It excludes sale types 3, 4 and 7 and reports the 渗透率 and 贴息占比
        /// ratios over 销售交车量.
        /// </summary>
        public DataTable QueryDoneCustCreditReport(IDictionary<string, string> dicParam)
        {
            if (!dicParam.ContainsKey("BANK_CODE_LIST"))
            {
                throw new DataAccessException("参数_银行信息没有传入！");
            }

            SqlQueryParser sqlParser = new SqlQueryParser();

            // Subquery DE keeps, for each order line, the delivery row that no other row with the
            // same SALE_ORDER_D_ID predates by CREATED_DATE. Two rows sharing the earliest
            // timestamp are both kept. ACHIDELIVERDATE takes the actual date when the status is
            // '1' and the planned date when it is '0'. Any other status gives null, which fails
            // both date bounds.
            sqlParser.Sql(@"SELECT  DLR.DLR_SHORT_NAME 专营店简称,
                            CASE WHEN 销售交车量 <> 0 THEN TO_CHAR(( 合计 + 0.0 ) / 销售交车量 * 100,'990.99')||'%' ELSE '0.00%' END  AS 渗透率 , 
                            CASE WHEN 销售交车量 <> 0 THEN TO_CHAR(( 贴息量 + 0.0 ) / 销售交车量 * 100,'990.99')||'%'  ELSE '0.00%' END AS 贴息占比  
                        FROM (
                             SELECT  M.DLR_ID,
                             COUNT(1) AS 销售交车量 ,COUNT(CASE BUY_MODLE_ID WHEN 2 THEN 1 END) AS 合计 , 
                             COUNT(CASE WHEN M.BUY_TYPE_ID = '2' THEN 1 END) AS 贴息量 
                             FROM  T_VE_BU_SALE_ORDER M 
                             INNER JOIN T_VE_BU_SALE_ORDER_D D ON M.SALE_ORDER_ID = D.SALE_ORDER_ID AND M.DLR_ID=D.SALE_DLR_ID
                             INNER JOIN ( SELECT CASE WHEN NM.DELIVERY_STATUS = '1'
                                                                           THEN NM.DELIVERY_DATE
                                                                           WHEN NM.DELIVERY_STATUS = '0'
                                                                           THEN NM.PRE_DELIVERY_DATE
                                                                      END AS ACHIDELIVERDATE ,
                                                                      NM.SALE_ORDER_D_ID ,
                                                                      NM.CREATED_DATE,
                                                                      NM.DLR_ID
                                                               FROM   T_VE_BU_DELIVERY_ORDER NM
                                                               WHERE  NOT EXISTS ( SELECT 1
                                                                                   FROM   T_VE_BU_DELIVERY_ORDER DE
                                                                                   WHERE  DE.SALE_ORDER_D_ID = NM.SALE_ORDER_D_ID
                                                                                          AND NM.CREATED_DATE > DE.CREATED_DATE )
                                                             ) DE ON DE.SALE_ORDER_D_ID = D.SALE_ORDER_D_ID AND DE.DLR_ID=D.SALE_DLR_ID 
                             LEFT JOIN T_VE_DB_CREDIT_BANK BI ON D.LOAN_BANK_CODE = BI.CBANK_ID AND BI.DLR_ID=D.SALE_DLR_ID 
                            INNER JOIN V_VE_BASE_CARTYPECONFIG PD ON D.CAR_CONFIG_ID = PD.CAR_CONFIG_ID AND D.CAR_BRAND_CODE=PD.CAR_BRAND_CODE
                             WHERE     M.IS_ENABLE = '1' AND M.SALE_TYPE_ID NOT IN('3','4','7')  
                        ");
            // The date bounds test ACHIDELIVERDATE from DE, not the order date. The same pair is
            // repeated for the per-bank half below.
            sqlParser.Sql("DATE_BEG", "     AND DE.ACHIDELIVERDATE >=  TO_DATE(@DATE_BEG, 'YYYY/MM/DD') ");
            sqlParser.Sql("DATE_END", "     AND DE.ACHIDELIVERDATE < TO_DATE(@DATE_END, 'YYYY/MM/DD')+1");
            sqlParser.Sql("CAR_CONFIG_ID", "     AND PD.CAR_CONFIG_ID=@CAR_CONFIG_ID");
            sqlParser.Sql(@"     GROUP BY  M.DLR_ID
                            )A  
                        LEFT JOIN (SELECT    
                            BS.DLR_ID,BS.DLR_SHORT_NAME FROM  
                             T_MDM_ORG_DLR BS 
                            ) B  ON A.DLR_ID = B.DLR_ID 
                         LEFT JOIN (   SELECT * 
                              FROM(
                               SELECT  M.DLR_ID 
                            ,BI.CBANK_SHORT_NAME ,COUNT(1) AS COUNTNUM  
                             FROM    T_VE_BU_SALE_ORDER M  
                            INNER JOIN T_VE_BU_SALE_ORDER_D D ON M.SALE_ORDER_ID = D.SALE_ORDER_ID AND M.DLR_ID=D.SALE_DLR_ID
                             INNER JOIN ( SELECT CASE WHEN NM.DELIVERY_STATUS = '1'
                                                                           THEN NM.DELIVERY_DATE
                                                                           WHEN NM.DELIVERY_STATUS = '0'
                                                                           THEN NM.PRE_DELIVERY_DATE
                                                                      END AS ACHIDELIVERDATE ,
                                                                      NM.SALE_ORDER_D_ID ,
                                                                      NM.CREATED_DATE,
                                                                      NM.DLR_ID
                                                               FROM   T_VE_BU_DELIVERY_ORDER NM
                                                               WHERE  NOT EXISTS ( SELECT 1
                                                                                   FROM   T_VE_BU_DELIVERY_ORDER DE
                                                                                   WHERE  DE.SALE_ORDER_D_ID = NM.SALE_ORDER_D_ID
                                                                                          AND NM.CREATED_DATE > DE.CREATED_DATE )
                                                             ) DE ON DE.SALE_ORDER_D_ID = D.SALE_ORDER_D_ID  
                        LEFT JOIN T_VE_DB_CREDIT_BANK BI ON D.LOAN_BANK_CODE = BI.CBANK_ID 
                        INNER JOIN V_VE_BASE_CARTYPECONFIG PD ON D.CAR_CONFIG_ID = PD.CAR_CONFIG_ID
                             WHERE M.BUY_MODLE_ID = '2' AND M.SALE_TYPE_ID NOT IN('3','4','7') AND M.IS_ENABLE = '1'
                        ");
            sqlParser.Sql("DATE_BEG", "     AND DE.ACHIDELIVERDATE >= TO_DATE(@DATE_BEG,'YYYY/MM/DD')");
            sqlParser.Sql("DATE_END", "     AND DE.ACHIDELIVERDATE < TO_DATE(@DATE_END,'YYYY/MM/DD')+1");
            sqlParser.Sql("BANK_CODE_LIST", "     AND D.LOAN_BANK_CODE IN ( @BANK_CODE_LIST )");
            sqlParser.Sql("CAR_CONFIG_ID", "     AND D.CAR_CONFIG_ID=@CAR_CONFIG_ID");
            // Only dealer ID, bank name and the count leave this subquery, so PIVOT groups by
            // dealer alone.
            sqlParser.Sql(@"     GROUP BY M.DLR_ID ,  BI.CBANK_SHORT_NAME 
                            )A 
                        ");
            // Each pivot cell again comes from one grouped row, so MAX returns that row's count.
            // The outer select list reads the ratios from A and the name from DLR.
            sqlParser.Sql("    PIVOT(MAX(COUNTNUM) FOR CBANK_SHORT_NAME IN( '" + QuoteListBody(dicParam["BANK_NAME_LIST"]) + @"' )))   C ON C.DLR_ID = A.DLR_ID
                    JOIN T_MDM_ORG_DLR DLR ON DLR.DLR_ID=A.DLR_ID where 1=1 ");
            if (!StringHelper.IsNullOrEmpty(dicParam.SafeGet("DLR_NAME")))
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_NAME"], "DLR.DLR_SHORT_NAME", 600));
            }
            DataTable dt = sqlParser.Query(dicParam);

            return dt;
        }

        /// <summary>
        /// Builds the inside of a quoted SQL list from comma-separated text. Each item is trimmed,
        /// one layer of surrounding single quotes is removed, and any remaining quote is doubled.
        /// For example, A, 'B' ,C'D becomes A','B','C''D, and the caller's outer quotes complete it
        /// as 'A','B','C''D'. An empty string yields one empty item. A null list throws from Split.
        /// </summary>
        private static string QuoteListBody(string list)
        {
            string[] items = list.Split(',');
            for (int i = 0; i < items.Length; i++)
            {
                // Trimming spaces before and after removing the quotes handles input such as ' B '
                // with spaces both inside and outside the quotes. Replace runs last, so only
                // quotes inside a name get doubled.
                items[i] = items[i].Trim().Trim('\'').Trim().Replace("'", "''");
            }
            return string.Join("','", items);
        }
    }
}
