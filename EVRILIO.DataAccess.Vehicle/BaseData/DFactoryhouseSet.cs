/*
 * Reads and rewrites which stock warehouses serve each factory type, at priorities 1 to 6. The
 * query method returns one row per enabled factory type code, with columns H1 to H6 holding the
 * warehouse id at each priority. It also returns a second table listing enabled warehouses of
 * dealer 'HOST'. The save method takes rows in the same H1 to H6 shape. For each factory type code
 * it deletes every stored row, then inserts one row per non-empty column, all on the caller's
 * transaction.
 */
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using EVRILIO.Tools;
using System.Linq.Expressions;


namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    /// <summary>
    /// 工厂仓库设置
    /// </summary>
    public class DFactoryhouseSet
    {
        //查询工厂仓库设置
        public IDictionary<string, object> QueryFactoryhouseSet(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> retdic = new Dictionary<string, object>();
            ///查询工厂SQL
            SqlQueryParser sqlPaser =
                new SqlQueryParser();
            // The DISTINCT inner view yields one row per enabled factory type code, and each
            // scalar subquery then picks that code's enabled warehouse at one priority; two
            // enabled rows with the same code and priority would make a subquery return more than
            // one row and fail the query.
            sqlPaser.Sql(
                @"SELECT FACTORY_NAME,
                               FACTORY_TYPE_CODE,
                               (SELECT H.CAR_STOCK_HOUSE_ID
                                  FROM T_VE_DB_FACTORY_HOUSE H
                                 WHERE H.FACTORY_TYPE_CODE = FF.FACTORY_TYPE_CODE
                                   AND H.HOUSE_PRIORITY = '1' AND  H.IS_ENABLE='1') H1,
                               (SELECT H.CAR_STOCK_HOUSE_ID
                                  FROM T_VE_DB_FACTORY_HOUSE H
                                 WHERE H.FACTORY_TYPE_CODE = FF.FACTORY_TYPE_CODE
                                   AND H.HOUSE_PRIORITY = '2' AND  H.IS_ENABLE='1') H2,
                               (SELECT H.CAR_STOCK_HOUSE_ID
                                  FROM T_VE_DB_FACTORY_HOUSE H
                                 WHERE H.FACTORY_TYPE_CODE = FF.FACTORY_TYPE_CODE
                                   AND H.HOUSE_PRIORITY = '3' AND  H.IS_ENABLE='1') H3,
                               (SELECT H.CAR_STOCK_HOUSE_ID
                                  FROM T_VE_DB_FACTORY_HOUSE H
                                 WHERE H.FACTORY_TYPE_CODE = FF.FACTORY_TYPE_CODE
                                   AND H.HOUSE_PRIORITY = '4' AND  H.IS_ENABLE='1') H4,
                               (SELECT H.CAR_STOCK_HOUSE_ID
                                  FROM T_VE_DB_FACTORY_HOUSE H
                                 WHERE H.FACTORY_TYPE_CODE = FF.FACTORY_TYPE_CODE
                                   AND H.HOUSE_PRIORITY = '5' AND  H.IS_ENABLE='1') H5,
                               (SELECT H.CAR_STOCK_HOUSE_ID
                                  FROM T_VE_DB_FACTORY_HOUSE H
                                 WHERE H.FACTORY_TYPE_CODE = FF.FACTORY_TYPE_CODE
                                   AND H.HOUSE_PRIORITY = '6' AND  H.IS_ENABLE='1') H6
                          FROM (SELECT DISTINCT F_DB_GETLOOKVALUE('VE0120', FH.FACTORY_TYPE_CODE, '') AS FACTORY_NAME,
                                                FACTORY_TYPE_CODE
                                  FROM T_VE_DB_FACTORY_HOUSE FH
                                   WHERE 1 = 1
                                     and fh.is_enable='1'
                        ");

            // The two-argument overload ties this extra filter to the FACTORY_TYPE_CODE parameter,
            // so a caller can narrow the result to a single factory type.
            sqlPaser.Sql("FACTORY_TYPE_CODE",
              @"           AND FH.FACTORY_TYPE_CODE = @FACTORY_TYPE_CODE");
            // Closes the inline view aliased FF, which the outer select list and all six
            // subqueries reference.
            sqlPaser.Sql(
              @"          ) FF
                        ");


            //执行查询
            DataTable dt = sqlPaser.Query(dicParam);


            SqlQueryParser SqlPaser =
             new SqlQueryParser();
            // The warehouse list ignores any factory filter in dicParam and returns every enabled
            // HOST warehouse.
            SqlPaser.Sql(
                  @"SELECT S.CAR_HOUSE_CODE, S.CAR_HOUSE_NAME
                          FROM T_VE_DB_CAR_STOCK_HOUSE S
                         WHERE 1 = 1
                         AND S.DLR_ID='HOST'
                           AND S.IS_ENABLE = '1'
                        ");

            //执行查询
            DataTable dtStore = SqlPaser.Query(dicParam);

            // DT_RESULT_STORE holds the warehouse list and DT_RESULT holds the priority grid; FLAG
            // is "1" on every return path of both methods.
            retdic["DT_RESULT_STORE"] = dtStore;
            retdic["DT_RESULT"] = dt;
            retdic["FLAG"] = "1";
            retdic["USER_MSG"] = "查询工厂仓库设置";

            return retdic;
        }


        //保存工厂仓库设置
        public IDictionary<string, object> SaveFactoryhouseSet(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> retdic =
                new Dictionary<string, object>();

            IDictionary<string, string> dicParamAdd = new Dictionary<string, string>();
            // DT_PARAM must be a DataTable with FACTORY_TYPE_CODE and H1 to H6 columns; a missing
            // key throws, and a value of another type becomes null and throws at Rows.
            DataTable dtParam = dicParam["DT_PARAM"] as DataTable;
            dicParamAdd["USER_ID"] = dicParam["USER_ID"].ToString();
            // Counts inserted rows only; deleted rows are not added.
            int result = 0;
            for (int i = 0; i < dtParam.Rows.Count; i++)
            {
                string factory_type_code = dtParam.Rows[i]["FACTORY_TYPE_CODE"].ToString();
                dicParamAdd["FACTORY_TYPE_CODE"] = factory_type_code;
                // The delete has no IS_ENABLE condition, so disabled rows for the code are removed
                // too. Running it before the inserts means a row with every H column empty clears
                // that factory's settings.
                SqlQueryParser.Update(@"DELETE FROM T_VE_DB_FACTORY_HOUSE
               WHERE FACTORY_TYPE_CODE = @FACTORY_TYPE_CODE", dicParamAdd, tran, "FACTORY_TYPE_CODE");
                // j runs 1 to 6, matching columns H1 to H6 and HOUSE_PRIORITY values "1" to "6".
                for (int j = 1; j < 7; j++)
                {
                    string car_stock_house_Id = dtParam.Rows[i]["H" + j.ToString()].ToString();
                    dicParamAdd["CAR_STOCK_HOUSE_ID"] = car_stock_house_Id;
                    dicParamAdd["HOUSE_PRIORITY"] = j.ToString();
                    // An empty cell, including DBNull, which converts to an empty string, leaves
                    // that priority without a row.
                    if (string.IsNullOrEmpty(car_stock_house_Id))
                    {
                        continue;
                    }
                    // Each insert gets fresh SYS_GUID values for its key and update control id,
                    // and is stored enabled, with the user as both creator and modifier.
                    int resultAdd = SqlQueryParser.Update(@"INSERT INTO T_VE_DB_FACTORY_HOUSE
                (FACTORY_HOUSE_ID,
                 FACTORY_TYPE_CODE,
                 CAR_STOCK_HOUSE_ID,
                 HOUSE_PRIORITY,
                 CREATOR,
                 CREATED_DATE,
                 MODIFIER,
                 LAST_UPDATED_DATE,
                 IS_ENABLE,
                 UPDATE_CONTROL_ID)
              VALUES
                (SYS_GUID(),
                 @FACTORY_TYPE_CODE,
                 @CAR_STOCK_HOUSE_ID,
                 @HOUSE_PRIORITY,
                 @USER_ID,
                 SYSDATE,
                 @USER_ID,
                 SYSDATE,
                 '1',
                 SYS_GUID())", dicParamAdd, tran, "FACTORY_TYPE_CODE", "CAR_STOCK_HOUSE_ID","HOUSE_PRIORITY","USER_ID");
                    result += resultAdd;

                }

            }
            // When nothing was inserted, for example every H cell was empty, the deletes above
            // have still run on tran; only the message differs.
            if (result < 1)
            {
                retdic["FLAG"] = "1";
                retdic["USER_MSG"] = "该工厂中暂无数据需要保存";
                return retdic;
            }
            retdic["FLAG"] = "1";
            retdic["USER_MSG"] = "保存工厂仓库设置成功";
            return retdic;
        }
    }
}
