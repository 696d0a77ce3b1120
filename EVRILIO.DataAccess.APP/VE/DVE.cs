/*
 * Reads and writes the vehicle catalogue (brands, series, car types and their configuration
 * values), test-drive routes, accessories, negotiation fee items and upload size limits, mostly
 * through one shared SqlQueryParser that each method clears and then fills with SQL text and keyed
 * fragments. Queries return either a DataTable or a paged dictionary, and writes return the
 * integer that the parser's Update call yields. Most deletes are soft: they set IS_ENABLE to '0'.
 * Rows carrying UPDATE_CONTROL_ID are matched on the caller's copy of that token, so a write with
 * a stale token matches no row. The configuration items sit in the lookup table under type
 * 'APP0002', where the ORDER_NO values are shifted up or down around inserts and deletes.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using EVRILIO.Tools;
using VELTALIX.TEC.Data.Data2;
using System.Data;


namespace EVRILIO.DataAccess.APP.VE
{
    /// <summary>
    /// Holds no state but the parser field, so every public method builds its statement from
    /// scratch and depends on no earlier call, apart from the helpers that the configuration
    /// inserts call on purpose before they build their own statement.
    /// </summary>
    public class DVE
    {

        /// <summary>
        /// One builder is shared by every method, and each method clears it before use. A method
        /// that calls a helper such as CarTypeConfigMaxOrder must therefore finish with the
        /// helper's result before it starts its own statement, and two calls running at once on one
        /// instance would be writing into the same builder.
        /// </summary>
        private SqlQueryParser parser = new SqlQueryParser();

        /// <summary>
        /// 查询车辆品牌和车系信息
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryCarInfo(IDictionary<string, string> dicData)
        {
            // Clearing first drops any text left over from the previous method on this instance.
            parser.Clear();
            // The @KEYWORD parameter is tested against both the series name and the brand name, so
            // a row is returned when either one matches. Both sides of the join must be enabled,
            // so a series whose brand has been soft-deleted does not appear.
            parser.Sql(@"SELECT A.APP_CAR_SERIES_ID,
                    A.CAR_SERIES_ID,
                    A.CAR_SERIES_CODE,
                    A.CAR_SERIES_CN,
                    A.REMARK,
                    B.APP_CAR_BRAND_ID,
                    B.CAR_BRAND_CN,
                    A.UPDATE_CONTROL_ID
                    FROM T_APP_DB_CAR_SERIES A
                    JOIN T_APP_DB_CAR_BRAND B
                    ON A.CAR_BRAND_CODE = B.APP_CAR_BRAND_ID
                    WHERE 1=1 AND A.IS_ENABLE = '1' AND B.IS_ENABLE = '1'").Like("KEYWORD", " AND (A.CAR_SERIES_CN like @KEYWORD  OR B.CAR_BRAND_CN like @KEYWORD)",PercentSignStyle.Both);

            // The same dicData carries the filter values and whatever paging keys QueryPage reads,
            // and the result is the dictionary that QueryPage builds.
            IDictionary<string, object> dic = parser.QueryPage(dicData, null);
            return dic;
        }


        /// <summary>
        /// 获取车辆品牌信息
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public IDictionary<string, object> GetCarBrand(IDictionary<string, string> dicData)
        {
            // Clears the shared builder before building this brand query.
            parser.Clear();
            // DECODE turns IS_PRODUCT '1' into the first label. Any other value, NULL included,
            // falls through to the second label, and the raw IS_PRODUCT is returned next to it.
            parser.Sql(@"SELECT APP_CAR_BRAND_ID,
                        CAR_BRAND_CN,
                        CAR_BRAND_ID,
                        ORDER_NO,
                        REMARK,
                         IS_PRODUCT,
                        DECODE(IS_PRODUCT,'1','产品','竞品') AS IS_PRODUCT_CN,
                        UPDATE_CONTROL_ID
                          FROM T_APP_DB_CAR_BRAND
                         WHERE IS_ENABLE = '1'")
                        .Sql("CAR_BRAND_CN", "AND CAR_BRAND_CN = @CAR_BRAND_CN")
                        .Sql(" ORDER BY ORDER_NO ASC");

            IDictionary<string, object> dic = parser.QueryPage(dicData, null);
            return dic;
        }

        /// <summary>
        /// 获取车系信息
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public IDictionary<string, object> GetCarSeries(IDictionary<string, string> dicData)
        {
            // Clears the shared builder before building this series query.
            parser.Clear();
            // Only the series has to be enabled here, unlike QueryCarInfo, which also requires the
            // brand to be enabled. The brand filter is bound on B.APP_CAR_BRAND_ID, which equals
            // A.CAR_BRAND_CODE through the join.
            parser.Sql(@"SELECT A.APP_CAR_SERIES_ID,
                                   A.CAR_SERIES_ID,
                                   A.CAR_SERIES_CODE,
                                   A.CAR_SERIES_CN,
                                   A.REMARK,
                                   A.UPDATE_CONTROL_ID,
                                   A.CAR_BRAND_CODE,
                                   A.ORDER_NO,
                                   B.APP_CAR_BRAND_ID,
                                   B.CAR_BRAND_CN
                              FROM T_APP_DB_CAR_SERIES A
                              JOIN T_APP_DB_CAR_BRAND B
                                ON A.CAR_BRAND_CODE = B.APP_CAR_BRAND_ID
                             WHERE A.IS_ENABLE = '1'")
                .Sql("APP_CAR_BRAND_ID", " AND B.APP_CAR_BRAND_ID = @APP_CAR_BRAND_ID")
                .Like("CAR_SERIES_CN", " AND CAR_SERIES_CN LIKE @CAR_SERIES_CN")
                .Sql(" ORDER BY A.ORDER_NO ASC");
            IDictionary<string, object> dic = parser.QueryPage(dicData, null);
            return dic;
        }
        /// <summary>
        /// 获取车型信息
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable GetCarType(IDictionary<string, string> dicData)
        {
            // Clears the shared builder before building this car type query.
            parser.Clear();
            // The two joins exist only so that the rows can be filtered by brand or by series.
            // Only the car type columns (A.*) come back, and only the car type's own IS_ENABLE is
            // checked.
            parser.Sql(@"SELECT A.*
                              FROM T_APP_DB_CAR_TYPE A
                              JOIN T_APP_DB_CAR_SERIES B ON A.CAR_SERIES_ID = B.APP_CAR_SERIES_ID
                              JOIN T_APP_DB_CAR_BRAND C ON C.APP_CAR_BRAND_ID = B.CAR_BRAND_CODE
                             WHERE 1 = 1
                             AND A.IS_ENABLE = '1'")
                .Sql("APP_CAR_BRAND_ID", " AND C.APP_CAR_BRAND_ID = @APP_CAR_BRAND_ID")
                .Sql("APP_CAR_SERIES_ID", "  AND B.APP_CAR_SERIES_ID  = @APP_CAR_SERIES_ID");
            // Unlike the series and brand lists, this result is not paged and is returned as a
            // plain DataTable.
            DataTable dicCarType = parser.Query(dicData, null);
            return dicCarType;
        }
        /// <summary>
        /// 保存车型信息
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public int SaveCarType(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // An empty APP_CAR_TYPE_ID selects the insert and any other value selects the update,
            // so a new car type must be sent with the key present and an empty value.
            int AppCarTypeID = 0;
            if (dicData["APP_CAR_TYPE_ID"].ToString() == "")
            {
                // CAR_TYPE_ID is written as a fixed literal instead of a parameter, so it is
                // absent from the list of bound names that follows the statement. The returned int
                // is the result of the Update call, not a key read back from the table.
                AppCarTypeID = SqlQueryParser.Update(@"INSERT INTO T_APP_DB_CAR_TYPE
                  (CAR_SERIES_ID,
                   CAR_TYPE_ID,
                   CAR_TYPE_CN,
                   BIT_CODE,
                   OFFICE_SUGGESTION_PRICE,
                   REMARK)
                VALUES
                  (@CAR_SERIES_ID,
                   '未知',
                   @CAR_TYPE_CN,
                   @BIT_CODE,
                   @OFFICE_SUGGESTION_PRICE,
                   @REMARK)", dicData, tran, "CAR_SERIES_ID", "CAR_TYPE_CN", "BIT_CODE", "OFFICE_SUGGESTION_PRICE", "REMARK"
                );

            }
            else
            {
                // The row is matched on both its id and the caller's UPDATE_CONTROL_ID, and
                // sys_guid() then replaces the token. A second save that still holds the old token
                // matches nothing and returns the count from the Update call, which the caller can
                // test.
                AppCarTypeID = SqlQueryParser.Update(@"UPDATE T_APP_DB_CAR_TYPE
                SET CAR_TYPE_CN             = @CAR_TYPE_CN,
                    BIT_CODE                = @BIT_CODE,
                    OFFICE_SUGGESTION_PRICE = @OFFICE_SUGGESTION_PRICE,
                    REMARK                  = @REMARK,
                    UPDATE_CONTROL_ID = sys_guid()
                WHERE APP_CAR_TYPE_ID = @APP_CAR_TYPE_ID
                AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID", dicData, tran, "CAR_TYPE_CN", "BIT_CODE", "OFFICE_SUGGESTION_PRICE", "REMARK", "APP_CAR_TYPE_ID", "UPDATE_CONTROL_ID"
                );
            }
            return AppCarTypeID;
        }
        /// <summary>
        /// 删除车型信息
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public int DelCarType(IDictionary<string, string> dicData)
        {
            // Clears the shared builder before building the soft delete.
            int AppCarTypeID = 0;
            parser.Clear();
            // WHERE 1=1 lets each keyed condition begin with AND. The caller must send both
            // APP_CAR_TYPE_ID and UPDATE_CONTROL_ID to narrow the update to one current row.
            parser.Sql(@"UPDATE T_APP_DB_CAR_TYPE
                           SET IS_ENABLE = '0'
                         WHERE  1=1 ")
                .Sql("APP_CAR_TYPE_ID", " AND APP_CAR_TYPE_ID = @APP_CAR_TYPE_ID")
                .Sql("UPDATE_CONTROL_ID", " AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID");
            AppCarTypeID = parser.Update(dicData);
            return AppCarTypeID;

        }

        /// <summary>
        /// 删除车辆品牌信息
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public int DelCarBrand(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // The value returned is the result of the last of the three updates, the one on the
            // brand table.
            int AppCarBrandID = 0;
            // The comma-separated brand ids are turned into numbered keys. For example, "7,'9'"
            // becomes APP_CAR_BRAND_ID_0 = "7" and APP_CAR_BRAND_ID_1 = "9", and this dictionary
            // is the only parameter source for the statements below.
            IDictionary<string, string> brandIds = SplitIdList(dicData["APP_CAR_BRAND_ID"], "APP_CAR_BRAND_ID_");
            parser.Clear();
            /*将车型车系删除标志设置为0*/
            parser.Sql("UPDATE T_APP_DB_CAR_TYPE\r\n                           SET IS_ENABLE = '0'\r\n                         WHERE CAR_SERIES_ID IN\r\n                               (SELECT APP_CAR_SERIES_ID\r\n                                  FROM T_APP_DB_CAR_SERIES\r\n                                 WHERE CAR_BRAND_CODE IN (");
            AppendIdList(brandIds.Count, "APP_CAR_BRAND_ID_");
            parser.Sql(")) ");
            // All three updates run in the caller's transaction, so they can be committed or
            // rolled back together.
            AppCarBrandID = parser.Update(brandIds, tran);
            parser.Clear();
            parser.Sql("UPDATE T_APP_DB_CAR_SERIES\r\n                           SET IS_ENABLE = '0'\r\n                         WHERE CAR_BRAND_CODE IN (");
            AppendIdList(brandIds.Count, "APP_CAR_BRAND_ID_");
            parser.Sql(")");
            // The second step disables the series themselves, and the id list is rebuilt because
            // the builder was cleared.
            AppCarBrandID = parser.Update(brandIds, tran);
            parser.Clear();
            parser.Sql("UPDATE T_APP_DB_CAR_BRAND\r\n                           SET IS_ENABLE = '0'\r\n                         WHERE APP_CAR_BRAND_ID IN (");
            AppendIdList(brandIds.Count, "APP_CAR_BRAND_ID_");
            parser.Sql(")");
            // The last step disables the brands. Its count replaces the earlier ones as the
            // method's result.
            AppCarBrandID = parser.Update(brandIds, tran);

            // Returns only the brand-level count; the counts from the car type and series updates
            // are discarded.
            return AppCarBrandID;
        }

        /// <summary>
        /// Turns a comma-separated id string into keys made from the prefix plus a running index. A
        /// null input is treated as an empty string, so it produces an empty dictionary.
        /// </summary>
        private IDictionary<string, string> SplitIdList(string idList, string prefix)
        {
            IDictionary<string, string> ids = new Dictionary<string, string>();
            // Splitting on ',' keeps empty pieces, and those are dropped by the check below.
            foreach (string part in (idList ?? "").Split(','))
            {
                // Spaces are trimmed first and single quotes second, so " '12' " becomes "12". A
                // quote inside the value is kept.
                string id = part.Trim().Trim('\'');
                if (id != "")
                {
                    // The index is the current count, not the position in the list, so the keys
                    // stay gapless. For example, "A,,B" gives prefix0 = A and prefix1 = B.
                    // Repeated ids are kept as separate entries.
                    ids[prefix + ids.Count] = id;
                }
            }
            return ids;
        }

        /// <summary>
        /// Writes one placeholder per key that SplitIdList made, and it relies on the same prefix
        /// and the same 0-based numbering.
        /// </summary>
        private void AppendIdList(int count, string prefix)
        {
            for (int i = 0; i < count; i++)
            {
                // Only the first placeholder has no leading comma. For a count of 3 it appends
                // "@P0", ",@P1" and ",@P2", which together make the list inside the surrounding IN
                // ( ).
                parser.Sql(prefix + i, (i == 0 ? "@" : ",@") + prefix + i);
            }
        }

        /// <summary>
        /// 保存品牌信息
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public int SaveCarBrand(IDictionary<string, string> dicData)
        {
            // Holds the result of the Update call below.
            int AppCarBrandID = 0;
            // A present, non-empty APP_CAR_BRAND_ID means an edit and anything else means a new
            // brand. The update path also needs UPDATE_CONTROL_ID, because it is part of the
            // match.
            if (dicData.ContainsKey("APP_CAR_BRAND_ID") && dicData["APP_CAR_BRAND_ID"] != "")
            {
                // No transaction is passed here, so this write stands on its own. The row is
                // matched on id plus token, so a stale token changes nothing.
                AppCarBrandID = SqlQueryParser.Update(@"UPDATE T_APP_DB_CAR_BRAND
                                                       SET CAR_BRAND_CN = @CAR_BRAND_CN,
                                                           CAR_BRAND_ID = @CAR_BRAND_ID,
                                                           ORDER_NO     = @ORDER_NO,
                                                           REMARK       = @REMARK,
                                                           IS_PRODUCT = @IS_PRODUCT
                                                     WHERE APP_CAR_BRAND_ID = @APP_CAR_BRAND_ID
                                                       AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID", dicData, null, "CAR_BRAND_CN", "CAR_BRAND_ID", "ORDER_NO", "REMARK", "APP_CAR_BRAND_ID", "UPDATE_CONTROL_ID", "IS_PRODUCT");
            }
            else
            {
                AppCarBrandID = SqlQueryParser.Update(@"INSERT INTO T_APP_DB_CAR_BRAND
                                          (CAR_BRAND_CN, CAR_BRAND_ID, ORDER_NO, REMARK,IS_PRODUCT)
                                        VALUES
                                          (@CAR_BRAND_CN, @CAR_BRAND_ID, @ORDER_NO, @REMARK,@IS_PRODUCT)", dicData, null, "CAR_BRAND_CN", "CAR_BRAND_ID", "ORDER_NO", "REMARK", "IS_PRODUCT");
            }
            return AppCarBrandID;
        }
        /// <summary>
        /// 删除车系
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public int DelCarSeries(IDictionary<string, string> dicData)
        {
            // Like DelCarBrand, the method returns only the count from the last update, here the
            // series table.
            int AppCarSeriesID = 0;
            // The series ids are parsed into numbered keys in the same way as the brand ids.
            IDictionary<string, string> seriesIds = SplitIdList(dicData["APP_CAR_SERIES_ID"], "APP_CAR_SERIES_ID_");
            parser.Clear();
            parser.Sql(@"UPDATE T_APP_DB_CAR_TYPE
                           SET IS_ENABLE = '0'
                         WHERE CAR_SERIES_ID IN (");
            AppendIdList(seriesIds.Count, "APP_CAR_SERIES_ID_");
            parser.Sql(")");
            // Car types under the listed series are disabled first. No transaction is passed, so
            // this step and the next are separate writes.
            AppCarSeriesID = parser.Update(seriesIds);

            parser.Clear();
            parser.Sql(@"UPDATE T_APP_DB_CAR_SERIES
                           SET IS_ENABLE = '0'
                         WHERE APP_CAR_SERIES_ID IN (");
            AppendIdList(seriesIds.Count, "APP_CAR_SERIES_ID_");
            parser.Sql(")");
            // The series rows are then disabled. Any series id that matched nothing simply adds no
            // count.
            AppCarSeriesID = parser.Update(seriesIds);
            return AppCarSeriesID;
        }
        /// <summary>
        /// 保存车系信息
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public int SaveCarSeries(IDictionary<string, string> dicData)
        {
            int AppCarSeriesID = 0;
            // Chooses between update and insert by whether APP_CAR_SERIES_ID is present and
            // non-empty. The update also matches on UPDATE_CONTROL_ID, so the caller must send the
            // token it read.
            if (dicData.ContainsKey("APP_CAR_SERIES_ID") && dicData["APP_CAR_SERIES_ID"] != "")
            {
                AppCarSeriesID = SqlQueryParser.Update(@"UPDATE T_APP_DB_CAR_SERIES
                           SET CAR_SERIES_ID   = @CAR_SERIES_ID,
                               CAR_SERIES_CODE = @CAR_SERIES_CODE,
                               CAR_SERIES_CN   = @CAR_SERIES_CN,
                               REMARK          = @REMARK,
                               CAR_BRAND_CODE  = @CAR_BRAND_CODE
                         WHERE 1=1 AND APP_CAR_SERIES_ID = @APP_CAR_SERIES_ID AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID", dicData, null, "CAR_SERIES_ID", "CAR_SERIES_CODE", "CAR_SERIES_CN", "REMARK", "CAR_BRAND_CODE", "APP_CAR_SERIES_ID", "UPDATE_CONTROL_ID");
            }
            else
            {
                AppCarSeriesID = SqlQueryParser.Update(@"INSERT INTO T_APP_DB_CAR_SERIES
                            (CAR_SERIES_ID, CAR_SERIES_CODE, CAR_SERIES_CN, REMARK, CAR_BRAND_CODE)
                        VALUES
                            (@CAR_SERIES_ID,
                            @CAR_SERIES_CODE,
                            @CAR_SERIES_CN,
                            @REMARK,
                            @CAR_BRAND_CODE)", dicData, null, "CAR_SERIES_ID", "CAR_SERIES_CODE", "CAR_SERIES_CN", "REMARK", "CAR_BRAND_CODE");
            }
            return AppCarSeriesID;
        }


        /// <summary>
        /// 查询车型配置信息
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable QueryCarTypeConfig(IDictionary<string, string> dicData)
        {
            // Clears the shared builder before building the configuration query.
            parser.Clear();
            // The CAR_TYPE_ID fragment lands in the LEFT JOIN's ON clause, before the WHERE. It
            // therefore limits which configuration values are joined, not which lookup rows
            // appear: every enabled APP0002 item comes back, with a NULL CONFIG_VALUE where that
            // car type has none.
            parser.Sql(@"SELECT A.LOOKUP_TYPE_CODE,
A.ORDER_NO,
                           A.LOOKUP_VALUE_CODE AS CONFIG_CODE,
                           A.LOOKUP_VALUE_NAME,
                           B.CONFIG_VALUE,
                           A.ATTRIBUTE1,
                           B.APP_CAR_TYPE_CONFIG_ID,
                           B.APP_CAR_TYPE_ID
                      FROM T_CYVATRA_LOOKUP_VALUE A
                      LEFT JOIN T_APP_DB_CAR_TYPE_CONFIG B
                        ON B.CONFIG_CODE = A.LOOKUP_VALUE_CODE")
                      .Sql("CAR_TYPE_ID", " AND APP_CAR_TYPE_ID = @CAR_TYPE_ID")
                      .Sql(" WHERE A.LOOKUP_TYPE_CODE = 'APP0002' and  a.is_enable='1'   ORDER BY A.ORDER_NO");
            DataTable dt = parser.Query(dicData);
            return dt;
        }

        /// <summary>
        /// 查询所有车型配置信息
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable QueryAllCarTypeConfig(IDictionary<string, string> dicData)
        {
            // Clears the shared builder before building the lookup query.
            parser.Clear();
            // Lists enabled lookup values of all types unless a type code is given. ATTRIBUTE2 is
            // included so that child items can be linked to their parent code.
            parser.Sql(@"SELECT 

A.Lookup_Type_Code,
A.lookup_value_code,
A.ORDER_NO,
                          
                           A.LOOKUP_VALUE_NAME,
A.ATTRIBUTE1,
A.attribute2
                         
                      FROM T_CYVATRA_LOOKUP_VALUE A   where 1=1 and   is_enable='1'");
            // The type filter is added only when the key exists, so without it every enabled
            // lookup row is returned.
            if (dicData.ContainsKey("LOOKUP_TYPE_CODE"))
            {
                parser.Sql("LOOKUP_TYPE_CODE", "  and A.LOOKUP_TYPE_CODE=@LOOKUP_TYPE_CODE ");
            }

            parser.Sql("ORDER BY A.ORDER_NO");
            DataTable dt = parser.Query(dicData);
            return dt;
        }
        /// <summary>
        /// 删除车型配置信息
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public int DelCarTypeConfig(DbTransaction tran, IDictionary<string, object> dicData)
        {
            // Clears the shared builder before the delete.
            int iResult = 0;
            parser.Clear();
            // This is a hard DELETE of every configuration value for the given car type, run
            // inside the caller's transaction.
            parser.Sql(@"DELETE FROM T_APP_DB_CAR_TYPE_CONFIG
                        WHERE 1=1")
                .Sql("APP_CAR_TYPE_ID", " AND APP_CAR_TYPE_ID = @APP_CAR_TYPE_ID");

            iResult = parser.Update(dicData,tran);
            return iResult;
        }
        /// <summary>
        /// 保存车型配置信息
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public int SaveCarTypeConfig(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // Clears the shared builder before building the insert.
            int iResult = 0;
            parser.Clear();
            // The commas and the closing parenthesis of the VALUES list live inside the three
            // keyed fragments. A complete statement therefore needs APP_CAR_TYPE_ID, CONFIG_CODE
            // and CONFIG_VALUE all supplied, in this order.
            parser.Sql(@"INSERT INTO T_APP_DB_CAR_TYPE_CONFIG
                  (APP_CAR_TYPE_ID, CONFIG_CODE, CONFIG_VALUE)
                VALUES
                  (")
            .Sql("APP_CAR_TYPE_ID", "@APP_CAR_TYPE_ID,")
            .Sql("CONFIG_CODE", "@CONFIG_CODE,")
            .Sql("CONFIG_VALUE", "@CONFIG_VALUE)");
            iResult = parser.Update(dicData, tran);
            return iResult;
        }
        /// <summary>
        /// 获取品牌
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable GetMDMCarBrand(IDictionary<string, object> dicData)
        {
            // Reads the master-data brand list, ordered by code. dicData contributes no filter
            // because the statement has no parameters.
            parser.Clear();
            parser.Sql(@"SELECT CAR_BRAND_CODE,CAR_BRAND_CN,CAR_BRAND_EN FROM T_MDM_CAR_BRAND ORDER BY CAR_BRAND_CODE");
            return parser.Query(dicData);
        }
        /// <summary>
        /// 获取车系
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable GetMDMCarSeries(IDictionary<string, object> dicData)
        {
            // Clears the shared builder before building the master-data series query.
            parser.Clear();
            // The join also requires the series and the brand to share the same IS_ENABLE state.
            // The two display columns join names and codes with '/', so a series "X" with code "Y"
            // under brand "B" yields "X/Y" and "B/X/Y".
            parser.Sql(@"SELECT B.CAR_BRAND_CODE,  /*品牌编码*/
                               B.CAR_BRAND_CN,  /* 品牌中文名称*/
                               B.CAR_BRAND_EN, /* 品牌英文名称*/
                                A.CAR_SERIES_ID, /* 车系ID*/
                                A.CAR_SERIES_CODE, /*车系编码*/
                                A.CAR_SERIES_CN,  /* 车系中文名称*/
                               A.CAR_SERIES_CN||'/'||A.CAR_SERIES_CODE AS CAR_SERIES_CNCODE ,/*车系名称&编码*/
                               B.CAR_BRAND_CN||'/'||A.CAR_SERIES_CN||'/'||A.CAR_SERIES_CODE AS CAR_SERIES_BRANDCNCODE ,/*车辆品牌&车系名称&编码*/
                               A.IS_ENABLE     /*车系使用状态：0、停用，1、启用，2、删除 */

                                   FROM T_MDM_VE_CAR_SERIES A
                                  INNER JOIN T_MDM_CAR_BRAND B
                               ON A.CAR_BRAND_CODE=B.CAR_BRAND_CODE AND A.IS_ENABLE= B.IS_ENABLE WHERE 1 = 1")

                .Sql("CAR_BRAND_CODE", " AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            return parser.Query(dicData);
        }

        /// <summary>
        /// 查询试乘试驾路线信息
        /// </summary>
        /// <param name="idicParam"></param>
        /// <returns></returns>
        public DataTable QueryDriveRouteInfo(IDictionary<string, string> idicParam)
        {
            // Clears the shared builder before building the route query.
            parser.Clear();
            // The route name is filtered with Like, the dealer is filtered by exact id, and the
            // newest routes come first by LAST_UPDATED_DATE.
            parser.Sql(@"SELECT 
                    A.ROUTE_ID,
                    A.QUESTIONNAIRE_CODE,
                    A.DLR_ID,
                    B.DLR_SHORT_NAME,
                    A.ROUTE_NAME,
                    A.ATTACHMENT_ID,
                    A.REMARK,
                    A.CREATOR,
                    A.CREATED_DATE,
                    A.LAST_UPDATED_DATE,
                    A.UPDATE_CONTROL_ID FROM T_APP_BU_DIRVER_ROUTE  A JOIN T_MDM_ORG_DLR B ON B.DLR_ID = A.DLR_ID
                    WHERE 
                    A.IS_ENABLE='1'")
                .Sql("DLR_ID", "AND A.DLR_ID=@DLR_ID")
                .Like("ROUTE_NAME", "AND A.ROUTE_NAME LIKE @ROUTE_NAME").Sql(" ORDER BY A.LAST_UPDATED_DATE DESC");
            return parser.Query(idicParam);
        }

        /// <summary>
        /// 删除试乘试驾路线信息
        /// </summary>
        /// <param name="idicParam"></param>
        /// <returns></returns>
        public int DelDriveRouteInfo(IDictionary<string, string> idicParam)
        {
            // This is a soft delete. Sending both ROUTE_ID and UPDATE_CONTROL_ID limits it to the
            // one row the caller last read.
            parser.Clear();
            parser.Sql(@"UPDATE T_APP_BU_DIRVER_ROUTE SET IS_ENABLE = '0' WHERE 1 = 1")
                .Sql("ROUTE_ID", " AND  ROUTE_ID=@ROUTE_ID")
                .Sql("UPDATE_CONTROL_ID", " AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID");
            return parser.Update(idicParam);
        }


        /// <summary>
        /// 保存试乘试驾路线信息
        /// </summary>
        /// <param name="idicParam"></param>
        /// <returns></returns>
        public int SaveDriveRouteInfo(IDictionary<string, string> idicParam)
        {
            // Holds the result of the Update call below.
            int iResult = 0;
            // STATUS "1" means a new route and any other value means an edit. Unlike the other
            // save methods, the choice does not depend on whether an id is present.
            if (idicParam["STATUS"] == "1")
            {
                // ROUTE_ID comes from the caller on insert, so it must already be filled in before
                // this method runs.
                iResult = SqlQueryParser.Update(@"INSERT INTO T_APP_BU_DIRVER_ROUTE
                              (ROUTE_ID,
                               QUESTIONNAIRE_CODE,
                               DLR_ID,
                               ROUTE_NAME,
                               ATTACHMENT_ID,
                               REMARK,
                               CREATOR)
                            VALUES
                              (@ROUTE_ID,
                               @QUESTIONNAIRE_CODE,
                               @DLR_ID,
                               @ROUTE_NAME,
                               @ATTACHMENT_ID,
                               @REMARK,
                               @CREATOR)", idicParam, null, "ROUTE_ID", "QUESTIONNAIRE_CODE", "DLR_ID", "ROUTE_NAME", "ATTACHMENT_ID", "REMARK", "CREATOR");
            }
            else
            {
                // On edit the row is matched on ROUTE_ID and the old token, and sys_guid() then
                // issues a new token, so a repeated save with the old one matches nothing.
                iResult = SqlQueryParser.Update(@"UPDATE T_APP_BU_DIRVER_ROUTE
                              SET QUESTIONNAIRE_CODE = @QUESTIONNAIRE_CODE,
                                  DLR_ID             = @DLR_ID,
                                  ROUTE_NAME         = @ROUTE_NAME,
                                  ATTACHMENT_ID      = @ATTACHMENT_ID,
                                  REMARK             = @REMARK,
                                  CREATOR            = @CREATOR,
                                  UPDATE_CONTROL_ID  = sys_guid()
                            WHERE ROUTE_ID = @ROUTE_ID
                              AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID", idicParam, null, "QUESTIONNAIRE_CODE", "DLR_ID", "ROUTE_NAME", "ATTACHMENT_ID", "REMARK", "CREATOR", "ROUTE_ID", "UPDATE_CONTROL_ID");
            }
            return iResult;
        }

        /// <summary>
        /// 查询精品信息
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryCarAcce(IDictionary<string, string> dicData)
        {
            // Clears the shared builder before building the accessory query.
            parser.Clear();
            // The attachment table is narrowed to one type and subtype before the LEFT JOIN.
            // Accessories without an attachment still appear with a NULL APP_ATTACHMENT_ID, and
            // one with several matching attachments appears once per attachment. DISCOUNT_CN is
            // NULL for any IS_DISCOUNT other than '0' or '1'.
            parser.Sql(@"SELECT A.ACCE_ID,/*精品ID*/
                           A.ACCE_NAME,/*精品名称*/
                           A.ADAPT_CAR_TYPE,
                           A.ACCE_INTRODUCTION,/*精品简介*/
                           A.ACCE_QTY,/*精品数量*/
                           A.OFFICE_SUGGESTION_PRICE,/*指导价*/
                           A.UPDATE_CONTROL_ID,/*并发ID*/
                           A.SUGGESTION_RETAIL_PRICE,/*建议零售价*/
                           A.IS_DISCOUNT,/*是否折扣*/
                           A.DLR_ID,/*专营店ID*/
                           B.DLR_SHORT_NAME,/*专营店短名称*/
                          C.APP_ATTACHMENT_ID,
                           CASE A.IS_DISCOUNT
                                WHEN '0' THEN '否'
                                WHEN '1' THEN '是'
                           END AS DISCOUNT_CN /*是否打折CN  */ 
                          FROM T_APP_DB_ACCE A
                          LEFT JOIN T_MDM_ORG_DLR B ON B.DLR_ID = A.DLR_ID
                          LEFT JOIN (SELECT * FROM T_APP_BU_ATTACHMENT D WHERE D.APP_ATTACHMENT_TYPE='VE_01' AND D.APP_ATTACHMENT_SUB_TYPE='VE_01_0001' ) C ON C.BILL_ID=A.ACCE_ID 
                          WHERE 1 = 1
                    AND A.IS_ENABLE='1'")
                .Like("ADAPT_CAR_TYPE", " AND A.ADAPT_CAR_TYPE LIKE @ADAPT_CAR_TYPE")
                .Like("ACCE_NAME", " AND A.ACCE_NAME LIKE @ACCE_NAME");
            IDictionary<string, object> dic = parser.QueryPage(dicData, null);
            return dic;
        }
        /// <summary>
        /// 删除精品
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public int DelCarAcce(IDictionary<string, string> dicData)
        {
            // Clears the shared builder before building the soft delete.
            int iResult = 0;
            parser.Clear();
            // This soft delete also rotates UPDATE_CONTROL_ID, so any copy of the row held
            // elsewhere can no longer be saved over it.
            parser.Sql(@"UPDATE T_APP_DB_ACCE
                           SET IS_ENABLE = '0',
                            UPDATE_CONTROL_ID=SYS_GUID()
                         WHERE  1=1 ")
                .Sql("ACCE_ID", " AND ACCE_ID = @ACCE_ID")
                .Sql("UPDATE_CONTROL_ID", " AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID");
            iResult = parser.Update(dicData);
            return iResult;

        }
        /// <summary>
        /// 保存精品信息
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public int SaveCarAcce(IDictionary<string, string> dicData)
        {
            // Holds the result of the Update call below.
            int iResult = 0;
            // An update needs both a non-empty ACCE_ID and a non-empty, non-null
            // UPDATE_CONTROL_ID. If either is missing, the insert branch runs, and it also takes
            // ACCE_ID from the caller.
            if (dicData.ContainsKey("ACCE_ID") && dicData["ACCE_ID"] != "" && dicData.ContainsKey("UPDATE_CONTROL_ID") && dicData["UPDATE_CONTROL_ID"] != "" && dicData["UPDATE_CONTROL_ID"] != null)
            {
                iResult = SqlQueryParser.Update(@"UPDATE T_APP_DB_ACCE
                           SET ACCE_NAME   = @ACCE_NAME,
                               ACCE_INTRODUCTION = @ACCE_INTRODUCTION,
                               ACCE_QTY   = @ACCE_QTY,
                               ADAPT_CAR_TYPE          = @ADAPT_CAR_TYPE,
                                UPDATE_CONTROL_ID=SYS_GUID(),
                               OFFICE_SUGGESTION_PRICE  = @OFFICE_SUGGESTION_PRICE,
                               SUGGESTION_RETAIL_PRICE = @SUGGESTION_RETAIL_PRICE,
                            IS_DISCOUNT=@IS_DISCOUNT,
                            DLR_ID='HOST'
                         WHERE 1=1 AND ACCE_ID = @ACCE_ID AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID", dicData, null, "ACCE_NAME", "ACCE_INTRODUCTION", "ACCE_QTY", "ADAPT_CAR_TYPE",
                    "OFFICE_SUGGESTION_PRICE", "SUGGESTION_RETAIL_PRICE", "IS_DISCOUNT", "ACCE_ID", "UPDATE_CONTROL_ID");
            }
            else
            {
                iResult = SqlQueryParser.Update(@"INSERT INTO T_APP_DB_ACCE
                            (ACCE_ID,ACCE_NAME, ACCE_INTRODUCTION, ACCE_QTY, ADAPT_CAR_TYPE, OFFICE_SUGGESTION_PRICE,SUGGESTION_RETAIL_PRICE,IS_DISCOUNT,DLR_ID)
                        VALUES
                            (@ACCE_ID,
                            @ACCE_NAME,
                            @ACCE_INTRODUCTION,
                            @ACCE_QTY,
                            @ADAPT_CAR_TYPE,
                            @OFFICE_SUGGESTION_PRICE,
                            @SUGGESTION_RETAIL_PRICE,
                            @IS_DISCOUNT,
                            'HOST')", dicData, null, "ACCE_ID", "ACCE_NAME", "ACCE_INTRODUCTION", "ACCE_QTY", "ADAPT_CAR_TYPE", "OFFICE_SUGGESTION_PRICE", "SUGGESTION_RETAIL_PRICE", "IS_DISCOUNT");
            }
            return iResult;
        }

        /// <summary>
        /// 删除车型配置
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public int DelCarconfig(IDictionary<string, object> dicData)
        {
            // Clears the shared builder before building the delete.
            int iResult = 0;
            parser.Clear();
            // This is a hard delete from the lookup table. The alias tt is used by the optional
            // filter.
            parser.Sql(@"   delete   from  T_CYVATRA_LOOKUP_VALUE  tt   where  1=1  ");
            // The key is checked in lower case. Without it no filter is added, so the statement
            // deletes every row in the lookup table.
            if (dicData.ContainsKey("lookup_type_code"))
            {
                parser.Sql("lookup_type_code", "  and tt.lookup_type_code=@lookup_type_code ");
            }
            iResult = parser.Update(dicData);
            return iResult;

        }
        /// <summary>
        /// 保存新添加的车型配置项
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public int SaveCarTypeConfigEditInfo(DbTransaction tran, IDictionary<string, object> dicData)
        {
            // Clears the shared builder before building the insert.
            int iResult = 0;
            parser.Clear();
            parser.Sql(@"insert  into    T_CYVATRA_LOOKUP_VALUE (lookup_type_code,lookup_value_code,lookup_value_name,ATTRIBUTE1,ORDER_NO,ATTRIBUTE2,Creator,Modifier)  values

                
               ");
            // The VALUES list is built by concatenating text rather than binding parameters. Each
            // text value has its single quotes doubled, so O'Neil is written as 'O''Neil'.
            parser.Sql("(" + "'" + dicData["lookup_type_code"].ToString().Replace("'", "''") + "',");
            // lookup_value_code must parse as an int. A non-numeric value throws FormatException
            // before any SQL runs, and the parsed number is then written inside quotes.
            parser.Sql("" + "'" + int.Parse(dicData["lookup_value_code"].ToString()) + "'," + "");
            parser.Sql("" + "'" + dicData["LOOKUP_VALUE_NAME"].ToString().Replace("'", "''") + "'," + "");
            parser.Sql("" + "'" + dicData["ATTRIBUTE1"].ToString().Replace("'", "''") + "'," + "");
            parser.Sql("" + "'" + dicData["ORDER_NO"].ToString().Replace("'", "''") + "'," + "");
            parser.Sql("" + "'" + dicData["ATTRIBUTE2"].ToString().Replace("'", "''") + "'," + "");
            // Both the creator and the modifier are fixed to 'system' for rows made here.
            parser.Sql("" + "'system',");
            parser.Sql("" + "'system')");
            iResult = parser.Update(dicData, tran);
            return iResult;

        }

        /// <summary>
        /// 新增车型配置项基础数据
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public int SaveCarTypeConfigBaseData(DbTransaction tran, IDictionary<string, object> dicData)
        {
            //获得配置项的最大OrderNo数
            IDictionary<string, object> dic = new Dictionary<string, object>();
            // The next free order number and code are always taken from type APP0002, whatever
            // Lookup_Type_Code the caller sends.
            dic["LOOKUP_TYPE_CODE"] = "APP0002";
            DataTable dt = CarTypeConfigMaxOrder(dic);
            // This runs before parser.Clear below, because CarTypeConfigMaxOrder itself uses the
            // shared parser. With no APP0002 rows, MAX yields NULL, the cell is empty and
            // int.Parse throws. For example, a highest ORDER_NO of 7 and code of 12 give num 8 and
            // code 13.
            int num = int.Parse(dt.Rows[0]["ORDER_NO"].ToString());

            int iResult = 0;
            parser.Clear();
            parser.Sql(@"INSERT INTO T_CYVATRA_LOOKUP_VALUE
                  (lookup_type_code, lookup_value_code, lookup_value_name,ATTRIBUTE1,order_no,Creator,Modifier)
                VALUES
                  (");
            parser.Sql("" + "'" + dicData["Lookup_Type_Code"].ToString().Replace("'", "''") + "'," + "");
            // The lookup code is one above the highest code, not the order number, so it stays new
            // after a delete has moved the order numbers down.
            parser.Sql("" + "'" + dt.Rows[0]["LOOKUP_VALUE_CODE"] + "'," + "");
            parser.Sql("" + "'" + dicData["LOOKUP_VALUE_NAME"].ToString().Replace("'", "''") + "'," + "");
            parser.Sql("" + "'" + dicData["ATTRIBUTE1"].ToString().Replace("'", "''") + "'," + "");
            // The order number is written without quotes, because it is the parsed int. The new
            // item therefore goes to the end of the APP0002 order.
            parser.Sql("" + num + "," + "");
            parser.Sql("" + "'system',");
            parser.Sql("" + "'system')");
            // The statement carries only literals, so dicData is passed just as the parser's
            // parameter source, and tran keeps the insert in the caller's transaction.
            iResult = parser.Update(dicData, tran);
            return iResult;
        }

        /// <summary>
        /// 新增车型配置项基础数据
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public int SaveCarTypeConfigSmallBaseData(DbTransaction tran, IDictionary<string, object> dicData)
        {
            //获取最大的Order_no
            IDictionary<string, object> dic = new Dictionary<string, object>();
            // dic2 and dic3 are separate parameter sources for the two helper calls, so that
            // dicData is never used to filter them.
            IDictionary<string, object> dic2 = new Dictionary<string, object>();
            IDictionary<string, object> dic3 = new Dictionary<string, object>();
            dic["LOOKUP_TYPE_CODE"] = "APP0002";
            // The new code is one above the highest code; the shift below moves order numbers only.
            DataTable dt = CarTypeConfigMaxOrder(dic);
            // The code is read before the order shift below, but the shift touches only order_no,
            // so the code stays correct.
            int num = int.Parse(dt.Rows[0]["LOOKUP_VALUE_CODE"].ToString());

            //获取输入的值的Order_no
            dic2["lookup_value_code"] = dicData["ATTRIBUTE2"].ToString();
            // ATTRIBUTE2 holds the parent item's code. Its order number is read from the enabled
            // APP0002 rows whose attribute1 is '1'.
            DataTable dt2 = GetBigCarTypeConfigOrderno(dic2);
            // If no such parent row exists, Rows[0] throws before anything is written.
            int val = int.Parse(dt2.Rows[0]["order_no"].ToString());

            //更新数据
            dic3["order_no"] = val;
            // Every APP0002 row after the parent moves down one place before the insert, which
            // frees the slot right after the parent. For example, with a parent at 4, rows 5 to 9
            // become 6 to 10.
            UpdateCarconfigOrderNo(dic3);

            int iResult = 0;
            parser.Clear();
            parser.Sql(@"INSERT INTO T_CYVATRA_LOOKUP_VALUE
                  (lookup_type_code, lookup_value_code, lookup_value_name,ATTRIBUTE1,ATTRIBUTE2,order_no,Creator,Modifier)
                VALUES
                  (");
            parser.Sql("" + "'" + dicData["Lookup_Type_Code"].ToString().Replace("'", "''") + "'," + "");
            // The new code is the highest code plus one, written as a quoted string.
            parser.Sql("" + "'" + num + "'," + "");
            parser.Sql("" + "'" + dicData["LOOKUP_VALUE_NAME"].ToString().Replace("'", "''") + "'," + "");
            parser.Sql("" + "'" + dicData["ATTRIBUTE1"].ToString().Replace("'", "''") + "'," + "");
            parser.Sql("" + "'" + dicData["ATTRIBUTE2"].ToString().Replace("'", "''") + "'," + "");
            // This takes the slot that the shift left free, which is the parent's order number
            // plus one. With a parent at 4 the new child gets 5.
            parser.Sql("" + (val + 1) + "," + "");
            parser.Sql("" + "'system',");
            parser.Sql("" + "'system')");
            iResult = parser.Update(dicData, tran);
            return iResult;
        }
        // 根据属性1的值查询配置等级
        public DataTable AddBigeCarTypeConfig(IDictionary<string, string> dicData)
        {
            // Clears the shared builder before building the query.
            parser.Clear();
            parser.Sql(@"
  select *
      from T_CYVATRA_LOOKUP_VALUE TT
     where 1 = 1
       and tt.lookup_type_code = 'APP0002'
       
       and   tt.is_enable='1'
       
      and tt.attribute1='1'
      ");
            // Rows with attribute1 '1' are the ones that SaveCarTypeConfigSmallBaseData accepts as
            // parents. The optional name filter narrows them to one name.
            if (dicData.ContainsKey("lookup_value_name"))
            {
                parser.Sql("lookup_value_name", "   and tt.lookup_value_name=@lookup_value_name");
            }
            DataTable dt = parser.Query(dicData);
            return dt;
        }

        //获取车型配置项的最大order_no
        public DataTable CarTypeConfigMaxOrder(IDictionary<string, object> dic)
        {
            // Clears the shared builder before building the aggregate query.
            parser.Clear();
            // Returns one row holding the highest ORDER_NO plus one and the highest (numeric)
            // LOOKUP_VALUE_CODE plus one, or NULLs when nothing matches.
            // Without LOOKUP_TYPE_CODE it covers every lookup type.
            parser.Sql(@"SELECT (MAX(TT.ORDER_NO)+1)  as ORDER_NO, MAX(TO_NUMBER(TT.LOOKUP_VALUE_CODE))+1 AS LOOKUP_VALUE_CODE
  FROM T_CYVATRA_LOOKUP_VALUE TT
 WHERE 1 = 1");
            // The SaveCarTypeConfig… callers always pass LOOKUP_TYPE_CODE APP0002. TO_NUMBER
            // requires every code in the filtered rows to be numeric text.
            if (dic.ContainsKey("LOOKUP_TYPE_CODE"))
            {
                parser.Sql("LOOKUP_TYPE_CODE", "  AND TT.LOOKUP_TYPE_CODE=@LOOKUP_TYPE_CODE");
            }
            parser.Sql(@"
 ORDER BY MAX(TT.ORDER_NO)");

            DataTable dt = parser.Query(dic);
            return dt;
        }

        //查找等同于lookup_type_code
        public DataTable GetBigCarTypeConfig(IDictionary<string, object> dic)
        {
            // Clears the shared builder before building the query.
            parser.Clear();
            // Returns the code and name of enabled APP0002 items. The optional attribute1 filter
            // separates parent rows ('1') from the others.
            parser.Sql(@" select   lookup_value_code,lookup_value_name
      from T_CYVATRA_LOOKUP_VALUE TT
     where 1 = 1
       and tt.lookup_type_code = 'APP0002'
       
       and   tt.is_enable='1'");
            if (dic.ContainsKey("attribute1"))
            {
                parser.Sql("attribute1", "   and tt.attribute1=@attribute1");
            }
            DataTable dt = parser.Query(dic);
            return dt;
        }

        // 根据Lookup_value_code查询配置order_no
        public DataTable GetBigCarTypeConfigOrderno(IDictionary<string, object> dic)
        {
            // Clears the shared builder before building the query.
            parser.Clear();
            // Only enabled parent rows (attribute1 '1') are searched, so a child code yields no
            // rows.
            parser.Sql(@" select  order_no
      from T_CYVATRA_LOOKUP_VALUE TT
     where 1 = 1
       and tt.lookup_type_code = 'APP0002'
       
       and   tt.is_enable='1'
 and tt.attribute1='1'


");
            // Without lookup_value_code, every enabled parent row is returned, and a caller that
            // reads Rows[0] gets the first one.
            if (dic.ContainsKey("lookup_value_code"))
            {
                parser.Sql("lookup_value_code", "    and  lookup_value_code=@lookup_value_code");
            }

            DataTable dt = parser.Query(dic);
            return dt;
        }

        //车型配置更新
        public int UpdateCarconfigOrderNo(IDictionary<string, object> dicData)
        {
            // Holds the result of the Update call below.
            int iResult = 0;
            parser.Clear();
            // Increments order_no and stamps LAST_UPDATED_DATE on APP0002 rows. No transaction is
            // passed, so the change is written on its own.
            parser.Sql(@"    update   T_CYVATRA_LOOKUP_VALUE  tt    set TT.LAST_UPDATED_DATE=SYSDATE ,order_no=order_no+1   where  1=1   and  lookup_type_code = 'APP0002' ");
            // Without order_no, no lower bound is added, so every APP0002 row shifts. With
            // order_no 4, only rows above 4 move.
            if (dicData.ContainsKey("order_no"))
            {
                parser.Sql("order_no", "  and tt.order_no>@order_no ");
            }
            iResult = parser.Update(dicData);
            return iResult;

        }

        /// <summary>
        /// 删除车型配置项
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public int DelCarTypeConfigItem(DbTransaction tran, IDictionary<string, object> dicData)
        {
            // Clears the shared builder before building the delete.
            int iResult = 0;
            parser.Clear();
            parser.Sql(@"DELETE FROM T_CYVATRA_LOOKUP_VALUE
                        WHERE 1=1  and  lookup_type_code = 'APP0002' ");
            // Without lookup_value_code, the delete covers every APP0002 row. With it, exactly
            // that code is removed, whatever its attribute values.
            if (dicData.ContainsKey("lookup_value_code"))
            {
                parser.Sql("lookup_value_code", "  and lookup_value_code=@lookup_value_code");
            }
            iResult = parser.Update(dicData, tran);
            return iResult;
        }


        /// <summary>
        /// Counts the configuration values that still use a lookup code. An RR above zero means
        /// that car types reference the item.
        /// </summary>
        public DataTable GetCarTypeConfigIFUse(IDictionary<string, object> dic)
        {
            parser.Clear();
            // COUNT(*) always returns one row, so Rows[0]["RR"] can be read even when nothing
            // matches.
            parser.Sql(@" select  COUNT(*)  AS  RR
      from T_APP_DB_CAR_TYPE_CONFIG TT
     where 1 = 1
      
       
       and   tt.is_enable='1'

");
            if (dic.ContainsKey("lookup_value_code"))
            {
                parser.Sql("lookup_value_code", "   and tt.CONFIG_CODE=@lookup_value_code");
            }

            DataTable dt = parser.Query(dic);
            return dt;
        }





        //车型配置更新(更新删除后的排序数据)
        public int UpdateCarconfigOrderNoAfterDele(DbTransaction tran, IDictionary<string, object> dicData)
        {
            // Holds the result of the Update call below.
            int iResult = 0;
            parser.Clear();
            // This is the counterpart of UpdateCarconfigOrderNo and runs in the caller's
            // transaction. For example, after the item at order 5 is deleted, rows 6 to 10 become
            // 5 to 9, which closes the gap.
            parser.Sql(@"    update   T_CYVATRA_LOOKUP_VALUE  tt    set TT.LAST_UPDATED_DATE=SYSDATE ,order_no=order_no-1   where  1=1   and  lookup_type_code = 'APP0002' ");
            if (dicData.ContainsKey("order_no"))
            {
                parser.Sql("order_no", "  and tt.order_no>@order_no ");
            }
            iResult = parser.Update(dicData, tran);
            return iResult;

        }




        /// <summary>
        /// 查询车型配置
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable GetPidCarconfig(IDictionary<string, object> dicData)
        {
            // Clears the shared builder, then filters on attribute2 equal to a parent code, which
            // returns that parent's children in display order. IS_ENABLE is not tested.
            parser.Clear();
            parser.Sql(@"   
   
 select   Lookup_Type_Code,lookup_value_code,LOOKUP_VALUE_NAME,ATTRIBUTE1,ORDER_NO,attribute2
   from   T_CYVATRA_LOOKUP_VALUE tt
  where 1 = 1
    and tt.lookup_type_code = 'APP0002'");
            if (dicData.ContainsKey("attribute2"))
            {
                parser.Sql("attribute2", "  and  tt.attribute2 =@attribute2");
            }
            parser.Sql(@"  order  by tt.order_no");
            DataTable dt = parser.Query(dicData);
            return dt;

        }

        /// <summary>
        /// 查询车型配置数据字典(查询本身，为了修改)
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable ThoughGetCidCarconfig(IDictionary<string, object> dicData)
        {
            // Reuses the attribute2 key but compares it with lookup_value_code, so the result is
            // the item itself, for editing.
            parser.Clear();
            parser.Sql(@"   
   
 select   Lookup_Type_Code,lookup_value_code,LOOKUP_VALUE_NAME,ATTRIBUTE1,ORDER_NO,attribute2
   from   T_CYVATRA_LOOKUP_VALUE tt
  where 1 = 1
    and tt.lookup_type_code = 'APP0002'");
            if (dicData.ContainsKey("attribute2"))
            {
                parser.Sql("attribute2", "  and  tt.lookup_value_code =@attribute2");
            }
            parser.Sql(@"  order  by tt.order_no");
            DataTable dt = parser.Query(dicData);
            return dt;

        }

        /// <summary>
        ///  查询费项管理
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable QueryFeeItemManage(IDictionary<string, object> dicData)
        {
            // A DLR_ID key that is present but null or empty stops the query with this exception.
            // A missing key does not stop it.
            if (dicData.ContainsKey("DLR_ID") && StringHelper.IsNullOrEmpty(dicData["DLR_ID"]))
            {
                throw new DataAccessException("当前用户尚未设置所属专营店信息！");
            }

            parser.Clear();
            // The first half of the UNION lists APP0009 fee items that the dealer has not
            // configured yet, joined to the fee rows whose DLR_ID is '1'.
            parser.Sql(@"
SELECT  *FROM (SELECT  *FROM (SELECT A.LOOKUP_VALUE_NAME,   
A.ORDER_NO as ROWNO ,
''  AS ATTEDIT,
       A.LOOKUP_VALUE_CODE,
       A.ORDER_NO,
       B.FEEITEM_NAME,
       B.FEEITEM_CODE,
       B.FEEITEM_FORMULA,
       B.FEEITEM_DISC,
       B.REMARK,
       B.IS_ENABLE,
B.TALKOVER_FORMULA_ID,
       B.UPDATE_CONTROL_ID
  FROM T_CYVATRA_LOOKUP_VALUE A
  LEFT JOIN (SELECT *
               FROM (SELECT TALKOVER_FORMULA_ID,
                            FEEITEM_NAME,
                            FEEITEM_CODE,
                            FEEITEM_FORMULA,
                            FEEITEM_DISC,
                            REMARK,
                            IS_ENABLE,
                            UPDATE_CONTROL_ID
                       FROM T_APP_BU_TALKOVER_FEEITEM TT
                      WHERE DLR_ID = '1'
                      ORDER BY TT.LAST_UPDATED_DATE DESC)) B
    ON B.FEEITEM_CODE = A.LOOKUP_VALUE_CODE

 WHERE A.LOOKUP_TYPE_CODE = 'APP0009' 
  
   and A.LOOKUP_VALUE_CODE not in
       (select
        
         FEEITEM_CODE
        
          FROM T_APP_BU_TALKOVER_FEEITEM TT
         WHERE 1=1  ");
            // Without a dealer id, the NOT IN looks at fee rows from every dealer.
            if (dicData.ContainsKey("DLR_ID") && !StringHelper.IsNullOrEmpty(dicData["DLR_ID"]))
            {
                // The dealer id is inlined with single quotes doubled. The NOT IN subquery's
                // parenthesis is closed below, with or without a dealer.
                parser.Sql(@"  and DLR_ID='" + dicData["DLR_ID"].ToString().Replace("'", "''") + "'");
            }
            // The second half lists items that the dealer has configured, joined to that dealer's
            // own fee rows.
            parser.Sql(@")
                
 ORDER BY A.ORDER_NO  )EE
 
UNION  ALL
 
 
 SELECT  *FROM (SELECT A.LOOKUP_VALUE_NAME,
 A.ORDER_NO as ROWNO ,
''  AS ATTEDIT,
       A.LOOKUP_VALUE_CODE,
      A.ORDER_NO,
       B.FEEITEM_NAME,
       B.FEEITEM_CODE,
       B.FEEITEM_FORMULA,
       B.FEEITEM_DISC,
       B.REMARK,
       B.IS_ENABLE,
B.TALKOVER_FORMULA_ID,
       B.UPDATE_CONTROL_ID
  FROM T_CYVATRA_LOOKUP_VALUE A
  LEFT JOIN (SELECT *
               FROM (SELECT TALKOVER_FORMULA_ID,
                            FEEITEM_NAME,
                            FEEITEM_CODE,
                            FEEITEM_FORMULA,
                            FEEITEM_DISC,
                            REMARK,
                            IS_ENABLE,
                            UPDATE_CONTROL_ID
                       FROM T_APP_BU_TALKOVER_FEEITEM TT
                      WHERE   1=1  ");
            if (dicData.ContainsKey("DLR_ID") && !StringHelper.IsNullOrEmpty(dicData["DLR_ID"]))
            {
                // This limits the joined fee rows to this dealer's own.
                parser.Sql(@"  and DLR_ID='" + dicData["DLR_ID"].ToString().Replace("'", "''") + "'");
            }
            // The IN subquery opened here is the opposite test of the NOT IN above, so the two
            // halves never return the same lookup row.
            parser.Sql(@"
                      ORDER BY TT.LAST_UPDATED_DATE DESC)) B
    ON B.FEEITEM_CODE = A.LOOKUP_VALUE_CODE

 WHERE A.LOOKUP_TYPE_CODE = 'APP0009' 
  
   and A.LOOKUP_VALUE_CODE  in
       (select
        
         FEEITEM_CODE
        
          FROM T_APP_BU_TALKOVER_FEEITEM TT
         WHERE  1=1  ");
            if (dicData.ContainsKey("DLR_ID") && !StringHelper.IsNullOrEmpty(dicData["DLR_ID"]))
            {
                // This mirrors the NOT IN branch, so an item falls into exactly one of the two
                // halves. The IN subquery is closed below.
                parser.Sql(@"  and DLR_ID='" + dicData["DLR_ID"].ToString().Replace("'", "''") + "'");
            }
            // The outer ORDER BY sorts the combined halves by the lookup order number.
            parser.Sql(@")
         
 ORDER BY A.ORDER_NO  )DD
 
 )
  ORDER  BY  ORDER_NO

");

            // dicData is also the parameter source, although the dealer values above are inlined
            // as text.
            return parser.Query(dicData);
        }

        //库中已添加的费项参数
        public DataTable SelectFeeItem(IDictionary<string, object> dic)
        {
            // This overwrites the caller's ATTRIBUTE1 with "1", so the check below always passes,
            // and the caller's dictionary keeps that value after the call.
            dic["ATTRIBUTE1"] = "1";
            parser.Clear();
            parser.Sql(@"SELECT  ROWNUM  AS ROWNO , A.LOOKUP_VALUE_NAME,
       A.LOOKUP_VALUE_CODE FROM T_CYVATRA_LOOKUP_VALUE A WHERE LOOKUP_TYPE_CODE = 'APP0009'  ");
            // The value is inlined with its quotes doubled instead of being bound as a parameter.
            if (dic.ContainsKey("ATTRIBUTE1") && !string.IsNullOrEmpty(dic["ATTRIBUTE1"].ToString()))
            {
                parser.Sql(@"  and  ATTRIBUTE1='" + dic["ATTRIBUTE1"].ToString().Replace("'", "''") + "'");
            }
            if (dic.ContainsKey("DLR_ID") && !StringHelper.IsNullOrEmpty(dic["DLR_ID"]))
            {
                // The DLR_ID filter is bound as a parameter and added only when a non-empty value
                // is present.
                parser.Sql("DLR_ID", " AND  DLR_ID=@DLR_ID");
            }
            parser.Sql(" ORDER BY A.ORDER_NO");
            DataTable dt = parser.Query(dic);
            return dt;
        }

        //向表中添加关联的费项数据
        public int AddSelectFee(DbTransaction tran, IDictionary<string, object> dicData)
        {
            // Inserts one dealer-specific fee row from the five named keys, inside the caller's
            // transaction.
            int iResult = SqlQueryParser.Update(@"INSERT INTO T_APP_BU_TALKOVER_FEEITEM(FEEITEM_NAME,
FEEITEM_CODE,
FEEITEM_FORMULA,
FEEITEM_DISC,
DLR_ID
)VALUES(@FEEITEM_NAME,
@FEEITEM_CODE,
@FEEITEM_FORMULA,
@FEEITEM_DISC,
@DLR_ID
)", dicData, tran, "FEEITEM_NAME", "FEEITEM_CODE", "FEEITEM_FORMULA", "FEEITEM_DISC", "DLR_ID");
            return iResult;
        }
        //更新关联的费项数据
        public int UpdateSelectFee(DbTransaction tran, IDictionary<string, object> dicData)
        {
            // Matches on the dealer and fee code pair and changes only the formula and the
            // description.
            int iResult = SqlQueryParser.Update(@"  UPDATE   T_APP_BU_TALKOVER_FEEITEM SET   FEEITEM_FORMULA = @FEEITEM_FORMULA,
FEEITEM_DISC = @FEEITEM_DISC 
WHERE 1=1 AND DLR_ID = @DLR_ID AND FEEITEM_CODE = @FEEITEM_CODE", dicData, tran, "DLR_ID", "FEEITEM_CODE", "FEEITEM_FORMULA", "FEEITEM_DISC");
            return iResult;
        }
        //查询已存在的费项
        public DataTable IfExitSelectFee(IDictionary<string, object> dia)
        {
            parser.Clear();
            // COUNT(1) always returns one row. A num of 0 means that no fee row matches the given
            // dealer and code; each filter is skipped when its value is empty.
            parser.Sql(@"SELECT COUNT(1) as num FROM T_APP_BU_TALKOVER_FEEITEM WHERE 1=1 ");
            if (dia.ContainsKey("DLR_ID") && !StringHelper.IsNullOrEmpty(dia["DLR_ID"]))
            {
                parser.Sql("DLR_ID", " AND DLR_ID = @DLR_ID");
            }
            if (dia.ContainsKey("FEEITEM_CODE") && !StringHelper.IsNullOrEmpty(dia["FEEITEM_CODE"]))
            {
                parser.Sql("FEEITEM_CODE", " AND FEEITEM_CODE = @FEEITEM_CODE");
            }
            return parser.Query(dia);
        }
        //费项管理新增
        public int AddFeeItem(DbTransaction tran, IDictionary<string, object> dicData)
        {
            // Writes a new lookup row with the caller's type, code and name, and sets Creator and
            // Modifier to 'system'.
            int iResult = SqlQueryParser.Update(@"  insert into T_CYVATRA_LOOKUP_VALUE
    (Lookup_Type_Code,
     Lookup_Value_Code,
     Lookup_Value_Name,
     Creator,
     Modifier

)
     values
    (@Lookup_Type_Code, @Lookup_Value_Code, @Lookup_Value_Name, 'system', 'system')", dicData, tran, "Lookup_Type_Code", "Lookup_Value_Code", "Lookup_Value_Name");
            return iResult;
        }
        //费项管理更新
        public int UpdateFeeItem(DbTransaction tran, IDictionary<string, object> dicData)
        {
            // The match is on Lookup_Value_Code within the fee items (APP0009), so the same code
            // in another lookup type keeps its name.
            int iResult = SqlQueryParser.Update(@"  UPDATE   T_CYVATRA_LOOKUP_VALUE SET   Lookup_Value_Name = @Lookup_Value_Name

WHERE 1=1 AND Lookup_Type_Code = 'APP0009' AND Lookup_Value_Code = @Lookup_Value_Code ", dicData, tran, "Lookup_Value_Name", "Lookup_Value_Code");
            return iResult;
        }
        //获取文件大小限制值
        public DataTable GetFileLimitValue(IDictionary<string, object> dicData)
        {
            // Clears the shared builder before building the query.
            parser.Clear();
            // Reads enabled APP0008 rows from the table in the ve schema.
            parser.Sql(@"select *
              from ve.T_CYVATRA_LOOKUP_VALUE T
             WHERE 1 = 1
               AND T.IS_ENABLE = '1'
               AND LOOKUP_TYPE_CODE ='APP0008'  and  1=1 ");
            // Only the presence of each key matters, not its value. If two or more of picture,
            // video and PDF are sent, the conditions are ANDed, so a row must match every name
            // pattern.
            if (dicData.ContainsKey("picture"))
            {
                parser.Sql(@"  and Lookup_Value_Name like '%图片最大限制%'");
            }
            if (dicData.ContainsKey("video"))
            {
                parser.Sql(@" and Lookup_Value_Name like '%视频最大限制%'");
            }
            if (dicData.ContainsKey("PDF"))
            {
                parser.Sql(@"  and Lookup_Value_Name like '%PDF最大限制%'");
            }
       
            // With none of the three keys present, every enabled APP0008 row comes back.
            return parser.Query(dicData);
        }
    }
}
