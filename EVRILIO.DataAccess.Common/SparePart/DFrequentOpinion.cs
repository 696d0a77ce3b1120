/*
 * Reads and edits the T_PA_DB_FREQUENT_OPINION table with statements built fragment by fragment on
 * a SqlQueryParser. Each keyed fragment names a dictionary key and binds its value as a Char
 * parameter. The query lists opinions with defaults first. Insert, delete and update each return
 * the affected-row count and throw ConcurrencyException when it is zero.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;


namespace EVRILIO.DataAccess.Common.SparePart
{
    /// <summary>
    /// Each method builds its own SqlQueryParser, so no statement text is carried from one call to
    /// the next.
    /// </summary>
    public class DFrequentOpinion
    {
        private string strFrequentOpinion = "CYVATRA/备件管理/主机厂/基础数据/常用意见/";

        /// <summary>
        /// 功能描述：查询常用意见。 
        /// </summary>
        /// <param name="dicData">输入参数
        /// =================XML格式==================
        /// <paramlist>
        /// <param key="USER_ID"></param>  操作员ID   
        /// <param key="IS_DEFAULT"></param>  是否默认（0：否；1：是）   
        ///  </paramlist>
        /// =================XML格式===================
        /// </param>
        /// <returns>输出参数：
        /// =================XML格式==================
        /// <paramlist>
        ///   <param key="Output" type="DataTable">常用意见集合。</param>
        /// </paramlist>
        /// =================XML格式===================
        /// </returns>
        public DataTable QueryFrequentOpinion(IDictionary<string, string> dicData)
        {
            SqlQueryParser asql = new SqlQueryParser();
            // The IS_DEFAULT fragment starts with AND, so it forms valid SQL only after the
            // USER_ID fragment's WHERE. ORDER BY IS_DEFAULT DESC places '1' rows before '0' rows.
            return asql.Sql(@"SELECT OPINION_ID, OPINIION_CONTENT, IS_DEFAULT, UPDATE_CONTROL_ID, CREATOR
                              FROM T_PA_DB_FREQUENT_OPINION").Sql("USER_ID", "WHERE CREATOR =@USER_ID", DbDataType.Char)
                                                             .Sql("IS_DEFAULT","AND IS_DEFAULT =@IS_DEFAULT", DbDataType.Char)
                                                             .Sql("ORDER BY IS_DEFAULT DESC")
                                                             .Query(dicData, null);
        }

        /// <summary>
        /// 功能描述：新增常用意见。 
        /// </summary>
        /// <param name="dicData">输入参数
        /// =================XML格式==================
        /// <paramlist>
        /// <param key="OPINIION_CONTENT"></param>  常用意见内容  
        /// <param key="IS_DEFAULT"></param>  是否默认（0：否；1：是）   
        /// <param key="USER_ID"></param>  操作员ID
        ///  </paramlist>
        /// =================XML格式===================
        /// </param>
        /// <returns>影响行数</returns>
        public int InsertFrequentOpinion(IDictionary<string, string> dicData)
        {
            SqlQueryParser asql = new SqlQueryParser();

            // Eight columns take eight values in order. USER_ID is bound twice to fill both
            // CREATOR and MODIFIER, while the id, both dates and UPDATE_CONTROL_ID are generated
            // by the database.
            asql.Sql(@"INSERT INTO T_PA_DB_FREQUENT_OPINION
                                    (OPINION_ID,
                                     OPINIION_CONTENT,
                                     IS_DEFAULT,
                                     CREATOR,
                                     MODIFIER,
                                     CREATED_DATE,
                                     LAST_UPDATED_DATE,
                                     UPDATE_CONTROL_ID)
                                   VALUES(").Sql("SYS_GUID(),")
                                           .Sql("OPINIION_CONTENT","@OPINIION_CONTENT,",DbDataType.Char)
                                           .Sql("IS_DEFAULT", "@IS_DEFAULT,", DbDataType.Char)
                                           .Sql("USER_ID", "@USER_ID,", DbDataType.Char)
                                           .Sql("USER_ID", "@USER_ID,", DbDataType.Char)
                                           .Sql("SYSDATE,")
                                           .Sql("SYSDATE,")
                                           .Sql("SYS_GUID() )");
            int count = asql.Update(dicData, null);

            // An insert that writes no row is reported with ConcurrencyException, just like the
            // delete and update below.
            if (count == 0)
            {

                throw new ConcurrencyException();
            }

            return count;
        }


        /// <summary>
        /// 功能描述：删除常用意见
        /// </summary>
        /// <param name="dicData">输入参数
        /// =================XML格式==================
        /// <paramlist>
        /// <param key="OPINION_ID"></param>  常用意见ID   
        ///  </paramlist>
        /// =================XML格式===================
        /// </param>
        /// <returns>影响行数</returns>
        public int DeleteFrequentOpinion(IDictionary<string, string> dicData)
        {
            SqlQueryParser asql = new SqlQueryParser();

            // Deletes by OPINION_ID only, with no UPDATE_CONTROL_ID check, so a zero count means
            // the id matched no row.
            asql.Sql("DELETE FROM T_PA_DB_FREQUENT_OPINION WHERE")
            .Sql("OPINION_ID", "OPINION_ID =@OPINION_ID", DbDataType.Char);
            int count = asql.Update(dicData, null);
            if (count == 0)
            {

                throw new ConcurrencyException();
            }
            return count;
        }

        /// <summary>
        /// 功能描述：修改常用意见
        /// </summary>
        /// <param name="dicData">输入参数
        /// =================XML格式==================
        /// <paramlist>
        /// <param key="IS_DEFAULT"></param>  是否默认（0：否；1：是）   
        /// <param key="OPINION_ID"></param>  常用意见ID 
        /// <param key="UPDATE_CONTROL_ID"></param>  修改控制ID 
        ///  </paramlist>
        /// =================XML格式===================
        /// </param>
        /// <returns>影响行数</returns>
        public int UpdateFrequentOpinion(IDictionary<string, string> dicData)
        {
            SqlQueryParser asql = new SqlQueryParser();

            // Only IS_DEFAULT is changed. Putting UPDATE_CONTROL_ID in the WHERE clause means a
            // stale value matches no row, Update returns 0, and ConcurrencyException follows.
            asql.Sql(@"UPDATE T_PA_DB_FREQUENT_OPINION")
                .Sql("IS_DEFAULT", "SET IS_DEFAULT =@IS_DEFAULT", DbDataType.Char)
                .Sql("OPINION_ID", "WHERE OPINION_ID =@OPINION_ID", DbDataType.Char)
                .Sql("UPDATE_CONTROL_ID", "AND UPDATE_CONTROL_ID =@UPDATE_CONTROL_ID", DbDataType.Char)
                ;

            int count = asql.Update(dicData, null);

            if (count == 0)
            {

                throw new ConcurrencyException();
            }
            return count;
        }
    }
}
