/*
 * Reads and updates per-dealer, per-base-series match indices stored in
 * T_VE_DB_BASE_SERIES_EXPONENT. The query method builds Oracle SQL in a SqlQueryParser from a
 * fixed joined select plus optional filters taken from dicParam. It then either runs the whole
 * result inside the given transaction or hands the SQL to paged querying. ToSqlInList turns
 * comma-separated filter values into a quoted IN list for that query. The save method updates one
 * row only while its UPDATE_CONTROL_ID still matches the caller's value, and reports any failure
 * as a concurrent-modification error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EVRILIO.Tools;
using System.Data.Common;
namespace EVRILIO.DataAccess.Vehicle.BaseData
{
  public  class DDLRmismatchingSet
  {
      /// <summary>
      /// 查询匹配指数
      /// </summary>
      /// <param name="tran"></param>
      /// <param name="dicParam"></param>
      /// <returns></returns>
      public IDictionary<string, object> QueryDLRmismatchingSet(DbTransaction tran, IDictionary<string, object> dicParam)
      {

          // Filled and returned only in the ALLdt branch; the paged branch returns the parser's
          // own dictionary instead.
          IDictionary<string, object> dicResult = new Dictionary<string, object>(1);
          SqlQueryParser parser = new SqlQueryParser();
          // Rows are limited to dealers of ORG_TYPE 1 or 3 and to enabled exponent and series
          // rows, and exponents become percent text, so 0.85 is shown as "85%". WHERE 1 = 1 lets
          // every later condition start with AND. The inner select is left open here and is closed
          // either by the ORDER branch or by " ) AA ".
          string sql = @" SELECT *FROM (  SELECT ROW_NUMBER() OVER (ORDER BY B.CAR_BRAND_CODE, C.CAR_SERIES_CODE, C.BASE_SERIES_ID, A.NET_EXPONENT ASC) AS ROWNUMS, /*排名*/
                  B.CAR_BRAND_CN, /*品牌*/
                  B.CAR_BRAND_CODE,
                  B.AREA_NAME, /* 大区*/
                  B.BIG_AREA_NAME, /*地区*/
                  B.PROVINCE_NAME, /*省份*/
                  B.SMALL_AREA_NAME, /*小区*/
                  B.CITY_NAME, /*城市*/
                  B.DLR_SHORT_NAME, /*专营店*/
                  C.BASE_CAR_SERIES_CNCODE, /*基准车系*/
                  C.BASE_SERIES_ID, /*基准车系ID*/
                  TO_CHAR(A.MIS_DATE,'YYYY-MM') AS MIS_DATE,/*匹配指数所属月份*/
                  ((A.ALL_EXPONENT * 100) || '%') as ALL_EXPONENT,
                  ((A.NET_EXPONENT * 100) || '%') as NET_EXPONENT,
                  /*A.ALL_EXPONENT,   全国平均匹配指数*/
                  /*  A.NET_EXPONENT, 专营店匹配指数*/
                  A.DAY_NUM, /*冻结采购单确认天数*/
                  A.DLR_ID, /* 专营店ID*/
                  A.BASE_SERIES_EXPONENT_ID, /*订单余量基准车系匹配信息ID*/
                  A.UPDATE_CONTROL_ID /*并发控制ID*/
             FROM T_VE_DB_BASE_SERIES_EXPONENT A
            INNER JOIN V_CYVATRA_DLR_ORG_VE B
               ON A.DLR_ID = B.DLR_ID
and   b.ORG_TYPE  in ('1','3')
              AND A.IS_ENABLE = '1'
            INNER JOIN V_VE_BASE_BASESERIES C
               ON A.BASE_SERIES_ID = C.BASE_SERIES_ID
              AND C.IS_ENABLE = '1'
            WHERE 1 = 1   ";
          parser.Sql(sql);
          parser.Sql("CAR_BRAND_CODE", " AND   C.CAR_BRAND_CODE=@CAR_BRAND_CODE ", DbDataType.Varchar);
          parser.Sql("BASE_SERIES_ID", " AND  C.BASE_SERIES_ID=@BASE_SERIES_ID ", DbDataType.Varchar);
          #region 品牌控制
          if (dicParam.ContainsKey("CAR_BRAND_CODE_LIST") && !StringHelper.IsNullOrEmpty(dicParam["CAR_BRAND_CODE_LIST"]))
          {
              // The brand list is inlined as quoted text rather than bound, so a value of "A,B"
              // appends AND C.CAR_BRAND_CODE IN ( 'A','B' ).
              parser.Sql(" AND C.CAR_BRAND_CODE IN ( " + ToSqlInList(dicParam["CAR_BRAND_CODE_LIST"]) + " ) ");
          }
          #endregion
          #region 专销店
          if (dicParam.ContainsKey("DLR_IDS") && !StringHelper.IsNullOrEmpty(dicParam["DLR_IDS"]))
          {
              parser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_IDS"].ToString(), "B.DLR_ID", 600));

          }
          #endregion
          #region 基准车系
          if (dicParam.ContainsKey("BASE_SERIES_IDS") && !StringHelper.IsNullOrEmpty(dicParam["BASE_SERIES_IDS"]))
          {
              // Uses the same quoting as the brand list, so "S1, S2" becomes IN ( 'S1','S2' ).
              parser.Sql(" AND A.BASE_SERIES_ID IN ( " + ToSqlInList(dicParam["BASE_SERIES_IDS"]) + " ) ");
          }
          #endregion
          #region 分割线
          parser.Sql("MIS_DATE", "  AND TO_CHAR(A.MIS_DATE,'yyyy-MM')=@MIS_DATE  ", DbDataType.Varchar);
          if (dicParam.ContainsKey("ORDER") && !StringHelper.IsNullOrEmpty(dicParam["ORDER"]))
          {
              // Case and surrounding spaces are ignored, so " desc " gives DESC while any other
              // text, such as "x", gives ASC. ROWNUMS keeps its fixed ascending numbering; only
              // the direction of the outer sort changes.
              string order = dicParam["ORDER"].ToString().Trim().ToUpper() == "DESC" ? "DESC" : "ASC";
              parser.Sql(" ORDER BY B.CAR_BRAND_CODE, C.CAR_SERIES_CODE, C.BASE_SERIES_ID, A.NET_EXPONENT ASC) AA ORDER BY  AA.ROWNUMS " + order);              
          }
          else
              parser.Sql(" ) AA ");
          // With a non-empty ALLdt, every row is read inside tran and stored under DT_RESULT.
          // Otherwise the paged result is returned as produced, and tran is not passed to it.
          if (dicParam.ContainsKey("ALLdt") && !StringHelper.IsNullOrEmpty(dicParam["ALLdt"]))
          {
              dicResult["DT_RESULT"] = parser.Query(dicParam, tran);
              return dicResult;
          }
          else
              return parser.QueryPage(dicParam);
          #endregion
      }

      /// <summary>
      /// 将逗号分隔的值转换为带引号的IN列表
      /// </summary>
      /// <param name="value"></param>
      /// <returns></returns>
      private static string ToSqlInList(object value)
      {
          // Empty pieces are dropped, and each remaining piece is trimmed of spaces and outer
          // single quotes. Inner quotes are then doubled before the piece is re-wrapped: "A,
          // 'B',,O'K" yields 'A','B','O''K'. Input with no non-empty pieces yields an empty
          // string.
          string[] items = value.ToString().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
          List<string> quoted = new List<string>();
          foreach (string item in items)
          {
              string text = item.Trim().Trim('\'');
              quoted.Add("'" + text.Replace("'", "''") + "'");
          }
          return string.Join(",", quoted.ToArray());
      }

      public IDictionary<string, object> SaveDLRmismatchingSet(DbTransaction tran, IDictionary<string, string> dicParam)
      {
          IDictionary<string, object> dicResult = new Dictionary<string, object>(1);
          try
          {
              // The row is matched on both its id and the UPDATE_CONTROL_ID the caller read, so if
              // the stored control id differs nothing is updated and ret is 0. The string array
              // names the dicParam keys that the statement uses.
              int ret = SqlQueryParser.Update(@" UPDATE T_VE_DB_BASE_SERIES_EXPONENT                                
                                    SET 
                                  NET_EXPONENT=@NET_EXPONENT,
                                  DAY_NUM=@DAY_NUM,
                                  MODIFIER=@USER_ID,
                                  LAST_UPDATED_DATE=SYSDATE 
                                  WHERE 
                                    BASE_SERIES_EXPONENT_ID=@BASE_SERIES_EXPONENT_ID  AND UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID ", dicParam, tran, new string[] { "DAY_NUM", "NET_EXPONENT", "USER_ID", "BASE_SERIES_EXPONENT_ID", "UPDATE_CONTROL_ID" });
              if (ret==0)
              {
                  throw new DataAccessException("保存失败！");
              }              
          }
          catch(Exception)
          {
              // Every exception, including the zero-row exception thrown just above, is replaced
              // by this one message, so callers see the same error for any failed save.
              throw new DataAccessException("该数据可能已经被修改，请刷新后重试！");
          }
          // A successful save returns an empty dictionary.
          return dicResult;

      }
  }
}
