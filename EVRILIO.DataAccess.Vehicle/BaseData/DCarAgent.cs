/*
 * Manages agent service records for dealers: header rows in T_VE_DB_CAR_AGENT, their item rows in
 * T_VE_DB_CAR_AGENT_ITEM, and item categories stored as lookup values in T_CYVATRA_LOOKUP_VALUE.
 * Each public method checks its dictionary of keys, builds SQL with SqlQueryParser and runs it,
 * and writes pass the caller's DbTransaction so a header and its items share one transaction. No
 * row is physically deleted here: removal sets IS_ENABLE to '0', and both agent-table queries keep
 * only IS_ENABLE='1' rows. Writes store a new UPDATE_CONTROL_ID from SYS_GUID(), so updates and
 * deletes must present the current value or they match nothing and throw ConcurrencyException.
 * After a header is added, items are inserted from the DataTable in DT_AGENT_ITEM; an update first
 * disables all items and then inserts them again; a delete disables the items after the header.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using System.Data.OleDb;

using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    /// <summary>
    /// 代办项目-数据访问-类
    /// 文件路径:SDP_CYVATRA_DataAccess\VE\BaseData\DCarAgent.cs
    /// </summary>
    public class DCarAgent
    {      
        private readonly string SQLPATH = "CYVATRA/整车管理/基础数据/代办项目设置/";
        /// <summary>
        /// 查询代办项目
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter"></param>
        /// <returns></returns>
        public DataTable QueryCarAgent(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // Both guards run before any SQL is built, so a null transaction or dictionary fails
            // with a DataAccessException instead of a null reference error later on.
            if (tran == null) throw new DataAccessException("数据库事务不能为空");
            if (dicParameter == null) throw new DataAccessException("参数dicParameter不能为空");			
            // The statement is assembled in order: the fixed SELECT ending in WHERE 1=1, then one
            // AND clause per filter with a value, then the enabled filter and the ordering, which
            // must stay last because ORDER BY closes the statement.
            SqlQueryParser parser = new SqlQueryParser();
            // IS_ENABLE_NAME comes from Oracle DECODE, which gives 启用 for '1' and 停用 for anything
            // else; since the statement also requires IS_ENABLE='1', every returned row shows 启用.
            parser.Sql(@"SELECT 	
                      A.CAR_AGENT_ID,	/*代办服务类型ID*/ 
	                    A.AGENT_CODE,	/*代办编码*/ 
	                    A.AGENT_NAME,	/*代办名称  不能重复*/ 
	                    A.AGENT_TYPE,	/*代办性质  0：代办1：外包*/ 
	                    A.AGENT_ADDR,	/*代办地点*/ 
	                    A.AGENT_REMARK,	/*代办备注*/ 
	                    A.CAR_BRAND_CODE,	/*品牌编码*/ 
	                    A.DLR_ID,	/*专营店ID*/ 
                      A.CREATED_DATE,/*创建时间*/
	                    A.IS_ENABLE,	/*是否可用*/ 
	                    DECODE( A.IS_ENABLE, '1', '启用', '停用') IS_ENABLE_NAME,	/*是否可用*/ 
	                    A.UPDATE_CONTROL_ID	/*并发控制字段*/
                 FROM  T_VE_DB_CAR_AGENT A 	/*代办服务*/ 
                 WHERE 1=1"); 
                    // Each optional filter is added only when its key exists and its value is
                    // non-empty, so an empty string means "no filter" rather than matching empty
                    // columns; for example {"DLR_ID":"D1","AGENT_NAME":""} adds only AND
                    // A.DLR_ID=@DLR_ID.
                    if (dicParameter.ContainsKey("CAR_AGENT_ID") && !string.IsNullOrEmpty(dicParameter["CAR_AGENT_ID"]))
                        parser.Sql("CAR_AGENT_ID", @"   AND A.CAR_AGENT_ID=@CAR_AGENT_ID");
                    // The name is compared exactly, not with LIKE, and AddCarAgent and
                    // UpdateCarAgent rely on this query to find rows that already carry the same
                    // name at the same dealer.
                    if (dicParameter.ContainsKey("AGENT_NAME") && !string.IsNullOrEmpty(dicParameter["AGENT_NAME"]))
                        parser.Sql("AGENT_NAME", @"   AND A.AGENT_NAME=@AGENT_NAME");                    
                    if (dicParameter.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParameter["DLR_ID"]))
                        parser.Sql("DLR_ID", @"   AND A.DLR_ID=@DLR_ID");
                    // The list value, the column name and 600 go to
                    // StringHelper.GetQueryConditionUseOr, and the returned text is appended
                    // through the same overload as the fixed text, without a parameter name; if
                    // DLR_ID is also given, both conditions apply together.
                    if (dicParameter.ContainsKey("DLR_ID_LIST") && !string.IsNullOrEmpty(dicParameter["DLR_ID_LIST"]))
                        parser.Sql(StringHelper.GetQueryConditionUseOr(dicParameter["DLR_ID_LIST"], "A.DLR_ID", 600));
                    if (dicParameter.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParameter["CAR_BRAND_CODE"]))
                        parser.Sql("CAR_BRAND_CODE", @"   AND A.CAR_BRAND_CODE=@CAR_BRAND_CODE");
                 // Disabled rows are excluded whatever the filters are, and the newest
                 // CREATED_DATE comes first.
                 parser.Sql(@"   AND A.IS_ENABLE='1'
                        ORDER BY A.CREATED_DATE DESC");
            DataTable dataTable = parser.Query(dicParameter);
            return dataTable;
        }
        /// <summary>
        /// 保存代办项目
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter"></param>
        /// <returns></returns>
        public void AddCarAgent(DbTransaction tran, IDictionary<string, object> dicParameter)
        {
            // The checks below require AGENT_NAME, AGENT_TYPE, CAR_BRAND_CODE, DLR_ID, USER_ID and
            // IS_ENABLE; each fails when the key is missing, its value is null or its ToString()
            // is empty, so a numeric 0 passes but "" does not.
            if (tran == null) throw new DataAccessException("数据库事务不能为空");
            if (dicParameter == null) throw new DataAccessException("参数dicParameter不能为空");            
            //##AGENT_NAME#不能为空
            if (!dicParameter.ContainsKey("AGENT_NAME") || dicParameter["AGENT_NAME"] == null||string.IsNullOrEmpty(dicParameter["AGENT_NAME"].ToString()))
            {
                // Checks stop at the first failure, so the message names only the first missing
                // key in this order.
                throw new DataAccessException("参数AGENT_NAME不能为空");
            }      
            //##AGENT_TYPE#不能为空
            if (!dicParameter.ContainsKey("AGENT_TYPE") || dicParameter["AGENT_TYPE"] == null || string.IsNullOrEmpty(dicParameter["AGENT_TYPE"].ToString()))
            {
                throw new DataAccessException("参数AGENT_TYPE不能为空");
            }     
            //##CAR_BRAND_CODE#不能为空
            if (!dicParameter.ContainsKey("CAR_BRAND_CODE") || dicParameter["CAR_BRAND_CODE"] == null || string.IsNullOrEmpty(dicParameter["CAR_BRAND_CODE"].ToString()))
            {
                throw new DataAccessException("参数CAR_BRAND_CODE不能为空");
            }     
            //##DLR_ID#不能为空
            if (!dicParameter.ContainsKey("DLR_ID") || dicParameter["DLR_ID"] == null || string.IsNullOrEmpty(dicParameter["DLR_ID"].ToString()))
            {
                throw new DataAccessException("参数DLR_ID不能为空");
            }     
            //##USER_ID#不能为空
            if (!dicParameter.ContainsKey("USER_ID") || dicParameter["USER_ID"] == null || string.IsNullOrEmpty(dicParameter["USER_ID"].ToString()))
            {
                throw new DataAccessException("参数USER_ID不能为空");
            }     
            //##IS_ENABLE#不能为空
            if (!dicParameter.ContainsKey("IS_ENABLE") || dicParameter["IS_ENABLE"] == null || string.IsNullOrEmpty(dicParameter["IS_ENABLE"].ToString()))
            {
                throw new DataAccessException("参数IS_ENABLE不能为空");
            }     
            
            // QueryCarAgent takes a string dictionary, so a string-valued one is built from the
            // object dictionary, and the new name and dealer are added as its filter values.
            IDictionary<string, string> dicParam = ObjectExtentions.ToStringDict(ObjectExtentions.DicConstruct(dicParameter));
            dicParam.Add("AGENT_NAME", dicParameter["AGENT_NAME"].ToString());
            dicParam.Add("DLR_ID", dicParameter["DLR_ID"].ToString());
            //检查名称是否已存在
            DataTable dataTable = QueryCarAgent(tran, dicParam);            
            
            // Any row returned blocks the insert; because the lookup keeps only enabled rows, a
            // name whose earlier row was disabled can be used again at that dealer.
            if (dataTable == null || dataTable.Rows == null || dataTable.Rows.Count == 0 || dataTable.Rows[0] == null)
            {   //不存在
            }
            else
                throw new DataAccessException("该代办服务名称已存在");
            
            // Both identifiers are generated here and written into the caller's dictionary,
            // overwriting any values passed in; the item loop below reads them back, and the
            // caller can read CAR_AGENT_ID from its dictionary after the call.
            dicParameter["CAR_AGENT_ID"] = StringHelper.GetGUID();
            dicParameter["AGENT_CODE"] = StringHelper.GetGUID();

            
            //检查代办项目名称是否已存在
            if (CheckCarAgentExists(tran, dicParameter))
            {
                throw new DataAccessException("代办名称已经存在，请重新输入！");
            }

            // The header is inserted with CREATOR and MODIFIER both taken from USER_ID, both dates
            // from the database clock (SYSDATE), IS_ENABLE fixed at 1 and a fresh
            // UPDATE_CONTROL_ID from SYS_GUID(); the string array lists the same names as the @
            // placeholders.
            int iCount = SqlQueryParser.Update(@"INSERT INTO  T_VE_DB_CAR_AGENT A 	/*代办服务*/
                          (
                          	 A.CAR_AGENT_ID,
                          	 A.AGENT_CODE,
                          	 A.AGENT_NAME,
                          	 A.AGENT_TYPE,
                          	 A.AGENT_ADDR,
                          	 A.AGENT_REMARK,
                          	 A.CAR_BRAND_CODE,
                          	 A.DLR_ID,
                          	 A.CREATOR,
                          	 A.CREATED_DATE,
                          	 A.MODIFIER,
                          	 A.LAST_UPDATED_DATE,
                          	 A.IS_ENABLE,
                          	 A.UPDATE_CONTROL_ID
                          )
                          VALUES
                          (
                          	@CAR_AGENT_ID,	/*CAR_AGENT_ID:代办服务类型ID*/ 
                          	@AGENT_CODE,	/*AGENT_CODE:代办编码*/ 
                          	@AGENT_NAME,	/*AGENT_NAME:代办名称  不能重复*/ 
                          	@AGENT_TYPE,	/*AGENT_TYPE:代办性质  0：代办1：外包*/ 
                          	@AGENT_ADDR,	/*AGENT_ADDR:代办地点*/ 
                          	@AGENT_REMARK,	/*AGENT_REMARK:代办备注*/ 
                          	@CAR_BRAND_CODE,	/*CAR_BRAND_CODE:品牌编码*/ 
                          	@DLR_ID,	/*DLR_ID:专营店ID*/ 
                          	@USER_ID,	/*CREATOR:创建人*/ 
                          	SYSDATE,	/*CREATED_DATE:创建时间*/ 
                          	@USER_ID,	/*MODIFIER:最后更新人员*/ 
                          	SYSDATE,	/*LAST_UPDATED_DATE:最后更新时间*/ 
                          	1,	/*IS_ENABLE:是否可用*/ 
                          	SYS_GUID()	/*UPDATE_CONTROL_ID:并发控制字段*/
                          )",
                                 dicParameter, tran,
                                 new string[]{"CAR_AGENT_ID", "AGENT_CODE", "AGENT_NAME", "AGENT_TYPE",
                         "AGENT_ADDR", "AGENT_REMARK", "CAR_BRAND_CODE", "DLR_ID","USER_ID"
                    });

            // Exactly one inserted row is expected; any other count throws ConcurrencyException
            // before any item is written.
            if (1 != iCount)
            {
                throw new ConcurrencyException("新增失败");
            }
            /*DetailAdd attribute*/
            if (dicParameter["DT_AGENT_ITEM"] != null && (DataTable)dicParameter["DT_AGENT_ITEM"] != null && ((DataTable)dicParameter["DT_AGENT_ITEM"]).Rows != null && ((DataTable)dicParameter["DT_AGENT_ITEM"]).Rows.Count != 0 && ((DataTable)dicParameter["DT_AGENT_ITEM"]).Rows[0] != null)
            {
                // Reached only when DT_AGENT_ITEM holds a DataTable with at least one row; the key
                // itself must be present, even with a null value, because the condition reads it
                // with the indexer, and a value that is not a DataTable fails the cast.
                IDictionary<string, string> dicAgentItem;
                foreach (DataRow drAgentItem in ((DataTable)dicParameter["DT_AGENT_ITEM"]).Rows)
                {
                    // A fresh dictionary is built for each row, so the AGENT_ITEM_ID that
                    // AddCarAgentItem writes into it never clashes with the previous row's id.
                    dicAgentItem = ObjectExtentions.ToStringDict(ObjectExtentions.DicConstruct(dicParameter));
                    // The header's generated CAR_AGENT_ID and AGENT_CODE tie every item to the row
                    // inserted above.
                    dicAgentItem.Add("CAR_AGENT_ID", dicParameter["CAR_AGENT_ID"].ToString());
                    // Each row must have AGENT_ITEM_CODE, AGENT_ITEM_NAME, AGENT_ITEM_PRICE and
                    // CAR_AGENT_REMARK columns, since DataRow throws ArgumentException for an
                    // unknown column name; a DBNull cell becomes "" through ToString().
                    dicAgentItem.Add("AGENT_ITEM_CODE", drAgentItem["AGENT_ITEM_CODE"].ToString());
                    dicAgentItem.Add("AGENT_CODE", dicParameter["AGENT_CODE"].ToString());
                    dicAgentItem.Add("AGENT_ITEM_NAME", drAgentItem["AGENT_ITEM_NAME"].ToString());
                    dicAgentItem.Add("AGENT_ITEM_PRICE", drAgentItem["AGENT_ITEM_PRICE"].ToString());
                    // New items always get a cost of "0"; only the price comes from the row.
                    dicAgentItem.Add("CAR_AGENT_ITEM_COST", "0");
                    dicAgentItem.Add("CAR_AGENT_REMARK", drAgentItem["CAR_AGENT_REMARK"].ToString());
                    // Brand, dealer and user are taken from the header, not from the item row, so
                    // every item of one header shares them.
                    dicAgentItem.Add("CAR_BRAND_CODE", dicParameter["CAR_BRAND_CODE"].ToString());
                    dicAgentItem.Add("DLR_ID", dicParameter["DLR_ID"].ToString());
                    dicAgentItem.Add("USER_ID", dicParameter["USER_ID"].ToString());
                    AddCarAgentItem(tran, dicAgentItem);
                   
                }
            }
        }


        /// <summary>
        /// 检查代办项目名称是否已存在
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        private bool CheckCarAgentExists(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // Counts enabled agent rows for the name and dealer held in dicParam and reports true
            // when the count is above zero.
            SqlQueryParser tSqlQueryParser = new SqlQueryParser();
          
            // COUNT(1) returns exactly one row even when nothing matches, which is why the result
            // cell is read below without checking the row count.
            tSqlQueryParser.Sql(@"   SELECT COUNT(1) /*存在纪录行数*/
                FROM T_VE_DB_CAR_AGENT T
                WHERE 1 = 1");
             tSqlQueryParser.Sql("AGENT_NAME",
                                    @"  AND T.AGENT_NAME = @AGENT_NAME ");
             tSqlQueryParser.Sql("DLR_ID",
                                    @"  AND T.DLR_ID = @DLR_ID ");
             tSqlQueryParser.Sql(@"  AND T.IS_ENABLE = '1' ");

            DataTable dataTable = tSqlQueryParser.Query(dicParam);
            // The count is parsed from its text form: a cell of 2 gives 2 > 0, true, and a cell of
            // 0 gives false.
            return int.Parse(dataTable.Rows[0][0].ToString()) > 0;  
            
        }

        /// <summary>
        /// 更新代办服务
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter"></param>
        /// <returns></returns>
        public void UpdateCarAgent(DbTransaction tran, IDictionary<string, object>  dicParameter)
        {
            // Eight keys are required below: the header id and its current UPDATE_CONTROL_ID, plus
            // the six AddCarAgent requires; each check fails on a missing key, a null value or an
            // empty string.
            if (tran == null) throw new DataAccessException("数据库事务不能为空");
            if (dicParameter == null) throw new DataAccessException("参数dicParameter不能为空");
            //##CAR_AGENT_ID#不能为空
            if (!dicParameter.ContainsKey("CAR_AGENT_ID") || dicParameter["CAR_AGENT_ID"] == null || string.IsNullOrEmpty(dicParameter["CAR_AGENT_ID"].ToString()))
            {
                throw new DataAccessException("参数CAR_AGENT_ID不能为空");
            }     
            //##UPDATE_CONTROL_ID#不能为空
            if (!dicParameter.ContainsKey("UPDATE_CONTROL_ID") || dicParameter["UPDATE_CONTROL_ID"] == null || string.IsNullOrEmpty(dicParameter["UPDATE_CONTROL_ID"].ToString()))
            {
                throw new DataAccessException("参数UPDATE_CONTROL_ID不能为空");
            }     
            //##AGENT_NAME#不能为空
            if (!dicParameter.ContainsKey("AGENT_NAME") || dicParameter["AGENT_NAME"] == null || string.IsNullOrEmpty(dicParameter["AGENT_NAME"].ToString()))
            {
                throw new DataAccessException("参数AGENT_NAME不能为空");
            }     
            //##AGENT_TYPE#不能为空
            if (!dicParameter.ContainsKey("AGENT_TYPE") || dicParameter["AGENT_TYPE"] == null || string.IsNullOrEmpty(dicParameter["AGENT_TYPE"].ToString()))
            {
                throw new DataAccessException("参数AGENT_TYPE不能为空");
            }     
            //##CAR_BRAND_CODE#不能为空
            if (!dicParameter.ContainsKey("CAR_BRAND_CODE") || dicParameter["CAR_BRAND_CODE"] == null || string.IsNullOrEmpty(dicParameter["CAR_BRAND_CODE"].ToString()))
            {
                throw new DataAccessException("参数CAR_BRAND_CODE不能为空");
            }     
            //##DLR_ID#不能为空
            if (!dicParameter.ContainsKey("DLR_ID") || dicParameter["DLR_ID"] == null || string.IsNullOrEmpty(dicParameter["DLR_ID"].ToString()))
            {
                throw new DataAccessException("参数DLR_ID不能为空");
            }     
            //##USER_ID#不能为空
            if (!dicParameter.ContainsKey("USER_ID") || dicParameter["USER_ID"] == null || string.IsNullOrEmpty(dicParameter["USER_ID"].ToString()))
            {
                throw new DataAccessException("参数USER_ID不能为空");
            }     
            //##IS_ENABLE#不能为空
            if (!dicParameter.ContainsKey("IS_ENABLE") || dicParameter["IS_ENABLE"] == null || string.IsNullOrEmpty(dicParameter["IS_ENABLE"].ToString()))
            {
                throw new DataAccessException("参数IS_ENABLE不能为空");
            }    
            // Same duplicate lookup as in AddCarAgent: enabled rows with the new name at the given
            // dealer.
            IDictionary<string, string> dicParam = ObjectExtentions.ToStringDict(ObjectExtentions.DicConstruct(dicParameter));
            dicParam.Add("AGENT_NAME", dicParameter["AGENT_NAME"].ToString());
            dicParam.Add("DLR_ID", dicParameter["DLR_ID"].ToString());

            //检查名称是否已存在
            DataTable dataTable = QueryCarAgent(tran, dicParam);         
            
            // The name is accepted when no row exists, or when exactly one row exists and it is
            // this header; for example, with incoming id A1, one row A1 passes, one row B2 throws,
            // and two rows throw. The comparison is string.Equals(object), so the incoming id must
            // be a string to count as the same row.
            if (dataTable == null || dataTable.Rows == null || dataTable.Rows.Count == 0 || dataTable.Rows[0] == null)
            {   //不存在
            }
            else
                if ((dataTable.Rows.Count==1)&&(dataTable.Rows[0]["CAR_AGENT_ID"].ToString().Equals(dicParameter["CAR_AGENT_ID"])))
                {
                //不存在多条相同记录且为本身记录
                }
                else
                    throw new DataAccessException("该代办服务名称已存在");

            // The row is matched by id, current control id and enabled state, and a new control id
            // is stored; if two callers both read control id X and the first saves it as Y, the
            // second matches zero rows and throws below. IS_ENABLE is taken from the caller, so
            // passing '0' disables the header through this update.
            int iCount = SqlQueryParser.Update(
                @" UPDATE  T_VE_DB_CAR_AGENT A 	/*代办服务*/
                                        SET   A.AGENT_NAME=@AGENT_NAME,	/*代办名称  不能重复*/ 
                                              A.AGENT_TYPE=@AGENT_TYPE,	/*代办性质  0：代办1：外包*/ 
                                              A.AGENT_ADDR=@AGENT_ADDR,	/*代办地点*/ 
                                              A.AGENT_REMARK=@AGENT_REMARK,	/*代办备注*/ 
                                              A.CAR_BRAND_CODE=@CAR_BRAND_CODE,	/*品牌编码*/ 
                                              A.DLR_ID=@DLR_ID,	/*专营店ID*/ 
                                              A.MODIFIER=@USER_ID,	/*最后更新人员*/ 
                                              A.LAST_UPDATED_DATE=SYSDATE,	/*最后更新时间*/ 
                                              A.IS_ENABLE=@IS_ENABLE,	/*是否可用*/ 
                                              A.UPDATE_CONTROL_ID=SYS_GUID()	/*并发控制字段*/
                                        WHERE  1=1
                                             AND A.CAR_AGENT_ID=@CAR_AGENT_ID
                                             AND A.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID
                                             AND A.IS_ENABLE='1'",
                dicParameter, tran,
                new string[]{"AGENT_NAME", "AGENT_TYPE", "AGENT_ADDR", "AGENT_REMARK", "CAR_BRAND_CODE","DLR_ID","USER_ID","IS_ENABLE","CAR_AGENT_ID","UPDATE_CONTROL_ID"});

            // Any count other than one stops the method before the items are touched.
            if (1 != iCount)
            {
                throw new ConcurrencyException("更新失败");
            }
            //删除该项目的所有服务  然后重新添加
             IDictionary<string, string> dicParameter2 = ObjectExtentions.ToStringDict(ObjectExtentions.DicConstruct(dicParameter));
            // Items are replaced, not merged: every enabled item of this header is disabled, then
            // each row of DT_AGENT_ITEM is inserted as a new item with a new AGENT_ITEM_ID, so a
            // null or empty DT_AGENT_ITEM leaves the header with no enabled items.
            dicParameter2.Add("CAR_AGENT_ID", dicParameter["CAR_AGENT_ID"].ToString());
            dicParameter2.Add("USER_ID", dicParameter["USER_ID"].ToString());
            DeleteCarAgentItem(tran, dicParameter2);
            


           

                /*DetailAdd attribute*/
            if (dicParameter["DT_AGENT_ITEM"] != null && (DataTable)dicParameter["DT_AGENT_ITEM"] != null && ((DataTable)dicParameter["DT_AGENT_ITEM"]).Rows != null && ((DataTable)dicParameter["DT_AGENT_ITEM"]).Rows.Count != 0 && ((DataTable)dicParameter["DT_AGENT_ITEM"]).Rows[0] != null)
               {
                   // Each row's dictionary starts empty, and AGENT_CODE is read from dicParameter,
                   // so callers must include that key whenever item rows are present; the checks
                   // above do not cover it.
                   IDictionary<string, string> dicAgentItem;
                   foreach (DataRow drAgentItem in ((DataTable)dicParameter["DT_AGENT_ITEM"]).Rows)
                   {
                       dicAgentItem = new Dictionary<string, string>();
                       dicAgentItem.Add("CAR_AGENT_ID", dicParameter["CAR_AGENT_ID"].ToString());
                       dicAgentItem.Add("AGENT_ITEM_CODE", drAgentItem["AGENT_ITEM_CODE"].ToString());
                       dicAgentItem.Add("AGENT_CODE", dicParameter["AGENT_CODE"].ToString());
                       dicAgentItem.Add("AGENT_ITEM_NAME", drAgentItem["AGENT_ITEM_NAME"].ToString());
                       dicAgentItem.Add("AGENT_ITEM_PRICE", drAgentItem["AGENT_ITEM_PRICE"].ToString());
                       dicAgentItem.Add("CAR_AGENT_ITEM_COST", "0");
                       dicAgentItem.Add("CAR_AGENT_REMARK", drAgentItem["CAR_AGENT_REMARK"].ToString());
                       dicAgentItem.Add("CAR_BRAND_CODE", dicParameter["CAR_BRAND_CODE"].ToString());
                       dicAgentItem.Add("DLR_ID", dicParameter["DLR_ID"].ToString());
                       dicAgentItem.Add("USER_ID", dicParameter["USER_ID"].ToString());
                       AddCarAgentItem(tran, dicAgentItem);

                   }
               }
                
        }
        /// <summary>
        /// 删除代办项目
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter"></param>
        /// <returns></returns>
        public void DeleteCarAgent(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // Header values here are strings, so each check tests only for a missing key or a null
            // or empty value.
            if (tran == null) throw new DataAccessException("数据库事务不能为空");
            if (dicParameter == null) throw new DataAccessException("参数dicParameter不能为空");
            //##CAR_AGENT_ID#不能为空
            if (!dicParameter.ContainsKey("CAR_AGENT_ID") || string.IsNullOrEmpty(dicParameter["CAR_AGENT_ID"]))
            {
                throw new DataAccessException("参数#CAR_AGENT_ID#不能为空");
            }     
            //##UPDATE_CONTROL_ID#不能为空
            if (!dicParameter.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParameter["UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("参数#UPDATE_CONTROL_ID#不能为空");
            }  
            //##USER_ID#不能为空
            if (!dicParameter.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParameter["USER_ID"]))
            {
                throw new DataAccessException("参数#USER_ID#不能为空");
            }  
            // The header is disabled only while its UPDATE_CONTROL_ID still matches and it is
            // still enabled; a stale control id, or a header already disabled, updates zero rows
            // and throws below.
            int iCount = SqlQueryParser.Update(
                @"UPDATE  T_VE_DB_CAR_AGENT A 	/*代办服务*/
                                        SET   A.IS_ENABLE='0',	/*是否可用*/ 
                                              A.MODIFIER=@USER_ID,	/*最后更新人员*/ 
                                              A.LAST_UPDATED_DATE=SYSDATE,	/*最后更新时间*/ 
                                              A.UPDATE_CONTROL_ID=SYS_GUID()	/*并发控制字段*/
                                        WHERE  1=1
                                             AND A.CAR_AGENT_ID=@CAR_AGENT_ID
                                             AND A.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID
                                             AND A.IS_ENABLE='1'",
                dicParameter, tran,
                new string[]{"USER_ID", "CAR_AGENT_ID", "UPDATE_CONTROL_ID"
                    });

            if (1 != iCount)
            {
                throw new ConcurrencyException("删除失败");
            }
            //删除该项目下所有标准服务
            IDictionary<string, string> dicParameter2 = ObjectExtentions.DicConstruct(dicParameter);
            // Items are disabled only after the header update succeeded, within the same
            // transaction.
            dicParameter2.Add("CAR_AGENT_ID", dicParameter["CAR_AGENT_ID"]);
            dicParameter2.Add("USER_ID", dicParameter["USER_ID"]);
            DeleteCarAgentItem(tran, dicParameter2);
        }

        /// <summary>
        /// 代办服务项目查询
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter"></param>
        /// <returns></returns>
        public DataTable QueryCarAgentItem(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            if (tran == null) throw new DataAccessException("数据库事务不能为空");
            if (dicParameter == null) throw new DataAccessException("参数dicParameter不能为空");    
            // The query uses the same pattern as QueryCarAgent but has no ORDER BY, so the order
            // of the returned rows is left to the database.
            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql(@"SELECT 	 A.AGENT_ITEM_ID,	/*代办服务项目ID*/ 
	                       A.CAR_AGENT_ID,	/*代办服务类型ID  T_VE_DB_CAR_AGENT CAR_AGENT_ID*/ 
	                       A.AGENT_ITEM_CODE,	/*服务项目编码*/ 
	                       A.AGENT_CODE,	/*代办编码*/ 
	                       A.AGENT_ITEM_NAME,	/*服务项目名称*/ 
	                       A.AGENT_ITEM_PRICE,	/*代办服务手续费*/ 
	                       A.CAR_AGENT_ITEM_COST,	/*代办服务成本费用*/ 
	                       A.CAR_AGENT_REMARK,	/*服务项目备注*/ 
	                       A.CAR_BRAND_CODE,	/*品牌编码*/ 
	                       A.DLR_ID,	/*专营店ID*/ 
	                       A.IS_ENABLE,	/*是否可用*/ 
	                       DECODE( A.IS_ENABLE, '1', '启用', '停用') IS_ENABLE_NAME,	/*是否可用*/ 
	                       A.UPDATE_CONTROL_ID	/*并发控制字段*/
                FROM  T_VE_DB_CAR_AGENT_ITEM A 	/*代办服务项目*/ 
                WHERE 1=1");
            // Each filter applies only when its value is non-empty; for example, passing just
            // CAR_AGENT_ID returns the enabled items of that one header.
            if (dicParameter.ContainsKey("AGENT_ITEM_ID") && !string.IsNullOrEmpty(dicParameter["AGENT_ITEM_ID"]))
                parser.Sql("AGENT_ITEM_ID", @"   AND A.AGENT_ITEM_ID=@AGENT_ITEM_ID");
            if (dicParameter.ContainsKey("CAR_AGENT_ID") && !string.IsNullOrEmpty(dicParameter["CAR_AGENT_ID"]))
                parser.Sql("CAR_AGENT_ID", @"   AND A.CAR_AGENT_ID=@CAR_AGENT_ID");
            if (dicParameter.ContainsKey("DLR_ID") && !string.IsNullOrEmpty(dicParameter["DLR_ID"]))
                parser.Sql("DLR_ID", @"   AND A.DLR_ID=@DLR_ID");
            if (dicParameter.ContainsKey("CAR_BRAND_CODE") && !string.IsNullOrEmpty(dicParameter["CAR_BRAND_CODE"]))
                parser.Sql("CAR_BRAND_CODE", @"   AND A.CAR_BRAND_CODE=@CAR_BRAND_CODE");


            // Disabled items, including those replaced by UpdateCarAgent, are never returned.
            parser.Sql(@"   AND A.IS_ENABLE='1'");
            DataTable dataTable = parser.Query(dicParameter);
            return dataTable;
        }

        /// <summary>
        /// 保存代办项目服务项目
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter"></param>
        /// <returns></returns>
        private void AddCarAgentItem(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // Called for each item row by AddCarAgent and UpdateCarAgent with a string dictionary
            // that holds every key in the insert's parameter array.
            if (tran == null) throw new DataAccessException("数据库事务不能为空");
            if (dicParameter == null) throw new DataAccessException("参数dicParameter不能为空");           
            // The id is set through the indexer, so it overwrites any AGENT_ITEM_ID already
            // present and stays in the caller's dictionary afterwards.
            dicParameter["AGENT_ITEM_ID"] = StringHelper.GetGUID();        

            // Like the header insert, CREATOR and MODIFIER come from USER_ID, both dates from
            // SYSDATE, IS_ENABLE is fixed at 1 and UPDATE_CONTROL_ID comes from SYS_GUID().
            int iCount = SqlQueryParser.Update(@" INSERT INTO  T_VE_DB_CAR_AGENT_ITEM A 	/*代办服务项目*/
                            (
                            	 A.AGENT_ITEM_ID,
                            	 A.CAR_AGENT_ID,
                            	 A.AGENT_ITEM_CODE,
                            	 A.AGENT_CODE,
                            	 A.AGENT_ITEM_NAME,
                            	 A.AGENT_ITEM_PRICE,
                            	 A.CAR_AGENT_ITEM_COST,
                            	 A.CAR_AGENT_REMARK,
                            	 A.CAR_BRAND_CODE,
                            	 A.DLR_ID,
                            	 A.CREATOR,
                            	 A.CREATED_DATE,
                            	 A.MODIFIER,
                            	 A.LAST_UPDATED_DATE,
                            	 A.IS_ENABLE,
                            	 A.UPDATE_CONTROL_ID
                            )
                            VALUES
                            (
                            	@AGENT_ITEM_ID,	/*AGENT_ITEM_ID:代办服务项目ID*/ 
                            	@CAR_AGENT_ID,	/*CAR_AGENT_ID:代办服务类型ID  T_VE_DB_CAR_AGENT CAR_AGENT_ID*/ 
                            	@AGENT_ITEM_CODE,	/*AGENT_ITEM_CODE:服务项目编码*/ 
                            	@AGENT_CODE,	/*AGENT_CODE:代办编码*/ 
                            	@AGENT_ITEM_NAME,	/*AGENT_ITEM_NAME:服务项目名称*/ 
                            	@AGENT_ITEM_PRICE,	/*AGENT_ITEM_PRICE:代办服务手续费*/ 
                            	@CAR_AGENT_ITEM_COST,	/*CAR_AGENT_ITEM_COST:代办服务成本费用*/ 
                            	@CAR_AGENT_REMARK,	/*CAR_AGENT_REMARK:服务项目备注*/ 
                            	@CAR_BRAND_CODE,	/*CAR_BRAND_CODE:品牌编码*/ 
                            	@DLR_ID,	/*DLR_ID:专营店ID*/ 
                            	@USER_ID,	/*CREATOR:创建人*/ 
                            	SYSDATE,	/*CREATED_DATE:创建时间*/ 
                            	@USER_ID,	/*MODIFIER:最后更新人员*/ 
                            	SYSDATE,	/*LAST_UPDATED_DATE:最后更新时间*/ 
                            	1,	/*IS_ENABLE:是否可用*/ 
                            	SYS_GUID()	/*UPDATE_CONTROL_ID:并发控制字段*/
                            )",
                dicParameter, tran,
                new string[]{"AGENT_ITEM_ID", "CAR_AGENT_ID", "AGENT_ITEM_CODE", "AGENT_CODE", "AGENT_ITEM_NAME",
                    "AGENT_ITEM_PRICE", "CAR_AGENT_ITEM_COST", "CAR_AGENT_REMARK", "CAR_BRAND_CODE", "DLR_ID","USER_ID"
                    });

            // Exactly one row is expected; the exception lets the calling loop stop at the first
            // item that fails.
            if (1 != iCount)
            {
                throw new ConcurrencyException("新增失败");
            }
        }
        /// <summary>
        /// Runs the same item insert as AddCarAgentItem, but the caller supplies AGENT_ITEM_ID and
        /// every other listed key, CAR_AGENT_ITEM_COST included, and the inserted row count is
        /// returned.
        /// </summary>
        public int UpdateXX(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            int iCount = SqlQueryParser.Update(@" INSERT INTO  T_VE_DB_CAR_AGENT_ITEM A 	/*代办服务项目*/
                            (
                            	 A.AGENT_ITEM_ID,
                            	 A.CAR_AGENT_ID,
                            	 A.AGENT_ITEM_CODE,
                            	 A.AGENT_CODE,
                            	 A.AGENT_ITEM_NAME,
                            	 A.AGENT_ITEM_PRICE,
                            	 A.CAR_AGENT_ITEM_COST,
                            	 A.CAR_AGENT_REMARK,
                            	 A.CAR_BRAND_CODE,
                            	 A.DLR_ID,
                            	 A.CREATOR,
                            	 A.CREATED_DATE,
                            	 A.MODIFIER,
                            	 A.LAST_UPDATED_DATE,
                            	 A.IS_ENABLE,
                            	 A.UPDATE_CONTROL_ID
                            )
                            VALUES
                            (
                            	@AGENT_ITEM_ID,	/*AGENT_ITEM_ID:代办服务项目ID*/ 
                            	@CAR_AGENT_ID,	/*CAR_AGENT_ID:代办服务类型ID  T_VE_DB_CAR_AGENT CAR_AGENT_ID*/ 
                            	@AGENT_ITEM_CODE,	/*AGENT_ITEM_CODE:服务项目编码*/ 
                            	@AGENT_CODE,	/*AGENT_CODE:代办编码*/ 
                            	@AGENT_ITEM_NAME,	/*AGENT_ITEM_NAME:服务项目名称*/ 
                            	@AGENT_ITEM_PRICE,	/*AGENT_ITEM_PRICE:代办服务手续费*/ 
                            	@CAR_AGENT_ITEM_COST,	/*CAR_AGENT_ITEM_COST:代办服务成本费用*/ 
                            	@CAR_AGENT_REMARK,	/*CAR_AGENT_REMARK:服务项目备注*/ 
                            	@CAR_BRAND_CODE,	/*CAR_BRAND_CODE:品牌编码*/ 
                            	@DLR_ID,	/*DLR_ID:专营店ID*/ 
                            	@USER_ID,	/*CREATOR:创建人*/ 
                            	SYSDATE,	/*CREATED_DATE:创建时间*/ 
                            	@USER_ID,	/*MODIFIER:最后更新人员*/ 
                            	SYSDATE,	/*LAST_UPDATED_DATE:最后更新时间*/ 
                            	1,	/*IS_ENABLE:是否可用*/ 
                            	SYS_GUID()	/*UPDATE_CONTROL_ID:并发控制字段*/
                            )",
            dicParam, tran,
            new string[]{"AGENT_ITEM_ID", "CAR_AGENT_ID", "AGENT_ITEM_CODE", "AGENT_CODE", "AGENT_ITEM_NAME",
                    "AGENT_ITEM_PRICE", "CAR_AGENT_ITEM_COST", "CAR_AGENT_REMARK", "CAR_BRAND_CODE", "DLR_ID","USER_ID"
                    });

            // Any positive count is accepted and returned, whereas AddCarAgentItem insists on
            // exactly one.
            if (iCount <= 0)
            {
                throw new ConcurrencyException();
            }

            return iCount;
        }
        /// <summary>
        /// 删除代办服务项目
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParameter"></param>
        /// <returns></returns>
        public void DeleteCarAgentItem(DbTransaction tran, IDictionary<string, string> dicParameter)
        {
            // Disables every enabled item of one header, matching on CAR_AGENT_ID alone without
            // any UPDATE_CONTROL_ID, so all of the header's items change at once.
            if (tran == null) throw new DataAccessException("数据库事务不能为空");
            if (dicParameter == null) throw new DataAccessException("参数dicParameter不能为空");
            //##CAR_AGENT_ID#不能为空
            if (!dicParameter.ContainsKey("CAR_AGENT_ID") || string.IsNullOrEmpty(dicParameter["CAR_AGENT_ID"]))
            {
                throw new DataAccessException("参数CAR_AGENT_ID不能为空");
            }    
            //##USER_ID#不能为空
            if (!dicParameter.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParameter["USER_ID"]))
            {
                throw new DataAccessException("参数USER_ID不能为空");
            }
                 // The affected row count is ignored, so a header with no enabled items is not an
                 // error; DeleteCarAgent on a header that never had items still succeeds.
                 SqlQueryParser.Update(@"              UPDATE  T_VE_DB_CAR_AGENT_ITEM A 	/*代办项目*/
                            SET   A.IS_ENABLE='0',	/*是否可用*/ 
                                  A.MODIFIER=@USER_ID,	/*最后更新人员*/ 
                                  A.LAST_UPDATED_DATE=SYSDATE,	/*最后更新时间*/ 
                                  A.UPDATE_CONTROL_ID=SYS_GUID()	/*并发控制字段*/
                            WHERE  1=1
                                 AND A.CAR_AGENT_ID=@CAR_AGENT_ID
                                 AND A.IS_ENABLE='1'",
              dicParameter, tran,
              new string[]{"USER_ID", "CAR_AGENT_ID"
                    });            
        }
        /// <summary>
        /// 代办服务项目类别
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryAgentItemLookup(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Lists lookup values of the fixed type 'VE0001' whose type row exists in
            // T_CYVATRA_LOOKUP_TYPE; the keyed filters are added without the key checks used in
            // QueryCarAgent.
            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql(@"SELECT 
                                    B.LOOKUP_TYPE_CODE,
                                    B.LOOKUP_VALUE_CODE,
                                    B.LOOKUP_VALUE_NAME,
                                    B.ORDER_NO,
                                    B.CREATOR,
                                    B.MODIFIER,
                                    B.ATTRIBUTE1,
                                    B.ATTRIBUTE2,
                                    B.ATTRIBUTE3,
                                    B.ATTRIBUTE4,
                                    B.ATTRIBUTE5,
                                    B.IS_ENABLE,
                                    B.IS_SYSTEM,
                                    CYVATRA.F_DB_GETLOOKVALUE('DB0052',B.IS_ENABLE,  '') AS IS_ENABLE_CN, /*启用状态中文*/
                                    B.UPDATE_CONTROL_ID
                                     FROM T_CYVATRA_LOOKUP_TYPE A
                                    INNER JOIN T_CYVATRA_LOOKUP_VALUE B ON A.LOOKUP_TYPE_CODE=B.LOOKUP_TYPE_CODE
                                     WHERE 1=1
                                     AND B.LOOKUP_TYPE_CODE='VE0001'
                        ");
            // The value code is matched exactly, while name and IS_ENABLE go through parser.Like
            // instead of parser.Sql.
            parser.Sql("LOOKUP_VALUE_CODE", @"             AND B.LOOKUP_VALUE_CODE=@LOOKUP_VALUE_CODE");
            parser.Like("LOOKUP_VALUE_NAME", @"             AND B.LOOKUP_VALUE_NAME LIKE @LOOKUP_VALUE_NAME");
            parser.Like("IS_ENABLE", @"             AND B.IS_ENABLE LIKE @IS_ENABLE");
            // The parentheses keep the OR inside the dealer condition: without them, "... AND
            // B.DLR_ID=@DLR_ID OR NVL(B.DLR_ID,'')='HOST'" would also return 'HOST' rows of any
            // lookup type.
            parser.Sql("DLR_ID", @"             AND (B.DLR_ID =@DLR_ID OR NVL(B.DLR_ID,'') = 'HOST' )");
            return parser.Query(dicParam);
        }
        /// <summary>
        /// 新增代办服务项目类别
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam">参数LOOKUP_VALUE_CODE:代办服务项目类别编码，LOOKUP_VALUE_NAME：代办服务项目类别名称</param>
        /// <returns></returns>
        public string AddAgentItemLookup(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Requires a dictionary with non-empty LOOKUP_VALUE_CODE and LOOKUP_VALUE_NAME;
            // USER_ID and DLR_ID are read by the insert but are not checked here.
            if (dicParam == null)
            {
                throw new DataAccessException
                (string.Format(
                    "方法:{0},传入的参数为空！",
                    "DataAccess.Vehicle.Finance.AddAgentItemLookup"));
            }
            //##LOOKUP_VALUE_CODE#不能为空
            if (!dicParam.ContainsKey("LOOKUP_VALUE_CODE") || string.IsNullOrEmpty(dicParam["LOOKUP_VALUE_CODE"]))
            {
                throw new DataAccessException
                (string.Format(
                    "方法:{0}传入的代办服务项目类别编码参数为空！",
                    "DataAccess.Vehicle.Finance.AddAgentItemLookup"));
            }
            //##LOOKUP_VALUE_NAME#不能为空
            if (!dicParam.ContainsKey("LOOKUP_VALUE_NAME") || string.IsNullOrEmpty(dicParam["LOOKUP_VALUE_NAME"]))
            {
                throw new DataAccessException
                (string.Format(
                    "方法:{0}传入的品牌编码参数为空！",
                    "DataAccess.Vehicle.Finance.AddAgentItemLookup"));
            }

            //检查名称是否已存在
            if (CheckAgentItemLookupExists(tran, dicParam))
            {
                // This first check looks at the name only, across every dealer, so a name used by
                // any value of this type is rejected.
                throw new DataAccessException("该服务项目类型已存在，请重新输入！");
            }
            //检查名称是否存在
            SqlQueryParser tSqlQueryParser = new SqlQueryParser();

            // The second check rejects a match on either code or name, limited to this dealer or
            // to values with no dealer; SELECT 1 returns one row per match.
            tSqlQueryParser.Sql(@"SELECT 1
                          FROM T_CYVATRA_LOOKUP_VALUE
                         WHERE LOOKUP_TYPE_CODE = 'VE0001'
                        ");
            // The opening parenthesis and OR here are closed by the next fragment, so the two
            // calls must stay together and in this order; with code C1 and name N the text becomes
            // AND ( LOOKUP_VALUE_CODE = @LOOKUP_VALUE_CODE OR LOOKUP_VALUE_NAME =
            // @LOOKUP_VALUE_NAME ). Both keys were required above.
            tSqlQueryParser.Sql("LOOKUP_VALUE_CODE",
                                   @" AND (  LOOKUP_VALUE_CODE = @LOOKUP_VALUE_CODE OR");
            tSqlQueryParser.Sql("LOOKUP_VALUE_NAME",
                                   @"       LOOKUP_VALUE_NAME = @LOOKUP_VALUE_NAME )");
            tSqlQueryParser.Sql("DLR_ID",
                                   @"  AND    ( DLR_ID = @DLR_ID OR DLR_ID IS NULL)");


            DataTable dataTable = tSqlQueryParser.Query(dicParam);
            // Any returned row means the code or name is already taken.
            if (dataTable.Rows.Count > 0)
            {
                throw new DataAccessException("代办服务项目类型已存在！");
            }


            // The code is read before the insert and returned as the new value's key on success.
            string lookupValueCode = dicParam["LOOKUP_VALUE_CODE"];

            // Inserts under the fixed type code with ORDER_NO '255', ATTRIBUTE1 to ATTRIBUTE5 set
            // to '' and IS_SYSTEM 0; only the four listed keys are bound as parameters.
            int iCount = SqlQueryParser.Update(
                @"INSERT INTO T_CYVATRA_LOOKUP_VALUE 
                                            (LOOKUP_TYPE_CODE,
                                            LOOKUP_VALUE_CODE,
                                            LOOKUP_VALUE_NAME,
                                            ORDER_NO,
                                            CREATOR,
                                            MODIFIER,
                                            ATTRIBUTE1,
                                            ATTRIBUTE2,
                                            ATTRIBUTE3,
                                            ATTRIBUTE4,
                                            ATTRIBUTE5,
                                            DLR_ID,
                                            IS_SYSTEM) 
                                            VALUES (
                                            'VE0001',
                                            @LOOKUP_VALUE_CODE,
                                            @LOOKUP_VALUE_NAME,
                                            '255',
                                            @USER_ID,
                                            @USER_ID,
                                            '',
                                            '',
                                            '',
                                            '',
                                            '',
                                            @DLR_ID,
                                            0)",
                dicParam, tran,
            new string[] { "LOOKUP_VALUE_CODE", "LOOKUP_VALUE_NAME", "USER_ID",  "DLR_ID" });

            // A count of zero or less is reported as a ConcurrencyException.
            if (iCount <= 0)
            {
                throw new ConcurrencyException("新增代办服务项目类型失败！");
            }
            return lookupValueCode;
        }

        /// <summary>
        /// 检查代办服务项目类别是否存在
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam">参数为LOOKUP_VALUE_NAME：代办服务项目类别名称</param>
        /// <returns></returns>
        private bool CheckAgentItemLookupExists(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Returns true when any value of the fixed type has exactly this name; no dealer or
            // enabled filter is applied, so a disabled value or one from another dealer also
            // counts.
            SqlQueryParser tSqlQueryParser = new SqlQueryParser();

            // COUNT(1) always yields one row. The join to T_CYVATRA_LOOKUP_TYPE limits matches to
            // values whose type row exists.
            tSqlQueryParser.Sql(@"SELECT COUNT(1) /*存在纪录行数*/
                                   FROM T_CYVATRA_LOOKUP_TYPE A
                                      INNER JOIN T_CYVATRA_LOOKUP_VALUE B ON A.LOOKUP_TYPE_CODE=B.LOOKUP_TYPE_CODE
                                  WHERE 1 = 1
                                  AND B.LOOKUP_TYPE_CODE='VE0001'
                        ");
            tSqlQueryParser.Sql("LOOKUP_VALUE_NAME",
                                   @"          AND B.LOOKUP_VALUE_NAME = @LOOKUP_VALUE_NAME");           
            DataTable dataTable = tSqlQueryParser.Query(dicParam);
            // The single count cell is parsed: 0 gives false, 1 or more gives true.
            return int.Parse(dataTable.Rows[0][0].ToString()) > 0;
        }
        /// <summary>
        /// 修改代办服务项目类别
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns>受影响的记录条数</returns>
        public string UpdateAgentItemLookup(DbTransaction tran, IDictionary<string, string> dicParam)
        {

            // Four keys are checked; LOOKUP_VALUE_CODE and DLR_ID appear only in the WHERE clause,
            // so values that match no row end in the ConcurrencyException below rather than a
            // DataAccessException.
            if (dicParam == null)
            {
                throw new DataAccessException("传入的参数为空！");
            }
            //##LOOKUP_VALUE_NAME#不能为空
            if (!dicParam.ContainsKey("LOOKUP_VALUE_NAME") || string.IsNullOrEmpty(dicParam["LOOKUP_VALUE_NAME"]))
            {
                throw new DataAccessException("传入的参数LOOKUP_VALUE_NAME为空！");
            }
            //##UPDATE_CONTROL_ID#不能为空
            if (!dicParam.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("传入的参数UPDATE_CONTROL_ID为空！");
            }
            //##IS_ENABLED#不能为空
            if (!dicParam.ContainsKey("IS_ENABLE") || string.IsNullOrEmpty(dicParam["IS_ENABLE"]))
            {
                throw new DataAccessException("传入的参数IS_ENABLE为空！");
            }
            //##USER_ID#不能为空
            if (!dicParam.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                throw new DataAccessException("传入的参数USER_ID为空！");
            }

            // Matches one value by type, code, dealer and current UPDATE_CONTROL_ID and stores a
            // new SYS_GUID(), so a second update carrying the old control id matches nothing; the
            // user id is written to SDP_USER_ID.
            int iCount = SqlQueryParser.Update(
                @"UPDATE T_CYVATRA_LOOKUP_VALUE T
                             SET  
                                 T.LOOKUP_VALUE_NAME = @LOOKUP_VALUE_NAME,
                                 T.IS_ENABLE          = @IS_ENABLE,
                                 T.SDP_USER_ID          = @USER_ID,
                                 T.UPDATE_CONTROL_ID    = SYS_GUID()
                             
                              WHERE T.LOOKUP_TYPE_CODE = 'VE0001'
                             AND T.LOOKUP_VALUE_CODE = @LOOKUP_VALUE_CODE
                             AND T.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID
                             AND T.DLR_ID = @DLR_ID",
                dicParam, tran,
                new string[]{"LOOKUP_VALUE_NAME", "IS_ENABLE",  "USER_ID",
                     "LOOKUP_VALUE_CODE", "UPDATE_CONTROL_ID",  "DLR_ID"
                    });
            if (iCount <= 0)
            {
                throw new ConcurrencyException();
            }
            // On success the method returns the string "1" whatever positive count iCount held.
            return "1";

        }
    }
}
