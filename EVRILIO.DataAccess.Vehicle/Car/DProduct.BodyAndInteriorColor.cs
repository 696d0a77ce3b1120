/*
 * Reads, adds and updates brand body colours and interior colours in T_MDM_CAR_COLOR and
 * T_MDM_CAR_INCOLOR, building each SQL statement with SqlQueryParser from a string dictionary of
 * conditions or values. Each query method first checks whether any series or configuration key is
 * present. That one flag decides the extra columns, the joins and the ordering or grouping, so the
 * same method can return tables of different shape. Add methods check required fields, reject a
 * code or name already used within the brand, then insert under a new GUID that is also written
 * back into the caller's dictionary. Update methods use UPDATE_CONTROL_ID as an optimistic lock:
 * the row must still carry the token the caller read, and every write replaces it with SYS_GUID().
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using EVRILIO.Tools;
using EVRILIO.Tools.DataHandle;
using VELTALIX.TEC.Data.Data2;

namespace EVRILIO.DataAccess.Vehicle.Car
{
    /// <summary>
    /// 车辆产品
    /// </summary>
    public partial class DProduct
    {
        #region E11.3.1、E11.3.2 车身色查询
        /// <summary>
        /// E11.3.1、E11.3.2 车身色查询
        /// </summary>
        /// <param name="dicData">查询条件：品牌编码、品牌编码集、车身颜色编码、车身颜色名称、供应状态、启用状态</param>
        public DataTable QueryCarColor(DbTransaction tran, IDictionary<string, string> dicData)
        { 
            //条件判断是否在2级或者3级树查询
            List<string> lcon = new List<string>();
            // Any of these four keys switches the query into series mode: series columns, two left
            // joins and a series-first sort. The check uses ContainsKey, so a key with an empty
            // value still counts.
            lcon.Add("CAR_CONFIG_ID");
            lcon.Add("CAR_CONFIG_ID_LIST");
            lcon.Add("CAR_SERIES_ID");
            lcon.Add("CAR_SERIES_ID_LIST");
            bool isCditions = false;
            foreach (string s in lcon)
            {
                if (dicData.ContainsKey(s)){
                    isCditions = true;
                    break;
                }
            }
            SqlQueryParser parser = new SqlQueryParser();
            // The column list ends with a comma because the fragment at the IS_ENABLE lookup
            // always continues it. In series mode the series-colour ID is spliced in between them.
            parser.Sql(@"SELECT
                A.CAR_COLOR_ID /*车身颜色ID*/,
                A.CAR_COLOR_CODE /*车身颜色编码*/,
                A.CAR_COLOR_NAME /*车身颜色名称*/,
                A.CAR_COLOR_NAME||'/'||A.CAR_COLOR_CODE AS CAR_COLOR_NAMECODE /*车身颜色名称&编码 */,
                CYVATRA.F_DB_GETLOOKVALUE('VE0014',A.SUPPLY_STATUS, '')  SUPPLY_STATUS_CN /*供应状态中文*/,
                A.SUPPLY_STATUS /*供应状态*/,
                A.CAR_BRAND_CODE /*品牌编码*/,
                B.CAR_BRAND_CN /*品牌*/,");

            //条件判断是否在2级或者3级树查询
            if (isCditions)
            { parser.Sql(@" sc.CAR_SERIES_COLOR_ID,"); }
            parser.Sql(@"CYVATRA.F_DB_GETLOOKVALUE('SE0058',A.IS_ENABLE, '')  IS_ENABLE_CN /*是否可用中文*/,
                A.IS_ENABLE /*是否可用*/,
                A.UPDATE_CONTROL_ID /*并发控制字段*/");

            //条件判断是否在2级或者3级树查询
            if (isCditions)
            {
                // The series name and code are joined with a backslash here, while colour name and
                // code use a slash. The aliases s and sc exist only through the left joins added
                // below in the same mode.
                parser.Sql(@",s.car_series_id ,s.car_series_code,
       s.car_series_cn||'\'||s.car_series_code CAR_SERIES_NAMECODE");
            }
            else
            {
                // Outside series mode, empty placeholders keep car_series_code and
                // CAR_SERIES_NAMECODE in the result. car_series_id and CAR_SERIES_COLOR_ID are
                // absent, so callers must not read them unless a series or configuration key was
                // given.
                parser.Sql(@" ,'' car_series_code, '' CAR_SERIES_NAMECODE");
            }

            parser.Sql(@"
  FROM T_MDM_CAR_COLOR A
 INNER JOIN T_MDM_CAR_BRAND B ON A.CAR_BRAND_CODE = B.CAR_BRAND_CODE");

            //条件判断是否在2级或者3级树查询
            if (isCditions)
            {
                // Left joins keep colours that have no enabled series link. A colour linked to
                // several enabled series yields one row per series, which is why the series
                // name/code is sorted first.
                parser.Sql(@"
 left join t_mdm_car_series_color sc on sc.car_color_id=a.car_color_id and sc.is_enable='1'
 left join t_mdm_ve_car_series s on s.car_series_id=sc.car_series_id and s.is_enable='1'");
            }

            // WHERE 1=1 lets every later condition start with AND, whichever of them end up in the
            // statement.
            parser.Sql("    WHERE 1=1");
            #region 查询条件
            parser.Sql("CAR_COLOR_ID", "  AND A.CAR_COLOR_ID=@CAR_COLOR_ID", DbDataType.Varchar2);

            parser.Like("CAR_COLOR_CODE", "   AND A.CAR_COLOR_CODE  like @CAR_COLOR_CODE", PercentSignStyle.RightOnly);

            parser.Like("CAR_COLOR_NAME", "  AND A.CAR_COLOR_NAME like @CAR_COLOR_NAME", PercentSignStyle.RightOnly);

            parser.Sql("SUPPLY_STATUS", "  AND A.SUPPLY_STATUS=@SUPPLY_STATUS", DbDataType.Varchar2);

            parser.Sql("CAR_BRAND_CODE", "  AND A.CAR_BRAND_CODE=@CAR_BRAND_CODE", DbDataType.Varchar2);

            // StringHelper returns the brand-list condition as ready SQL text, and it is appended
            // as is, with no parameter key attached.
            if (!dicData.SafeGet("CAR_BRAND_CODE_LIST").IsNullOrEmpty())
            {
                //传入list参数,拼装对应查询sql
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_BRAND_CODE_LIST"], "A.CAR_BRAND_CODE", 600));
            }

            parser.Sql("IS_ENABLE", "  AND A.IS_ENABLE=@IS_ENABLE", DbDataType.Varchar2);

            

            // This subquery uses s.car_series_id, which is present because the CAR_SERIES_ID key
            // also set series mode above. It keeps each row's joined series equal to the requested
            // one.
            parser.Sql("CAR_SERIES_ID", "  AND A.CAR_COLOR_ID IN (SELECT CAR_COLOR_ID FROM T_MDM_CAR_SERIES_COLOR WHERE IS_ENABLE='1' AND CAR_SERIES_ID=@CAR_SERIES_ID  and car_series_id =s.car_series_id)", DbDataType.Varchar2);

            // The value is checked for emptiness separately, so an empty list key still turns on
            // series mode but adds no filter.
            if (dicData.ContainsKey("CAR_SERIES_ID_LIST") && !string.IsNullOrEmpty(dicData["CAR_SERIES_ID_LIST"]))
            {
                parser.Sql("  AND A.CAR_COLOR_ID IN (SELECT CAR_COLOR_ID FROM T_MDM_CAR_SERIES_COLOR WHERE IS_ENABLE='1' AND CAR_SERIES_ID IN (");
                // Writes CAR_SERIES_ID_LIST_0, _1, ... into dicData and binds them, so the values
                // are there when parser.Query reads the same dictionary.
                AppendInListParameters(parser, dicData, "CAR_SERIES_ID_LIST");
                parser.Sql(")  and car_series_id =s.car_series_id)");
            }

            // Configuration filters go through the type-colour table and the configuration view.
            // They tie the configuration's series to the joined series s, so a colour row survives
            // only for the series of a matching configuration.
            if (!dicData.SafeGet("CAR_CONFIG_ID").IsNullOrEmpty()){
                parser.Sql(@"AND A.CAR_COLOR_ID IN
       (SELECT r.CAR_COLOR_ID FROM T_MDM_CAR_TYPE_COLOR r inner join v_ve_base_cartypeconfig c on c.car_config_id=r.car_config_id
         WHERE r.IS_ENABLE = '1' " + StringHelper.GetQueryConditionUseOr(dicData["CAR_CONFIG_ID"], "r.CAR_CONFIG_ID", 600) + @" and c.CAR_SERIES_ID=s.car_series_id)");
            }

            // Handled exactly like CAR_CONFIG_ID. When both keys are given, both subqueries must
            // match.
            if (dicData.ContainsKey("CAR_CONFIG_ID_LIST") && !string.IsNullOrEmpty(dicData["CAR_CONFIG_ID_LIST"])){
                parser.Sql(@"AND A.CAR_COLOR_ID IN
       (SELECT r.CAR_COLOR_ID FROM T_MDM_CAR_TYPE_COLOR r inner join v_ve_base_cartypeconfig c on c.car_config_id=r.car_config_id
         WHERE r.IS_ENABLE = '1' " + StringHelper.GetQueryConditionUseOr(dicData["CAR_CONFIG_ID_LIST"], "r.CAR_CONFIG_ID", 600) + @" and c.CAR_SERIES_ID=s.car_series_id)");
            }
            #endregion

            // The colour-ID list does not set series mode. For example, "'C1', C2" yields AND
            // A.CAR_COLOR_ID IN (@CAR_COLOR_ID_LIST_0,@CAR_COLOR_ID_LIST_1).
            if (dicData.ContainsKey("CAR_COLOR_ID_LIST") && !string.IsNullOrEmpty(dicData["CAR_COLOR_ID_LIST"]))
            {
                parser.Sql("  AND A.CAR_COLOR_ID IN (");
                AppendInListParameters(parser, dicData, "CAR_COLOR_ID_LIST");
                parser.Sql(")");
            }

            //条件判断是否在2级或者3级树查询
            if (isCditions)
            {
                // The series-first sort lists each series' colours together, in colour-code order.
                parser.Sql(@" ORDER BY CAR_SERIES_NAMECODE, CAR_COLOR_CODE ");
            }
            else
            {
                parser.Sql(@" ORDER BY CAR_COLOR_CODE");
            }

            // dicData is passed again so that keyed parameters, including those added by
            // AppendInListParameters, take their values from it.
            return parser.Query(dicData, tran);
        }

        /// <summary>
        /// 将逗号分隔的列表拆分为绑定参数，写入IN子句
        /// </summary>
        private static void AppendInListParameters(SqlQueryParser parser, IDictionary<string, string> dicData, string listKey)
        {
            // Splits on commas only, so a single value cannot contain a comma. Each piece is
            // trimmed and loses one pair of surrounding single quotes. For example, " 'A',B,'' "
            // gives A and B, while the quoted empty item becomes empty and is skipped.
            string[] items = dicData[listKey].Split(',');
            int count = 0;
            foreach (string item in items)
            {
                string value = item.Trim();
                if (value.Length >= 2 && value.StartsWith("'") && value.EndsWith("'"))
                {
                    value = value.Substring(1, value.Length - 2);
                }
                if (value.Length == 0)
                {
                    continue;
                }
                // count advances only for kept items. Keys are therefore numbered without gaps,
                // and only the first placeholder has no leading comma.
                string key = listKey + "_" + count;
                // The generated keys go into the caller's dictionary, overwrite any same-named
                // entries, and stay there after the query.
                dicData[key] = value;
                parser.Sql(key, (count == 0 ? "" : ",") + "@" + key, DbDataType.Varchar2);
                count++;
            }
            // With no usable item, IN (NULL) keeps the SQL valid. Since nothing compares equal to
            // NULL, it matches no row.
            if (count == 0)
            {
                parser.Sql("NULL");
            }
        }
        #endregion

        #region E11.3.3 车身色增加
        /// <summary>
        /// E11.3.3 车身色增加
        /// </summary>
        public string AddCarColor(DbTransaction tran, IDictionary<string, string> dicParam)
        {

            // Null is rejected up front because both the checks and the insert below read from the
            // dictionary.
            if (dicParam == null)
            {
                throw new DataAccessException("传入的参数为空，不合法！");
            }

            //车身颜色编码不能为空
            DictionaryCheck.CheckStringNoEmpty(dicParam, "CAR_COLOR_CODE", "车身颜色编码");

            //车身颜色名称不能为空
            DictionaryCheck.CheckStringNoEmpty(dicParam, "CAR_COLOR_NAME", "车身颜色名称");

            //供应状态不能为空
            DictionaryCheck.CheckStringNoEmpty(dicParam, "SUPPLY_STATUS", "供应状态");

            //品牌编码不能为空
            DictionaryCheck.CheckStringNoEmpty(dicParam, "CAR_BRAND_CODE", "品牌编码");

            //启用状态不能为空
            DictionaryCheck.CheckStringNoEmpty(dicParam, "IS_ENABLE", "启用状态");

            //查询该品牌已有的车身颜色
            //判断车身颜色编码或者名称是否同品牌已有的不重复（编码和名称必须保持唯一），如重复，则提示，保存失败。
            //如不重复，则插入新的车身颜色
            //创建人、修改人取USER_ID，创建日期、修改日期取当前系统日期

            //判断编码和名称不能重复存在
            if (CheckCarColorExists(tran, dicParam))
            {
                // A clash on either code or name within the same brand stops the insert before any
                // row is written.
                throw new DataAccessException("数据重复，请重新输入！");
            }

            // The ID is generated in code and stored in dicParam, so the insert can bind it and
            // the caller's dictionary also carries it. The same value is returned.
            string newCarColorId = StringHelper.GetGUID();
            dicParam["CAR_COLOR_ID"] = newCarColorId;
            // Creator and modifier both take USER_ID, and both dates use the database SYSDATE. A
            // fresh SYS_GUID() becomes the first token that UpdateCarColor later expects. The
            // trailing names are the dictionary keys to bind.
            int ret = SqlQueryParser.Update(@"INSERT INTO T_MDM_CAR_COLOR
                          (CAR_COLOR_ID /*车身颜色ID*/,
                          CAR_COLOR_CODE /*车身颜色编码*/,
                          CAR_COLOR_NAME /*车身颜色名称*/,
                          SUPPLY_STATUS /*供应状态*/,
                          CAR_BRAND_CODE /*品牌编码*/,
                          CREATOR /*创建人*/,
                          CREATED_DATE /*创建时间*/,
                          MODIFIER /*最后更新人员*/,
                          LAST_UPDATED_DATE /*最后更新时间*/,
                          IS_ENABLE /*是否可用*/,
                          UPDATE_CONTROL_ID /*并发控制字段*/)
                          VALUES
                          (@CAR_COLOR_ID,
                          @CAR_COLOR_CODE,
                          @CAR_COLOR_NAME,
                          @SUPPLY_STATUS,
                          @CAR_BRAND_CODE,
                          @USER_ID,
                          SYSDATE,
                          @USER_ID,
                          SYSDATE,
                          @IS_ENABLE,
                          SYS_GUID())", dicParam, tran, "CAR_COLOR_ID", "CAR_COLOR_CODE", "CAR_COLOR_NAME", "SUPPLY_STATUS", "CAR_BRAND_CODE", "USER_ID", "IS_ENABLE");
            // An insert that reports no affected row raises a ConcurrencyException, the same type
            // the update methods use.
            if (ret <= 0)
                throw new Tools.ConcurrencyException();

            return newCarColorId;
        }

        /// <summary>
        /// 增加车身颜色时判断车身颜色或者名称是否同品牌有重复已存在的
        /// </summary>
        private bool CheckCarColorExists(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql(@"   SELECT COUNT(1) /*存在纪录行数*/
                FROM T_MDM_CAR_COLOR T
                WHERE 1 = 1");
            parser.Sql("CAR_BRAND_CODE", "  AND T.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.Varchar2);
            // The parenthesis opened here is closed only by the CAR_COLOR_NAME fragment, so both
            // keys must come together; AddCarColor ensures this by requiring both to be non-empty.
            // Example: brand B1, code R01, name Red counts B1 rows with code R01 or name Red.
            parser.Sql("CAR_COLOR_CODE", "  AND (T.CAR_COLOR_CODE = @CAR_COLOR_CODE OR", DbDataType.Varchar2);
            parser.Sql("CAR_COLOR_NAME", "  T.CAR_COLOR_NAME = @CAR_COLOR_NAME)", DbDataType.Varchar2);
            DataTable dt = parser.Query(dicParam);
            // COUNT returns exactly one row, so row 0, column 0 holds the count, and any positive
            // value means a duplicate.
            return int.Parse(dt.Rows[0][0].ToString()) > 0;
        }
        #endregion

        #region E11.3.4 车身颜色更新
        /// <summary>
        /// E11.3.4 车身颜色更新
        /// </summary>
        public string UpdateCarColor(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Fields are optional on update, but a key that is present must not be empty. Each
            // field is validated only when its key exists.
            if (dicParam.ContainsKey("CAR_COLOR_NAME"))
            {
                if (string.IsNullOrEmpty(dicParam["CAR_COLOR_NAME"]))
                {
                    throw new DataAccessException("车身颜色名称为空，不合法！");
                }
            }
            if (dicParam.ContainsKey("SUPPLY_STATUS"))
            {
                if (string.IsNullOrEmpty(dicParam["SUPPLY_STATUS"]))
                {
                    throw new DataAccessException("供应状态为空，不合法！");
                }
            }
            if (dicParam.ContainsKey("IS_ENABLE"))
            {
                if (string.IsNullOrEmpty(dicParam["IS_ENABLE"]))
                {
                    throw new DataAccessException("使用状态为空，不合法！");
                }
            }
            // The token is mandatory because the WHERE clause uses it to pin the row version the
            // caller read.
            if (!dicParam.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("并发控制字段为空！");
            }

            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql(@"UPDATE T_MDM_CAR_COLOR
                   SET ");
            // Each optional assignment ends with a comma. The unconditional LAST_UPDATED_DATE and
            // the final UPDATE_CONTROL_ID assignment, which has no comma, close the SET list.
            // Colour code and brand are not assigned here.
            parser.Sql("CAR_COLOR_NAME", "           CAR_COLOR_NAME    = @CAR_COLOR_NAME /*车身颜色名称*/,", DbDataType.Varchar2);
            parser.Sql("SUPPLY_STATUS", "           SUPPLY_STATUS     = @SUPPLY_STATUS /*供应状态*/,", DbDataType.Varchar2);
            parser.Sql("USER_ID", "           MODIFIER          = @USER_ID /*最后更新人员*/,", DbDataType.Varchar2);
            parser.Sql(@"           LAST_UPDATED_DATE = SYSDATE,   /* 最后更新时间*/");
            parser.Sql("IS_ENABLE", "           IS_ENABLE         = @IS_ENABLE /*是否可用*/,", DbDataType.Varchar2);
            // Replacing the token on every update means a second writer still holding the old
            // value matches no row.
            parser.Sql(@"           UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/");
            parser.Sql(@"     WHERE 1 = 1");
            parser.Sql("UPDATE_CONTROL_ID", "       AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID", DbDataType.Varchar2);
            parser.Sql("CAR_COLOR_ID", "       AND CAR_COLOR_ID=@CAR_COLOR_ID",DbDataType.Varchar2);
            // Zero affected rows means either an unknown ID or a token changed since it was read,
            // and both throw. Example: two users read token T1; the first update sets T2, so the
            // second, still sending T1, updates nothing.
            int ret = parser.Update(dicParam, tran);
            if (ret <= 0)
                throw new Tools.ConcurrencyException("更新车身颜色失败！");
            // Success is signalled by the string "1"; every failure path throws instead.
            return "1";
        }
        #endregion

        #region E11.3.5、E11.3.6 内饰色查询
        /// <summary>
        /// E11.3.5、E11.3.6 内饰色查询
        /// </summary>
        /// <param name="dicData">品牌编码、品牌编码集、内饰色编码、内饰色名称、是否可用、供应状态</param>
        public DataTable QueryInColor(DbTransaction tran, IDictionary<string, string> dicData)
        {
            //条件判断是否在2级或者3级树查询
            List<string> lcon = new List<string>();
            // The same four keys as in the body colour query. Here they switch in the
            // configuration-view joins, the series columns and a GROUP BY.
            lcon.Add("CAR_CONFIG_ID");
            lcon.Add("CAR_CONFIG_ID_LIST");
            lcon.Add("CAR_SERIES_ID");
            lcon.Add("CAR_SERIES_ID_LIST");
            bool isCon = false;
            foreach (string s in lcon)
            {
                if (dicData.ContainsKey(s))
                {
                    isCon = true;
                    break;
                }
            }
            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql(@"SELECT
                A.CAR_INCOLOR_ID /*内饰颜色ID*/,
                A.CAR_INCOLOR_CODE /*内饰颜色编码*/,
                A.CAR_INCOLOR_NAME /*内饰颜色名称*/,
                A.CAR_INCOLOR_NAME||'/'||A.CAR_INCOLOR_CODE AS CAR_INCOLOR_NAMECODE /*内饰色颜色名称&编码*/,
                A.CAR_BRAND_CODE /*品牌编码*/,
                B.CAR_BRAND_CN /*品牌*/,
                A.IS_ENABLE /*是否可用*/,
                A.SUPPLY_STATUS, /*供应状态*/
                CYVATRA.F_DB_GETLOOKVALUE('VE0014',A.SUPPLY_STATUS,'') SUPPLY_STATUS_CN, /*供应状态CN*/
                CYVATRA.F_DB_GETLOOKVALUE('SE0058',A.IS_ENABLE, '')  IS_ENABLE_CN /*是否可用中文*/,
                A.UPDATE_CONTROL_ID /*并发控制字段*/");
            //条件判断是否在2级或者3级树查询
            if (isCon)
            {
                // Series columns come from the configuration view v. Outside series mode, only an
                // empty CAR_SERIES_CNCODE is returned and CAR_SERIES_ID is absent.
                parser.Sql(@"
       ,v.CAR_SERIES_CNCODE,v.CAR_SERIES_ID");
            }
            else
            {
                parser.Sql(" ,'' CAR_SERIES_CNCODE");
            }
            parser.Sql(@"    FROM T_MDM_CAR_INCOLOR A
                INNER JOIN T_MDM_CAR_BRAND B ON A.CAR_BRAND_CODE=B.CAR_BRAND_CODE");
            //条件判断是否在2级或者3级树查询
            if (isCon)
            {
                // An interior colour reaches its series through the type-interior-colour link and
                // the configuration view, so it gets one joined row per enabled configuration.
                parser.Sql(@"
 left join t_mdm_car_type_incolor ti on ti.car_incolor_id=a.car_incolor_id and ti.is_enable='1'
 left join v_ve_base_cartypeconfig v on v.car_config_id=ti.car_config_id and v.is_enable='1'");
            }         

            parser.Sql("    WHERE 1=1");
            #region 查询条件
            parser.Sql("CAR_INCOLOR_ID", "  AND A.CAR_INCOLOR_ID=@CAR_INCOLOR_ID", DbDataType.Varchar2);

            parser.Like("CAR_INCOLOR_CODE", "   AND A.CAR_INCOLOR_CODE like @CAR_INCOLOR_CODE", PercentSignStyle.RightOnly);

            parser.Like("CAR_INCOLOR_NAME", "  AND A.CAR_INCOLOR_NAME LIKE @CAR_INCOLOR_NAME", PercentSignStyle.RightOnly);

            parser.Sql("CAR_BRAND_CODE", "  AND A.CAR_BRAND_CODE=@CAR_BRAND_CODE", DbDataType.Varchar2);

            parser.Sql("SUPPLY_STATUS", " AND A.SUPPLY_STATUS= @SUPPLY_STATUS ", DbDataType.Varchar2);

            if (!dicData.SafeGet("CAR_BRAND_CODE_LIST").IsNullOrEmpty())
            {
                //传入list参数,拼装对应查询sql
                parser.Sql(StringHelper.GetQueryConditionUseOr(dicData["CAR_BRAND_CODE_LIST"], "A.CAR_BRAND_CODE", 600));
            }

            parser.Sql("IS_ENABLE", "  AND A.IS_ENABLE=@IS_ENABLE", DbDataType.Varchar2);

            if (!dicData.SafeGet("CAR_CONFIG_ID").IsNullOrEmpty()){
                // The subquery also matches the joined configuration v, so only rows for the
                // selected configurations remain.
                parser.Sql("  AND A.CAR_INCOLOR_ID IN (SELECT CAR_INCOLOR_ID FROM T_MDM_CAR_TYPE_INCOLOR c inner join v_ve_base_cartypeconfig s on s.car_config_id=c.car_config_id WHERE c.IS_ENABLE='1' " + StringHelper.GetQueryConditionUseOr(dicData["CAR_CONFIG_ID"], "s.CAR_CONFIG_ID", 600) + " and s.car_config_id=v.car_config_id)");
            }
            
            // Here CAR_SERIES_ID and CAR_SERIES_ID_LIST add no condition; they only switch on
            // series mode.
            if (dicData.ContainsKey("CAR_CONFIG_ID_LIST") && !string.IsNullOrEmpty(dicData["CAR_CONFIG_ID_LIST"])){
                parser.Sql("  AND A.CAR_INCOLOR_ID IN (SELECT CAR_INCOLOR_ID FROM T_MDM_CAR_TYPE_INCOLOR c inner join v_ve_base_cartypeconfig s on s.car_config_id=c.car_config_id WHERE c.IS_ENABLE='1' " + StringHelper.GetQueryConditionUseOr(dicData["CAR_CONFIG_ID_LIST"], "s.CAR_CONFIG_ID", 600) + " and s.car_config_id=v.car_config_id)");
            }

            // Grouping collapses the per-configuration rows to one per colour and series. The
            // lookup columns depend only on grouped columns. Outside series mode there is no
            // grouping and no ORDER BY, so row order is not fixed.
            if (isCon)
            {
                parser.Sql(@"
 group by a.car_incolor_id,a.CAR_INCOLOR_CODE,a.CAR_INCOLOR_NAME,A.CAR_INCOLOR_NAME || '/' || A.CAR_INCOLOR_CODE,
 a.CAR_BRAND_CODE,b.CAR_BRAND_CN,a.IS_ENABLE,a.UPDATE_CONTROL_ID, A.SUPPLY_STATUS,
 CAR_SERIES_CNCODE,CAR_SERIES_ID
 order by car_series_cncode, CAR_INCOLOR_CODE");
            }
            #endregion
            DataTable dt = parser.Query(dicData, tran);
            return dt;
        }
        #endregion

        #region E11.3.7 内饰色增加
        /// <summary>
        /// E11.3.7 内饰色增加
        /// </summary>
        public string AddInColor(DbTransaction tran, IDictionary<string, string> dicParam)
        {

            if (dicParam == null)
            {
                throw new DataAccessException("传入的参数为空，不合法！");
            }

            //内饰色编码不能为空
            DictionaryCheck.CheckStringNoEmpty(dicParam, "CAR_INCOLOR_CODE", "内饰色编码");

            //内饰色名称不能为空
            DictionaryCheck.CheckStringNoEmpty(dicParam, "CAR_INCOLOR_NAME", "内饰色名称");

            //品牌编码不能为空
            DictionaryCheck.CheckStringNoEmpty(dicParam, "CAR_BRAND_CODE", "品牌编码");

            //启用状态不能为空
            DictionaryCheck.CheckStringNoEmpty(dicParam, "IS_ENABLE", "启用状态");

            //查询该品牌已有的内饰色
            //判断内饰色编码或者名称是否同品牌已有的不重复（编码和名称必须保持唯一），如重复，则提示，保存失败。
            //如不重复，则插入新的内饰色
            //创建人、修改人取USER_ID，创建日期、修改日期取当前系统日期

            //判断编码和名称不能重复存在
            if (CheckInColorExists(tran, dicParam))
            {
                throw new DataAccessException("数据重复，请重新输入！");
            }

            // As in AddCarColor, the new GUID is stored in dicParam under CAR_INCOLOR_ID and
            // returned.
            string newCarColorId = StringHelper.GetGUID();
            dicParam["CAR_INCOLOR_ID"] = newCarColorId;
            // Columns mirror the body colour insert. The initial UPDATE_CONTROL_ID comes from
            // SYS_GUID(), ready for the token check in UpdateInColor.
            int ret = SqlQueryParser.Update(@"INSERT INTO T_MDM_CAR_INCOLOR
                          (CAR_INCOLOR_ID /*内饰颜色ID*/,
                          CAR_INCOLOR_CODE /*内饰颜色编码*/,
                          CAR_INCOLOR_NAME /*内饰颜色名称*/,
                          CAR_BRAND_CODE /*品牌编码*/,
                          SUPPLY_STATUS, /*供应状态*/
                          CREATOR /*创建人*/,
                          CREATED_DATE /*创建时间*/,
                          MODIFIER /*最后更新人员*/,
                          LAST_UPDATED_DATE /*最后更新时间*/,
                          IS_ENABLE /*是否可用*/,
                          UPDATE_CONTROL_ID /*并发控制字段*/)
                          VALUES
                          (@CAR_INCOLOR_ID,
                          @CAR_INCOLOR_CODE,
                          @CAR_INCOLOR_NAME,
                          @CAR_BRAND_CODE,
                          @SUPPLY_STATUS,
                          @USER_ID,
                          SYSDATE,
                          @USER_ID,
                          SYSDATE,
                          @IS_ENABLE,
                          SYS_GUID())", dicParam, tran, "CAR_INCOLOR_ID", "CAR_INCOLOR_CODE", "CAR_INCOLOR_NAME", "CAR_BRAND_CODE", "SUPPLY_STATUS", "USER_ID", "IS_ENABLE");
            if (ret <= 0)
                throw new Tools.ConcurrencyException();

            return newCarColorId;
        }

        /// <summary>
        /// 增加内饰颜色时判断内饰色编码或者名称是否同品牌有重复已存在的
        /// </summary>
        private bool CheckInColorExists(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql(@"SELECT COUNT(1) /*存在纪录行数*/
                 FROM T_MDM_CAR_INCOLOR T
                WHERE 1 = 1");
            parser.Sql("CAR_BRAND_CODE", "  AND T.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.Varchar2);
            // As in CheckCarColorExists, the parenthesis opened by the code fragment is closed by
            // the name fragment. AddInColor requires both keys before calling.
            parser.Sql("CAR_INCOLOR_CODE", "  AND (T.CAR_INCOLOR_CODE = @CAR_INCOLOR_CODE OR", DbDataType.Varchar2);
            parser.Sql("CAR_INCOLOR_NAME", "  T.CAR_INCOLOR_NAME = @CAR_INCOLOR_NAME)", DbDataType.Varchar2);
            DataTable dt = parser.Query(dicParam);
            return int.Parse(dt.Rows[0][0].ToString()) > 0;
        }
        #endregion

        #region E11.3.8 内饰色更新
        /// <summary>
        /// E11.3.8 内饰色更新
        /// </summary>
        public string UpdateInColor(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Only keys that are present are validated. SUPPLY_STATUS may be updated here without
            // an emptiness check.
            if (dicParam.ContainsKey("CAR_INCOLOR_NAME"))
            {
                if (string.IsNullOrEmpty(dicParam["CAR_INCOLOR_NAME"]))
                {
                    throw new DataAccessException("内饰颜色名称为空，不合法！");
                }
            }
            if (dicParam.ContainsKey("IS_ENABLE"))
            {
                if (string.IsNullOrEmpty(dicParam["IS_ENABLE"]))
                {
                    throw new DataAccessException("是否可用状态为空，不合法！");
                }
            }
            // The token is required so that the WHERE clause can pin the version the caller read.
            if (!dicParam.ContainsKey("UPDATE_CONTROL_ID") || string.IsNullOrEmpty(dicParam["UPDATE_CONTROL_ID"]))
            {
                throw new DataAccessException("并发控制字段为空！");
            }
            SqlQueryParser parser = new SqlQueryParser();
            parser.Sql(@"UPDATE T_MDM_CAR_INCOLOR SET ");
            // The SET order differs from the body colour update, but the same trailing-comma
            // scheme applies and the UPDATE_CONTROL_ID assignment closes the list.
            parser.Sql("CAR_INCOLOR_NAME", "  CAR_INCOLOR_NAME=@CAR_INCOLOR_NAME /*内饰颜色名称*/,", DbDataType.Varchar2);
            parser.Sql("USER_ID", "  MODIFIER=@USER_ID /*最后更新人员*/,", DbDataType.Varchar2);
            parser.Sql("SUPPLY_STATUS", " SUPPLY_STATUS=@SUPPLY_STATUS /*供应状态*/, ", DbDataType.Varchar2);
            parser.Sql(@"  LAST_UPDATED_DATE=SYSDATE,");
            parser.Sql("IS_ENABLE", "  IS_ENABLE=@IS_ENABLE /*是否可用*/,", DbDataType.Varchar2);
            parser.Sql(@"  UPDATE_CONTROL_ID=SYS_GUID() /*并发控制字段*/");
            parser.Sql(@"  WHERE 1=1 ");
            parser.Sql("UPDATE_CONTROL_ID", "  AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID", DbDataType.Varchar2);
            parser.Sql("CAR_INCOLOR_ID", "  AND  CAR_INCOLOR_ID= @CAR_INCOLOR_ID ",DbDataType.Varchar2);
            // Zero affected rows means a stale token or an unknown CAR_INCOLOR_ID, and both are
            // reported as ConcurrencyException.
            int ret = parser.Update(dicParam, tran);
            if (ret <= 0)
                throw new Tools.ConcurrencyException("更新内饰色失败！");
            return "1";
        }
        #endregion
    }
}
