/*
 * Reads and writes per-dealer, per-brand VIN display switches stored in
 * T_VE_DB_VIN_DISPLAY_SWITCH. The two query methods build the same SQL through SqlQueryParser.
 * They list dealers of org type 1 or 3 from the dealer/brand view, left-join each to its enabled
 * switch row, optionally narrow by dealer ids, brand and the two flag values, and order by area,
 * province and dealer name. One returns a DataTable with Chinese column captions and 是/否 text; the
 * other returns a page dictionary with raw codes. The update and insert methods run inside a
 * caller-supplied transaction, throw when no row is affected, and leave commit or rollback to the
 * caller.
 */
using System.Data;
using System.Data.Common;
using System.Linq;
using EVRILIO.Tools;
using System;
using System.Collections.Generic;

namespace EVRILIO.DataAccess.Vehicle.BaseData.OcfRule
{
    /// <summary>
    /// vin码管控设置 新增修改从该类添加
    /// </summary>
    public class DVINShowControl
    {
        /// <summary>
        /// 查询VIN码管控
        /// </summary>
        public DataTable QueryVinShowControlData(IDictionary<string, string> dicParam)
        {
            var sqlBuilder = new SqlQueryParser();

            // NVL(...,1) makes a dealer/brand pair with no matching switch row show as 是 for both
            // flags, because the LEFT JOIN yields nulls there.
            sqlBuilder.Sql(@" SELECT X.CAR_BRAND_CODE,
                               X.CAR_BRAND_CN 品牌,
                               X.BNAME 大区,
                               X.PNAME 省份,
                               X.DLR_SHORT_NAME 专营店,
                               X.DLR_ID,
                               (case NVL(L.DISPLAY_BEFORE_STORE, 1)
                                 when '1' then
                                  '是'
                                 else
                                  '否'
                               end) 入库显示VIN码,
                               (case NVL(L.DISPLAY_BEFORE_PAY, 1)
                                 when '1' then
                                  '是'
                                 else
                                  '否'
                               end) 扣款前显示VIN码,
                               L.VIN_DISPLAY_SWITCH_ID,
                               L.UPDATE_CONTROL_ID
                          FROM (SELECT A.CAR_SALE_BRAND_CODE CAR_BRAND_CODE,
                                       A.CAR_SALE_BRAND_CN CAR_BRAND_CN,
                                       A.BIG_AREA_NAME AS BNAME,
                                       A.PROVINCE_NAME PNAME,
                                       A.DLR_SHORT_NAME,
                                       A.DLR_ID,
                                       A.IS_ENABLE
                                  FROM V_CYVATRA_DLR_SALE_BRAND_INFO A
                                 WHERE 1 = 1  AND A.ORG_TYPE IN ('1','3')");

            // Each comma-separated id is trimmed of spaces, then of surrounding quotes, and any
            // inner quote is doubled before it is requoted and inlined. For example, " 101, '102'
            // ,a'b" becomes IN ('101','102','a''b').
            if(dicParam.ContainsKey("DLR_IDS")&&!string.IsNullOrEmpty(dicParam["DLR_IDS"])){
                var dlrIds = dicParam["DLR_IDS"].Split(',')
                    .Select(id => "'" + id.Trim().Trim('\'').Replace("'", "''") + "'");
                sqlBuilder.Sql("           AND A.DLR_ID IN ("+ string.Join(",", dlrIds) + ")");
            }

            // The keyed overload is given the name of the parameter that the fragment binds, here
            // the brand code taken from dicParam.
            sqlBuilder.Sql("CAR_BRAND_CODE", "           AND A.CAR_SALE_BRAND_CODE = @CAR_BRAND_CODE");

            // The IS_ENABLE tests sit in the ON clause, not in WHERE. A view row that is not
            // enabled, or whose switch row is disabled, is therefore still listed, only with null
            // switch columns and the default flags.
            sqlBuilder.Sql(@") X
                          LEFT JOIN T_VE_DB_VIN_DISPLAY_SWITCH L ON X.DLR_ID = L.DLR_ID
                                                                AND X.CAR_BRAND_CODE =
                                                                    L.CAR_BRAND_CODE
                                                                AND X.IS_ENABLE = '1'
                                                                AND L.IS_ENABLE = '1'
                                                            WHERE 1 = 1
                                                            ");
            // The filter compares the NVL value, so asking for '1' also returns pairs that have no
            // switch row yet, since those default to 1.
            if (dicParam.ContainsKey("BEFORE_STORE") && !string.IsNullOrEmpty(dicParam["BEFORE_STORE"]))
            {
                sqlBuilder.Sql("BEFORE_STORE", "           AND NVL(L.DISPLAY_BEFORE_STORE, 1) = @BEFORE_STORE");
            }
            if (dicParam.ContainsKey("BEFORE_PAY") && !string.IsNullOrEmpty(dicParam["BEFORE_PAY"]))
            {
                sqlBuilder.Sql("BEFORE_PAY", "           AND NVL(L.DISPLAY_BEFORE_PAY, 1) = @BEFORE_PAY");
            }

            sqlBuilder.Sql(" ORDER BY X.BNAME, X.PNAME, X.DLR_SHORT_NAME");



            // dicParam supplies the values for the @ placeholders appended above.
            return sqlBuilder.Query(dicParam);
        }

        /// <summary>
        /// 查询VIN码管控
        /// </summary>
        public IDictionary<string, object> QueryVinShowControlDataPage(IDictionary<string, string> dicParam)
        {
            var sqlBuilder = new SqlQueryParser();

            // This SQL matches QueryVinShowControlData except for the select list. Here the
            // columns keep their English names and the flags stay as the raw NVL values instead of
            // 是/否 text.
            sqlBuilder.Sql(@"SELECT X.CAR_BRAND_CODE,
                               X.CAR_BRAND_CN,
                               X.BNAME,
                               X.PNAME,
                               X.DLR_SHORT_NAME,
                               X.DLR_ID,
                               NVL(L.DISPLAY_BEFORE_STORE, 1) AS DISPLAY_BEFORE_STORE,
                               NVL(L.DISPLAY_BEFORE_PAY, 1) AS DISPLAY_BEFORE_PAY,
                               L.VIN_DISPLAY_SWITCH_ID,
                               L.UPDATE_CONTROL_ID
                          FROM (SELECT A.CAR_SALE_BRAND_CODE CAR_BRAND_CODE,
                                       A.CAR_SALE_BRAND_CN CAR_BRAND_CN,
                                       A.BIG_AREA_NAME AS BNAME,
                                       A.PROVINCE_NAME PNAME,
                                       A.DLR_SHORT_NAME,
                                       A.DLR_ID,
                                       A.IS_ENABLE
                                  FROM V_CYVATRA_DLR_SALE_BRAND_INFO A
                                 WHERE 1 = 1 AND A.ORG_TYPE IN ('1','3')");

            // Same inlining of the dealer id list as in the unpaged query, so both methods filter
            // identically.
            if (dicParam.ContainsKey("DLR_IDS") && !string.IsNullOrEmpty(dicParam["DLR_IDS"]))
            {
                var dlrIds = dicParam["DLR_IDS"].Split(',')
                    .Select(id => "'" + id.Trim().Trim('\'').Replace("'", "''") + "'");
                sqlBuilder.Sql("           AND A.DLR_ID IN (" + string.Join(",", dlrIds) + ")");
            }

            sqlBuilder.Sql("CAR_BRAND_CODE", "           AND A.CAR_SALE_BRAND_CODE = @CAR_BRAND_CODE");

            sqlBuilder.Sql(@") X
                          LEFT JOIN T_VE_DB_VIN_DISPLAY_SWITCH L ON X.DLR_ID = L.DLR_ID
                                                                AND X.CAR_BRAND_CODE =
                                                                    L.CAR_BRAND_CODE
                                                                AND X.IS_ENABLE = '1'
                                                                AND L.IS_ENABLE = '1'
                                                            WHERE 1 = 1
                                                            ");
            // As in the unpaged query, a requested value of '1' also matches dealers without a
            // switch row.
            if (dicParam.ContainsKey("BEFORE_STORE") && !string.IsNullOrEmpty(dicParam["BEFORE_STORE"]))
            {
                sqlBuilder.Sql("BEFORE_STORE", "           AND NVL(L.DISPLAY_BEFORE_STORE, 1) = @BEFORE_STORE");
            }
            if (dicParam.ContainsKey("BEFORE_PAY") && !string.IsNullOrEmpty(dicParam["BEFORE_PAY"]))
            {
                sqlBuilder.Sql("BEFORE_PAY", "           AND NVL(L.DISPLAY_BEFORE_PAY, 1) = @BEFORE_PAY");
            }

            sqlBuilder.Sql(" ORDER BY X.BNAME, X.PNAME, X.DLR_SHORT_NAME");



            // QueryPage receives the whole dicParam, so any paging keys the caller puts there
            // travel alongside the filter values.
            return sqlBuilder.QueryPage(dicParam);
        }

        /// <summary>
        /// 修改VIN码管控
        /// </summary>
        public int UpdateVINShowControl(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // A row is changed only if it is still enabled and its dealer, brand, switch id and
            // UPDATE_CONTROL_ID all equal the values the caller read from the query. USER_ID is
            // written to MODIFIER.
            string upsql = @" UPDATE T_VE_DB_VIN_DISPLAY_SWITCH
                  SET DISPLAY_BEFORE_STORE = @DISPLAY_BEFORE_STORE,
                      DISPLAY_BEFORE_PAY   = @DISPLAY_BEFORE_PAY,
                      MODIFIER             = @USER_ID,
                      LAST_UPDATED_DATE    = SYSDATE
                WHERE DLR_ID = @DLR_ID
                  AND IS_ENABLE = '1'
                  AND VIN_DISPLAY_SWITCH_ID = @VIN_DISPLAY_SWITCH_ID
                  AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                  AND CAR_BRAND_CODE=@CAR_BRAND_CODE";

            // The array lists the dicParam keys bound to the statement's placeholders. USER_ID
            // feeds @USER_ID even though the column it sets is MODIFIER.
            int i = SqlQueryParser.Update(upsql, dicParam, tran, new string[] { "DISPLAY_BEFORE_STORE", "DISPLAY_BEFORE_PAY",
                                                                                "USER_ID", "DLR_ID", "VIN_DISPLAY_SWITCH_ID", 
                                                                                "UPDATE_CONTROL_ID" ,"CAR_BRAND_CODE"});

            // Zero affected rows means no enabled row matched all the ids, for example because it
            // was disabled or its ids differ from those the caller read. The exception asks the
            // user to query again and retry.
            if (i < 1)
            {
                throw new Exception("操作异常，请重新查询再操作");
            }

            return i;
        }

        /// <summary>
        /// 新增VIN码控制
        /// </summary>
        public int InsertVINControlSet(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Both VIN_DISPLAY_SWITCH_ID and UPDATE_CONTROL_ID come from SYS_GUID(), and IS_ENABLE
            // is '1', so the new row is immediately picked up by the queries' join. Its two ids
            // are the ones UpdateVINShowControl must later be given.
            string insertSql = @"   INSERT INTO T_VE_DB_VIN_DISPLAY_SWITCH
                   (VIN_DISPLAY_SWITCH_ID,
                    DLR_ID,
                    CAR_BRAND_CODE,
                    DISPLAY_BEFORE_STORE,
                    DISPLAY_BEFORE_PAY,
                    CREATOR,
                    CREATED_DATE,
                    MODIFIER,
                    LAST_UPDATED_DATE,
                    IS_ENABLE,
                    UPDATE_CONTROL_ID)
                 VALUES
                   (SYS_GUID(),
                    @DLR_ID,
                    @CAR_BRAND_CODE,
                    @DISPLAY_BEFORE_STORE,
                    @DISPLAY_BEFORE_PAY,
                    @USER_ID,
                    SYSDATE,
                    @USER_ID,
                    SYSDATE,
                    '1',
                    SYS_GUID())";

            // USER_ID is bound once but fills both CREATOR and MODIFIER.
            int i = SqlQueryParser.Update(insertSql, dicParam, tran, new string[] { "DLR_ID", "CAR_BRAND_CODE", 
                                                                                    "DISPLAY_BEFORE_STORE", "DISPLAY_BEFORE_PAY",
                                                                                    "USER_ID" });

            // An insert that reports no affected row is turned into an exception, so callers only
            // ever receive a positive count.
            if (i < 1)
            {
                throw new Exception("操作失败,请重新查询再操作!");
            }

            return i;
        }
    }
}
