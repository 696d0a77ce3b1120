/*
 * Builds one Oracle query and runs it, listing outlet rows under the dealers a user may see,
 * either as a flat table or as a page. The SQL is a UNION ALL of two SELECTs. The first reads
 * contract-company rows joined to the dealer-org view and an address table. The second reads
 * dealer-org rows with dlr_sort '1' that have a parent dealer. Each branch's filters are appended
 * right after its own SELECT text, so the order of the Sql calls decides which branch a condition
 * restricts. Both methods build the same text and differ only in the final call, so a filter
 * change must be made in both.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using EVRILIO.DataAccess.Common;
using EVRILIO.DataAccess.Vehicle.BaseData;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Report
{
    /// <summary>
    /// 共网非直营经销商信息查询DA类
    /// </summary>
    public class DNetNotDirectDLRInfo
    {
        /// <summary>
        /// QueryNetNotDirectDLRInfo
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable QueryNetNotDirectDLRInfo(IDictionary<string, string> dicData)
        {
            //创建Sql语句
            SqlQueryParser _sql = new SqlQueryParser();

            // First branch: each T_VE_DB_PACT_COMPANY row (M) needs a row in view C that has
            // IS_ENABLE '1'. The (+) marks make D and CS outer joins, so a company with no address
            // row or no counted stock still appears, with null county or store_count. CS counts
            // VINs per dealer among enabled store rows in one move state. ORG_STATE is computed
            // here, not stored. The text ends inside the WHERE clause, with no ORDER BY, so the
            // AND fragments below extend this branch. Its column aliases name the union's columns.
            _sql.Sql(@"SELECT /*+leading(M)*/ C.AREA_NAME, /*地区*/
       C.BIG_AREA_NAME, /*大区*/
       C.SMALL_AREA_NAME, /*小区*/
       d.addr_province PROVINCE_NAME, /*省份*/
       d.addr_city CITY_NAME, /*城市*/
       D.ADDR_COUNTY COUNTY_NAME, /*区县*/
       C.DLR_SHORT_NAME, /*一网简称*/
       M.COMP_SHORT_NAME, /*二网简称*/
       --f_cyvatra_get_brandname_by_code(m.car_brand_code) car_brand_cn,
       decode(nvl(m.service_brand, m.car_brand_code),
              '1',
              '日产单品牌',
              '2',
              '启辰单品牌',
              '3',
              '日产启辰双品牌',
              '999',
              '多品牌',
              '') car_brand_cn, /*经营品牌*/
       CS.C store_count,
       m.guno, /*机构代码*/
       m.pact_beg_date, /*授权开始日期*/
       m.pact_end_date, /*授权结束日期*/
       m.ACCOUNT_BALANCE, /*来往余额*/
       m.DISTENCE_DLR, /*距离一级专营店距离*/
       m.DISTENCE_NEAR_DLR, /*距离最近共网一级网点距离*/
       m.DELIVERY_COUNT, /*累计交车数*/
       m.SERVICE_TYPE, /*是否服务功能*/
       decode(nvl(m.service_type, '1'), '1', '是', '0', '否') service_type_cn,
       M.PRINCIPAL_NAME, /*负责人*/
       M.COMP_TEL, /*公司电话*/
       M.COMP_ADDR, /*公司地址*/
       M.INV_BANK, /*开户银行*/
       m.inv_account, /*开户账号*/
       '非直营二网'||'-'||f_db_getlookvalue('VE0222', m.pact_comp_type,'') ORG_TYPE, /*网点类别*/
       f_db_getlookvalue('VE0222', m.pact_comp_type,'') pact_comp_type_cn,
       CASE
         WHEN M.PACT_BEG_DATE <= SYSDATE AND M.PACT_END_DATE >= TRUNC(SYSDATE) AND
              M.IS_ENABLE = '1' THEN
          '营业'
         ELSE
          '非营业'
       END AS ORG_STATE /*网点状态*/,
       C.ZONE_ORDER_NO,
       C.BIG_AREA_ORDER_NO,
       C.SMALL_AREA_ORDER_NO,
       C.PROVINCE_ORDER_NO,
       C.CITY_ORDER_NO,
       C.DLR_ORDER_NO
  FROM T_VE_DB_PACT_COMPANY M,
       V_CYVATRA_DLR_ORG_VE C,
       T_MDM_DLR_CUST_ADDR D,
       (SELECT COUNT(VIN) C, DLR_ID
          FROM T_MDM_DLR_CAR_STORE
         WHERE IS_ENABLE = '1'
           AND MOVE_STATE = 'PM910'
         GROUP BY DLR_ID) CS
 WHERE M.DLR_ID = C.DLR_ID
   AND M.DLR_ID = CS.DLR_ID(+)
   AND M.CUST_ID = D.DLR_CUST_NO(+)
   AND C.IS_ENABLE = '1'
");

            // Only a non-empty SERVICE_BRAND adds a brand filter.
            if (!StringHelper.IsNullOrEmpty(dicData.SafeGet("SERVICE_BRAND")))
            {
                // This compares the same NVL expression that car_brand_cn decodes, so filtering by
                // '3' returns exactly the rows shown with the code-3 label. The placeholder
                // matches the dicData key, and dicData is what Query later receives.
                _sql.Sql("SERVICE_BRAND", " AND NVL(M.SERVICE_BRAND,M.CAR_BRAND_CODE) = @SERVICE_BRAND", DbDataType.Str);
            }

            //根据登录用户查询所管辖经销商
            if (dicData.ContainsKey("DLR_ID_LIST") && dicData["DLR_ID_LIST"].ToString().Trim() != "")
            {
                // A non-blank DLR_ID_LIST limits this branch by the dealer C.DLR_ID. The list
                // text, the column and 600 go to GetQueryConditionUseOr, and its result is
                // appended as returned.
                _sql.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID_LIST"].ToString(), "C.DLR_ID", 600));
            }
            else
            {
                // Without DLR_ID_LIST, the dealer scope comes from the user, and only USER_ID is
                // copied into a fresh dictionary.
                IDictionary<string, string> _dicData = new Dictionary<string, string>();
                // dicData is read by indexer without a check, so it must contain USER_ID whenever
                // DLR_ID_LIST is absent or blank.
                _dicData["USER_ID"] = dicData["USER_ID"];
                DCommonRule _dCommonRule = new DCommonRule();

                string _dealerSql = _dCommonRule.QueryUserDealer(_dicData);
                // The string from QueryUserDealer takes the place that DLR_ID_LIST has above,
                // against the same column.
                _sql.Sql(StringHelper.GetQueryConditionUseOr(_dealerSql, "C.DLR_ID", 600));
            }


            // ORG_TYPE is trimmed before it is compared, so ' 1 ' counts as '1'. Any value other
            // than '1' or '2' adds no status filter.
            if (dicData.ContainsKey("ORG_TYPE") && dicData["ORG_TYPE"].ToString().Trim() != "")
            {
                if (dicData["ORG_TYPE"].ToString().Trim() == "1")   //查营业
                {
                    // In business means enabled and today's date, with the time cut off by the
                    // TO_CHAR/TO_DATE round trip, lies within the pact dates, both ends inclusive.
                    _sql.Sql(@" AND M.IS_ENABLE = '1' 
                                  AND TO_DATE(TO_CHAR(SYSDATE,'YYYY-MM-DD'),'YYYY-MM-DD') >= M.PACT_BEG_DATE 
                                  AND TO_DATE(TO_CHAR(SYSDATE,'YYYY-MM-DD'),'YYYY-MM-DD') <= M.PACT_END_DATE ");
                }
                else if (dicData["ORG_TYPE"].ToString().Trim() == "2")  //查非营业
                {
                    // This is the complement of the condition above: disabled, or today before the
                    // start, or today after the end. The parentheses keep the OR terms under the
                    // earlier ANDs. A row with a null pact date or an IS_ENABLE other than '0' or
                    // '1' matches neither filter.
                    _sql.Sql(@" AND (M.IS_ENABLE = '0' 
                                   OR TO_DATE(TO_CHAR(SYSDATE,'YYYY-MM-DD'),'YYYY-MM-DD') < M.PACT_BEG_DATE 
                                   OR TO_DATE(TO_CHAR(SYSDATE,'YYYY-MM-DD'),'YYYY-MM-DD') > M.PACT_END_DATE) ");
                }

            }

            if (!StringHelper.IsNullOrEmpty(dicData.SafeGet("PACT_COMP_TYPE")))
            {
                // A non-empty PACT_COMP_TYPE limits the contract company type through the same
                // OR-condition helper.
                _sql.Sql(StringHelper.GetQueryConditionUseOr(dicData["PACT_COMP_TYPE"].ToString(), "M.PACT_COMP_TYPE", 600));
            }

            // Conditions appended from here on restrict the second branch. UNION ALL pairs columns
            // by position, so this select list must keep the first branch's count and order. Rows
            // need a parent p, a view row v and a customer-info row. Address, phone and stock
            // count are optional, and phone and address fall back to d's own fields. Columns the
            // contract table supplies above are filled with constants here, and pact_beg_date
            // takes d.created_date. 'where 1 = 1' lets every later fragment start with AND.
            _sql.Sql(@"
    union all
    select v.AREA_NAME,
       v.big_area_name,
       v.SMALL_AREA_NAME,
       v.PROVINCE_NAME,
       v.CITY_NAME,
       ADDR.ADDR_COUNTY county_name,
       p.dlr_short_name,
       d.dlr_short_name COMP_SHORT_NAME,
       decode(v.CAR_BRAND_CODE,
              '1',
              '日产单品牌',
              '2',
              '启辰单品牌',
              '3',
              '日产启辰双品牌',
              '999',
              '多品牌',
              '') car_brand_cn,
       cs.c store_count,
       '' guno,
       d.created_date pact_beg_date,
       to_date('20991231', 'yyyymmdd') pact_end_date,
       0 account_balance,
       '0' distence_dlr,
       '0' distence_near_dlr,
       '0' delivery_count,
       '1' service_type,
       '是' service_type_cn,
       d.manager_name principal_name,
       nvl(tel.phone, d.manager_tel) comp_tel,
       nvl(addr.addr, d.link_addr) comp_addr,
       '' inv_bank,
       '' inv_account,
       '授权型' org_type,
       '授权型' pact_comp_type_cn,
       decode(d.is_enable, '1', '营业', '非营业') org_state,
       v.ZONE_ORDER_NO,
       v.BIG_AREA_ORDER_NO,
       v.SMALL_AREA_ORDER_NO,
       v.PROVINCE_ORDER_NO,
       v.CITY_ORDER_NO,
       v.DLR_ORDER_NO
  from t_mdm_org_dlr d
  join t_mdm_org_dlr p on d.parent_dlr_id = p.dlr_id
  join v_cyvatra_dlr_org_ve v on v.dlr_id = d.dlr_id
  join t_mdm_dlr_cust_info cu on cu.dlr_cust_no = d.dlr_code
  left join t_mdm_dlr_cust_addr addr on addr.dlr_cust_no = cu.dlr_cust_no
  left join t_mdm_dlr_cust_tel tel on tel.dlr_cust_no = cu.dlr_cust_no
  left join (SELECT COUNT(VIN) C, DLR_ID
               FROM T_MDM_DLR_CAR_STORE
              WHERE IS_ENABLE = '1'
                AND MOVE_STATE = 'PM910'
              GROUP BY DLR_ID) CS on cs.dlr_id = d.dlr_id
 where 1 = 1
   and d.dlr_sort = '1'");

            if (!StringHelper.IsNullOrEmpty(dicData.SafeGet("SERVICE_BRAND")))
            {
                // Here the brand filter compares v.car_brand_code directly, matching how this
                // branch decodes car_brand_cn. The @SERVICE_BRAND placeholder now appears twice in
                // the full SQL.
                _sql.Sql("SERVICE_BRAND", " AND v.car_brand_code = @SERVICE_BRAND", DbDataType.Str);
            }

            //根据登录用户查询所管辖经销商
            if (dicData.ContainsKey("DLR_ID_LIST") && dicData["DLR_ID_LIST"].ToString().Trim() != "")
            {
                // In this branch the dealer scope is checked against the parent p.DLR_ID, so a row
                // is kept when the user may see its parent dealer.
                _sql.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID_LIST"].ToString(), "p.DLR_ID", 600));
            }
            else
            {
                IDictionary<string, string> _dicData = new Dictionary<string, string>();
                // As in the first branch, USER_ID must be present in dicData here.
                _dicData["USER_ID"] = dicData["USER_ID"];
                DCommonRule _dCommonRule = new DCommonRule();

                // QueryUserDealer is called again for this branch rather than reusing the earlier
                // result.
                string _dealerSql = _dCommonRule.QueryUserDealer(_dicData);
                _sql.Sql(StringHelper.GetQueryConditionUseOr(_dealerSql, "p.DLR_ID", 600));
            }


            if (dicData.ContainsKey("ORG_TYPE") && dicData["ORG_TYPE"].ToString().Trim() != "")
            {
                // This branch has no pact dates, so status rests only on d.IS_ENABLE, the same
                // flag that decode turns into org_state.
                if (dicData["ORG_TYPE"].ToString().Trim() == "1")   //查营业
                {
                    // Enabled rows only.
                    _sql.Sql(@" AND d.IS_ENABLE = '1' ");
                }
                else if (dicData["ORG_TYPE"].ToString().Trim() == "2")  //查非营业
                {
                    // Rows with IS_ENABLE '0' only. A row with any other value is dropped by both
                    // choices.
                    _sql.Sql(@" AND d.IS_ENABLE = '0' ");
                }

            }

            if (!StringHelper.IsNullOrEmpty(dicData.SafeGet("PACT_COMP_TYPE")))
            {
                // The helper is given the string constant '999' in place of a column, so the
                // condition it builds involves no column of this branch and has the same outcome
                // for every row here.
                _sql.Sql(StringHelper.GetQueryConditionUseOr(dicData["PACT_COMP_TYPE"].ToString(), "'999'", 600));
            }

            // This ORDER BY follows the last branch and so sorts the whole union. It uses
            // unqualified names that both branches share: zone, big area, small area, province,
            // city and dealer sequence numbers.
            _sql.Sql(@"  ORDER BY ZONE_ORDER_NO, 
                                    BIG_AREA_ORDER_NO, 
                                    SMALL_AREA_ORDER_NO, 
                                    PROVINCE_ORDER_NO, 
                                    CITY_ORDER_NO, 
                                    DLR_ORDER_NO");
            //查询
            return _sql.Query(dicData, null);
        }

        /// <summary>
        /// 分页查询共网非直营经销商信息
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryNetNotDirectDLRInfoByPage(IDictionary<string, string> dicData)
        {
            //创建Sql语句
            SqlQueryParser _sql = new SqlQueryParser();

            // The same first-branch SQL as in QueryNetNotDirectDLRInfo, built in the same order,
            // so the paged and unpaged results match.
            _sql.Sql(@"SELECT /*+leading(M)*/ C.AREA_NAME, /*地区*/
       C.BIG_AREA_NAME, /*大区*/
       C.SMALL_AREA_NAME, /*小区*/
       d.addr_province PROVINCE_NAME, /*省份*/
       d.addr_city CITY_NAME, /*城市*/
       D.ADDR_COUNTY COUNTY_NAME, /*区县*/
       C.DLR_SHORT_NAME, /*一网简称*/
       M.COMP_SHORT_NAME, /*二网简称*/
       --f_cyvatra_get_brandname_by_code(m.car_brand_code) car_brand_cn,
       decode(nvl(m.service_brand, m.car_brand_code),
              '1',
              '日产单品牌',
              '2',
              '启辰单品牌',
              '3',
              '日产启辰双品牌',
              '999',
              '多品牌',
              '') car_brand_cn, /*经营品牌*/
       CS.C store_count,
       m.guno, /*机构代码*/
       m.pact_beg_date, /*授权开始日期*/
       m.pact_end_date, /*授权结束日期*/
       m.ACCOUNT_BALANCE, /*来往余额*/
       m.DISTENCE_DLR, /*距离一级专营店距离*/
       m.DISTENCE_NEAR_DLR, /*距离最近共网一级网点距离*/
       m.DELIVERY_COUNT, /*累计交车数*/
       m.SERVICE_TYPE, /*是否服务功能*/
       decode(nvl(m.service_type, '1'), '1', '是', '0', '否') service_type_cn,
       M.PRINCIPAL_NAME, /*负责人*/
       M.COMP_TEL, /*公司电话*/
       M.COMP_ADDR, /*公司地址*/
       M.INV_BANK, /*开户银行*/
       m.inv_account, /*开户账号*/
       '非直营二网'||'-'||f_db_getlookvalue('VE0222', m.pact_comp_type,'') ORG_TYPE, /*网点类别*/
       f_db_getlookvalue('VE0222', m.pact_comp_type,'') pact_comp_type_cn,
       CASE
         WHEN M.PACT_BEG_DATE <= SYSDATE AND M.PACT_END_DATE >= TRUNC(SYSDATE) AND
              M.IS_ENABLE = '1' THEN
          '营业'
         ELSE
          '非营业'
       END AS ORG_STATE /*网点状态*/,
       C.ZONE_ORDER_NO,
       C.BIG_AREA_ORDER_NO,
       C.SMALL_AREA_ORDER_NO,
       C.PROVINCE_ORDER_NO,
       C.CITY_ORDER_NO,
       C.DLR_ORDER_NO
  FROM T_VE_DB_PACT_COMPANY M,
       V_CYVATRA_DLR_ORG_VE C,
       T_MDM_DLR_CUST_ADDR D,
       (SELECT COUNT(VIN) C, DLR_ID
          FROM T_MDM_DLR_CAR_STORE
         WHERE IS_ENABLE = '1'
           AND MOVE_STATE = 'PM910'
         GROUP BY DLR_ID) CS
 WHERE M.DLR_ID = C.DLR_ID
   AND M.DLR_ID = CS.DLR_ID(+)
   AND M.CUST_ID = D.DLR_CUST_NO(+)
   AND C.IS_ENABLE = '1'
");

            // Brand filter on the NVL expression, as in the unpaged method.
            if (!StringHelper.IsNullOrEmpty(dicData.SafeGet("SERVICE_BRAND")))
            {
                _sql.Sql("SERVICE_BRAND", " AND NVL(M.SERVICE_BRAND,M.CAR_BRAND_CODE) = @SERVICE_BRAND", DbDataType.Str);
            }

            //根据登录用户查询所管辖经销商
            if (dicData.ContainsKey("DLR_ID_LIST") && dicData["DLR_ID_LIST"].ToString().Trim() != "")
            {
                // DLR_ID_LIST limits the first branch by C.DLR_ID.
                _sql.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID_LIST"].ToString(), "C.DLR_ID", 600));
            }
            else
            {
                IDictionary<string, string> _dicData = new Dictionary<string, string>();
                // USER_ID is required here when DLR_ID_LIST is absent or blank.
                _dicData["USER_ID"] = dicData["USER_ID"];
                DCommonRule _dCommonRule = new DCommonRule();

                string _dealerSql = _dCommonRule.QueryUserDealer(_dicData);
                _sql.Sql(StringHelper.GetQueryConditionUseOr(_dealerSql, "C.DLR_ID", 600));
            }


            if (dicData.ContainsKey("ORG_TYPE") && dicData["ORG_TYPE"].ToString().Trim() != "")
            {
                // The trimmed ORG_TYPE selects in-business ('1') or not-in-business ('2'); any
                // other value adds nothing.
                if (dicData["ORG_TYPE"].ToString().Trim() == "1")   //查营业
                {
                    _sql.Sql(@" AND M.IS_ENABLE = '1' 
                                  AND TO_DATE(TO_CHAR(SYSDATE,'YYYY-MM-DD'),'YYYY-MM-DD') >= M.PACT_BEG_DATE 
                                  AND TO_DATE(TO_CHAR(SYSDATE,'YYYY-MM-DD'),'YYYY-MM-DD') <= M.PACT_END_DATE ");
                }
                else if (dicData["ORG_TYPE"].ToString().Trim() == "2")  //查非营业
                {
                    // Complement of the in-business condition. The parentheses keep the OR terms
                    // grouped.
                    _sql.Sql(@" AND (M.IS_ENABLE = '0' 
                                   OR TO_DATE(TO_CHAR(SYSDATE,'YYYY-MM-DD'),'YYYY-MM-DD') < M.PACT_BEG_DATE 
                                   OR TO_DATE(TO_CHAR(SYSDATE,'YYYY-MM-DD'),'YYYY-MM-DD') > M.PACT_END_DATE) ");
                }

            }

            if (!StringHelper.IsNullOrEmpty(dicData.SafeGet("PACT_COMP_TYPE")))
            {
                // Contract company type filter on M.PACT_COMP_TYPE.
                _sql.Sql(StringHelper.GetQueryConditionUseOr(dicData["PACT_COMP_TYPE"].ToString(), "M.PACT_COMP_TYPE", 600));
            }

            // From here on, appended conditions restrict the second branch, whose columns must
            // line up by position with the first.
            _sql.Sql(@"
    union all
    select v.AREA_NAME,
       v.big_area_name,
       v.SMALL_AREA_NAME,
       v.PROVINCE_NAME,
       v.CITY_NAME,
       ADDR.ADDR_COUNTY county_name,
       p.dlr_short_name,
       d.dlr_short_name COMP_SHORT_NAME,
       decode(v.CAR_BRAND_CODE,
              '1',
              '日产单品牌',
              '2',
              '启辰单品牌',
              '3',
              '日产启辰双品牌',
              '999',
              '多品牌',
              '') car_brand_cn,
       cs.c store_count,
       '' guno,
       d.created_date pact_beg_date,
       to_date('20991231', 'yyyymmdd') pact_end_date,
       0 account_balance,
       '0' distence_dlr,
       '0' distence_near_dlr,
       '0' delivery_count,
       '1' service_type,
       '是' service_type_cn,
       d.manager_name principal_name,
       nvl(tel.phone, d.manager_tel) comp_tel,
       nvl(addr.addr, d.link_addr) comp_addr,
       '' inv_bank,
       '' inv_account,
       '授权型' org_type,
       '授权型' pact_comp_type_cn,
       decode(d.is_enable, '1', '营业', '非营业') org_state,
       v.ZONE_ORDER_NO,
       v.BIG_AREA_ORDER_NO,
       v.SMALL_AREA_ORDER_NO,
       v.PROVINCE_ORDER_NO,
       v.CITY_ORDER_NO,
       v.DLR_ORDER_NO
  from t_mdm_org_dlr d
  join t_mdm_org_dlr p on d.parent_dlr_id = p.dlr_id
  join v_cyvatra_dlr_org_ve v on v.dlr_id = d.dlr_id
  join t_mdm_dlr_cust_info cu on cu.dlr_cust_no = d.dlr_code
  left join t_mdm_dlr_cust_addr addr on addr.dlr_cust_no = cu.dlr_cust_no
  left join t_mdm_dlr_cust_tel tel on tel.dlr_cust_no = cu.dlr_cust_no
  left join (SELECT COUNT(VIN) C, DLR_ID
               FROM T_MDM_DLR_CAR_STORE
              WHERE IS_ENABLE = '1'
                AND MOVE_STATE = 'PM910'
              GROUP BY DLR_ID) CS on cs.dlr_id = d.dlr_id
 where 1 = 1
   and d.dlr_sort = '1'");

            if (!StringHelper.IsNullOrEmpty(dicData.SafeGet("SERVICE_BRAND")))
            {
                // Brand filter on v.car_brand_code for this branch.
                _sql.Sql("SERVICE_BRAND", " AND v.car_brand_code = @SERVICE_BRAND", DbDataType.Str);
            }

            //根据登录用户查询所管辖经销商
            if (dicData.ContainsKey("DLR_ID_LIST") && dicData["DLR_ID_LIST"].ToString().Trim() != "")
            {
                // The scope here is checked against the parent dealer p.DLR_ID.
                _sql.Sql(StringHelper.GetQueryConditionUseOr(dicData["DLR_ID_LIST"].ToString(), "p.DLR_ID", 600));
            }
            else
            {
                IDictionary<string, string> _dicData = new Dictionary<string, string>();
                // USER_ID is read again without a check.
                _dicData["USER_ID"] = dicData["USER_ID"];
                DCommonRule _dCommonRule = new DCommonRule();

                string _dealerSql = _dCommonRule.QueryUserDealer(_dicData);
                _sql.Sql(StringHelper.GetQueryConditionUseOr(_dealerSql, "p.DLR_ID", 600));
            }


            if (dicData.ContainsKey("ORG_TYPE") && dicData["ORG_TYPE"].ToString().Trim() != "")
            {
                // Status in this branch depends only on d.IS_ENABLE.
                if (dicData["ORG_TYPE"].ToString().Trim() == "1")   //查营业
                {
                    _sql.Sql(@" AND d.IS_ENABLE = '1' ");
                }
                else if (dicData["ORG_TYPE"].ToString().Trim() == "2")  //查非营业
                {
                    _sql.Sql(@" AND d.IS_ENABLE = '0' ");
                }

            }

            if (!StringHelper.IsNullOrEmpty(dicData.SafeGet("PACT_COMP_TYPE")))
            {
                // Built against the constant '999', so the result is the same for every row of
                // this branch.
                _sql.Sql(StringHelper.GetQueryConditionUseOr(dicData["PACT_COMP_TYPE"].ToString(), "'999'", 600));
            }

            // Sorts the whole union by the shared sequence-number columns.
            _sql.Sql(@"  ORDER BY ZONE_ORDER_NO, 
                                    BIG_AREA_ORDER_NO, 
                                    SMALL_AREA_ORDER_NO, 
                                    PROVINCE_ORDER_NO, 
                                    CITY_ORDER_NO, 
                                    DLR_ORDER_NO");

            // Only this call differs from the unpaged method: QueryPage receives the same dicData
            // and null and returns a dictionary instead of a DataTable.
            return _sql.QueryPage(dicData, null);
        }
    }
}
