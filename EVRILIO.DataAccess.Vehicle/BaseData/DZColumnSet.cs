/*
 * Handles user-defined import columns and the per-dealer import batches built on them, with every
 * statement built or run through SqlQueryParser. One group keeps the T_VE_DB_ZCOLUMN definitions:
 * it lists them, finds name clashes, saves them under an UPDATE_CONTROL_ID token and tells whether
 * a batch uses one. The other group turns a spreadsheet DataTable into one T_VE_BU_DISNUM_ZCOLUMN
 * header plus T_VE_BU_DISNUM_ZCOLUMN_D detail rows per dealer and column. It then takes
 * adjustments by re-import or single edit and sets detail audit status to '0' on import, '1' on
 * adjustment and '2' on audit send. Writes run in the caller's DbTransaction. Methods also use the
 * caller's dictionary as scratch space, writing keys such as DLR_ID, COLUMN_ID and ZCOLUMN_CODE
 * into it for the statements that follow.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EVRILIO.Tools;
using System.Data;
using System.Data.Common;

namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    /// <summary>
    /// 功能描述：自定义导入设置数据层
    /// 创建时间：2013-8-12 9：10
    /// </summary>
    public class DZColumnSet
    {
        /// <summary>
        /// 查询自定义导入列表
        /// </summary>
        /// <param name="dicParam">参数集合</param>
        /// <returns>结果数据表</returns>
        public DataTable QueryZColumnSet(IDictionary<string, string> dicParam)
        {
            // Each method here builds its own parser, while ImportChangeZColumn and ImportZColumn
            // reuse one and call Clear before every new statement.
            SqlQueryParser spClient = new SqlQueryParser();

            // Only definitions whose ZCOLUMN_TYPE matches an enabled lookup value of type 'VE0255'
            // come back; IS_ENABLE_NAME maps '1' and '0' to display labels and gives NULL for any
            // other value through Oracle DECODE.
            spClient.Sql(@"SELECT B.LOOKUP_VALUE_NAME,
                       A.COLUMN_ID,
                       --F_DB_GETLOOKVALUE('VE0255', A.ZCOLUMN_TYPE, '') as ZCOLUMN_TYPE_NAME,
             
                       A.ZCOLUMN_TYPE,
                       A.ZCOLUMN_NAME,
                       A.ORDER_NO,
                       A.UPDATE_CONTROL_ID,
                       decode(A.IS_ENABLE, '1', '启用', '0', '停用') as IS_ENABLE_NAME
                  FROM T_VE_DB_ZCOLUMN A, T_CYVATRA_LOOKUP_VALUE B
                 WHERE A.ZCOLUMN_TYPE = B.LOOKUP_VALUE_CODE
                   AND B.IS_ENABLE = '1'
                   AND B.LOOKUP_TYPE_CODE = 'VE0255'
                        ");
            // Each keyed fragment binds a parameter named after its dictionary key; the
            // lookup-code and brand filters test the lookup table B, not the definition table A.
            spClient.Sql("LOOKUP_VALUE_CODE", "  AND B.LOOKUP_VALUE_CODE = @LOOKUP_VALUE_CODE ");
            spClient.Sql("CAR_BRAND_CODE", "  AND B.CAR_BRAND_CODE = @CAR_BRAND_CODE ");
            // ZCOLUMN_NAME is the only pattern match in this query, going through Like; the other
            // filters compare for equality.
            spClient.Like("ZCOLUMN_NAME", "  AND A.ZCOLUMN_NAME LIKE @ZCOLUMN_NAME ");
            spClient.Sql("ORDER_NO", "  AND A.ORDER_NO = @ORDER_NO ");
            spClient.Sql("IS_ENABLE", "  AND A.IS_ENABLE = @IS_ENABLE ");
          
            // There is no ORDER BY, so rows come back in whatever order the database returns them.
            return spClient.Query(dicParam);
        }
        /// <summary>
        /// 保存或新增自定义列数据
        /// </summary>
        /// <param name="tran">数据库事务</param>
        /// <param name="dicParam">参数集合</param>
        public void SaveZColumnSet(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Checks run in a fixed order and the first failure throws a DataAccessException with
            // a user-facing message, so nothing is written unless every required key is present
            // and non-empty.
            if (tran == null)
                throw new DataAccessException("数据库事务不能为空");
            if (dicParam == null)
                throw new DataAccessException("参数dicParameter不能为空");
            // ContainsKey is tested first because the IDictionary indexer throws
            // KeyNotFoundException for a missing key; the || short-circuits, so the lookup only
            // runs when the key exists.
            if (!dicParam.ContainsKey("ZCOLUMN_TYPE") || string.IsNullOrEmpty(dicParam["ZCOLUMN_TYPE"]))
            {
                throw new DataAccessException("请选择自定义类型！");
            }
            if (!dicParam.ContainsKey("ZCOLUMN_NAME") || string.IsNullOrEmpty(dicParam["ZCOLUMN_NAME"]) || dicParam["ZCOLUMN_NAME"] == "")
            {
                throw new DataAccessException("自定义列名不能为空");
            }
            if (!dicParam.ContainsKey("ORDER_NO") || string.IsNullOrEmpty(dicParam["ORDER_NO"]) || dicParam["ORDER_NO"] == "")
            {
                throw new DataAccessException("排列顺序不能为空");
            }
            // ORDER_NO must also pass StringHelper.IsSignlessInter; this runs after the presence
            // check, so the indexer here always finds the key.
            if(!StringHelper.IsSignlessInter(dicParam["ORDER_NO"]))
            {
                throw new DataAccessException("排列顺序应该为正整数！");
            }
            if (!dicParam.ContainsKey("IS_ENABLE") || string.IsNullOrEmpty(dicParam["IS_ENABLE"]))
            {
                throw new DataAccessException("状态不能为空");
            }
            int cout;
            // A non-empty UPDATE_CONTROL_ID means an edit, and no token means an insert. The
            // update matches the row only while its stored token still equals the one the caller
            // read. The update then writes a new SYS_GUID(), so a second save with the same token
            // matches zero rows and is refused.
            if (dicParam.ContainsKey("UPDATE_CONTROL_ID") &&  dicParam["UPDATE_CONTROL_ID"] != null && dicParam["UPDATE_CONTROL_ID"].ToString()!="")
                
              {
                // Besides the edited fields, the SET list stamps LAST_UPDATED_DATE with SYSDATE
                // and MODIFIER from USER_ID; COLUMN_ID picks the row and UPDATE_CONTROL_ID guards
                // it.
                string updateSql = @"UPDATE T_VE_DB_ZCOLUMN A
                 SET A.ZCOLUMN_TYPE = @ZCOLUMN_TYPE, /*自定义类型ID*/
                     A.ZCOLUMN_NAME      = @ZCOLUMN_NAME, /*列名*/
                     A.ORDER_NO          = @ORDER_NO, /*导入值*/
                     A.IS_ENABLE         = @IS_ENABLE, /*导入值*/
                     A.LAST_UPDATED_DATE = SYSDATE,
                     A.UPDATE_CONTROL_ID=SYS_GUID(),
                     A.MODIFIER          = @USER_ID
               WHERE A.COLUMN_ID = @COLUMN_ID
                 AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID ";

                // The trailing names are the dicParam keys bound to the @ parameters of the
                // statement; the returned count is compared with zero below.
                cout = SqlQueryParser.Update(updateSql, dicParam, tran, "ZCOLUMN_TYPE", "ZCOLUMN_NAME", "ORDER_NO", "IS_ENABLE", "USER_ID", "COLUMN_ID", "UPDATE_CONTROL_ID");
                if (cout == 0)
                {
                    throw new DataAccessException("可能数据已经被修改，请刷新后重试！");
                }
            }
            else
            {
                // COLUMN_ID is generated in the database with SYS_GUID(), so a COLUMN_ID in
                // dicParam is not used on this path, and USER_ID fills both CREATOR and MODIFIER.
                string insertSql = @"INSERT INTO T_VE_DB_ZCOLUMN A
                                                                    (A.COLUMN_ID, /*导入值*/
                                                                     A.ZCOLUMN_TYPE,
                                                                     A.ZCOLUMN_NAME, /*列名*/
                                                                     A.ORDER_NO, /*排序*/
                                                                     A.IS_ENABLE, /*导入值*/
                                                                     A.CREATOR,
                                                                     A.MODIFIER) 
                                                                     VALUES
                                                                     (
                                                              SYS_GUID(),
                                                              @ZCOLUMN_TYPE,
                                                              @ZCOLUMN_NAME,
                                                              @ORDER_NO,
                                                              @IS_ENABLE,
                                                              @USER_ID,
                                                              @USER_ID)";
                // Only these five keys are bound; this statement does not set UPDATE_CONTROL_ID.
                cout = SqlQueryParser.Update(insertSql, dicParam, tran, "ZCOLUMN_TYPE", "ZCOLUMN_NAME", "ORDER_NO", "IS_ENABLE", "USER_ID");
            }

        }
        /// <summary>
        /// 判断有没有同名自定义列
        /// </summary>
        /// <param name="dicParam">参数集合</param>
        /// <returns>结果数据表</returns>
        public DataTable CheckColumName(IDictionary<string, string> dicParam)
        {
            SqlQueryParser spClient = new SqlQueryParser();
            // WHERE 1 = 1 lets every optional fragment start with AND whether or not an earlier
            // one was added.
            spClient.Sql(@"   SELECT ZCOLUMN_NAME FROM T_VE_DB_ZCOLUMN  WHERE 1 = 1  ");
             
            spClient.Sql("ZCOLUMN_NAME", " AND ZCOLUMN_NAME=@ZCOLUMN_NAME  ");
            spClient.Sql("ZCOLUMN_TYPE", " AND ZCOLUMN_TYPE=@ZCOLUMN_TYPE ");
            // When UPDATE_CONTROL_ID is given, the row holding that token is left out, so saving a
            // definition under its current name does not find itself; any row returned is another
            // definition with the same name and type.
            spClient.Sql("UPDATE_CONTROL_ID", " AND UPDATE_CONTROL_ID<>@UPDATE_CONTROL_ID ");
            return spClient.Query(dicParam);
        }

        /// <summary>
        /// 判断是否被经销商使用过
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public bool isEnabledcol(IDictionary<string, string> dicParam)
        {
            bool b = false;
            SqlQueryParser spClient = new SqlQueryParser();
            // A definition counts as used only when a detail row references it and that detail's
            // batch header M has AUDIT_STATUS '1'.
            spClient.Sql(@"SELECT 1
                          FROM T_VE_BU_DISNUM_ZCOLUMN   M,
                               T_VE_BU_DISNUM_ZCOLUMN_D D,
                               T_VE_DB_ZCOLUMN          DD
                         WHERE M.DISNUM_ZCOLUMN_ID = D.DISNUM_ZCOLUMN_ID
                           AND D.COLUMN_ID = DD.COLUMN_ID
                        ");

            spClient.Sql("COLUMN_ID", "   AND DD.COLUMN_ID = @COLUMN_ID");
            spClient.Sql("   AND M.AUDIT_STATUS = '1'   ");
            DataTable dt= spClient.Query(dicParam);
            // A null table or zero rows give false; one or more rows give true, so the number of
            // matches does not matter.
            if (dt != null && dt.Rows.Count > 0)
                b = true;
            return b;
        }
        /// <summary>
        /// 专营店自定义指标查询
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> QueryZColumn(IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> dicResult = new Dictionary<string, object>();
            SqlQueryParser spClient = new SqlQueryParser();

            // ROWNUM is assigned as rows are produced and there is no ORDER BY, so the numbering
            // follows database row order; only enabled detail, header and brand rows join, and
            // dealers are limited to ORG_TYPE '1' or '3'.
            spClient.Sql(@"SELECT ROWNUM,
                       B.DLR_ID,
                       '0' AS IS_SELECT,
                       B.DISNUM_ZCOLUMN_D_ID,
                        C.DISNUM_ZCOLUMN_ID,
                       A.AREA_NAME,
                       A.BIG_AREA_NAME,
                       B.CAR_BRAND_CODE,
                       D.CAR_BRAND_CN,
                       B.ZCOLUMN_TYPE,
                       C.ZCOLUMN_CODE, /*自定义导入编码*/
                       A.SMALL_AREA_NAME,
                       A.PROVINCE_NAME,
                       A.CITY_NAME,
                       F_DB_GETLOOKVALUE('VE0255', B.ZCOLUMN_TYPE, '') as ZCOLUMN_TYPE_NAME,
                      -- decode(B.ZCOLUMN_TYPE, '1', '节配额') as ZCOLUMN_TYPE_NAME,
                       A.DLR_SHORT_NAME,
                       B.COLUMN_ID,
                       B.UPDATE_CONTROL_ID,
                       E.ZCOLUMN_NAME||'(导入)' as COLUMN_ID_NAME_IMPORT  ,
                         B.IMPORT_NNUM,
                         E.ZCOLUMN_NAME||'(调整)' as COLUMN_ID_NAME_SET  ,
                           B.CHANGE_NUM
                /*       decode(B.column_id, '1', '排量1', '2', '排量2') as COLUMN_ID_NAME,
                       decode(B.column_id, '1', '排量1(导入)', '2', '排量2（导入）') as COLUMN_ID_NAME_IMPORT,
                       decode(B.column_id, '1', '排量1（调整）', '2', '排量2（调整）') as COLUMN_ID_NAME_SET,*/
                       -- decode(B.column_id, 2, B.import_nnum) as bbbb,
      
                  FROM V_CYVATRA_DLR_ORG_VE A
                 INNER JOIN T_VE_BU_DISNUM_ZCOLUMN_D B
                    ON A.DLR_ID = B.DLR_ID
                   AND B.IS_ENABLE = '1'
and a.ORG_TYPE  in ('1','3')
                 INNER JOIN T_VE_BU_DISNUM_ZCOLUMN C
                    ON B.DISNUM_ZCOLUMN_ID = C.DISNUM_ZCOLUMN_ID
                   AND C.IS_ENABLE = '1'
                 INNER JOIN T_MDM_CAR_BRAND D
                    ON B.CAR_BRAND_CODE = D.CAR_BRAND_CODE
                   AND D.IS_ENABLE = '1' 
                 INNER JOIN   T_VE_DB_ZCOLUMN E
                 ON B.COLUMN_ID=E.COLUMN_ID  ");

            // Conditions from here on follow the last ON clause and so extend the join to E; for
            // inner joins that filters the same way a WHERE would. List values go into the SQL
            // text through ToSafeInList instead of being bound.
            if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !StringHelper.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
            {
                spClient.Sql(" AND D.CAR_BRAND_CODE IN ( " + ToSafeInList(dicParam["CAR_BRAND_CODE_LIST"]) + " ) ");
            }
            if (dicParam.ContainsKey("DLR_ID_LIST") && !StringHelper.IsNullOrEmpty(dicParam["DLR_ID_LIST"]))
            {
                spClient.Sql(" AND B.DLR_ID IN ( " + ToSafeInList(dicParam["DLR_ID_LIST"]) + " ) ");
            }
            // ZCOLUMN_TYPE is the only filter added without a local ContainsKey test; the others
            // are guarded so a missing key never reaches the indexer.
            spClient.Sql("ZCOLUMN_TYPE", " AND B.ZCOLUMN_TYPE =@ZCOLUMN_TYPE ");
            if (dicParam.ContainsKey("ZCOLUMN_CODE") && !StringHelper.IsNullOrEmpty(dicParam["ZCOLUMN_CODE"]))
            {
                spClient.Like("ZCOLUMN_CODE", " AND C.ZCOLUMN_CODE LIKE @ZCOLUMN_CODE ");
            }
            if (dicParam.ContainsKey("ZCOLUMN_MONTH") && !StringHelper.IsNullOrEmpty(dicParam["ZCOLUMN_MONTH"]))
            {
                spClient.Sql("ZCOLUMN_MONTH", " AND C.ZCOLUMN_MONTH =@ZCOLUMN_MONTH   "); 
            }
            if (dicParam.ContainsKey("AUDIT_STATUS") && !StringHelper.IsNullOrEmpty(dicParam["AUDIT_STATUS"]))
            {
                // AUDIT_STATUS is read as a comma-separated list, so several statuses can be asked
                // for at once: "0,1" becomes IN ('0','1').
                spClient.Sql(" AND B.AUDIT_STATUS IN ("+ToSafeInList(dicParam["AUDIT_STATUS"])+" )  ");
            }
            // The table is stored under DT_RESULT, the only key the returned dictionary holds.
            dicResult["DT_RESULT"] = spClient.Query(dicParam);
            return dicResult;
        }

        /// <summary>
        /// 将逗号分隔的值列表转换为转义后的SQL字符串列表
        /// </summary>
        /// <param name="value">逗号分隔的值</param>
        /// <returns>可用于IN条件的列表</returns>
        private static string ToSafeInList(object value)
        {
            // Splits on commas, trims each item, strips one pair of surrounding single quotes,
            // doubles any quote left inside and wraps the item in quotes again. Example: "A, 'B',
            // C'D" gives 'A','B','C''D'.
            List<string> items = new List<string>();
            foreach (string item in value.ToString().Split(','))
            {
                string v = item.Trim();
                // The length test keeps a lone quote from being stripped: "'" stays one character,
                // is doubled to two and wrapped into four quotes.
                if (v.Length >= 2 && v.StartsWith("'") && v.EndsWith("'"))
                    v = v.Substring(1, v.Length - 2);
                items.Add("'" + v.Replace("'", "''") + "'");
            }
            // Empty items are kept, so "A,,B" gives 'A','','B' and an empty input gives ''.
            return string.Join(",", items);
        }

        /// <summary>
        /// 保存专营店导入配额
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int SaveZColumn(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // The dealer short name only feeds the error text; IMPORT_NNUM must pass
            // StringHelper.IsInter and be non-empty, and both keys are read without ContainsKey.
            if( !StringHelper.IsInter(dicParam["IMPORT_NNUM"]) || StringHelper.IsNullOrEmpty(dicParam["IMPORT_NNUM"]) )
                throw new DataAccessException("专营店 " + dicParam["DLR_SHORT_NAME"] + " 导入值应该为正整数且不能为空！");
            try
            {
                // Every detail row for this column and dealer whose audit status is not '2' is
                // updated, across all batches, and each gets a fresh UPDATE_CONTROL_ID; no token
                // is compared, so a zero count means no such row exists outside status '2'.
                int intSave = SqlQueryParser.Update(@"      UPDATE
                    T_VE_BU_DISNUM_ZCOLUMN_D A 
                    SET A.LAST_UPDATED_DATE=SYSDATE, 
                        A.MODIFIER=@USER_ID, 
                        A.UPDATE_CONTROL_ID=SYS_GUID(),
                    A.IMPORT_NNUM = @IMPORT_NNUM 
                    WHERE A.COLUMN_ID =@COLUMN_ID
                    AND A.DLR_ID =@DLR_ID AND A.audit_status<>'2'  "
                    , dicParam, tran, "IMPORT_NNUM", "COLUMN_ID", "DLR_ID", "USER_ID");
                if (intSave == 0)
                {
                    throw new DataAccessException("专营店 " + dicParam["DLR_SHORT_NAME"] + " 的数据可能已经被修改，请刷新后重试");
                }

                return intSave;
            }
            catch (Exception)
            {
                // Any exception from the update, including the zero-row one thrown just above, is
                // replaced by a DataAccessException with the same message, so callers see one text
                // and the original exception is not attached.
                throw new DataAccessException("专营店 " + dicParam["DLR_SHORT_NAME"] + " 的数据可能已经被修改，请刷新后重试");
            }
            
        }
        /// <summary>
        /// 导入后保存专营店自定义指标
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> ImportChangeZColumn(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // Re-imports adjustments into an existing batch: each sheet row is matched to a
            // dealer, each import/adjustment pair to a stored detail row, and per-column totals
            // are checked at the end.
            IDictionary<string, object> result = new Dictionary<string, object>();
            SqlQueryParser spClient = new SqlQueryParser();

            // The 'as' cast gives null when dtImport holds something other than a DataTable, and
            // the Rows access on the next line then throws.
            System.Data.DataTable dt = dicParam["dtImport"] as System.Data.DataTable;
            int num = dt.Rows.Count;
            int i = 0;//判断单次导入是否有未发送的调整指标 有则加1
            //<循环上传文件的每行进行保存
            for (int r = 0; r < dt.Rows.Count; r++)
            {
                /* 专营店 */
                dicParam["DLR_SHORT_NAME"] = dt.Rows[r][dt.Columns.Count - 5].ToString();
                // The dealer short name comes from the fifth column from the end of the sheet; an
                // empty cell stops the import with a plain Exception giving the 1-based row, so
                // the third data row reports 3.
                if (dicParam["DLR_SHORT_NAME"].ToString() == "")
                {
                    throw new Exception("第" + (r + 1) + "行专营店为空，请修改文档后重新导入！");

                }
                spClient.Clear();
                // The dealer is found by short name; if several dealers share it, the first row's
                // DLR_ID is taken.
                spClient.Sql("SELECT A.DLR_ID FROM T_MDM_ORG_DLR A WHERE 1 = 1 ");
                spClient.Sql("DLR_SHORT_NAME", "AND A.DLR_SHORT_NAME=@DLR_SHORT_NAME ");//店简称
                DataTable dtjxs = spClient.Query(dicParam, tran);

                if (dtjxs.Rows.Count == 0)
                {
                    throw new DataAccessException("专营店" + dicParam["DLR_SHORT_NAME"] + "不存在，请修改文档后重新导入！");

                }
                // DLR_ID is written into dicParam so that the brand check and the detail
                // statements below bind it.
                dicParam["DLR_ID"] = dtjxs.Rows[0][0].ToString();
                spClient.Clear();
                spClient.Sql("  SELECT A.DLR_ID FROM T_MDM_ORG_DLR A WHERE 1 = 1 ");
                spClient.Sql("DLR_ID", " AND A.DLR_ID=@DLR_ID ");
                spClient.Sql("CAR_BRAND_CODE", "AND A.CAR_BRAND_CODE=@CAR_BRAND_CODE ");
                // Confirms the dealer belongs to the requested brand. Its result is checked
                // further down.
                DataTable dtdlr = spClient.Query(dicParam, tran);


                if (dtdlr.Rows.Count == 0)
                    throw new DataAccessException(dicParam["CAR_BRAND_CODE"] + "不存在专营店" + dicParam["DLR_SHORT_NAME"] + "请确认后导入！");
                bool b = true;

                // Columns from index 8 up to Count - 3 are read in pairs, import value at k and
                // adjustment at k + 1; the k = k + 1 at the end of the body plus k++ step by two.
                // With 14 columns k takes 8 and 10, reading (8,9) and (10,11), and the last two
                // columns are not read.
                for (int k = 8; k < dt.Columns.Count - 2 ; k++)
                {//循环添加导入动态行导入列
                    int iImport = 0;
                    // A blank import cell counts as 0 because iImport keeps its initial value; any
                    // other text must parse with int.TryParse or the import stops.
                    string import = dt.Rows[r][k].ToString().Trim();
                    if (import == "")
                    { import = "0"; }
                    else
                    {
                        if (!int.TryParse(import, out iImport))
                            throw new DataAccessException("专营店" + dicParam["DLR_SHORT_NAME"] + "的导入数据错误，不能为非数字！");
                    }
                    // IMPORT_NNUM is stored as a boxed int, which is why the check below calls
                    // ToString on it.
                    dicParam["IMPORT_NNUM"] = iImport;

                    string ss = dt.Columns[k].ColumnName.ToString();
                    // The definition name is the header minus its last four characters, so a
                    // 10-character header gives its first 6; a header shorter than four characters
                    // makes Remove throw ArgumentOutOfRangeException.
                    dicParam["ZCOLUMN_NAME"] = ss.Remove(ss.Length - 4, 4);                  

                    /* 自定义类型 */
                    dicParam["COLUMN_ID"] = getColumID(dicParam);
                    // The adjustment is the neighbouring cell k + 1, kept as trimmed text; unlike
                    // the import cell it is not defaulted to 0, so a blank adjustment reaches the
                    // check below as an empty string and is refused.
                    dicParam["CHANGE_NUM"] = dt.Rows[r][k + 1].ToString().Trim();


                    #region 指标导入值验证

                    /* 指标项导入值 */
                    if (!StringHelper.IsInter(dicParam["IMPORT_NNUM"].ToString()) || StringHelper.IsNullOrEmpty(dicParam["IMPORT_NNUM"]))
                        throw new DataAccessException("专营店 " + dicParam["DLR_SHORT_NAME"] + " 导入值应该为正整数且不能为空！");

                    /* 指标项调整值 */
                    if (!StringHelper.IsInter(dicParam["CHANGE_NUM"].ToString()) || StringHelper.IsNullOrEmpty(dicParam["CHANGE_NUM"]))
                        throw new DataAccessException("专营店 " + dicParam["DLR_SHORT_NAME"] + " 调整值应该为正整数且不能为空！");
                    #endregion

                    spClient.Clear();
                    // A stored row must already exist at audit status '0' or '1' with the same
                    // dealer, type, column and import value as the sheet; if the sheet's import
                    // value differs from the stored one, nothing matches and the import stops with
                    // the 'please add' error.
                    spClient.Sql(@"  SELECT *FROM 
                    T_VE_BU_DISNUM_ZCOLUMN_D A 
                    WHERE  1 = 1     AND A.AUDIT_STATUS IN ('1','0')  ");
                    spClient.Sql("DLR_ID", " AND A.DLR_ID =@DLR_ID ");
                    spClient.Sql("ZCOLUMN_TYPE_ID", " AND A.ZCOLUMN_TYPE =@ZCOLUMN_TYPE_ID ");
                    spClient.Sql("COLUMN_ID", " AND A.COLUMN_ID =@COLUMN_ID ");
                    spClient.Sql("IMPORT_NNUM", " AND A.IMPORT_NNUM =@IMPORT_NNUM ");

                    DataTable dtll = spClient.Query(dicParam, tran);
                    if (dtll.Rows.Count > 0)
                    {
                        // Sets the adjustment and moves the matched rows to audit status '1';
                        // UPDATE_CONTROL_ID is not renewed by this statement.
                        SqlQueryParser.Update(@"UPDATE T_VE_BU_DISNUM_ZCOLUMN_D A  
                                        SET 
                                        A.CHANGE_NUM=@CHANGE_NUM,/*调整值*/
                                        A.LAST_UPDATED_DATE=SYSDATE, 
                                        A.AUDIT_STATUS='1',  
                                        A.MODIFIER=@USER_ID 
                                        WHERE A.DLR_ID =@DLR_ID   AND A.ZCOLUMN_TYPE =@ZCOLUMN_TYPE_ID   AND A.COLUMN_ID =@COLUMN_ID  AND A.IMPORT_NNUM=@IMPORT_NNUM", dicParam, tran,"IMPORT_NNUM", "USER_ID", "DLR_ID", "ZCOLUMN_TYPE_ID", "COLUMN_ID", "CHANGE_NUM");
                       // Every pair either updates or throws, so b is false whenever the row has
                       // at least one pair column.
                       b = false;
                    }
                    else
                    {
                        throw new DataAccessException("专营店 " + dicParam["DLR_SHORT_NAME"]  + dicParam["ZCOLUMN_NAME"] + "(导入)" + dicParam["IMPORT_NNUM"] + "不存在,请新增！");
                    }

                    k = k + 1;
                }
                if (!b)
                {
                    i = i + 1;
                }
            }

            //<全部行写入后，逐列判断调整总额是否合理
            // The totals are checked once every row is written, so an adjustment moved from one
            // dealer to another in the same sheet is not rejected halfway.
            for (int k = 8; k < dt.Columns.Count - 2; k = k + 2)
            {
                // The name and COLUMN_ID are derived again the same way as in the row loop,
                // because dicParam still holds the values of the last pair written.
                string importColumnName = dt.Columns[k].ColumnName;
                dicParam["ZCOLUMN_NAME"] = importColumnName.Remove(importColumnName.Length - 4, 4);
                dicParam["COLUMN_ID"] = getColumID(dicParam);

                #region
                //查询指标总额
                spClient.Clear();
                // Both sums run inside tran, so they include the adjustments just written, and
                // they add up every dealer of the batch, not only the rows in this sheet.
                spClient.Sql(@" SELECT SUM(A.IMPORT_NNUM), C.ZCOLUMN_NAME 
                            FROM T_VE_BU_DISNUM_ZCOLUMN_D A, T_VE_BU_DISNUM_ZCOLUMN B,  T_VE_DB_ZCOLUMN C 
                           WHERE B.DISNUM_ZCOLUMN_ID = A.DISNUM_ZCOLUMN_ID  AND A.COLUMN_ID = C.COLUMN_ID ");
                spClient.Sql("ZCOLUMN_CODE", "  AND B.ZCOLUMN_CODE = @ZCOLUMN_CODE ");
                spClient.Sql("COLUMN_ID", "  AND A.COLUMN_ID = @COLUMN_ID ");
                spClient.Sql(" GROUP BY C.ZCOLUMN_NAME ");
                // The totals are filtered by batch code and by the column of this sheet column.
                DataTable dtz = spClient.Query(dicParam, tran);

                //查询调整项总额
                spClient.Clear();
                spClient.Sql(@" SELECT SUM(A.Change_Num), C.ZCOLUMN_NAME 
                            FROM T_VE_BU_DISNUM_ZCOLUMN_D A, T_VE_BU_DISNUM_ZCOLUMN B,  T_VE_DB_ZCOLUMN C 
                           WHERE B.DISNUM_ZCOLUMN_ID = A.DISNUM_ZCOLUMN_ID  AND A.COLUMN_ID = C.COLUMN_ID ");
                spClient.Sql("ZCOLUMN_CODE", "  AND B.ZCOLUMN_CODE = @ZCOLUMN_CODE ");
                spClient.Sql("COLUMN_ID", "  AND A.COLUMN_ID = @COLUMN_ID ");
                spClient.Sql(" GROUP BY C.ZCOLUMN_NAME ");
                DataTable dtt = spClient.Query(dicParam, tran);

                #region 判断调整总额是否合理
                // The comparison runs only when both totals have a row.
                if (dtz.Rows.Count > 0 && dtt.Rows.Count > 0)
                {
                    // Equal totals pass and only a larger adjustment total throws: imports of 100
                    // with adjustments of 100 pass, while adjustments of 101 fail.
                    int z_column = Convert.ToInt32(dtz.Rows[0][0]);
                    int t_column = Convert.ToInt32(dtt.Rows[0][0]);
                    if (t_column > z_column)
                    {
                        throw new DataAccessException("自定义列 " + dtt.Rows[0][1].ToString() + " 的调整不合理 调整总额必须小于导入总额！");

                    }
                }
                #endregion
                #endregion
            }

            // i counts rows with at least one pair written: 5 such rows give count 0 and
            // modifycount 5, while with no pair columns nothing is written and count is 5.
            result["count"] = num- i;
            result["modifycount"] = i;

            return result;
        }

        public string getColumID(IDictionary<string, object> dicParam)
        {
            // Returns the COLUMN_ID of the enabled definition named by ZCOLUMN_NAME and also
            // writes it back into dicParam; if several enabled definitions share the name the
            // first row wins, and if none exists a DataAccessException names it.
            SqlQueryParser spClient = new SqlQueryParser();
            spClient.Clear();
            spClient.Sql(@" SELECT A.COLUMN_ID
                          FROM T_VE_DB_ZCOLUMN A
                         WHERE  A.IS_ENABLE = '1'    ");
            spClient.Sql("ZCOLUMN_NAME", "  AND A.ZCOLUMN_NAME = @ZCOLUMN_NAME ");
            DataTable dtt = spClient.Query(dicParam);
            if (dtt.Rows.Count > 0)
                dicParam["COLUMN_ID"] = dtt.Rows[0][0].ToString();
            else
            {
                throw new DataAccessException("自定义列" + dicParam["ZCOLUMN_NAME"] + "不存在，请修改文档后重新导入！");
            }
            return dicParam["COLUMN_ID"].ToString();
        }

        /// <summary>
        /// 审核时限
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public bool IsDAtetime(IDictionary<string, string> dicParam)
        {
            bool b = false;
            SqlQueryParser spClient = new SqlQueryParser();
            // True when a header at audit status '1' has today inside MARK_BEGIN_DATE to
            // MARK_END_DATE, both ends inclusive; TO_CHAR then TO_DATE drop the time of SYSDATE,
            // so a window whose end date is today still matches all day.
            spClient.Sql(@" SELECT 1
                           FROM T_VE_BU_DISNUM_ZCOLUMN M
                          WHERE M.AUDIT_STATUS = '1'
                            AND M.MARK_BEGIN_DATE <=
                                TO_DATE(TO_CHAR(SYSDATE, 'YYYY/MM/DD'), 'YYYY-MM-DD')
                            AND M.MARK_END_DATE >=
                                TO_DATE(TO_CHAR(SYSDATE, 'YYYY/MM/DD'), 'YYYY-MM-DD')
                            AND M.MARK_BEGIN_DATE <=
                                TO_DATE(TO_CHAR(SYSDATE, 'YYYY/MM/DD'), 'YYYY-MM-DD')
                            AND M.MARK_END_DATE >=
                                TO_DATE(TO_CHAR(SYSDATE, 'YYYY/MM/DD'), 'YYYY-MM-DD')
                        ");
            // The batch code filter applies when ZCOLUMN_CODE is supplied.
            spClient.Sql("ZCOLUMN_CODE", " AND M.ZCOLUMN_CODE=@ZCOLUMN_CODE ");
            DataTable dt = spClient.Query(dicParam);
            if (dt.Rows.Count > 0)
                b = true;
            return b;
        }
        /// <summary>
        /// 专营店指标变更
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> SaveChangeZColumn(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // The time-window check runs first, so outside the window nothing is validated or
            // written; the returned dictionary stays empty and success is signalled by not
            // throwing.
            IDictionary<string, object> result = new Dictionary<string, object>();
            //验证审核期是否过期
            if (!IsDAtetime(dicParam))
                throw new DataAccessException("当前时间不在指定时机范围内，不能更改！");

            SqlQueryParser spClient = new SqlQueryParser();

            // CHANGE_NUM must pass StringHelper.IsInter and be non-empty before the update, which
            // binds brand, column, dealer and the batch whose ZCOLUMN_CODE matches, skipping rows
            // at audit status '2'.
            if (!StringHelper.IsInter(dicParam["CHANGE_NUM"]) || StringHelper.IsNullOrEmpty(dicParam["CHANGE_NUM"]))
                throw new DataAccessException("专营店 " + dicParam["DLR_SHORT_NAME"] + " 调整值应该为正整数且不能为空！");

            /* 指标项调整值 */
            int intSave = SqlQueryParser.Update(@" UPDATE T_VE_BU_DISNUM_ZCOLUMN_D A SET
                                         A.CHANGE_NUM = @CHANGE_NUM,
                                         A.LAST_UPDATED_DATE=SYSDATE, 
                                         A.AUDIT_STATUS='1' ,
                                         A.UPDATE_CONTROL_ID=SYS_GUID(),
                                         A.MODIFIER=@USER_ID 
                                         WHERE  A.CAR_BRAND_CODE = @CAR_BRAND_CODE
                                                 AND A.COLUMN_ID = @COLUMN_ID
                                                 AND A.DLR_ID = @DLR_ID  AND A.AUDIT_STATUS<>'2' 
                                                 AND  A.DISNUM_ZCOLUMN_ID = (SELECT B.DISNUM_ZCOLUMN_ID FROM T_VE_BU_DISNUM_ZCOLUMN B WHERE B.ZCOLUMN_CODE=@ZCOLUMN_CODE )"
                                                 , dicParam, tran, "CHANGE_NUM", "CAR_BRAND_CODE", "COLUMN_ID", "DLR_ID", "USER_ID", "ZCOLUMN_CODE");

            #region 判断调整是否合理
            //查询指标总额
            spClient.Clear();
            // The update has already run in tran, so these sums include the new adjustment.
            spClient.Sql(@" SELECT SUM(A.IMPORT_NNUM), C.ZCOLUMN_NAME 
                            FROM T_VE_BU_DISNUM_ZCOLUMN_D A, T_VE_BU_DISNUM_ZCOLUMN B,  T_VE_DB_ZCOLUMN C 
                           WHERE B.DISNUM_ZCOLUMN_ID = A.DISNUM_ZCOLUMN_ID  AND A.COLUMN_ID = C.COLUMN_ID ");
            spClient.Sql("ZCOLUMN_CODE", "  AND B.ZCOLUMN_CODE = @ZCOLUMN_CODE ");
            spClient.Sql("COLUMN_ID", "  AND A.COLUMN_ID = @COLUMN_ID ");
            spClient.Sql(" GROUP BY C.ZCOLUMN_NAME ");
            DataTable dtz = spClient.Query(dicParam, tran);

            //查询调整项总额
            spClient.Clear();
            spClient.Sql(@" SELECT SUM(A.Change_Num), C.ZCOLUMN_NAME 
                            FROM T_VE_BU_DISNUM_ZCOLUMN_D A, T_VE_BU_DISNUM_ZCOLUMN B,  T_VE_DB_ZCOLUMN C 
                           WHERE B.DISNUM_ZCOLUMN_ID = A.DISNUM_ZCOLUMN_ID  AND A.COLUMN_ID = C.COLUMN_ID ");
            spClient.Sql("ZCOLUMN_CODE", "  AND B.ZCOLUMN_CODE = @ZCOLUMN_CODE ");
            spClient.Sql("COLUMN_ID", "  AND A.COLUMN_ID = @COLUMN_ID ");
            spClient.Sql(" GROUP BY C.ZCOLUMN_NAME ");
            DataTable dtt = spClient.Query(dicParam, tran);

            #region 判断调整总额是否合理
            // The adjustment total may equal the import total but not exceed it; these reads index
            // Rows[0] directly, so the batch must have at least one matching detail row.
            int z_column = Convert.ToInt32(dtz.Rows[0][0]);
            int t_column = Convert.ToInt32(dtt.Rows[0][0]);
            if (t_column > z_column)
            {
                throw new DataAccessException("自定义列 " + dtt.Rows[0][1].ToString() + " 的调整不合理 调整总额必须小于导入总额！");

            }
            #endregion

            #endregion
           
            #region 判断结果
            // The zero-row check comes after the totals check, so when both fail the totals
            // message is the one thrown.
            if (intSave == 0)
                throw new DataAccessException("专营店 " + dicParam["DLR_SHORT_NAME"] + " 修改失败，请刷新后重试！");

           
            #endregion




            return result;
        }
        /// <summary>
        /// 修改审核状态
        /// </summary>
        /// <param name="dicParam"></param>
        public void IsChangeOK(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Only when no detail row anywhere is at audit status '0' or '1' are all headers at
            // '1' set to '2'.
            IDictionary<string, object> result = new Dictionary<string, object>();
            SqlQueryParser spClient = new SqlQueryParser();
            spClient.Sql(@"   select distinct  D.DISNUM_ZCOLUMN_ID from T_VE_BU_DISNUM_ZCOLUMN_D d where d.audit_status='1' or  d.audit_status='0' ");
            DataTable dt = spClient.Query(dicParam);
            if (dt.Rows.Count == 0)
            {
                 SqlQueryParser.Update(@" update  T_VE_BU_DISNUM_ZCOLUMN m set m.AUDIT_STATUS='2' where m.AUDIT_STATUS='1' ", dicParam, tran);
            }
        }

        /// <summary>
        /// 专营店变更指标审核发送
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public IDictionary<string, object> ZColumnChangeAudit(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            IDictionary<string, object> result = new Dictionary<string, object>();
            // Sets to '2' the detail rows of one dealer and type in the batch with the given
            // ZCOLUMN_CODE; the subquery picks that batch's DISNUM_ZCOLUMN_ID and the outer
            // conditions repeat dealer and type, so other dealers in the batch keep their status.
            SqlQueryParser.Update(@" UPDATE T_VE_BU_DISNUM_ZCOLUMN_D A
                                       SET A.AUDIT_STATUS = '2'
                                     WHERE A.DISNUM_ZCOLUMN_ID IN
                                    (SELECT B.DISNUM_ZCOLUMN_ID
                                        FROM T_VE_BU_DISNUM_ZCOLUMN_D A, T_VE_BU_DISNUM_ZCOLUMN B
                                        WHERE B.DISNUM_ZCOLUMN_ID = A.DISNUM_ZCOLUMN_ID
                                        AND B.ZCOLUMN_CODE = @ZCOLUMN_CODE 
                                        AND A.DLR_ID = @DLR_ID 
                                        AND A.ZCOLUMN_TYPE = @ZCOLUMN_TYPE )   
                                        AND A.DLR_ID = @DLR_ID 
                                        AND A.ZCOLUMN_TYPE = @ZCOLUMN_TYPE ", dicParam, tran, new string[]{ "ZCOLUMN_CODE", "DLR_ID", "ZCOLUMN_TYPE"});





            // The returned dictionary is always empty.
            return result;
        }

        /// <summary>
        /// Creates a new batch: checks, batch code, one header row, then one detail row per dealer
        /// and sheet column. Column 0 of dtImport holds the dealer short name and every other
        /// column header names a definition.
        /// </summary>
        public IDictionary<string, object> ImportZColumn(DbTransaction tran, IDictionary<string, object> dicParam)
        {

            IDictionary<string, object> result = new Dictionary<string, object>();

            SqlQueryParser spClient = new SqlQueryParser();
            System.Data.DataTable dt = new System.Data.DataTable();
            #region 验证导入数据
            // 判断添加的批次发送后是否全部审核通过
            String success = IsSucces(dicParam);
            // Any batch with a detail row still at '0' or '1' blocks a new import; each of the
            // three checks returns an empty string to pass and a message to fail.
            if (!StringHelper.IsNullOrEmpty(success))
            {
                throw new DataAccessException(success);
            }

            //判断导入的数据是否有重复行
            String Have = IsHave(dicParam);
            if (!StringHelper.IsNullOrEmpty(Have))
            {
                throw new DataAccessException(Have);
            }
            //判断导入的文档中相同的专营店是否只有一行
            String sameDlr = IsSameDlr(dicParam);
            if (!StringHelper.IsNullOrEmpty(sameDlr))
            {
                throw new DataAccessException(sameDlr);
            }
            #endregion 
           #region 保存导入
            #region 自定义批次编号

            // Batch codes are numeric text containing the current year and month; this month's
            // highest code plus one is the next, so a maximum ending 0007 gives one ending 0008.
            // MAX with no match returns one NULL row, which the Length test sends to the fallback.
            spClient.Sql("select   max(m.ZCOLUMN_CODE) as ZCOLUMN_CODE  from T_VE_BU_DISNUM_ZCOLUMN m   where m.ZCOLUMN_CODE like  '%'||to_char(sysdate,'YYYYMM')||'%' ");
            dt = spClient.Query(dicParam, tran);
            if (dt != null && dt.Rows.Count > 0 && dt.Rows[0][0].ToString().Trim().Length > 0)
            {
                dicParam["ZCOLUMN_CODE"] = string.Format("{0}", Convert.ToInt32(dt.Rows[0]["ZCOLUMN_CODE"].ToString()) + 1);
            }
            else
            {
                // The first code of a month is the four-digit year, two-digit month and 0001,
                // built from the application clock.
                dicParam["ZCOLUMN_CODE"] = DateTime.Now.ToString("yyyy") + DateTime.Now.ToString("MM") + "0001";
            }
            #endregion

            // The header ID is made here rather than by SYS_GUID() because every detail insert
            // below binds it as @DISNUM_ZCOLUMN_ID.
            dicParam["DISNUM_ZCOLUMN_ID"] = StringHelper.GetGUID();
            /* 保存节配额自定义列 */
            string sql = @"  INSERT INTO T_VE_BU_DISNUM_ZCOLUMN A 
                                    (
                                    A.DISNUM_ZCOLUMN_ID,/*节配额自定义列ID*/
                                    A.ZCOLUMN_MONTH,/*自定义列导入年月*/
                                    A.ZCOLUMN_CODE,/*自定义列导入编码*/
                                    A.MARK_BEGIN_DATE,
                                    A.MARK_END_DATE,
                                    A.audit_status, 
                                    A.CAR_BRAND_CODE,
                                    A.CREATOR,
                                    A.MODIFIER
                                    )
                                    VALUES
                                    (
                                    @DISNUM_ZCOLUMN_ID,
                                    @ZCOLUMN_MONTH,
                                    @ZCOLUMN_CODE,
                                    to_date( @MARK_BEGIN_DATE,'yyyy-mm-dd'),
                                    to_date(@MARK_END_DATE,'yyyy-mm-dd'),
                                    '1',
                                    @CAR_BRAND_CODE,
                                    @USER_ID,
                                    @USER_ID  )  ";
            // The header is inserted at audit status '1'; MARK_BEGIN_DATE and MARK_END_DATE must
            // be 'yyyy-mm-dd' text for TO_DATE.
            SqlQueryParser.Update(sql, dicParam, tran, "DISNUM_ZCOLUMN_ID", "ZCOLUMN_MONTH", "ZCOLUMN_CODE", "MARK_BEGIN_DATE", "MARK_END_DATE", "USER_ID", "CAR_BRAND_CODE");



            System.Data.DataTable dt1 = dicParam["dtImport"] as System.Data.DataTable;
            /* 数据 */
            int num = dt1.Rows.Count;
            int i = 0;
            int j = 0;

            for (int r = 0; r < dt1.Rows.Count; r++)
            {
                /* 专营店 */
                dicParam["DLR_SHORT_NAME"] = dt1.Rows[r][0].ToString();
                // An empty dealer cell stops the import with the 1-based row number, thrown as a
                // plain Exception.
                if (dicParam["DLR_SHORT_NAME"].ToString() == "")
                {
                    throw new Exception("第" + (r + 1) + "行专营店为空，请修改文档后重新导入！");

                }
                spClient.Clear();
                spClient.Sql("SELECT A.DLR_ID FROM T_MDM_ORG_DLR A WHERE 1 = 1 ");
                spClient.Sql("DLR_SHORT_NAME", "AND A.DLR_SHORT_NAME=@DLR_SHORT_NAME ");//店简称
                DataTable dtjxs = spClient.Query(dicParam, tran);

                if (dtjxs.Rows.Count == 0)
                {
                    throw new DataAccessException("专营店" + dicParam["DLR_SHORT_NAME"] + "不存在，请修改文档后重新导入！");

                }
                dicParam["DLR_ID"] = dtjxs.Rows[0][0].ToString();
                spClient.Clear();
                spClient.Sql("  SELECT A.DLR_ID FROM T_MDM_ORG_DLR A WHERE 1 = 1 ");
                spClient.Sql("DLR_ID", " AND A.DLR_ID=@DLR_ID ");
                spClient.Sql("CAR_BRAND_CODE", "AND A.CAR_BRAND_CODE=@CAR_BRAND_CODE ");
                DataTable dtdlr = spClient.Query(dicParam, tran);
                // The dealer must also belong to CAR_BRAND_CODE; the message shows CAR_BRAND_CN
                // from dicParam.
                if (dtdlr.Rows.Count == 0)
                    throw new DataAccessException(dicParam["CAR_BRAND_CN"] + "不存在专营店" + dicParam["DLR_SHORT_NAME"] + "请确认后导入！");

                bool b = true;
                // Every column after the first is a definition name taken unchanged from the
                // header, unlike ImportChangeZColumn, which cuts four characters.
                for (int k = 1; k < dt1.Columns.Count; k++)
                {/*循环添加每列导动态行导入列*/
                    /* 专营店的指标项名称 */

                    dicParam["ZCOLUMN_NAME"] = dt1.Columns[k].ColumnName.ToString();
                   

                    spClient.Clear();
                    // The same lookup as getColumID, but run inside tran.
                    spClient.Sql(@" SELECT A.COLUMN_ID
                          FROM T_VE_DB_ZCOLUMN A
                         WHERE  A.IS_ENABLE = '1'    ");
                    spClient.Sql("ZCOLUMN_NAME", "  AND A.ZCOLUMN_NAME = @ZCOLUMN_NAME ");
                    DataTable dtt = spClient.Query(dicParam, tran);
                    if (dtt.Rows.Count > 0)
                        dicParam["COLUMN_ID"] = dtt.Rows[0][0].ToString();
                    else
                    {
                        throw new DataAccessException("自定义列" + dicParam["ZCOLUMN_NAME"] + "不存在，请修改文档后重新导入！");

                    }

                    int iImport = 0;

                    string import = dt1.Rows[r][k].ToString().Trim();
                    // Blank cells become 0; other text must parse as an int or the import stops.
                    if (import == "")
                    { import = "0"; }
                    else
                    {
                        if (!int.TryParse(import, out iImport))
                            throw new DataAccessException("专营店" + dicParam["DLR_SHORT_NAME"] + "的导入数据错误，不能为非数字！");
                    }
                    dicParam["IMPORT_NNUM"] = iImport;


                    #region 指标导入值验证

                    /* 指标项导入值 */
                    if (!StringHelper.IsInter(dicParam["IMPORT_NNUM"].ToString()) || StringHelper.IsNullOrEmpty(dicParam["IMPORT_NNUM"]))
                        throw new DataAccessException("专营店 " + dicParam["DLR_SHORT_NAME"] + " 调整值应该为正整数且不能为空！");
                    #endregion
                    // Each detail row starts with CHANGE_NUM equal to IMPORT_NNUM, since the same
                    // value is bound twice, and audit status '0': a cell of 30 gives import 30 and
                    // adjustment 30.
                    string sql1 = @"INSERT INTO T_VE_BU_DISNUM_ZCOLUMN_D A
                                        (A.DISNUM_ZCOLUMN_D_ID,/*节配额自定义列明细ID*/
                                        A.DISNUM_ZCOLUMN_ID,/*节配额自定义列ID*/
                                        A.ZCOLUMN_TYPE,/*自定义类型ID*/
                                        A.DLR_ID,/*专营店ID*/
                                        A.COLUMN_ID,/*列ID*/
                                        A.CHANGE_NUM,/*调整值*/
                                        A.IMPORT_NNUM,/*导入值*/
                                        A.CREATOR,
                                        A.CAR_BRAND_CODE,
                                        A.AUDIT_STATUS,
                                        A.MODIFIER
                                        )
                                        VALUES
                                        (
                                         SYS_GUID(),
                                         @DISNUM_ZCOLUMN_ID,
                                         @ZCOLUMN_TYPE_ID,
                                         @DLR_ID,
                                         @COLUMN_ID,
                                         @IMPORT_NNUM,
                                         @IMPORT_NNUM,
                                         @USER_ID, 
                                         @CAR_BRAND_CODE,
                                         '0',
                                         @USER_ID     )";
                    /* 保存专营店的节配额指标项记录 */
                    SqlQueryParser.Update(sql1, dicParam, tran, "DISNUM_ZCOLUMN_ID", "ZCOLUMN_TYPE_ID", "DLR_ID", "COLUMN_ID", "IMPORT_NNUM", "USER_ID", "CAR_BRAND_CODE");
                }
                if (!b)
                {
                    i = i + 1;
                }
            }

            // In this method b keeps its initial true, so count equals the number of sheet rows
            // and modifycount is 0.
            result["count"] = num - i;
            result["modifycount"] = i;
            #endregion
            return result;

        }

        //判断添加的批次发送后是否全部审核通过
        public string IsSucces(IDictionary<string, object> dicParam)
        {
            string str = string.Empty;
            SqlQueryParser spClient = new SqlQueryParser();
            // Looks across all batches; the message quotes the first code returned, chosen with no
            // ORDER BY.
            spClient.Sql(@"  select distinct m.zcolumn_code
                                   from T_VE_BU_DISNUM_ZCOLUMN_D D, T_VE_BU_DISNUM_ZCOLUMN m
                                  where d.disnum_zcolumn_id = m.disnum_zcolumn_id
                                    and (d.audit_status = '1' or d.audit_status = '0')  ");
            DataTable dt = spClient.Query(dicParam);
            if (dt != null && dt.Rows.Count > 0)
            {
                str = "自定义导入批次编号：" + dt.Rows[0]["zcolumn_code"].ToString() + "还未全部审核通过，请先完成审核再进行下个批次导入！";
            }
            return str;
        }

        /// <summary>
        /// 判断导入的数据是否有重复行
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public string IsHave(IDictionary<string, object> dicParam)
        {
            string str = string.Empty;
            System.Data.DataTable dt1 = (System.Data.DataTable)dicParam["dtImport"];
            int a = dt1.Rows.Count;
            System.Data.DataView dv = new DataView(dt1);
            // ToTable(true) keeps rows distinct over all columns, so the drop in row count is how
            // many rows repeat an earlier one: 6 rows with 4 distinct give a message reporting 2.
            System.Data.DataTable dtt = dv.ToTable(true);
            int b = dtt.Rows.Count;
            if (a - b > 0)
                str = "您可能存在" + (a - b).ToString() + "行重复数据,请检查您需要导入的数据";

            return str;
        }
        /// <summary>
        /// 判断导入的文档中相同的专营店是否只有一行
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public string IsSameDlr(IDictionary<string, object> dicParam)
        {
            string str = string.Empty;
            System.Data.DataTable dt1 = (System.Data.DataTable)dicParam["dtImport"];
            List<string> list = new List<string>();
            foreach (DataRow dadart in dt1.Rows)
            {
                // Only column 0, the dealer short name, is compared, and List.Contains uses exact
                // case-sensitive string equality: 4 rows naming 3 dealers fail.
                if (!list.Contains(dadart[0].ToString()))
                    list.Add(dadart[0].ToString());
            }
            /*如果结果相等，则不存在重复的，否则存在重复的专营店*/
            if (list.Count < dt1.Rows.Count)
            {
                str = "存在重复的专营店,请检查要导入的文档！";
            }
            return str;
        }
    }
}
