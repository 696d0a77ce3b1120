/*
 * Stores and reads the vehicle transfer settings held in database tables: each dealer's three
 * audit flags, the transfer time slots by weekday and brand with their log rows, the system
 * switches for sharing transfer quota, and how much quota is left over per dealer and month. Each
 * method takes its inputs from a string-keyed dictionary, checks the required keys first, and
 * throws DataAccessException when one is missing or empty. Inserts and deletes throw
 * ConcurrencyException when no row is affected. Several methods write generated IDs or fixed
 * values back into the caller's dictionary, so a dictionary reused across calls carries those keys
 * into later calls. Every operation runs in the caller's transaction except QueryTransferTimeSet
 * and the paged branch of QueryDlrAutomaticSet.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    /// <summary>
    /// 调拨配置
    /// </summary>
    public partial class DTransferConfigure
    {
        #region 专营店审核范围

        /// <summary>
        /// 调拨配置添加专营店审核范围
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public string AddDlrAuditSet(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // All six keys are checked before anything is written; an empty string counts the same
            // as a missing key, so nothing is inserted until every field has a value.
            if (!dicParam.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DTransferConfigure.AddDlrAuditSet,专营店ID不能为空");
            }
            if (!dicParam.ContainsKey("ASSESS1") || string.IsNullOrEmpty(dicParam["ASSESS1"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DTransferConfigure.AddDlrAuditSet,跨市占率考核辖区不能为空");
            }
            if (!dicParam.ContainsKey("ASSESS2") || string.IsNullOrEmpty(dicParam["ASSESS2"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DTransferConfigure.AddDlrAuditSet,同市占率考核辖区且同集团不能为空");
            }
            if (!dicParam.ContainsKey("ASSESS3") || string.IsNullOrEmpty(dicParam["ASSESS3"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DTransferConfigure.AddDlrAuditSet,同市占率考核辖区且非集团不能为空");
            }
            if (!dicParam.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DTransferConfigure.AddDlrAuditSet,用户ID不能为空");
            }
            if (!dicParam.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DTransferConfigure.AddDlrAuditSet,品牌不能为空");
            }
            
            // The new key is also written into the caller's dictionary, because
            // SqlQueryParser.Update binds @T_ID from that same dictionary; the caller also sees
            // the ID there after the call.
            string T_ID = StringHelper.GetGUID();
            dicParam["T_ID"] = T_ID;
            // The trailing names list which dictionary keys are bound as parameters. USER_ID fills
            // both CREATOR and MODIFIER, IS_ENABLE is fixed to '1', and UPDATE_CONTROL_ID gets a
            // fresh Oracle SYS_GUID() as the version stamp that later optimistic updates compare
            // against.
            int result = SqlQueryParser.Update(

                @"INSERT INTO T_VE_DB_AUTOOTHERINFO
                (T_ID,
                 DLR_ID,
                 ASSESS1,
                 ASSESS2,
                 ASSESS3,
                 CREATOR,
                 CREATED_DATE,
                 MODIFIER,
                 LAST_UPDATED_DATE,
                 IS_ENABLE,
                 UPDATE_CONTROL_ID,
                 CAR_BRAND_CODE)
              VALUES
                (@T_ID, /*T_ID:ID*/
                 @DLR_ID, /*DLR_ID:专营店ID*/
                 @ASSESS1, /*ASSESS1:跨市占率考核辖区*/
                 @ASSESS2, /*ASSESS2:同市占率考核辖区且同集团*/
                 @ASSESS3, /*ASSESS3:同市占率考核辖区且非集团*/
                 @USER_ID, /*CREATOR:创建人*/
                 SYSDATE, /*CREATED_DATE:创建时间*/
                 @USER_ID, /*MODIFIER:最后更新人员*/
                 SYSDATE, /*LAST_UPDATED_DATE:最后更新时间*/
                 '1', /*IS_ENABLE:是否可用*/
                 SYS_GUID(), /*UPDATE_CONTROL_ID:并发控制字段*/
                 @CAR_BRAND_CODE)",
                dicParam, tran
                , "T_ID"
                , "DLR_ID"
                , "ASSESS1"
                , "ASSESS2"
                , "ASSESS3"
                , "USER_ID"
                , "CAR_BRAND_CODE"
                );
            // A result of zero or less means the row was not stored, and this is reported as a
            // concurrency failure so the caller's transaction can be rolled back.
            if (result <= 0)
            {
                throw new ConcurrencyException("保存失败");
            }
            // The caller gets the generated T_ID, which is the key it needs to find this audit row
            // again.
            return T_ID;




        }


        #endregion

        #region 调拨时段配置

        /// <summary>
        /// 查询调拨时段配置
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryTransferTimeSet(DbTransaction tran, IDictionary<string, string> dicParam)
        {
           

            // Returns only time slots that are enabled and whose brand is also enabled in
            // T_MDM_CAR_BRAND. The join is an inner join, so a slot whose brand code has no
            // matching brand row is left out.
            StringBuilder Sql = new StringBuilder();
            Sql.Append(@"SELECT 
                   A.DISTRIBUTETIME_ID,
                   A.WEEKDAY,  /*星期*/
                   A.TRANSFERTIME,  /*调拨时间*/
                   A.CAR_BRAND_CODE,
                   A.CREATOR,
                   A.CREATED_DATE,
                   A.MODIFIER,
                   A.LAST_UPDATED_DATE,
                   A.IS_ENABLE,
                   A.SDP_USER_ID,
                   A.SDP_ORG_ID,
                   A.UPDATE_CONTROL_ID,
                   B.CAR_BRAND_CN  /*品牌*/
                      FROM 	T_VE_DB_TRANSFERSETINFO A, T_MDM_CAR_BRAND B
             WHERE  A.CAR_BRAND_CODE = B.CAR_BRAND_CODE
               AND B.IS_ENABLE = '1'
               AND A.IS_ENABLE = '1'");

            // Filter values go into a separate dictionary, so only CAR_BRAND_CODE is sent as a
            // bind value, never the rest of the caller's keys.
            Dictionary<string, string> Dp = new Dictionary<string, string>();

            // The brand filter is optional; when the key is missing or empty, every enabled
            // brand's slots are returned.
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                Sql.Append(" AND  B.CAR_BRAND_CODE=@CAR_BRAND_CODE ");
                Dp.Add("CAR_BRAND_CODE", dicParam["CAR_BRAND_CODE"]);
            }
            // The query runs through DBVairable, not the transaction passed in, and the dictionary
            // must hold StaticConstant.UNIQUE_FLAG; without that key the indexer fails before any
            // SQL runs.
            DataTable dt = DBVairable.QueryDataByVairable(Sql.ToString(), Dp, dicParam[StaticConstant.UNIQUE_FLAG].ToString());


            return dt;


         
        }

       
     
      


        #endregion

        #region 调拨时段配置

        /// <summary>
        /// 调拨配置添加调拨时段
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public string AddTransferTime(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // WEEKDAY, TRANSFERTIME, CAR_BRAND_CODE and USER_ID are all required; TRANSFERTIME
            // also has to match the Oracle mask 'YYYY/MM/DD HH24:MI:SS' used below, or the
            // database rejects the insert.
            if (!dicParam.ContainsKey("WEEKDAY") || string.IsNullOrEmpty(dicParam["WEEKDAY"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DTransferConfigure.AddTransferTime,星期不能为空");
            }
            if (!dicParam.ContainsKey("TRANSFERTIME") || string.IsNullOrEmpty(dicParam["TRANSFERTIME"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DTransferConfigure.AddTransferTime,调拨时间不能为空");
            }
            if (!dicParam.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DTransferConfigure.AddTransferTime,品牌编码不能为空");
            }
            if (!dicParam.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DTransferConfigure.AddTransferTime,用户ID不能为空");
            }
            // As in AddDlrAuditSet, the generated key is put into the caller's dictionary so it
            // can be bound as @DISTRIBUTETIME_ID, and it is returned as the new slot's ID.
            string DISTRIBUTETIME_ID = StringHelper.GetGUID();
            dicParam["DISTRIBUTETIME_ID"] = DISTRIBUTETIME_ID;
            int result = SqlQueryParser.Update(

                @"INSERT INTO T_VE_DB_TRANSFERSETINFO
                (DISTRIBUTETIME_ID,
                 WEEKDAY,
                 TRANSFERTIME,
                 CAR_BRAND_CODE,
                 CREATOR,
                 CREATED_DATE,
                 MODIFIER,
                 LAST_UPDATED_DATE)
              VALUES
                (@DISTRIBUTETIME_ID, /*DISTRIBUTETIME_ID:ID*/
                 @WEEKDAY, /*WEEKDAY:星期*/
                 TO_DATE(@TRANSFERTIME, 'YYYY/MM/DD HH24:MI:SS'), /*TRANSFERTIME:调拨时间*/
                 @CAR_BRAND_CODE, /*CAR_BRAND_CODE:*/
                 @USER_ID, /*CREATOR:创建人*/
                 SYSDATE, /*CREATED_DATE:创建时间*/
                 @USER_ID, /*MODIFIER:最后更新人员*/
                 SYSDATE /*LAST_UPDATED_DATE:最后更新时间*/)",
              
                dicParam, tran
                , "DISTRIBUTETIME_ID"
                , "WEEKDAY"
                , "TRANSFERTIME"
                , "CAR_BRAND_CODE"
                , "USER_ID"
                );
            // Zero affected rows is turned into ConcurrencyException, the same failure signal the
            // other insert methods here use.
            if (result <= 0)
            {
                throw new ConcurrencyException("保存失败");
            }
            return DISTRIBUTETIME_ID;




        }


        #endregion

        #region 调拨时段日志


        /// <summary>
        /// 添加调拨时段日志
        /// </summary>
        /// <returns></returns>
        public string AddTransferTimeLog(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Copies a time slot's values into the log table. FLIT_DATE is parsed with the same
            // date mask as TRANSFERTIME, the two timestamp columns use systimestamp, and
            // IS_ENABLE, the two SDP columns and UPDATE_CONTROL_ID are taken from the caller as
            // they are.
            StringBuilder Sql = new StringBuilder();
            Sql.Append("INSERT INTO T_VE_DB_TRANSFERSETINFO_LOG (\r\n                      DISTRIBUTETIME_ID,\r\n                      WEEKDAY,\r\n                      FLIT_DATE,\r\n                      CAR_BRAND_CODE,\r\n                      CREATOR,\r\n                      CREATED_DATE,\r\n                      MODIFIER,\r\n                      LAST_UPDATED_DATE,\r\n                      IS_ENABLE,\r\n                      SDP_USER_ID,\r\n                      SDP_ORG_ID,\r\n                      UPDATE_CONTROL_ID\r\n                    )\r\n                    VALUES\r\n                    (\r\n                    @DISTRIBUTETIME_ID,\r\n                      @WEEKDAY,\r\n                      TO_DATE(@FLIT_DATE, 'YYYY/MM/DD HH24:MI:SS'),\r\n                      @CAR_BRAND_CODE,\r\n                      @CREATOR,\r\n                       systimestamp,\r\n                      @MODIFIER,\r\n                       systimestamp,\r\n                      @IS_ENABLE,\r\n                      @SDP_USER_ID,\r\n                      @SDP_ORG_ID,\r\n                      @UPDATE_CONTROL_ID\r\n                    )");

            // A new GUID replaces whatever DISTRIBUTETIME_ID the caller passed, so the log row
            // gets its own key and the caller's dictionary no longer holds the slot ID it came in
            // with.
            string DISTRIBUTETIME_LOG_ID = StringHelper.GetGUID();
            dicParam["DISTRIBUTETIME_ID"] = DISTRIBUTETIME_LOG_ID;
            // Ten keys are bound from dicParam; all of them must be present for the parameters to
            // be filled.
            int result = SqlQueryParser.Update(Sql.ToString(), dicParam, tran, "DISTRIBUTETIME_ID", "WEEKDAY", "FLIT_DATE", "CAR_BRAND_CODE", "CREATOR", "MODIFIER", "IS_ENABLE", "SDP_USER_ID", "SDP_ORG_ID", "UPDATE_CONTROL_ID");
            if (result <= 0)
            {
                throw new ConcurrencyException("保存失败");
            }
            // Returns the affected-row count as text ("1" on a normal insert), not the generated
            // log ID; the ID can only be read back from dicParam.
            return result.ToString();
        }

            #endregion

        #region  删除调拨时间日志表


             /// <summary>
             /// Deletes rows whose Distributetime_log_id equals the given value, inside the
             /// caller's transaction, and returns the deleted-row count as text.
             /// </summary>
             public  string delTransferTimeLog(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            StringBuilder Sql = new StringBuilder();
            Sql.Append(@"delete from T_VE_DB_TRANSFERSETINFO 
                where Distributetime_log_id=@Distributetime_log_id");
            // Only Distributetime_log_id is copied into the bind dictionary, and only when it is
            // present and non-empty.
            Dictionary<string, string> Dp = new Dictionary<string, string>();
            if (dicParam.ContainsKey("Distributetime_log_id") && !string.IsNullOrEmpty(dicParam["Distributetime_log_id"]))
            {

                Dp.Add("Distributetime_log_id", dicParam["Distributetime_log_id"]);

            }
            int result = SqlQueryParser.Update(Sql.ToString(), Dp, tran);
            // Deleting zero rows, for example because the ID matches nothing, throws
            // ConcurrencyException, so a repeated delete of the same ID fails the second time.
            if (result <= 0)
            {
                throw new ConcurrencyException("保存失败");
            }
            return result.ToString();

        }

        #endregion

        #region 调拨量共享设置

        /// <summary>
        /// 修改调拨量共享设置的开关(编辑用的更新)
        /// </summary>
        public void UpdateTransferAreaSwitch(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // Unlike the methods above, this one refuses a null transaction or a null dictionary
            // before looking at any key.
            if (tran == null) throw new DataAccessException("数据库事务不能为空");
            if (dicParameter == null) throw new DataAccessException("参数dicParameter不能为空");

            // PARAMETER_VALUE、MODIFIER
            if (!dicParameter.ContainsKey("PARAMETER_VALUE") || string.IsNullOrEmpty(dicParameter["PARAMETER_VALUE"])) throw new DataAccessException("参数PARAMETER_VALUE不能为空");
            if (!dicParameter.ContainsKey("MODIFIER") || string.IsNullOrEmpty(dicParameter["MODIFIER"])) throw new DataAccessException("参数MODIFIER不能为空");
            if (!dicParameter.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParameter["CAR_BRAND_CODE"])) throw new DataAccessException("参数CAR_BRAND_CODE不能为空");
            if (!dicParameter.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParameter["UPDATE_CONTROL_ID"])) throw new DataAccessException("参数UPDATE_CONTROL_ID不能为空");
            if (!dicParameter.ContainsKey("PARAMETER_CODE") || string.IsNullOrEmpty(dicParameter["UPDATE_CONTROL_ID"])) throw new DataAccessException("参数PARAMETER_CODE不能为空");

            // DLR_ID is forced to StaticConstant.MAIN_ID whatever the caller passed, so the switch
            // is always written against that single organisation; DSysInfoConfigure.UpdateSysInfo
            // then performs the update with the caller's PARAMETER_VALUE, MODIFIER, brand and
            // UPDATE_CONTROL_ID.
            dicParameter["DLR_ID"] = StaticConstant.MAIN_ID;
            EVRILIO.DataAccess.Common.DSysInfoConfigure.UpdateSysInfo(tran, dicParameter);
        }

        /// <summary>
        /// 调拨量共享设置开关（编辑用）
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryTransferAreaSwitch(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // Reads the three sharing switches for one brand; the brand code is required because
            // the switches are kept per brand.
            if (tran == null) throw new DataAccessException("数据库事务不能为空");
            if (dicParameter == null) throw new DataAccessException("参数dicParameter不能为空");
            if (!dicParameter.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParameter["CAR_BRAND_CODE"])) throw new DataAccessException("参数CAR_BRAND_CODE不能为空");

            // Both keys are written into the caller's dictionary. PARAMETER_CODE_LIST is already a
            // quoted, comma-separated list, in the form the list query is handed it, covering
            // exactly the three switch codes.
            dicParameter["DLR_ID"] = StaticConstant.MAIN_ID;
            dicParameter["PARAMETER_CODE_LIST"] = "'SYS_VE_PV_00050','SYS_VE_PV_00051','SYS_VE_PV_00052'";
            DataTable dt = EVRILIO.DataAccess.Common.DSysInfoConfigure.QuerySysInfoByCodeList(tran, dicParameter);

            // On success the result carries FLAG "1", a message, the whole table, and the first
            // row's UPDATE_CONTROL_ID, which the caller is expected to send back into
            // UpdateTransferAreaSwitch.
            if (dt != null && dt.Rows != null && dt.Rows.Count > 0)
            {
                IDictionary<string, object> dic = new Dictionary<string, object>();
                dic["FLAG"] = "1";
                dic["USER_MSG"] = "查询查询调拨量共享设置开关成功！";
                dic["DT_RESULT"] = dt;
                dic["UPDATE_CONTROL_ID"] = dt.Rows[0]["UPDATE_CONTROL_ID"].ToString();
                return dic;
            }
            else
            {
                // An empty result is an error, not an empty dictionary, so the caller cannot treat
                // "no switches set up" as "all off".
                throw new DataAccessException("查询结果为空");
            }
        }

        //查询上市车、非上市车、套需生成类共享量
        public DataTable QueryMarketTransferNum(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // TYPE chooses which pair of quota columns is subtracted: "3" uses set 1, "1" uses set
            // 2, "2" uses set 3. Any other value returns this empty DataTable, with no columns. A
            // missing TYPE key fails at the indexer.
            DataTable dt = new DataTable();
            switch (dicParam["TYPE"])
            {
                // NUM is the remaining quota: old target minus used, with NVL turning nulls into
                // 0. For example, TARGET_VALUEOLD1 = 10 and USETARGET_VALUES1 = 4 give NUM = 6,
                // and a target of 10 with no used value gives 10.
                case "3":
                    #region
                    SqlQueryParser squp = new SqlQueryParser();
                    squp.Sql(@"SELECT B.DLR_SHORT_NAME,
                                               A.TV_YEAR,
                                               A.TV_MONTH,
                                               NVL(TARGET_VALUEOLD1, 0) - NVL(USETARGET_VALUES1, 0) AS NUM
                                          FROM T_VE_DB_ALLOTMAXTAGETINFO A
                                          LEFT JOIN T_MDM_ORG_DLR B ON A.DLR_ID = B.DLR_ID
                                         WHERE A.IS_ENABLE = '1'
                                        ");
                    // Each keyed Sql call names the dictionary key that supplies its bind value;
                    // the values come from dicParam when Query runs.
                    squp.Sql("YEAR", "   AND TV_YEAR = @YEAR", DbDataType.VarChar);
                    squp.Sql("MONTH", "   AND TV_MONTH = @MONTH", DbDataType.VarChar);
                    squp.Sql("DLR_ID", "   AND A.DLR_ID = @DLR_ID", DbDataType.VarChar);
                    // The brand clause has no leading spaces, unlike the others, so it depends on
                    // the whitespace the earlier fragments end with.
                    squp.Sql("CAR_BRAND_CODE", "AND A.CAR_BRAND_CODE=@CAR_BRAND_CODE", DbDataType.VarChar);
                    dt = squp.Query(dicParam, tran);
                    #endregion
                    break;
                // Same query as case "3", but it reads column set 2 (TARGET_VALUEOLD2 /
                // USETARGET_VALUES2).
                case "1":
                    #region
                    SqlQueryParser squp1 = new SqlQueryParser();
                    squp1.Sql(@"SELECT B.DLR_SHORT_NAME,
                                               A.TV_YEAR,
                                               A.TV_MONTH,
                                               NVL(TARGET_VALUEOLD2, 0) - NVL(USETARGET_VALUES2, 0) AS NUM
                                          FROM T_VE_DB_ALLOTMAXTAGETINFO A
                                          LEFT JOIN T_MDM_ORG_DLR B ON A.DLR_ID = B.DLR_ID
                                         WHERE A.IS_ENABLE = '1'
                                        ");
                    squp1.Sql("YEAR", "   AND TV_YEAR = @YEAR", DbDataType.VarChar);
                    squp1.Sql("MONTH", "   AND TV_MONTH = @MONTH", DbDataType.VarChar);
                    squp1.Sql("DLR_ID", "   AND A.DLR_ID = @DLR_ID", DbDataType.VarChar);
                    squp1.Sql("CAR_BRAND_CODE", "AND A.CAR_BRAND_CODE=@CAR_BRAND_CODE", DbDataType.VarChar);
                    dt = squp1.Query(dicParam, tran);
                    #endregion
                    break;
                // Same query again, reading column set 3 (TARGET_VALUEOLD3 / USETARGET_VALUES3).
                case "2":
                    #region
                    SqlQueryParser squp2 = new SqlQueryParser();
                    squp2.Sql(@"SELECT B.DLR_SHORT_NAME,
                                               A.TV_YEAR,
                                               A.TV_MONTH,
                                               NVL(TARGET_VALUEOLD3, 0) - NVL(USETARGET_VALUES3, 0) AS NUM
                                          FROM T_VE_DB_ALLOTMAXTAGETINFO A
                                          LEFT JOIN T_MDM_ORG_DLR B ON A.DLR_ID = B.DLR_ID
                                         WHERE A.IS_ENABLE = '1'
                                        ");
                    squp2.Sql("YEAR", "   AND TV_YEAR = @YEAR", DbDataType.VarChar);
                    squp2.Sql("MONTH", "   AND TV_MONTH = @MONTH", DbDataType.VarChar);
                    squp2.Sql("DLR_ID", "   AND A.DLR_ID = @DLR_ID", DbDataType.VarChar);
                    squp2.Sql("CAR_BRAND_CODE", "AND A.CAR_BRAND_CODE=@CAR_BRAND_CODE", DbDataType.VarChar);
                    dt = squp2.Query(dicParam, tran);
                    #endregion
                    break;
            }
            return dt;
        }

        //查询跨市共享量
        public DataTable QueryKSTransferNum(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Gives the same result as QueryMarketTransferNum with TYPE "3": the remaining quota
            // in column set 1, filtered by year, month, dealer and brand.
            DataTable dt = new DataTable();
            SqlQueryParser squp = new SqlQueryParser();
            squp.Sql(@"SELECT B.DLR_SHORT_NAME,
                                               A.TV_YEAR,
                                               A.TV_MONTH,
                                               NVL(TARGET_VALUEOLD1, 0) - NVL(USETARGET_VALUES1, 0) AS NUM
                                          FROM T_VE_DB_ALLOTMAXTAGETINFO A
                                          LEFT JOIN T_MDM_ORG_DLR B ON A.DLR_ID = B.DLR_ID
                                         WHERE A.IS_ENABLE = '1'
                                        ");
            squp.Sql("YEAR", "   AND TV_YEAR = @YEAR", DbDataType.VarChar);
            squp.Sql("MONTH", "   AND TV_MONTH = @MONTH", DbDataType.VarChar);
            squp.Sql("DLR_ID", "   AND A.DLR_ID = @DLR_ID", DbDataType.VarChar);
            squp.Sql("CAR_BRAND_CODE", "AND A.CAR_BRAND_CODE=@CAR_BRAND_CODE", DbDataType.VarChar);
            dt = squp.Query(dicParam, tran);
            return dt;
        }

        //查询共享量

        public DataTable QueryNoGroupTransferNum(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Gives the same result as QueryMarketTransferNum with TYPE "2", using column set 3.
            // The filter fragments are registered in a different order, which changes only the SQL
            // text, not which rows match.
            SqlQueryParser squp = new SqlQueryParser();
            squp.Sql(@"SELECT B.DLR_SHORT_NAME,
                               A.TV_YEAR,
                               A.TV_MONTH,
                               NVL(TARGET_VALUEOLD3, 0) - NVL(USETARGET_VALUES3, 0) AS NUM
                          FROM T_VE_DB_ALLOTMAXTAGETINFO A
                          LEFT JOIN T_MDM_ORG_DLR B ON A.DLR_ID = B.DLR_ID
                         WHERE A.IS_ENABLE = '1'
                        ");
            squp.Sql("YEAR", "   AND TV_YEAR = @YEAR", DbDataType.VarChar);
            squp.Sql("MONTH", "   AND TV_MONTH = @MONTH", DbDataType.VarChar);
            squp.Sql("CAR_BRAND_CODE", "AND A.CAR_BRAND_CODE=@CAR_BRAND_CODE", DbDataType.VarChar);
            squp.Sql("DLR_ID", "   AND A.DLR_ID = @DLR_ID", DbDataType.VarChar);
            return squp.Query(dicParam, tran);
        }

        //查询共享量
        public DataTable QueryGroupTransferNum(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Gives the same result as QueryMarketTransferNum with TYPE "1", using column set 2.
            SqlQueryParser squp = new SqlQueryParser();
            squp.Sql(@"SELECT B.DLR_SHORT_NAME,
                               A.TV_YEAR,
                               A.TV_MONTH,
                               NVL(TARGET_VALUEOLD2, 0) - NVL(USETARGET_VALUES2, 0) AS NUM
                          FROM T_VE_DB_ALLOTMAXTAGETINFO A
                          LEFT JOIN T_MDM_ORG_DLR B ON A.DLR_ID = B.DLR_ID
                         WHERE A.IS_ENABLE = '1'
                        ");
            squp.Sql("YEAR", "   AND TV_YEAR = @YEAR", DbDataType.VarChar);
            squp.Sql("MONTH", "   AND TV_MONTH = @MONTH", DbDataType.VarChar);
            squp.Sql("CAR_BRAND_CODE", "AND A.CAR_BRAND_CODE=@CAR_BRAND_CODE", DbDataType.VarChar);
            squp.Sql("DLR_ID", "   AND A.DLR_ID = @DLR_ID", DbDataType.VarChar);
            return squp.Query(dicParam, tran);
        }

        #endregion

        /// <summary>
        /// 查询专营店调拨自动化设置
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicIn"></param>
        /// <returns></returns>
        public IDictionary<string,object> QueryDlrAutomaticSet(DbTransaction tran,IDictionary<string,object>dicIn)
        {
            // Lists dealers of organisation type '1' from the sales-brand view, one row per dealer
            // and brand, with their audit flags and transfer area. IS_SELECT is a constant 0
            // column for the caller's use.
            SqlQueryParser spGetIsChecked = new SqlQueryParser();

            // All joins are left joins, so dealers without an audit row still appear, with each
            // ASSESS shown as '0' by NVL and a null UPDATE_CONTROL_ID. Because C is joined on A's
            // brand code, such dealers also get no area row and a null XQ_AREA_NAME.
            spGetIsChecked.Sql(@"  SELECT 0 as IS_SELECT,
                       B.DLR_ID, /*专营店ID*/
                       B.CAR_SALE_BRAND_CN AS CAR_BRAND_CN,
                       B.DLR_SHORT_NAME, /*专营店简称*/
                       B.AREA_NAME, /*地区*/
                       B.BIG_AREA_NAME, /*大区*/
                       B.PROVINCE_NAME, /*省份*/
                       B.SMALL_AREA_NAME, /*小区*/
                       B.CITY_NAME, /*城市*/
                       D.AREA_NAME AS XQ_AREA_NAME, /*辖区*/
                       NVL(A.ASSESS1,'0') AS ASSESS1, /*跨市占率考核辖区*/
                       NVL(A.ASSESS2,'0') AS ASSESS2, /*同市占率考核辖区且同集团*/
                       NVL(A.ASSESS3, '0') AS ASSESS3, /*同市占率考核辖区且非集团*/
                       A.UPDATE_CONTROL_ID,
                       B.CAR_SALE_BRAND_CODE AS CAR_BRAND_CODE
                  FROM V_CYVATRA_DLR_SALE_BRAND_INFO B
                 LEFT JOIN  T_VE_DB_AUTOOTHERINFO A  ON A.DLR_ID = B.DLR_ID
                                      AND B.CAR_SALE_BRAND_CODE=A.CAR_BRAND_CODE
                  LEFT JOIN T_VE_DB_AREAANDCITY C ON B.CITY_ID = C.CITY_ID
                                               AND A.CAR_BRAND_CODE=C.CAR_BRAND_CODE
                                                 AND C.IS_ENABLE = '1'
                  LEFT JOIN T_VE_DB_TRANSFERAREA D ON D.AREA_ID = C.AREA_ID
                                                  AND D.IS_ENABLE = '1'
                 WHERE 1 = 1 AND B.ORG_TYPE='1'");
           // The dealer filter is plain SQL text built by StringHelper.GetQueryConditionUseOr from
           // the given ID string, with 600 passed as its third argument; it is not a bind
           // parameter.
           if(dicIn.ContainsKey("DLR_ID")&&dicIn["DLR_ID"]!=null&&dicIn["DLR_ID"].ToString()!="")
            {
                spGetIsChecked.Sql(StringHelper.GetQueryConditionUseOr(dicIn["DLR_ID"].ToString(), "B.DLR_ID", 600));
            }
            
           // These filters test A's stored columns, not the NVL result, so asking for ASSESS1 =
           // '0' does not match dealers that have no audit row, even though those rows display
           // '0'.
           if(dicIn.ContainsKey("ASSESS1")&&dicIn["ASSESS1"]!=null&&dicIn["ASSESS1"].ToString()!="")               
            {
                  spGetIsChecked.Sql("ASSESS1", " AND  A.ASSESS1=@ASSESS1 ", DbDataType.VarChar);
            }
           if(dicIn.ContainsKey("ASSESS2")&&dicIn["ASSESS2"]!=null&&dicIn["ASSESS2"].ToString()!="")
            {                
                    spGetIsChecked.Sql("ASSESS2", " AND A.ASSESS2 = @ASSESS2 ", DbDataType.VarChar);
            }
           if(dicIn.ContainsKey("ASSESS3")&&dicIn["ASSESS3"]!=null&&dicIn["ASSESS3"].ToString()!="")
            {               
                  spGetIsChecked.Sql("ASSESS3", " AND A.ASSESS3 = @ASSESS3  ", DbDataType.VarChar);
            }
            // Each comma-separated brand code is trimmed of spaces and surrounding quotes, has any
            // inner quote doubled, and is quoted again before it is joined into an IN list. For
            // example "A1, 'B2'" becomes 'A1','B2'.
            if(dicIn.ContainsKey("CAR_BRAND_CODE_LIST")&&dicIn["CAR_BRAND_CODE_LIST"]!=null&&dicIn["CAR_BRAND_CODE_LIST"].ToString()!="")
            {
                string[] brandCodes = dicIn["CAR_BRAND_CODE_LIST"].ToString().Split(',');
                for (int i = 0; i < brandCodes.Length; i++)
                {
                    brandCodes[i] = "'" + brandCodes[i].Trim().Trim('\'').Replace("'", "''") + "'";
                }
                spGetIsChecked.Sql(" AND  B.CAR_SALE_BRAND_CODE IN ("+string.Join(",", brandCodes)+" ) ");
            }

                // Registered as a keyed fragment on every call, so it is bound from the
                // CAR_BRAND_CODE entry of dicIn, and it can be combined with the brand list above.
                spGetIsChecked.Sql("CAR_BRAND_CODE", " AND  B.CAR_SALE_BRAND_CODE=@CAR_BRAND_CODE ", DbDataType.VarChar);

            // Any non-empty AllSame value returns every matching row in one table under DT_RESULT,
            // read in the caller's transaction. Otherwise QueryPage is called with dicIn and null
            // in place of the transaction, and whatever dictionary it builds is returned as is.
            if(dicIn.ContainsKey("AllSame")&&dicIn["AllSame"]!=null&&dicIn["AllSame"].ToString()!="")
            {
                IDictionary<string, object> dicOut = new Dictionary<string, object>();
                dicOut["DT_RESULT"] = spGetIsChecked.Query(dicIn,tran);
                return dicOut;
            }
            else
            {
            return  spGetIsChecked.QueryPage(dicIn,null);
            }
        }



        /// <summary>
        /// Returns true only when both sharing switches are on for the brand and
        /// IsExistsDlrTransferSet also returns true. TYPE, TRANSFER_NUM (a positive integer per
        /// StringHelper.IsSignlessInter), DLR_ID, YEAR, MONTH and CAR_BRAND_CODE are all required
        /// first.
        /// </summary>
        public bool IsDlrTransferShare(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            if (!dicParam.ContainsKey("TYPE") || string.IsNullOrEmpty(dicParam["TYPE"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DTransferConfigure.IsDlrTransferUnusedNum,调拨类型不能为空！");
            }
            if (!dicParam.ContainsKey("TRANSFER_NUM") || string.IsNullOrEmpty(dicParam["TRANSFER_NUM"]) || !StringHelper.IsSignlessInter(dicParam["TRANSFER_NUM"]))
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
            if (!dicParam.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DTransferConfigure.IsDlrTransferUnusedNum,品牌不能为空！");
            }


            // The switch count is read before IsExistsDlrTransferSet is called, so it runs even
            // when that check turns out false.
            bool isDlrTransferShare = false;

            //先取调拨配置
            SqlQueryParser sPargmDicPara = new SqlQueryParser();
            // Counts the enabled rows whose value is '1' among the two codes SYS_VE_PV_00052 and
            // SYS_VE_PV_00050, for the brand being checked. COUNT always returns exactly one row,
            // which is why Rows[0] is read without a check.
            sPargmDicPara.Sql(@"SELECT COUNT(1) AS QTY
                          FROM T_CYVATRA_SYS_INFO A
                         WHERE A.PARAMETER_CODE IN( 'SYS_VE_PV_00052','SYS_VE_PV_00050')
                           AND A.IS_ENABLE = '1'
                           AND A.PARAMETER_VALUE = '1'
                        ");
            sPargmDicPara.Sql("CAR_BRAND_CODE", "   AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.VarChar);
            DataTable dt1 = sPargmDicPara.Query(dicParam, tran);

            // IsExistsDlrTransferSet gets the whole dictionary, including the dealer, year, month,
            // type and quantity checked above.
            if (IsExistsDlrTransferSet(tran, dicParam))
            {
                // The count must be exactly "2", meaning both switches are on. With only
                // SYS_VE_PV_00050 on, the count is 1 and the result is false even when a dealer
                // setting exists.
                if (dt1.Rows[0]["QTY"].ToString() == "2")
                    isDlrTransferShare = true;
                else
                    isDlrTransferShare = false;

            }
            else
            {
                // Without a dealer setting the answer is false whatever the switches say.
                isDlrTransferShare = false;
            }

            return isDlrTransferShare;
        }


    }
}
