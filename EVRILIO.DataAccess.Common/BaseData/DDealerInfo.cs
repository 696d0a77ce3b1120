/*
 * Builds Oracle queries over the dealer organisation view and related master tables.
 * QueryDealerInfo, GetProvinceDealer and GetAreaDealerInfo each return a DataTable.
 * QueryDealerInfo and GetAreaDealerInfo turn a dictionary of optional filters into WHERE clauses.
 * Some filter values are bound as parameters and others are written into the SQL with single
 * quotes doubled. QueryDealerInfo runs through SqlQueryParser and the other two queries through
 * DBVairable, while GetSplitDic cuts one long comma-separated value into pieces of about 3800
 * characters and writes each piece back into the caller's dictionary under a new key. The methods
 * share no state, so they can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using EVRILIO.Tools;
using System.Data;

namespace EVRILIO.DataAccess.Common.BaseData
{
    /// <summary>
    /// 经销商信息查询
    /// </summary>
    public class DDealerInfo
    {
        /// <summary>
        /// 查询经销商列表
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryDealerInfo(IDictionary<string, object> dicParam)
        {
            SqlQueryParser sqlParser = new SqlQueryParser();
            string strSQL = string.Empty;
            StringBuilder sbCondition = new StringBuilder();

            #region 组织查询条件
            // CAR_BRAND_CODE is a comma list turned into a quoted IN list, so "A,B" becomes IN
            // ('A','B'); quotes already in the value are doubled before the commas are replaced.
            // Every value read from dicParam in this method must be non-null, since ToString is
            // called on it.
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"].ToString()))
            {
                sbCondition.Append(" AND T.CAR_BRAND_CODE IN ('" + dicParam["CAR_BRAND_CODE"].ToString().Replace("'", "''").Replace(",", "','") + "') ");
            }
            // When TREE_TYPE is set, DLR_SORT is read only for TREE_TYPE "2" and the DECODE filter
            // below is skipped; any other TREE_TYPE adds no ORG_TYPE filter at all.
            if (dicParam.ContainsKey("TREE_TYPE") && !string.IsNullOrEmpty(dicParam["TREE_TYPE"].ToString()))
            {
                if (dicParam["TREE_TYPE"].ToString() == "2")//选择查询往来单位权限
                {
                    if (dicParam.ContainsKey("DLR_SORT") && !string.IsNullOrEmpty(dicParam["DLR_SORT"].ToString()))
                    {

                        // DLR_SORT "0" keeps ORG_TYPE 1, 3, 5 and 10, "1" keeps 2 and 9, and any
                        // other value keeps all six; with no DLR_SORT the else branch uses the
                        // same six.
                        if (dicParam["DLR_SORT"].ToString() == "0")//只查经销商
                            sbCondition.Append(" AND A.ORG_TYPE IN ('1','3','5','10')");
                        else if (dicParam["DLR_SORT"].ToString() == "1")//只查供应商
                            sbCondition.Append(" AND A.ORG_TYPE IN ('2','9')");
                        else
                            sbCondition.Append(" AND A.ORG_TYPE IN ('1','2','3','5','9','10')");
                    }
                    else
                    {
                        sbCondition.Append(" AND A.ORG_TYPE IN ('1','2','3','5','9','10')");
                    }
                }
            }
            else if (dicParam.ContainsKey("DLR_SORT") && !string.IsNullOrEmpty(dicParam["DLR_SORT"].ToString()))
            {
                // DECODE maps ORG_TYPE '2' to '1' and '1' to '0' and passes other values through.
                // DLR_SORT "1" therefore matches ORG_TYPE '2', and "0" matches ORG_TYPE '1' as
                // well as a stored '0'.
                sbCondition.Append(" AND DECODE(A.ORG_TYPE,'2','1','1','0',A.ORG_TYPE) IN ('" + dicParam["DLR_SORT"].ToString().Replace("'", "''").Replace(",", "','") + "') ");
            }
            if (dicParam.ContainsKey("IS_ENABLE_EN") && !string.IsNullOrEmpty(dicParam["IS_ENABLE_EN"].ToString()))
            {
                // A single value compared against A.IS_ENABLE, with quotes doubled since it is
                // written into the SQL.
                sbCondition.Append(" AND A.IS_ENABLE='" + dicParam["IS_ENABLE_EN"].ToString().Replace("'", "''") + "'");
            }
            #endregion

            //如果SHOW_WAREHOUSE字段为true表示生产中心需要查询仓库节点
            if ((bool)dicParam["SHOW_WAREHOUSE"])
            {
                // SHOW_WAREHOUSE must be present and hold a bool, or the cast above throws. In
                // this branch the result starts with enabled non-virtual warehouses, given fixed
                // placeholder area, province and brand columns and TYPE '2', and continues with
                // dealer rows marked TYPE '1'.
                strSQL = @"SELECT 'AREAWAREHOUSE' AS AREA_ID,
                                   '仓库' AS AREA_NAME,
                                   'BIGAREAWAREHOUSE' AS BIG_AREA_ID,
                                   '仓库' AS BIG_AREA_NAME,
                                   'PROVINCEWAREHOUSE' AS PROVINCE_ID,
                                   '备件仓库' AS PROVINCE_NAME,
                                   A.WAREHOUSE_ID AS DLR_ID,
                                   A.WAREHOUSE_CODE AS DLR_CODE,
                                   A.WAREHOUSE_NAME AS DLR_SHORT_NAME,'2' AS TYPE,'仓库' AS CAR_BRAND_CODE,'仓库' AS CAR_BRAND_CN
                              FROM T_PA_DB_OEM_WAREHOUSE A
                             WHERE A.IS_ENABLE = '1'
                               AND A.IS_VIRTUAL_STORE = '0'
                            UNION ALL
                            SELECT * FROM (
                            SELECT NVL(T.AREA_ID, 'NULLAREAID') AS AREA_ID,
                                   T.AREA_NAME,
                                   NVL(T.BIG_AREA_ID, 'NULLBIGAREAID') AS BIG_AREA_ID,
                                   T.BIG_AREA_NAME,
                                   NVL(A.PROVINCE_ID, 'NULLPROVINCEID') AS PROVINCE_ID,
                                   P.PROVINCE_NAME,
                                   T.DLR_ID,
                                   T.DLR_CODE,
                                   T.DLR_NAME DLR_SHORT_NAME,'1' AS TYPE,T.CAR_BRAND_CODE,T.CAR_BRAND_CN
                               FROM V_CYVATRA_DLR_ORG_INFO T
                          LEFT JOIN T_MDM_ORG_DLR A ON T.DLR_ID = A.DLR_ID
                          LEFT JOIN T_MDM_ORG_CITY C ON A.CITY_ID = C.CITY_ID
                          LEFT JOIN T_MDM_ORG_PROVINCE P ON C.PROVINCE_ID = P.PROVINCE_ID
                             WHERE 1=1 ";
                // Everything appended here follows the dealer branch's WHERE 1=1. The filters,
                // including sbCondition's A.ORG_TYPE and A.IS_ENABLE, therefore apply only to
                // dealer rows, where A is T_MDM_ORG_DLR, and never to the warehouse rows. The
                // closing parenthesis in the ORDER BY ends the SELECT * FROM ( inline view, so
                // that sort sits inside the dealer part.
                sqlParser.Sql(strSQL)
                    .Condition("TREE_TYPE", " AND T.TREE_TYPE = @TREE_TYPE", DbDataType.String)
                    .Condition("COMPANY_ID", " AND T.COMPANY_ID = @COMPANY_ID", DbDataType.String)
                    .Sql(sbCondition.ToString())
                    .Sql("ORDER BY T.CAR_BRAND_CODE DESC,T.AREA_CODE DESC, T.BIG_AREA_CODE DESC, P.PROVINCE_CODE DESC, T.DLR_CODE )");
            }
            else
            {

                // In this branch only dealer rows are returned. NVL puts placeholder IDs where the
                // left joins find no area, big area or province, so those three ID columns are
                // never null.
                strSQL = @"SELECT  NVL(T.AREA_ID,'NULLAREAID') AS AREA_ID,
                                T.AREA_NAME,
                                NVL(T.BIG_AREA_ID,'NULLBIGAREAID') AS BIG_AREA_ID,
                                T.BIG_AREA_NAME,
                                NVL(A.PROVINCE_ID,'NULLPROVINCEID') AS PROVINCE_ID,
                                P.PROVINCE_NAME,
                                T.DLR_ID,
                                T.DLR_CODE,
                                T.DLR_NAME DLR_SHORT_NAME,'1' AS TYPE,T.CAR_BRAND_CODE,T.CAR_BRAND_CN
                           FROM V_CYVATRA_DLR_ORG_INFO T
                      LEFT JOIN T_MDM_ORG_DLR A ON T.DLR_ID = A.DLR_ID
                      LEFT JOIN T_MDM_ORG_CITY C ON A.CITY_ID = C.CITY_ID
                      LEFT JOIN T_MDM_ORG_PROVINCE P ON C.PROVINCE_ID = P.PROVINCE_ID
                          WHERE 1=1 ";
                sqlParser.Sql(strSQL)
                    .Condition("TREE_TYPE", " AND T.TREE_TYPE = @TREE_TYPE", DbDataType.String)
                    .Condition("COMPANY_ID", " AND T.COMPANY_ID = @COMPANY_ID", DbDataType.String)
                    .Sql(sbCondition.ToString())
                    .Sql("ORDER BY T.CAR_BRAND_CODE DESC,T.AREA_CODE DESC, T.BIG_AREA_CODE DESC, P.PROVINCE_CODE DESC, T.DLR_CODE");

            }
            // dicParam is passed to Query with the built SQL. The @TREE_TYPE and @COMPANY_ID
            // placeholders carry the names of keys in it.
            return sqlParser.Query(dicParam, null);

        }


        /// <summary>
        ///  根据分割字符长度得到需要分割的字符串的的字典
        /// </summary>
        /// <param name="dicParam"></param>
        /// <param name="Key"></param>
        /// <param name="Is_Add"></param>
        /// <returns></returns>
        public IDictionary<string, string> GetSplitDic(IDictionary<string, string> dicParam, string Key, bool Is_Add)
        {
            int start = 0;
            int temp = 0;
            int Length = 3800;//单个字段所存储的字符数不能大于3800，否则就存储不会
            IDictionary<string, string> dic = new Dictionary<string, string>();
            if (dicParam.Keys.Contains(Key))
            {
                if (!string.IsNullOrEmpty(dicParam[Key]))
                {
                    // A missing or empty key, or a value of 3800 characters or fewer, returns an
                    // empty dictionary and leaves dicParam unchanged.
                    if (dicParam[Key].Length > Length)
                    {
                        // Example: a 9000-character value with commas at 3805, 7700 and 8500, the
                        // last. The first pass cuts [0,3805) as Key+"0" and sets start to 3806 and
                        // temp to 7606. Since 7606 < 8500, a second pass cuts [3806,7700) as
                        // Key+"3806" and sets start to 7701 and temp to 11501. 11501 is not below
                        // 8500, so the loop ends.
                        while (temp >= 0 && temp < dicParam[Key].LastIndexOf(','))
                        {
                            // IndexOf searches from start+3800, so each piece ends at the first
                            // comma at or after that offset and is at least 3800 characters long.
                            // The comma itself belongs to no piece.
                            temp = dicParam[Key].IndexOf(',', Length + start);
                            dic[Key + start.ToString()] = dicParam[Key].Substring(start, temp - start);
                            // Each piece is also written into the caller's dicParam under Key plus
                            // the piece's start offset; the original Key stays there unchanged.
                            dicParam[Key + start.ToString()] = dic[Key + start.ToString()];
                            start = temp + 1;
                            temp = Length + start;
                        }
                        // The tail from start to the end is stored once the next cut point lies
                        // past the last comma, as [7701,9000) under Key+"7701" in the example. A
                        // value with no comma skips the loop (0 is not below -1), so the whole
                        // value is stored under Key+"0".
                        if (!(temp < dicParam[Key].LastIndexOf(',')))
                        {
                            dic[Key + start.ToString()] = dicParam[Key].Substring(start, dicParam[Key].Length - start);
                            dicParam[Key + start.ToString()] = dic[Key + start.ToString()];
                        }
                    }
                }
            }
            return dic;
        }



        /// <summary>
        /// 根据品牌获得省份及下属经销商
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public DataTable GetProvinceDealer(IDictionary<string, string> dic)
        {
            DataTable ds = new DataTable();
            StringBuilder sbSql = new StringBuilder();
            // Left joins keep dealers whose province or city row is missing, with empty names.
            sbSql.Append(@"select t.dlr_short_name,t.dlr_id,t.dlr_code,t.province_id,t1.province_name,t.city_id,t2.city_name
                            from t_mdm_org_dlr t left join t_mdm_org_province t1 on t.province_id=t1.province_id
                            left join t_mdm_org_city t2 on t.city_id=t2.city_id
                            where 1=1  ");
            IDictionary<string, string> IdicPara = new Dictionary<string, string>();
            // Without BRAND_CODE every dealer row is returned. The value is wrapped in parentheses
            // and bound as :CAR_BRAND_CODE, so 'A','B' is passed as ('A','B').
            if (dic.ContainsKey("BRAND_CODE"))
            {
                sbSql.Append(" and t.car_brand_code in :CAR_BRAND_CODE ");
                IdicPara["CAR_BRAND_CODE"] = "(" + dic["BRAND_CODE"] + ")";
            }
            // Rows are grouped by province ID and then city ID.
            sbSql.Append(" order by  t.province_id,t.city_id");
            ds = DBVairable.QueryDataByVairable(sbSql.ToString(), IdicPara, null, null);
            return ds;
        }

        /// <summary>
        /// 查询经销商及所属区域信息
        /// </summary>
        /// <param name="idic">查询条件</param>
        /// <returns></returns>
        public DataTable GetAreaDealerInfo(IDictionary<string, string> idic)
        {
            StringBuilder sb = new StringBuilder();
            // The inner select renames DLR_NAME to DLR_SHORT_NAME, which the name filter and the
            // ORDER BY below use. The left join adds pv_comp_code and keeps dealers that have no
            // t_mdm_org_dlr row.
            sb.Append(@"select r.*, d.pv_comp_code
                          from (select t.BIG_AREA_ID,
                                       t.BIG_AREA_NAME,
                                       t.SMALL_AREA_ID,
                                       t.SMALL_AREA_NAME,
                                       t.DLR_CODE,
                                       t.DLR_ID,
                                       t.DLR_NAME as DLR_SHORT_NAME,
                                       t.DLR_FULL_NAME,
                                       t.MANAGER_NAME,
                                       t.MANAGER_TEL,
                                       t.LINK_ADDR,
                                       t.CAR_BRAND_CODE,
                                       t.ORDER_NO,
                                       t.COMPANY_ID,
                                       t.TREE_TYPE,
                                       t.ORG_TYPE,
                                       t.PROVINCE_ID,
                                       T.DLR_RELEATION,
                                       t.IS_ENABLE
                                  from v_cyvatra_dlr_org_info t) r
                          left join t_mdm_org_dlr d
                            on r.DLR_ID = d.DLR_ID
                         where 1 = 1");

            #region 传入参数
            // Each filter below applies only when its key is present and not empty. Every bound
            // value gets its own Parameter, named as written after the colon in the SQL.
            List<Parameter> lstPara = new List<Parameter>();
            Parameter para;
            if (idic.Keys.Contains("TREE_TYPE") && idic["TREE_TYPE"] != "")
            {
                sb.Append(" and r.TREE_TYPE=:TREE_TYPE");
                para = new Parameter();
                para.parameterName = "TREE_TYPE";
                para.parameterValue = idic["TREE_TYPE"];
                lstPara.Add(para);
            }
            if (idic.Keys.Contains("COMPANY_ID") && idic["COMPANY_ID"] != "")
            {
                sb.Append(" and r.COMPANY_ID=:COMPANY_ID");
                para = new Parameter();
                para.parameterName = "COMPANY_ID";
                para.parameterValue = idic["COMPANY_ID"];
                lstPara.Add(para);
            }
            if (idic.Keys.Contains("CAR_BRAND_CODE") && idic["CAR_BRAND_CODE"] != "")
            {
                sb.Append(" and r.CAR_BRAND_CODE=:CAR_BRAND_CODE");
                para = new Parameter();
                para.parameterName = "CAR_BRAND_CODE";
                para.parameterValue = idic["CAR_BRAND_CODE"];
                lstPara.Add(para);
            }

            if (idic.Keys.Contains("PROVINCE_ID") && idic["PROVINCE_ID"] != "")
            {
                sb.Append(" and r.PROVINCE_ID=:PROVINCE_ID");
                para = new Parameter();
                para.parameterName = "PROVINCE_ID";
                para.parameterValue = idic["PROVINCE_ID"];
                lstPara.Add(para);
            }
            // BrandCode and CAR_BRAND_CODE filter the same column. When both are given they are
            // ANDed, so two different values return no rows.
            if (idic.Keys.Contains("BrandCode") && idic["BrandCode"] != "")
            {
                sb.Append(" and r.CAR_BRAND_CODE =:BRANDCODE");
                para = new Parameter();
                para.parameterName = "BRANDCODE";
                para.parameterValue = idic["BrandCode"];
                lstPara.Add(para);
            }
            // The dealer dialog's filters: name and code match in part; ProvinceID (province codes)
            // and BigAreaID come as quoted comma lists, "'A','B'".
            if (idic.Keys.Contains("DLRName") && idic["DLRName"] != "")
            {
                sb.Append(" and r.DLR_SHORT_NAME like :DLRNAME");
                para = new Parameter();
                para.parameterName = "DLRNAME";
                // Wrapping in % gives a contains match; a % or _ in the input still acts as a LIKE
                // wildcard.
                para.parameterValue = "%" + idic["DLRName"] + "%";
                lstPara.Add(para);
            }
            if (idic.Keys.Contains("DLRCODE") && idic["DLRCODE"] != "")
            {
                sb.Append(" and r.DLR_CODE like :DLRCODE");
                para = new Parameter();
                para.parameterName = "DLRCODE";
                para.parameterValue = "%" + idic["DLRCODE"] + "%";
                lstPara.Add(para);
            }
            if (idic.Keys.Contains("ProvinceID") && idic["ProvinceID"] != "")
            {
                sb.Append(" and r.PROVINCE_ID in (select p.province_id from t_mdm_org_province p where p.province_code in (select a.column_value from table(STR2VARLIST(:PROVINCEID)) a))");
                para = new Parameter();
                para.parameterName = "PROVINCEID";
                // Quotes are removed, so "'A','B'" is bound as A,B. Those codes are matched on
                // province_code and then mapped to province_id.
                para.parameterValue = idic["ProvinceID"].Replace("'", "");
                lstPara.Add(para);
            }
            if (idic.Keys.Contains("BigAreaID") && idic["BigAreaID"] != "")
            {
                sb.Append(" and r.BIG_AREA_ID in (select a.column_value from table(STR2VARLIST(:BIGAREAID)) a)");
                para = new Parameter();
                para.parameterName = "BIGAREAID";
                // Same quote removal as for provinces, but the values are compared with
                // BIG_AREA_ID directly.
                para.parameterValue = idic["BigAreaID"].Replace("'", "");
                lstPara.Add(para);
            }

            if (idic.Keys.Contains("ORG_TYPE") && idic["ORG_TYPE"] != "")
            {
                // Each list item becomes its own parameter with spaces and quotes trimmed. For
                // example, "1, '3'" binds ORG_TYPE0=1 and ORG_TYPE1=3 and appends in (
                // :ORG_TYPE0,:ORG_TYPE1).
                string[] orgTypes = idic["ORG_TYPE"].Split(',');
                List<string> orgTypeNames = new List<string>();
                for (int i = 0; i < orgTypes.Length; i++)
                {
                    para = new Parameter();
                    para.parameterName = "ORG_TYPE" + i.ToString();
                    para.parameterValue = orgTypes[i].Trim().Trim('\'');
                    lstPara.Add(para);
                    orgTypeNames.Add(":ORG_TYPE" + i.ToString());
                }
                sb.Append(" and r.ORG_TYPE in ( " + string.Join(",", orgTypeNames.ToArray()) + ")");
            }

            if (idic.Keys.Contains("IS_ENABLE") && idic["IS_ENABLE"] != "")
            {
                // "0" returns both disabled and enabled dealers; any other non-empty value returns
                // enabled ones only.
                if (idic["IS_ENABLE"].Equals("0"))
                    sb.Append(" and r.IS_ENABLE in('0','1')");
                else
                    sb.Append(" and r.IS_ENABLE in('1')");
            }

            if (idic.Keys.Contains("DLR_RELEATION") && idic["DLR_RELEATION"] != "")
            {
                // "4000" is matched against the joined pv_comp_code instead of DLR_RELEATION. Only
                // that fixed literal reaches the SQL on this branch; other values are compared
                // with r.DLR_RELEATION, with quotes doubled.
                if (idic["DLR_RELEATION"].Equals("4000"))
                {
                    sb.Append(" and d.pv_comp_code='" + idic["DLR_RELEATION"] + "'");
                }
                else
                {
                    sb.Append(" and r.DLR_RELEATION='" + idic["DLR_RELEATION"].Replace("'", "''") + "'");
                }
            }
            #endregion

            // Sorted by big area, then small area, then dealer short name.
            sb.Append(" order by r.BIG_AREA_ID,r.SMALL_AREA_ID,r.DLR_SHORT_NAME");
            DataTable dtTemp = DBVairable.QueryDataByVairable(sb.ToString(), lstPara, null, null);

            return dtTemp;
        }
    }
}
