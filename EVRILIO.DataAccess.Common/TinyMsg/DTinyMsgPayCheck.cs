/*
 * Supports reconciliation of payment records. It lists pay records with their dealer, account
 * setting, customer, car and matching ledger row, reads lookup options and system settings, and
 * inserts or updates ledger rows keyed by pay number. Each method builds its own SqlQueryParser,
 * so no state is shared between calls, and the write methods use the static SqlQueryParser.Update
 * with the transaction the caller supplies. QueryTinyMsgBookInfo reports whether an enabled ledger
 * row with a given PAY_NO exists, which lets a caller choose between InsertTinyMsgfBookInfo and
 * UpdateTinyMsgBookInfo. Query results are wrapped in dictionaries whose RES_TYPE code says
 * whether rows were found.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Common.TinyMsg
{
    /// <summary>
    /// 销售管理-服务之窗2.0-对账明细查询
    /// </summary>
    public class DTinyMsgPayCheck
    {
        /// <summary>
        /// 获取对账明细DataTable
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryMsgPayDataInfo(IDictionary<string, string> dic)
        {
            SqlQueryParser sqlQueryParser = new SqlQueryParser();

            // Through NVL, a ledger row (BO) overrides the record's own status. For example,
            // record status '0' with ledger status '1' shows as paid, and with no ledger row the
            // record status is used. Any status other than '0' or '1' shows as voided. AMOUNT is
            // divided by 100, so a stored 1250 shows as 12.5. The inner JOINs drop records that
            // lack a dealer or a matching account/dealer pair in the settings table, while
            // customer, car and ledger data are optional.
            sqlQueryParser.Sql(@"SELECT    0 ISCHECK,
                                   ROWNUM,
                                   F_DB_GETLOOKVALUE('VE0290', W.BUSI_TYPE, '') BUSI_TYPE,
                                   W.BUSI_NO,
                                   W.CONTENT,
                                   W.WEI_NO,
                                   TO_CHAR(W.BEGIN_TIME,'YYYY-MM-DD HH24:MI:SS') BEGIN_TIME,
                                   TO_CHAR(BO.END_TIME,'YYYY-MM-DD HH24:MI:SS')END_TIME,       
                                   W.AMOUNT/100 AMOUNT,
                                   BO.WEI_ACCOUNT,
                                   S.WECHATNAME,
                                   CASE NVL(BO.STATUS,W.STATUS)
                                   WHEN '0' THEN '未支付'
                                   WHEN '1' THEN '已支付'
                                   ELSE '已作废'
                                   END STATUSCN,
                                   NVL(BO.STATUS,W.STATUS) STATUS,
                                   DLR.DLR_CODE,
                                   DLR.DLR_SHORT_NAME,
                                   W.VIN,
                                   DC.CAR_LICENSE_NO CAR_NO,
                                   C.CUST_NAME,
                                   C.PHONE,
                                   W.GATHERING_ORDER_CODE,
                                   W.UNIQUE_ID
                              FROM T_CYVATRA_WXPAY_RECORD W
                              JOIN T_MDM_ORG_DLR DLR
                                ON DLR.DLR_ID = W.DLR_ID
                              JOIN T_CYVATRA_DB_WEIXIN_SET S
                                ON W.DLR_WEI_ACCOUNT=S.WECHATCODE
                               AND S.DLR_ID=DLR.DLR_ID
                              LEFT JOIN T_MDM_DLR_CUST_INFO C
                                ON W.DLR_CUST_NO=C.DLR_CUST_NO 
                              LEFT JOIN T_MDM_DLR_CAR DC
                                ON DC.VIN=W.VIN
                              LEFT JOIN  T_CYVATRA_WXPAY_WASTEBOOK BO
                                ON BO.PAY_NO=W.WEI_NO
                              WHERE 1 = 1
                               AND W.IS_ENABLE = '1'
                                                                                                                  
");//是否查询出未支付的数据

            // STATUS '0' selects records with no ledger row at all, and any other value requires a
            // ledger row with exactly that status. An empty or missing STATUS applies neither
            // filter.
            if (dic.ContainsKey("STATUS") && dic["STATUS"].ToString() != string.Empty)
            {
                if (dic["STATUS"].ToString() != "0")
                {
                    sqlQueryParser.Sql("STATUS", @"   AND EXISTS (SELECT 1
                        FROM T_CYVATRA_WXPAY_WASTEBOOK T
                        WHERE T.PAY_NO = W.WEI_NO
                        AND T.STATUS=@STATUS)");
                }
                else
                {
                    sqlQueryParser.Sql(@"   AND NOT EXISTS (SELECT 1
                        FROM T_CYVATRA_WXPAY_WASTEBOOK T
                        WHERE T.PAY_NO = W.WEI_NO )");
                }
            }
            
            // Each fragment is given the dictionary key that matches its placeholder; the
            // gathering order code is looked up under the key GRTHERING_ORDER, spelled as here.
            sqlQueryParser.Sql("BUSI_TYPE", @"   AND W.BUSI_TYPE=@BUSI_TYPE");//业务类型
            sqlQueryParser.Like("VIN", @"   AND W.VIN LIKE @VIN");//VIN
            sqlQueryParser.Like("WEI_NO", @"  AND W.WEI_NO LIKE @WEI_NO");//微信支付单号
            sqlQueryParser.Like("BUSI_NO", @"   AND W.BUSI_NO LIKE @BUSI_NO");//业务单号
            sqlQueryParser.Like("CUST_NAME", @"  AND C.CUST_NAME LIKE @CUST_NAME");//车主姓名
            sqlQueryParser.Like("WEI_ACCOUNT", @"  AND W.WEI_ACCOUNT LIKE @WEI_ACCOUNT");//微信账号
            // Both dates are compared against BEGIN_TIME as 'YYYY-MM-DD' text. Adding 1 to the
            // END_TIME date makes the end day inclusive, covering every record begun before the
            // following midnight.
            sqlQueryParser.Sql("BEGIN_TIME", @"   AND W.BEGIN_TIME >= TO_DATE(@BEGIN_TIME, 'YYYY-MM-DD')");
            sqlQueryParser.Sql("END_TIME", @"   AND W.BEGIN_TIME < TO_DATE(@END_TIME, 'YYYY-MM-DD')+1");
            sqlQueryParser.Sql("DLR_ID", @"   AND W.DLR_ID=@DLR_ID");
            sqlQueryParser.Sql("GRTHERING_ORDER", @"   AND W.GATHERING_ORDER_CODE=@GRTHERING_ORDER");

            
            // IS_PAGE must be present. '1' returns the result of QueryPage as is, and any other
            // value returns all rows in the wrapper below.
            if (dic["IS_PAGE"]=="1")
            {
                return sqlQueryParser.QueryPage(dic);
            }
            else
            {
                IDictionary<string, object> outdic = new Dictionary<string, object>();
                DataTable m_dtReturn = sqlQueryParser.Query(dic);
                // RES_TYPE is '0' with the table under DT when rows exist, and '1' with a message
                // under MSG when none do.
                if (m_dtReturn.Rows.Count > 0)
                {
                    outdic["DT"] = m_dtReturn;
                    outdic["RES_TYPE"] = "0";
                }
                else
                {
                    outdic["RES_TYPE"] = "1";
                    outdic["MSG"] = "未查询到数据";
                }

                return outdic;
            }
        }

        /// <summary>
        /// 获取 业务类型 下拉框的值
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public IDictionary<string, object> GetComBoxDataSource(IDictionary<string, string> dic)
        {
            SqlQueryParser sqlQueryParser = new SqlQueryParser();

            // Lists the code/name pairs of lookup type VE0290, the same lookup that labels
            // BUSI_TYPE in the detail query; the table is returned under the BUSI_TYPE key.
            sqlQueryParser.Sql(@"   SELECT T.LOOKUP_VALUE_CODE CODE,T.LOOKUP_VALUE_NAME NAME FROM T_CYVATRA_LOOKUP_VALUE T
                        WHERE T.LOOKUP_TYPE_CODE='VE0290'                                                                                    
");
            IDictionary<string, object> outdic = new Dictionary<string, object>();
            DataTable m_dtReturn = sqlQueryParser.Query(dic);
            if (m_dtReturn.Rows.Count > 0)
            {
                outdic["BUSI_TYPE"] = m_dtReturn;
                outdic["RES_TYPE"] = "0";
            }
            else
            {
                outdic["RES_TYPE"] = "1";
                outdic["MSG"] = "未查询到数据";
            }
            
            return outdic;
        }

        /// <summary>
        /// 获取短信跳转url
        /// </summary>
        /// <returns></returns>
        public string GetTinyMsgOrderInfoUrl()
        {
            // The query has no parameters, so an empty dictionary is passed.
            IDictionary<string, string> indic = new Dictionary<string, string>();
            SqlQueryParser sqlQueryParser = new SqlQueryParser();

            sqlQueryParser.Sql(@"   SELECT PARAMETER_VALUE FROM T_CYVATRA_SYS_INFO T
                        where PARAMETER_CODE='SYS_CYVATRA_WXPAY_ORDER_INFO'  ");

            DataTable m_dtReturn = sqlQueryParser.Query(indic);
            if (m_dtReturn.Rows.Count > 0)
            {
                // Returns the first column of the first row, or an empty string when the setting
                // is absent.
                return m_dtReturn.Rows[0][0].ToString();
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// 第三方创建付款账单
        /// </summary>
        /// <param name="dic"></param>
        /// <param name="tran"></param>
        /// <returns></returns>
        public int InsertTinyMsgfBookInfo(IDictionary<string, string> dic, DbTransaction tran)
        {
            // Returns the affected row count. The trailing names are the parameters the statement
            // uses; WASTEBOOK_ID comes from SYS_GUID(), and IS_ENABLE is written as the literal
            // '1'.
            int intReturn = SqlQueryParser.Update(@"INSERT INTO T_CYVATRA_WXPAY_WASTEBOOK T
            (
                WASTEBOOK_ID,
                PAY_NO,
                BUSI_NO,
                WEI_ACCOUNT,
                FEETYPE,
                IP,
                AMOUNT,
                END_TIME,
                STATUS,
                ATTACH_DATA,
                CREATOR,
                IS_ENABLE
            )
            VALUES
            (
                SYS_GUID(),/*唯一主键*/
                @PAY_NO,/*支付单号*/
                @BUSI_NO,/*业务单号*/
                @WEI_ACCOUNT,/*微信支付账号*/
                @FEETYPE,/*支付方式（币种）*/
                @IP,/*发起支付申请的服务器ip*/
                @AMOUNT,/*支付金额*/
                @END_TIME,/*支付时间*/
                @STATUS,/*支付状态*/
                @ATTACH_DATA,/*附加数据*/
                @CREATOR,/*创建人*/
                '1'/*启用状态*/
            );
                ", dic, tran, "PAY_NO", "BUSI_NO", "WEI_ACCOUNT", "FEETYPE", "IP", "AMOUNT", "END_TIME", "STATUS", "ATTACH_DATA", "CREATOR");
           
            return intReturn;
        }

        /// <summary>
        /// 第三方创建付款账单  查询是否已有存在账单信息
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public bool QueryTinyMsgBookInfo(IDictionary<string, string> dic)
        {
            SqlQueryParser sqlQueryParser = new SqlQueryParser();

            sqlQueryParser.Sql(@"   SELECT 1 FROM T_CYVATRA_WXPAY_WASTEBOOK T
                        where IS_ENABLE='1' ");
            sqlQueryParser.Sql("PAY_NO", @"   AND T.PAY_NO=@PAY_NO");
            DataTable m_dtReturn = sqlQueryParser.Query(dic);
            // Returns false when an enabled row with this PAY_NO already exists and true when none
            // does.
            if (m_dtReturn.Rows.Count > 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 第三方更新付款账单
        /// </summary>
        /// <param name="dic"></param>
        /// <param name="tran"></param>
        /// <returns></returns>
        public int UpdateTinyMsgBookInfo(IDictionary<string, string> dic, DbTransaction tran)
        {
            SqlQueryParser sqlQueryParser = new SqlQueryParser();

            // Only enabled rows with the given PAY_NO change, and IS_ENABLE stays '1'. The
            // affected row count from Update is returned.
            int intReturn = SqlQueryParser.Update(@"UPDATE  T_CYVATRA_WXPAY_WASTEBOOK T SET
                END_TIME=@END_TIME,
                WEI_ACCOUNT=@WEI_ACCOUNT,
                ATTACH_DATA=@ATTACH_DATA,
                AMOUNT=@AMOUNT,
                STATUS=@STATUS,   
                CREATOR=@CREATOR,
                IS_ENABLE='1'
                WHERE PAY_NO=@PAY_NO
                 AND IS_ENABLE='1'
                ", dic, tran, "PAY_NO", "WEI_ACCOUNT", "AMOUNT", "END_TIME", "STATUS", "ATTACH_DATA", "CREATOR");
           return intReturn;
        }

        /// <summary>
        /// 获取短信支付配置及当前日期
        /// </summary>
        /// <returns></returns>
        public IDictionary<string, object> QueryMsgPayConfig()
        {
            SqlQueryParser sqlQueryParser = new SqlQueryParser();
            IDictionary<string, string> dic = new Dictionary<string, string>();
            sqlQueryParser.Sql(@" SELECT T.ATTRIBUTE1, /*是否试点*/
                                 T.ATTRIBUTE2,/*启用时间*/
                                 T.ATTRIBUTE3 /*试点店dlr_code*/
                          FROM T_CYVATRA_SYS_INFO T
                         WHERE PARAMETER_CODE = 'SYS_CYVATRA_CONFIG_MSGPAY_ISENABLE'
                           AND IS_ENABLE = '1'");
            IDictionary<string, object> outdic = new Dictionary<string, object>();

            DataTable m_dtReturn = sqlQueryParser.Query(dic);
            // The same parser instance is cleared before the date query is built on it. The date
            // query runs even when no config row was found.
            sqlQueryParser.Clear();
            sqlQueryParser.Sql(@" SELECT TO_CHAR(SYSDATE,'YYYY-MM-DD') FROM DUAL");
            DataTable m_dtDate = sqlQueryParser.Query(dic);
            // Here RES_TYPE '1' means the config was found and DATA and DATE are filled, and '0'
            // means there is no enabled config row. These codes are the reverse of those used by
            // QueryMsgPayDataInfo and GetComBoxDataSource.
            if (m_dtReturn.Rows.Count > 0)
            {
                outdic["DATA"] = m_dtReturn;
                outdic["DATE"] = m_dtDate;
                outdic["RES_TYPE"] = "1";
            }
            else
            {
                outdic["RES_TYPE"] = "0";
            }

            return outdic;
        }
    }
}
