/*
 * These methods read and write dealer vehicle-stock, dealer-customer, organisation and lookup
 * tables through SqlQueryParser, taking named values from a string dictionary. The two write
 * methods run inside a DbTransaction supplied by the caller, so their statements commit or roll
 * back together with the caller's other work. UpdateAssign marks one stock car as assigned under
 * an optimistic-concurrency token. AddDlrBigCust clones an existing customer's info, intent and
 * address rows under newly generated keys. The query methods each build one Oracle SELECT from
 * fixed text plus fragments tied to dictionary keys, and return the result as a DataTable.
 */
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using EVRILIO.Tools;
using EVRILIO.Tools.DataHandle;
using System.Data.Common;


namespace EVRILIO.DataAccess.Vehicle.Bill
{
    public partial class DBigCustOrder
    {

        /// <summary>
        /// Marks one stock car as assigned to a sales order, guarded by an optimistic-concurrency
        /// token, and returns the number of rows changed. A result of 0 means nothing matched: the
        /// token was stale, the record is disabled, the car is already assigned, or CAR_ID and VIN
        /// do not match the same row. The caller must read that count, because this method does not
        /// throw on 0.
        /// </summary>
        public int UpdateAssign(
       DbTransaction tran,
        IDictionary<string, string> dicParam)
        {

            // These five keys are checked in the dictionary before any SQL is built.
            DictionaryCheck.CheckStringNoEmpty(dicParam, "ASSIGN_ORDER_CODE", "专营店销售配车关联单号");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "MODIFIER", "最后更新人员");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "CAR_ID", "车籍ID");
            DictionaryCheck.CheckStringNoEmpty(dicParam, "VIN", "VIN");          
            DictionaryCheck.CheckStringNoEmpty(dicParam, "UPDATE_CONTROL_ID", "并发控制字段");

            // In an UPDATE, each right-hand expression sees the row as it was before the
            // statement. So PRE_MOVE_STATE receives the old MOVE_STATE even though MOVE_STATE is
            // set to 'PM600' in the same SET list. Setting UPDATE_CONTROL_ID to a fresh SYS_GUID()
            // makes any other holder of the old token match 0 rows on its own update. The
            // ASSIGN_STATE condition lets only unassigned rows (0 or NULL) through, so a second
            // assignment of the same car also affects 0 rows.
            const string sql =
            @"UPDATE T_MDM_DLR_CAR_STORE A
                 SET A.ASSIGN_STATE      = '1' /*专营店销售配车状态*/,
                     A.ASSIGN_FLAG       = '1' /*配车状态*/,
                     A.ASSIGN_PRO_FLAG   = '0' /*分配过程中状态*/,
                     A.ASSING_CODE       = @ASSIGN_NO /*分配号*/,
                     A.MOVE_STATE       = 'PM600' /*流转状态*/,
                     A.PRE_MOVE_STATE       = A.MOVE_STATE /*前置流转状态*/,
                     A.ASSIGN_ORDER_CODE = @ASSIGN_ORDER_CODE /*专营店销售配车关联单号*/,
                     A.LAST_UPDATED_DATE = SYSDATE /*最后更新时间*/,
                     A.MODIFIER          = @MODIFIER /*最后更新人员*/,
                     A.UPDATE_CONTROL_ID = SYS_GUID() /*并发控制字段*/
               WHERE A.IS_ENABLE = '1'
                 AND A.UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID /*并发控制字段*/
                 AND (A.ASSIGN_STATE = 0 OR A.ASSIGN_STATE IS NULL )/*专营店销售配车状态:必须是为0的才能进行配车*/
                 AND A.CAR_ID= @CAR_ID 
                 AND A.VIN = @VIN";

            // The keys named after the transaction are the dictionary entries this statement uses,
            // matching the @ placeholders in the SQL text.
            int affrow = SqlQueryParser.Update(
            sql,
            dicParam,
            tran,
            "ASSIGN_NO",                       
            "ASSIGN_ORDER_CODE",  
            "MODIFIER",      
            "CAR_ID",      
            "VIN",        
            "UPDATE_CONTROL_ID" 
            );

            // Returned without interpretation; the caller decides whether 0 rows means a
            // concurrency failure.
            return affrow;
        }

        /// <summary>
        ///  大客户开票-录入客户信息插入专营店客户信息
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
       public IDictionary<string, string> AddDlrBigCust(
       DbTransaction tran,
       IDictionary<string, string> dicParam)
        {
            // Holds only the two new keys that are handed back to the caller.
            IDictionary<string, string> dicRe = new Dictionary<string, string>();
            int affrow = 0;

            // The new keys are written into the caller's dictionary itself. This lets the three
            // INSERT statements below share the same values under the _ID key names, and the
            // caller's dictionary keeps them after the call.
            dicParam["DLR_CUST_NO_ID"] = StringHelper.GetGUID();
            dicParam["INTENT_CUST_NO_ID"] = StringHelper.GetGUID();

            // Copies the single customer row identified by @DLR_CUST_NO into a new row keyed by
            // @DLR_CUST_NO_ID and owned by @DLR_ID. DLR_CODE comes from a scalar subquery on
            // enabled T_MDM_ORG_DLR rows. If no code is found, that column is NULL; if more than
            // one distinct code is found, Oracle raises a single-row subquery error. Every other
            // listed column is copied from the source row.
            const string DlrSql = @"INSERT INTO T_MDM_DLR_CUST_INFO A /*专营店客户信息*/
                (A.DLR_CUST_NO,
                 A.DLR_CODE,
                 A.SEC_DLR_CODE,
                 A.CUST_NO,
                 A.CUST_SOURCE_CODE,
                 A.HOLD_CAR_TYPE_CODE,
                 A.CUST_CLASS_CODE,
                 A.CUST_NAME,
                 A.CUST_FULL_NAME,
                 /*A.NATIONALITY_CODE,
                 A.NATIVE_PLACE,*/
                 A.NATION_CODE,
                 A.GENDER_CODE,
                 A.CRED_TYPE_CODE,
                 A.CRED_TYPE_NAME,
                 A.CRED_NO,
                 A.BIRTH_DATE,
                 A.PHONE,
                 A.IS_CAROWER,
                 A.IS_CONV,
                 A.IS_MEMBER,
                 A.REMARK,
                 A.CREATOR,
                 A.MODIFIER,
                 A.SEC_DLR_ID,
                 A.DLR_ID,
                 /*A.ADDR_PROVINCE,
                 A.ADDR_CITY,
                 A.ADDR_COUNTY,
                 A.ADDR_STREET,
                 A.VERIFYWAY_CODE,*/
                 A.IS_VIP,
                 A.ID_CARD_PATH,
                 A.DRIVE_CARD_PATH,
                 A.DRIVING_CARD_PATH,
                 A.FRESH_LEVEL,
                 A.CLASS_LEVEL)
                SELECT @DLR_CUST_NO_ID, /*专营店客户编码*/
                       (SELECT DISTINCT OD.DLR_CODE
                          FROM T_MDM_ORG_DLR OD
                         WHERE OD.IS_ENABLE = '1'
                           AND OD.DLR_ID = @DLR_ID),
                       A.SEC_DLR_CODE, /*二级网点编码 （现在已不用此字段，如果是二网也会直接写入专营店编码字段）*/
                       A.CUST_NO, /*一元化客户编码*/
                       A.CUST_SOURCE_CODE, /*客户来源系统编码*/
                       A.HOLD_CAR_TYPE_CODE, /*客户拥车类型编码*/
                       A.CUST_CLASS_CODE, /*客户类型编码  值列表：T_MDM_CUST_CLASS*/
                       A.CUST_NAME, /*客户名称  个人名称或者公司简称*/
                       A.CUST_FULL_NAME, /*客户全称  公司全称*/
                       /*A.NATIONALITY_CODE, /*国籍编码 值列表：T_MDM_NATIONALITY*/
                       /* A.NATIVE_PLACE, /*籍贯*/
                       A.NATION_CODE, /*民族编码 值列表：T_MDM_NATION*/
                       A.GENDER_CODE, /*性别编码 值列表：T_MDM_GENDER*/
                       A.CRED_TYPE_CODE, /*证件类型编码 值列表：T_MDM_CRED_TYPE*/
                       A.CRED_TYPE_NAME, /*证件类型名称 值列表：T_MDM_CRED_TYPE*/
                       A.CRED_NO, /*证件号 个人证件号或者公司组织机构代码*/
                       A.BIRTH_DATE, /*出生日期*/
                       A.PHONE, /*常用电话*/
                       A.IS_CAROWER, /*车主标志*/
                       A.IS_CONV, /*联系人标志*/
                       A.IS_MEMBER, /*会员标志*/
                       A.REMARK, /*备注*/
                       A.CREATOR,
                       A.MODIFIER,
                       A.SEC_DLR_ID, /*二级网点ID （现在已不用此字段，如果是二网也会直接写入专营店ID字段）*/
                       @DLR_ID,
                       /*A.ADDR_PROVINCE, 联系地址-省份 个人用户取家庭地址 公司用户取公司地址*/
                        /*A.ADDR_CITY, /*联系地址-城市 个人用户取家庭地址 公司用户取公司地址*/
                        /*A.ADDR_COUNTY, /*联系地址-区县 个人用户取家庭地址 公司用户取公司地址*/
                        /*A.ADDR_STREET, /*联系地址-街道 个人用户取家庭地址 公司用户取公司地址*/
                        /*A.VERIFYWAY_CODE, /*核实途径编码 表数据来源于基础表：T_MDM_BASE_VERIFYWAY*/
                       A.IS_VIP, /*是否大客户*/
                       A.ID_CARD_PATH, /*身份证路径*/
                       A.DRIVE_CARD_PATH, /*驾驶证路径*/
                       A.DRIVING_CARD_PATH, /*行驶证路径*/
                       A.FRESH_LEVEL, /*客户保鲜级别*/
                       A.CLASS_LEVEL /*客户忠诚度类别 客户忠诚度类别：A级、B级、C级、D级*/
                  FROM T_MDM_DLR_CUST_INFO A /*专营店客户信息*/
                 WHERE 1 = 1
                   AND A.DLR_CUST_NO = @DLR_CUST_NO";

            // INSERT ... SELECT inserts one row per matching source row, so the affected count is
            // 0 when @DLR_CUST_NO has no customer row.
            affrow = SqlQueryParser.Update(DlrSql, dicParam, tran,
                "DLR_CUST_NO_ID",
                 "DLR_ID",
                  "DLR_CUST_NO"
                );
            // A missing source customer is reported as ConcurrencyException. Nothing after this
            // point runs, and the already executed statements stay in the caller's transaction.
            if (affrow <= 0)
            {
                throw new ConcurrencyException();
            }

          
            // Copies the intent row that matches both the old customer number and @INTENT_CUST_NO.
            // The copy gets the new intent key and points at the new customer key generated above,
            // so this INSERT depends on the first one having used the same DLR_CUST_NO_ID. All
            // other intent columns are copied from the source row.
            const string InSql = @"INSERT INTO T_MDM_DLR_CUST_INTENT A /*意向客户信息*/
                (A.INTENT_CUST_NO,
                 A.DLR_CUST_NO,
                 A.CA_EMP_ID,
                 A.INFO_SOURCE,
                 A.INFO_SOURCE_DESC,
                 A.CUSTOMER_SOURCE,
                 A.BUY_FORM,
                 A.INTENT_LEVEL,
                 A.FIRST_INTENT_LEVEL,
                 A.INTENT_CAR_TYPE,
                 A.INTENT_CAR_COLOR,
                 A.PRE_VISIT_DATE,
                 A.IC_CARD_NO,
                 A.IS_RECOMMEND,
                 A.RETAIN_RECOMMEND_CODE,
                 A.RETAIN_RECOMMEND_CARD_CODE,
                 A.RETAIN_RELATION_CODE,
                 A.INTRODUCER,
                 A.INTRODUCER_SEX,
                 A.INTRODUCER_PHONE,
                 A.INTRODUCER_TYPE,
                 A.IS_VIP,
                 A.VIP_TYPE_CODE,
                 A.INTENT_CUST_TYPE,
                 A.COME_ORDER_CODE,
                 A.SALE_PLAN_CODE,
                 A.SALE_CLUE_CODE,
                 A.VISIT_CODE,
                 A.ASC_ID,
                 A.DATA_SOURCE,
                 A.CLUE_CUST_NO,
                 A.CAR_BRAND_CODE,
                 A.CREATOR,
                 A.MODIFIER,
                 A.CAR_LICENSE_STATUS,
                 A.CAR_USE_TYPE,
                 A.INTENT_TYPE,
                 A.CAR_PURPOSE,
                 A.IS_CREDIT,
                 A.IS_RETAIN_CUST)
                SELECT @INTENT_CUST_NO_ID, /*意向客户编码*/
                       @DLR_CUST_NO_ID, /*专营店客户编码  T_MDM_DLR_CUST_INFO DLR_CUST_NO*/
                       A.CA_EMP_ID, /*销售顾问ID*/
                       A.INFO_SOURCE, /*信息来源 说明：5017*/
                       A.INFO_SOURCE_DESC, /*信息来源说明*/
                       A.CUSTOMER_SOURCE, /*客户来源 说明：4105*/
                       A.BUY_FORM, /*购买形态*/
                       A.INTENT_LEVEL, /*意向级别 说明：5013*/
                       A.FIRST_INTENT_LEVEL, /*初洽级别字段*/
                       A.INTENT_CAR_TYPE, /*意向车型配置*/
                       A.INTENT_CAR_COLOR, /*意向车身颜色 说明：车身颜色*/
                       A.PRE_VISIT_DATE, /*预计回访日期*/
                       A.IC_CARD_NO, /*会员IC卡号  会员卡号*/
                       A.IS_RECOMMEND, /*是否推荐*/
                       A.RETAIN_RECOMMEND_CODE, /*保有客户推荐人编码*/
                       A.RETAIN_RECOMMEND_CARD_CODE, /*保有客户推荐人卡号*/
                       A.RETAIN_RELATION_CODE, /*保有客户与介绍人关系*/
                       A.INTRODUCER, /*介绍人*/
                       A.INTRODUCER_SEX, /*介绍人性别*/
                       A.INTRODUCER_PHONE, /*介绍人电话*/
                       A.INTRODUCER_TYPE, /*介绍人类型  保有客户与介绍人关系*/
                       A.IS_VIP, /*是否大客户*/
                       A.VIP_TYPE_CODE, /*大客户类型编码 说明:5020,(NULL代表非大客户)*/
                       A.INTENT_CUST_TYPE, /*意向客户类型 说明：1:本专营店意向客户，2:协议单位（无销售顾问，无意向级别）；3:PV大客户（无销售顾问，无意向级别）；4:异店大客户（无销售顾问，无意向级别）*/
                       A.COME_ORDER_CODE, /*来店登记编码*/
                       A.SALE_PLAN_CODE, /*营销活动编码*/
                       A.SALE_CLUE_CODE, /*销售线索编码*/
                       A.VISIT_CODE, /*活动回访记录编码*/
                       A.ASC_ID, /*意向客户全球ID（取消）  客户全球ID#说明：3位网点标示+7位流水号　或者4位网点标示+6位流水号*/
                       A.DATA_SOURCE, /*数据来源类型 1-展厅新增2-销售线索3-潜客来店*/
                       A.CLUE_CUST_NO, /*潜客客户编码*/
                       A.CAR_BRAND_CODE, /*品牌编码*/
                       A.CREATOR,
                       A.MODIFIER,
                       A.CAR_LICENSE_STATUS, /*号牌状态 值列表:DB0061*/
                       A.CAR_USE_TYPE, /*二手车的车辆用途*/
                       A.INTENT_TYPE, /*意向类型 1:整车销售，2:二手车买取,3：二手车销售*/
                       A.CAR_PURPOSE, /*二手车的车辆用途*/
                       A.IS_CREDIT, /*是否信贷 0-否，1-是*/
                       A.IS_RETAIN_CUST /*是否二手车保有客户*/
                  FROM T_MDM_DLR_CUST_INTENT A /*意向客户信息*/
                 WHERE 1 = 1
                   AND A.DLR_CUST_NO = @DLR_CUST_NO
                   AND A.INTENT_CUST_NO = @INTENT_CUST_NO ";
           

            // Both old keys are required to select the source row. If INTENT_CUST_NO belongs to a
            // different customer than DLR_CUST_NO, nothing is copied.
            affrow = SqlQueryParser.Update(InSql, dicParam, tran,
               "INTENT_CUST_NO_ID",
                 "DLR_CUST_NO_ID",
                   "DLR_CUST_NO",
                    "INTENT_CUST_NO"
               );
            // As with the customer row, zero copied intent rows ends the method with
            // ConcurrencyException.
            if (affrow <= 0)
            {
                throw new ConcurrencyException();
            }

           // Copies every address row of the old customer to the new customer. Each copy gets its
           // own SYS_GUID() as CUST_ADDR_ID, so two source addresses produce two rows with
           // distinct IDs under the same new DLR_CUST_NO.
           const string AddrSql = @"  INSERT INTO T_MDM_DLR_CUST_ADDR
                                  (CUST_ADDR_ID,
                                   DLR_CUST_NO,
                                   ADDR_TYPE_CODE,
                                   ADDR_PROVINCE,
                                   ADDR_CITY,
                                   ADDR_COUNTY,
                                   ADDR_STREET,
                                   ADDR,
                                   CREATOR,
                                   MODIFIER)
                                  SELECT SYS_GUID(),
                                         @DLR_CUST_NO_ID,
                                         ADDR_TYPE_CODE,
                                         ADDR_PROVINCE,
                                         ADDR_CITY,
                                         ADDR_COUNTY,
                                         ADDR_STREET,
                                         ADDR,
                                         CREATOR,
                                         MODIFIER
                                    FROM T_MDM_DLR_CUST_ADDR CA
                                   WHERE CA.DLR_CUST_NO = @DLR_CUST_NO";

            // No row-count check follows this statement, so a customer with no addresses still
            // completes normally with 0 rows copied.
            affrow = SqlQueryParser.Update(AddrSql, dicParam, tran,
                "DLR_CUST_NO_ID",
                  "DLR_CUST_NO"
                );

            // The caller receives the generated numbers under the plain column names, not under
            // the _ID keys used internally.
            dicRe["DLR_CUST_NO"] = dicParam["DLR_CUST_NO_ID"];
            dicRe["INTENT_CUST_NO"] = dicParam["INTENT_CUST_NO_ID"];

            return dicRe;
        }

        /// <summary>
        /// 查询整车仓库
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryDlrStockHouse(IDictionary<string, string> dicParam)
        {
            // A new parser is created for each call, so fragments added here never carry over into
            // other queries.
            SqlQueryParser sqlParser = new SqlQueryParser();

            // Inner join with the dealer organisation view, so a warehouse whose DLR_ID is missing
            // from the view is not returned. DECODE maps only '1' to the first label; any other
            // value, including NULL, gets the second label. For example, IS_ENABLE '0' or NULL
            // both yield '停用'. WHERE 1=1 lets every later fragment begin with AND.
            sqlParser.Sql(@"SELECT          
                                     B.AREA_ID,
                                      B.CAR_BRAND_CODE,
                                      B.CAR_BRAND_CN, /*品牌*/
                                       B.AREA_NAME,/*地区*/
                                      B.BIG_AREA_NAME, /*大区*/
                                       B.SMALL_AREA_ID,
                                       B.SMALL_AREA_NAME,/*小区*/
                                       B.PROVINCE_NAME, /* 省份*/
                                       B.CITY_NAME, /*城市*/
                                       B.DLR_SHORT_NAME, /* 专营店简称*/
                                        A.CAR_STOCK_HOUSE_ID,  /*整车仓库ID*/
                                        A.CAR_HOUSE_CODE,  /*车辆仓库编码*/
                                        A.CAR_HOUSE_NAME,  /*车辆仓库名称*/
                                        A.CAR_HOUSE_ADDR,  /*仓库地址描述*/
                                        A.CAR_HOUSE_TEL,  /*仓库电话*/
                                        A.CAR_HOUSE_FAX,  /*仓库传真*/
                                        A.CAR_HOUSE_MANAGER,  /*仓库管理者*/
                                        A.ANSWER_CODE,  /*ANSWER仓库编码*/
                                        A.COMPANY_CODE,  /*二级网店编码或者协议单位编码*/
                                        A.CAR_HOUSE_TYPE,  /*仓库类型  201601 本店仓库；（二网的仓库也是他自己的“本店仓库”）2 协议单位仓库（包括调拨网点仓库）；3 主机厂仓库；*/
                                        A.REMARK,  /*备注*/
                                        A.CAR_STORE_USE,  /*仓库用途*/
                                        A.CAR_STORE_CLASS,  /*仓库类别*/
                                        A.DLR_ID,  /*专营店ID*/
                                        A.IS_DEFAULT_ADDR,  /*是否默认搬入地状态*/
                                        DECODE( A.IS_DEFAULT_ADDR, '1', '是', '否') IS_DEFAULT_ADDR_NAME,  /*是否默认搬入地*/
                                        A.IS_ENABLE,  /*是否可用*/
                                        DECODE( A.IS_ENABLE, '1', '启用', '停用') IS_ENABLE_NAME,  /*是否可用*/
                                        A.UPDATE_CONTROL_ID,  /*并发控制字段*/
                                        A.CITY_ID  /*城市ID*/
                                  FROM  T_VE_DB_CAR_STOCK_HOUSE A INNER JOIN V_CYVATRA_DLR_ORG_VE B ON A.DLR_ID=B.DLR_ID   /*整车仓库*/
                                  WHERE 1=1
                        ");
          

            // Each optional filter fragment is tied to the dictionary key given before it. HOSTDLR
            // excludes one dealer, and DLR_ID_LIST feeds an IN list. The ANSWER_CODE condition and
            // the ORDER BY have no key, so they are appended on every call. The ORDER BY must stay
            // last in the chain, after every AND fragment.
            sqlParser.Sql("HOSTDLR",
                @"                AND B.DLR_ID <>@HOSTDLR")
                .Sql("IS_ENABLE",
                @"                AND A.IS_ENABLE=@IS_ENABLE")
                .Sql("DLR_ID",
                @"                AND A.DLR_ID=@DLR_ID")
                .Sql("DLR_ID_LIST",
                @"                AND A.DLR_ID IN (@DLR_ID_LIST)")
                .Like("CAR_HOUSE_NAME"
                      , " AND A.CAR_HOUSE_NAME LIKE @CAR_HOUSE_NAME")
                .Sql("IS_DEFAULT_ADDR",
                @"                AND A.IS_DEFAULT_ADDR=@IS_DEFAULT_ADDR")
                 .Sql(@"AND A.ANSWER_CODE IS NOT NULL")
                .Sql(
                @"          ORDER BY B.AREA_ID,B.BIG_AREA_ID,B.SMALL_AREA_ID,B.PROVINCE_ID,B.CITY_ID     
                        ");

            // The dictionary supplies the values for the @ parameters in whichever fragments were
            // added.
            return sqlParser.Query(dicParam);
        }

        /// <summary>
        /// 查询这个战败员工存不存在
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable ExistEmpName(
        IDictionary<string, string> dicParam)
        {

            SqlQueryParser sqlParser = new SqlQueryParser();

            // Selects enabled employees of the 'HOST' dealer or of dealers whose parent is 'HOST',
            // restricted to position codes produced by STR2VARLIST('VE0005'). The GROUP BY in t1
            // removes duplicate employee-station pairs. An employee with several stations can
            // still return several rows. The IN filter on t4.position_code discards rows where the
            // left joins found no position, so those joins act as inner joins for the result.
            sqlParser.Sql(@"select t.emp_id,
                               t.dept_id,
                               t.emp_name,
                               t2.station_name,
                               t2.station_id,
                               t4.position_code,
                               t4.position_name,
                               t.dlr_id,
                               t.is_enable,
                               t6.dlr_short_name as dlr_name
                          from t_mdm_org_employee t
                          left join (select emp_id, station_id
                                       from t_mdm_org_employee_station
                                      group by emp_id, station_id) t1 on t.emp_id = t1.emp_id
                          left join t_mdm_org_station t2 on t1.station_id = t2.station_id
                          left join t_cyvatra_sys_position_detail t3 on t2.station_id = t3.station_id
                          left join t_cyvatra_sys_position t4 on t3.position_id = t4.position_id
                          left join t_mdm_org_dlr t6 on t.dlr_id = t6.dlr_id
                         where 1 = 1
                           and t.dlr_id in (select t5.dlr_id
                                              from t_mdm_org_dlr t5
                                             where t5.dlr_id = 'HOST'
                                                or t5.parent_dlr_id = 'HOST')
                           and t4.position_code in
                               (select a.column_value as position_code
                                  from table(STR2VARLIST('VE0005')) a)
                           and t.is_enable = '1'");


            // The exact EMP_NAME equality is the condition that turns the list into an existence
            // check for one name; callers read the returned rows.
            sqlParser.Sql("EMP_NAME"
                , "  AND T.EMP_NAME = @EMP_NAME");
          

            return sqlParser.Query(dicParam);

        }


        /// <summary>
        /// Finds the dealer organisations that match a short name, limited to sales brands assigned
        /// to an employee account, and returns one row per distinct dealer.
        /// </summary>
        public DataTable ExistDeliverDlr_Short_Name(
            IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlParser = new SqlQueryParser();
            // The innermost view pairs each dealer with its sales brands (RELATION_TYPE = 0).
            // Every *_ORDER_NO alias copies the same DLR.ORDER_NO. The NVL defaults replace
            // missing area names and IDs, so such dealers still group and sort. The text stops
            // inside an open IN subquery, so the next fragments must be appended in exactly this
            // order to close it.
            sqlParser.Sql(@"SELECT DLR_ID,
                               DLR_CODE,
                               DLR_SHORT_NAME,
                               DLR_FULL_NAME,
                               DLR_SORT,
                               ORG_TYPE,
                               COMP_TYPE,
                               BIG_AREA_NAME,
                               SMALL_AREA_NAME,
                               BIG_AREA_ID,
                               SMALL_AREA_ID,
                               IS_ENABLE,
                               T.BIG_AREA_ORDER_NO,
                               T.SMALL_AREA_ORDER_NO,
                               T.DLR_ORDER_NO
                          FROM (SELECT DLR.DLR_ID,
                                       DLR.DLR_CODE,
                                       DLR.DLR_SHORT_NAME,
                                       DLR.DLR_FULL_NAME,
                                       D.ORG_TYPE,
                                       D.COMP_TYPE,
                                       D.DLR_SORT,
                                       NVL(DLR.BIG_AREA_NAME, '未知大区') BIG_AREA_NAME,
                                       NVL(DLR.SMALL_AREA_NAME, '未知小区') SMALL_AREA_NAME,
                                       NVL(DLR.BIG_AREA_ID, 'NABIG') BIG_AREA_ID,
                                       NVL(DLR.SMALL_AREA_ID, 'NASMALL') SMALL_AREA_ID,
                                       DLR.IS_ENABLE,
                                       DLR.CAR_SALE_BRAND_CODE,
                                       DLR.BIG_AREA_ORDER_NO,
                                       DLR.SMALL_AREA_ORDER_NO,
                                       DLR.DLR_ORDER_NO,
                                       DLR.CAR_BRAND_CODE
                                  FROM (SELECT /*ABC:  专营店销售品牌信息视图,只用于整车基础数据维护功能点*/
                                         REL.CAR_BRAND_CODE AS CAR_SALE_BRAND_CODE, /*销售品牌编号*/
                                         (SELECT CB.CAR_BRAND_CN
                                            FROM T_MDM_CAR_BRAND CB
                                           WHERE CB.CAR_BRAND_CODE = REL.CAR_BRAND_CODE) CAR_SALE_BRAND_CN, /*销售品牌名称*/
                                         DLR.BIG_AREA_ID,
                                         DLR.BIG_AREA_CODE, /*大区编码*/
                                         DLR.BIG_AREA_NAME, /*大区名称*/
                                         DLR.SMALL_AREA_ID,
                                         DLR.SMALL_AREA_CODE, /*小区编码*/
                                         DLR.SMALL_AREA_NAME, /*小区名称*/
                                         DLR.DLR_ID,
                                         DLR.DLR_CODE, /*专营店编码*/
                                         DLR.DLR_SHORT_NAME, /*专营店简称*/
                                         DLR.DLR_FULL_NAME, /*专营店全称*/
                                         DLR.CAR_BRAND_CODE, /*主营品牌编码*/
                                         (SELECT CB.CAR_BRAND_CN
                                            FROM T_MDM_CAR_BRAND CB
                                           WHERE CB.CAR_BRAND_CODE = DLR.CAR_BRAND_CODE) CAR_BRAND_CN, /*主营品牌名称*/
                                         DLR.ORDER_NO, /*专营店排列顺序*/
                                         DLR.IS_ENABLE, /*专营店使用状态*/
                                         DLR.ORDER_NO AS ZONE_ORDER_NO, /*地区排列顺序*/
                                         DLR.ORDER_NO AS BIG_AREA_ORDER_NO, /*大区排列顺序*/
                                         DLR.ORDER_NO AS SMALL_AREA_ORDER_NO, /*小区排列顺序*/
                                         DLR.ORDER_NO AS PROVINCE_ORDER_NO, /*省份排列顺序*/
                                         DLR.ORDER_NO AS CITY_ORDER_NO, /*城市排列顺序*/
                                         DLR.ORDER_NO AS DLR_ORDER_NO /*专营店排列顺序*/
                                          FROM V_CYVATRA_DLR_ORG_VE DLR, V_CYVATRA_ORG_BRAND_RELATION REL
                                         WHERE REL.DLR_ID = DLR.DLR_ID
                                           AND REL.RELATION_TYPE = 0 /*销售品牌*/
                                        ) DLR
                                  JOIN T_MDM_ORG_DLR D ON D.DLR_ID = DLR.DLR_ID
                                 WHERE DLR.CAR_SALE_BRAND_CODE IN
                                       (SELECT BR.CAR_BRAND_CODE
                                          FROM T_MDM_ORG_EMPLOYEE_BR BR
                                          JOIN T_MDM_ORG_EMPLOYEE EMP ON EMP.EMP_ID = BR.EMP_ID
                                          JOIN T_MDM_ORG_ACCOUNT A ON A.EMP_ID = EMP.EMP_ID
                        ");

            // This WHERE is the only filter inside the brand subquery and is tied to USER_ID. It
            // restricts the brands to those linked to that login.
            sqlParser.Sql("USER_ID", @"                 WHERE A.LOGIN_ID = @USER_ID");
            // Closes the brand subquery and the outer derived table T. WHERE 1 = 1 gives the AND
            // fragments that follow a place to attach.
            sqlParser.Sql(@"                 GROUP BY A.LOGIN_ID, BR.CAR_BRAND_CODE)) T
                         WHERE 1 = 1
                        ");
            // The CAR_BRAND_CODE value is placed inside an IN list to narrow the sales brands
            // further.
            sqlParser.Sql("CAR_BRAND_CODE", @"   AND CAR_SALE_BRAND_CODE IN (@CAR_BRAND_CODE)");
            // The literals make the first branch always false and the second always true, so in
            // effect only organisations with COMP_TYPE 'D' pass.
            sqlParser.Sql(@"   AND (('1' = '0' AND T.COMP_TYPE IN ('D', 'P')) OR
                               ('0' = '0' AND T.COMP_TYPE IN ('D')))
                        ");
            // Exact match on the dealer short name; without it the query lists every dealer that
            // passes the other filters.
            sqlParser.Sql("DLR_NAME", @"   AND DLR_SHORT_NAME = @DLR_NAME");
            // Grouping by every selected column collapses the duplicate rows that arise when a
            // dealer has several sales brands. The ORDER BY sorts by the NVL-defaulted area names,
            // then by dealer ID.
            sqlParser.Sql(@" GROUP BY DLR_ID,
                                  DLR_CODE,
                                  DLR_SHORT_NAME,
                                  DLR_FULL_NAME,
                                  ORG_TYPE,
                                  COMP_TYPE,
                                  DLR_SORT,
                                  BIG_AREA_NAME,
                                  SMALL_AREA_NAME,
                                  BIG_AREA_ID,
                                  SMALL_AREA_ID,
                                  IS_ENABLE,
                                  T.BIG_AREA_ORDER_NO,
                                  T.SMALL_AREA_ORDER_NO,
                                  T.DLR_ORDER_NO
                         ORDER BY BIG_AREA_NAME, SMALL_AREA_NAME, DLR_ID
                        ");

            return sqlParser.Query(dicParam);
        }

        /// <summary>
        /// Looks up lookup values of type 'VE0013', optionally narrowed to one value name, and
        /// returns every column of the matching rows.
        /// </summary>
        public DataTable ExistCustType(
            IDictionary<string, string> dicParam)
        {
            SqlQueryParser sqlParser = new SqlQueryParser();
            // SELECT * returns every column of T_CYVATRA_LOOKUP_VALUE, so the shape of the
            // returned table follows that table's definition.
            sqlParser.Sql(@"SELECT *
                          FROM T_CYVATRA_LOOKUP_VALUE T
                         WHERE T.LOOKUP_TYPE_CODE = 'VE0013'
                        ");
            // Exact name match; when CUST_TYPE_NAME is supplied, an empty result means that name
            // is not a value of this lookup type.
            sqlParser.Sql("CUST_TYPE_NAME"
                , "   AND T.LOOKUP_VALUE_NAME = @CUST_TYPE_NAME");

            return sqlParser.Query(dicParam);
        }
    }
}
