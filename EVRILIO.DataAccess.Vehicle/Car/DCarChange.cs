/*
 * Records and reads vehicle-registration change entries in the T_VE_DB_CAR_R table through
 * SqlQueryParser, with every input and filter passed as a string dictionary. AddCarChangeRecord
 * checks the required keys first. It then fills in missing source and target place names by
 * looking up the matching master table for each place type. Last, it inserts the row in the
 * caller's transaction. The query methods return a car's enabled change history, page by page, as
 * well as matching change IDs for existence checks and dealer-car rows by VIN. The two write
 * methods raise ConcurrencyException when no row is affected.
 */
using System.Collections.Generic;
using System.Data.Common;
using EVRILIO.Tools;
using System.Data;
namespace EVRILIO.DataAccess.Vehicle.Car
{
    /// <summary>
    /// 功能描述： 车籍异动记录
    /// </summary>
    public class DCarChange
    {
        private string strPath = "CYVATRA/整车管理/车/车籍异动/";

        /// <summary>
        /// 新增车籍异动记录信息
        /// </summary>
        public void AddCarChangeRecord(DbTransaction tran, IDictionary<string, string> dicData)
        {
            // iReturn receives the affected-row count from the insert. dtTemp holds the most
            // recent lookup result, and both the source block and the target block reuse it.
            int iReturn = 0;
            DataTable dtTemp = null;
            // A null dictionary throws at once. Each of the four required keys is tested with
            // ContainsKey before it is indexed, so a missing key raises DataAccessException
            // instead of KeyNotFoundException.
            if (null != dicData)
            {
                if (!dicData.ContainsKey("CAR_ID") || string.IsNullOrEmpty(dicData["CAR_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DCarChange.AddCarChangeRecord,获取车籍ID失败！");
                }
                if (!dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DCarChange.AddCarChangeRecord,获取当前登录用户ID失败！");
                }
                if (!dicData.ContainsKey("CHANGE_TYPE_ID") || string.IsNullOrEmpty(dicData["CHANGE_TYPE_ID"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DCarChange.AddCarChangeRecord,获取异动类型ID失败！");
                }
                if (!dicData.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicData["CAR_BRAND_CODE"].ToString()))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DCarChange.AddCarChangeRecord,获取品牌编码失败！");
                }

            }
            else
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Car.DCarChange.AddCarChangeRecord,获取数据输入参数失败！");
            }
            //初始化查询类
            SqlQueryParser sp = new SqlQueryParser();
            #region 获取原地址名称

            // The name lookup runs only when a source ID is present and SOURCE_PLACE is absent or
            // empty. A name the caller supplies is therefore stored unchanged, and no query is
            // made.
            if (dicData.ContainsKey("SOURCE_PLACE_ID") && !string.IsNullOrEmpty(dicData["SOURCE_PLACE_ID"]) && (!dicData.ContainsKey("SOURCE_PLACE") || string.IsNullOrEmpty(dicData["SOURCE_PLACE"])))
            {
                // Once a source ID is given, its type is mandatory, because the type decides which
                // master table the name comes from.
                if (dicData.ContainsKey("SOURCE_PLACE_TYPE") && !string.IsNullOrEmpty(dicData["SOURCE_PLACE_TYPE"]))
                {
                    
                    // Types "1" to "4" map to the stock-house name, the dealer short name, the
                    // customer name and the employee name. Each branch copies SOURCE_PLACE_ID into
                    // the parameter key its SQL binds. That copy overwrites any value the caller
                    // had under that key and stays in the caller's dictionary after return.
                    if (dicData["SOURCE_PLACE_TYPE"] == "1")
                    {
                        // Clear resets the shared parser so that SQL from an earlier lookup is not
                        // carried into this query.
                        sp.Clear();
                        sp.Sql(@"SELECT SH.CAR_HOUSE_NAME
                           FROM T_VE_DB_CAR_STOCK_HOUSE SH
                        ");	
                        // The WHERE clause is added as its own fragment, tied to the
                        // CAR_STOCK_HOUSE_ID key, which is set just below before Query runs.
                        sp.Sql("CAR_STOCK_HOUSE_ID", 
                        @"  WHERE SH.CAR_STOCK_HOUSE_ID = @CAR_STOCK_HOUSE_ID");
                        dicData["CAR_STOCK_HOUSE_ID"] = dicData["SOURCE_PLACE_ID"];
                        dtTemp = sp.Query(dicData, tran);
                    }
                    else if (dicData["SOURCE_PLACE_TYPE"] == "2")
                    {
                        sp.Clear();
                        sp.Sql("DLR_ID_IN", "SELECT OD.DLR_SHORT_NAME FROM T_MDM_ORG_DLR OD WHERE OD.DLR_ID = @DLR_ID_IN");
                        dicData["DLR_ID_IN"] = dicData["SOURCE_PLACE_ID"];
                        dtTemp = sp.Query(dicData, tran);
                    }
                    else if (dicData["SOURCE_PLACE_TYPE"] == "3")
                    {
                        sp.Clear();
                        sp.Sql("CUST_NO", "SELECT CI.CUST_NAME FROM T_MDM_CUST_INFO CI WHERE CI.CUST_NO = @CUST_NO");
                        dicData["CUST_NO"] = dicData["SOURCE_PLACE_ID"];
                        dtTemp = sp.Query(dicData, tran);
                    }
                    else if (dicData["SOURCE_PLACE_TYPE"] == "4")
                    {
                        sp.Clear();
                        sp.Sql("EMP_ID", "SELECT A.EMP_NAME FROM T_MDM_ORG_EMPLOYEE A WHERE A.EMP_ID=@EMP_ID");
                        dicData["EMP_ID"] = dicData["SOURCE_PLACE_ID"];
                        dtTemp = sp.Query(dicData, tran);
                    }
                    // The first column of the first row becomes SOURCE_PLACE. For example, type
                    // "2" with ID D1 sets DLR_ID_IN to D1, selects that dealer's short name, and
                    // stores it. Zero rows throws, so an ID with no master record is never
                    // recorded.
                    if (dtTemp.Rows.Count>0)
                    {
                        dicData["SOURCE_PLACE"] = dtTemp.Rows[0][0].ToString();
                    }
                    else
                    {
                        throw new DataAccessException("方法:DataAccess.Vehicle.Car.DCarChange.AddCarChangeRecord,获取源地址失败！");
                    }
                }
                else
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DCarChange.AddCarChangeRecord,源地址代号有值,源地址类型不能为空！");
                }
            }

            #endregion

            #region 获取目的地名称

            // This mirrors the source block for the destination. It reads the ID and type from the
            // TAGET_ keys but writes the resolved name under TARGET_PLACE, which is the key the
            // insert binds.
            if (dicData.ContainsKey("TAGET_PLACE_ID") && !string.IsNullOrEmpty(dicData["TAGET_PLACE_ID"])&&(!dicData.ContainsKey("TARGET_PLACE") || string.IsNullOrEmpty(dicData["TARGET_PLACE"])))
            {
                // As with the source, a destination ID without a destination type is rejected.
                if (dicData.ContainsKey("TAGET_PLACE_TYPE") && !string.IsNullOrEmpty(dicData["TAGET_PLACE_TYPE"]))
                {

                    // The same type codes 1 to 4 select the same four master tables as the source
                    // lookup.
                    if (dicData["TAGET_PLACE_TYPE"] == "1")
                    {
                        // The parser still holds the source lookup's SQL, if one ran, so it must
                        // be cleared first.
                        sp.Clear();
                        sp.Sql(@"SELECT SH.CAR_HOUSE_NAME
                           FROM T_VE_DB_CAR_STOCK_HOUSE SH
                        ");
                        sp.Sql("CAR_STOCK_HOUSE_ID",
                        @"  WHERE SH.CAR_STOCK_HOUSE_ID = @CAR_STOCK_HOUSE_ID");
                        dicData["CAR_STOCK_HOUSE_ID"] = dicData["TAGET_PLACE_ID"];
                        dtTemp = sp.Query(dicData, tran);
                    }
                    else if (dicData["TAGET_PLACE_TYPE"] == "2")
                    {
                        sp.Clear();
                        sp.Sql("DLR_ID_IN", "SELECT OD.DLR_SHORT_NAME FROM T_MDM_ORG_DLR OD WHERE OD.DLR_ID = @DLR_ID_IN");
                        dicData["DLR_ID_IN"] = dicData["TAGET_PLACE_ID"];
                        dtTemp = sp.Query(dicData, tran);
                    }
                    else if (dicData["TAGET_PLACE_TYPE"] == "3")
                    {
                        sp.Clear();
                        sp.Sql("CUST_NO", "SELECT CI.CUST_NAME FROM T_MDM_CUST_INFO CI WHERE CI.CUST_NO = @CUST_NO");
                        dicData["CUST_NO"] = dicData["TAGET_PLACE_ID"];
                        dtTemp = sp.Query(dicData, tran);
                    }
                    else if (dicData["TAGET_PLACE_TYPE"] == "4")
                    {
                        sp.Clear();
                        sp.Sql("EMP_ID", "SELECT A.EMP_NAME FROM T_MDM_ORG_EMPLOYEE A WHERE A.EMP_ID=@EMP_ID");
                        dicData["EMP_ID"] = dicData["TAGET_PLACE_ID"];
                        dtTemp = sp.Query(dicData, tran);
                    }
                    // The first value found is stored as TARGET_PLACE. An empty result throws
                    // rather than inserting a record with no destination name.
                    if (dtTemp.Rows.Count > 0)
                    {
                        dicData["TARGET_PLACE"] = dtTemp.Rows[0][0].ToString();
                    }
                    else
                    {
                        throw new DataAccessException("方法:DataAccess.Vehicle.Car.DCarChange.AddCarChangeRecord,获取目的地失败！");
                    }
                }
                else
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DCarChange.AddCarChangeRecord,目的地代号有值,目的地类型不能为空！");
                }
            }

            #endregion

            //插入T_VE_DB_CAR_R《车籍异动》数据表：插入车籍异动记录信息
            iReturn = SqlQueryParser.Update(@"INSERT INTO T_VE_DB_CAR_R A /*车籍异动*/
                            (A.CAR_CHANGE_ID,
                             A.DLR_ID,
                             A.CAR_ID,
                             A.CHANGE_TYPE_ID,
                             A.CHANGE_BILL_ID,
                             A.CHANGE_DATE,
                             A.CHANGE_EMP_ID,
                             A.TAGET_PLACE_ID,
                             A.TAGET_PLACE_TYPE,
                             A.SOURCE_PLACE_ID,
                             A.CAR_BRAND_CODE,
                             A.CREATOR,
                             A.MODIFIER,
                             A.CHANGE_BILL_CODE,
                             A.CHANGE_BILL_TYPE,
                             A.TARGET_PLACE,
                             A.SOURCE_PLACE,
                             A.SOURCE_PLACE_TYPE)
                          VALUES
                            (SYS_GUID(), /*CAR_CHANGE_ID:车籍异动ID*/
                             @DLR_ID, /*DLR_ID:专营店ID*/
                             @CAR_ID, /*CAR_ID:车籍ID*/
                             @CHANGE_TYPE_ID, /*CHANGE_TYPE_ID:异动类型ID*/
                             @CHANGE_BILL_ID, /*CHANGE_BILL_ID:异动单据ID*/
                             SYSDATE, /*CHANGE_DATE:异动时间*/
                             @CHANGE_EMP_ID, /*CHANGE_EMP_ID:异动人员ID*/
                             @TAGET_PLACE_ID, /*TAGET_PLACE_ID:目的地代号*/
                             @TAGET_PLACE_TYPE, /*TAGET_PLACE_TYPE:目的地类别*/
                             @SOURCE_PLACE_ID, /*SOURCE_PLACE_ID:源地址代号*/
                             @CAR_BRAND_CODE, /*CAR_BRAND_CODE:品牌编码*/
                             @USER_ID, /*CREATOR:创建人*/
                             @USER_ID, /*MODIFIER:最后更新人员*/
                             @CHANGE_BILL_CODE, /*CHANGE_BILL_CODE:异动单据编码*/
                             @CHANGE_BILL_TYPE, /*CHANGE_BILL_TYPE:异动单据类型*/
                             @TARGET_PLACE, /*TARGET_PLACE:目的地址*/
                             @SOURCE_PLACE, /*SOURCE_PLACE:源地址*/
                             @SOURCE_PLACE_TYPE /*SOURCE_PLACE_TYPE:源地址类别*/)", dicData, tran, "DLR_ID", "CAR_ID", "CHANGE_TYPE_ID", "CHANGE_BILL_ID", "CHANGE_EMP_ID", "TAGET_PLACE_ID", "TAGET_PLACE_TYPE", "SOURCE_PLACE_ID", "CAR_BRAND_CODE", "USER_ID", "CHANGE_BILL_CODE", "CHANGE_BILL_TYPE", "TARGET_PLACE", "SOURCE_PLACE", "SOURCE_PLACE_TYPE"
);
            // Update returns the number of affected rows. The insert takes its primary key from
            // Oracle SYS_GUID() and its change time from SYSDATE, not from the dictionary. USER_ID
            // fills both CREATOR and MODIFIER. A result of zero rows is reported as
            // ConcurrencyException.
            if (!(iReturn > 0))
            {
                throw new ConcurrencyException();
            }
        }

        /// <summary>
        /// 查询车籍异动记录信息
        /// </summary>
        ///  <paramref name="dicParam.CAR_ID">查询条件-车籍ID</paramref>
        public IDictionary<string, object> QueryCarChangeRecord(IDictionary<string, string> dicParam)
        {
            // A null dictionary, or a missing or empty CAR_ID, throws before any SQL is built, so
            // the history query is always limited to one car.
            if (null != dicParam)
            {
                if (!dicParam.ContainsKey("CAR_ID") || string.IsNullOrEmpty(dicParam["CAR_ID"]))
                {
                    throw new DataAccessException("方法:DataAccess.Vehicle.Car.DCarChange.QueryCarChangeRecord,获取车籍ID失败！");
                }
            }
            else
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Car.DCarChange.QueryCarChangeRecord,获取输入参数失败！");
            }
            // CHANGE_EMP is resolved from CREATOR, not from CHANGE_EMP_ID. CHANGE_TYPE_WAY maps
            // the change type through lookup VE0149's ATTRIBUTE1 into lookup VE0150. Missing
            // lookup or bill values show "-". CHANGE_RECORD joins the source and target
            // descriptions as "source==>target".
            SqlQueryParser sp = new SqlQueryParser();
            //查询《车籍异动》SQL
            sp.Sql(@"SELECT A.CAR_CHANGE_ID, /*车籍异动ID*/
                               A.DLR_ID, /*专营店ID*/
                               A.CAR_ID, /*车籍ID*/
                               A.CHANGE_TYPE_ID, /*异动类型ID*/
                               F_VE_GET_CAR_CHANGE_INFO(A.CAR_CHANGE_ID) CHANGE_TYPE, /*异动类型*/
                               NVL(F_DB_GETLOOKVALUE('VE0150',
                                                 (SELECT LV.ATTRIBUTE1
                                                    FROM T_CYVATRA_LOOKUP_VALUE LV
                                                   WHERE LV.LOOKUP_TYPE_CODE = 'VE0149'
                                                     AND LV.LOOKUP_VALUE_CODE = A.CHANGE_TYPE_ID),
                                                 ''),'-') CHANGE_TYPE_WAY, /*异动类别*/
                               A.CHANGE_BILL_ID, /*异动单据ID*/
                               A.CHANGE_DATE, /*异动时间*/
                               TO_CHAR(A.CHANGE_DATE ,'YYYY-MM-DD HH24:mi:SS') AS CHANGE_DATE_24,
                               A.CHANGE_EMP_ID, /*异动人员ID*/
                               F_CYVATRA_GET_EMPNAME_BY_USERID(A.CREATOR) CHANGE_EMP, /*异动人员*/
                               A.TAGET_PLACE_ID, /*目的地代号*/
                               A.TAGET_PLACE_TYPE, /*目的地类别*/
                               A.SOURCE_PLACE_ID, /*源地址代号*/
                               A.CAR_BRAND_CODE, /*品牌编码*/
                               (SELECT CB.CAR_BRAND_CN
                                  FROM T_MDM_CAR_BRAND CB
                                 WHERE CB.CAR_BRAND_CODE = A.CAR_BRAND_CODE) CAR_BRAND_CN, /*品牌名称*/
                               A.IS_ENABLE, /*是否可用*/
                               DECODE(A.IS_ENABLE, '1', '启用', '停用') IS_ENABLE_NAME, /*是否可用名*/
                               A.UPDATE_CONTROL_ID, /*并发控制字段*/
                               NVL(A.CHANGE_BILL_CODE,'-') AS CHANGE_BILL_CODE, /*异动单据编码*/
                               A.CHANGE_BILL_TYPE, /*异动单据类型*/
                               NVL(F_DB_GETLOOKVALUE('VE0152',A.CHANGE_BILL_TYPE,''),'-') AS CHANGE_BILL_TYPE_NAME,
                               A.TARGET_PLACE, /*目的地址*/
                               A.SOURCE_PLACE, /*源地址*/
                               A.SOURCE_PLACE_TYPE, /*源地址类别*/
                               F_VE_GET_CAR_CHANGE_PLACE(A.SOURCE_PLACE_ID, A.SOURCE_PLACE_TYPE) || '==>' ||
                               F_VE_GET_CAR_CHANGE_PLACE(A.TAGET_PLACE_ID, A.TAGET_PLACE_TYPE) CHANGE_RECORD /*异动记录*/
                               --A.SOURCE_PLACE || '==>' || A.TARGET_PLACE CHANGE_RECORD /*异动记录*/
                          FROM T_VE_DB_CAR_R A /*车籍异动*/
                         WHERE A.IS_ENABLE = '1'
                        ");
            // The AND clause extends the base WHERE A.IS_ENABLE = '1', so disabled records of the
            // car are excluded.
            sp.Sql("CAR_ID", "   AND A.CAR_ID = @CAR_ID");
            // ORDER BY is appended after every filter so the history comes back oldest first.
            // QueryPage returns the paged result as a dictionary and takes no transaction.
            sp.Sql(" ORDER BY CHANGE_DATE \r\n                        ");
            return sp.QueryPage(dicParam);
        }

        /// <summary>
        /// 查询车籍异动信息是否存在
        /// </summary>
        ///  <paramref name="CAR_CHANGE_ID">查询条件-车籍异动ID</paramref>
        public DataTable QueryCarRecordExists(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Returns the IDs of change records that match a bill, a change type and a car. A
            // caller treats any returned row as "already exists".
            SqlQueryParser sp = new SqlQueryParser();
            //查询《车籍异动》SQL
            sp.Sql(@"SELECT A.CAR_CHANGE_ID
                          FROM T_VE_DB_CAR_R A
                        ");
            // WHERE starts on the CHANGE_BILL_ID fragment, and the two AND fragments after it rely
            // on that clause. There is no IS_ENABLE condition, so disabled records also match.
            sp.Sql("CHANGE_BILL_ID", " WHERE A.CHANGE_BILL_ID = @CHANGE_BILL_ID");
            sp.Sql("CHANGE_TYPE_ID", "   AND A.CHANGE_TYPE_ID = @CHANGE_TYPE_ID");
            sp.Sql("CAR_ID", "   AND A.CAR_ID = @CAR_ID");
            // The query runs on the caller's transaction, so it also sees rows that transaction
            // inserted but has not yet committed.
            return sp.Query(dicParam, tran);
        }

        /// <summary>
        /// 更新车籍异动数据表信息
        /// </summary>
        public void UpdateCarRecordInfo(DbTransaction tran,IDictionary<string,string> dicParam)
        {
            // Moves one change record, identified by CAR_CHANGE_ID, to another car and brand code.
            // Only the three named keys are bound.
            int iReturn = SqlQueryParser.Update(@"UPDATE T_VE_DB_CAR_R A
                 SET A.CAR_ID = @CAR_ID, A.CAR_BRAND_CODE = @CAR_BRAND_CODE
               WHERE A.CAR_CHANGE_ID = @CAR_CHANGE_ID", dicParam, tran, "CAR_ID", "CAR_BRAND_CODE", "CAR_CHANGE_ID");
            // Zero affected rows, for example an unknown CAR_CHANGE_ID, raises
            // ConcurrencyException, so the caller can roll back the transaction.
            if (!(iReturn > 0))
            {
                throw new ConcurrencyException();
            }
        }

        /// <summary>
        /// 根据VIN码查询是否有终端或错售车籍，返回车籍ID
        /// </summary>
        public DataTable QueryDlr_CarByVin(IDictionary<string, string> dicParam)
        {
            SqlQueryParser sp = new SqlQueryParser();
            // Returns every column of T_MDM_DLR_CAR, not just the car ID. WHERE 1=1 gives the
            // following AND fragments a valid WHERE clause to attach to.
            sp.Sql(@"SELECT *
                          FROM T_MDM_DLR_CAR C
                         WHERE 1=1 ");
            sp.Sql("VIN", "AND C.VIN = @VIN");
            // Only enabled dealer-car rows are returned.
            sp.Sql("             AND C.IS_ENABLE = '1'  ");
            // This query runs without a transaction, so it does not see uncommitted changes from a
            // caller's open transaction.
            return sp.Query(dicParam);
        }
    }
}
