/*
 * Reads and saves each dealer's relation setting on T_MDM_ORG_DLR, joined to an organisation view
 * that supplies brand and region data. QueryDlrRelation builds the select from optional filters in
 * dicParam and spreads the stored DLR_RELEATION code into three 0/1 flag columns.
 * UpdateDlrRelation takes rows of that shape back, folds the flags into one code and writes each
 * row inside the caller's transaction. The UPDATE_CONTROL_ID read by the query is the token the
 * save must send back, and the save replaces it, so a row must be re-read before it can be saved
 * again.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Data.Common;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    /// <summary>
    /// 专营店关联关系
    /// </summary>
    public class DDlrRelationSet
    {
        /// <summary>
        /// 查询专营店关联关系
        /// </summary>
        /// <param name="dicParam">参数集</param>
        /// <returns>返回专营店关联关系列表</returns>
        public System.Data.DataTable QueryDlrRelation(IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlTool = new SqlQueryParser();
            // The base select keeps only enabled dealers whose view rows have ORG_TYPE 1 or 3, and
            // ends in WHERE 1 = 1 so every later filter can start with AND. DECODE turns
            // DLR_RELEATION '2' into flags '0','1','0'; any other value, null included, gives all
            // three '0'.
            sqlTool.Sql(@" SELECT A.DLR_ID /*专营店ID*/,
                                A.DLR_CODE /*专营店编码*/,
                                A.DLR_SHORT_NAME /*专营店简称*/,
                                B.AREA_ID,
                                B.AREA_NAME,
                                B.BIG_AREA_NAME,
                                B.SMALL_AREA_ID /*小区ID*/,
                                B.SMALL_AREA_NAME,
                                B.BIG_AREA_ID /*大区ID*/,
                                B.BIG_AREA_NAME,
                                B.PROVINCE_ID /*省份ID*/,
                                B.PROVINCE_NAME,
                                B.CITY_ID /*城市ID*/,
                                B.CITY_NAME,
                                A.DLR_RELEATION /*专营店关联关系*/,
                                B.CAR_BRAND_CODE /*品牌编码*/,
                                B.CAR_BRAND_CN /*品牌*/,
                                A.UPDATE_CONTROL_ID, /*并发控制ID*/
                                A.RELEATION_STATUS, /*维护状态*/
                                A.DLR_RELEATION,   /*专营店关联关系*/
                                DECODE(A.DLR_RELEATION,'1','1','0') DLR_RELEATION1, /*关联专营店*/
                                DECODE(A.DLR_RELEATION,'2','1','0') DLR_RELEATION2, /* 非关联专营店*/
                                DECODE(A.DLR_RELEATION,'3','1','0')DLR_RELEATION3   /* 示例关联专营店*/
                           FROM T_MDM_ORG_DLR A
                          INNER JOIN V_CYVATRA_DLR_ORG_VE B ON A.DLR_ID = B.DLR_ID
                                                     AND B.ORG_TYPE   in  ('1','3')
                                                     AND A.IS_ENABLE = '1'
                          WHERE 1 = 1
                        ");
            //品牌
            if (dicParam.ContainsKey("CAR_BRAND_CODES") && dicParam["CAR_BRAND_CODES"] != null && dicParam["CAR_BRAND_CODES"].ToString() != "")
             {
                // Brand codes arrive as one comma-separated string: "A,B" becomes IN('A','B'),
                // with each single quote doubled so a code containing one stays inside its
                // literal.
                string[] car_band_codes = dicParam["CAR_BRAND_CODES"].Split(',');
                sqlTool.Sql("   AND B.CAR_BRAND_CODE IN(");
                for (int i = 0; i < car_band_codes.Length; i++)
                {
                    // The last element closes the list with ")" instead of a comma; input with a
                    // trailing comma such as "A," leaves an empty last element and yields
                    // IN('A','').
                    if (i < car_band_codes.Length - 1)
                        sqlTool.Sql("'" + car_band_codes[i].ToString().Replace("'", "''") + "'" + ",");
                    else
                        sqlTool.Sql("'" + car_band_codes[i].ToString().Replace("'", "''") + "'" + ")");
                }
            }

            // 根据分开的循环
            if (dicParam.ContainsKey("DLR_IDS") && dicParam["DLR_IDS"] != null && dicParam["DLR_IDS"].ToString() != "")
            {
                // The dealer id list, the column name and the number 600 go to
                // StringHelper.GetQueryConditionUseOr, and the fragment it returns is appended as
                // is.
                sqlTool.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_IDS"], "A.DLR_ID", 600));
            }

            //维护状态
            sqlTool.Sql("RELEATION_STATUS", @"              AND A.RELEATION_STATUS=@RELEATION_STATUS");

            // Rows come back in the view's region hierarchy order, from zone down to dealer.
            sqlTool.Sql(@" ORDER BY  B.ZONE_ORDER_NO, /*地区排列顺序*/
                      B.BIG_AREA_ORDER_NO, /*大区排列顺序*/
                      B.SMALL_AREA_ORDER_NO, /*小区排列顺序*/
                      B.PROVINCE_ORDER_NO, /*省份排列顺序*/
                      B.CITY_ORDER_NO, /*城市排列顺序*/
                      B.DLR_ORDER_NO /*专营店排列顺序*/");
            // dicParam goes to Query so the @RELEATION_STATUS placeholder can take its value from
            // it.
            return sqlTool.Query(dicParam);
        }

        /// <summary>
        /// 保存专营店关联关系
        /// </summary>
        /// <param name="tran">数据库连接事务</param>
        /// <param name="dicParam">参数集</param>
        public void UpdateDlrRelation(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // The DT_RUSULT entry must hold a DataTable in the shape QueryDlrRelation returns; a
            // null or empty table is rejected before any write.
            DataTable dtResult = (DataTable)dicParam["DT_RUSULT"];

            if (dtResult == null || dtResult.Rows.Count <= 0)
            {
                throw new DataException("没有传入专营店关联关系数据！");
            }
            //转换类型
            IDictionary<string, string> dicSqlParameters = dicParam.DicConstructWithChange();

            // USER_ID is copied as text and becomes MODIFIER on every updated row.
            dicSqlParameters["USER_ID"] = dicParam["USER_ID"].ToString();

            //判断：
            if (!dicSqlParameters.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicSqlParameters["USER_ID"]))
            {
                throw new DataAccessException("操作人ID[USER_ID]不能为空!");
            }

            int num = 0;
            int num1;
            // Every key is overwritten on each pass, so one shared dictionary serves all rows; num
            // counts rows whose update matched at least one record.
            foreach (DataRow drRow in dtResult.Rows)
            {
                dicSqlParameters["DLR_ID"] = drRow["DLR_ID"].ToString();
                dicSqlParameters["UPDATE_CONTROL_ID"] = drRow["UPDATE_CONTROL_ID"].ToString();
                dicSqlParameters["DLR_RELEATION1"] = drRow["DLR_RELEATION1"].ToString();
                dicSqlParameters["DLR_RELEATION2"] = drRow["DLR_RELEATION2"].ToString();
                dicSqlParameters["DLR_RELEATION3"] = drRow["DLR_RELEATION3"].ToString();
                dicSqlParameters["RELEATION_STATUS"] = drRow["RELEATION_STATUS"].ToString();

                // A boolean column converts to "True"/"False", a string column to "1"/"0"; both
                // true forms store "1", and everything else, including DBNull, which converts to
                // "", stores "0".
                if (dicSqlParameters["RELEATION_STATUS"] == "True" || dicSqlParameters["RELEATION_STATUS"] == "1")
                {
                    dicSqlParameters["RELEATION_STATUS"] = "1";
                }
                else
                {
                    dicSqlParameters["RELEATION_STATUS"] = "0";
                }
                // The flags are checked in order 1, 2, 3 and the first "1" wins: flags 0,1,1 store
                // "2", and all zero stores an empty string.
                if (dicSqlParameters["DLR_RELEATION1"].ToString() == "1")
                {
                    dicSqlParameters["DLR_RELEATION"] = "1";
                }
                else if (dicSqlParameters["DLR_RELEATION2"].ToString() == "1")
                {
                    dicSqlParameters["DLR_RELEATION"] = "2";
                }
                else if (dicSqlParameters["DLR_RELEATION3"].ToString() == "1")
                {
                    dicSqlParameters["DLR_RELEATION"] = "3";
                }
                else
                {
                    dicSqlParameters["DLR_RELEATION"] = string.Empty;
                }
                dicSqlParameters["UPDATE_CONTROL_ID"] = drRow["UPDATE_CONTROL_ID"].ToString();
                num1 = 0;
                // WHERE matches both DLR_ID and the UPDATE_CONTROL_ID read earlier, and SET gives
                // the row a fresh SYS_GUID(), so a row changed by someone else since it was read
                // is not matched and adds nothing to num.
                num1 = SqlQueryParser.Update(
                        @"UPDATE T_MDM_ORG_DLR A
                 SET A.RELEATION_STATUS  = @RELEATION_STATUS,
                     A.DLR_RELEATION     = @DLR_RELEATION,
                     A.LAST_UPDATED_DATE = SYSDATE,
                     A.UPDATE_CONTROL_ID = SYS_GUID(),
                     A.MODIFIER          = @USER_ID
               WHERE 1 = 1
                 AND A.DLR_ID = @DLR_ID
                 AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID",
                        dicSqlParameters, tran,
                        "RELEATION_STATUS", "DLR_RELEATION", "USER_ID", "DLR_ID", "UPDATE_CONTROL_ID");
                if (num1 > 0)
                {
                    num++;
                }
            }

            // Any row that matched nothing makes the counts differ and throws after the other rows
            // were already written through tran; what happens to those writes is up to whoever
            // owns the transaction.
            if (num != dtResult.Rows.Count)
            {
                throw new DataAccessException("保存专营店关联关系失败！");
            }
        }
    }
}
