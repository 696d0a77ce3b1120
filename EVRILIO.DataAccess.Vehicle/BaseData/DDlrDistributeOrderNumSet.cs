/*
 * Maintains allocation quantities per dealer and base series in T_VE_DB_ASSIGN_DATA, shown next to
 * the previous month's delivery totals. The query assembles one SQL statement piece by piece from
 * the parameter dictionary. It combines the dealer-brand view, enabled car series and base series,
 * monthly delivery history and existing allocation rows, then filters the combined result by
 * ranges and a base-series list. The save takes a DataTable of edited rows carrying the query's
 * DLR_ID, series, ASSIGN_QTY, ASSIGN_DATA_ID and UPDATE_CONTROL_ID columns. For each row it
 * validates the values, then either logs and updates the existing row under its concurrency token
 * or inserts a new one. All of this runs in the caller's transaction, and a non-negative integer
 * helper backs the quantity check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;


using EVRILIO.Tools;
using EVRILIO.DataAccess.Common;
using System.Collections;
namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    public class DDlrDistributeOrderNumSet
    {  
        private string PATHsql = "CYVATRA/整车管理/基础数据/车辆分配/参与批次分配单据数量设置/";
        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryAssignData(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // YEARMONTH is always overwritten with the previous calendar month as yyyyMM, so any
            // value the caller sent is replaced in the caller's dictionary. AddMonths(-1) crosses
            // the year boundary, so a run in January gives the prior year's December, with MM of
            // 12.
            dicParam["YEARMONTH"] = DateTime.Now.AddMonths(-1).ToString("yyyyMM"); ;
            SqlQueryParser sqlQuery = new SqlQueryParser();
            // The inner query CC starts from the dealer-brand view and LEFT JOINs every enabled
            // car series on 1 = 1, which pairs each dealer row with each series. NVL2(x, x, 0)
            // returns x when it is not null and 0 otherwise, so dealers without deliveries or
            // without an allocation row show 0.
            sqlQuery.Sql(@"             
                                           SELECT CC.CAR_BRAND_CN, /*品牌*/
                                      CC.AREA_NAME, /*地区*/
                                                   CC.BIG_AREA_NAME, /*大区*/
                                                   CC.AREA_NAME, /*地区*/
                                                   CC.PROVINCE_NAME, /* 省份*/
                                                   CC.CITY_NAME, /*城市*/
                                                   CC.DLR_SHORT_NAME, /*专营店简称*/
                                                   CC.DLR_ID,/*专营店ID*/
                                                   CC.ASSIGN_DATA_ID /*分配数据ID*/,
                                                   CC.CAR_SERIES_ID /*车系ID*/,
                                                   CC.CAR_SERIES_CODE, /*车系编码*/
                                                   CC.BASE_SERIES_ID /*基准车系ID*/,
                                                   CC.BASE_SERIES_CODE, /*基准车系编码*/
                                                   NVL2(CC.NUM, CC.NUM, 0) AS MTHNUM, /*月交车数量*/
                                                   NVL2(CC.ASSIGN_QTY, CC.ASSIGN_QTY, 0) AS ASSIGN_QTY /*分配数量*/,
                                                   CC.CAR_BRAND_CODE /*品牌编码*/,
                                                   CC.UPDATE_CONTROL_ID /*并发控制字段*/
                                              FROM (SELECT  A.CAR_SALE_BRAND_CN AS CAR_BRAND_CN, /*品牌*/   
                                                           A.AREA_ID, 
                                                           A.AREA_NAME, /*地区*/
                                                           A.BIG_AREA_ID,
                                                           A.BIG_AREA_NAME, /*大区*/
                                                           A.PROVINCE_NAME, /* 省份*/
                                                           A.PROVINCE_ID,
                                                           A.CITY_NAME, /*城市*/
                                                           A.CITY_ID,
                                                           A.DLR_SHORT_NAME, /*专营店简称*/
                                                           A.DLR_ID,
                                                           F.ASSIGN_DATA_ID /*分配数据ID*/,
                                                           G.CAR_SERIES_ID /*车系ID*/,
                                                           G.CAR_SERIES_CODE, /*车系编码*/
                                                           H.BASE_SERIES_ID /*基准车系ID*/,
                                                           H.BASE_SERIES_CODE, /*基准车系编码*/
                                                           NVL2(BB.NUM, BB.NUM, 0) AS NUM, /*月交车数量*/
                                                           NVL2(F.ASSIGN_QTY, F.ASSIGN_QTY, 0) AS ASSIGN_QTY /*分配数量*/,
                                                           A.CAR_SALE_BRAND_CODE AS  CAR_BRAND_CODE /*品牌编码*/,
                                                           F.UPDATE_CONTROL_ID /*并发控制字段*/
                                                      FROM V_CYVATRA_DLR_SALE_BRAND_INFO A
                                                      LEFT JOIN T_MDM_VE_CAR_SERIES G ON 1 = 1
                                                                                     AND G.IS_ENABLE = '1'
                                                                                      AND A.ORG_TYPE IN('1','3')
                        ");
            // This is appended while the join to T_MDM_VE_CAR_SERIES is still open. The DLR_IDS
            // fragment, and the A.CAR_SALE_BRAND_CODE fragment after it, therefore become part of
            // that join's ON condition rather than a WHERE clause.
            if (dicParam.ContainsKey("DLR_IDS") && dicParam["DLR_IDS"] != null && dicParam["DLR_IDS"].ToString() != "")
            {
                sqlQuery.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_IDS"], "A.DLR_ID", 600));
            }
            sqlQuery.Sql("CAR_BRAND_CODE", " AND A.CAR_SALE_BRAND_CODE = @CAR_BRAND_CODE");
            // The INNER JOIN keeps only rows whose car series has an enabled base series. A row
            // where the series join left G null also drops out here, since G.CAR_SERIES_ID is
            // null.
            sqlQuery.Sql(@"                             INNER JOIN T_MDM_VE_BASE_SERIES H ON G.CAR_SERIES_ID =
                                                                                          H.CAR_SERIES_ID
                                                                                      AND H.IS_ENABLE = '1'
                                                                                      
                                                      LEFT JOIN (SELECT SS.DLR_ID,
                                                                       SS.CAR_SERIES_ID,
                                                                       SS.BASE_SERIES_ID,
                                                                       SUM(SS.CAR_DELIVERY_NUM) AS NUM
                                                                  FROM T_VE_DB_RPT_DELIVERY_HIS SS
                        ");
            // Deliveries are summed per dealer, car series and base series for the YEARMONTH set
            // at the top.
            sqlQuery.Sql("YEARMONTH", "                                         WHERE SS.CAR_DELIVERY_YEARMTH = @YEARMONTH ");
            // The totals are attached by LEFT JOIN on all three keys. Existing allocation rows are
            // matched by dealer and base series only, and only when enabled. The outer WHERE
            // repeats the ORG_TYPE '1' and '3' filter.
            sqlQuery.Sql(@"                                         GROUP BY SS.DLR_ID, SS.CAR_SERIES_ID, SS.BASE_SERIES_ID
                                                                 ORDER BY SS.DLR_ID, SS.CAR_SERIES_ID, SS.BASE_SERIES_ID) BB ON BB.DLR_ID =
                                                                                                                                A.DLR_ID
                                                                                                                            AND BB.CAR_SERIES_ID =
                                                                                                                                G.CAR_SERIES_ID
                                                                                                                            AND BB.BASE_SERIES_ID =
                                                                                                                                H.BASE_SERIES_ID
                                                      LEFT JOIN T_VE_DB_ASSIGN_DATA F ON A.DLR_ID = F.DLR_ID
                                                                                      AND F.BASE_SERIES_ID=H.BASE_SERIES_ID
                                                                                     AND F.IS_ENABLE = '1'
                                                     WHERE 1 = 1 AND A.ORG_TYPE IN('1','3')");
            // This brand condition on H.CAR_BRAND_CODE goes into the WHERE. The earlier one on
            // A.CAR_SALE_BRAND_CODE sits in the series join condition.
            sqlQuery.Sql("CAR_BRAND_CODE", " AND  H.CAR_BRAND_CODE=@CAR_BRAND_CODE");
            // This ORDER BY closes CC. The filters that follow act on CC's NUM and ASSIGN_QTY,
            // which NVL2 has already turned from null into 0.
            sqlQuery.Sql(@"              ORDER BY A.AREA_ID,A.PROVINCE_ID, A.PROVINCE_ID, A.CITY_ID, A.DLR_ID) CC
                                             WHERE 1 = 1
                        ");
            // EMTHNUM is compared with >=, so it is the lower bound of monthly deliveries, and
            // SMTHNUM below is the upper bound. EQTY and SQTY are likewise the lower and upper
            // bounds for ASSIGN_QTY. Since NUM is zero-filled, a lower bound of 1 removes dealers
            // with no deliveries in YEARMONTH.
            sqlQuery.Sql("EMTHNUM", "                       AND CC.NUM >= @EMTHNUM ");
            if (dicParam.ContainsKey("BASE_SERIES_ID") && dicParam["BASE_SERIES_ID"] != null && dicParam["BASE_SERIES_ID"].ToString() != "")
            {
                // Each comma-separated id is quoted with inner single quotes doubled. For example,
                // 12,34 appends '12', then '34') after the opening IN (.
                string[] strBASE_SERIES_ID = dicParam["BASE_SERIES_ID"].Split(',');
                sqlQuery.Sql("  AND CC.BASE_SERIES_ID IN ( ");
                for (int i = 0; i < strBASE_SERIES_ID.Length; i++)
                {
                    if (i < strBASE_SERIES_ID.Length - 1)
                        sqlQuery.Sql("'" + strBASE_SERIES_ID[i].ToString().Replace("'", "''") + "',");
                    else
                        sqlQuery.Sql("'" + strBASE_SERIES_ID[i].ToString().Replace("'", "''") + "')");
                }
            }
            sqlQuery.Sql("SMTHNUM", "                       AND CC.NUM <= @SMTHNUM ");
            sqlQuery.Sql("EQTY", "                       AND CC.ASSIGN_QTY >= @EQTY ");
            sqlQuery.Sql("SQTY", "                       AND CC.ASSIGN_QTY <= @SQTY  ");

            // Parameters come from the same dictionary, including the computed YEARMONTH, and the
            // read runs in the caller's transaction.
            return sqlQuery.Query(dicParam, tran);
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        public void SaveAssignData(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // The rows to save arrive as a DataTable under AssignDataSet. A null or empty table is
            // rejected before anything is written.
            DataTable AssignDataTalbe = (DataTable)dicParam["AssignDataSet"];
            if (AssignDataTalbe == null || AssignDataTalbe.Rows.Count == 0)
            {
                throw new DataAccessException("没有传入参与批次分配单据数量设置数据！");
            }
            // One string dictionary, built by DicConstructWithChange, is reused for every row, and
            // the row columns are overwritten on each pass. USER_ID is copied once because it is
            // the same for all rows.
            IDictionary<string, string> dicSaveAssignData = dicParam.DicConstructWithChange();
            dicSaveAssignData["USER_ID"] = dicParam["USER_ID"].ToString();
            int intRowCount = 0;//用于记录已保存行数
            foreach (DataRow drRow in AssignDataTalbe.Rows)
            {
                // Values are trimmed before validation, so a cell of only spaces counts as empty.
                // A DBNull cell turns into an empty string through ToString and fails the checks
                // below.
                dicSaveAssignData["DLR_ID"] = drRow["DLR_ID"].ToString().Trim();
                dicSaveAssignData["DLR_SHORT_NAME"] = drRow["DLR_SHORT_NAME"].ToString().Trim();
                dicSaveAssignData["CAR_SERIES_ID"] = drRow["CAR_SERIES_ID"].ToString().Trim();
                dicSaveAssignData["BASE_SERIES_ID"] = drRow["BASE_SERIES_ID"].ToString().Trim();
                dicSaveAssignData["CAR_BRAND_CODE"] = drRow["CAR_BRAND_CODE"].ToString().Trim();
                dicSaveAssignData["ASSIGN_QTY"] = drRow["ASSIGN_QTY"].ToString().Trim();

                if (!dicSaveAssignData.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicSaveAssignData["DLR_ID"]))
                {
                    throw new DataAccessException("专营店ID[DLR_ID]不能为空;");
                }
                if (!dicSaveAssignData.ContainsKey("DLR_SHORT_NAME") || string.IsNullOrEmpty(dicSaveAssignData["DLR_SHORT_NAME"]))
                {
                    throw new DataAccessException("专营店名称[DLR_SHORT_NAME]不能为空;");
                }
                if (!dicSaveAssignData.ContainsKey("CAR_SERIES_ID") || string.IsNullOrEmpty(dicSaveAssignData["CAR_SERIES_ID"]))
                {
                    throw new DataAccessException("车系ID[CAR_SERIES_ID]不能为空;");
                }
                if (!dicSaveAssignData.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicSaveAssignData["CAR_BRAND_CODE"]))
                {
                    throw new DataAccessException("车辆品牌编码[CAR_BRAND_CODE]不能为空;");
                }
                if (!dicSaveAssignData.ContainsKey("BASE_SERIES_ID") || string.IsNullOrEmpty(dicSaveAssignData["BASE_SERIES_ID"]))
                {
                    throw new DataAccessException("基础车系ID[BASE_SERIES_ID]不能为空;");
                }
                if (!dicSaveAssignData.ContainsKey("ASSIGN_QTY") || string.IsNullOrEmpty(dicSaveAssignData["ASSIGN_QTY"]))
                {
                    throw new DataAccessException("分配数量[ASSIGN_QTY]不能为空;");
                }
                // ASSIGN_QTY must parse as a non-negative int and then lie within 0 to 9999. "-1"
                // fails IsSignlessInter, "10000" passes it but fails the range check, and "0" is
                // accepted.
                string strASSIGN_QTY = dicSaveAssignData["ASSIGN_QTY"].ToString().Trim();
                if (!IsSignlessInter(strASSIGN_QTY))
                {
                    throw new DataAccessException("专营店：" + drRow["DLR_SHORT_NAME"].ToString().Trim() + "分配数量必须是非负整数");
                }
                int _SpareInt = Convert.ToInt32(strASSIGN_QTY);
                if (_SpareInt < 0 || _SpareInt > 9999)
                {
                    throw new DataAccessException("专营店：" + drRow["DLR_SHORT_NAME"].ToString().Trim() + "分配数量必须是9999以下的非负整数");
                }
                #region 查询是否已存在

                // Counts enabled rows for the dealer, car series and base series. The brand is not
                // part of this match.
                SqlQueryParser qccxsql = new SqlQueryParser();
                qccxsql.Sql(@"  SELECT COUNT(1) /*检查参与批次分配单据设置是否存在*/
                                                      FROM T_VE_DB_ASSIGN_DATA
                                                     WHERE 1 = 1
                                                       AND IS_ENABLE='1'
                                        ");
                qccxsql.Sql("DLR_ID", "               AND DLR_ID = @DLR_ID");
                qccxsql.Sql("CAR_SERIES_ID", "               AND CAR_SERIES_ID = @CAR_SERIES_ID");
                qccxsql.Sql("BASE_SERIES_ID", "               AND BASE_SERIES_ID = @BASE_SERIES_ID   ");

                DataTable CCXDTDT = qccxsql.Query(dicSaveAssignData, tran);
                string str = CCXDTDT.Rows[0][0].ToString();
                #endregion
                // Any count other than "0" selects the update path. That path needs ASSIGN_DATA_ID
                // and UPDATE_CONTROL_ID from the same input row, as returned by the query.
                if (CCXDTDT != null && str != "0")//修改
                {
                    dicSaveAssignData["UPDATE_CONTROL_ID"] = drRow["UPDATE_CONTROL_ID"].ToString().Trim();
                    dicSaveAssignData["ASSIGN_DATA_ID"] = drRow["ASSIGN_DATA_ID"].ToString().Trim();

                    if (!dicSaveAssignData.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicSaveAssignData["UPDATE_CONTROL_ID"]))
                    {
                        throw new DataAccessException("并发控制字段[UPDATE_CONTROL_ID]不能为空;");
                    }
                    if (!dicSaveAssignData.ContainsKey("ASSIGN_DATA_ID") || string.IsNullOrEmpty(dicSaveAssignData["ASSIGN_DATA_ID"]))
                    {
                        throw new DataAccessException("参与分配设置数据ID[ASSIGN_DATA_ID]不能为空;");
                    }
                    #region 增加日志
                    // The current row is first copied into T_VE_DB_ASSIGN_DATA_LOG with a new id
                    // and the saving user as MODIFIER. This must run before the update, because it
                    // selects by the caller's UPDATE_CONTROL_ID, which the update replaces. With a
                    // stale token it inserts nothing, so the concurrency error is raised before
                    // any data changes.
                    string gzsql = @" INSERT INTO T_VE_DB_ASSIGN_DATA_LOG
                    (ASSIGN_DATA_ID /*分配数据ID*/,
                     DLR_ID /*专营店ID*/,
                     CAR_SERIES_ID /*车系ID*/,
                     BASE_SERIES_ID /*基准车系ID*/,
                     ASSIGN_QTY /*分配数量*/,
                     CAR_BRAND_CODE /*品牌编码*/,
                     CREATOR /*创建人*/,
                     CREATED_DATE /*创建时间*/,
                     MODIFIER /*最后更新人员*/,
                     LAST_UPDATED_DATE /*最后更新时间*/,
                     IS_ENABLE /*是否可用*/,
                     UPDATE_CONTROL_ID /*并发控制字段*/)
                    SELECT SYS_GUID(),
                           DLR_ID /*专营店ID*/,
                           CAR_SERIES_ID /*车系ID*/,
                           BASE_SERIES_ID /*基准车系ID*/,
                           ASSIGN_QTY /*分配数量*/,
                           CAR_BRAND_CODE /*品牌编码*/,
                           CREATOR /*创建人*/,
                           CREATED_DATE /*创建时间*/,
                           @USER_ID /*最后更新人员*/,
                           SYSDATE /*最后更新时间*/,
                           IS_ENABLE /*是否可用*/,
                           UPDATE_CONTROL_ID /*并发控制字段*/
                      FROM T_VE_DB_ASSIGN_DATA
                     WHERE 1 = 1
                       AND ASSIGN_DATA_ID = @ASSIGN_DATA_ID
                       AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID";
                    int intResult = SqlQueryParser.Update(gzsql, dicSaveAssignData, tran, "USER_ID", "ASSIGN_DATA_ID", "UPDATE_CONTROL_ID");
                    if (intResult <= 0)
                    {
                        throw new ConcurrencyException("专营店：" + drRow["DLR_SHORT_NAME"].ToString().Trim() + "保存日志失败！");
                    }
                    #endregion

                    #region 更新
                    // Guarded by the same ASSIGN_DATA_ID and token, this changes only ASSIGN_QTY
                    // and the audit columns, and issues a fresh UPDATE_CONTROL_ID.
                    string xgsql = @" UPDATE T_VE_DB_ASSIGN_DATA SET 
                           ASSIGN_QTY= @ASSIGN_QTY /*分配数量*/,
                           MODIFIER= @USER_ID /*最后更新人员*/,
                           LAST_UPDATED_DATE= SYSDATE /*最后更新时间*/,
                           UPDATE_CONTROL_ID= SYS_GUID() /*并发控制字段*/
                       WHERE 1=1 
                           AND ASSIGN_DATA_ID=@ASSIGN_DATA_ID 
                           AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID ";
                    intResult = SqlQueryParser.Update(xgsql, dicSaveAssignData, tran, "ASSIGN_QTY", "USER_ID", "ASSIGN_DATA_ID", "UPDATE_CONTROL_ID");
                    // Zero updated rows raises ConcurrencyException. The log row written just
                    // before is still inside the transaction, so undoing it falls to whoever owns
                    // tran.
                    if (intResult <= 0)
                    {
                        throw new ConcurrencyException("专营店：" + drRow["DLR_SHORT_NAME"].ToString().Trim() + "更新参与批次分配单据设置失败！");
                    }
                    #endregion

                    intRowCount++;
                }
                else//新增
                {
                    // A new row gets generated ASSIGN_DATA_ID and UPDATE_CONTROL_ID values and is
                    // enabled. USER_ID fills both CREATOR and MODIFIER.
                    string xzsql = @" INSERT INTO T_VE_DB_ASSIGN_DATA (
                           ASSIGN_DATA_ID /*分配数据ID*/,
                           DLR_ID /*专营店ID*/,
                           CAR_SERIES_ID /*车系ID*/,
                           BASE_SERIES_ID /*基准车系ID*/,
                           ASSIGN_QTY /*分配数量*/,
                           CAR_BRAND_CODE /*品牌编码*/,
                           CREATOR /*创建人*/,
                           CREATED_DATE /*创建时间*/,
                           MODIFIER /*最后更新人员*/,
                           LAST_UPDATED_DATE /*最后更新时间*/,
                           IS_ENABLE /*是否可用*/,
                           UPDATE_CONTROL_ID /*并发控制字段*/
                      )
                       VALUES(
                           SYS_GUID(),
                           @DLR_ID,
                           @CAR_SERIES_ID,
                           @BASE_SERIES_ID,
                           @ASSIGN_QTY,
                           @CAR_BRAND_CODE,
                           @USER_ID,
                            SYSDATE,
                            @USER_ID,
                            SYSDATE,
                           '1',
                            SYS_GUID()
                      )";

                    int intResult = SqlQueryParser.Update(xzsql, dicSaveAssignData, tran, "DLR_ID", "CAR_SERIES_ID", "BASE_SERIES_ID", "ASSIGN_QTY", "CAR_BRAND_CODE", "USER_ID");
                    if (intResult <= 0)
                    {
                        throw new DataAccessException("专营店：" + drRow["DLR_SHORT_NAME"].ToString().Trim() + "新增参与批次分配单据设置失败！");
                    }
                    intRowCount++;
                }
            }

            // The counter goes up once per saved row and is compared with the input row count, and
            // a mismatch aborts with a generic failure. Nothing is committed in this method, so
            // rows saved so far stay pending in tran.
            if (intRowCount != AssignDataTalbe.Rows.Count)
            {
                throw new DataAccessException("保存失败！");
            }
        }

        /// <summary>
        /// 检查参入
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private bool IsSignlessInter(string str)
        {
            // The whole check sits inside the try. Null input fails at Trim, and text that is not
            // an int or lies outside the int range fails at int.Parse; both are caught and end in
            // false. "007" parses to 7 and is accepted, " 5 " is trimmed and accepted, and "-3"
            // and "3.5" return false.
            try
            {
                if (!string.IsNullOrEmpty(str.Trim()))
                {
                    int i = int.Parse(str.Trim());
                    if (i >= 0)
                        return true;
                }
            }
            catch { }
            return false;
        }

    }
}
