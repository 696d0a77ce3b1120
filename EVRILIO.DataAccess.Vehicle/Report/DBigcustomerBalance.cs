/*
 * Reads and writes major-customer balance data in an Oracle database, building every statement
 * with a fresh SqlQueryParser. QueryBigcustomerBalance assembles a report of delivered sale orders
 * of sale type 5 or 6, with their latest attachment uploads and fifty COL columns. Optional
 * dictionary entries filter the report, and it is returned either paged or as one table.
 * GetAllColums and QueryColumnWithVIN read enabled rows of T_VE_DB_VIP_COLUM. The existence checks
 * on dealers, VINs and balance rows sit beside AddBigCustBanlance and ModifyBigCustBanlance, which
 * write T_VE_BU_BANLANCE_DEFINED inside a caller-supplied transaction from SQL text the caller
 * composes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EVRILIO.DataAccess.Common;
using EVRILIO.Tools;
using System.Data;
using System.Data.Common;
namespace EVRILIO.DataAccess.Vehicle.Report
{
    /// <summary>
    /// Holds no fields; each method creates its own SqlQueryParser, so calls share no state and may
    /// be made in any order.
    /// </summary>
    public class DBigcustomerBalance
    {
        /// <summary>
        /// 大客户余额查询
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryBigcustomerBalance(IDictionary<string, string> dicParam)
        {
            // The whole order query is wrapped as a derived table T, so the later picture and
            // balance filters can refer to the aliases AT_FILE_NAME1, AT_FILE_NAME2 and COL1.
            SqlQueryParser spar = new SqlQueryParser();
            spar.Sql("SELECT * FROM (");
            // Inner joins keep only orders that have a dealer-org row, a buying-customer row, a
            // config/colour match on all three ids and a delivery report for the same VIN and
            // order code. The two upload joins each keep only the enabled file that has no later
            // upload for the same sub-order and scene. CUST_CLASS_DESC maps '1' to company and '0'
            // to individual, and anything else to null. ORDTYPE is yes only for sale type 5. The
            // final condition accepts delivery type '0' with state '05', or type '33' with state
            // '04'.
            spar.Sql(@"SELECT D.VIN /*VIN*/,
                                       VP.CAR_BRAND_CODE,
                                       VP.CAR_BRAND_CN,
                                       D.SUB_SALE_ORDER_CODE,
                                       VV.AREA_NAME,
                                       VV.BIG_AREA_NAME,
                                       VV.SMALL_AREA_NAME,
                                       VV.PROVINCE_NAME,
                                       VV.CITY_NAME,
                                       M.DLR_ID,
                                       VV.DLR_SHORT_NAME AS SALE_DLR_NAME,
                                       fu1.at_file_name AS AT_FILE_NAME1,
                                       to_char(fu1.upload_time, 'yyyy-mm-dd hh24:mi:ss') AS UPLOAD_TIME1,
                                       fu2.at_file_name AS AT_FILE_NAME2,
                                       to_char(fu2.upload_time, 'yyyy-mm-dd hh24:mi:ss') AS UPLOAD_TIME2,
                                       CU.CUST_NAME,
                                       DECODE(CU.CUST_CLASS_CODE, '1', '公司', '0', '个人') AS CUST_CLASS_DESC,
                                       F_DB_GETLOOKVALUE('DB0009', M.BUY_USER_ID, M.CAR_BRAND_CODE) AS VIP_CODE_DESC,
                                       VP.CAR_SERIES_CNCODE,
                                       VP.BASE_SERIES_CNCODE,
                                       VP.SMALL_CAR_TYPE_CN,
                                       VP.CAR_CONFIG_CODE,
                                       VP.CAR_COLOR_NAMECODE,
                                       VP.CAR_INCOLOR_NAMECODE,
                                       D.CAR_CUST_ID,
                                       dc.cust_name AS USER_CUST_NAME,
                                       CU.PHONE,
                                       E.DELIVERY_DATE,
                                       DECODE(M.SALE_TYPE_ID, '5', '是', '否') AS ORDTYPE,
                                       dlr.dlr_short_name DELIVERY_DLR_NAME,
                                       COL1,
                                       COL2,
                                       COL3,
                                       COL4,
                                       COL5,
                                       COL6,
                                       COL7,
                                       COL8,
                                       COL9,
                                       COL10,
                                       COL11,
                                       COL12,
                                       COL13,
                                       COL14,
                                       COL15,
                                       COL16,
                                       COL17,
                                       COL18,
                                       COL19,
                                       COL20,
                                       COL21,
                                       COL22,
                                       COL23,
                                       COL24,
                                       COL25,
                                       COL26,
                                       COL27,
                                       COL28,
                                       COL29,
                                       COL30,
                                       COL31,
                                       COL32,
                                       COL33,
                                       COL34,
                                       COL35,
                                       COL36,
                                       COL37,
                                       COL38,
                                       COL39,
                                       COL40,
                                       COL41,
                                       COL42,
                                       COL43,
                                       COL44,
                                       COL45,
                                       COL46,
                                       COL47,
                                       COL48,
                                       COL49,
                                       COL50
                                  FROM T_VE_BU_SALE_ORDER M
                                 INNER JOIN T_VE_BU_SALE_ORDER_D D
                                    ON M.SALE_ORDER_ID = D.SALE_ORDER_ID
                                 INNER JOIN V_CYVATRA_DLR_ORG_VE VV
                                    ON VV.DLR_ID = M.DLR_ID
                                 INNER JOIN T_MDM_DLR_CUST_INFO CU
                                    ON CU.DLR_CUST_NO = M.BUY_CUST_ID
                                 INNER JOIN V_VE_BASE_CARTYPECONFIGCOLOR VP
                                    ON VP.CAR_CONFIG_ID = D.CAR_CONFIG_ID
                                   AND VP.CAR_COLOR_ID = D.CAR_COLOR_ID
                                   AND VP.CAR_INCOLOR_ID = D.CAR_INCOLOR_ID
                                 INNER JOIN T_VE_BU_DELIVER_FEAT_REPORT E ON E.VIN = d.VIN
                                                 AND E.ORDER_CODE =
                                                     M.SALE_ORDER_CODE
                                  LEFT JOIN T_VE_BU_BANLANCE_DEFINED VM
                                    ON VM.VIN = D.VIN
                                   AND VM.IS_ENABLE = '1'
                                  left join T_CYVATRA_SYS_FILE_UPLOAD_INFO fu1
                                    on fu1.LINK_CODE = D.SUB_SALE_ORDER_CODE
                                   AND fu1.SCENE_CODE = 'cyvatra_pv_banlance_custinfo' AND fu1.IS_ENABLE = '1'
                                   and not exists (select 1
                                          from T_CYVATRA_SYS_FILE_UPLOAD_INFO fu11
                                         where fu11.LINK_CODE = D.SUB_SALE_ORDER_CODE
                                           AND fu11.SCENE_CODE = 'cyvatra_pv_banlance_custinfo' AND fu11.IS_ENABLE = '1'
                                           and fu11.upload_time > fu1.upload_time)
                                  left join T_CYVATRA_SYS_FILE_UPLOAD_INFO fu2
                                    on fu2.LINK_CODE = D.SUB_SALE_ORDER_CODE
                                   AND fu2.SCENE_CODE = 'cyvatra_pv_banlance_drivecard' AND fu2.IS_ENABLE = '1'
                                   and not exists
                                 (select 1
                                          from T_CYVATRA_SYS_FILE_UPLOAD_INFO fu21
                                         where fu21.LINK_CODE = D.SUB_SALE_ORDER_CODE
                                           AND fu21.SCENE_CODE = 'cyvatra_pv_banlance_drivecard' AND fu21.IS_ENABLE = '1'
                                           and fu21.upload_time > fu2.upload_time)
                                  left join T_MDM_DLR_CUST_INFO dc
                                    on dc.DLR_CUST_NO = D.CAR_CUST_ID
                                  left join T_MDM_ORG_DLR dlr
                                    on dlr.DLR_ID = D.DELIVERY_DLR_ID
                                   AND dlr.IS_ENABLE = '1'
                                 WHERE M.IS_ENABLE = '1'
                                   AND D.IS_ENABLE = '1'
                                   AND M.SALE_TYPE_ID IN ('5', '6')
                                   AND NVL(D.ABNORMAL_TYPE, '0') = '0'
                                   AND ((E.DEL_TYPE = '0' AND D.SALE_ORDER_STATE = '05') OR
                                        (E.DEL_TYPE = '33' AND D.SALE_ORDER_STATE = '04')) ");
            // TO_DATE with a 'YYYY-MM-DD' mask yields midnight, so BEGIN_DATE includes the whole
            // start day.
            spar.Sql("BEGIN_DATE", @" AND E.DELIVERY_DATE>=TO_DATE(@BEGIN_DATE,'YYYY-MM-DD')", DbDataType.NVarChar);
            // Adding one day and using < keeps the whole end day: for END_DATE day D, a delivery
            // at 23:59 on D passes, but one at midnight of D+1 does not.
            spar.Sql("END_DATE", @"   AND E.DELIVERY_DATE<TO_DATE(@END_DATE,'YYYY-MM-DD') +1", DbDataType.NVarChar);
            spar.Sql("CAR_BRAND_CODE", @"   AND VP.CAR_BRAND_CODE=@CAR_BRAND_CODE", DbDataType.NVarChar);
            // The value is expected as already-quoted list text such as A','B. Only the outer
            // quotes and parentheses are added here, after EscapeInList doubles any stray quotes.
            if (dicParam.ContainsKey("DLR_ID") && !StringHelper.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                spar.Sql(" AND M.DLR_ID IN ('" + EscapeInList(dicParam["DLR_ID"]) + "')");
            }
            // Same list handling as DLR_ID, applied to the order line's config id.
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !StringHelper.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"]))
            {
                spar.Sql(" AND D.CAR_CONFIG_ID IN ('" + EscapeInList(dicParam["CAR_CONFIG_ID"]) + "')");
            }
            if (dicParam.ContainsKey("VIN") && !StringHelper.IsNullOrEmpty(dicParam["VIN"]))
            {
                // Matches the VIN as a substring anywhere, with single quotes doubled so the value
                // stays inside the LIKE literal.
                spar.Sql("           AND D.VIN LIKE '%" + dicParam["VIN"].ToString().Replace("'", "''") + "%'");
            }
            // WHERE 1=1 lets every optional outer filter below start with AND, whether or not any
            // other filter was added.
            spar.Sql(") T WHERE 1=1");
            // IS_PICTURE "1" requires both latest attachments to exist. "0" (next block) selects
            // rows missing at least one of them. Any other value or an absent key applies no
            // picture filter.
            if (dicParam.ContainsKey("IS_PICTURE") && dicParam["IS_PICTURE"].ToString() == "1")
            {
                spar.Sql(" AND T.AT_FILE_NAME1 IS NOT NULL AND T.AT_FILE_NAME2 IS NOT NULL");
            }
            if (dicParam.ContainsKey("IS_PICTURE") && dicParam["IS_PICTURE"].ToString() == "0")
            {
                spar.Sql(" AND (T.AT_FILE_NAME1 IS  NULL OR T.AT_FILE_NAME2 IS  NULL)");
            }
            // IS_BANLANCE "1" keeps rows whose COL1 is yes. "0" keeps rows whose COL1 is no or
            // null, so rows without a COL1 value count as not balanced.
            if (dicParam.ContainsKey("IS_BANLANCE") && dicParam["IS_BANLANCE"].ToString() == "1")
            {
                spar.Sql(" AND COL1='是'");
            }
            if (dicParam.ContainsKey("IS_BANLANCE") && dicParam["IS_BANLANCE"].ToString() == "0")
            {
                spar.Sql(" AND (COL1 IS  NULL OR COL1='否')");
            }
            // IS_PAGE must be present or the indexer throws. Convert.ToBoolean accepts
            // "True"/"False" in any case and throws FormatException for other text such as "1".
            if (Convert.ToBoolean(dicParam["IS_PAGE"]))
            {
                // The paged path returns whatever result dictionary QueryPage builds from the same
                // parameters.
                return spar.QueryPage(dicParam, null);
            }
            else
            {
                // The unpaged path starts from a success result and stores the full DataTable
                // under StaticConstant.DT_RESULT.
                IDictionary<string, object> dicResult = ExecutionResult.QuerySuccess();
                dicResult[StaticConstant.DT_RESULT] = spar.Query(dicParam, null);
                return dicResult;
            }
        }

        /// <summary>
        /// 转义IN列表中的单引号，保留 ',' 分隔符
        /// </summary>
        private static string EscapeInList(string value)
        {
            // Splits only on the three-character separator ',' so the existing delimiters are
            // kept. Example: A','O'B gives items A and O'B, which rejoin as A','O''B and end up in
            // the SQL as ('A','O''B'). Input with no separator is treated as a single item.
            string[] items = value.Split(new string[] { "','" }, StringSplitOptions.None);
            return string.Join("','", items.Select(item => item.Replace("'", "''")).ToArray());
        }

        /// <summary>
        /// 获取所有的列表字段
        /// </summary>
        /// <returns></returns>
        public DataTable GetAllColums()
        {
            // The query takes no parameters, so an empty dictionary is passed just to satisfy
            // Query's signature.
            SqlQueryParser spar = new SqlQueryParser();
            IDictionary<string, string> dicParam = new Dictionary<string, string>();
            // Returns enabled column definitions for every brand, ordered by COLUM_VALUE.
            spar.Sql("SELECT COLUM_CODE, COLUM_NAME, CAR_BRAND_CODE  FROM T_VE_DB_VIP_COLUM WHERE IS_ENABLE = '1' ORDER BY COLUM_VALUE");
            return spar.Query(dicParam, null);
        }

        public IDictionary<string, object> ImportBigCustomerColums(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>();

            return dicResult;
        }
        /// <summary>
        /// 经销商代码是否存在
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public string IsExistDlr(IDictionary<string, object> dicParam)
        {
            SqlQueryParser spar = new SqlQueryParser();
            // Looks up an enabled dealer by its code and yields its DLR_ID.
            spar.Sql(@"   SELECT T.DLR_ID FROM T_MDM_ORG_DLR T WHERE T.IS_ENABLE = '1'");
            spar.Sql("DLR_CODE", @" AND            T.DLR_CODE = @DLR_CODE", DbDataType.NVarChar);
            DataTable dt = spar.Query(dicParam, null);
            // With several matching dealers only the first row's id is returned. With none, the
            // empty string is returned, so callers test for "" rather than null.
            if (dt.Rows.Count > 0)
            {
                return dt.Rows[0]["DLR_ID"].ToString();
            }
            else
            {
                return "";
            }
        }
        public bool IsExistVin(IDictionary<string, object> dicParam)
        {
            SqlQueryParser spar = new SqlQueryParser();
            // COUNT always returns exactly one row, so Rows[0] exists even when no enabled car has
            // this VIN.
            spar.Sql(@"   SELECT COUNT(1) FROM T_MDM_DLR_CAR T WHERE T.IS_ENABLE = '1'");
            spar.Sql("VIN", @" AND            T.VIN = @VIN", DbDataType.NVarChar);
            DataTable dt = spar.Query(dicParam, null);
            // Any count other than 0, including duplicates, yields true.
            if (dt.Rows[0][0].ToString() != "0")
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        public bool IsExistBigCustBanlance(IDictionary<string, object> dicParam)
        {
            SqlQueryParser spar = new SqlQueryParser();
            // Checks for an enabled balance row matching the given dealer and VIN parameters.
            spar.Sql(@"   SELECT COUNT(1) FROM T_VE_BU_BANLANCE_DEFINED T WHERE T.IS_ENABLE = '1'");
            spar.Sql("DLR_ID", @" AND            T.DLR_ID = @DLR_ID", DbDataType.NVarChar);
            spar.Sql("VIN", @" AND            T.VIN = @VIN", DbDataType.NVarChar);
            DataTable dt = spar.Query(dicParam, null);
            if (dt.Rows[0][0].ToString() != "0")
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        public int AddBigCustBanlance(DbTransaction tran, IDictionary<string, string> dicData)
        {
            SqlQueryParser spar = new SqlQueryParser();
            // The fixed column list ends at MODIFIER without a comma, so any extra columns
            // supplied below are appended directly after it.
            spar.Sql(@"INSERT INTO T_VE_BU_BANLANCE_DEFINED
                                      (BANLANCE_DEFINED_ID,
                                       VIN,
                                       DLR_ID,
                                       CREATOR,                                       
                                       MODIFIER");

            // COLUMN_CODE is inserted verbatim, so it must start with a comma and list columns in
            // the same order as COLUMN_VALUES.
            if (dicData.ContainsKey("COLUMN_CODE") && !StringHelper.IsNullOrEmpty(dicData["COLUMN_CODE"]))
            {
                spar.Sql(dicData["COLUMN_CODE"]);
            }
            spar.Sql(")");

            // SYS_GUID generates the BANLANCE_DEFINED_ID inside the database, so the caller
            // supplies no key.
            spar.Sql(" VALUES (SYS_GUID(),");
            spar.Sql("VIN", @"@VIN,", DbDataType.NVarChar);
            spar.Sql("DLR_ID", @"@DLR_ID,", DbDataType.NVarChar);
            // USER_ID is bound twice, filling both CREATOR and MODIFIER with the same user.
            spar.Sql("USER_ID", @"@USER_ID,", DbDataType.NVarChar);
            spar.Sql("USER_ID", @"@USER_ID", DbDataType.NVarChar);
            // COLUMN_VALUES follows @USER_ID with no separator, so it must begin with a comma and
            // match COLUMN_CODE one for one.
            if (dicData.ContainsKey("COLUMN_VALUES") && !StringHelper.IsNullOrEmpty(dicData["COLUMN_VALUES"]))
            {
                spar.Sql(dicData["COLUMN_VALUES"]);
            }
            spar.Sql("    )");
            // Runs on the caller's transaction and returns Update's result; committing or rolling
            // back is left to the caller.
            return spar.Update(dicData, tran);
        }
        public int ModifyBigCustBanlance(DbTransaction tran, IDictionary<string, string> dicData)
        {
            SqlQueryParser spar = new SqlQueryParser();
            // The SET clause is assembled in order: caller text, then MODIFIER, then
            // LAST_UPDATED_DATE, which carries no trailing comma and so must stay last.
            spar.Sql(@"   UPDATE T_VE_BU_BANLANCE_DEFINED T
                               SET ");
            // UPDATE_STR is required (the indexer throws if absent). It is inserted verbatim and
            // must end with a comma, because the MODIFIER assignment follows it directly.
            spar.Sql(dicData["UPDATE_STR"]);
            spar.Sql("USER_ID", @" T.MODIFIER = @USER_ID,", DbDataType.NVarChar);
            spar.Sql(@"          T.LAST_UPDATED_DATE = SYSDATE");
            // Filters only on VIN, so every balance row for that VIN is updated, whether enabled
            // or not.
            spar.Sql("VIN", @"     WHERE T.VIN = @VIN", DbDataType.NVarChar);
            return spar.Update(dicData, tran);
        }

        public DataTable QueryColumnWithVIN(IDictionary<string, string> dicParam)
        {
            SqlQueryParser spar = new SqlQueryParser();
            spar.Sql(@"SELECT COLUM_CODE, COLUM_NAME, CAR_BRAND_CODE
                          FROM T_VE_DB_VIP_COLUM
                         WHERE IS_ENABLE = '1'
                        ");
            // Limits the column definitions to the brand of the car with this VIN. If no car
            // matches, the subquery is null and no rows come back; if several match, Oracle raises
            // a single-row subquery error.
            spar.Sql("VIN", @" AND CAR_BRAND_CODE= (SELECT CAR_BRAND_CODE FROM T_MDM_DLR_CAR WHERE VIN=@VIN)", DbDataType.NVarChar);
            // Orders by COLUM_VALUE, the same order GetAllColums uses.
            spar.Sql(@" ORDER BY COLUM_VALUE
                        ");
            return spar.Query(dicParam, null);
        }
    }
}
