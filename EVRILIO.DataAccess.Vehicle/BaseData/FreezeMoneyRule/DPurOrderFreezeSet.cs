/*
 * Reads and maintains freeze-amount settings in T_VE_DB_BASESERIES_FREEZE_BAIL, where each row is
 * keyed by brand, base series, order type, purchase-cash type, stock type, freeze node and freeze
 * way, and holds the amount to freeze. Every public method takes a string dictionary. Writes run
 * inside the caller's DbTransaction, while QueryPurOrderFreezeSetInfo builds its query with a
 * transaction variable it never reads. AddPurOrderFreezeSet calls CheckPurOrderFreezeSet to reject
 * duplicates before inserting. BatchAddPurOrderFreezeSet and InitNewPurcashType fill in many rows
 * in one INSERT…SELECT. QueryCode turns the display names of one input row into the ID keys that
 * AddPurOrderFreezeSet binds.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections.Generic;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.BaseData.FreezeMoneyRule
{
    /// <summary>
    /// 采购单冻结资金设置
    /// </summary>
    public class DPurOrderFreezeSet
    {
        /// <summary>
        /// 采购单冻结资金设置信息
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryPurOrderFreezeSetInfo(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // The parser collects the base SELECT plus filter fragments, and the dictionary is
            // later passed to Query or QueryPage to bind the @ parameters.
            SqlQueryParser sqlParser = new SqlQueryParser();

            // For freeze way '2' the stored amount is shown as a percentage, otherwise as a plain
            // amount: 0.05 with way '2' gives "5.00%", and 1500 with any other way gives
            // "1500.00". The FM format drops leading blanks and always keeps two decimals. Only
            // enabled base series and order types join in, so rows pointing at disabled ones are
            // not listed.
            sqlParser.Sql(@"SELECT '0' AS IS_SELECTED,
                       A.BASESERIES_FREEZE_BAIL_ID, /*基准车系冻结金额设置ID*/
                       A.PURCASH_TYPE_ID, /*采购资金类型ID*/
                       A.BASE_SERIES_ID, /*基准车系ID*/
                       DECODE(A.FREEZE_WAY,
                              '2',
                              (TO_CHAR((A.FREEZE_BAIL * 100),'FM9999999990.00') || '%'),
                              TO_CHAR(A.FREEZE_BAIL,'FM9999999990.00')) as FREEZE_BAIL, /*冻结金额*/
                       A.CAR_BRAND_CODE, /*品牌编码*/
                       A.IS_ENABLE, /*是否可用*/
                       DECODE(A.IS_ENABLE, '1', '启用', '停用') IS_ENABLE_NAME, /*是否可用*/
                       A.UPDATE_CONTROL_ID, /*并发控制字段*/
                       A.FREEZE_WAY, /*冻结方式：值列表：VE0188*/
                       A.STOCK_TYPE, /*库存类型：值列表：VE0005*/
                       A.FREEZE_NODE, /*冻结节点：值列表：VE0189*/
                       F_DB_GETLOOKVALUE('VE0188', A.FREEZE_WAY, '') FREEZE_WAY_NAME, /*冻结方式名*/
                       F_DB_GETLOOKVALUE('VE0005', A.STOCK_TYPE, '') STOCK_TYPE_NAME, /*库存类型名*/
                       F_DB_GETLOOKVALUE('VE0189', A.FREEZE_NODE, '') FREEZE_NODE_NAME, /*冻结节点名*/
                       A.ORDER_TYPE_ID, /*采购单类型ID*/
                       BB.CAR_BRAND_CN, /*品牌*/
                       BB.BASE_CAR_SERIES_CNCODE, /*基准车系*/
                       OT.ORDER_TYPE_NAME, /*采购单类型*/
                       PT.PURCASH_TYPE_NAME /*采购资金类型*/
                  FROM T_VE_DB_BASESERIES_FREEZE_BAIL A /*基准车系冻结金额设置*/,
                       V_VE_BASE_BASESERIES           BB,
                       T_VE_DB_ORDER_TYPE             OT,
                       T_VE_DB_PURCASH_TYPE           PT
                 WHERE A.PURCASH_TYPE_ID = PT.PURCASH_TYPE_ID
                   AND A.BASE_SERIES_ID = BB.BASE_SERIES_ID
                   AND A.ORDER_TYPE_ID = OT.ORDER_TYPE_ID
                   AND BB.IS_ENABLE = '1'
                   AND OT.IS_ENABLE = '1' ");
            // Each keyed fragment names the dicParam entry it binds, so each single-value filter
            // is an exact match on one column.
            sqlParser.Sql("PURCASH_TYPE_ID", " AND A.PURCASH_TYPE_ID =@PURCASH_TYPE_ID ", DbDataType.Str);         
            sqlParser.Sql("ORDER_TYPE_ID", " AND A.ORDER_TYPE_ID =@ORDER_TYPE_ID ", DbDataType.Str);
            sqlParser.Sql("BASE_SERIES_ID", " AND A.BASE_SERIES_ID =@BASE_SERIES_ID ", DbDataType.Str);
            sqlParser.Sql("STOCK_TYPE", " AND A.STOCK_TYPE =@STOCK_TYPE ", DbDataType.Str);
            sqlParser.Sql("FREEZE_NODE", " AND A.FREEZE_NODE =@FREEZE_NODE ", DbDataType.Str);

            // IS_ENABLE may hold several codes separated by commas. Quotes are stripped and each
            // comma becomes "','", so "1,2" becomes IN ('1','2').
            if (dicParam.ContainsKey("IS_ENABLE") && !string.IsNullOrEmpty(dicParam["IS_ENABLE"]))
            {
                sqlParser.Sql(" AND A.IS_ENABLE IN ('" + dicParam["IS_ENABLE"].Replace("'", "").Replace(",", "','") + "') ");
            }
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !StringHelper.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
            {
                // The *_LIST keys take comma-separated values that ToQuotedList turns into a
                // quoted IN list. FREEZE_WAY at the end of this chain is handled the same way,
                // although it has no _LIST suffix.
                sqlParser.Sql(" AND A.CAR_BRAND_CODE IN ( " + ToQuotedList(dicParam["CAR_BRAND_CODE_LIST"]) + " ) ");
            }
            if (dicParam.ContainsKey("BASE_SERIES_ID_LIST") && !StringHelper.IsNullOrEmpty(dicParam["BASE_SERIES_ID_LIST"]))
            {
                sqlParser.Sql(" AND A.BASE_SERIES_ID IN ( " + ToQuotedList(dicParam["BASE_SERIES_ID_LIST"]) + " ) ");
            }
            if (dicParam.ContainsKey("ORDER_TYPE_ID_LIST") && !StringHelper.IsNullOrEmpty(dicParam["ORDER_TYPE_ID_LIST"]))
            {
                sqlParser.Sql(" AND A.ORDER_TYPE_ID IN ( " + ToQuotedList(dicParam["ORDER_TYPE_ID_LIST"]) + " ) ");
            }
            if (dicParam.ContainsKey("PURCASH_TYPE_ID_LIST") && !StringHelper.IsNullOrEmpty(dicParam["PURCASH_TYPE_ID_LIST"]))
            {
                sqlParser.Sql(" AND A.PURCASH_TYPE_ID IN ( " + ToQuotedList(dicParam["PURCASH_TYPE_ID_LIST"]) + " ) ");
            }
            if (dicParam.ContainsKey("STOCK_TYPE_LIST") && !StringHelper.IsNullOrEmpty(dicParam["STOCK_TYPE_LIST"]))
            {
                sqlParser.Sql(" AND A.STOCK_TYPE IN ( " + ToQuotedList(dicParam["STOCK_TYPE_LIST"]) + " ) ");
            }
            if (dicParam.ContainsKey("FREEZE_NODE_LIST") && !StringHelper.IsNullOrEmpty(dicParam["FREEZE_NODE_LIST"]))
            {
                sqlParser.Sql(" AND A.FREEZE_NODE IN ( " + ToQuotedList(dicParam["FREEZE_NODE_LIST"]) + " ) ");
            }
            if (dicParam.ContainsKey("FREEZE_WAY") && !StringHelper.IsNullOrEmpty(dicParam["FREEZE_WAY"]))
            {
                sqlParser.Sql(" AND A.FREEZE_WAY IN ( " + ToQuotedList(dicParam["FREEZE_WAY"]) + " ) ");
            }
            // Any non-empty ALLDT value returns every matching row as a DataTable under
            // "DT_RESULT" instead of the paged result.
            if (dicParam.ContainsKey("ALLDT") && !StringHelper.IsNullOrEmpty(dicParam["ALLDT"])) 
            {
                IDictionary<string, object> resultInfo = new Dictionary<string, object>();
                resultInfo["DT_RESULT"] = sqlParser.Query(dicParam, null); 
                return resultInfo;
            }
            // Without ALLDT, the dictionary from QueryPage is returned to the caller unchanged.
            return sqlParser.QueryPage(dicParam, null);
        }

        /// <summary>
        /// 将逗号分隔的值转为带引号的SQL列表
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string ToQuotedList(string value)
        {
            // Splits only on commas, so "A,,B" yields three items, the middle one empty, which
            // becomes ''.
            string[] items = value.Split(',');
            for (int i = 0; i < items.Length; i++)
            {
                // Trims spaces, then strips outer single quotes, then doubles any quote left
                // inside. For example, "A, 'B',C'D" becomes "'A','B','C''D'".
                items[i] = "'" + items[i].Trim().Trim('\'').Replace("'", "''") + "'";
            }
            // The items are rejoined with commas and no spaces, ready to sit inside IN ( … ).
            return string.Join(",", items);
        }

        /// <summary>
        /// 新增采购单冻结资金设置
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        public void AddPurOrderFreezeSet(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // The duplicate check uses brand, series, purchase-cash type, order type, stock type
            // and node, but not freeze way or IS_ENABLE. A row that differs only in way, or one
            // that is disabled, still blocks the insert.
            if (this.CheckPurOrderFreezeSet(dicParam).Rows.Count > 0)
            {
                throw new DataAccessException("该冻结金额数据已存在！可在界面进行修改保存");
            }

            // SYS_GUID() creates the row ID in the database, and USER_ID is bound to both CREATOR
            // and MODIFIER. Columns not listed, such as IS_ENABLE, take whatever the table gives
            // them.
            int rowNum = SqlQueryParser.Update(@" INSERT INTO T_VE_DB_BASESERIES_FREEZE_BAIL A
                                (
                                    A.BASESERIES_FREEZE_BAIL_ID, /*基准车系冻结金额设置ID*/
                                    A.PURCASH_TYPE_ID, /*采购资金类型ID*/
                                    A.ORDER_TYPE_ID,
                                    A.BASE_SERIES_ID, /*基准车系ID*/
                                    A.FREEZE_BAIL, /*冻结金额*/
                                    A.CAR_BRAND_CODE, /*品牌编码*/
                                    A.FREEZE_WAY, /*冻结方式：值列表：VE0188*/
                                    A.STOCK_TYPE, /*库存类型：值列表：VE0005*/
                                    A.FREEZE_NODE, /*冻结节点：值列表：VE0189*/
                                    A.CREATOR,
                                    A.MODIFIER
                                    ) 
                                    VALUES
                                    (
                                    SYS_GUID(), /*基准车系冻结金额设置ID*/
                                    @PURCASH_TYPE_ID, /*采购资金类型ID*/
                                    @ORDER_TYPE_ID,
                                    @BASE_SERIES_ID, /*基准车系ID*/
                                    @FREEZE_BAIL, /*冻结金额*/
                                    @CAR_BRAND_CODE, /*品牌编码*/
                                    @FREEZE_WAY, /*冻结方式：值列表：VE0188*/
                                    @STOCK_TYPE, /*库存类型：值列表：VE0005*/
                                    @FREEZE_NODE, /*冻结节点：值列表：VE0189*/
                                    @USER_ID,
                                    @USER_ID  )",dicParam,tran,"PURCASH_TYPE_ID","ORDER_TYPE_ID","BASE_SERIES_ID","FREEZE_BAIL","CAR_BRAND_CODE","FREEZE_WAY","STOCK_TYPE","FREEZE_NODE","USER_ID");

            // An insert that affects no row is reported as a save failure, so the caller does not
            // treat it as success.
            if (rowNum == 0)
            {
                throw new DataAccessException("保存失败！");
            }
        }


        /// <summary>
        /// 批量新增采购单冻结资金设置
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        public void BatchAddPurOrderFreezeSet(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Builds every enabled combination: each enabled brand with its enabled base series,
            // every order type and purchase-cash type enabled for that brand through the *_BRAND
            // link tables, and every stock type (VE0005), node (VE0189) and way (VE0188) lookup
            // value. Only the VE0005 values are filtered on IS_ENABLE. NOT EXISTS skips
            // combinations that already have an enabled row. With one brand, 2 series, 1 order
            // type, 1 cash type, 3 stock types, 2 nodes and 2 ways, the candidates number
            // 2×1×1×3×2×2 = 24.
            string sql = @"
            INSERT INTO VE.T_VE_DB_BASESERIES_FREEZE_BAIL A
              (A.BASESERIES_FREEZE_BAIL_ID, /*基准车系冻结金额设置ID*/
               A.CAR_BRAND_CODE, /*品牌编码*/
               A.BASE_SERIES_ID, /*基准车系ID*/
               A.ORDER_TYPE_ID,
               A.PURCASH_TYPE_ID, /*采购资金类型ID*/
               A.STOCK_TYPE, /*库存类型：值列表：VE0005*/
               A.FREEZE_NODE, /*冻结节点：值列表：VE0189*/
               A.FREEZE_WAY, /*冻结方式：值列表：VE0188*/
               A.FREEZE_BAIL, /*冻结金额*/
               A.CREATOR,
               A.MODIFIER)
              SELECT SYS_GUID(), T.*, @FREEZE_BAIL, @USER_ID, @USER_ID
                FROM (SELECT A.CAR_BRAND_CODE,
                             B.BASE_SERIES_ID,
                             C.ORDER_TYPE_ID,
                             D.PURCASH_TYPE_ID,
                             E.LOOKUP_VALUE_CODE AS STOCK_TYPE,
                             F.LOOKUP_VALUE_CODE AS FREEZE_NODE,
                             G.LOOKUP_VALUE_CODE AS FREEZE_WAY
                        FROM MDM.T_MDM_CAR_BRAND           A,
                             MDM.T_MDM_VE_BASE_SERIES      B,
                             VE.T_VE_DB_ORDER_TYPE         C,
                             VE.T_VE_DB_ORDER_TYPE_BRAND   CC,
                             VE.T_VE_DB_PURCASH_TYPE       D,
                             VE.T_VE_DB_PURCASH_TYPE_BRAND DD,
                             CYVATRA.T_CYVATRA_LOOKUP_VALUE        E,
                             CYVATRA.T_CYVATRA_LOOKUP_VALUE        F,
                             CYVATRA.T_CYVATRA_LOOKUP_VALUE        G
                       WHERE A.IS_ENABLE = '1'
                         AND B.IS_ENABLE = '1'
                         AND C.IS_ENABLE = '1'
                         AND CC.IS_ENABLE = '1'
                         AND D.IS_ENABLE = '1'
                         AND DD.IS_ENABLE = '1'
                         AND E.IS_ENABLE = '1'
                         AND E.LOOKUP_TYPE_CODE = 'VE0005'
                         AND F.LOOKUP_TYPE_CODE = 'VE0189'
                         AND G.LOOKUP_TYPE_CODE = 'VE0188'
                         AND A.CAR_BRAND_CODE = B.CAR_BRAND_CODE
                         AND A.CAR_BRAND_CODE = CC.CAR_BRAND_CODE
                         AND C.ORDER_TYPE_ID = CC.ORDER_TYPE_ID
                         AND A.CAR_BRAND_CODE = DD.CAR_BRAND_CODE
                         AND D.PURCASH_TYPE_ID = DD.PURCASH_TYPE_ID) T
               WHERE NOT EXISTS (SELECT 0
                        FROM T_VE_DB_BASESERIES_FREEZE_BAIL TT
                       WHERE TT.IS_ENABLE = '1'
                         AND TT.CAR_BRAND_CODE = T.CAR_BRAND_CODE
                         AND TT.BASE_SERIES_ID = T.BASE_SERIES_ID
                         AND TT.ORDER_TYPE_ID = T.ORDER_TYPE_ID
                         AND TT.PURCASH_TYPE_ID = T.PURCASH_TYPE_ID
                         AND TT.STOCK_TYPE = T.STOCK_TYPE
                         AND TT.FREEZE_NODE = T.FREEZE_NODE
                         AND TT.FREEZE_WAY = T.FREEZE_WAY)";
            // The template has no {n} placeholders, so Format returns it as it is. FREEZE_BAIL and
            // USER_ID reach the SQL as @ parameters at the final Update.
            sql = string.Format(sql
                    , dicParam["FREEZE_BAIL"], dicParam["USER_ID"]);
            // The same filter text is appended both to the UPDATE and to the INSERT…SELECT. It
            // refers to columns through alias t, which matches the upper-case T alias in both
            // statements because Oracle identifiers are not case-sensitive.
            string whereStr = "";
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                whereStr += StringHelper.SplitJointWhereStr("t.CAR_BRAND_CODE", dicParam["CAR_BRAND_CODE"]);            
            }
            if (dicParam.ContainsKey("BASE_SERIES_ID") && !string.IsNullOrEmpty(dicParam["BASE_SERIES_ID"]))
            {
                whereStr += StringHelper.SplitJointWhereStr("t.BASE_SERIES_ID", dicParam["BASE_SERIES_ID"]);
            }

            if (dicParam.ContainsKey("ORDER_TYPE_ID") && !string.IsNullOrEmpty(dicParam["ORDER_TYPE_ID"]))
            {
                whereStr += StringHelper.SplitJointWhereStr("t.ORDER_TYPE_ID", dicParam["ORDER_TYPE_ID"]);
            }
            if (dicParam.ContainsKey("PURCASH_TYPE_ID") && !string.IsNullOrEmpty(dicParam["PURCASH_TYPE_ID"]))
            {
                whereStr += StringHelper.SplitJointWhereStr("t.PURCASH_TYPE_ID", dicParam["PURCASH_TYPE_ID"]);
            }
            if (dicParam.ContainsKey("STOCK_TYPE") && !string.IsNullOrEmpty(dicParam["STOCK_TYPE"]))
            {
                whereStr += StringHelper.SplitJointWhereStr("t.STOCK_TYPE", dicParam["STOCK_TYPE"]);
            }
            if (dicParam.ContainsKey("FREEZE_NODE") && !string.IsNullOrEmpty(dicParam["FREEZE_NODE"]))
            {
                whereStr += StringHelper.SplitJointWhereStr("t.FREEZE_NODE", dicParam["FREEZE_NODE"]);
            }
            if (dicParam.ContainsKey("FREEZE_WAY") && !string.IsNullOrEmpty(dicParam["FREEZE_WAY"]))
            {
                whereStr += StringHelper.SplitJointWhereStr("t.FREEZE_WAY", dicParam["FREEZE_WAY"]);
            }
            int rowNum = 0;  
            // Existing rows are disabled only when at least one filter narrows the batch. With no
            // filter, nothing is disabled and only missing combinations are inserted.
            if (whereStr != "") 
            {
                // Setting IS_ENABLE to '2' on the matching rows must happen before the insert.
                // Once those rows are no longer enabled, the NOT EXISTS test stops excluding their
                // combinations, so they are inserted again with the new FREEZE_BAIL.
                string statusUpSql = "UPDATE T_VE_DB_BASESERIES_FREEZE_BAIL T SET T.IS_ENABLE='2',T.MODIFIER=@USER_ID WHERE 1=1 " + whereStr;
                rowNum = SqlQueryParser.Update(statusUpSql, dicParam, tran, "USER_ID");           
            }
            // The insert's count overwrites the count from the disabling UPDATE, so only newly
            // inserted rows decide success.
            rowNum = SqlQueryParser.Update(sql + whereStr, dicParam, tran, "FREEZE_BAIL","USER_ID");       
            // Zero inserted rows means no combination survived the joins, the filters and the NOT
            // EXISTS test.
            if (rowNum == 0)
            {
                throw new DataAccessException("未找到任何匹配数据！");
            }
        }

        /// <summary>
        /// 采购单冻结资金设置--资金类型初始化
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        public void InitNewPurcashType(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Copies each setting row of the old purchase-cash type(s) into new rows for
            // NEW_PURCASH_TYPE_ID, keeping brand, series, order type, stock type, node, way and
            // amount. Source rows are taken whatever their IS_ENABLE, but only when all key
            // columns are non-null. A copy is skipped when the new type already has that
            // combination, or when the new type is not enabled for the row's brand in
            // T_VE_DB_PURCASH_TYPE_BRAND.
            string sql = @"
            INSERT INTO VE.T_VE_DB_BASESERIES_FREEZE_BAIL A
              (A.BASESERIES_FREEZE_BAIL_ID, /*基准车系冻结金额设置ID*/
               A.PURCASH_TYPE_ID, /*采购资金类型ID*/
               A.ORDER_TYPE_ID,
               A.BASE_SERIES_ID, /*基准车系ID*/
               A.FREEZE_BAIL, /*冻结金额*/
               A.CAR_BRAND_CODE, /*品牌编码*/
               A.FREEZE_WAY, /*冻结方式：值列表：VE0188*/
               A.STOCK_TYPE, /*库存类型：值列表：VE0005*/
               A.FREEZE_NODE, /*冻结节点：值列表：VE0189*/
               A.CREATOR,
               A.MODIFIER)
              SELECT SYS_GUID(), /*基准车系冻结金额设置ID*/
                     @NEW_PURCASH_TYPE_ID, /*采购资金类型ID*/
                     B.ORDER_TYPE_ID,
                     B.BASE_SERIES_ID, /*基准车系ID*/
                     B.FREEZE_BAIL, /*冻结金额*/
                     B.CAR_BRAND_CODE, /*品牌编码*/
                     B.FREEZE_WAY, /*冻结方式：值列表：VE0188*/
                     B.STOCK_TYPE, /*库存类型：值列表：VE0005*/
                     B.FREEZE_NODE, /*冻结节点：值列表：VE0189*/
                     @USER_ID,
                     @USER_ID
                FROM VE.T_VE_DB_BASESERIES_FREEZE_BAIL B
               WHERE b.CAR_BRAND_CODE is not null
                 AND B.BASE_SERIES_ID IS NOT NULL
                 AND B.STOCK_TYPE IS NOT NULL
                 AND B.FREEZE_NODE IS NOT NULL
                 AND B.FREEZE_WAY IS NOT NULL
                 AND B.ORDER_TYPE_ID IS NOT NULL
                 AND B.PURCASH_TYPE_ID IN ('{0}')
                 AND NOT EXISTS (SELECT 0
                        FROM T_VE_DB_BASESERIES_FREEZE_BAIL C
                       WHERE C.CAR_BRAND_CODE = B.CAR_BRAND_CODE
                         AND C.BASE_SERIES_ID = B.BASE_SERIES_ID
                         AND C.STOCK_TYPE = B.STOCK_TYPE
                         AND C.FREEZE_NODE = B.FREEZE_NODE
                         AND C.FREEZE_WAY = B.FREEZE_WAY
                         AND C.ORDER_TYPE_ID = B.ORDER_TYPE_ID
                         AND C.PURCASH_TYPE_ID = @NEW_PURCASH_TYPE_ID)
                 AND EXISTS (SELECT 0
                        FROM VE.T_VE_DB_PURCASH_TYPE_BRAND D
                       WHERE D.IS_ENABLE = '1'
                         AND D.CAR_BRAND_CODE = B.CAR_BRAND_CODE
                         AND D.PURCASH_TYPE_ID = @NEW_PURCASH_TYPE_ID)
            ";

            // OLD_PURCASH_TYPE_ID may list several IDs separated by commas. Quotes are removed and
            // commas become "','", so "a,b" fills IN ('{0}') as IN ('a','b').
            sql = string.Format(sql
                    , dicParam["OLD_PURCASH_TYPE_ID"].Replace("'", "").Replace(",", "','"));
            // Only NEW_PURCASH_TYPE_ID and USER_ID are bound as parameters, because the old IDs
            // are already inside the SQL text.
            int rowNum = SqlQueryParser.Update(sql, dicParam, tran, "NEW_PURCASH_TYPE_ID", "USER_ID");        
            // No inserted rows is reported as "already initialized", which also covers the case
            // where the old type has no copyable rows.
            if (rowNum == 0)
            {
                throw new DataAccessException("所选资金类型已初始化！");
            }
        }



        /// <summary>
        /// 修改采购单冻结资金设置
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        public IDictionary<string, object> UpdatePurOrderFreezeSet(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // All four required fields must be present and non-empty before the UPDATE, because
            // each one is written into the row.
            if (!dicParam.ContainsKey("FREEZE_WAY") || StringHelper.IsNullOrEmpty(dicParam["FREEZE_WAY"]))
            {
                throw new DataAccessException("冻结方式不能为空！");
            }
            if (!dicParam.ContainsKey("FREEZE_WAY") || StringHelper.IsNullOrEmpty(dicParam["FREEZE_WAY"]))
            {
                throw new DataAccessException("冻结方式不能为空！");
            }
            if (!dicParam.ContainsKey("IS_ENABLE") || StringHelper.IsNullOrEmpty(dicParam["IS_ENABLE"]))
            {
                throw new DataAccessException("状态不能为空！");
            }
            if (!dicParam.ContainsKey("FREEZE_BAIL") || StringHelper.IsNullOrEmpty(dicParam["FREEZE_BAIL"]))
            {
                throw new DataAccessException("冻结金额不能为空！");
            }
            int rowNum = 0;
            try
            {
                // Updates the single row named by BASESERIES_FREEZE_BAIL_ID and stamps
                // LAST_UPDATED_DATE with the database time. Brand, series and the other key
                // columns are not changed.
                rowNum = SqlQueryParser.Update(@" UPDATE T_VE_DB_BASESERIES_FREEZE_BAIL                                
                                    SET 
                                  FREEZE_WAY=@FREEZE_WAY,
                                  FREEZE_BAIL=@FREEZE_BAIL,
                                  IS_ENABLE=@IS_ENABLE,
                                  MODIFIER=@USER_ID,
                                  LAST_UPDATED_DATE=SYSDATE 
                                  WHERE 
                                    BASESERIES_FREEZE_BAIL_ID=@BASESERIES_FREEZE_BAIL_ID ", dicParam, tran, "BASESERIES_FREEZE_BAIL_ID", "FREEZE_WAY", "USER_ID", "IS_ENABLE","FREEZE_BAIL");
                if (rowNum == 0)
                {
                    throw new DataAccessException("保存失败！");
                }
            }
            catch (Exception)
            {
                // Any failure inside the try, including the "save failed" thrown for zero rows,
                // reaches the caller as this "may have been modified, refresh and retry" message.
                // The original exception is not passed on.
                throw new DataAccessException("该数据可能已经被修改，请刷新后重试！");
            }
            string vupdatecontrol = string.Empty;
            // The method always returns this empty dictionary.
            IDictionary<string, object> retDic = new Dictionary<string, object>();
            IDictionary<string, string> subDic = dicParam.DicConstruct();
            return retDic;
        }

        /// <summary>
        /// 查询采购单冻结资金设置
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable CheckPurOrderFreezeSet(IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlParser = new SqlQueryParser();

            // This is the same projection and joins as the list query, but without TO_CHAR, so a
            // way-'2' amount of 0.05 is shown as "5%" rather than "5.00%". Rows whose base series
            // or order type is disabled are not found, so they do not count as duplicates.
            sqlParser.Sql(@"SELECT '0' AS IS_SELECTED,
                       A.BASESERIES_FREEZE_BAIL_ID, /*基准车系冻结金额设置ID*/
                       A.PURCASH_TYPE_ID, /*采购资金类型ID*/
                       A.BASE_SERIES_ID, /*基准车系ID*/
                       DECODE(A.FREEZE_WAY,
                              '2',
                              ((A.FREEZE_BAIL * 100) || '%'),
                              A.FREEZE_BAIL) as FREEZE_BAIL, /*冻结金额*/
                       A.CAR_BRAND_CODE, /*品牌编码*/
                       A.IS_ENABLE, /*是否可用*/
                       DECODE(A.IS_ENABLE, '1', '启用', '停用') IS_ENABLE_NAME, /*是否可用*/
                       A.UPDATE_CONTROL_ID, /*并发控制字段*/
                       A.FREEZE_WAY, /*冻结方式：值列表：VE0188*/
                       A.STOCK_TYPE, /*库存类型：值列表：VE0005*/
                       A.FREEZE_NODE, /*冻结节点：值列表：VE0189*/
                       F_DB_GETLOOKVALUE('VE0188', A.FREEZE_WAY, '') FREEZE_WAY_NAME, /*冻结方式名*/
                       F_DB_GETLOOKVALUE('VE0005', A.STOCK_TYPE, '') STOCK_TYPE_NAME, /*库存类型名*/
                       F_DB_GETLOOKVALUE('VE0189', A.FREEZE_NODE, '') FREEZE_NODE_NAME, /*冻结节点名*/
                       A.ORDER_TYPE_ID, /*采购单类型ID*/
                       BB.CAR_BRAND_CN, /*品牌*/
                       BB.BASE_CAR_SERIES_CNCODE, /*基准车系*/
                       OT.ORDER_TYPE_NAME, /*采购单类型*/
                       PT.PURCASH_TYPE_NAME /*采购资金类型*/
                  FROM T_VE_DB_BASESERIES_FREEZE_BAIL A /*基准车系冻结金额设置*/,
                       V_VE_BASE_BASESERIES           BB,
                       T_VE_DB_ORDER_TYPE             OT,
                       T_VE_DB_PURCASH_TYPE           PT
                 WHERE A.PURCASH_TYPE_ID = PT.PURCASH_TYPE_ID
                   AND A.BASE_SERIES_ID = BB.BASE_SERIES_ID
                   AND A.ORDER_TYPE_ID = OT.ORDER_TYPE_ID
                   AND BB.IS_ENABLE = '1'
                   AND OT.IS_ENABLE = '1' ");
            // These exact-match filters define what counts as the same setting. FREEZE_WAY and
            // IS_ENABLE are not part of it.
            sqlParser.Sql("CAR_BRAND_CODE", " AND A.CAR_BRAND_CODE =@CAR_BRAND_CODE ", DbDataType.Str);
            sqlParser.Sql("BASE_SERIES_ID", " AND A.BASE_SERIES_ID =@BASE_SERIES_ID ", DbDataType.Str);
            sqlParser.Sql("PURCASH_TYPE_ID", " AND A.PURCASH_TYPE_ID =@PURCASH_TYPE_ID ", DbDataType.Str);
            sqlParser.Sql("ORDER_TYPE_ID", " AND A.ORDER_TYPE_ID =@ORDER_TYPE_ID ", DbDataType.Str);
            // The not-equal filter leaves out the row with the given ID, so checking an existing
            // record does not match the record itself.
            sqlParser.Sql("BASESERIES_FREEZE_BAIL_ID", " AND A.BASESERIES_FREEZE_BAIL_ID <>@BASESERIES_FREEZE_BAIL_ID ", DbDataType.Str);
            sqlParser.Sql("STOCK_TYPE", " AND A.STOCK_TYPE =@STOCK_TYPE ", DbDataType.Str);
            sqlParser.Sql("FREEZE_NODE", " AND A.FREEZE_NODE =@FREEZE_NODE ", DbDataType.Str);        
            // The returned DataTable holds every conflicting row, and an empty table means no
            // duplicate. Although the variable is named tran, it holds the query result.
            DataTable tran = sqlParser.Query(dicParam, null);
            return tran;
        }

        /// <summary>
        /// 查询采购单冻结资金设置
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryPurFreezeMode(DbTransaction tran,  IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlParser = new SqlQueryParser();
            // Returns only the freeze way and amount, for callers that need to know how much to
            // freeze for one combination.
            sqlParser.Sql(@"   SELECT A.FREEZE_WAY, A.FREEZE_BAIL /*冻结金额*/
                             FROM T_VE_DB_BASESERIES_FREEZE_BAIL A
                        ");
            // The WHERE keyword lives in the PURCASH_TYPE_ID fragment, and the following fragments
            // begin with AND, so they only form valid SQL after that fragment.
            sqlParser.Sql("PURCASH_TYPE_ID", "    WHERE A.PURCASH_TYPE_ID = @PURCASH_TYPE_ID", DbDataType.Str);
            sqlParser.Sql("BASE_SERIES_ID", "      AND A.BASE_SERIES_ID = @BASE_SERIES_ID", DbDataType.Str);
            sqlParser.Sql("CAR_BRAND_CODE", "      AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.Str);
            sqlParser.Sql("ORDER_TYPE_ID", "      AND A.ORDER_TYPE_ID = @ORDER_TYPE_ID", DbDataType.Str);
            // Only enabled rows are read, and at most one comes back. Stock type and node are not
            // filtered and there is no ORDER BY, so when several rows match, which one is returned
            // is not defined.
            sqlParser.Sql(@"      AND A.IS_ENABLE = '1'   AND ROWNUM <= 1
                        ");
            return sqlParser.Query(dicParam, tran);  

        }

        /// <summary>
        /// 资金类型校验
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, string> QueryCode(IDictionary<string, string> dicParam)
        {            
            // ROWINDEX is optional. A non-numeric value makes int.Parse throw a FormatException.
            int rowIndex=0;
            if (dicParam.ContainsKey("ROWINDEX")&&!string.IsNullOrEmpty(dicParam["ROWINDEX"]))
            {
                // The parsed index is stored in rowIndex, which is a local variable.
                rowIndex = int.Parse(dicParam["ROWINDEX"]);
            }            
            if (!dicParam.ContainsKey("ORDER_TYPE_NAME") || StringHelper.IsNullOrEmpty(dicParam["ORDER_TYPE_NAME"]))
            {
                throw new DataAccessException("采购单类型不能为空！");
            }
            if (!dicParam.ContainsKey("PURCASH_TYPE_NAME") || StringHelper.IsNullOrEmpty(dicParam["PURCASH_TYPE_NAME"]))
            {
                throw new DataAccessException("资金类型不能为空！");
            }
            if (!dicParam.ContainsKey("BASE_SERIES_CODE") || StringHelper.IsNullOrEmpty(dicParam["BASE_SERIES_CODE"]))
            {
                throw new DataAccessException("基准车系编码不能为空！");
            }
            if (!dicParam.ContainsKey("STOCK_TYPE") || StringHelper.IsNullOrEmpty(dicParam["STOCK_TYPE"]))
            {
                throw new DataAccessException("库存类型不能为空！");
            }                             
                  
            IDictionary<string, string> rtnDicParam=new Dictionary<string,string>();
            
            DataTable dt = null;
            SqlQueryParser sqlParser = new SqlQueryParser();
            // Brand is optional. When its name is given, it is turned into CAR_BRAND_CODE, which
            // the later series, cash-type and order-type lookups filter on.
            if (dicParam.ContainsKey("CAR_BRAND_CN") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CN"]))
            {
                sqlParser.Clear();
                sqlParser.Sql("SELECT A.CAR_BRAND_CODE FROM T_MDM_CAR_BRAND A WHERE 1=1");
                sqlParser.Sql("CAR_BRAND_CN", "  AND A.CAR_BRAND_CN=@CAR_BRAND_CN", DbDataType.Str);         
                dt = sqlParser.Query(dicParam, null);
                if (dt.Rows.Count == 0 )
                {
                    throw new DataAccessException("不存在品牌："+dicParam["CAR_BRAND_CN"]);
                }
                rtnDicParam["CAR_BRAND_CODE"] = dt.Rows[0]["CAR_BRAND_CODE"].ToString();
                // The resolved code is written back into the caller's dicParam, so the later
                // lookups can bind @CAR_BRAND_CODE. The caller's dictionary therefore gains or
                // overwrites that key.
                dicParam["CAR_BRAND_CODE"] = dt.Rows[0]["CAR_BRAND_CODE"].ToString();
            }        
            // Clear resets the shared parser between lookups so that the fragments of one query do
            // not carry into the next.
            sqlParser.Clear();
            sqlParser.Sql("SELECT P.BASE_SERIES_ID FROM T_MDM_VE_BASE_SERIES P WHERE P.IS_ENABLE='1' ");
            // Looks up the series by code among enabled series, narrowed to the brand when one was
            // resolved. If several rows match, the first one's ID is used.
            sqlParser.Sql("BASE_SERIES_CODE"," AND P.BASE_SERIES_CODE=@BASE_SERIES_CODE  ",DbDataType.Str);
            sqlParser.Sql("CAR_BRAND_CODE"," AND P.CAR_BRAND_CODE=@CAR_BRAND_CODE  ",DbDataType.Str);     
            dt = sqlParser.Query(dicParam, null);
            if (dt.Rows.Count == 0)
            {
                throw new DataAccessException(dicParam["CAR_BRAND_CN"]+"不存在基准车系编码：" + dicParam["BASE_SERIES_CODE"]);
            }
            rtnDicParam["BASE_SERIES_ID"] = dt.Rows[0][0].ToString();
            sqlParser.Clear();       
            // Finds the cash-type ID by name among enabled types, but only where the type is
            // enabled for the brand in the brand link table.
            sqlParser.Sql("PURCASH_TYPE_NAME", @"SELECT A.PURCASH_TYPE_ID
                          FROM T_VE_DB_PURCASH_TYPE_BRAND A
                         WHERE A.PURCASH_TYPE_ID IN (SELECT B.PURCASH_TYPE_ID
                                                       FROM T_VE_DB_PURCASH_TYPE B
                                                      WHERE   B.IS_ENABLE = '1'    AND B.PURCASH_TYPE_NAME = @PURCASH_TYPE_NAME  )
                       AND A.IS_ENABLE = '1' ", DbDataType.Str);
            sqlParser.Sql("CAR_BRAND_CODE", "   AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE ", DbDataType.Str);   
            dt = sqlParser.Query(dicParam, null);
            if (dt.Rows.Count == 0)
            {
                throw new DataAccessException(dicParam["CAR_BRAND_CN"] + "不存在资金类型：" + dicParam["PURCASH_TYPE_NAME"]);
            }
            rtnDicParam["PURCASH_TYPE_ID"] = dt.Rows[0][0].ToString();
            sqlParser.Clear();       
            // Order types are resolved the same way: by enabled name, and through an enabled brand
            // link row when a brand is known.
            sqlParser.Sql("ORDER_TYPE_NAME", @"  SELECT A.order_type_id
                  FROM t_ve_db_order_type_brand A
                 WHERE A.order_type_id IN (SELECT B.order_type_id
                                               FROM T_VE_DB_ORDER_TYPE B
                                              WHERE    B.IS_ENABLE = '1'  AND B.ORDER_TYPE_NAME = @ORDER_TYPE_NAME )
                   AND A.IS_ENABLE = '1' ", DbDataType.Str);
            sqlParser.Sql("CAR_BRAND_CODE", "   AND A.CAR_BRAND_CODE = @CAR_BRAND_CODE ", DbDataType.Str);
            dt = sqlParser.Query(dicParam, null);
            if (dt.Rows.Count == 0)
            {
                throw new DataAccessException(dicParam["CAR_BRAND_CN"] + "不存在采购单类型：" + dicParam["ORDER_TYPE_NAME"]);
            }
            rtnDicParam["ORDER_TYPE_ID"] = dt.Rows[0][0].ToString();
            sqlParser.Clear();
            // The stock type arrives as its VE0005 display name and is turned into the lookup code
            // that the table stores.
            sqlParser.Sql("SELECT  A.LOOKUP_VALUE_CODE FROM T_CYVATRA_LOOKUP_VALUE A WHERE A.LOOKUP_TYPE_CODE='VE0005'  ");
            sqlParser.Sql("STOCK_TYPE", " AND A.LOOKUP_VALUE_NAME=@STOCK_TYPE ", DbDataType.Str);  
            dt = sqlParser.Query(dicParam, null);
            if (dt.Rows.Count == 0)
            {
                throw new DataAccessException("不存在库存类型 "+dicParam["STOCK_TYPE"]);
            }
            // The returned dictionary holds BASE_SERIES_ID, PURCASH_TYPE_ID, ORDER_TYPE_ID and
            // STOCK_TYPE, plus CAR_BRAND_CODE when a brand name was given. Any failed lookup
            // throws before this line.
            rtnDicParam["STOCK_TYPE"]=dt.Rows[0][0].ToString();
            return rtnDicParam;
        }
        private string strPath = @"CYVATRA/整车管理/基础数据/采购验证规则/采购单冻结资金设置/";
    }
}
