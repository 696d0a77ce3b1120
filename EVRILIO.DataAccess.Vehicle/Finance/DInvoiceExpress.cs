/*
 * Reads, adds and edits courier (express) records for invoices, using string dictionaries for all
 * inputs. QueryInvoiceExpress builds filtered SQL text plus a bind dictionary and runs it through
 * DBVairable.QueryDataByVairable. AddInvoiceExpress validates the row, looks up the collect bill
 * master by invoice number, then either refreshes the express date of the existing record or
 * inserts a new one. UpdateInvoiceExpress edits or soft-deletes a record under an
 * UPDATE_CONTROL_ID token. Every write goes through SqlQueryParser.Update with an explicit key
 * list, and any zero row count is raised as ConcurrencyException. Both reads see only rows with
 * IS_ENABLE = '1'.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.Common;
using System.Data;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Finance
{
    /// <summary>
    /// 发票发送快递公司的情况
    /// </summary>
    public class DInvoiceExpress
    {
        /// <summary>
        /// 查询发票快递情况
        /// </summary>
        public DataTable QueryInvoiceExpress(System.Data.Common.DbTransaction tran, IDictionary<string, string> dicData)
        {
            // The fixed SELECT ends in an open WHERE clause, so each optional filter below appends
            // as an " AND ..." fragment.
            StringBuilder sbSql = new StringBuilder();

            // The left joins keep an express row even when no enabled dealer or brand row matches;
            // DLR_SHORT_NAME and CAR_BRAND_CN are then null. EXPRESS_DATE comes back as
            // 'YYYY-MM-DD' text, so any time part is dropped.
            sbSql.Append(@"SELECT 0 AS CBOX,
                                   A.INVO_EXPRESS_ID    AS INVO_EXPRESS_ID /*发票快递单ID*/,
                                   A.DLR_ID             AS DLR_ID /*专营店ID*/,
                                   A.COLLECT_BILL_NO    AS COLLECT_BILL_NO /*汇总单号*/,
                                   A.INVOICE_NO         AS INVOICE_NO /*发票号码*/,
                                   A.EXPRESS_NO         AS EXPRESS_NO /*快递单号*/,
                                   A.CAR_BRAND_CODE     AS CAR_BRAND_CODE /*品牌编码*/,
                                   A.MODEL_NAME         AS MODEL_NAME /*模块名称*/,
                                   A.CREATOR            AS CREATOR /*创建人*/,
                                   A.CREATED_DATE       AS CREATED_DATE /*创建时间*/,
                                   A.MODIFIER           AS MODIFIER /*最后更新人员*/,
                                   A.LAST_UPDATED_DATE  AS LAST_UPDATED_DATE /*最后更新时间*/,
                                   A.IS_ENABLE          AS IS_ENABLE /*是否可用*/,
                                   A.SDP_USER_ID        AS SDP_USER_ID /*SDP用户ID*/,
                                   A.SDP_ORG_ID         AS SDP_ORG_ID /*SDP组织ID*/,
                                   A.UPDATE_CONTROL_ID  AS UPDATE_CONTROL_ID /*并发控制字段*/,
                                   B.DLR_SHORT_NAME     AS DLR_SHORT_NAME, /*专营店名称*/
                                   C.CAR_BRAND_CN       AS CAR_BRAND_CN /*品牌名称*/,
                                   
       
                                   TO_CHAR(A.EXPRESS_DATE, 'YYYY-MM-DD') AS EXPRESS_DATE /*快递日期*/

                              FROM T_VE_BU_INVO_EXPRESS A
                              LEFT JOIN T_VE_DB_DLR_SALEINFO B
                                ON B.DLR_ID = A.DLR_ID
                               AND B.IS_ENABLE = '1'
                              LEFT JOIN T_MDM_CAR_BRAND C
                                ON C.CAR_BRAND_CODE = A.CAR_BRAND_CODE
                               AND C.IS_ENABLE = '1'
                             WHERE A.IS_ENABLE = '1'");

            // Only filters with a non-empty value are added, and each key placed here matches the
            // @name in the fragment appended beside it.
            IDictionary<string, string> dicDBVariable = new Dictionary<string, string>();

            if (dicData.ContainsKey("INVO_EXPRESS_ID") && !string.IsNullOrEmpty(dicData["INVO_EXPRESS_ID"]))
            {
                dicDBVariable.Add("INVO_EXPRESS_ID", dicData["INVO_EXPRESS_ID"]);
                sbSql.Append(" AND a.INVO_EXPRESS_ID = @INVO_EXPRESS_ID");
            }

            if (dicData.ContainsKey("EXPRESS_DATE") && !string.IsNullOrEmpty(dicData["EXPRESS_DATE"]))
            {
                // Convert.ToDateTime throws on text it cannot parse. The normalized value is
                // written back into the caller's dictionary, and it is compared with TO_CHAR text
                // rather than a date, so the time of day is ignored on both sides.
                dicData["EXPRESS_DATE"] = Convert.ToDateTime(dicData["EXPRESS_DATE"]).ToString("yyyy-MM-dd");
                dicDBVariable.Add("EXPRESS_DATE", dicData["EXPRESS_DATE"]);
                sbSql.Append(" AND TO_CHAR(a.EXPRESS_DATE,'YYYY-MM-DD') = @EXPRESS_DATE");
            }

            if (dicData.ContainsKey("EXPRESS_NO") && !string.IsNullOrEmpty(dicData["EXPRESS_NO"]))
            {
                // The parameter is wrapped in '%' on both sides, so this is a substring match: a
                // value "123" matches a stored "01234". A '%' or '_' in the input also acts as a
                // wildcard.
                sbSql.Append(" AND A.EXPRESS_NO like '%'|| @EXPRESS_NO ||'%'");
                dicDBVariable.Add("EXPRESS_NO", dicData["EXPRESS_NO"]);
            }
            if (dicData.ContainsKey("INVOICE_NO") && !string.IsNullOrEmpty(dicData["INVOICE_NO"]))
            {
                sbSql.Append(" AND A.INVOICE_NO like '%'|| @INVOICE_NO ||'%'");
                dicDBVariable.Add("INVOICE_NO", dicData["INVOICE_NO"]);
            }
            if (dicData.ContainsKey("COLLECT_BILL_NO") && !string.IsNullOrEmpty(dicData["COLLECT_BILL_NO"]))
            {
                sbSql.Append(" AND A.COLLECT_BILL_NO like '%'|| @COLLECT_BILL_NO ||'%'");
                dicDBVariable.Add("COLLECT_BILL_NO", dicData["COLLECT_BILL_NO"]);
            }
            if (dicData.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicData["DLR_ID"]))
            {
                // The dealer filter text comes straight from StringHelper.GetQueryConditionUseOr,
                // and no entry is added to dicDBVariable for it.
                sbSql.Append(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID"], "A.DLR_ID", 600));
            }
            

            // dicData must contain the StaticConstant.UNIQUE_FLAG key, or the indexer throws
            // KeyNotFoundException before the query runs.
            DataTable dt = DBVairable.QueryDataByVairable(sbSql.ToString(), dicDBVariable, dicData[StaticConstant.UNIQUE_FLAG].ToString(), null);
            return dt;
        }

        /// <summary>
        /// 新增发票快递单
        /// 根据汇总开票单表中的发票号和汇总开票单保存发票快递中的三个字段（专营店ID，发票号，汇总开票单编号（业务流水号<文本>））
        /// 先判断发票快递单表中是否存在该汇总开票单和发票号，如果存在，则更新快递日期，否则新增
        /// </summary>
        public string AddInvoiceExpress(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            //提示第几行数据违反了什么操作
            string sRowNo = dicParam.ContainsKey("ROWNO") ? "第" + dicParam["ROWNO"] + "行，" : "";

            // These defaults make both keys exist before later code reads them. CAR_BRAND_CODE is
            // overwritten from the master row further down anyway.
            if (!dicParam.ContainsKey("CAR_BRAND_CODE")) dicParam["CAR_BRAND_CODE"] = string.Empty;
            if (!dicParam.ContainsKey("MODEL_NAME")) dicParam["MODEL_NAME"] = string.Empty;

            //检查日期格式是否正确，如果格式不对，则提示错误
            try {
                // Any parseable date is rewritten as yyyy-MM-dd HH:mm:ss, which the SQL reads
                // with 'YYYY-MM-DD HH24:MI:SS', so the two formats agree for the insert or
                // update to succeed.
                dicParam["EXPRESS_DATE"] = Convert.ToDateTime(dicParam["EXPRESS_DATE"]).ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
            }catch{
                // A missing EXPRESS_DATE key also lands here, because the indexer throws inside
                // the try. The caller then sees this format message with the optional row prefix.
                throw new Exception(string.Format("@{0}快递日期时间格式不对，操作已终止！", sRowNo));
            }
            //检查发票号是否为空
            if (!dicParam.ContainsKey("INVOICE_NO")  || string.IsNullOrEmpty(dicParam["INVOICE_NO"]))
            {
                // This check runs after the date check, so a row with a bad date and no invoice
                // number reports the date error.
                throw new Exception("发票号码为空.");
            }

            // The query starts from the enabled collect bill master. The left join finds an
            // enabled express record for the same collect bill and invoice number, and
            // INVO_EXPRESS_ID stays null when none exists.
            SqlQueryParser sqlParser = new SqlQueryParser();          
            sqlParser.Sql(@"SELECT A.COLLECT_BILL_NO   AS COLLECT_BILL_NO /*汇总开票单编号*/,
                               A.APPLY_DLR_ID      AS APPLY_DLR_ID /*客户ID（申请单位即专营店）*/,
                               A.CAR_BRAND_CODE    AS CAR_BRAND_CODE,
                               B.INVO_EXPRESS_ID   AS INVO_EXPRESS_ID,
                               B.UPDATE_CONTROL_ID AS UPDATE_CONTROL_ID
                          FROM T_VE_BU_INV_COLLECT_M A
                          LEFT JOIN T_VE_BU_INVO_EXPRESS B
                            ON B.COLLECT_BILL_NO = A.COLLECT_BILL_NO
                           AND B.INVOICE_NO = A.INVOICE_NO
                           AND B.IS_ENABLE = '1'
                         WHERE A.IS_ENABLE = '1'
                        ");

            //检查该发票号是否存在
            sqlParser.Condition("INVOICE_NO", " AND A.INVOICE_NO = @INVOICE_NO", DbDataType.String);
            // Both conditions are keyed by dictionary names, and Query reads their values from
            // dicParam.
            sqlParser.Condition("COLLECT_BILL_NO", " AND A.COLLECT_BILL_NO = @COLLECT_BILL_NO", DbDataType.String);
            
            DataTable dt = sqlParser.Query(dicParam, null);
            if (dt == null ||dt.Rows.Count<=0)
            {
                // No enabled master row matched the invoice number (and collect bill, if given),
                // so nothing is written.
                throw new Exception(string.Format("@{0}发票号“{1}”不存在！", sRowNo, dicParam["INVOICE_NO"]));
            }

            //检查发票快递单中是否存在汇总开票单
            string strInvoExpressId = dt.Rows[0]["INVO_EXPRESS_ID"].ToString();
            // These assignments overwrite caller-supplied values in dicParam with the master's.
            // APPLY_DLR_ID later becomes the record's DLR_ID.
            dicParam["APPLY_DLR_ID"] = dt.Rows[0]["APPLY_DLR_ID"].ToString();
            dicParam["COLLECT_BILL_NO"] = dt.Rows[0]["COLLECT_BILL_NO"].ToString();
            dicParam["CAR_BRAND_CODE"] = dt.Rows[0]["CAR_BRAND_CODE"].ToString();            
            

            if (strInvoExpressId != "")
            {//存在：更新快递日期
               
                    // Only the express date and audit columns change; the express number and model
                    // name stay as stored. The WHERE matches on the id alone, with no token check.
                    string strSql = @" UPDATE T_VE_BU_INVO_EXPRESS
                                   SET LAST_UPDATED_DATE = SYSDATE,
                                       MODIFIER          = @USER_ID,
                                       EXPRESS_DATE      = TO_DATE(@EXPRESS_DATE, 'YYYY-MM-DD HH24:MI:SS'), /*快递日期*/
                                       UPDATE_CONTROL_ID = SYS_GUID()
                                 WHERE INVO_EXPRESS_ID = @INVO_EXPRESS_ID";
                    dicParam["INVO_EXPRESS_ID"] = strInvoExpressId;
                    // USER_ID is not set anywhere in this method, so the caller must supply it in
                    // dicParam.
                    int iRet = SqlQueryParser.Update(strSql, dicParam, tran, new string[] { "INVO_EXPRESS_ID", "EXPRESS_DATE", "USER_ID" });

                    // Zero rows means the record found by the lookup no longer matched its id at
                    // update time.
                    if (iRet == 0)
                    {
                        throw new ConcurrencyException();
                    }

                    return "";
            }
            else
            {
                //不存在：添加：全局流水号，专营店ID，发票号，快递单号，汇总开票单编号，品牌，模块名，

                StringBuilder strSql = new StringBuilder();
                // The new id comes from SYS_GUID(), and CREATOR and MODIFIER both take USER_ID.
                // IS_ENABLE, CREATED_DATE and UPDATE_CONTROL_ID are not set by this statement.
                strSql.Append(@"INSERT INTO T_VE_BU_INVO_EXPRESS
                              (INVO_EXPRESS_ID,
                               CREATOR,
                               MODIFIER,
                               DLR_ID, /*专营店*/
                               EXPRESS_NO, /*快递单号*/
                               COLLECT_BILL_NO,
                               INVOICE_NO, /*发票号码*/
                               EXPRESS_DATE, /*快递日期*/
                               CAR_BRAND_CODE, /*品牌*/
                               MODEL_NAME /*模块名称*/)
                            VALUES
                              (SYS_GUID(),
                               @USER_ID,
                               @USER_ID,
                               @APPLY_DLR_ID,
                               @EXPRESS_NO,
                               @COLLECT_BILL_NO,
                               @INVOICE_NO,
                               TO_DATE(@EXPRESS_DATE, 'YYYY-MM-DD HH24:MI:SS'),
                               @CAR_BRAND_CODE,
                               @MODEL_NAME)");
                // EXPRESS_NO is listed here but, unlike MODEL_NAME, is not given a default above.
                string[] fields = new string[] {              
                "USER_ID",   "APPLY_DLR_ID", "EXPRESS_NO",  "COLLECT_BILL_NO",  "INVOICE_NO","EXPRESS_DATE","CAR_BRAND_CODE","MODEL_NAME"
                };

                int iRet = SqlQueryParser.Update(strSql.ToString(), dicParam, tran, fields);
                // An INSERT ... VALUES statement writes one row, so zero here is treated as a
                // failed write.
                if (iRet == 0)
                {
                    throw new ConcurrencyException();
                }

                return string.Empty;
            }
        }

        //更新发票结果信息
        public string UpdateInvoiceExpress(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            //检查更新
            StringBuilder strSql = new StringBuilder();
            // Optimistic concurrency: the WHERE clause requires the token the caller last read,
            // and the SET replaces it with a fresh SYS_GUID(). A second save with the same token
            // therefore matches zero rows.
            strSql.Append(@"UPDATE T_VE_BU_INVO_EXPRESS
                               SET LAST_UPDATED_DATE = SYSDATE,
                                   MODIFIER          = @MODIFIER,
                                   DLR_ID            = @DLR_ID, /*专营店*/
                                   EXPRESS_NO        = @EXPRESS_NO, /*快递单号*/
                                   INVOICE_NO        = @INVOICE_NO, /*发票号码*/
                                   EXPRESS_DATE      = TO_DATE(@EXPRESS_DATE, 'YYYY-MM-DD HH24:MI:SS'), /*快递日期*/
                                   UPDATE_CONTROL_ID = SYS_GUID()
                             WHERE INVO_EXPRESS_ID = @INVO_EXPRESS_ID
                               AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID");

            // All seven keys are bound, so a full edit needs every one of them in dicParam,
            // including a date text in 'YYYY-MM-DD HH24:MI:SS' form.
            string[] fields = new string[] {
                "INVO_EXPRESS_ID", "UPDATE_CONTROL_ID",  "MODIFIER",  "DLR_ID","EXPRESS_NO","INVOICE_NO","EXPRESS_DATE"
            };

            // An ACTION value of exactly "DEL" (case-sensitive) swaps in a soft delete. It sets
            // IS_ENABLE to '0' under the same id and token check, and the read queries then skip
            // the row.
            if (dicParam.ContainsKey("ACTION") && dicParam["ACTION"] == "DEL")
            {
                strSql.Clear();
                strSql.Append(@"UPDATE T_VE_BU_INVO_EXPRESS
                                   SET LAST_UPDATED_DATE = SYSDATE,
                                       MODIFIER          = @MODIFIER,
                                       IS_ENABLE         = '0', /*专营店*/
                                       UPDATE_CONTROL_ID = SYS_GUID()
                                 WHERE INVO_EXPRESS_ID = @INVO_EXPRESS_ID
                                   AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID");
                // The soft delete references only these three names, so the other values are not
                // needed for deletion.
                fields = new string[] {
                "INVO_EXPRESS_ID", "UPDATE_CONTROL_ID",  "MODIFIER"
            };
            }


            int iRet = SqlQueryParser.Update(strSql.ToString(), dicParam, tran, fields);
            // A stale token, an unknown id or an already changed row all end here as
            // ConcurrencyException.
            if (iRet == 0)
            {
                throw new ConcurrencyException();
            }

            return string.Empty;
        }

        /// <summary>
        /// 判断是否重复的数据
        /// </summary>
        /// <param name="dlr">专营店ID</param>
        /// <param name="express">快递单号</param>
        /// <param name="invoice">发票号</param>
        /// <param name="UNIQUE_FLAG">并发控制号</param>
        private bool RepeatData(string dlr,string express,string invoice,string UNIQUE_FLAG) {
            // The check reuses QueryInvoiceExpress with a fresh dictionary. Express and invoice
            // numbers are LIKE substring filters and an empty argument drops its filter, so any
            // enabled row containing those values counts as a repeat, not only an exact match.
            Dictionary<string, string> dicParam = new Dictionary<string, string>();
            dicParam[StaticConstant.UNIQUE_FLAG] = UNIQUE_FLAG;
            dicParam["DLR_ID"] = dlr;
            dicParam["EXPRESS_NO"] = express;
            dicParam["INVOICE_NO"] = invoice;
            DataTable dt = QueryInvoiceExpress(null, dicParam);
            if (dt != null && dt.Rows.Count > 0) return true;
            return false;
        }
    }
}
