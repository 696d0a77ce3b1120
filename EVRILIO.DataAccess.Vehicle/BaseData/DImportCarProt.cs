/*
 * Reads and maintains port settings attached to car stock houses, and the lists of dealers
 * assigned to each port by certification type. Every method takes the caller's DbTransaction and
 * passes it to each SqlQueryParser call, so an edit's log insert and its update run in one
 * transaction and stay there until its owner commits or rolls back. Parameters travel in
 * string-keyed dictionaries whose keys match the @ names in the SQL. SaveImportCarProt calls
 * CheckIsSame and CheckImportCarProExists for validation. QueryDlrImportCarProt returns rows with
 * DLR_PROT_ID, CAR_STOCK_HOUSE_ID, PTYPE and DLR_IDS, the columns SaveDlrImportCarProt reads from
 * its input table.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

using EVRILIO.Tools;
using VELTALIX.TEC.Data.Data2;

namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    /// <summary>
    /// Keeps no per-call state: each method builds its SQL and parameter set anew from its own
    /// arguments.
    /// </summary>
    public class DImportCarProt
    {
        private readonly string SQLpath = "CYVATRA/整车管理/基础数据/港口信息维护/";
        #region DImportCarProt Members
        /// <summary>
        /// 1.查询港口信息
        /// </summary>
        /// <param name="tran">事物对象</param>
        /// <param name="dicParam">传入参数</param>
        /// <returns></returns>
        public DataTable QueryImportCarProt(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            DataTable dtblResult = null;

            #region 组织SQL
            SqlQueryParser parser = new SqlQueryParser();

            // The INNER JOIN drops any port row whose CAR_STOCK_HOUSE_ID has no match in the stock
            // house table. DECODE maps IS_ENABLE '1' and '0' to status labels and yields null for
            // any other value. WHERE 1 = 1 lets every filter below start with AND.
            parser.Sql(@"SELECT A.DLR_PROT_ID /*专营店港口ID*/,
                               A.CAR_STOCK_HOUSE_ID /*仓库ID*/,
                               B.CAR_HOUSE_NAME /*仓库名称*/,
                               A.SMALL_BATCH_CODE /*小批量代码*/,
                               A.CCC_CODE /*CCC认证代码*/,
                               A.SMALL_PLACE_CODE /*小批量产地代码*/,
                               A.CCC_PLACE_CODE /*CCC认证产地代码*/,
                               A.IS_ENABLE /*是否可用*/,
                               DECODE(A.IS_ENABLE, '1', '启用', '0', '停用') AS STATUSNAME /*状态名称*/,
                               A.UPDATE_CONTROL_ID /*并发控制字段*/
                          FROM T_VE_DB_DLR_PROT_SET A
                         INNER JOIN T_VE_DB_CAR_STOCK_HOUSE B
                            ON A.CAR_STOCK_HOUSE_ID = B.CAR_STOCK_HOUSE_ID
                         WHERE 1 = 1 ");
            // Each keyed fragment is registered under the dicParam key it names, and its @
            // parameter has the same name.
            parser.Sql("DLR_PROT_ID", "AND A.DLR_PROT_ID = @DLR_PROT_ID", DbDataType.AnyType);
            parser.Sql("CAR_STOCK_HOUSE_ID", "AND A.CAR_STOCK_HOUSE_ID = @CAR_STOCK_HOUSE_ID", DbDataType.AnyType);
            // The four code filters match substrings through '%' || value || '%', so
            // SMALL_BATCH_CODE "AB" matches a stored "XABY". The ID and IS_ENABLE filters use
            // exact equality.
            parser.Sql("SMALL_BATCH_CODE", @"AND A.SMALL_BATCH_CODE LIKE '%'|| @SMALL_BATCH_CODE ||'%'", DbDataType.AnyType);
            parser.Sql("CCC_CODE", @"AND A.CCC_CODE LIKE '%'|| @CCC_CODE ||'%'", DbDataType.AnyType);
            parser.Sql("SMALL_PLACE_CODE", @" AND A.SMALL_PLACE_CODE LIKE '%'|| @SMALL_PLACE_CODE ||'%'", DbDataType.AnyType);
            parser.Sql("CCC_PLACE_CODE", @"AND A.CCC_PLACE_CODE LIKE '%'|| @CCC_PLACE_CODE ||'%'", DbDataType.AnyType);
            parser.Sql("IS_ENABLE", @"AND A.IS_ENABLE = @IS_ENABLE", DbDataType.AnyType);
            #endregion

            // Binds the dicParam values to the registered parameters and runs the query inside
            // tran.
            dtblResult = parser.Query(dicParam, tran);
            return dtblResult;

        }

        /// <summary>
        /// 2.新增港口信息
        /// </summary>
        /// <param name="tran">事务对象</param>
        /// <param name="dicParam">传入参数</param>
        public void SaveImportCarProt(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Missing-field messages are collected one per line so the caller sees all of them
            // together. They are thrown only after the edit or insert branch is chosen, so a
            // duplicate-code error below is raised first.
            StringBuilder strMsg = new StringBuilder();
            //非空判断
            if (!dicParam.ContainsKey("CAR_STOCK_HOUSE_ID") || string.IsNullOrEmpty(dicParam["CAR_STOCK_HOUSE_ID"]))
            {
                strMsg.Append("仓库ID[CAR_STOCK_HOUSE_ID]不能为空;");
                strMsg.Append("\n");
            }
            if (!dicParam.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicParam["USER_ID"]))
            {
                strMsg.Append("操作人[USER_ID]不能为空;");
                strMsg.Append("\n");
            }
            if (!dicParam.ContainsKey("IS_ENABLE") || string.IsNullOrEmpty(dicParam["IS_ENABLE"]))
            {
                strMsg.Append("是否可用[IS_ENABLE]不能为空;");
                strMsg.Append("\n");
            }
            // Holds the non-empty codes accepted so far. Each later code is checked against the
            // earlier ones, so any two equal non-empty codes among the four throw. Blank codes are
            // skipped and never collide. Example: SMALL_BATCH_CODE "A", CCC_CODE "B",
            // SMALL_PLACE_CODE "A" throws at the third check.
            IList<string> Arrarylist = new List<string>();//记录港口ID
            //四个编码是否重复比较
            //小批量代码跟其他三个比较
            if (dicParam.ContainsKey("SMALL_BATCH_CODE") && !string.IsNullOrEmpty(dicParam["SMALL_BATCH_CODE"]))
            {
                Arrarylist.Add(dicParam["SMALL_BATCH_CODE"].ToString());
            }
            //CCC认证代码跟其他三个比较
            string strCheck = string.Empty;
            if (dicParam.ContainsKey("CCC_CODE") && !string.IsNullOrEmpty(dicParam["CCC_CODE"]))
            {
                strCheck = dicParam["CCC_CODE"].ToString();
                // Comparison is ordinal and case-sensitive, so "a" and "A" are not treated as
                // duplicates.
                if (CheckIsSame(Arrarylist, strCheck))
                {
                    throw new DataAccessException("四个编码不能重复!");
                }
                Arrarylist.Add(dicParam["CCC_CODE"].ToString());
            }
            //小批量产地代码跟其他三个比较
            if (dicParam.ContainsKey("SMALL_PLACE_CODE") && !string.IsNullOrEmpty(dicParam["SMALL_PLACE_CODE"]))
            {
                strCheck = dicParam["SMALL_PLACE_CODE"].ToString();
                if (CheckIsSame(Arrarylist, strCheck))
                {
                    throw new DataAccessException("四个编码不能重复!");
                }
                Arrarylist.Add(dicParam["SMALL_PLACE_CODE"].ToString());
            }
            //CCC认证产地代码跟其他三个比较
            if (dicParam.ContainsKey("CCC_PLACE_CODE") && !string.IsNullOrEmpty(dicParam["CCC_PLACE_CODE"]))
            {
                strCheck = dicParam["CCC_PLACE_CODE"].ToString();
                if (CheckIsSame(Arrarylist, strCheck))
                {
                    throw new DataAccessException("四个编码不能重复!");
                }
                Arrarylist.Add(dicParam["CCC_PLACE_CODE"].ToString());
            }

            #region 编辑
            // A non-empty UPDATE_CONTROL_ID selects the edit path, and its absence selects insert.
            // DLR_PROT_ID is required only on this path.
            if (dicParam.ContainsKey("UPDATE_CONTROL_ID") && !string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
            {
                if (!dicParam.ContainsKey("DLR_PROT_ID") || string.IsNullOrEmpty(dicParam["DLR_PROT_ID"]))
                {
                    strMsg.Append("港口ID不能为空;");
                    strMsg.Append("\n");
                }
                if (strMsg.Length > 0)
                {
                    throw new DataAccessException(strMsg.ToString());
                }
                #region 1.操作数据保存到日志表
                // Copies the row as it stands before the update into the log table under a fresh
                // SYS_GUID key, so every edit adds a separate log row, with MODIFIER set to
                // @USER_ID. Because UPDATE_CONTROL_ID is part of the WHERE, a stale token copies
                // nothing.
                string sqlLOG = @" INSERT INTO T_VE_DB_DLR_PROT_SET_LOG
                        (DLR_PROT_ID /*专营店港口ID*/,
                         CAR_STOCK_HOUSE_ID /*仓库ID*/,
                         SMALL_BATCH_CODE /*小批量代码*/,
                         CCC_CODE /*CCC认证代码*/,
                         SMALL_PLACE_CODE /*小批量产地代码*/,
                         CCC_PLACE_CODE /*CCC认证产地代码*/,
                         CREATOR /*创建人*/,
                         CREATED_DATE /*创建时间*/,
                         MODIFIER /*最后更新人员*/,
                         LAST_UPDATED_DATE /*最后更新时间*/,
                         IS_ENABLE /*是否可用*/,
                         UPDATE_CONTROL_ID /*并发控制字段*/)
                        SELECT SYS_GUID(),
                               CAR_STOCK_HOUSE_ID /*仓库ID*/,
                               SMALL_BATCH_CODE /*小批量代码*/,
                               CCC_CODE /*CCC认证代码*/,
                               SMALL_PLACE_CODE /*小批量产地代码*/,
                               CCC_PLACE_CODE /*CCC认证产地代码*/,
                               CREATOR /*创建人*/,
                               CREATED_DATE /*创建时间*/,
                               @USER_ID /*最后更新人员*/,
                               SYSDATE /*最后更新时间*/,
                               IS_ENABLE /*是否可用*/,
                               UPDATE_CONTROL_ID /*并发控制字段*/
                          FROM T_VE_DB_DLR_PROT_SET
                         WHERE 1 = 1 AND DLR_PROT_ID = @DLR_PROT_ID
                           AND CAR_STOCK_HOUSE_ID = @CAR_STOCK_HOUSE_ID
                           AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID";
                int LOG = SqlQueryParser.Update(sqlLOG, dicParam, tran, new string[] { "USER_ID", "DLR_PROT_ID", "CAR_STOCK_HOUSE_ID", "UPDATE_CONTROL_ID" });
                // With a stale or unknown token this check fails first, so the caller gets a
                // DataAccessException about the log rather than the ConcurrencyException below.
                if (LOG <= 0)
                {
                    throw new DataAccessException("纪录港口信息修改日志失败！");
                }
                #endregion

                #region  编辑港口信息
                // CAR_STOCK_HOUSE_ID appears only in the WHERE, so an edit cannot move a port to
                // another warehouse. Writing a new SYS_GUID token means a second save carrying the
                // old token matches no row.
                string sqlUpdate = @"UPDATE T_VE_DB_DLR_PROT_SET SET
                        SMALL_BATCH_CODE= @SMALL_BATCH_CODE /*小批量代码*/,
                        CCC_CODE= @CCC_CODE /*CCC认证代码*/,
                        SMALL_PLACE_CODE= @SMALL_PLACE_CODE /*小批量产地代码*/,
                        CCC_PLACE_CODE= @CCC_PLACE_CODE /*CCC认证产地代码*/,
                        MODIFIER= @USER_ID /*最后更新人员*/,
                        LAST_UPDATED_DATE= SYSDATE /*最后更新时间*/,
                        IS_ENABLE= @IS_ENABLE /*是否可用*/,
                        UPDATE_CONTROL_ID= SYS_GUID() /*并发控制字段*/
                        WHERE 1=1
                        AND DLR_PROT_ID=@DLR_PROT_ID
                        AND CAR_STOCK_HOUSE_ID=@CAR_STOCK_HOUSE_ID
                        AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID";
                int count = SqlQueryParser.Update(sqlUpdate, dicParam, tran, new string[] { "SMALL_BATCH_CODE", "CCC_CODE", "SMALL_PLACE_CODE", "CCC_PLACE_CODE", "USER_ID", "IS_ENABLE", "DLR_PROT_ID", "CAR_STOCK_HOUSE_ID", "UPDATE_CONTROL_ID" });
                // Zero rows means the row changed or vanished after the log insert. The logged row
                // is not removed here and stays in tran.
                if (count <= 0)
                {
                    throw new ConcurrencyException("更新港口信息失败！");
                }
                #endregion
            }
            #endregion
            #region 新增
            else
            {
                if (strMsg.Length > 0)
                {
                    throw new DataAccessException(strMsg.ToString());
                }
                // Allows only one port row per warehouse when inserting.
                if (CheckImportCarProExists(tran, dicParam))
                {
                    throw new DataAccessException("港口已存在，不能重复添加!");
                }
                string DLR_PROT_ID = StringHelper.GetGUID();
                // The generated ID is written back into the caller's dictionary, so after the call
                // it carries the new DLR_PROT_ID, and the INSERT binds it from there.
                dicParam["DLR_PROT_ID"] = DLR_PROT_ID;
                #region 新增港口信息
                string sqlInsert = @"  INSERT INTO T_VE_DB_DLR_PROT_SET (
                           DLR_PROT_ID /*专营店港口ID*/,
                           CAR_STOCK_HOUSE_ID /*仓库ID*/,
                           SMALL_BATCH_CODE /*小批量代码*/,
                           CCC_CODE /*CCC认证代码*/,
                           SMALL_PLACE_CODE /*小批量产地代码*/,
                           CCC_PLACE_CODE /*CCC认证产地代码*/,
                           CREATOR /*创建人*/,
                           CREATED_DATE /*创建时间*/,
                           MODIFIER /*最后更新人员*/,
                           LAST_UPDATED_DATE /*最后更新时间*/,
                           IS_ENABLE /*是否可用*/,
                           UPDATE_CONTROL_ID /*并发控制字段*/
                      )
                       VALUES(
                           @DLR_PROT_ID,
                           @CAR_STOCK_HOUSE_ID,
                           @SMALL_BATCH_CODE,
                           @CCC_CODE,
                           @SMALL_PLACE_CODE,
                           @CCC_PLACE_CODE,
                           @USER_ID,
                           SYSDATE,
                           @USER_ID,
                            SYSDATE,
                           @IS_ENABLE,
                           SYS_GUID()
                         )";
                int insert = SqlQueryParser.Update(sqlInsert, dicParam, tran, new string[] 
                    { "DLR_PROT_ID", "CAR_STOCK_HOUSE_ID", "SMALL_BATCH_CODE", "CCC_CODE", "SMALL_PLACE_CODE", "CCC_PLACE_CODE", "USER_ID", "IS_ENABLE" });

                #endregion
            }
            #endregion
        }

        //检查选择的编码信息是否重复
        private bool CheckIsSame(IList<string> Arrarylist, string CheckCode)
        {
            // Scans the whole list with no early exit and returns true if any element equals
            // CheckCode. An empty list returns false.
            bool isexist = false;

            for (int i = 0; i < Arrarylist.Count(); i++)
            {
                if (CheckCode == Arrarylist[i].ToString())
                {
                    isexist = true;
                }
            }
            return isexist;
        }

        //-------------------------------------检查数据是否存在-------------------------------
        private bool CheckImportCarProExists(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            SqlQueryParser query = new SqlQueryParser();
            // Counts rows for the warehouse whatever their IS_ENABLE value, so a disabled port
            // still blocks a new insert for that warehouse.
            query.Sql(@"SELECT COUNT(1) /*检查港口是否存在*/
                        FROM T_VE_DB_DLR_PROT_SET A
                       WHERE 1 = 1");
            query.Sql("CAR_STOCK_HOUSE_ID", @" AND A.CAR_STOCK_HOUSE_ID = @CAR_STOCK_HOUSE_ID", DbDataType.AnyType);
            DataTable dtblResult = query.Query(dicParam, tran);
            // COUNT always returns exactly one row, so row 0 is present even when nothing matches.
            return int.Parse(dtblResult.Rows[0][0].ToString()) > 0 ? true : false;
        }


        /// <summary>
        /// 查询专营店港口
        /// </summary>
        /// <param name="tran">事务对象</param>
        /// <param name="dicParam">传入参数</param>
        /// <returns></returns>
        public DataTable QueryDlrImportCarProt(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // TYPE chooses which certification the dealer lists belong to: "1" for the CCC place
            // code and "2" for the small-batch place code.
            if (!dicParam.ContainsKey("TYPE") || string.IsNullOrEmpty(dicParam["TYPE"]))
            {
                throw new DataAccessException("认证类型[TYPE]参数不能为空！");
            }

            //查询语句
            SqlQueryParser parser = new SqlQueryParser();
            if (dicParam["TYPE"].ToString() == "1")
            {
                // The inner DISTINCT select lists enabled ports with their warehouse names. It
                // outer-joins the detail table through (+), so ports without details still appear.
                // PTYPE is '1' when CCC_PLACE_CODE is set and '0' otherwise, and DECODE turns '0'
                // into a null TYPE label.
                parser.Sql(@"       SELECT AA.DLR_PROT_ID,
       AA.CAR_STOCK_HOUSE_ID,
       AA.CAR_HOUSE_NAME,
DECODE(PTYPE, '1', 'CCC认证', '2', '小排量') AS TYPE,
  
      PTYPE,
       WMSYS.WM_CONCAT(BB.DLR_ID) AS DLR_IDS,
       WMSYS.WM_CONCAT(CC.DLR_SHORT_NAME) AS DLR_NAMES
  FROM (select distinct m.DLR_PROT_ID,
                        m.CAR_STOCK_HOUSE_ID,
                        Dd.CAR_HOUSE_NAME,
CASE WHEN M.CCC_PLACE_CODE IS NOT NULL  THEN '1' ELSE '0' END PTYPE
          from T_VE_DB_DLR_PROT_SET    m,
               T_VE_DB_DLR_PROT_SET_d  d,
               T_VE_DB_CAR_STOCK_HOUSE Dd
         where  1=1");
                parser.Sql("CAR_STOCK_HOUSE_ID", @"     and  m.CAR_STOCK_HOUSE_ID=@CAR_STOCK_HOUSE_ID", DbDataType.AnyType);
                // The LEFT JOINs keep ports that have no enabled type-1 dealers, with null
                // DLR_IDS. WM_CONCAT joins the dealer IDs and names with commas per group. A
                // dealer whose org_type is outside 1 and 3 is still counted in DLR_IDS but adds no
                // name.
                parser.Sql(@"        and m.is_enable = '1'
           and m.CAR_STOCK_HOUSE_ID = Dd.CAR_STOCK_HOUSE_ID
           and m.dlr_prot_id = d.dlr_prot_id(+)) AA
  LEFT JOIN T_VE_DB_DLR_PROT_SET_D BB
    ON AA.DLR_PROT_ID = BB.DLR_PROT_ID
   AND BB.IS_ENABLE = '1'
   and  bb.port_type='1'
  LEFT JOIN T_MDM_ORG_DLR CC
    ON BB.DLR_ID = CC.DLR_ID
           and cc.org_type  IN ('1','3') /*只查一网专营店*/

 GROUP BY AA.DLR_PROT_ID, AA.CAR_STOCK_HOUSE_ID, AA.CAR_HOUSE_NAME,PTYPE
          
                                        ");
            }
            if (dicParam["TYPE"].ToString() == "2")
            {
                // Mirrors the TYPE "1" query, but PTYPE is '2' when SMALL_PLACE_CODE is set, and
                // only details with port_type '2' are joined.
                parser.Sql(@"       SELECT AA.DLR_PROT_ID,
       AA.CAR_STOCK_HOUSE_ID,
       AA.CAR_HOUSE_NAME,
DECODE(PTYPE, '1', 'CCC认证', '2', '小排量') AS TYPE,

      PTYPE,
      
       WMSYS.WM_CONCAT(BB.DLR_ID) AS DLR_IDS,
       WMSYS.WM_CONCAT(CC.DLR_SHORT_NAME) AS DLR_NAMES
  FROM (select distinct m.DLR_PROT_ID,
                        m.CAR_STOCK_HOUSE_ID,
                        Dd.CAR_HOUSE_NAME,
CASE  WHEN M.SMALL_PLACE_CODE  IS NOT NULL  THEN '2'  ELSE '0'  END  PTYPE
          from T_VE_DB_DLR_PROT_SET    m,
               T_VE_DB_DLR_PROT_SET_d  d,
               T_VE_DB_CAR_STOCK_HOUSE Dd
         where  1=1");
                parser.Sql("CAR_STOCK_HOUSE_ID", @"     and  m.CAR_STOCK_HOUSE_ID=@CAR_STOCK_HOUSE_ID", DbDataType.AnyType);
                parser.Sql(@"
         
           and m.is_enable = '1'
           and m.CAR_STOCK_HOUSE_ID = Dd.CAR_STOCK_HOUSE_ID
           and m.dlr_prot_id = d.dlr_prot_id(+)) AA
  LEFT JOIN T_VE_DB_DLR_PROT_SET_D BB
    ON AA.DLR_PROT_ID = BB.DLR_PROT_ID
   AND BB.IS_ENABLE = '1'
   and  bb.port_type='2'
  LEFT JOIN T_MDM_ORG_DLR CC
    ON BB.DLR_ID = CC.DLR_ID
           and cc.org_type  IN ('1','3') /*只查一网专营店*/

 GROUP BY AA.DLR_PROT_ID, AA.CAR_STOCK_HOUSE_ID, AA.CAR_HOUSE_NAME,PTYPE
          
                                        ");
            }

            // The result has one row per port, warehouse name and PTYPE group.
            return parser.Query(dicParam, tran);
        }

        /// <summary>
        /// 保存专营店港口
        /// </summary>
        /// <param name="tran">事物对象</param>
        /// <param name="dicParam">传入参数</param>
        public void SaveDlrImportCarProt(DbTransaction tran, IDictionary<string, object> dicParam)
        {
            // Expects a DataTable under DlrImportCarPro whose rows carry DLR_PROT_ID,
            // CAR_STOCK_HOUSE_ID, PTYPE and DLR_IDS, the shape QueryDlrImportCarProt returns.
            DataTable dtblDlrImportCarPro = (DataTable)dicParam["DlrImportCarPro"];
            if (dtblDlrImportCarPro == null || dtblDlrImportCarPro.Rows.Count == 0)
            {
                throw new DataAccessException("没有传入专营店港口设置数据");
            }
            // Converts the object dictionary to the string form the SQL helper binds. USER_ID is
            // then set from the original value.
            IDictionary<string, string> dicTreeParam = ObjectExtentions.DicConstructWithChange(dicParam);
            dicTreeParam["USER_ID"] = dicParam["USER_ID"].ToString();
            int j = 0;
            // The same dictionary is reused for every row, so each key keeps its last value until
            // the next row or dealer overwrites it.
            foreach (DataRow routeD in dtblDlrImportCarPro.Rows)
            {
                dicTreeParam["DLR_PROT_ID"] = routeD["DLR_PROT_ID"].ToString();
                dicTreeParam["CAR_STOCK_HOUSE_ID"] = routeD["CAR_STOCK_HOUSE_ID"].ToString();
                // PTYPE becomes @TYPE and is written into PORT_TYPE. A row with PTYPE "1" inserts
                // details with PORT_TYPE '1'.
                dicTreeParam["TYPE"] = routeD["PTYPE"].ToString();
                dicTreeParam["DLR_IDS"] = routeD["DLR_IDS"].ToString();
                #region 先去除历史数据
                // Soft-deletes every enabled detail of the port, whatever its port_type, before
                // inserting the new list. Saving a type-1 row therefore also disables that port's
                // type-2 dealers. A port with no earlier details updates zero rows, and that count
                // is not checked.
                string sqlUpdate = @" UPDATE T_VE_DB_DLR_PROT_SET_D SET
                        MODIFIER= @USER_ID /*最后更新人员*/,
                        LAST_UPDATED_DATE= SYSDATE /*最后更新时间*/,
                        IS_ENABLE= '0' /*是否可用*/,
                        UPDATE_CONTROL_ID= SYS_GUID() /*并发控制字段*/
                        WHERE 1=1
                        AND DLR_PROT_ID=@DLR_PROT_ID
                        AND IS_ENABLE='1'";
                int delete = SqlQueryParser.Update(sqlUpdate, dicTreeParam, tran, new string[] { "USER_ID", "DLR_PROT_ID" });
                #endregion
                #region 插入数据
                // The trailing comma is trimmed only to count entries, and empty entries are
                // skipped below. Example: "D1,D2," gives a count of 2 and inserts D1 and D2.
                for (int k = 0; k < dicTreeParam["DLR_IDS"].ToString().TrimEnd(',').Split(',').Length; k++)
                {
                    dicTreeParam["DLR_ID"] = dicTreeParam["DLR_IDS"].ToString().Split(',')[k].ToString();
                    if (!string.IsNullOrEmpty(dicTreeParam["DLR_ID"]))
                    {
                        string sqlInsert = @"INSERT INTO T_VE_DB_DLR_PROT_SET_D (
                        DLR_PROT_D_ID /*专营店港口明细ID*/,
                        DLR_PROT_ID /*专营店港口ID*/,
                        DLR_ID /*专营店ID*/,
                        PORT_TYPE /*港口类型*/,
                        CREATOR /*创建人*/,
                        CREATED_DATE /*创建时间*/,
                        MODIFIER /*最后更新人员*/,
                        LAST_UPDATED_DATE /*最后更新时间*/,
                        IS_ENABLE /*是否可用*/,
                        UPDATE_CONTROL_ID /*并发控制字段*/
                        )
                        VALUES(
                        SYS_GUID(),
                        @DLR_PROT_ID,
                        @DLR_ID,
                        @TYPE,
                        @USER_ID,
                        SYSDATE,
                        @USER_ID,
                        SYSDATE,
                        '1',
                        SYS_GUID()
                        )";
                        //插入失败
                        int insert = SqlQueryParser.Update(sqlInsert, dicTreeParam, tran, new string[] { "DLR_PROT_ID", "DLR_ID", "TYPE", "USER_ID" });
                        // Throws on the first failed detail insert. Statements already run for
                        // this and earlier rows remain in tran.
                        if (insert <= 0)
                        {
                            throw new DataAccessException("保存专营店港口设置失败！");
                        }
                    }
                }
                #endregion
                // Counts rows that finished the loop body, which the check after the loop compares
                // with the table's row count.
                j++;
            }
            //循环结束没有进入保存
            if (j != dtblDlrImportCarPro.Rows.Count)
            {
                throw new DataAccessException("保存专营店港口设置失败！");
            }
        }
        #endregion

    }
}
