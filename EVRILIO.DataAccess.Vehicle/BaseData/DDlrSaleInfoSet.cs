/*
 * Reads and writes dealer master data, sale information, finance details, contact people, brand
 * links and organisation-tree relations in an Oracle database; the SQL uses SYS_GUID, SYSDATE,
 * DECODE and TO_CHAR. Each method builds its SQL text locally and runs it with a string dictionary
 * of parameters, through SqlQueryParser (placeholders written @NAME) or DBVairable (placeholders
 * mostly written :NAME). Write methods take the caller's DbTransaction, so the several statements
 * in one method commit or roll back together. UpdateDlrFinanceInfo calls ExsitDlrSaleInfo to
 * choose between updating and inserting the sale-information row. Several save paths replace
 * contacts by deleting rows of a LINK_MAN_TYPE and inserting fresh ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.Common;
using System.Data;
using EVRILIO.Tools;
using EVRILIO.DataAccess.Common;
namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    /// <summary>
    /// Has no fields, so nothing carries over between calls; every method builds its own query
    /// objects and parameter dictionaries from what it is given.
    /// </summary>
    public class DDlrSaleInfoSet
    {
        #region 专营店销售信息
       /// <summary>
       /// 判断专营店销售信息是否存在
       /// </summary>
       /// <returns></returns>
        public DataTable ExsitDlrSaleInfo(IDictionary<string, string> dicParam)
        {
            // Returns the full T_VE_DB_DLR_SALEINFO rows for the dealer or dealers in DLR_ID, and
            // UpdateDlrFinanceInfo uses the row count to decide between UPDATE and INSERT.
            SqlQueryParser sqlQureyParser = new SqlQueryParser();
            // The WHERE 1=1 lets every later fragment start with AND, whether or not any filter is
            // added.
            sqlQureyParser.Sql("select  *from T_VE_DB_DLR_SALEINFO T where  1=1 ");

            // A missing, null or empty DLR_ID adds no condition, so the query then returns every
            // row in the table.
            if (dicParam.ContainsKey("DLR_ID") && dicParam["DLR_ID"] != null && dicParam["DLR_ID"].ToString() != "")
            {
                // The value, the qualified column name and the limit 600 go to
                // StringHelper.GetQueryConditionUseOr, and whatever condition text it returns is
                // appended as is.
                sqlQureyParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_ID"], " T.DLR_ID", 600));
            }

            // The second argument is passed as null here, while most other queries in this class
            // use the one-argument Query overload.
            return sqlQureyParser.Query(dicParam, null);

        }
        /// <summary>
        /// 查询专营店销售信息
        /// </summary>
        public DataTable QueryDDlrSaleInfoSet(IDictionary<string, string> dicParam)
        {
            // Builds one row per dealer in T_MDM_ORG_DLR, with sale grade and invoice details,
            // area names, group, brand and lookup names attached. Each of these comes through a
            // LEFT JOIN, so dealers with no match in those tables still appear, with nulls in
            // those columns.
            SqlQueryParser sqlQureyParser = new SqlQueryParser();
            // DECODE turns IS_ENABLE '1' into the enabled label and 0 into the disabled label, and
            // any other value gives null. The CASE gives an empty string for DLR_RELEATION values
            // other than '1' to '3'. The V1 to V3 joins and the two scalar subqueries fetch
            // display names from enabled lookup rows of fixed type codes.
            sqlQureyParser.Sql(@" SELECT B.CAR_BRAND_CODE,
       CB.CAR_BRAND_CN,
       A.AREA_NAME,
       A.BIG_AREA_NAME,
       A.PROVINCE_NAME,
       A.SMALL_AREA_NAME,
       A.CITY_NAME,
       B.DLR_CODE,
       B.DLR_SHORT_NAME,
       B.DLR_ANSWER_CODE,
       C.SALE_GRADE,
       DECODE(B.IS_ENABLE, '1', '启用', 0, '停用' ) AS IS_ENABLE_NAME,
        B.IS_ENABLE,
        B.SALE_TEL, /* 销售热线 */ 
        B.SALE_FAX, /*传真（售前）*/
          B.SALE_EMAIL,
           B.SAP_DLR_ID,
            B.DLR_ID, 
             B.DLR_BUSS_DATE,
            C.DLR_ID as DLR_ID1,
            C.TAX_NO, /*增值税发票号*/
             C.INV_BANK, /* 开户银行*/ 
             C.INV_ACCOUNT, /*开户银行账号*/
              C.INV_NAME, /* 开票名称*/
               C.INV_ADDR /* 开票地址*/ ,  
               B.CLIMATE_STATUS,/*气候状态*/
                CASE B.DLR_RELEATION 
                      WHEN '1' THEN
                        '示例直营专营店'
                        WHEN '2' THEN
                          '关联专营店'
                          WHEN '3' THEN
                            '非关联专营店'
                            ELSE
                              '' END AS DLR_RELEATION,/*专营店关联关系  1-示例直营专营店；2-关联专营店；3-非关联专营店*/  
               B.EMISSION_STANDARD, /*排放标准*/       
               B.DLR_STATUS,
               V1.LOOKUP_VALUE_NAME AS EMISSION_STANDARD_NAME,
               V2.LOOKUP_VALUE_NAME AS CLIMATE_STATUS_NAME,
               V3.LOOKUP_VALUE_NAME AS DLR_STATUS_NAME, 
               B.COMP_NAME,/*公司名*/
               B.DLR_FULL_NAME,
                       B.ZIP,/*邮编*/
                       B.EMAIL,/*邮箱*/
                       TO_CHAR(B.INIT_DATE, 'YYYY-MM-DD') INIT_DATE,/* 专营店建店时间*/
                       TO_CHAR(DLR_DEBUT_TIME, 'YYYY-MM-DD') DLR_DEBUT_TIME,
                       B.LINK_ADDR,/*专营店地址*/
                       GG.GROUP_NAME,/*所属集团*/   
 (SELECT  a.LOOKUP_VALUE_NAME  FROM  T_CYVATRA_LOOKUP_VALUE A  WHERE a.IS_ENABLE='1'  AND a.LOOKUP_TYPE_CODE='DB0062' AND A.LOOKUP_VALUE_CODE =B.ORG_TYPE) as ORGNAME, /*专营店类型名称*/
 (SELECT  a.LOOKUP_VALUE_NAME  FROM  T_CYVATRA_LOOKUP_VALUE A  WHERE a.IS_ENABLE='1'  AND a.LOOKUP_TYPE_CODE='DB0065'  AND A.LOOKUP_VALUE_CODE =B.DLR_LEVEL) AS DLR_LEVEL_NAME/*专营店级别*/
               FROM T_MDM_ORG_DLR B
              LEFT JOIN T_VE_DB_DLR_SALEINFO C ON B.DLR_ID = C.DLR_ID  
              LEFT JOIN V_CYVATRA_DLR_ORG_VE A ON B.DLR_ID = A.DLR_ID  AND B.CAR_BRAND_CODE=A.CAR_BRAND_CODE
              LEFT JOIN t_mdm_org_group_area_d T1 ON T1.DLR_ID = B.DLR_ID  AND T1.IS_ENABLE = '1'
              LEFT JOIN t_mdm_org_group GG ON T1.REMARK = GG.GROUP_ID  /*集团*/
              LEFT JOIN T_MDM_CAR_BRAND CB ON B.CAR_BRAND_CODE=CB.CAR_BRAND_CODE
              LEFT JOIN T_CYVATRA_LOOKUP_VALUE V1  ON V1.IS_ENABLE='1'  AND V1.LOOKUP_TYPE_CODE='DB0079' AND V1.LOOKUP_VALUE_CODE =B.EMISSION_STANDARD
              LEFT JOIN T_CYVATRA_LOOKUP_VALUE V2  ON V2.IS_ENABLE='1'  AND V2.LOOKUP_TYPE_CODE='VE0180' AND V2.LOOKUP_VALUE_CODE =B.CLIMATE_STATUS
              LEFT JOIN T_CYVATRA_LOOKUP_VALUE V3  ON V3.IS_ENABLE='1'  AND V3.LOOKUP_TYPE_CODE='DB0066' AND V3.LOOKUP_VALUE_CODE =B.DLR_STATUS
               WHERE 1 = 1   ");
            // DLR_IDS may hold several ids. It is handed to the same condition helper with the
            // column B.DLR_ID and the limit 600.
            if (dicParam.ContainsKey("DLR_IDS")&&dicParam["DLR_IDS"]!=null&&dicParam["DLR_IDS"].ToString()!="")
            {
                sqlQureyParser.Sql(StringHelper.GetQueryConditionUseOr(dicParam["DLR_IDS"], "B.DLR_ID", 600));
            }
            
            // The branch runs only when SafeGet returns a non-empty string for ORG_TYPE_S. The
            // code after it then reads the same key through the dictionary indexer.
            if (ObjectExtentions.SafeGet(dicParam,"ORG_TYPE_S").Length>0 )
            {
                // Each comma-separated piece becomes one quoted SQL literal. The input " A, 'B' "
                // gives 'A' and 'B', and the appended text is AND B.ORG_TYPE IN ('A','B').
                string[] orgTypes = dicParam["ORG_TYPE_S"].Split(',');
                for (int i = 0; i < orgTypes.Length; i++)
                {
                    // Outer spaces are trimmed first and then outer single quotes, so a piece
                    // already written in quotes is not quoted twice. Any quote left inside is
                    // doubled: O'K becomes 'O''K'.
                    orgTypes[i] = "'" + orgTypes[i].Trim().Trim('\'').Replace("'", "''") + "'";
                }
                // This list is built straight into the SQL text rather than bound as a parameter,
                // which is why each piece has its quotes escaped above.
                sqlQureyParser.Sql(string.Format("  AND B.ORG_TYPE  IN ({0})", string.Join(",", orgTypes)));
              
            }
            // The two-argument Sql calls pair a dictionary key with a fragment whose placeholder
            // has the same name. Renaming one side without the other breaks the binding.
            sqlQureyParser.Sql("DLR_CODE", " AND B.DLR_CODE=@DLR_CODE");
            // Goes through Like rather than Sql, so DLR_SHORT_NAME is matched with LIKE against
            // @DLR_SHORT_NAME, not by equality.
            sqlQureyParser.Like("DLR_SHORT_NAME", " AND B.DLR_SHORT_NAME LIKE @DLR_SHORT_NAME");
            sqlQureyParser.Sql("IS_ENABLE","AND B.IS_ENABLE = @IS_ENABLE");
            sqlQureyParser.Sql("CAR_BRAND_CODE", " AND B.CAR_BRAND_CODE = @CAR_BRAND_CODE");
            // IS_AREA '1' keeps dealers where any of the three area ids in the view is null,
            // including dealers with no view row at all. IS_AREA '2' keeps dealers with at least
            // one of them set. Any other value, or no key, adds no area filter.
            if (dicParam.ContainsKey("IS_AREA") && dicParam["IS_AREA"] == "1")
            {
                sqlQureyParser.Sql("   AND ( A.AREA_ID  IS NULL OR A.SMALL_AREA_ID IS NULL OR A.BIG_AREA_ID IS NULL)");
            }
            else if (dicParam.ContainsKey("IS_AREA") && dicParam["IS_AREA"] == "2") 
            {
                sqlQureyParser.Sql("     AND ( A.AREA_ID  IS NOT NULL OR A.SMALL_AREA_ID IS NOT NULL OR A.BIG_AREA_ID IS NOT NULL)");
            }
            // The sort columns all come from the joined view A. Dealers with no view row have
            // nulls there, and Oracle places nulls last in an ascending sort by default.
            sqlQureyParser.Sql("ORDER BY A.CAR_BRAND_CN, A.AREA_NAME, A.BIG_AREA_NAME, A.SMALL_AREA_NAME, A.PROVINCE_NAME, A.CITY_NAME, A.DLR_SORT_NAME");
            return sqlQureyParser.Query(dicParam, null);
        }

        /// <summary>
        /// 1-销售经理；2-销售精英；3-销售顾问
        /// </summary>
        /// <param name="dicPara"></param>
        /// <returns></returns>
        public DataTable QueryLINK_MAN_TYPE(System.Collections.Generic.IDictionary<string, string> dicPara)
        {
            // Lists the code and name of every T_MDM_LOOKUP_VALUE row with type code '5001'.
            SqlQueryParser sqlQureyParser = new SqlQueryParser();
            sqlQureyParser.Sql(@"SELECT A.LOOKUP_VALUE_CODE,A.LOOKUP_VALUE_NAME FROM  t_mdm_lookup_value A WHERE A.LOOKUP_TYPE_CODE='5001'");
              // dicPara is passed through to Query, but this method appends no condition of its
              // own.
              DataTable dt =sqlQureyParser.Query(dicPara);
            return dt;
        }
        /// <summary>
        /// 查询专营店联系人
        /// </summary>
        public DataTable QueryDlrLinkInfo(IDictionary<string, string> dicParam)
        {
            // Returns enabled contacts of one dealer together with the lookup name of each
            // contact's LINK_MAN_TYPE. The INNER JOIN drops contacts whose type has no type-'5001'
            // lookup row.
            SqlQueryParser sqlQureyParser = new SqlQueryParser();
            // A.IS_ENABLE = '1' sits in the ON clause of an INNER JOIN, so it filters exactly as a
            // WHERE condition would. Only the six listed type codes are returned.
            sqlQureyParser.Sql( @"SELECT A.DLR_LINK_INFO_ID, /*专营店联系人ID*/
                               A.UPDATE_CONTROL_ID, /*并发控制字段*/
                               B.LOOKUP_VALUE_NAME, /*专营店联系人岗位*/
                               A.LINK_MAN_NAME, /* 联系人姓名*/
                               A.LINK_MAN_PHONE, /*联系人电话*/
                               A.LINK_MAN_MOBIL, /* 联系人手机*/
                               A.EMAIL, /* EMAIL*/
                               A.LINK_MAN_ADDR, /* 联系人地址*/
                               A.ZIP, /* 邮编*/
A.LINK_MAN_TYPE
                          FROM T_MDM_ORG_DLR_LINK_INFO A
                         INNER JOIN t_mdm_lookup_value B ON A.LINK_MAN_TYPE = B.LOOKUP_VALUE_CODE
                                                        AND B.LOOKUP_TYPE_CODE = '5001'
                                                        AND A.IS_ENABLE = '1'
                         WHERE 1 = 1   AND B.LOOKUP_VALUE_CODE  IN ('1','2','5','8','9','10')   
                        ");
            // Limits the result to the dealer given in DLR_ID through the @DLR_ID placeholder.
            sqlQureyParser.Sql("DLR_ID", "   AND A.DLR_ID = @DLR_ID");
            return sqlQureyParser.Query(dicParam);
        }
        /// <summary>
        /// 修改专营店销售信息
        /// </summary>
        /// <param name="tran">数据访问事务层</param>
        /// <param name="dicParam">存放查询参数的字典对象</param>
        public void UpdateDlrSaleInfoSet(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // DLR_ID is required up front because every statement below is keyed on it. Without
            // the check, an empty id would let the update and delete statements run against no
            // rows without complaint.
            if (!dicParam.ContainsKey("DLR_ID") || string.IsNullOrEmpty(dicParam["DLR_ID"]))
            {
                throw new DataAccessException("传入参数DLR_ID为空！");
            }
            // Counts the enabled user-to-dealer assignment rows of this dealer, to decide whether
            // the dealer needs assignments copied from nearby dealers.
            SqlQueryParser sqlQureyParser = new SqlQueryParser();
            sqlQureyParser.Sql(@" SELECT COUNT(1)
                                      FROM T_VE_DB_USERDEALER_SET A
                                     WHERE 1 = 1
                                  AND A.IS_ENABLE='1'
                        ");
            sqlQureyParser.Sql("DLR_ID", "               AND A.DLR_ID = @DLR_ID");
            DataTable dt = sqlQureyParser.Query(dicParam);
            // COUNT(1) always yields exactly one row, so Rows[0][0] exists whenever the query
            // returns a table. The copy runs only when the count is 0, which keeps existing
            // assignments from being duplicated on later saves.
            if (dt != null && int.Parse(dt.Rows[0][0].ToString()) == 0)
            {
             // Copies each distinct user and brand pair that is enabled on another dealer in the
             // same small area onto this dealer. Users whose M_DEPT_NAME in the MDM user table
             // equals the literal department value are left out. The current USER_ID is recorded
             // as creator and modifier.
             string str=   @"INSERT INTO T_VE_DB_USERDEALER_SET /**/
  (USERDEALER_SET_ID, USER_ID, DLR_ID, CAR_BRAND_CODE, CREATOR, MODIFIER)
  SELECT SYS_GUID(),
         AA.USER_ID,
         @DLR_ID,
         AA.CAR_BRAND_CODE,
         @USER_ID,
         @USER_ID
    FROM (
          
          SELECT DISTINCT A.USER_ID, A.CAR_BRAND_CODE
            FROM T_VE_DB_USERDEALER_SET A
           INNER JOIN V_CYVATRA_DLR_ORG_VE B ON A.DLR_ID = B.DLR_ID
                                            AND A.CAR_BRAND_CODE =
                                                B.CAR_BRAND_CODE
           WHERE A.IS_ENABLE = '1'
             AND B.SMALL_AREA_ID IN
                 (SELECT C.SMALL_AREA_ID
                    FROM CYVATRA.V_CYVATRA_DLR_ORG_VE C
                   WHERE C.DLR_ID =@DLR_ID)
             AND A.DLR_ID <>@DLR_ID
            AND NOT EXISTS ( SELECT 1
     FROM MDM.T_MD_E3SV_USER_MDM D WHERE D.M_LOGIN_ID=A.USER_ID AND D.M_DEPT_NAME='经销商集团')) AA";
                // The names after the transaction match the @ placeholders in the statement; the
                // same pattern holds for every SqlQueryParser.Update call below.
                SqlQueryParser.Update(str, dicParam, tran, "DLR_ID", "USER_ID");
            }      

            // Overwrites the dealer's contact, status, emission, climate, level, zip and address
            // columns. A key left out of the dictionary still appears in the SET list, so the
            // caller must supply every field and not only the changed ones.
            string sqlStr = @"UPDATE T_MDM_ORG_DLR A
                 SET A.IS_ENABLE       = @IS_ENABLE,
                     A.SALE_TEL        = @SALE_TEL,
                     A.SALE_FAX        = @SALE_FAX,
                     A.DLR_ANSWER_CODE = @DLR_ANSWER_CODE,
                     A.SALE_EMAIL      = @SALE_EMAIL,
                     A.EMISSION_STANDARD=@EMISSION_STANDARD,
                     A.CLIMATE_STATUS=@CLIMATE_STATUS,
                     A.DLR_LEVEL=@DLR_LEVEL,
                     A.ZIP=@ZIP,
                     A.LINK_ADDR=@LINK_ADDR
               WHERE 1 = 1
                 AND A.DLR_ID = @DLR_ID";
            int result = SqlQueryParser.Update(sqlStr, dicParam, tran, "IS_ENABLE", "SALE_TEL", "SALE_FAX", "DLR_ANSWER_CODE", "SALE_EMAIL", "DLR_ID", "EMISSION_STANDARD", "CLIMATE_STATUS", "DLR_LEVEL","ZIP","LINK_ADDR");

            // Sets SALE_GRADE only on an existing sale-information row. No row is created here if
            // the dealer has none.
            string sqlCar = @"   UPDATE T_VE_DB_DLR_SALEINFO B
                    SET B.SALE_GRADE = @SALE_GRADE
                  WHERE 1 = 1
                    AND B.DLR_ID = @DLR_ID";
            SqlQueryParser.Update(sqlCar, dicParam, tran, "SALE_GRADE", "DLR_ID");

            // Removes every type '8' contact of the dealer before one new type '8' contact is
            // inserted, so the dealer ends up with exactly one. This delete is not limited by
            // BUSINESS_MODLE, and the insert below sets none.
            string delSql = @"     DELETE FROM T_MDM_ORG_DLR_LINK_INFO C WHERE 1=1 AND  C.DLR_ID=@DLR_ID AND C.LINK_MAN_TYPE ='8' ";
            int resultDel = SqlQueryParser.Update(delSql, dicParam, tran, "DLR_ID");
            // Builds the type '8' contact from the keys ending in 3, and gives it a new id and a
            // new update-control GUID.
            string dlrLinkSql = @" INSERT INTO T_MDM_ORG_DLR_LINK_INFO
                                  (DLR_LINK_INFO_ID,
                                   DLR_ID,
                                   LINK_MAN_TYPE,
                                   LINK_MAN_NAME,
                                   LINK_MAN_PHONE,
                                   LINK_MAN_MOBIL,
                                   EMAIL,
                                   LINK_MAN_ADDR,
                                   ZIP,
                                   IS_ENABLE,
                                   CREATOR,
                                   CREATED_DATE,
                                   MODIFIER,
                                   LAST_UPDATED_DATE,
                                   UPDATE_CONTROL_ID)
                                VALUES
                                  (SYS_GUID(),
                                   @DLR_ID,
                                   '8',
                                   @LINK_MAN_NAME3,
                                   @LINK_MAN_PHONE3,
                                   @LINK_MAN_MOBIL3,
                                   @EMAIL3,
                                   @LINK_MAN_ADDR3,
                                   @LINK_MAN_ZIP3,
                                   '1',
                                   @USER_ID,
                                   SYSDATE,
                                   @USER_ID,
                                   SYSDATE,
                                   SYS_GUID()
)";
            SqlQueryParser.Update(dlrLinkSql, dicParam, tran, "DLR_ID", "LINK_MAN_NAME3", "LINK_MAN_PHONE3", "LINK_MAN_MOBIL3", "EMAIL3", "LINK_MAN_ADDR3", "LINK_MAN_ZIP3", "USER_ID");
        }

        /// <summary>
        /// 新增专营店销售信息
        /// </summary>
        /// <param name="tran">数据访问事务层</param>
        /// <param name="dicParam">存放查询参数的字典对象</param>
        public void InsertDlrSaleInfoSet(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // The sale-information row is created first, holding only the id and audit users. All
            // other values are written by the updates that follow.
            string sqlStr = @" insert  into  T_VE_DB_DLR_SALEINFO  (DLR_ID,CREATOR,MODIFIER) values(@DLR_ID,@CREATOR,@MODIFIER)";
            int result = SqlQueryParser.Update(sqlStr, dicParam, tran, "DLR_ID", "CREATOR", "MODIFIER");
            // Runs only when the insert affected at least one row; otherwise the else branch
            // throws, and the transaction is left for the caller to roll back.
            if (result > 0)
            {
                SqlQueryParser sqlQureyParser = new SqlQueryParser();
                sqlQureyParser.Sql(@" SELECT COUNT(1)
                                      FROM T_VE_DB_USERDEALER_SET A
                                     WHERE 1 = 1
                                  AND A.IS_ENABLE='1'
                        ");
                sqlQureyParser.Sql("DLR_ID", "               AND A.DLR_ID = @DLR_ID");
                DataTable dt = sqlQureyParser.Query(dicParam);
                // The same zero-count test as in UpdateDlrSaleInfoSet, so a dealer that already
                // has enabled assignments receives no copied pairs.
                if (dt != null && int.Parse(dt.Rows[0][0].ToString()) == 0)
                {
                    // The same statement as in UpdateDlrSaleInfoSet: it copies user and brand
                    // pairs from other dealers in the dealer's small area, except users of the
                    // excluded department.
                    string str = @"INSERT INTO T_VE_DB_USERDEALER_SET /**/
  (USERDEALER_SET_ID, USER_ID, DLR_ID, CAR_BRAND_CODE, CREATOR, MODIFIER)
  SELECT SYS_GUID(),
         AA.USER_ID,
         @DLR_ID,
         AA.CAR_BRAND_CODE,
         @USER_ID,
         @USER_ID
    FROM (
          
          SELECT DISTINCT A.USER_ID, A.CAR_BRAND_CODE
            FROM T_VE_DB_USERDEALER_SET A
           INNER JOIN V_CYVATRA_DLR_ORG_VE B ON A.DLR_ID = B.DLR_ID
                                            AND A.CAR_BRAND_CODE =
                                                B.CAR_BRAND_CODE
           WHERE A.IS_ENABLE = '1'
             AND B.SMALL_AREA_ID IN
                 (SELECT C.SMALL_AREA_ID
                    FROM CYVATRA.V_CYVATRA_DLR_ORG_VE C
                   WHERE C.DLR_ID =@DLR_ID)
             AND A.DLR_ID <>@DLR_ID
            AND NOT EXISTS ( SELECT 1
     FROM MDM.T_MD_E3SV_USER_MDM D WHERE D.M_LOGIN_ID=A.USER_ID AND D.M_DEPT_NAME='经销商集团')) AA";
                    SqlQueryParser.Update(str, dicParam, tran, "DLR_ID", "USER_ID");
                }  

                // Unlike the update path, this SET list leaves DLR_LEVEL, ZIP and LINK_ADDR
                // unchanged.
                string sqlStr2 = @"UPDATE T_MDM_ORG_DLR A
                 SET A.IS_ENABLE       = @IS_ENABLE,
                     A.SALE_TEL        = @SALE_TEL,
                     A.SALE_FAX        = @SALE_FAX,
                     A.DLR_ANSWER_CODE = @DLR_ANSWER_CODE,
                     A.SALE_EMAIL      = @SALE_EMAIL,
                     A.EMISSION_STANDARD=@EMISSION_STANDARD,
                     A.CLIMATE_STATUS=@CLIMATE_STATUS
               WHERE 1 = 1
                 AND A.DLR_ID = @DLR_ID";
                int result2 = SqlQueryParser.Update(sqlStr2, dicParam, tran, "IS_ENABLE", "SALE_TEL", "SALE_FAX", "DLR_ANSWER_CODE", "SALE_EMAIL", "DLR_ID", "EMISSION_STANDARD", "CLIMATE_STATUS");


                // Fills SALE_GRADE on the row inserted at the start of this method.
                string sqlCar = @"   UPDATE T_VE_DB_DLR_SALEINFO B
                    SET B.SALE_GRADE = @SALE_GRADE
                  WHERE 1 = 1
                    AND B.DLR_ID = @DLR_ID";
                SqlQueryParser.Update(sqlCar, dicParam, tran, "SALE_GRADE", "DLR_ID");

                // Clears the dealer's 'VE' contacts of types '2', '8' and '9' so that the three
                // inserts below leave exactly one of each.
                string delSql = @"     DELETE FROM T_MDM_ORG_DLR_LINK_INFO C WHERE 1=1 AND C.DLR_ID=@DLR_ID AND C.BUSINESS_MODLE='VE' AND C.LINK_MAN_TYPE IN ('2','8','9')";
                SqlQueryParser.Update(delSql, dicParam, tran, "DLR_ID");

                // Key suffix 1 feeds the type '2' contact. The three inserts map the suffixes 1, 2
                // and 3 to types '2', '9' and '8' in that order.
                string dlrLinkSql = @" INSERT INTO T_MDM_ORG_DLR_LINK_INFO
                                  (DLR_LINK_INFO_ID,
                                   DLR_ID,
                                   LINK_MAN_TYPE,
                                   LINK_MAN_NAME,
                                   LINK_MAN_PHONE,
                                   LINK_MAN_MOBIL,
                                   EMAIL,
                                   IS_ENABLE,
                                   CREATOR,
                                   CREATED_DATE,
                                   MODIFIER,
                                   LAST_UPDATED_DATE,
                                   UPDATE_CONTROL_ID,
                                   BUSINESS_MODLE)
                                VALUES
                                  (SYS_GUID(),
                                   @DLR_ID,
                                   '2',
                                   @LINK_MAN_NAME1,
                                   @LINK_MAN_PHONE1,
                                   @LINK_MAN_MOBIL1,
                                   @EMAIL1,
                                   '1',
                                   @USER_ID,
                                   SYSDATE,
                                   @USER_ID,
                                   SYSDATE,
                                   SYS_GUID(),
                                    'VE')";
                SqlQueryParser.Update(dlrLinkSql, dicParam, tran, "DLR_ID", "LINK_MAN_NAME1", "LINK_MAN_PHONE1", "LINK_MAN_MOBIL1", "EMAIL1", "USER_ID");

                // Builds the type '9' contact from the keys ending in 2. Like type '2', it stores
                // no address or zip.
                string dlrLinkSql2 = @" INSERT INTO T_MDM_ORG_DLR_LINK_INFO
                                  (DLR_LINK_INFO_ID,
                                   DLR_ID,
                                   LINK_MAN_TYPE,
                                   LINK_MAN_NAME,
                                   LINK_MAN_PHONE,
                                   LINK_MAN_MOBIL,
                                   EMAIL,
                                   IS_ENABLE,
                                   CREATOR,
                                   CREATED_DATE,
                                   MODIFIER,
                                   LAST_UPDATED_DATE,
                                   UPDATE_CONTROL_ID,
                                   BUSINESS_MODLE)
                                VALUES
                                  (SYS_GUID(),
                                   @DLR_ID,
                                   '9',
                                   @LINK_MAN_NAME2,
                                   @LINK_MAN_PHONE2,
                                   @LINK_MAN_MOBIL2,
                                   @EMAIL2,
                                   '1',
                                   @USER_ID,
                                   SYSDATE,
                                   @USER_ID,
                                   SYSDATE,
                                   SYS_GUID(),
                                    'VE')";
                SqlQueryParser.Update(dlrLinkSql2, dicParam, tran, "DLR_ID", "LINK_MAN_NAME2", "LINK_MAN_PHONE2", "LINK_MAN_MOBIL2", "EMAIL2", "USER_ID");

                // Builds the type '8' contact from the keys ending in 3. This is the only one of
                // the three that also stores an address and a zip, read from LINK_MAN_ADDR3 and
                // LINK_MAN_ZIP3.
                string dlrLinkSql3 = @" INSERT INTO T_MDM_ORG_DLR_LINK_INFO
                                  (DLR_LINK_INFO_ID,
                                   DLR_ID,
                                   LINK_MAN_TYPE,
                                   LINK_MAN_NAME,
                                   LINK_MAN_PHONE,
                                   LINK_MAN_MOBIL,
                                   EMAIL,
                                   LINK_MAN_ADDR,
                                   ZIP,
                                   IS_ENABLE,
                                   CREATOR,
                                   CREATED_DATE,
                                   MODIFIER,
                                   LAST_UPDATED_DATE,
                                   UPDATE_CONTROL_ID,
                                   BUSINESS_MODLE)
                                VALUES
                                  (SYS_GUID(),
                                   @DLR_ID,
                                   '8',
                                   @LINK_MAN_NAME3,
                                   @LINK_MAN_PHONE3,
                                   @LINK_MAN_MOBIL3,
                                   @EMAIL3,
                                   @LINK_MAN_ADDR3,
                                   @LINK_MAN_ZIP3,
                                   '1',
                                   @USER_ID,
                                   SYSDATE,
                                   @USER_ID,
                                   SYSDATE,
                                   SYS_GUID(),
                                   'VE')";
                SqlQueryParser.Update(dlrLinkSql3, dicParam, tran, "DLR_ID", "LINK_MAN_NAME3", "LINK_MAN_PHONE3", "LINK_MAN_MOBIL3", "EMAIL3", "LINK_MAN_ADDR3", "LINK_MAN_ZIP3", "USER_ID");
            }
            else
            {
                // Reached when the first insert reports no affected row. No later statement has
                // run at that point.
                throw new DataAccessException("新增失败！");
            }
        }


        /// <summary>
        /// 检查整车专营店是否存在
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public bool CheckDlrAnswerCodeExists(IDictionary<string, string> dicParam)
        {
            // Returns false when another dealer already holds DLR_ANSWER_CODE, and true otherwise;
            // true therefore means the code is free to use.
            SqlQueryParser sqlQureyParser = new SqlQueryParser();
            sqlQureyParser.Sql(@" SELECT COUNT(1)
                                      FROM T_MDM_ORG_DLR A
                                     WHERE 1 = 1
                        ");
            // Excludes the dealer being edited, so its own current code does not count as a clash.
            sqlQureyParser.Sql("DLR_ID", "               AND A.DLR_ID <> @DLR_ID");
            sqlQureyParser.Sql("DLR_ANSWER_CODE", "               AND A.DLR_ANSWER_CODE = @DLR_ANSWER_CODE");
            DataTable dt = sqlQureyParser.Query(dicParam);
            // The method also returns true when the query gives no table. With code 'X1' held only
            // by the dealer being edited, the count is 0 and the result is true.
            if (dt != null && int.Parse(dt.Rows[0][0].ToString()) > 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }


        /// <summary>
        /// 检查整车专营店SAP编码是否存在
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public bool CheckDlrSapCodeExists(IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlQureyParser = new SqlQueryParser();
            // Works like CheckDlrAnswerCodeExists but for SAP_DLR_ID within one CAR_BRAND_CODE. It
            // returns false when another dealer of that brand already has the id, and true
            // otherwise.
            sqlQureyParser.Sql(@" SELECT COUNT(1)
                                      FROM T_MDM_ORG_DLR A
                                     WHERE 1 = 1
                        ");
            sqlQureyParser.Sql("DLR_ID", "               AND A.DLR_ID <> @DLR_ID");
            // The brand filter lets dealers of different brands share a SAP id without it counting
            // as a clash.
            sqlQureyParser.Sql("CAR_BRAND_CODE", "AND A.CAR_BRAND_CODE=@CAR_BRAND_CODE");
            sqlQureyParser.Sql("SAP_DLR_ID", "               AND A.SAP_DLR_ID = @SAP_DLR_ID");
            DataTable dt = sqlQureyParser.Query(dicParam);
            if (dt != null && int.Parse(dt.Rows[0][0].ToString()) > 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
   /// <summary>
   /// 字母数字
   /// </summary>
   /// <param name="str"></param>
   /// <returns></returns>
        public bool IsNumberAlph(string str)
        {
            // Accepts only the ASCII ranges 0-9, A-Z and a-z. Full-width or other non-ASCII
            // letters and digits fail the check.
            bool result = true;
            // A null str throws here. An empty string skips the loop and returns true.
            char[] c = str.ToCharArray();
            // Stops at the first character outside the three ranges: "AB12" returns true, while
            // "A-1" returns false at '-'.
            for (int i = 0; i < c.Length; i++)
            {
                //[^a-zA-Z0-9]  
                if (!((c[i] >= '0' && c[i] <= '9') || (c[i] >= 'A' && c[i] <= 'Z') || (c[i] >= 'a' && c[i] <= 'z')))
                {
                    result =false;
                    break;
                }
            }

            return result; 
        }
        #endregion

        #region 专营店财务信息
        /// <summary>
        /// 修改专营店销售财务信息
        /// </summary>
        /// <param name="tran">数据访问事务层</param>
        /// <param name="dicParam">存放传输参数的字典对象</param>
        public void UpdateDlrFinanceInfo(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Writes the SAP id onto the dealer first. This also proves that the dealer exists
            // before any finance row is touched.
            string sqlStr = @"UPDATE T_MDM_ORG_DLR A
                 SET 
                     A.SAP_DLR_ID      = @SAP_DLR_ID
               WHERE 1 = 1
                 AND A.DLR_ID = @DLR_ID";

            int result = SqlQueryParser.Update(sqlStr, dicParam, tran, "SAP_DLR_ID", "DLR_ID");

            // Zero affected rows means no dealer has this DLR_ID, so the method stops before
            // writing finance or contact data.
            if (!(result > 0))
            {
                throw new DataAccessException("保存专营店财务信息失败！");
            }

            // An existing sale-information row is updated; otherwise the else branch inserts one
            // with the same invoice fields.
            DataTable dt = ExsitDlrSaleInfo(dicParam);
            if (dt != null && dt.Rows.Count > 0)
            {
                // Besides the five invoice fields, this update stamps the modifier, the
                // last-update time and a new UPDATE_CONTROL_ID, and it throws if no row changed.
                string sqlUpdate = @"UPDATE T_VE_DB_DLR_SALEINFO A
                 SET A.TAX_NO      = @TAX_NO, /*增值税*/
                     A.INV_ACCOUNT = @INV_ACCOUNT,  /*开户银行账号*/
                     A.INV_BANK    = @INV_BANK, /* 开户银行*/
                     A.INV_NAME    = @INV_NAME,  /*开票名称*/
                     A.INV_ADDR    = @INV_ADDR,  /*开票地址*/
                     A.MODIFIER=@USER_ID,
                     A.LAST_UPDATED_DATE=SYSDATE,
                     A.UPDATE_CONTROL_ID=SYS_GUID()
               WHERE 1 = 1
                 AND A.DLR_ID = @DLR_ID   /*专营店ID*/";
           int result2 = SqlQueryParser.Update(sqlUpdate,dicParam,tran, "TAX_NO", "INV_ACCOUNT", "INV_BANK", "INV_NAME", "INV_ADDR", "USER_ID", "DLR_ID");
                if (!(result2 > 0))
                {
                    throw new DataAccessException("保存专营店财务信息失败！");
                }
            }
            else
            {
                // The insert path sets the same invoice fields and uses USER_ID as both creator
                // and modifier. Its affected-row count is not checked.
                string sqlUpdate = @" insert  into  T_VE_DB_DLR_SALEINFO  (DLR_ID,CREATOR,MODIFIER,TAX_NO,INV_ACCOUNT,INV_BANK,INV_NAME,INV_ADDR) values(@DLR_ID,@USER_ID,@USER_ID,@TAX_NO,@INV_ACCOUNT,@INV_BANK,@INV_NAME,@INV_ADDR)";
                SqlQueryParser.Update(sqlUpdate, dicParam, tran, "DLR_ID", "USER_ID", "TAX_NO", "INV_ACCOUNT", "INV_BANK", "INV_NAME", "INV_ADDR");
            }//新增

            // Replaces the dealer's type '5' contacts: all of them are deleted and exactly one is
            // inserted from the keys ending in 1. The zip comes from the plain ZIP key, not from a
            // suffixed one.
            string sqlDel = @"     DELETE FROM T_MDM_ORG_DLR_LINK_INFO C WHERE 1=1  AND C.DLR_ID=@DLR_ID AND C.LINK_MAN_TYPE IN ('5')";
            SqlQueryParser.Update(sqlDel, dicParam, tran, "DLR_ID");


            string sqlStr1 = @" INSERT INTO T_MDM_ORG_DLR_LINK_INFO
                                  (DLR_LINK_INFO_ID,
                                   DLR_ID,
                                   LINK_MAN_TYPE,
                                   LINK_MAN_NAME,
                                   LINK_MAN_PHONE,
                                   LINK_MAN_MOBIL,
                                   EMAIL,
                                   LINK_MAN_ADDR,
                                   ZIP,
                                   IS_ENABLE,
                                   CREATOR,
                                   CREATED_DATE,
                                   MODIFIER,
                                   LAST_UPDATED_DATE,
                                   UPDATE_CONTROL_ID)
                                VALUES
                                  (SYS_GUID(),
                                   @DLR_ID,
                                   '5',
                                   @LINK_MAN_NAME1,
                                   @LINK_MAN_PHONE1,
                                   @LINK_MAN_MOBIL1,
                                   @EMAIL1,
                                   @LINK_MAN_ADDR1,
                                   @ZIP,
                                   '1',
                                   @USER_ID,
                                   SYSDATE,
                                   @USER_ID,
                                   SYSDATE,
                                   SYS_GUID()
)";
            // The contact insert must affect a row, or the method throws after the earlier
            // statements have already run inside the same transaction.
            int result1 = SqlQueryParser.Update(sqlStr1, dicParam, tran, "DLR_ID", "LINK_MAN_NAME1", "LINK_MAN_PHONE1", "LINK_MAN_MOBIL1", "EMAIL1", "LINK_MAN_ADDR1","ZIP", "USER_ID");
            if (!(result1 > 0))
            {
                throw new DataAccessException("保存财务联系人员信息失败！");
            }
        }

        /// <summary>
        ///保存经销商关联关系
        /// </summary>
        /// <param name="orgName"></param>
        /// <param name="orgCode"></param>
        /// <param name="treeType"></param>
        /// <param name="companyID"></param>
        /// <param name="parentTreeID"></param>
        /// <param name="dlrID"></param>
        /// <param name="tran"></param>
        public void SaveDlrRelationInfo(string orgName, string orgCode, string treeType, string companyID, string parentTreeID, string dlrID, DbTransaction tran)
        {
            // Places a dealer in the organisation tree: it sets the dealer's parent in
            // t_mdm_org_relation_real and rebuilds the dealer's ancestor rows in
            // T_MDM_ORG_RELATION. If the parent P has the ancestor rows (P, G) and (P, R), the
            // dealer D ends up with (D, G), (D, R) and (D, P).
            StringBuilder sbSql = new StringBuilder();
            string dlrOrgTreeID;
            int result;
            // Looks for an existing tree node of this dealer with the same tree type and company.
            // The key COMAPNAYID must keep exactly the spelling of the :COMAPNAYID placeholder.
            sbSql.Append(@"select t.org_tree_id from t_mdm_org_relation_real t where t.tree_type=:TREE_TYPE and t.COMPANYID=:COMAPNAYID 
                           and T.LINK_ID = :DLR_ID");
            IDictionary<string, string> pDicParams = new Dictionary<string, string>();
            pDicParams["TREE_TYPE"] = treeType;
            pDicParams["COMAPNAYID"] = companyID;
            pDicParams["DLR_ID"] = dlrID;
            DataTable tmpTable = DBVairable.QueryDataByVairable(sbSql.ToString(), pDicParams, null, null);
            // An existing node keeps its id and is moved under the new parent. Without one, the
            // else branch creates a node with a new GUID.
            if (tmpTable.Rows.Count > 0)
            {
                dlrOrgTreeID = tmpTable.Rows[0][0].ToString();
                sbSql.Clear();
                sbSql.Append(@"update t_mdm_org_relation_real t set t.PARENT_ORG_TREE_ID=:PARENT_TREE_ID
                               where t.org_tree_id=:ORG_TREE_ID");
                pDicParams.Clear();
                pDicParams["ORG_TREE_ID"] = dlrOrgTreeID;
                pDicParams["PARENT_TREE_ID"] = parentTreeID;

                result = DBVairable.UpdateDataByVairableWithTrans(sbSql.ToString(), pDicParams, null, tran);
                sbSql.Clear();
                pDicParams.Clear();
                pDicParams["ORG_TREE_ID"] = dlrOrgTreeID;
                // Deletes all ancestor rows of the node before they are rebuilt, so a node that
                // changes parent keeps none of its old ancestors.
                sbSql.Append(@"delete from t_mdm_org_relation t where t.org_tree_id=:ORG_TREE_ID ");
                result = DBVairable.UpdateDataByVairableWithTrans(sbSql.ToString(), pDicParams, null, tran);
                sbSql.Clear();
                // Copies each ancestor of the new parent as an ancestor of this node, taking over
                // the parent's PARENT_ORG_TYPE. When the parent has no relation rows, the join
                // yields nothing and only the direct-parent row below is added.
                sbSql.Append(@"INSERT INTO T_MDM_ORG_RELATION
                           (ORG_TREE_ID,PARENT_ORG_TREE_ID,TREE_TYPE,ORG_BELONG_TYPE,PARENT_ORG_TYPE,CREATOR,MODIFIER,RELATION_PK_ID,COMPANYID)
                           SELECT t1.org_tree_id,t2.parent_org_tree_id,t1.tree_type as tree_type,1 as ORG_BELONG_TYPE,t2.parent_org_type,1 as CREATOR,
                           1 as MODIFIER,sys_guid() as RELATION_PK_ID,t1.companyid
                           from t_mdm_org_relation_real T1 left join  T_MDM_ORG_RELATION t2 on t1.parent_org_tree_id=t2.org_tree_id
                           where t2.org_tree_id is not null and t1.org_tree_id=:ORG_TREE_ID");

                result = DBVairable.UpdateDataByVairableWithTrans(sbSql.ToString(), pDicParams, null, tran);
                sbSql.Clear();
                // Adds the direct-parent row with PARENT_ORG_TYPE 5, using the parent id just
                // written to the real table.
                sbSql.Append(@" INSERT INTO T_MDM_ORG_RELATION
                           (ORG_TREE_ID,PARENT_ORG_TREE_ID,TREE_TYPE,ORG_BELONG_TYPE,PARENT_ORG_TYPE,CREATOR,MODIFIER,RELATION_PK_ID,COMPANYID)
                            SELECT t1.org_tree_id,t1.parent_org_tree_id, t1.tree_type AS TREE_TYPE, 1 AS ORG_BELONG_TYPE,
                               5 AS PARENT_ORG_TYPE, '1' AS CREATOR,'1' AS MODIFIER,sys_guid() AS RELATION_PK_ID,t1.COMPANYID
                          FROM t_mdm_org_relation_real t1 WHERE  t1.org_tree_id=:ORG_TREE_ID");
                result = DBVairable.UpdateDataByVairableWithTrans(sbSql.ToString(), pDicParams, null, tran);
            }
            else
            {
                dlrOrgTreeID = StringHelper.GetGUID();
                sbSql.Clear();
                // Creates the node with the given name, code, tree type, company and parent, and
                // links it to the dealer through LINK_ID. The parameter dictionary is refilled
                // because these placeholder names differ from the ones in the lookup.
                sbSql.Append(@"INSERT INTO t_Mdm_Org_Relation_Real
                              (Org_Real_Id,Org_Tree_Id,Parent_Org_Tree_Id,Org_Name,Org_Code,Tree_Type,Org_Belong_Type,Creator,Modifier,LINK_ID,COMPANYID)
                               values (sys_guid(),:ORG_TREE_ID,:PARENT_ORG_TREE_ID,:ORG_NAME,:ORG_CODE,:TREE_TYPE,1,'1','1',:DLR_ID,:COMPANYID)");
                pDicParams.Clear();
                pDicParams["TREE_TYPE"] = treeType;
                pDicParams["COMPANYID"] = companyID;
                pDicParams["ORG_TREE_ID"] = dlrOrgTreeID;
                pDicParams["PARENT_ORG_TREE_ID"] = parentTreeID;
                pDicParams["DLR_ID"] = dlrID;
                pDicParams["ORG_CODE"] = orgCode;
                pDicParams["ORG_NAME"] = orgName;
                result = DBVairable.UpdateDataByVairableWithTrans(sbSql.ToString(), pDicParams, null, tran);

                sbSql.Clear();
                pDicParams.Clear();
                pDicParams["ORG_TREE_ID"] = dlrOrgTreeID;

                // Runs the same two inserts as the update branch to give the new node its
                // inherited ancestors and its direct-parent row.
                sbSql.Append(@"INSERT INTO T_MDM_ORG_RELATION
                           (ORG_TREE_ID,PARENT_ORG_TREE_ID,TREE_TYPE,ORG_BELONG_TYPE,PARENT_ORG_TYPE,CREATOR,MODIFIER,RELATION_PK_ID,COMPANYID)
                           SELECT t1.org_tree_id,t2.parent_org_tree_id,t1.tree_type as tree_type,1 as ORG_BELONG_TYPE,t2.parent_org_type,1 as CREATOR,
                           1 as MODIFIER,sys_guid() as RELATION_PK_ID,t1.companyid
                           from t_mdm_org_relation_real T1 left join  T_MDM_ORG_RELATION t2 on t1.parent_org_tree_id=t2.org_tree_id
                           where t2.org_tree_id is not null and t1.org_tree_id=:ORG_TREE_ID");

                result = DBVairable.UpdateDataByVairableWithTrans(sbSql.ToString(), pDicParams, null, tran);
                sbSql.Clear();
                sbSql.Append(@" INSERT INTO T_MDM_ORG_RELATION
                           (ORG_TREE_ID,PARENT_ORG_TREE_ID,TREE_TYPE,ORG_BELONG_TYPE,PARENT_ORG_TYPE,CREATOR,MODIFIER,RELATION_PK_ID,COMPANYID)
                            SELECT t1.org_tree_id,t1.parent_org_tree_id, t1.tree_type AS TREE_TYPE, 1 AS ORG_BELONG_TYPE,
                               5 AS PARENT_ORG_TYPE, '1' AS CREATOR,'1' AS MODIFIER,sys_guid() AS RELATION_PK_ID,t1.COMPANYID
                          FROM t_mdm_org_relation_real t1 WHERE  t1.org_tree_id=:ORG_TREE_ID");
                result = DBVairable.UpdateDataByVairableWithTrans(sbSql.ToString(), pDicParams, null, tran);
            }
        }
        /// <summary>
        /// 保存品牌关联
        /// </summary>
        /// <param name="dic">存放查询参数的字典对象</param>
        /// <param name="tran">数据访问事务层</param>
        public void SaveDlrBRAND_R(IDictionary<string, string> dic, DbTransaction tran)
        {
            // Does nothing unless BRAND_R_VE is present. When it is, ORG_ID, USER_ID and the
            // StaticConstant.UNIQUE_FLAG entry are read as well and must be present.
            if (dic.ContainsKey("BRAND_R_VE"))
            {
                StringBuilder sbSql = new StringBuilder();
                // Disables the organisation's current RELATION_TYPE '0' brand rows instead of
                // deleting them, so old rows stay with IS_ENABLE '0' beside the new ones.
                sbSql.Append(@"UPDATE T_MDM_ORG_BRAND_R R SET R.IS_ENABLE='0' WHERE R.ORG_ID=@ORG_ID and R.RELATION_TYPE='0'");
                IDictionary<string, string> disableParams = new Dictionary<string, string>();
                disableParams["ORG_ID"] = dic["ORG_ID"].ToString();
                int resultRed = DBVairable.UpdateDataByVairableWithTrans(sbSql.ToString(), disableParams, dic[StaticConstant.UNIQUE_FLAG].ToString(), tran);


                // The loop stops one short of the array length, so the last comma-separated piece
                // is never inserted. "A,B," inserts A and B and skips the empty piece, while "A,B"
                // inserts only A.
                string[] arrayOne = dic["BRAND_R_VE"].Split(',');
                for (int i = 0; i < arrayOne.Length - 1; i++)
                {
                    IDictionary<string, string> dics = new Dictionary<string, string>();
                    dics["ORG_ID"] = dic["ORG_ID"].ToString();
                    dics["RELATION_TYPE"] = "0";
                    dics["CAR_BRAND_CODE"] = arrayOne[i];
                    dics["USER_ID"] = dic["USER_ID"].ToString();
                    sbSql = new StringBuilder();
                    sbSql.Append(@"INSERT INTO T_MDM_ORG_BRAND_R
                    (RELATION_ID,ORG_ID,RELATION_TYPE,CAR_BRAND_CODE,CREATOR,MODIFIER)
                      VALUES
                    (SYS_GUID(),@ORG_ID,@RELATION_TYPE,@CAR_BRAND_CODE,@USER_ID,@USER_ID)");
                    // Each brand gets its own parameter dictionary and its own statement, carrying
                    // the same unique-flag value as the disable step.
                    int resultSave = DBVairable.UpdateDataByVairableWithTrans(sbSql.ToString(), dics, dic[StaticConstant.UNIQUE_FLAG].ToString(), tran);
                    // An insert that affects no row raises ConcurrencyException, so the caller's
                    // transaction can roll back both the disable step and any earlier inserts.
                    if (resultSave == 0)
                        throw new ConcurrencyException();
                }
            }
        }
        #endregion
        /// <summary>
        /// 查询专营店联系人
        /// </summary>
        public DataTable QueryDDlrLinkInfo(IDictionary<string, string> dicParam)
        {
            // Returns every column of the enabled contacts whose type is in the same six-code list
            // as QueryDlrLinkInfo. No lookup join is made, so contacts are kept even when their
            // type has no lookup row.
            SqlQueryParser sqlQureyParser = new SqlQueryParser();
            // This method appends no DLR_ID or other condition, so the dictionary adds no filter
            // here.
            sqlQureyParser.Sql(@"  SELECT * FROM T_MDM_ORG_DLR_LINK_INFO L WHERE 1=1 AND L.LINK_MAN_TYPE IN ('1','2','5','8','9','10')  AND L.IS_ENABLE='1'");
            return sqlQureyParser.Query(dicParam);
        }
    }
}
