/*
 * Reads and writes partner-company records and their linked dealer-customer rows through the
 * shared SqlQueryParser helper. InitFormControl returns lookup lists for a form, and
 * QuerySecondDLRSet returns one flat table that joins a company to its customer, address, phone
 * and account balance. The remaining methods each run one INSERT or UPDATE inside the caller's
 * DbTransaction, reading named values from a single string dictionary. Several of those methods
 * share keys, so one dictionary can feed them all: GUNO fills both GUNO and CRED_NO, COMP_TEL
 * fills both COMP_TEL and PHONE, and DLR_CUST_NO links the customer child tables. The query
 * returns each table's UPDATE_CONTROL_ID under the suffixed name (_PACT, _CUS, _TEL, _ADDR) that
 * the matching update method puts in its WHERE clause.
 */
#region DataDictionaryMember

namespace EVRILIO.DataAccess.Vehicle.BaseData
{
    using EVRILIO.Tools;
    using System;
    using System.Collections.Generic;
    using System.Data.Common;
    using System.Data;

    /// <summary>
    /// 描述：二网基础管理类
    /// </summary>
    public class DDRLRuleSet
    {
        /// <summary>
        /// 初始化表单控件
        /// </summary>
        /// <param name="dicParam">传入参数</param>
        /// <returns>品牌、省、市、区县下拉数据</returns>
        public IDictionary<string, object> InitFormControl(IDictionary<string, string> dicParam)
        {
            // Each lookup result is stored under a fixed key (CAR_BRAND, PROVINCE, CITY, COUNTY).
            // The caller reads the lists by those names, and the parent ids in the city and county
            // columns let it chain the selections.
            IDictionary<string, object> parameter = new Dictionary<string, object>();

            // One parser instance is reused for all four statements. Clear is called after each
            // Query and before the next Sql.
            SqlQueryParser sqlQueryParser = new SqlQueryParser();
            //车品牌
            sqlQueryParser.Sql(@"select CAR_BRAND_CODE, CAR_BRAND_CN from t_mdm_car_brand t");
            // The same dicParam is passed to every lookup, although none of the four statements
            // names a parameter.
            parameter["CAR_BRAND"] = sqlQueryParser.Query(dicParam);
            sqlQueryParser.Clear();
            //省
            sqlQueryParser.Sql(@"SELECT PROVINCE_ID, PROVINCE_CODE, PROVINCE_NAME FROM T_MDM_ORG_PROVINCE");
            parameter["PROVINCE"] = sqlQueryParser.Query(dicParam);
            sqlQueryParser.Clear();
            //市
            sqlQueryParser.Sql(@"SELECT CITY_ID, PROVINCE_ID, CITY_CODE, CITY_NAME FROM T_MDM_ORG_CITY");
            parameter["CITY"] = sqlQueryParser.Query(dicParam);
            sqlQueryParser.Clear();
            //区县
            sqlQueryParser.Sql(@"SELECT COUNTY_ID, CITY_ID, COUNTY_CODE, COUNTY_NAME FROM T_MDM_ORG_COMMUNITY");
            parameter["COUNTY"] = sqlQueryParser.Query(dicParam);

            sqlQueryParser.Clear();

            return parameter;
        }

        /// <summary>
        /// Returns the partner-company listing, filtered by whichever keys dicParam carries and
        /// ordered by created_date, newest first.
        /// </summary>
        public DataTable QuerySecondDLRSet(IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlQueryParser = new SqlQueryParser();
            #region sql 语句的方式
            // The inner join to T_MDM_DLR_CUST_INFO drops any company whose CUST_ID has no
            // customer row, while the address, phone and balance joins are LEFT joins and only add
            // columns. An address row is joined only when its type code is '11' and a phone row
            // only when its type is '04', matching the codes the insert methods write. A customer
            // with two such rows yields two output rows for the same company. The balance is
            // joined only while the company's IS_ENABLE is '1' and both account rows are enabled,
            // otherwise NVL turns it into 0. CAN_USE is '1' only when IS_ENABLE is 1 and SYSDATE
            // falls in the half-open range [PACT_BEG_DATE, PACT_END_DATE). For example, a contract
            // that began yesterday and ends tomorrow gives '1', and one ending now gives '0'.
            // SERVICE_TYPE defaults to 1 when null.
            sqlQueryParser.Sql(@"SELECT C.COMP_FULL_NAME, /*公司全称*/
       C.COMP_SHORT_NAME, /*公司简称*/
       C.GUNO, /*机构代码*/
       NVL(C.SERVICE_TYPE,1) SERVICE_TYPE,
       DECODE(C.SERVICE_TYPE,'','是','1','是','0','否') SERVICE_TYPE_NAME,
       C.CAR_BRAND_CODE, /*品牌*/
       decode(c.car_brand_code,'1','日产单品牌','2','启辰单品牌','999','多品牌')  CAR_BRAND_CN,
       C.COMP_ADDR, /*地址*/
       INV_BANK, /*开户银行*/
       INV_ACCOUNT, /*开户帐户*/
       nvl(Z.ACCOUNT_BALANCE,0) ACCOUNT_BALANCE, /*余额*/
       C.DLR_ID, /*专营店ID*/
       C.PACT_COMPANY_ID, /*协议公司ID*/
       C.PACT_COMP_TYPE, /*网点类别*/
       C.PACT_BEG_DATE, /*签约开始时间*/
       C.PACT_END_DATE, /*结束时间*/
       C.IS_ENABLE, /*是否可用*/
       CASE WHEN C.IS_ENABLE=1 AND (C.PACT_END_DATE>SYSDATE AND C.PACT_BEG_DATE<=SYSDATE) THEN '1' ELSE '0' END CAN_USE,/*是否有效*/
       C.PRINCIPAL_NAME, /*负责人*/
       C.COMP_TEL, /*电话*/
C.DISTENCE_DLR, C.DISTENCE_NEAR_DLR, C.DELIVERY_COUNT, C.SERVICE_BRAND,
       I.DLR_CUST_NO,
       ADDR.ADDR_PROVINCE, /*省份*/
       ADDR.ADDR_CITY, /*城市*/
       ADDR.ADDR_COUNTY, /*区县*/
       ADDR.ADDR_STREET, /*街道*/
       ADDR.ADDR_ZIP,
       TEL.PHONE,
ADDR.CUST_ADDR_ID,
TEL.CUST_TEL_ID,
TEL.UPDATE_CONTROL_ID UPDATE_CONTROL_ID_TEL,
       I.UPDATE_CONTROL_ID UPDATE_CONTROL_ID_CUS,
       C.UPDATE_CONTROL_ID UPDATE_CONTROL_ID_PACT,
ADDR.UPDATE_CONTROL_ID UPDATE_CONTROL_ID_ADDR
  FROM T_VE_DB_PACT_COMPANY C
  LEFT JOIN  (SELECT B.ACCOUNT_BALANCE,A.CUST_ID FROM T_FI_BU_COLLECT_CUST A LEFT JOIN T_FI_BU_COLLECT_ACCOUNT B
                       ON A.ACCOUNT_ID =B.ACCOUNT_ID WHERE A.IS_ENABLE='1' AND  B.IS_ENABLE='1') Z on Z.CUST_ID=C.CUST_ID AND C.IS_ENABLE='1' 
  /*JOIN T_MDM_CAR_BRAND BRA ON BRA.CAR_BRAND_CODE = C.CAR_BRAND_CODE*/
  JOIN T_MDM_DLR_CUST_INFO I ON C.CUST_ID = I.DLR_CUST_NO
  LEFT JOIN (SELECT DLR_CUST_NO, CUST_ADDR_ID,
                    ADDR_PROVINCE,
                    ADDR_CITY,
                    ADDR_COUNTY,
                    ADDR_STREET,
                    ADDR_ZIP,
UPDATE_CONTROL_ID
               FROM T_MDM_DLR_CUST_ADDR A
              WHERE A.ADDR_TYPE_CODE = '11') ADDR ON ADDR.DLR_CUST_NO =
                                                     C.CUST_ID
  LEFT JOIN (SELECT DLR_CUST_NO, PHONE, TEL_DIALLING_CODE, TEL_CODE,CUST_TEL_ID, UPDATE_CONTROL_ID
               FROM T_MDM_DLR_CUST_TEL T
              WHERE T.TEL_TYPE = '04') TEL ON TEL.DLR_CUST_NO = C.CUST_ID
 WHERE 1=1
                        ") ;
            //是否有效
            sqlQueryParser.Sql("CAN_USE", @"AND @CAN_USE = (CASE WHEN C.IS_ENABLE=1 AND (C.PACT_END_DATE>SYSDATE AND C.PACT_BEG_DATE<=SYSDATE) THEN '1' ELSE '0' END)");
            //客户标识
            sqlQueryParser.Sql("DLR_ID", " AND C.DLR_ID= @DLR_ID");
            //机构代码
            sqlQueryParser.Like("GUNO", @"               AND C.GUNO LIKE @GUNO /*机构代码*/");
            //全称
            sqlQueryParser.Like("FULLNAME", @"                AND Upper(C.COMP_FULL_NAME) LIKE @FULLNAME /*公司全称*/");
            //客户编码
            sqlQueryParser.Sql("DLR_CUST_NO", " AND C.CUST_ID=@DLR_CUST_NO");

            //品牌判断

            if (dicParam.ContainsKey("CAR_BRAND_CODE")&&!string.IsNullOrEmpty(dicParam["CAR_BRAND_CODE"]))
            {
                // The brand filter is written into the SQL text as quoted literals instead of
                // being bound, so each code is normalised and escaped first.
                List<string> quotedBrandCodes = new List<string>();
                // Codes arrive as one comma-separated string. An empty segment, as in "1,", still
                // adds an entry that becomes '' in the IN list.
                foreach (string brandCode in dicParam["CAR_BRAND_CODE"].Split(','))
                {
                    // Trimming spaces first and then single quotes accepts both bare and
                    // already-quoted codes. For example, " '2'" becomes "2".
                    string code = brandCode.Trim().Trim('\'');
                    // Any quote left inside the code is doubled, as the SQL literal syntax
                    // requires. Traced for "1, '2'", the list becomes '1' and '2'.
                    quotedBrandCodes.Add("'" + code.Replace("'", "''") + "'");
                }
                // Produces, for the example above, " AND C.CAR_BRAND_CODE IN ('1','2')".
                sqlQueryParser.Sql(" AND C.CAR_BRAND_CODE IN (" + string.Join(",", quotedBrandCodes.ToArray()) + ")");
            }
            // The ORDER BY is appended after every optional filter, so it must stay the last
            // fragment added.
            sqlQueryParser.Sql("  order by c.created_date desc");
            #endregion
            // Unlike InitFormControl, the result is returned directly as a DataTable, with the
            // joined columns and control-id aliases listed in the SELECT.
            return sqlQueryParser.Query(dicParam);
        }
        /// <summary>
        /// 编辑协议公司信息
        /// </summary>
        public int UpdateSecondDLRSet(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // The WHERE clause matches both PACT_COMPANY_ID and UPDATE_CONTROL_ID_PACT, the value
            // QuerySecondDLRSet returned. If the row's control id has changed since it was read,
            // no row matches. This statement leaves UPDATE_CONTROL_ID itself unchanged. The date
            // strings must be in year/month/day form separated by slashes to satisfy TO_date. The
            // trailing names list which dictionary keys are bound to parameters.
            int iResult = SqlQueryParser.Update(@"UPDATE T_VE_DB_PACT_COMPANY A
                 SET A.COMP_SHORT_NAME = @COMP_SHORT_NAME, /*公司简称*/
                     A.COMP_FULL_NAME  = @COMP_FULL_NAME, /*公司全称*/
                     A.GUNO            = @GUNO, /*机构代码*/
                     A.COMP_ADDR       = @COMP_ADDR, /*公司地址*/
                     A.COMP_TEL        = @COMP_TEL, /*公司电话*/
                     A.PRINCIPAL_NAME  = @PRINCIPAL_NAME, /*公司责任人*/
                     A.PACT_COMP_TYPE = @PACT_COMP_TYPE,/*网点类型*/
                     A.PACT_BEG_DATE = TO_date( @PACT_BEG_DATE, 'yyyy/mm/dd'),/*经营开始时间*/
                     A.PACT_END_DATE = TO_date( @PACT_END_DATE, 'yyyy/mm/dd'),/*结束时间*/
                     A.INV_BANK= @INV_BANK,/*开户银行*/
                     A.INV_ACCOUNT =@INV_ACCOUNT,/*开户账号*/
                     A.ACCOUNT_BALANCE = @ACCOUNT_BALANCE,/*来往余额*/
                     A.IS_ENABLE = @IS_ENABLE,/*是否启用*/
                    A.SERVICE_TYPE=@SERVICE_TYPE, /*服务功能*/
A.DISTENCE_DLR = @DISTENCE_DLR, 
A.DISTENCE_NEAR_DLR= @DISTENCE_NEAR_DLR,
A.DELIVERY_COUNT= @DELIVERY_COUNT,
A.CAR_BRAND_CODE=@CAR_BRAND_CODE,
A.SERVICE_BRAND = @SERVICE_BRAND
               WHERE A.PACT_COMPANY_ID = @PACT_COMPANY_ID /*ID*/
                     AND A.UPDATE_CONTROL_ID= @UPDATE_CONTROL_ID_PACT", dicParam, tran, "COMP_SHORT_NAME", "COMP_FULL_NAME", "GUNO", "COMP_ADDR", "COMP_TEL", "PRINCIPAL_NAME", "PACT_COMP_TYPE", "PACT_BEG_DATE", "PACT_END_DATE", "INV_BANK", "INV_ACCOUNT", "ACCOUNT_BALANCE", "IS_ENABLE", "PACT_COMPANY_ID", "UPDATE_CONTROL_ID_PACT", "DISTENCE_DLR", "DISTENCE_NEAR_DLR", "DELIVERY_COUNT", "CAR_BRAND_CODE", "SERVICE_TYPE", "SERVICE_BRAND");
            // The affected-row count is returned without the zero check the other writers apply,
            // so a caller that needs to detect a stale control id must test for 0 itself.
            return iResult;
        }
        /// <summary>
        ///editConpanyTabInfo新增协议公司信息
        /// </summary>
        public int InsertSecondDLRSet(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // A missing or empty PACT_COMPANY_ID is replaced by a new GUID written back into the
            // caller's dictionary. The caller can then read the new id after the insert returns.
            if (!dicParam.ContainsKey("PACT_COMPANY_ID") || string.IsNullOrEmpty(dicParam["PACT_COMPANY_ID"]))
            {
                dicParam["PACT_COMPANY_ID"] = StringHelper.GetGUID();
            }
            // CUST_ID is bound twice, filling both POLICY_COMPANY_CODE and CUST_ID. That value is
            // what QuerySecondDLRSet later joins to DLR_CUST_NO. The begin and end dates pass
            // through to_date with the same year/month/day pattern as the update, and SERVICE_TYPE
            // may be left empty because the query treats null as 1.
            int iResult = SqlQueryParser.Update(@"INSERT INTO T_VE_DB_PACT_COMPANY
                (PACT_COMPANY_ID,
                SERVICE_TYPE,
                 POLICY_COMPANY_CODE,
                 CUST_ID,
                 COMP_SHORT_NAME,
                 COMP_FULL_NAME,
                 GUNO,
                 CAR_BRAND_CODE,
                 COMP_ADDR,
                 COMP_TEL, 
                 PRINCIPAL_NAME,
                 PACT_COMP_TYPE,
                 PACT_BEG_DATE,
                 PACT_END_DATE,
                 INV_BANK,
                 INV_ACCOUNT,
                 ACCOUNT_BALANCE,
                 IS_ENABLE,
                 DLR_ID,
                 CREATOR,
                 MODIFIER,
                 UPDATE_CONTROL_ID,
    DISTENCE_DLR,DISTENCE_NEAR_DLR,DELIVERY_COUNT,SERVICE_BRAND
            )
              VALUES
                (@PACT_COMPANY_ID,
                 @SERVICE_TYPE,
                 @CUST_ID,
                 @CUST_ID,
                 @COMP_SHORT_NAME, /*公司简称*/
                 @COMP_FULL_NAME, /*公司全称*/
                 @GUNO, /*机构代码*/
                 @CAR_BRAND_CODE,/*品牌*/
                 @COMP_ADDR, /*地址*/
                 @COMP_TEL, /*电话*/
                 @PRINCIPAL_NAME, /*责任人*/
                 @PACT_COMP_TYPE, /*网点类型*/
                 to_date(@PACT_BEG_DATE,'yyyy/mm/dd'), /*开始营业时间*/
                 to_date(@PACT_END_DATE,'yyyy/mm/dd'), /*结束时间*/
                 @INV_BANK, /*开户银行*/
                 @INV_ACCOUNT, /*开户帐户*/
                 @ACCOUNT_BALANCE, /*来往余额*/
                 @IS_ENABLE, /*是否启用*/
                 @DLR_ID, /*专营店ID*/
                 @CREATOR, /*创建人员*/
                 @MODIFIER, /*修改人*/
                 @UPDATE_CONTROL_ID /*并发标志*/,
@DISTENCE_DLR, @DISTENCE_NEAR_DLR, @DELIVERY_COUNT, @SERVICE_BRAND)", dicParam, tran, "PACT_COMPANY_ID", "SERVICE_TYPE", "CUST_ID", "COMP_SHORT_NAME", "COMP_FULL_NAME", "GUNO", "CAR_BRAND_CODE", "COMP_ADDR", "COMP_TEL", "PRINCIPAL_NAME", "PACT_COMP_TYPE", "PACT_BEG_DATE", "PACT_END_DATE", "INV_BANK", "INV_ACCOUNT", "ACCOUNT_BALANCE", "IS_ENABLE", "DLR_ID", "CREATOR", "MODIFIER", "UPDATE_CONTROL_ID", "DISTENCE_DLR", "DISTENCE_NEAR_DLR", "DELIVERY_COUNT", "SERVICE_BRAND");
            // An insert that reports no affected rows is surfaced as ConcurrencyException, the
            // same exception the update methods use. Callers therefore handle every write failure
            // of this class in one way.
            if (iResult <= 0)
            {
                throw new ConcurrencyException();
            }

            return iResult;
        }
        /// <summary>
        ///editConpanyTabInfo新增意向信息
        /// </summary>
        public int InsertDLRCUSTIntent(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Only the customer keys, audit fields, IS_ENABLE and UPDATE_CONTROL_ID come from
            // dicParam. CAR_LICENSE_STATUS is fixed at 4, INTENT_LEVEL at 'M' and INTENT_CUST_TYPE
            // at '2' for every row this method creates.
            int iResult = SqlQueryParser.Update(@"INSERT INTO T_MDM_DLR_CUST_INTENT
                (INTENT_CUST_NO,
                 DLR_CUST_NO,
                 CAR_LICENSE_STATUS, 
                 INTENT_LEVEL,
INTENT_CUST_TYPE,
                 CREATOR,
                 MODIFIER,
                 IS_ENABLE,
                 UPDATE_CONTROL_ID)
              VALUES
                (@INTENT_CUST_NO,/*意向客户ID*/
                 @DLR_CUST_NO,/*专营店客户编码*/
                 4,/*DEFINE 4 本地*/
                 'M',/*意向等级*/
'2',
                 @CREATOR, /*创建人员*/
                 @MODIFIER, /*修改人*/
                 @IS_ENABLE,/*是否有效*/
                 @UPDATE_CONTROL_ID /*并发标志*/)", dicParam, tran, "INTENT_CUST_NO", "DLR_CUST_NO", "CREATOR", "MODIFIER", "IS_ENABLE", "UPDATE_CONTROL_ID");
            // Zero affected rows raises ConcurrencyException, leaving rollback of the caller's
            // transaction to the caller.
            if (iResult <= 0)
            {
                throw new ConcurrencyException();
            }

            return iResult;
        }
        /// <summary>
        /// editConpanyTabInfo新增专营店或者专营点
        /// </summary>
        public int InsertDLR(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // GUNO is stored as CRED_NO and COMP_TEL as PHONE, so the dictionary built for
            // InsertSecondDLRSet can be passed unchanged. DLR_CUST_NO must equal the company's
            // CUST_ID, or QuerySecondDLRSet's inner join will not find this row.
            int iResult = SqlQueryParser.Update(@"INSERT INTO T_MDM_DLR_CUST_INFO
                (DLR_CUST_NO,
                 DLR_CODE,
                 DLR_ID,
                 CUST_SOURCE_CODE,
                 CUST_CLASS_CODE,
                 CUST_NAME,
                 CUST_FULL_NAME,
                 CRED_NO,
                 CREATOR,
                 MODIFIER,
                 IS_ENABLE,
/*ADDR_PROVINCE, ADDR_CITY, ADDR_COUNTY, ADDR_STREET,*/ PHONE,
                 UPDATE_CONTROL_ID)
              VALUES
                (@DLR_CUST_NO,/*专营店客户编码*/
                 @DLR_CODE,/*专营店编码*/
                 @DLR_ID,
                 @CUST_SOURCE_CODE,/*客户来源系统编码*/
                 @CUST_CLASS_CODE,/*客户类型编码*/
                 @CUST_NAME,/*客户名*/
                 @CUST_FULL_NAME,/*全名*/
                 @GUNO,/*证件号码*/
                 @CREATOR, /*创建人员*/
                 @MODIFIER, /*修改人*/
                 @IS_ENABLE, /*是否有效*/
/*@ADDR_PROVINCE, @ADDR_CITY, @ADDR_COUNTY, @ADDR_STREET,*/@COMP_TEL,
                 @UPDATE_CONTROL_ID /*并发标志*/)", dicParam, tran, "DLR_CUST_NO", "DLR_CODE", "DLR_ID", "CUST_SOURCE_CODE", "CUST_CLASS_CODE", "CUST_NAME", "CUST_FULL_NAME", "GUNO", "CREATOR", "MODIFIER", "IS_ENABLE", "COMP_TEL", "UPDATE_CONTROL_ID");

            // Zero affected rows raises ConcurrencyException.
            if (iResult <= 0)
            {
                throw new ConcurrencyException();
            }

            return iResult;
        }
        /// <summary>
        /// 更新专营店或专营点
        /// </summary>
        public int UpdateDLR(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Only the name, full name, credential number (from GUNO), phone (from COMP_TEL) and
            // modifier are changed, and LAST_UPDATED_DATE is set to SYSDATE. The row must still
            // carry the UPDATE_CONTROL_ID_CUS value read earlier, and this statement does not
            // assign a new control id.
            int iResult = SqlQueryParser.Update(@"UPDATE T_MDM_DLR_CUST_INFO A
              SET A.CUST_NAME=@CUST_NAME,/*名称*/
              A.CUST_FULL_NAME=@CUST_FULL_NAME,/*客户全称*/
              A.CRED_NO= @GUNO,
              A.PHONE=@COMP_TEL,/*电话*/
             /* A.ADDR_PROVINCE=@ADDR_PROVINCE,省份*/
              /*A.ADDR_CITY=@ADDR_CITY,城市*/
             /* A.ADDR_COUNTY=@ADDR_COUNTY,区县*/
             /* A.ADDR_STREET=@ADDR_STREET,街道*/
              A.MODIFIER =@MODIFIER,/*更新人员*/
              A.LAST_UPDATED_DATE=SYSDATE
              WHERE A.DLR_CUST_NO=@DLR_CUST_NO/*客户ID*/
              AND A.UPDATE_CONTROL_ID=@UPDATE_CONTROL_ID_CUS", dicParam, tran, "CUST_NAME", "CUST_FULL_NAME", "GUNO", "COMP_TEL", "MODIFIER", "DLR_CUST_NO", "UPDATE_CONTROL_ID_CUS");
            // A stale or wrong UPDATE_CONTROL_ID_CUS matches nothing, and that zero count becomes
            // ConcurrencyException.
            if (iResult <= 0)
            {
                throw new ConcurrencyException();
            }

            return iResult;
        }
        /// <summary>
        /// 增加专营店客户公司信息
        /// </summary>
        public int AddCompanyInfo(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // COMP_ID must be supplied by the caller because no id is generated here. MODIFIER is
            // bound twice and fills both CREATOR and MODIFIER.
            int iResult = SqlQueryParser.Update(@"INSERT INTO T_MDM_DLR_CUST_COMP(
              COMP_ID   ,/*专营店公司客户ID*/
              DLR_CUST_NO   ,/*专营店客户编码  T_MDM_DLR_CUST_INFO DLR_CUST_NO*/
              PRINCIPAL_NAME   ,/*负责人姓名*/
              CREATOR   ,/*创建人*/
              MODIFIER   /*最后更新人员*/
              )
              VALUES
              (
              @COMP_ID,/*专营店公司客户ID*/
              @DLR_CUST_NO,/*专营店客户编码  T_MDM_DLR_CUST_INFO DLR_CUST_NO*/
              @PRINCIPAL_NAME,/*负责人姓名*/
              @MODIFIER,/*创建人*/
              @MODIFIER /*最后更新人员*/
              )", dicParam, tran, "COMP_ID", "DLR_CUST_NO", "PRINCIPAL_NAME", "MODIFIER", "MODIFIER");
            // Zero affected rows raises ConcurrencyException.
            if (iResult <= 0)
            {
                throw new ConcurrencyException();
            }

            return iResult;
        }
        /// <summary>
        /// 增加专营店客户地址信息
        /// </summary>
        public int AddDLRCustAddr(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // CUST_ADDR_ID is generated by sys_guid() in the database, so the new id never appears
            // in dicParam. QuerySecondDLRSet shows this address only when ADDR_TYPE_CODE is '11'.
            // CREATOR and MODIFIER are both filled from MODIFIER.
            int iResult = SqlQueryParser.Update(@"INSERT INTO T_MDM_DLR_CUST_ADDR
              (
              CUST_ADDR_ID   ,/*客户联系地址ID 流水号*/
              DLR_CUST_NO   ,/*专营店客户编码  T_MDM_DLR_CUST_INFO DLR_CUST_NO*/
              ADDR_TYPE_CODE   ,/*地址类型 个人：01：家庭地址  02 ： 所在公司地址 公司 11：公司地址 12：公司注册地址 13： 公司发票地址*/
              ADDR_PROVINCE   ,/*联系地址-省份*/
              ADDR_CITY   ,/*联系地址-城市*/
              ADDR_COUNTY   ,/*联系地址-区县*/
              ADDR_STREET   ,/*联系地址-街道*/
              ADDR   ,/*联系地址*/
              ADDR_ZIP   ,/*地址邮编*/
              /*IS_CHECK   ,是否验证*/
              CREATOR   ,/*创建人*/
              MODIFIER   /*最后更新人员*/
              )
              VALUES
              (
              sys_guid(),/*客户联系地址ID 流水号*/
              @DLR_CUST_NO,/*专营店客户编码  T_MDM_DLR_CUST_INFO DLR_CUST_NO*/
              @ADDR_TYPE_CODE,/*地址类型 个人：01：家庭地址  02 ： 所在公司地址 公司 11：公司地址 12：公司注册地址 13： 公司发票地址*/
              @ADDR_PROVINCE,/*联系地址-省份*/
              @ADDR_CITY,/*联系地址-城市*/
              @ADDR_COUNTY,/*联系地址-区县*/
              @ADDR_STREET,/*联系地址-街道*/
              @ADDR,/*联系地址*/
              @ADDR_ZIP,/*地址邮编*/
             /* '0',是否验证*/
              @MODIFIER,/*创建人*/
              @MODIFIER /*最后更新人员*/
              )", dicParam, tran, "DLR_CUST_NO", "ADDR_TYPE_CODE", "ADDR_PROVINCE", "ADDR_CITY", "ADDR_COUNTY", "ADDR_STREET", "ADDR", "ADDR_ZIP", "MODIFIER");

            // Zero affected rows raises ConcurrencyException.
            if (iResult <= 0)
            {
                throw new ConcurrencyException();
            }

            return iResult;
        }
        /// <summary>
        /// 增加专营店客户联系方式
        /// </summary>
        public int AddCustTel(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // CUST_TEL_ID comes from SYS_GUID() in the database, not from dicParam.
            // QuerySecondDLRSet picks the phone up only when TEL_TYPE is '04'. PHONE is bound
            // separately from TEL_DIALLING_CODE and TEL_CODE, so the caller supplies all three.
            int iResult = SqlQueryParser.Update(@"INSERT INTO T_MDM_DLR_CUST_TEL
                (CUST_TEL_ID, /*客户联系电话ID 流水号*/
                 DLR_CUST_NO, /*专营店客户编码  T_MDM_DLR_CUST_INFO DLR_CUST_NO*/
                 TEL_TYPE, /*电话类型 个人 00：移动电话 01：家庭电话 02：办公电话 03：个人传真 04:    CW注册手机号 05 ：所在公司电话   06: 所在公司传真  公司 11：公司电话1 12：公司电话2 13：公司电话3 14：公司传真1 15：公司传真2 16：负责人联系电话*/
                 TEL_DIALLING_CODE, /*电话区号*/
                 TEL_CODE, /*电话号码：数据*/
                 PHONE, /*电话  规则：1.电话区号-号码：更新时同时更新区号、号码、电话3个字段；2.手机；*/
                 CREATOR, /*创建人*/
                 MODIFIER /*最后更新人员*/)
              VALUES
                (SYS_GUID(),
                 @DLR_CUST_NO, /*专营店客户编码  T_MDM_DLR_CUST_INFO DLR_CUST_NO*/
                 @TEL_TYPE,
                 @TEL_DIALLING_CODE, /*电话区号*/
                 @TEL_CODE, /*电话号码：数据*/
                 @PHONE, /*电话  规则：1.电话区号-号码：更新时同时更新区号、号码、电话3个字段；2.手机；*/
                 @MODIFIER, /*创建人*/
                 @MODIFIER /*最后更新人员*/)", dicParam, tran, "DLR_CUST_NO", "TEL_TYPE", "TEL_DIALLING_CODE", "TEL_CODE", "PHONE", "MODIFIER");

            // Zero affected rows raises ConcurrencyException.
            if (iResult <= 0)
            {
                throw new ConcurrencyException();
            }

            return iResult;
        }
        /// <summary>
        /// 更新专营店客户联系方式
        /// </summary>
        public int UpdateDLRTel(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // The row is matched by CUST_TEL_ID plus UPDATE_CONTROL_ID_TEL, and UPDATE_CONTROL_ID
            // is then replaced with SYS_GUID(). A second update that reuses the same control id
            // therefore matches no row. The caller must re-read the control id before updating
            // this phone again.
            int iResult = SqlQueryParser.Update(@"UPDATE T_MDM_DLR_CUST_TEL
                 SET TEL_TYPE          = @TEL_TYPE /*电话类型 个人 00：移动电话 01：家庭电话 02：办公电话 03：个人传真 04:    CW注册手机号 05 ：所在公司电话   06: 所在公司传真  公司 11：公司电话1 12：公司电话2 13：公司电话3 14：公司传真1 15：公司传真2 16：负责人联系电话*/,
                     TEL_DIALLING_CODE = @TEL_DIALLING_CODE /*电话区号*/,
                     TEL_CODE          = @TEL_CODE /*电话号码：数据*/,
                     PHONE             = @PHONE /*电话  规则：1.电话区号-号码：更新时同时更新区号、号码、电话3个字段；2.手机；*/,
                     MODIFIER          = @MODIFIER /*最后更新人员*/,
                     LAST_UPDATED_DATE = SYSTIMESTAMP /*最后更新时间*/,
                     UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
               WHERE CUST_TEL_ID = @CUST_TEL_ID
                 AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID_TEL", dicParam, tran, "TEL_TYPE", "TEL_DIALLING_CODE", "TEL_CODE", "PHONE", "MODIFIER", "CUST_TEL_ID", "UPDATE_CONTROL_ID_TEL");
            // A zero count, from a stale control id or an unknown CUST_TEL_ID, raises
            // ConcurrencyException.
            if (iResult <= 0)
            {
                throw new ConcurrencyException();
            }

            return iResult;
        }
        /// <summary>
        /// 更新专营店客户地址信息
        /// </summary>
        public int UpdateDLRAddr(DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // The row is matched by CUST_ADDR_ID plus UPDATE_CONTROL_ID_ADDR, and
            // UPDATE_CONTROL_ID is rotated with SYS_GUID(), as in UpdateDLRTel. ADDR_TYPE_CODE is
            // not changed, so an address keeps the type it was inserted with.
            int iResult = SqlQueryParser.Update(@"UPDATE T_MDM_DLR_CUST_ADDR
                 SET ADDR_PROVINCE     = @ADDR_PROVINCE /*联系地址-省份*/,
                     ADDR_CITY         = @ADDR_CITY /*联系地址-城市*/,
                     ADDR_COUNTY       = @ADDR_COUNTY /*联系地址-区县*/,
                     ADDR_STREET       = @ADDR_STREET /*联系地址-街道*/,
                     ADDR              = @ADDR /*联系地址*/,
                     ADDR_ZIP          = @ADDR_ZIP /*地址邮编*/,
                     MODIFIER          = @MODIFIER /*最后更新人员*/,
                     LAST_UPDATED_DATE = SYSTIMESTAMP /*最后更新时间*/,
                     UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
               WHERE CUST_ADDR_ID = @CUST_ADDR_ID
                 AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID_ADDR", dicParam, tran, "ADDR_PROVINCE", "ADDR_CITY", "ADDR_COUNTY", "ADDR_STREET", "ADDR", "ADDR_ZIP", "MODIFIER", "CUST_ADDR_ID", "UPDATE_CONTROL_ID_ADDR");
            // A zero count, from a stale control id or an unknown CUST_ADDR_ID, raises
            // ConcurrencyException.
            if (iResult <= 0)
            {
                throw new ConcurrencyException();
            }

            return iResult;
        }
    }
}

#endregion
