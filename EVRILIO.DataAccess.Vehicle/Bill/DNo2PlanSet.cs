/*
 * Reads and writes rows of T_VE_DB_NO2_PLAN_PRODUCE_DATE, each of which holds a plan begin date
 * and end date for one car brand, year and month. The query builds a fixed join against enabled
 * brands and adds optional filters taken from dicParam. The save method updates a row when
 * dicParam carries NO2_PLAN_PRODUCE_ID and inserts a new row otherwise. Both methods run inside
 * the caller's transaction and return a dictionary.
 */
using System.Collections.Generic;
using System.Data.Common;
using System.Collections;
using EVRILIO.DataAccess.Common;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.Bill
{
    /// <summary>
    /// N-2生产日期设置单
    /// </summary>
    public class DNo2PlanSet
    {
        /// <summary>
        /// 查询前2个月计划
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryNo2PlanProduceDate(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // The result dictionary gets exactly one entry, DT_RESULT.
            IDictionary<string, object> dic = new Dictionary<string, object>();

            SqlQueryParser psr = new SqlQueryParser();
            // Every row gets a constant IS_SELECT of '0'. Because of the INNER JOIN, a plan row
            // appears only if its brand has a T_MDM_CAR_BRAND row with IS_ENABLE = '1'.
            psr.Sql(@" SELECT '0' AS IS_SELECT,
                       A.NO2_PLAN_PRODUCE_ID,
                       A.PLAN_YEAR,
                       A.PLAN_MONTH,
                       A.PLAN_BEGIN_DATE,
                       A.PLAN_END_DATE,
                       A.UPDATE_CONTROL_ID,
                       F.CAR_BRAND_CN,
                       A.CAR_BRAND_CODE
                  FROM T_VE_DB_NO2_PLAN_PRODUCE_DATE A
                 INNER JOIN T_MDM_CAR_BRAND F
                    ON A.CAR_BRAND_CODE = F.CAR_BRAND_CODE
                   AND F.IS_ENABLE = '1' ");

            // The first argument matches the @ parameter used in each fragment. Each filter begins
            // with AND, so it extends the join condition on F.
            psr.Sql("CAR_BRAND_CODE", " AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            psr.Sql("PLAN_MONTH", " AND A.PLAN_MONTH = @PLAN_MONTH");
            psr.Sql("PLAN_YEAR", " AND A.PLAN_YEAR = @PLAN_YEAR");

            // Callers read the query output from the DT_RESULT key.
            dic["DT_RESULT"] = psr.Query(dicParam, tran);

            return dic;
        }

        /// <summary>
        /// 保存前2月份计划设置
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string,object> SaveNo2PlanProduceDate(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // Both branches return this dictionary without adding to it, so a save yields an empty
            // dictionary.
            IDictionary<string, object> dic = new Dictionary<string, object>();
            int id;
            // The key must be present and non-empty for an update. A missing key or an empty value
            // falls through to the insert branch, which creates a new id with SYS_GUID().
            if (dicParam.ContainsKey("NO2_PLAN_PRODUCE_ID") && !StringHelper.IsNullOrEmpty(dicParam["NO2_PLAN_PRODUCE_ID"]))
            {
                // UPDATE_CONTROL_ID acts as a version stamp. The row is changed only if the
                // caller's stamp still matches, and each save writes a new SYS_GUID(). A stale
                // stamp, a changed brand, a changed year or a changed month matches zero rows and
                // raises an exception below.
                string strSql = @"UPDATE T_VE_DB_NO2_PLAN_PRODUCE_DATE
                 SET PLAN_BEGIN_DATE   = to_date(@PLAN_BEGIN_DATE,'yyyy/mm/dd'),
                     PLAN_END_DATE     = to_date(@PLAN_END_DATE,'yyyy/mm/dd'),
                     MODIFIER          = @USER_ID,
                     LAST_UPDATED_DATE = SYSDATE,
                     UPDATE_CONTROL_ID=SYS_GUID()
               WHERE NO2_PLAN_PRODUCE_ID = @NO2_PLAN_PRODUCE_ID
                 AND CAR_BRAND_CODE = @CAR_BRAND_CODE
                 AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID AND  PLAN_YEAR=@PLAN_YEAR AND PLAN_MONTH=@PLAN_MONTH ";

                // The names after tran match the eight @ parameters in the UPDATE statement.
                id = SqlQueryParser.Update(strSql, dicParam, tran, "PLAN_BEGIN_DATE", "PLAN_END_DATE", "USER_ID", "NO2_PLAN_PRODUCE_ID", "CAR_BRAND_CODE", "UPDATE_CONTROL_ID","PLAN_YEAR","PLAN_MONTH");
                if (id == 0)
                {
                    throw new ConcurrencyException();
                }
            }

            else
            {
                // The database generates both NO2_PLAN_PRODUCE_ID and UPDATE_CONTROL_ID, and the
                // new values are not passed back to the caller. USER_ID fills both CREATOR and
                // MODIFIER, and IS_ENABLE starts as '1'. The date strings are parsed with
                // 'yyyy/mm/dd', so they must be given as year, month and day separated by slashes.
                string strSql = @"INSERT INTO T_VE_DB_NO2_PLAN_PRODUCE_DATE
                (NO2_PLAN_PRODUCE_ID,
                 PLAN_YEAR,
                 PLAN_MONTH,
                 PLAN_BEGIN_DATE,
                 PLAN_END_DATE,
                 CAR_BRAND_CODE,
                 CREATOR,
                 CREATED_DATE,
                 MODIFIER,
                 LAST_UPDATED_DATE,
                 IS_ENABLE,
                 UPDATE_CONTROL_ID) VALUES
                (SYS_GUID(),
                 @PLAN_YEAR,
                 @PLAN_MONTH,
                 to_date(@PLAN_BEGIN_DATE,'yyyy/mm/dd'),
                 to_date(@PLAN_END_DATE,'yyyy/mm/dd'),
                 @CAR_BRAND_CODE,
                 @USER_ID,
                 SYSDATE,
                 @USER_ID,
                 SYSDATE,
                 '1',
                 SYS_GUID())";
                // Unlike the update branch, this branch does not check the row count in id.
                id = SqlQueryParser.Update(strSql, dicParam, tran, "PLAN_YEAR", "PLAN_MONTH", "PLAN_BEGIN_DATE", "PLAN_END_DATE", "CAR_BRAND_CODE", "USER_ID");
            }

            // The affected-row count in id is not put into dic. An update that matched zero rows
            // raises an exception above.
            return dic;

        }

        

    }

}
