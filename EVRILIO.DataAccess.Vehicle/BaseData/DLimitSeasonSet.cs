/*
 * Reads and writes the vehicle limit-reason table T_VE_DB_LIMITR_EASON with Oracle SQL built
 * through SqlQueryParser. It offers a filtered listing ordered by brand, a save that either
 * updates or inserts depending on the UPDATA flag, and a lookup for rows that repeat a brand and
 * reason. UPDATE_CONTROL_ID acts as an optimistic concurrency token: every update writes a fresh
 * SYS_GUID into it, so a caller still holding the old value matches no row and gets a
 * ConcurrencyException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Common;

namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    /// <summary>
    /// 备    注 :   数据表 T_VE_DB_LIMITR_EASON BY 车辆订单系统
    /// </summary>
    public class DLimitSeasonSet
    {

        /// <summary>
        /// 查询车辆限制原因
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam">参数集合</param>
        /// <returns></returns>
        public DataTable QueryLimitSeason(System.Data.Common.DbTransaction tran, IDictionary<string, object> dicParam)
        {
            SqlQueryParser objSqlQueryParser = new SqlQueryParser();
            // The WHERE 1 = 1 lets every later filter fragment start with AND no matter which of
            // them are added; DECODE turns IS_ENABLE '1' into the enabled label and any other
            // value into the disabled label.
            objSqlQueryParser.Sql(@"SELECT A.CAR_BRAND_CODE, A.LIMITR_EASON, A.LIMITR_EASON_ID, A.IS_ENABLE ,
                     A.UPDATE_CONTROL_ID,
                     DECODE(A.IS_ENABLE, '1', '启用', '停用') IS_ENABLE_NAME 
                     FROM t_ve_db_limitr_eason A  WHERE 1 = 1 ");
            objSqlQueryParser.Sql("CAR_BRAND_CODE", " AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            objSqlQueryParser.Like("LIMITR_EASON", " AND A.LIMITR_EASON Like @LIMITR_EASON ");
            objSqlQueryParser.Sql("IS_ENABLE", " AND A.IS_ENABLE=@IS_ENABLE ");
            // The brand list is skipped when the key is absent, null or an empty string, so a
            // blank list does not restrict the result.
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && dicParam["CAR_BRAND_CODE_LIST"] != null && dicParam["CAR_BRAND_CODE_LIST"].ToString() != "")
            {
                string[] arrBrandCodes = dicParam["CAR_BRAND_CODE_LIST"].ToString().Split(',');
                for (int i = 0; i < arrBrandCodes.Length; i++)
                {
                    // Each code is trimmed of spaces and outer quotes, any inner quote is doubled,
                    // and it is wrapped in quotes; for example "A01, 'B02'" becomes 'A01' and
                    // 'B02', giving IN ( 'A01','B02' ).
                    arrBrandCodes[i] = "'" + arrBrandCodes[i].Trim().Trim('\'').Replace("'", "''") + "'";
                }
                objSqlQueryParser.Sql(" AND A.CAR_BRAND_CODE IN ( " + string.Join(",", arrBrandCodes) + " ) ");
            }
            // ORDER BY must be appended after all filter fragments so that it ends the statement.
            objSqlQueryParser.Sql(" ORDER BY A.CAR_BRAND_CODE ");
            return objSqlQueryParser.Query(dicParam, tran);
        }

        /// <summary>
        /// 保存车辆限制原因
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam">参数集合</param>
        /// <returns></returns>
        public void SaveLimitSeason(System.Data.Common.DbTransaction tran, IDictionary<string, object> dicParam)
        {

            // Stays 0 when UPDATA is neither "UPDATA" nor "ADD", so the check at the end throws
            // for an unknown mode.
            int iResult = 0;
            // Any exception in this block, including a missing UPDATA key, is replaced by the
            // concurrency message and the original exception is not kept.
            try
            {
                if (dicParam["UPDATA"].ToString() == "UPDATA")
                {
                    // The row is matched only by the control id the caller read earlier, and that
                    // id is then replaced; a second save using the same old id matches nothing.
                    string strSql = @"UPDATE  t_ve_db_limitr_eason A 	
                                            SET  A.CAR_BRAND_CODE=@CAR_BRAND_CODE,
                                             A.LIMITR_EASON=@LIMITR_EASON,	
                                             --A.LIMITR_EASON_ID=SYS_GUID(),
                                             A.UPDATE_CONTROL_ID=SYS_GUID(),	/*并发控制字段*/
                                             A.MODIFIER=@USER_ID,	/*最后更新人员*/
                                             A.LAST_UPDATED_DATE=SYSDATE,	/*最后更新时间*/
                                             A.IS_ENABLE=@IS_ENABLE	/*是否可用*/
                                            WHERE  A.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID ";

                    // 执行sql更新语句
                    iResult = SqlQueryParser.Update(strSql, dicParam, tran,"CAR_BRAND_CODE","LIMITR_EASON","USER_ID","IS_ENABLE","UPDATE_CONTROL_ID");
                }               
                
            }
            catch (System.Exception)
            {
                throw new ConcurrencyException("该数据可能已被修改，请刷新后重试！");
            }

            // This branch is outside the try, so insert errors propagate unchanged; the new row
            // gets its id and control id from the database rather than from dicParam.
            if (dicParam["UPDATA"].ToString() == "ADD")
            {
                string strSql = @"INSERT INTO  t_ve_db_limitr_eason A 	
                                    (
	                                        A.CAR_BRAND_CODE,
	                                        A.LIMITR_EASON,
	                                        A.LIMITR_EASON_ID,
	                                        A.IS_ENABLE,
	                                        A.CREATED_DATE,
	                                        A.MODIFIER,
                                            A.CREATOR,
	                                        A.LAST_UPDATED_DATE
	                                      
                                    )
                                    VALUES
                                    (
	                                    @CAR_BRAND_CODE,	
	                                    @LIMITR_EASON,	
	                                    SYS_GUID(),	
	                                    @IS_ENABLE,	
	                                    SYSDATE,	
	                                    @USER_ID,
                                        @USER_ID,	
	                                    SYSDATE
	                                   
                                    )";

                // 执行sql插入语句
                iResult = SqlQueryParser.Update(strSql, dicParam, tran, "CAR_BRAND_CODE", "LIMITR_EASON", "USER_ID", "IS_ENABLE");
            }

            // A count of zero or less covers a stale control id on update, an insert that wrote
            // nothing, or an unrecognized mode.
            if (iResult <= 0)
            {
                throw new ConcurrencyException("保存车辆限制原因失败！");
            }
        }

        /*
         * 
         * 判断当前明细是否存在
         * */
        public DataTable CheckLimitSeason(IDictionary<string, object> dicParam)
        {
            SqlQueryParser objSqlQueryParser = new SqlQueryParser();
            objSqlQueryParser.Sql(@" SELECT A.LIMITR_EASON FROM T_VE_DB_LIMITR_EASON A WHERE 1 = 1 ");
            objSqlQueryParser.Sql("CAR_BRAND_CODE", " AND A.CAR_BRAND_CODE=@CAR_BRAND_CODE ");
            objSqlQueryParser.Sql("LIMITR_EASON", " AND A.LIMITR_EASON=@LIMITR_EASON ");
            // Excluding the caller's own control id means a row being edited is not reported as a
            // duplicate of itself.
            objSqlQueryParser.Sql("UPDATE_CONTROL_ID", "  AND A.UPDATE_CONTROL_ID<>@UPDATE_CONTROL_ID ");
            // No transaction is passed, so this lookup does not run inside the caller's
            // transaction.
            DataTable dtbl = objSqlQueryParser.Query(dicParam, null);
            return dtbl;
        }
    }
}
