/*
 * Imports reservation purchase-order rows from a DataTable into T_VE_BU_IMPORT_TOTAL_IN and runs
 * two Oracle read queries over purchase orders. SaveImportBase requires every row to carry the
 * current month, clears that month's rows once, skips duplicates and inserts the rest, all on the
 * caller's DbTransaction. QueryDLRCarTurnReport links each new order detail to the original detail
 * it replaced and returns both cars side by side. QueryCancelOCFResponse first computes a
 * reference date from the T_VE_BU_EMP tables, stores it in the caller's dictionary as ObjDate,
 * then pages through order details filtered by cancel ranges measured from that date.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;
using System.Collections;


namespace EVRILIO.DataAccess.Vehicle.Bill
{
    public partial class DPurchaseOrder
    {
        /// <summary>
        /// 保存预约采购单导入信息
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> SaveImportBase(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // Result dictionary returned to the caller; it only ever receives the success flag and
            // message set at the end.
            IDictionary<string, object> dic = new Dictionary<string, object>();

            // Parameter dictionary reused for every statement in the loop, so it is cleared before
            // each new set of parameters to avoid Add throwing on a repeated key.
            IDictionary<string, string> dictionaryTemp = new Dictionary<string, string>();
            int resultTemp = 0;

            string str = string.Empty;
            string strUpdate = string.Empty;

            // A missing IMPORT_DATATABLE key throws before any SQL runs, so nothing in tran is
            // touched.
            if (!dicParam.ContainsKey("IMPORT_DATATABLE"))
            {
                throw new DataAccessException("方法:DataAccess.Vehicle.Bill.DPurchaseOrder.GatheringImportPurchaseOrder,获取导入数据失败！");
            }
            // The as cast yields null for any value that is not a DataTable, which the next check
            // treats like an empty import.
            DataTable dtContract = dicParam["IMPORT_DATATABLE"] as DataTable;

            // A null or empty table skips all work, including the delete, and still reports
            // success.
            if (dtContract != null && dtContract.Rows.Count > 0)
            {
                //订单月份只能是当月
                for (int i = 0; i < dtContract.Rows.Count; i++)
                {
                    strUpdate = string.Empty;
                    #region 更新数据

                    // The sheet's month column must match the server's local clock formatted as
                    // four-digit year plus two-digit month with no separator; any other text,
                    // including a different layout of the same month, fails.
                    if (DateTime.Now.ToString("yyyyMM").Equals(dtContract.Rows[i]["订单月份"].ToString()))
                    {
                        // Clears the month's existing import rows so the file replaces them rather
                        // than adding to them.
                        strUpdate = @"DELETE T_VE_BU_IMPORT_TOTAL_IN A 
                                        WHERE A.ORDER_MONTH=@ORDER_MONTH ";
                        dictionaryTemp.Clear();
                        dictionaryTemp.Add("ORDER_MONTH", dtContract.Rows[i]["订单月份"].ToString());
                        // The delete runs only for the first row; because every row must pass the
                        // same current-month check, one delete covers the whole file, and a later
                        // mismatching row throws after the delete has already run inside tran.
                        if (i == 0)
                        {
                            resultTemp = DBVairable.UpdateDataByVairableWithTrans(strUpdate.ToString(), dictionaryTemp, string.Empty, tran);
                        }
                    }
                    else
                    {
                        // Throwing leaves the commit or rollback of tran, including any delete
                        // already made, to the caller.
                        throw new Exception("非当月数据,无法进行导入");
                    }

                    #endregion
                    #region 重复数据判断
                    strUpdate = string.Empty;
                    dictionaryTemp.Clear();
                    resultTemp = 0;
                    // After the delete, a match here can only come from a row inserted earlier in
                    // this same import, so a line repeated in the file with the same eight key
                    // values is skipped instead of inserted twice.
                    strUpdate = @"SELECT COUNT(1) FROM  T_VE_BU_IMPORT_TOTAL_IN A
                                    WHERE A.BUYER=@BUYER
                                    AND A.BASE_SERIES_CODE=@BASE_SERIES_CODE
                                    AND A.ORDER_MONTH=@ORDER_MONTH
                                    AND A.MODEL_NAME=@MODEL_NAME
                                    AND A.PACK_CODE=@PACK_CODE
                                    AND A.PRODUCT_BUYER=@PRODUCT_BUYER
                                    AND A.CAR_COLOR_CODE=@CAR_COLOR_CODE
                                    AND A.CAR_INCOLOR_CODE=@CAR_INCOLOR_CODE
                                    AND A.IS_ENABLE='1'";

                    // Key values are read by column position, so the sheet's column order must
                    // stay fixed: index 2 is the buyer, 3 the month, 7 the base series, and so on
                    // up to 14.
                    dictionaryTemp.Add("BUYER", dtContract.Rows[i][2].ToString());
                    dictionaryTemp.Add("BASE_SERIES_CODE", dtContract.Rows[i][7].ToString());
                    dictionaryTemp.Add("ORDER_MONTH", dtContract.Rows[i][3].ToString());
                    dictionaryTemp.Add("MODEL_NAME", dtContract.Rows[i][8].ToString());
                    dictionaryTemp.Add("PACK_CODE", dtContract.Rows[i][9].ToString());
                    dictionaryTemp.Add("PRODUCT_BUYER", dtContract.Rows[i][12].ToString());
                    dictionaryTemp.Add("CAR_COLOR_CODE", dtContract.Rows[i][13].ToString());
                    dictionaryTemp.Add("CAR_INCOLOR_CODE", dtContract.Rows[i][14].ToString());

                    // COUNT without GROUP BY always returns exactly one row, which is why Rows[0]
                    // is read without a row-count check.
                    DataTable dtTemp = DBVairable.QueryDataByVairableWithTrans(strUpdate, dictionaryTemp, string.Empty, tran);

                    // The row is inserted when the count query returned no table or a count of
                    // zero; a positive count skips the row silently with no message.
                    if (!(dtTemp != null &&
                            Convert.ToInt32(dtTemp.Rows[0][0]) > 0))
                        #endregion
                    {
                        #region 组织数据
                        dictionaryTemp.Clear();
                        resultTemp = 0;

                        // Both arrays are read from dicParam per row; headerTemplate names the
                        // sheet columns and dataTableColumn gives the matching parameter names at
                        // the same index, so dataTableColumn must be at least as long as
                        // headerTemplate.
                        string[] headerTemplate = dicParam["headerTemplate"] as string[];
                        string[] dataTableColumn = dicParam["dataTableColumn"] as string[];

                        for (int j = 0; j < headerTemplate.Length; j++)
                        {
                            // Every mapped column becomes a string parameter; if a mapped name
                            // repeats or equals CREATOR, MODIFIER or IN_TYPE, Dictionary.Add
                            // throws ArgumentException.
                            dictionaryTemp.Add(dataTableColumn[j].ToString(), dtContract.Rows[i][headerTemplate[j].ToString()].ToString());
                        }
                        dictionaryTemp.Add("CREATOR", dicParam["CREATOR"].ToString());
                        dictionaryTemp.Add("MODIFIER", dicParam["MODIFIER"].ToString());
                        // IN_TYPE is fixed to "2" for every row inserted here, whatever the sheet
                        // contains.
                        dictionaryTemp.Add("IN_TYPE", "2");
                        #endregion

                        // The trailing names list the parameters bound from dictionaryTemp, so
                        // each must exist as a key there; TOTAL_IN_ID and UPDATE_CONTROL_ID get
                        // fresh SYS_GUID values, both dates come from SYSDATE and IS_ENABLE is set
                        // to '1'.
                        resultTemp = SqlQueryParser.Update(
                            @"INSERT INTO T_VE_BU_IMPORT_TOTAL_IN A
                                        (A.TOTAL_IN_ID,
                                        A.IN_TYPE,
                                        A.REGION,
                                        A.RECEIVER,
                                        A.BUYER,
                                        A.ORDER_MONTH,
                                        A.ORDER_PERIOD_TYPE,
                                        A.PRODUCT_MONTH,
                                        A.PRODUCT_PERIOD_TYPE,
                                        A.BASE_SERIES_CODE,
                                        A.MODEL_NAME,
                                        A.PACK_CODE,
                                        A.SPEC_CODE,
                                        A.REGION_CODE,
                                        A.PRODUCT_BUYER,
                                        A.CAR_COLOR_CODE,
                                        A.CAR_INCOLOR_CODE,
                                        A.ORDER_TYPE,
                                        A.QTY,
                                        A.CREATOR,
                                        A.CREATED_DATE,
                                        A.MODIFIER,
                                        A.LAST_UPDATED_DATE,
                                        A.IS_ENABLE,
                                        A.UPDATE_CONTROL_ID
                                        )
                                        VALUES
                                        (SYS_GUID(),
                                        @IN_TYPE,@REGION,
                                        @RECEIVER,
                                        @BUYER,
                                        @ORDER_MONTH,
                                        @ORDER_PERIOD_TYPE,
                                        @PRODUCT_MONTH,
                                        @PRODUCT_PERIOD_TYPE,
                                        @BASE_SERIES_CODE,
                                        @MODEL_NAME,
                                        @PACK_CODE,
                                        @SPEC_CODE,
                                        @REGION_CODE,
                                        @PRODUCT_BUYER,
                                        @CAR_COLOR_CODE,
                                        @CAR_INCOLOR_CODE,
                                        @ORDER_TYPE,
                                        @QTY,
                                        @CREATOR,
                                        SYSDATE,
                                        @MODIFIER,
                                        SYSDATE,
                                        '1',
                                        SYS_GUID())", dictionaryTemp, tran, "IN_TYPE", "REGION", "RECEIVER", "BUYER", "ORDER_MONTH", "ORDER_PERIOD_TYPE", "PRODUCT_MONTH", "PRODUCT_PERIOD_TYPE", "BASE_SERIES_CODE", "MODEL_NAME", "PACK_CODE", "SPEC_CODE", "REGION_CODE", "PRODUCT_BUYER", "CAR_COLOR_CODE", "CAR_INCOLOR_CODE", "ORDER_TYPE", "QTY", "CREATOR", "MODIFIER");

                        // Zero affected rows is treated as a failure and stops the import at this
                        // row, leaving earlier work in tran for the caller to commit or roll back.
                        if (resultTemp == 0)
                        {
                            throw new Exception("导入失败");
                        }
                    }
                }
            }

            #region 返回处理
            // Reached only when no row threw; the flag "1" together with the message marks success
            // for the caller.
            dic[MessageType.消息返回标记] = "1";
            dic[MessageType.用户提醒信息] = "导入成功！";
            #endregion

            return dic;
        }

        /// <summary>
        /// 置换车报表查询 任务编号：BS-160
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public System.Data.DataTable QueryDLRCarTurnReport(IDictionary<string, string> dicParam)
        {
            // Builds the query in pieces: the fixed join first, then optional filters, then the
            // ORDER BY, in the order the fragments are added.
            SqlQueryParser parser = new SqlQueryParser();
            #region SQL
            // Comma joins are inner joins, so a replacement appears only when both the new detail
            // (D) and the original detail it points to through LINK_ORDER_ID (DD) have a car,
            // configuration, body colour and interior colour match, and both orders belong to the
            // same dealer; only the new configuration is required to be enabled.
            parser.Sql
            (@"SELECT CC.CAR_BRAND_CN,
                           M.DLR_ID,
                           D.PUR_ORDER_D_ID,
                           (SELECT O.DLR_SHORT_NAME
                              FROM T_MDM_ORG_DLR O
                             WHERE O.DLR_ID = M.DLR_ID) AS ORG_NAME,
                           M.PUR_ORDER_CODE,
                           CC.CAR_SERIES_CNCODE,
                           CC.BASE_CAR_SERIES_CN,
                           CC.CAR_CONFIG_CODE,
                           CC.CAR_CONFIG_ID,
                           CC.SMALL_CAR_TYPE_CN,
                           CC.CAR_CONFIG_ID,
                           D.CAR_COLOR_ID,
                           CR.CAR_COLOR_NAME AS COLOR_NAME,
                           D.CAR_INCOLOR_ID,
                           ICR.CAR_INCOLOR_NAME AS IN_COLOR_NAME,
                           C.VIN,
                           OC.VIN AS OLD_VIN,
                           OCC.CAR_CONFIG_ID AS OLD_CAR_CONFIG_ID,
                           OCC.SMALL_CAR_TYPE_CN AS OLD_SMALL_CAR_TYPE_CN,
                           DD.CAR_COLOR_ID AS OLD_CAR_COLOR_ID,
                           OCR.CAR_COLOR_NAME AS OLD_COLOR_NAME,
                           OICR.CAR_INCOLOR_NAME AS OLD_INCOLOR_NAME,
                           DD.CAR_INCOLOR_ID AS OLD_CAR_IN_COLOR_ID,
                           TO_CHAR(C.PRODUCE_DATE, 'YYYY-MM-DD') AS PRODUCE_DATE, /*受入预定日期*/
                           TO_CHAR(D.CREATED_DATE, 'YYYY-MM-DD') AS TRUN_DATE, /*置换日期*/
                           MM.PUR_ORDER_CODE OLD_PUR_ORDER_CODE,
                           OCC.CAR_CONFIG_CODE AS OLD_CAR_CONFIG_CODE,
                           TO_CHAR(OC.PRODUCE_DATE, 'YYYY-MM-DD') AS OLD_PRODUCE_DATE, /*原收入预定日期*/
                           TO_CHAR(MM.confir_date, 'YYYY-MM-DD') AS OLD_OUT_CONFIRIM_DATE /*确认日期*/
                    FROM T_VE_BU_PUR_ORDER       M, /*新采购单*/
                        T_VE_BU_PUR_ORDER_D     D, /*新采购子单*/
                        T_VE_BU_PUR_ORDER       MM, /*原采购单*/
                        T_VE_BU_PUR_ORDER_D     DD, /*原采购子单*/
                        T_MDM_DLR_CAR           C,
                        V_VE_BASE_CARTYPECONFIG CC, /*车型配置视图*/
                        T_MDM_DLR_CAR           OC,
                        V_VE_BASE_CARTYPECONFIG OCC,
                        T_MDM_CAR_COLOR         CR,
                        T_MDM_CAR_COLOR         OCR,
                        T_MDM_CAR_INCOLOR       ICR,
                        T_MDM_CAR_INCOLOR       OICR
                    WHERE M.PUR_ORDER_ID = D.PUR_ORDER_ID
                    AND MM.PUR_ORDER_ID = DD.PUR_ORDER_ID
                    AND M.DLR_ID = MM.DLR_ID
                    AND D.LINK_ORDER_ID = dd.pur_order_d_id
                    AND D.CAR_ID = C.CAR_ID
                    AND DD.CAR_ID = OC.CAR_ID
                    AND CC.IS_ENABLE = '1'
                    AND D.CAR_CONFIG_ID = CC.CAR_CONFIG_ID
                    AND DD.CAR_CONFIG_ID = OCC.CAR_CONFIG_ID
                    AND D.CAR_COLOR_ID = CR.CAR_COLOR_ID
                    AND DD.CAR_COLOR_ID = OCR.CAR_COLOR_ID
                    AND D.CAR_INCOLOR_ID = ICR.CAR_INCOLOR_ID
                    AND DD.CAR_INCOLOR_ID = OICR.CAR_INCOLOR_ID
                        "
                    );
            // The dealer filter is applied to the original detail; since the join already ties
            // M.DLR_ID to MM.DLR_ID, both orders share that dealer.
            parser.Sql("DLR_ID", "   AND DD.DLR_ID = @DLR_ID", DbDataType.VarChar);
            // CAR_BRAND_CODE is a comma-separated list turned into an IN list of quoted literals
            // rather than a bound parameter.
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                string[] brandCodes = dicParam["CAR_BRAND_CODE"].Split(',');
                for (int k = 0; k < brandCodes.Length; k++)
                {
                    // Each code is trimmed, stripped of surrounding single quotes, has inner
                    // quotes doubled and is re-wrapped, so an input of A, 'B' becomes the list
                    // 'A','B'.
                    brandCodes[k] = "'" + brandCodes[k].Trim().Trim('\'').Replace("'", "''") + "'";
                }
                parser.Sql("AND   D.CAR_BRAND_CODE IN (" + string.Join(",", brandCodes) + ")");
            }
            // Replacement date is the new detail's creation date; the start bound is strict, so a
            // row created exactly at the start instant is excluded.
            parser.Sql("TRUN_DATE_START", "   AND D.CREATED_DATE > TO_DATE(@TRUN_DATE_START, 'YYYY-MM-DD HH24:MI:SS')", DbDataType.VarChar);
            // Adding 1 moves the upper bound one day past the given value, so an end value at
            // midnight includes the whole end day.
            parser.Sql("TRUN_DATE_END", "   AND D.CREATED_DATE < TO_DATE(@TRUN_DATE_END, 'YYYY-MM-DD HH24:MI:SS') + 1", DbDataType.VarChar);
            if (dicParam.ContainsKey("CAR_CONFIG_ID") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID"]))
            {
                // The configuration, body colour and interior colour filters are each built by
                // StringHelper from the passed value and appended only when that key is present
                // and non-empty.
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID"], "CC.CAR_CONFIG_ID", 600));

            }
            if (dicParam.ContainsKey("CAR_COLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_COLOR_ID"]))
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_COLOR_ID"], "D.CAR_COLOR_ID", 600));
            }
            if (dicParam.ContainsKey("CAR_INCOLOR_ID") && !string.IsNullOrEmpty(dicParam["CAR_INCOLOR_ID"]))
            {
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_INCOLOR_ID"], "D.CAR_INCOLOR_ID", 600));
            }
            // Vehicle numbers and order codes of both the original (OC, MM) and new (C, M) sides
            // can be matched by LIKE, each under its own key.
            parser.Like("OLD_VIN", "   AND OC.VIN LIKE @OLD_VIN");
            parser.Like("VIN", "   AND C.VIN LIKE @VIN");
            parser.Like("OLD_PUR_ORDER_CODE", "   AND MM.PUR_ORDER_CODE LIKE @OLD_PUR_ORDER_CODE");
            parser.Like("PUR_ORDER_CODE", "   AND M.PUR_ORDER_CODE LIKE @PUR_ORDER_CODE");
            // Confirmation date filters use the original order's confir_date with the same strict
            // start and end plus one day as the replacement date range.
            parser.Sql("OUT_CONFIRIM_DATE_START", "   AND MM.confir_date>TO_DATE(@OUT_CONFIRIM_DATE_START,'YYYY-MM-DD HH24:MI:SS')", DbDataType.VarChar);
            parser.Sql("OUT_CONFIRIM_DATE_END", "   AND MM.confir_date<TO_DATE(@OUT_CONFIRIM_DATE_END,'YYYY-MM-DD HH24:MI:SS')+1", DbDataType.VarChar);
            // Rows are sorted by the new car's produce date, the date shown as PRODUCE_DATE.
            parser.Sql(@" ORDER BY C.PRODUCE_DATE ");
            #endregion
            // Values in dicParam are bound to the @ placeholders of the fragments that were added.
            return parser.Query(dicParam);
        }

        /// <summary>
        /// 不可取消明细查询
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryCancelOCFResponse(IDictionary<string, string> dicParam)
        {
            
            #region 周数计算查询
            // Reference-date query: finds today's row in the detail table, takes the object year
            // and week from the linked week table, and returns the earliest job date recorded for
            // that year and week.
            SqlQueryParser parserObj = new SqlQueryParser();
            parserObj.Sql
            (@"SELECT MIN(DD.JOB_DATE)
                          FROM T_VE_BU_EMP_M M,
                               T_VE_BU_EMP_D D,
                               T_VE_BU_EMP_W W,
                               T_VE_BU_EMP_M MM,
                               T_VE_BU_EMP_D DD
                         WHERE M.EMP_M_ID = D.EMP_M_ID
                           AND M.EMP_M_ID = W.EMP_M_ID
                           AND D.PASS_COUNT_WEEK = W.PASS_COUNT_WEEK
                           AND D.JOB_DATE = TRUNC(SYSDATE)
                           AND MM.EMP_M_ID = DD.EMP_M_ID
                           AND W.OBJECT_WEEK = DD.PASS_COUNT_WEEK
                           AND W.OBJECT_YEAR = MM.JOB_YEAR
                         ORDER BY MIN(DD.JOB_DATE)
                        "
            );
            // An aggregate without GROUP BY returns one row, so Rows[0] exists; when nothing
            // matches the value is DBNull and ObjDate becomes an empty string.
            DataTable dtObjdate = parserObj.Query(new Dictionary<string, string>(), null);
            // Writes into the caller's dictionary, so ObjDate stays in dicParam after this method
            // returns and is what binds @ObjDate below.
            dicParam["ObjDate"] = dtObjdate.Rows[0][0].ToString();
            #endregion

            SqlQueryParser parser = new SqlQueryParser();
            // Lists enabled order details with PUR_STATUS '400' and OCF_TYPE '1' that have a
            // delivery feedback of BACK_TIME_TYPE '6'; IS_SELECTED is a constant 0 column in every
            // row.
            parser.Sql
            (@"SELECT 0 IS_SELECTED,
                               A.PUR_ORDER_ID,
                               A.PUR_ORDER_D_ID,
                               B.PUR_ORDER_CODE, /*采购单编号*/
                               VD.DLR_SHORT_NAME, /*专营店简称*/
                               A.PUR_ORDER_D_CODE, /*采购单明细单号*/
                               VP.CAR_BRAND_CN, /*品牌名称*/
                               VP.CAR_SERIES_CNCODE, /*车系名称&编码*/
                               VP.BASE_SERIES_CNCODE, /*基准车系名称&编码*/
                               VP.SMALL_CAR_TYPE_CODE, /*车型*/
                               VP.SMALL_CAR_TYPE_CN, /*车型名称*/
                               VP.CAR_CONFIG_CODE, /*18位码*/
                               VP.CAR_COLOR_NAMECODE, /* 车身颜色名称&编码*/
                               VP.CAR_INCOLOR_NAMECODE, /*内饰色名称&编码*/
                               TD.FEEDBACK_DATE PRE_IN_DATE /*受入预定日期*/
                          FROM T_VE_BU_PUR_ORDER_D     A,
                               T_VE_BU_PUR_ORDER       B,
                               V_VE_PRODUCE            VP,
                               V_CYVATRA_DLR_ORG_VE          VD,
                               T_VE_BU_DELIVERY_TIME_D TD,
                               T_VE_BU_DELIVERY_TIME   DT
                         WHERE 1 = 1
                           AND A.PUR_ORDER_ID = B.PUR_ORDER_ID
                           AND A.CAR_CONFIG_ID = VP.CAR_CONFIG_ID
                           AND A.CAR_COLOR_ID = VP.CAR_COLOR_ID
                           AND A.CAR_INCOLOR_ID = VP.CAR_INCOLOR_ID
                           AND A.DLR_ID = VP.DLR_ID
                           AND A.DLR_ID = VD.DLR_ID
                           AND VP.IS_ENABLE = '1'
                           AND VP.COLOR_IS_ENABLE = '1'
                           AND VP.INCOLOR_IS_ENABLE = '1'
                           AND TD.DELIVERY_TIME_ID = DT.DELIVERY_TIME_ID
                           AND TD.BACK_TIME_TYPE = '6'
                           AND DT.LINK_ORDER_ID = A.PUR_ORDER_D_ID
                           AND A.PUR_STATUS = '400'
                           AND A.OCF_TYPE = '1'
                           AND A.IS_ENABLE = '1'
                           AND B.IS_ENABLE = '1'"
            );
            // Drops a detail when an enabled cancel range for its base series either puts ObjDate
            // plus CANCEL_DAYS (null counts as 0) after the feedback date, or has a booking window
            // containing the feedback date; for example ObjDate plus 10 days later than the
            // feedback date excludes it.
            parser.Sql("ObjDate", @"       AND NOT EXISTS
                         (SELECT 1
                                  FROM T_VE_DB_OCF_CANCEL_ORDER_RANGE S
                                 WHERE S.BASE_SERIES_ID = VP.BASE_SERIES_ID
                                   AND S.IS_ENABLE = '1'
                                   /*AND TO_DATE(@ObjDate,'YYYY-MM-DD') + NVL(S.CANCEL_DAYS, 0) > TD.FEEDBACK_DATE)*/
                                   AND TO_DATE(@ObjDate,'YYYY-MM-DD HH24:MI:SS') + NVL(S.CANCEL_DAYS, 0) > TD.FEEDBACK_DATE)
                           AND NOT EXISTS
                         (SELECT 1
                                  FROM T_VE_DB_OCF_CANCEL_ORDER_RANGE S
                                 WHERE S.BASE_SERIES_ID = VP.BASE_SERIES_ID
                                   AND S.IS_ENABLE = '1'
                                   AND S.DESTINE_BEGIN_TIME <= TD.FEEDBACK_DATE
                                   AND S.DESTINE_END_TIME > TD.FEEDBACK_DATE)
                        "
            , DbDataType.VarChar);

            // Optional filters on dealer, order code, brand, configuration, colours and feedback
            // date, each tied to its own dicParam key.
            parser.Sql("DLR_ID", "   AND A.DLR_ID = @DLR_ID", DbDataType.VarChar);
            parser.Like("PUR_ORDER_CODE", "   AND B.PUR_ORDER_CODE LIKE @PUR_ORDER_CODE");
            parser.Sql("CAR_BRAND_CODE", "   AND A.CAR_BRAND_CODE=@CAR_BRAND_CODE");
            parser.Sql("CAR_CONFIG_ID", "   AND A.CAR_CONFIG_ID IN(@CAR_CONFIG_ID)");
            parser.Sql("CAR_COLOR_ID", "   AND A.CAR_COLOR_ID IN (@CAR_COLOR_ID)");
            parser.Sql("CAR_INCOLOR_ID", "   AND A.CAR_INCOLOR_ID IN (@CAR_INCOLOR_ID)");
            // PRE_IN_DATE is a strict lower bound on the feedback date, and FEEDBACK_DATE an upper
            // bound extended by one day so the end day is included.
            parser.Sql("PRE_IN_DATE", "   AND TD.FEEDBACK_DATE> TO_DATE(@PRE_IN_DATE,'YYYY-MM-DD HH24:MI:SS')", DbDataType.VarChar);
            parser.Sql("FEEDBACK_DATE", "   AND TD.FEEDBACK_DATE<TO_DATE(@FEEDBACK_DATE,'YYYY-MM-DD HH24:MI:SS')+1", DbDataType.VarChar);

            // QueryPage binds dicParam, including the ObjDate added above, and returns its result
            // dictionary directly.
            return parser.QueryPage(dicParam);


        }
    }
}
