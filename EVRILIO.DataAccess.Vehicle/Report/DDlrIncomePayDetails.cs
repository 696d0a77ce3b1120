/*
 * Builds and runs the Oracle queries behind a dealer income and payment detail report and returns
 * one DataTable. QueryDlrIncomePayDetails reads the current account log from a fixed cutoff day
 * onward and applies filters taken from the request dictionary. When HIS is "1" it first calls
 * QueryDlrIncomePayDetails_His, which reads an older account table for the days before that same
 * cutoff. Both methods turn a comma-separated BUSINESS_TYPE into OR-joined conditions using the
 * VE0284 lookup rows. The history rows are then appended to the end of the current table, column
 * by column.
 */
using EVRILIO.Tools;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace EVRILIO.DataAccess.Vehicle.Report
{
    /// <summary>
    /// 经销商收支明细报表
    /// </summary>
    public class DDlrIncomePayDetails
    {
        /// <summary>
        /// 查询经销商收支明细报表
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable QueryDlrIncomePayDetails(IDictionary<string, string> dicData)
        {
            //HIS--1:标识为历史数据查询
            DataTable dtHis = null;
            // The history query runs only when HIS is exactly "1". Any other value leaves dtHis
            // null, so only rows from the current log are returned.
            if (dicData.ContainsKey("HIS") && !string.IsNullOrEmpty(dicData["HIS"]) && dicData["HIS"] == "1")
            {
                dtHis = QueryDlrIncomePayDetails_His(dicData);
            }


            // where collects the business-type filter built from the lookup rows. It stays empty
            // when BUSINESS_TYPE is absent or no lookup row matches, and then no type filter is
            // applied at all.
            string where = string.Empty;
            string whereSale = string.Empty;


            if (dicData.ContainsKey("BUSINESS_TYPE") && !string.IsNullOrEmpty(dicData["BUSINESS_TYPE"]))
            {
                // Quotes are stripped and commas become quoted-list separators, so "EC,AI" becomes
                // 'EC','AI' for the IN list. Spaces after commas are kept inside the values.
                string businesstype = dicData["BUSINESS_TYPE"].Trim();
                //真去单引号
                businesstype = "'" + businesstype.Replace("'", "").Replace(",", "','") + "'";
                SqlQueryParser saleTypeParser = new SqlQueryParser();
                // Each selected VE0284 lookup row describes one requested business type through up
                // to five comma-separated attribute lists, which are read below.
                saleTypeParser.Sql(@"SELECT V.ATTRIBUTE1,V.ATTRIBUTE2,V.ATTRIBUTE3,V.ATTRIBUTE4,V.ATTRIBUTE5 FROM T_CYVATRA_LOOKUP_VALUE V
                           WHERE V.LOOKUP_TYPE_CODE='VE0284'");
                saleTypeParser.Sql(" AND V.LOOKUP_VALUE_CODE IN ("+ businesstype +")");
                DataTable dtSale = saleTypeParser.Query(dicData);

                // The clause is seeded with the always-false 1=2 so that each lookup row can be
                // added with OR. The whole group sits in one parenthesis prefixed with AND.
                if (dtSale != null && dtSale.Rows.Count >= 1)
                {
                    where = "AND (1=2 ";
                    for (int i = 0; i < dtSale.Rows.Count; i++)
                    {
                        // A DBNull attribute becomes an empty string through ToString, and an
                        // empty attribute makes its optional condition below be skipped.
                        string attribute1 = dtSale.Rows[i]["ATTRIBUTE1"].ToString().Trim().Replace("'","").Replace(",","','");
                        string attribute2 = dtSale.Rows[i]["ATTRIBUTE2"].ToString().Trim().Replace("'","").Replace(",","','");
                        string attribute3 = dtSale.Rows[i]["ATTRIBUTE3"].ToString().Trim().Replace("'","").Replace(",","','");
                        string attribute4 = dtSale.Rows[i]["ATTRIBUTE4"].ToString().Trim().Replace("'", "").Replace(",", "','");
                        string attribute5 = dtSale.Rows[i]["ATTRIBUTE5"].ToString().Trim().Replace("'", "").Replace(",", "','");


                        //查询业务类型有多个，包括财务流水及资金流水，要分开处理。
                        //查询转化添加OR连接的方式
                        where =where+" OR (R.BUSINESS_TYPE IN ('"+attribute1+"') " ;
                        // Each lookup row yields one OR branch. For example, ATTRIBUTE1
                        // "IN_P1,IN_P2" and ATTRIBUTE2 "1" with the rest empty give OR
                        // (R.BUSINESS_TYPE IN ('IN_P1','IN_P2') AND R.PURCASH_TYPE_ID IN ('1')).
                        if(attribute2 != string.Empty)
                        {
                             where = where + "  AND R.PURCASH_TYPE_ID IN ('" + attribute2 + "')";
                        }
                        if(attribute3 != string.Empty)
                        {
                             where = where + "  AND R.PURCASH_TYPE_ID NOT IN ('" + attribute3 + "')";
                        }
                        // The brand lists also carry the full-width space code, which CAR_BRAND_CN
                        // shows as the shared account. With IN this keeps shared-account rows;
                        // with NOT IN it excludes them as well.
                        if(attribute4 != string.Empty)
                        {
                             where = where + "  AND R.CAR_BRAND_CODE  IN ('" + attribute4 + "','　')";
                        }
                        if(attribute5 != string.Empty)
                        {
                             where = where + "  AND R.CAR_BRAND_CODE NOT IN ('" + attribute5 + "','　')";
                        }

                  where=where+") ";

                    }
                    where = where + " )";
                }
            }




            // The inner query joins each account-log row to its fund type, dealer, purchase-order
            // detail, account and car configuration. TRAN_AMOUNT gets its sign from DECODE:
            // outflow types such as OUT, FROZEN or MXBACK give -1 and unlisted types give 1, so an
            // OUT of 500 reads -500. PUR_ORDER_D_CODE keeps a detail code longer than five
            // characters as it is. Otherwise it appends the zero-padded detail number to the order
            // code: order "P100" with detail 7 gives "P1000007", because LTRIM removes the sign
            // space that TO_CHAR leaves.
            string strSql = @"
                    SELECT A.DLR_ID            AS DLR_ID,
                           (select DIS.DISCOUNT_ORDER_CODE
                  from T_CYVATRA_BU_DISCOUNT_ORDER dis
                 where dis.discount_order_id = A.LINK_ORDER_ID
                   AND DIS.IS_ENABLE = '1') AS DISCOUNT_ORDER_CODE,
                           C.DLR_SHORT_NAME    AS DLR_NAME,
                           ''                  AS BUSINESS_CLASS /*明细类别*/,
                           A.PURCASH_TYPE_ID   AS PURCASH_TYPE_ID /*采购资金类型ID*/,
                           A.BUSINESS_TYPE     AS BUSINESS_TYPE /*交易类型*/,
                           DECODE(A.BUSINESS_TYPE, 'EC',1,'13',-1,'FROZEN',-1,'IN_34',1,'IN_P1',1,'IN_P2',1,'OUT_RN',-1,
                             'OUT',-1,'MXBACK',-1,'CADD_8',1,'IN_CADD',1,'CADD',1,'ADJUST',1,'AI',1,'L03',1,'L04',1,
                             'L05',1,'L06',1,'L07',1,'L08',1,'L09',1,'L10',1,'OtherSell',-1,'OTHOUT', -1,1) *
                           A.TRAN_AMOUNT       AS TRAN_AMOUNT /*异动金额*/,
                           A.REMARK || DECODE(A.BUSINESS_TYPE,'IN_35','['||F_CYVATRA_GET_EMPNAME_BY_USERID(A.CREATOR)||']', 'IN_36','['||F_CYVATRA_GET_EMPNAME_BY_USERID(A.CREATOR)||']','')          AS REMARK /*备注*/,
                           A.LINK_ORDER_ID     AS LINK_ORDER_ID /*关联单据ID*/,
                           CASE WHEN LENGTH(D.PUR_ORDER_D_CODE)>5 THEN D.PUR_ORDER_D_CODE ELSE D.PUR_ORDER_CODE ||  LTRIM(TO_CHAR(D.PUR_ORDER_D_CODE,'0000')) END  AS PUR_ORDER_D_CODE /*采购单明细单号*/,
                           D.VIN               AS VIN /*VIN码*/,
                           
                           B.PURCASH_TYPE_NAME AS PURCASH_TYPE_CN,
                           C.DLR_SHORT_NAME    AS DLR_SHORT_NAME,
                           A.CAR_BRAND_CODE  AS CAR_BRAND_CODE,
                           DECODE(A.CAR_BRAND_CODE,'　','公用账户',E.DLR_ACCOUNT_NAME)  AS CAR_BRAND_CN,
                           A.BUSINESS_DATE     AS BUSINESS_DATE,       
                          /* (SELECT V.LOOKUP_VALUE_NAME
                              FROM T_CYVATRA_LOOKUP_VALUE V
                             WHERE V.LOOKUP_TYPE_CODE = 'DB0053'
                               AND V.LOOKUP_VALUE_CODE = A.BUSINESS_TYPE AND ROWNUM = '1') BUSINESS_TYPE_CN, */     
                           DECODE(A.BUSINESS_TYPE, 'EC','手工对帐','13','罚款','FROZEN','保证金','IN_P1','到款','IN_P2','到款','OUT_RN','销货退回还款',
                             'OUT','扣车款','MXBACK','免息还款','CADD_8','折扣上账','IN_CADD','折扣','CADD','折扣撤销','ADJUST','调整上月底余额','AI','自动汇款','L03','售后结算','L04','售后结算',
                             'L05','售后结算','L06','售后结算','L07','售后结算','L08','售后结算','L09','售后结算','L10','售后结算','OtherSell','其它销售单扣款','OTHOUT',
                      '其它销售单扣款',(SELECT V.LOOKUP_VALUE_NAME
                         FROM CYVATRA.T_CYVATRA_LOOKUP_VALUE V
                        WHERE V.LOOKUP_TYPE_CODE = 'VE0138'
                          AND V.IS_ENABLE = '1'
                          AND V.ATTRIBUTE1 IN ('20', '30')
                          AND V.ATTRIBUTE3 = A.BUSINESS_TYPE))  AS BUSINESS_TYPE_CN, 
                           TO_CHAR(A.BUSINESS_DATE, 'YYYY-MM-DD HH24:MI:SS') AS BUSINESS_DATE_STR, /*交易日期*/
                           VB.CAR_SERIES_CODE,
                           VB.CAR_SERIES_CN,
                           VB.BASE_SERIES_CODE,
                           VB.BASE_CAR_SERIES_CN,
                           VB.SMALL_CAR_TYPE_CODE,
                           VB.CAR_CONFIG_CN,
                           VB.SMALL_CAR_TYPE_CN,
                           VB.CAR_CONFIG_CODE,
                           DECODE(M.CAR_COLOR_NAME || '/' || M.CAR_COLOR_CODE,'/','',M.CAR_COLOR_NAME || '/' || M.CAR_COLOR_CODE) AS CAR_COLOR_CNCODE,
                           DECODE(M.CAR_INCOLOR_NAME || '/' || M.CAR_INCOLOR_CODE,'/','',M.CAR_INCOLOR_NAME || '/' || M.CAR_INCOLOR_CODE) AS CAR_INCOLOR_CNCODE
                      FROM T_VE_BU_DLR_ACCOUNT_R_LOG A
                      LEFT JOIN (SELECT
                              P.PURCASH_TYPE_ID ,  /*资金类型ID*/
                              P.PURCASH_TYPE_NAME    /*资金类型名称*/
                              FROM T_VE_DB_PURCASH_TYPE P 
                              WHERE 1=1  AND ACCOUNT_MARK='1' 
                              UNION
                              SELECT
                              E.LOOKUP_VALUE_CODE AS  PURCASH_TYPE_ID,    /*值编码*/
                              E.LOOKUP_VALUE_NAME AS PURCASH_TYPE_NAME     /*值名称*/
                              FROM T_CYVATRA_LOOKUP_VALUE E 
                              WHERE LOOKUP_TYPE_CODE='VE0173'
                              AND IS_ENABLE='1') B
                        ON B.PURCASH_TYPE_ID = A.PURCASH_TYPE_ID
                      LEFT JOIN V_CYVATRA_DLR_ORG_VE C
                        ON C.DLR_ID = A.DLR_ID  AND C.TREE_TYPE='1'
                       AND C.IS_ENABLE = '1'
                      LEFT JOIN T_VE_BU_PUR_ORDER_D D
                        ON D.PUR_ORDER_D_ID = A.LINK_ORDER_ID
                       AND D.IS_ENABLE = '1'
                      LEFT JOIN T_VE_DB_DLR_ACCOUNT E
                        ON E.DLR_ACCOUNT_CODE = A.CAR_BRAND_CODE
                       AND E.IS_ENABLE = '1' AND E.MODEL_NAME='VE'
                      LEFT JOIN T_MDM_DLR_CAR M
                        ON M.VIN = D.VIN 
                       AND M.IS_ENABLE = '1'
                     LEFT JOIN V_VE_BASE_CARTYPECONFIG VB
                       ON VB.CAR_CONFIG_ID=M.CAR_CONFIG_ID
                     WHERE A.MODEL_NAME = 'VE'
                       AND A.IS_ENABLE = '1'
                       AND (A.BUSINESS_TYPE IN 
                     ('EC','IN_P1','IN_P2','OUT_RN','OUT','IN_CADD','ADJUST','AI',
                   'L03','L04','L05','L06','L07','L08','L09','L10','OtherSell','MXBACK','OTHOUT') OR  A.BUSINESS_TYPE IN
               (SELECT V.ATTRIBUTE3
                  FROM CYVATRA.T_CYVATRA_LOOKUP_VALUE V
                 WHERE V.LOOKUP_TYPE_CODE = 'VE0138'
                   AND V.IS_ENABLE = '1'
                   AND V.ATTRIBUTE1 IN ('20', '30')))
                   ";

           

            // Wrapping the query as subquery R lets the filters use its computed aliases, such as
            // BUSINESS_DATE and CAR_BRAND_CODE. WHERE 1 = 1 lets every later piece start with AND.
            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql(string.Format("SELECT R.* FROM ({0}) R WHERE 1 = 1 ", strSql));

            // An explicit DLR_ID restricts the dealers through
            // StringHelper.GetQueryConditionUseOr, applied to R.DLR_ID.
            if (dicData.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicData["DLR_ID"]))
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID"], "R.DLR_ID"));
            }
            else if (dicData.ContainsKey("USER_ID") && !string.IsNullOrEmpty(dicData["USER_ID"]))
            {
                IDictionary<string, string> userOrgDic = new Dictionary<string, string>();
            }
            // Brand codes are comma-separated. The full-width space is appended to the list so
            // that shared-account rows stay visible under any brand filter.
            if (dicData.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"]))
            {
                parser.Sql(" AND R.CAR_BRAND_CODE IN ('" + dicData["CAR_BRAND_CODE"].Replace("'", "").Replace(",", "','")  +"','　')" );
            }
            // The lookup-based business-type group is added only when it was actually built.
            if (where != string.Empty && where != "''")
            {
                parser.Sql(where);
            }

            // The current log is read only from this fixed day on. The history method covers the
            // days before the same cutoff, so the two parts do not overlap.
            parser.Sql("  and R.BUSINESS_DATE >= TO_DATE('2015-07-18','YYYY-MM-DD')");
            parser.Condition("PURCASH_TYPE_ID", " AND R.PURCASH_TYPE_ID = @PURCASH_TYPE_ID");
            // The max bound compares with the day after BUSINESS_DATE_MAX, so rows at any time on
            // that last day are included.
            parser.Condition("BUSINESS_DATE_MIN", " AND R.BUSINESS_DATE >= TO_DATE(@BUSINESS_DATE_MIN,'YYYY-MM-DD')");
            parser.Condition("BUSINESS_DATE_MAX", " AND R.BUSINESS_DATE < TO_DATE(@BUSINESS_DATE_MAX,'YYYY-MM-DD')+1");

            // Rows come back in business-date order. The history rows appended below land after
            // all of them and are not interleaved.
            parser.Sql(" ORDER BY R.BUSINESS_DATE");
            DataTable dt = parser.Query(dicData);


            // History rows are copied cell by cell into new rows of dt, matched by column name.
            // History-only columns are dropped, and dt columns that the history query lacks, such
            // as DLR_ID, stay null.
            if (dtHis != null)
            {
                foreach (DataRow rowHis in dtHis.Rows)
                {
                    dt.Rows.Add(dt.NewRow());
                    foreach (DataColumn columnHis in dtHis.Columns)
                    {
                        if (dt.Columns.Contains(columnHis.ColumnName))
                        {
                            // Writing to the last row index fills the row that was just added.
                            dt.Rows[dt.Rows.Count - 1][columnHis.ColumnName] = rowHis[columnHis];
                        }
                    }
                    
                }
            }

                return dt;
        }


        /// <summary>
        /// 查询历史表数据
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable QueryDlrIncomePayDetails_His(IDictionary<string, string> dicData)
        {
            // This is the same lookup-driven filter as in the current query, but only ATTRIBUTE1
            // is used, matched against OperType. The fund-type and brand attributes are not
            // applied here.
            string where = string.Empty;

            if (dicData.ContainsKey("BUSINESS_TYPE") && !string.IsNullOrEmpty(dicData["BUSINESS_TYPE"]))
            {
                string businesstype = dicData["BUSINESS_TYPE"].Trim();
                //真去单引号
                businesstype = "'" + businesstype.Replace("'", "").Replace(",", "','") + "'";
                SqlQueryParser saleTypeParser = new SqlQueryParser();
                saleTypeParser.Sql(@"SELECT V.ATTRIBUTE1,V.ATTRIBUTE2,V.ATTRIBUTE3,V.ATTRIBUTE4,V.ATTRIBUTE5 FROM T_CYVATRA_LOOKUP_VALUE V
                           WHERE V.LOOKUP_TYPE_CODE='VE0284'");
                saleTypeParser.Sql(" AND V.LOOKUP_VALUE_CODE IN (" + businesstype + ")");
                DataTable dtSale = saleTypeParser.Query(dicData);

                if (dtSale != null && dtSale.Rows.Count >= 1)
                {
                    where = "AND (1=2 ";
                    // For example, two lookup rows with ATTRIBUTE1 "OUT" and "IN,AI" give AND (1=2
                    // OR R.OperType IN ('OUT') OR R.OperType IN ('IN','AI') ).
                    for (int i = 0; i < dtSale.Rows.Count; i++)
                    {
                        string attribute1 = dtSale.Rows[i]["ATTRIBUTE1"].ToString().Trim().Replace("'", "").Replace(",", "','");


                        //查询业务类型有多个，包括财务流水及资金流水，要分开处理。
                        //查询转化添加OR连接的方式
                        where = where + " OR R.OperType IN ('" + attribute1 + "') ";

                    }
                    where = where + " )";
                }
            }


            // Dealer filtering here targets O.DLR_ID, the dealer table that is joined to the
            // history rows through r.orgid = O.OLD_DLR_ID.
            string DLR_ID_COND = string.Empty;
            if (dicData.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicData["DLR_ID"]))
            {
                DLR_ID_COND = StringHelper.GetQueryConditionUseOr(dicData["DLR_ID"], "O.DLR_ID");
            }

            // Date bounds are inlined as literals with quotes removed and apply to R.INDATE. The
            // max bound adds one day so the whole last day is included.
            string BUSINESS_DATE_COND = string.Empty;
            if (dicData.ContainsKey("BUSINESS_DATE_MIN") && !string.IsNullOrEmpty(dicData["BUSINESS_DATE_MIN"]))
            {
                BUSINESS_DATE_COND += " AND R.INDATE >= TO_DATE('" + dicData["BUSINESS_DATE_MIN"].Replace("'", "") + "','YYYY-MM-DD') ";
            }
            if (dicData.ContainsKey("BUSINESS_DATE_MAX") && !string.IsNullOrEmpty(dicData["BUSINESS_DATE_MAX"]))
            {
                BUSINESS_DATE_COND += " AND R.INDATE < TO_DATE('" + dicData["BUSINESS_DATE_MAX"].Replace("'", "") + "','YYYY-MM-DD')+1 ";
            }




            // The inner select MM maps each OperType to a label and a sign; OUT, OTHER, MXOUT,
            // MXBACK and BAIL give -1. It rebuilds document codes by prefixing BILLID with N000
            // when CAR_BRAND_CODE is '1' and V000 otherwise, so brand 1 with BILLID 123 looks up
            // 'N000123' in the table chosen by billtype. VIN comes from the purchase-order detail
            // through subdlrorderid for OUT, MXOUT and MXBACK, and from the first return-order
            // detail line otherwise. BUSINESS_DATE_STR falls back from cDate to mdate.
            string strSql = @"SELECT MM.*,
       CAR.CAR_SERIES_CODE,
       VBC.CAR_SERIES_CN,
       CAR.BASE_SERIES_CODE,
       VBC.BASE_CAR_SERIES_CN,
       CAR.SMALL_CAR_TYPE_CODE,
       VBC.SMALL_CAR_TYPE_CN,
       CAR.CAR_CONFIG_CODE,
       DECODE(CAR.CAR_COLOR_NAME || '/' || CAR.CAR_COLOR_CODE,'/','',CAR.CAR_COLOR_NAME || '/' || CAR.CAR_COLOR_CODE) AS CAR_COLOR_CNCODE,
       DECODE(CAR.CAR_INCOLOR_NAME || '/' || CAR.CAR_INCOLOR_CODE,'/','',CAR.CAR_INCOLOR_NAME || '/' || CAR.CAR_INCOLOR_CODE) AS CAR_INCOLOR_CNCODE
  FROM (select OperType,
          decode(OperType,'OUT','扣款','IN','到款','CRD','信用额度','AI','自动上账',
'EC','手工对账','SHJS','售后款','REPID','销退',
'OTHER','其他','MXOUT','免息扣款','MXBACK','免息还款','BAIL','冻结','MXBACK','免息还款','DNAF','DNAF到款','') BUSINESS_TYPE_CN,
      (SELECT P.PURCASH_TYPE_NAME
                  FROM T_VE_DB_PURCASH_TYPE P
                 where P.PURCASH_TYPE_ID =
                       decode(OperType, 'MXOUT', '8', '1')
                   and P.Is_Enable = '1') PURCASH_TYPE_CN,
       paytype,o.dlr_short_name,
      (select E.DLR_ACCOUNT_NAME
                  from T_VE_DB_DLR_ACCOUNT E
                 where E.DLR_ACCOUNT_CODE = o.CAR_BRAND_CODE
                   AND E.IS_ENABLE = '1'
                   AND E.MODEL_NAME = 'VE') CAR_BRAND_CN,
       to_char(nvl(cDate, mdate), 'yyyy-MM-dd HH24:MI:SS') as BUSINESS_DATE_STR,
       to_char(indate, 'yyyy-MM-dd HH24:MI:SS') as indate,
       CASH * decode(OperType,'OUT',-1,'IN',1,'CRD',1,'AI',1,
'EC',1,'SHJS',1,'REPID',1,
'OTHER',-1,'MXOUT',-1,'MXBACK',-1,'BAIL',-1,'MXBACK',-1,'DNAF',1,1) as TRAN_AMOUNT,
       case
         when billtype = '1' then
          (select t.sale_order_code
             from VE.t_ve_bu_sale_order t where t.sale_order_id =CASE WHEN R.CAR_BRAND_CODE ='1' THEN 'N000' ELSE 'V000' END || TO_CHAR(R.billid) )
         when billtype = '2' then
          (select t2.pur_order_code
             from VE.t_ve_bu_pur_order  t2
            where t2.pur_order_id =CASE WHEN R.CAR_BRAND_CODE ='1' THEN 'N000' ELSE 'V000' END ||  TO_CHAR(R.billid))
         when billtype = '3' then
          (select t3.in_store_code
             from VE.T_VE_BU_IN_STORE_ORDER T3 
            where T3.IN_STORE_ID =CASE WHEN R.CAR_BRAND_CODE ='1' THEN 'N000' ELSE 'V000' END ||  TO_CHAR(R.billid))
         when billtype = '4' then
          (select T4.DLR_OUT_STOCK_CODE
             from VE.T_VE_BU_OUT_STORE_ORDER_D t5, VE.T_VE_BU_OUT_STORE_ORDER t4
            where T5.OUT_STORE_ID = T4.OUT_STORE_ID
              and T5.OUT_STORE_D_ID =CASE WHEN R.CAR_BRAND_CODE ='1' THEN 'N000' ELSE 'V000' END ||  TO_CHAR(R.billid))
         when billtype = '5' or upper(opertype) = 'REPID' then
          (select T6.PUR_RETURN_CODE
             from VE.T_VE_BU_PUR_RETURN_ORDER T6 
            where t6.pur_return_id =CASE WHEN R.CAR_BRAND_CODE ='1' THEN 'N000' ELSE 'V000' END ||  TO_CHAR(R.billid))
       end as PUR_ORDER_D_CODE,
       
       note as Remark,
       DECODE(UPPER(OPERTYPE),
              'OUT',
              (SELECT dd.VIN
                 FROM   VE.t_ve_bu_pur_order_d dd 
                 where dd.pur_order_d_id= CASE WHEN R.CAR_BRAND_CODE ='1' THEN 'N000' ELSE 'V000' END || TO_CHAR(r.subdlrorderid)
                 ),
              'MXOUT',
              (SELECT dd.VIN
                 FROM   VE.t_ve_bu_pur_order_d dd 
                 where dd.pur_order_d_id=CASE WHEN R.CAR_BRAND_CODE ='1' THEN 'N000' ELSE 'V000' END || TO_CHAR(r.subdlrorderid)),
              'MXBACK',
              (SELECT dd.VIN
                 FROM   VE.t_ve_bu_pur_order_d dd 
                 where dd.pur_order_d_id=CASE WHEN R.CAR_BRAND_CODE ='1' THEN 'N000' ELSE 'V000' END || TO_CHAR(r.subdlrorderid)),
              (SELECT DC.VIN
                 FROM VE.T_VE_BU_PUR_RETURN_ORDER_D DC 
                 WHERE DC.PUR_RETURN_ID=CASE WHEN R.CAR_BRAND_CODE ='1' THEN 'N000' ELSE 'V000' END || TO_CHAR(R.BILLID) AND ROWNUM<=1)) AS VIN
                 ,r.subdlrorderid,R.BILLID
  from ve.ls_t_Vorg_Dealeraccount_r r, MDM.T_MDM_ORG_DLR O
 where 1=1 and r.orgid=o.OLD_DLR_ID  AND R.INDATE < TO_DATE('2015/7/18', 'YYYY-MM-DD') ";

            // The optional filters are appended while the inner select is still open. They must
            // come before the fixed OperType/PAYTYPE block below, which closes that select as MM.
            if (DLR_ID_COND != string.Empty)
            {
                strSql += DLR_ID_COND;
            }
            if (BUSINESS_DATE_COND != string.Empty)
            {
                strSql += BUSINESS_DATE_COND;
            }
            // HIS_BUSINESS_TYPE filters OperType directly by code. It is separate from the
            // lookup-based BUSINESS_TYPE filter, and both can apply at once.
            if(dicData.ContainsKey("HIS_BUSINESS_TYPE") && !string.IsNullOrEmpty(dicData["HIS_BUSINESS_TYPE"]))
            {
                strSql += " AND R.OperType IN ('" + dicData["HIS_BUSINESS_TYPE"].Replace("'","").Replace(",","','")  +"') ";
            }
            // Unlike the current query, this brand list has no shared-account code added.
            if (dicData.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"]))
            {
                strSql += " AND R.CAR_BRAND_CODE IN ('" + dicData["CAR_BRAND_CODE"].Replace("'", "").Replace(",", "','") + "') ";
            }
            if (where != string.Empty)
            {
                strSql += where; 
            }
            // Only the listed OperType and PAYTYPE pairs are kept. For example, IN passes with
            // PAYTYPE 1, 2, 3, 4, 10, 20, 30 or 50, and CRD only with 5. The closing parenthesis
            // ends the inner select, and MM is then joined to car data by VIN and to car config by
            // config, base series and series.
            strSql += @"  AND ((OperType = 'OUT') OR (OperType = 'IN' AND PAYTYPE = '3') OR
       (OperType = 'IN' AND PAYTYPE = '2') OR (OperType = 'BAIL') OR
       (OperType = 'CRD' AND PAYTYPE = '5') OR
       (OperType = 'IN' AND PAYTYPE = '4') OR
       (OperType = 'IN' AND PAYTYPE in ('1', '10', '30','20')) OR
       (OperType = 'AI' AND PAYTYPE = '6') OR (OperType = 'REPID') OR
       (OperType = 'EC' AND PAYTYPE = 'A') OR
       (OperType = 'IN' AND PAYTYPE = '50') OR (OperType = 'DNAF') OR
       (OperType = 'SHJS') OR (OperType = 'OTHER' AND PAYTYPE = '14') OR
       (OperType = 'MXOUT') OR (OperType = 'MXBACK'))) MM
left join T_MDM_DLR_CAR CAR
    on MM.VIN = CAR.VIN
  left join V_VE_BASE_CARTYPECONFIG VBC
    on VBC.CAR_CONFIG_ID = car.car_config_id
   and vbc.BASE_SERIES_CODE = car.base_series_code
   and vbc.CAR_SERIES_CODE = car.car_series_code
 WHERE 1 = 1 ";


            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql(strSql);
            // indate is MM's formatted text column. Its fixed-width yyyy-MM-dd HH24:MI:SS layout
            // makes text order match time order.
            parser.Sql(" ORDER BY indate");
            
            DataTable dt = parser.Query(dicData);

            // When HIS is "1", the caller appends these rows after the current-log rows.
            return dt;
        }

    }
}
