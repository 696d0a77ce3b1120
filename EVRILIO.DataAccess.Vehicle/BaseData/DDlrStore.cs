/*
 * Reads and maintains dealer vehicle warehouses ("houses"), their storage areas and storage
 * places, and also the per-dealer, per-brand switch rows with their operation log. Queries are
 * built in one of two ways. Some use SqlQueryParser, which appends keyed filter fragments and
 * OR-grouped ID lists. Others load SQL text from configuration under SQLPATH through DBHelper. The
 * house, area and place writes take the caller's DbTransaction, validate required keys and run a
 * duplicate-name check through the private Check* helpers. They then insert, or update under an
 * UPDATE_CONTROL_ID token that each write replaces with SYS_GUID. Enable-state changes on a house
 * or area cascade to its children through AUTO_RECOVER_TAG, so a later re-enable restores only the
 * rows that the cascade disabled.
 */
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Text;

using EVRILIO.Tools;
using EVRILIO.DataAccess.Vehicle.Car;

namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    /// <summary>
    /// 专营店仓库基础数据分表
    /// </summary>
    public class DDlrStore
    {
        /// <summary>
        /// Prefix for configured SQL keys. Each call appends a relative name to it, for example
        /// "查询专营店仓库" for the default-address lookup.
        /// </summary>
        private readonly string SQLPATH = "CYVATRA/整车管理/基础数据/专营店仓库/";
        /// <summary>
        /// 查询专营店仓库搬入地信息-查询专营店仓库的大区分布信息
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter"></param>
        /// <returns><term>
        ///  CAR_BRAND_CODE  : 品牌编码
        /// <br/>CAR_BRAND_CN	        品牌中文
        /// <br/>CAR_BRAND_SUBCODE	当地品牌代码
        /// <br/>CAR_BRAND_SUBCN	当地品牌中文
        /// <br/></term></returns>
        public DataTable QueryDlrBigArea(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // Both arguments are checked before any query runs. A null transaction or a null
            // dictionary each raises DataAccessException with its own message, and nothing is read
            // from the database in that case.
            if (tran == null) throw new DataAccessException("数据库事务不能为空");
            if (dicParameter == null) throw new DataAccessException("参数dicParameter不能为空");

            // The SQL text comes from configuration under SQLPATH, so the output columns depend on
            // that entry and not on this method.
            return DBHelper.QueryDataFromConfig(string.Format("{0}{1}", SQLPATH, "查询专营店仓库搬入地信息/查询专营店仓库的大区分布信息"), dicParameter, tran);
        }

        /// <summary>
        /// 查询专营店仓库搬入地信息-根据大区ID查询专营店仓库搬入地信息
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter">"AREA_ID"       : 大区ID</param>
        /// <returns><term>
        ///  AREA_ID	大区ID
        /// <br/>CAR_STOCK_HOUSE_ID	:整车仓库ID
        /// <br/>CAR_HOUSE_CODE	:专营店仓库编码
        /// <br/>CAR_HOUSE_NAME	:专营店仓库名称
        /// <br/>CAR_HOUSE_ADDR	:仓库地址描述
        /// <br/>CAR_HOUSE_TEL	:仓库电话
        /// <br/>CAR_HOUSE_FAX	:仓库传真
        /// <br/>CAR_HOUSE_MANAGER	:仓库管理者
        /// <br/>ANSWER_CODE	:ANSWER仓库编码
        /// <br/>COMPANY_CODE	:二级网店编码或者协议单位编码
        /// <br/>CAR_HOUSE_TYPE	:仓库类型  201601 本店仓库；（二网的仓库也是他自己的“本店仓库”）2 协议单位仓库（包括调拨网点仓库）；3 主机厂仓库；
        /// <br/>REMARK	:备注
        /// <br/>CAR_STORE_USE	:仓库用途
        /// <br/>CAR_STORE_CLASS	:仓库类别
        /// <br/>DLR_ID	:专营店ID
        /// <br/>IS_DEFAULT_ADDR	:是否默认搬入地
        /// <br/>IS_ENABLE	:是否可用
        /// <br/>IS_ENABLE_NAME	:是否可用
        /// <br/>UPDATE_CONTROL_ID	:并发控制字段
        /// <br/></term></returns>
        public DataTable QueryDlrStockHouseByArea(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // Same null guards as QueryDlrBigArea. The transaction is handed to DBHelper together
            // with the configured SQL key, so the caller must keep it open until this returns.
            if (tran == null) throw new DataAccessException("数据库事务不能为空");
            if (dicParameter == null) throw new DataAccessException("参数dicParameter不能为空");
            // The flag is required. Only the value "0" adds the #HOUSE_IS_ENABLE# = "1" filter,
            // and any other non-empty value returns disabled houses too.
            if (!dicParameter.ContainsKey("#IS_CONTAIN_ADDR_ENABLE#") || string.IsNullOrEmpty(dicParameter["#IS_CONTAIN_ADDR_ENABLE#"]))
            {
                // A missing key and an empty value are rejected alike. Beyond being non-empty, the
                // value is not checked, so only the comparison with "0" below gives it any effect.
                throw new DataAccessException("参数#IS_CONTAIN_ADDR_ENABLE#不能为空");
            }

            //是否包含禁用的搬入地
            if (dicParameter["#IS_CONTAIN_ADDR_ENABLE#"].Equals("0")) dicParameter.Add("#HOUSE_IS_ENABLE#", "1");

            // The added #HOUSE_IS_ENABLE# entry stays in the caller's own dictionary after this
            // returns. Reusing that dictionary for a second call with the flag "0" makes Add throw
            // on the duplicate key.
            return DBHelper.QueryDataFromConfig(string.Format("{0}{1}", SQLPATH, "查询专营店仓库搬入地信息/根据大区ID查询专营店仓库搬入地信息"), dicParameter, tran);
        }


        /// <summary>
        ///  查询专营店仓库搬入地信息
        /// </summary>
        /// <param name="dicParam">"CAR_STOCK_HOUSE_ID": 整车仓库ID  列表
        /// <br/></param>
        /// <returns><term>
        /// CAR_STOCK_HOUSE_ID	:整车仓库ID
        /// <br/>CAR_HOUSE_CODE	:专营店仓库编码
        /// <br/>CAR_HOUSE_NAME	:专营店仓库名称
        /// <br/>CAR_HOUSE_ADDR	:仓库地址描述
        /// <br/>CAR_HOUSE_TEL	:仓库电话
        /// <br/>CAR_HOUSE_FAX	:仓库传真
        /// <br/>CAR_HOUSE_MANAGER	:仓库管理者
        /// <br/>ANSWER_CODE	:ANSWER仓库编码
        /// <br/>COMPANY_CODE	:二级网店编码或者协议单位编码
        /// <br/>CAR_HOUSE_TYPE	:仓库类型  201601 本店仓库；（二网的仓库也是他自己的“本店仓库”）2 协议单位仓库（包括调拨网点仓库）；3 主机厂仓库；
        /// <br/>REMARK	:备注
        /// <br/>CAR_STORE_USE	:仓库用途
        /// <br/>CAR_STORE_CLASS	:仓库类别
        /// <br/>DLR_ID	:专营店ID
        /// <br/>IS_DEFAULT_ADDR	:是否默认搬入地
        /// <br/>IS_ENABLE	:是否可用
        /// <br/>IS_ENABLE_NAME	:是否可用
        /// <br/>UPDATE_CONTROL_ID	:并发控制字段
        /// <br/></term></returns>
        public DataTable QueryDlrStockHouseInfo(IDictionary<string, string> dicParam)
        {

            // The statement is built in pieces. The fixed SELECT ends in WHERE 1=1 so that every
            // later fragment can start with AND whether or not an earlier filter was added, and
            // the ORDER BY is appended last.
            SqlQueryParser ddb = new SqlQueryParser();
            // DLR_ANSWER_CODE comes through a LEFT JOIN on the dealer table, so a house whose
            // DLR_ID has no dealer row is still listed with that column null. IS_ENABLE_NAME shows
            // the enabled label only for '1', and every other stored value, null included, gets
            // the disabled label.
            ddb.Sql(@"SELECT 	 
                                        A.CAR_STOCK_HOUSE_ID,	/*整车仓库ID*/
                        	              A.CAR_HOUSE_CODE,	/*车辆仓库编码*/
                        	              A.CAR_HOUSE_NAME,	/*车辆仓库名称*/
                        	              A.CAR_HOUSE_ADDR,	/*仓库地址描述*/
                        	              A.CAR_HOUSE_TEL,	/*仓库电话*/
                        	              A.CAR_HOUSE_FAX,	/*仓库传真*/
                        	              A.CAR_HOUSE_MANAGER,	/*仓库管理者*/
                        	              A.ANSWER_CODE,	/*ANSWER仓库编码*/
                        	              A.COMPANY_CODE,	/*二级网店编码或者协议单位编码*/
                        	              A.CAR_HOUSE_TYPE,	/*仓库类型  201601 本店仓库；（二网的仓库也是他自己的“本店仓库”）2 协议单位仓库（包括调拨网点仓库）；3 主机厂仓库；*/
                        	              A.REMARK,	/*备注*/
                        	              A.CAR_STORE_USE,	/*仓库用途*/
                        	              A.CAR_STORE_CLASS,	/*仓库类别*/
                        	              A.DLR_ID,	/*专营店ID*/
                        	              A.IS_DEFAULT_ADDR,	/*是否默认搬入地*/
                        	              A.IS_ENABLE,	/*是否可用*/
                        	              DECODE( A.IS_ENABLE, '1', '启用', '停用') IS_ENABLE_NAME,	/*是否可用*/
                        	              A.UPDATE_CONTROL_ID,	/*并发控制字段*/
                                          A.CITY_ID,  /*城市ID*/
                                          D.DLR_ANSWER_CODE
                                          FROM T_VE_DB_CAR_STOCK_HOUSE A 
                                          LEFT JOIN T_MDM_ORG_DLR D ON A.Dlr_Id=D.DLR_ID
                                          WHERE 1=1 
                        ");
            // Each keyed call ties its fragment to the dictionary entry named in the first
            // argument, and the @ placeholder in the fragment carries that same name. All the
            // fragments are AND-joined, so every supplied key narrows the result further.
            ddb.Sql("CAR_STOCK_HOUSE_ID", @"                AND A.CAR_STOCK_HOUSE_ID=@CAR_STOCK_HOUSE_ID");
            // ANSWER_CODE and CAR_HOUSE_NAME are exact matches with no LIKE, so a partial name or
            // code returns no rows here.
            ddb.Sql("ANSWER_CODE", @"                   AND A.ANSWER_CODE=@ANSWER_CODE");
            ddb.Sql("CAR_HOUSE_NAME", @"                AND A.CAR_HOUSE_NAME=@CAR_HOUSE_NAME");
            // Without IS_ENABLE, enabled and disabled houses both come back. Pass "1" to see only
            // enabled ones.
            ddb.Sql("IS_ENABLE", @"                AND A.IS_ENABLE=@IS_ENABLE");
            // IS_DEFAULT_ADDR is also an exact match. With "1" and a dealer filter, the result
            // holds that dealer's flagged default house or houses.
            ddb.Sql("IS_DEFAULT_ADDR", @"                AND A.IS_DEFAULT_ADDR=@IS_DEFAULT_ADDR");
            // A non-empty DLR_ID_LIST takes precedence, and the single DLR_ID filter is then not
            // applied at all. The list is turned into OR-joined groups, with 600 passed as the
            // group size, instead of one IN list.
            if (dicParam.ContainsKey("DLR_ID_LIST") && !string.IsNullOrEmpty(dicParam["DLR_ID_LIST"]))
            {
                #region 无sql in 语句 600条限制
                // The raw list text is handed to StringHelper unchanged, together with the
                // qualified column A.DLR_ID and the group size 600. The fragment it returns is
                // appended as-is, so the accepted separator format is whatever StringHelper
                // parses.
                ddb.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"],
                    "A.DLR_ID", 600));
                #endregion
            }
            else
            {
                // Reached only when DLR_ID_LIST is absent or empty. A single DLR_ID then narrows
                // the result, and with neither key the houses of every dealer are returned,
                // subject to the other filters.
                ddb.Sql("DLR_ID", @"                AND A.DLR_ID = @DLR_ID");
            }

            // Any non-empty PUR_USE value adds the filter. The value itself is never read.
            if (dicParam.ContainsKey("PUR_USE") && !string.IsNullOrEmpty(dicParam["PUR_USE"]))
            {
                // This restricts the list to houses that already carry an ANSWER code, the same
                // condition that QueryDlrStockHouseAndAnswerCode always applies.
                ddb.Sql(@"                AND A.ANSWER_CODE IS NOT NULL ");
            }




            // Default delivery addresses come first. NVL ranks a null IS_DEFAULT_ADDR the same as
            // '0'.
            ddb.Sql(@"      ORDER BY NVL(A.IS_DEFAULT_ADDR, 0) DESC 
                        ");
            // Rows with the same IS_DEFAULT_ADDR value have no further sort key, so their relative
            // order is not fixed between calls.
            return ddb.Query(dicParam);
        }

        /// <summary>
        /// 查询有ANSWER仓库编码的专营店仓库搬入地信息
        /// </summary>
        /// <param name="dicParam">"DLR_ID_LIST"		:专营店(多)</param>
        /// <returns></returns>
        public DataTable QueryDlrStockHouseAndAnswerCode(IDictionary<string, string> dicParam)
        {

            SqlQueryParser ddb = new SqlQueryParser();
            // The INNER JOIN to the dealer organisation view supplies brand, area, province, city
            // and short-name columns for each house. If a dealer appears in several view rows,
            // each of its houses is repeated once per matching row.
            ddb.Sql(@"SELECT          
                                     B.AREA_ID,
                                      B.CAR_BRAND_CODE,
                                      B.CAR_BRAND_CN, /*品牌*/
                                       B.AREA_NAME,/*地区*/
                                      B.BIG_AREA_NAME, /*大区*/
                                       B.SMALL_AREA_ID,
                                       B.SMALL_AREA_NAME,/*小区*/
                                       B.PROVINCE_NAME, /* 省份*/
                                       B.CITY_NAME, /*城市*/
                                       B.DLR_SHORT_NAME, /* 专营店简称*/
                                        A.CAR_STOCK_HOUSE_ID,  /*整车仓库ID*/
                                        A.CAR_HOUSE_CODE,  /*车辆仓库编码*/
                                        A.CAR_HOUSE_NAME,  /*车辆仓库名称*/
                                        A.CAR_HOUSE_ADDR,  /*仓库地址描述*/
                                        A.CAR_HOUSE_TEL,  /*仓库电话*/
                                        A.CAR_HOUSE_FAX,  /*仓库传真*/
                                        A.CAR_HOUSE_MANAGER,  /*仓库管理者*/
                                        A.ANSWER_CODE,  /*ANSWER仓库编码*/
                                        A.COMPANY_CODE,  /*二级网店编码或者协议单位编码*/
                                        A.CAR_HOUSE_TYPE,  /*仓库类型  201601 本店仓库；（二网的仓库也是他自己的“本店仓库”）2 协议单位仓库（包括调拨网点仓库）；3 主机厂仓库；*/
                                        A.REMARK,  /*备注*/
                                        A.CAR_STORE_USE,  /*仓库用途*/
                                        A.CAR_STORE_CLASS,  /*仓库类别*/
                                        A.DLR_ID,  /*专营店ID*/
                                        A.IS_DEFAULT_ADDR,  /*是否默认搬入地状态*/
                                        DECODE( A.IS_DEFAULT_ADDR, '1', '是', '否') IS_DEFAULT_ADDR_NAME,  /*是否默认搬入地*/
                                        A.IS_ENABLE,  /*是否可用*/
                                        DECODE( A.IS_ENABLE, '1', '启用', '停用') IS_ENABLE_NAME,  /*是否可用*/
                                        A.UPDATE_CONTROL_ID,  /*并发控制字段*/
                                        A.CITY_ID  /*城市ID*/
                                  FROM  T_VE_DB_CAR_STOCK_HOUSE A INNER JOIN V_CYVATRA_DLR_ORG_VE B ON A.DLR_ID=B.DLR_ID   /*整车仓库*/
                                  WHERE 1=1
                        ");
            // HOSTDLR excludes one dealer from the result.
            ddb.Sql("HOSTDLR", @"                AND B.DLR_ID <>@HOSTDLR");
            // IS_ENABLE, DLR_ID and DLR_ID_LIST are independent keyed filters. Passing both DLR_ID
            // and DLR_ID_LIST applies both conditions together, not one instead of the other.
            ddb.Sql("IS_ENABLE", @"                AND A.IS_ENABLE=@IS_ENABLE");
            ddb.Sql("DLR_ID", @"                AND A.DLR_ID=@DLR_ID");
            // The whole DLR_ID_LIST entry goes into IN (...) through one @ placeholder.
            // QueryDlrStockHouseInfo instead expands its list into OR groups through StringHelper.
            ddb.Sql("DLR_ID_LIST", @"                AND A.DLR_ID IN (@DLR_ID_LIST)");
            // The Like overload is used for the house name. How the value is wrapped with
            // wildcards is decided inside SqlQueryParser.Like, not here.
            ddb.Like("CAR_HOUSE_NAME", @" AND A.CAR_HOUSE_NAME LIKE @CAR_HOUSE_NAME");
            // Always applied. Houses without an ANSWER code never appear, and the INNER JOIN also
            // drops houses whose dealer is not in the view.
            ddb.Sql(@"AND A.ANSWER_CODE IS NOT NULL");
            // The sort uses the view's area, big-area, small-area, province and city IDs, so
            // houses of one region come out together. Houses in the same city have no further sort
            // key.
            ddb.Sql(@"          ORDER BY B.AREA_ID,B.BIG_AREA_ID,B.SMALL_AREA_ID,B.PROVINCE_ID,B.CITY_ID     
                        ");
            return ddb.Query(dicParam);
        }

        /// <summary>
        /// 查询专营店仓库储区信息
        /// </summary>
        /// <param name="dicParam">"CAR_STOCK_HOUSE_ID": 整车仓库ID  列表
        /// <br/>         "IS_ENABLE":	是否可用</param>
        /// <returns><term>
        /// CAR_STOCK_AREA_ID	:整车储区ID
        /// <br/>CAR_STOCK_HOUSE_ID	:整车仓库ID
        /// <br/>CAR_AREA_CODE	:储区编码  储区名称
        /// <br/>CAR_HOUSE_CODE	:车辆仓库编码
        /// <br/>CAR_AREA_NAME	:储区名称
        /// <br/>REMARK	:备注
        /// <br/>IS_ENABLE	:是否可用
        /// <br/>IS_ENABLE_NAME	:是否可用
        /// <br/>UPDATE_CONTROL_ID	:并发控制字段
        /// <br/>AUTO_RECOVER_TAG	:自动恢复标识 0默认不能随仓库的启用而自动自用 1可以随仓库的启用而自动启用
        /// <br/></term></returns>
        public DataTable QueryDlrStockAreaInfo(IDictionary<string, string> dicParam)
        {

            SqlQueryParser ddb = new SqlQueryParser();
            // The area rows carry no dealer column. A caller limits the result to its own houses
            // through STOCK_HOUSE_ID_LIST, or to one area through CAR_STOCK_AREA_ID.
            ddb.Sql(@"SELECT 	 
                                        A.CAR_STOCK_AREA_ID,	/*整车储区ID*/
                        	              A.CAR_STOCK_HOUSE_ID,	/*整车仓库ID*/
                        	              A.CAR_AREA_CODE,	/*储区编码  储区名称*/
                        	              A.CAR_HOUSE_CODE,	/*车辆仓库编码*/
                        	              A.CAR_AREA_NAME,	/*储区名称*/
                        	              A.REMARK,	/*备注*/
                        	              A.IS_ENABLE,	/*是否可用*/
                        	              DECODE( A.IS_ENABLE, '1', '启用', '停用') IS_ENABLE_NAME,	/*是否可用*/
                        	              A.UPDATE_CONTROL_ID,	/*并发控制字段*/
                        	              A.AUTO_RECOVER_TAG,	/*自动恢复标识 0默认不能随仓库的启用而自动自用 1可以随仓库的启用而自动启用*/
                                        A.CAR_AREA_MANAGER  /*储区管理者*/
                                  FROM  T_VE_DB_CAR_STOCK_AREA A 	/*整车储区*/
                                  WHERE 1=1
                        ");
            // The area ID and area name are exact-match filters. Combined with IS_ENABLE, they
            // narrow within whatever house scope the list below sets.
            ddb.Sql("CAR_STOCK_AREA_ID", @"                AND A.CAR_STOCK_AREA_ID=@CAR_STOCK_AREA_ID");
            ddb.Sql("CAR_AREA_NAME", @"                AND A.CAR_AREA_NAME=@CAR_AREA_NAME");
            ddb.Sql("IS_ENABLE", @"                AND A.IS_ENABLE=@IS_ENABLE");
            // Without STOCK_HOUSE_ID_LIST, no house filter is added, and the query covers areas of
            // every house that match the other keys.
            if (dicParam.ContainsKey("STOCK_HOUSE_ID_LIST") && !string.IsNullOrEmpty(dicParam["STOCK_HOUSE_ID_LIST"]))
            {
                #region 无sql in 语句 600条限制
                // Same OR grouping as the house query, with 600 as the group size, applied here to
                // the area table's own A.CAR_STOCK_HOUSE_ID column.
                ddb.Sql(StringHelper.GetQueryConditionUseOr(dicParam["STOCK_HOUSE_ID_LIST"],
                    "A.CAR_STOCK_HOUSE_ID", 600));
                #endregion
            }

            // Areas are listed in the order they were added, not by name or code. Areas created in
            // the same instant have no defined order among themselves.
            ddb.Sql(@"          ORDER BY A.CREATED_DATE
                        ");
            return ddb.Query(dicParam);
        }

        /// <summary>
        /// 查询专营店仓库储位信息
        /// </summary>
        /// <param name="dicParam">"STOCK_AREA_ID_LIST": 整车储区ID  列表</param>
        /// <returns><term>
        /// CAR_STOCK_PLACE_ID	:整车储位ID
        /// <br/>CAR_STOCK_AREA_ID	:整车储区ID
        /// <br/>CAR_PLACE_CODE	:储位编码  储位名称
        /// <br/>CAR_AREA_CODE	:储区编码  储区名称
        /// <br/>CAR_HOUSE_CODE	:车辆仓库编码
        /// <br/>CAR_PLACE_NAME	:储位名称
        /// <br/>IS_ENABLE	:是否可用
        /// <br/>IS_ENABLE_NAME	:是否可用
        /// <br/>UPDATE_CONTROL_ID	:并发控制字段
        /// <br/>AUTO_RECOVER_TAG	:自动恢复标识 0默认不能随储区的启用而自动自用 1可以随储区的启用而自动启用
        /// <br/>CAR_STOCK_HOUSE_ID:整车仓库ID
        /// <br/>CAR_PLACE_MANAGER  /*储位管理者*/
        /// <br/></term></returns>
        public DataTable QueryDlrStockPlaceInfo(IDictionary<string, string> dicParam)
        {

            SqlQueryParser ddb = new SqlQueryParser();
            // Besides the stored columns, the SELECT derives two sort keys from CAR_PLACE_NAME.
            // to_single_byte first turns full-width digits into ASCII. orderNo is the trailing
            // digit run as a number, and groupCode is the text before it. For "A-12", orderNo is
            // 12 and groupCode is "A-". A name without trailing digits, such as "East", gets
            // orderNo 0 and groupCode 'NG', because regexp_instr returns 0 and substr with length
            // -1 is null. An all-digit name such as "15" also gets 'NG', because the prefix length
            // is 0.
            ddb.Sql(@"SELECT 	 
                                        A.CAR_STOCK_PLACE_ID,	/*整车储位ID*/
                        	              A.CAR_STOCK_AREA_ID,	/*整车储区ID*/
                        	              A.CAR_PLACE_CODE,	/*储位编码  储位名称*/
                        	              A.CAR_AREA_CODE,	/*储区编码  储区名称*/
                        	              A.CAR_HOUSE_CODE,	/*车辆仓库编码*/
                        	              A.CAR_PLACE_NAME,	/*储位名称*/
                        	              A.IS_ENABLE,	/*是否可用*/
                        	              DECODE( A.IS_ENABLE, '1', '启用', '停用') IS_ENABLE_NAME,	/*是否可用*/
                        	              A.UPDATE_CONTROL_ID,	/*并发控制字段*/
                        	              A.AUTO_RECOVER_TAG,	/*自动恢复标识 0默认不能随储区的启用而自动自用 1可以随储区的启用而自动启用*/
                                        A.CAR_STOCK_HOUSE_ID,/*整车仓库ID*/
                                        A.CAR_PLACE_MANAGER,  /*储位管理者*/
       nvl(to_number(regexp_substr(to_single_byte(a.car_place_name),'\d+$')),0) orderNo,
       nvl(substr(a.car_place_name,0, regexp_instr(to_single_byte(a.car_place_name),'\d+$') -1 ),'NG') groupCode
                                  FROM  T_VE_DB_CAR_STOCK_PLACE A 	/*整车储位*/
                                  WHERE 1=1
                        ");
            // Filtering on CAR_PLACE_NAME alone can return same-named places from different areas
            // or houses. The write methods keep names unique only within one house plus area.
            ddb.Sql("CAR_STOCK_PLACE_ID", @"                AND A.CAR_STOCK_PLACE_ID=@CAR_STOCK_PLACE_ID");
            ddb.Sql("CAR_PLACE_NAME", @"                AND A.CAR_PLACE_NAME=@CAR_PLACE_NAME");
            // Without IS_ENABLE, disabled places come back too. They carry the disabled label in
            // IS_ENABLE_NAME.
            ddb.Sql("IS_ENABLE", @"                AND A.IS_ENABLE=@IS_ENABLE");
            // Without STOCK_AREA_ID_LIST, no area filter is added. Only CAR_STOCK_PLACE_ID,
            // CAR_PLACE_NAME and IS_ENABLE then narrow the result.
            if (dicParam.ContainsKey("STOCK_AREA_ID_LIST") && !string.IsNullOrEmpty(dicParam["STOCK_AREA_ID_LIST"]))
            {
                #region 无sql in 语句 600条限制
                // The area IDs are grouped through StringHelper with 600 per group. The place
                // table's own CAR_STOCK_AREA_ID is matched, with no join to the area table, so a
                // disabled area's places are still listed.
                ddb.Sql(StringHelper.GetQueryConditionUseOr(dicParam["STOCK_AREA_ID_LIST"],
                    "A.CAR_STOCK_AREA_ID", 600));
                #endregion
            }

            // When CHECKUSED is "1", only places free of any enabled record in either car-store
            // table are kept. Records whose MOVE_STATE is SM003, SM004 or SM005 do not count as
            // occupying the place.
            if (dicParam.ContainsKey("CHECKUSED") && dicParam["CHECKUSED"] == "1")
            {
                // Each subquery compares house, area and place IDs together. A store record that
                // points at this place ID under a different area or house therefore does not count
                // as occupying it.
                ddb.Sql(@"
                                AND NOT EXISTS (SELECT 1
                                          FROM T_VE_DLR_CAR_STORE T
                                         WHERE T.IS_ENABLE = '1'
                                           AND T.CAR_STOCK_PLACE_ID = A.CAR_STOCK_PLACE_ID
                                           AND T.CAR_STOCK_AREA_ID = A.CAR_STOCK_AREA_ID
                                           AND T.CAR_STOCK_HOUSE_ID = A.CAR_STOCK_HOUSE_ID
                                           AND T.MOVE_STATE NOT IN ('SM003','SM004','SM005'))
                                   AND NOT EXISTS
                                 (SELECT 1
                                          FROM T_MDM_DLR_CAR_STORE T
                                         WHERE T.IS_ENABLE = '1'
                                           AND T.CAR_STOCK_PLACE_ID = A.CAR_STOCK_PLACE_ID
                                           AND T.CAR_STOCK_AREA_ID = A.CAR_STOCK_AREA_ID
                                           AND T.CAR_STOCK_HOUSE_ID = A.CAR_STOCK_HOUSE_ID
                                           AND T.MOVE_STATE NOT IN ('SM003','SM004','SM005'))
                                ");
            }

            // Sorts by area, then by the groupCode prefix, then numerically by orderNo. The result
            // is per-area lists such as A-1, A-2, A-10 rather than the string order A-1, A-10,
            // A-2.
            ddb.Sql(@"          order by CAR_STOCK_AREA_ID, groupCode ,orderNo
                        ");
            // The ORDER BY uses the SELECT aliases groupCode and orderNo. CAR_STOCK_AREA_ID sorts
            // by its stored value, so areas appear in ID order and not in creation order as in
            // QueryDlrStockAreaInfo.
            return ddb.Query(dicParam);
        }

        /// <summary>
        /// 新增专营店仓库
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter">
        /// <br/>CAR_HOUSE_NAME	     	:专营店仓库名称
        /// <br/>CAR_HOUSE_ADDR	     	:仓库地址描述
        /// <br/>CAR_HOUSE_TEL	         :仓库电话
        /// <br/>CAR_HOUSE_FAX	         :仓库传真
        /// <br/>CAR_HOUSE_MANAGER	     :仓库管理者
        /// <br/>ANSWER_CODE	        :ANSWER仓库编码
        /// <br/>COMPANY_CODE	         :二级网店编码或者协议单位编码
        /// <br/>CAR_HOUSE_TYPE	         :仓库类型  201601 本店仓库；（二网的仓库也是他自己的“本店仓库”）2 协议单位仓库（包括调拨网点仓库）；3 主机厂仓库；
        /// <br/>REMARK	                 :备注
        /// <br/>CAR_STORE_USE	         :仓库用途
        /// <br/>CAR_STORE_CLASS	         :仓库类别
        /// <br/>DLR_ID	                 :专营店ID
        /// <br/>IS_DEFAULT_ADDR	         :是否默认搬入地
        /// <br/>USER_ID	             :创建人
        /// <br/>IS_ENABLE              :是否可用
        /// </param>
        /// <returns></returns>
        public void AddDlrStockHouse(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            #region 参数校验
            // Validation runs in order: transaction, dictionary, then each required field. The
            // first missing or empty one throws, so the caller sees one error at a time.
            // Telephone, fax, manager, ANSWER_CODE, COMPANY_CODE, REMARK, store use, store class
            // and CITY_ID are not checked here.
            if (tran == null) throw new DataAccessException("数据库事务不能为空");
            if (dicParameter == null) throw new DataAccessException("参数dicParameter不能为空");
            // The house name feeds the duplicate lookup below, so it has to be present before that
            // lookup runs.
            if (!dicParameter.ContainsKey("CAR_HOUSE_NAME") || string.IsNullOrEmpty(dicParameter["CAR_HOUSE_NAME"]))
            {
                throw new DataAccessException("参数CAR_HOUSE_NAME不能为空");
            }
            // The address is required even though it plays no part in the duplicate lookup. It is
            // stored exactly as given.
            if (!dicParameter.ContainsKey("CAR_HOUSE_ADDR") || string.IsNullOrEmpty(dicParameter["CAR_HOUSE_ADDR"]))
            {
                throw new DataAccessException("参数CAR_HOUSE_ADDR不能为空");
            }
            // Only the presence of the type is checked. Any non-empty value is stored as given in
            // CAR_HOUSE_TYPE.
            if (!dicParameter.ContainsKey("CAR_HOUSE_TYPE") || string.IsNullOrEmpty(dicParameter["CAR_HOUSE_TYPE"]))
            {
                throw new DataAccessException("参数CAR_HOUSE_TYPE不能为空");
            }
            // DLR_ID confines the duplicate lookup to one dealer, so two dealers may each own a
            // house with the same name.
            if (!dicParameter.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParameter["DLR_ID"]))
            {
                throw new DataAccessException("参数DLR_ID不能为空");
            }
            // USER_ID is written into both CREATOR and MODIFIER by the insert, with SYSDATE for
            // both timestamps.
            if (!dicParameter.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParameter["USER_ID"]))
            {
                throw new DataAccessException("参数USER_ID不能为空");
            }
            // Only the presence of IS_ENABLE is checked. The stored value is whatever the caller
            // sends.
            if (!dicParameter.ContainsKey("IS_ENABLE") || string.IsNullOrEmpty(dicParameter["IS_ENABLE"]))
            {
                throw new DataAccessException("参数IS_ENABLE不能为空");
            }
            #endregion
            //判断参数校验
            //是否存在的专营店仓库名称验证
            var dicCheck = dicParameter.DicConstruct();
            dicCheck.Add("CAR_HOUSE_NAME", dicParameter["CAR_HOUSE_NAME"]);
            dicCheck.Add("DLR_ID", dicParameter["DLR_ID"]);
            SqlQueryParser ddb = new SqlQueryParser();
            // Full house rows are selected, but afterwards the code only tests whether any row
            // came back.
            ddb.Sql(@"SELECT 	 
                    A.CAR_STOCK_HOUSE_ID,	/*整车仓库ID*/
	                  A.CAR_HOUSE_CODE,	/*车辆仓库编码*/
	                  A.CAR_HOUSE_NAME,	/*车辆仓库名称*/
	                  A.CAR_HOUSE_ADDR,	/*仓库地址描述*/
	                  A.CAR_HOUSE_TEL,	/*仓库电话*/
	                  A.CAR_HOUSE_FAX,	/*仓库传真*/
	                  A.CAR_HOUSE_MANAGER,	/*仓库管理者*/
	                  A.ANSWER_CODE,	/*ANSWER仓库编码*/
	                  A.COMPANY_CODE,	/*二级网店编码或者协议单位编码*/
	                  A.CAR_HOUSE_TYPE,	/*仓库类型  201601 本店仓库；（二网的仓库也是他自己的“本店仓库”）2 协议单位仓库（包括调拨网点仓库）；3 主机厂仓库；*/
	                  A.REMARK,	/*备注*/
	                  A.CAR_STORE_USE,	/*仓库用途*/
	                  A.CAR_STORE_CLASS,	/*仓库类别*/
	                  A.DLR_ID,	/*专营店ID*/
	                  A.IS_DEFAULT_ADDR,	/*是否默认搬入地*/
	                  A.IS_ENABLE,	/*是否可用*/
	                  DECODE( A.IS_ENABLE, '1', '启用', '停用') IS_ENABLE_NAME,	/*是否可用*/
	                  A.UPDATE_CONTROL_ID	/*并发控制字段*/
              FROM  T_VE_DB_CAR_STOCK_HOUSE A 	/*整车仓库*/
              WHERE 1=1");
            if (dicParameter.ContainsKey("IS_ENABLE") && !string.IsNullOrEmpty(dicParameter["IS_ENABLE"]))
            {
                ddb.Sql("IS_ENABLE"
                    , @"   AND A.IS_ENABLE=@IS_ENABLE /*是否可用*/");
            }
            if (dicParameter.ContainsKey("CAR_HOUSE_NAME") && !string.IsNullOrEmpty(dicParameter["CAR_HOUSE_NAME"]))
            {

                ddb.Sql("CAR_HOUSE_NAME"
                    , @"   AND A.CAR_HOUSE_NAME=@CAR_HOUSE_NAME");
            }
            // CAR_STOCK_HOUSE_ID is not required for an insert. If a caller does pass one, the
            // lookup then looks only at that single house.
            if (dicParameter.ContainsKey("CAR_STOCK_HOUSE_ID") && !string.IsNullOrEmpty(dicParameter["CAR_STOCK_HOUSE_ID"]))
            {
                ddb.Sql("CAR_STOCK_HOUSE_ID",
                    @"   AND A.CAR_STOCK_HOUSE_ID=@CAR_STOCK_HOUSE_ID");
            }
            // The keyed DLR_ID fragment keeps the lookup inside the given dealer's houses.
            ddb.Sql("DLR_ID",
                @"   AND A.DLR_ID=@DLR_ID");
            // The lookup reads dicParameter itself before CAR_HOUSE_CODE and IS_DEFAULT_ADDR are
            // added below, so those two keys play no part in it.
            DataTable dt = ddb.Query(dicParameter);
            // Any returned row rejects the insert. The lookup filters on the given DLR_ID,
            // IS_ENABLE, CAR_HOUSE_NAME and, when present, CAR_STOCK_HOUSE_ID, so a same-named
            // house in the other enable state does not block it.
            if (!(dt == null || dt.Rows == null || dt.Rows.Count == 0 || dt.Rows[0] == null))
            {
                // Raised before any write, so this call leaves nothing in the transaction that
                // needs undoing.
                throw new DataAccessException("该仓库已存在");
            }
            // Add throws if the caller already put CAR_HOUSE_CODE or IS_DEFAULT_ADDR in the
            // dictionary. The code is always a new GUID, and a new house never starts as the
            // default address.
            dicParameter.Add("CAR_HOUSE_CODE", StringHelper.GetGUID());
            // The INSERT below generates both CAR_STOCK_HOUSE_ID and UPDATE_CONTROL_ID with
            // SYS_GUID and stamps both dates with SYSDATE. The new ID is not handed back to the
            // caller, who has to read it back by name and dealer if it is needed.
            dicParameter.Add("IS_DEFAULT_ADDR", "0");
            //新增专营店仓库
            int newid = SqlQueryParser.Update(@"INSERT INTO  T_VE_DB_CAR_STOCK_HOUSE A 	/*整车仓库*/
                        (
                        	 A.CAR_STOCK_HOUSE_ID,
                        	 A.CAR_HOUSE_CODE,
                        	 A.CAR_HOUSE_NAME,
                        	 A.CAR_HOUSE_ADDR,
                        	 A.CAR_HOUSE_TEL,
                        	 A.CAR_HOUSE_FAX,
                        	 A.CAR_HOUSE_MANAGER,
                        	 A.ANSWER_CODE,
                        	 A.COMPANY_CODE,
                        	 A.CAR_HOUSE_TYPE,
                        	 A.REMARK,
                        	 A.CAR_STORE_USE,
                        	 A.CAR_STORE_CLASS,
                        	 A.DLR_ID,
                        	 A.IS_DEFAULT_ADDR,
                        	 A.CREATOR,
                        	 A.CREATED_DATE,
                        	 A.MODIFIER,
                        	 A.LAST_UPDATED_DATE,
                        	 A.IS_ENABLE,
                        	 A.UPDATE_CONTROL_ID,
                           A.CITY_ID
                        )
                        VALUES
                        (
                        	SYS_GUID(),	/*CAR_STOCK_HOUSE_ID:整车仓库ID*/
                        	@CAR_HOUSE_CODE,	/*CAR_HOUSE_CODE:车辆仓库编码*/
                        	@CAR_HOUSE_NAME,	/*CAR_HOUSE_NAME:车辆仓库名称*/
                        	@CAR_HOUSE_ADDR,	/*CAR_HOUSE_ADDR:仓库地址描述*/
                        	@CAR_HOUSE_TEL,	/*CAR_HOUSE_TEL:仓库电话*/
                        	@CAR_HOUSE_FAX,	/*CAR_HOUSE_FAX:仓库传真*/
                        	@CAR_HOUSE_MANAGER,	/*CAR_HOUSE_MANAGER:仓库管理者*/
                        	@ANSWER_CODE,	/*ANSWER_CODE:ANSWER仓库编码*/
                        	@COMPANY_CODE,	/*COMPANY_CODE:二级网店编码或者协议单位编码*/
                        	@CAR_HOUSE_TYPE,	/*CAR_HOUSE_TYPE:仓库类型  201601 本店仓库；（二网的仓库也是他自己的“本店仓库”）2 协议单位仓库（包括调拨网点仓库）；3 主机厂仓库；*/
                        	@REMARK,	/*REMARK:备注*/
                        	@CAR_STORE_USE,	/*CAR_STORE_USE:仓库用途*/
                        	@CAR_STORE_CLASS,	/*CAR_STORE_CLASS:仓库类别*/
                        	@DLR_ID,	/*DLR_ID:专营店ID*/
                        	@IS_DEFAULT_ADDR,	/*IS_DEFAULT_ADDR:是否默认搬入地*/
                        	@USER_ID,	/*CREATOR:创建人*/
                        	SYSDATE,	/*CREATED_DATE:创建时间*/
                        	@USER_ID,	/*MODIFIER:最后更新人员*/
                        	SYSDATE,	/*LAST_UPDATED_DATE:最后更新时间*/
                        	@IS_ENABLE,	/*IS_ENABLE:是否可用*/
                        	SYS_GUID(),	/*UPDATE_CONTROL_ID:并发控制字段*/
                          @CITY_ID /*城市ID*/
                        )", dicParameter, tran, "CAR_HOUSE_CODE", "CAR_HOUSE_NAME", "CAR_HOUSE_ADDR", "CAR_HOUSE_TEL", "CAR_HOUSE_FAX",
                "CAR_HOUSE_MANAGER", "ANSWER_CODE", "COMPANY_CODE", "CAR_HOUSE_TYPE", "REMARK",
                "CAR_STORE_USE", "CAR_STORE_CLASS", "DLR_ID", "IS_DEFAULT_ADDR"
                , "USER_ID", "IS_ENABLE", "CITY_ID");
            // An INSERT that does not report exactly one row is raised as a ConcurrencyException,
            // so callers handle it like a lost update.
            if (newid != 1)
            {
                // Thrown inside the caller's transaction. Whether to roll back is left to the
                // caller.
                throw new ConcurrencyException("新增专营店仓库失败");
            }

        }

        /// <summary>
        /// 根据专营店id查询专营店信息
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryDlrInfo(IDictionary<string, string> dicParam)
        {
            SqlQueryParser ddb = new SqlQueryParser();
            // Every column of the dealer table is returned. Without a DLR_ID entry the keyed
            // filter is not added, and every dealer row comes back.
            ddb.Sql(@"SELECT * FROM T_MDM_ORG_DLR D WHERE 1=1");
            ddb.Sql("DLR_ID", @"                AND D.DLR_ID = @DLR_ID");
            return ddb.Query(dicParam);
        }


        /// <summary>
        /// 更新专营店仓库
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter">
        /// <br/>CAR_STOCK_HOUSE_ID		:整车仓库ID
        /// <br/>CAR_HOUSE_CODE		    :车辆仓库编码
        /// <br/>CAR_HOUSE_NAME	     	:专营店仓库名称
        /// <br/>CAR_HOUSE_ADDR	     	:仓库地址描述
        /// <br/>CAR_HOUSE_TEL	         :仓库电话
        /// <br/>CAR_HOUSE_FAX	         :仓库传真
        /// <br/>CAR_HOUSE_MANAGER	     :仓库管理者
        /// <br/>ANSWER_CODE	        :ANSWER仓库编码
        /// <br/>COMPANY_CODE	         :二级网店编码或者协议单位编码
        /// <br/>CAR_HOUSE_TYPE	         :仓库类型  201601 本店仓库；（二网的仓库也是他自己的“本店仓库”）2 协议单位仓库（包括调拨网点仓库）；3 主机厂仓库；
        /// <br/>REMARK	                 :备注
        /// <br/>CAR_STORE_USE	         :仓库用途
        /// <br/>CAR_STORE_CLASS	         :仓库类别
        /// <br/>DLR_ID	                 :专营店ID
        /// <br/>IS_DEFAULT_ADDR	         :是否默认搬入地
        /// <br/>USER_ID	             :创建人
        /// <br/>IS_ENABLE              :是否可用
        /// <br/>PRE_IS_ENABLE              :修改前是否可用
        /// </param>
        /// <returns></returns>
        public void UpdateDlrStockHouse(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            #region 参数校验
            // UPDATE_CONTROL_ID is the token the caller read with the row. The UPDATE below
            // matches on it, so an update without a token could never succeed, and the method
            // rejects it up front.
            if (tran == null) throw new DataAccessException("数据库事务不能为空");
            if (dicParameter == null) throw new DataAccessException("参数dicParameter不能为空");
            if (!dicParameter.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParameter["UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("参数#UPDATE_CONTROL_ID#不能为空");
            }
            // CAR_STOCK_HOUSE_ID identifies the row to change. It is also what lets the rename
            // check accept a match with the house itself.
            if (!dicParameter.ContainsKey("CAR_STOCK_HOUSE_ID") || string.IsNullOrEmpty(dicParameter["CAR_STOCK_HOUSE_ID"]))
            {
                throw new DataAccessException("参数#CAR_STOCK_HOUSE_ID#不能为空");
            }
            // Name, address, type and dealer are required because the UPDATE below overwrites each
            // of these columns on every call.
            if (!dicParameter.ContainsKey("CAR_HOUSE_NAME") || string.IsNullOrEmpty(dicParameter["CAR_HOUSE_NAME"]))
            {
                throw new DataAccessException("参数#CAR_HOUSE_NAME#不能为空");
            }
            if (!dicParameter.ContainsKey("CAR_HOUSE_ADDR") || string.IsNullOrEmpty(dicParameter["CAR_HOUSE_ADDR"]))
            {
                throw new DataAccessException("参数#CAR_HOUSE_ADDR#不能为空");
            }
            if (!dicParameter.ContainsKey("CAR_HOUSE_TYPE") || string.IsNullOrEmpty(dicParameter["CAR_HOUSE_TYPE"]))
            {
                throw new DataAccessException("参数#CAR_HOUSE_TYPE#不能为空");
            }
            // A different DLR_ID moves the house to another dealer. The duplicate lookup already
            // uses the new DLR_ID, so the name must be free at the target dealer.
            if (!dicParameter.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParameter["DLR_ID"]))
            {
                throw new DataAccessException("参数#DLR_ID#不能为空");
            }
            if (!dicParameter.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParameter["USER_ID"]))
            {
                throw new DataAccessException("参数#USER_ID#不能为空");
            }
            // IS_ENABLE and PRE_IS_ENABLE together select the cascade branch after the update.
            // Only the exact strings "0" and "1" are handled there.
            if (!dicParameter.ContainsKey("IS_ENABLE") || string.IsNullOrEmpty(dicParameter["IS_ENABLE"]))
            {
                throw new DataAccessException("参数#IS_ENABLE#不能为空");
            }
            // PRE_IS_ENABLE is the state the caller read before editing. It is not compared with
            // the database, so the cascade relies on the caller's value being current.
            if (!dicParameter.ContainsKey("PRE_IS_ENABLE") || string.IsNullOrEmpty(dicParameter["PRE_IS_ENABLE"]))
            {
                throw new DataAccessException("参数#PRE_IS_ENABLE#不能为空");
            }
            #endregion
            //判断参数校验
            //是否存在的专营店仓库名称验证
            var dicCheck = dicParameter.DicConstruct();
            // Unlike AddDlrStockHouse, the lookup is given dicCheck, which is filled here with the
            // name, the dealer and the new enable state. A same-named house in the other enable
            // state therefore does not block the rename.
            dicCheck.Add("CAR_HOUSE_NAME", dicParameter["CAR_HOUSE_NAME"]);
            dicCheck.Add("DLR_ID", dicParameter["DLR_ID"]);
            dicCheck.Add("IS_ENABLE", dicParameter["IS_ENABLE"]);
            SqlQueryParser ddb = new SqlQueryParser();
            ddb.Sql(@"SELECT 	 
                    A.CAR_STOCK_HOUSE_ID,	/*整车仓库ID*/
	                  A.CAR_HOUSE_CODE,	/*车辆仓库编码*/
	                  A.CAR_HOUSE_NAME,	/*车辆仓库名称*/
	                  A.CAR_HOUSE_ADDR,	/*仓库地址描述*/
	                  A.CAR_HOUSE_TEL,	/*仓库电话*/
	                  A.CAR_HOUSE_FAX,	/*仓库传真*/
	                  A.CAR_HOUSE_MANAGER,	/*仓库管理者*/
	                  A.ANSWER_CODE,	/*ANSWER仓库编码*/
	                  A.COMPANY_CODE,	/*二级网店编码或者协议单位编码*/
	                  A.CAR_HOUSE_TYPE,	/*仓库类型  201601 本店仓库；（二网的仓库也是他自己的“本店仓库”）2 协议单位仓库（包括调拨网点仓库）；3 主机厂仓库；*/
	                  A.REMARK,	/*备注*/
	                  A.CAR_STORE_USE,	/*仓库用途*/
	                  A.CAR_STORE_CLASS,	/*仓库类别*/
	                  A.DLR_ID,	/*专营店ID*/
	                  A.IS_DEFAULT_ADDR,	/*是否默认搬入地*/
	                  A.IS_ENABLE,	/*是否可用*/
	                  DECODE( A.IS_ENABLE, '1', '启用', '停用') IS_ENABLE_NAME,	/*是否可用*/
	                  A.UPDATE_CONTROL_ID	/*并发控制字段*/
              FROM  T_VE_DB_CAR_STOCK_HOUSE A 	/*整车仓库*/
              WHERE 1=1");
            ddb.Sql("IS_ENABLE"
                , @"   AND A.IS_ENABLE=@IS_ENABLE /*是否可用*/");
            ddb.Sql("CAR_HOUSE_NAME"
                , @"   AND A.CAR_HOUSE_NAME=@CAR_HOUSE_NAME");

            ddb.Sql("DLR_ID",
                @"   AND A.DLR_ID=@DLR_ID");
            // Only the entries added to dicCheck above can turn on the keyed filters of this
            // lookup.
            DataTable dt = ddb.Query(dicCheck);
            // The rename check passes only when the single match is this same house. Two or more
            // matches, or one match with another ID, throw.
            if (!(dt == null || dt.Rows == null || dt.Rows.Count == 0 || dt.Rows[0] == null))
            {
                // Compared as strings, so the ID passed in must have the same text form that the
                // database returns.
                if (!(dt.Rows.Count == 1 && dt.Rows[0]["CAR_STOCK_HOUSE_ID"].ToString().Equals(dicParameter["CAR_STOCK_HOUSE_ID"])))
                {
                    // Thrown before the UPDATE, so the house row and its children are left
                    // untouched.
                    throw new DataAccessException("该仓库已存在");
                }
            }
            //更新专营店仓库
            int newid = SqlQueryParser.Update(@"UPDATE  T_VE_DB_CAR_STOCK_HOUSE A 	/*整车仓库*/
                        SET   A.CAR_HOUSE_NAME=@CAR_HOUSE_NAME,	/*车辆仓库名称*/
                              A.CAR_HOUSE_ADDR=@CAR_HOUSE_ADDR,	/*仓库地址描述*/
                              A.CAR_HOUSE_TEL=@CAR_HOUSE_TEL,	/*仓库电话*/
                              A.CAR_HOUSE_FAX=@CAR_HOUSE_FAX,	/*仓库传真*/
                              A.CAR_HOUSE_MANAGER=@CAR_HOUSE_MANAGER,	/*仓库管理者*/
                              A.COMPANY_CODE=@COMPANY_CODE,	/*二级网店编码或者协议单位编码*/
                              A.CAR_HOUSE_TYPE=@CAR_HOUSE_TYPE,	/*仓库类型  201601 本店仓库；（二网的仓库也是他自己的“本店仓库”）2 协议单位仓库（包括调拨网点仓库）；3 主机厂仓库；*/
                              A.DLR_ID=@DLR_ID,/*专营店ID*/
                              A.REMARK=@REMARK,	/*备注*/
                              A.MODIFIER=@USER_ID,	/*最后更新人员*/
                              A.LAST_UPDATED_DATE=SYSDATE,	/*最后更新时间*/
                              A.IS_ENABLE=@IS_ENABLE,	/*是否可用*/
                              A.UPDATE_CONTROL_ID=SYS_GUID(),	/*并发控制字段*/
                              A.CITY_ID=@CITY_ID /*城市ID*/
                        WHERE A.CAR_STOCK_HOUSE_ID=@CAR_STOCK_HOUSE_ID	/*整车仓库ID*/
                              AND A.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID", dicParameter, tran,
              "CAR_HOUSE_NAME", "CAR_HOUSE_ADDR", "CAR_HOUSE_TEL", "CAR_HOUSE_FAX",
                "CAR_HOUSE_MANAGER", "COMPANY_CODE", "CAR_HOUSE_TYPE", "DLR_ID",
                "REMARK", "USER_ID", "IS_ENABLE", "CITY_ID", "CAR_STOCK_HOUSE_ID", "UPDATE_CONTROL_ID"
              );
            // The WHERE clause also matches UPDATE_CONTROL_ID, and the statement sets a fresh
            // SYS_GUID. A stale or reused token updates zero rows and is reported as a concurrency
            // failure.
            if (newid != 1)
            {
                // Nothing has changed in the database when this is thrown, because the token
                // mismatch means the UPDATE matched no row and the cascades run only after it.
                throw new ConcurrencyException("更新专营店仓库失败");
            }

            //原状态跟修改状态一致时额外新增不执行任何关联数据修改
            //1停用可用关联的状态都是 可用
            //2禁用启用关联的状态都是 禁用
            if (dicParameter["PRE_IS_ENABLE"].Equals("1") && dicParameter["IS_ENABLE"].Equals("1")
                || dicParameter["PRE_IS_ENABLE"].Equals("0") && dicParameter["IS_ENABLE"].Equals("0"))
            {

            }
            else if (dicParameter["PRE_IS_ENABLE"].Equals("1") && dicParameter["IS_ENABLE"].Equals("0"))
            {
                //如果仓库从状态可用变为禁用 则所属的储区和储位也要变为禁用
                //要去关联数据表更新关联储区和储位的是否可用为禁用  AUTO_RECOVER_TAG 置为1
                SqlQueryParser.Update(@"UPDATE  T_VE_DB_CAR_STOCK_AREA A 	/*整车储区*/
                                        SET   A.MODIFIER=@USER_ID,	/*最后更新人员*/
                                              A.LAST_UPDATED_DATE=SYSDATE,	/*最后更新时间*/
                                              A.IS_ENABLE='0',	/*是否可用*/
                                              A.AUTO_RECOVER_TAG='1',/*自动恢复标识置为1*/
                                              A.UPDATE_CONTROL_ID=SYS_GUID()	/*并发控制字段*/
                                        WHERE A.IS_ENABLE='1'	/*必须是可用的*/
                                              AND A.CAR_STOCK_HOUSE_ID=@CAR_STOCK_HOUSE_ID	/*整车仓库ID*/", dicParameter, tran,
             "USER_ID", "CAR_STOCK_HOUSE_ID");
                // Places are disabled through their own CAR_STOCK_HOUSE_ID, not through their
                // areas. Every enabled place of the house is caught, even one whose area was
                // already disabled. Each touched area and place gets tag '1' and a new
                // UPDATE_CONTROL_ID, so a token read earlier for them is now stale. Row counts of
                // both cascade statements are not checked, and zero rows is a normal outcome.
                SqlQueryParser.Update(@"UPDATE  T_VE_DB_CAR_STOCK_PLACE A 	/*整车储位*/
                                        SET   A.MODIFIER=@USER_ID,	/*最后更新人员*/
                                              A.LAST_UPDATED_DATE=SYSDATE,	/*最后更新时间*/
                                              A.IS_ENABLE='0',	/*是否可用*/
                                              A.AUTO_RECOVER_TAG='1',/*自动恢复标识置为1*/
                                              A.UPDATE_CONTROL_ID=SYS_GUID()	/*并发控制字段*/
                                        WHERE A.IS_ENABLE='1'	/*必须是可用的*/
                                              AND A.CAR_STOCK_HOUSE_ID=@CAR_STOCK_HOUSE_ID	/*整车仓库ID*/", dicParameter, tran,
             "USER_ID", "CAR_STOCK_HOUSE_ID");
            }
            else if (dicParameter["PRE_IS_ENABLE"].Equals("0") && dicParameter["IS_ENABLE"].Equals("1"))
            {

                //如果仓库从状态禁用变为可用 则所属的储区和储位也要变为可用
                //要去关联数据表更新关联储区和储位的是否可用为可用,AUTO_RECOVER_TAG 置为0
                SqlQueryParser.Update(@"UPDATE  T_VE_DB_CAR_STOCK_AREA A 	/*整车储区*/
                                        SET   A.MODIFIER=@USER_ID,	/*最后更新人员*/
                                              A.LAST_UPDATED_DATE=SYSDATE,	/*最后更新时间*/
                                              A.IS_ENABLE='1',	/*是否可用*/
                                              A.AUTO_RECOVER_TAG='0',/*自动恢复标识置为0*/
                                              A.UPDATE_CONTROL_ID=SYS_GUID()	/*并发控制字段*/
                                        WHERE A.IS_ENABLE='0'	/*必须是可用的*/
                                              AND A.AUTO_RECOVER_TAG='1' /*自动恢复标识置为1*/
                                              AND A.CAR_STOCK_HOUSE_ID=@CAR_STOCK_HOUSE_ID	/*整车仓库ID*/", dicParameter, tran,
              "USER_ID", "CAR_STOCK_HOUSE_ID");
                // This must run after the area restore above. Its EXISTS test reads the area's
                // IS_ENABLE in the same transaction, so places in areas just restored qualify. A
                // place whose area stays disabled keeps IS_ENABLE '0' and tag '1'. For example, an
                // area disabled by hand keeps tag '0' and is not restored, and its places wait
                // until that area is enabled through UpdateDlrStockArea.
                SqlQueryParser.Update(@"UPDATE  T_VE_DB_CAR_STOCK_PLACE A 	/*整车储位*/
                                        SET   A.MODIFIER=@USER_ID,	/*最后更新人员*/
                                              A.LAST_UPDATED_DATE=SYSDATE,	/*最后更新时间*/
                                              A.IS_ENABLE='1',	/*是否可用*/
                                              A.AUTO_RECOVER_TAG='0',/*自动恢复标识置为0*/
                                              A.UPDATE_CONTROL_ID=SYS_GUID()	/*并发控制字段*/
                                        WHERE A.IS_ENABLE='0'
                                              AND A.AUTO_RECOVER_TAG='1' /*自动恢复标识置为1*/
                                              AND A.CAR_STOCK_HOUSE_ID=@CAR_STOCK_HOUSE_ID	/*整车仓库ID*/
                                              AND EXISTS (SELECT 1 FROM T_VE_DB_CAR_STOCK_AREA B
                                                           WHERE B.CAR_STOCK_AREA_ID = A.CAR_STOCK_AREA_ID
                                                             AND B.IS_ENABLE = '1')", dicParameter, tran,
              "USER_ID", "CAR_STOCK_HOUSE_ID");

            }
            else
            {
                // This is thrown after the house UPDATE has run inside tran. Committing after
                // catching it would keep the row change without the cascade.
                throw new DataAccessException("参数PRE_IS_ENABLE或者IS_ENABLE的值异常");
            }




        }

        /// <summary>
        /// 新增专营店储区
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter">
        /// <br/>CAR_STOCK_HOUSE_ID	     :整车仓库ID
        /// <br/>CAR_HOUSE_CODE           :车辆仓库编码
        /// <br/>CAR_AREA_NAME	         :储区名称
        /// <br/>REMARK	                 :备注
        /// <br/>USER_ID	             :创建人
        /// <br/>IS_ENABLE              :是否可用
        /// </param>
        /// <returns></returns>
        public void AddDlrStockArea(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            #region 参数校验
            // Same up-front validation pattern as the house insert. Each required key is checked
            // in turn, and the first missing or empty one throws.
            if (tran == null) throw new DataAccessException("数据库事务不能为空");
            if (dicParameter == null) throw new DataAccessException("参数dicParameter不能为空");
            // The house ID ties the new area to its house and also scopes the duplicate-name
            // check.
            if (!dicParameter.ContainsKey("CAR_STOCK_HOUSE_ID") || string.IsNullOrEmpty(dicParameter["CAR_STOCK_HOUSE_ID"]))
            {
                throw new DataAccessException("参数#CAR_STOCK_HOUSE_ID#不能为空");
            }
            // CAR_HOUSE_CODE is stored on the area as given. It is not compared with the code on
            // the house row.
            if (!dicParameter.ContainsKey("CAR_HOUSE_CODE") || string.IsNullOrEmpty(dicParameter["CAR_HOUSE_CODE"]))
            {
                throw new DataAccessException("参数#CAR_HOUSE_CODE#不能为空");
            }
            // The area name is the only name compared in the duplicate check.
            if (!dicParameter.ContainsKey("CAR_AREA_NAME") || string.IsNullOrEmpty(dicParameter["CAR_AREA_NAME"]))
            {
                throw new DataAccessException("参数#CAR_AREA_NAME#不能为空");
            }
            // USER_ID is written as both creator and last modifier of the new area.
            if (!dicParameter.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParameter["USER_ID"]))
            {
                throw new DataAccessException("参数#USER_ID#不能为空");
            }
            // Only the presence of IS_ENABLE is checked. This method does not read the enable
            // state of the parent house.
            if (!dicParameter.ContainsKey("IS_ENABLE") || string.IsNullOrEmpty(dicParameter["IS_ENABLE"]))
            {
                throw new DataAccessException("参数#IS_ENABLE#不能为空");
            }
            #endregion
            #region 判断参数校验
            //是否存的专营店储区名称验证
            var dicCheck = dicParameter.DicConstruct();
            // The check uses only name and house, so the same area name is allowed in different
            // houses.
            dicCheck.Add("CAR_AREA_NAME", dicParameter["CAR_AREA_NAME"]);
            dicCheck.Add("CAR_STOCK_HOUSE_ID", dicParameter["CAR_STOCK_HOUSE_ID"]);
            // The same name in any enable state blocks the insert, because the check passes no
            // IS_ENABLE.
            DataTable dt = CheckDlrStockArea(tran, dicCheck);
            if (!(dt == null || dt.Rows == null || dt.Rows.Count == 0 || dt.Rows[0] == null))
            {
                // Raised before the insert, so the transaction holds no change from this call.
                throw new DataAccessException("该仓库已存在同名储区");
            }
            #endregion
            // Add throws if the caller already supplied CAR_AREA_CODE or AUTO_RECOVER_TAG. New
            // areas start with tag '0', so they are never auto-restored until a house cascade tags
            // them.
            dicParameter.Add("CAR_AREA_CODE", StringHelper.GetGUID());
            dicParameter.Add("AUTO_RECOVER_TAG", "0");
            //新增专营店储区
            int newid = SqlQueryParser.Update(@"INSERT INTO  T_VE_DB_CAR_STOCK_AREA A 	/*整车储区*/
                        (
                        	 A.CAR_STOCK_AREA_ID,
                        	 A.CAR_STOCK_HOUSE_ID,
                        	 A.CAR_AREA_CODE,
                        	 A.CAR_HOUSE_CODE,
                        	 A.CAR_AREA_NAME,
                        	 A.REMARK,
                        	 A.CREATOR,
                        	 A.CREATED_DATE,
                        	 A.MODIFIER,
                        	 A.LAST_UPDATED_DATE,
                        	 A.IS_ENABLE,
                        	 A.UPDATE_CONTROL_ID,
                        	 A.AUTO_RECOVER_TAG,
                           A.CAR_AREA_MANAGER  
                        )
                        VALUES
                        (
                        	SYS_GUID(),	/*CAR_STOCK_AREA_ID:整车储区ID*/
                        	@CAR_STOCK_HOUSE_ID,	/*CAR_STOCK_HOUSE_ID:整车仓库ID*/
                        	@CAR_AREA_CODE,	/*CAR_AREA_CODE:储区编码  储区名称*/
                        	@CAR_HOUSE_CODE,	/*CAR_HOUSE_CODE:车辆仓库编码*/
                        	@CAR_AREA_NAME,	/*CAR_AREA_NAME:储区名称*/
                        	@REMARK,	/*REMARK:备注*/
                        	@USER_ID,	/*CREATOR:创建人*/
                        	SYSDATE,	/*CREATED_DATE:创建时间*/
                        	@USER_ID,	/*MODIFIER:最后更新人员*/
                        	SYSDATE,	/*LAST_UPDATED_DATE:最后更新时间*/
                        	@IS_ENABLE,	/*IS_ENABLE:是否可用*/
                        	SYS_GUID(),	/*UPDATE_CONTROL_ID:并发控制字段*/
                        	@AUTO_RECOVER_TAG,	/*AUTO_RECOVER_TAG:自动恢复标识 0默认不能随仓库的启用而自动自用 1可以随仓库的启用而自动启用*/
                          @CAR_AREA_MANAGER/*储区管理者*/
                        )", dicParameter, tran,
               "CAR_STOCK_HOUSE_ID", "CAR_AREA_CODE", "CAR_HOUSE_CODE", "CAR_AREA_NAME", "REMARK",
               "USER_ID", "IS_ENABLE", "AUTO_RECOVER_TAG", "CAR_AREA_MANAGER");
            // An insert count other than 1 is reported as a concurrency failure.
            if (newid != 1)
            {
                // CAR_AREA_MANAGER is bound from the dictionary but is not among the required keys
                // checked above.
                throw new ConcurrencyException("新增专营店储区失败");
            }

        }

        /// <summary>
        /// 更新专营店储区
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter">
        /// <br/>CAR_STOCK_AREA_ID		 :整车储区ID
        /// <br/>CAR_AREA_CODE		     :储区编码  储区名称
        /// <br/>CAR_HOUSE_CODE		    :车辆仓库编码
        /// <br/>CAR_AREA_NAME	     	:储区名称
        /// <br/>REMARK	                 :备注
        /// <br/>USER_ID	             :创建人
        /// <br/>IS_ENABLE              :是否可用
        /// <br/>PRE_IS_ENABLE              :修改前是否可用
        /// <br/>CAR_STOCK_HOUSE_ID	     :整车仓库ID
        /// </param>
        /// <returns></returns>
        public void UpdateDlrStockArea(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            #region 参数校验
            // An area update needs its token, its ID, the house it belongs to, the house code, the
            // name, the user and both enable states. PRE_IS_ENABLE drives the place cascade that
            // runs after the update.
            if (tran == null) throw new DataAccessException("数据库事务不能为空");
            if (dicParameter == null) throw new DataAccessException("参数dicParameter不能为空");
            if (!dicParameter.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParameter["UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("参数#UPDATE_CONTROL_ID#不能为空");
            }
            if (!dicParameter.ContainsKey("CAR_STOCK_AREA_ID") || string.IsNullOrEmpty(dicParameter["CAR_STOCK_AREA_ID"]))
            {
                throw new DataAccessException("参数#CAR_STOCK_AREA_ID#不能为空");
            }
            // CAR_STOCK_HOUSE_ID is written to the row, so passing another house moves the area.
            // The enable check below then tests that new house.
            if (!dicParameter.ContainsKey("CAR_STOCK_HOUSE_ID") || string.IsNullOrEmpty(dicParameter["CAR_STOCK_HOUSE_ID"]))
            {
                throw new DataAccessException("参数#CAR_STOCK_HOUSE_ID#不能为空");
            }
            // The house code is stored as sent. It is not cross-checked with the house row.
            if (!dicParameter.ContainsKey("CAR_HOUSE_CODE") || string.IsNullOrEmpty(dicParameter["CAR_HOUSE_CODE"]))
            {
                throw new DataAccessException("参数#CAR_HOUSE_CODE#不能为空");
            }
            if (!dicParameter.ContainsKey("CAR_AREA_NAME") || string.IsNullOrEmpty(dicParameter["CAR_AREA_NAME"]))
            {
                throw new DataAccessException("参数#CAR_AREA_NAME#不能为空");
            }
            if (!dicParameter.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParameter["USER_ID"]))
            {
                throw new DataAccessException("参数#USER_ID#不能为空");
            }
            // IS_ENABLE decides both the parent check below and which cascade branch runs
            // afterwards.
            if (!dicParameter.ContainsKey("IS_ENABLE") || string.IsNullOrEmpty(dicParameter["IS_ENABLE"]))
            {
                throw new DataAccessException("参数#IS_ENABLE#不能为空");
            }
            // As for houses, PRE_IS_ENABLE is taken from the caller and not read back from the
            // database.
            if (!dicParameter.ContainsKey("PRE_IS_ENABLE") || string.IsNullOrEmpty(dicParameter["PRE_IS_ENABLE"]))
            {
                throw new DataAccessException("参数#PRE_IS_ENABLE#不能为空");
            }
            #endregion
            #region 判断参数校验
            //是否存的专营店储区名称验证
            var dicCheck = dicParameter.DicConstruct();
            // Scoped to the name plus the house being saved, so a rename within one house and a
            // move into another house both go through the same check.
            dicCheck.Add("CAR_AREA_NAME", dicParameter["CAR_AREA_NAME"]);
            dicCheck.Add("CAR_STOCK_HOUSE_ID", dicParameter["CAR_STOCK_HOUSE_ID"]);
            DataTable dt = CheckDlrStockArea(tran, dicCheck);
            // The duplicate check is scoped to the area name within one house. A single match that
            // is this area itself is allowed, so saving without renaming works.
            if (!(dt == null || dt.Rows == null || dt.Rows.Count == 0 || dt.Rows[0] == null))
            {
                // The area ID the caller sent is compared as text with the ID of the single match.
                if (!(dt.Rows.Count == 1 && dt.Rows[0]["CAR_STOCK_AREA_ID"].ToString().Equals(dicParameter["CAR_STOCK_AREA_ID"])))
                {
                    throw new DataAccessException("该仓库已存在同名储区");
                }
            }

            //若修改是否可用为启用 则要判断坐落仓库的状态是否为禁用 
            //禁用则也不能启用 
            if (dicParameter["IS_ENABLE"].Equals("1"))
            {
                // Enabling is refused when the parent house is disabled or does not exist, since
                // both give an empty result.
                var dicCheckHouse = dicParameter.DicConstruct();
                dicCheckHouse.Add("CAR_STOCK_HOUSE_ID", dicParameter["CAR_STOCK_HOUSE_ID"]);
                dicCheckHouse.Add("IS_ENABLE", "1");
                DataTable dtHouse = CheckDlrStockHouse(tran, dicCheckHouse);
                if (dtHouse == null || dtHouse.Rows == null || dtHouse.Rows.Count == 0 || dtHouse.Rows[0] == null)
                {
                    // Thrown before the UPDATE, so nothing has changed yet.
                    throw new DataAccessException("该储区所属仓库被禁用，储区不能启用");
                }
            }
            #endregion
            //更新专营店储区
            int newid = SqlQueryParser.Update(@" UPDATE  T_VE_DB_CAR_STOCK_AREA A 	/*整车储区*/
                                    SET   
                                          A.CAR_STOCK_HOUSE_ID=@CAR_STOCK_HOUSE_ID,	/*整车仓库ID*/
                                          A.CAR_HOUSE_CODE=@CAR_HOUSE_CODE,	/*车辆仓库编码*/
                                          A.CAR_AREA_NAME=@CAR_AREA_NAME,	/*储区名称*/
                                          A.REMARK=@REMARK,	/*备注*/
                                          A.MODIFIER=@USER_ID,	/*最后更新人员*/
                                          A.LAST_UPDATED_DATE=SYSDATE,	/*最后更新时间*/
                                          A.IS_ENABLE=@IS_ENABLE,	/*是否可用*/
                                          A.AUTO_RECOVER_TAG='0',/*自动恢复标识置为0*/
                                          A.UPDATE_CONTROL_ID=SYS_GUID(),	/*并发控制字段*/
                                          A.CAR_AREA_MANAGER=@CAR_AREA_MANAGER/*储区管理者*/
                                    WHERE A.CAR_STOCK_AREA_ID=@CAR_STOCK_AREA_ID	/*整车储区ID*/
                                          AND A.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID	", dicParameter, tran,
                 "CAR_STOCK_HOUSE_ID",
                 "CAR_HOUSE_CODE",
                 "CAR_AREA_NAME",
                 "REMARK",
                 "USER_ID",
                 "IS_ENABLE", "CAR_AREA_MANAGER",
                 "CAR_STOCK_AREA_ID",
                 "UPDATE_CONTROL_ID");
            // Optimistic lock on UPDATE_CONTROL_ID. The token is replaced on every successful
            // update, so the caller must reload it before editing again.
            if (newid != 1)
            {
                // Every successful edit resets AUTO_RECOVER_TAG to '0'. An area that a house
                // cascade disabled, and that is then saved while still disabled, is no longer
                // restored when the house is re-enabled. Afterwards, the enable-state pair picks
                // the place cascade. It matches places by CAR_STOCK_AREA_ID only, and when
                // restoring it does not check the house again, because enabling already required
                // an enabled house.
                throw new ConcurrencyException("更新专营店储区失败");
            }
            //原状态跟修改状态一致时额外新增不执行任何关联数据修改
            //1停用可用关联的状态都是 可用
            //2禁用启用关联的状态都是 禁用

            if (dicParameter["PRE_IS_ENABLE"].Equals("1") && dicParameter["IS_ENABLE"].Equals("1")
                || dicParameter["PRE_IS_ENABLE"].Equals("0") && dicParameter["IS_ENABLE"].Equals("0"))
            {

            }
            else if (dicParameter["PRE_IS_ENABLE"].Equals("1") && dicParameter["IS_ENABLE"].Equals("0"))
            {
                //如果储区从状态可用变为禁用 则所属的坐落的储位也要变为禁用
                //要去关联数据表更新关联储位的是否可用为禁用  AUTO_RECOVER_TAG 置为1
                SqlQueryParser.Update(@"UPDATE  T_VE_DB_CAR_STOCK_PLACE A 	/*整车储位*/
                                        SET   A.MODIFIER=@USER_ID,	/*最后更新人员*/
                                              A.LAST_UPDATED_DATE=SYSDATE,	/*最后更新时间*/
                                              A.IS_ENABLE='0',	/*是否可用*/
                                              A.AUTO_RECOVER_TAG='1',/*自动恢复标识置为1*/
                                              A.UPDATE_CONTROL_ID=SYS_GUID()	/*并发控制字段*/
                                        WHERE A.IS_ENABLE='1'	/*必须是可用的*/
                                              AND A.CAR_STOCK_AREA_ID=@CAR_STOCK_AREA_ID	/*整车储区ID*/", dicParameter, tran,
                 "USER_ID", "CAR_STOCK_AREA_ID");

            }
            else if (dicParameter["PRE_IS_ENABLE"].Equals("0") && dicParameter["IS_ENABLE"].Equals("1"))
            {

                //如果储区从状态禁用变为可用 则所属的坐落的储位也要变为可用
                //要去关联数据表更新关联储位的是否可用为可用,AUTO_RECOVER_TAG 置为0
                SqlQueryParser.Update(@"UPDATE  T_VE_DB_CAR_STOCK_PLACE A 	/*整车储位*/
                                        SET   A.MODIFIER=@USER_ID,	/*最后更新人员*/
                                              A.LAST_UPDATED_DATE=SYSDATE,	/*最后更新时间*/
                                              A.IS_ENABLE='1',	/*是否可用*/
                                              A.AUTO_RECOVER_TAG='0',/*自动恢复标识置为0*/
                                              A.UPDATE_CONTROL_ID=SYS_GUID()	/*并发控制字段*/
                                        WHERE A.IS_ENABLE='0'	/*必须是可用的*/
                                              AND A.AUTO_RECOVER_TAG='1' /*自动恢复标识置为1*/
                                              AND A.CAR_STOCK_AREA_ID=@CAR_STOCK_AREA_ID	/*整车储区ID*/", dicParameter, tran,
              "USER_ID", "CAR_STOCK_AREA_ID");

            }
            else
            {
                // This is thrown after the area UPDATE has already run in tran, so the caller must
                // roll back rather than commit.
                throw new DataAccessException("参数PRE_IS_ENABLE或者IS_ENABLE的值异常");
            }
        }


        /// <summary>
        /// 新增专营店储位
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter">
        /// <br/>CAR_STOCK_AREA_ID	     :整车储区ID
        /// <br/>CAR_AREA_CODE           :储区编码  储区名称
        /// <br/>CAR_PLACE_NAME         :储位名称
        /// <br/>USER_ID	             :创建人
        /// <br/>IS_ENABLE              :是否可用
        /// </param>
        /// <returns></returns>
        public void AddDlrStockPlace(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            #region 参数校验
            // Same validation pattern as the other inserts, one required key at a time.
            if (tran == null) throw new DataAccessException("数据库事务不能为空");
            if (dicParameter == null) throw new DataAccessException("参数dicParameter不能为空");
            if (!dicParameter.ContainsKey("CAR_STOCK_AREA_ID") || string.IsNullOrEmpty(dicParameter["CAR_STOCK_AREA_ID"]))
            {
                throw new DataAccessException("参数CAR_STOCK_AREA_ID不能为空");
            }
            // The place row stores house, area and both codes itself, so the caller must send all
            // four consistently. None of them are cross-checked with the area or house rows.
            if (!dicParameter.ContainsKey("CAR_STOCK_HOUSE_ID") || string.IsNullOrEmpty(dicParameter["CAR_STOCK_HOUSE_ID"]))
            {
                throw new DataAccessException("参数CAR_STOCK_HOUSE_ID不能为空");
            }
            if (!dicParameter.ContainsKey("CAR_AREA_CODE") || string.IsNullOrEmpty(dicParameter["CAR_AREA_CODE"]))
            {
                throw new DataAccessException("参数CAR_AREA_CODE不能为空");
            }
            if (!dicParameter.ContainsKey("CAR_HOUSE_CODE") || string.IsNullOrEmpty(dicParameter["CAR_HOUSE_CODE"]))
            {
                throw new DataAccessException("参数CAR_HOUSE_CODE不能为空");
            }
            // The place name is unique only within one house plus area, as the check below shows.
            if (!dicParameter.ContainsKey("CAR_PLACE_NAME") || string.IsNullOrEmpty(dicParameter["CAR_PLACE_NAME"]))
            {
                throw new DataAccessException("参数CAR_PLACE_NAME不能为空");
            }
            if (!dicParameter.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParameter["USER_ID"]))
            {
                throw new DataAccessException("参数USER_ID不能为空");
            }
            // Only the presence of IS_ENABLE is checked. This method does not read the state of
            // the parent area or house.
            if (!dicParameter.ContainsKey("IS_ENABLE") || string.IsNullOrEmpty(dicParameter["IS_ENABLE"]))
            {
                throw new DataAccessException("参数IS_ENABLE不能为空");
            }
            #endregion
            #region 判断参数校验
            //是否存的专营店储位名称验证
            var dicCheck = dicParameter.DicConstruct();
            // Name, area and house together scope the duplicate check, so the same place name may
            // exist in another area of the same house.
            dicCheck.Add("CAR_PLACE_NAME", dicParameter["CAR_PLACE_NAME"]);
            dicCheck.Add("CAR_STOCK_AREA_ID", dicParameter["CAR_STOCK_AREA_ID"]);
            dicCheck.Add("CAR_STOCK_HOUSE_ID", dicParameter["CAR_STOCK_HOUSE_ID"]);
            // Any place with this name in the same house and area blocks the insert, whatever its
            // enable state.
            DataTable dt = CheckDlrStockPlace(tran, dicCheck);
            if (!(dt == null || dt.Rows == null || dt.Rows.Count == 0 || dt.Rows[0] == null))
            {
                // No write has happened when this is thrown.
                throw new DataAccessException("该储区已存在同名储位");
            }
            #endregion
            // The indexer overwrites any caller-supplied CAR_PLACE_CODE or AUTO_RECOVER_TAG, so
            // these two lines never throw on existing keys.
            dicParameter["CAR_PLACE_CODE"] = System.Guid.NewGuid().ToString();
            dicParameter["AUTO_RECOVER_TAG"] = "0";
            //新增专营店储位
            int newid = SqlQueryParser.Update(@"INSERT INTO  T_VE_DB_CAR_STOCK_PLACE A 	/*整车储位*/
                        (
                        	 A.CAR_STOCK_PLACE_ID,
                        	 A.CAR_STOCK_AREA_ID,
                           A.CAR_STOCK_HOUSE_ID,
                        	 A.CAR_PLACE_CODE,
                        	 A.CAR_AREA_CODE,
                        	 A.CAR_HOUSE_CODE,
                        	 A.CAR_PLACE_NAME,
                        	 A.CREATOR,
                        	 A.CREATED_DATE,
                        	 A.MODIFIER,
                        	 A.LAST_UPDATED_DATE,
                        	 A.IS_ENABLE,
                        	 A.UPDATE_CONTROL_ID,
                        	 A.AUTO_RECOVER_TAG,
                           A.CAR_PLACE_MANAGER
                        )
                        VALUES
                        (
                        	SYS_GUID(),	/*CAR_STOCK_PLACE_ID:整车储位ID*/
                        	@CAR_STOCK_AREA_ID,	/*CAR_STOCK_AREA_ID:整车储区ID*/
                          @CAR_STOCK_HOUSE_ID,	/*CAR_STOCK_AREA_ID:整车仓库ID*/
                        	@CAR_PLACE_CODE,	/*CAR_PLACE_CODE:储位编码  储位名称*/
                        	@CAR_AREA_CODE,	/*CAR_AREA_CODE:储区编码  储区名称*/
                        	@CAR_HOUSE_CODE,	/*CAR_HOUSE_CODE:车辆仓库编码*/
                        	@CAR_PLACE_NAME,	/*CAR_PLACE_NAME:储位名称*/
                        	@USER_ID,	/*CREATOR:创建人*/
                        	SYSDATE,	/*CREATED_DATE:创建时间*/
                        	@USER_ID,	/*MODIFIER:最后更新人员*/
                        	SYSDATE,	/*LAST_UPDATED_DATE:最后更新时间*/
                        	@IS_ENABLE,	/*IS_ENABLE:是否可用*/
                        	SYS_GUID(),	/*UPDATE_CONTROL_ID:并发控制字段*/
                        	@AUTO_RECOVER_TAG,	/*AUTO_RECOVER_TAG:自动恢复标识 0默认不能随储区的启用而自动自用 1可以随储区的启用而自动启用*/
                          @CAR_PLACE_MANAGER/*储位管理者*/
                        )", dicParameter, tran,
               "CAR_STOCK_AREA_ID", "CAR_STOCK_HOUSE_ID", "CAR_PLACE_CODE", "CAR_AREA_CODE", "CAR_HOUSE_CODE",
               "CAR_PLACE_NAME", "USER_ID", "IS_ENABLE", "AUTO_RECOVER_TAG", "CAR_PLACE_MANAGER");
            // An insert count other than 1 is reported as a concurrency failure.
            if (newid != 1)
            {
                // CAR_PLACE_MANAGER is bound but optional, like the area manager.
                throw new ConcurrencyException("新增专营店储位失败");
            }

        }

        /// <summary>
        /// 更新专营店储位
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter">
        /// <br/>CAR_STOCK_PLACE_ID		 :整车储位ID
        /// <br/>CAR_PLACE_CODE		     :储位编码  储位名称
        /// <br/>CAR_STOCK_AREA_ID		 :整车储区ID
        /// <br/>CAR_AREA_CODE		    :储区编码  储区名称
        /// <br/>CAR_HOUSE_CODE		    :车辆仓库编码
        /// <br/>CAR_PLACE_NAME	     	:储位名称
        /// <br/>USER_ID	             :创建人
        /// <br/>IS_ENABLE              :是否可用
        /// <br/>CAR_STOCK_HOUSE_ID	     :整车仓库ID
        /// </param>
        /// <returns></returns>
        public void UpdateDlrStockPlace(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            #region 参数校验
            // Unlike the house and area updates, no PRE_IS_ENABLE is needed, because this method
            // runs no cascade.
            if (tran == null) throw new DataAccessException("数据库事务不能为空");
            if (dicParameter == null) throw new DataAccessException("参数dicParameter不能为空");
            if (!dicParameter.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParameter["UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("参数UPDATE_CONTROL_ID不能为空");
            }
            if (!dicParameter.ContainsKey("CAR_STOCK_PLACE_ID") || string.IsNullOrEmpty(dicParameter["CAR_STOCK_PLACE_ID"]))
            {
                throw new DataAccessException("参数CAR_STOCK_PLACE_ID不能为空");
            }
            // The area ID is required because the row is moved to it and the enable check tests
            // it.
            if (!dicParameter.ContainsKey("CAR_STOCK_AREA_ID") || string.IsNullOrEmpty(dicParameter["CAR_STOCK_AREA_ID"]))
            {
                throw new DataAccessException("参数CAR_STOCK_AREA_ID不能为空");
            }
            if (!dicParameter.ContainsKey("CAR_AREA_CODE") || string.IsNullOrEmpty(dicParameter["CAR_AREA_CODE"]))
            {
                throw new DataAccessException("参数CAR_AREA_CODE不能为空");
            }
            if (!dicParameter.ContainsKey("CAR_HOUSE_CODE") || string.IsNullOrEmpty(dicParameter["CAR_HOUSE_CODE"]))
            {
                throw new DataAccessException("参数CAR_HOUSE_CODE不能为空");
            }
            if (!dicParameter.ContainsKey("CAR_PLACE_NAME") || string.IsNullOrEmpty(dicParameter["CAR_PLACE_NAME"]))
            {
                throw new DataAccessException("参数CAR_PLACE_NAME不能为空");
            }
            if (!dicParameter.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParameter["USER_ID"]))
            {
                throw new DataAccessException("参数USER_ID不能为空");
            }
            if (!dicParameter.ContainsKey("IS_ENABLE") || string.IsNullOrEmpty(dicParameter["IS_ENABLE"]))
            {
                throw new DataAccessException("参数IS_ENABLE不能为空");
            }
            // The house ID is required because it is written to the row and checked for its enable
            // state when enabling.
            if (!dicParameter.ContainsKey("CAR_STOCK_HOUSE_ID") || string.IsNullOrEmpty(dicParameter["CAR_STOCK_HOUSE_ID"]))
            {
                throw new DataAccessException("参数CAR_STOCK_HOUSE_ID不能为空");
            }
            #endregion
            #region 判断参数校验
            //是否存的专营店储位名称验证
            var dicCheck = dicParameter.DicConstruct();
            // Same scope as the insert check: name within the given house plus area.
            dicCheck.Add("CAR_PLACE_NAME", dicParameter["CAR_PLACE_NAME"]);
            dicCheck.Add("CAR_STOCK_AREA_ID", dicParameter["CAR_STOCK_AREA_ID"]);
            dicCheck.Add("CAR_STOCK_HOUSE_ID", dicParameter["CAR_STOCK_HOUSE_ID"]);
            DataTable dt = CheckDlrStockPlace(tran, dicCheck);
            // The place name must be unique within house plus area, apart from the place being
            // edited.
            if (!(dt == null || dt.Rows == null || dt.Rows.Count == 0 || dt.Rows[0] == null))
            {
                if (!(dt.Rows.Count == 1 && dt.Rows[0]["CAR_STOCK_PLACE_ID"].ToString().Equals(dicParameter["CAR_STOCK_PLACE_ID"])))
                {
                    // Thrown before any state checks or writes.
                    throw new DataAccessException("该储区已存在同名储位");
                }
            }
            //若修改是否可用为启用 则要判断坐落仓库和储区的状态是否为禁用 
            //禁用则也不能启用 
            if (dicParameter["IS_ENABLE"].Equals("1"))
            {
                // Enabling needs both parents enabled. The house is checked first, so a place
                // under a disabled house reports the house message even if its area is disabled
                // too.
                var dicCheckHouse = dicParameter.DicConstruct();
                dicCheckHouse.Add("CAR_STOCK_HOUSE_ID", dicParameter["CAR_STOCK_HOUSE_ID"]);
                dicCheckHouse.Add("IS_ENABLE", "1");
                DataTable dtHouse = CheckDlrStockHouse(tran, dicCheckHouse);
                if (dtHouse == null || dtHouse.Rows == null || dtHouse.Rows.Count == 0 || dtHouse.Rows[0] == null)
                {
                    throw new DataAccessException("该储位所属仓库被禁用，储位不能启用");
                }

                // The area lookup uses only the area ID and "1", so it passes only for an
                // existing, enabled area.
                var dicCheckArea = dicParameter.DicConstruct();
                dicCheckArea.Add("CAR_STOCK_AREA_ID", dicParameter["CAR_STOCK_AREA_ID"]);
                dicCheckArea.Add("IS_ENABLE", "1");
                DataTable dtArea = CheckDlrStockArea(tran, dicCheckArea);
                if (dtArea == null || dtArea.Rows == null || dtArea.Rows.Count == 0 || dtArea.Rows[0] == null)
                {
                    // Thrown before the UPDATE, so the place keeps its current state.
                    throw new DataAccessException("该储位所属储区被禁用，储位不能启用");
                }
            }
            else if (dicParameter["IS_ENABLE"].Equals("0"))
            {

                // Used only to test whether the place is occupied before it is disabled.
                DDlrCar ddcs = new DDlrCar();

                //修改可用状态为禁用时要先判断该储位是否被占用
                //被占用则返回失败
                dicCheck = dicParameter.DicConstruct();
                // A fresh dictionary holds just the three IDs, so nothing else from the request
                // influences the occupancy lookup.
                dicCheck.Add("CAR_STOCK_HOUSE_ID", dicParameter["CAR_STOCK_HOUSE_ID"]);
                dicCheck.Add("CAR_STOCK_AREA_ID", dicParameter["CAR_STOCK_AREA_ID"]);
                dicCheck.Add("CAR_STOCK_PLACE_ID", dicParameter["CAR_STOCK_PLACE_ID"]);

                // Matches on house, area and place IDs together, so the IDs sent must be the
                // place's current ones and not the new values being saved.
                dt = ddcs.QueryDlrCarStoreOnly(tran, dicCheck);
                // An empty result of any form (null, null Rows, no rows) allows the disable.
                if (dt == null || dt.Rows == null || dt.Rows.Count == 0 || dt.Rows[0] == null)
                {
                    //没有查到数据证明不存在针对该储位的出入库记录 可以禁用
                }
                else
                {
                    // Thrown before the UPDATE, so the place stays enabled.
                    throw new DataAccessException("该储位已被占用，不能禁用");
                }
            }
            #endregion
            //更新专营店储位
            int newid = SqlQueryParser.Update(@"UPDATE  T_VE_DB_CAR_STOCK_PLACE A 	/*整车储位*/
                        SET   
                              A.CAR_STOCK_AREA_ID=@CAR_STOCK_AREA_ID,	/*整车储区ID*/
                              A.CAR_AREA_CODE=@CAR_AREA_CODE,	/*储区编码  储区名称*/
                              A.CAR_HOUSE_CODE=@CAR_HOUSE_CODE,	/*车辆仓库编码*/
                              A.CAR_PLACE_NAME=@CAR_PLACE_NAME,	/*储位名称*/
                              A.MODIFIER=@USER_ID,	/*最后更新人员*/
                              A.LAST_UPDATED_DATE=SYSDATE,	/*最后更新时间*/
                              A.IS_ENABLE=@IS_ENABLE,	/*是否可用*/
                              A.AUTO_RECOVER_TAG='0',/*自动恢复标识置为0*/
                              A.UPDATE_CONTROL_ID=SYS_GUID(),	/*并发控制字段*/
                              A.CAR_STOCK_HOUSE_ID=@CAR_STOCK_HOUSE_ID,	/*整车仓库ID*/
                              A.CAR_PLACE_MANAGER=@CAR_PLACE_MANAGER/*储位管理者*/
                        WHERE 
                              A.CAR_STOCK_PLACE_ID=@CAR_STOCK_PLACE_ID	/*整车储位ID*/
                              AND A.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID	", dicParameter, tran,
               "CAR_STOCK_AREA_ID",
               "CAR_AREA_CODE",
               "CAR_HOUSE_CODE",
               "CAR_PLACE_NAME",
               "USER_ID",
               "IS_ENABLE", "CAR_STOCK_HOUSE_ID", "CAR_PLACE_MANAGER",
               "CAR_STOCK_PLACE_ID",
               "UPDATE_CONTROL_ID");
            // Zero rows means the place was changed or removed since the caller read
            // UPDATE_CONTROL_ID.
            if (newid != 1)
            {
                // The UPDATE also resets AUTO_RECOVER_TAG to '0', so a place saved while disabled
                // is no longer restored by a later area or house enable. An IS_ENABLE other than
                // "1" or "0" skips both checks above and is written as sent.
                throw new ConcurrencyException("更新专营店储位失败");
            }
        }


        /// <summary>
        /// 检测该专营店储位是否存在同名同状态的储位
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter">
        /// <br/>#CAR_STOCK_PLACE_ID	# 	:整车储位ID
        /// <br/>#CAR_STOCK_AREA_ID	# 	:整车储区ID
        /// <br/>#CAR_STOCK_HOUSE_ID	# 	:整车仓库ID
        /// </param>
        public Boolean CheckDlrStockPlaceInfo(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            #region 参数校验
            // The three IDs are expected under hash-wrapped keys. "#IS_ENABLE#" = "1" is then
            // added into the caller's own dictionary, so a second call with the same dictionary
            // makes that Add throw.
            if (tran == null) throw new DataAccessException("数据库事务不能为空");
            if (dicParameter == null) throw new DataAccessException("参数dicParameter不能为空");
            if (!dicParameter.ContainsKey("#CAR_STOCK_PLACE_ID#") || string.IsNullOrEmpty(dicParameter["#CAR_STOCK_PLACE_ID#"]))
            {
                throw new DataAccessException("参数#CAR_STOCK_PLACE_ID#不能为空");
            }
            if (!dicParameter.ContainsKey("#CAR_STOCK_AREA_ID#") || string.IsNullOrEmpty(dicParameter["#CAR_STOCK_AREA_ID#"]))
            {
                throw new DataAccessException("参数#CAR_STOCK_AREA_ID#不能为空");
            }
            if (!dicParameter.ContainsKey("#CAR_STOCK_HOUSE_ID#") || string.IsNullOrEmpty(dicParameter["#CAR_STOCK_HOUSE_ID#"]))
            {
                throw new DataAccessException("参数#CAR_STOCK_HOUSE_ID#不能为空");
            }
            #endregion
            #region 判断参数校验
            //是否存的专营店储位名称验证
            dicParameter.Add("#IS_ENABLE#", "1");
            DataTable dt = CheckDlrStockPlace(tran, dicParameter);
            // True means at least one row came back for the passed keys. False means none did.
            if (dt == null || dt.Rows == null || dt.Rows.Count == 0 || dt.Rows[0] == null)
            {
                return false;
            }
            return true;
            #endregion
        }

        /// <summary>
        ///检测该专营店仓库的是否存在默认搬入地参数-专营店仓库
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter">
        /// <br/>DLR_ID	:专营店ID
        /// <br/></param>
        public DataTable QueryDlrStockHouseDefaultAddr(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            if (tran == null) throw new DataAccessException("数据库事务不能为空");
            if (dicParameter == null) throw new DataAccessException("参数dicParameter不能为空");
            // The key checked is the hash-wrapped "#DLR_ID#", in the same style as the
            // "#IS_DEFAULT_ADDR#" entry added below.
            if (!dicParameter.ContainsKey("#DLR_ID#") || string.IsNullOrEmpty(dicParameter["#DLR_ID#"]))
            {
                throw new DataAccessException("参数#DLR_ID#不能为空");
            }
            // Forces the default-address filter into the caller's dictionary. A second call with
            // the same dictionary throws on the duplicate key.
            dicParameter.Add("#IS_DEFAULT_ADDR#", "1");
            // Returns the dealer's houses flagged as default. Callers check the row count
            // themselves.
            return DBHelper.QueryDataFromConfig(string.Format("{0}{1}", SQLPATH, "查询专营店仓库"), dicParameter, tran);
        }

        /// <summary>
        /// 查询专营店次搬开关
        /// </summary>
        /// <param name="dicParameter">"DLR_ID":专营店ID;"CAR_BRAND_CODE":品牌列表</param>
        /// <returns></returns>
        public IDictionary<string, object> QueryDlrSubStoreSwitch(IDictionary<string, string> dicParam)
        {
            // The result is wrapped in a dictionary with FLAG, DT_RESULT and USER_MSG. Nothing in
            // this method sets any FLAG value other than "1".
            IDictionary<string, object> dicRet = new Dictionary<string, object>();
            SqlQueryParser ddb = new SqlQueryParser();
            // The LEFT JOIN keeps every enabled dealer-brand row of the view even when it has no
            // switch row. For those rows, UPDATE_CONTROL_ID is null and SEC_ADDR_SWITCH reads '0',
            // and the null token is what SaveDlrSubStoreSwitch takes as the signal to insert.
            // Oracle assigns ROWNUM before ORDER BY, so the ROWNUM column does not follow the
            // final sort.
            ddb.Sql(@" SELECT ROWNUM,
                                D.UPDATE_CONTROL_ID,
                                O.CAR_SALE_BRAND_CODE CAR_BRAND_CODE,
                                O.CAR_SALE_BRAND_CN CAR_BRAND_CN,
                                O.AREA_NAME,
                                O.BIG_AREA_NAME,
                                O.SMALL_AREA_NAME,
                                O.PROVINCE_NAME,
                                O.CITY_NAME,
                                O.DLR_ID,
                                O.DLR_SHORT_NAME,
                                NVL(o.IS_ENABLE,'0') IS_ENABLE,
                                DECODE(o.IS_ENABLE, '1', '启用', '停用') IS_ENABLE_NAME, /*是否可用*/
                                NVL(D.SEC_ADDR_SWITCH,'0') SEC_ADDR_SWITCH,
                                DECODE(D.SEC_ADDR_SWITCH, '1', '开', '关') SEC_SWITCH_NAME
                           FROM V_CYVATRA_DLR_SALE_BRAND_INFO O
                           LEFT JOIN T_VE_DB_DLR_CASH_SWITCH D ON O.DLR_ID = D.DLR_ID
                           AND O.CAR_SALE_BRAND_CODE=D.CAR_BRAND_CODE 
                            WHERE  o.IS_ENABLE='1' ");

            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                // Brand codes are put into the SQL text, not bound. ToSqlInList quotes each code
                // and doubles any embedded quote.
                ddb.Sql("   AND O.CAR_SALE_BRAND_CODE IN (" + ToSqlInList(dicParam["CAR_BRAND_CODE"]) + ")");
            }
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                // Dealer IDs use the OR-grouping helper with 600 per group, while brand codes
                // above are put into the SQL text through ToSqlInList.
                ddb.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], "O.DLR_ID", 600));
            }
            // Only organisation types '1' and '3' are listed, ordered by brand and then by the
            // organisation order columns.
            ddb.Sql(" AND O.ORG_TYPE IN('1','3') ORDER BY O.CAR_SALE_BRAND_CODE,O.ZONE_ORDER_NO,O.BIG_AREA_ORDER_NO,O.SMALL_AREA_ORDER_NO,O.PROVINCE_ORDER_NO,O.CITY_ORDER_NO,O.DLR_ORDER_NO");
            DataTable dt = ddb.Query(dicParam);
            dicRet["FLAG"] = "1";
            dicRet["DT_RESULT"] = dt;
            dicRet["USER_MSG"] = "查询次搬开关数据成功!";
            return dicRet;
        }

        /// <summary>
        /// 保存专营店次搬开关
        /// </summary>
        /// <param name="dicParameter">"DLR_ID":专营店ID</br>
        /// <br/>"CAR_BRAND_CODE" 品牌编码</br>
        /// <br/>"SEC_ADDR_SWITCH":次搬开关']</br>
        ///<br/>'USER_ID':'操作人','UPDATE_CONTROL_ID':UPDATE_CONTROL_ID</br>
        /// </param>
        /// <returns></returns>
        public int SaveDlrSubStoreSwitch(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // No operation log is written here, unlike the finance switch savers below. A missing
            // USER_ID or SEC_ADDR_SWITCH entry is not validated before the write.
            int iCount = 0;
            // An empty token means no switch row exists yet, so a row is inserted. Otherwise the
            // row is updated under the token. A missing key throws KeyNotFoundException, not a
            // validation error.
            if (string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
            {
                // The insert sets IS_ENABLE '1' and a new token. Of the switch columns it fills
                // only SEC_ADDR_SWITCH, so the others start null and the query methods show their
                // NVL defaults for them.
                iCount = SqlQueryParser.Update(@"INSERT INTO T_VE_DB_DLR_CASH_SWITCH
              (
              DLR_ID,
              CAR_BRAND_CODE,
              CREATOR,
              CREATED_DATE,
              MODIFIER,
              LAST_UPDATED_DATE,
              IS_ENABLE,
              UPDATE_CONTROL_ID,
              SEC_ADDR_SWITCH
              )
              VALUES
              (
              @DLR_ID,
              @CAR_BRAND_CODE,
              @USER_ID,
              SYSDATE,
              @USER_ID,
              SYSDATE,
              '1',
              SYS_GUID(),
              @SEC_ADDR_SWITCH
              )", dicParam, tran, "DLR_ID", "CAR_BRAND_CODE", "USER_ID", "SEC_ADDR_SWITCH");
            }
            else
            {
                // The match is on DLR_ID and the token. A return of 0 means the token was stale,
                // and this method leaves it to the caller to decide what to do.
                iCount = SqlQueryParser.Update(@"UPDATE T_VE_DB_DLR_CASH_SWITCH D
                 SET D.SEC_ADDR_SWITCH   = @SEC_ADDR_SWITCH,
                     D.MODIFIER          = @USER_ID,
                     D.LAST_UPDATED_DATE = SYSDATE,
                     D.UPDATE_CONTROL_ID = SYS_GUID()
               WHERE 1 = 1
                 AND D.DLR_ID = @DLR_ID
                 AND D.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID", dicParam, tran, "SEC_ADDR_SWITCH", "USER_ID", "DLR_ID", "UPDATE_CONTROL_ID");
            }
            // Returns rows affected: 1 on success, 0 when the optimistic update found no matching
            // token.
            return iCount;
        }

        /// <summary>
        /// 查询专营店财务开关
        /// </summary>
        /// <param name="dicParameter">"DLR_ID":专营店ID;"CAR_BRAND_CODE":品牌列表</param>
        /// <returns></returns>
        public IDictionary<string, object> QueryDlrFinanceSwitch(IDictionary<string, string> dicParam)
        {
            // Same result envelope as QueryDlrSubStoreSwitch, with FLAG always "1", the table
            // under DT_RESULT and a fixed message.
            IDictionary<string, object> dicRet = new Dictionary<string, object>();
            SqlQueryParser ddb = new SqlQueryParser();
            // For a dealer-brand without a switch row, DLR_ADJUST_SWITCH, DLR_DIS_SWITCH,
            // DLR_MultiFinance_SWITCH and DLR_FINANCEM_SWITCH read '0' and DLR_CLOSE_SWITCH reads
            // '1'. The two name columns map '1' to the open label and every other value to the
            // closed label.
            ddb.Sql(@" SELECT ROWNUM,
                                D.UPDATE_CONTROL_ID,
                                O.CAR_SALE_BRAND_CODE CAR_BRAND_CODE,
                                O.CAR_SALE_BRAND_CN CAR_BRAND_CN,
                                O.AREA_NAME,
                                O.BIG_AREA_NAME,
                                O.SMALL_AREA_NAME,
                                O.PROVINCE_NAME,
                                O.CITY_NAME,
                                O.DLR_ID,
                                O.DLR_SHORT_NAME,
                                NVL(o.IS_ENABLE,'0') IS_ENABLE,
                                DECODE(o.IS_ENABLE, '1', '启用', '停用') IS_ENABLE_NAME, /*是否可用*/
                                NVL(D.DLR_ADJUST_SWITCH,'0') DLR_ADJUST_SWITCH,/*专营店自己调整账户资金开关*/
                                DECODE(D.DLR_ADJUST_SWITCH, '1', '开', '关') SEC_SWITCH_NAME,
                                NVL(D.DLR_DIS_SWITCH,'0') DLR_DIS_SWITCH,
                                DECODE(D.DLR_DIS_SWITCH, '1', '开', '关') SEC_DISSWITCH_NAME,
                                NVL(D.DLR_MultiFinance_SWITCH,'0') DLR_MultiFinance_SWITCH,
                                NVL(D.DLR_CLOSE_SWITCH,'1') DLR_CLOSE_SWITCH,
                                NVL(D.DLR_FINANCEM_SWITCH,'0') DLR_FINANCEM_SWITCH
                                FROM V_CYVATRA_DLR_SALE_BRAND_INFO O
                           LEFT JOIN T_VE_DB_DLR_CASH_SWITCH D ON O.DLR_ID = D.DLR_ID
                           AND O.CAR_SALE_BRAND_CODE=D.CAR_BRAND_CODE 
                            WHERE  o.IS_ENABLE='1' ");

            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                // Brand codes are put into the SQL text through ToSqlInList, as in
                // QueryDlrSubStoreSwitch.
                ddb.Sql("   AND O.CAR_SALE_BRAND_CODE IN (" + ToSqlInList(dicParam["CAR_BRAND_CODE"]) + ")");
            }
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                // Dealer IDs go through the same OR-grouping helper as the warehouse queries, with
                // 600 per group.
                ddb.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], "O.DLR_ID", 600));
            }
            if (dicParam.ContainsKey("ORG_TYPE") && !string.IsNullOrEmpty(dicParam["ORG_TYPE"]))
            {
                // ORG_TYPE is optional here. Without it every organisation type in the view is
                // listed, whereas QueryDlrSubStoreSwitch always limits the list to '1' and '3'.
                ddb.Sql(StringHelper.GetQueryConditionUseOr(dicParam["ORG_TYPE"], "O.ORG_TYPE", 600));
            }
            if (dicParam.ContainsKey("DLR_CLOSE_SWITCH") && !string.IsNullOrEmpty(dicParam["DLR_CLOSE_SWITCH"]))
            {
                // Filters on the effective close value, so dealers without a switch row match a
                // filter of '1'.
                ddb.Sql("   AND NVL(D.DLR_CLOSE_SWITCH,'1') IN (" + ToSqlInList(dicParam["DLR_CLOSE_SWITCH"]) + ")");
            }

            // Sorted by the zone, big-area and small-area order columns only, so rows in the same
            // small area have no defined order.
            ddb.Sql(@" ORDER BY O.ZONE_ORDER_NO,
                                    O.BIG_AREA_ORDER_NO,
                                    O.SMALL_AREA_ORDER_NO");
            DataTable dt = ddb.Query(dicParam);
            dicRet["FLAG"] = "1";
            dicRet["DT_RESULT"] = dt;
            dicRet["USER_MSG"] = "查询专营店财务开关数据成功!";
            return dicRet;
        }

        /// <summary>
        /// 查询专营店财务开关(不查询调盘日志名称
        /// </summary>
        /// <param name="dicParameter">"DLR_ID":专营店ID;"CAR_BRAND_CODE":品牌列表</param>
        /// <returns></returns>
        public DataTable QueryDlrFinanceSwitchForCheck(IDictionary<string, string> dicParam)
        {
            // Returns a bare DataTable with no envelope. No ORDER BY is added, so the row order is
            // not defined.
            DataTable dtRet = new DataTable();
            SqlQueryParser ddb = new SqlQueryParser();
            // Here the NVL defaults for DLR_ADJUST_SWITCH, DLR_DIS_SWITCH and
            // DLR_MultiFinance_SWITCH are '1', where QueryDlrFinanceSwitch shows '0'. A
            // dealer-brand without a switch row therefore reads '1' in this result but '0' in the
            // display query. DLR_FINANCEM_SWITCH is not selected at all.
            ddb.Sql(@" SELECT ROWNUM,
                                D.UPDATE_CONTROL_ID,
                                O.CAR_SALE_BRAND_CODE CAR_BRAND_CODE,
                                O.CAR_SALE_BRAND_CN CAR_BRAND_CN,
                                O.AREA_NAME,
                                O.BIG_AREA_NAME,
                                O.SMALL_AREA_NAME,
                                O.PROVINCE_NAME,
                                O.CITY_NAME,
                                O.DLR_ID,
                                O.DLR_SHORT_NAME,
                                NVL(o.IS_ENABLE,'0') IS_ENABLE,
                                NVL(D.DLR_ADJUST_SWITCH,'1') DLR_ADJUST_SWITCH,/*专营店自己调整账户资金开关*/
                                NVL(D.DLR_DIS_SWITCH,'1') DLR_DIS_SWITCH,
                                NVL(D.DLR_MultiFinance_SWITCH,'1') DLR_MultiFinance_SWITCH,
                                NVL(D.DLR_CLOSE_SWITCH,'1') DLR_CLOSE_SWITCH
                                FROM V_CYVATRA_DLR_SALE_BRAND_INFO O
                           LEFT JOIN T_VE_DB_DLR_CASH_SWITCH D ON O.DLR_ID = D.DLR_ID
                           AND O.CAR_SALE_BRAND_CODE=D.CAR_BRAND_CODE 
                            WHERE  o.IS_ENABLE='1' ");

            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                ddb.Sql("   AND O.CAR_SALE_BRAND_CODE IN (" + ToSqlInList(dicParam["CAR_BRAND_CODE"]) + ")");
            }
            if (dicParam.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                ddb.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], "O.DLR_ID", 600));
            }

            // The empty DataTable created above is replaced by the query result.
            dtRet = ddb.Query(dicParam);
            return dtRet;
        }

        /// <summary>
        /// 保存专营店财务开关-负折扣开关
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter">"DLR_ID":专营店ID
        /// <br/>品牌'CAR_BRAND_CODE',
        /// <br/>负折扣'DLR_DIS_SWITCH',
        /// <br/>'USER_ID':操作人,'UPDATE_CONTROL_ID':UPDATE_CONTROL_ID</param>
        /// <returns></returns>
        public int SaveDlrBurddenDiscountSwitch(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // The log shows "name(id)". If the login is not found, GetUserName returns "", so the
            // entry reads "(id)".
            string strUserName = GetUserName(dicParam["USER_ID"]) + "(" + dicParam["USER_ID"] + ")";
            // The log text is filled in by whichever branch runs and is used only when a row
            // changed.
            string strOperateLog = "";
            int iCount = 0;
            // An empty token inserts a new row for this dealer and brand. A non-empty one updates
            // under optimistic locking.
            if (string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
            {
                // Of the switch columns, the new row gets only DLR_DIS_SWITCH. The other switches
                // stay null until their own save updates this row.
                iCount = SqlQueryParser.Update(@"INSERT INTO T_VE_DB_DLR_CASH_SWITCH
              (
              DLR_ID,
              CAR_BRAND_CODE,
              CREATOR,
              CREATED_DATE,
              MODIFIER,
              LAST_UPDATED_DATE,
              IS_ENABLE,
              UPDATE_CONTROL_ID,
              DLR_DIS_SWITCH
              )
              VALUES
              (
              @DLR_ID,
              @CAR_BRAND_CODE,
              @USER_ID,
              SYSDATE,
              @USER_ID,
              SYSDATE,
              '1',
              SYS_GUID(),
              @DLR_DIS_SWITCH
              )", dicParam, tran, "DLR_ID", "CAR_BRAND_CODE", "USER_ID", "DLR_DIS_SWITCH");
                // The log text is built from the request values, not from the row as stored.
                strOperateLog = string.Format("操作：新增，操作人：{0}，专营店：{1}，品牌：{2}，开关值：{3}", strUserName, dicParam["DLR_ID"], dicParam["CAR_BRAND_CODE"], dicParam["DLR_DIS_SWITCH"]);
            }
            else
            {
                // The WHERE clause matches DLR_ID and the token only. CAR_BRAND_CODE appears in
                // the log but not in the statement, so the token alone selects the brand row.
                iCount = SqlQueryParser.Update(@"UPDATE T_VE_DB_DLR_CASH_SWITCH D
                 SET D.DLR_DIS_SWITCH   = @DLR_DIS_SWITCH,
                     D.MODIFIER          = @USER_ID,
                     D.LAST_UPDATED_DATE = SYSDATE,
                     D.UPDATE_CONTROL_ID = SYS_GUID()
               WHERE 1 = 1
                 AND D.DLR_ID = @DLR_ID
                 AND D.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID", dicParam, tran, "DLR_DIS_SWITCH", "USER_ID", "DLR_ID", "UPDATE_CONTROL_ID");
                strOperateLog = string.Format("操作：更新，操作人：{0}，专营店：{1}，品牌：{2}，开关值：{3}", strUserName, dicParam["DLR_ID"], dicParam["CAR_BRAND_CODE"], dicParam["DLR_DIS_SWITCH"]);
            }
            // A log entry is written only when a row actually changed. It runs in the same
            // transaction, so a failed log insert throws and the switch change rolls back with it.
            if (iCount > 0)
            {
                // An IP is optional, and a missing key logs an empty value.
                strOperateLog = strOperateLog + "，IP：" + ((dicParam.ContainsKey("IP")) ? dicParam["IP"] : "");
                // A separate dictionary keeps the log parameters apart from dicParam.
                Dictionary<string, string> dicLogInfo = new Dictionary<string, string>(); ;
                dicLogInfo["PRO_FUN_NAME"] = "T_VE_DB_DLR_CASH_SWITCH";
                dicLogInfo["EXECUTE_STEP"] = "负折扣开关设置";
                dicLogInfo["P_LOG_MESSAGE"] = strOperateLog;
                SwitchOperatiionLog(tran, dicLogInfo);
            }


            // Returns the affected row count of the switch write: 1 after an insert or successful
            // update, 0 when the token matched no row.
            return iCount;
        }

        /// <summary>
        /// 保存专营店财务开关-专营店自己调整账户资金开关
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter">"DLR_ID":专营店ID
        /// <br/>'CAR_BRAND_CODE'
        /// <br/>DLR_ADJUST_SWITCH	专营店自己调整账户资金开关
        /// <br/>'USER_ID':操作人,'UPDATE_CONTROL_ID':UPDATE_CONTROL_ID</param>
        /// <returns></returns>
        public int SaveDlrAdjustAccountFundSwitch(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // GetUserName runs its own lookup before any write. An unknown login only shortens the
            // logged name and does not stop the save.
            string strUserName = GetUserName(dicParam["USER_ID"]) + "(" + dicParam["USER_ID"] + ")";
            string strOperateLog = "";
            int iCount = 0;
            // Insert when the token is empty, otherwise update under the token. Logging follows
            // the same rule as the discount switch.
            if (string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
            {
                // Only DLR_ADJUST_SWITCH is filled on insert. To change any switch of this
                // dealer-brand later, the caller must send this row's token.
                iCount = SqlQueryParser.Update(@"INSERT INTO T_VE_DB_DLR_CASH_SWITCH
              (
              DLR_ID,
              CAR_BRAND_CODE,
              CREATOR,
              CREATED_DATE,
              MODIFIER,
              LAST_UPDATED_DATE,
              IS_ENABLE,
              UPDATE_CONTROL_ID,
              DLR_ADJUST_SWITCH
              )
              VALUES
              (
              @DLR_ID,
              @CAR_BRAND_CODE,
              @USER_ID,
              SYSDATE,
              @USER_ID,
              SYSDATE,
              '1',
              SYS_GUID(),
              @DLR_ADJUST_SWITCH
              )", dicParam, tran, "DLR_ID", "CAR_BRAND_CODE", "USER_ID", "DLR_ADJUST_SWITCH");
                // Log entry for an insert, with the operator, dealer, brand and new switch value.
                strOperateLog = string.Format("操作：新增，操作人：{0}，专营店：{1}，品牌：{2}，开关值：{3}", strUserName, dicParam["DLR_ID"], dicParam["CAR_BRAND_CODE"], dicParam["DLR_ADJUST_SWITCH"]);
            }
            else
            {
                // Same token-matched update as the other switch savers, changing only
                // DLR_ADJUST_SWITCH besides the audit columns and token.
                iCount = SqlQueryParser.Update(@"UPDATE T_VE_DB_DLR_CASH_SWITCH D
                 SET D.DLR_ADJUST_SWITCH   = @DLR_ADJUST_SWITCH,
                     D.MODIFIER          = @USER_ID,
                     D.LAST_UPDATED_DATE = SYSDATE,
                     D.UPDATE_CONTROL_ID = SYS_GUID()
               WHERE 1 = 1
                 AND D.DLR_ID = @DLR_ID
                 AND D.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID", dicParam, tran, "DLR_ADJUST_SWITCH", "USER_ID", "DLR_ID", "UPDATE_CONTROL_ID");
                // Log entry for an update. It is written only if the update matched a row.
                strOperateLog = string.Format("操作：更新，操作人：{0}，专营店：{1}，品牌：{2}，开关值：{3}", strUserName, dicParam["DLR_ID"], dicParam["CAR_BRAND_CODE"], dicParam["DLR_ADJUST_SWITCH"]);
            }
            // The log is written only after a real change, inside tran, so the switch and its log
            // entry commit or roll back together.
            if (iCount > 0)
            {
                strOperateLog = strOperateLog + "，IP：" + ((dicParam.ContainsKey("IP")) ? dicParam["IP"] : "");
                // Separate dictionary for the log parameters, as in the other savers.
                Dictionary<string, string> dicLogInfo = new Dictionary<string, string>(); ;
                dicLogInfo["PRO_FUN_NAME"] = "T_VE_DB_DLR_CASH_SWITCH";
                dicLogInfo["EXECUTE_STEP"] = "专营店自己调整账户资金开关设置";
                dicLogInfo["P_LOG_MESSAGE"] = strOperateLog;
                SwitchOperatiionLog(tran, dicLogInfo);
            }


            // 1 after a write, 0 when the token matched no row.
            return iCount;
        }

        /// <summary>
        /// 保存专营店财务开关-财务多融单自动匹配
        ///  1.如果前台传送的IS_CLOSE_SW 为1,并且为true的时候，调用SaveDlrCloseSwitch方法
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter">"DLR_ID":专营店ID
        /// <br/>"CAR_BRAND_CODE"
        /// <br/>DLR_MULTIFINANCE_SWITCH	财务多融单自动匹配开关
        /// <br/>'USER_ID':操作人,'UPDATE_CONTROL_ID':UPDATE_CONTROL_ID</param>
        /// <returns></returns>
        public int SaveDlrMulteFinceSwitch(DbTransaction tran, IDictionary<string, string> dicParam)
        {



            // Only the exact lowercase string "true" routes to the close switch. In that case
            // DLR_MULTIFINANCE_SWITCH is not saved, and the close switch's count is returned.
            if (dicParam.ContainsKey("IS_CLOSE_SW") && dicParam["IS_CLOSE_SW"].ToString() == "true")
            {

                //1.调用专营店结算开关
                //2.跳出该方法
                return SaveDlrCloseSwitch(tran, dicParam);

            }
            //处理财务多融单自动匹配
            //执行下面代码
            //2.处理数据库框架，记录日志，判断调整结果，返回错误信息
            string strUserName = GetUserName(dicParam["USER_ID"]) + "(" + dicParam["USER_ID"] + ")";
            // From here on the method follows the same insert-or-update and log pattern as the
            // other finance savers, for DLR_MULTIFINANCE_SWITCH.
            string strOperateLog = "";
            int iCount = 0;
            // An empty token means no switch row was read for this dealer-brand, so a new row is
            // inserted.
            if (string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
            {
                // The inserted row carries only DLR_MULTIFINANCE_SWITCH among the switch columns.
                iCount = SqlQueryParser.Update(@"INSERT INTO T_VE_DB_DLR_CASH_SWITCH
              (
              DLR_ID,
              CAR_BRAND_CODE,
              CREATOR,
              CREATED_DATE,
              MODIFIER,
              LAST_UPDATED_DATE,
              IS_ENABLE,
              UPDATE_CONTROL_ID,
              DLR_MULTIFINANCE_SWITCH
              )
              VALUES
              (
              @DLR_ID,
              @CAR_BRAND_CODE,
              @USER_ID,
              SYSDATE,
              @USER_ID,
              SYSDATE,
              '1',
              SYS_GUID(),
              @DLR_MULTIFINANCE_SWITCH
              )", dicParam, tran, "DLR_ID", "CAR_BRAND_CODE", "USER_ID", "DLR_MULTIFINANCE_SWITCH");
                strOperateLog = string.Format("操作：新增，操作人：{0}，专营店：{1}，品牌：{2}，开关值：{3}", strUserName, dicParam["DLR_ID"], dicParam["CAR_BRAND_CODE"], dicParam["DLR_MULTIFINANCE_SWITCH"]);
            }
            else
            {
                // The update matches DLR_ID and the token, and issues a fresh token with SYS_GUID.
                iCount = SqlQueryParser.Update(@"UPDATE T_VE_DB_DLR_CASH_SWITCH D
                 SET D.DLR_MULTIFINANCE_SWITCH   = @DLR_MULTIFINANCE_SWITCH,
                     D.MODIFIER          = @USER_ID,
                     D.LAST_UPDATED_DATE = SYSDATE,
                     D.UPDATE_CONTROL_ID = SYS_GUID()
               WHERE 1 = 1
                 AND D.DLR_ID = @DLR_ID
                 AND D.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID", dicParam, tran, "DLR_MULTIFINANCE_SWITCH", "USER_ID", "DLR_ID", "UPDATE_CONTROL_ID");
                strOperateLog = string.Format("操作：更新，操作人：{0}，专营店：{1}，品牌：{2}，开关值：{3}", strUserName, dicParam["DLR_ID"], dicParam["CAR_BRAND_CODE"], dicParam["DLR_MULTIFINANCE_SWITCH"]);
            }
            // The log is written only when a row changed, and it shares the transaction with the
            // switch write.
            if (iCount > 0)
            {
                // The IP is appended only when present, and an absent IP logs an empty value.
                strOperateLog = strOperateLog + "，IP：" + ((dicParam.ContainsKey("IP")) ? dicParam["IP"] : "");
                Dictionary<string, string> dicLogInfo = new Dictionary<string, string>(); ;
                dicLogInfo["PRO_FUN_NAME"] = "T_VE_DB_DLR_CASH_SWITCH";
                dicLogInfo["EXECUTE_STEP"] = "专营店多融资自动匹配开关设置";
                dicLogInfo["P_LOG_MESSAGE"] = strOperateLog;
                SwitchOperatiionLog(tran, dicLogInfo);
            }


            // Returns the switch write's row count, not the log's.
            return iCount;
        }

        /// <summary>
        /// 专营店结算开关保存
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int SaveDlrCloseSwitch(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Reached directly or through SaveDlrMulteFinceSwitch with the same dicParam. In the
            // second case, DLR_CLOSE_SWITCH must be in that dictionary too.
            string strUserName = GetUserName(dicParam["USER_ID"]) + "(" + dicParam["USER_ID"] + ")";
            string strOperateLog = "";
            int iCount = 0;
            // An empty token inserts a new row. Otherwise the update needs the current token.
            if (string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
            {
                // The new row carries only DLR_CLOSE_SWITCH. Until then, the query methods read a
                // missing close switch as '1' through NVL.
                iCount = SqlQueryParser.Update(@"INSERT INTO T_VE_DB_DLR_CASH_SWITCH
              (
              DLR_ID,
              CAR_BRAND_CODE,
              CREATOR,
              CREATED_DATE,
              MODIFIER,
              LAST_UPDATED_DATE,
              IS_ENABLE,
              UPDATE_CONTROL_ID,
              DLR_CLOSE_SWITCH
              )
              VALUES
              (
              @DLR_ID,
              @CAR_BRAND_CODE,
              @USER_ID,
              SYSDATE,
              @USER_ID,
              SYSDATE,
              '1',
              SYS_GUID(),
              @DLR_CLOSE_SWITCH
              )", dicParam, tran, "DLR_ID", "CAR_BRAND_CODE", "USER_ID", "DLR_CLOSE_SWITCH");
                // Insert log entry, built from the request values.
                strOperateLog = string.Format("操作：新增，操作人：{0}，专营店：{1}，品牌：{2}，开关值：{3}", strUserName, dicParam["DLR_ID"], dicParam["CAR_BRAND_CODE"], dicParam["DLR_CLOSE_SWITCH"]);
            }
            else
            {
                // The update matches DLR_ID and the token only and replaces the token.
                iCount = SqlQueryParser.Update(@"UPDATE T_VE_DB_DLR_CASH_SWITCH D
                 SET D.DLR_CLOSE_SWITCH   = @DLR_CLOSE_SWITCH,
                     D.MODIFIER          = @USER_ID,
                     D.LAST_UPDATED_DATE = SYSDATE,
                     D.UPDATE_CONTROL_ID = SYS_GUID()
               WHERE 1 = 1
                 AND D.DLR_ID = @DLR_ID
                 AND D.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID", dicParam, tran, "DLR_CLOSE_SWITCH", "USER_ID", "DLR_ID", "UPDATE_CONTROL_ID");
                strOperateLog = string.Format("操作：更新，操作人：{0}，专营店：{1}，品牌：{2}，开关值：{3}", strUserName, dicParam["DLR_ID"], dicParam["CAR_BRAND_CODE"], dicParam["DLR_CLOSE_SWITCH"]);
            }
            // The log is written only when a row changed. A log failure throws and rolls back with
            // the switch.
            if (iCount > 0)
            {
                // The IP is appended only when the key is present.
                strOperateLog = strOperateLog + "，IP：" + ((dicParam.ContainsKey("IP")) ? dicParam["IP"] : "");
                Dictionary<string, string> dicLogInfo = new Dictionary<string, string>(); ;
                dicLogInfo["PRO_FUN_NAME"] = "T_VE_DB_DLR_CASH_SWITCH";
                dicLogInfo["EXECUTE_STEP"] = "专营店结算开关设置";
                dicLogInfo["P_LOG_MESSAGE"] = strOperateLog;
                SwitchOperatiionLog(tran, dicLogInfo);
            }


            // 1 after a write, 0 when the token matched no row.
            return iCount;
        }

        /// <summary>
        /// 专营店融资主搬开关
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int SaveDlrFinanceMSwitch(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Same insert-or-update and log pattern, applied to DLR_FINANCEM_SWITCH.
            string strUserName = GetUserName(dicParam["USER_ID"]) + "(" + dicParam["USER_ID"] + ")";
            string strOperateLog = "";
            int iCount = 0;
            // An empty token inserts a new row. Otherwise the update needs the current token.
            if (string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
            {
                // The new row carries only DLR_FINANCEM_SWITCH, which QueryDlrFinanceSwitch
                // otherwise reads as '0'.
                iCount = SqlQueryParser.Update(@"INSERT INTO T_VE_DB_DLR_CASH_SWITCH
              (
              DLR_ID,
              CAR_BRAND_CODE,
              CREATOR,
              CREATED_DATE,
              MODIFIER,
              LAST_UPDATED_DATE,
              IS_ENABLE,
              UPDATE_CONTROL_ID,
              DLR_FINANCEM_SWITCH
              )
              VALUES
              (
              @DLR_ID,
              @CAR_BRAND_CODE,
              @USER_ID,
              SYSDATE,
              @USER_ID,
              SYSDATE,
              '1',
              SYS_GUID(),
              @DLR_FINANCEM_SWITCH
              )", dicParam, tran, "DLR_ID", "CAR_BRAND_CODE", "USER_ID", "DLR_FINANCEM_SWITCH");
                strOperateLog = string.Format("操作：新增，操作人：{0}，专营店：{1}，品牌：{2}，开关值：{3}", strUserName, dicParam["DLR_ID"], dicParam["CAR_BRAND_CODE"], dicParam["DLR_FINANCEM_SWITCH"]);
            }
            else
            {
                // Token-matched update of DLR_FINANCEM_SWITCH, with a new token issued.
                iCount = SqlQueryParser.Update(@"UPDATE T_VE_DB_DLR_CASH_SWITCH D
                 SET D.DLR_FINANCEM_SWITCH   = @DLR_FINANCEM_SWITCH,
                     D.MODIFIER          = @USER_ID,
                     D.LAST_UPDATED_DATE = SYSDATE,
                     D.UPDATE_CONTROL_ID = SYS_GUID()
               WHERE 1 = 1
                 AND D.DLR_ID = @DLR_ID
                 AND D.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID", dicParam, tran, "DLR_FINANCEM_SWITCH", "USER_ID", "DLR_ID", "UPDATE_CONTROL_ID");
                strOperateLog = string.Format("操作：更新，操作人：{0}，专营店：{1}，品牌：{2}，开关值：{3}", strUserName, dicParam["DLR_ID"], dicParam["CAR_BRAND_CODE"], dicParam["DLR_FINANCEM_SWITCH"]);
            }
            // The log is written only when a row changed. It runs in the same transaction as the
            // switch.
            if (iCount > 0)
            {
                // The IP is appended only when present.
                strOperateLog = strOperateLog + "，IP：" + ((dicParam.ContainsKey("IP")) ? dicParam["IP"] : "");
                Dictionary<string, string> dicLogInfo = new Dictionary<string, string>(); ;
                dicLogInfo["PRO_FUN_NAME"] = "T_VE_DB_DLR_CASH_SWITCH";
                dicLogInfo["EXECUTE_STEP"] = "融资主搬开关设置";
                dicLogInfo["P_LOG_MESSAGE"] = strOperateLog;
                SwitchOperatiionLog(tran, dicLogInfo);
            }


            // Returns the switch write's row count.
            return iCount;
        }
        /// <summary>
        /// 入参Dictionary<string, object>
        /// #DT_HOUSE#    ANSWER出口维护搬入地列表数据 列
        /// <br/>DLR_ID	:专营店ID
        /// <br/>CAR_STOCK_HOUSE_ID:"整车仓库ID"
        /// <br/>ANSWER_CODE	:"ANSWER仓库编码
        /// <br/>IS_DEFAULT_ADDR	:是否默认搬入地
        /// <br/>"#USER_ID#":UserId检测
        /// </summary>
        /// <param name="tran"></param>
        public void UpdateDlrStockHouseAnswerCode(DbTransaction tran, IDictionary<string, object> dicParameter)
        {
            #region 参数校验
            // The dictionary holds objects: the user under #USER_ID#, the row table under
            // #DT_HOUSE#, and a flag under StaticConstant.UNIQUE_FLAG that is read later.
            if (tran == null) throw new DataAccessException("数据库事务不能为空");
            if (dicParameter == null) throw new DataAccessException("参数dicParameter不能为空");
            // ToString is called on the value, so a null #USER_ID# value throws
            // NullReferenceException before the emptiness test is reached.
            if (!dicParameter.ContainsKey("#USER_ID#") || string.IsNullOrEmpty(dicParameter["#USER_ID#"].ToString()))
            {
                throw new DataAccessException("参数#USER_ID#不能为空");
            }

            // A missing or null table is treated as nothing to save and returns without error.
            if (!dicParameter.ContainsKey("#DT_HOUSE#") || dicParameter["#DT_HOUSE#"] == null)
            {
                return;
            }

            #endregion
            StringBuilder sbWhere = new StringBuilder();
            StringBuilder sbWhereANSWERCODE = new StringBuilder();
            // sbSQL collects one rendered statement per table row.
            StringBuilder sbSQL = new StringBuilder();
            // The cast throws InvalidCastException if #DT_HOUSE# holds anything other than a
            // DataTable.
            DataTable dt = (DataTable)dicParameter["#DT_HOUSE#"];

            // A converted copy used to render statements. dicParameter itself is still what is
            // passed to the later checks and supplies UNIQUE_FLAG.
            IDictionary<string, string> dicConvert = dicParameter.DicConstruct().ToStringDict();
            // Quotes are doubled because these values are placed into the text of the configured
            // SQL, not bound as parameters.
            dicConvert["#USER_ID#"] = dicParameter["#USER_ID#"].ToString().Replace("'", "''");
            // Every row must carry all four fields. The first incomplete row throws before any
            // statement has run.
            foreach (DataRow dr in dt.Rows)
            {
                // For a DBNull cell, ToString gives an empty string, so a null cell fails this
                // check just like an empty one. The same holds for the three checks below.
                if (string.IsNullOrEmpty(dr["DLR_ID"].ToString()))
                {
                    throw new DataAccessException("专营店ID不能为空!");

                }
                if (string.IsNullOrEmpty(dr["CAR_STOCK_HOUSE_ID"].ToString()))
                {
                    throw new DataAccessException("仓库ID不能为空!");

                }
                if (string.IsNullOrEmpty(dr["ANSWER_CODE"].ToString()))
                {
                    throw new DataAccessException("ANSWER仓库编码不能为空!");

                }
                if (string.IsNullOrEmpty(dr["IS_DEFAULT_ADDR"].ToString()))
                {
                    throw new DataAccessException("是否默认搬入地不能为空!");

                }
                sbWhere.AppendFormat(" '{0}',", dr["DLR_ID"].ToString().Replace("'", "''"));
                sbWhereANSWERCODE.AppendFormat(@" '{0}',", dr["ANSWER_CODE"].ToString().Replace("'", "''"));
                // The same dictionary is refilled for each row, so each statement is rendered with
                // that row's values before the next row overwrites them.
                dicConvert["#DLR_ID#"] = dr["DLR_ID"].ToString().Replace("'", "''");
                // All four row values have their quotes doubled before going into dicConvert, as
                // the user ID was.
                dicConvert["#CAR_STOCK_HOUSE_ID#"] = dr["CAR_STOCK_HOUSE_ID"].ToString().Replace("'", "''");
                dicConvert["#ANSWER_CODE#"] = dr["ANSWER_CODE"].ToString().Replace("'", "''");
                dicConvert["#IS_DEFAULT_ADDR#"] = dr["IS_DEFAULT_ADDR"].ToString().Replace("'", "''");
                // Rendered statements are joined with ";" and executed together in one call below.
                sbSQL.AppendFormat("{0};", GetConfigSQL.GetSQL(SQLPATH + "维护搬入地编码", dicConvert));

            }
            // Zero total affected rows is treated as failure. A batch in which only some rows
            // matched still passes.
            if (
                !(DBHelper.UpdateDataInfo(sbSQL.ToString(), dicParameter[StaticConstant.UNIQUE_FLAG].ToString(), tran) > 0)
                )
            {
                // Thrown when the batch reports zero affected rows, and then the three checks
                // below are not run. Reading dicParameter[StaticConstant.UNIQUE_FLAG] just before
                // this throws KeyNotFoundException if the caller left that key out.
                throw new ConcurrencyException("维护搬入地编码失败");
            }

            //检查专营店的仓库编码是否重复-数据库不再维护唯一性
            //参照接货点编码
            DataTable dtCheckHouseEmpty = DBHelper.QueryDataFromConfig(string.Format("{0}{1}", SQLPATH, "检测维护搬入地编码后ANSWER_CODE是否重复"), dicParameter, tran);
            // These checks run after the batch in the same transaction, so they see the new codes
            // and default flags. A violation throws, leaving the caller to roll back the whole
            // batch.
            if (!(dtCheckHouseEmpty == null || dtCheckHouseEmpty.Rows == null || dtCheckHouseEmpty.Rows.Count == 0 || dtCheckHouseEmpty.Rows[0] == null))
            {
                // Any returned row means a duplicate ANSWER code exists after the update.
                throw new DataAccessException("仓库编码不能重复!");
            }
            //检查每个专营店是否只有一个默认搬入地
            //根据专营店id去重后count， 然后分组计算记录数和专营店计数
            DataTable dtCheckHouseUni = DBHelper.QueryDataFromConfig(string.Format("{0}{1}", SQLPATH, "检测维护搬入地编码后专营店默认搬入地不能大于一个"), dicParameter, tran);
            // Any returned row means some dealer now has more than one default house.
            if (!(dtCheckHouseUni == null || dtCheckHouseUni.Rows == null || dtCheckHouseUni.Rows.Count == 0 || dtCheckHouseUni.Rows[0] == null))
            {
                throw new DataAccessException("专营店默认搬入地只有一个!");
            }
            //检查每个专营店是否都有存在一个默认搬入地
            //left join  诊断默认仓库为null
            DataTable dtCheckHouseDefaultNull = DBHelper.QueryDataFromConfig(string.Format("{0}{1}", SQLPATH, "检测维护搬入地编码后专营店默认搬入地不能为空"), dicParameter, tran);
            // Any returned row means some dealer now has no default house at all.
            if (!(dtCheckHouseDefaultNull == null || dtCheckHouseDefaultNull.Rows == null || dtCheckHouseDefaultNull.Rows.Count == 0 || dtCheckHouseDefaultNull.Rows[0] == null))
            {
                throw new DataAccessException("专营店默认搬入地必须指定!");
            }

        }

        /// <summary>
        /// 检测该专营店储位是否存在同名同状态的储位
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter">
        /// <br/>#CAR_STOCK_PLACE_ID#	:整车储位ID
        /// <br/>#CAR_AREA_CODE#	    :储区编码  储区名称
        /// <br/>#CAR_HOUSE_CODE#	    :车辆仓库编码
        /// <br/>#CAR_PLACE_NAME#	    :储位名称
        /// <br/>#IS_ENABLE#	        :是否可用
        /// <br/>CAR_STOCK_AREA_ID:整车储区ID
        /// <br/>CAR_STOCK_HOUSE_ID:整车仓库ID
        /// </param>
        private DataTable CheckDlrStockPlace(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // tran is only checked for null here. The query is run through Query, which takes no
            // transaction argument.
            if (tran == null) throw new DataAccessException("数据库事务不能为空");

            SqlQueryParser ddb = new SqlQueryParser();
            ddb.Sql(@"SELECT 	 
                A.CAR_STOCK_PLACE_ID,	/*整车储位ID*/
	              A.CAR_STOCK_AREA_ID,	/*整车储区ID*/
	              A.CAR_PLACE_CODE,	/*储位编码  储位名称*/
	              A.CAR_AREA_CODE,	/*储区编码  储区名称*/
	              A.CAR_HOUSE_CODE,	/*车辆仓库编码*/
	              A.CAR_PLACE_NAME,	/*储位名称*/
	              A.IS_ENABLE,	/*是否可用*/
	              DECODE( A.IS_ENABLE, '1', '启用', '停用') IS_ENABLE_NAME,	/*是否可用*/
	              A.UPDATE_CONTROL_ID,	/*并发控制字段*/
	              A.AUTO_RECOVER_TAG	/*自动恢复标识 0默认不能随储区的启用而自动自用 1可以随储区的启用而自动启用*/
          FROM  T_VE_DB_CAR_STOCK_PLACE A 	/*整车储位*/
          WHERE 1=1");
            // Every filter is keyed, so the caller's dictionary decides which of the five apply.
            // With none of them present, every place row is returned.
            ddb.Sql("IS_ENABLE"
                , @"   AND IS_ENABLE=@IS_ENABLE");


            ddb.Sql("CAR_STOCK_PLACE_ID"
                , @"   AND A.CAR_STOCK_PLACE_ID=@CAR_STOCK_PLACE_ID");
            ddb.Sql("CAR_PLACE_NAME"
                , @"   AND A.CAR_PLACE_NAME=@CAR_PLACE_NAME");
            ddb.Sql("CAR_STOCK_AREA_ID"
                , @"   AND A.CAR_STOCK_AREA_ID=@CAR_STOCK_AREA_ID");
            ddb.Sql("CAR_STOCK_HOUSE_ID"
                , @"   AND A.CAR_STOCK_HOUSE_ID=@CAR_STOCK_HOUSE_ID");
            // Callers test only for an empty result, or compare the single row's
            // CAR_STOCK_PLACE_ID with the place being edited.
            return ddb.Query(dicParameter);

        }

        /// <summary>
        /// 检测该专营店储区是否存在同名同状态的储区
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter">
        /// <br/>#CAR_STOCK_AREA_ID#	:整车储区ID
        /// <br/>#CAR_STOCK_HOUSE_ID#	:整车仓库ID
        /// <br/>#CAR_HOUSE_CODE#	    :车辆仓库编码
        /// <br/>#CAR_AREA_NAME#	    :储区名称
        /// <br/>#IS_ENABLE#	        :是否可用
        /// </param>
        private DataTable CheckDlrStockArea(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // tran is only checked for null. The lookup goes through Query without it.
            if (tran == null) throw new DataAccessException("数据库事务不能为空");


            SqlQueryParser ddb = new SqlQueryParser();
            ddb.Sql(@"SELECT 	 
                    A.CAR_STOCK_AREA_ID,	/*整车储区ID*/
	                  A.CAR_STOCK_HOUSE_ID,	/*整车仓库ID*/
	                  A.CAR_AREA_CODE,	/*储区编码  储区名称*/
	                  A.CAR_HOUSE_CODE,	/*车辆仓库编码*/
	                  A.CAR_AREA_NAME,	/*储区名称*/
	                  A.REMARK,	/*备注*/
	                  A.IS_ENABLE,	/*是否可用*/
	                  DECODE( A.IS_ENABLE, '1', '启用', '停用') IS_ENABLE_NAME,	/*是否可用*/
	                  A.UPDATE_CONTROL_ID,	/*并发控制字段*/
	                  A.AUTO_RECOVER_TAG	/*自动恢复标识 0默认不能随仓库的启用而自动自用 1可以随仓库的启用而自动启用*/
              FROM  T_VE_DB_CAR_STOCK_AREA A 	/*整车储区*/
              WHERE 1=1");
            // Each filter is applied only when its key is present, so leaving out IS_ENABLE
            // matches both states.
            ddb.Sql("IS_ENABLE"
                , @"  AND A.IS_ENABLE=@IS_ENABLE");
            // The area ID filter lets the place update test one area's state with IS_ENABLE "1".
            ddb.Sql("CAR_STOCK_AREA_ID",
                @"  AND A.CAR_STOCK_AREA_ID=@CAR_STOCK_AREA_ID");
            ddb.Sql("CAR_AREA_NAME"
                , @"  AND A.CAR_AREA_NAME=@CAR_AREA_NAME");

            ddb.Sql("CAR_STOCK_HOUSE_ID",
                @"  AND A.CAR_STOCK_HOUSE_ID=@CAR_STOCK_HOUSE_ID");
            // Callers test only for an empty result, or compare the single row's CAR_STOCK_AREA_ID
            // with the area being edited.
            return ddb.Query(dicParameter);

        }

        /// <summary>
        /// 检测该专营店仓库是否存在同名同状态的仓库
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter">
        /// <br/>#CAR_STOCK_HOUSE_ID#	:整车仓库ID
        /// <br/>#CAR_HOUSE_CODE#	    :车辆仓库编码
        /// <br/>#CAR_HOUSE_NAME#	    :车辆仓库名称
        /// <br/>#IS_ENABLE#	        :是否可用
        /// </param>
        private DataTable CheckDlrStockHouse(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // tran is only checked for null. The lookup goes through Query without it.
            if (tran == null) throw new DataAccessException("数据库事务不能为空");

            SqlQueryParser ddb = new SqlQueryParser();
            ddb.Sql(@"SELECT 	 
                    A.CAR_STOCK_HOUSE_ID,	/*整车仓库ID*/
	                  A.CAR_HOUSE_CODE,	/*车辆仓库编码*/
	                  A.CAR_HOUSE_NAME,	/*车辆仓库名称*/
	                  A.CAR_HOUSE_ADDR,	/*仓库地址描述*/
	                  A.CAR_HOUSE_TEL,	/*仓库电话*/
	                  A.CAR_HOUSE_FAX,	/*仓库传真*/
	                  A.CAR_HOUSE_MANAGER,	/*仓库管理者*/
	                  A.ANSWER_CODE,	/*ANSWER仓库编码*/
	                  A.COMPANY_CODE,	/*二级网店编码或者协议单位编码*/
	                  A.CAR_HOUSE_TYPE,	/*仓库类型  201601 本店仓库；（二网的仓库也是他自己的“本店仓库”）2 协议单位仓库（包括调拨网点仓库）；3 主机厂仓库；*/
	                  A.REMARK,	/*备注*/
	                  A.CAR_STORE_USE,	/*仓库用途*/
	                  A.CAR_STORE_CLASS,	/*仓库类别*/
	                  A.DLR_ID,	/*专营店ID*/
	                  A.IS_DEFAULT_ADDR,	/*是否默认搬入地*/
	                  A.IS_ENABLE,	/*是否可用*/
	                  DECODE( A.IS_ENABLE, '1', '启用', '停用') IS_ENABLE_NAME,	/*是否可用*/
	                  A.UPDATE_CONTROL_ID	/*并发控制字段*/
              FROM  T_VE_DB_CAR_STOCK_HOUSE A 	/*整车仓库*/
              WHERE 1=1");
            // With only CAR_STOCK_HOUSE_ID and IS_ENABLE "1", this returns a row only when that
            // house is enabled, which is how the area and place updates test their parent.
            ddb.Sql("IS_ENABLE"
                , @"   AND A.IS_ENABLE=@IS_ENABLE /*是否可用*/");
            // CAR_HOUSE_NAME is keyed too, though the callers in this class pass only the house ID
            // and IS_ENABLE.
            ddb.Sql("CAR_HOUSE_NAME"
                , @"   AND A.CAR_HOUSE_NAME=@CAR_HOUSE_NAME");

            ddb.Sql("CAR_STOCK_HOUSE_ID",
                @"  AND A.CAR_STOCK_HOUSE_ID=@CAR_STOCK_HOUSE_ID");
            return ddb.Query(dicParameter);

        }


        /// <summary>
        /// 装载-库存类型
        /// </summary>
        /// <param name="dicParameter">
        /// <br/>CAR_BRAND_CODE';//品牌编码
        /// <br/>STORE_TYPE_CODE';//库存类型编码
        /// <br/></param>
        public DataTable QueryStoreTypes(IDictionary<string, string> dicParam)
        {
            SqlQueryParser ddb = new SqlQueryParser();
            // Parent lookup rows (LV1) are joined to brand-specific detail rows (LV2) through
            // LV2.ATTRIBUTE1, and to the brand table for its Chinese name. Both lookup rows must
            // be enabled.
            ddb.Sql(@"SELECT LV2.CAR_BRAND_CODE AS CAR_BRAND_CODE /*品牌编码*/,
                                BRD.CAR_BRAND_CN  /*车辆品牌*/,
                               LV1.LOOKUP_VALUE_CODE AS STORE_TYPE_CODE /*库存类型编码*/,
                               LV1.LOOKUP_VALUE_NAME AS STORE_TYPE_CN/*库存类型名称*/,
                               LV2.LOOKUP_VALUE_CODE AS STORE_TYPE_VALUE_CODE/*库存类型明细编码*/,
                               LV2.LOOKUP_VALUE_NAME AS STORE_TYPE_VALUE_CN/*库存类型明细名称*/
                          FROM T_CYVATRA_LOOKUP_VALUE LV1, T_CYVATRA_LOOKUP_VALUE_BRAND LV2,T_MDM_CAR_BRAND BRD
                         WHERE LV2.ATTRIBUTE1 = LV1.LOOKUP_VALUE_CODE AND LV2.CAR_BRAND_CODE=BRD.CAR_BRAND_CODE
                           AND LV2.LOOKUP_TYPE_CODE = 'VE0232'
                           AND LV1.LOOKUP_TYPE_CODE = 'VE0005'
                           AND LV1.IS_ENABLE = '1'
                           AND LV2.IS_ENABLE = '1'
                        ");
            // Each filter is appended only when its key is present in dicParam.
            ddb.Sql("CAR_BRAND_CODE", @"   AND LV2.CAR_BRAND_CODE=@CAR_BRAND_CODE /*品牌编码*/");
            // The parent-code filter matches the LV1 side. The detail-code filter below matches
            // LV2.
            ddb.Sql("STORE_TYPE_CODE", @"   AND LV1.LOOKUP_VALUE_CODE=@STORE_TYPE_CODE /*库存类型编码*/");
            ddb.Sql("STORE_TYPE_VALUE_CODE", @"   AND LV2.LOOKUP_VALUE_CODE=@STORE_TYPE_VALUE_CODE /*库存类型明细编码*/");
            // Within a brand, parent codes sort descending and detail codes numerically, so detail
            // code 10 comes after 9 and not after 1. TO_NUMBER needs those codes to be numeric
            // text.
            ddb.Sql(@" ORDER BY LV2.CAR_BRAND_CODE,
                                  LV1.LOOKUP_VALUE_CODE desc,
                                  TO_NUMBER(LV2.LOOKUP_VALUE_CODE)
                        ");
            return ddb.Query(dicParam);
        }



        /// <summary>
        /// 查询专营店-储位类型
        /// </summary>
        /// <param name="dicParameter">
        /// <br/>STORE_TYPE_CODE';//库存类型编码
        /// <br/></param>
        public DataTable QueryStockType(IDictionary<string, string> dicParam)
        {
            SqlQueryParser ddb = new SqlQueryParser();
            // Same parent-detail pairing without the brand table, reading the detail rows from the
            // plain lookup table. No keyed fragment is registered, so the entries in dicParam add
            // no filter.
            ddb.Sql(@"SELECT LV1.LOOKUP_VALUE_CODE AS STORE_TYPE_CODE /*库存类型编码*/,
                                   LV1.LOOKUP_VALUE_NAME AS STORE_TYPE_CN /*库存类型名称*/,
                                   LV2.LOOKUP_VALUE_CODE AS STORE_TYPE_VALUE_CODE /*库存类型明细编码*/,
                                   LV2.LOOKUP_VALUE_NAME AS STORE_TYPE_VALUE_CN /*库存类型明细名称*/
                              FROM T_CYVATRA_LOOKUP_VALUE       LV1,
                                   T_CYVATRA_LOOKUP_VALUE       LV2       
                             WHERE LV2.ATTRIBUTE1 = LV1.LOOKUP_VALUE_CODE
                               AND LV2.LOOKUP_TYPE_CODE = 'VE0232'
                               AND LV1.LOOKUP_TYPE_CODE = 'VE0005'
                               AND LV1.IS_ENABLE = '1'
                               AND LV2.IS_ENABLE = '1'
                             ORDER BY LV1.LOOKUP_VALUE_CODE desc,
                                  TO_NUMBER(LV2.LOOKUP_VALUE_CODE)
                        ");
            return ddb.Query(dicParam);
        }


        /// <summary>
        /// 修改开关日志记录
        /// </summary>
        /// <param name="dicParam"></param>
        private void SwitchOperatiionLog(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            #region 参数检查
            // All three log fields are required. The callers always set them, and a missing one
            // throws a plain Exception, not a DataAccessException.
            if (!dicParam.ContainsKey("PRO_FUN_NAME") || string.IsNullOrEmpty(dicParam["PRO_FUN_NAME"]))
            {
                throw new Exception("缺少参数[PRO_FUN_NAME]存储过程或方法名称。");
            }
            if (!dicParam.ContainsKey("EXECUTE_STEP") || string.IsNullOrEmpty(dicParam["EXECUTE_STEP"]))
            {
                throw new Exception("缺少参数[EXECUTE_STEP]存储过程或方法执行到什么步骤。");
            }
            if (!dicParam.ContainsKey("P_LOG_MESSAGE") || string.IsNullOrEmpty(dicParam["P_LOG_MESSAGE"]))
            {
                throw new Exception("缺少参数[P_LOG_MESSAGE]日志信息。");
            }
            #endregion
            // MODEL_TYPE and LOG_LEVEL are literals in the statement and the ID comes from a
            // database sequence, so only the three checked values are bound.
            string strSQLInsertLog = @"
            INSERT INTO T_CYVATRA_LOG_INFO(
                ID,
                MODEL_TYPE,
                PRO_FUN_NAME,
                EXECUTE_STEP,
                LOG_LEVEL,
                LOG_MESSAGE,
                LOG_TIME)
              VALUES
              (
                SEQ_CYVATRA_LOGGER_SEQ.NEXTVAL,  /*ID:日志ID*/
                'VE',  /*MODEL_TYPE:模块名称：VE-整车，PA-备件，SE-服务*/
                @PRO_FUN_NAME,  /*PRO_FUN_NAME:存储过程或方法名称*/
                @EXECUTE_STEP,  /*EXECUTE_STEP:存储过程或方法执行到什么步骤*/
                'I',  /*LOG_LEVEL:日志级别：I-信息，E-错误，W-警告*/
                @P_LOG_MESSAGE,  /*LOG_MESSAGE:日志信息*/
                SYSDATE  /*LOG_TIME:日志时间*/
              )";
            // The insert runs in the caller's transaction, the same one as the switch write.
            int iResult = SqlQueryParser.Update(strSQLInsertLog, dicParam, tran, "PRO_FUN_NAME", "EXECUTE_STEP", "P_LOG_MESSAGE");
            // A log insert that affects no rows throws a plain Exception, which rolls back the
            // switch change that triggered it.
            if (iResult == 0)
            {
                throw new Exception("新增日志失败！");
            }
        }

        /// <summary>
        /// 根据用户Id获取用户姓名
        /// </summary>
        /// <param name="user_id"></param>
        /// <returns></returns>
        private string GetUserName(string user_id)
        {
            // The login ID is bound as USER_ID, and callers pass their own USER_ID value straight
            // through.
            IDictionary<string, string> dicParameter = new Dictionary<string, string>();
            dicParameter["USER_ID"] = user_id;

            SqlQueryParser ddb = new SqlQueryParser();
            // Account and employee are joined on EMP_ID. rownum=1 keeps one row among those
            // matching the login, so a login linked to several employees yields just one name.
            ddb.Sql(@"
              SELECT OE.EMP_NAME, OA.LOGIN_ID
                FROM MDM.T_MDM_ORG_ACCOUNT OA, MDM.T_MDM_ORG_EMPLOYEE OE
               WHERE OA.EMP_ID = OE.EMP_ID and rownum=1");
            ddb.Sql("USER_ID", " and OA.LOGIN_ID=@USER_ID");
            DataTable dt = ddb.Query(dicParameter);

            // If no account matches, the name is "".
            if (dt != null && dt.Rows.Count > 0)
                return dt.Rows[0]["EMP_NAME"].ToString();
            else
                return "";
        }

        /// <summary>
        /// 将逗号分隔的值转换为转义后的SQL字符串列表
        /// </summary>
        /// <param name="values"></param>
        /// <returns></returns>
        private static string ToSqlInList(string values)
        {
            // Splits on commas, trims spaces and surrounding quotes, drops empty items, then
            // re-quotes each item with embedded quotes doubled. For example, " A, 'B',,C'D"
            // becomes 'A','B','C''D'.
            var items = values.Split(',')
                .Select(v => v.Trim().Trim('\''))
                .Where(v => v.Length > 0)
                .Select(v => "'" + v.Replace("'", "''") + "'");
            // Returns an empty string when nothing survives the filtering, for example for the
            // input ",".
            return string.Join(",", items);
        }
    }
}
