/*
 * Runs the database checks and writes behind dealer transfer settings and transfer areas, each
 * inside the caller's DbTransaction with a shared string dictionary as input.
 * IsDlrTransferUnusedNum first checks through IsExistsDlrTransferSet that the dealer has quota
 * rows, then sums transfer totals from queries by transfer type and compares them with the
 * requested count. MaintainTransferAreaCity drives MaintainTransferArea and IsExistsCityInArea,
 * and MaintainTransferArea calls IsExistsTransferArea. Several methods write back into the
 * caller's dictionary (AREA_ID, AREA_CODE, CITY_ID, SQL), so later steps read values that earlier
 * steps put there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;
using System.Collections;

namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    /// <summary>
    /// 调拔基础数据设定
    /// </summary>
    public partial class DTransferConfigure
    {
        /// <summary>
        /// 导入验证
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam">发布年份,发布月份,专营店ID,当前需要调拔数</param>
        public bool IsDlrTransferUnusedNum(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // TYPE, TRANSFER_NUM, DLR_ID, YEAR and MONTH are all checked before any query runs. A
            // missing or empty value throws DataAccessException and no database work is done.
            if (!dicParam.ContainsKey("TYPE") || string.IsNullOrEmpty(dicParam["TYPE"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DTransferConfigure.IsDlrTransferUnusedNum,调拨类型不能为空！");
            }

            // TRANSFER_NUM is screened by StringHelper.IsSignlessInter here, well before it is
            // converted with Convert.ToInt32 in the final comparison.
            if (!dicParam.ContainsKey("TRANSFER_NUM") || string.IsNullOrEmpty(dicParam["TRANSFER_NUM"])
                || !StringHelper.IsSignlessInter(dicParam["TRANSFER_NUM"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DTransferConfigure.IsDlrTransferUnusedNum,当前需要调拨数必须为正整数！");
            }

            if (!dicParam.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DTransferConfigure.IsDlrTransferUnusedNum,专营店不能为空！");
            }

            if (!dicParam.ContainsKey("YEAR") || string.IsNullOrEmpty(dicParam["YEAR"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DTransferConfigure.IsDlrTransferUnusedNum,年份不能为空！");
            }

            if (!dicParam.ContainsKey("MONTH") || string.IsNullOrEmpty(dicParam["MONTH"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DTransferConfigure.IsDlrTransferUnusedNum,月份不能为空！");
            }

            // flag starts false and is set to true only by the final comparison, so an unset
            // dealer or a shortfall both return false.
            bool flag = false;
            int UnSales = 0;
            int UnSalesKS = 0;
            DataTable dtNumOne = new DataTable();
            DataTable dtNumTwo = new DataTable();

            //先判断专营店是不是已经设定了调拨指标
            if (IsExistsDlrTransferSet(tran, dicParam))
            {
                // Each case fills UnSales from one or two totals. For example, with TYPE "2", the
                // share check true, a non-group total of 5 and a cross-area total of 3, UnSales is
                // 8.
                switch (dicParam["TYPE"])
                {
                    case "3":
                        //市场调拨总量
                        dtNumOne = QueryMarketTransferNum(tran, dicParam);

                        // When the share check is false, only the market total counts. When it is
                        // true, the non-group total is added to it.
                        if (!IsDlrTransferShare(tran, dicParam))
                        {
                            UnSales = Convert.ToInt32(dtNumOne.Rows[0]["NUM"].ToString().Trim());
                        }
                        else
                        {
                            //非集团客户调拨总量
                            dtNumTwo = QueryNoGroupTransferNum(tran, dicParam);
                            UnSalesKS = Convert.ToInt32(dtNumTwo.Rows[0]["NUM"].ToString().Trim());

                            UnSales = Convert.ToInt32(dtNumOne.Rows[0]["NUM"].ToString().Trim()) + UnSalesKS;
                        }

                        break;
                    case "1":
                        //集团客户调拨总量
                        dtNumOne = QueryGroupTransferNum(tran, dicParam);
                        // Only this case guards against an empty result: with no rows, UnSales
                        // stays 0 and the method returns false for any positive request.
                        if (dtNumOne.Rows.Count > 0)
                        {
                            UnSales = Convert.ToInt32(dtNumOne.Rows[0]["NUM"].ToString().Trim());
                        }
                        break;
                    case "2":
                        //非集团客户调拨总量
                        dtNumOne = QueryNoGroupTransferNum(tran, dicParam);
                        // This mirrors case "3": the non-group total alone, or that total plus the
                        // cross-area total when the share check is true.
                        if (!IsDlrTransferShare(tran, dicParam))
                        {
                            UnSales = Convert.ToInt32(dtNumOne.Rows[0]["NUM"].ToString().Trim());
                        }
                        else
                        {
                            //跨辖区调拨总量
                            dtNumTwo = QueryKSTransferNum(tran, dicParam);
                            UnSalesKS = Convert.ToInt32(dtNumTwo.Rows[0]["NUM"].ToString().Trim());

                            UnSales = Convert.ToInt32(dtNumOne.Rows[0]["NUM"].ToString().Trim()) + UnSalesKS;
                        }
                        break;
                    // Any other non-empty TYPE, such as "4", throws, but only when the dealer has
                    // quota rows. Otherwise the method returns false before TYPE is looked at.
                    default:
                        throw new DataAccessException("不支持的调拨类型");
                }

                // The check passes when the available total is at least the requested count. With
                // UnSales 8, a request of 8 returns true and a request of 9 returns false.
                if (UnSales >= Convert.ToInt32(dicParam["TRANSFER_NUM"]))
                {
                    // 调拨数小于本次导入应该调拨数返回false
                    flag = true;
                }
            }
            else
            {
                // No enabled quota row for this dealer, year and month means the import check
                // fails outright.
                flag = false;
            }
            return flag;
        }

        /// <summary>
        /// 判断一个专营店是否已经设定调拨比例
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        public bool IsExistsDlrTransferSet(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            if (!dicParam.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DTransferConfigure.IsExistsDlrTransferSet,专营店ID不能为空！");
            }

            if (!dicParam.ContainsKey("YEAR") || string.IsNullOrEmpty(dicParam["YEAR"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DTransferConfigure.IsExistsDlrTransferSet,年份不能为空！");
            }

            if (!dicParam.ContainsKey("MONTH") || string.IsNullOrEmpty(dicParam["MONTH"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DTransferConfigure.IsExistsDlrTransferSet,月份不能为空！");
            }

            // Looks for enabled rows in T_VE_DB_ALLOTMAXTAGETINFO matching dealer, year and month.
            // The answer only depends on whether at least one row comes back.
            SqlQueryParser sqlParser = new SqlQueryParser();
            sqlParser.Sql(@"SELECT 1
                          FROM T_VE_DB_ALLOTMAXTAGETINFO A
                         WHERE A.IS_ENABLE = '1'
                        ");
            sqlParser.Sql("DLR_ID", "   AND A.DLR_ID = @DLR_ID", DbDataType.String);
            sqlParser.Sql("YEAR", "   AND A.TV_YEAR = @YEAR", DbDataType.String);
            sqlParser.Sql("MONTH", "   AND A.TV_MONTH = @MONTH", DbDataType.String);
            // CAR_BRAND_CODE is not validated above, but the caller's dictionary is still passed
            // to the brand clause.
            sqlParser.Sql("CAR_BRAND_CODE", "   AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.String);

            // Any returned row gives true. An empty result gives false.
            return sqlParser.Query(dicParam, tran).Rows.Count == 0 ? false : true;
        }

        /// <summary>
        /// 判断一个专营店是否已经设定调拔参数
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="DLR_ID"></param>
        public bool IsExistsDlrAutomaticSet(DbTransaction tran, string DLR_ID)
        {
            if (string.IsNullOrEmpty(DLR_ID))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DTransferConfigure.IsExistsDlrAutomaticSet,专营店ID不能为空！");
            }

            // A fresh dictionary is built that holds only DLR_ID, so the query gets no other
            // parameters.
            IDictionary<string, string> dicParam = new Dictionary<string, string>();
            dicParam["DLR_ID"] = DLR_ID;

            SqlQueryParser sqlParser = new SqlQueryParser();
            sqlParser.Sql(@"SELECT 1
                          FROM T_VE_DB_AUTOOTHERINFO A
                         WHERE A.IS_ENABLE = '1'
                        ");
            sqlParser.Sql("DLR_ID", "   AND A.DLR_ID = @DLR_ID", DbDataType.String);

            return sqlParser.Query(dicParam, tran).Rows.Count == 0 ? false : true;
        }

        /// <summary>
        /// 判断调拨辖区是否已多，辖区名称不能为空
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public bool IsExistsTransferArea(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            if (!dicParam.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DTransferConfigure.IsExistsTransferArea,品牌编码不能为空！");
            }
            if (!dicParam.ContainsKey("AREA_NAME") || string.IsNullOrEmpty(dicParam["AREA_NAME"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DTransferConfigure.IsExistsTransferArea,辖区名称不能为空！");
            }

            // The match is exact on brand and area name among enabled areas. MaintainTransferArea
            // uses it to reject a duplicate name, but only on add.
            SqlQueryParser sqlParser = new SqlQueryParser();
            sqlParser.Sql(@"SELECT 1
                          FROM T_VE_DB_TRANSFERAREA A
                         WHERE 1 = 1
                        ");
            sqlParser.Sql("CAR_BRAND_CODE", "   AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.String);
            sqlParser.Sql("AREA_NAME", "   AND A.AREA_NAME = @AREA_NAME", DbDataType.String);
            // The enabled filter is appended as a plain fragment after the keyed clauses, because
            // this query starts from WHERE 1 = 1.
            sqlParser.Sql("   AND A.IS_ENABLE = '1'\r\n                        ");
            return sqlParser.Query(dicParam, tran).Rows.Count == 0 ? false : true;
        }

        /// <summary>
        /// 城市是否已存于其他辖区中
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable IsExistsCityInArea(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            if (!dicParam.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DTransferConfigure.IsExistsCityInArea,品牌编码不能为空！");
            }

            if (!dicParam.ContainsKey("AREA_NAME") || string.IsNullOrEmpty(dicParam["AREA_NAME"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DTransferConfigure.IsExistsCityInArea,辖区名称不能为空！");
            }
            if (!dicParam.ContainsKey("CITY_ID") || string.IsNullOrEmpty(dicParam["CITY_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DTransferConfigure.IsExistsCityInArea,城市ID不能为空！");
            }

            // Returns one row per other area that already holds the city, with that area's
            // matching city names joined by WM_CONCAT into CITYNAME. Callers treat any row as a
            // conflict.
            SqlQueryParser sqlParser = new SqlQueryParser();
            sqlParser.Sql(@"SELECT T.AREA_ID, T.AREA_NAME, WMSYS.WM_CONCAT(T.CITY_NAME) AS CITYNAME
                          FROM (SELECT A.AREA_ID, A.AREA_NAME, C.CITY_NAME
                                  FROM T_VE_DB_TRANSFERAREA A,
                                       T_VE_DB_AREAANDCITY  B,
                                       T_MDM_ORG_CITY       C
                                 WHERE A.IS_ENABLE = '1'
                                   AND B.IS_ENABLE = '1'
                                   AND C.IS_ENABLE = '1'
                                   AND A.AREA_ID = B.AREA_ID
                                   AND B.CITY_ID = C.CITY_ID
                        ");
            sqlParser.Sql("CITY_ID", "           AND B.CITY_ID = @CITY_ID", DbDataType.String);
            // The clause excluding the given AREA_ID keeps an area's own cities from counting as a
            // conflict. The caller's AREA_ID is the new GUID on add and the edited area on modify.
            sqlParser.Sql("AREA_ID", "           AND A.AREA_ID <> @AREA_ID", DbDataType.String);
            // The subquery's closing parenthesis and its alias T live in this brand fragment. The
            // required-brand check above is what keeps this key present.
            sqlParser.Sql("CAR_BRAND_CODE", "           AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE) T", DbDataType.String);
            sqlParser.Sql(@" GROUP BY T.AREA_ID, T.AREA_NAME
                        ");
            return sqlParser.Query(dicParam, tran);
        }

        /// <summary>
        /// 调拨辖区信息查询
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam">AREA_NAME:辖区名称  CITY_ID:城市</param>
        /// <returns></returns>
        public IDictionary<string, object> QueryTransferAreaAndCity(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // The caller's CITY_ID is rewritten in place, so "110,120" becomes "110','120". The
            // city filter below turns it back into a list.
            if (dicParam.ContainsKey("CITY_ID") && !string.IsNullOrEmpty(dicParam["CITY_ID"]))
            {
                dicParam["CITY_ID"] = dicParam["CITY_ID"].Replace(",", "','");
            }
            SqlQueryParser sqlParser = new SqlQueryParser();
            // Areas are left-joined to their city links, so an area with no cities still appears.
            // Its link IS_ENABLE is then null, and DECODE shows it as 禁用 because null does not
            // match '1'.
            sqlParser.Sql(@"SELECT * FROM (SELECT BR.CAR_BRAND_CN,
                           B.AREA_ID,
                           B.AREA_NAME,
                           WMSYS.WM_CONCAT(C.CITY_NAME) AS CITY_NAME,
                           WMSYS.WM_CONCAT(C.CITY_ID) AS CITY_ID,
                           A.IS_ENABLE,
                           DECODE(A.IS_ENABLE, '1', '启用', '禁用') AS IS_ENABLE_NAME,
                           B.UPDATE_CONTROL_ID,
                           B.CAR_BRAND_CODE
                      FROM T_VE_DB_TRANSFERAREA B
                     INNER JOIN T_MDM_CAR_BRAND BR ON B.CAR_BRAND_CODE = BR.CAR_BRAND_CODE
                                                  AND B.IS_ENABLE = '1'
                      LEFT JOIN T_VE_DB_AREAANDCITY A ON A.AREA_ID = B.AREA_ID
                      LEFT JOIN T_MDM_ORG_CITY C ON C.CITY_ID = A.CITY_ID
                                                AND C.IS_ENABLE = '1'
                     WHERE 1 = 1");
            // AREA_NAME is matched with wildcards on both sides, so a partial name finds every
            // area containing it.
            sqlParser.Like("AREA_NAME", "   AND B.AREA_NAME LIKE @AREA_NAME", PercentSignStyle.Both);
            // This IS_ENABLE filter applies to the area-city link table A, not to the area table
            // B.
            sqlParser.Sql("IS_ENABLE", "   AND A.IS_ENABLE = @IS_ENABLE", DbDataType.String);
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                // Brand codes are split on commas and each becomes a quoted literal. For example,
                // " A ,'B'" becomes 'A','B', and any embedded quote is doubled before wrapping.
                string[] brands = dicParam["CAR_BRAND_CODE"].Split(',');
                for (int b = 0; b < brands.Length; b++)
                {
                    brands[b] = "'" + brands[b].Trim().Trim('\'').Replace("'", "''") + "'";
                }
                sqlParser.Sql("AND B.CAR_BRAND_CODE  IN (" + string.Join(",", brands) + ")");
            }
            // The grouping yields one row per area, brand and link state. The outer query aliased
            // AA lets the city filter below test the concatenated CITY_ID.
            sqlParser.Sql(@"  GROUP BY B.AREA_ID,
                              B.AREA_NAME,
                              B.AREA_ID,
                              A.IS_ENABLE,
                              B.UPDATE_CONTROL_ID,
                              B.CAR_BRAND_CODE,
                              BR.CAR_BRAND_CN
                     ORDER BY B.AREA_ID ) AA WHERE 1=1 ");
            //城市编码
            if (dicParam.ContainsKey("CITY_ID") && dicParam["CITY_ID"] != null && dicParam["CITY_ID"].ToString() != "")
            {
                // Undoes the earlier quote insertion, so "110','120" splits back to 110 and 120.
                string[] citys = dicParam["CITY_ID"].Replace("','", ",").Split(',');
                sqlParser.Sql(" AND (");
                for (int i = 0; i < citys.Length; i++)
                {
                    // Each test wraps both the concatenated list and the id in commas, so
                    // ",110,120," contains ",120,", while id 11 cannot match 110. All tests but
                    // the last end in OR, and the last closes the bracket.
                    if (i < citys.Length - 1)
                        sqlParser.Sql("instr(',' || RTRIM(AA.CITY_ID) || ',',',' || '" + citys[i].ToString().Replace("'", "''") + "' || ',') >=1 OR");
                    else
                        sqlParser.Sql("instr(',' || RTRIM(AA.CITY_ID) || ',',',' || '" + citys[i].ToString().Replace("'", "''") + "' || ',') >=1 )");
                }

            }

            // The result is the paged dictionary returned by QueryPage, built from the caller's
            // parameters. null is passed where the other methods pass the transaction.
            return sqlParser.QueryPage(dicParam, null);
        }

        /// <summary>
        /// 维护调拨辖区信息
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam">
        /// OPERATE_TYPE:操作类型
        /// AREA_NAME:辖区名称
        /// CAR_BRAND_CODE:品牌编码
        /// USER_ID:用户ID
        /// </param>
        /// <returns></returns>
        public IDictionary<string, object> MaintainTransferArea(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            IDictionary<string, object> dicRtn = new Dictionary<string, object>();
            if (!dicParam.ContainsKey("OPERATE_TYPE") || string.IsNullOrEmpty(dicParam["OPERATE_TYPE"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DTransferConfigure.MaintainTransferArea,操作类型不能为空！");
            }
            if (!dicParam.ContainsKey("AREA_NAME") || string.IsNullOrEmpty(dicParam["AREA_NAME"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DTransferConfigure.MaintainTransferArea,辖区名称不能为空！");
            }
            if (!dicParam.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DTransferConfigure.MaintainTransferArea,品牌编码不能为空！");
            }
            if (!dicParam.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DTransferConfigure.MaintainTransferArea,用户ID不能为空！");
            }
            string strSql = "";
            int n = 0;
            string strAreaID = string.Empty;
            // Which branch runs depends on the value under OperationType.操作Key值定义. The
            // OPERATE_TYPE check above only makes sure that key is non-empty.
            if (dicParam[OperationType.操作Key值定义] == OperationType.新增)
            {
                if (IsExistsTransferArea(tran, dicParam))
                {
                    throw new DataAccessException("辖区名称已存在！");
                }

                // On add, AREA_CODE is stored empty and a new GUID becomes AREA_ID. Both are
                // written into the caller's dictionary, so later steps in MaintainTransferAreaCity
                // see them.
                dicParam["AREA_CODE"] = "";
                strAreaID = StringHelper.GetGUID();
                dicParam["AREA_ID"] = strAreaID;
                strSql = @"INSERT INTO T_VE_DB_TRANSFERAREA /*调拔辖区信息表*/
                (AREA_ID, AREA_CODE, AREA_NAME, CAR_BRAND_CODE, CREATOR, MODIFIER)
              VALUES
                (@AREA_ID, /*AREA_ID:ID*/
                 @AREA_CODE, /*AREA_CODE:辖区编码*/
                 @AREA_NAME, /*AREA_NAME:辖区名称*/
                 @CAR_BRAND_CODE, /*CAR_BRAND_CODE:品牌编码*/
                 @USER_ID, /*CREATOR:创建人*/
                 @USER_ID /*MODIFIER:修改人*/)";
                // The name list limits which dictionary entries are bound. USER_ID fills both
                // CREATOR and MODIFIER.
                n = SqlQueryParser.Update(strSql, dicParam, tran, new string[] { "AREA_ID", "AREA_CODE", "AREA_NAME", "CAR_BRAND_CODE", "USER_ID" });
            }
            // Modify needs AREA_ID and UPDATE_CONTROL_ID from the caller. The duplicate-name check
            // is not run on this path.
            if (dicParam[OperationType.操作Key值定义] == OperationType.修改)
            {
                if (!dicParam.ContainsKey("AREA_ID") || string.IsNullOrEmpty(dicParam["AREA_ID"]))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DTransferConfigure.MaintainTransferArea,辖区ID不能为空！");
                }
                if (!dicParam.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DTransferConfigure.MaintainTransferArea,并发控制ID不能为空！");
                }
                // The update only matches when the stored control id still equals the one the
                // caller read. It then replaces that id with a new SYS_GUID, so a second save
                // using the old id updates no row.
                strSql = @"UPDATE T_VE_DB_TRANSFERAREA A /*调拔辖区信息表*/
                 SET A.AREA_NAME         = @AREA_NAME, /*辖区名称*/
                     A.MODIFIER          = @USER_ID, /*修改人*/
                     A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
               WHERE 1 = 1
                 AND A.AREA_ID = @AREA_ID
                 AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID";
                n = SqlQueryParser.Update(strSql, dicParam, tran, new string[] { "AREA_NAME", "USER_ID", "AREA_ID", "UPDATE_CONTROL_ID" });
            }
            // Zero affected rows throws ConcurrencyException. This covers a stale control id, a
            // missing AREA_ID row, and an operation type that is neither add nor modify, since n
            // then stays 0.
            if (n <= 0)
            {
                throw new ConcurrencyException("保存失败");
            }
            // Only the add path returns AREA_ID. MaintainTransferAreaCity reads this key after an
            // add.
            if (dicParam[OperationType.操作Key值定义] == OperationType.新增)
            {
                dicRtn["AREA_ID"] = strAreaID;
            }
            dicRtn[MessageType.消息返回标记] = "1";
            dicRtn[MessageType.用户提醒信息] = "新增辖区信息成功！";
            return dicRtn;
        }

        /// <summary>
        /// 维护调拨辖区城市关系
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam">
        /// OPERATE_TYPE:操作类型
        /// AREA_NAME:辖区名称
        /// CITY_ID:城市ID
        /// CAR_BRAND_CODE:品牌编码
        /// USER_ID:用户ID
        /// </param>
        /// <returns></returns>
        public IDictionary<string, object> MaintainTransferAreaCity(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            IDictionary<string, object> dicRtn = new Dictionary<string, object>();
            if (!dicParam.ContainsKey("OPERATE_TYPE") || string.IsNullOrEmpty(dicParam["OPERATE_TYPE"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DTransferConfigure.MaintainTransferAreaCity,操作类型不能为空！");
            }
            if (!dicParam.ContainsKey("AREA_NAME") || string.IsNullOrEmpty(dicParam["AREA_NAME"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DTransferConfigure.MaintainTransferAreaCity,辖区名称不能为空！");
            }
            if (!dicParam.ContainsKey("CITY_ID") || string.IsNullOrEmpty(dicParam["CITY_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DTransferConfigure.MaintainTransferAreaCity,城市ID不能为空！");
            }
            if (!dicParam.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DTransferConfigure.MaintainTransferAreaCity,品牌编码不能为空！");
            }
            if (!dicParam.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DTransferConfigure.MaintainTransferAreaCity,用户ID不能为空！");
            }
            // The comma list is split once up front. dicParam["CITY_ID"] is then overwritten with
            // one city at a time, so after this method it holds the last city handled.
            string[] arrCity = dicParam["CITY_ID"].Split(',');
            string strSql = "";
            int n = 0;
            if (dicParam[OperationType.操作Key值定义] == OperationType.新增)
            {
                #region 新增
                // The area row is inserted first so its new id can be bound on each link. The
                // returned AREA_ID is also written back into dicParam.
                dicParam["AREA_ID"] = MaintainTransferArea(tran, dicParam)["AREA_ID"].ToString();
                // All cities are checked before any link is inserted, so a conflict on any city
                // throws with no link rows written by this call.
                foreach (string city in arrCity)
                {
                    dicParam["CITY_ID"] = city;
                    dicParam["SQL"] = "判断城市是否已存在其他辖区中";
                    DataTable dt = IsExistsCityInArea(tran, dicParam);
                    if (dt.Rows.Count > 0)
                    {
                        throw new DataAccessException("城市【" + dt.Rows[0]["CITYNAME"] + "】已存在于辖区【" + dt.Rows[0]["AREA_NAME"] + "】中，");
                    }
                }
                // One T_VE_DB_AREAANDCITY row is inserted per city, each with a SYS_GUID key.
                // IS_ENABLE comes from the caller's dictionary and is not checked here.
                foreach (string city in arrCity)
                {
                    dicParam["CITY_ID"] = city;
                    strSql = @"INSERT INTO T_VE_DB_AREAANDCITY /*辖区与城市关系*/
                (AREAANDCITY_ID, AREA_ID, CITY_ID,IS_ENABLE, CREATOR, MODIFIER,CAR_BRAND_CODE)
              VALUES
                (SYS_GUID(), /*AREAANDCITY_ID:辖区城市关系ID*/
                 @AREA_ID, /*AREA_ID:辖区ID*/
                 @CITY_ID, /*CITY_ID:城市ID*/
                 @IS_ENABLE,/*是否启用*/
                 @USER_ID, /*CREATOR:创建人*/
                 @USER_ID, /*MODIFIER:最后更新人员*/
                 @CAR_BRAND_CODE)";
                    // A zero row count on any single insert throws ConcurrencyException and stops
                    // the loop.
                    n = SqlQueryParser.Update(strSql, dicParam, tran, new string[] { "AREA_ID", "CITY_ID", "IS_ENABLE", "USER_ID","CAR_BRAND_CODE" });
                    if (n <= 0)
                    {
                        throw new ConcurrencyException("保存失败");
                    }
                }
                #endregion
            }
            if (dicParam[OperationType.操作Key值定义] == OperationType.修改)
            {
                #region 修改
                // This updates the area name and rotates its control id first. AREA_ID and
                // UPDATE_CONTROL_ID must already be in dicParam, because MaintainTransferArea
                // checks them.
                MaintainTransferArea(tran, dicParam);
                dicParam["SQL"] = "判断城市是否已存在其他辖区中";
                foreach (string city in arrCity)
                {
                    dicParam["CITY_ID"] = city;
                    // On modify, each city is checked just before the delete and reinsert that
                    // follow it in the same loop pass.
                    DataTable dt = IsExistsCityInArea(tran, dicParam);
                    if (dt.Rows.Count > 0)
                    {
                        throw new DataAccessException("城市【" + dt.Rows[0]["CITYNAME"] + "】已存在于辖区【" + dt.Rows[0]["AREA_NAME"] + "】中，");
                    }

                    //维护城市
                    strSql = @"      DELETE FROM T_VE_DB_AREAANDCITY WHERE AREA_ID = @AREA_ID";
                    // Every link of the area is deleted, then the inner loop reinserts the full
                    // city list. This happens on each pass of the outer loop.
                    n = SqlQueryParser.Update(strSql, dicParam, tran, new string[] { "AREA_ID" });
                    // The inner loop reuses dicParam["CITY_ID"] for each city in turn. The outer
                    // loop sets it again at the start of its next pass.
                    foreach (string cityId in arrCity)
                    {
                        dicParam["CITY_ID"] = cityId;
                        strSql = @"INSERT INTO T_VE_DB_AREAANDCITY /*辖区与城市关系*/
                (AREAANDCITY_ID, AREA_ID, CITY_ID,IS_ENABLE, CREATOR, MODIFIER,CAR_BRAND_CODE)
              VALUES
                (SYS_GUID(), /*AREAANDCITY_ID:辖区城市关系ID*/
                 @AREA_ID, /*AREA_ID:辖区ID*/
                 @CITY_ID, /*CITY_ID:城市ID*/
                 @IS_ENABLE,/*是否启用*/
                 @USER_ID, /*CREATOR:创建人*/
                 @USER_ID ,/*MODIFIER:最后更新人员*/
                 @CAR_BRAND_CODE)";
                        n = SqlQueryParser.Update(strSql, dicParam, tran, new string[] { "AREA_ID", "CITY_ID","IS_ENABLE", "USER_ID","CAR_BRAND_CODE" });
                        if (n <= 0)
                        {
                            throw new ConcurrencyException("保存失败");
                        }
                    }
                }
                #endregion
            }
            dicRtn[MessageType.消息返回标记] = "1";
            dicRtn[MessageType.用户提醒信息] = "保存成功！";
            return dicRtn;
        }
    }
}
