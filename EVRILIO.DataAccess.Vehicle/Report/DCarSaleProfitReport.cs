/*
 * Builds a car-sales gross-profit report for delivered sales sub-orders: one large select joins
 * each sub-order to its customer, car type, delivery, discount, agent items, accessories,
 * insurance rebates and in-stock cost, and optional filters are appended to the same parser. The
 * query result is summed column by column into a one-row totals table. The result dictionary
 * always carries that table under DT_TOTAL, together with either a page from QueryPage or the full
 * unpaged table. The condition dictionary passed in is changed in place, because each dealer ID
 * from the list is added to it as its own parameter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Report
{
    /// <summary>
    /// Holds no fields, and each call builds its own parser and result, so concurrent calls do not
    /// share state through this class.
    /// </summary>
    public class DCarSaleProfitReport
    {
        /// <summary>
        /// 查询车销毛利报表
        /// </summary>
        /// <param name="dicData">查询条件</param>
        /// <returns>车销毛利列表</returns>
        public IDictionary<string, object> QueryCarSaleProfitReportByPage(IDictionary<string, string> dicData)
        {
            // Fragments are appended in call order, and every later filter starts with AND, so the
            // base select ending in WHERE 1 = 1 must be added first for the text to stay valid
            // SQL.
            var sqlPar = new SqlQueryParser();
            // The 1.17 divisor removes a 17% tax from the gross figures, so a FACT_PRICE of 117000
            // gives a NOTAX of 100000. The final PROFIT uses the tax-inclusive price and cost, so
            // it is not the sum of CAR_PROFIT and the other pretax parts. The cost join takes the
            // latest qualifying in-stock record for the VIN at the parent dealer.
            sqlPar.Sql(@"SELECT X.DLR_SHORT_NAME, /*专营店名称*/
                B.SALE_CONTRACT_CODE, /*销售合同号*/
                C.CUST_NAME, /*客户名称*/
                II.SMALL_CAR_TYPE_CN, /*车型小类中文名*/
                II.SMALL_CAR_TYPE_CODE, /*车型小类编码*/
                B.FACT_PRICE, /*实收车款*/
                B.INVOICE_PRICE, /*发票金额*/
                NVL(ROUND（B.FACT_PRICE / 1.17, 2）, 0) NOTAX, /*新车收入(不含税)*/
                ROUND(NVL(KK.WITH_TAX_COST, 0) / 1.17, 2) WITH_TAX_COST, /*新车成本(不含税)*/
                NVL(G.FAVO_AMOUNT, 0) FAVO, /*销售折让*/
                (NVL(ROUND(B.FACT_PRICE / 1.17, 2), 0) -
                ROUND(NVL(KK.WITH_TAX_COST, 0) / 1.17, 2)) CAR_PROFIT, /*新车毛利*/
                NVL(ROUND(OO.SALE_AMOUNT, 2), 0) ACCE_FACT_AMOUNT, /*精品销售金额*/
                NVL(ROUND(OOD.COST_AMOUNT, 2), 0) ACCE_COST, /*精品成本*/
                NVL(ROUND(OO.SALE_AMOUNT - OOD.COST_AMOUNT, 2), 0) ACCE_PROFIT, /*精品毛利*/
                NVL((SELECT SUM(NVL(TT.FORCE_INSURE_RETURN_GAIN, 0) +
                                NVL(TT.BU_INSURE_RETURN_GAIN, 0))
                        FROM AI.T_AI_BU_INSURE_ORDER TT
                    WHERE B.VIN = TT.VIN
                        AND B.SALE_DLR_ID = TT.DLR_ID
                        AND TT.LINK_NO = B.SUB_SALE_ORDER_CODE),
                    0) SURANCE_PROFIT, /*保险返利*/
                NVL(I.AGENT_ITEM_PRICE, 0) AGENT_ITEM_PRICE, /*上牌实收*/
                NVL(WW.AGENT_ITEM_PRICE, 0) BUY_TAX, /*购置税*/
                NVL(I.AGENT_ITEM_BANC_FEE, 0) AGENT_ITEM_BANC_FEE, /*上牌管理费*/
                NVL(I.AGENT_ITEM_PRICE, 0) - NVL(I.AGENT_ITEM_BANC_FEE, 0) CARD_PROFIT, /*上牌利润*/
                (NVL(ROUND（B.FACT_PRICE, 2）, 0) - ROUND(NVL(KK.WITH_TAX_COST, 0), 2)) +
                NVL(ROUND((OO.SALE_AMOUNT - OOD.COST_AMOUNT), 2), 0) +
                NVL(I.AGENT_ITEM_PRICE, 0) - NVL(I.AGENT_ITEM_BANC_FEE, 0) +
                NVL(NVL((SELECT SUM(NVL(TT.FORCE_INSURE_RETURN_GAIN, 0) +
                                    NVL(TT.BU_INSURE_RETURN_GAIN, 0))
                            FROM AI.T_AI_BU_INSURE_ORDER TT
                        WHERE B.VIN = TT.VIN
                            AND B.SALE_DLR_ID = TT.DLR_ID
                            AND TT.LINK_NO = B.SUB_SALE_ORDER_CODE),
                        0),
                    0.00) PROFIT, /*最终利润*/
                (SELECT EMP_NAME
                    FROM MDM.T_MDM_ORG_EMPLOYEE
                    WHERE EMP_ID = A.CA_EMP_ID
                    AND DLR_ID = A.DLR_ID) AS EMP_NAME, /*销售业代*/
                TO_CHAR(A.SALE_ORDER_DATE, 'YYYY-MM-DD HH24:MI:SS') SALE_ORDER_DATE, /*销售订单日期*/
                TO_CHAR(F.DELIVERY_DATE, 'YYYY-MM-DD HH24:MI:SS') DELIVERY_DATE, /*交车日期*/
                B.FACTORY_POINT_AMOUNT, /*主机厂积分金额*/
                B.DLR_POINT_AMOUNT, /*专营店积分金额*/
                B.CONSUME_CARD_AMOUNT, /*会员卡消费金额*/
                CYVATRA.F_DB_GETLOOKVALUE('VE0112', A.SALE_CHANNELS_ID, '') SALE_CHANNELS_NAME, /*销售渠道*/
                CYVATRA.F_DB_GETLOOKVALUE('VE0018', A.BUY_MODLE_ID, '') SALE_MODLE_NAME, /*销售方式*/
                B.VIN
            FROM VE.T_VE_BU_SALE_ORDER A
            JOIN VE.T_VE_BU_SALE_ORDER_D B ON A.SALE_ORDER_ID = B.SALE_ORDER_ID
                                        AND A.SALE_TYPE_ID NOT IN ('4', '7') /*销售类型值列表VE0026*/
                                        AND B.SALE_ORDER_STATE IN ('04', '05') /*子订单状态值列表VE0020*/
                                        AND NVL(B.ABNORMAL_TYPE, '0') = '0' /*异常状态值列表VE0021*/
            LEFT JOIN MDM.T_MDM_DLR_CUST_INFO C ON A.BUY_CUST_ID = C.DLR_CUST_NO
            LEFT JOIN MDM.T_MDM_VE_CAR_CONFIG CON ON B.CAR_CONFIG_ID =
                                                    CON.CAR_CONFIG_ID
            LEFT JOIN MDM.T_MDM_SMALL_CAR_TYPE II ON CON.SMALL_CAR_TYPE_ID =
                                                    II.SMALL_CAR_TYPE_ID
            LEFT JOIN VE.T_VE_BU_DELIVERY_ORDER F ON F.SALE_ORDER_D_ID =
                                                    B.SALE_ORDER_D_ID
            LEFT JOIN VE.T_VE_BU_SALE_ORDER_FAVO G ON B.SALE_ORDER_D_ID =
                                                    G.SALE_ORDER_D_ID
                                                AND G.FAVO_STATE = '1'
                                                AND B.SALE_DLR_ID = G.DLR_ID
            LEFT JOIN VE.T_VE_BU_SALE_ORDER_AGENT H ON H.SALE_ORDER_D_ID =
                                                        B.SALE_ORDER_D_ID
                                                    AND H.DLR_ID = B.SALE_DLR_ID
            LEFT JOIN VE.T_VE_BU_SALE_ORDER_AGENT_D I ON H.SALE_ORDER_AGENT_ID =
                                                        I.SALE_ORDER_AGENT_ID
                                                    AND I.AGENT_ITEM_CODE = 'a'
                                                    AND H.DLR_ID = I.DLR_ID
            LEFT JOIN VE.T_VE_BU_SALE_ORDER_AGENT_D WW ON H.SALE_ORDER_AGENT_ID =
                                                        WW.SALE_ORDER_AGENT_ID
                                                    AND WW.AGENT_ITEM_CODE = 'c'
                                                    AND H.DLR_ID = WW.DLR_ID
            LEFT JOIN (SELECT O.SALE_ORDER_D_ID,
                            O.SALE_ORDER_ACCE_ID,
                            ROUND(SUM(NVL(O.FACT_AMOUNT, 0)), 2) SALE_AMOUNT
                        FROM VE.T_VE_BU_SALE_ORDER_ACCE O
                        WHERE O.IS_ENABLE = '1'
                        GROUP BY O.SALE_ORDER_D_ID, O.SALE_ORDER_ACCE_ID) OO ON OO.SALE_ORDER_D_ID =
                                                                                B.SALE_ORDER_D_ID
            LEFT JOIN (SELECT OD.SALE_ORDER_ACCE_ID,
                    ROUND(SUM(NVL(PS.STORE_COST, 0)), 2) COST_AMOUNT
               FROM VE.T_VE_BU_SALE_ORDER_ACCE_D OD,
                    PA.T_PA_BU_DLR_STORAGE       PS,
                    PA.V_PA_QUERY_PART_LIST      LI   
              WHERE OD.PART_NO = PS.PART_NO
              AND PS.PART_ID=LI.PART_ID
              AND OD.DLR_ID=PS.DLR_ID
             GROUP BY OD.SALE_ORDER_ACCE_ID) OOD ON OO.SALE_ORDER_ACCE_ID =
                                                                OOD.SALE_ORDER_ACCE_ID
            LEFT JOIN MDM.T_MDM_ORG_DLR DD ON B.SALE_DLR_ID = DD.DLR_ID
            LEFT JOIN VE.T_VE_BU_IN_STORE_ORDER_D KK ON B.VIN = KK.VIN
                                                    AND KK.INSTOCK_TYPE IN
                                                        ('1', '2', '3')
                                                    AND KK.DLR_ID = DD.PARENT_DLR_ID
                                                    AND KK.IS_ENABLE = '1'
                                                    AND NVL(KK.WITH_TAX_COST, 0) > 0
                                                    AND NOT EXISTS
            (SELECT 1
                                                            FROM VE.T_VE_BU_IN_STORE_ORDER_D X
                                                        WHERE X.VIN = B.VIN
                                                            AND X.IS_ENABLE = '1'
                                                            AND NVL(X.WITH_TAX_COST, 0) > 0
                                                            AND X.INSTOCK_TYPE NOT IN
                                                                ('4', '5', '6', '7', '8')
                                                            AND X.DLR_ID = KK.DLR_ID
                                                            AND X.IN_STOCK_DATE >
                                                                KK.IN_STOCK_DATE)
            LEFT JOIN VE.T_VE_BU_IN_STORE_ORDER JJ ON KK.IN_STORE_ID = JJ.IN_STORE_ID
                                                AND KK.DLR_ID = JJ.DLR_ID
            INNER JOIN MDM.T_MDM_ORG_DLR X ON A.DLR_ID = X.DLR_ID
            WHERE 1 = 1 ");

            // Spaces and quotes are stripped and each dealer ID is bound under its own parameter
            // name, written back into dicData so the query and the paged query both see them.
            if (dicData.ContainsKey("DLR_ID_LIST") && dicData["DLR_ID_LIST"].ToString().Trim() != "")
            {
                // For the input "'D1', 'D2'" the quotes and spaces are removed, giving "D1,D2",
                // which splits into D1 and D2. A trailing comma leaves an empty last element,
                // which is bound like any other ID.
                string[] dlrIds = dicData["DLR_ID_LIST"].ToString().Trim().Replace("'", "").Replace(" ", "").Split(',');
                // Placeholder names are collected in the same order as the IDs, so position i in
                // the IN list always matches the value stored under DLR_ID_LIST_IN plus i.
                var dlrIdNames = new List<string>();
                // One parameter per ID keeps the dealer values out of the SQL text; only the
                // generated placeholder names are joined into the statement.
                for (int i = 0; i < dlrIds.Length; i++)
                {
                    // The index suffix makes each name unique, giving DLR_ID_LIST_IN0,
                    // DLR_ID_LIST_IN1 and so on. Any key already present under one of these names
                    // is overwritten.
                    string name = "DLR_ID_LIST_IN" + i;
                    // The value has to live in dicData because both Query and QueryPage take their
                    // parameter values from that dictionary.
                    dicData[name] = dlrIds[i];
                    dlrIdNames.Add("@" + name);
                }
                // With two IDs this appends " AND A.DLR_ID IN (@DLR_ID_LIST_IN0,@DLR_ID_LIST_IN1)
                // ". The filter is on the order's dealer A.DLR_ID, not on the sub-order's
                // SALE_DLR_ID.
                sqlPar.Sql(" AND A.DLR_ID IN (" + string.Join(",", dlrIdNames.ToArray()) + ") ");
            }

            // Only the presence of the key is checked here, so an empty CAR_BRAND_CODE is still
            // handed to the helper, and the helper decides what text, if any, is added.
            if (dicData.ContainsKey("CAR_BRAND_CODE"))
            {
                // The brand condition is built by a helper that receives the raw value and a limit
                // of 600.
                sqlPar.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_BRAND_CODE"], "A.CAR_BRAND_CODE", 600));
            } 

            // The end date is used only when a start date key exists, and the +1 makes END_DATE
            // inclusive of that whole day: 2020-01-31 covers up to but not including 2020-02-01.
            if (dicData.ContainsKey("START_DATE"))
            {
                // The lower bound is on the delivery date from the left-joined delivery order, so
                // any sale without a delivery row has a null DELIVERY_DATE and drops out once a
                // start date filter applies.
                sqlPar.Sql("START_DATE", " AND F.DELIVERY_DATE >= TO_DATE(@START_DATE, 'YYYY-MM-DD') ");
                // Both dates are parsed with the YYYY-MM-DD mask, so text in another layout makes
                // TO_DATE fail when the query runs, not here.
                sqlPar.Sql("END_DATE", " AND F.DELIVERY_DATE < TO_DATE(@END_DATE, 'YYYY-MM-DD')+1  ");
            }

            // Only the exact text TRUE, after trimming, turns on the filter for rows that carry
            // point amounts.
            if (dicData.ContainsKey("CHECK_STATE") && dicData["CHECK_STATE"].ToString().Trim() == "TRUE")
            {
                // The test is IS NOT NULL, so a point amount of zero still passes. A row passes
                // when either the factory or the dealer amount is present.
                sqlPar.Sql(" AND (B.FACTORY_POINT_AMOUNT IS NOT NULL OR B.DLR_POINT_AMOUNT IS NOT NULL) ");
            }

            // The totals are always taken from the full, unpaged result, so DT_TOTAL covers every
            // matching row, not just the current page.
            DataTable dt = sqlPar.Query(dicData, null);
            // The clone keeps the result's columns, so the totals row can be written into the same
            // column names.
            DataTable dtSum = dt.Clone();
            // The row takes the cloned schema from dtSum, but it belongs to no table until it is
            // added after the totals are filled in.
            DataRow newRow = dtSum.NewRow();
            // There are fifteen accumulators, one per numeric column summed below. All start at
            // zero, so an empty result still yields a totals row of zeros.
            double FACT_PRICE = 0;
            double INVOICE_PRICE = 0;
            double NOTAX = 0;
            double WITH_TAX_COST = 0;
            double FAVO = 0;
            double CAR_PROFIT = 0;
            double ACCE_FACT_AMOUNT = 0;
            double ACCE_COST = 0;
            double ACCE_PROFIT = 0;
            double SURANCE_PROFIT = 0;
            double AGENT_ITEM_PRICE = 0;
            double BUY_TAX = 0;
            double AGENT_ITEM_BANC_FEE = 0;
            double CARD_PROFIT = 0;
            double PROFIT = 0;
            // The rows come from the full unpaged result, so paging never changes the totals.
            foreach (DataRow dr in dt.Rows)
            {
                // Null or empty cells are skipped and the rest are summed as double. Because the
                // sums are floating point, totals may show small binary rounding residue.
                if (!StringHelper.IsNullOrEmpty(dr["FACT_PRICE"])) FACT_PRICE += StringHelper.ToDouble(dr["FACT_PRICE"].ToString());
                // FACT_PRICE and INVOICE_PRICE come straight from the sub-order without NVL, so
                // these two columns are the ones whose null cells are actually skipped; the others
                // are already turned to 0 in the SQL.
                if (!StringHelper.IsNullOrEmpty(dr["INVOICE_PRICE"])) INVOICE_PRICE += StringHelper.ToDouble(dr["INVOICE_PRICE"].ToString());
                if (!StringHelper.IsNullOrEmpty(dr["NOTAX"])) NOTAX += StringHelper.ToDouble(dr["NOTAX"].ToString());
                if (!StringHelper.IsNullOrEmpty(dr["WITH_TAX_COST"])) WITH_TAX_COST += StringHelper.ToDouble(dr["WITH_TAX_COST"].ToString());
                if (!StringHelper.IsNullOrEmpty(dr["FAVO"])) FAVO += StringHelper.ToDouble(dr["FAVO"].ToString());
                // In the SQL each row's CAR_PROFIT is exactly NOTAX minus WITH_TAX_COST, so this
                // total equals the NOTAX total minus the WITH_TAX_COST total, apart from
                // floating-point residue. For example, 100000 minus 85470.09 gives 14529.91.
                if (!StringHelper.IsNullOrEmpty(dr["CAR_PROFIT"])) CAR_PROFIT += StringHelper.ToDouble(dr["CAR_PROFIT"].ToString());
                if (!StringHelper.IsNullOrEmpty(dr["ACCE_FACT_AMOUNT"])) ACCE_FACT_AMOUNT += StringHelper.ToDouble(dr["ACCE_FACT_AMOUNT"].ToString());
                if (!StringHelper.IsNullOrEmpty(dr["ACCE_COST"])) ACCE_COST += StringHelper.ToDouble(dr["ACCE_COST"].ToString());
                // ACCE_PROFIT is not always ACCE_FACT_AMOUNT minus ACCE_COST. When a row has a
                // sale amount of 500 but no cost record, the difference is null and NVL makes it
                // 0, while the two source columns show 500 and 0.
                if (!StringHelper.IsNullOrEmpty(dr["ACCE_PROFIT"])) ACCE_PROFIT += StringHelper.ToDouble(dr["ACCE_PROFIT"].ToString());
                if (!StringHelper.IsNullOrEmpty(dr["SURANCE_PROFIT"])) SURANCE_PROFIT += StringHelper.ToDouble(dr["SURANCE_PROFIT"].ToString());
                if (!StringHelper.IsNullOrEmpty(dr["AGENT_ITEM_PRICE"])) AGENT_ITEM_PRICE += StringHelper.ToDouble(dr["AGENT_ITEM_PRICE"].ToString());
                // BUY_TAX is totalled for display only; the SQL does not add it into PROFIT.
                if (!StringHelper.IsNullOrEmpty(dr["BUY_TAX"])) BUY_TAX += StringHelper.ToDouble(dr["BUY_TAX"].ToString());
                if (!StringHelper.IsNullOrEmpty(dr["AGENT_ITEM_BANC_FEE"])) AGENT_ITEM_BANC_FEE += StringHelper.ToDouble(dr["AGENT_ITEM_BANC_FEE"].ToString());
                if (!StringHelper.IsNullOrEmpty(dr["CARD_PROFIT"])) CARD_PROFIT += StringHelper.ToDouble(dr["CARD_PROFIT"].ToString());
                // PROFIT is summed from each row's tax-inclusive figure, so this total is not
                // rebuilt from the pretax columns above.
                if (!StringHelper.IsNullOrEmpty(dr["PROFIT"])) PROFIT += StringHelper.ToDouble(dr["PROFIT"].ToString());
            }
            // The label goes in SMALL_CAR_TYPE_CODE to mark the summary row. The text columns of
            // that row stay empty.
            newRow["SMALL_CAR_TYPE_CODE"] = "汇总";
            // Each total goes into the column of the same name, so a caller can show DT_TOTAL with
            // the same layout as the detail table.
            newRow["FACT_PRICE"] = FACT_PRICE;
            newRow["INVOICE_PRICE"] = INVOICE_PRICE;
            newRow["NOTAX"] = NOTAX;
            newRow["WITH_TAX_COST"] = WITH_TAX_COST;
            newRow["FAVO"] = FAVO;
            newRow["CAR_PROFIT"] = CAR_PROFIT;
            newRow["ACCE_FACT_AMOUNT"] = ACCE_FACT_AMOUNT;
            newRow["ACCE_COST"] = ACCE_COST;
            newRow["ACCE_PROFIT"] = ACCE_PROFIT;
            newRow["SURANCE_PROFIT"] = SURANCE_PROFIT;
            newRow["AGENT_ITEM_PRICE"] = AGENT_ITEM_PRICE;
            newRow["BUY_TAX"] = BUY_TAX;
            newRow["AGENT_ITEM_BANC_FEE"] = AGENT_ITEM_BANC_FEE;
            newRow["CARD_PROFIT"] = CARD_PROFIT;
            newRow["PROFIT"] = PROFIT;
            // After this line dtSum holds exactly one row, whether or not the query returned any
            // data.
            dtSum.Rows.Add(newRow);

            // In the paged branch this dictionary is replaced by the one QueryPage returns, so
            // only the else branch fills this instance.
            IDictionary<string, object> ret = new Dictionary<string, object>();
            // Paging runs a second query through QueryPage. A page number of "0" or a null entry
            // returns the whole table instead, with success flags set here. A missing PAGE_NUM key
            // throws.
            if (dicData[StaticConstant.PAGE_NUM] != null && dicData[StaticConstant.PAGE_NUM] != "0")
            {
                // dicData already carries the DLR_ID_LIST_IN entries and the other conditions, so
                // the paged call binds the same filter values as the unpaged query used for the
                // totals.
                ret = sqlPar.QueryPage(dicData);
                // The paged result keeps its own fields and only gains the totals table.
                ret["DT_TOTAL"] = dtSum;
            }
            else
            {                
                // The detail table and the totals come from the same query run here, so the totals
                // match the rows returned exactly.
                ret[StaticConstant.DT_RESULT] = dt;
                ret["DT_TOTAL"] = dtSum;
                // The success flag and the user message are set only in this branch; the paged
                // branch returns whatever flags QueryPage put in its dictionary.
                ret[MessageType.消息返回标记] = "1";
                ret[MessageType.用户提醒信息] = "查询成功！";
            }
            // Callers can always read DT_TOTAL, whichever branch ran, and read the detail rows
            // either from the paged fields or from DT_RESULT.
            return ret;
        }
    }
}
