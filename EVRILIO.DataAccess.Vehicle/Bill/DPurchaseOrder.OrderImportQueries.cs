/*
 * Builds and runs Oracle queries over vehicle purchase-order data. One method lists purchase-order
 * detail rows waiting for vehicle registration. The other three view purchase-order import
 * records: a paged list, an unpaged export with display headers, and a paged list that uses ANSI
 * joins. Each method creates its own SqlQueryParser, appends a base SELECT, appends WHERE
 * fragments tied to entries of the caller's dicParam, and then runs the query with that same
 * dictionary so the @ placeholders resolve from it. Comma-separated list parameters are turned
 * into quoted IN lists by QuoteInList and spliced into the SQL text, while single values go
 * through placeholders.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using EVRILIO.DataAccess;
using EVRILIO.DataAccess.Common;
using EVRILIO.Tools;
using VELTALIX.TEC.Data.Data2;

namespace EVRILIO.DataAccess.Vehicle.Bill
{   
    public partial class DPurchaseOrder
    {
        #region 车辆待登记查询
        /// <summary>
        /// 车辆待登记查询
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryDFDLCConfrimData(IDictionary<string, string> dicParam)
        {
            // Every fragment is appended to this one parser in order, and nothing runs until the
            // Query call, so any new filter must be added before it. The fixed date filters treat
            // PUR_DATE_END as covering its whole day: the SQL adds 1 to the parsed end value, so
            // an end at midnight keeps orders up to the next midnight.
            SqlQueryParser sqlParser = new SqlQueryParser();
            // Joins each detail row A to its header B, to the enabled config/colour/interior row
            // VP, and by VIN to the dealer car store M, keeping only rows whose MAKE_CASH_TYPE_ID
            // is '3'. TOTAL_PRICE is NVL(price, 0) times PUR_QTY, so a price of 100000 with
            // quantity 2 gives 200000, and a null price gives 0. PRE_DEDUCT_CASH_TYPE falls back
            // to '1' whether the snapshot row is missing or its column is null.
            // DLR_FINANCEM_SWITCH stays null when no enabled switch row exists, because its NVL
            // sits inside the subquery.
            sqlParser.Sql(@"SELECT VP.CAR_BRAND_CN, /*品牌名称*/
                         VP.CAR_BRAND_CODE, /*品牌编码*/
                         VP.CAR_SERIES_CNCODE, /*车系*/
                         VP.BASE_SERIES_CNCODE, /*基准车系*/
                         VP.SMALL_CAR_TYPE_CODE, /*车型*/
                         VP.CAR_CONFIG_CODE, /*18位码*/
                         A.VIN,
                         VP.CAR_COLOR_NAMECODE CAR_COLOR, /* 车身颜色名称&编码*/
                         --VP.COLORPRICE, /* 车身颜色价*/
                         A.CAR_COLOR_PRICE COLORPRICE, /*车身颜色价*/
                         VP.CAR_INCOLOR_NAMECODE CAR_INCOLOR, /*内饰色名称&编码*/
         
                         --VP.INCOLORPRICE, /* 内饰价*/
                         A.CAR_INCOLOR_PRICE INCOLORPRICE, /*内饰颜色价*/
                         A.ASSIGN_DATE, /*分配时间*/
                         A.LAST_TRUN_IN_STOCK_TIME, /*转库入库时间*/
                         M.DLR_CHECK_DATE, /*专营店选择时间*/
                         --VP.DLRPURPRICE TOTAL_PRICE, /* 总价*/
                         NVL(A.CAR_PRODUCT_PRICE, 0) * A.PUR_QTY TOTAL_PRICE, /* 总价*/
                         B.PUR_DATE, /*下单日期*/
                         (SELECT PT.PURCASH_TYPE_NAME
                            FROM T_VE_DB_PURCASH_TYPE PT
                           WHERE PT.PURCASH_TYPE_ID = B.CASH_TYPE_ID) PURCASH_TYPE_NAME, /*资金类型*/
                         B.PUR_ORDER_CODE, /*采购单编号*/
                         (SELECT SH.CAR_HOUSE_NAME
                            FROM T_VE_DB_CAR_STOCK_HOUSE SH
                           WHERE SH.CAR_STOCK_HOUSE_ID = M.CAR_STOCK_HOUSE_ID AND SH.IS_ENABLE='1') CAR_HOUSE_NAME, /*当前所属仓库*/       
                         (SELECT OT.ORDER_TYPE_NAME
                            FROM T_VE_DB_ORDER_TYPE OT
                           WHERE OT.ORDER_TYPE_ID = B.PURCHASE_ORDER_TYPE_ID) ORDER_TYPE_NAME, /*采购单类型*/
                         NVL(M.DFDLC_FLAG, 0) DFDLC_FLAG /* 车辆是否已经选择*/,
                         DECODE(NVL(M.DFDLC_FLAG, 0), '1', '是', '否') DFDLC_FLAG_NAME,
                         F_DB_GETLOOKVALUE('VE0046', A.ASSIGN_TYPE, '') CAR_ASSIGN_TYPE_NAME, /*车辆分配类型名*/
                         M.OFFLINE_PER_DATE /* 受入预定日期*/,
                         A.PV_INSTORE_DATE, /*PV入库日期*/
                         A.UPDATE_CONTROL_ID, /*明细并发控制字段*/
                         A.PUR_STATUS, /*子采购单状态编码*/
                         F_DB_GETLOOKVALUE('VE0074', A.PUR_STATUS, '') PUR_STATUS_NAME, /*子采购单状态名称*/
                         A.DLR_ID, /*专营店ID*/
                         M.CAR_ID, /*车籍ID*/
                         (SELECT V.DLR_SHORT_NAME
                            FROM V_CYVATRA_DLR_ORG_VE V
                           WHERE A.DLR_ID = V.DLR_ID) DLR_HOST_NAME, /*专营店名称*/
                         A.PUR_ORDER_D_ID /*子采购单ID*/
                        ,(SELECT CSH.CAR_HOUSE_NAME
          FROM T_VE_DB_BASEMENT_SET BS ,T_VE_DB_CAR_STOCK_HOUSE  CSH
         WHERE BS.IS_ENABLE = '1' AND BS.UNSTORE_CODE=CSH.ANSWER_CODE AND CSH.IS_ENABLE='1' AND ROWNUM<=1
           AND BS.CHOUSE_CODE IN
               (SELECT AH.ANSWER_CODE
                  FROM T_VE_DB_CAR_STOCK_HOUSE AH                       
                 WHERE AH.DLR_ID = A.DLR_ID
                   AND AH.IS_DEFAULT_ADDR = '1')
           AND BS.START_STORE =
               DECODE(BS.START_STORE, '*', '*', A.SEND_SH_ID)
           AND ROWNUM <= 1) AS UNSTORE_CODE,
           A.RECEIVE_SH_ID,
           (SELECT AH.CAR_HOUSE_NAME
                  FROM T_VE_DB_CAR_STOCK_HOUSE AH WHERE AH.ANSWER_CODE=A.RECEIVE_SH_ID  ) RECEIVE_SH_NAME,
         NVL((SELECT NVL(PRE_DEDUCT_CASH_TYPE,'1') FROM T_VE_BU_DLR_USABLE_AMOUNT_SNAP AP WHERE AP.PUR_ORDER_D_ID=A.PUR_ORDER_D_ID ),'1') AS PRE_DEDUCT_CASH_TYPE,
         (SELECT NVL(SW.SEC_ADDR_SWITCH, '0')
                              FROM T_VE_DB_DLR_CASH_SWITCH SW
                             WHERE SW.IS_ENABLE = '1'
                               AND SW.DLR_ID = A.DLR_ID
                               AND SW.CAR_BRAND_CODE = A.CAR_BRAND_CODE
                               AND ROWNUM <= 1) DLR_FINANCEM_SWITCH
                    FROM T_VE_BU_PUR_ORDER_D A,
                         T_VE_BU_PUR_ORDER   B,
                         --V_VE_PRODUCE        VP,
                         V_VE_BASE_CARTYPECONFIGCOLOR VP,
                         T_MDM_DLR_CAR_STORE M
                   WHERE 1 = 1
                     AND A.PUR_ORDER_ID = B.PUR_ORDER_ID
                     AND A.CAR_CONFIG_ID = VP.CAR_CONFIG_ID
                     AND A.CAR_COLOR_ID = VP.CAR_COLOR_ID
                     AND A.CAR_INCOLOR_ID = VP.CAR_INCOLOR_ID
                     --AND A.DLR_ID = VP.DLR_ID
                     AND VP.IS_ENABLE = '1'
                     AND VP.COLOR_IS_ENABLE = '1'
                     AND VP.INCOLOR_IS_ENABLE = '1'
                     AND A.VIN = M.VIN
                     AND A.MAKE_CASH_TYPE_ID = '3' ");
            //参数：采购单编号
            sqlParser.Like("PUR_ORDER_CODE", @"   AND B.PUR_ORDER_CODE LIKE @PUR_ORDER_CODE");
            //参数：品牌编码
            sqlParser.Sql("CAR_BRAND_CODE", "   AND VP.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            //参数：采购单类型
            if (dicParam.ContainsKey("PURCHASE_ORDER_TYPE_ID") && !string.IsNullOrEmpty(dicParam["PURCHASE_ORDER_TYPE_ID"]))
            {
                // PURCHASE_ORDER_TYPE_ID may hold several IDs separated by commas; for example
                // "11, 12" becomes '11','12' inside the IN list. The value is spliced in as text
                // rather than bound, so it depends entirely on QuoteInList for its quoting.
                sqlParser.Sql(@"   AND B.PURCHASE_ORDER_TYPE_ID IN (" + QuoteInList(dicParam["PURCHASE_ORDER_TYPE_ID"]) + ")");
            }
            //参数：DFDLC_FLAG
            if (dicParam.ContainsKey("DFDLC_FLAG") && !string.IsNullOrEmpty(dicParam["DFDLC_FLAG"]) && dicParam["DFDLC_FLAG"].ToString() == "0")
            {
                // A DFDLC_FLAG of "0" keeps only cars not yet selected (a null flag counts as 0)
                // whose detail status is still '600'.
                sqlParser.Sql(@"  AND nvl(M.DFDLC_FLAG,0) = '0' AND A.PUR_STATUS='600'");
            }
            else if (dicParam.ContainsKey("DFDLC_FLAG") && !string.IsNullOrEmpty(dicParam["DFDLC_FLAG"]) && dicParam["DFDLC_FLAG"].ToString() == "1")
            {
                // A DFDLC_FLAG of "1" keeps selected cars whose detail status is any of the five
                // listed codes.
                sqlParser.Sql(@"  AND nvl(M.DFDLC_FLAG,0) = '1' AND A.PUR_STATUS IN ('600','700','800','910','990')");
            }
            else
            {
                // An absent or empty flag, or any other value such as "2", gets both cases joined
                // by OR, so the default list is the union of the two branches above rather than an
                // unfiltered set.
                sqlParser.Sql(@"  AND ((nvl(M.DFDLC_FLAG,0) = '1' AND A.PUR_STATUS IN ('600','700','800','910','990')) OR (nvl(M.DFDLC_FLAG,0) = '0' AND A.PUR_STATUS='600'))");  
            }
            //参数：ISUNSTORE
            if (dicParam.ContainsKey("IS_UNSTORE") && !string.IsNullOrEmpty(dicParam["IS_UNSTORE"]) && dicParam["IS_UNSTORE"].ToString() == "1")
            {
                // An IS_UNSTORE of "1" keeps cars whose current stock house is one of the unstore
                // houses configured for the dealer's default-address house. A BS.START_STORE of
                // '*' matches any sending house; any other value must equal A.SEND_SH_ID. The same
                // rule drives the UNSTORE_CODE column, which shows only the first matching name.
                sqlParser.Sql(@"  AND M.CAR_STOCK_HOUSE_ID IN (SELECT CSH.CAR_STOCK_HOUSE_ID
                   FROM T_VE_DB_BASEMENT_SET BS, T_VE_DB_CAR_STOCK_HOUSE CSH
                   WHERE BS.IS_ENABLE = '1'
                     AND BS.UNSTORE_CODE = CSH.ANSWER_CODE
                     AND CSH.IS_ENABLE = '1'
                     AND BS.CHOUSE_CODE IN
                         (SELECT AH.ANSWER_CODE
                            FROM T_VE_DB_CAR_STOCK_HOUSE AH
                           WHERE AH.DLR_ID = A.DLR_ID
                             AND AH.IS_DEFAULT_ADDR = '1')
                     AND BS.START_STORE =
                         DECODE(BS.START_STORE, '*', '*', A.SEND_SH_ID) ) ");
            }
            else if (dicParam.ContainsKey("IS_UNSTORE") && !string.IsNullOrEmpty(dicParam["IS_UNSTORE"]) && dicParam["IS_UNSTORE"].ToString() == "0")
            {
                // An IS_UNSTORE of "0" negates the same subquery, and any other value adds no
                // store filter. A car whose M.CAR_STOCK_HOUSE_ID is null satisfies neither IN nor
                // NOT IN, so it drops out whenever either branch applies.
                sqlParser.Sql(@"  AND M.CAR_STOCK_HOUSE_ID NOT IN (SELECT CSH.CAR_STOCK_HOUSE_ID
                   FROM T_VE_DB_BASEMENT_SET BS, T_VE_DB_CAR_STOCK_HOUSE CSH
                   WHERE BS.IS_ENABLE = '1'
                     AND BS.UNSTORE_CODE = CSH.ANSWER_CODE
                     AND CSH.IS_ENABLE = '1'
                     AND BS.CHOUSE_CODE IN
                         (SELECT AH.ANSWER_CODE
                            FROM T_VE_DB_CAR_STOCK_HOUSE AH
                           WHERE AH.DLR_ID = A.DLR_ID
                             AND AH.IS_DEFAULT_ADDR = '1')
                     AND BS.START_STORE =
                         DECODE(BS.START_STORE, '*', '*', A.SEND_SH_ID) ) ");

            }
           
            //参数：采购开始日期
            sqlParser.Sql("PUR_DATE_START", "   AND B.PUR_DATE >= TO_DATE(@PUR_DATE_START, 'YYYY-MM-DD HH24:MI:SS')");
            //参数：采购结束日期
            sqlParser.Sql("PUR_DATE_END", "   AND B.PUR_DATE < TO_DATE(@PUR_DATE_END, 'YYYY-MM-DD HH24:MI:SS') + 1");
            //子采购单状态PUR_STATUS
            if (dicParam.ContainsKey("PUR_STATUS") && !string.IsNullOrEmpty(dicParam["PUR_STATUS"]))
            {
                // PUR_STATUS is a comma list handled like PURCHASE_ORDER_TYPE_ID. It applies
                // together with the status rule chosen by DFDLC_FLAG, so with a flag of "0" a
                // PUR_STATUS of "700" returns nothing.
                sqlParser.Sql(@"   AND A.PUR_STATUS IN (" + QuoteInList(dicParam["PUR_STATUS"]) + ")");
            }
            //参数：车架号VIN
            if (dicParam.ContainsKey("VIN") && !string.IsNullOrEmpty(dicParam["VIN"]))
            {
                // The whole VIN condition is built by StringHelper.SplitJointWhereStr from the
                // column name, the raw input and 17, and is appended as returned rather than
                // through a placeholder.
                sqlParser.Sql(StringHelper.SplitJointWhereStr("A.VIN", dicParam["VIN"], 17));
            }
            //参数：产地专营店
            sqlParser.Sql("DLR_ID", "   AND A.DLR_ID = @DLR_ID");
            //根据参数执行查询
            DataTable dt = sqlParser.Query(dicParam);
            // The table is returned inside a dictionary under DT_RESULT.
            IDictionary<string, object> result = new Dictionary<string, object>();
            // FLAG is "1" whenever this point is reached; if Query throws, the method returns no
            // dictionary at all.
            result.Add("FLAG", "1");
            result.Add("DT_RESULT", dt);
            return result;
        }
        #endregion 车辆待登记查询

        #region 采购单导入查询
        /// <summary>
        /// 采购单导入查询
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryPurOrderIn(IDictionary<string, string> dicParam)
        {
            // Follows the same build-then-run pattern as above, but returns whatever the parser's
            // QueryPage produces from dicParam instead of a hand-built dictionary.
            SqlQueryParser sqlParser = new SqlQueryParser();
            // Outer-joins each enabled import row A by VIN to detail rows PD, with status 'Z' rows
            // removed before the join, and from there to header PM, using Oracle (+) syntax. An
            // import row with no matching detail still appears, with its PD and PM columns null. A
            // VIN shared by several non-'Z' details yields one row per detail. PUR_STATUS_DNAME
            // and PURCASH_TYPE_NAME_F are filled only when IN_STATUS is '1' and BUILD_STATUS is
            // '4', and are blank otherwise.
            sqlParser.Sql(@"SELECT A.PUR_ORDER_IN_ID, /*采购单导入ID */
                               A.PUR_ORDER_CODE, /*采购单编号 专营店编码(5位)+单据编码(BU)+时间戳(YYYYMMDD)+5位流水号(00001)*/
                               A.ORDER_TYPE_ID, /*采购单类型ID*/
                               (SELECT OT.ORDER_TYPE_NAME
                                  FROM T_VE_DB_ORDER_TYPE OT
                                 WHERE OT.ORDER_TYPE_ID = A.ORDER_TYPE_ID) ORDER_TYPE_NAME, /*采购单类型名*/
                               A.DLR_CODE, /*专营店编码*/
                               A.DLR_SHORT_NAME, /*专营店简称*/
                               A.PURCASH_TYPE_NAME, /*采购资金类型名称*/
                               A.VIN, /*VIN码*/
                               ''  AREA_NAME,/*地区标识*/
                               A.IN_STATUS, /*导入状态 导入状态  VE0168*/
                               F_DB_GETLOOKVALUE('VE0168', A.IN_STATUS, '') IN_STATUS_NAME, /*导入状态名*/
                               A.BUILD_STATUS, /*生成状态 生成状态  VE0169*/
                               F_DB_GETLOOKVALUE('VE0169', A.BUILD_STATUS, '') BUILD_STATUS_NAME, /*生成状态名*/
                               A.REMARK, /*备注*/
                               A.CAR_BRAND_CODE, /*车辆品牌编码*/
                               (SELECT CB.CAR_BRAND_CN
                                  FROM T_MDM_CAR_BRAND CB
                                 WHERE CB.CAR_BRAND_CODE = A.CAR_BRAND_CODE) CAR_BRAND_CN, /*品牌*/
                               A.IS_ENABLE, /*是否可用*/
                               DECODE(A.IS_ENABLE, '1', '启用', '停用') IS_ENABLE_NAME, /*是否可用*/
                                CASE
                                        WHEN A.IN_STATUS = '1' AND A.BUILD_STATUS = '4' THEN
                                        F_DB_GETLOOKVALUE('VE0074', PD.PUR_STATUS, '')
                                        ELSE
                                        ''
                                    END PUR_STATUS_DNAME, /*明细采购单状态名*/
                               A.UPDATE_CONTROL_ID, /*并发控制字段*/
                               TO_CHAR(A.CREATED_DATE, 'yyyy-mm-dd hh24:MI:ss') CREATED_DATE, /*创建时间*/
                               TO_CHAR(A.LAST_UPDATED_DATE, 'yyyy-mm-dd hh24:MI:ss') LAST_UPDATED_DATE, /*更新时间*/
                                                   CASE
                             WHEN A.IN_STATUS = '1' AND A.BUILD_STATUS = '4' THEN
                              (SELECT PT.PURCASH_TYPE_NAME
                                 FROM T_VE_DB_PURCASH_TYPE PT
                                WHERE PT.PURCASH_TYPE_ID = PM.CASH_TYPE_ID)
                             ELSE
                              ''
                           END PURCASH_TYPE_NAME_F
                          FROM T_VE_BU_PUR_ORDER_IN A, /*采购单导入信息*/
                               (SELECT * FROM T_VE_BU_PUR_ORDER_D WHERE PUR_STATUS  NOT IN ('Z'))  PD,
                               T_VE_BU_PUR_ORDER    PM
                         WHERE A.IS_ENABLE = '1'
                           AND A.VIN = PD.VIN(+)
                           AND PD.PUR_ORDER_ID = PM.PUR_ORDER_ID(+)
                        ");
            //参数：品牌
            sqlParser.Sql("CAR_BRAND_CODE", "   AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            //参数：导入状态
            sqlParser.Sql("IN_STATUS", "   AND A.IN_STATUS = @IN_STATUS");
            //参数：生成状态
            sqlParser.Sql("BUILD_STATUS", "   AND A.BUILD_STATUS = @BUILD_STATUS");
            //参数：用户ID
            sqlParser.Sql("USER_ID", "   AND A.CREATOR = @USER_ID");
            //参数：VIN
            sqlParser.Like("VIN", "   AND A.VIN LIKE @VIN");
            //参数：导入ID
            sqlParser.Sql("PUR_ORDER_IN_ID", "   AND A.PUR_ORDER_IN_ID = @PUR_ORDER_IN_ID");
            //参数：车型ID
            sqlParser.Sql("CAR_CONFIG_ID", "   AND A.CAR_CONFIG_ID = @CAR_CONFIG_ID");
            //参数：开始时间
            sqlParser.Sql("BEGIN_DATE", "   AND A.CREATED_DATE >= TO_DATE(@BEGIN_DATE, 'YYYY-MM-DD HH24:MI:SS')");
            //参数：结束时间
            sqlParser.Sql("END_DATE", "   AND A.CREATED_DATE <= TO_DATE(@END_DATE, 'YYYY-MM-DD HH24:MI:SS')");
            //参数: 并发控制字段
            sqlParser.Sql("UPDATE_CONTROL_ID", "   AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID");
            //参数：车型ID列表
            if (dicParam.ContainsKey("CAR_CONFIG_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID_LIST"]))
            {
                // StringHelper.GetQueryConditionUseOr, called with 600, turns CAR_CONFIG_ID_LIST
                // into a condition on A.CAR_CONFIG_ID. The condition is appended as returned,
                // alongside the single CAR_CONFIG_ID filter above, so both can apply at once.
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID_LIST"], "A.CAR_CONFIG_ID", 600));
            }
            //参数：品牌
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
            {
                // Unlike in the export, this list also keeps import rows with no brand code: "A,B"
                // yields A.CAR_BRAND_CODE IN ('A','B') or A.CAR_BRAND_CODE IS NULL. The outer
                // parentheses keep the OR from spreading into the rest of the WHERE clause.
                sqlParser.Sql(@"   AND( A.CAR_BRAND_CODE IN (" + QuoteInList(dicParam["CAR_BRAND_CODE_LIST"].ToString()) + ") or A.CAR_BRAND_CODE IS NULL)");//品牌
            }
            // ORDER BY must be the last fragment, since a filter appended after it would land
            // behind the ordering clause and break the SQL. The most recently updated rows come
            // first.
            sqlParser.Sql(@" ORDER BY A.LAST_UPDATED_DATE DESC
                        ");
            // Paging is left to QueryPage, which receives the same dicParam that fills the
            // placeholders.
            return sqlParser.QueryPage(dicParam);
        }
        #endregion 采购单导入查询


        #region 采购单导入查询Export
        /// <summary>
        /// 采购单导入查询Export
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryPurOrderInExport(IDictionary<string, string> dicParam)
        {
            // Returns the rows of the import list as one unpaged DataTable, using display headers
            // as column aliases.
            SqlQueryParser sqlParser = new SqlQueryParser();
            // The joins are the same as in QueryPurOrderIn, but each column carries a Chinese
            // header alias. Aliases containing parentheses are double-quoted, written as doubled
            // quotes in the verbatim string, so Oracle accepts them. Here the CAR_CONFIG_ID filter
            // tests PD rather than A, so an import row without a matching detail is dropped
            // whenever a config filter is given. There is no UPDATE_CONTROL_ID filter.
            sqlParser.Sql(@"SELECT (SELECT CB.CAR_BRAND_CN
                                  FROM T_MDM_CAR_BRAND CB
                                 WHERE CB.CAR_BRAND_CODE = A.CAR_BRAND_CODE) 品牌, /*品牌*/
                               A.DLR_SHORT_NAME 专营店, /*专营店简称*/
                               A.DLR_CODE 专营店ANSWER编码, /*专营店编码*/
                               A.PUR_ORDER_CODE 采购单号, /*采购单编号 专营店编码(5位)+单据编码(BU)+时间戳(YYYYMMDD)+5位流水号(00001)*/
                               CASE
                                 WHEN A.IN_STATUS = '1' AND A.BUILD_STATUS = '4' THEN
                                  F_DB_GETLOOKVALUE('VE0074', PD.PUR_STATUS, '')
                                 ELSE
                                  ''
                               END 采购单状态, /*明细采购单状态名*/
                               A.PURCASH_TYPE_NAME ""资金类型(导入)"", /*采购资金类型名称*/
                               CASE
                                 WHEN A.IN_STATUS = '1' AND A.BUILD_STATUS = '4' THEN
                                  (SELECT PT.PURCASH_TYPE_NAME
                                     FROM T_VE_DB_PURCASH_TYPE PT
                                    WHERE PT.PURCASH_TYPE_ID = PM.CASH_TYPE_ID)
                                 ELSE
                                  ''
                               END ""资金类型(生成)"",
                               A.VIN VIN码, /*VIN码*/
                               '' 地区标识, /*地区标识*/
                               F_DB_GETLOOKVALUE('VE0168', A.IN_STATUS, '') 导入结果类型, /*导入状态名*/
                               F_DB_GETLOOKVALUE('VE0169', A.BUILD_STATUS, '') 生成结果类型, /*生成状态名*/
                               TO_CHAR(A.CREATED_DATE, 'yyyy-mm-dd hh24:MI:ss') 导入时间, /*创建时间*/
                               TO_CHAR(A.LAST_UPDATED_DATE, 'yyyy-mm-dd hh24:MI:ss') 更新时间, /*更新时间*/
                               A.REMARK ""备注(失败原因)"" /*备注*/
                          FROM T_VE_BU_PUR_ORDER_IN A, /*采购单导入信息*/
                               (SELECT * FROM T_VE_BU_PUR_ORDER_D WHERE PUR_STATUS  NOT IN ('Z'))  PD,
                               T_VE_BU_PUR_ORDER    PM
                         WHERE A.IS_ENABLE = '1'
                           AND A.VIN = PD.VIN(+)
                           AND PD.PUR_ORDER_ID = PM.PUR_ORDER_ID(+)
                        ");
            //参数：品牌
            sqlParser.Sql("CAR_BRAND_CODE", "   AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            //参数：导入状态
            sqlParser.Sql("IN_STATUS", "   AND A.IN_STATUS = @IN_STATUS");
            //参数：生成状态
            sqlParser.Sql("BUILD_STATUS", "   AND A.BUILD_STATUS = @BUILD_STATUS");
            //参数：用户ID
            sqlParser.Sql("USER_ID", "   AND A.CREATOR = @USER_ID");
            //参数：VIN
            sqlParser.Like("VIN", "   AND A.VIN LIKE @VIN");
            //参数：导入ID
            sqlParser.Sql("PUR_ORDER_IN_ID", "   AND A.PUR_ORDER_IN_ID = @PUR_ORDER_IN_ID");
            //参数：车型ID
            sqlParser.Sql("CAR_CONFIG_ID", "   AND PD.CAR_CONFIG_ID = @CAR_CONFIG_ID");
            //参数：开始时间
            sqlParser.Sql("BEGIN_DATE", "   AND A.CREATED_DATE >= TO_DATE(@BEGIN_DATE, 'YYYY-MM-DD HH24:MI:SS')");
            //参数：结束时间
            sqlParser.Sql("END_DATE", "   AND A.CREATED_DATE <= TO_DATE(@END_DATE, 'YYYY-MM-DD HH24:MI:SS')");
            //参数：车型ID列表
            if (dicParam.ContainsKey("CAR_CONFIG_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID_LIST"]))
            {
                // Uses the same list helper as the paged query, but tests PD.CAR_CONFIG_ID, so
                // import rows without a matching detail fall out when the list is given.
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID_LIST"], "PD.CAR_CONFIG_ID", 600));
            }
            //参数：车辆品牌列表
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
            {
                // Here the brand list keeps only the listed brands; unlike in QueryPurOrderIn,
                // rows with a null brand code are excluded.
                sqlParser.Sql(@"   AND A.CAR_BRAND_CODE IN (" + QuoteInList(dicParam["CAR_BRAND_CODE_LIST"].ToString()) + ") /*车型ID*/");
            }
            sqlParser.Sql(@" ORDER BY A.LAST_UPDATED_DATE DESC
                        ");
            // Query returns every matching row at once, with no paging.
            return sqlParser.Query(dicParam);
        }
        #endregion 采购单导入查询Export


        #region 直营店采购单导入查询
        /// <summary>
        /// 直营店采购单导入查询
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryOnLinePurOrderIn(IDictionary<string, string> dicParam)
        {
            // Builds a paged import list in the same shape as QueryPurOrderIn, but uses ANSI LEFT
            // JOINs and has no USER_ID or UPDATE_CONTROL_ID filter.
            SqlQueryParser sqlParser = new SqlQueryParser();
            // BB pairs each detail with its header through a LEFT JOIN. The 'Z' exclusion sits in
            // the ON clause, so an import row whose only details are 'Z' still appears, with its
            // BB columns null. The status and fund-type names come from BB and, as in the other
            // queries, are filled only when IN_STATUS is '1' and BUILD_STATUS is '4'.
            sqlParser.Sql(@"SELECT A.PUR_ORDER_IN_ID, /*采购单导入ID */
                               A.PUR_ORDER_CODE, /*采购单编号 专营店编码(5位)+单据编码(BU)+时间戳(YYYYMMDD)+5位流水号(00001)*/
                               A.ORDER_TYPE_ID, /*采购单类型ID*/
                               (SELECT OT.ORDER_TYPE_NAME
                                  FROM T_VE_DB_ORDER_TYPE OT
                                 WHERE OT.ORDER_TYPE_ID = A.ORDER_TYPE_ID) ORDER_TYPE_NAME, /*采购单类型名*/
                               A.DLR_CODE, /*专营店编码*/
                               A.DLR_SHORT_NAME, /*专营店简称*/
                               A.PURCASH_TYPE_NAME, /*采购资金类型名称*/
                               A.VIN, /*VIN码*/
                               '' AREA_NAME, /*地区标识*/
                               A.IN_STATUS, /*导入状态 导入状态  VE0168*/
                               F_DB_GETLOOKVALUE('VE0168', A.IN_STATUS, '') IN_STATUS_NAME, /*导入状态名*/
                               A.BUILD_STATUS, /*生成状态 生成状态  VE0169*/
                               F_DB_GETLOOKVALUE('VE0169', A.BUILD_STATUS, '') BUILD_STATUS_NAME, /*生成状态名*/
                               A.REMARK, /*备注*/
                               A.CAR_BRAND_CODE, /*车辆品牌编码*/
                               (SELECT CB.CAR_BRAND_CN
                                  FROM T_MDM_CAR_BRAND CB
                                 WHERE CB.CAR_BRAND_CODE = A.CAR_BRAND_CODE) CAR_BRAND_CN, /*品牌*/
                               A.IS_ENABLE, /*是否可用*/
                               DECODE(A.IS_ENABLE, '1', '启用', '停用') IS_ENABLE_NAME, /*是否可用*/
                               CASE
                                 WHEN A.IN_STATUS = '1' AND A.BUILD_STATUS = '4' THEN
                                  F_DB_GETLOOKVALUE('VE0074', BB.PUR_STATUS, '')
                                 ELSE
                                  ''
                               END PUR_STATUS_DNAME, /*明细采购单状态名*/
                               A.UPDATE_CONTROL_ID, /*并发控制字段*/
                               TO_CHAR(A.CREATED_DATE, 'yyyy-mm-dd hh24:MI:ss') CREATED_DATE, /*创建时间*/
                               TO_CHAR(A.LAST_UPDATED_DATE, 'yyyy-mm-dd hh24:MI:ss') LAST_UPDATED_DATE, /*更新时间*/
                               CASE
                                 WHEN A.IN_STATUS = '1' AND A.BUILD_STATUS = '4' THEN
                                  (SELECT PT.PURCASH_TYPE_NAME
                                     FROM T_VE_DB_PURCASH_TYPE PT
                                    WHERE PT.PURCASH_TYPE_ID = BB.CASH_TYPE_ID)
                                 ELSE
                                  ''
                               END PURCASH_TYPE_NAME_F
                          FROM T_VE_BU_PUR_ORDER_IN A /*采购单导入信息*/
                          LEFT JOIN (SELECT PD.PUR_STATUS, PD.VIN, PM.CASH_TYPE_ID,PD.CAR_CONFIG_ID
                                       FROM T_VE_BU_PUR_ORDER_D PD
                                       LEFT JOIN T_VE_BU_PUR_ORDER PM ON PD.PUR_ORDER_ID =
                                                                         PM.PUR_ORDER_ID) BB ON A.VIN =
                                                                                                BB.VIN
                                                                                            AND BB.PUR_STATUS  NOT IN ('Z')
                         WHERE A.IS_ENABLE = '1'");
            //参数：品牌
            sqlParser.Sql("CAR_BRAND_CODE", "   AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            //参数：导入状态
            sqlParser.Sql("IN_STATUS", "   AND A.IN_STATUS = @IN_STATUS");
            //参数：生成状态
            sqlParser.Sql("BUILD_STATUS", "   AND A.BUILD_STATUS = @BUILD_STATUS");
            //参数：VIN
            sqlParser.Like("VIN", "   AND A.VIN LIKE @VIN");
            //参数：导入ID
            sqlParser.Sql("PUR_ORDER_IN_ID", "   AND A.PUR_ORDER_IN_ID = @PUR_ORDER_IN_ID");
            //参数：车型ID
            sqlParser.Sql("CAR_CONFIG_ID", "   AND BB.CAR_CONFIG_ID = @CAR_CONFIG_ID");
            //参数：开始时间
            sqlParser.Sql("BEGIN_DATE", "   AND A.CREATED_DATE >= TO_DATE(@BEGIN_DATE, 'YYYY-MM-DD HH24:MI:SS')");
            //参数：结束时间
            sqlParser.Sql("END_DATE", "   AND A.CREATED_DATE <= TO_DATE(@END_DATE, 'YYYY-MM-DD HH24:MI:SS')");
            //参数：车型ID列表
            if (dicParam.ContainsKey("CAR_CONFIG_ID_LIST") && !string.IsNullOrEmpty(dicParam["CAR_CONFIG_ID_LIST"]))
            {
                // The config list tests BB.CAR_CONFIG_ID, so, as in the export, import rows
                // without a matching detail fall out when the list is given.
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["CAR_CONFIG_ID_LIST"], "BB.CAR_CONFIG_ID", 600));
            }
            //参数：车辆品牌列表
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
            {
                // Keeps only the listed brands; null brand codes are not kept here.
                sqlParser.Sql(@"   AND A.CAR_BRAND_CODE IN (" + QuoteInList(dicParam["CAR_BRAND_CODE_LIST"].ToString()) + ") /*车型ID*/");
            }
            sqlParser.Sql(@" ORDER BY A.LAST_UPDATED_DATE DESC
                        ");
            // All filters must come before this ORDER BY; QueryPage pages the results using
            // dicParam.
            return sqlParser.QueryPage(dicParam);
        }
        #endregion 直营店采购单导入查询

        /// <summary>
        /// 将逗号分隔的值转换为带引号的IN列表
        /// </summary>
        /// <param name="values"></param>
        /// <returns></returns>
        private static string QuoteInList(string values)
        {
            // Splits on every comma without removing empty entries, so "A,,B" yields a middle item
            // that becomes ''. Callers pass only non-empty strings; a null value would throw here.
            string[] items = values.Split(',');
            for (int i = 0; i < items.Length; i++)
            {
                // Each item is trimmed of spaces, then of surrounding single quotes, then any
                // remaining quote is doubled and the result is wrapped in quotes. So " 'X' "
                // becomes 'X', and X'Y becomes 'X''Y', which keeps each item a single SQL string
                // literal.
                items[i] = "'" + items[i].Trim().Trim('\'').Replace("'", "''") + "'";
            }
            // The items are joined with commas to fit directly inside IN ( ... ); for example "1,
            // 2" returns '1','2'.
            return string.Join(",", items);
        }
    }
}
