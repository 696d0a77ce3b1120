/*
 * Builds an in-memory table of per-configuration vehicle figures. Each row from GetOverHouseMain
 * keeps a fixed set of columns, and each box code from GetBoxInfo becomes an extra column. That
 * column holds the recognition code that GetRecognitionInfo lists for the row's configuration and
 * that box. All three lookups receive the same filter dictionary. A private helper looks up a
 * brand code for a base series with a direct SQL query.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Produce
{
    public partial class DProduceMethod
    {
        /// <summary>
        /// 过库信息固定列
        /// </summary>
        private static readonly string[] OverHouseColumns = new string[]
        {
            "CAR_BRAND_CN", "FACTORY_CODE", "BASE_SERIES_CODE", "XZM", "SMALL_CAR_TYPE_CODE",
            "PREFIX", "BASE", "SUFFIX", "COLOR", "INCOLOR",
            "NEW_PLAN_NUM", "OLD_PLAN_NUM", "DIFF_NUM", "OVER_HOUSEIN_NUM", "WAIT_DISTRIBUTE_NUM",
            "DISTRIBUTE_ORDER_NUM", "OVER_ORDER_NUM", "OVER_ORDER_L_NUM", "ORDERNUM", "PV_STOCK_NUM",
            "PV_DAY_NUM", "OVER_HOUSE_NOLIMIT_NUM", "ONLINE_NUM", "DLR_STOCK_NUM", "PUR_DAY_NUM",
            "DELIVERY_DAY_NUM", "PUR_NUM_N", "PUR_NUM_N_1", "PUR_NUM_N_2", "PUR_NUM_N_3",
            "DELIVERY_NUM_N", "DELIVERY_NUM_N_1", "DELIVERY_NUM_N_2", "DELIVERY_NUM_N_3"
        };

        /// <summary>
        /// 查询过库信息
        /// </summary>
        /// <param name="dicData"></param>
        /// <returns></returns>
        public DataTable QueryOverHouseInfo(IDictionary<string, string> dicData)
        {
            // All three source tables are fetched before the result is built, and the recognition
            // table is then searched once for each pair of main row and box code.
            DataTable mainData = GetOverHouseMain(dicData);
            DataTable boxData = GetBoxInfo(dicData);
            DataTable recognitionData = GetRecognitionInfo(dicData);
            DataTable result = new DataTable();
            // Columns are added without a type, so every result column holds strings.
            foreach (string column in OverHouseColumns)
            {
                result.Columns.Add(column);
            }
            //箱号列
            if (boxData != null && boxData.Rows.Count > 0)
            {
                foreach (DataRow boxRow in boxData.Rows)
                {
                    // Each box code adds a column named "BOX" plus the code, so codes A and B give
                    // BOXA and BOXB. Box codes must be distinct because DataColumnCollection
                    // throws on a duplicate column name.
                    result.Columns.Add("BOX" + boxRow["BOX_CODE"].ToString());
                }
            }
            // With no main rows, the result keeps its columns but has no rows.
            if (mainData != null && mainData.Rows.Count > 0)
            {
                foreach (DataRow mainRow in mainData.Rows)
                {
                    DataRow newRow = result.NewRow();
                    foreach (string column in OverHouseColumns)
                    {
                        // The main data must contain every fixed column, since each one is copied
                        // by name.
                        newRow[column] = mainRow[column];
                    }
                    if (boxData != null && boxData.Rows.Count > 0)
                    {
                        foreach (DataRow boxRow in boxData.Rows)
                        {
                            string boxCode = boxRow["BOX_CODE"].ToString();
                            // A recognition row matches when its seven configuration columns and
                            // its box code all equal the values of the current row, compared as
                            // text.
                            DataRow[] matches = recognitionData.Select("FACTORY_CODE ='" + newRow["FACTORY_CODE"].ToString()
                                + "' AND BASE_SERIES_CODE = '" + newRow["BASE_SERIES_CODE"].ToString()
                                + "' AND PREFIX = '" + newRow["PREFIX"].ToString()
                                + "' AND BASE = '" + newRow["BASE"].ToString()
                                + "' AND SUFFIX = '" + newRow["SUFFIX"].ToString()
                                + "' AND COLOR = '" + newRow["COLOR"].ToString()
                                + "' AND INCOLOR = '" + newRow["INCOLOR"].ToString()
                                + "' AND BOX_CODE = '" + boxCode + "' ");
                            if (matches != null && matches.Length > 0)
                            {
                                // Only the first match is used, and with no match the box cell
                                // stays DBNull.
                                newRow["BOX" + boxCode] = matches[0]["RECOGNITION_CODE"].ToString();
                            }
                        }
                    }
                    result.Rows.Add(newRow);
                }
            }
            return result;
        }

        /// <summary>
        /// 根据车系获取品牌编码
        /// </summary>
        /// <param name="BaseSeriesCode"></param>
        /// <returns></returns>
        private string GetBrandCodeByBaseSeries(string BaseSeriesCode)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            IDictionary<string, string> dicQuery = new Dictionary<string, string>();
            string brandCode = "";
            SqlQueryParser parser = new SqlQueryParser();
            // Selects the distinct brands for one base series. A null code is treated as an empty
            // string, and single quotes are doubled inside the literal.
            parser.Sql("SELECT DISTINCT T.CAR_BRAND\r\n                          FROM T_VE_BU_CAR_MASTER_M T\r\n                         WHERE  1=1 ");
            parser.Sql(" AND T.BASE_SERIES_CODE = '" + (BaseSeriesCode ?? "").Replace("'", "''") + "' ");
            // Runs with no transaction and an empty parameter dictionary, because the filter is
            // already inlined in the SQL.
            DataTable data = parser.Query(dicQuery, (DbTransaction)null);
            if (data != null && data.Rows.Count > 0)
            {
                // If several brands share the series, the row the database returns first wins, and
                // with no rows the result is an empty string.
                brandCode = data.Rows[0]["CAR_BRAND"].ToString();
            }
            return brandCode;
        }
    }
}
