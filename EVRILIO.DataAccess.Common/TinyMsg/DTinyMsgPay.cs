/*
 * Data access for WeChat payment settings and payment records, all through SqlQueryParser with
 * named @ parameters taken from dictionaries. It reads a dealer's WeChat configuration and one
 * system parameter value. It inserts payment records into T_CYVATRA_WXPAY_RECORD in two variants,
 * counts records with a given order number, lists records for a business number by scene, and
 * disables records by order number. The writes take the caller's DbTransaction, so they commit or
 * roll back with the caller's other work.
 */
using EVRILIO.Tools;
using System;
using System.Data;
using System.Collections.Generic;

namespace EVRILIO.DataAccess.Common.TinyMsg
{
    /// <summary>
    /// 微信PAY数据访问
    /// </summary>
    public class DTinyMsgPay
    {
        /// <summary>
        /// 查询专营店微信公众号配置信息
        /// </summary>
        /// <param name="dicParam">key: DLR_ID 专营店权限接口返回</param>
        /// <returns>
        /// WECHATCODE     编码
        /// WECHATNAME     名称
        /// APPID          APPID
        /// APPSECRET      APP秘钥
        /// PRIVETE_KEY    CIP返回的秘钥
        /// PAY_ACCOUNT    支付账户
        /// PAY_SAFETY_KEY 支付安全秘钥
        /// WECHATTOKEN    令牌
        /// </returns>
        public DataTable QueryDlrWebCharSet(IDictionary<string, string> dicParam)
        {
            SqlQueryParser b = new SqlQueryParser();
            // Only enabled settings are read; DLR_ID is bound as a string parameter from dicParam.
            b.Sql(@"SELECT A.WEIXIN_SET_ID, /*微信收款设置ID SYS_GUID()*/
                               A.WECHATCODE, /*微信公众号编码*/
                               A.WECHATNAME, /*微信公众号名称*/
                               A.APPID, /*微信APPID*/
                               A.APPSECRET, /*微信APP秘钥*/
                               A.PRIVETE_KEY, /*微信支付设置上传CIP之后，CIP返回回来的秘钥，CIP那边用来标识微信公众号设置*/
                               A.PAY_ACCOUNT, /*微信支付账户*/
                               A.PAY_SAFETY_KEY, /*微信支付安全秘钥*/
                               A.WECHATTOKEN, /*微信令牌，用户自己在网上获取，录入系统*/
                               A.DLR_PHONE, /*专营店联系电话*/
                               A.DLR_ADDRESS, /*专营店地址*/
                               A.REMARK, /*备注*/
                               A.DLR_CODE, /*专营店编码*/
                               A.DLR_ID /*专营店ID*/
                          FROM T_CYVATRA_DB_WEIXIN_SET A /*表名称: 微信支付账户设置*/
                         WHERE A.IS_ENABLE = '1'
                        ").Sql("DLR_ID", @"   AND A.DLR_ID = @DLR_ID", DbDataType.String);
            return b.Query(dicParam);
        }


        /// <summary>
        /// 查询CIP微信现金付款的服务地址
        /// </summary>
        /// <param name="dicParam">PARAMETER_CODE CIP微信现金收款服务地址前缀</param>
        /// <returns></returns>
        public string QueryCipiWebchatAddr(IDictionary<string, string> dicParam)
        {
            SqlQueryParser b = new SqlQueryParser();
            b.Sql(@" SELECT I.PARAMETER_CODE, I.PARAMETER_NAME, I.PARAMETER_VALUE
                           FROM CYVATRA.T_CYVATRA_SYS_INFO I
                          WHERE I.IS_ENABLE = '1'
                        ").Sql("PARAMETER_CODE", @"    AND PARAMETER_CODE = @PARAMETER_CODE", DbDataType.String);
            // Returns PARAMETER_VALUE of the first matching row, or an empty string when the table
            // is null or empty; with several matches the first row wins, and the query sets no
            // order.
            DataTable dt = b.Query(dicParam);
            if (dt != null && dt.Rows.Count>0)
            {
                return dt.Rows[0]["PARAMETER_VALUE"].ToString();
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// 增加微信待支付款
        /// </summary>
        /// <param name="dic">
        ///  WEI_NO           微信支付唯一订单号
        ///  BUSI_NO          业务编码 业务编号
        ///  BUSI_TYPE        业务类型 业务类型：VE001 派车类 VE002 送车类 SE001 购车客户 SE002 置换客户
        ///  VIN              VIN码
        ///  GATHERING_ORDER_CODE 收款单号
        ///  DLR_ID               专营店ID
        ///  DLR_CUST_NO          专营店客户编码
        ///  DLR_WEI_ACCOUNT      专营店公众号
        ///  CONTENT              支付描述
        ///  AMOUNT               支付金额
        ///  BEGIN_TIME           交易时间
        ///  STATUS               支付状态
        ///  ATTACH_DATA          附加数据
        ///  CREATOR              创建人
        ///  MODIFIER             修改人
        ///  IS_ENABLE            是否启用
        /// </param>
        /// <param name="tran">数据库连接对象</param>
        /// <returns></returns>
        public int AddMayPayGatheringInfo(IDictionary<string, string> dic, System.Data.Common.DbTransaction tran)
        {
            // The new GUID is written into the caller's dictionary under UNIQUE_ID and
            // UPDATE_CONTROL_ID, so the caller sees those keys afterwards.
            string guid = StringHelper.GetGUID();
            dic["UNIQUE_ID"] = guid;
            dic["UPDATE_CONTROL_ID"] = guid;
            // Parameters are bound from dic by the key names listed after tran, while the
            // UNIQUE_ID and UPDATE_CONTROL_ID columns are filled by SYS_GUID() in the database.
            int returnValue = SqlQueryParser.Update(@"INSERT INTO T_CYVATRA_WXPAY_RECORD T
                (UNIQUE_ID,
                WEI_NO,
                BUSI_NO,
                BUSI_TYPE,
                VIN,
                GATHERING_ORDER_CODE,
                DLR_ID,
                DLR_CUST_NO,
                DLR_WEI_ACCOUNT,
                CONTENT,
                AMOUNT,
                BEGIN_TIME,
                STATUS,
                ATTACH_DATA,
                CREATOR,
                MODIFIER,
                IS_ENABLE,
                UPDATE_CONTROL_ID)
            VALUES
                (SYS_GUID(), /*主键id*/
                @WEI_NO, /*微信支付产品id*/
                @BUSI_NO, /*业务编码*/
                @BUSI_TYPE, /*业务类型*/
                @VIN, /*VIN码*/
                @GATHERING_ORDER_CODE, /*收款单号*/
                @DLR_ID, /*专营店id*/
                @DLR_CUST_NO, /*客户编码*/
                @DLR_WEI_ACCOUNT, /*专营店公众号*/
                @CONTENT, /*支付描述*/
                @AMOUNT, /*支付金额*/
                @BEGIN_TIME, /*交易时间*/
                @STATUS, /*支付状态*/
                @ATTACH_DATA, /*附加数据*/
                @CREATOR, /*创建人*/
                @MODIFIER, /*修改人*/
                @IS_ENABLE, /*是否启用*/ 
                SYS_GUID() /*并发控制字段*/)
                ", dic, tran
                ,
                "WEI_NO",
                "BUSI_NO",
                "BUSI_TYPE",
                "VIN",
                "GATHERING_ORDER_CODE",
                "DLR_ID",
                "DLR_CUST_NO",
                "DLR_WEI_ACCOUNT",
                "CONTENT",
                "AMOUNT",
                "BEGIN_TIME",
                "STATUS",
                "ATTACH_DATA",
                "CREATOR",
                "MODIFIER",
                "IS_ENABLE");
            // An insert that affects no row is turned into an exception, so callers get either a
            // positive count or a throw.
            if (returnValue <= 0)
            {
                throw (new System.Exception("数据有更改，请重新查询."));
            }
            return returnValue;
        }

        /// <summary>
        /// 检查交易记录中是否存在相同的支付产品id
        /// </summary>
        /// <param name="dic">
        /// WEI_NO 产品号 CIP返回的支付产品id
        /// DLR_ID 专营店权限ID
        /// </param>
        /// <returns></returns>
        public DataTable QueryMayPayGatheringInfo(IDictionary<string, string> dic)
        {
            // The query returns a single row holding the count rather than the records themselves;
            // a count of 0 means there is no record with this order number for the dealer. WHERE 1
            // = 1 lets each filter start with AND.
            SqlQueryParser sql = new SqlQueryParser();
            sql.Sql(@"SELECT COUNT(1)    
                      FROM T_CYVATRA_WXPAY_RECORD W                     
                     WHERE 1 = 1").Sql("WEI_NO", @"   AND W.WEI_NO=@WEI_NO", DbDataType.String)
                     .Sql("DLR_ID", @"   AND W.DLR_ID=@DLR_ID", DbDataType.String);
            return sql.Query(dic);
        }


        /// <summary>
        /// Differs from AddMayPayGatheringInfo in several ways: BEGIN_TIME is the database SYSDATE,
        /// STATUS starts at '0', IS_ENABLE at '1', CREATOR and MODIFIER both take USER_ID, and
        /// JSONQRCODE is also stored. The affected-row count is returned without a check, and the
        /// parameter dictionary holds objects rather than strings.
        /// </summary>
        public int InsertWxpayRecord(System.Data.Common.DbTransaction tran, System.Collections.Generic.IDictionary<string, object> dicParam)
        {
            int returnValue = SqlQueryParser.Update(@"INSERT INTO  T_CYVATRA_WXPAY_RECORD A 	/*表名称:  微信支付交易表*/
              (
              	 A.UNIQUE_ID,
              	 A.WEI_NO,
              	 A.BUSI_NO,
              	 A.BUSI_TYPE,
              	 A.VIN,
              	 A.GATHERING_ORDER_CODE,
              	 A.DLR_ID,
              	 A.DLR_CUST_NO,
              	 A.DLR_WEI_ACCOUNT,
              	 A.CONTENT,
              	 A.AMOUNT,
              	 A.BEGIN_TIME,
              	 A.STATUS,
              	 A.ATTACH_DATA,
              	 A.CREATOR,
              	 A.MODIFIER,
                 A.IS_ENABLE,
                 A.JSONQRCODE
              )
              VALUES
              (
              	SYS_GUID(),
              	@WEI_NO,	/*WEI_NO:微信支付订单号*/
              	@BUSI_NO,	/*BUSI_NO:业务单据号*/
              	@BUSI_TYPE,	/*BUSI_TYPE:业务类型  值列表 VE0290*/
              	@VIN,	/*VIN:VIN码*/
              	@GATHERING_ORDER_CODE,	/*GATHERING_ORDER_CODE:收款单号*/
              	@DLR_ID,	/*DLR_ID:专营店ID*/
              	@DLR_CUST_NO,	/*DLR_CUST_NO:专营店客户ID*/
              	@DLR_WEI_ACCOUNT,	/*DLR_WEI_ACCOUNT:专营店公众号*/
              	@CONTENT,	/*CONTENT:支付描述*/
              	@AMOUNT,	/*AMOUNT:支付金额 （单位是分）*/
              	SYSDATE,	/*BEGIN_TIME:交易时间*/
              	'0',	/*STATUS:0待支付，1支付成功，2作废*/
              	@ATTACH_DATA,	/*ATTACH_DATA:附加数据*/
              	@USER_ID,	/*CREATOR:创建人*/
              	@USER_ID,	/*MODIFIER:最后更新人员*/
                '1' ,
                @JSONQRCODE
              )", dicParam, tran
            , "WEI_NO"
                           , "BUSI_NO"
                           , "BUSI_TYPE"
                           , "VIN"
                           , "GATHERING_ORDER_CODE"
                           , "DLR_ID"
                           , "DLR_CUST_NO"
                           , "DLR_WEI_ACCOUNT"
                           , "CONTENT"
                           , "AMOUNT"
                           , "ATTACH_DATA"
                           , "USER_ID"
                           ,"JSONQRCODE"
                           );
            return returnValue;

        }

        /// <summary>
        /// 根据业务编号查询当前有效的
        /// </summary>
        /// <param name="dicParam">
        /// BUSI_NO 业务单据编码
        /// SENCE   场景值
        /// BIIL_ID收款单Id
        /// </param>
        /// <returns></returns>
        public DataTable QueryQRCodeRecord(System.Collections.Generic.IDictionary<string, string> dicParam)
        {
            SqlQueryParser sql = new SqlQueryParser();
            // The LEFT JOIN keeps records that have no wastebook row, with STATUS null; STATUS
            // here comes from the wastebook, not the record. Only enabled records are listed, so
            // ones disabled by UpdateWechatPayRecord drop out.
            sql.Sql(@"SELECT R.BUSI_NO, R.BEGIN_TIME, R.AMOUNT, B.STATUS, R.JSONQRCODE,R.WEI_NO
                          FROM CYVATRA.T_CYVATRA_WXPAY_RECORD R
                          LEFT JOIN T_CYVATRA_WXPAY_WASTEBOOK B
                            ON B.PAY_NO = R.WEI_NO
                         WHERE R.IS_ENABLE = '1'
                        ").Sql("BUSI_NO", @"   AND R.BUSI_NO = @BUSI_NO", DbDataType.String);
            // SENCE must be present in dicParam because it is read by indexer. Scenes VE101 to
            // VE104 keep only records without a collection order code, SE201 keeps those whose
            // code equals BIIL_ID, and any other scene filters by BUSI_NO alone.
            if (dicParam["SENCE"].ToString() == "VE101" || dicParam["SENCE"].ToString() == "VE102" || dicParam["SENCE"].ToString() == "VE103" || dicParam["SENCE"].ToString() == "VE104")
            {
                sql.Sql(@"   AND R.GATHERING_ORDER_CODE IS NULL ");
            }
            if (dicParam["SENCE"].ToString() == "SE201")
            {
                sql.Sql("BIIL_ID", @"   AND R.GATHERING_ORDER_CODE = @BIIL_ID", DbDataType.String);
            }

            return sql.Query(dicParam);
        }

        /// <summary>
        /// 作废微信交易记录表的数据
        /// </summary>
        /// <param name="tran">数据库连接对象</param>
        /// <param name="dicParam">微信支付订单号</param>
        /// <returns></returns>
        public int UpdateWechatPayRecord(System.Data.Common.DbTransaction tran, System.Collections.Generic.IDictionary<string, string> dicParam)
        {
            // Disables every record with this order number, taken from the PRODUCT_ID key. The
            // count returned is 0 when none match, and unlike AddMayPayGatheringInfo no exception
            // is thrown.
            int returnValue = SqlQueryParser.Update(@" UPDATE T_CYVATRA_WXPAY_RECORD R
                  SET R.IS_ENABLE = '0'
                WHERE R.WEI_NO = @PRODUCT_ID", dicParam, tran, "PRODUCT_ID");
            return returnValue;
        }

    }
}
