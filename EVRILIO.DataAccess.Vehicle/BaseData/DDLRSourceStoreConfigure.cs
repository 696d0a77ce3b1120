/*
 * Reads and writes settings that link a same-city dealer group name to a dispatch warehouse and a
 * brand. Each setting is a master row in T_VE_DB_CITY_HOUSE_M plus detail rows in
 * T_VE_DB_CITY_HOUSE_D, one per further warehouse. Both queries build Oracle SQL through
 * SqlQueryParser, add AND fragments after a WHERE 1 = 1, and write comma-separated warehouse ID
 * lists into the text with single quotes doubled. Both save methods walk the rows of the DataTable
 * under PARAIN and run every statement in the caller's transaction. Updates use UPDATE_CONTROL_ID
 * as an optimistic-concurrency token, so callers must send back the control IDs the queries
 * returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    /// <summary>
    /// Holds no per-call state, because every method builds its own parser and dictionaries, so one
    /// instance can serve repeated calls.
    /// </summary>
    public class DDLRSourceStoreConfigure
    {
        private readonly string strSqlPre = "CYVATRA/整车管理/基础数据/专营店发车仓库设置/";

        /// <summary>
        /// Returns one row per master whose own warehouse and brand are both enabled. The BB
        /// subquery folds that master's enabled detail warehouses into comma lists. Filter keys
        /// read from paraIn are CAR_BRAND_CODE, CITY_DLR_GROUP_NAME, CAR_STOCK_HOUSE_ID_DS (a comma
        /// list), MATCHING_BOARD_NUM, IS_ENABLE and CAR_STOCK_HOUSE_ID.
        /// </summary>
        public DataTable QueryDLRSourceStoreConfig(IDictionary<string, string> paraIn)
        {
            // Fragments are appended in call order and the finished text runs when Query is called
            // with paraIn, so the order of the Sql calls below is the order of the SQL.
            SqlQueryParser qp = new SqlQueryParser();
            // This first fragment stops inside the BB subquery, right after its WHERE 1=1, so
            // anything appended between it and the next fragment would filter detail rows.
            // WM_CONCAT joins each group's values with commas, giving every master its lists of
            // warehouse IDs, warehouse names, detail IDs and detail control IDs. Only details that
            // are enabled and whose warehouse row exists pass the inner join.
            qp.Sql(@"SELECT AA.CITY_HOUSE_M_ID, /*专营店发车仓库设置主表ID*/
                                           AA.CAR_STOCK_HOUSE_ID, /*整车仓库ID*/
                                           DD.CAR_HOUSE_NAME,/*整车仓库名称*/
                                           AA.CITY_DLR_GROUP_NAME, /*同城专营店组名*/
                                           AA.MATCHING_BOARD_NUM, /*配板数*/
                                           AA.CAR_BRAND_CODE, /*品牌编码*/
                                           GG.CAR_BRAND_CN,/*品牌中文名称*/
                                           AA.CREATOR, /*创建人*/
                                           AA.CREATED_DATE, /*创建时间*/
                                           AA.MODIFIER, /*最后更新人员*/
                                           AA.LAST_UPDATED_DATE, /*最后更新时间*/
                                           AA.IS_ENABLE, /*是否可用*/
                                           DECODE(AA.IS_ENABLE, '1', '启用', '停用') IS_ENABLE_NAME, /*是否可用*/
                                           BB.CAR_STOCK_HOUSE_IDS,
                                           BB.CAR_HOUSE_NAMES,
                                           BB.CITY_HOUSE_D_IDS,
                                           BB.UPDATE_CONTROL_IDS_D,      
                                           AA.UPDATE_CONTROL_ID /*并发控制字段*/
                                      FROM T_VE_DB_CITY_HOUSE_M AA /*专营店发车仓库设置主表*/
                                     LEFT JOIN (
                                     
                                                 SELECT A.CITY_HOUSE_M_ID,
                                                         WMSYS.WM_CONCAT(A.CAR_STOCK_HOUSE_ID) AS CAR_STOCK_HOUSE_IDS,
                                                         WMSYS.WM_CONCAT(B.CAR_HOUSE_NAME) AS CAR_HOUSE_NAMES,
                                                         WMSYS.WM_CONCAT(A.CITY_HOUSE_D_ID) AS CITY_HOUSE_D_IDS,
                                                         WMSYS.WM_CONCAT(A.UPDATE_CONTROL_ID) AS UPDATE_CONTROL_IDS_D
                                                   FROM T_VE_DB_CITY_HOUSE_D A
                                                  INNER JOIN T_VE_DB_CAR_STOCK_HOUSE B ON A.CAR_STOCK_HOUSE_ID = B.CAR_STOCK_HOUSE_ID
                                                                            AND A.IS_ENABLE = '1'  WHERE 1=1                                                   
                        ");

            // Closes BB with GROUP BY. The LEFT JOIN keeps masters with no enabled details, with
            // null lists. The inner joins to DD and GG drop masters whose warehouse or brand is
            // not enabled. The outer WHERE 1 = 1 lets each later fragment start with AND.
            qp.Sql(@"                          GROUP BY A.CITY_HOUSE_M_ID) BB
                                    ON AA.CITY_HOUSE_M_ID = BB.CITY_HOUSE_M_ID
                                    INNER JOIN T_VE_DB_CAR_STOCK_HOUSE DD ON AA.CAR_STOCK_HOUSE_ID = DD.CAR_STOCK_HOUSE_ID AND DD.IS_ENABLE='1'
                                    INNER JOIN T_MDM_CAR_BRAND GG ON AA.CAR_BRAND_CODE=GG.CAR_BRAND_CODE AND GG.IS_ENABLE='1' 
                                    WHERE 1 = 1
                        ");
            // Keyed fragments carry a named parameter taken from paraIn at Query time, so the
            // value itself is never pasted into the text.
            qp.Sql("CAR_BRAND_CODE", @"               AND AA.CAR_BRAND_CODE=@CAR_BRAND_CODE");
            qp.Like("CITY_DLR_GROUP_NAME", @"               AND AA.CITY_DLR_GROUP_NAME LIKE @CITY_DLR_GROUP_NAME");
            // Keeps masters whose detail list contains any requested warehouse ID. Each ID becomes
            // an instr test against the list padded with commas, so only whole items match. For
            // list H1,H12, a request for H1 searches ,H1,H12, for ,H1, and passes, while H2 finds
            // nothing. A master with no enabled details has an empty list and never matches.
            if (paraIn.ContainsKey("CAR_STOCK_HOUSE_ID_DS") && paraIn["CAR_STOCK_HOUSE_ID_DS"] != null && paraIn["CAR_STOCK_HOUSE_ID_DS"].ToString() != "")
            {
                string[] wareHouse = paraIn["CAR_STOCK_HOUSE_ID_DS"].Split(',');
                // The tests are ORed inside one bracket, and the last one closes it. For A,B the
                // text reads AND (instr(...',A,') >=1 OR instr(...',B,') >=1 ). Each ID is written
                // straight into the SQL text, which is why its single quotes are doubled.
                qp.Sql(" AND (");
                for (int i = 0; i < wareHouse.Length; i++)
                {
                    if (i < wareHouse.Length - 1)
                        qp.Sql("instr(',' || RTRIM(BB.CAR_STOCK_HOUSE_IDS) || ',',',' || '" + wareHouse[i].Replace("'", "''") + "' || ',') >=1 OR");
                    else
                        qp.Sql("instr(',' || RTRIM(BB.CAR_STOCK_HOUSE_IDS) || ',',',' || '" + wareHouse[i].Replace("'", "''") + "' || ',') >=1 )");
                }
            }
            qp.Sql("MATCHING_BOARD_NUM", @"               AND AA.MATCHING_BOARD_NUM = @MATCHING_BOARD_NUM");
            qp.Sql("IS_ENABLE", @"               AND AA.IS_ENABLE = @IS_ENABLE");
            // Filters on the master's own dispatch warehouse, not on the detail list handled by
            // CAR_STOCK_HOUSE_ID_DS.
            qp.Sql("CAR_STOCK_HOUSE_ID", "AND DD.CAR_STOCK_HOUSE_ID=@CAR_STOCK_HOUSE_ID");
            return qp.Query(paraIn);
        }
        /// <summary>
        /// 添加修改专营店发车仓库配置
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="paraIn"></param>
        public void SaveDLRSourceStoreConfig(DbTransaction tran, IDictionary<string, object> paraIn)
        {
            // PARAIN must hold a DataTable with at least one row, and each row adds or updates one
            // master setting. Rows run in order in tran. A throw on a later row leaves the earlier
            // rows' statements inside tran, since this method does not roll back.
            DataTable dt = (DataTable)paraIn["PARAIN"];
            if (dt == null || dt.Rows.Count == 0)
            {
                throw new DataAccessException("专营店发车仓库设置DataTable不存在");
            }
            string strLogMessId = string.Empty;
            IDictionary<string, string> dict = null;
            int res;
            foreach (DataRow r in dt.Rows)
            {
                // Each row's values are merged onto the string form of the outer parameters. That
                // way values shared by all rows, such as USER_ID, can come from paraIn, while each
                // row brings its own setting.
                dict = paraIn.ToStringDict().Merge(r.ToDict());
                // All required fields are checked before any SQL runs for this row, so a missing
                // value fails without touching the tables for it.
                if (!dict.ContainsKey("CAR_STOCK_HOUSE_ID") || string.IsNullOrEmpty(dict["CAR_STOCK_HOUSE_ID"]))
                {
                    throw new DataAccessException("参数CAR_STOCK_HOUSE_ID不能为空");
                }
                if (!dict.ContainsKey("CITY_DLR_GROUP_NAME") || string.IsNullOrEmpty(dict["CITY_DLR_GROUP_NAME"]))
                {
                    throw new DataAccessException("参数#CITY_DLR_GROUP_NAME#不能为空");
                }
                if (!dict.ContainsKey("MATCHING_BOARD_NUM") || string.IsNullOrEmpty(dict["MATCHING_BOARD_NUM"]))
                {
                    throw new DataAccessException("参数MATCHING_BOARD_NUM不能为空");
                }
                if (!dict.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dict["CAR_BRAND_CODE"]))
                {
                    throw new DataAccessException("参数CAR_BRAND_CODE不能为空");
                }
                if (!dict.ContainsKey("USER_ID") || string.IsNullOrEmpty(dict["USER_ID"]))
                {
                    throw new DataAccessException("参数USER_ID不能为空");
                }
                if (!dict.ContainsKey("IS_ENABLE") || string.IsNullOrEmpty(dict["IS_ENABLE"]))
                {
                    throw new DataAccessException("参数IS_ENABLE不能为空");
                }
                // The pattern allows exactly one character, 0 or 1, so values such as 01, true or
                // a trailing space are rejected.
                if (!System.Text.RegularExpressions.Regex.IsMatch(dict["IS_ENABLE"].ToString(), @"^[0-1]$"))
                {
                    throw new DataAccessException("参数IS_ENABLE只能为0或者1");
                }
                // A row carrying both a master ID and its control ID updates that master.
                // Otherwise it goes to the insert branch and gets a fresh ID.
                if (!string.IsNullOrEmpty(dict["CITY_HOUSE_M_ID"]) && !string.IsNullOrEmpty(dict["UPDATE_CONTROL_ID"]))
                {
                    // Writes a log row built from the incoming values rather than from the stored
                    // row, with SYS_GUID() keys and IS_ENABLE fixed at 1. If this insert affects
                    // no row, ConcurrencyException is raised before the master is changed.
                    string oldRecordSql = @"  INSERT INTO  T_VE_DB_CITY_HOUSE_M_LOG A 	/*专营店发车仓库设置主表日志表*/
                            (
                            A.CITY_HOUSE_M_ID,
                            A.CAR_STOCK_HOUSE_ID,
                            A.CITY_DLR_GROUP_NAME,
                            A.MATCHING_BOARD_NUM,
                            A.CAR_BRAND_CODE,
                            A.CREATOR,
                            A.CREATED_DATE,
                            A.MODIFIER,
                            A.LAST_UPDATED_DATE,
                            A.IS_ENABLE,
                            A.UPDATE_CONTROL_ID
                            )
                            VALUES
                            (
                            SYS_GUID(),	/*CITY_HOUSE_M_ID:专营店发车仓库设置主表ID*/
                            @CAR_STOCK_HOUSE_ID,	/*CAR_STOCK_HOUSE_ID:整车仓库ID*/
                            @CITY_DLR_GROUP_NAME,	/*CITY_DLR_GROUP_NAME:同城专营店组名*/
                            @MATCHING_BOARD_NUM,	/*MATCHING_BOARD_NUM:配板数*/
                            @CAR_BRAND_CODE,	/*CAR_BRAND_CODE:品牌编码*/
                            @USER_ID,	/*CREATOR:创建人*/
                            SYSDATE,	/*CREATED_DATE:创建时间*/
                            @USER_ID,	/*MODIFIER:最后更新人员*/
                            SYSDATE,	/*LAST_UPDATED_DATE:最后更新时间*/
                            1,	/*IS_ENABLE:是否可用*/
                            SYS_GUID()	/*UPDATE_CONTROL_ID:并发控制字段*/
                            )";
                    // The name array lists the keys of dict that are bound to this statement's
                    // parameters.
                    res = SqlQueryParser.Update(oldRecordSql, dict, tran, new string[] { "CAR_STOCK_HOUSE_ID", "CITY_DLR_GROUP_NAME", "MATCHING_BOARD_NUM", "CAR_BRAND_CODE", "USER_ID" });
                    if (res <= 0)
                    {
                        throw new ConcurrencyException("记录更新专营店发车仓库设置日志失败！");
                    }
                    // Matches only while UPDATE_CONTROL_ID still equals the token the caller read,
                    // and writes a new SYS_GUID(). A second save with the same old token therefore
                    // updates nothing and throws below. CAR_BRAND_CODE and CREATOR are not in the
                    // SET list and keep their stored values. A master with any IS_ENABLE other
                    // than 0 or 1 is never matched.
                    string sql = @" UPDATE  T_VE_DB_CITY_HOUSE_M A 	/*专营店发车仓库设置主表*/
                        SET  
                         A.CAR_STOCK_HOUSE_ID=@CAR_STOCK_HOUSE_ID,	/*整车仓库ID*/
                         A.CITY_DLR_GROUP_NAME=@CITY_DLR_GROUP_NAME,	/*同城专营店组名*/
                         A.MATCHING_BOARD_NUM=@MATCHING_BOARD_NUM,	/*配板数*/
               
               
                         A.MODIFIER=@USER_ID,	/*最后更新人员*/
                         A.LAST_UPDATED_DATE=SYSDATE,	/*最后更新时间*/
                         A.IS_ENABLE=@IS_ENABLE,	/*是否可用*/
               
                         A.UPDATE_CONTROL_ID=SYS_GUID()	/*并发控制字段*/
                        WHERE  A.CITY_HOUSE_M_ID=@CITY_HOUSE_M_ID AND  A.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID
                        AND A.IS_ENABLE IN  ('1','0')";
                    res = SqlQueryParser.Update(sql, dict, tran, new string[] { "CAR_STOCK_HOUSE_ID", "CITY_DLR_GROUP_NAME", "MATCHING_BOARD_NUM", "USER_ID", "IS_ENABLE", "CITY_HOUSE_M_ID", "UPDATE_CONTROL_ID" });
                    if (res <= 0)
                    {
                        throw new ConcurrencyException("更新专营店发车仓库设置失败！");
                    }
                    // Copies the master's current detail rows for this brand into the detail log
                    // table before they are rewritten, stamping SYS_GUID() keys and SYSDATE. The
                    // affected count is not checked, so a master without details logs nothing and
                    // carries on.
                    string updateDLRHouMX = @"                 INSERT INTO T_VE_DB_CITY_HOUSE_D_LOG A /*专营店发车仓库设置明细表日志表*/
                        (A.CITY_HOUSE_D_ID,
                         A.CITY_HOUSE_M_ID,
                         A.DLR_ID,
                         A.MX_DAY,
                         A.CAR_BRAND_CODE,
                         A.CREATOR,
                         A.CREATED_DATE,
                         A.MODIFIER,
                         A.LAST_UPDATED_DATE,
                         A.IS_ENABLE,
                         A.UPDATE_CONTROL_ID)
                        SELECT SYS_GUID(),
                               B.CITY_HOUSE_M_ID,
                               B.CAR_STOCK_HOUSE_ID,
                               B.MX_DAY,
                               B.CAR_BRAND_CODE,
                               B.CREATOR,
                               SYSDATE,
                               B.MODIFIER,
                               SYSDATE,
                               B.IS_ENABLE,
                               B.UPDATE_CONTROL_ID
                          FROM T_VE_DB_CITY_HOUSE_D B  
                         WHERE 1 = 1
                           AND B.CITY_HOUSE_M_ID = @CITY_HOUSE_M_ID
                           AND B.CAR_BRAND_CODE = @CAR_BRAND_CODE";
                    SqlQueryParser.Update(updateDLRHouMX, dict, tran, new string[] { "CITY_HOUSE_M_ID", "CAR_BRAND_CODE" });

                    // The detail list is rebuilt in three steps: disable every detail of the
                    // master, re-enable or insert the listed warehouses in the MERGE, then delete
                    // whatever is still disabled. Example: stored H1,H2 and new list H2,H3. Both
                    // are disabled, H2 is re-enabled with its MX_DAY kept, H3 is inserted with
                    // MX_DAY NULL, and H1 is deleted.
                    string updateDLRStoreMX = @"UPDATE T_VE_DB_CITY_HOUSE_D SET IS_ENABLE='0' WHERE CITY_HOUSE_M_ID=@CITY_HOUSE_M_ID";
                    SqlQueryParser.Update(updateDLRStoreMX, dict, tran, new string[] { "CITY_HOUSE_M_ID" });
                    // When CAR_STOCK_HOUSE_IDS is empty the MERGE is skipped, and the delete
                    // further down removes all of this master's details.
                    if (!string.IsNullOrEmpty(dict["CAR_STOCK_HOUSE_IDS"]))
                    {
                        dict["CITY_HOUSE_D_ID"] = StringHelper.GetGUID();
                        dict["CREATED_DATE"] = DateTime.Now.ToString();
                        SqlQueryParser qpHouMX = new SqlQueryParser();
                        // The USING set takes the listed IDs from T_VE_DB_CAR_STOCK_HOUSE and
                        // pairs each with the master ID, so IDs without a warehouse row are
                        // dropped. ON matches an existing detail of the same master and warehouse.
                        qpHouMX.Sql(@"MERGE INTO T_VE_DB_CITY_HOUSE_D RR
                        ");
                        qpHouMX.Sql("CITY_HOUSE_M_ID", @"                          USING (SELECT @CITY_HOUSE_M_ID AS CITY_HOUSE_M_ID, DD.CAR_STOCK_HOUSE_ID");
                        qpHouMX.Sql(@"                                   FROM T_VE_DB_CAR_STOCK_HOUSE DD WHERE 1=1 ");

                        // The IN list is built the same way as in the query: H1,H2 becomes IN
                        // ('H1','H2'), with single quotes doubled.
                        if (dict.ContainsKey("CAR_STOCK_HOUSE_IDS") && dict["CAR_STOCK_HOUSE_IDS"] != null && dict["CAR_STOCK_HOUSE_IDS"].ToString() != "")
                        {
                            string[] wareHouse = dict["CAR_STOCK_HOUSE_IDS"].Split(',');
                            qpHouMX.Sql("  AND DD.CAR_STOCK_HOUSE_ID IN (");
                            for (int i = 0; i < wareHouse.Length; i++)
                            {
                                if (i < wareHouse.Length - 1)
                                    qpHouMX.Sql("'" + wareHouse[i].Replace("'", "''") + "',");
                                else
                                    qpHouMX.Sql("'" + wareHouse[i].Replace("'", "''") + "')");
                            }
                        }
                        // WHEN MATCHED only touches details whose IS_ENABLE is 0. Since the
                        // preceding statement disabled them all, every listed existing detail is
                        // re-enabled here with a new modifier and time. Its ID, MX_DAY and
                        // UPDATE_CONTROL_ID stay as they were.
                        qpHouMX.Sql(@"   )RY  ON (RR.CITY_HOUSE_M_ID = RY.CITY_HOUSE_M_ID AND RR.CAR_STOCK_HOUSE_ID = RY.CAR_STOCK_HOUSE_ID)
                                                  WHEN MATCHED THEN
                                                    UPDATE
                                                       SET RR.IS_ENABLE         = '1',
                                                           RR.LAST_UPDATED_DATE = SYSDATE,
                        ");
                        qpHouMX.Sql("USER_ID", @"                                   RR.MODIFIER          = @USER_ID");
                        // A warehouse not yet attached is inserted as a new detail with a
                        // SYS_GUID() key, MX_DAY NULL, the row's brand and user, IS_ENABLE 1 and a
                        // fresh control ID.
                        qpHouMX.Sql(@"                             WHERE RR.IS_ENABLE = '0'
                                                  WHEN NOT MATCHED THEN
                                                    INSERT
                                                      (RR.CITY_HOUSE_D_ID,
                                                       RR.CITY_HOUSE_M_ID,
                                                       RR.CAR_STOCK_HOUSE_ID,
                                                       RR.MX_DAY,
                                                       RR.CAR_BRAND_CODE,
                                                       RR.CREATOR,
                                                       RR.CREATED_DATE,
                                                       RR.MODIFIER,
                                                       RR.LAST_UPDATED_DATE,
                                                       RR.IS_ENABLE,
                                                       RR.UPDATE_CONTROL_ID)
                                                    VALUES
                                                      ( SYS_GUID(), /*CITY_HOUSE_D_ID:专营店发车仓库设置明细表ID*/
                                                       RY.CITY_HOUSE_M_ID, /*CITY_HOUSE_M_ID:专营店发车仓库设置主表ID*/
                                                       RY.CAR_STOCK_HOUSE_ID, /*DLR_ID:专营店ID*/
                                                       NULL, /*MX_DAY:免息天数*/
                        ");
                        qpHouMX.Sql("CAR_BRAND_CODE", @"                               @CAR_BRAND_CODE, /*CAR_BRAND_CODE:品牌编码*/");
                        qpHouMX.Sql("USER_ID", @"                               @USER_ID, /*CREATOR:创建人*/");
                        qpHouMX.Sql("CREATED_DATE", @"                               TO_DATE(@CREATED_DATE, 'YYYY-MM-DD HH24:MI:SS'), /*CREATED_DATE:创建时间*/");
                        qpHouMX.Sql("USER_ID", @"                               @USER_ID, /*MODIFIER:最后更新人员*/");
                        qpHouMX.Sql(@"                               SYSDATE, /*LAST_UPDATED_DATE:最后更新时间*/
                                                       1, /*IS_ENABLE:是否可用*/
                                                       SYS_GUID() /*UPDATE_CONTROL_ID:并发控制字段*/)
                        ");
                        // Only a negative count fails. Zero rows is accepted, for example when
                        // none of the listed IDs exists in the warehouse table, and the delete
                        // below then removes every detail.
                        if (qpHouMX.Update(dict, tran) < 0)
                        {
                            throw new ConcurrencyException("更新专营店发车仓库设置子表设置失败！");
                        }
                    }
                    // Runs whether or not the MERGE ran. It removes the details still at IS_ENABLE
                    // 0, which are the warehouses dropped from the list.
                    string strSql = @"DELETE FROM T_VE_DB_CITY_HOUSE_D
                 WHERE CITY_HOUSE_M_ID = @CITY_HOUSE_M_ID
                   AND IS_ENABLE = '0'";
                    SqlQueryParser.Update(strSql, dict, tran, new string[] { "CITY_HOUSE_M_ID" });
                }
                else
                {
                    // The new master gets a fresh GUID as its ID, so the later MERGE finds no
                    // existing details and inserts one per listed warehouse.
                    dict["CITY_HOUSE_M_ID"] = StringHelper.GetGUID();
                    dict["CREATED_DATE"] = DateTime.Now.ToString();
                    SqlQueryParser qpCity = new SqlQueryParser();
                    // Checks for a duplicate name among enabled masters. It runs in tran, so it
                    // also sees masters inserted for earlier rows of the same call. The row is
                    // rejected when the query returns exactly one enabled master with the name.
                    qpCity.Sql("CITY_DLR_GROUP_NAME", "SELECT CITY_DLR_GROUP_NAME FROM T_VE_DB_CITY_HOUSE_M WHERE IS_ENABLE='1' AND CITY_DLR_GROUP_NAME=@CITY_DLR_GROUP_NAME");
                    DataTable dtCity = qpCity.Query(dict, tran);
                    if (dtCity != null && dtCity.Rows.Count == 1)
                    {
                        throw new DataAccessException("同城专营店组名重名");
                    }

                    // The master is created with IS_ENABLE 1 whatever the row's IS_ENABLE holds,
                    // and its UPDATE_CONTROL_ID comes from SYS_GUID(). A caller must query the row
                    // back to get the token needed for a later update.
                    string strInsertCityMasterSql = @"INSERT INTO  T_VE_DB_CITY_HOUSE_M A 	/*专营店发车仓库设置主表*/
                            (
                            A.CITY_HOUSE_M_ID,
                            A.CAR_STOCK_HOUSE_ID,
                            A.CITY_DLR_GROUP_NAME,
                            A.MATCHING_BOARD_NUM,
                            A.CAR_BRAND_CODE,
                            A.CREATOR,
                            A.CREATED_DATE,
                            A.MODIFIER,
                            A.LAST_UPDATED_DATE,
                            A.IS_ENABLE,
                            A.UPDATE_CONTROL_ID
                            )
                            VALUES
                            (
                            @CITY_HOUSE_M_ID,	/*CITY_HOUSE_M_ID:专营店发车仓库设置主表ID*/
                            @CAR_STOCK_HOUSE_ID,	/*CAR_STOCK_HOUSE_ID:整车仓库ID*/
                            @CITY_DLR_GROUP_NAME,	/*CITY_DLR_GROUP_NAME:同城专营店组名*/
                            @MATCHING_BOARD_NUM,	/*MATCHING_BOARD_NUM:配板数*/
                            @CAR_BRAND_CODE,	/*CAR_BRAND_CODE:品牌编码*/
                            @USER_ID,	/*CREATOR:创建人*/
                            SYSDATE,	/*CREATED_DATE:创建时间*/
                            @USER_ID,	/*MODIFIER:最后更新人员*/
                            SYSDATE,	/*LAST_UPDATED_DATE:最后更新时间*/
                            1,	/*IS_ENABLE:是否可用*/
                            SYS_GUID()	/*UPDATE_CONTROL_ID:并发控制字段*/
                            )";
                    res = SqlQueryParser.Update(strInsertCityMasterSql, dict, tran, new string[] { "CITY_HOUSE_M_ID", "CAR_STOCK_HOUSE_ID", "CITY_DLR_GROUP_NAME", "MATCHING_BOARD_NUM", "CAR_BRAND_CODE", "USER_ID" });
                    if (res <= 0)
                    {
                        throw new ConcurrencyException("新增专营店发车仓库设置主表设置失败！");
                    }
                    // This is the same MERGE as in the update path, built with a StringBuilder and
                    // run through the static Update. With no existing details only its insert
                    // branch can apply, and an empty list leaves the new master without details.
                    if (!string.IsNullOrEmpty(dict["CAR_STOCK_HOUSE_IDS"]))
                    {
                        dict["CITY_HOUSE_D_ID"] = StringHelper.GetGUID();
                        dict["CREATED_DATE"] = DateTime.Now.ToString();
                        StringBuilder sbHouM = new StringBuilder();
                        sbHouM.Append(@"MERGE INTO T_VE_DB_CITY_HOUSE_D RR
                          USING (SELECT @CITY_HOUSE_M_ID AS CITY_HOUSE_M_ID, DD.CAR_STOCK_HOUSE_ID
                                   FROM T_VE_DB_CAR_STOCK_HOUSE DD WHERE 1=1");
                        if (dict.ContainsKey("CAR_STOCK_HOUSE_IDS") && dict["CAR_STOCK_HOUSE_IDS"] != null && dict["CAR_STOCK_HOUSE_IDS"].ToString() != "")
                        {
                            string[] wareHouse = dict["CAR_STOCK_HOUSE_IDS"].Split(',');
                            sbHouM.Append(" AND DD.CAR_STOCK_HOUSE_ID IN ( ");
                            for (int i = 0; i < wareHouse.Length; i++)
                            {
                                if (i < wareHouse.Length - 1)
                                    sbHouM.Append("'" + wareHouse[i].Replace("'", "''") + "',");
                                else
                                    sbHouM.Append("'" + wareHouse[i].Replace("'", "''") + "')");
                            }
                        }
                        sbHouM.Append(@" ) RY ON (RR.CITY_HOUSE_M_ID = RY.CITY_HOUSE_M_ID AND RR.CAR_STOCK_HOUSE_ID = RY.CAR_STOCK_HOUSE_ID)
                          WHEN MATCHED THEN
                            UPDATE
                               SET RR.IS_ENABLE         = '1',
                                   RR.LAST_UPDATED_DATE = SYSDATE,
                                   RR.MODIFIER          = @USER_ID
                             WHERE RR.IS_ENABLE = '0'
                          WHEN NOT MATCHED THEN
                            INSERT
                              (RR.CITY_HOUSE_D_ID,
                               RR.CITY_HOUSE_M_ID,
                               RR.CAR_STOCK_HOUSE_ID,
                               RR.MX_DAY,
                               RR.CAR_BRAND_CODE,
                               RR.CREATOR,
                               RR.CREATED_DATE,
                               RR.MODIFIER,
                               RR.LAST_UPDATED_DATE,
                               RR.IS_ENABLE,
                               RR.UPDATE_CONTROL_ID)
                            VALUES
                              ( SYS_GUID(), /*CITY_HOUSE_D_ID:专营店发车仓库设置明细表ID*/
                               RY.CITY_HOUSE_M_ID, /*CITY_HOUSE_M_ID:专营店发车仓库设置主表ID*/
                               RY.CAR_STOCK_HOUSE_ID, /*DLR_ID:专营店ID*/
                               NULL, /*MX_DAY:免息天数*/
                               @CAR_BRAND_CODE, /*CAR_BRAND_CODE:品牌编码*/
                               @USER_ID, /*CREATOR:创建人*/
                               TO_DATE(@CREATED_DATE, 'YYYY-MM-DD HH24:MI:SS'), /*CREATED_DATE:创建时间*/
                               @USER_ID, /*MODIFIER:最后更新人员*/
                               SYSDATE, /*LAST_UPDATED_DATE:最后更新时间*/
                               1, /*IS_ENABLE:是否可用*/
                               SYS_GUID() /*UPDATE_CONTROL_ID:并发控制字段*/)");
                        // CREATED_DATE is bound here from the value set just above and converted
                        // by TO_DATE inside the statement.
                        res = SqlQueryParser.Update(sbHouM.ToString(), dict, tran, new string[] { "CITY_HOUSE_M_ID", "USER_ID", "CAR_BRAND_CODE", "CREATED_DATE" });
                        // As in the update path, zero inserted rows is accepted, and only a
                        // negative count raises.
                        if (res < 0)
                        {
                            throw new ConcurrencyException("更新专营店发车仓库设置子表设置失败！");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 查询专营店发车仓库免息设置
        /// </summary>
        /// <param name="paraIn"></param>
        /// <returns></returns>
        public DataTable QueryDLRSourceStoreMXConfig(IDictionary<string, string> paraIn)
        {
            // Lists the detail rows of enabled masters for editing MX_DAY. Each row gives the
            // group name, the master's warehouse name from DD, and the detail's warehouse name
            // from CC as DESTINATION_HOUSE_NAME. It also returns the detail ID and control ID that
            // SaveDLRSourceStoreMXConfig needs. Details are not filtered on their own IS_ENABLE,
            // but both warehouses must be enabled.
            SqlQueryParser qp = new SqlQueryParser();
            qp.Sql(@"SELECT AA.CITY_DLR_GROUP_NAME, /*同城专营店组名*/
                               DD.CAR_HOUSE_NAME, /*整车仓库NAME*/
                               CC.CAR_HOUSE_NAME AS DESTINATION_HOUSE_NAME,
                               BB.MX_DAY,
                               BB.CITY_HOUSE_D_ID,
                               BB.UPDATE_CONTROL_ID
                          FROM T_VE_DB_CITY_HOUSE_M AA
                         INNER JOIN T_VE_DB_CITY_HOUSE_D BB ON AA.CITY_HOUSE_M_ID =
                                                               BB.CITY_HOUSE_M_ID
                         INNER JOIN T_VE_DB_CAR_STOCK_HOUSE CC ON BB.CAR_STOCK_HOUSE_ID = CC.CAR_STOCK_HOUSE_ID
                                                    AND CC.IS_ENABLE = '1'
                         INNER JOIN T_VE_DB_CAR_STOCK_HOUSE DD ON AA.CAR_STOCK_HOUSE_ID =
                                                                  DD.CAR_STOCK_HOUSE_ID
                                                              AND DD.IS_ENABLE = '1'
                         WHERE 1 = 1
                           AND AA.IS_ENABLE = '1'
                        ");
            // Narrows the result to one master's details by its ID.
            qp.Sql("CITY_HOUSE_M_ID", @"   AND BB.CITY_HOUSE_M_ID = @CITY_HOUSE_M_ID");
            // A comma list of detail warehouse IDs becomes an IN list, so H1,H2 gives AND
            // BB.CAR_STOCK_HOUSE_ID IN ( 'H1','H2'). Single quotes are doubled because each ID is
            // written into the SQL text.
            if (paraIn.ContainsKey("CAR_STOCK_HOUSE_IDS") && paraIn["CAR_STOCK_HOUSE_IDS"] != null && paraIn["CAR_STOCK_HOUSE_IDS"].ToString() != "")
            {
                string[] wareHouse = paraIn["CAR_STOCK_HOUSE_IDS"].Split(',');
                qp.Sql("  AND BB.CAR_STOCK_HOUSE_ID IN ( ");
                for (int i = 0; i < wareHouse.Length; i++)
                {
                    if (i < wareHouse.Length - 1)
                        qp.Sql("'" + wareHouse[i].Replace("'", "''") + "',");
                    else
                        qp.Sql("'" + wareHouse[i].Replace("'", "''") + "')");
                }
            }
            return qp.Query(paraIn);
        }

        /// <summary>
        /// 专营店发车仓库免息设置
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="paraIn"></param>
        public void SaveDLRSourceStoreMXConfig(DbTransaction tran, IDictionary<string, object> paraIn)
        {
            // Each row of PARAIN updates MX_DAY on one detail. CITY_HOUSE_D_ID, MX_DAY and USER_ID
            // must be non-empty, and the row should carry the control ID returned by
            // QueryDLRSourceStoreMXConfig. As with the master save, earlier rows stay applied in
            // tran when a later one throws.
            DataTable dt = (DataTable)paraIn["PARAIN"];
            if (dt == null || dt.Rows.Count == 0)
            {
                throw new DataAccessException("专营店发车仓库设置子表DataTable不存在");
            }
            string strLogMessId = string.Empty;
            IDictionary<string, string> dict = null;
            int res;
            foreach (DataRow r in dt.Rows)
            {
                // Merged the same way as in the master save, so USER_ID can be supplied once in
                // paraIn for every row.
                dict = paraIn.ToStringDict().Merge(r.ToDict());
                if (!dict.ContainsKey("CITY_HOUSE_D_ID") || string.IsNullOrEmpty(dict["CITY_HOUSE_D_ID"]))
                {
                    throw new DataAccessException("参数CITY_HOUSE_D_ID不能为空");
                }
                if (!dict.ContainsKey("MX_DAY") || string.IsNullOrEmpty(dict["MX_DAY"]))
                {
                    throw new DataAccessException("参数#MX_DAY#不能为空");
                }
                if (!dict.ContainsKey("USER_ID") || string.IsNullOrEmpty(dict["USER_ID"]))
                {
                    throw new DataAccessException("参数USER_ID不能为空");
                }
                // Updates a detail only while its UPDATE_CONTROL_ID equals the token sent, then
                // issues a new one. A stale or reused token updates nothing and raises
                // ConcurrencyException below. Details with an IS_ENABLE other than 0 or 1 are
                // never matched.
                string strSql = @" UPDATE T_VE_DB_CITY_HOUSE_D A SET
                         A.MX_DAY=@MX_DAY,	/*免息天数*/
                         A.MODIFIER=@USER_ID,	/*最后更新人员*/
                         A.LAST_UPDATED_DATE=SYSDATE,	/*最后更新时间*/
                         A.UPDATE_CONTROL_ID=SYS_GUID()	/*并发控制字段*/
               
                        WHERE  A.CITY_HOUSE_D_ID=@CITY_HOUSE_D_ID AND  A.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID
                        AND A.IS_ENABLE IN  ('1','0')
                        ";
                // The name array lists the keys of dict bound to the statement. UPDATE_CONTROL_ID
                // is among them even though it is not checked above like the other three.
                res = SqlQueryParser.Update(strSql, dict, tran, new string[] { "MX_DAY", "USER_ID", "CITY_HOUSE_D_ID", "UPDATE_CONTROL_ID" });
                if (res <= 0)
                {
                    throw new ConcurrencyException("更新专营店发车仓库免息设置失败！");
                }
            }
        }
    }
}
