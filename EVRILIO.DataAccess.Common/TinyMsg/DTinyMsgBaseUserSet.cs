/*
 * Data access for per-dealer WeChat account and payment settings stored in
 * T_CYVATRA_DB_WEIXIN_SET, plus three reads of single system parameters from T_CYVATRA_SYS_INFO.
 * Queries are assembled with SqlQueryParser, which pairs each optional fragment with a dictionary
 * key. Writes go through SqlQueryParser.Update with the caller's transaction and the list of keys
 * to bind. Deletion is soft: rows get an IS_DELETE flag, and every settings query here filters on
 * IS_DELETE = '0'. Update and delete use UPDATE_CONTROL_ID as an optimistic lock, replacing it
 * with a new SYS_GUID on each change.
 */
using System;
using System.Collections.Generic;
using EVRILIO.Tools;
using System.Data.Common;
using System.Data;

namespace EVRILIO.DataAccess.Common.TinyMsg
{
    /// <summary>
    /// 消息推送病人信息设置数据访问处理
    /// </summary>
    public class DTinyMsgBaseUserSet
    {
        /// <summary>
        /// 查询相应管理设置
        /// </summary>
        public IDictionary<string, object> QueryTinyMsgBaseUserSetInfo(IDictionary<string, string> dic)
        {
            SqlQueryParser clsQuery = new SqlQueryParser();
            // Joins each setting to its dealer row, so a setting whose DLR_ID has no dealer record
            // is left out. IS_ENABLE '1' is shown as enabled and any other value as disabled.
            clsQuery.Sql(@"SELECT ROWNUM,
                           W.WEIXIN_SET_ID,
                           W.WECHATCODE,
                           W.APPID,
                           W.WECHATTOKEN,
                           W.PRIVETE_KEY,
                           W.DLR_PHONE,
                           W.DLR_ADDRESS,
                           W.WECHATNAME,
                           W.APPSECRET,
                           W.PAY_ACCOUNT,
                           W.PAY_SAFETY_KEY,
                           DLR.DLR_SHORT_NAME,
                           DLR.DLR_CODE,
                           DLR.DLR_ID,
                           CASE W.IS_ENABLE
                           WHEN '1'
                           THEN '启用'
                           ELSE '停用' END ENABLE_STATE,
                           W.IS_ENABLE,
                           W.REMARK,
                           W.CREATOR,
                           W.MODIFIER,
                           TO_CHAR(W.CREATED_DATE,'YYYY-MM-DD HH24:MI:SS') CREATED_DATE,
                           TO_CHAR(W.LAST_UPDATED_DATE,'YYYY-MM-DD HH24:MI:SS') LAST_UPDATED_DATE,
                           W.UPDATE_CONTROL_ID
                      FROM T_CYVATRA_DB_WEIXIN_SET W
                      JOIN T_MDM_ORG_DLR DLR
                        ON DLR.DLR_ID = W.DLR_ID
                     WHERE 1 = 1
                       AND W.IS_DELETE='0'                                                                         
");

            //数据范围
            if (dic.ContainsKey("DLR_ID") && dic["DLR_ID"] != string.Empty)
            {
                // Scopes the list to the dealers given in DLR_ID, using the condition that
                // StringHelper.GetQueryConditionUseOr builds on W.DLR_ID. An absent or empty
                // DLR_ID leaves the list unscoped.
                clsQuery.Sql(StringHelper.GetQueryConditionUseOr(dic["DLR_ID"], "W.DLR_ID"));
            }
            // The name, payment account and creator filters use LIKE, while IS_ENABLE must match
            // exactly.
            clsQuery.Like("WECHATNAME", @"   AND W.WECHATNAME LIKE @WECHATNAME");
            clsQuery.Like("PAY_ACCOUNT", @"  AND W.PAY_ACCOUNT LIKE @PAY_ACCOUNT");
            clsQuery.Sql("IS_ENABLE", @"   AND W.IS_ENABLE=@IS_ENABLE");
            clsQuery.Like("CREATOR", @"  AND W.CREATOR LIKE @CREATOR");

            clsQuery.Sql("CREATED_DATE_BEGIN", "   AND W.CREATED_DATE >= TO_DATE(@CREATED_DATE_BEGIN, 'YYYY-MM-DD')");
            // Adding one day to the end date with a strict less-than makes the end day inclusive:
            // a given end day admits rows created at any time on that day, but none from the next.
            clsQuery.Sql("CREATED_DATE_END", "   AND W.CREATED_DATE < TO_DATE(@CREATED_DATE_END, 'YYYY-MM-DD')+1");
            return clsQuery.QueryPage(dic, null);
        }
        /// <summary>
        /// 判断专营店是否存在已经启用的设置
        /// </summary>
        public DataTable IsEnableOnlyOneByDlr(IDictionary<string, string> dic)
        {
            SqlQueryParser clsQuery = new SqlQueryParser();
            clsQuery.Sql(@"SELECT W.WECHATNAME,/*公众号*/
                           W.PAY_ACCOUNT/*支付账号*/
                      FROM T_CYVATRA_DB_WEIXIN_SET W
                     WHERE 1=1
                       AND W.IS_ENABLE = '1'/*已启用*/
                       AND W.IS_DELETE = '0'/*未删除*/");
            // Excluding WEIXIN_SET_ID lets an edit check the dealer's other enabled, undeleted
            // settings without matching the row being edited. An empty result means there are
            // none.
            clsQuery.Sql("WEIXIN_SET_ID", "   AND W.WEIXIN_SET_ID<>@WEIXIN_SET_ID");
            clsQuery.Sql("DLR_ID", "   AND W.DLR_ID=@DLR_ID");

            return clsQuery.Query(dic, null);
        }
        /// <summary>
        /// 修改相应管理设置
        /// </summary>
        public int UpdateTinyMsgBaseUserSetInfo(IDictionary<string, string> dic, DbTransaction tran)
        {
            // Matches only while the caller's UPDATE_CONTROL_ID is still current. If another write
            // changed the row after it was read, zero rows are updated and 0 is returned rather
            // than an error. IS_DELETE, CREATOR and the creation date are left untouched.
            int iCount = SqlQueryParser.Update(@"UPDATE T_CYVATRA_DB_WEIXIN_SET /*M017_销售车辆动态信息*/
               SET DLR_CODE       = @DLR_CODE, /*专营店编码*/
                   DLR_ID         = @DLR_ID,/*专营店ID*/
                   WECHATCODE     = @WECHATCODE,/*微信公众号编码*/
                   WECHATNAME     = @WECHATNAME,/*微信公众号名称*/
                   APPID          = @APPID,/*微信APPID*/
                   APPSECRET      = @APPSECRET,/*APP秘钥*/
                   PRIVETE_KEY    = @PRIVETE_KEY,/*CIP标识字段*/
                   WECHATTOKEN    = @WECHATTOKEN,/*微信令牌*/
                   DLR_PHONE      = @DLR_PHONE,/*专营店联系电话*/
                   DLR_ADDRESS    = @DLR_ADDRESS,/*专营店地址*/
                    
                   PAY_ACCOUNT    = @PAY_ACCOUNT,/*支付账号*/
                   PAY_SAFETY_KEY = @PAY_SAFETY_KEY,/*支付安全秘钥*/
                   REMARK         = @REMARK,/*备注*/
                   MODIFIER       = @MODIFIER,/*最后更新人员*/ 
                   IS_ENABLE      = @IS_ENABLE,/*是否启用*/
                   LAST_UPDATED_DATE = SYSTIMESTAMP,/*最后更新时间*/
                   UPDATE_CONTROL_ID = SYS_GUID()/*并发控制字段*/
             WHERE WEIXIN_SET_ID = @WEIXIN_SET_ID/*唯一主键*/
               AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID/*并发控制字段*/", dic, tran, "DLR_CODE", "DLR_ID", "PRIVETE_KEY", "WECHATTOKEN",
               "DLR_PHONE", "DLR_ADDRESS", "WECHATCODE", "APPID", "WECHATNAME", "APPSECRET", "PAY_ACCOUNT", "PAY_SAFETY_KEY", "REMARK", "MODIFIER", "IS_ENABLE", "WEIXIN_SET_ID", "UPDATE_CONTROL_ID");
            return iCount;
        }


        /// <summary>
        /// 插入设置
        /// </summary>
        public int AddTinyMsgBaseUserSetInfo(IDictionary<string, string> dic, DbTransaction tran)
        {
            // The primary key comes from SYS_GUID in the database, so no WEIXIN_SET_ID is bound;
            // CREATED_DATE and UPDATE_CONTROL_ID are not set by this statement.
            int iCount = SqlQueryParser.Update(@"INSERT INTO T_CYVATRA_DB_WEIXIN_SET T
                  (WEIXIN_SET_ID,
                   WECHATNAME,
                   WECHATCODE,
                   APPID,
                   APPSECRET,
                   PRIVETE_KEY,
                   WECHATTOKEN,
                   DLR_PHONE,
                   DLR_ADDRESS,
                   PAY_ACCOUNT,
                   PAY_SAFETY_KEY,
                   REMARK,
                   DLR_CODE,
                   DLR_ID,
                   CREATOR,
                   MODIFIER,
                   IS_ENABLE,
                   IS_DELETE)
                VALUES
                  (SYS_GUID(),/*微信收款设置ID*/
                   @WECHATNAME,/*微信公众号名称*/
                   @WECHATCODE,/*微信公众号编码*/
                   @APPID,/*微信APPID*/
                   @APPSECRET,/*微信APP秘钥*/
                   @PRIVETE_KEY,/*CIP标识字段*/
                   @WECHATTOKEN,/*微信令牌*/
                   @DLR_PHONE,/*专营店联系电话*/
                   @DLR_ADDRESS,/*专营店地址*/
                   @PAY_ACCOUNT,/*微信支付账户*/
                   @PAY_SAFETY_KEY,/*微信支付安全秘钥*/
                   @REMARK,/*备注*/
                   @DLR_CODE,/*专营店编码*/
                   @DLR_ID,/*专营店ID*/
                   @CREATOR,/*创建人*/
                   @MODIFIER,/*创建时间*/
                   @IS_ENABLE,/*是否可用*/
                   @IS_DELETE/*是否删除*/)
                ", dic, tran, "WECHATNAME", "WECHATCODE", "APPID", "APPSECRET", "PRIVETE_KEY", "WECHATTOKEN", "DLR_PHONE", "DLR_ADDRESS", "PAY_ACCOUNT", "PAY_SAFETY_KEY", "REMARK", "DLR_CODE", "DLR_ID", "CREATOR", "MODIFIER", "IS_ENABLE", "IS_DELETE");
            //如果没有插入成功则报错
            if (iCount <= 0)
            {
                // Unlike the update methods, a zero or negative count throws here instead of being
                // returned.
                throw new Exception("数据有更改，请重新查询.");
            }

            return iCount;
        }
        /// <summary>
        /// 删除设置
        /// </summary>
        public int DeteleTinyMsgBaseUserSetInfo(IDictionary<string, string> dic, DbTransaction tran)
        {
            // Soft delete: the caller supplies the IS_DELETE value, and the same UPDATE_CONTROL_ID
            // check applies, so a stale id marks nothing and returns 0.
            int iCount = SqlQueryParser.Update(@"UPDATE T_CYVATRA_DB_WEIXIN_SET T /*M017_销售车辆动态信息*/
                    SET T.IS_DELETE       = @IS_DELETE /*是否删除*/,
                        LAST_UPDATED_DATE = SYSTIMESTAMP, /*最后更新时间*/
                        MODIFIER          = @MODIFIER, /*最后更新人员*/
                        UPDATE_CONTROL_ID = SYS_GUID()/*并发控制字段*/
                    WHERE T.WEIXIN_SET_ID = @WEIXIN_SET_ID
                    AND T.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
", dic, tran, "IS_DELETE", "MODIFIER", "WEIXIN_SET_ID", "UPDATE_CONTROL_ID");
            return iCount;
        }


        /// <summary>
        /// 查询微信信息
        /// </summary>
        public DataTable QueryTinyMsgAccount(IDictionary<string, string> dic)
        {
            SqlQueryParser clsQuery = new SqlQueryParser();
            // Looks for an undeleted setting with exactly this account name and payment account,
            // regardless of dealer or enabled state.
            clsQuery.Sql(@"SELECT W.WECHATNAME,W.PAY_ACCOUNT
                          FROM T_CYVATRA_DB_WEIXIN_SET W
                         WHERE 1 = 1
                           AND W.IS_DELETE = '0' /*未删除*/
                           AND W.WECHATNAME = @WECHATNAME
                           AND W.PAY_ACCOUNT = @PAY_ACCOUNT");
            clsQuery.Sql("WECHATNAME", "   AND W.WECHATNAME=@WECHATNAME");
            clsQuery.Sql("PAY_ACCOUNT", "   AND W.PAY_ACCOUNT=@PAY_ACCOUNT");
            return clsQuery.Query(dic, null);
        }

        /// <summary>
        /// 停用
        /// </summary>
        public int DisableTinyMsgBaseUserSetInfo(IDictionary<string, string> dic, DbTransaction tran)
        {
            // Turns off every undeleted setting of the given dealer at once, with no concurrency
            // check. UPDATE_CONTROL_ID is not changed, so rows read before this call keep a
            // control id that still matches.
            int iCount = SqlQueryParser.Update(@"UPDATE T_CYVATRA_DB_WEIXIN_SET T /*M017_销售车辆动态信息*/
                    SET T.IS_ENABLE       = '0' /*是否删除*/,
                        LAST_UPDATED_DATE = SYSTIMESTAMP, /*最后更新时间*/
                        MODIFIER          = @MODIFIER /*最后更新人员*/
                    WHERE 1=1
                      AND T.DLR_ID=@DLR_ID
                      AND T.IS_DELETE='0'/*未删除*/
                    ", dic, tran, "MODIFIER", "DLR_ID", "MODIFIER");
            // The count is the number of settings disabled, and 0 if the dealer had none.
            return iCount;
        }


        /// <summary>
        /// 查询E3s接口地址
        /// </summary>
        public DataTable GetE3sWebServiceUrl()
        {
            IDictionary<string, string> dic = new Dictionary<string, string>();
            SqlQueryParser clsQuery = new SqlQueryParser();
            // Returns the PARAMETER_VALUE rows for this one parameter code. The empty dictionary
            // binds nothing, and callers get an empty table if the code is not configured.
            clsQuery.Sql(@"SELECT W.PARAMETER_VALUE
                      FROM T_CYVATRA_SYS_INFO W                     
                     WHERE PARAMETER_CODE='SYS_CYVATRA_WEBSERVICE_TO_CIP'                                                                        
                    ");
            return clsQuery.Query(dic, null);
        }

        /// <summary>
        /// 查询E3sIP地址
        /// </summary>
        public DataTable GetE3sServiceIP()
        {
            IDictionary<string, string> dic = new Dictionary<string, string>();
            SqlQueryParser clsQuery = new SqlQueryParser();
            // Same pattern as GetE3sWebServiceUrl, reading a different parameter code.
            clsQuery.Sql(@"SELECT W.PARAMETER_VALUE
                      FROM T_CYVATRA_SYS_INFO W                     
                     WHERE PARAMETER_CODE='SYS_CYVATRA_SERVICE_TO_CIP'                                                                        
                    ");
            return clsQuery.Query(dic, null);
        }



        /// <summary>
        /// 查询微信注册信息
        /// </summary>
        public DataTable GetWxAccountSet()
        {
            IDictionary<string, string> dic = new Dictionary<string, string>();
            SqlQueryParser clsQuery = new SqlQueryParser();
            // Same single-parameter read, for the WeChat account settings parameter.
            clsQuery.Sql(@"SELECT W.PARAMETER_VALUE
                      FROM T_CYVATRA_SYS_INFO W                     
                     WHERE PARAMETER_CODE='SYS_CYVATRA_WXACCOUNTSET'                                                                   
                    ");
            return clsQuery.Query(dic, null);
        }
    }
}
