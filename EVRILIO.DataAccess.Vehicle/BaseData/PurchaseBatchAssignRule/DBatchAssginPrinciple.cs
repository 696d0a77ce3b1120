/*
 * Reads and writes batch-assignment principles in T_VE_DB_BATCH_ASSIGN_PRINCIPLE, each of which is
 * a ranked list of assignment factors for one order type and base series, plus a purchase type
 * when the principle type is "2". The query methods build Oracle SQL from dictionary inputs in one
 * of two shapes: type "2" joins purchase-type tables and filters on them, and any other value uses
 * the type "1" shape without them. QueryBatchAssginPrinciple lists combinations with a set/not-set
 * flag. QueryBatchAssginPrinciplePriority and the NotSet/AllSet queries return the factors
 * configured, still missing or available for one combination. Both save methods first refuse to
 * run while DCommonRule reports batch assignment running. They then write through the caller's
 * transaction, and SaveAllBatchAssginPrinciple reuses QueryBatchAssginPrinciplePriority to copy
 * one combination's factor list onto the other rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Data.Common;
using EVRILIO.DataAccess.Vehicle;

using EVRILIO.Tools;

namespace EVRILIO.DataAccess.Vehicle.BaseData.PurchaseBatchAssignRule
{
	/// <summary>
	/// Stateless data-access class: every method creates its own builders, dictionaries and parser
	/// objects, so instances share nothing between calls.
	/// </summary>
	public class DBatchAssginPrinciple
	{
		/// <summary>
		/// 查询批次分配原则
		/// </summary>
		/// <param name="dicParam"></param>
		/// <returns></returns>
		public DataTable QueryBatchAssginPrinciple(IDictionary<string, string> dicParam)
		{
			// sql receives one of two full statements; strbSql collects the AND conditions spliced
			// into its WHERE clause, and parameters holds the bind values named in those
			// conditions.
			string sql = string.Empty;
			StringBuilder strbSql = new StringBuilder();
			StringBuilder ystrbSql = new StringBuilder();
			IDictionary<string, string> parameters = new Dictionary<string, string>();

			// A present key always enters this block, since Trim returns a string; an empty brand
			// value still adds the conditions and binds an empty parameter.
			if (dicParam.ContainsKey("CAR_BRAND_CODE") && dicParam["CAR_BRAND_CODE"].Trim().ToString() != null)
			{
				// The brand is the only link between the series view b and the order-type brand
				// table f, so when it is given it restricts both to the same brand.
				strbSql.Append(" AND b.CAR_BRAND_CODE=@CAR_BRAND_CODE");
				strbSql.Append(" AND f.CAR_BRAND_CODE=@CAR_BRAND_CODE");
				

				// The g alias (purchase-type brand table) exists only in the type "2" statement,
				// so its brand condition must not be added for type "1", where it would name an
				// unknown alias.
				if (dicParam.ContainsKey("ASSGIN_PRINCIPLE_TYPE") && dicParam["ASSGIN_PRINCIPLE_TYPE"].Trim().ToString() != null)
				{ 
				 if(dicParam["ASSGIN_PRINCIPLE_TYPE"].Trim().ToString()=="2")
				 {
					 strbSql.Append(" AND g.CAR_BRAND_CODE=@CAR_BRAND_CODE");
				 }
				}
				// One CAR_BRAND_CODE parameter serves every @CAR_BRAND_CODE occurrence appended
				// above.
				parameters.Add("CAR_BRAND_CODE", dicParam["CAR_BRAND_CODE"].Trim().ToString());
			}

			// Turns a comma-separated list into an IN clause with one numbered parameter per item;
			// an empty value yields a single empty item.
			if (dicParam.ContainsKey("ORDER_TYPE_ID") && dicParam["ORDER_TYPE_ID"].Trim().ToString() != null)
			{
				// Example: "10,20" appends " AND a.ORDER_TYPE_ID IN (
				// @ORDER_TYPE_ID_0,@ORDER_TYPE_ID_1)" and binds ORDER_TYPE_ID_0="10" and
				// ORDER_TYPE_ID_1="20"; items are not trimmed, so "10, 20" binds " 20".
				string[] sProcessCode = dicParam["ORDER_TYPE_ID"].Split(',');
				strbSql.Append(" AND a.ORDER_TYPE_ID IN ( ");
				for (int i = 0; i < sProcessCode.Length; i++)
				{
					parameters.Add("ORDER_TYPE_ID_" + i, sProcessCode[i].ToString());
					// The last item closes the parenthesis instead of adding a comma, which keeps
					// the list well-formed for any item count of at least one.
					if (i < sProcessCode.Length - 1)
						strbSql.Append("@ORDER_TYPE_ID_" + i + ",");
					else
						strbSql.Append("@ORDER_TYPE_ID_" + i + ")");
				}
			}

			// Same IN-list construction for base series, with parameters BASE_SERIES_ID_0,
			// BASE_SERIES_ID_1 and so on.
			if (dicParam.ContainsKey("BASE_SERIES_ID") && dicParam["BASE_SERIES_ID"].Trim().ToString() != null)
			{
				string[] sGridCodes = dicParam["BASE_SERIES_ID"].Split(',');
				strbSql.Append("  AND b.BASE_SERIES_ID IN (");
				for (int i = 0; i < sGridCodes.Length; i++)
				{
					parameters.Add("BASE_SERIES_ID_" + i, sGridCodes[i].ToString());
					if (i < sGridCodes.Length - 1)
						strbSql.Append("@BASE_SERIES_ID_" + i + ",");
					else
						strbSql.Append("@BASE_SERIES_ID_" + i + ")");
				}
			}

			// The purchase-type filter references alias c, which only the type "2" statement
			// declares, so it is added only for that type.
			if (dicParam.ContainsKey("ASSGIN_PRINCIPLE_TYPE") && dicParam["ASSGIN_PRINCIPLE_TYPE"].Trim().ToString() != null)
			{
				if (dicParam["ASSGIN_PRINCIPLE_TYPE"].Trim().ToString() == "2")
				{
					if (dicParam.ContainsKey("PURCASH_TYPE_ID") && dicParam["PURCASH_TYPE_ID"].Trim().ToString() != null)
					{
						// Builds a numbered IN list in the same way as the order-type and series
						// filters above.
						string[] sLandingTypeIds = dicParam["PURCASH_TYPE_ID"].Split(',');
						strbSql.Append("  AND c.PURCASH_TYPE_ID IN (");
						for (int i = 0; i < sLandingTypeIds.Length; i++)
						{
							parameters.Add("PURCASH_TYPE_ID_" + i, sLandingTypeIds[i].ToString());
							if (i < sLandingTypeIds.Length - 1)
								strbSql.Append("@PURCASH_TYPE_ID_" + i + ",");
							else
								strbSql.Append("@PURCASH_TYPE_ID_" + i + ")");
						}
					}
				}
			}



			// Chooses the statement shape: "2" gives one row per order type, series and purchase
			// type combination; anything else gives one row per order type and series.
			if (dicParam.ContainsKey("ASSGIN_PRINCIPLE_TYPE") && dicParam["ASSGIN_PRINCIPLE_TYPE"].Trim().ToString() != null && dicParam["ASSGIN_PRINCIPLE_TYPE"].Trim().ToString() == "2")
			{
					// IS_SET counts enabled type "2" principle rows for the combination and shows
					// one label when the count is 0 and another otherwise. GROUP BY removes
					// duplicates produced by the brand joins, and the outer rownum numbers rows
					// 1..n in the inner ORDER BY order.
					sql = @"select rownum as rnum, tt.*
                              from (select a.order_type_id,
                                           a.order_type_name,
                                           b.BASE_SERIES_ID,
                                           b.BASE_CAR_SERIES_CN,
                                           c.PURCASH_TYPE_ID,
                                           c.PURCASH_TYPE_NAME,
                                           b.CAR_BRAND_CN,
                                           b.CAR_BRAND_CODE,
                                           (select decode(count(1), 0, '未设置', '已设置')
                                              from T_VE_DB_BATCH_ASSIGN_PRINCIPLE e
                                             where e.order_type_id = a.order_type_id
                                               and e.base_series_id = b.base_series_id
                                               and e.purcash_type_id =c.PURCASH_TYPE_ID
                                               and e.IS_ENABLE=1
                                              AND e.ASSIGN_PRINCIPLE_TYPE='2') as IS_SET
                                      from T_VE_DB_ORDER_TYPE         a,
                                           v_ve_base_baseseries       b,
                                           T_VE_DB_PURCASH_TYPE       c,
                                           t_ve_db_order_type_brand   f,
                                           t_ve_db_purcash_type_brand g
                                     where a.is_enable = 1
                                       and b.is_enable = 1
                                       and a.order_type_id = f.order_type_id
                                       and c.purcash_type_id = g.purcash_type_id" + strbSql.ToString() +
							             @"                   
                                       group by a.order_type_id,
                                              a.order_type_name,
                                              b.base_series_id,
                                              b.base_car_series_cn,
                                              c.purcash_type_id,
                                              c.purcash_type_name,
                                              b.CAR_BRAND_CN,
                                              b.CAR_BRAND_CODE
                                     order by a.order_type_id, a.order_type_name) tt";
			}
			else
			{
					// Type "1" shape: same set/not-set label, but the counted principle rows are
					// matched only on order type and series with ASSIGN_PRINCIPLE_TYPE='1', and no
					// purchase-type tables are joined.
					sql = @"select rownum as rnum, tt.*
                              from (select a.order_type_id,
                                           a.order_type_name,
                                           b.BASE_SERIES_ID,
                                           b.BASE_CAR_SERIES_CN,
                                           b.CAR_BRAND_CN,
                                           b.CAR_BRAND_CODE,               
                                           (select decode(count(1), 0, '未设置', '已设置')
                                              from T_VE_DB_BATCH_ASSIGN_PRINCIPLE e
                                             where e.order_type_id = a.order_type_id
                                               and e.base_series_id = b.base_series_id
                                               and e.IS_ENABLE=1
                                                AND e.ASSIGN_PRINCIPLE_TYPE='1'
                                               ) as IS_SET
                                      from T_VE_DB_ORDER_TYPE   a,               
                                           v_ve_base_baseseries b,              
                                           t_ve_db_order_type_brand f               
                                     where a.is_enable = 1
                                       and b.is_enable = 1
                                       and a.order_type_id=f.order_type_id " + strbSql.ToString() + @"          
                                     group by a.order_type_id,
                                              a.order_type_name,
                                              b.base_series_id,
                                              b.base_car_series_cn,
                                              b.CAR_BRAND_CN,
                                              b.CAR_BRAND_CODE                 
                                     order by a.order_type_id, a.order_type_name) tt";
			}




			// The assignment writes a fresh GUID into the caller's dictionary under UNIQUE_FLAG
			// and also passes that GUID as the third argument, so dicParam is changed by this
			// call.
			DataTable dtlSource = DBVairable.QueryDataByVairable(sql.ToString(), parameters, dicParam[StaticConstant.UNIQUE_FLAG] = StringHelper.GetGUID());

			// Tags every result row with the requested principle type, using the column name
			// ASSGIN_PRINCIPLE_TYPE that SaveAllBatchAssginPrinciple reads from its input rows.
			dtlSource.Columns.Add("ASSGIN_PRINCIPLE_TYPE", typeof(string));

			// This indexer has no ContainsKey guard, so a missing ASSGIN_PRINCIPLE_TYPE key throws
			// KeyNotFoundException here even though the SQL above ran; values other than "1" or
			// "2" leave the column DBNull.
			if (dicParam["ASSGIN_PRINCIPLE_TYPE"].Trim().ToString() == "2")
			{
				foreach (DataRow drlSource in dtlSource.Rows)
				{
					drlSource["ASSGIN_PRINCIPLE_TYPE"] = "2";
				}
			}
			else if (dicParam["ASSGIN_PRINCIPLE_TYPE"].Trim().ToString() == "1")
			{
				foreach (DataRow drlSource in dtlSource.Rows)
				{
					drlSource["ASSGIN_PRINCIPLE_TYPE"] = "1";
				}

			}
			return dtlSource;
		}

		/// <summary>
		/// 查询批次分配原则优先级
		/// </summary>
		/// <param name="dicParam"></param>
		/// <returns></returns>
		public DataTable QueryBatchAssginPrinciplePriority(IDictionary<string, string> dicParam)
		{
			// Unlike QueryBatchAssginPrinciple, this method requires single IDs rather than lists
			// and throws DataAccessException when a required key is absent or empty.
			string sql = string.Empty;
			StringBuilder strbSql = new StringBuilder();
			IDictionary<string, string> parameters = new Dictionary<string, string>();


			if (!dicParam.ContainsKey("ORDER_TYPE_ID") || string.IsNullOrEmpty(dicParam["ORDER_TYPE_ID"]))
		 {
			 throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DBatchAssginPrinciple.QueryBatchAssginPrinciplePriority,采购资金类型ID不能为空！");
		 }
			if (!dicParam.ContainsKey("BASE_SERIES_ID") || string.IsNullOrEmpty(dicParam["BASE_SERIES_ID"]))
			{
				throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DBatchAssginPrinciple.QueryBatchAssginPrinciplePriority,基准车系！");
			}


			// Callers may spell the type key ASSIGN_PRINCIPLE_TYPE, as SaveAllBatchAssginPrinciple
			// does; it is copied into ASSGIN_PRINCIPLE_TYPE, the spelling every later check reads.
			// This writes into the caller's dictionary.
			if (dicParam.ContainsKey("ASSIGN_PRINCIPLE_TYPE") && !string.IsNullOrEmpty(dicParam["ASSIGN_PRINCIPLE_TYPE"]))
			{
				dicParam["ASSGIN_PRINCIPLE_TYPE"]=dicParam["ASSIGN_PRINCIPLE_TYPE"].ToString();
			}


			// Type "2" principles are also keyed by purchase type, so that ID is required and the
			// purchase-type brand table H is filtered by brand.
			if (dicParam.ContainsKey("ASSGIN_PRINCIPLE_TYPE") && !string.IsNullOrEmpty(dicParam["ASSGIN_PRINCIPLE_TYPE"]) && dicParam["ASSGIN_PRINCIPLE_TYPE"].Trim().ToString()=="2")
			{
			if (!dicParam.ContainsKey("PURCASH_TYPE_ID") || string.IsNullOrEmpty(dicParam["PURCASH_TYPE_ID"]))
			{
				throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DBatchAssginPrinciple.QueryBatchAssginPrinciplePriority,资金类型！");
			}
			strbSql.Append(" AND A.PURCASH_TYPE_ID=@PURCASH_TYPE_ID");
			parameters.Add("PURCASH_TYPE_ID", dicParam["PURCASH_TYPE_ID"].Trim().ToString());


			strbSql.Append(" AND H.CAR_BRAND_CODE=@CAR_BRAND_CODE");
			// Runs before the brand check below, so for type "2" a missing CAR_BRAND_CODE key
			// throws KeyNotFoundException rather than the DataAccessException.
			parameters.Add("CAR_BRAND_CODE", dicParam["CAR_BRAND_CODE"].Trim().ToString());
			}


			// The brand is required for both types, because the G and F conditions appended below
			// always reference @CAR_BRAND_CODE.
			if (!dicParam.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
			{
				throw new DataAccessException("方法:DataAccess.Vehicle.BaseData.DBatchAssginPrinciple.QueryBatchAssginPrinciplePriority,品牌！");
			}
			strbSql.Append(" AND A.BASE_SERIES_ID=@BASE_SERIES_ID");
			parameters.Add("BASE_SERIES_ID", dicParam["BASE_SERIES_ID"].Trim().ToString());

			strbSql.Append(" AND F.ORDER_TYPE_ID=@ORDER_TYPE_ID");
			parameters.Add("ORDER_TYPE_ID", dicParam["ORDER_TYPE_ID"].Trim().ToString());


			// Both brand tables are filtered on the same parameter, so the factors returned belong
			// to an order type and series under the requested brand.
			strbSql.Append(" AND G.CAR_BRAND_CODE=@CAR_BRAND_CODE AND F.CAR_BRAND_CODE=@CAR_BRAND_CODE");
			// The type "2" branch may already have added CAR_BRAND_CODE; adding the same key again
			// would make Dictionary.Add throw ArgumentException.
			if (!parameters.ContainsKey("CAR_BRAND_CODE") || string.IsNullOrEmpty(parameters["CAR_BRAND_CODE"]))
			{
				parameters.Add("CAR_BRAND_CODE", dicParam["CAR_BRAND_CODE"].Trim().ToString());
			}



			// Both statements return the factor code as BATCH_ASSIGN_PRINCIPLE_ID, its priority
			// and its lookup name. Only enabled rows of the chosen type are returned, sorted by
			// ascending priority so that list order equals rank.
			if (dicParam.ContainsKey("ASSGIN_PRINCIPLE_TYPE") && !string.IsNullOrEmpty(dicParam["ASSGIN_PRINCIPLE_TYPE"]) && dicParam["ASSGIN_PRINCIPLE_TYPE"].Trim().ToString()=="2")
			{
				// Factor names come from lookup type 'VE0166'; DISTINCT removes duplicate rows
				// that the brand joins can produce for one factor.
				sql = @"SELECT  distinct b.lookup_value_code as BATCH_ASSIGN_PRINCIPLE_ID,
                                a.BATCH_ASSIGN_PRIORITY,               
                                B.LOOKUP_VALUE_NAME AS BATCH_ASSIGN_FACTOR_NAME      
                                FROM T_VE_DB_BATCH_ASSIGN_PRINCIPLE A
                                JOIN T_CYVATRA_LOOKUP_VALUE B ON B.LOOKUP_VALUE_CODE = A.BATCH_ASSIGN_FACTOR
                                 AND B.LOOKUP_TYPE_CODE = 'VE0166'
                                JOIN T_VE_DB_ORDER_TYPE C ON C.ORDER_TYPE_ID=A.ORDER_TYPE_ID  
                                JOIN T_MDM_VE_BASE_SERIES D ON D.BASE_SERIES_ID=A.BASE_SERIES_ID
                                JOIN T_VE_DB_PURCASH_TYPE E ON E.PURCASH_TYPE_ID=A.PURCASH_TYPE_ID
                                JOIN T_VE_DB_PURCASH_TYPE_BRAND H ON H.PURCASH_TYPE_ID=E.PURCASH_TYPE_ID
                                JOIN T_VE_DB_ORDER_TYPE_BRAND F ON F.ORDER_TYPE_ID=A.ORDER_TYPE_ID
                                JOIN T_MDM_VE_BASE_SERIES G ON G.BASE_SERIES_ID=A.BASE_SERIES_ID 
                                WHERE 1=1 AND  A.ASSIGN_PRINCIPLE_TYPE='2' AND A.IS_ENABLE=1" + strbSql.ToString() + " ORDER BY A.BATCH_ASSIGN_PRIORITY ASC";
			}
			else
			{
				// Type "1" version: the purchase-type tables E and H are not joined, and the
				// principle rows are matched only by order type, series and brand.
				sql = @"SELECT   distinct b.lookup_value_code as BATCH_ASSIGN_PRINCIPLE_ID,
                                a.BATCH_ASSIGN_PRIORITY,               
                                B.LOOKUP_VALUE_NAME AS BATCH_ASSIGN_FACTOR_NAME       
                                FROM T_VE_DB_BATCH_ASSIGN_PRINCIPLE A
                                JOIN T_CYVATRA_LOOKUP_VALUE B ON B.LOOKUP_VALUE_CODE = A.BATCH_ASSIGN_FACTOR
                                     AND B.LOOKUP_TYPE_CODE = 'VE0166'
                                JOIN T_VE_DB_ORDER_TYPE C ON C.ORDER_TYPE_ID=A.ORDER_TYPE_ID  
                                JOIN T_MDM_VE_BASE_SERIES D ON D.BASE_SERIES_ID=A.BASE_SERIES_ID                                
                                JOIN T_VE_DB_ORDER_TYPE_BRAND F ON F.ORDER_TYPE_ID=A.ORDER_TYPE_ID
                                JOIN T_MDM_VE_BASE_SERIES G ON G.BASE_SERIES_ID=A.BASE_SERIES_ID                                 
                                WHERE 1=1 AND  A.ASSIGN_PRINCIPLE_TYPE='1' AND A.IS_ENABLE=1" + strbSql.ToString() + "  ORDER BY A.BATCH_ASSIGN_PRIORITY ASC";
			}

			// As in QueryBatchAssginPrinciple, a new GUID is stored in dicParam under UNIQUE_FLAG
			// before the query runs.
			DataTable dtlSource = DBVairable.QueryDataByVairable(sql.ToString(), parameters, dicParam[StaticConstant.UNIQUE_FLAG] = StringHelper.GetGUID());

			return dtlSource;
		}


		/// <summary>
		/// 保存批次分配设置
		/// </summary>
		/// <param name="tran"></param>
		/// <param name="dt"></param>
		public void SaveBatchAssginPrincipleSet(DbTransaction tran, DataTable dt)
		{
			// dicIn is passed to the running check while still empty, and the same dictionary is
			// then reused for every row's values.
			DCommonRule dCommonRule = new DCommonRule();
			IDictionary<string, string> dicIn = new Dictionary<string, string>();
			if (dCommonRule.CheckIsBatchAssignRunning(dicIn))
			{
				throw new DataAccessException("批次分配正在运行，不允许修改批次分配原则！");
			}

			// An empty or null table is rejected, so every call either writes at least one row or
			// throws.
			if (dt == null || dt.Rows.Count <= 0)
			{
				throw new DataAccessException("没有设置批次分配原则参考条件！");
			}

			// Every row is copied into the same dictionary, so each iteration overwrites all nine
			// keys before the SQL for that row runs.
			for (int i = 0; i < dt.Rows.Count; i++)
			{
				dicIn["ORDER_TYPE_ID"] = dt.Rows[i]["ORDER_TYPE_ID"].ToString();
				dicIn["CAR_BRAND_CODE"] = dt.Rows[i]["CAR_BRAND_CODE"].ToString();
				dicIn["BASE_SERIES_ID"] = dt.Rows[i]["BASE_SERIES_ID"].ToString();
				// This reads the column ASSIGN_PRINCIPLE_TYPE, while SaveAllBatchAssginPrinciple
				// reads ASSGIN_PRINCIPLE_TYPE; callers must supply the spelling each method
				// expects.
				dicIn["ASSIGN_PRINCIPLE_TYPE"] = dt.Rows[i]["ASSIGN_PRINCIPLE_TYPE"].ToString();
				dicIn["PURCASH_TYPE_ID"] = dt.Rows[i]["PURCASH_TYPE_ID"].ToString();
				dicIn["MODIFIER"] = dt.Rows[i]["USER_ID"].ToString();
				dicIn["CREATOR"] = dt.Rows[i]["USER_ID"].ToString();
				dicIn["BATCH_ASSIGN_FACTOR"] = dt.Rows[i]["BATCH_ASSIGN_FACTOR"].ToString();
				dicIn["BATCH_ASSIGN_PRIORITY"] = dt.Rows[i]["BATCH_ASSIGN_PRIORITY"].ToString();


		

				// Rows whose type is neither "1" nor "2" are skipped; if row 0 is such a row, the
				// disable step for the combination never runs.
				if (dicIn["ASSIGN_PRINCIPLE_TYPE"].ToString() == "2")
				{
					// Only the first row disables existing rows, so all of the combination's
					// earlier factors are switched off once, using row 0's keys. Later rows then
					// re-enable or insert their factors, which assumes every row shares row 0's
					// order type, series, purchase type and type.
					if (i==0)
					{
						string sql = @"UPDATE T_VE_DB_BATCH_ASSIGN_PRINCIPLE A
                 SET A.IS_ENABLE             = 0,
                     A.MODIFIER              = @MODIFIER,
                     A.LAST_UPDATED_DATE     = SYSDATE,
                     A.UPDATE_CONTROL_ID     = SYS_GUID()
               WHERE 1 = 1
                 AND A.ORDER_TYPE_ID = @ORDER_TYPE_ID
                 AND A.BASE_SERIES_ID = @BASE_SERIES_ID
                 AND A.PURCASH_TYPE_ID = @PURCASH_TYPE_ID
                 AND A.ASSIGN_PRINCIPLE_TYPE = @ASSIGN_PRINCIPLE_TYPE";
						// The affected-row count is not checked, so a combination with no earlier
						// rows passes through and receives inserts below.
						SqlQueryParser.Update(sql, dicIn, tran, "MODIFIER", "ORDER_TYPE_ID", "BASE_SERIES_ID", "PURCASH_TYPE_ID", "ASSIGN_PRINCIPLE_TYPE");
					}

					// Existence check for this row's factor within the combination, regardless of
					// IS_ENABLE, so a factor disabled by the first-row update is found and
					// re-enabled rather than inserted twice.
					SqlQueryParser query = new SqlQueryParser();
					query.Sql(@"SELECT 1
                          FROM T_VE_DB_BATCH_ASSIGN_PRINCIPLE A 
                        ");
					// The factor fragment opens the WHERE clause and the following fragments begin
					// with AND, so this fragment must stay first.
					query.Sql("BATCH_ASSIGN_FACTOR", " WHERE  A.BATCH_ASSIGN_FACTOR = @BATCH_ASSIGN_FACTOR", DbDataType.Int);
					query.Sql("ORDER_TYPE_ID", "   AND A.ORDER_TYPE_ID = @ORDER_TYPE_ID", DbDataType.Int);
					query.Sql("BASE_SERIES_ID", "   AND A.BASE_SERIES_ID = @BASE_SERIES_ID", DbDataType.Int);
					query.Sql("PURCASH_TYPE_ID", "   AND A.PURCASH_TYPE_ID = @PURCASH_TYPE_ID", DbDataType.Int);
					query.Sql("ASSIGN_PRINCIPLE_TYPE", "   AND A.ASSIGN_PRINCIPLE_TYPE = @ASSIGN_PRINCIPLE_TYPE", DbDataType.Int);
					DataTable dtlCheck = query.Query(dicIn);

					// No existing row for this factor means it is new to the combination and gets
					// a fresh row with SYS_GUID() as its key and as the UPDATE_CONTROL_ID value.
					if (dtlCheck == null || dtlCheck.Rows.Count <= 0)
					{
						string sql = @"INSERT INTO T_VE_DB_BATCH_ASSIGN_PRINCIPLE A
                                              (A.BATCH_ASSIGN_PRINCIPLE_ID,
                                              A.ORDER_TYPE_ID,
                                              A.BASE_SERIES_ID,
                                              A.BATCH_ASSIGN_FACTOR,
                                              A.PURCASH_TYPE_ID,
                                              A.BATCH_ASSIGN_PRIORITY,
                                              A.ASSIGN_PRINCIPLE_TYPE,
                                              A.CREATOR,
                                              A.CREATED_DATE,
                                              A.MODIFIER,
                                              A.LAST_UPDATED_DATE,                                
                                              A.UPDATE_CONTROL_ID)
                                          VALUES
                                              (SYS_GUID(),
                                              @ORDER_TYPE_ID,
                                              @BASE_SERIES_ID,
                                              @BATCH_ASSIGN_FACTOR,
                                              @PURCASH_TYPE_ID,
                                              @BATCH_ASSIGN_PRIORITY,
                                              @ASSIGN_PRINCIPLE_TYPE,
                                              @CREATOR,
                                              SYSDATE,
                                              @MODIFIER,
                                              SYSDATE,                                
                                              SYS_GUID())";
						// The insert must affect at least one row; otherwise the method throws,
						// and the caller's transaction holds the partial work.
						int iResult = SqlQueryParser.Update(sql, dicIn, tran, "ORDER_TYPE_ID", "BASE_SERIES_ID", "BATCH_ASSIGN_FACTOR", "PURCASH_TYPE_ID", "BATCH_ASSIGN_PRIORITY", "ASSIGN_PRINCIPLE_TYPE", "CREATOR", "MODIFIER");
						if (iResult <= 0)
						{
							throw new DataAccessException("保存批次分配原则失败！");
						}
					}
					else
					{
						// Re-enables the existing row and writes the new priority; ROWNUM=1 limits
						// the change to one row even if several rows match the factor.
						string sql = @"UPDATE T_VE_DB_BATCH_ASSIGN_PRINCIPLE A
                 SET A.IS_ENABLE             = 1,
                     A.BATCH_ASSIGN_PRIORITY = @BATCH_ASSIGN_PRIORITY,
                     A.MODIFIER              = @MODIFIER,
                     A.LAST_UPDATED_DATE     = SYSDATE,
                     A.UPDATE_CONTROL_ID     = SYS_GUID()
               WHERE 1 = 1
                 AND A.ORDER_TYPE_ID = @ORDER_TYPE_ID
                 AND A.BASE_SERIES_ID = @BASE_SERIES_ID
                 AND A.PURCASH_TYPE_ID = @PURCASH_TYPE_ID
                 AND A.ASSIGN_PRINCIPLE_TYPE = @ASSIGN_PRINCIPLE_TYPE
                 AND A.BATCH_ASSIGN_FACTOR=@BATCH_ASSIGN_FACTOR
                 AND   ROWNUM=1";
						// A zero count means the row found by the check was not updated, which is
						// reported as a save failure.
						int iResult = SqlQueryParser.Update(sql, dicIn, tran, "BATCH_ASSIGN_PRIORITY", "MODIFIER", "ORDER_TYPE_ID", "BASE_SERIES_ID", "PURCASH_TYPE_ID", "ASSIGN_PRINCIPLE_TYPE", "BATCH_ASSIGN_FACTOR");
						if (iResult <= 0)
						{
							throw new DataAccessException("保存批次分配原则失败！");
						}
					}
				}
				else if (dicIn["ASSIGN_PRINCIPLE_TYPE"].ToString() == "1")
				{
					// Type "1" path: the same disable, check, then insert-or-update sequence, but
					// the combination is keyed only by order type, series and type, with no
					// purchase type.
					if (i==0)
					{
						string sql = @"UPDATE T_VE_DB_BATCH_ASSIGN_PRINCIPLE A
                 SET A.IS_ENABLE             = 0,
                     A.MODIFIER              = @MODIFIER,
                     A.LAST_UPDATED_DATE     = SYSDATE,
                     A.UPDATE_CONTROL_ID     = SYS_GUID()
               WHERE 1 = 1
                 AND A.ORDER_TYPE_ID = @ORDER_TYPE_ID
                 AND A.BASE_SERIES_ID = @BASE_SERIES_ID
                 AND A.ASSIGN_PRINCIPLE_TYPE = @ASSIGN_PRINCIPLE_TYPE";
						SqlQueryParser.Update(sql, dicIn, tran, "MODIFIER", "ORDER_TYPE_ID", "BASE_SERIES_ID",  "ASSIGN_PRINCIPLE_TYPE");
					}

					// Same existence check as the type "2" path without the purchase-type
					// condition.
					SqlQueryParser query = new SqlQueryParser();
					query.Sql(@"SELECT 1
                          FROM T_VE_DB_BATCH_ASSIGN_PRINCIPLE A 
                        ");
					query.Sql("BATCH_ASSIGN_FACTOR", " WHERE  A.BATCH_ASSIGN_FACTOR = @BATCH_ASSIGN_FACTOR", DbDataType.Int);
					query.Sql("ORDER_TYPE_ID", "   AND A.ORDER_TYPE_ID = @ORDER_TYPE_ID", DbDataType.Int);
					query.Sql("BASE_SERIES_ID", "   AND A.BASE_SERIES_ID = @BASE_SERIES_ID", DbDataType.Int);
					query.Sql("ASSIGN_PRINCIPLE_TYPE", "   AND A.ASSIGN_PRINCIPLE_TYPE = @ASSIGN_PRINCIPLE_TYPE", DbDataType.Int);
					DataTable dtlCheck = query.Query(dicIn);

					// New factor for a type "1" combination: inserted without PURCASH_TYPE_ID.
					if (dtlCheck == null || dtlCheck.Rows.Count <= 0)
					{
						string sql = @"INSERT INTO T_VE_DB_BATCH_ASSIGN_PRINCIPLE A
                                              (A.BATCH_ASSIGN_PRINCIPLE_ID,
                                              A.ORDER_TYPE_ID,
                                              A.BASE_SERIES_ID,
                                              A.BATCH_ASSIGN_FACTOR,                                
                                              A.BATCH_ASSIGN_PRIORITY,
                                              A.ASSIGN_PRINCIPLE_TYPE,
                                              A.CREATOR,
                                              A.CREATED_DATE,
                                              A.MODIFIER,
                                              A.LAST_UPDATED_DATE,                                
                                              A.UPDATE_CONTROL_ID)
                                          VALUES
                                              (SYS_GUID(),
                                              @ORDER_TYPE_ID,
                                              @BASE_SERIES_ID,
                                              @BATCH_ASSIGN_FACTOR,                                
                                              @BATCH_ASSIGN_PRIORITY,
                                              @ASSIGN_PRINCIPLE_TYPE,
                                              @CREATOR,
                                              SYSDATE,
                                              @MODIFIER,
                                              SYSDATE,                                
                                              SYS_GUID())";
						int iResult = SqlQueryParser.Update(sql, dicIn, tran, "ORDER_TYPE_ID", "BASE_SERIES_ID", "BATCH_ASSIGN_FACTOR",  "BATCH_ASSIGN_PRIORITY", "ASSIGN_PRINCIPLE_TYPE", "CREATOR", "MODIFIER");
						if (iResult <= 0)
						{
							throw new DataAccessException("保存批次分配原则失败!");
						}
					}
					else
					{
						// Re-enables the factor and sets its new priority, limited to one row by
						// ROWNUM=1.
						string sql = @"UPDATE T_VE_DB_BATCH_ASSIGN_PRINCIPLE A
                 SET A.IS_ENABLE             = 1,
                     A.BATCH_ASSIGN_PRIORITY = @BATCH_ASSIGN_PRIORITY,
                     A.MODIFIER              = @MODIFIER,
                     A.LAST_UPDATED_DATE     = SYSDATE,
                     A.UPDATE_CONTROL_ID     = SYS_GUID()
               WHERE 1 = 1
                 AND A.ORDER_TYPE_ID = @ORDER_TYPE_ID
                 AND A.BASE_SERIES_ID = @BASE_SERIES_ID
                 AND A.ASSIGN_PRINCIPLE_TYPE = @ASSIGN_PRINCIPLE_TYPE
                 AND A.BATCH_ASSIGN_FACTOR=@BATCH_ASSIGN_FACTOR
                 AND   ROWNUM=1";
						int iResult = SqlQueryParser.Update(sql, dicIn, tran, "BATCH_ASSIGN_PRIORITY", "MODIFIER", "ORDER_TYPE_ID", "BASE_SERIES_ID",  "ASSIGN_PRINCIPLE_TYPE", "BATCH_ASSIGN_FACTOR");
						if (iResult <= 0)
						{
							throw new DataAccessException("保存批次分配原则失败!");
						}
					}

				}
			}
		}


		/// <summary>
		/// 保存所有批次分配设置
		/// </summary>
		/// <param name="tran"></param>
		/// <param name="dicParam"></param> 
		public void SaveAllBatchAssginPrinciple(DbTransaction tran, IDictionary<string, object> dicParam)
		{
			// dt_in must be a DataTable; a value of another type fails the cast with
			// InvalidCastException before the emptiness check.
			DataTable dt = (DataTable)dicParam["dt_in"];
			if (dt == null || dt.Rows.Count <= 0)
			{
				throw new DataAccessException("没有传入批次分配原则同步数据！");
			}

			DCommonRule dCommonRule = new DCommonRule();
			IDictionary<string, string> dicIn = new Dictionary<string, string>();
			// Same running check as SaveBatchAssginPrincipleSet, done after input validation here;
			// no row is touched if it reports a run in progress.
			if (dCommonRule.CheckIsBatchAssignRunning(dicIn))
			{
				throw new DataAccessException("批次分配正在运行，不允许修改批次分配原则！");
			}

			// dicSub is reused for every row; MODIFIER and CREATOR are set once from USER_ID and
			// apply to every inserted row.
			IDictionary<string, string> dicSub = new Dictionary<string, string>();
			DataTable dtl = new DataTable();
			dicSub["MODIFIER"] = dicParam["USER_ID"].ToString();
			dicSub["CREATOR"] = dicParam["USER_ID"].ToString();
			for (int i = 0; i < dt.Rows.Count; i++)
			{
				dicSub["CAR_BRAND_CODE"] = dt.Rows[i]["CAR_BRAND_CODE"].ToString();
				dicSub["ORDER_TYPE_ID"] = dt.Rows[i]["ORDER_TYPE_ID"].ToString();
				dicSub["BASE_SERIES_ID"] = dt.Rows[i]["BASE_SERIES_ID"].ToString();
				// The input column is spelled ASSGIN_PRINCIPLE_TYPE but is stored under the key
				// ASSIGN_PRINCIPLE_TYPE, which QueryBatchAssginPrinciplePriority maps back to its
				// own spelling.
				dicSub["ASSIGN_PRINCIPLE_TYPE"] = dt.Rows[i]["ASSGIN_PRINCIPLE_TYPE"].ToString();
				// PURCASH_TYPE_ID is only assigned for type "2" rows, so a type "1" row after a
				// type "2" row still carries the earlier purchase type in dicSub.
				if(dicSub["ASSIGN_PRINCIPLE_TYPE"].ToString()=="2")
				{
					dicSub["PURCASH_TYPE_ID"] = dt.Rows[i]["PURCASH_TYPE_ID"].ToString();
				}

				// Row 0 is the template: its enabled factors and their order are read once and
				// copied to every later row, and row 0 itself is not changed.
				if (i == 0)
				{
					// This call also adds ASSGIN_PRINCIPLE_TYPE and UNIQUE_FLAG keys to dicSub, so
					// those keys travel into the later delete and insert calls.
					dtl = QueryBatchAssginPrinciplePriority(dicSub);
				}
				else if (i > 0)
				{

					// Later rows lose all of their existing principle rows, enabled or not, before
					// the template factors are inserted; this is a hard delete rather than the
					// IS_ENABLE=0 used by SaveBatchAssginPrincipleSet.
					SqlQueryParser query1 = new SqlQueryParser();
					query1.Sql(@"DELETE FROM T_VE_DB_BATCH_ASSIGN_PRINCIPLE A
                     WHERE 1 = 1");
					query1.Sql("ORDER_TYPE_ID", " AND A.ORDER_TYPE_ID = @ORDER_TYPE_ID", DbDataType.Int);
					query1.Sql("BASE_SERIES_ID", "AND A.BASE_SERIES_ID = @BASE_SERIES_ID", DbDataType.Int);
					query1.Sql("ASSIGN_PRINCIPLE_TYPE", "AND A.ASSIGN_PRINCIPLE_TYPE=@ASSIGN_PRINCIPLE_TYPE", DbDataType.Int);

					// Type "2" rows also narrow the delete to their purchase type, matching how
					// type "2" principles are keyed.
					if (dicSub["ASSIGN_PRINCIPLE_TYPE"].ToString() == "2")
					{
						query1.Sql("PURCASH_TYPE_ID", "AND A.PURCASH_TYPE_ID=@PURCASH_TYPE_ID", DbDataType.Int);
					}

					query1.Update(dicSub, tran);


					// Priorities are renumbered from the template's sorted order rather than
					// copied. Example: template priorities 3, 5, 9 are inserted as 0, 1, 2, which
					// keeps the same ranking.
					for (int j = 0; j < dtl.Rows.Count; j++)
					{
						// The template's BATCH_ASSIGN_PRINCIPLE_ID column holds the factor lookup
						// code, which is stored in BATCH_ASSIGN_FACTOR here.
						dicSub["BATCH_ASSIGN_FACTOR"] = dtl.Rows[j]["BATCH_ASSIGN_PRINCIPLE_ID"].ToString();
						dicSub["BATCH_ASSIGN_PRIORITY"] = j.ToString();

						// The insert shape follows the current row's type; rows of another type
						// get the delete but no inserts.
						if (dicSub["ASSIGN_PRINCIPLE_TYPE"].ToString() == "2")
						{
							string sql = @"INSERT INTO T_VE_DB_BATCH_ASSIGN_PRINCIPLE A
                                              (A.BATCH_ASSIGN_PRINCIPLE_ID,
                                              A.ORDER_TYPE_ID,
                                              A.BASE_SERIES_ID,
                                              A.BATCH_ASSIGN_FACTOR,
                                              A.PURCASH_TYPE_ID,
                                              A.BATCH_ASSIGN_PRIORITY,
                                              A.ASSIGN_PRINCIPLE_TYPE,
                                              A.CREATOR,
                                              A.CREATED_DATE,
                                              A.MODIFIER,
                                              A.LAST_UPDATED_DATE,                                
                                              A.UPDATE_CONTROL_ID)
                                          VALUES
                                              (SYS_GUID(),
                                              @ORDER_TYPE_ID,
                                              @BASE_SERIES_ID,
                                              @BATCH_ASSIGN_FACTOR,
                                              @PURCASH_TYPE_ID,
                                              @BATCH_ASSIGN_PRIORITY,
                                              @ASSIGN_PRINCIPLE_TYPE,
                                              @CREATOR,
                                              SYSDATE,
                                              @MODIFIER,
                                              SYSDATE,                                
                                              SYS_GUID())";
							// Each insert must affect a row; a failure throws and leaves earlier
							// deletes and inserts to the caller's transaction.
							int iResult = SqlQueryParser.Update(sql, dicSub, tran, "ORDER_TYPE_ID", "BASE_SERIES_ID", "BATCH_ASSIGN_FACTOR", "PURCASH_TYPE_ID", "BATCH_ASSIGN_PRIORITY", "ASSIGN_PRINCIPLE_TYPE", "CREATOR", "MODIFIER");
							if (iResult <= 0)
							{
								throw new DataAccessException("同步批次分配原则失败！");
							}
						}
						else if (dicSub["ASSIGN_PRINCIPLE_TYPE"].ToString() == "1")
						{
							// Type "1" insert: same columns without PURCASH_TYPE_ID.
							string sql = @"INSERT INTO T_VE_DB_BATCH_ASSIGN_PRINCIPLE A
                                              (A.BATCH_ASSIGN_PRINCIPLE_ID,
                                              A.ORDER_TYPE_ID,
                                              A.BASE_SERIES_ID,
                                              A.BATCH_ASSIGN_FACTOR,                                
                                              A.BATCH_ASSIGN_PRIORITY,
                                              A.ASSIGN_PRINCIPLE_TYPE,
                                              A.CREATOR,
                                              A.CREATED_DATE,
                                              A.MODIFIER,
                                              A.LAST_UPDATED_DATE,                                
                                              A.UPDATE_CONTROL_ID)
                                          VALUES
                                              (SYS_GUID(),
                                              @ORDER_TYPE_ID,
                                              @BASE_SERIES_ID,
                                              @BATCH_ASSIGN_FACTOR,                                
                                              @BATCH_ASSIGN_PRIORITY,
                                              @ASSIGN_PRINCIPLE_TYPE,
                                              @CREATOR,
                                              SYSDATE,
                                              @MODIFIER,
                                              SYSDATE,                                
                                              SYS_GUID())";
							int iResult = SqlQueryParser.Update(sql, dicSub, tran, "ORDER_TYPE_ID", "BASE_SERIES_ID", "BATCH_ASSIGN_FACTOR","BATCH_ASSIGN_PRIORITY", "ASSIGN_PRINCIPLE_TYPE", "CREATOR", "MODIFIER");
							if (iResult <= 0)
							{
								throw new DataAccessException("同步批次分配原则失败!");
							}
						}

					}
				}
			}

		}


		/// <summary>
		/// 查询采购单类型的出货确认顺序，获取系统中所有已经启用的采购单类型信息
		/// </summary>
		/// <param name="tran"></param>
		/// <param name="dicIn"></param>
		/// <returns></returns>
		public DataTable QueryPurOrderTypeOrder(DbTransaction tran, IDictionary<string, string> dicIn)
		{
			// Returns brand-level order type settings with IS_BATCH_STATUS='1', sorted by
			// CAROUT_ORDER. Because the WHERE clause requires B.IS_ENABLE='1', rows with no
			// matching order type drop out despite the LEFT JOIN.
			SqlQueryParser query = new SqlQueryParser();
			query.Sql(@" SELECT 	  A.IS_ONLINE_STATUS,
             A.IS_BATCH_STATUS,
            A.ORDER_TYPE_BRAND_ID,	/*采购单类型品牌关系设置ID*/
	         A.ORDER_TYPE_ID,	                /*采购单类型ID*/
           B.ORDER_TYPE_NAME, 	            /*采购单类型NAME*/
	         A.CAROUT_ORDER,	                  /*自动出货确认顺序*/
           A.CAR_BRAND_CODE,                 /*品牌*/
	         A.UPDATE_CONTROL_ID	            /*并发控制字段*/
           FROM  T_VE_DB_ORDER_TYPE_BRAND A LEFT JOIN T_VE_DB_ORDER_TYPE B ON A.ORDER_TYPE_ID = B.ORDER_TYPE_ID AND A.IS_ENABLE ='1' AND B.IS_ENABLE='1'
           WHERE 1=1  AND A.IS_BATCH_STATUS='1' AND A.IS_ENABLE ='1' AND B.IS_ENABLE='1' ");
			// An optional brand filter, keyed by CAR_BRAND_CODE in dicIn.
			query.Sql("CAR_BRAND_CODE", " AND  A.CAR_BRAND_CODE=@CAR_BRAND_CODE  ", DbDataType.Int);
			query.Sql("   ORDER BY A.CAROUT_ORDER");
			// Runs inside the caller's transaction, unlike the query methods above that take no
			// transaction.
			return query.Query(dicIn, tran);
		}






		/// <summary>
		/// 检查未设置批次分配原则条件
		/// </summary>
		/// <param name="dicParam"></param>
		/// <returns></returns>
		public DataTable QueryBatchAssginPrinciplePriorityNotSet(IDictionary<string, string> dicParam)
		{

			// Returns the enabled 'VE0166' factors not yet used by enabled principle rows for the
			// combination, so a caller can offer the remaining factors.
			SqlQueryParser query = new SqlQueryParser();
			query.Sql(
			 @"SELECT BB.LOOKUP_VALUE_CODE AS BATCH_ASSIGN_PRINCIPLE_ID, BB.LOOKUP_VALUE_NAME AS BATCH_ASSIGN_FACTOR_NAME, BB.ORDER_NO
                          FROM T_CYVATRA_LOOKUP_VALUE BB
                         WHERE BB.IS_ENABLE = '1'
                           AND BB.LOOKUP_TYPE_CODE = 'VE0166'
                           AND BB.LOOKUP_VALUE_CODE NOT IN
                               (SELECT A.BATCH_ASSIGN_FACTOR
                                  FROM T_VE_DB_BATCH_ASSIGN_PRINCIPLE A
                                  JOIN T_CYVATRA_LOOKUP_VALUE B ON B.LOOKUP_VALUE_CODE =
                                                               A.BATCH_ASSIGN_FACTOR
                                                           AND B.LOOKUP_TYPE_CODE = 'VE0166'
                                  JOIN T_VE_DB_ORDER_TYPE C ON C.ORDER_TYPE_ID = A.ORDER_TYPE_ID
                                  JOIN T_MDM_VE_BASE_SERIES D ON D.BASE_SERIES_ID = A.BASE_SERIES_ID");
			// The purchase-type tables E and H are joined only for type "2", because the type "2"
			// conditions below reference H and the purchase type.
			if (dicParam.ContainsKey("ASSGIN_PRINCIPLE_TYPE") && !string.IsNullOrEmpty(dicParam["ASSGIN_PRINCIPLE_TYPE"]) && dicParam["ASSGIN_PRINCIPLE_TYPE"].Trim().ToString()=="2")
			{
				query.Sql(@"JOIN T_VE_DB_PURCASH_TYPE E ON E.PURCASH_TYPE_ID=A.PURCASH_TYPE_ID
                                JOIN T_VE_DB_PURCASH_TYPE_BRAND H ON H.PURCASH_TYPE_ID=E.PURCASH_TYPE_ID");
			}

			// This fragment follows the optional joins and opens the subquery's WHERE clause, so
			// the conditional JOIN text must come before it.
			query.Sql(@"
                                  JOIN T_VE_DB_ORDER_TYPE_BRAND F ON F.ORDER_TYPE_ID =
                                                                     A.ORDER_TYPE_ID
                                  JOIN T_MDM_VE_BASE_SERIES G ON G.BASE_SERIES_ID = A.BASE_SERIES_ID
                                 WHERE 1 = 1
                                   AND A.IS_ENABLE = 1
                        ");
		  // The subquery reads the type under the ASSGIN_PRINCIPLE_TYPE spelling and compares it
		  // with the column ASSIGN_PRINCIPLE_TYPE.
		  query.Sql("ASSGIN_PRINCIPLE_TYPE","AND A.ASSIGN_PRINCIPLE_TYPE =@ASSGIN_PRINCIPLE_TYPE", DbDataType.Int);

			if (dicParam.ContainsKey("ASSGIN_PRINCIPLE_TYPE") && !string.IsNullOrEmpty(dicParam["ASSGIN_PRINCIPLE_TYPE"]) && dicParam["ASSGIN_PRINCIPLE_TYPE"].Trim().ToString()=="2")
			{
				// Type "2" narrows the used factors to one purchase type and to a purchase-type
				// brand matching the requested brand.
				query.Sql("PURCASH_TYPE_ID","           AND A.PURCASH_TYPE_ID = @PURCASH_TYPE_ID", DbDataType.Int);
				query.Sql("CAR_BRAND_CODE", "           AND H.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.Int);
			}
			// Series and order type conditions keep the excluded factors to those of the one
			// combination being edited.
			query.Sql("BASE_SERIES_ID","           AND A.BASE_SERIES_ID = @BASE_SERIES_ID", DbDataType.Int);
			query.Sql("ORDER_TYPE_ID","           AND F.ORDER_TYPE_ID = @ORDER_TYPE_ID", DbDataType.Int);
			// The same CAR_BRAND_CODE value filters both G and F, and for type "2" also H above.
			query.Sql("CAR_BRAND_CODE","           AND G.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.Int);
			// The closing parenthesis of the NOT IN subquery is written with the ORDER BY, so it
			// is always present whichever conditions above are added.
			query.Sql("CAR_BRAND_CODE", "           AND F.CAR_BRAND_CODE = @CAR_BRAND_CODE", DbDataType.Int);
			// Results follow the lookup's ORDER_NO, not any principle priority, since none of
			// these factors has a priority yet.
			query.Sql(@") ORDER BY ORDER_NO  ASC
                        "
		  );
			// Runs without a transaction, so only committed principle rows count as already used.
			return query.Query(dicParam);
			
		}




		/// <summary>
		/// 检查未设置批次分配原则条件全部已设置
		/// </summary>
		/// <param name="dicParam"></param>
		/// <returns></returns>
		public DataTable QueryBatchAssginPrinciplePriorityAllSet(IDictionary<string, string> dicParam)
		{
			// Returns every enabled 'VE0166' factor in ORDER_NO order; dicParam is passed to
			// Query, but this method adds no condition that reads it.
			SqlQueryParser query = new SqlQueryParser();
			query.Sql(
			 @"SELECT BB.LOOKUP_VALUE_CODE as BATCH_ASSIGN_PRINCIPLE_ID , BB.LOOKUP_VALUE_NAME AS BATCH_ASSIGN_FACTOR_NAME , BB.ORDER_NO
                          FROM T_CYVATRA_LOOKUP_VALUE BB
                         WHERE BB.IS_ENABLE = '1'
                           AND BB.LOOKUP_TYPE_CODE = 'VE0166'
                           " );
			// The same ordering as the NotSet query, so both lists present factors in one
			// consistent order.
			query.Sql(@" ORDER BY ORDER_NO ASC
                        ");
			return query.Query(dicParam);
			
		}

	}

}
