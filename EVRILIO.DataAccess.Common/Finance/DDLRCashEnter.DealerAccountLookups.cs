/*
 * Lookup and validation queries used when entering dealer funds. They check that a fund type is
 * active, resolve a dealer code and short name to a dealer ID, and find a company code from a host
 * account or from a dealer. They also load dealer account balances, fund-type dropdown options and
 * host bank accounts. Each method builds its own SQL with SqlQueryParser, or with DBVairable for
 * the fund-type check, and reads only the first row where a single value is needed. GetDlrID
 * reports failed checks as exceptions whose messages can name the input row, and GetComp_Code
 * passes the caller's transaction to its queries.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;


namespace EVRILIO.DataAccess.Common.Finance
{
    /// <summary>
    /// 资金录入类
    /// </summary>
    public partial class DDLRCashEnter
    {
        /// <summary>
        /// 判断账户类型是否可用
        /// </summary>
        /// <param name="PURCASH_TYPE_ID"></param>
        /// <returns></returns>
        private bool IsPurcashType(string PURCASH_TYPE_ID, IDictionary<string, string> dicData)
        {
            // table stays null if the query throws, so the row check below then yields false.
            DataTable table = null;
            bool result = false;

            try
            {
                IDictionary<string, string> dic = new Dictionary<string, string>();
                StringBuilder strSql = new StringBuilder();
                strSql.Append("SELECT * FROM T_VCAR_BANKROLL_TYPE T WHERE T.STATUS='1' ");
                // Trim on a null id throws NullReferenceException, which escapes because the catch
                // below only handles DataAccessException. A blank id adds no filter, so the method
                // returns true whenever any active fund type exists.
                if (PURCASH_TYPE_ID.Trim() != string.Empty)
                {
                    strSql.Append(" AND T.CASHTYPEID=@PURCASH_TYPE_ID ");
                    dic.Add("PURCASH_TYPE_ID", PURCASH_TYPE_ID);
                }

                table = DBVairable.QueryDataByVairable(strSql.ToString(), dic, StringHelper.GetGUID(), null);
            }
            catch (DataAccessException e)
            {
                // A DataAccessException is swallowed and the type is reported as unavailable
                // instead of the error reaching the caller.
                string mes = e.Message;
                table = null;
            }

            // True only when at least one active row matched.
            if (table != null && table.Rows.Count > 0)
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// 经销商编码 名称验证
        /// </summary>
        /// <param name="dicData">判断经销商编码、经销商名称、品牌是否存在</param>
        /// <returns>返回专营店ID</returns>
        public string GetDlrID(Dictionary<string, string> dicData)
        {
            // For example, ROWNO "3" gives the prefix "第3行，", which goes into every error message
            // below so they name the input row. A missing or empty ROWNO leaves the prefix empty.
            string rowNo = "";
            if (dicData.ContainsKey("ROWNO") && !string.IsNullOrEmpty(dicData["ROWNO"]))
                rowNo = "第" + dicData["ROWNO"] + "行，";
            string sql = @"SELECT A.DLR_ID,A.DLR_SHORT_NAME from T_MDM_ORG_DLR A WHERE A.IS_ENABLE='1'";
            // For brand INFI the dealer comes from the organization table instead. ORGID, DEALERNO
            // and COPNAME_S are aliased to DLR_ID, DLR_CODE and DLR_SHORT_NAME, so the filter and
            // the checks below work on either source.
            if (dicData.ContainsKey("BRAND") && dicData["BRAND"] == "INFI")
            {
                sql = @"SELECT A.*
                  FROM (SELECT TO_CHAR(E.ORGID) AS DLR_ID /*专营店ID*/,
                               E.DEALERNO AS DLR_CODE /*专营店编码*/,
                               E.COPNAME_S AS DLR_SHORT_NAME /*专营店简称*/
                          FROM T_VORG_ORGANIZATION E
                         WHERE E.STATUS = '1') A
                 WHERE 1 = 1";
            }
            SqlQueryParser sqlParser = new SqlQueryParser();
            sqlParser.Sql(sql);
            // The dealer code filter is registered under the DLR_CODE key, and dicData is the
            // dictionary passed to Query.
            sqlParser.Sql("DLR_CODE", " AND A.DLR_CODE=@DLR_CODE", DbDataType.AnsiStringFixedLength);
            DataTable dtBrand = sqlParser.Query(dicData);

            if (dtBrand == null || dtBrand.Rows.Count == 0)
            {

                // This message reads dicData["DLR_SHORT_NAME"], so that key must exist or a
                // KeyNotFoundException is thrown instead.
                throw new Exception(string.Format("@{0}专营店“{1}”不存在！", rowNo, dicData["DLR_SHORT_NAME"]));
            }
            else if (dtBrand.Rows[0]["DLR_SHORT_NAME"].ToString() != dicData["DLR_SHORT_NAME"])
            {
                throw new Exception(string.Format("@{0}专营店名称“{1}”与专营店编码“{2}”不相符，请确认！", rowNo, dicData["DLR_SHORT_NAME"], dicData["DLR_CODE"]));
            }
            // An INFI dealer must also have at least one active fund type linked to its
            // organization with CASHBIGTYPE 1, 4 or 5. Otherwise it is rejected with an
            // account-type error.
            if (dicData.ContainsKey("BRAND") && dicData["BRAND"] == "INFI")
            {
                sql = @"select TO_CHAR(T.CASHTYPEID) CODE, T.CASHTYPE NAME
  from T_VCAR_BANKROLL_TYPE T, t_vcar_bankroll_orgidtype OT
 WHERE T.STATUS = '1'
   AND T.CASHTYPEID = OT.CASHTYPEID
   AND OT.STATUS='1'
   AND T.CASHBIGTYPE IN ('1', '4', '5')";
                IDictionary<string, string> dicOrg = new Dictionary<string, string>();
                // ORGID is the dealer ID resolved above, which for INFI is the organization ID as
                // text.
                dicOrg.Add("ORGID", dtBrand.Rows[0]["DLR_ID"].ToString());
                sqlParser = new SqlQueryParser();
                sqlParser.Sql(sql);
                sqlParser.Sql("ORGID", " AND OT.ORGID=@ORGID", DbDataType.AnsiStringFixedLength);
                DataTable dtb = sqlParser.Query(dicOrg);
                if (dtb.Rows.Count == 0)
                {

                    throw new Exception(string.Format("@{0}专营店名称“{1}”账户类型异常,请联系管理员", rowNo, dicData["DLR_SHORT_NAME"]));
                }
            }
            // The first matching row's ID is returned, and only after all checks have passed.
            return dtBrand.Rows[0]["DLR_ID"].ToString();
        }

        /// <summary>
        /// 获取母公司代码，如果没有母公司代码，查询经销商所属母公司代码
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        private string GetComp_Code(DbTransaction tran, IDictionary<string, string> dicData)
        {
            DataTable dtData = new DataTable();
            // A non-empty PV_ACCOUNT takes precedence: it either yields TOPORGNO or throws
            // ConcurrencyException. The DLR_ID fallback is therefore reached only when PV_ACCOUNT
            // is absent or empty.
            if (dicData.ContainsKey("PV_ACCOUNT") && dicData["PV_ACCOUNT"] != "")
            {
                IDictionary<string, string> dic = dicData.DicFilterToNew("PV_ACCOUNT ");

                SqlQueryParser sqlParser = new SqlQueryParser();
                sqlParser.Sql(@"SELECT T.TOPORGNO  /*公司代码*/
                                   FROM T_VE_BU_HOST_ACCOUNTNO T
                                   WHERE T.IS_ENABLE='1' ");
                sqlParser.Sql("PV_ACCOUNT", " AND T.HOST_ACCOUNT=@PV_ACCOUNT", DbDataType.AnsiStringFixedLength);
                // This query runs inside the caller's transaction, as does the fallback query.
                dtData = sqlParser.Query(dic, tran);
                if (dtData.Rows.Count < 1)
                {
                    throw new ConcurrencyException("获取公司代码失败");
                }
            }
            if (dtData != null && dtData.Rows.Count >= 1)
            {
                return dtData.Rows[0]["TOPORGNO"].ToString();
            }
            else
            {
                // The fallback returns the dealer's PV_COMP_CODE. With no DLR_ID, or no matching
                // dealer, execution falls through to the empty string at the end.
                if (dicData.ContainsKey("DLR_ID") && dicData["DLR_ID"] != "")
                {
                    IDictionary<string, string> dic = dicData.DicFilterToNew("DLR_ID");

                    SqlQueryParser sqlParser = new SqlQueryParser();
                    sqlParser.Sql(@"SELECT O.PV_COMP_CODE FROM T_MDM_ORG_DLR O WHERE 1=1 ");
                    sqlParser.Sql("DLR_ID", " AND O.DLR_ID=@DLR_ID", DbDataType.AnsiStringFixedLength);
                    dtData = sqlParser.Query(dic, tran);
                    if (dtData != null && dtData.Rows.Count >= 1)
                    {
                        return dtData.Rows[0]["PV_COMP_CODE"].ToString();
                    }
                }
            }

            // An empty string means no company code could be determined.
            return "";
        }

        /// <summary>
        /// 查询经销商账户信息
        /// </summary>
        /// <param name="dicParam">参数(DLR_ID 经销商ID 为空则查全部)</param>
        /// <returns></returns>
        public DataTable QueryDlrAccountByID(IDictionary<string, string> dicParam)
        {
            DataTable result = null;

            IDictionary<string, string> dicJoin = new Dictionary<string, string>();
            SqlQueryParser sqlParse = new SqlQueryParser();

            // CAN_USE_MONEY is balance plus credit quota minus frozen money, with each null taken
            // as 0. For example, balance 1000, credit 500 and frozen 200 give 1300. The INNER JOIN
            // on brand follows the LEFT JOIN to dealers, so accounts without a dealer row or
            // without a brand match are dropped.
            sqlParse.Sql(@"                                                  SELECT
                                                                                    C.CAR_BRAND_CN, /*专营店账户*/
                                                                                    B.DLR_CODE, /*专营店编码*/
                                                                                    B.DLR_SHORT_NAME, /*专营店简称*/
                                                                                    NVL(A.DLR_BALANCE, 0) AS DLR_BALANCE, /*账户金额*/
                                                                                    NVL(A.FROZEN_MONEY, 0) AS FROZEN_MONEY, /*预扣金额*/
                                                                                    NVL(A.CREDIT_QUOTA, 0) AS CREDIT_QUOTA, /*信用额度*/
                                                                                    NVL(A.DLR_BALANCE, 0) + NVL(A.CREDIT_QUOTA, 0) -
                                                                                    NVL(A.FROZEN_MONEY, 0) AS CAN_USE_MONEY, /*可用金额*/
                                                                                    A.REMARK, /*备注*/
                                                                                    A.IS_ENABLE, /*是否激活*/
                                                                                    A.LAST_UPDATED_DATE, /*更新时间*/
                                                                                    A.DLR_ACCOUNT_ID,
                                                                                    A.UPDATE_CONTROL_ID
                                                                                FROM T_PA_BU_OEM_DLR_ACCOUNT A
                                                                                LEFT JOIN T_MDM_ORG_DLR B ON A.DLR_ID = B.DLR_ID
                                                                                INNER JOIN T_MDM_CAR_BRAND C ON C.CAR_BRAND_CODE = B.CAR_BRAND_CODE
                                                                                WHERE 1=1
                        ");
            // Without a non-empty DLR_ID no filter is added, and every account row is returned.
            if (dicParam.ContainsKey("DLR_ID") && dicParam["DLR_ID"].ToString() != "")
            {
                sqlParse.Sql("DLR_ID", "  AND A.DLR_ID=@DLR_ID ", DbDataType.AnsiStringFixedLength);
                dicJoin.Add("DLR_ID", dicParam["DLR_ID"].ToString());
            }

            // dicParam supplies the DLR_ID value for the clause registered above.
            result = sqlParse.Query(dicParam);

            return result;
        }

        /// <summary>
        /// 查询账户类型下拉框
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryPurcash_type(IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlParse = new SqlQueryParser();
            // Merges active fund types in groups 1, 2 and 4 with enabled lookup values of type
            // VE0173. The result columns take their names from the first SELECT, and UNION drops
            // duplicate ID and name pairs.
            sqlParse.Sql(@"       /*帐户类型下拉框数据*/                   
                             SELECT
                              P.PURCASH_TYPE_ID,  /*资金类型ID*/
                              PURCASH_TYPE_NAME    /*资金类型名称*/
                              FROM T_VE_DB_PURCASH_TYPE P 
                              WHERE 1=1
                              AND IS_ENABLE='1'
                              AND  FUND_GROUP IN ('1','2','4')
                              UNION
                              SELECT
                              E.LOOKUP_VALUE_CODE AS  PURCASH_TYPE_ID,    /*值编码*/
                              LOOKUP_VALUE_NAME AS PURCASH_TYPE_NAME     /*值名称*/
                              FROM T_CYVATRA_LOOKUP_VALUE E 
                              WHERE LOOKUP_TYPE_CODE='VE0173'
                              AND IS_ENABLE='1'
                        ");

            return sqlParse.Query(dicParam);
        }

        /// <summary>
        /// 查询主机账户
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable Query_bankcount(IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlParse = new SqlQueryParser();
            // Selects every enabled host account with its model and bank names, and no conditional
            // clauses are added before the query.
            sqlParse.Sql(@"            SELECT 
                                                      E.MODEL_NAME,
                                                      E.HOST_BANK_NAME,
                                                      E.HOST_ACCOUNT_NAME,  /*帐号*/
                                                      E.HOST_ACCOUNT     /**/
                                                      FROM  T_VE_BU_HOST_ACCOUNTNO E
                                                      WHERE
                                                      IS_ENABLE='1' 
                        ");
            return sqlParse.Query(dicParam);
        }
    }
}
