/*
 * Reads and writes the automatic shipment-confirmation settings: a per-brand on/off switch kept
 * with the system parameters, the brand's run times, and per-dealer rules keyed either by vehicle
 * configuration or by base series and car series. The query methods build SQL with SqlQueryParser.
 * ConcatCaroutConfigId or ConcatCaroutBaseSeriesId then fill the comma-joined setting IDs, control
 * IDs and dealers with a second query. After that, purchase-fund and order type IDs are swapped
 * for names. The write methods all take the caller's DbTransaction. Deletes and disables match a
 * row's UPDATE_CONTROL_ID, several methods copy rows to a _LOG table before deleting them, and the
 * batch saves flag old rows with IS_ENABLE '2'. Every insert gives the new row a fresh SYS_GUID()
 * control value, and the two Insert methods also write a line to T_CYVATRA_LOG_INFO through
 * AutoCarOutConfigOperatiionLog.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using EVRILIO.DataAccess.Common;
using System.Collections;
using System.Linq;
using System.Text;
using EVRILIO.DataAccess.Vehicle.BaseData.CommonRule;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    /// <summary>
    /// 自动出货确认设置
    /// </summary>
    public class DAutoCarOutConfigure
    {
        //提示信息sql路径前缀
        private readonly string strSqlPre = "CYVATRA/整车管理/基础数据/出货确认/";

        /// <summary>
        /// 自动出货确认参数配置
        /// </summary>
        private readonly String m_AutoCarOutBasicConfirmParaCode = "SYS_VE_PV_00035";

        /// <summary>
        /// 查询品牌标准出库基础类型总设置
        /// </summary>
        public IDictionary<string, string> QueryAutoCarOutBasicConfirmType(DbTransaction tran,string car_brand)
        {
            // An empty brand is rejected before any query runs, because the lookup needs both the
            // fixed parameter code and the brand to pick out one parameter row.
            if (string.IsNullOrEmpty(car_brand))
            {
                throw new DataAccessException("参数值非空异常");
            }

            IDictionary<string, string> dicParam = new Dictionary<string, string>();

            // The class's fixed parameter code and the brand together select the switch row that
            // DSysInfoConfigure reads. UpdateAutoCarOutBasicConfirmType writes under the same
            // code, so the read and the write address the same parameter.
            dicParam.Add("PARAMETER_CODE", m_AutoCarOutBasicConfirmParaCode);
            dicParam.Add("CAR_BRAND_CODE", car_brand);
            DataTable dtResult = DSysInfoConfigure.QuerySysInfoByCode(tran, dicParam);
            // The pairs are needed only for the lookup call, so the local dictionary is emptied
            // once it returns.
            dicParam.Clear();
            // Only the first returned row is read, and extra rows for the same code and brand are
            // ignored. When no row comes back, the else branch throws instead of returning an
            // empty dictionary.
            if (dtResult != null && dtResult.Rows != null && dtResult.Rows.Count > 0)
            {
                IDictionary<string, string> dicReturn = new Dictionary<string, string>();
                // The returned dictionary mixes a status flag and user message with the data.
                // SwitchValue carries PARAMETER_VALUE, and UPDATE_CONTROL_ID is handed back so the
                // caller has the row's control value for a later update.
                dicReturn[MessageType.消息返回标记] = "1";
                dicReturn[MessageType.用户提醒信息] = "查询自动出货确认方式总设置成功！";
                dicReturn["SwitchValue"] = dtResult.Rows[0]["PARAMETER_VALUE"].ToString();//开关值 1:开 0：关
                dicReturn["UPDATE_CONTROL_ID"] = dtResult.Rows[0]["UPDATE_CONTROL_ID"].ToString();
                return dicReturn;
            }
            else
            {
                // A brand with no switch row raises DataAccessException, not a default value, so
                // callers must be ready to handle a brand that lacks this parameter.
                throw new DataAccessException("查询结果为空");
            }
        }

        /// <summary>
        /// 修改基础自动出货设置开关
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        public void UpdateAutoCarOutBasicConfirmType(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            string[] arrValidateMustParam = { "PARAMETER_VALUE", //开关  1:开
                                              "MODIFIER", 
                                              "CAR_BRAND_CODE",
                                              "DLR_ID"/*combotree额外返回参数，回传数据库查询使用*/  ,
                                              "UPDATE_CONTROL_ID" };
            // Only a null dictionary is checked here. If the dictionary has no PARAMETER_VALUE
            // key, the indexer in the next check throws KeyNotFoundException rather than a
            // DataAccessException.
            if (dicParam == null )
            {
                throw new DataAccessException("Dic参数null异常");
            }
            
            //开关值 1:开   0:关

            if(dicParam["PARAMETER_VALUE"].ToString()!="1" &&  dicParam["PARAMETER_VALUE"].ToString()!="0")
            {
                throw new DataAccessException("参数值超出定义范围");
            }
            // PARAMETER_CODE is written into the caller's dictionary, replacing any value it held,
            // so the update is addressed with this class's switch code. CAR_BRAND_CODE, MODIFIER,
            // DLR_ID and UPDATE_CONTROL_ID are passed on exactly as the caller supplied them.
            dicParam["PARAMETER_CODE"] = m_AutoCarOutBasicConfirmParaCode;
            DSysInfoConfigure.UpdateSysInfo(tran,dicParam);

            
        }

        /// <summary>
        /// 查询自动出货确认设置中，品牌配置的所有出货RUNTIME时间点 天
        /// </summary>
        public DataTable QueryAutoCarOutWeeSetting(DbTransaction tran, string car_brand_code)
        {
            IDictionary<string, string> dicParam = new Dictionary<string, string>();
            // The brand check comes first so that CAR_BRAND_CODE is in dicParam when the keyed
            // WHERE fragment is added. The IS_ENABLE fragment after it starts with AND, so the two
            // fragments must stay in this order.
            if (string.IsNullOrEmpty(car_brand_code))
            {
                throw new DataAccessException("参数CAR_BRAND_CODE不存在");
            }
            dicParam.Add("CAR_BRAND_CODE", car_brand_code);

            SqlQueryParser sqlParse = new SqlQueryParser();
            // TO_CHAR(RUNTIME, 'DAY') keeps only the weekday name of each stored run time, and
            // DISTINCT collapses duplicates. For example, run times at 08:00 and 17:30 on the same
            // weekday yield a single row for that weekday.
            sqlParse.Sql(@"SELECT DISTINCT TO_CHAR(RUNTIME, 'DAY') AS RUNTIME
                          FROM T_VE_DB_CAROUT_TIME_SET
                        ");
            // The WHERE clause is attached through the CAR_BRAND_CODE key, and the following AND
            // fragment completes it, so only enabled rows of the brand are read.
            sqlParse.Sql("CAR_BRAND_CODE", " WHERE CAR_BRAND_CODE = @CAR_BRAND_CODE");
            sqlParse.Sql(@"   AND IS_ENABLE = '1'
                        ");

            return sqlParse.Query(dicParam, tran);
        }

        /// <summary>
        /// 查询自动出货确认设置中，品牌配置的所有出货RUNTIME时间点 时间
        /// </summary>
        public DataTable QueryAutoCarOutTimePointSetting(DbTransaction tran, string car_brand_code)
        {
            IDictionary<string, string> dicParam = new Dictionary<string, string>();
            if (string.IsNullOrEmpty(car_brand_code))
            {
                throw new DataAccessException("参数CAR_BRAND_CODE不存在");
            }
            dicParam.Add("CAR_BRAND_CODE", car_brand_code);

            SqlQueryParser sqlParse = new SqlQueryParser();
            // The same rows are reduced to 24-hour hour:minute text. DISTINCT merges equal times
            // on different weekdays, so an 08:00 setting on two weekdays returns one 08:00 row,
            // and the link between time and weekday is not returned.
            sqlParse.Sql(@"SELECT DISTINCT TO_CHAR(RUNTIME, 'HH24:MI') AS RUNTIME
                          FROM T_VE_DB_CAROUT_TIME_SET
                        ");
            sqlParse.Sql("CAR_BRAND_CODE", " WHERE CAR_BRAND_CODE = @CAR_BRAND_CODE");
            sqlParse.Sql(@"   AND IS_ENABLE = '1'
                        ");

            return sqlParse.Query(dicParam, tran);
        }

        /// <summary>
        /// 保存自动出货确认设置
        /// </summary>
        public void UpdateSaveAutoCarOutTimeGroupSetting(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, string> dicLog = new Dictionary<string, string>();
            // CAR_BRAND_CODE and USER_ID must both be present as keys before anything is written.
            // The brand decides which stored run times are logged and deleted, and the user
            // becomes the modifier in the log copies.
            if (!dicParam.ContainsKey("CAR_BRAND_CODE"))
            {
                throw new DataAccessException("参数CAR_BRAND_CODE不存在");
            }
            dicLog.Add("CAR_BRAND_CODE", dicParam["CAR_BRAND_CODE"].ToString());

            if (!dicParam.ContainsKey("USER_ID"))
            {
                throw new DataAccessException("参数USER_ID不存在");
            }
            dicLog.Add("USER_ID", dicParam["USER_ID"].ToString());

            // ReSharper disable once NotAccessedVariable
            int intRes;
            IDictionary<string, object> dicInputParam = new Dictionary<string, object>();
            // TimeGroup must hold a DataTable or null, because any other object makes the cast
            // throw. A null table still lets the log and delete steps run, which leaves the brand
            // with no run times at all.
            DataTable dataTable = (DataTable)dicParam["TimeGroup"];

            // There are two string views of the input. dicInputParamBak binds USER_ID and
            // CAR_BRAND_CODE for the log and delete statements. dicInputParamSaveChange is cleared
            // and refilled for each row as the parameter set of that row's insert.
            IDictionary<string, string> dicInputParamBak = ObjectExtentions.ToStringDict(dicParam);
            IDictionary<string, string> dicInputParamSaveChange = ObjectExtentions.DicConstructWithChange(dicParam);


            #region 记录业务日志
            //新增自动出货确认业务日志
            string strSql = @"INSERT INTO T_VE_DB_CAROUT_TIME_SET_LOG A
                (A.CAROUT_TIME_SET_ID,
                 A.RUNTIME,
                 A.CAR_BRAND_CODE,
                 A.CREATOR,
                 A.CREATED_DATE,
                 A.MODIFIER,
                 A.LAST_UPDATED_DATE,
                 A.IS_ENABLE,
                 A.SDP_USER_ID,
                 A.SDP_ORG_ID,
                 A.UPDATE_CONTROL_ID)
                SELECT SYS_GUID(), /*自动出货确认时机设置ID*/
                       A.RUNTIME, /*运行时机*/
                       A.CAR_BRAND_CODE, /*品牌编码*/
                       A.CREATOR, /*创建人*/
                       A.CREATED_DATE, /*创建时间*/
                       
                       @USER_ID, /*最后更新人员*/
                       SYSDATE, /*最后更新时间*/
                       
                       A.IS_ENABLE, /*是否可用*/
                       A.SDP_USER_ID, /*SDP用户ID*/
                       A.SDP_ORG_ID, /*SDP组织ID*/
                       A.UPDATE_CONTROL_ID /*并发控制字段*/
                  FROM T_VE_DB_CAROUT_TIME_SET A /*自动出货确认时机设置*/
                 WHERE A.CAR_BRAND_CODE = @CAR_BRAND_CODE
                ";

            // Every current run-time row of the brand, enabled or not, is copied into the log
            // table. Each copy gets a new SYS_GUID() key, the caller as modifier and SYSDATE as
            // update time, which keeps a trace of the set about to be replaced.
            intRes = SqlQueryParser.Update(strSql, dicInputParamBak, tran, new string[]{
                "USER_ID",
                "CAR_BRAND_CODE"
            });
            // Only a negative result aborts, with ConcurrencyException. A zero result, as when the
            // brand has no earlier run times, lets the save continue.
            if (intRes < 0)
            {
                throw new ConcurrencyException("记录自动出货确认时机设置日志失败！");
            }
            #endregion 记录业务日志

            #region 删除设置时间


            //自动出货确认业务设置
            strSql = @"DELETE FROM T_VE_DB_CAROUT_TIME_SET A
               WHERE A.CAR_BRAND_CODE = @CAR_BRAND_CODE";

            // All run-time rows of the brand are removed, so the new set replaces the old one
            // completely within the caller's transaction. For example, three stored times and a
            // TimeGroup of two rows end with exactly those two rows.
            intRes = SqlQueryParser.Update(strSql, dicInputParamBak, tran, new string[]{
                "CAR_BRAND_CODE"
            });


            if (dataTable != null)
            {
                foreach (DataRow dtr in dataTable.Rows)
                {
                    // The dictionary is cleared on every row so no value from the previous row is
                    // carried over. UNIQUE_FLAG is copied in again each time from the outer input.
                    dicInputParamSaveChange.Clear();
                    dicInputParamSaveChange.Add(StaticConstant.UNIQUE_FLAG, dicParam[StaticConstant.UNIQUE_FLAG].ToString());
                    dicInputParamSaveChange.Add("CAROUT_TIME_SET_ID", StringHelper.GetGUID());
                    // RUNTIME, USER_ID and CAR_BRAND_CODE are taken from each table row, not from
                    // the outer dicParam. A row can therefore carry a different brand or user than
                    // the one whose rows were just deleted.
                    dicInputParamSaveChange.Add("RUNTIME", dtr["RUNTIME"].ToString());
                    dicInputParamSaveChange.Add("USER_ID", dtr["USER_ID"].ToString());
                    dicInputParamSaveChange.Add("CAR_BRAND_CODE", dtr["CAR_BRAND_CODE"].ToString());

                    //新增自动出货确认业务
                    strSql = @"  INSERT INTO  T_VE_DB_CAROUT_TIME_SET  /**/
                        (
                          CAROUT_TIME_SET_ID,
                          RUNTIME,
                          CAR_BRAND_CODE,
                          CREATOR,
                          CREATED_DATE,
                          MODIFIER,
                          LAST_UPDATED_DATE,
                          IS_ENABLE,
                          UPDATE_CONTROL_ID
                        )
                        VALUES
                        (
                          @CAROUT_TIME_SET_ID,  /*CAROUT_TIME_SET_ID:自动出货确认时机设置ID*/
                          TO_DATE(@RUNTIME,'YYYY-MM-DD HH24:MI:SS'),  /*RUNTIME:运行时机*/
                          @CAR_BRAND_CODE,  /*CAR_BRAND_CODE:品牌编码*/
                          @USER_ID,  /*CREATOR:创建人*/
                          SYSDATE,  /*CREATED_DATE:创建时间*/
                          @USER_ID,  /*MODIFIER:最后更新人员*/
                          SYSDATE,  /*LAST_UPDATED_DATE:最后更新时间*/
                          1,  /*IS_ENABLE:是否可用*/
                          SYS_GUID() ) /*UPDATE_CONTROL_ID:并发控制字段*/";
                    // RUNTIME text is parsed by TO_DATE with the mask 'YYYY-MM-DD HH24:MI:SS', so
                    // each row must supply a full date and time in that layout. The weekday and
                    // the hour:minute of that value are what the two RUNTIME queries report. The
                    // ID comes from StringHelper.GetGUID, UPDATE_CONTROL_ID from SYS_GUID(), and
                    // IS_ENABLE is set to 1.
                    intRes = SqlQueryParser.Update(strSql, dicInputParamSaveChange, tran, new string[]{
                                                                                  "CAROUT_TIME_SET_ID",
                                                                                  "RUNTIME",
                                                                                  "CAR_BRAND_CODE",
                                                                                  "USER_ID"
                            });
                    // A negative result stops the loop with ConcurrencyException. Rows inserted
                    // earlier and the delete above are left to the caller's transaction handling.
                    if (intRes < 0)
                    {
                        throw new ConcurrencyException("保存自动出货时间设置失败！");
                    }
                    
                }
            }
            #endregion 删除设置时间
        }

        /// <summary>
        /// 查询自动化出货确认车型维度设置
        /// </summary>
        public DataTable QueryAutoCarOutConfigViaCarConfig(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Returns one row per enabled vehicle configuration in the view, left-joined to its
            // settings grouped by configuration, code, fund types, order types and brand. A
            // configuration with several stored type combinations appears once per combination,
            // and a configuration without settings appears once with empty setting columns.
            SqlQueryParser sqlParse = new SqlQueryParser();
            // The four list columns in BB are selected as empty literals, so the SQL supplies no
            // IDs, control IDs or dealers; ConcatCaroutConfigId fills them after the query.
            // PURCASH_TYPE_IDS and ORDER_TYPE_IDS keep the raw ID lists, because PURCASH_TYPES and
            // ORDER_TYPES are later overwritten with names.
            sqlParse.Sql(@"SELECT AA.BASE_SERIES_ID, /*基准车系ID*/
                               AA.BASE_CAR_SERIES_CN, /*基准车系中文名*/
                               AA.BASE_CAR_SERIES_CNCODE, /*基准车系中文名+编码*/
                               AA.CAR_SERIES_ID, /*车系ID*/
                               AA.CAR_SERIES_CODE, /*车系编码*/
                               AA.CAR_SERIES_CN, /*车系中文名*/
                               AA.CAR_SERIES_CNCODE, /*车系中文名+编码*/
                               AA.CAR_CONFIG_ID,
                               AA.SMALL_CAR_TYPE_CODE,
                               AA.CAR_CONFIG_CODE,
                               BB.PURCASH_TYPES PURCASH_TYPE_IDS,
                               BB.ORDER_TYPES ORDER_TYPE_IDS,
                               BB.PURCASH_TYPES, /*存在多个采购资金类型，则用逗号分隔*/
                               BB.ORDER_TYPES, /*存在多个采购单类型，则用逗号分隔*/
                               BB.DLR_IDS,BB.DLR_NAMES AS DLR_SHORT_NAME ,AA.CAR_BRAND_CN,AA.CAR_BRAND_CODE,
                               BB.DLR_NAMES,
                               BB.CAROUT_CONFIG_IDS,
                               BB.UPDATE_CONTROL_IDS
                          FROM V_VE_BASE_CARTYPECONFIG AA
                          LEFT JOIN (SELECT A.CAR_CONFIG_ID, /*车型配置ID*/
                                            A.CAR_CONFIG_CODE, /*车型配置编码(18位码)*/
                                            A.PURCASH_TYPES, /*采购资金类型*/
                                            A.ORDER_TYPES, /*采购单类型*/
                                            A.CAR_BRAND_CODE,
                                            '' /*WMSYS.WM_CONCAT(A.CAROUT_CONFIG_ID)*/ AS CAROUT_CONFIG_IDS,
                                            '' /*WMSYS.WM_CONCAT(A.UPDATE_CONTROL_ID)*/ AS UPDATE_CONTROL_IDS,
                                            '' /*WMSYS.WM_CONCAT(A.DLR_ID)*/ AS DLR_IDS,
                                            '' /*WMSYS.WM_CONCAT(B.DLR_SHORT_NAME)*/ AS DLR_NAMES
                                       FROM T_VE_DB_CAROUT_CONFIG A
                                      INNER JOIN T_MDM_ORG_DLR B ON A.DLR_ID = B.DLR_ID
                                                                AND A.IS_ENABLE = '1'
                                                                AND B.IS_ENABLE = '1'
                                      WHERE 1 = 1
                        ");
     
            // The dealer filter sits inside the subquery before GROUP BY, so it only narrows which
            // setting rows form the groups. The view rows still appear through the LEFT JOIN.
            if (dicParam.ContainsKey("DLR_ID_LIST") && !string.IsNullOrEmpty(dicParam["DLR_ID_LIST"]))
            {
                sqlParse.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"].ToString(), "A.DLR_ID", 600));
            }
            // This closes the subquery. The join needs both configuration ID and brand to match,
            // so a setting saved under another brand does not attach to this view row.
            sqlParse.Sql(@"              GROUP BY A.CAR_CONFIG_ID,
                                               A.CAR_CONFIG_CODE,
                                               A.PURCASH_TYPES,
                                               A.ORDER_TYPES,
                                               A.CAR_BRAND_CODE) BB ON AA.CAR_CONFIG_ID =
                                                                    BB.CAR_CONFIG_ID
                                                                 AND AA.CAR_BRAND_CODE=BB.CAR_BRAND_CODE");
       
            sqlParse.Sql(@"
                         WHERE 1 = 1
                             AND AA.IS_ENABLE = '1'
                        ");
            // The optional brand filter applies to the view side and is tied to the CAR_BRAND_CODE
            // key.
            sqlParse.Sql("CAR_BRAND_CODE", @"                AND AA.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            ///车系过滤条件
            if (dicParam.ContainsKey("BASE_SERIES_IDS") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_IDS"]))
            {
                // The series filters are bound as parameters through AppendInCondition, which adds
                // keys such as P0_BSID and P1_BSID to dicParam. The same dicParam is passed to
                // Query further down, so these added keys are what supply the values.
                AppendInCondition(sqlParse, dicParam, "AA.BASE_SERIES_ID", "BSID", dicParam["BASE_SERIES_IDS"]);
            }
            if (dicParam.ContainsKey("CAR_SERIES_IDS") && !string.IsNullOrEmpty(dicParam["CAR_SERIES_IDS"]))
            {
                AppendInCondition(sqlParse, dicParam, "AA.CAR_SERIES_ID", "CSID", dicParam["CAR_SERIES_IDS"]);
            }
            //采购资金类型
            if (dicParam.ContainsKey("PURCASH_TYPES") && !string.IsNullOrEmpty(dicParam["PURCASH_TYPES"]))
            {
                // Each requested fund type is tested as a whole element of the stored comma list:
                // the column is wrapped in commas and searched for ,value,. With a stored list
                // 1,12 the filter 12 is found at position 3, while the filter 2 is not found.
                // Several requested values are joined with OR inside one parenthesis, so a row
                // passes when any of them is present.
                string[] purCashType = dicParam["PURCASH_TYPES"].Split(',');
                if (purCashType.Length > 0)
                {
                    sqlParse.Sql("and (");
                    for (int i = 0; i < purCashType.Length; i++)
                    {
                        if (i == 0)
                        {
                            // The value is placed inside a SQL string literal, so each single
                            // quote is doubled first. For a configuration without a setting,
                            // BB.PURCASH_TYPES is null and the wrapped text becomes two commas,
                            // which fails the test for any non-empty value.
                            sqlParse.Sql(string.Format(@"instr(',' || rtrim(bb.PURCASH_TYPES) || ',',',{0},')>=1", purCashType[i].Replace("'", "''")));
                        }
                        else
                        {
                            sqlParse.Sql(string.Format(@" or  instr(',' || rtrim(bb.PURCASH_TYPES) || ',',',{0},')>=1", purCashType[i].Replace("'", "''")));
                        }
                    }
                    sqlParse.Sql(")");
                }
            }

            //采购单类型
            if (dicParam.ContainsKey("ORDER_TYPES") && !string.IsNullOrEmpty(dicParam["ORDER_TYPES"]))
            {
                // Order types use the same whole-element OR matching as fund types. The two groups
                // are joined with AND, so a row must match at least one requested fund type and at
                // least one requested order type.
                string[] orderTyp = dicParam["ORDER_TYPES"].Split(',');
                if (orderTyp.Length > 0)
                {
                    sqlParse.Sql("and (");
                    for (int i = 0; i < orderTyp.Length; i++)
                    {
                        if (i == 0)
                        {
                            sqlParse.Sql(string.Format(@"instr(',' || rtrim(bb.ORDER_TYPES) || ',',',{0},')>=1", orderTyp[i].Replace("'", "''")));
                        }
                        else
                        {
                            sqlParse.Sql(string.Format(@" or  instr(',' || rtrim(bb.ORDER_TYPES) || ',',',{0},')>=1", orderTyp[i].Replace("'", "''")));
                        }
                    }
                    sqlParse.Sql(")");
                }
            }

            if (dicParam.ContainsKey("CAR_CONFIG_IDS") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_IDS"]))
            {
                // StringHelper.GetQueryConditionUseOr turns the configuration IDs into a condition
                // that is added as SQL text rather than as bound parameters.
                sqlParse.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_IDS"], "AA.CAR_CONFIG_ID", 600));
            }
            if (dicParam.ContainsKey("DLR_ID_LIST") && !string.IsNullOrEmpty(dicParam["DLR_ID_LIST"]))
            {
                sqlParse.Sql(" AND   BB.DLR_IDS IS NOT NULL " );                               
            }
            // Rows come back ordered by car series, base series and configuration.
            // ConcatCaroutConfigId refers to them by position in this table, so no rows may be
            // added or removed between the query and that call.
            sqlParse.Sql(@"ORDER BY AA.CAR_SERIES_ID,AA.BASE_SERIES_ID,AA.CAR_CONFIG_ID");
            DataTable dt = sqlParse.Query(dicParam);
            // This must run before the type IDs are replaced with names. It matches rows on the
            // raw PURCASH_TYPES and ORDER_TYPES text, and once names replace the IDs its keys
            // would no longer equal those of the stored setting rows.
            ConcatCaroutConfigId(dt);

            DPurCashBrand _DPurCash = new DPurCashBrand();
            // Both type catalogs are read once, with the caller's transaction and the same
            // dictionary, and are reused for every result row.
            var dtPurCashType = _DPurCash.QueryPurCashTypeOrder(tran, dicParam);
            DPurchaseOrderBrand _DPurOrderType = new DPurchaseOrderBrand();
            var dtPurBrandOrderType = _DPurOrderType.QueryPurOrderTypeOrder(tran, dicParam);
            //采购资金类型、采购单类型替换
            foreach (DataRow drMaster in dt.Rows)
            {
                // Each stored ID list is split and rebuilt from the catalog: names are appended in
                // catalog row order, IDs missing from the catalog are dropped, and the commas at
                // both ends are trimmed. For example, a stored list 2,1 with catalog rows 1 → A
                // and 2 → B yields A,B.
                List<string> list_cash = drMaster["PURCASH_TYPES"].ToString().Split(',').ToList();
                List<string> list_order = drMaster["ORDER_TYPES"].ToString().Split(',').ToList();
                string PURCASH_TYPES = string.Empty;//采购资金类型
                string ORDER_TYPES = string.Empty;//采购单类型

                foreach (DataRow drChild in dtPurCashType.Rows)
                {
                    if (list_cash.Contains(drChild["PURCASH_TYPE_ID"].ToString()))
                    {
                        PURCASH_TYPES = PURCASH_TYPES + drChild["PURCASH_TYPE_NAME"].ToString() + ",";
                    }
                }
                foreach (DataRow drChild in dtPurBrandOrderType.Rows)
                {
                    if (list_order.Contains(drChild["ORDER_TYPE_ID"].ToString()))
                    {
                        ORDER_TYPES = ORDER_TYPES + drChild["ORDER_TYPE_NAME"].ToString() + ",";
                    }
                }
                // PURCASH_TYPES and ORDER_TYPES now hold names, and the ID lists remain available
                // in PURCASH_TYPE_IDS and ORDER_TYPE_IDS.
                drMaster["PURCASH_TYPES"] = PURCASH_TYPES.Trim(',');
                drMaster["ORDER_TYPES"] = ORDER_TYPES.Trim(',');

            }
            return dt;
        }

        /// <summary>
        /// 自动出货确认车配置的车型ID列表 拼接成字符串
        /// </summary>
        /// <param name="dtBaseSeries"></param>
        private void ConcatCaroutConfigId(DataTable dtBaseSeries)
        {
            // There is nothing to fill for a null or empty table, so no second query is run.
            if (dtBaseSeries == null || dtBaseSeries.Rows.Count == 0)
            {
                return;
            }

            // The two int-valued dictionaries serve as sets of distinct brands and configuration
            // IDs for the lookup's conditions. raw_index_suit_dict maps a brand#config#fund#order
            // key to every row position that shares it, because the same key can occur on more
            // than one row.
            Dictionary<string, int> car_brand_code_list = new Dictionary<string, int>();
            Dictionary<string, int> car_config_id_list = new Dictionary<string, int>();
            Dictionary<string, List<int>> raw_index_suit_dict = new Dictionary<string, List<int>>();

            int master_index = 0;
            foreach (DataRow master_dr in dtBaseSeries.Rows)
            {
                car_brand_code_list[master_dr["CAR_BRAND_CODE"].ToString()] = 0;
                car_config_id_list[master_dr["CAR_CONFIG_ID"].ToString()] = 0;
                // The key joins the four values with #, and a null column turns into empty text. A
                // view row without settings therefore gets a key like B1#C1##, which matches no
                // stored setting row that has type lists.
                string key = master_dr["CAR_BRAND_CODE"] + "#" +
                             master_dr["CAR_CONFIG_ID"] + "#" +
                             master_dr["PURCASH_TYPES"] + "#" +
                             master_dr["ORDER_TYPES"];
                if (!raw_index_suit_dict.ContainsKey(key))
                {
                    raw_index_suit_dict.Add(key, new List<int>());
                }
                // master_index counts rows in enumeration order, which equals their position in
                // dtBaseSeries.Rows, so the recorded numbers can be used directly as row indexes
                // below.
                raw_index_suit_dict[key].Add(master_index++);
            }

            SqlQueryParser sqlParse = new SqlQueryParser();
            // Reads every enabled setting row that has an enabled dealer, one row per dealer and
            // without grouping, for the collected brands and configurations. The type columns are
            // selected raw so they can be compared with the master keys.
            sqlParse.Sql(@"SELECT A.CAR_CONFIG_ID, /*车型配置ID*/
                   A.PURCASH_TYPES, /*采购资金类型*/
                   A.ORDER_TYPES, /*采购单类型*/
                   A.CAR_BRAND_CODE,
                   A.CAROUT_CONFIG_ID AS CAROUT_CONFIG_IDS,
                   A.UPDATE_CONTROL_ID AS UPDATE_CONTROL_IDS,
                   A.DLR_ID AS DLR_IDS,
                   B.DLR_SHORT_NAME AS DLR_NAMES
              FROM VE.T_VE_DB_CAROUT_CONFIG A
             INNER JOIN MDm.T_MDM_ORG_DLR B
                ON A.DLR_ID = B.DLR_ID
               AND A.IS_ENABLE = '1'
               AND B.IS_ENABLE = '1'
             WHERE 1 = 1
            ");
            // The distinct values are joined with commas and turned into conditions by
            // StringHelper.SplitJointWhereStr. Brand and configuration are filtered separately, so
            // a row pairing one listed brand with another listed configuration can come back; the
            // key test then leaves it unmatched.
            sqlParse.Sql(StringHelper.SplitJointWhereStr("A.CAR_BRAND_CODE", string.Join(",", car_brand_code_list.Keys)));
            sqlParse.Sql(StringHelper.SplitJointWhereStr("A.CAR_CONFIG_ID", string.Join(",", car_config_id_list.Keys)));
            // All values are already inside the SQL text, so an empty parameter dictionary is
            // passed to the overload without a transaction.
            DataTable dtqueryRes = sqlParse.Query(new Dictionary<string, string>());
            // The four columns are appended together for each matching setting row, so entry i of
            // CAROUT_CONFIG_IDS, UPDATE_CONTROL_IDS, DLR_IDS and DLR_NAMES describes the same
            // stored row. SaveBatchAutoCarOutConfigViaCarConfig depends on this when it pairs IDs
            // with control IDs by index.
            string[] updateColumns = new string[] { "CAROUT_CONFIG_IDS", "UPDATE_CONTROL_IDS", "DLR_IDS", "DLR_NAMES" };
            foreach (DataRow raw_dr in dtqueryRes.Rows)
            {
                string key = raw_dr["CAR_BRAND_CODE"] + "#" +
                             raw_dr["CAR_CONFIG_ID"] + "#" +
                             raw_dr["PURCASH_TYPES"] + "#" +
                             raw_dr["ORDER_TYPES"];
                if (raw_index_suit_dict.ContainsKey(key))
                {
                    foreach (int index_need_update in raw_index_suit_dict[key])
                    {
                        DataRow need_update_dr = dtBaseSeries.Rows[index_need_update];
                        foreach (string to_up_col in updateColumns)
                        {
                            // The first value replaces the empty cell, and later ones are appended
                            // after a comma. For example, setting rows (X, U1, D1) and (Y, U2, D2)
                            // with one key give CAROUT_CONFIG_IDS X,Y, UPDATE_CONTROL_IDS U1,U2
                            // and DLR_IDS D1,D2.
                            if (need_update_dr[to_up_col].ToString() == "")
                            {
                                need_update_dr[to_up_col] = raw_dr[to_up_col];
                            }
                            else
                            {
                                need_update_dr[to_up_col] = need_update_dr[to_up_col] + ","
                                    + raw_dr[to_up_col];
                            }

                        }

                    }


                }

            }
        }

        /// <summary>
        /// 修改/新增/删除自动化出货确认车型设置
        /// </summary>
        public void UpdateAutoCarOutConfigViaCarConfig(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            IDictionary<string, string> dicQueryParam = new Dictionary<string, string>();

            // Five keys must be present and non-empty. CAROUT_CONFIG_ID, which the log and delete
            // statements bind, is not among the checked keys and must still be supplied by the
            // caller.
            if (!dicParam.ContainsKey("CAR_CONFIG_ID") || string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"]))
            {
                throw new DataAccessException("参数CAR_CONFIG_ID不存在");
            }
            dicQueryParam.Add("CAR_CONFIG_ID", dicParam["CAR_CONFIG_ID"]);

            if (!dicParam.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                throw new DataAccessException("参数CAR_BRAND_CODE不存在");
            }
            dicQueryParam.Add("CAR_BRAND_CODE", dicParam["CAR_BRAND_CODE"]);

            if (!dicParam.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                throw new DataAccessException("参数USER_ID不存在");
            }
            dicQueryParam.Add("USER_ID", dicParam["USER_ID"]);

            if (!dicParam.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                throw new DataAccessException("参数DLR_ID不存在");
            }
            dicQueryParam.Add("DLR_ID", dicParam["DLR_ID"]);

            if (!dicParam.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("参数UPDATE_CONTROL_ID不存在");
            }
            dicQueryParam.Add("UPDATE_CONTROL_ID", dicParam["UPDATE_CONTROL_ID"]);

            // Looks for an enabled setting row for this configuration, brand and dealer. The
            // result only decides whether the replace steps run; its CAROUT_CONFIG_ID is not used
            // by the statements below.
            SqlQueryParser query = new SqlQueryParser();
            query.Sql(@"SELECT B.CAROUT_CONFIG_ID, B.CREATOR, B.CREATED_DATE
                          FROM T_VE_DB_CAROUT_CONFIG B
                         WHERE B.IS_ENABLE = '1'
                        ");
            query.Sql("CAR_CONFIG_ID", @"   AND B.CAR_CONFIG_ID = @CAR_CONFIG_ID");
            query.Sql("CAR_BRAND_CODE", @"   AND B.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            query.Sql("DLR_ID", @"   AND B.DLR_ID = @DLR_ID");
            query.Sql(@"/*根据车型配置ID和品牌和专营店ID 组合确定一条数据，返回主键ID,创建人，创建时间 用于更新操作*/
                        ");
            DataTable dtQuery = query.Query(dicParam);
            // When no enabled row matches, the method returns without writing anything. When one
            // does, the row identified by the caller's CAROUT_CONFIG_ID and UPDATE_CONTROL_ID is
            // logged, deleted and inserted again.
            if (dtQuery != null && dtQuery.Rows.Count > 0)
            {
                //记录业务日志
                string strLogSql = @"INSERT INTO T_VE_DB_CAROUT_CONFIG_LOG A /*自动出货确认(按车型)日志表*/
                (A.CAROUT_CONFIG_ID,
                 A.CAR_CONFIG_ID,
                 A.CAR_CONFIG_CODE,
                 A.SMALL_CAR_TYPE_CODE,
                 A.BASE_SERIES_ID,
                 A.CAR_SERIES_ID,
                 A.PURCASH_TYPES,
                 A.ORDER_TYPES,
                 A.CAR_BRAND_CODE,
                 A.CREATOR,
                 A.CREATED_DATE,
                 A.MODIFIER,
                 A.LAST_UPDATED_DATE,
                 A.IS_ENABLE,
                 A.SDP_USER_ID,
                 A.SDP_ORG_ID,
                 A.UPDATE_CONTROL_ID,
                 A.DLR_ID)
                SELECT SYS_GUID(), /*自动出货确认按车型ID*/
                       A.CAR_CONFIG_ID, /*车型配置ID*/
                       A.CAR_CONFIG_CODE, /*车型配置编码(18位码)*/
                       A.SMALL_CAR_TYPE_CODE, /*车型小类编码*/
                       A.BASE_SERIES_ID, /*基准车系ID*/
                       A.CAR_SERIES_ID, /*车系ID*/
                       A.PURCASH_TYPES, /*存在多个采购资金类型，则用逗号分隔*/
                       A.ORDER_TYPES, /*存在多个采购单类型，则用逗号分隔*/
                       A.CAR_BRAND_CODE, /*品牌编码*/
                       A.CREATOR, /*创建人*/
                       A.CREATED_DATE, /*创建时间*/
                       @USER_ID, /*最后更新人员*/
                       SYSDATE, /*最后更新时间*/
                       A.IS_ENABLE, /*是否可用*/
                       A.SDP_USER_ID, /*SDP用户ID*/
                       A.SDP_ORG_ID, /*SDP组织ID*/
                       A.UPDATE_CONTROL_ID, /*并发控制字段*/
                       A.DLR_ID /*专营店ID*/
                  FROM T_VE_DB_CAROUT_CONFIG A /*自动出货确认(按车型)*/
                 WHERE A.IS_ENABLE IN ('0', '1')
                   AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                   AND A.CAROUT_CONFIG_ID = @CAROUT_CONFIG_ID";

                // The log copy selects by both ID and UPDATE_CONTROL_ID, so a control ID that has
                // since changed copies nothing. IS_ENABLE IN ('0', '1') leaves out rows that the
                // batch save flagged 2.
                int iRes = SqlQueryParser.Update(
                                                 strLogSql,
                                                 dicParam,
                                                 tran,
                                                 new string[] { "USER_ID", "UPDATE_CONTROL_ID", "CAROUT_CONFIG_ID" });
                if (iRes < 0)
                {
                    throw new ConcurrencyException("记录自动出货确认业务日志失败！");
                }

                //删除自动出货确认业务
                string strDeleteSql = @"DELETE FROM T_VE_DB_CAROUT_CONFIG A
                   WHERE A.IS_ENABLE IN ('0', '1')
                     AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                     AND A.CAROUT_CONFIG_ID = @CAROUT_CONFIG_ID";
                // The delete uses the same ID and control-ID pair as the log, so it removes
                // exactly the row that was just copied.
                int iDeleteRes = SqlQueryParser.Update(
                                                strDeleteSql,
                                                dicParam,
                                                tran,
                                                new string[] { "UPDATE_CONTROL_ID", "CAROUT_CONFIG_ID" });
                if (iDeleteRes < 0)
                {
                    throw new ConcurrencyException("删除自动出货确认业务失败！");
                }

                //新增自动出货确认业务
                string strNewSql = @"  INSERT INTO  T_VE_DB_CAROUT_CONFIG  /*自动出货确认-按车型*/
                      (
                        CAROUT_CONFIG_ID,
                        CAR_CONFIG_ID,
                        CAR_CONFIG_CODE,
                        SMALL_CAR_TYPE_CODE,
                        BASE_SERIES_ID,
                        CAR_SERIES_ID,
                        PURCASH_TYPES,
                        ORDER_TYPES,
                        CAR_BRAND_CODE,
                        DLR_ID,
                        CREATOR,
                        CREATED_DATE,
                        MODIFIER,
                        LAST_UPDATED_DATE,
                        IS_ENABLE,
                        UPDATE_CONTROL_ID
                      )
                      VALUES
                      (
                        sys_guid(),  /*CAROUT_CONFIG_ID:自动出货确认按车型ID*/
                        @CAR_CONFIG_ID,    /*CAR_CONFIG_ID:车型配置ID*/
                        @CAR_CONFIG_CODE,  /*CAR_CONFIG_CODE:车型配置编码(18位码)*/
                        @SMALL_CAR_TYPE_CODE,    /*SMALL_CAR_TYPE_CODE:车型小类编码*/
                        @BASE_SERIES_ID,    /*BASE_SERIES_ID:基准车系ID*/
                        @CAR_SERIES_ID,    /*CAR_SERIES_ID:车系ID*/
                        @PURCASH_TYPES,    /*PURCASH_TYPES:存在多个采购资金类型，则用逗号分隔*/
                        @ORDER_TYPES,      /*ORDER_TYPES:存在多个采购单类型，则用逗号分隔*/
                        @CAR_BRAND_CODE,    /*CAR_BRAND_CODE:品牌编码*/
                        @DLR_ID,         /*DLR_ID:专营店ID*/
                        @USER_ID,          /*CREATOR:创建人*/
                       sysdate,              /*CREATED_DATE:创建时间*/
                        @USER_ID,          /*MODIFIER:最后更新人员*/
                        SYSDATE,              /*LAST_UPDATED_DATE:最后更新时间*/
                        1,                    /*IS_ENABLE:是否可用*/
                        SYS_GUID()            /*UPDATE_CONTROL_ID:并发控制字段*/
                        )";
                // The replacement gets a new sys_guid() ID and a new control ID. CREATOR and
                // CREATED_DATE are set from USER_ID and the current time instead of being carried
                // over from the deleted row.
                int iNewAdd = SqlQueryParser.Update(
                                                 strNewSql,
                                                 dicParam,
                                                 tran,
                                                 new string[] { "CAR_CONFIG_ID", 
                                                                "CAR_CONFIG_CODE",
                                                                "SMALL_CAR_TYPE_CODE",
                                                                "BASE_SERIES_ID",                                                                         
                                                                "CAR_SERIES_ID",		
                                                                "PURCASH_TYPES",		
                                                                "ORDER_TYPES",		
                                                                "CAR_BRAND_CODE",		
                                                                "DLR_ID",
                                                                "USER_ID" });

                if (iNewAdd < 0)
                {
                    throw new ConcurrencyException("保存自动出货确认设置失败！");
                }
            }
        }

        public int DeleteAutoCarOutConfigViaCarConfig(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            //记录业务日志
            string strLogSql = @"INSERT INTO T_VE_DB_CAROUT_CONFIG_LOG A /*自动出货确认(按车型)日志表*/
                (A.CAROUT_CONFIG_ID,
                 A.CAR_CONFIG_ID,
                 A.CAR_CONFIG_CODE,
                 A.SMALL_CAR_TYPE_CODE,
                 A.BASE_SERIES_ID,
                 A.CAR_SERIES_ID,
                 A.PURCASH_TYPES,
                 A.ORDER_TYPES,
                 A.CAR_BRAND_CODE,
                 A.CREATOR,
                 A.CREATED_DATE,
                 A.MODIFIER,
                 A.LAST_UPDATED_DATE,
                 A.IS_ENABLE,
                 A.SDP_USER_ID,
                 A.SDP_ORG_ID,
                 A.UPDATE_CONTROL_ID,
                 A.DLR_ID)
                SELECT SYS_GUID(), /*自动出货确认按车型ID*/
                       A.CAR_CONFIG_ID, /*车型配置ID*/
                       A.CAR_CONFIG_CODE, /*车型配置编码(18位码)*/
                       A.SMALL_CAR_TYPE_CODE, /*车型小类编码*/
                       A.BASE_SERIES_ID, /*基准车系ID*/
                       A.CAR_SERIES_ID, /*车系ID*/
                       A.PURCASH_TYPES, /*存在多个采购资金类型，则用逗号分隔*/
                       A.ORDER_TYPES, /*存在多个采购单类型，则用逗号分隔*/
                       A.CAR_BRAND_CODE, /*品牌编码*/
                       A.CREATOR, /*创建人*/
                       A.CREATED_DATE, /*创建时间*/
                       @USER_ID, /*最后更新人员*/
                       SYSDATE, /*最后更新时间*/
                       A.IS_ENABLE, /*是否可用*/
                       A.SDP_USER_ID, /*SDP用户ID*/
                       A.SDP_ORG_ID, /*SDP组织ID*/
                       A.UPDATE_CONTROL_ID, /*并发控制字段*/
                       A.DLR_ID /*专营店ID*/
                  FROM T_VE_DB_CAROUT_CONFIG A /*自动出货确认(按车型)*/
                 WHERE A.IS_ENABLE IN ('0', '1')
                   AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                   AND A.CAROUT_CONFIG_ID = @CAROUT_CONFIG_ID";

            // Copies the row with this ID and control ID to the log, with USER_ID as modifier.
            // USER_ID, UPDATE_CONTROL_ID and CAROUT_CONFIG_ID must come from the caller and are
            // not checked here.
            int iRes = SqlQueryParser.Update(
                                             strLogSql,
                                             dicParam,
                                             tran,
                                             new string[] { "USER_ID", "UPDATE_CONTROL_ID", "CAROUT_CONFIG_ID" });
            if (iRes < 0)
            {
                throw new ConcurrencyException("记录自动出货确认业务日志失败！");
            }

            //删除自动出货确认业务
            string strDeleteSql = @"DELETE FROM T_VE_DB_CAROUT_CONFIG A
                   WHERE A.IS_ENABLE IN ('0', '1')
                     AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                     AND A.CAROUT_CONFIG_ID = @CAROUT_CONFIG_ID";
            // Deletes the same row. If the control ID no longer matches, neither statement finds
            // the row.
            int iDeleteRes = SqlQueryParser.Update(
                                                strDeleteSql,
                                                dicParam,
                                                tran,
                                                new string[] { "UPDATE_CONTROL_ID", "CAROUT_CONFIG_ID" });
            if (iDeleteRes < 0)
            {
                throw new ConcurrencyException("删除自动出货确认业务失败！");
            }

            // Returns the log result and the delete result added together, rather than either one
            // alone.
            return iDeleteRes + iRes;
        }

        public void SaveBatchAutoCarOutConfigViaCarConfig(DbTransaction tran, IDictionary<string, object> dicAutoCarOutConfig)
        {
            // The table is read from the AUTOCAROUTCONFIGVIACARCONFIG key. The cast throws for a
            // value that is not a DataTable, and a null or empty table is rejected before any
            // write.
            DataTable dtAutoCarOutConfig = (DataTable)dicAutoCarOutConfig["AUTOCAROUTCONFIGVIACARCONFIG"];
            if (dtAutoCarOutConfig == null || dtAutoCarOutConfig.Rows.Count == 0)
            {
                throw new DataAccessException("自动出货确认配置DataTable不存在");
            }

            #region 批量保存
            string strSql = string.Empty;
            // One string dictionary is shared by every row and every dealer. Its keys are
            // overwritten on each pass, so values from the previous row stay in it until they are
            // replaced.
            IDictionary<string, string> dicInputParamBak = ObjectExtentions.DicConstructWithChange(dicAutoCarOutConfig);

            //处理修改设置记录
            foreach (DataRow dr in dtAutoCarOutConfig.Rows)
            {
                // Each row needs a configuration, brand and user. A failure on a later row throws
                // after earlier rows were already written in the caller's transaction.
                if (string.IsNullOrEmpty(dr["CAR_CONFIG_ID"].ToString()))
                {
                    throw new DataAccessException("CAR_CONFIG_ID不存在");
                }
                if (string.IsNullOrEmpty(dr["CAR_BRAND_CODE"].ToString()))
                {
                    throw new DataAccessException("CAR_BRAND_CODE不存在");
                }
                if (string.IsNullOrEmpty(dr["USER_ID"].ToString()))
                {
                    throw new DataAccessException("USER_ID不存在");
                }

                // Existing settings are replaced only when both the ID list and the control-ID
                // list are filled. A row with neither list is treated as new and goes straight to
                // the inserts.
                if (!string.IsNullOrEmpty(dr["CAROUT_CONFIG_IDS"].ToString()) &&
                    !string.IsNullOrEmpty(dr["UPDATE_CONTROL_IDS"].ToString()))
                {
                    string[] strCaroutConfigIdList = dr["CAROUT_CONFIG_IDS"].ToString().Split(',');
                    string[] strUpdateControlIdList = dr["UPDATE_CONTROL_IDS"].ToString().Split(',');
                    // The two lists must be the same length, because entry i of each names one
                    // stored row, as ConcatCaroutConfigId built them.
                    if (strCaroutConfigIdList.Length != strUpdateControlIdList.Length)
                    {
                        throw new DataAccessException("主键ID与控制ID个数不一致");
                    }

                    dicInputParamBak["CAR_CONFIG_ID"] = dr["CAR_CONFIG_ID"].ToString();
                    dicInputParamBak["CAR_BRAND_CODE"] = dr["CAR_BRAND_CODE"].ToString();
                    dicInputParamBak["USER_ID"] = dr["USER_ID"].ToString();

                    // Counts enabled rows for this configuration and brand, across all dealers and
                    // also under other type combinations of the same configuration. The count must
                    // equal the number of IDs sent, so a list built before another user added or
                    // removed a row ends in ConcurrencyException.
                    SqlQueryParser sqlParser = new SqlQueryParser();
                    sqlParser.Sql(@"SELECT B.CAROUT_CONFIG_ID, B.CREATOR, B.CREATED_DATE, B.UPDATE_CONTROL_ID
                          FROM T_VE_DB_CAROUT_CONFIG B
                         WHERE B.IS_ENABLE = '1'
                        ");
                    sqlParser.Sql("CAR_CONFIG_ID", @"   AND B.CAR_CONFIG_ID = @CAR_CONFIG_ID");
                    sqlParser.Sql("CAR_BRAND_CODE", @"   AND B.CAR_BRAND_CODE = @CAR_BRAND_CODE /*根据车型配置ID和品牌组合确定一组数据*/");
                    DataTable dtQuery = sqlParser.Query(dicInputParamBak);
                    if (dtQuery != null && dtQuery.Rows.Count > 0 && dtQuery.Rows.Count == strCaroutConfigIdList.Length)
                    {
                        IDictionary<string, string> dicTmpParam = new Dictionary<string, string>();
                        for (int iIndex = 0; iIndex < strCaroutConfigIdList.Length; iIndex++)
                        {
                            // Each listed row is flagged IS_ENABLE '2' instead of being deleted,
                            // and only if its control ID still matches. The read queries here
                            // filter IS_ENABLE = '1', so flagged rows drop out of them.
                            dicTmpParam.Clear();
                            dicTmpParam.Add("CAROUT_CONFIG_ID", strCaroutConfigIdList[iIndex].ToString());
                            dicTmpParam.Add("UPDATE_CONTROL_ID", strUpdateControlIdList[iIndex].ToString());
                            dicTmpParam.Add("USER_ID", dicInputParamBak["USER_ID"]);

                            //记录业务日志后，删除设置
                            strSql = @"UPDATE T_VE_DB_CAROUT_CONFIG A /**/
                 SET A.MODIFIER          = @USER_ID, /*最后更新人员*/
                     A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                     A.IS_ENABLE         = '2' /*是否可用*/
               WHERE A.IS_ENABLE IN ('0', '1')
                 AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                 AND A.CAROUT_CONFIG_ID = @CAROUT_CONFIG_ID";

                            int iRes = SqlQueryParser.Update(
                                             strSql,
                                             dicTmpParam,
                                             tran,
                                             new string[] { "USER_ID", "UPDATE_CONTROL_ID","CAROUT_CONFIG_ID" });
                            if (iRes < 0)
                            {
                                throw new ConcurrencyException("记录自动出货确认业务日志失败！");
                            }

                        }
                    }
                    else
                    {
                        throw new ConcurrencyException("记录自动出货确认业务日志失败！");
                    }
                }

                // One new row is inserted per dealer in DLR_IDS, each with its own ID from
                // StringHelper.GetGUID. For example, DLR_IDS D1,D2 writes two rows with the same
                // configuration and type lists. An empty DLR_IDS still splits into one element.
                string[] dlrIdList = dr["DLR_IDS"].ToString().Split(',');
                foreach (string dlr_id in dlrIdList)
                {
                    dicInputParamBak["CAROUT_CONFIG_ID"] = StringHelper.GetGUID();
                    // CREATED_DATE is passed as DateTime.Now text and parsed by TO_DATE with
                    // 'YYYY-MM-DD HH24:MI:SS', so the text produced under the current culture has
                    // to fit that mask.
                    dicInputParamBak["CREATED_DATE"] = DateTime.Now.ToString();
                    dicInputParamBak["DLR_ID"] = dlr_id;
                    dicInputParamBak["CAR_CONFIG_ID"] = dr["CAR_CONFIG_ID"].ToString();
                    dicInputParamBak["CAR_CONFIG_CODE"] = dr["CAR_CONFIG_CODE"].ToString();
                    dicInputParamBak["SMALL_CAR_TYPE_CODE"] = dr["SMALL_CAR_TYPE_CODE"].ToString();
                    dicInputParamBak["BASE_SERIES_ID"] = dr["BASE_SERIES_ID"].ToString();
                    dicInputParamBak["CAR_SERIES_ID"] = dr["CAR_SERIES_ID"].ToString();
                    // PURCASH_TYPES and ORDER_TYPES are stored exactly as the row carries them. In
                    // rows returned by QueryAutoCarOutConfigViaCarConfig these columns hold names,
                    // while the IDs sit in PURCASH_TYPE_IDS and ORDER_TYPE_IDS.
                    dicInputParamBak["PURCASH_TYPES"] = dr["PURCASH_TYPES"].ToString();
                    dicInputParamBak["ORDER_TYPES"] = dr["ORDER_TYPES"].ToString();
                    dicInputParamBak["CAR_BRAND_CODE"] = dr["CAR_BRAND_CODE"].ToString();
                    dicInputParamBak["USER_ID"] = dr["USER_ID"].ToString();

                    strSql = @"INSERT INTO T_VE_DB_CAROUT_CONFIG /*自动出货确认-按车型*/
                (CAROUT_CONFIG_ID,
                 CAR_CONFIG_ID,
                 CAR_CONFIG_CODE,
                 SMALL_CAR_TYPE_CODE,
                 BASE_SERIES_ID,
                 CAR_SERIES_ID,
                 PURCASH_TYPES,
                 ORDER_TYPES,
                 CAR_BRAND_CODE,
                 DLR_ID,
                 CREATOR,
                 CREATED_DATE,
                 MODIFIER,
                 LAST_UPDATED_DATE,
                 IS_ENABLE,
                 UPDATE_CONTROL_ID)
              VALUES
                (@CAROUT_CONFIG_ID, /*CAROUT_CONFIG_ID:自动出货确认按车型ID*/
                 @CAR_CONFIG_ID, /*CAR_CONFIG_ID:车型配置ID*/
                 @CAR_CONFIG_CODE, /*CAR_CONFIG_CODE:车型配置编码(18位码)*/
                 @SMALL_CAR_TYPE_CODE, /*SMALL_CAR_TYPE_CODE:车型小类编码*/
                 @BASE_SERIES_ID, /*BASE_SERIES_ID:基准车系ID*/
                 @CAR_SERIES_ID, /*CAR_SERIES_ID:车系ID*/
                 @PURCASH_TYPES, /*PURCASH_TYPES:存在多个采购资金类型，则用逗号分隔*/
                 @ORDER_TYPES, /*ORDER_TYPES:存在多个采购单类型，则用逗号分隔*/
                 @CAR_BRAND_CODE, /*CAR_BRAND_CODE:品牌编码*/
                 @DLR_ID, /*DLR_ID:专营店ID*/
                 @USER_ID, /*CREATOR:创建人*/
                 TO_DATE(@CREATED_DATE, 'YYYY-MM-DD HH24:MI:SS'), /*CREATED_DATE:创建时间*/
                 @USER_ID, /*MODIFIER:最后更新人员*/
                 SYSDATE, /*LAST_UPDATED_DATE:最后更新时间*/
                 1, /*IS_ENABLE:是否可用*/
                 SYS_GUID() /*UPDATE_CONTROL_ID:并发控制字段*/)";

                    int iRes = SqlQueryParser.Update(
                                                 strSql,
                                                 dicInputParamBak,
                                                 tran,
                                                 new string[] { 
                                                    "CAROUT_CONFIG_ID",
                                                    "CAR_CONFIG_ID",
                                                    "CAR_CONFIG_CODE",
                                                    "SMALL_CAR_TYPE_CODE",
                                                    "BASE_SERIES_ID",
                                                    "CAR_SERIES_ID",
                                                    "PURCASH_TYPES",		
                                                    "ORDER_TYPES",
                                                    "CAR_BRAND_CODE",
                                                    "DLR_ID",
                                                    "USER_ID",
                                                     "CREATED_DATE"
                                                 });
                    // A negative result aborts the rest of the batch with ConcurrencyException.
                    if (iRes < 0)
                    {
                        throw new ConcurrencyException("保存自动出货确认设置失败！");
                    }
                }
            }
            #endregion 批量保存设置记录
        }

        public int InsertAutoCarOutConfigViaCarConfig(DbTransaction tran, IDictionary<string, string> dicParam)
        {

            //新增自动出货确认
            string strSql = @"  INSERT INTO  T_VE_DB_CAROUT_CONFIG  /*自动出货确认-按车型*/
                      (
                        CAROUT_CONFIG_ID,
                        CAR_CONFIG_ID,
                        CAR_CONFIG_CODE,
                        SMALL_CAR_TYPE_CODE,
                        BASE_SERIES_ID,
                        CAR_SERIES_ID,
                        PURCASH_TYPES,
                        ORDER_TYPES,
                        CAR_BRAND_CODE,
                        DLR_ID,
                        CREATOR,
                        CREATED_DATE,
                        MODIFIER,
                        LAST_UPDATED_DATE,
                        IS_ENABLE,
                        UPDATE_CONTROL_ID
                      )
                      VALUES
                      (
                        sys_guid(),  /*CAROUT_CONFIG_ID:自动出货确认按车型ID*/
                        @CAR_CONFIG_ID,    /*CAR_CONFIG_ID:车型配置ID*/
                        @CAR_CONFIG_CODE,  /*CAR_CONFIG_CODE:车型配置编码(18位码)*/
                        @SMALL_CAR_TYPE_CODE,    /*SMALL_CAR_TYPE_CODE:车型小类编码*/
                        @BASE_SERIES_ID,    /*BASE_SERIES_ID:基准车系ID*/
                        @CAR_SERIES_ID,    /*CAR_SERIES_ID:车系ID*/
                        @PURCASH_TYPES,    /*PURCASH_TYPES:存在多个采购资金类型，则用逗号分隔*/
                        @ORDER_TYPES,      /*ORDER_TYPES:存在多个采购单类型，则用逗号分隔*/
                        @CAR_BRAND_CODE,    /*CAR_BRAND_CODE:品牌编码*/
                        @DLR_ID,         /*DLR_ID:专营店ID*/
                        @USER_ID,          /*CREATOR:创建人*/
                       sysdate,              /*CREATED_DATE:创建时间*/
                        @USER_ID,          /*MODIFIER:最后更新人员*/
                        SYSDATE,              /*LAST_UPDATED_DATE:最后更新时间*/
                        1,                    /*IS_ENABLE:是否可用*/
                        SYS_GUID()            /*UPDATE_CONTROL_ID:并发控制字段*/
                        )";
            // Inserts one enabled row whose ID and control ID are generated by the database.
            // CREATOR and MODIFIER are both set to USER_ID, and both dates to SYSDATE.
            int iRes = SqlQueryParser.Update(
                                             strSql,
                                             dicParam,
                                             tran,
                                             new string[] { "CAR_CONFIG_ID", 
                                                                "CAR_CONFIG_CODE",
                                                                "SMALL_CAR_TYPE_CODE",
                                                                "BASE_SERIES_ID",                                                                         
                                                                "CAR_SERIES_ID",		
                                                                "PURCASH_TYPES",		
                                                                "ORDER_TYPES",		
                                                                "CAR_BRAND_CODE",		
                                                                "DLR_ID",
                                                                "USER_ID" });

            // Only a negative result aborts, and it does so before any operation log is written.
            if (iRes < 0)
            {
                throw new ConcurrencyException("新增自动出货确认设置失败！");
            }

            //记录操作日志
            Dictionary<string, string> dicLogParams = new Dictionary<string, string>();
            // IP is optional and defaults to empty text. USER_ID, CAR_CONFIG_CODE, PURCASH_TYPES,
            // ORDER_TYPES and DLR_ID are read with the indexer, so a missing key throws
            // KeyNotFoundException after the insert has already run.
            dicLogParams["IP"] = dicParam.ContainsKey("IP") ? dicParam["IP"] : "";
            dicLogParams["USER_ID"] = dicParam["USER_ID"];
            dicLogParams["PRO_FUN_NAME"] = "T_VE_DB_CAROUT_CONFIG";
            dicLogParams["EXECUTE_STEP"] = "出货确认自动化时机设置(按车型配置)";
            // The message lists the 18-digit code, fund types, order types and dealer.
            // AutoCarOutConfigOperatiionLog later appends the operator and IP, and it rejects an
            // empty message or user.
            dicLogParams["P_LOG_MESSAGE"] = "18位码："+dicParam["CAR_CONFIG_CODE"] +"，"+
                                            "采购资金类型："+dicParam["PURCASH_TYPES"] + "，" +
                                            "采购单类型：" + dicParam["ORDER_TYPES"] + "，" +
                                            "专营店：" + dicParam["DLR_ID"];

            // The operation log is written with the same transaction object as the setting insert.
            AutoCarOutConfigOperatiionLog(tran, dicLogParams);

            return iRes;
        }

        /// <summary>
        /// 查询自动化出货确认车系维度设置
        /// </summary>
        public DataTable QueryAutoCarOutConfigViaBaseSeries(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Returns one row per enabled base-series and car-series pair in the view, and per
            // stored fund and order type combination. ConcatCaroutBaseSeriesId fills the dealer
            // lists after the query. The structure mirrors the configuration query but joins on
            // brand, base series and car series.
            SqlQueryParser sqlParse = new SqlQueryParser();
            sqlParse.Sql(@"SELECT AA.BASE_SERIES_ID, /*基准车系ID*/
                               AA.BASE_CAR_SERIES_CN, /*基准车系中文名*/
                               AA.BASE_CAR_SERIES_CNCODE, /*基准车系中文名+编码*/
                               AA.CAR_SERIES_ID, /*车系ID*/
                               AA.CAR_SERIES_CODE, /*车系编码*/
                               AA.CAR_SERIES_CN, /*车系中文名*/
                               AA.CAR_SERIES_CNCODE, /*车系中文名+编码*/
                               BB.PURCASH_TYPES PURCASH_TYPE_IDS,
                               BB.ORDER_TYPES ORDER_TYPE_IDS,
                               BB.PURCASH_TYPES, /*存在多个采购资金类型，则用逗号分隔*/
                               BB.ORDER_TYPES, /*存在多个采购单类型，则用逗号分隔*/
                               BB.DLR_IDS,BB.DLR_NAMES AS DLR_SHORT_NAME ,AA.CAR_BRAND_CN,AA.CAR_BRAND_CODE,
                               BB.DLR_NAMES,
                               BB.CAROUT_BASE_SERIES_IDS,
                               BB.UPDATE_CONTROL_IDS
                          FROM V_VE_BASE_BASESERIES AA
                          LEFT JOIN (SELECT A.CAR_BRAND_CODE,
                                            A.BASE_SERIES_ID, /*基准车系ID*/
                                            A.CAR_SERIES_ID, /*车系ID*/
                                            A.PURCASH_TYPES, /*采购资金类型*/
                                            A.ORDER_TYPES, /*采购单类型*/
                                            '' /*WMSYS.WM_CONCAT(A.CAROUT_BASE_SERIES_ID)*/ AS CAROUT_BASE_SERIES_IDS,
                                            '' /*WMSYS.WM_CONCAT(A.UPDATE_CONTROL_ID)*/ AS UPDATE_CONTROL_IDS,
                                            '' /*WMSYS.WM_CONCAT(A.DLR_ID)*/ AS DLR_IDS,
                                            '' /*WMSYS.WM_CONCAT(B.DLR_SHORT_NAME)*/ AS DLR_NAMES
                                       FROM T_VE_DB_CAROUT_BASE_SERIES A
                                      INNER JOIN T_MDM_ORG_DLR B ON A.DLR_ID = B.DLR_ID
                                                                AND A.IS_ENABLE = '1'
                                                                AND B.IS_ENABLE = '1'
                                      WHERE 1 = 1
                        ");
            // The optional dealer list narrows the setting rows inside the subquery, before
            // grouping.
            if (dicParam.ContainsKey("DLR_ID_LIST") && !string.IsNullOrEmpty(dicParam["DLR_ID_LIST"]))
            {
                sqlParse.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID_LIST"].ToString(), "A.DLR_ID", 600));
            }
            // The ON clause starts with 1 = 1 so that each join condition can follow as its own
            // AND line. Brand is matched here, and both series IDs are matched in the next
            // fragment, which must come directly after to complete the ON clause before WHERE.
            sqlParse.Sql(@"              GROUP BY A.CAR_BRAND_CODE,
                                               A.BASE_SERIES_ID, /*基准车系ID*/
                                               A.CAR_SERIES_ID, /*车系ID*/
                                               A.PURCASH_TYPES, /*采购资金类型*/
                                               A.ORDER_TYPES /*采购单类型*/             
                                     ) BB ON 1 = 1
                                            AND AA.CAR_BRAND_CODE = BB.CAR_BRAND_CODE
                        ");
            sqlParse.Sql(@"   AND AA.BASE_SERIES_ID = BB.BASE_SERIES_ID
                           AND AA.CAR_SERIES_ID = BB.CAR_SERIES_ID
                         WHERE 1 = 1
                           AND AA.IS_ENABLE = '1' "
                );
            sqlParse.Sql("CAR_BRAND_CODE", @"                 AND AA.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            
            // Here the base-series list is trimmed before the emptiness test, so a value of only
            // spaces adds no filter; AppendInCondition skips blank entries in any case.
            if (dicParam.ContainsKey("BASE_SERIES_IDS") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_IDS"].ToString().Trim()))
            {
                AppendInCondition(sqlParse, dicParam, "AA.BASE_SERIES_ID", "BSID", dicParam["BASE_SERIES_IDS"]);
            }
            if (dicParam.ContainsKey("CAR_SERIES_IDS") && !string.IsNullOrEmpty(dicParam["CAR_SERIES_IDS"]))
            {
                AppendInCondition(sqlParse, dicParam, "AA.CAR_SERIES_ID", "CSID", dicParam["CAR_SERIES_IDS"]);
            }
            //采购资金类型
            if (dicParam.ContainsKey("PURCASH_TYPES") && !string.IsNullOrEmpty(dicParam["PURCASH_TYPES"]))
            {
                // Fund types use the same whole-element OR matching on the wrapped stored list as
                // in the configuration query.
                string[] purCashType = dicParam["PURCASH_TYPES"].Split(',');
                if (purCashType.Length > 0)
                {
                    sqlParse.Sql("and (");
                    for (int i = 0; i < purCashType.Length; i++)
                    {
                        if (i == 0)
                        {
                            sqlParse.Sql(string.Format(@"instr(',' || rtrim(bb.PURCASH_TYPES) || ',',',{0},')>=1", purCashType[i].Replace("'", "''")));
                        }
                        else
                        {
                            sqlParse.Sql(string.Format(@" or  instr(',' || rtrim(bb.PURCASH_TYPES) || ',',',{0},')>=1", purCashType[i].Replace("'", "''")));
                        }
                    }
                    sqlParse.Sql(")");
                }
            }

            //采购单类型
            if (dicParam.ContainsKey("ORDER_TYPES") && !string.IsNullOrEmpty(dicParam["ORDER_TYPES"]))
            {
                // Order types are matched the same way, and this group is joined with the
                // fund-type group by AND.
                string[] orderTyp = dicParam["ORDER_TYPES"].Split(',');
                if (orderTyp.Length > 0)
                {
                    sqlParse.Sql("and (");
                    for (int i = 0; i < orderTyp.Length; i++)
                    {
                        if (i == 0)
                        {
                            sqlParse.Sql(string.Format(@"instr(',' || rtrim(bb.ORDER_TYPES) || ',',',{0},')>=1", orderTyp[i].Replace("'", "''")));
                        }
                        else
                        {
                            sqlParse.Sql(string.Format(@" or  instr(',' || rtrim(bb.ORDER_TYPES) || ',',',{0},')>=1", orderTyp[i].Replace("'", "''")));
                        }
                    }
                    sqlParse.Sql(")");
                }
            }

            if (dicParam.ContainsKey("DLR_ID_LIST") && !string.IsNullOrEmpty(dicParam["DLR_ID_LIST"]))
            {
                sqlParse.Sql(" AND   BB.DLR_IDS IS NOT NULL ");
            }
            
            // ConcatCaroutBaseSeriesId records the positions of these ordered rows.
            sqlParse.Sql(@"ORDER BY  AA.CAR_SERIES_ID,  AA.BASE_SERIES_ID");
            DataTable dt = sqlParse.Query(dicParam);
            // This runs on the raw type IDs, before the name replacement below, because its keys
            // compare those ID lists with the stored rows.
            ConcatCaroutBaseSeriesId(dt);

            DPurCashBrand _DPurCash = new DPurCashBrand();
            var dtPurCashType = _DPurCash.QueryPurCashTypeOrder(tran, dicParam);
            DPurchaseOrderBrand _DPurOrderType = new DPurchaseOrderBrand();
            var dtPurBrandOrderType = _DPurOrderType.QueryPurOrderTypeOrder(tran, dicParam);
            //采购资金类型、采购单类型替换
            foreach (DataRow drMaster in dt.Rows)
            {
                // Each type list is rebuilt from the catalogs as names in catalog row order, and
                // IDs missing from a catalog are dropped.
                List<string> list_cash = drMaster["PURCASH_TYPES"].ToString().Split(',').ToList();
                List<string> list_order = drMaster["ORDER_TYPES"].ToString().Split(',').ToList();
                string PURCASH_TYPES = string.Empty;//采购资金类型
                string ORDER_TYPES = string.Empty;//采购单类型

                foreach (DataRow drChild in dtPurCashType.Rows)
                {
                    if (list_cash.Contains(drChild["PURCASH_TYPE_ID"].ToString()))
                    {
                        PURCASH_TYPES = PURCASH_TYPES + drChild["PURCASH_TYPE_NAME"].ToString() + ",";
                    }
                }
                foreach (DataRow drChild in dtPurBrandOrderType.Rows)
                {
                    if (list_order.Contains(drChild["ORDER_TYPE_ID"].ToString()))
                    {
                        ORDER_TYPES = ORDER_TYPES + drChild["ORDER_TYPE_NAME"].ToString() + ",";
                    }
                }
                drMaster["PURCASH_TYPES"] = PURCASH_TYPES.Trim(',');
                drMaster["ORDER_TYPES"] = ORDER_TYPES.Trim(',');

            }
            return dt;
        }

        /// <summary>
        /// 自动出货确认车销配置的基准车系ID列表 拼接字符串
        /// </summary>
        /// <param name="dtBaseSeries"></param>
        private void ConcatCaroutBaseSeriesId(DataTable dtBaseSeries)
        {
            // Returns at once for a null or empty table.
            if (dtBaseSeries == null || dtBaseSeries.Rows.Count == 0)
            {
                return;
            }

            // Three sets collect the distinct brands, base series and car series for the lookup.
            // raw_index_suit_dict maps each five-part key to every row position that holds it.
            Dictionary<string, int> car_brand_code_list = new Dictionary<string, int>();
            Dictionary<string, int> base_series_id_list = new Dictionary<string, int>();
            Dictionary<string, int> series_id_list = new Dictionary<string, int>();
            Dictionary<string, List<int>> raw_index_suit_dict = new Dictionary<string, List<int>>();

            int master_index = 0;
            foreach (DataRow master_dr in dtBaseSeries.Rows)
            {
                car_brand_code_list[master_dr["CAR_BRAND_CODE"].ToString()] = 0;
                base_series_id_list[master_dr["BASE_SERIES_ID"].ToString()] = 0;
                series_id_list[master_dr["CAR_SERIES_ID"].ToString()] = 0;
                // The key includes both series IDs and both type lists, so two rows for the same
                // series pair with different type combinations receive separate dealer lists.
                string key = master_dr["CAR_BRAND_CODE"] + "#" +
                             master_dr["BASE_SERIES_ID"] + "#" +
                             master_dr["CAR_SERIES_ID"] + "#" +
                             master_dr["PURCASH_TYPES"] + "#" +
                             master_dr["ORDER_TYPES"];
                if (!raw_index_suit_dict.ContainsKey(key))
                {
                    raw_index_suit_dict.Add(key, new List<int>());
                }
                raw_index_suit_dict[key].Add(master_index++);
            }

            SqlQueryParser sqlParse = new SqlQueryParser();
            // Reads each enabled setting that has an enabled dealer, one row per dealer, for the
            // collected brands and series.
            sqlParse.Sql(@"SELECT A.CAR_BRAND_CODE,
                   A.BASE_SERIES_ID, /*基准车系ID*/
                   A.CAR_SERIES_ID, /*车系ID*/
                   A.PURCASH_TYPES, /*采购资金类型*/
                   A.ORDER_TYPES, /*采购单类型*/
                   A.CAROUT_BASE_SERIES_ID AS CAROUT_BASE_SERIES_IDS,
                   A.UPDATE_CONTROL_ID     AS UPDATE_CONTROL_IDS,
                   A.DLR_ID                AS DLR_IDS,
                   B.DLR_SHORT_NAME        AS DLR_NAMES
              FROM VE.T_VE_DB_CAROUT_BASE_SERIES A
             INNER JOIN MDM.T_MDM_ORG_DLR B
                ON A.DLR_ID = B.DLR_ID
               AND A.IS_ENABLE = '1'
               AND B.IS_ENABLE = '1'
             WHERE 1 = 1
            ");
            // The three conditions are applied independently, so combinations that are not in the
            // master table may come back; the key lookup discards them.
            sqlParse.Sql(StringHelper.SplitJointWhereStr("A.CAR_BRAND_CODE", string.Join(",", car_brand_code_list.Keys)));
            sqlParse.Sql(StringHelper.SplitJointWhereStr("A.BASE_SERIES_ID", string.Join(",", base_series_id_list.Keys)));
            sqlParse.Sql(StringHelper.SplitJointWhereStr("A.CAR_SERIES_ID", string.Join(",", series_id_list.Keys)));
            DataTable dtqueryRes = sqlParse.Query(new Dictionary<string, string>());
            // The four columns are appended together, which keeps entry i of each list on the same
            // stored row. SaveBatchAutoCarOutConfigViaBaseSeries needs this when it pairs IDs with
            // control IDs.
            string[] updateColumns = new string[] { "CAROUT_BASE_SERIES_IDS", "UPDATE_CONTROL_IDS", "DLR_IDS", "DLR_NAMES" };
            foreach (DataRow raw_dr in dtqueryRes.Rows)
            {
                string key = raw_dr["CAR_BRAND_CODE"] + "#" +
                             raw_dr["BASE_SERIES_ID"] + "#" +
                             raw_dr["CAR_SERIES_ID"] + "#" +
                             raw_dr["PURCASH_TYPES"] + "#" +
                             raw_dr["ORDER_TYPES"];
                if (raw_index_suit_dict.ContainsKey(key))
                {
                    foreach (int index_need_update in raw_index_suit_dict[key])
                    {
                        DataRow need_update_dr = dtBaseSeries.Rows[index_need_update];
                        foreach (string to_up_col in updateColumns)
                        {
                            // The first match fills the empty cell, and further matches are
                            // appended after a comma. For example, dealers D1 and D2 with setting
                            // IDs S1 and S2 yield DLR_IDS D1,D2 and CAROUT_BASE_SERIES_IDS S1,S2.
                            if (need_update_dr[to_up_col].ToString() == "")
                            {
                                need_update_dr[to_up_col] = raw_dr[to_up_col];
                            }
                            else
                            {
                                need_update_dr[to_up_col] = need_update_dr[to_up_col] + ","
                                    + raw_dr[to_up_col];
                            }

                        }

                    }


                }

            }
        }

        /// <summary>
        /// 修改/新增/删除自动化出货确认车销设置
        /// </summary>
        public int DeleteAutoCarOutConfigViaBaseSeries(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            //记录业务日志
            string strLogSql = @"INSERT INTO T_VE_DB_CAROUT_BASE_SERIES_LOG A /*自动出货确认(按车系)*/
                (A.CAROUT_BASE_SERIES_ID,
                 A.BASE_SERIES_ID,
                 A.CAR_SERIES_ID,
                 A.PURCASH_TYPES,
                 A.ORDER_TYPES,
                 A.CAR_BRAND_CODE,
                 A.CREATOR,
                 A.CREATED_DATE,
                 A.MODIFIER,
                 A.LAST_UPDATED_DATE,
                 A.IS_ENABLE,
                 A.SDP_USER_ID,
                 A.SDP_ORG_ID,
                 A.UPDATE_CONTROL_ID,
                 A.DLR_ID)
                SELECT SYS_GUID(), /*自动出货确认按车系ID*/
                       A.BASE_SERIES_ID, /*基准车系ID*/
                       A.CAR_SERIES_ID, /*车系ID*/
                       A.PURCASH_TYPES, /*采购资金类型*/
                       A.ORDER_TYPES, /*采购单类型*/
                       A.CAR_BRAND_CODE, /*品牌编码*/
                       A.CREATOR, /*创建人*/
                       A.CREATED_DATE, /*创建时间*/
                       
                       @USER_ID, /*最后更新人员*/
                       SYSDATE, /*最后更新时间*/
                       
                       A.IS_ENABLE, /*是否可用*/
                       
                       A.SDP_USER_ID, /*SDP用户ID*/
                       A.SDP_ORG_ID, /*SDP组织ID*/
                       A.UPDATE_CONTROL_ID, /*并发控制字段*/
                       A.DLR_ID /*专营店ID*/
                  FROM T_VE_DB_CAROUT_BASE_SERIES A /*自动出货确认(按车系)*/
                 WHERE A.IS_ENABLE IN ('0', '1')
                   AND A.CAROUT_BASE_SERIES_ID = @CAROUT_BASE_SERIES_IDS
                   AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID";

            // The single row ID is read from the key CAROUT_BASE_SERIES_IDS, the plural name used
            // in the query output, and is matched together with UPDATE_CONTROL_ID. The row is
            // copied to the log with USER_ID as modifier.
            int iRes=SqlQueryParser.Update(
                                                   strLogSql,
                                                   dicParam,
                                                   tran,
                                                   new string[] { 
                                                       "USER_ID",
                                                       "CAROUT_BASE_SERIES_IDS",
                                                       "UPDATE_CONTROL_ID"
                                                    });
            if (iRes < 0)
            {
                throw new ConcurrencyException("记录自动出货确认业务日志失败！");
            }

            //删除自动出货确认业务
            string strDeleteSql = @"DELETE FROM T_VE_DB_CAROUT_BASE_SERIES A
               WHERE A.IS_ENABLE IN ('0', '1')
                 AND A.CAROUT_BASE_SERIES_ID = @CAROUT_BASE_SERIES_IDS
                 AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID";
            // Deletes the row that was just logged, using the same ID and control-ID pair.
            int iDeleteRes = SqlQueryParser.Update(
                                                   strDeleteSql,
                                                   dicParam,
                                                   tran,
                                                   new string[] { 
                                                       "CAROUT_BASE_SERIES_IDS",
                                                       "UPDATE_CONTROL_ID"
                                                    });
            if (iDeleteRes < 0)
            {
                throw new ConcurrencyException("删除自动出货确认业务失败！");
            }

            // Returns the log result and the delete result added together.
            return iDeleteRes + iRes;

        }

        /// <summary>
        /// 修改/新增/删除自动化出货确认车销设置
        /// </summary>
        public void SaveAutoCarOutConfigViaBaseSeries(DbTransaction tran, IDictionary<string, string> dicAutoCarOutConfig)
        {
            //验证参数
            if (!dicAutoCarOutConfig.ContainsKey("CAROUT_BASE_SERIES_IDS"))
            {
                throw new DataAccessException("自动出货确认按车系ID参数不存在");
            }
            // Brand, user and dealer must be non-empty. CAROUT_BASE_SERIES_IDS above only has to
            // exist as a key, because it is overwritten with a new GUID before the insert.
            if (!dicAutoCarOutConfig.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicAutoCarOutConfig["CAR_BRAND_CODE"]))
            {
                throw new DataAccessException("品牌参数不存在");
            }

            if (!dicAutoCarOutConfig.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicAutoCarOutConfig["USER_ID"]))
            {
                throw new DataAccessException("USER_ID参数不存在");
            }

            if (!dicAutoCarOutConfig.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicAutoCarOutConfig["DLR_ID"]))
            {
                throw new DataAccessException("专营店ID参数不存在");
            }

            //根据车系和基准车系ID和品牌和专营店ID 组合确定一条数据，返回主键ID,创建人，创建时间 用于更新操作
            string dlr_id = string.Empty;
            // Finds an enabled setting for the same base series, car series, brand and dealer. The
            // series conditions are tied to their keys, and those keys are not validated above.
            SqlQueryParser query = new SqlQueryParser();
            query.Sql(@"SELECT B.CAROUT_BASE_SERIES_ID, B.CREATOR, B.CREATED_DATE
                          FROM T_VE_DB_CAROUT_BASE_SERIES B
                         WHERE B.IS_ENABLE = '1'
                        ");
            query.Sql("BASE_SERIES_ID", @"   AND B.BASE_SERIES_ID = @BASE_SERIES_ID");
            query.Sql("CAR_SERIES_ID", @"   AND B.CAR_SERIES_ID = @CAR_SERIES_ID");
            query.Sql("CAR_BRAND_CODE", @"   AND B.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            query.Sql("DLR_ID", @"   AND B.DLR_ID = @DLR_ID");
            query.Sql(@"/*根据车系和基准车系ID和品牌和专营店ID 组合确定一条数据，返回主键ID,创建人，创建时间 用于更新操作*/
                        ");
            DataTable dtQuery = query.Query(dicAutoCarOutConfig);
            // An existing row switches the method to replace mode, and the caller must then also
            // supply CAROUT_BASE_SERIES_ID and UPDATE_CONTROL_ID. The log and delete statements
            // themselves bind the ID from CAROUT_BASE_SERIES_IDS.
            if (dtQuery != null && dtQuery.Rows.Count > 0)
            {
                if (!dicAutoCarOutConfig.ContainsKey("CAROUT_BASE_SERIES_ID") || string.IsNullOrEmpty(dicAutoCarOutConfig["CAROUT_BASE_SERIES_ID"]))
                {
                    throw new DataAccessException("CAROUT_BASE_SERIES_ID参数不存在");
                }
                if (!dicAutoCarOutConfig.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicAutoCarOutConfig["UPDATE_CONTROL_ID"]))
                {
                    throw new DataAccessException("UPDATE_CONTROL_ID参数不存在");
                }

                //记录业务日志
                string strLogSql = @"INSERT INTO T_VE_DB_CAROUT_BASE_SERIES_LOG A /*自动出货确认(按车系)*/
                (A.CAROUT_BASE_SERIES_ID,
                 A.BASE_SERIES_ID,
                 A.CAR_SERIES_ID,
                 A.PURCASH_TYPES,
                 A.ORDER_TYPES,
                 A.CAR_BRAND_CODE,
                 A.CREATOR,
                 A.CREATED_DATE,
                 A.MODIFIER,
                 A.LAST_UPDATED_DATE,
                 A.IS_ENABLE,
                 A.SDP_USER_ID,
                 A.SDP_ORG_ID,
                 A.UPDATE_CONTROL_ID,
                 A.DLR_ID)
                SELECT SYS_GUID(), /*自动出货确认按车系ID*/
                       A.BASE_SERIES_ID, /*基准车系ID*/
                       A.CAR_SERIES_ID, /*车系ID*/
                       A.PURCASH_TYPES, /*采购资金类型*/
                       A.ORDER_TYPES, /*采购单类型*/
                       A.CAR_BRAND_CODE, /*品牌编码*/
                       A.CREATOR, /*创建人*/
                       A.CREATED_DATE, /*创建时间*/
                       
                       @USER_ID, /*最后更新人员*/
                       SYSDATE, /*最后更新时间*/
                       
                       A.IS_ENABLE, /*是否可用*/
                       
                       A.SDP_USER_ID, /*SDP用户ID*/
                       A.SDP_ORG_ID, /*SDP组织ID*/
                       A.UPDATE_CONTROL_ID, /*并发控制字段*/
                       A.DLR_ID /*专营店ID*/
                  FROM T_VE_DB_CAROUT_BASE_SERIES A /*自动出货确认(按车系)*/
                 WHERE A.IS_ENABLE IN ('0', '1')
                   AND A.CAROUT_BASE_SERIES_ID = @CAROUT_BASE_SERIES_IDS
                   AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID";

                // Logs the row with this ID and control ID, with the caller as modifier in the
                // copy.
                int iRes = SqlQueryParser.Update(
                                                 strLogSql,
                                                 dicAutoCarOutConfig,
                                                 tran,
                                                 new string[] { "USER_ID", "CAROUT_BASE_SERIES_IDS", "UPDATE_CONTROL_ID" });
                if (iRes < 0)
                {
                    throw new ConcurrencyException("记录自动出货确认业务日志失败！");
                }

                //删除自动出货确认业务
                string strDeleteSql = @"DELETE FROM T_VE_DB_CAROUT_BASE_SERIES A
               WHERE A.IS_ENABLE IN ('0', '1')
                 AND A.CAROUT_BASE_SERIES_ID = @CAROUT_BASE_SERIES_IDS
                 AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID";
                // Deletes that same row, and the insert below then recreates it under a new ID.
                int iDeleteRes = SqlQueryParser.Update(
                                                       strDeleteSql,
                                                       dicAutoCarOutConfig,
                                                       tran,
                                                       new string[] { "CAROUT_BASE_SERIES_IDS", "UPDATE_CONTROL_ID" });
                if (iDeleteRes < 0)
                {
                    throw new ConcurrencyException("删除自动出货确认业务失败！");
                }

                // The caller's dictionary is changed in place. A new GUID becomes the ID, and
                // USER_ID and CREATED_DATE take the deleted row's creator and creation date. The
                // recreated row therefore keeps its original creator and date, and MODIFIER is
                // also set to that creator.
                dicAutoCarOutConfig["CAROUT_BASE_SERIES_IDS"] = StringHelper.GetGUID();
                dicAutoCarOutConfig["USER_ID"] = dtQuery.Rows[0]["CREATOR"].ToString();
                // The date comes back as DataRow text and is parsed again with the 'YYYY-MM-DD
                // HH24:MI:SS' mask, so its string form under the current culture must fit that
                // mask.
                dicAutoCarOutConfig["CREATED_DATE"] = dtQuery.Rows[0]["CREATED_DATE"].ToString();
            }
            else
            {
                // A new setting gets a new GUID and the current time as creation date, and USER_ID
                // stays as the caller sent it.
                dicAutoCarOutConfig["CAROUT_BASE_SERIES_IDS"] = StringHelper.GetGUID();
                dicAutoCarOutConfig["CREATED_DATE"] = DateTime.Now.ToString();
            }

            //新增自动出货确认
            string strSql = @"INSERT INTO T_VE_DB_CAROUT_BASE_SERIES
                (CAROUT_BASE_SERIES_ID,
                 BASE_SERIES_ID,
                 CAR_SERIES_ID,
                 PURCASH_TYPES,
                 ORDER_TYPES,
                 CAR_BRAND_CODE,
                 CREATOR,
                 CREATED_DATE,
                 MODIFIER,
                 LAST_UPDATED_DATE,
                 IS_ENABLE,
                 UPDATE_CONTROL_ID,
                 DLR_ID)
              VALUES
                (@CAROUT_BASE_SERIES_IDS, /*CAROUT_BASE_SERIES_ID:自动出货确认按车系ID*/
                 @BASE_SERIES_ID, /*BASE_SERIES_ID:基准车系ID*/
                 @CAR_SERIES_ID, /*CAR_SERIES_ID:车系ID*/
                 @PURCASH_TYPES, /*PURCASH_TYPES:采购资金类型*/
                 @ORDER_TYPES, /*ORDER_TYPES:采购单类型*/
                 @CAR_BRAND_CODE, /*CAR_BRAND_CODE:品牌编码*/
                 @USER_ID, /*CREATOR:创建人*/
                 TO_DATE(@CREATED_DATE, 'YYYY-MM-DD HH24:MI:SS'), /*CREATED_DATE:创建时间*/
                 @USER_ID, /*MODIFIER:最后更新人员*/
                 SYSDATE, /*LAST_UPDATED_DATE:最后更新时间*/
                 1, /*IS_ENABLE:是否可用*/
                 SYS_GUID(), /*UPDATE_CONTROL_ID:并发控制字段*/
                 @DLR_ID)";
            // Both branches reach this insert. It writes the enabled row under the ID chosen above
            // with a new SYS_GUID() control ID, and DLR_ID comes from the caller.
            int iSaveRes = SqlQueryParser.Update(
                                             strSql,
                                             dicAutoCarOutConfig,
                                             tran,
                                             new string[] { "CAROUT_BASE_SERIES_IDS",
                                                            "BASE_SERIES_ID", 
                                                            "CAR_SERIES_ID", 
                                                            "PURCASH_TYPES", 
                                                            "ORDER_TYPES", 
                                                            "CAR_BRAND_CODE",
                                                            "USER_ID",
                                                            "CREATED_DATE",
                                                            "DLR_ID"
                                                            });
            if (iSaveRes < 0)
            {
                throw new ConcurrencyException("保存自动出货确认设置失败！");
            }
        }

        /// <summary>
        /// 修改/新增/删除自动化出货确认车销设置
        /// </summary>
        public void SaveBatchAutoCarOutConfigViaBaseSeries(DbTransaction tran, IDictionary<string, object> dicAutoCarOutConfig)
        {
            // The table is read from the key AutoCarOutConfigViaBaseSeries. A null or empty table
            // stops the batch before any write.
            DataTable dtAutoCarOutConfig = (DataTable)dicAutoCarOutConfig["AutoCarOutConfigViaBaseSeries"];
            if (dtAutoCarOutConfig == null || dtAutoCarOutConfig.Rows.Count == 0)
            {
                throw new DataAccessException("自动出货确认配置DataTable不存在");
            }

            #region 批量保存
            string strSql = string.Empty;
            // One shared string dictionary carries the parameters for every row and dealer, and
            // each pass overwrites the keys it binds.
            IDictionary<string, string> dicInputParamBak = ObjectExtentions.DicConstructWithChange(dicAutoCarOutConfig);

            //处理修改设置记录
            foreach (DataRow dr in dtAutoCarOutConfig.Rows)
            {
                // Base series, car series, brand and user are required on every row. A later
                // invalid row throws after earlier rows were already written in the same
                // transaction.
                if (string.IsNullOrEmpty(dr["BASE_SERIES_ID"].ToString()))
                {
                    throw new DataAccessException("BASE_SERIES_ID不存在");
                }
                if (string.IsNullOrEmpty(dr["CAR_SERIES_ID"].ToString()))
                {
                    throw new DataAccessException("CAR_SERIES_ID不存在");
                }
                if (string.IsNullOrEmpty(dr["CAR_BRAND_CODE"].ToString()))
                {
                    throw new DataAccessException("CAR_BRAND_CODE不存在");
                }
                if (string.IsNullOrEmpty(dr["USER_ID"].ToString()))
                {
                    throw new DataAccessException("USER_ID不存在");
                }

                // Stored rows are replaced only when both the ID list and the control-ID list are
                // filled, as ConcatCaroutBaseSeriesId built them.
                if (!string.IsNullOrEmpty(dr["CAROUT_BASE_SERIES_IDS"].ToString()) &&
                    !string.IsNullOrEmpty(dr["UPDATE_CONTROL_IDS"].ToString()))
                {
                    string[] strCaroutConfigIdList = dr["CAROUT_BASE_SERIES_IDS"].ToString().Split(',');
                    string[] strUpdateControlIdList = dr["UPDATE_CONTROL_IDS"].ToString().Split(',');
                    // Entry i of the two lists must refer to the same stored row, so their lengths
                    // have to agree.
                    if (strCaroutConfigIdList.Length != strUpdateControlIdList.Length)
                    {
                        throw new DataAccessException("主键ID与控制ID个数不一致");
                    }

                    dicInputParamBak["BASE_SERIES_ID"] = dr["BASE_SERIES_ID"].ToString();
                    dicInputParamBak["CAR_SERIES_ID"] = dr["CAR_SERIES_ID"].ToString();
                    dicInputParamBak["CAR_BRAND_CODE"] = dr["CAR_BRAND_CODE"].ToString();
                    dicInputParamBak["USER_ID"] = dr["USER_ID"].ToString();

                    // Counts enabled rows for this base series, car series and brand, across all
                    // dealers and type combinations. The count must equal the number of IDs sent;
                    // otherwise ConcurrencyException is thrown and nothing for this row is
                    // flagged.
                    SqlQueryParser sqlParser = new SqlQueryParser();
                    sqlParser.Sql(@"SELECT B.CAROUT_BASE_SERIES_ID,
                               B.CREATOR,
                               B.CREATED_DATE,
                               B.UPDATE_CONTROL_ID
                          FROM T_VE_DB_CAROUT_BASE_SERIES B
                         WHERE B.IS_ENABLE = '1'
                        ");
                    sqlParser.Sql("BASE_SERIES_ID", @"   AND B.BASE_SERIES_ID = @BASE_SERIES_ID");
                    sqlParser.Sql("CAR_SERIES_ID", @"   AND B.CAR_SERIES_ID = @CAR_SERIES_ID");
                    sqlParser.Sql("CAR_BRAND_CODE", @"   AND B.CAR_BRAND_CODE = @CAR_BRAND_CODE");
                    sqlParser.Sql(@"/*根据车系和基准车系ID和品牌  组合确定一组数据，返回主键ID,创建人，创建时间 用于更新操作*/
                        ");
                    DataTable dtQuery = sqlParser.Query(dicInputParamBak);
                    if (dtQuery != null && dtQuery.Rows.Count > 0 && dtQuery.Rows.Count == strCaroutConfigIdList.Length)
                    {
                        IDictionary<string, string> dicTmpParam = new Dictionary<string, string>();
                        for (int iIndex = 0; iIndex < strCaroutConfigIdList.Length; iIndex++)
                        {
                            // Each listed row is flagged IS_ENABLE '2', rather than logged and
                            // deleted, and only if its control ID still matches.
                            dicTmpParam.Clear();
                            dicTmpParam.Add("CAROUT_BASE_SERIES_ID", strCaroutConfigIdList[iIndex].ToString());
                            dicTmpParam.Add("UPDATE_CONTROL_ID", strUpdateControlIdList[iIndex].ToString());
                            dicTmpParam.Add("USER_ID", dicInputParamBak["USER_ID"]);

                            //记录业务日志后，删除设置
                            strSql = @"UPDATE T_VE_DB_CAROUT_BASE_SERIES A
                 SET A.MODIFIER          = @USER_ID, /*最后更新人员*/
                     A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/
                     A.IS_ENABLE         = '2' /*是否可用*/
               WHERE A.IS_ENABLE IN ('0', '1')
                 AND A.CAROUT_BASE_SERIES_ID = @CAROUT_BASE_SERIES_ID
                 AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID";

                            int iRes = SqlQueryParser.Update(
                                             strSql,
                                             dicTmpParam,
                                             tran,
                                             new string[] { "USER_ID", "CAROUT_BASE_SERIES_ID", "UPDATE_CONTROL_ID" });
                            if (iRes < 0)
                            {
                                throw new ConcurrencyException("记录自动出货确认业务日志失败！");
                            }
                        }
                    }
                    else
                    {
                        throw new ConcurrencyException("记录自动出货确认业务日志失败！");
                    }
                }

                // Inserts one new row per dealer in DLR_IDS, each with its own GUID and the
                // current time. For example, D1,D2,D3 gives three rows that share the series pair
                // and type lists.
                string[] dlrIdList = dr["DLR_IDS"].ToString().Split(',');
                foreach (string dlr_id in dlrIdList)
                {
                    dicInputParamBak["CAROUT_BASE_SERIES_ID"] = StringHelper.GetGUID();
                    // DateTime.Now text is parsed by TO_DATE with the 'YYYY-MM-DD HH24:MI:SS'
                    // mask, the same as in the configuration batch.
                    dicInputParamBak["CREATED_DATE"] = DateTime.Now.ToString();
                    dicInputParamBak["DLR_ID"] = dlr_id;
                    dicInputParamBak["BASE_SERIES_ID"] = dr["BASE_SERIES_ID"].ToString();
                    dicInputParamBak["CAR_SERIES_ID"] = dr["CAR_SERIES_ID"].ToString();
                    dicInputParamBak["PURCASH_TYPES"] = dr["PURCASH_TYPES"].ToString();
                    dicInputParamBak["ORDER_TYPES"] = dr["ORDER_TYPES"].ToString();
                    dicInputParamBak["CAR_BRAND_CODE"] = dr["CAR_BRAND_CODE"].ToString();
                    dicInputParamBak["USER_ID"] = dr["USER_ID"].ToString();

                    strSql = @"INSERT INTO T_VE_DB_CAROUT_BASE_SERIES
                (CAROUT_BASE_SERIES_ID,
                 BASE_SERIES_ID,
                 CAR_SERIES_ID,
                 PURCASH_TYPES,
                 ORDER_TYPES,
                 CAR_BRAND_CODE,
                 CREATOR,
                 CREATED_DATE,
                 MODIFIER,
                 LAST_UPDATED_DATE,
                 IS_ENABLE,
                 UPDATE_CONTROL_ID,
                 DLR_ID)
              VALUES
                (@CAROUT_BASE_SERIES_ID, /*CAROUT_BASE_SERIES_ID:自动出货确认按车系ID*/
                 @BASE_SERIES_ID, /*BASE_SERIES_ID:基准车系ID*/
                 @CAR_SERIES_ID, /*CAR_SERIES_ID:车系ID*/
                 @PURCASH_TYPES, /*PURCASH_TYPES:采购资金类型*/
                 @ORDER_TYPES, /*ORDER_TYPES:采购单类型*/
                 @CAR_BRAND_CODE, /*CAR_BRAND_CODE:品牌编码*/
                 @USER_ID, /*CREATOR:创建人*/
                 TO_DATE(@CREATED_DATE, 'YYYY-MM-DD HH24:MI:SS'), /*CREATED_DATE:创建时间*/
                 @USER_ID, /*MODIFIER:最后更新人员*/
                 SYSDATE, /*LAST_UPDATED_DATE:最后更新时间*/
                 1, /*IS_ENABLE:是否可用*/
                 SYS_GUID(), /*UPDATE_CONTROL_ID:并发控制字段*/
                 @DLR_ID)";

                    int iRes = SqlQueryParser.Update(
                                                 strSql,
                                                 dicInputParamBak,
                                                 tran,
                                                 new string[] { 
                                                    "CAROUT_BASE_SERIES_ID",
                                                    "BASE_SERIES_ID",
                                                    "CAR_SERIES_ID",
                                                    "PURCASH_TYPES",		
                                                    "ORDER_TYPES",
                                                    "CAR_BRAND_CODE",
                                                    "USER_ID",
                                                    "CREATED_DATE",
                                                    "DLR_ID"
                                                 });
                    // A negative result aborts the remaining rows and dealers.
                    if (iRes < 0)
                    {
                        throw new ConcurrencyException("保存自动出货确认设置失败！");
                    }
                }
            }
            #endregion 批量保存设置记录
        }

        /// <summary>
        /// 新增设置
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int InsertAutoCarOutConfigViaBaseSeries(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            //新增自动出货确认
            int iRes = SqlQueryParser.Update(
                                             @"INSERT INTO T_VE_DB_CAROUT_BASE_SERIES
                (CAROUT_BASE_SERIES_ID,
                 BASE_SERIES_ID,
                 CAR_SERIES_ID,
                 PURCASH_TYPES,
                 ORDER_TYPES,
                 CAR_BRAND_CODE,
                 CREATOR,
                 CREATED_DATE,
                 MODIFIER,
                 LAST_UPDATED_DATE,
                 IS_ENABLE,
                 UPDATE_CONTROL_ID,
                 DLR_ID)
              VALUES
                (SYS_GUID(), /*CAROUT_BASE_SERIES_ID:自动出货确认按车系ID*/
                 @BASE_SERIES_ID, /*BASE_SERIES_ID:基准车系ID*/
                 @CAR_SERIES_ID, /*CAR_SERIES_ID:车系ID*/
                 @PURCASH_TYPES, /*PURCASH_TYPES:采购资金类型*/
                 @ORDER_TYPES, /*ORDER_TYPES:采购单类型*/
                 @CAR_BRAND_CODE, /*CAR_BRAND_CODE:品牌编码*/
                 @USER_ID, /*CREATOR:创建人*/
                 SYSDATE, /*CREATED_DATE:创建时间*/
                 @USER_ID, /*MODIFIER:最后更新人员*/
                 SYSDATE, /*LAST_UPDATED_DATE:最后更新时间*/
                 1, /*IS_ENABLE:是否可用*/
                 SYS_GUID(), /*UPDATE_CONTROL_ID:并发控制字段*/
                 @DLR_ID)",
                                             dicParam,
                                             tran,
                                             new string[] { "BASE_SERIES_ID", 
                                                            "CAR_SERIES_ID", 
                                                            "PURCASH_TYPES", 
                                                            "ORDER_TYPES", 
                                                            "CAR_BRAND_CODE",
                                                            "USER_ID",
                                                            "DLR_ID"
                            });
            // The insert above generates the ID and control ID in the database and uses SYSDATE
            // for both dates. Only a negative result fails, and here it raises a plain Exception.
            if (iRes < 0)
            {
                throw new Exception("新增失败");
            }

            //记录操作日志
            Dictionary<string, string> dicLogParams = new Dictionary<string, string>();
            // IP defaults to empty text. The other message parts are read with the indexer, so
            // CAR_BRAND_CODE, BASE_SERIES_ID, PURCASH_TYPES, ORDER_TYPES, DLR_ID and USER_ID must
            // be keys of dicParam.
            dicLogParams["IP"] = dicParam.ContainsKey("IP") ? dicParam["IP"] : "";
            dicLogParams["USER_ID"] = dicParam["USER_ID"];
            dicLogParams["PRO_FUN_NAME"] = "T_VE_DB_CAROUT_BASE_SERIES";
            dicLogParams["EXECUTE_STEP"] = "出货确认自动化时机设置(按基准车系)";
            // Produces text such as 品牌：B1，基准车系：S1，采购资金类型：1,2，采购单类型：3，专营店：D1, to which the log
            // method later appends the operator and IP.
            dicLogParams["P_LOG_MESSAGE"] = string.Format("品牌：{0}，基准车系：{1}，采购资金类型：{2}，采购单类型：{3}，专营店：{4}",
                                                        dicParam["CAR_BRAND_CODE"],
                                                        dicParam["BASE_SERIES_ID"],
                                                        dicParam["PURCASH_TYPES"],
                                                        dicParam["ORDER_TYPES"],
                                                        dicParam["DLR_ID"]);
            // The operation log is written with the same transaction object as the insert above.
            AutoCarOutConfigOperatiionLog(tran,dicLogParams);

            return iRes;
        }

        //逗号分隔的ID列表按绑定参数拼接IN条件
        private void AppendInCondition(SqlQueryParser sqlParse, IDictionary<string, string> dicParam, string column, string paramName, string values)
        {
            // Turns a comma list into bound parameters. Each entry is trimmed, one pair of
            // enclosing single quotes is removed, and doubled quotes inside are reduced to one;
            // empty entries are skipped. For example, the values 'A', B,,'O''K' with paramName
            // BSID add P0_BSID = A, P1_BSID = B and P2_BSID = O'K to dicParam.
            List<string> names = new List<string>();
            foreach (string item in values.Split(','))
            {
                string value = item.Trim();
                if (value.Length >= 2 && value.StartsWith("'") && value.EndsWith("'"))
                {
                    value = value.Substring(1, value.Length - 2).Replace("''", "'");
                }
                if (value.Length == 0)
                {
                    continue;
                }
                // Parameters are numbered by names.Count, not by loop position, so skipped empty
                // entries leave no gaps. Callers pass distinct paramName values such as BSID, CSID
                // and CCID, so two lists do not overwrite each other's keys in the shared
                // dictionary.
                string name = "P" + names.Count + "_" + paramName;
                // The value is stored in the caller's dictionary, which the caller later hands to
                // Query, so that is how it reaches the statement. An existing key with the same
                // name is overwritten.
                dicParam[name] = value;
                names.Add(name);
            }
            // If every entry was empty, no condition is added, so the filter is dropped rather
            // than matching nothing.
            if (names.Count == 0)
            {
                return;
            }
            // For the example above this appends AND AA.BASE_SERIES_ID IN
            // (@P0_BSID,@P1_BSID,@P2_BSID), with a comma before every name after the first. Each
            // fragment goes through the keyed Sql overload under its own parameter name.
            sqlParse.Sql("   AND " + column + " IN (");
            for (int i = 0; i < names.Count; i++)
            {
                sqlParse.Sql(names[i], (i > 0 ? "," : "") + "@" + names[i]);
            }
            sqlParse.Sql(")");
        }

        //记录操作日志
        private void AutoCarOutConfigOperatiionLog(System.Data.Common.DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // PRO_FUN_NAME, EXECUTE_STEP, P_LOG_MESSAGE and USER_ID must all be present and
            // non-empty, and each missing one raises a plain Exception naming it; IP is optional.
            if (!dicParam.ContainsKey("PRO_FUN_NAME") || string.IsNullOrEmpty(dicParam["PRO_FUN_NAME"]))
            {
                throw new System.Exception("缺少参数[PRO_FUN_NAME]存储过程或方法名称。");
            }
            if (!dicParam.ContainsKey("EXECUTE_STEP") || string.IsNullOrEmpty(dicParam["EXECUTE_STEP"]))
            {
                throw new System.Exception("缺少参数[EXECUTE_STEP]存储过程或方法执行到什么步骤。");
            }
            if (!dicParam.ContainsKey("P_LOG_MESSAGE") || string.IsNullOrEmpty(dicParam["P_LOG_MESSAGE"]))
            {
                throw new System.Exception("缺少参数[P_LOG_MESSAGE]日志信息。");
            }
            if (!dicParam.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                throw new System.Exception("缺少参数[USER_ID]操作人。");
            }

            // Looks up the operator's employee name by a login ID equal to USER_ID, reading only
            // the first match, and passes a null transaction.
            Dictionary<string, string> dicOpUser = new Dictionary<string, string>();
            dicOpUser["USER_ID"] = dicParam["USER_ID"];
            SqlQueryParser opSql = new SqlQueryParser();
            opSql.Sql(@"
              SELECT OE.EMP_NAME, OA.LOGIN_ID
                FROM MDM.T_MDM_ORG_ACCOUNT OA, MDM.T_MDM_ORG_EMPLOYEE OE
               WHERE OA.EMP_ID = OE.EMP_ID AND ROWNUM = 1");
            opSql.Sql("USER_ID", " and OA.LOGIN_ID=@USER_ID");
            DataTable opDt = opSql.Query(dicOpUser, null);
            // When a name is found, the message gains 操作人：name(USER_ID); with no match the
            // operator part is left out. For example, message M from user u1 named N becomes
            // M，操作人：N(u1).
            if (opDt != null && opDt.Rows.Count > 0)
            {
                dicParam["P_LOG_MESSAGE"] += "，操作人：" + opDt.Rows[0]["EMP_NAME"] + "(" + dicParam["USER_ID"] + ")";
            }
            // The IP part is appended last, after the operator, and only when IP is non-empty.
            if (dicParam.ContainsKey("IP") && !string.IsNullOrEmpty(dicParam["IP"]))
            {
                dicParam["P_LOG_MESSAGE"] += "，IP：" + dicParam["IP"];
            }

            string strLogSql = @"
            INSERT INTO T_CYVATRA_LOG_INFO(
                ID,
                MODEL_TYPE,
                PRO_FUN_NAME,
                EXECUTE_STEP,
                LOG_LEVEL,
                LOG_MESSAGE,
                LOG_TIME)
              VALUES
              (
                SEQ_CYVATRA_LOGGER_SEQ.NEXTVAL,  /*ID:日志ID*/
                'VE',  /*MODEL_TYPE:模块名称：VE-整车，PA-备件，SE-服务*/
                @PRO_FUN_NAME,  /*PRO_FUN_NAME:存储过程或方法名称*/
                @EXECUTE_STEP,  /*EXECUTE_STEP:存储过程或方法执行到什么步骤*/
                'I',  /*LOG_LEVEL:日志级别：I-信息，E-错误，W-警告*/
                @P_LOG_MESSAGE,  /*LOG_MESSAGE:日志信息*/
                SYSDATE  /*LOG_TIME:日志时间*/
              )";
            int iRes = SqlQueryParser.Update(
                                             strLogSql,
                                             dicParam,
                                             tran,
                                             new string[] { "PRO_FUN_NAME", 
                                                            "EXECUTE_STEP", 
                                                            "P_LOG_MESSAGE"
                            });
            // Here a zero result counts as failure, unlike the other statements in this class,
            // which reject only negative results.
            if (iRes == 0)
            {
                throw new System.Exception("新增日志失败！");
            }
        }




        /// <summary>
        /// 查询专营店自动化出货确认车型维度设置
        /// </summary>
        public DataTable QueryDLRAutoCarOutConfigViaCarConfig(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Unlike QueryAutoCarOutConfigViaCarConfig, this subquery builds the lists in SQL with
            // WMSYS.WM_CONCAT per configuration, code and type combination, so no second lookup
            // runs. The lists come back in whatever order the database aggregates them.
            SqlQueryParser sqlParse = new SqlQueryParser();
            sqlParse.Sql(@"SELECT AA.BASE_SERIES_ID, /*基准车系ID*/
                               AA.BASE_CAR_SERIES_CN, /*基准车系中文名*/
                               AA.BASE_CAR_SERIES_CNCODE, /*基准车系中文名+编码*/
                               AA.CAR_SERIES_ID, /*车系ID*/
                               AA.CAR_SERIES_CODE, /*车系编码*/
                               AA.CAR_SERIES_CN, /*车系中文名*/
                               AA.CAR_SERIES_CNCODE, /*车系中文名+编码*/
                               AA.CAR_CONFIG_ID,
                               AA.CAR_CONFIG_CODE,
                               BB.PURCASH_TYPES PURCASH_TYPE_IDS,
                               BB.ORDER_TYPES ORDER_TYPE_IDS,                               
                               BB.PURCASH_TYPES, /*存在多个采购资金类型，则用逗号分隔*/
                               BB.ORDER_TYPES, /*存在多个采购单类型，则用逗号分隔*/
                               BB.DLR_IDS,
                               BB.DLR_NAMES,
                               BB.CAROUT_CONFIG_IDS,
                               BB.UPDATE_CONTROL_IDS
                          FROM V_VE_BASE_CARTYPECONFIG AA
                          LEFT JOIN (SELECT A.CAR_CONFIG_ID, /*车型配置ID*/
                                            A.CAR_CONFIG_CODE, /*车型配置编码(18位码)*/
                                            A.PURCASH_TYPES, /*采购资金类型*/
                                            A.ORDER_TYPES, /*采购单类型*/
                                            WMSYS.WM_CONCAT(A.CAROUT_CONFIG_ID) AS CAROUT_CONFIG_IDS,
                                            WMSYS.WM_CONCAT(A.UPDATE_CONTROL_ID) AS UPDATE_CONTROL_IDS,
                                            WMSYS.WM_CONCAT(A.DLR_ID) AS DLR_IDS,
                                            WMSYS.WM_CONCAT(B.DLR_SHORT_NAME) AS DLR_NAMES
                                       FROM T_VE_DB_CAROUT_CONFIG A
                                      INNER JOIN T_MDM_ORG_DLR B ON A.DLR_ID = B.DLR_ID
                                                                AND A.IS_ENABLE = '1'
                                                                AND B.IS_ENABLE = '1'
                                      WHERE 1 = 1
                        ");

            // The brand is applied twice, each time through the CAR_BRAND_CODE key: inside the
            // subquery to the setting rows, and in the ON clause to the view rows. Without the
            // key, settings of every brand are grouped together.
            sqlParse.Sql("CAR_BRAND_CODE", @"                AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            
            // This GROUP BY leaves out brand, so the join matches on configuration ID only, apart
            // from the optional brand fragment that follows.
            sqlParse.Sql(@"              GROUP BY A.CAR_CONFIG_ID,
                                               A.CAR_CONFIG_CODE,
                                               A.PURCASH_TYPES,
                                               A.ORDER_TYPES) BB 
                                               ON 
                                               AA.CAR_CONFIG_ID =BB.CAR_CONFIG_ID
                                                                
                        ");

            sqlParse.Sql("CAR_BRAND_CODE", @"                                        AND AA.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            sqlParse.Sql(@" WHERE  1=1 
                        AND AA.IS_ENABLE = '1' ");
            ///车系过滤条件
            if (dicParam.ContainsKey("BASE_SERIES_IDS") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_IDS"]))
            {
                AppendInCondition(sqlParse, dicParam, "AA.BASE_SERIES_ID", "BSID", dicParam["BASE_SERIES_IDS"]);
            }
            if (dicParam.ContainsKey("CAR_SERIES_IDS") && !string.IsNullOrEmpty(dicParam["CAR_SERIES_IDS"]))
            {
                AppendInCondition(sqlParse, dicParam, "AA.CAR_SERIES_ID", "CSID", dicParam["CAR_SERIES_IDS"]);
            }
            // These type filters compare the whole stored list with =, so 1,2 matches only a
            // request of exactly 1,2. The other queries instead match single elements.
            sqlParse.Sql("PURCASH_TYPES", @"   AND BB.PURCASH_TYPES = @PURCASH_TYPES");
            sqlParse.Sql("ORDER_TYPES", @"   AND BB.ORDER_TYPES = @ORDER_TYPES");            
            if (dicParam.ContainsKey("CAR_CONFIG_IDS") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_IDS"]))
            {
                // These filters test BB columns, so view rows without a setting, where BB is null,
                // drop out once a configuration ID or code list is given.
                AppendInCondition(sqlParse, dicParam, "BB.CAR_CONFIG_ID", "CCID", dicParam["CAR_CONFIG_IDS"]);
            }
            if (dicParam.ContainsKey("CAR_CONFIG_CODES") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_CODES"]))
            {
                AppendInCondition(sqlParse, dicParam, "BB.CAR_CONFIG_CODE", "CCCODE", dicParam["CAR_CONFIG_CODES"]);
            }
      
            
            // Runs with the caller's transaction. The statement has no ORDER BY, so the row order
            // is up to the database.
            DataTable dtConfig  = sqlParse.Query(dicParam, tran);

            DPurCashBrand _DPurCash = new DPurCashBrand();
            DataTable dtPurCashType = _DPurCash.QueryPurCashTypeOrder(tran, dicParam);
            DPurchaseOrderBrand _DPurOrderType = new DPurchaseOrderBrand();
            DataTable dtPurBrandOrderType = _DPurOrderType.QueryPurOrderTypeOrder(tran, dicParam);
            //采购资金类型、采购单类型替换
            foreach (DataRow drMaster in dtConfig.Rows)
            {
                // Type IDs are replaced by plain text substitution in the joined list, one catalog
                // row after another, instead of the split-and-rebuild used in the other queries.
                // The separators and order of the stored list are therefore kept.
                foreach (DataRow drChild in dtPurCashType.Rows)
                {
                    drMaster["PURCASH_TYPES"] = drMaster["PURCASH_TYPES"].ToString().Replace(drChild["PURCASH_TYPE_ID"].ToString(), drChild["PURCASH_TYPE_NAME"].ToString());
                }
                foreach (DataRow drChild in dtPurBrandOrderType.Rows)
                {
                    drMaster["ORDER_TYPES"] = drMaster["ORDER_TYPES"].ToString().Replace(drChild["ORDER_TYPE_ID"].ToString(), drChild["ORDER_TYPE_NAME"].ToString());
                }

            }
            return dtConfig;
        }

        /// <summary>
        /// 查询专营店自动化出货确认车系维度设置
        /// </summary>
        public DataTable QueryDLRAutoCarOutConfigViaBaseSeries(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Lists each enabled base-series setting per dealer, without grouping. The dealer join
            // also requires the dealer's brand to equal the setting's brand, and the view join
            // supplies the series names.
            SqlQueryParser sqlParse = new SqlQueryParser();
            sqlParse.Sql(@"SELECT A.DLR_ID,
                               B.DLR_SHORT_NAME,
                               A.BASE_SERIES_ID, /*基准车系ID*/
                               C.BASE_CAR_SERIES_CNCODE, /*基准车系中文名+编码*/
                               A.CAR_SERIES_ID, /*车系ID*/
                               C.CAR_SERIES_CNCODE, /*车系中文名+编码*/
                               A.PURCASH_TYPES, /*采购资金类型*/
                               A.ORDER_TYPES /*采购单类型*/
                          FROM T_VE_DB_CAROUT_BASE_SERIES A
                         INNER JOIN T_MDM_ORG_DLR B ON A.DLR_ID = B.DLR_ID
                                                   AND A.CAR_BRAND_CODE = B.CAR_BRAND_CODE
                                                   AND A.IS_ENABLE = '1'
                                                   AND B.IS_ENABLE = '1'
                         INNER JOIN V_VE_BASE_BASESERIES C ON A.BASE_SERIES_ID = C.BASE_SERIES_ID
                                                          AND C.IS_ENABLE = '1'
                         WHERE 1 = 1
                        ");
            // Optional brand filter on the setting rows, tied to the CAR_BRAND_CODE key.
            sqlParse.Sql("CAR_BRAND_CODE", @"   AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            //车系过滤条件
            if (dicParam.ContainsKey("BASE_SERIES_IDS") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_IDS"]))
            {
                AppendInCondition(sqlParse, dicParam, "A.BASE_SERIES_ID", "BSID", dicParam["BASE_SERIES_IDS"]);
            }
            if (dicParam.ContainsKey("CAR_SERIES_IDS") && !string.IsNullOrEmpty(dicParam["CAR_SERIES_IDS"]))
            {
                AppendInCondition(sqlParse, dicParam, "A.CAR_SERIES_ID", "CSID", dicParam["CAR_SERIES_IDS"]);
            }
            
            // Ordered by dealer so that each dealer's settings come back next to each other.
            sqlParse.Sql(@" ORDER BY A.DLR_ID
                        ");
            
            // Runs through the overload without a transaction, while the catalogs below are read
            // with the caller's one.
            DataTable dt  = sqlParse.Query(dicParam);

            DPurCashBrand _DPurCash = new DPurCashBrand();
            DataTable dtPurCashType = _DPurCash.QueryPurCashTypeOrder(tran, dicParam);
            DPurchaseOrderBrand _DPurOrderType = new DPurchaseOrderBrand();
            DataTable dtPurBrandOrderType = _DPurOrderType.QueryPurOrderTypeOrder(tran, dicParam);
            //采购资金类型、采购单类型替换
            foreach (DataRow drMaster in dt.Rows)
            {
                // Type IDs are swapped for names by text substitution in the stored list, the same
                // way as in the dealer configuration query.
                foreach (DataRow drChild in dtPurCashType.Rows)
                {
                    drMaster["PURCASH_TYPES"] = drMaster["PURCASH_TYPES"].ToString().Replace(drChild["PURCASH_TYPE_ID"].ToString(), drChild["PURCASH_TYPE_NAME"].ToString());
                }
                foreach (DataRow drChild in dtPurBrandOrderType.Rows)
                {
                    drMaster["ORDER_TYPES"] = drMaster["ORDER_TYPES"].ToString().Replace(drChild["ORDER_TYPE_ID"].ToString(), drChild["ORDER_TYPE_NAME"].ToString());
                }

            }
            return dt;
        }
    }
}
