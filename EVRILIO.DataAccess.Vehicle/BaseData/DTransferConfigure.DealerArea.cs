/*
 * Builds and runs SQL for the organization hierarchy behind transfer configuration. One query
 * lists enabled big areas with their small areas and can be limited to a comma-separated brand
 * list. Another lists organization nodes with their brand, zone, big area and small area flattened
 * into columns. Each method appends SQL fragments to a SqlQueryParser in call order and then runs
 * it with the caller's dictionary as parameters. A helper turns a comma-separated code list into a
 * quoted list for an IN clause.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

using EVRILIO.Tools;
using EVRILIO.DataAccess.Common;




namespace EVRILIO.DataAccess.Vehicle.BaseData

{
    /// <summary>
    /// 调拨管理配置数据库访问类
    /// </summary>
    public partial class DTransferConfigure
    {
        /// <summary>
        /// 查询大区 小区
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>

        public DataTable QueryBigareaAndSmallArea(IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlPaser = new SqlQueryParser();
            // Subquery M climbs the org tree from each node of belong type 1 or 0 through parents
            // of types 5, 4, 6 and 7, giving small area, big area and brand IDs. Because these are
            // left joins, a node with a missing level yields NULL IDs that fail the equality
            // conditions below, so that node drops out.
            sqlPaser.Sql(@"SELECT BA.BIG_AREA_NAME,
       SA.SMALL_AREA_NAME,
       SA.BIG_AREA_ID,
       SA.SMALL_AREA_ID,
       BA.ORDER_NO
  from T_MDM_ORG_SMALL_AREA SA,
       T_MDM_ORG_BIG_AREA BA,
       (SELECT T.ORG_TREE_ID,
               T.TREE_TYPE,
               A.LINK_ID AS SMALL_AREA_ID,
               B.LINK_ID AS BIG_AREA_ID,
               D.LINK_ID AS BRAND_ID,
               T.Companyid   AS COMPANY_ID,
               T.ORG_BELONG_TYPE AS ORG_BELONG_TYPE
          FROM T_MDM_ORG_RELATION_REAL T
          LEFT JOIN T_MDM_ORG_RELATION_REAL A ON T.PARENT_ORG_TREE_ID =
                                                 A.ORG_TREE_ID
                                             AND A.ORG_BELONG_TYPE = '5'
          LEFT JOIN T_MDM_ORG_RELATION_REAL B ON A.PARENT_ORG_TREE_ID =
                                                 B.ORG_TREE_ID
                                             AND B.ORG_BELONG_TYPE = '4'
          LEFT JOIN T_MDM_ORG_RELATION_REAL C ON B.PARENT_ORG_TREE_ID =
                                                 C.ORG_TREE_ID
                                             AND C.ORG_BELONG_TYPE = '6'
          LEFT JOIN T_MDM_ORG_RELATION_REAL D ON C.PARENT_ORG_TREE_ID =
                                                 D.ORG_TREE_ID
                                             AND D.ORG_BELONG_TYPE = '7'
          
         where T.ORG_BELONG_TYPE = '1'
            or T.ORG_BELONG_TYPE = '0') M
 WHERE SA.BIG_AREA_ID = BA.BIG_AREA_ID
   AND SA.IS_ENABLE = '1'
   AND BA.IS_ENABLE = '1'
   AND SA.CAR_BRAND_CODE = BA.CAR_BRAND_CODE
   AND SA.CAR_BRAND_CODE = M.BRAND_ID
   AND M.SMALL_AREA_ID = SA.Small_Area_Id
   AND M.Big_Area_Id = BA.BIG_AREA_ID
   AND ((M.TREE_TYPE='1' OR M.TREE_TYPE IS NULL) or ((M.ORG_TREE_ID=M.COMPANY_ID) and (M.ORG_BELONG_TYPE='0'))) 
                        ");


            // The brand filter is added only for a present, non-null, non-empty
            // CAR_BRAND_CODE_LIST, and it must be appended before the GROUP BY text because
            // fragments are joined in call order.
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && dicParam["CAR_BRAND_CODE_LIST"] != null
                && dicParam["CAR_BRAND_CODE_LIST"].ToString() != "")
            {
                // The codes are quoted by QuoteCodeList and written into the SQL text itself
                // rather than bound as a parameter.
                sqlPaser.Sql("  AND SA.CAR_BRAND_CODE IN (" + QuoteCodeList(dicParam["CAR_BRAND_CODE_LIST"]) + " ) ");


            }

            // Grouping merges the many org nodes that share one big/small area pair into a single
            // row; ORDER_NO descending then puts the highest-numbered big area first.
            sqlPaser.Sql(@"GROUP BY BA.BIG_AREA_NAME,
          SA.BIG_AREA_ID,
          SA.SMALL_AREA_NAME,
          SA.SMALL_AREA_ID,
          BA.ORDER_NO
         ORDER BY BA.ORDER_NO DESC 

");
            return sqlPaser.Query(dicParam);


        }

        /// <summary>
        /// 将逗号分隔的编码列表转换为带引号的SQL列表
        /// </summary>
        /// <param name="codeList"></param>
        /// <returns></returns>
        private static string QuoteCodeList(string codeList)
        {
            List<string> codes = new List<string>();
            // Split always yields at least one element, so an empty input produces a single ''
            // entry.
            foreach (string code in codeList.Split(','))
            {
                // Each code is trimmed of spaces, then of surrounding single quotes, and any inner
                // quote is doubled before wrapping. For example, "A, 'B',C'D" becomes 'A', 'B' and
                // 'C''D'.
                codes.Add("'" + code.Trim().Trim('\'').Replace("'", "''") + "'");
            }
            return string.Join(",", codes.ToArray());
        }




        /// <summary>
        /// 查询出经销商的可用区域
        /// </summary>
        /// <returns></returns>
        public DataTable GetDealerAreaInfo(IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlPaser = new SqlQueryParser();
            // For each node t, the parents from t_mdm_org_relation are joined as t2, and each
            // max(decode(...)) keeps t2's value only for one belong type (7 brand, 6 zone, 4 big
            // area, 5 small area). Because max ignores NULLs, this turns several parent rows into
            // one row with one column per level.
            sqlPaser.Sql(@"select * from (select t.org_tree_id,D.DLR_ANSWER_CODE,max(t.org_name) as org_name,max(t.tree_type) as tree_type,
                            max(t.parent_org_tree_id) as parentTreeID,
                            max(decode(t2.org_belong_type,'7',t2.org_name)) as brand, 
                            max(decode(t2.org_belong_type,'6',t2.org_tree_id)) as zoneID,
                            max(decode(t2.org_belong_type,'6',t2.org_name)) as zoneName,
                            max(decode(t2.org_belong_type,'4',t2.org_tree_id)) as bigAreaID,
                            max(decode(t2.org_belong_type,'4',t2.org_name)) as bigAreaName,
                            max(decode(t2.org_belong_type,'5',t2.org_tree_id)) as smallAreaID,
                            max(decode(t2.org_belong_type,'5',t2.org_name)) as smallAreaName
                             from mdm.t_mdm_org_relation_real t 
                            left join t_mdm_org_relation t1 on t.org_tree_id=t1.org_tree_id
                            left join t_mdm_org_relation_real t2 on t1.parent_org_tree_id=t2.org_tree_id
                            LEFT JOIN T_MDM_ORG_DLR D ON t.link_id=D.DLR_ID
                            where 1=1");
            // The company condition is registered under the COMPANY_ID key with a VARCHAR
            // parameter, which is bound from the dictionary when the query runs.
            sqlPaser.Sql("COMPANY_ID", "AND t.companyid=@COMPANY_ID", DbDataType.VARCHAR);
            if (dicParam.ContainsKey("DLR_ID") && dicParam["DLR_ID"].ToString() != "")
            {
                // DLR_ID holds the dealer IDs to match against T.link_id, and StringHelper builds
                // the OR-joined condition text from it.
                sqlPaser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"].ToString(), "T.link_id", 600));
            }
            // This closes the inner select with its GROUP BY, and the outer filter then keeps only
            // nodes whose aggregated tree_type is '1'.
            sqlPaser.Sql(@"group by t.org_tree_id,D.DLR_ANSWER_CODE)
                             where tree_type='1' ");


            return sqlPaser.Query(dicParam);
        }

        #region 内部变量

        private string strPath = "CYVATRA/整车管理/基础数据/调拨管理/";

        #endregion



    }
}
