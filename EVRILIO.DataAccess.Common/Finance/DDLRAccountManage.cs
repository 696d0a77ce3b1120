/*
 * Reads and changes dealer account rows in T_PA_BU_OEM_DLR_ACCOUNT inside a caller's transaction,
 * building SQL through SqlQueryParser from values in a string dictionary. Each update path first
 * runs a query to fetch the row's current UPDATE_CONTROL_ID and copies it into the same
 * dictionary. It then runs an UPDATE that matches only while that ID is unchanged and writes a new
 * SYS_GUID(), so a row changed in between is left alone and zero rows are affected. The
 * brand-keyed update inserts a new account when no row exists and can then write a fund log
 * through DFundLog. The dictionaries passed in are modified in place.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Common.Finance
{
    public class DDLRAccountManage
    {
        private string path = "CYVATRA/备件管理/主机厂/财务管理/专营店账户管理/";

        /// <summary>
        /// 修改金额
        /// </summary>
        /// <param name="trans"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public bool UpdateDlrAccountByDlrID(DbTransaction trans, IDictionary<string, string> dicParam)
        {           
            // Reads through the joined query below, so the account is found only if the dealer
            // also has a 'PA' row in T_VE_DB_PURCASH_BRAND whose brand code equals the account
            // code.
            DataTable dt = QueryDlrAccountByDlrID(dicParam);
            // Exactly one row is required. Zero rows, or several (for example one dealer with two
            // brand accounts and no DLR_ACCOUNT_CODE filter), fall to the DataAccessException
            // below.
            if(dt.Rows.Count==1)
            {
                //dt中的UPDATE_CONTROL_ID  存储的 是汽车专营店账户表的 UPDATE_CONTROL_ID
                dicParam["UPDATE_CONTROL_ID"] = dt.Rows[0]["update_control_id"].ToString();

                // The account code from the row overwrites any value the caller gave, so the
                // UPDATE targets the row that was read.
                dicParam["DLR_ACCOUNT_CODE"] = dt.Rows[0]["DLR_ACCOUNT_CODE"].ToString();
                // False means no row still carried the control ID read above; that is reported as
                // ConcurrencyException rather than as a false return.
                if (!UpdateDlrAccountAmount(trans, dicParam))
                {
                    throw new ConcurrencyException();
                }
                return true;
            }
            else
            {
                throw new DataAccessException("未找到对应的专营店或存在多个对应的专营店!");
            }
         
        }

        /// <summary>
        /// 修改专营店账户金额
        /// </summary>
        /// <param name="dicParam">
        /// TRAN_AMOUNT ：金额变更量
        /// DLR_ID:专营店ID
        /// USER_ID:操作人ID
        /// UPDATE_CONTROL_ID:修改者并发ID
        /// </param>
        /// <returns>true：成功 false：失败</returns>
        public  bool UpdateDlrAccountAmount(DbTransaction trans, IDictionary<string, string> dicParam)
        {
            // The SET list adds TRAN_AMOUNT to the balance, with NVL reading a null balance or
            // amount as 0: balance 500 and TRAN_AMOUNT -120 give 380, and a null balance with 200
            // gives 200. Every successful write stamps SYSDATE and a new SYS_GUID() as
            // UPDATE_CONTROL_ID, so any control ID read earlier by another caller no longer
            // matches.
            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql(" UPDATE T_PA_BU_OEM_DLR_ACCOUNT A /**/")
                
               .Sql("TRAN_AMOUNT", "  SET   A.DLR_BALANCE      =nvl(A.DLR_BALANCE,0) +nvl((@TRAN_AMOUNT),0),")   /*专营店账户余额*/
               .Sql("USER_ID", " A.MODIFIER          = @USER_ID,")   /*修改者ID*/
               .Sql(" A.LAST_UPDATED_DATE = SYSDATE,A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制ID*/")                   /*更新时间*/
               .Condition("DLR_ID"," WHERE A.DLR_ID = @DLR_ID")
               .Condition("DLR_ACCOUNT_CODE", " AND A.DLR_ACCOUNT_CODE = @DLR_ACCOUNT_CODE ")
               .Condition("UPDATE_CONTROL_ID","AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID");

            // Success means at least one row was changed.
            return (parser.Update(dicParam, trans) > 0);
        }

        /// <summary>
        /// 查询账户信息
        /// </summary>
        /// <param name="dicParam">
        ///  DLR_ID:专营店ID
        ///  DLR_SHORT_NAME:专营店简称
        /// </param>
        /// <returns></returns>
        public  DataTable QueryDlrAccountByDlrID(IDictionary<string, string> dicParam)
        {
            SqlQueryParser parser = new SqlQueryParser();
            // CAN_USE_MONEY is balance plus credit quota minus frozen money, each null read as 0:
            // 1000 + 500 - 200 gives 1300. The inner join to the subquery keeps only accounts
            // whose DLR_ACCOUNT_CODE appears as USED_CAR_BRAND_CODE for the same dealer under
            // MODEL_NAME 'PA'. The DLR_ACCOUNT_CODE parameter filters that subquery on
            // CAR_BRAND_CODE, and HOST excludes one dealer code from the outer result.
            DataTable dt = parser.Sql(@"SELECT F.CAR_BRAND_CN, /*专营店品牌*/
                   A.DLR_CODE, /*专营店编码*/
                   A.DLR_SHORT_NAME, /*专营店简称*/
                   NVL(B.DLR_BALANCE,0)  AS DLR_BALANCE,/*账户金额*/
                   NVL(B.FROZEN_MONEY,0) AS  FROZEN_MONEY, /*预扣金额*/
                   NVL(B.CREDIT_QUOTA,0) AS CREDIT_QUOTA, /*信用额度*/
                   NVL(B.DLR_BALANCE,0) + NVL(B.CREDIT_QUOTA,0) - NVL(B.FROZEN_MONEY,0) AS CAN_USE_MONEY, /*可用金额*/
                   B.REMARK, /*备注*/
                   B.IS_ENABLE,/*是否激活*/
                   B.LAST_UPDATED_DATE,/*更新时间*/
                   B.DLR_ACCOUNT_ID,
                   B.UPDATE_CONTROL_ID,
                   B.DLR_ACCOUNT_CODE
              FROM T_MDM_ORG_DLR A INNER JOIN
                   T_PA_BU_OEM_DLR_ACCOUNT B ON A.DLR_ID = B.DLR_ID
                   INNER JOIN   T_MDM_CAR_BRAND F ON  A.CAR_BRAND_CODE = F.CAR_BRAND_CODE
                          INNER JOIN ( SELECT A.USED_CAR_BRAND_CODE, A.DLR_ID
                                                   FROM T_VE_DB_PURCASH_BRAND A WHERE 1 = 1 ")
                                                   .Condition("DLR_ID", "AND A.DLR_ID = @DLR_ID")
                                                   .Sql(" AND A.MODEL_NAME = 'PA'")
                                                   .Condition("DLR_ACCOUNT_CODE", "AND A.CAR_BRAND_CODE = @DLR_ACCOUNT_CODE")
                                                   .Sql(" ) C ON B.DLR_ID =C.DLR_ID AND B.DLR_ACCOUNT_CODE =C.USED_CAR_BRAND_CODE").Sql(" WHERE 1=1 ")
                                                   .Condition("HOST", " AND A.DLR_CODE <> @HOST ")
                                                   .Like("DLR_SHORT_NAME", " AND A.DLR_SHORT_NAME LIKE @DLR_SHORT_NAME ")                           /*专营店简称*/
                                                   .Condition("DLR_CODE", " AND A.DLR_CODE = @DLR_CODE ")
                                                   .Condition("DLR_ID", " AND A.DLR_ID = @DLR_ID ")
                                                   .Condition("DLR_ACCOUNT_ID", " AND B.DLR_ACCOUNT_ID = @DLR_ACCOUNT_ID ")
                                                   .Query(dicParam);
            return dt;
        }


        /// <summary>
        /// 修改金额
        /// </summary>
        /// <param name="trans"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public bool UpdateDlrAccountByDlrIDAndBrand(DbTransaction trans, IDictionary<string, string> dicParam)
        {
            // This query reads only the account table, without the brand join used above, so a row
            // counts as existing whenever DLR_ID and DLR_ACCOUNT_CODE match.
            DataTable dt = QueryDlrAccountByDlrIDAndBrand(dicParam);

            // Stays false when the update finds no row with the read control ID, so no log is
            // written in that case.
            bool isSuccess = false;

            // CHANGE_BALANCE, when present, overrides TRAN_AMOUNT in the caller's dictionary, so
            // the update or insert and the fund log all use it.
            if (dicParam.ContainsKey("CHANGE_BALANCE"))
            {
                dicParam["TRAN_AMOUNT"] = dicParam["CHANGE_BALANCE"];
            }

            // When several rows match, only the first row's control ID is used.
            if (dt.Rows.Count > 0)
            {
                //dt中的UPDATE_CONTROL_ID  存储的 是汽车专营店账户表的 UPDATE_CONTROL_ID
                dicParam["UPDATE_CONTROL_ID"] = dt.Rows[0]["UPDATE_CONTROL_ID"].ToString();
                //调修改公共方法
                SqlQueryParser parser = new SqlQueryParser();
                 // Same statement as UpdateDlrAccountAmount, but zero affected rows leaves
                 // isSuccess false instead of throwing.
                 isSuccess = parser.Sql(" UPDATE T_PA_BU_OEM_DLR_ACCOUNT A /**/")
               .Sql("TRAN_AMOUNT", "  SET   A.DLR_BALANCE      =nvl(A.DLR_BALANCE,0) +nvl((@TRAN_AMOUNT),0),")   /*专营店账户余额*/
               .Sql("USER_ID", " A.MODIFIER          = @USER_ID,")   /*修改者ID*/
               .Sql(" A.LAST_UPDATED_DATE = SYSDATE,A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制ID*/")                   /*更新时间*/
               .Condition("DLR_ID", " WHERE A.DLR_ID = @DLR_ID")
               .Condition("DLR_ACCOUNT_CODE", " AND A.DLR_ACCOUNT_CODE = @DLR_ACCOUNT_CODE ")
               .Condition("UPDATE_CONTROL_ID", "AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID")
               .Update(dicParam,trans) > 0;
            }
            else
            { 
                #region

                // Defaults are written back into dicParam, so the fund log below also sees the
                // default REMARK.
                if (!dicParam.ContainsKey("CREDIT_QUOTA")||string.IsNullOrWhiteSpace(dicParam["CREDIT_QUOTA"]))
                    dicParam["CREDIT_QUOTA"] ="0";

                if (!dicParam.ContainsKey("REMARK") || string.IsNullOrWhiteSpace(dicParam["REMARK"]))
                    dicParam["REMARK"] = "新增账号";

                // The new account starts with TRAN_AMOUNT as its balance, zero frozen money,
                // IS_ENABLE '1' and fresh SYS_GUID() values for both DLR_ACCOUNT_ID and
                // UPDATE_CONTROL_ID. The trailing names are the dictionary keys supplied with the
                // statement, one per @ placeholder.
                isSuccess = SqlQueryParser.Update(@"INSERT INTO T_PA_BU_OEM_DLR_ACCOUNT
                            (DLR_ACCOUNT_ID,
                             DLR_ID,
                             DLR_BALANCE,
                             FROZEN_MONEY,
                             REMARK,
                             CREDIT_QUOTA,
                             CREATOR,
                             CREATED_DATE,
                             MODIFIER,
                             LAST_UPDATED_DATE,
                             IS_ENABLE,
                             UPDATE_CONTROL_ID,
                             DLR_ACCOUNT_CODE)
                          VALUES
                            (SYS_GUID(), /*DLR_ACCOUNT_ID:DLR_ACCOUNT_ID*/
                             @DLR_ID, /*DLR_ID:专营店ID*/
                             @TRAN_AMOUNT, /*DLR_BALANCE:账号资金*/
                             0, /*FROZEN_MONEY:预扣金额*/
                             @REMARK, /*REMARK:备注*/
                             @CREDIT_QUOTA, /*CREDIT_QUOTA:信用额度*/
                             @USER_ID, /*CREATOR:创建人*/
                             SYSDATE, /*CREATED_DATE:创建时间*/
                             @USER_ID, /*MODIFIER:修改人*/
                             SYSDATE, /*LAST_UPDATED_DATE:最后更新时间*/
                             '1', /*IS_ENABLE:是否启用*/
                             SYS_GUID(),
                             @DLR_ACCOUNT_CODE /*UPDATE_CONTROL_ID:并发控制ID*/)", dicParam,trans, "DLR_ID", "REMARK", "CREDIT_QUOTA", "USER_ID", "DLR_ACCOUNT_CODE", "TRAN_AMOUNT") > 0;
                
                #endregion
            }

            // The log is written only when the account change succeeded and SOURCE_TYPE is given. In that case ORDER_NUM, USER_ID,
            // DLR_ACCOUNT_CODE and REMARK must all be present, or the indexer throws
            // KeyNotFoundException.
            if (isSuccess && dicParam.ContainsKey("SOURCE_TYPE") && !string.IsNullOrEmpty(dicParam["SOURCE_TYPE"]))
            {
                //记录账户日志 获取传入参数，插入日志表
                DFundLog dFundLog = new DFundLog();

                // The log gets a fresh dictionary with fixed RELATE_TYPE '1', PURCASH_TYPE_ID '1'
                // and MODEL_NAME 'PA', so only the keys copied below reach it.
                IDictionary<string, string> arrPara = new Dictionary<string, string>();

                arrPara["USER_ID"] = dicParam["USER_ID"].ToString();      //页面传来的USER_ID
                arrPara["RELATE_TYPE"] = "1";     //0或1,1代表和订单相关
                arrPara["LINK_ORDER_ID"] = dicParam["ORDER_NUM"].ToString();   //订单ID
                arrPara["DLR_ID"] = dicParam["DLR_ID"].ToString();//页面传来的DLR_ID
                arrPara["DLR_ACCOUNT_CODE"] = dicParam["DLR_ACCOUNT_CODE"].ToString();
                arrPara["PURCASH_TYPE_ID"] = "1";
                arrPara["TRAN_AMOUNT"] = dicParam["TRAN_AMOUNT"].ToString(); //交易金额
                arrPara["BUSINESS_TYPE"] = dicParam["SOURCE_TYPE"].ToString();
                // Local date formatted as year, month and day separated by dashes.
                arrPara["BUSINESS_DATE"] = DateTime.Now.ToString("yyyy-MM-dd"); //业务发生日期
                arrPara["REMARK"] = dicParam["REMARK"].ToString();
                arrPara["MODEL_NAME"] = "PA";
                // When a log is written, its result replaces isSuccess, so the method returns
                // false if the account changed but the log insert reported failure.
                isSuccess = dFundLog.AddFundLog(trans, arrPara);
            }
            return isSuccess;
        }

        /// <summary>
        /// 查询账户信息
        /// </summary>
        /// <param name="dicParam">
        ///  DLR_ID:专营店ID
        ///  DLR_ACCOUNT_CODE:账户编码
        /// </param>
        /// <returns></returns>
        public DataTable QueryDlrAccountByDlrIDAndBrand(IDictionary<string, string> dicParam)
        {
            SqlQueryParser parser = new SqlQueryParser();
            DataTable dt = parser.Sql(@" SELECT DLR_ID,UPDATE_CONTROL_ID,DLR_ACCOUNT_CODE  FROM T_PA_BU_OEM_DLR_ACCOUNT A WHERE 1=1 ")
                .Condition("DLR_ID", " AND A.DLR_ID = @DLR_ID")
                .Condition("DLR_ACCOUNT_CODE", " AND A.DLR_ACCOUNT_CODE = @DLR_ACCOUNT_CODE ")
                .Query(dicParam);
            return dt;
        }

        #region 获取信用额度资金阶段

        /// <summary>
        /// Returns true for any input; curDateStr is not read.
        /// </summary>
        public bool GetFIStages(string curDateStr)
        {
            return true;
        }

        #endregion
    }
}
