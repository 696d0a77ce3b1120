/*
 * Replaces, lists and checks each dealer's prioritised warehouses per car brand in
 * T_VE_DB_CAR_STOCK_PRIORITY, with up to six priority slots per dealer and brand.
 * QueryDLRStockPriority turns the enabled priority rows into one row per dealer and brand, with
 * HIDn, STOCK_PRIORITY_IDn and UPDATE_CONTROL_IDn columns for slots 1 to 6. SaveDLRStockPriority
 * reads those same column names from an edited table. For each row it copies the existing slot
 * rows into the log table, deletes them by id plus UPDATE_CONTROL_ID, and then inserts one new row
 * for each filled HID slot. All writes run as Oracle BEGIN…END blocks through
 * DBHelper.UpdateDataInfo on the caller's transaction, built from the SQL-string helpers below.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    //专营店优先仓库设定
    public class DDLRStockPriorityConfig
    {
        #region 专营店优先仓库

        #region 保存专营店优先仓库设定

        /// <summary>
        /// 保存专营店优先仓库设定
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicIn">
        /// USER_ID:用户ID
        /// STOCKPRIORITY:设定的专营店优先仓库
        /// </param>
        public void SaveDLRStockPriority(DbTransaction tran, IDictionary<string, object> dicIn)
        {
            //获取专营店优先仓库设定
            DataTable dtStockPriority = (DataTable)dicIn["STOCKPRIORITY"];
            // The value under STOCKPRIORITY is cast straight to DataTable, so a value of another
            // type throws InvalidCastException before this check runs. A null or row-less table is
            // rejected here.
            if (dtStockPriority == null || dtStockPriority.Rows.Count == 0)
            {
                throw new DataAccessException("专营店优先仓库DataTable不存在");
            }
            // The USER_ID key must exist and its value must not be null, because ToString is
            // called on it; only an empty string reaches the DataAccessException.
            if (string.IsNullOrEmpty(dicIn["USER_ID"].ToString()))
            {
                throw new DataAccessException("USER_ID不存在");
            }
            //新增
            string strAddSql = string.Empty;
            //删除
            string strDelSql = string.Empty;

            //sql拼接次数计数器
            int counter = 0;
            //每次拼接200次，切换一个sql
            int nPerSql = 200;
            //新增Sql
            StringBuilder sbAddSql = new StringBuilder("BEGIN ");
            //删除Sql
            StringBuilder sbDelSql = new StringBuilder("BEGIN ");

            //临时字典
            IDictionary<string, string> dicTmpParm = dicIn.DicConstructWithChange();

            //遍历专营店优先仓库设定数据集
            foreach (DataRow drPriority in dtStockPriority.Rows)
            {
                //检查专营店ID
                if (string.IsNullOrEmpty(drPriority["DLR_ID"].ToString()))
                {
                    // DBNull.ToString returns an empty string, so a DBNull DLR_ID also lands here.
                    // A table with no DLR_ID column throws ArgumentException from the DataRow
                    // indexer instead.
                    throw new DataAccessException("DLR_ID不存在");
                }
                //检查品牌编码
                if (string.IsNullOrEmpty(drPriority["CAR_BRAND_CODE"].ToString()))
                {
                    // Same rule as DLR_ID: the dealer and brand pair identifies which existing
                    // slot rows are replaced, so both must be non-empty for every row before any
                    // SQL for that row runs.
                    throw new DataAccessException("CAR_BRAND_CODE不存在");
                }

                // dicTmpParm is shared by all rows and every key is overwritten here. Its DLR_ID
                // and CAR_BRAND_CODE become the parameters of the lookup query below, and the
                // insert step reuses the same dictionary.
                dicTmpParm["DLR_ID"] = drPriority["DLR_ID"].ToString();
                dicTmpParm["CAR_BRAND_CODE"] = drPriority["CAR_BRAND_CODE"].ToString();
                dicTmpParm["USER_ID"] = dicIn["USER_ID"].ToString();
                // STATUS is set to "false" at the start of every row and to "true" at the end, so
                // after the loop it holds "true"; nothing else in this method reads it.
                dicTmpParm["STATUS"] = "false";//停用

                // The flag becomes true if any one of STOCK_PRIORITY_ID1..6 is non-empty. It does
                // not require that id to sit in the same slot as a non-empty UPDATE_CONTROL_ID;
                // that pairing is checked per slot further down.
                bool bExistId = false;//标记专营店仓库优先度ID存在标记
                //如果有专营店优先仓库ID不为空
                for (int i = 1; i <= 6; i++)
                {
                    if (!string.IsNullOrEmpty(drPriority["STOCK_PRIORITY_ID" + i].ToString()))
                    {
                        bExistId = true;
                    }
                }

                // The flag becomes true if any UPDATE_CONTROL_ID1..6 is non-empty. Only when both
                // flags are true does the row go through the log-and-delete step; a row with
                // neither flag set skips straight to inserting new slots.
                bool bExistUpFlag = false;//标记专营店仓库优先度并发标记存在标记

                for (int i = 1; i <= 6; i++)
                {
                    if (!string.IsNullOrEmpty(drPriority["UPDATE_CONTROL_ID" + i].ToString()))
                    {
                        bExistUpFlag = true;
                    }
                }

                //如果专营店优先仓库ID和并发控制标记存在
                if (bExistId && bExistUpFlag)
                {
                    // Index 0 holds slot 1 and index 5 holds slot 6, so arrPriorityIDs[i] and
                    // arrUpFlags[i] always describe the same slot.
                    string[] arrPriorityIDs = new string[6];
                    for (int i = 0; i < 6; i++)
                    {
                        arrPriorityIDs[i] = drPriority["STOCK_PRIORITY_ID" + (i + 1)].ToString();
                    }
                    string[] arrUpFlags = new string[6];
                    for (int i = 0; i < 6; i++)
                    {
                        arrUpFlags[i] = drPriority["UPDATE_CONTROL_ID" + (i + 1)].ToString();
                    }

                    #region 检查数据库中有无数据再进行记录日志和update工作

                    //构建查询品牌下专营店优先仓库数据sql
                    SqlQueryParser sqlParser = new SqlQueryParser();
                    // Looks up the dealer and brand pair among rows with IS_ENABLE '1' or '0',
                    // using the DLR_ID and CAR_BRAND_CODE just placed in dicTmpParm. The selected
                    // columns are not read afterwards.
                    sqlParser.Sql(@"SELECT B.CAR_STOCK_HOUSE_ID, B.CREATOR, B.CREATED_DATE, B.UPDATE_CONTROL_ID
                                  FROM T_VE_DB_CAR_STOCK_PRIORITY B
                                 WHERE B.IS_ENABLE IN ('1', '0')")
                              .Sql("CAR_BRAND_CODE",
                                   @"   AND B.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.CHAR)
                              .Sql("DLR_ID",
                                   @"  AND B.DLR_ID = @DLR_ID", DbDataType.CHAR)
                              .Sql(@"  /*根据专营店ID和品牌  组合确定一组数据，返回主键ID,创建人，创建时间 用于更新操作*/");


                    // Only whether this returns any row decides the path. With at least one row,
                    // the slots are logged and deleted; with a null or empty result, the row is
                    // treated as a concurrency failure and a ConcurrencyException is thrown.
                    DataTable dtDB = sqlParser.Query(dicTmpParm);

                    // A separate dictionary is built for the two SQL builders so that the per-slot
                    // keys do not disturb dicTmpParm. It is cleared and refilled for each slot.
                    if (dtDB != null && dtDB.Rows.Count > 0)
                    {
                        //临时字典
                        IDictionary<string, string> dictemp = dicIn.DicConstructWithChange();

                        //拼接删除和插入日志SQL
                        for (int i = 0; i < arrPriorityIDs.Length; i++)
                        {
                            // A slot is logged and deleted only when both its id and its
                            // UPDATE_CONTROL_ID are non-empty. Example: id1..3 and flags1..3 are
                            // filled and slots 4..6 are empty, so counter reaches 3 and three
                            // statements are appended to each block.
                            if (!string.IsNullOrEmpty(arrPriorityIDs[i]) && !string.IsNullOrEmpty(arrUpFlags[i]))
                            {
                                counter++;

                                // Clear comes before Add because Add throws on a key that already
                                // exists, and the dictionary keeps the previous slot's keys.
                                dictemp.Clear();
                                dictemp.Add("STOCK_PRIORITY_ID", arrPriorityIDs[i]);
                                dictemp.Add("UPDATE_CONTROL_ID", arrUpFlags[i]);
                                dictemp.Add("USER_ID", dicIn["USER_ID"].ToString());
                                //专营店仓库优先度日志新增
                                strAddSql = this.getSaveStorePriorityLogSql(dictemp);
                                // Both builders throw DataAccessException if the id or the control
                                // id is empty, but the check above already guarantees they are
                                // filled.
                                strDelSql = this.getDelStorePrioritySql(dictemp);//删除

                                // The log and delete builders return SQL without a trailing
                                // semicolon, so "; " is appended to separate the statements inside
                                // the BEGIN block. SQL that already ends in ";" gets only a space.
                                if (!strAddSql.Trim().EndsWith(";"))
                                {
                                    sbAddSql.Append(strAddSql.Trim() + "; ");
                                }
                                else
                                {
                                    sbAddSql.Append(strAddSql.Trim() + " ");
                                }


                                if (!strDelSql.Trim().EndsWith(";"))
                                {
                                    sbDelSql.Append(strDelSql.Trim() + "; ");
                                }
                                else
                                {
                                    sbDelSql.Append(strDelSql.Trim() + " ");
                                }

                            }

                            // With six slots, counter can never reach nPerSql (200) inside one
                            // row. The flush therefore always happens at i == 5, the last slot,
                            // and each block runs once per row.
                            if (counter == nPerSql || i == arrPriorityIDs.Length - 1)
                            {
                                // The log block runs before the delete block because each log
                                // statement copies its row from T_VE_DB_CAR_STOCK_PRIORITY. After
                                // the delete, that source row would be gone.
                                sbAddSql.Append("END;");

                                // The value under StaticConstant.UNIQUE_FLAG in the input
                                // dictionary is passed to every UpdateDataInfo call, so the caller
                                // must supply that key. A missing key throws from the indexer.
                                int nAddCount = DBHelper.UpdateDataInfo(sbAddSql.ToString(), dicIn[StaticConstant.UNIQUE_FLAG].ToString(), tran);

                                // A result of zero or less is reported as a ConcurrencyException.
                                // This aborts the whole save partway through, leaving to the
                                // caller's transaction whatever this method has already executed.
                                if (nAddCount <= 0)
                                {
                                    //新增专营店优先仓库日志如果失败
                                    //抛出异常，标记后续动作对应的真实错误信息
                                    throw new ConcurrencyException("记录专营店仓库优先度日志失败！");
                                }
                                // The builder is reset to "BEGIN " so the insert phase below can
                                // reuse sbAddSql for its own block.
                                sbAddSql.Clear();
                                sbAddSql.Append("BEGIN ");

                                sbDelSql.Append("END;");

                                // The delete block matches on both STOCK_PRIORITY_ID and
                                // UPDATE_CONTROL_ID. If the row was rewritten since it was read,
                                // so that its control id changed, the WHERE clause finds nothing
                                // to delete.
                                int nDelCount = DBHelper.UpdateDataInfo(sbDelSql.ToString(), dicIn[StaticConstant.UNIQUE_FLAG].ToString(), tran);
                                if (nDelCount <= 0)
                                {
                                    //删除专营店优先仓库如果失败
                                    //删除专营店优先仓库
                                    //抛出异常，标记后续动作对应的真实错误信息
                                    throw new ConcurrencyException("删除专营店仓库优先度失败！");
                                }
                                sbDelSql.Clear();
                                sbDelSql.Append("BEGIN ");
                                // Resetting counter keeps the 200-statement batching correct if
                                // more statements were added after a flush.
                                counter = 0;
                            }

                        }

                    }
                    else
                    {
                        //查询当前专营店品牌仓库优先度数据失败
                        //抛出异常，标记后续动作对应的真实错误信息
                        throw new ConcurrencyException("记录专营店仓库优先度日志失败！");
                    }

                    #endregion
                }

                // Starts the insert count for this row at zero, whether or not the log-and-delete
                // step ran.
                counter = 0;//重置计数器

                //拼接新增sql
                for (int i = 1; i <= 6; i++)
                {
                    // The DataRow indexer returns DBNull for empty cells, not null, so the
                    // IsNullOrEmpty test on ToString is what actually skips an empty slot.
                    if (drPriority["HID" + i] != null && !string.IsNullOrEmpty(drPriority["HID" + i].ToString()))
                    {
                        counter++;

                        // Each new row gets a fresh id from StringHelper.GetGUID, and the database
                        // assigns the new UPDATE_CONTROL_ID through SYS_GUID() in the insert SQL.
                        dicTmpParm["STOCK_PRIORITY_ID"] = StringHelper.GetGUID();
                        // The insert SQL reads this string with TO_DATE and the mask 'YYYY-MM-DD
                        // HH24:MI:SS', so the current culture's default DateTime format must
                        // produce text in that shape.
                        dicTmpParm["CREATED_DATE"] = DateTime.Now.ToString();
                        dicTmpParm["CAR_STOCK_HOUSE_ID"] = drPriority["HID" + i].ToString();
                        // The slot number becomes the priority. Example: if only HID1 and HID3 are
                        // filled, the new rows get PRIORITY '1' and '3', and no row has priority
                        // '2'.
                        dicTmpParm["PRIORITY"] = "" + i;
                        // All slots of one dealer and brand row share the single STORE_SHOW_STATUS
                        // column. QueryDLRStockPriority fills it from the lowest-numbered slot
                        // that has a value.
                        dicTmpParm["STORE_SHOW_STATUS"] = drPriority["STORE_SHOW_STATUS"].ToString();
                        dicTmpParm["DLR_ID"] = drPriority["DLR_ID"].ToString();
                        dicTmpParm["CAR_BRAND_CODE"] = drPriority["CAR_BRAND_CODE"].ToString();
                        dicTmpParm["USER_ID"] = dicIn["USER_ID"].ToString();
                        // getAddStorePrioritySql reads REMARK without checking that the key
                        // exists, so the key must be present, even if empty.
                        dicTmpParm["REMARK"] = string.Empty;

                        //生成insert sql
                        strAddSql = this.getAddStorePrioritySql(dicTmpParm);

                        // The insert SQL already ends in ");", so this branch appends "; " only if
                        // that text ever changes; the else branch normally adds just a space.
                        if (!strAddSql.Trim().EndsWith(";"))
                        {
                            sbAddSql.Append(strAddSql.Trim() + "; ");
                        }
                        else
                        {
                            sbAddSql.Append(strAddSql.Trim() + " ");
                        }

                    }

                    // The counter > 0 test stops an empty "BEGIN END;" block from running when a
                    // row has no HID values. In that case the row's old slots are deleted and
                    // nothing is inserted.
                    if (counter > 0 && (counter == nPerSql || i == 6))
                    {
                        sbAddSql.Append("END;");
                        // One block holds all inserts for the row; a result of zero or less is
                        // raised as a ConcurrencyException.
                        int nPriorityCnt = DBHelper.UpdateDataInfo(sbAddSql.ToString(), dicIn[StaticConstant.UNIQUE_FLAG].ToString(), tran);

                        if (nPriorityCnt <= 0)
                        {
                            //保存专营店优先仓库如果失败
                            //抛出异常，标记后续动作对应的真实错误信息
                            throw new ConcurrencyException("保存专营店仓库优先度失败！");
                        }
                        // The reset leaves sbAddSql holding "BEGIN " for the next row's log block.
                        sbAddSql.Clear();
                        sbAddSql.Append("BEGIN ");
                        counter = 0;
                    }

                }

                // Both flags are declared inside the loop body, so each row starts with fresh
                // false values no matter what happens here.
                bExistId = false;//标记专营店仓库优先度ID存在标记
                bExistUpFlag = false;//标记专营店仓库优先度并发标记存在标记

                // dicTmpParm outlives the loop, so this value stays in it after the last row.
                dicTmpParm["STATUS"] = "true";//启用
            }
        }

        /// <summary>
        /// 转义sql字符串中的单引号
        /// </summary>
        /// <param name="value">原始值</param>
        /// <returns>转义后的值</returns>
        private static string EscapeSql(string value)
        {
            // Doubling single quotes keeps a value inside its SQL string literal. Example: A'B
            // becomes A''B. Null passes through as null, and StringBuilder.Append then adds
            // nothing.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 生成删除仓库优先度设定sql
        /// </summary>
        /// <param name="dicIn">STOCK_PRIORITY_ID UPDATE_CONTROL_ID</param>
        /// <returns>返回删除sql</returns>
        public string getDelStorePrioritySql(IDictionary<string, string> dicIn)
        {
            // Both ids are required because the DELETE matches on the pair; an empty control id
            // would produce a WHERE clause that matches no row.
            if (!dicIn.ContainsKey("STOCK_PRIORITY_ID") || string.IsNullOrEmpty(dicIn["STOCK_PRIORITY_ID"]))
            {
                throw new DataAccessException("STOCK_PRIORITY_ID参数不存在");
            }
            if (!dicIn.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicIn["UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("UPDATE_CONTROL_ID参数不存在");
            }

            // Builds DELETE … WHERE STOCK_PRIORITY_ID = '<id>' AND UPDATE_CONTROL_ID = '<control
            // id>' with both values escaped and no trailing semicolon. The caller adds the
            // separator when it places this inside a block.
            StringBuilder sbDelSql = new StringBuilder();
            sbDelSql.Append(@"DELETE FROM T_VE_DB_CAR_STOCK_PRIORITY A
                                WHERE A.STOCK_PRIORITY_ID = '");
            sbDelSql.Append(EscapeSql(dicIn["STOCK_PRIORITY_ID"]) + "'");
            sbDelSql.Append(@"  AND A.UPDATE_CONTROL_ID = '" + EscapeSql(dicIn["UPDATE_CONTROL_ID"]) + "'");

            return sbDelSql.ToString();
        }

        /// <summary>
        /// 生成T_VE_DB_CAR_STOCK_PRIORITY_LOG记录sql
        /// </summary>
        /// <param name="dicIn">STOCK_PRIORITY_ID USER_ID UPDATE_CONTROL_ID</param>
        /// <returns>返回日志记录sql</returns>
        public string getSaveStorePriorityLogSql(IDictionary<string, string> dicIn)
        {
            // All three keys are required: the two ids select the source row, and USER_ID becomes
            // the log's MODIFIER.
            if (!dicIn.ContainsKey("STOCK_PRIORITY_ID") || string.IsNullOrEmpty(dicIn["STOCK_PRIORITY_ID"]))
            {
                throw new DataAccessException("STOCK_PRIORITY_ID参数不存在");
            }
            if (!dicIn.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicIn["UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("UPDATE_CONTROL_ID参数不存在");
            }
            if (!dicIn.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicIn["USER_ID"]))
            {
                throw new DataAccessException("USER_ID参数不存在");
            }

            StringBuilder sbAddSql = new StringBuilder();
            // An INSERT … SELECT copies the current priority row into
            // T_VE_DB_CAR_STOCK_PRIORITY_LOG. Every column is copied as is except MODIFIER and
            // LAST_UPDATED_DATE, which are replaced below.
            sbAddSql.Append(@"INSERT INTO T_VE_DB_CAR_STOCK_PRIORITY_LOG A /*整车仓库优先度日志*/
                                              (A.STOCK_PRIORITY_ID,
                                               A.CAR_STOCK_HOUSE_ID,
                                               A.PRIORITY,
                                               A.STORE_SHOW_STATUS,
                                               A.REMARK,
                                               A.CAR_BRAND_CODE,
                                               A.DLR_ID,
                                               A.CREATOR,
                                               A.CREATED_DATE,
                                               A.MODIFIER,
                                               A.LAST_UPDATED_DATE,
                                               A.IS_ENABLE,
                                               A.SDP_USER_ID,
                                               A.SDP_ORG_ID,
                                               A.UPDATE_CONTROL_ID)
                                              SELECT A.STOCK_PRIORITY_ID, /*优先度ID*/
                                                     A.CAR_STOCK_HOUSE_ID, /*整车仓库ID*/
                                                     A.PRIORITY, /*优先级别#说明： 设置为1、2、3……*/
                                                     A.STORE_SHOW_STATUS, /*仓库显示状态  采购单状态 # 1*/
                                                     A.REMARK, /*备注*/
                                                     A.CAR_BRAND_CODE, /*品牌编码*/
                                                     A.DLR_ID, /*专营店ID*/
                                                     A.CREATOR, /*创建人*/
                                                     A.CREATED_DATE, /*创建时间*/");
            // The escaped user id is inserted as a quoted literal in the MODIFIER position of the
            // SELECT list.
            sbAddSql.Append("'" + EscapeSql(dicIn["USER_ID"]) + "'");
            sbAddSql.Append(@" , /*最后更新人员*/
                                                     SYSDATE, /*最后更新时间*/
                                                     A.IS_ENABLE, /*是否可用*/
                                                     A.SDP_USER_ID, /*SDP用户ID*/
                                                     A.SDP_ORG_ID, /*SDP组织ID*/
                                                     A.UPDATE_CONTROL_ID /*并发控制字段*/
                                                FROM T_VE_DB_CAR_STOCK_PRIORITY A /*整车仓库优先度*/");
            // This uses the same id and control id pair as the DELETE. The log copy and the delete
            // therefore touch the same row, and a stale control id makes both of them match
            // nothing.
            sbAddSql.Append(@"    WHERE A.STOCK_PRIORITY_ID = '" + EscapeSql(dicIn["STOCK_PRIORITY_ID"]) + "'");
            sbAddSql.Append(@"       AND A.UPDATE_CONTROL_ID = '" + EscapeSql(dicIn["UPDATE_CONTROL_ID"]) + "'");

            return sbAddSql.ToString();
        }

        /// <summary>
        /// 生成专营店优先仓库设定sql
        /// </summary>
        /// <param name="dicIn"></param>
        /// <returns>返回新增sql</returns>
        public string getAddStorePrioritySql(IDictionary<string, string> dicIn)
        {
            // Builds one INSERT with literal VALUES from dicIn. Every key read here must be
            // present, or the indexer throws; there is no validation step in this method.
            StringBuilder sbBigSql = new StringBuilder();
            sbBigSql.Append(@"INSERT INTO T_VE_DB_CAR_STOCK_PRIORITY /*整车仓库优先度*/
                          (STOCK_PRIORITY_ID,
                           CAR_STOCK_HOUSE_ID,
                           PRIORITY,
                           STORE_SHOW_STATUS,
                           REMARK,
                           CAR_BRAND_CODE,
                           DLR_ID,
                           CREATOR,
                           CREATED_DATE,
                           MODIFIER,
                           LAST_UPDATED_DATE,
                           IS_ENABLE,
                           UPDATE_CONTROL_ID)
                        VALUES
                          ('").Append(EscapeSql(dicIn["STOCK_PRIORITY_ID"]))
                           .Append(@"', /*STOCK_PRIORITY_ID:优先度ID*/'")
                           .Append(EscapeSql(dicIn["CAR_STOCK_HOUSE_ID"]))
                           .Append(@"', /*CAR_STOCK_HOUSE_ID:整车仓库ID*/ '")
                           .Append(EscapeSql(dicIn["PRIORITY"]))
                           .Append(@"', /*PRIORITY:优先级别#说明： 设置为1、2、3……*/'")
                           .Append(EscapeSql(dicIn["STORE_SHOW_STATUS"]))
                           .Append(@"', /*STORE_SHOW_STATUS:仓库显示状态  采购单状态 # 1*/'")
                           .Append(EscapeSql(dicIn["REMARK"]))
                           .Append(@"', /*REMARK:备注*/'")
                           .Append(EscapeSql(dicIn["CAR_BRAND_CODE"]))
                           .Append(@"', /*CAR_BRAND_CODE:品牌编码*/'")
                           .Append(EscapeSql(dicIn["DLR_ID"]))
                           .Append(@"', /*DLR_ID:专营店ID*/'")
                           .Append(EscapeSql(dicIn["USER_ID"]))
                           .Append(@"', /*CREATOR:创建人*/ TO_DATE('")
                           .Append(EscapeSql(dicIn["CREATED_DATE"]))
                           .Append(@"', 'YYYY-MM-DD HH24:MI:SS'), /*CREATED_DATE:创建时间*/'")
                           .Append(EscapeSql(dicIn["USER_ID"]))
                           .Append(@"', /*MODIFIER:最后更新人员*/
                           SYSDATE, /*LAST_UPDATED_DATE:最后更新时间*/
                           1, /*IS_ENABLE:是否可用*/
                           SYS_GUID() /*UPDATE_CONTROL_ID:并发控制字段*/);");

            // The returned SQL ends with ");", which SaveDLRStockPriority detects so that it does
            // not add a second semicolon.
            return sbBigSql.ToString();
        }

        /// <summary>
        /// 启用停用专营店设置
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicIn"></param>
        private void UpdateStoreCashDealer(DbTransaction tran, IDictionary<string, string> dicIn)
        {
            //检查专营店ID
            if (!dicIn.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicIn["DLR_ID"]))
            {
                // DLR_ID selects which T_VE_DB_STORE_CASH_DEALER rows the update touches.
                throw new DataAccessException("DLR_ID参数不存在");
            }
            //检查状态，启用还是停用
            if (!dicIn.ContainsKey("STATUS") || string.IsNullOrEmpty(dicIn["STATUS"]))
            {
                // STATUS must be text that Convert.ToBoolean accepts, which is "true" or "false"
                // in any letter case; other text throws FormatException.
                throw new DataAccessException("STATUS参数不存在");
            }

            // The result is written back into the caller's dictionary as IS_ENABLE, "1" when
            // STATUS is true and "0" when it is false, and the update below reads it as a
            // parameter.
            if (Convert.ToBoolean(dicIn["STATUS"]))//启用专营店优先仓库需要启用专营店和资金
            {
                dicIn["IS_ENABLE"] = "1";
            }
            else
            {
                dicIn["IS_ENABLE"] = "0";
            }

            // The statement sets MODIFIER, LAST_UPDATED_DATE, IS_ENABLE and a new SYS_GUID()
            // UPDATE_CONTROL_ID. The update applies to every row of the dealer whose IS_ENABLE is
            // '0' or '1'.
            SqlQueryParser sqlParser = new SqlQueryParser();
            sqlParser.Sql(@"UPDATE T_VE_DB_STORE_CASH_DEALER A /*操作专营店仓库优先度前停用，操作完毕启用，本过程中记录日志*/");
            sqlParser.Sql("USER_ID", @" SET A.MODIFIER = @USER_ID", DbDataType.CHAR)
                     .Sql(@", /*最后更新人员*/
                               A.LAST_UPDATED_DATE = SYSDATE, /*最后更新时间*/")
                     .Sql("IS_ENABLE", @"  A.IS_ENABLE         = @IS_ENABLE ", DbDataType.CHAR)
                     .Sql(@",
                               A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/")
                     .Sql("DLR_ID", @"   WHERE A.DLR_ID = @DLR_ID", DbDataType.CHAR)
                     .Sql(@"     AND A.IS_ENABLE IN ('0', '1')");

            // Zero updated rows, meaning the dealer has no row in those two states, is raised as a
            // ConcurrencyException.
            if (sqlParser.Update(dicIn) <= 0)
            {
                throw new ConcurrencyException("启用停用仓库资金专营店设置失败！");
            }
        }

        /// <summary>
        /// 记录仓库资金专营店设置日志
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicIn"></param>
        private void AddStoreCashDealerLog(DbTransaction tran, IDictionary<string, string> dicIn)
        {
            //检查专营店ID
            if (!dicIn.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicIn["DLR_ID"]))
            {
                // DLR_ID limits the copied rows to one dealer.
                throw new DataAccessException("DLR_ID参数不存在");
            }

            // An INSERT … SELECT writes one log row, with its own SYS_GUID() id, for each of the
            // dealer's T_VE_DB_STORE_CASH_DEALER rows that has IS_ENABLE '0'. It therefore finds
            // rows only after they have been set to '0', as UpdateStoreCashDealer does when STATUS
            // is false.
            SqlQueryParser sqlParser = new SqlQueryParser();
            sqlParser.Sql(@"INSERT INTO T_VE_DB_STORE_CASH_DEALER_LOG
                              (STORE_CASH_DEALER_LOG_ID,
                               CAR_STOCK_HOUSE_ID,
                               PURCASH_TYPE_ID,
                               BASE_SERIES_ID,
                               DLR_ID,
                               CAR_BRAND_CODE,
                               OPERATE_TYPE,
                               CREATOR,
                               MODIFIER,
                               IS_ENABLE)
                              SELECT SYS_GUID() AS STORE_CASE_DEALER_LOG_ID,
                                     A.CAR_STOCK_HOUSE_ID, /*整车仓库ID*/
                                     A.PURCASH_TYPE_ID, /*采购资金类型ID*/
                                     A.BASE_SERIES_ID, /*基准车系ID*/
                                     A.DLR_ID, /*专营店ID*/
                                     A.CAR_BRAND_CODE, /*品牌编码*/
                                     '操作类型' AS OPERATE_TYPE, /*操作类型*/")
                     .Sql("USER_ID", @" @USER_ID AS CREATOR, ", DbDataType.CHAR)
                     .Sql("USER_ID", @" @USER_ID AS MODIFIER,", DbDataType.CHAR)
                     .Sql(@"  A.IS_ENABLE /*是否可用*/
                                FROM T_VE_DB_STORE_CASH_DEALER A
                               WHERE A.IS_ENABLE = '0'")
                     .Sql("DLR_ID", @"   AND DLR_ID = @DLR_ID", DbDataType.CHAR)
                     .Sql(@"   /*记录仓库资金专营店设置日志*/");

            // Zero inserted rows, meaning the dealer has no row with IS_ENABLE '0', is raised as a
            // ConcurrencyException.
            if (sqlParser.Update(dicIn) <= 0)
            {
                throw new ConcurrencyException("记录仓库资金专营店日志失败！");
            }
        }
        #endregion

        #region 查询专营店优先仓库设定

        /// <summary>
        /// 查询专营店优先仓库设定
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam">
        /// CAR_BRAND_CODE:品牌编码
        /// DLR_IDS:专营店ID字符串
        /// </param>
        /// <returns>
        /// AREA_NAME
        /// BIG_AREA_NAME
        /// SMALL_AREA_NAME
        /// PROVINCE_NAME
        /// CITY_NAME
        /// DLR_ID
        /// DLR_SHORT_NAME
        /// CAR_BRAND_CODE
        /// CAR_BRAND_CN
        /// CAR_HOUSE_NAME1
        /// CAR_HOUSE_NAME2
        /// CAR_HOUSE_NAME3
        /// CAR_HOUSE_NAME4
        /// CAR_HOUSE_NAME5
        /// CAR_HOUSE_NAME6
        /// HID1
        /// HID2
        /// HID3
        /// HID4
        /// HID5
        /// HID6
        /// UPDATE_CONTROL_ID1
        /// UPDATE_CONTROL_ID2
        /// UPDATE_CONTROL_ID3
        /// UPDATE_CONTROL_ID4
        /// UPDATE_CONTROL_ID5
        /// UPDATE_CONTROL_ID6
        /// STOCK_PRIORITY_ID1
        /// STOCK_PRIORITY_ID2
        /// STOCK_PRIORITY_ID3
        /// STOCK_PRIORITY_ID4
        /// STOCK_PRIORITY_ID5
        /// STOCK_PRIORITY_ID6
        /// STORE_SHOW_STATUS
        /// </returns>
        public DataTable QueryDLRStockPriority(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            //构建查询sql
            SqlQueryParser sqlParser = new SqlQueryParser();

            // Builds one row for each dealer and brand in the view and left joins one subquery per
            // priority level 1 to 6, each limited to enabled priority rows with an enabled
            // warehouse. A pair with no row at some level gets nulls in that slot's columns. If
            // two enabled rows share the same level, the output row for that pair is repeated once
            // per match.
            sqlParser.Sql(@"SELECT DI.AREA_NAME, /*地区名称*/
                                   DI.BIG_AREA_NAME, /*大区名称*/
                                   DI.SMALL_AREA_NAME, /*小区名称*/
                                   DI.PROVINCE_NAME, /*省份名称*/
                                   DI.CITY_NAME, /*城市名称*/
                                   DI.DLR_ID, /*专营店ID*/
                                   DI.DLR_SHORT_NAME, /*专营店简称*/
                                   DI.CAR_SALE_BRAND_CODE CAR_BRAND_CODE, /*品牌编码*/
                                   DI.CAR_SALE_BRAND_CN CAR_BRAND_CN, /*品牌*/
                                   A1.CAR_HOUSE_NAME CAR_HOUSE_NAME1,
                                   A2.CAR_HOUSE_NAME CAR_HOUSE_NAME2,
                                   A3.CAR_HOUSE_NAME CAR_HOUSE_NAME3,
                                   A4.CAR_HOUSE_NAME CAR_HOUSE_NAME4,
                                   A5.CAR_HOUSE_NAME CAR_HOUSE_NAME5,
                                   A6.CAR_HOUSE_NAME CAR_HOUSE_NAME6,
                                   A1.CAR_STOCK_HOUSE_ID HID1,
                                   A2.CAR_STOCK_HOUSE_ID HID2,
                                   A3.CAR_STOCK_HOUSE_ID HID3,
                                   A4.CAR_STOCK_HOUSE_ID HID4,
                                   A5.CAR_STOCK_HOUSE_ID HID5,
                                   A6.CAR_STOCK_HOUSE_ID HID6,
                                   A1.UPDATE_CONTROL_ID UPDATE_CONTROL_ID1,
                                   A2.UPDATE_CONTROL_ID UPDATE_CONTROL_ID2,
                                   A3.UPDATE_CONTROL_ID UPDATE_CONTROL_ID3,
                                   A4.UPDATE_CONTROL_ID UPDATE_CONTROL_ID4,
                                   A5.UPDATE_CONTROL_ID UPDATE_CONTROL_ID5,
                                   A6.UPDATE_CONTROL_ID UPDATE_CONTROL_ID6,
                                   A1.STOCK_PRIORITY_ID STOCK_PRIORITY_ID1,
                                   A2.STOCK_PRIORITY_ID STOCK_PRIORITY_ID2,
                                   A3.STOCK_PRIORITY_ID STOCK_PRIORITY_ID3,
                                   A4.STOCK_PRIORITY_ID STOCK_PRIORITY_ID4,
                                   A5.STOCK_PRIORITY_ID STOCK_PRIORITY_ID5,
                                   A6.STOCK_PRIORITY_ID STOCK_PRIORITY_ID6,
                                   CASE
                                     WHEN A1.STORE_SHOW_STATUS IS NOT NULL THEN
                                      A1.STORE_SHOW_STATUS
                                     WHEN A2.STORE_SHOW_STATUS IS NOT NULL THEN
                                      A2.STORE_SHOW_STATUS
                                     WHEN A3.STORE_SHOW_STATUS IS NOT NULL THEN
                                      A3.STORE_SHOW_STATUS
                                     WHEN A4.STORE_SHOW_STATUS IS NOT NULL THEN
                                      A4.STORE_SHOW_STATUS
                                     WHEN A5.STORE_SHOW_STATUS IS NOT NULL THEN
                                      A5.STORE_SHOW_STATUS
                                     WHEN A6.STORE_SHOW_STATUS IS NOT NULL THEN
                                      A6.STORE_SHOW_STATUS
                                     ELSE
                                      ''
                                   END AS STORE_SHOW_STATUS
                              FROM V_CYVATRA_DLR_SALE_BRAND_INFO DI
                              LEFT JOIN (SELECT A.DLR_ID,
                                                A.CAR_BRAND_CODE,
                                                A.STORE_SHOW_STATUS,
                                                B.CAR_HOUSE_NAME,
                                                B.CAR_STOCK_HOUSE_ID,
                                                A.UPDATE_CONTROL_ID,
                                                A.STOCK_PRIORITY_ID
                                           FROM T_VE_DB_CAR_STOCK_PRIORITY A
                                          INNER JOIN T_VE_DB_CAR_STOCK_HOUSE B ON A.CAR_STOCK_HOUSE_ID =
                                                                                  B.CAR_STOCK_HOUSE_ID
                                                                              AND A.IS_ENABLE = '1'
                                                                              AND B.IS_ENABLE = '1'
                                                                              AND A.PRIORITY = '1') A1 ON DI.DLR_ID =
                                                                                                          A1.DLR_ID
                                                                                                      AND DI.CAR_SALE_BRAND_CODE =
                                                                                                          A1.CAR_BRAND_CODE
                              LEFT JOIN (SELECT A.DLR_ID,
                                                A.CAR_BRAND_CODE,
                                                A.STORE_SHOW_STATUS,
                                                B.CAR_HOUSE_NAME,
                                                B.CAR_STOCK_HOUSE_ID,
                                                A.UPDATE_CONTROL_ID,
                                                A.STOCK_PRIORITY_ID
                                           FROM T_VE_DB_CAR_STOCK_PRIORITY A
                                          INNER JOIN T_VE_DB_CAR_STOCK_HOUSE B ON A.CAR_STOCK_HOUSE_ID =
                                                                                  B.CAR_STOCK_HOUSE_ID
                                                                              AND A.IS_ENABLE = '1'
                                                                              AND B.IS_ENABLE = '1'
                                                                              AND A.PRIORITY = '2') A2 ON DI.DLR_ID =
                                                                                                          A2.DLR_ID
                                                                                                      AND DI.CAR_SALE_BRAND_CODE =
                                                                                                          A2.CAR_BRAND_CODE
                              LEFT JOIN (SELECT A.DLR_ID,
                                                A.CAR_BRAND_CODE,
                                                A.STORE_SHOW_STATUS,
                                                B.CAR_HOUSE_NAME,
                                                B.CAR_STOCK_HOUSE_ID,
                                                A.UPDATE_CONTROL_ID,
                                                A.STOCK_PRIORITY_ID
                                           FROM T_VE_DB_CAR_STOCK_PRIORITY A
                                          INNER JOIN T_VE_DB_CAR_STOCK_HOUSE B ON A.CAR_STOCK_HOUSE_ID =
                                                                                  B.CAR_STOCK_HOUSE_ID
                                                                              AND A.IS_ENABLE = '1'
                                                                              AND B.IS_ENABLE = '1'
                                                                              AND A.PRIORITY = '3') A3 ON DI.DLR_ID =
                                                                                                          A3.DLR_ID
                                                                                                      AND DI.CAR_SALE_BRAND_CODE =
                                                                                                          A3.CAR_BRAND_CODE
                              LEFT JOIN (SELECT A.DLR_ID,
                                                A.CAR_BRAND_CODE,
                                                A.STORE_SHOW_STATUS,
                                                B.CAR_HOUSE_NAME,
                                                B.CAR_STOCK_HOUSE_ID,
                                                A.UPDATE_CONTROL_ID,
                                                A.STOCK_PRIORITY_ID
                                           FROM T_VE_DB_CAR_STOCK_PRIORITY A
                                          INNER JOIN T_VE_DB_CAR_STOCK_HOUSE B ON A.CAR_STOCK_HOUSE_ID =
                                                                                  B.CAR_STOCK_HOUSE_ID
                                                                              AND A.IS_ENABLE = '1'
                                                                              AND B.IS_ENABLE = '1'
                                                                              AND A.PRIORITY = '4') A4 ON DI.DLR_ID =
                                                                                                          A4.DLR_ID
                                                                                                      AND DI.CAR_SALE_BRAND_CODE =
                                                                                                          A4.CAR_BRAND_CODE
                              LEFT JOIN (SELECT A.DLR_ID,
                                                A.CAR_BRAND_CODE,
                                                A.STORE_SHOW_STATUS,
                                                B.CAR_HOUSE_NAME,
                                                B.CAR_STOCK_HOUSE_ID,
                                                A.UPDATE_CONTROL_ID,
                                                A.STOCK_PRIORITY_ID
                                           FROM T_VE_DB_CAR_STOCK_PRIORITY A
                                          INNER JOIN T_VE_DB_CAR_STOCK_HOUSE B ON A.CAR_STOCK_HOUSE_ID =
                                                                                  B.CAR_STOCK_HOUSE_ID
                                                                              AND A.IS_ENABLE = '1'
                                                                              AND B.IS_ENABLE = '1'
                                                                              AND A.PRIORITY = '5') A5 ON DI.DLR_ID =
                                                                                                          A5.DLR_ID
                                                                                                      AND DI.CAR_SALE_BRAND_CODE =
                                                                                                          A5.CAR_BRAND_CODE
                              LEFT JOIN (SELECT A.DLR_ID,
                                                A.CAR_BRAND_CODE,
                                                A.STORE_SHOW_STATUS,
                                                B.CAR_HOUSE_NAME,
                                                B.CAR_STOCK_HOUSE_ID,
                                                A.UPDATE_CONTROL_ID,
                                                A.STOCK_PRIORITY_ID
                                           FROM T_VE_DB_CAR_STOCK_PRIORITY A
                                          INNER JOIN T_VE_DB_CAR_STOCK_HOUSE B ON A.CAR_STOCK_HOUSE_ID =
                                                                                  B.CAR_STOCK_HOUSE_ID
                                                                              AND A.IS_ENABLE = '1'
                                                                              AND B.IS_ENABLE = '1'
                                                                              AND A.PRIORITY = '6') A6 ON DI.DLR_ID =
                                                                                                          A6.DLR_ID
                                                                                                      AND DI.CAR_SALE_BRAND_CODE =
                                                                                                          A6.CAR_BRAND_CODE
                             WHERE 1 = 1  AND DI.ORG_TYPE IN ('1','3') ");

            //查询专营店优先仓库查询条件--品牌编码
            if (dicParam.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                // The brand filter is added only when a non-empty CAR_BRAND_CODE is given;
                // otherwise every brand of the listed dealers is returned.
                sqlParser.Sql("CAR_BRAND_CODE",
                              @"    AND DI.CAR_SALE_BRAND_CODE = @CAR_BRAND_CODE ", DbDataType.CHAR);
            }
            // With no DLR_IDS, the dealer filter is left out and every dealer in the view with
            // ORG_TYPE '1' or '3' is returned.
            if (dicParam.ContainsKey("DLR_IDS") && !string.IsNullOrEmpty(dicParam["DLR_IDS"]))
            {
                // The DLR_IDS text is turned by StringHelper.GetQueryConditionUseOr into a
                // condition on DI.DLR_ID, and that condition is appended as raw SQL, not as a
                // bound parameter.
                sqlParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_IDS"], "DI.DLR_ID", 600));
            }

            // Sorting by DLR_ID keeps each dealer's brand rows together in the table that is later
            // edited and passed back to SaveDLRStockPriority.
            sqlParser.Sql(@"  ORDER BY DI.DLR_ID");

            // The column names returned here are the ones SaveDLRStockPriority reads: DLR_ID,
            // CAR_BRAND_CODE, HIDn, STOCK_PRIORITY_IDn, UPDATE_CONTROL_IDn and STORE_SHOW_STATUS.
            return sqlParser.Query(dicParam);
        }
        #endregion

        #region 判断仓库是否可用

        /// <summary>
        /// 判断仓库是否可用
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter">DLR_ID CAR_STOCK_HOUSE_ID CAR_BRAND_CODE</param>
        /// <returns>返回可用标记和提醒信息</returns>
        public IDictionary<string, string> CheckAvailableStocks(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // A null transaction is rejected first, before the dictionary is checked.
            if (tran == null) throw new DataAccessException("数据库事务不能为空");
            string[] argsName = new string[] { "DLR_ID", "CAR_STOCK_HOUSE_ID", "CAR_BRAND_CODE" };
            // The dictionary itself must not be null; the loop below then checks each required key
            // in the order given in argsName.
            if (dicParameter == null) throw new DataAccessException("Dic参数null异常");

            // The first missing or empty key among DLR_ID, CAR_STOCK_HOUSE_ID and CAR_BRAND_CODE
            // raises an exception named after that key.
            for (int i = 0; i < argsName.Length; i++)
            {
                if (!dicParameter.ContainsKey(argsName[i]) || string.IsNullOrEmpty(dicParameter[argsName[i]]))
                {
                    throw new DataAccessException(argsName[i] + "参数不存在");
                }
            }

            // The result starts as not available and switches to available only if the query below
            // finds a matching enabled row.
            IDictionary<string, string> dicRet = new Dictionary<string, string>();
            bool availableFlag = false;
            //构建SQL
            string tip = "仓库不可用";
            SqlQueryParser sqlParser = new SqlQueryParser();
            // Looks for any enabled priority row that links this dealer and brand to the given
            // warehouse, at any priority level.
            sqlParser.Sql(@"SELECT STOCK_PRIORITY_ID
                          FROM T_VE_DB_CAR_STOCK_PRIORITY
                         WHERE 1=1 ")
                     .Sql("DLR_ID",
                          @"  AND DLR_ID = @DLR_ID", DbDataType.CHAR)
                     .Sql("CAR_STOCK_HOUSE_ID",
                          @"  AND CAR_STOCK_HOUSE_ID = @CAR_STOCK_HOUSE_ID ", DbDataType.CHAR)
                     .Sql("CAR_BRAND_CODE",
                          @"  AND CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.CHAR)
                     .Sql(@"  AND IS_ENABLE = '1'");
            // Only the row count matters: one or more matches make the warehouse available.
            DataTable dtResult = sqlParser.Query(dicParameter);
            if (dtResult != null && dtResult.Rows.Count > 0)
            {
                availableFlag = true;
                tip = "仓库可用";
            }
            // The flag is returned as "1" or "0" under MessageType.消息返回标记, and the matching
            // message under MessageType.用户提醒信息.
            dicRet[MessageType.消息返回标记] = availableFlag ? "1" : "0";
            dicRet[MessageType.用户提醒信息] = tip;
            return dicRet;
        }
        #endregion

        private readonly string strSqlPre = "CYVATRA/整车管理/基础数据/采购类/";
        #endregion

    }
}
