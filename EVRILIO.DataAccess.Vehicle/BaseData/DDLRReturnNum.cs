/*
 * Stores and reads per-dealer, per-brand return quotas in T_VE_DB_DLR_RETURN_NUMBER: a total
 * count, a used count and an effective year-month. Inserts, edits and the per-use increment all
 * run inside the caller's DbTransaction and throw ConcurrencyException when no row is affected.
 * Edits and increments match on UPDATE_CONTROL_ID and replace it with SYS_GUID(). A caller must
 * therefore pass the control id it last read from QueryDLRReturnNum, and each successful write
 * makes that id stale for later calls. The query side limits rows to a dealer list, either given
 * in DLR_ID_LIST or taken from the user's dealer assignments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    /// <summary>
    /// 专营店销退单额数据访问层
    /// </summary>
    public class DDLRReturnNum
    {
        /// <summary>
        /// 新增专营店销退单额
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        public int AddReturnNumSet(System.Data.Common.DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // All five keys must be non-empty or CheckParam throws before any SQL runs; USER_ID
            // fills both CREATOR and MODIFIER.
            CheckParam(dicParam, "DLR_ID", "TOTAL_NUM", "CAR_BRAND_CODE", "EFFECT_YEAR_MONTH", "USER_ID");
            string sql = @"INSERT INTO T_VE_DB_DLR_RETURN_NUMBER
              (
              RETURN_NUM_ID  ,	/*ID*/
              DLR_ID  ,	/*专营店ID*/
              CAR_BRAND_CODE,
              TOTAL_NUM  ,	/*销退饿饿肚*/
              EFFECT_YEAR_MONTH	,	/*生效年月*/
              CREATOR	,	/*创建人*/
              MODIFIER	/*修改人*/
              )
              VALUES
              (
              @RETURN_NUM_ID,
              @DLR_ID,
              @CAR_BRAND_CODE,
              @TOTAL_NUM,
              @EFFECT_YEAR_MONTH,
              @USER_ID,
              @USER_ID
              )";
            // The trailing names list which dictionary entries are bound to the matching @
            // parameters in the SQL text.
            int cnt = SqlQueryParser.Update(sql, dicParam, tran,
            "RETURN_NUM_ID",
              "DLR_ID",
              "CAR_BRAND_CODE",
              "TOTAL_NUM",
              "EFFECT_YEAR_MONTH",
              "USER_ID");
            // An insert that affects no row is reported with the same exception as a lost update.
            if (cnt <= 0)
            {
                throw new ConcurrencyException();
            }
            return cnt;
        }

        /// <summary>
        /// 修改专营店销退单额
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        public int UpdateDLRReturnNumSet(System.Data.Common.DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // TOTAL_NUM, EFFECT_YEAR_MONTH and IS_ENABLE are not checked but are still bound and
            // written, so the caller supplies the full new state of these columns.
            CheckParam(dicParam, "USER_ID", "RETURN_NUM_ID","UPDATE_CONTROL_ID");
            // The WHERE on UPDATE_CONTROL_ID gives optimistic locking: if another write has
            // replaced the control id since it was read, zero rows match.
            string sql = @"UPDATE T_VE_DB_DLR_RETURN_NUMBER T
                 SET T.TOTAL_NUM         = @TOTAL_NUM,
                     T.EFFECT_YEAR_MONTH = @EFFECT_YEAR_MONTH,
                     T.MODIFIER          = @USER_ID,
                     T.IS_ENABLE         = @IS_ENABLE,
                     T.LAST_UPDATED_DATE = SYSTIMESTAMP,
                     T.UPDATE_CONTROL_ID = SYS_GUID()
               WHERE T.RETURN_NUM_ID = @RETURN_NUM_ID
                 AND T.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID";
            int cnt = SqlQueryParser.Update(sql, dicParam, tran,
              "TOTAL_NUM",
              "EFFECT_YEAR_MONTH",
              "USER_ID",
              "IS_ENABLE",
             "RETURN_NUM_ID",
             "UPDATE_CONTROL_ID"
              );
            #region
            // Zero rows means the id is unknown or the row changed since it was read; the
            // exception propagates to the caller, who owns the transaction.
            if (cnt <= 0)
            {
                throw new ConcurrencyException();
            }
            #endregion
            return cnt;

        }
        #region
        /// <summary>
        /// 查询专营店额度信息
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryDLRReturnNum(IDictionary<string, string> dicParam)
        {
            // The inner join to the dealer-brand view keeps only quota rows whose dealer and brand
            // pair exists there. LEAVE_NUM is total minus used, with a null used count read as 0:
            // total 10 with used null gives 10, and used 3 gives 7. is_enable_cn maps '0' and '1'
            // to their labels and is null for any other value.
            SqlQueryParser parser = new SqlQueryParser()
                .Sql(
@"select B.CAR_SALE_BRAND_CN AS CAR_BRAND_CN,/*品牌*/
       B.AREA_NAME,/*地区*/
       B.BIG_AREA_NAME,/*大区*/
       B.PROVINCE_NAME,/*省份*/
       B.SMALL_AREA_NAME,/*小区*/
       B.CITY_NAME,/*城市*/
       B.DLR_SHORT_NAME,/*专营店简称*/
       t.effect_year_month,
  t.dlr_id,
       t.is_enable, t.total_num,nvl(t.used_num, 0) used_num,
       t.car_brand_code,
       decode(t.is_enable, '0', '禁用', '1', '有效') is_enable_cn,
       t.return_num_id, nvl(to_number(t.total_num-nvl(t.used_num, 0)),0) LEAVE_NUM,
       t.update_control_id
  from V_CYVATRA_DLR_SALE_BRAND_INFO b
 inner join (select t.car_brand_code,
                    f_cyvatra_get_brandname_by_code(t.car_brand_code) car_brand_cn,
                    d.dlr_short_name as DLR_NAME,
                    t.dlr_id,
                    t.total_num,
                    nvl(t.used_num, 0) used_num,
                    t.effect_year_month,
                    t.is_enable,
                    decode(t.is_enable, '0', '禁用', '1', '有效') is_enable_cn,
                    t.return_num_id,
                    t.update_control_id
               from VE.t_ve_db_dlr_return_number t
              inner join t_mdm_org_dlr d on d.dlr_id = t.dlr_id
              order by t.car_brand_code, t.effect_year_month, t.dlr_id) t ON b.DLR_ID =
                                                                             t.dlr_id
                                                                         AND b.CAR_SALE_BRAND_CODE =
                                                                             t.CAR_BRAND_CODE
 where 1 = 1
                        ");

            //专营店
            if (!String.IsNullOrEmpty(dicParam.SafeGet("DLR_ID_LIST")))
            { 
                          //如果专营店不为空 则加入查询条件
              parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"],"t.dlr_id",600));
            }
            else
            { 
                //专营店
                DCommonRule dCommonRule = new DCommonRule();
                // Without an explicit DLR_ID_LIST, rows are limited to the dealers assigned to
                // USER_ID, so dicParam must contain USER_ID on this path.
                IDictionary<string, string> iDic = new Dictionary<string, string>();
                //赋值当前USER_ID
                iDic["USER_ID"] = dicParam["USER_ID"];
                String sDlrCodeList = dCommonRule.QueryUserDealer(iDic);


                // The returned comma list is quoted item by item before use, e.g. D1,D2 becomes
                // 'D1','D2'.
                parser.Sql(StringHelper.GetQueryConditionUseOr("'" + sDlrCodeList.Replace(",", "','") + "'","t.DLR_ID",600));
            
            }
            
            //地区
            if (dicParam.SafeGet("USER_AREA") == "1")
            {
                // With USER_AREA "1", rows are limited to the areas set up for this user and
                // brand; when the left join finds no area, nvl yields '1'. Both values are
                // embedded as literals with single quotes doubled, so O'K becomes O''K.
                parser.Sql(string.Format(@" AND b.area_id IN (select nvl(a.AREA_ID,'1') 
from t_ve_db_zone_user_set us 
LEFT join v_cyvatra_ve_area_brand a on a.AREA_ID=us.area_id where 1=1
AND us.USER_ID='{0}' and us.car_brand_code='{1}')", (dicParam["USER_ID"] ?? "").Replace("'", "''"), (dicParam.SafeGet("CAR_BRAND_CODE") ?? "").Replace("'", "''")));
            }

            // The remaining filters are keyed by their parameter names and bound as @ parameters
            // rather than embedded in the text.
            parser.Sql("CAR_BRAND_CODE",@"   and t.car_brand_code = @CAR_BRAND_CODE");
            parser.Sql("IS_ENABLE", @"   and t.is_enable = @IS_ENABLE");
            parser.Sql("RETURN_NUM_ID" , " and t.return_num_id = @RETURN_NUM_ID");
            parser.Sql("UPDATE_CONTROL_ID", " AND T.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID");
            parser.Sql("EFFECT_YEAR_MONTH", "  AND T.EFFECT_YEAR_MONTH =@EFFECT_YEAR_MONTH");
            // The ordering is appended last, after every WHERE fragment.
            parser.Sql("  order by t.car_brand_code, t.effect_year_month, t.dlr_id");
            // REPORT "1" returns every matching row as a DataTable under DT_RESULT, together with
            // the success flag "1" and a message. Any other value goes through QueryPage instead.
            if (dicParam.SafeGet("REPORT") == "1")
            {
                IDictionary<string, object> result = new Dictionary<string, object>();
                result[StaticConstant.DT_RESULT] = parser.Query(dicParam);
                result[MessageType.消息返回标记] = "1";
                result[MessageType.用户提醒信息] = "查询成功";
                return result;
            }
            else
                return parser.QueryPage(dicParam);
        }
        #endregion

        #region 获取专营店ID
        /// <param name="dlr_code"></param>
        /// <returns></returns>
        public string GetDlrID(string dlr_code)
        {
            // Left empty because the dealer code is embedded in the SQL text rather than bound.
            var dicParam = new Dictionary<string, string>();
            // Single quotes in the code are doubled so the string literal stays closed.
            SqlQueryParser parser = new SqlQueryParser().Sql(string.Format(@"select dlr_id from t_mdm_org_dlr where dlr_code='{0}'", (dlr_code ?? "").Replace("'", "''")));
            DataTable result = parser.Query(dicParam);
            // Only the first row's first column is used, and no match returns an empty string
            // rather than null.
            if (result.Rows.Count > 0)
                return result.Rows[0][0].ToString();
            return "";
        }
        #endregion

        #region 使用小于某一定的额度(销退)
        /// <summary>
        /// 使用小于某一定的额度(销退)
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int DoUse(System.Data.Common.DbTransaction tran, IDictionary<string, string> dicParam)
        {  
            // Adds one use, counting a null used count as 0, so the first use stores 1. Only an
            // enabled row ('1') with the current control id matches, so a disabled row also ends
            // in ConcurrencyException.
            int cnt = SqlQueryParser.Update(
                  @"UPDATE T_VE_DB_DLR_RETURN_NUMBER T
                 SET T.used_num          = NVL(T.USED_NUM,0) + 1,
                     T.MODIFIER          = @USER_ID,
                     T.LAST_UPDATED_DATE = SYSTIMESTAMP,
                     T.UPDATE_CONTROL_ID = SYS_GUID()
               WHERE T.RETURN_NUM_ID = @RETURN_NUM_ID
                 AND T.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                 AND T.IS_ENABLE         = '1' ",
                  dicParam, tran, "USER_ID", "RETURN_NUM_ID", "UPDATE_CONTROL_ID");
            if (cnt <= 0)
            {
                throw new ConcurrencyException();
            }
            return cnt;
        }
        #endregion

        #region 验证参数
        /// <summary>
        /// 验证参数
        /// </summary>
        /// <param name="dicParam"></param>
        /// <param name="CheckItem"></param>
        private void CheckParam(IDictionary<String, String> dicParam, params String[] CheckItem)
        {
            // An empty name list means there is nothing to check.
            if (CheckItem.Count() == 0) return;
            foreach (var checkItem in CheckItem)
            {

                // Keys are looked up upper-cased, so the dictionary must hold upper-case keys. A
                // value that comes back null or empty throws DataAccessException naming the item.
                if (String.IsNullOrEmpty(dicParam.SafeGet(checkItem.ToUpper())))
                {
                    throw new DataAccessException("元素" + checkItem + "没有传入！");
                }
            }
        }
        #endregion
        
        #region 查询用户的品牌专营店列表
        /// <summary>
        /// 查询用户的品牌专营店列表
        /// </summary>
        /// <param name="dicIn"></param>
        /// <returns></returns>
        public DataTable QueryUserDealer(IDictionary<string, object> dicIn)
        {
            string checkUserId = string.Empty; //是否绑定了专营店

            // Returns the distinct dealers bound to the login through T_VE_DB_USERDEALER_SET. It
            // does so only for enabled accounts and employees whose own dealer is enabled with
            // COMP_TYPE 'P' or 'D'. Because the binding tables are left joined, a login with no
            // binding still yields a row with null DLR_ID and DLR_CODE.
            SqlQueryParser sqlParser = new SqlQueryParser()
                .Sql(@"SELECT DISTINCT DD.DLR_ID,DD.DLR_CODE  
                          FROM T_MDM_ORG_ACCOUNT A
                         INNER JOIN T_MDM_ORG_EMPLOYEE B ON A.EMP_ID = B.EMP_ID
                                                        AND A.IS_ENABLE = '1'
                                                        AND B.IS_ENABLE = '1'
                         INNER JOIN T_MDM_ORG_DLR D ON B.DLR_ID = D.DLR_ID
                                                   AND D.IS_ENABLE = '1'
                                                   AND D.COMP_TYPE IN ('P', 'D')
                          LEFT JOIN T_VE_DB_USERDEALER_SET C ON A.LOGIN_ID = C.USER_ID
                                                            AND C.IS_ENABLE = '1'
                          LEFT JOIN T_MDM_ORG_DLR DD ON C.DLR_ID = DD.DLR_ID
                         WHERE 1 = 1
                        ");

            sqlParser.Sql("USER_ID", "   AND A.LOGIN_ID = @USER_ID");
            // An optional CAR_BRAND_CODE list narrows the bindings by brand; the value is read
            // through ToString because this dictionary holds objects.
            if (dicIn.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicIn["CAR_BRAND_CODE"].ToString()))
            {
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicIn["CAR_BRAND_CODE"].ToString(), "c.car_brand_code", 600));
            }

            DataTable dt = sqlParser.Query(dicIn);
            return dt;
        }
        #endregion
    }
}
