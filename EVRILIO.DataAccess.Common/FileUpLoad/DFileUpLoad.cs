/*
 * Reads and writes Oracle records for uploaded files, their upload scenes, file servers and
 * download logs, and returns DataTables or paged result dictionaries. Most public methods take a
 * dictionary of named values. The methods that reach the database build SQL text and run it in one
 * of two ways: through DBVairable with a string parameter dictionary, or through a SqlQueryParser
 * chain whose fragments are tied to dictionary keys. Files link to scenes by SCENE_CODE, and
 * scenes link to servers by SERVER_M_ID. A file is removed by setting IS_ENABLE to '0', and most
 * file queries read only rows whose IS_ENABLE is '1'. Brand picture names are kept in the shared
 * values list and are read back to find the matching file rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using EVRILIO.Tools;
using System.Data;
using System.Data.Common;

namespace EVRILIO.DataAccess.Common.FileUpLoad
{
    

    /// <summary>
    /// The class has no fields, so every call builds its own SQL and parser and calls share no
    /// state.
    /// </summary>
    public class DFileUpLoad
    {
        #region 查询结果

        /// <summary>
        /// Returns enabled files together with their brand, scene, server and organisation-type
        /// details, narrowed by whichever optional filter keys hold a non-empty value.
        /// </summary>
        public DataTable QueryFileUpLoadInfo(IDictionary<string, object> dic)
        {
            StringBuilder sbr = new StringBuilder();


            // The comma after the brand join cross-joins the upload rows with the scene/server
            // block, and the WHERE clause pairs them by SCENE_CODE. The inner join on the server
            // table drops any file whose scene has no enabled server. The scene must be enabled as
            // well. The DECODE turns IS_ENABLE '1' or '0' into a display name.
            sbr.Append(@"SELECT T.ATTRIBUTE1 AS CAR_BRAND_CODE,
                                R.CAR_BRAND_CN,
                                T.UPLOAD_ID,
                                /*T.SENDING_LINK_ID,*/
                                T.LINK_CODE,
                                /*T.SCENE_ID,*/
                                S.SCENE_ID,
                                S.SERVER_M_ID,
                                A.SERVER_M_CODE,
                                A.SERVER_M_NAME,
                                A.SERVER_M_IPADDR,
                                S.SCENE_CODE,
                                S.SCENE_NAME,
                                S.ORG_TYPE,
                                V.DIC_VALUE AS ORG_TYPE_NAME,
                                S.LINK_MODULE,
                                f_db_getlookvalue('DB0001', S.LINK_MODULE, '') AS LINK_MODULE_NAME,
                                T.AT_FILE_NAME,
                                T.FILE_SRC,
                                T.FILE_SIZE,
                                T.UPLOAD_EMP,
                                TO_CHAR(T.UPLOAD_TIME,'YYYY-MM-DD HH24:MI:SS') UPLOAD_TIME,
                                A.SERVER_M_USER,/*FTP账号*/
                                A.SERVER_M_PAWD,/*FTP密码*/
                                T.IS_ENABLE,
                                DECODE(T.IS_ENABLE, '1', '启用', '0', '禁用 ', '') AS ENABLE_NAME
                           FROM T_CYVATRA_SYS_FILE_UPLOAD_INFO T
                           LEFT JOIN T_MDM_CAR_BRAND R
                             ON R.IS_ENABLE = '1'
                            AND T.ATTRIBUTE1 = R.CAR_BRAND_CODE, T_CYVATRA_SYS_FILE_UPLOAD_SCENE S
                          INNER JOIN T_CYVATRA_SYS_FILE_ADDR A
                             ON A.IS_ENABLE = '1'
                            AND A.SERVER_M_ID = S.SERVER_M_ID
                           LEFT JOIN T_EAP_SYS_VALUES_LIST V
                             ON V.DIC_TYPE = 'ORG_TYPE'
                            AND V.ENABLED = '1'
                            AND V.DIC_KEY = S.ORG_TYPE
                          WHERE S.IS_ENABLE = '1'
                            /*AND T.SCENE_ID = S.SCENE_ID*/
                            AND T.SCENE_CODE = S.SCENE_CODE
                            AND T.IS_ENABLE = '1' ");

            // Collects one value for each placeholder that a filter appends. The query runs with
            // only the placeholders that were actually added to the SQL.
            IDictionary<string, string> parmaList = new Dictionary<string, string>();


            // Each filter is skipped when its key is missing or its value is an empty string. A
            // key present with a null value makes ToString throw NullReferenceException.
            if (dic.ContainsKey("CAR_BRAND_CODE") && dic["CAR_BRAND_CODE"].ToString() != "")
            {
                sbr.Append(" AND T.ATTRIBUTE1 = @CAR_BRAND_CODE ");
                parmaList.Add("CAR_BRAND_CODE", dic["CAR_BRAND_CODE"].ToString());
            }

            if (dic.ContainsKey("Q_ORG_TYPE") && dic["Q_ORG_TYPE"].ToString() != "")
            {
                sbr.Append(" AND S.ORG_TYPE = @Q_ORG_TYPE");
                parmaList.Add("Q_ORG_TYPE", dic["Q_ORG_TYPE"].ToString());
            }

            if (dic.ContainsKey("LINK_MODULE") && dic["LINK_MODULE"].ToString() != "")
            {
                sbr.Append(" AND S.LINK_MODULE = @LINK_MODULE");
                parmaList.Add("LINK_MODULE", dic["LINK_MODULE"].ToString());
            }

            if (dic.ContainsKey("SERVER_M_ID") && dic["SERVER_M_ID"].ToString() != "")
            {
                sbr.Append(" AND S.SERVER_M_ID = @SERVER_M_ID");
                parmaList.Add("SERVER_M_ID", dic["SERVER_M_ID"].ToString());
            }

            if (dic.ContainsKey("SCENE_CODE") && dic["SCENE_CODE"].ToString() != "")
            {
                // The value is bound exactly as given, so LIKE matches a part of the code only
                // when the caller puts % wildcards in the value. Without them it behaves like
                // equality.
                sbr.Append(" AND S.SCENE_CODE LIKE @SCENE_CODE");
                parmaList.Add("SCENE_CODE", dic["SCENE_CODE"].ToString());
            }

            if (dic.ContainsKey("SCENE_NAME") && dic["SCENE_NAME"].ToString() != "")
            {
                sbr.Append(" AND S.SCENE_NAME LIKE @SCENE_NAME");
                parmaList.Add("SCENE_NAME", dic["SCENE_NAME"].ToString());
            }

            if (dic.ContainsKey("STARTTIME") && dic["STARTTIME"].ToString() != "")
            {
                // STARTTIME is parsed as a full timestamp string. Rows uploaded at or after that
                // instant pass.
                sbr.Append(" AND T.UPLOAD_TIME >= TO_DATE(@STARTTIME,'yyyy-MM-DD hh24:mi:ss')");
                parmaList.Add("STARTTIME", dic["STARTTIME"].ToString());
            }

            if (dic.ContainsKey("ENDTIME") && dic["ENDTIME"].ToString() != "")
            {
                // Adding 1 to the parsed date moves the bound one day later with a strict
                // less-than. For example, an ENDTIME at midnight of some day lets every upload
                // during that whole day through.
                sbr.Append(" AND T.UPLOAD_TIME < TO_DATE(@ENDTIME,'yyyy-MM-DD hh24:mi:ss')+1");
                parmaList.Add("ENDTIME", dic["ENDTIME"].ToString());
            }

            if (dic.ContainsKey("LINK_CODE") && dic["LINK_CODE"].ToString() != "")
            {
                sbr.Append(" AND T.LINK_CODE LIKE @LINK_CODE");
                parmaList.Add("LINK_CODE", dic["LINK_CODE"].ToString());
            }


            if (dic.ContainsKey("IS_ENABLE") && dic["IS_ENABLE"].ToString() != "")
            {
                sbr.Append(" AND T.IS_ENABLE = @IS_ENABLE");
                parmaList.Add("IS_ENABLE", dic["IS_ENABLE"].ToString());
            }


            // ORDER BY has to come after every appended condition, because no AND clause may
            // follow it.
            sbr.Append(" ORDER BY T.UPLOAD_TIME DESC");

            // The UNIQUE_FLAG entry is required. The IDictionary indexer throws
            // KeyNotFoundException when it is missing, unlike the optional filter keys.
            DataTable dt = DBVairable.QueryDataByVairable(sbr.ToString(), parmaList, dic[StaticConstant.UNIQUE_FLAG].ToString(), null);

            return dt;
        }

        #endregion

        #region 查询详细列表
        /// <summary>
        /// Lists the enabled files for one exact combination of link code, brand and scene, newest
        /// first.
        /// </summary>
        public DataTable QueryFileInfoDetal(IDictionary<string, object> dic)
        {
            StringBuilder sbr = new StringBuilder();
            // BRAND_CODE is matched against ATTRIBUTE1, the column that UploadFile fills with the
            // brand number. ATTRIBUTE2 comes back as FILE_REAL_NAME.
            sbr.Append(@"SELECT T.UPLOAD_ID,
                             T.LINK_CODE,
                             T.SCENE_CODE,
                             T.AT_FILE_NAME,
                             T.FILE_SRC,
                             T.FILE_SIZE,
                             T.UPLOAD_EMP,
                             TO_CHAR(T.UPLOAD_TIME,'YYYY-MM-DD HH24:MI:SS') UPLOAD_TIME,
                             T.IS_ENABLE,
                             T.ATTRIBUTE1,/*品牌id*/
                             T.ATTRIBUTE2 as FILE_REAL_NAME,/*品牌id*/
                             BRAND.CAR_BRAND_CN BRAND_N,/*品牌名称*/
                             DECODE(T.IS_ENABLE, '1', '启用', '0', '禁用 ') AS ENABLE_NAME
                            FROM T_CYVATRA_SYS_FILE_UPLOAD_INFO T 
                            LEFT JOIN T_MDM_CAR_BRAND BRAND ON T.ATTRIBUTE1=BRAND.CAR_BRAND_CODE
                            WHERE T.LINK_CODE=@LINK_CODE AND T.ATTRIBUTE1=@BRAND_CODE AND T.SCENE_CODE=@SCENE_CODE AND T.IS_ENABLE='1'  ORDER BY T.UPLOAD_TIME DESC ");

            IDictionary<string, string> dicParam = new Dictionary<string, string>();

            // All three keys, plus UNIQUE_FLAG below, are read with the indexer, so each must be
            // present in the input dictionary.
            dicParam.Add("LINK_CODE", dic["LINK_CODE"].ToString());
            dicParam.Add("BRAND_CODE", dic["BRAND_CODE"].ToString());
            dicParam.Add("SCENE_CODE", dic["SCENE_CODE"].ToString());

            DataTable dt = DBVairable.QueryDataByVairable(sbr.ToString(), dicParam, dic[StaticConstant.UNIQUE_FLAG].ToString(), null);

            return dt;

        }
        #endregion
        #region 获取上传文件的详细配置
        /// <summary>
        /// 获取详细配置
        /// </summary>
        public DataTable GetUploadConfig(IDictionary<string, object> iDic)
        {
            // Returns a scene's upload settings joined with its server connection data, with
            // columns aliased as IP, PORT, FTPUSER, FTPPWD and DIR. The BYBRAND, BYORG and BYDATE
            // flags come from the scene row.
            SqlQueryParser parser = new SqlQueryParser();
            // The LEFT JOIN keeps a scene even when no server row matches, in which case the
            // server columns come back null.
            parser.Sql(@"SELECT 
SCENE.SCENE_NAME,/*场景名称*/
SERVER.SERVER_M_IPADDR AS IP, /*ftp地址*/
SERVER.SERVER_M_PORT AS PORT, /*端口*/
SERVER.SERVER_M_USER AS FTPUSER,/*用户*/
SERVER.SERVER_M_PAWD AS FTPPWD,/*密码*/
SCENE.SCENE_CATALOG AS DIR,/*目录*/
SCENE.ORG_TYPE AS ORGTYPE,/*组织类型*/
SCENE.IS_BRAND_FILE AS BYBRAND, /*是否按品牌分文件夹*/
SCENE.IS_ORG_FILE AS BYORG, /*是否按组织分文件夹*/
SCENE.IS_DATE_FILE AS BYDATE, /*是否按品牌分文件夹*/
SERVER.IS_ENABLE, /*是否启用*/
SCENE.ATTRIBUTE2 AS FILE_REAL_NAME /*是否启用*/
FROM T_CYVATRA_SYS_FILE_UPLOAD_SCENE SCENE
LEFT JOIN T_CYVATRA_SYS_FILE_ADDR SERVER ON SCENE.SERVER_M_ID=SERVER.SERVER_M_ID")
            .Sql("SCENE_CODE", @" WHERE SCENE.SCENE_CODE=@SCENE_CODE", DbDataType.VarChar2);

            // The WHERE fragment is tied to the SCENE_CODE key, and its @SCENE_CODE placeholder is
            // filled from that key's value in iDic.
            return parser.Query(iDic);
        }
        #endregion
        #region 查询组织列表详细信息
        /// <summary>
        /// Reads scene configuration rows, optionally narrowed to one SCENE_ID.
        /// </summary>
        public DataTable GetUploadSceneDetail(IDictionary<string, object> iDic)
        {
            SqlQueryParser parser = new SqlQueryParser();
            // WHERE 1=1 lets the optional fragment start with AND, so the SQL stays valid whether
            // or not that fragment is added.
            parser.Sql(@"SELECT T.SCENE_ID,
       T.SERVER_M_ID,
       T.SCENE_CODE,
       T.SCENE_NAME,
       T.ORG_TYPE,
       T.IS_ORG_FILE,
       T.IS_DATE_FILE,
       T.SCENE_CATALOG,
       T.IS_BRAND_FILE,
       T.LINK_MODULE
  FROM T_CYVATRA_SYS_FILE_UPLOAD_SCENE T WHERE 1=1")
            .Sql("SCENE_ID", @" AND T.SCENE_ID=@SCENE_ID", DbDataType.VarChar2);

            return parser.Query(iDic);
        }
        #endregion

        #region 修改图片集名称
        public void UpdateFileInfoDetail(IDictionary<string, object> dic, DbTransaction tran)
        { 
            
            
        }
        #endregion

        #region 文件上传

        /// <summary>
        /// 添加文件
        /// </summary>
        public int UploadFile(IDictionary<string, object> dic)
        {
            StringBuilder sbr = new StringBuilder();
            IDictionary<string, string> dicParam;

            // A non-empty UPLOAD_ID from the caller becomes the row key. Otherwise the database
            // makes one with SYS_GUID(). Both statements stamp UPLOAD_TIME with SYSTIMESTAMP and
            // give UPDATE_CONTROL_ID a fresh SYS_GUID().
            if (dic.ContainsKey("UPLOAD_ID") && !string.IsNullOrEmpty(dic["UPLOAD_ID"].ToString()))
            {
                // The caller's FILE_REAL_NAME value is stored in the ATTRIBUTE2 column, and
                // ATTRIBUTE1 holds the brand number.
                sbr.Append(@"INSERT INTO T_CYVATRA_SYS_FILE_UPLOAD_INFO
  (UPLOAD_ID, LINK_CODE, SCENE_CODE, AT_FILE_NAME, FILE_SRC, FILE_SIZE, UPLOAD_EMP, UPLOAD_TIME,ATTRIBUTE1, ATTRIBUTE2,CREATOR, MODIFIER, UPDATE_CONTROL_ID)
VALUES
  (@UPLOAD_ID, @LINK_CODE, @SCENE_CODE, @AT_FILE_NAME, @FILE_SRC, @FILE_SIZE, @UPLOAD_EMP, SYSTIMESTAMP,@ATTRIBUTE1,@FILE_REAL_NAME, @CREATOR, @MODIFIER, SYS_GUID())   /*ATTRIBUTE1 品牌编号*/");

                // The key list passed to DicFilterToNew names the placeholders used by the
                // statement above. This branch includes UPLOAD_ID because the statement binds it.
                dicParam = dic.DicFilterToNew("UPLOAD_ID,LINK_CODE,SCENE_CODE,AT_FILE_NAME,FILE_SRC,FILE_SIZE, UPLOAD_EMP,ATTRIBUTE1,FILE_REAL_NAME, CREATOR, MODIFIER");

            }
            else
            {
                sbr.Append(@"INSERT INTO T_CYVATRA_SYS_FILE_UPLOAD_INFO
  (UPLOAD_ID, LINK_CODE, SCENE_CODE, AT_FILE_NAME, FILE_SRC, FILE_SIZE, UPLOAD_EMP, UPLOAD_TIME,ATTRIBUTE1, ATTRIBUTE2, CREATOR, MODIFIER, UPDATE_CONTROL_ID)
VALUES
  (SYS_GUID(), @LINK_CODE, @SCENE_CODE, @AT_FILE_NAME, @FILE_SRC, @FILE_SIZE, @UPLOAD_EMP, SYSTIMESTAMP,@ATTRIBUTE1,@FILE_REAL_NAME, @CREATOR, @MODIFIER, SYS_GUID())   /*ATTRIBUTE1 品牌编号*/");
                // UPLOAD_ID is left out here because the statement generates it and has no
                // @UPLOAD_ID placeholder.
                dicParam = dic.DicFilterToNew("LINK_CODE,SCENE_CODE,AT_FILE_NAME,FILE_SRC,FILE_SIZE, UPLOAD_EMP,ATTRIBUTE1,FILE_REAL_NAME, CREATOR, MODIFIER");

            }


            int result = DBVairable.UpdateDataByVairableWithTrans(sbr.ToString(), dicParam, dic[StaticConstant.UNIQUE_FLAG].ToString(), null);

            // A count of zero or less is reported as a concurrency failure rather than returned to
            // the caller.
            if (result <= 0)
            {
                throw new ConcurrencyException();
            }

            return result;

        }

        #endregion


        #region 检查文件是否存在
        /// <summary>
        /// 判断文件是否存在
        /// </summary>
        public bool FileExist(IDictionary<string, object> dic)
        {
            SqlQueryParser parser = new SqlQueryParser();

            parser.Sql(@"SELECT COUNT(1) FROM T_CYVATRA_SYS_FILE_UPLOAD_INFO T WHERE T.IS_ENABLE='1' ")
                .Sql("FILE_SRC", @" AND T.FILE_SRC=@FILE_SRC ", DbDataType.VarChar2)
                .Sql("AT_FILE_NAME", @" AND T.at_file_name=@AT_FILE_NAME", DbDataType.VarChar2)
                .Sql("LINK_CODE", @" AND t.link_code=@LINK_CODE", DbDataType.VarChar2);

            // COUNT without GROUP BY always yields exactly one row, so Rows[0][0] is present even
            // when nothing matches. That case gives 0 and the method returns false.
            return Convert.ToInt32(parser.Query(dic).Rows[0][0].ToString()) > 0;
        }

        #endregion


        #region 文件删除

        /// <summary>
        /// 文件删除
        /// </summary>
        public int DeleteFile(IDictionary<string, object> dic)
        {

            SqlQueryParser parser = new SqlQueryParser();
            // The SET and WHERE clauses form a single fragment tied to the UPLOAD_ID key.
            parser.Sql(@"UPDATE T_CYVATRA_SYS_FILE_UPLOAD_INFO FILES ")
            .Sql("UPLOAD_ID", @" SET FILES.IS_ENABLE='0' WHERE FILES.UPLOAD_ID=@UPLOAD_ID", DbDataType.VarChar2);


            return parser.Update(dic);
        }

        #endregion

        # region 查出符合条件的记录
        /// <summary>
        /// Returns enabled files that belong to an enabled scene, with the server account columns
        /// and scene id needed to fetch them. SENDING_LINK_ID is always returned as NULL.
        /// </summary>
        public DataTable GetFilesList(IDictionary<string, object> dic)
        {
            SqlQueryParser parser = new SqlQueryParser();

            // The LEFT JOINs are followed by SCENE.Is_Enable='1' in WHERE. That condition drops
            // files with no matching scene, because their scene columns are null.
            parser.Sql(@"SELECT
                               FILES.ATTRIBUTE1,
                               FILES.FILE_SIZE,
                               FILES.AT_FILE_NAME,
                               FILES.SCENE_CODE,
                               FILES.LINK_CODE,
                               FILES.UPLOAD_ID,
                               FILES.IS_ENABLE,
                               FILES.FILE_SRC,
                               TO_CHAR(FILES.UPLOAD_TIME,'YYYY-MM-DD HH24:MI:SS') UPLOAD_TIME,
                               SERVER.SERVER_M_USER,
                               SERVER.SERVER_M_PAWD,
                               FILES.ATTRIBUTE2 AS FILE_REAL_NAME,
                               SCENE.SCENE_ID,
                               NULL AS SENDING_LINK_ID /*附件不记关联业务ID*/
                         FROM T_CYVATRA_SYS_FILE_UPLOAD_INFO FILES
                         LEFT JOIN T_CYVATRA_SYS_FILE_UPLOAD_SCENE SCENE ON FILES.SCENE_CODE = SCENE.SCENE_CODE 
                         LEFT JOIN T_CYVATRA_SYS_FILE_ADDR SERVER ON SCENE.SERVER_M_ID=SERVER.SERVER_M_ID WHERE 1=1 and SCENE.Is_Enable='1'");


            // Both the LINK_CODE fragment and the SCENE_CODE fragment are added only when the
            // dictionary contains LINK_CODE.
            if (dic.ContainsKey("LINK_CODE")) parser.Sql("LINK_CODE", @" AND FILES.LINK_CODE=@LINK_CODE", DbDataType.VarChar2);
            if (dic.ContainsKey("LINK_CODE")) parser.Sql("SCENE_CODE", @" AND FILES.SCENE_CODE=@SCENE_CODE", DbDataType.VarChar2);
            // The fixed enable condition goes in after the optional link and scene fragments and
            // before the optional UPLOAD_ID one.
            parser.Sql(@" AND FILES.IS_ENABLE='1'");

            // An UPLOAD_ID fragment is added only for a non-empty value, which narrows the result
            // to a single file.
            if (dic.ContainsKey("UPLOAD_ID") && !dic["UPLOAD_ID"].ToString().Equals(string.Empty))
            {
                parser.Sql("UPLOAD_ID", @" AND FILES.UPLOAD_ID=@UPLOAD_ID", DbDataType.VarChar2);
            }

            return parser.Query(dic);
        }
        #endregion
        #region 场景名称是否重复
        /// <summary>
        /// 场景名称是否重复
        /// </summary>
        /// <param name="name"></param>
        /// <param name="sceneCode"></param>
        /// <returns></returns>
        public bool SceneCatalogExist(string name, string sceneCode)
        {
            Dictionary<string, object> pc = EVRILIO.Tools.UIHelper.DictionaryNew.CreateObjectDictionary(false);
            pc["SCENE_CATALOG"] = name;
            pc["SCENE_CODE"] = sceneCode;
            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql(@"SELECT COUNT(1) FROM T_CYVATRA_SYS_FILE_UPLOAD_SCENE S")
                .Sql("SCENE_CATALOG", @" WHERE S.SCENE_CATALOG=@SCENE_CATALOG", DbDataType.VarChar2)
                .Sql("SCENE_CODE", @" AND S.SCENE_CODE<>@SCENE_CODE", DbDataType.VarChar2);
            // Both keys are always set on pc just above, so both fragments are supplied with
            // values.
            DataTable dt = parser.Query(pc);

            // COUNT always gives one row, and any value above zero means another scene already
            // holds the catalog.
            return int.Parse(dt.Rows[0][0].ToString()) > 0;

        }
        #endregion
        #region 记录下载日志
        /// <summary>
        /// 记录下载日志
        /// </summary>
        public int RecordDownloadLog(IDictionary<string, string> dict)
        {
            SqlQueryParser parser = new SqlQueryParser();
            // The VALUES list is split across fragments keyed by UPLOAD_ID, CREATOR and MODIFIER.
            // Each carries its own trailing comma or closing parenthesis, so the statement is
            // complete only when all three fragments are included.
            parser.Sql(@"INSERT INTO T_CYVATRA_SYS_DOWNLOAD_LOG
                          (DOWNLOAD_LOG_ID,
                           UPLOAD_ID,
                           CREATOR,
                           MODIFIER)/*文件名*/
                            VALUES
                          (SYS_GUID(),")
                .Sql("UPLOAD_ID", "@UPLOAD_ID,", DbDataType.VarChar2)
                .Sql("CREATOR", "@CREATOR,", DbDataType.VarChar2)
                .Sql("MODIFIER", "@MODIFIER)", DbDataType.VarChar2)
                ;


            return parser.Update(dict);
        }
        #endregion

        #region 分页查询下载日志
        /// <summary>
        /// 分页查询下载日志
        /// </summary>
        /// <param name="dicParam">其中必需有CURRENT_PAGE和ROWCOUNT</param>
        public IDictionary<string, object> QueryDownloadLog(IDictionary<string, object> dicParam)
        {

            SqlQueryParser parser = new SqlQueryParser();
            // Every join is a LEFT JOIN from the log table, so a log row is listed even if its
            // file, scene or user row no longer matches; those columns are then null. Deleted
            // files are not filtered out here. Oracle treats NULL as empty in ||, so a missing
            // user shows as "()".
            parser.Sql(@"SELECT
                               BRANDS.CAR_BRAND_CN AS BRAND_NAME, /*品牌名称*/
                               ORGS.DIC_VALUE AS ORG_TYPE_NAME, /*组织类型*/
                               F_DB_GETLOOKVALUE('DB0001', SCENES.LINK_MODULE, '') AS MODULE_NAME, /*相关模块*/
                               SERVERS.SERVER_M_NAME AS SERVER_NAME, /*文件服务器名称*/
                               SERVERS.SERVER_M_IPADDR AS SERVER_ADDR, /*服务器地址*/
                               FILES.LINK_CODE AS LINK_CODE, /*关联单号*/
                               SCENES.SCENE_CODE AS SCENE_CODE, /*场景编码*/
                               SCENES.SCENE_NAME AS SCENE_NAME, /*场景名称*/
                               FILES.FILE_SRC AS FILE_SRC, /*文件路径*/
                               FILES.AT_FILE_NAME AS FILE_NAME, /*文件名*/
                               TO_CHAR(FILES.UPLOAD_TIME,'YYYY-MM-DD HH24:MI:SS') AS UPLOAD_TIME, /*上传时间*/
                               TO_CHAR(LOGS.CREATED_DATE,'YYYY-MM-DD HH24:MI:SS') AS DOWNLOAD_TIME, /*下载时间*/
                               LOGS.CREATOR AS DOWNLOAD_USER_ID,/*下载人（ID）*/
                               USERS.EMP_NAME || '(' || USERS.USER_NAME || ')' AS DOWNLOAD_USER_NAME/*下载人*/
                        FROM T_CYVATRA_SYS_DOWNLOAD_LOG LOGS /*下载日志表*/
                        LEFT JOIN T_CYVATRA_SYS_FILE_UPLOAD_INFO FILES ON LOGS.UPLOAD_ID = FILES.UPLOAD_ID /*文件上传表*/
                        LEFT JOIN T_CYVATRA_SYS_FILE_UPLOAD_SCENE SCENES ON FILES.SCENE_CODE = SCENES.SCENE_CODE/*上传场景表*/
                        LEFT JOIN T_CYVATRA_SYS_FILE_ADDR SERVERS ON SCENES.SERVER_M_ID = SERVERS.SERVER_M_ID/*文件服务器表*/
                        LEFT JOIN T_EAP_SYS_VALUES_LIST ORGS ON ORGS.DIC_TYPE = 'ORG_TYPE' AND ORGS.ENABLED = '1' AND ORGS.DIC_KEY = SCENES.ORG_TYPE/*值列表（组织）*/
                        LEFT JOIN T_MDM_CAR_BRAND BRANDS ON FILES.ATTRIBUTE1 = BRANDS.CAR_BRAND_CODE/*品牌表*/
                        LEFT JOIN T_EAP_SYS_USER USERS ON LOGS.CREATOR = USERS.USER_ID/*用户表*/
                        WHERE 1=1
                        ")
                        .Sql("BRAND_CODE", @"    AND FILES.ATTRIBUTE1 = @BRAND_CODE", DbDataType.VarChar2)
                        .Sql("SCENE_ORG_TYPE", @"      AND SCENES.ORG_TYPE = @SCENE_ORG_TYPE", DbDataType.VarChar2)
                        .Sql("MODULE_ID", @"      AND SCENES.LINK_MODULE = @MODULE_ID", DbDataType.VarChar2)
                        .Sql("SERVER_ID", @"      AND SERVERS.SERVER_M_ID = @SERVER_ID", DbDataType.VarChar2)
                        .Like("SCENE_CODE", @"      AND SCENES.SCENE_CODE LIKE @SCENE_CODE", PercentSignStyle.Both)
                        .Like("SCENE_NAME", @"      AND SCENES.SCENE_NAME LIKE @SCENE_NAME", PercentSignStyle.Both)
                        .Sql("DATE_FROM", @"      AND LOGS.CREATED_DATE >= TO_DATE(@DATE_FROM,'YYYY-MM-DD HH24:MI:SS')", DbDataType.VarChar2)
                        .Sql("DATE_TO", @" AND LOGS.CREATED_DATE < TO_DATE(@DATE_TO,'YYYY-MM-DD HH24:MI:SS')+1", DbDataType.VarChar2)
                        .Like("LINK_CODE", @"      AND FILES.LINK_CODE LIKE @LINK_CODE", PercentSignStyle.Both)
                        .Sql(@"    ORDER BY LOGS.CREATED_DATE DESC");


            return parser.QueryPage(dicParam);
        }
        #endregion

        #region 品牌文件分页带查询带查询
        /// <summary>
        /// 品牌文件分页查询
        /// </summary>
        public IDictionary<string, object> QueryInfoByPage(IDictionary<string, object> dict)
        {     
      
             SqlQueryParser parser = new SqlQueryParser();


            // The comma join and the WHERE pairing on SCENE_CODE work as in QueryFileUpLoadInfo,
            // so files whose scene or server is disabled are left out.
            parser.Sql(@"SELECT T.ATTRIBUTE1 AS CAR_BRAND_CODE,
                                R.CAR_BRAND_CN,
                                T.ATTRIBUTE2 AS FILE_REAL_NAME,
                                T.UPLOAD_ID,
                                /*T.SENDING_LINK_ID,*/
                                T.LINK_CODE,
                                /*T.SCENE_ID,*/
                                S.SCENE_ID,
                                S.SERVER_M_ID,
                                A.SERVER_M_CODE,
                                A.SERVER_M_NAME,
                                A.SERVER_M_IPADDR,
                                S.SCENE_CODE,
                                S.SCENE_NAME,
                                S.ORG_TYPE,
                                V.DIC_VALUE AS ORG_TYPE_NAME,
                                S.LINK_MODULE,
                                f_db_getlookvalue('DB0001', S.LINK_MODULE, '') AS LINK_MODULE_NAME,
                                T.AT_FILE_NAME,
                                T.FILE_SRC,
                                T.FILE_SIZE,
                                T.UPLOAD_EMP,
                                TO_CHAR(T.UPLOAD_TIME,'YYYY-MM-DD HH24:MI:SS') UPLOAD_TIME,
                                A.SERVER_M_USER,/*FTP账号*/
                                A.SERVER_M_PAWD,/*FTP密码*/
                                T.IS_ENABLE,
                                DECODE(T.IS_ENABLE, '1', '启用', '0', '禁用 ', '') AS ENABLE_NAME
                           FROM T_CYVATRA_SYS_FILE_UPLOAD_INFO T
                           LEFT JOIN T_MDM_CAR_BRAND R
                             ON R.IS_ENABLE = '1'
                            AND T.ATTRIBUTE1 = R.CAR_BRAND_CODE, T_CYVATRA_SYS_FILE_UPLOAD_SCENE S
                          INNER JOIN T_CYVATRA_SYS_FILE_ADDR A
                             ON A.IS_ENABLE = '1'
                            AND A.SERVER_M_ID = S.SERVER_M_ID
                           LEFT JOIN T_EAP_SYS_VALUES_LIST V
                             ON V.DIC_TYPE = 'ORG_TYPE'
                            AND V.ENABLED = '1'
                            AND V.DIC_KEY = S.ORG_TYPE
                          WHERE S.IS_ENABLE = '1'
                            /*AND T.SCENE_ID = S.SCENE_ID*/
                            AND T.SCENE_CODE = S.SCENE_CODE
                            AND T.IS_ENABLE = '1' ");
            // The LIKE conditions here are added with Sql rather than Like, so their values are
            // bound as given and any wildcards must come from the caller.
            parser
            .Sql("CAR_BRAND_CODE", @" AND T.ATTRIBUTE1 = @CAR_BRAND_CODE ", DbDataType.VarChar2)
            .Sql("Q_ORG_TYPE", @" AND S.ORG_TYPE = @Q_ORG_TYPE", DbDataType.VarChar2)
            .Sql("LINK_MODULE", @" AND S.LINK_MODULE = @LINK_MODULE", DbDataType.VarChar2)
            .Sql("SERVER_M_ID", @" AND S.SERVER_M_ID = @SERVER_M_ID", DbDataType.VarChar2)
            .Sql("SCENE_CODE", @" AND S.SCENE_CODE LIKE @SCENE_CODE", DbDataType.VarChar2)
            .Sql("SCENE_NAME", @" AND S.SCENE_NAME LIKE @SCENE_NAME", DbDataType.VarChar2)
            .Sql("STARTTIME", @" AND T.UPLOAD_TIME >= TO_DATE(@STARTTIME,'yyyy-MM-DD hh24:mi:ss')", DbDataType.VarChar2)
            .Sql("ENDTIME", @" AND T.UPLOAD_TIME < TO_DATE(@ENDTIME,'yyyy-MM-DD hh24:mi:ss')+1", DbDataType.VarChar2)
            .Sql("LINK_CODE", @" AND T.LINK_CODE LIKE @LINK_CODE", DbDataType.VarChar2)
            .Sql("IS_ENABLE", @" AND T.IS_ENABLE = @IS_ENABLE", DbDataType.VarChar2)
            .Sql(@" ORDER BY T.UPLOAD_TIME DESC");


           // The result is whatever dictionary QueryPage builds for the requested page of dict.
           IDictionary<string, object> result = parser.QueryPage(dict);
            return result;

        }
        #endregion

        #region 保存图片集图片
        /// <summary>
        /// 保存图片集图片
        /// </summary>
        public int SavePictureInfo(IDictionary<string, object> dic)
        {
            int result = 0;
            StringBuilder sbr = new StringBuilder();
            // The ON clause matches on type and key, so repeated saves for one brand update that
            // brand's entry in place. The positional INSERT fills a new id, the type, the key and
            // the value, followed by two empty strings, which Oracle stores as NULL.
            sbr.Append(@"Merge into t_eap_sys_values_list t
                            using (select 'PICUTRE_NAME' as dic_type,:BRAND_CODE as DIC_KEY from dual) t1
                            on(t.dic_type=t1.dic_type and t.dic_key=t1.dic_key)
                            when matched then
                            update set t.dic_value=:PICTURE_NAME
                            when not matched then
                            insert values(sys_guid(),'PICUTRE_NAME',:BRAND_CODE,:PICTURE_NAME,'','')");

            // Only BRAND_CODE and PICTURE_NAME are passed on, matching the two placeholders that
            // the MERGE uses.
            IDictionary<string, string> dicParam = dic.DicFilterToNew("BRAND_CODE,PICTURE_NAME");
            result = DBVairable.UpdateDataByVairable(sbr.ToString(), dicParam);
            return result;
        }
        #endregion

        #region 查询品牌主图片集信息
        /// <summary>
        /// 查询品牌主图片集信息
        /// </summary>
        public IDictionary<string, object> GetMainPictureInfo(IDictionary<string, string> dic)
        {
            IDictionary<string, object> result = new Dictionary<string, object>();
            StringBuilder strGM = new StringBuilder();
            // The subquery reads the brand's stored picture name. If no entry exists it yields
            // NULL, and the equality then matches no rows. IS_ENABLE is not checked, so disabled
            // files can be returned.
            strGM.Append(@"select t.at_file_name,t.file_src,t.scene_code,t.attribute2 from t_cyvatra_sys_file_upload_info t where t.attribute2=
                            (select t.dic_value from t_eap_sys_values_list t 
                            where t.dic_type='PICUTRE_NAME' and t.dic_key=:BRAND_CODE)");
            IDictionary<string, string> dicParam = dic.DicFilterToNew("BRAND_CODE");
            DataTable dt = DBVairable.QueryDataByVairable(strGM.ToString(), dicParam);

            result["DT_RESULT"] = dt;

            return result;
        }
        #endregion

        #region 查询服务器配置
        /// <summary>
        /// Looks up a server's address and port by SERVER_CODE. The input dictionary must contain
        /// that key, because it is read with the indexer.
        /// </summary>
        public DataTable  GetServerConfig(IDictionary<string,string> dic)
        {
            // This empty table is replaced by the query result below.
            DataTable dt= new DataTable();
            StringBuilder strGS = new StringBuilder();
            strGS.Append(@"select t.server_m_ipaddr as ip,t.server_m_port as port
                            from t_cyvatra_sys_file_addr t where t.server_m_code=:SERVER_CODE");
            IDictionary<string, string> dicParam = new Dictionary<string,string>();           
            dicParam["SERVER_CODE"]=dic["SERVER_CODE"];
            dt = DBVairable.QueryDataByVairable(strGS.ToString(), dicParam);
            return dt;
        }

        #endregion
    }
}
