/*
 * Read-only dealer fund queries for the finance screens. Each public method builds its own
 * SqlQueryParser, runs Oracle SQL against the organisation, cash and dealer-account tables, and
 * returns a DataTable, a string dictionary or a code string. No state is shared between calls.
 * GetDLRFinanceInfo runs several queries on one parser, clearing it between them, and derives a
 * month-opening balance from four of the results. QueryISExistsSapCode builds its IN list from a
 * comma-separated id string rather than from bound parameters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using EVRILIO.Tools;
using System.Data.Common;
using EVRILIO.CacheData.COMMON;

namespace EVRILIO.DataAccess.Common.Finance
{
    /// <summary>
    ///  资金数据获取类，涉及DLR部分
    /// </summary>
    public partial class DDLRCashEnter
    {
        /// <summary>
        /// 资金界面，经销商基本信息的查询记录
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable GetDlrFinanceInfo_infi(IDictionary<string, string> dicData)
        {
            SqlQueryParser dao = new SqlQueryParser();
            // Available money adds the credit limit only for fund type '1' and subtracts the
            // deposit except for type '4'. Available credit counts the credit less the deposit
            // only for type '4'. The deposit is reported under BAIL_CREDIT for type '4' and under
            // BAIL_MONEY otherwise, so each row fills one of the two.
            dao.Sql(@" SELECT O.COPNAME DLR_SHORT_NAME ,
               O.DEALERNO DLR_CODE,
              (SELECT BT.CASHTYPE
               FROM T_VCAR_BANKROLL_TYPE BT
                 WHERE BT.CASHTYPEID = CS.CASHTYPEID
                AND BT.STATUS = '1') AS PURCASH_TYPE_ID_NAME,
              CS.REMAIN,
              CS.DE_CREDIT,
              NVL(CS.REMAIN,0)+DECODE(CS.CASHTYPEID,'1',NVL(CS.DE_CREDIT,0),0)-DECODE(CS.CASHTYPEID,'4',0,NVL(CS.BAIL,0)) CAN_MONEY,
              DECODE(CS.CASHTYPEID,'4',NVL(CS.DE_CREDIT,0)-NVL(CS.BAIL,0),0) CAN_CREDIT,
              DECODE(CS.CASHTYPEID,'4',0,NVL(CS.BAIL,0))  BAIL_MONEY,
               DECODE(CS.CASHTYPEID,'4',NVL(CS.BAIL,0),0)  BAIL_CREDIT
              FROM T_VORG_CASHORG CS,T_VORG_ORGANIZATION O
              WHERE O.ORGID= CS.ORGID ");
            // Example with REMAIN 500, DE_CREDIT 200 and BAIL 50: type '1' gives CAN_MONEY 650;
            // type '4' gives CAN_MONEY 500 and CAN_CREDIT 150; any other type gives CAN_MONEY 450.
            // Amounts here are not divided by 10000, unlike in GetDLRFinanceInfo.
            dao.Sql("ORGID", " AND CS.ORGID=@ORGID", DbDataType.CHAR);
            DataTable dt = dao.Query(dicData);
            return dt;
        }
        /// <summary>
        /// 经销商账户资金
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public IDictionary<string, string> GetDLRFinanceInfo(IDictionary<string, string> dicData)
        {
            // Every key ends up in the result. Amounts come back divided by 10000. Missing rows or
            // NULL columns become "0", except that COPNAME and the three financial-account fields
            // become empty strings when no row is found.
            IDictionary<string, string> dicRet = new Dictionary<string, string>();

            SqlQueryParser dao = new SqlQueryParser();
            dao.Sql(@"SELECT INTOTAL/10000 AS INTOTAL,OUTTOTAL/10000 AS OUTTOTAL,REMAIN/10000 AS REMAIN,DE_CREDIT/10000 AS DE_CREDIT,
                          BAIL/10000 AS BAIL,DFDLCMONEY/10000 AS DFDLCMONEY,COPNAME,
                          NVL(MX_REMAIN,0)/10000 AS MX_REMAIN,NVL(MX_USED,0)/10000 AS MX_USED,NVL(MX_BAIL,0)/10000 AS MX_BAIL,
                          (NVL(MX_REMAIN,0) - NVL(MX_USED,0)-NVL(MX_BAIL,0))/10000 AS MX_MONEY,(NVL(REMAIN,0)+NVL(DE_CREDIT,0)-NVL(BAIL,0))/10000 AS CANMONEY
                          FROM T_VORG_ORGANIZATION  WHERE 1=1
                       ");
            dao.Sql("ORGID", " AND ORGID=@ORGID", DbDataType.CHAR);
            DataTable dt = dao.Query(dicData);
            if (dt != null && dt.Rows.Count >= 1)
            {
                // Columns are read by position, so the order of the SELECT list above must stay in
                // step with these twelve keys.
                dicRet.Add("INTOTAL", dt.Rows[0][0] is DBNull ? "0" : dt.Rows[0][0].ToString());
                dicRet.Add("OUTTOTAL", dt.Rows[0][1] is DBNull ? "0" : dt.Rows[0][1].ToString());
                dicRet.Add("REMAIN", dt.Rows[0][2] is DBNull ? "0" : dt.Rows[0][2].ToString());
                dicRet.Add("DE_CREDIT", dt.Rows[0][3] is DBNull ? "0" : dt.Rows[0][3].ToString());
                dicRet.Add("BAIL", dt.Rows[0][4] is DBNull ? "0" : dt.Rows[0][4].ToString());
                dicRet.Add("DFDLCMONEY", dt.Rows[0][5] is DBNull ? "0" : dt.Rows[0][5].ToString());
                dicRet.Add("COPNAME", dt.Rows[0][6] is DBNull ? "0" : dt.Rows[0][6].ToString());
                dicRet.Add("MX_REMAIN", dt.Rows[0][7] is DBNull ? "0" : dt.Rows[0][7].ToString());
                dicRet.Add("MX_USED", dt.Rows[0][8] is DBNull ? "0" : dt.Rows[0][8].ToString());
                dicRet.Add("MX_BAIL", dt.Rows[0][9] is DBNull ? "0" : dt.Rows[0][9].ToString());
                dicRet.Add("MX_MONEY", dt.Rows[0][10] is DBNull ? "0" : dt.Rows[0][10].ToString());
                dicRet.Add("CANMONEY", dt.Rows[0][11] is DBNull ? "0" : dt.Rows[0][11].ToString());
                
            }
            else
            {
                dicRet.Add("INTOTAL", "0");
                dicRet.Add("OUTTOTAL", "0");
                dicRet.Add("REMAIN", "0");
                dicRet.Add("DE_CREDIT", "0");
                dicRet.Add("BAIL", "0");
                dicRet.Add("CANMONEY", "0");
                dicRet.Add("DFDLCMONEY", "0");
                dicRet.Add("COPNAME", "");
                dicRet.Add("MX_REMAIN", "0");
                dicRet.Add("MX_USED", "0");
                dicRet.Add("MX_BAIL", "0");
                dicRet.Add("MX_MONEY", "0");
               

            }

            //查询当月入帐金额
            dao.Clear();
            // SUM without GROUP BY returns one row even when nothing matches, holding NULL, which
            // the DBNull check turns into "0". Only rows whose CDATE falls in the database's
            // current calendar month count, compared as YYYYMM text.
            dao.Sql(@"SELECT SUM(NVL(A.CASH,0)/10000) AS HAVEIN  FROM T_VORG_DEALERACCOUNT_R A  WHERE TO_CHAR(A.CDATE,'YYYYMM')=TO_CHAR(SYSDATE,'YYYYMM') AND A.OPERTYPE IN ('IN', 'REPID', 'REIN', 'REINTRAN', 'REPID', 'RETRAN', 'AI')");
            dao.Sql("ORGID", " AND ORGID=@ORGID", DbDataType.CHAR);
            dt = dao.Query(dicData);
            if (dt != null && dt.Rows.Count >= 1)
            {
                dicRet.Add("HAVEIN", dt.Rows[0][0] is DBNull ? "0" : dt.Rows[0][0].ToString());

            }
            else
            {
                dicRet.Add("HAVEIN", "0");
            }

            //查询当月出帐金额
            dao.Clear();
            // The sum is aliased HAVEIN here too, but it is read by position and stored as
            // HAVEOUT.
            dao.Sql(@"SELECT SUM(NVL(A.CASH,0)/10000) AS HAVEIN  FROM T_VORG_DEALERACCOUNT_R A  WHERE  TO_CHAR(A.CDATE,'YYYYMM')=TO_CHAR(SYSDATE,'YYYYMM') AND A.OPERTYPE IN ('OUT','TRAN','BAIL','OTHER','MXBACK')");
            dao.Sql("ORGID", " AND ORGID=@ORGID", DbDataType.CHAR);
            dt = dao.Query(dicData);
            if (dt != null && dt.Rows.Count >= 1)
            {
                dicRet.Add("HAVEOUT", dt.Rows[0][0] is DBNull ? "0" : dt.Rows[0][0].ToString());

            }
            else
            {
                dicRet.Add("HAVEOUT", "0");
            }
            //查询当月经销商调帐金额
            dao.Clear();
            // Only ADJUST rows with AUSTATUS '2' are summed.
            dao.Sql(@"SELECT SUM(NVL(A.CASH,0)/10000) AS ADJUSTTOTAL  FROM T_VORG_DEALERACCOUNT_R A  WHERE  TO_CHAR(A.CDATE,'YYYYMM')=TO_CHAR(SYSDATE,'YYYYMM') AND A.OPERTYPE='ADJUST' AND A.AUSTATUS='2'");
            dao.Sql("ORGID", " AND ORGID=@ORGID", DbDataType.CHAR);
            dt = dao.Query(dicData);
            if (dt != null && dt.Rows.Count >= 1)
            {
                dicRet.Add("ADJUSTTOTAL", dt.Rows[0][0] is DBNull ? "0" : dt.Rows[0][0].ToString());

            }
            else
            {
                dicRet.Add("ADJUSTTOTAL", "0");
            }



            // Worked example in the returned units: REMAIN 100, HAVEOUT 30, HAVEIN 50 and
            // ADJUSTTOTAL 5 give 100 + 30 - 50 - 5 = 75. decimal.Parse needs all four keys, and
            // the branches above always add them.
            decimal monthRemain = new decimal(0);
            //月期初计算公式：月期初=（账户余额+当月累计出帐-当月累计入帐）-当月对经销商的调账
            monthRemain = decimal.Parse(dicRet["REMAIN"]) + decimal.Parse(dicRet["HAVEOUT"]) - decimal.Parse(dicRet["HAVEIN"]) - decimal.Parse(dicRet["ADJUSTTOTAL"]);
            dicRet.Add("MONTH_REMAIN", monthRemain.ToString());


            //金融账户信息
            dao.Clear();
            // The aliases do not follow the column names: CREDIT_BALANCE is returned as
            // DNAF_BALANCE, and the DNAF_BALANCE column as DNAF_TOTAL_BALANCE. They are read by
            // alias below. Only STATUS '1' rows match, and a NULL value becomes an empty string
            // through ToString.
            dao.Sql(@"SELECT CREDIT_BALANCE/10000 AS DNAF_BALANCE,DNAF_RET_MONEY/10000 AS DNAF_RET_MONEY, DNAF_BALANCE/10000 AS DNAF_TOTAL_BALANCE 
                       FROM T_VORG_ORGANIZATION WHERE  STATUS='1'");
            dao.Sql("ORGID", " AND ORGID=@ORGID", DbDataType.CHAR);
            dt = dao.Query(dicData);
            if (dt != null && dt.Rows.Count >= 1)
            {
                dicRet.Add("DNAF_BALANCE", dt.Rows[0]["DNAF_BALANCE"].ToString());
                dicRet.Add("DNAF_RET_MONEY", dt.Rows[0]["DNAF_RET_MONEY"].ToString());
                dicRet.Add("DNAF_TOTAL_BALANCE", dt.Rows[0]["DNAF_TOTAL_BALANCE"].ToString());
            }
            else
            {
                dicRet.Add("DNAF_BALANCE", "");
                dicRet.Add("DNAF_RET_MONEY", "");
                dicRet.Add("DNAF_TOTAL_BALANCE", "");
            }


            return dicRet;
        }
        /// <summary>
        /// 获取正确的单据编号
        /// </summary>
        /// <param name="dicOrder"></param>
        /// <returns></returns>
        public string GetOrderCode(IDictionary<string, string> dicOrder)
        {
            // Passes the request straight to DBHelper.GetOrderCode. GetOtherInvoiceNo calls
            // DBHelper directly rather than going through this method.
            return DBHelper.GetOrderCode(dicOrder);
        }
        /// <summary>
        /// 查询有效的资金类型
        /// </summary>
        /// <param name="dicParm"></param>
        /// <returns></returns>
        public DataTable SQLPuchTypeINFI(IDictionary<string, string> dicParm)
        {
            SqlQueryParser dao = new SqlQueryParser();
            dao.Sql(@"SELECT * FROM T_VCAR_BANKROLL_TYPE T WHERE T.STATUS='1'
                       ");
            // The extra condition is appended only for a non-empty CASHTYPEID.
            // GetQueryConditionUseOr builds it from that value, the column name and 600, and the
            // same dictionary is then passed to Query.
            if (dicParm.ContainsKey("CASHTYPEID") && dicParm["CASHTYPEID"].ToString() != "")
            {
                dao.Sql(StringHelper.GetQueryConditionUseOr(dicParm["CASHTYPEID"], "T.CASHTYPEID", 600));
            }
            return dao.Query(dicParm);
        }
        /// <summary>
        /// 查询不存在SAPcode的授权
        /// </summary>
        /// <returns>不存在SAP编码的经销商简称</returns>
        public DataTable QueryISExistsSapCode(string joinStr)
        {
            SqlQueryParser dao = new SqlQueryParser();

            // A null joinStr becomes a single empty item. Each id is trimmed, stripped of
            // surrounding single quotes, has inner quotes doubled and is quoted again. For
            // example, " 12,'34' " becomes '12','34', and an empty input gives ''.
            string[] dlrIds = (joinStr ?? string.Empty).Split(',');
            for (int i = 0; i < dlrIds.Length; i++)
            {
                dlrIds[i] = "'" + dlrIds[i].Trim().Trim('\'').Replace("'", "''") + "'";
            }
            string safeJoinStr = string.Join(",", dlrIds);
           
                // A dealer counts as lacking a SAP code when no type '1' mapping matches its
                // DLR_CODE, or when the mapped code is null or empty. Only the short names are
                // returned.
                dao.Sql(@"SELECT B.DLR_SHORT_NAME
                                 FROM T_MDM_ORG_DLR B 
                                 LEFT JOIN T_PA_DB_SAP_CYVATRA_MAPPING A ON A.CYVATRA_MAPPING_CODE = B.DLR_CODE AND A.MAPPING_TYPE = '1'  
                               WHERE (A.SAP_MAPPING_CODE IS NULL OR A.SAP_MAPPING_CODE = '')
                                 AND b.DLR_ID IN (" + safeJoinStr + ")");
            
            // The ids are already written into the SQL, so Query gets an empty dictionary with
            // nothing to bind.
            IDictionary<string,string> dic=new Dictionary<string,string>();
                      
            DataTable dt = dao.Query(dic);
            return dt;

        
        }
    }
}
