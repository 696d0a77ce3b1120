/*
 * Builds and runs parameterised SQL for member cards, card degrees, credit-card discounts and
 * consumption, and the balance tables used for point conversion. Query methods return DataTables,
 * and the two credit-consume writers return the count from SqlQueryParser.Update. Each query
 * method creates a fresh SqlQueryParser, appends a fixed base statement, then appends filter
 * fragments paired with parameter keys, and finally calls Query with the caller's dictionary,
 * which supplies the @-parameter values. The writers instead call the static Update inside a
 * DbTransaction the caller passes in. No state is kept between calls.
 */
using System.Collections.Generic;
using EVRILIO.Tools;
using System.Data;

namespace EVRILIO.DataAccess.Common.DC
{
    /// <summary>
    /// 会员帮忙
    /// </summary>
    public class DMemberHelperService
    {
        /// <summary>
        /// 根据传参查询会员信息
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryMemberInfo(IDictionary<string, string> dicParam)
        {
            SqlQueryParser p = new SqlQueryParser();
            // Only cards with STATE '0' are read. Each keyed fragment starts with AND, so it can
            // follow that WHERE clause directly and in any order.
            p
            .Sql(@"SELECT A.VIN, /*VIN码*/
                           A.IC_CARD_NO, /*会员卡号*/
                           A.CARD_DEGREE_CODE, /*卡级别*/
                           A.CARD_DEGREE_NAME, /*卡级别名称*/
                           A.DLR_CODE /*一网编码*/      
                      FROM T_MDM_DCRM_CARD_INFO A
                     WHERE A.STATE = '0'
                        ")
            .Sql("VIN", "   AND A.VIN = @VIN")
            .Sql("IC_CARD_NO", "   AND A.IC_CARD_NO = @IC_CARD_NO");

            // dicParam supplies the values for @VIN and @IC_CARD_NO named in the fragments above.
            DataTable myTable = p.Query(dicParam);

            return myTable;
        }

        /// <summary>
        /// 查询卡级别信息
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryCardDegreeInfo(IDictionary<string, string> dicParam)
        {
            SqlQueryParser p = new SqlQueryParser();
            // Several columns are renamed (ACCE_BUY_DISC to ACCE_BUY_DISCOUNT, WORK_DISC to
            // WI_DISCOUNT, OTHER_DISC to OTHER_DISCOUNT), so callers must read the alias names.
            // CAR_BRAND_CODE is a constant empty column, and NVL turns a null IS_TO_POINT into
            // '0'. WHERE 1 = 1 lets every optional fragment begin with AND.
            p
            .Sql(@"SELECT A.CARD_DEGREE_CODE, /*会员卡级别编码*/
                               A.CARD_DEGREE_NAME, /*会员卡级别名称*/
                               A.ACCE_BUY_DISC AS ACCE_BUY_DISCOUNT, /*精品购买折扣*/
                               A.ACCE_SALE_DISC AS ACCE_SALE_DISCOUNT, /*精品外销折扣*/
                               A.WORK_DISC AS WI_DISCOUNT, /*工时折扣*/
                               A.PART_DISC, /*维修零件折扣*/
                               A.OTHER_DISC OTHER_DISCOUNT, /*其他折扣*/
                               A.AVAILABLEDATE, /*有效期*/
                               A.BALANCE_MODULUS, /*结算系数*/
                               '' AS CAR_BRAND_CODE, /*车辆品牌编码*/
                               A.DEGREE_SOURCE, /*级别来源：1PV;0专营店*/
                               NVL(A.IS_TO_POINT, '0') IS_TO_POINT, /*是否折扣转积分 0不转 1转*/
                               A.DLR_CODE, /*专营店编码*/
                               A.POINT_TYPE, /*积分类型 1厂家 2专营店*/
                               A.TO_POINT_RATE /*转换比例*/
                          FROM T_MDM_DCRM_CARD_DEGREE A /*专营店卡级别信息表*/
                         WHERE 1 = 1
                           AND A.IS_ENABLE = '1'
                        ")
            .Sql("CARD_DEGREE_CODE", "   AND A.CARD_DEGREE_CODE = @CARD_DEGREE_CODE")
            .Sql("DLR_CODE", "   AND A.DLR_CODE = @DLR_CODE  /*网点编码：一级网点的*/")
            .Sql("DEGREE_SOURCE", "   AND A.DEGREE_SOURCE = @DEGREE_SOURCE /*级别来源：1PV;0专营店*/");

            // Only enabled degrees come back, because IS_ENABLE = '1' sits in the base statement
            // and not in an optional fragment.
            DataTable myTable = p.Query(dicParam);

            return myTable;
        }

        /// <summary>
        /// 查询信用卡折扣信息
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryCreditDiscount(IDictionary<string, string> dicParam)
        {
            SqlQueryParser p = new SqlQueryParser();
            // For each PAY_TYPE, returns the lowest discount among the credit-card degrees that
            // this member's cards hold. A card matches when its BANK_CODE joined with CREDIT_DGREE
            // equals a degree row's BANK_CODE joined with CARD_DEGREE_CODE. For example, degree
            // rows with PART_DISC 0.9 and 0.85 give 0.85. If every PART_DISC in the group is null,
            // NVL returns 1.
            p
            .Sql(@"SELECT NVL(MIN(B.PART_DISC), 1) PART_DISC, /*备件折扣*/
                               NVL(MIN(B.WORK_DISC), 1) WORK_DISC, /*工时折扣*/
                               NVL(MIN(B.ACCE_BUY_DISC), 1) ACCE_BUY_DISC, /*精品销售折扣*/
                               B.PAY_TYPE, /*业务类别*/
                               '1' DISCOUNT_TYPE /*折扣类型：1信用卡；2生日*/
                          FROM T_MDM_DCRM_CREDIT_DEGREE B
                         WHERE 1 = 1
                           AND B.BANK_CODE || B.CARD_DEGREE_CODE IN (SELECT A.BANK_CODE || A.CREDIT_DGREE 
                                                             FROM T_MDM_DCRM_CREDIT_INFO A
                                                            WHERE A.CREDIT_STATE IN ('1', '3', '4')
                        ")
            .Sql("IC_CARD_NO", "                                      AND A.IC_CARD_NO = @IC_CARD_NO /*会员卡号*/")
            .Sql(@"                                   )
                         GROUP BY B.PAY_TYPE
                        ");

            // One row per PAY_TYPE. Every row carries the constant DISCOUNT_TYPE '1'.
            DataTable myTable = p.Query(dicParam);

            return myTable;
        }

        /// <summary>
        /// 查询零件明细积分转换
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryRepairBalancePointChange(IDictionary<string, string> dicParam)
        {
            SqlQueryParser p = new SqlQueryParser();
            // This statement has no WHERE of its own. The keyword comes with the BUSSINISS_KEY
            // fragment, and the MAIN_KEY and DLR_CODE fragments start with AND. They depend on
            // following it, so the call order must stay as it is.
            p
            .Sql(@"SELECT D.IC_CARD_NO /*会员卡号*/
                          FROM T_FI_BU_ME_REPAIR_BALANCE D
                        ")
            .Sql("BUSSINISS_KEY", " WHERE D.REPAIR_ORDER_CODE = @BUSSINISS_KEY /*派工单ID*/")
            .Sql("MAIN_KEY", "   AND D.BALANCE_ORDER_CODE = @MAIN_KEY /*结算单ID*/")
            .Sql("DLR_CODE", "   AND D.CONSUME_DLR_CODE = @DLR_CODE /*专营店编码*/");

            DataTable myTable = p.Query(dicParam);

            return myTable;
        }

        /// <summary>
        /// 查询套餐明细积分转换
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryComboPointChange(IDictionary<string, string> dicParam)
        {
            SqlQueryParser p = new SqlQueryParser();
            // Unlike the repair, accessory and insurance queries, this base ends in WHERE 1=1.
            // Each keyed fragment here is therefore a standalone AND condition.
            p.Sql(@" SELECT b.ic_card_no  FROM T_FI_BU_ME_COMBO_BALANCE B where 1=1 
                        ")
            .Sql("BUSSINISS_KEY", " AND B.COMBO_SALE_CODE = @BUSSINISS_KEY /*派工单ID*/")
            .Sql("MAIN_KEY", "   AND B.COMBO_BALANCE_CODE = @MAIN_KEY /*结算单ID*/")
            .Sql("DLR_CODE", "   AND B.CONSUME_DLR_CODE = @DLR_CODE /*专营店编码*/");

            DataTable myTable = p.Query(dicParam);

            return myTable;
        }

        /// <summary>
        /// 查询精品明细积分转换
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryAccBalancePointChange(IDictionary<string, string> dicParam)
        {
            SqlQueryParser p = new SqlQueryParser();
            // Besides the card number, returns the pure and non-pure accessory amounts and the PV
            // and DLR points used, all read from the accessory balance row.
            p
            .Sql(@"SELECT D.IC_CARD_NO /*会员卡号*/,
                                D.PURE_AMOUNT, /*纯正精品金额 */
                               D.ACCESSORY_AMOUNT, /*非纯正精品金额 */
                              D.ACCE_USE_PV_POINT, /*精品使用PV积分 */
                              D.ACCE_USE_DLR_POINT /*精品使用DLR积分 */
                          FROM T_FI_BU_ME_ACC_BALANCE D
                        ")
            .Sql("BUSSINISS_KEY", " WHERE D.ACCE_ORDER_CODE = @BUSSINISS_KEY /*精品销售单号*/")
            .Sql("MAIN_KEY", "   AND D.ACCE_BALANCE_CODE = @MAIN_KEY /*结算单号*/")
            .Sql("DLR_CODE", "   AND D.CONSUME_DLR_CODE = @DLR_CODE /*专营店编码*/");

            DataTable myTable = p.Query(dicParam);

            return myTable;
        }

        /// <summary>
        /// 查询保险明细积分转换
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryInsureBalancePointChange(IDictionary<string, string> dicParam)
        {
            SqlQueryParser p = new SqlQueryParser();
            // Same shape as the repair query, against the insurance balance table. The WHERE
            // keyword lives in the BUSSINISS_KEY fragment.
            p
            .Sql(@"SELECT D.IC_CARD_NO /*会员卡号*/
                          FROM T_FI_BU_ME_INSURE_BALANCE D
                        ")
            .Sql("BUSSINISS_KEY", " WHERE D.INSURE_ORDER_CODE = @BUSSINISS_KEY /*精品销售单号*/")
            .Sql("MAIN_KEY", "   AND D.INSURE_BALANCE_CODE = @MAIN_KEY /*结算单号*/")
            .Sql("DLR_CODE", "   AND D.CONSUME_DLR_CODE = @DLR_CODE /*专营店编码*/");

            DataTable myTable = p.Query(dicParam);

            return myTable;
        }

        /// <summary>
        /// 查询会员信用卡信息
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryCreditCard(IDictionary<string, string> dicParam)
        {
            SqlQueryParser p = new SqlQueryParser();
            // The indexer requires SCENE_CODE to be present in dicParam. Under the IDictionary
            // contract a missing key throws KeyNotFoundException rather than falling to the else
            // branch.
            if (dicParam["SCENE_CODE"] == "SE001")
            {
                // The three keyed fragments right after the LEFT JOIN are added before " WHERE
                // 1=1", so they extend the join's ON condition rather than the WHERE. A card with
                // no matching consume row for that balance order or scene is still returned, and
                // its CONSUME_AMOUNT becomes 0.00 through NVL. Moving these fragments after WHERE
                // would drop such cards.
                p
                .Sql(@"SELECT  
                                   C.IC_CARD_NO, /*会员卡号*/
                                   C.BANK_CODE, /*信用卡编码*/ 
                                    C.CARD_DEGREE_NAME CARD_NAME, /*信用卡名称*/ 
                                   D.CARD_DEGREE_CODE  , /*信用卡级别编码*/
                                   D.CARD_DEGREE_NAME , /*信用卡级别名称*/ 
                                   nvl(B.CONSUME_AMOUNT, 0.00) CONSUME_AMOUNT /*消费金额*/
                              FROM t_mdm_dcrm_credit_info C
                              join T_MDM_DCRM_CREDIT_DEGREE d
                                on c.CREDIT_DGREE = d.card_degree_code
                                   and c.dlr_id=d.dlr_id
                              LEFT JOIN T_FI_BU_CREDIT_CONSUME B
                                ON C.BANK_CODE = B.CREDIT_CODE
                               AND C.IC_CARD_NO = B.CARD_NO
                        ")
                 .Sql("BALANCE_ORDER_CODE", "   AND B.BALANCE_ORDER_CODE = @BALANCE_ORDER_CODE")
                .Sql("BUSINESS_ORDER_CODE", "   AND B.BUSINESS_ORDER_CODE = @BUSINESS_ORDER_CODE")
                .Sql("SCENE_CODE", "   AND B.SCENE_CODE = @SCENE_CODE")
                .Sql(" WHERE  1=1     ")
                 .Sql("IC_CARD_NO", "   AND C.IC_CARD_NO = @IC_CARD_NO")
                .Sql("DLR_ID", "   AND C.DLR_ID = @DLR_ID");
            }
            else
            {
                // For any other scene, no consumption table is joined, and CONSUME_AMOUNT is the
                // constant 0 for every card.
                p
                .Sql(@"SELECT  
                                 C.IC_CARD_NO, /*会员卡号*/
                                 C.BANK_CODE, /*信用卡编码*/ 
                                 C.CARD_DEGREE_NAME CARD_NAME, /*信用卡名称*/ 
                                d.CARD_DEGREE_CODE, /*信用卡级别编码*/
                                d.CARD_DEGREE_NAME, /*信用卡级别名称*/
                                 0 CONSUME_AMOUNT /*消费金额*/
                            FROM T_MDM_DCRM_CREDIT_INFO C
                            JOIN T_MDM_DCRM_CREDIT_DEGREE D
                              ON C.CREDIT_DGREE = D.CARD_DEGREE_CODE
                             AND C.DLR_ID = D.DLR_ID
                     WHERE 1=1
                        ")
                 .Sql("IC_CARD_NO", "   AND C.IC_CARD_NO = @IC_CARD_NO")
                .Sql("DLR_ID", "   AND C.DLR_ID = @DLR_ID");
            }

            DataTable myTable = p.Query(dicParam);

            return myTable;
        }

        /// <summary>
        /// 删除会员信用卡消费信息
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int DeleteCreditConsume(System.Data.Common.DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Deletes consume rows only where card number, balance order and scene all match. The
            // trailing names are the three @-parameters in the statement. The caller's
            // DbTransaction is passed through, and the returned count is what Update reports.
            int myCnt = SqlQueryParser.Update(@"DELETE FROM T_FI_BU_CREDIT_CONSUME C
               WHERE C.CARD_NO = @CARD_NO /*会员卡号*/
                 AND C.BALANCE_ORDER_CODE = @BALANCE_ORDER_CODE  /*结算单号*/
                 AND C.SCENE_CODE = @SCENE_CODE  /*场景号*/", dicParam, tran, "CARD_NO", "BALANCE_ORDER_CODE", "SCENE_CODE");
            return myCnt;
        }

        /// <summary>
        /// 插入行数据
        /// </summary>
        /// <param name="tran"></param>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public int InsertCreditConsume(System.Data.Common.DbTransaction tran, IDictionary<string, string> dicParam)
        {
            // Writes one consume row with 12 columns. USER_ID fills both CREATOR and MODIFIER, so
            // it appears twice in the SQL but once among the 11 trailing parameter names. The
            // insert runs in the transaction the caller passes.
            int myCnt = SqlQueryParser.Update(@"INSERT INTO  T_FI_BU_CREDIT_CONSUME A 	/*会员信用卡消费信息表*/
              (
              	 A.CARD_NO,
              	 A.CREDIT_NAME,
              	 A.CREDIT_CODE,
              	 A.CREDIT_DGREE,
              	 A.SCENE_CODE,
              	 A.BALANCE_ORDER_CODE,
              	 A.BUSINESS_ORDER_CODE,
              	 A.CONSUME_AMOUNT,
              	 A.REMARK,
              	 A.DLR_ID,
              	 A.CREATOR,
              	 A.MODIFIER
              )
              VALUES
              (
              	@CARD_NO,	/*CARD_NO:会员卡号*/
              	@CREDIT_NAME,	/*CREDIT_NAME:信用卡名称*/
              	@CREDIT_CODE,	/*CREDIT_CODE:信用卡编码*/
              	@CREDIT_DGREE,	/*CREDIT_DGREE:信用卡级别*/
              	@SCENE_CODE,	/*SCENE_CODE:场景字段*/
              	@BALANCE_ORDER_CODE,	/*BALANCE_ORDER_CODE:结算单编号  结算单编号如结算单*/
              	@BUSINESS_ORDER_CODE,	/*BUSINESS_ORDER_CODE:业务单据编号  业务单据编号 如派工单*/
              	@CONSUME_AMOUNT,	/*CONSUME_AMOUNT:消费金额*/
              	@REMARK,	/*REMARK:备注*/
              	@DLR_ID,	/*DLR_ID:专营店ID*/
              	@USER_ID,	/*CREATOR:创建人*/
              	@USER_ID	/*MODIFIER:最后更新人员*/
              )", dicParam, tran, "CARD_NO", "CREDIT_NAME", "CREDIT_CODE", "CREDIT_DGREE", "SCENE_CODE", "BALANCE_ORDER_CODE", "BUSINESS_ORDER_CODE", "CONSUME_AMOUNT", "REMARK", "DLR_ID", "USER_ID");
            return myCnt;
        }

        /// <summary>
        /// 查询是否有维修套餐：业务项目都是为专营店指定的表层工时时，维修单中选择了此专营店作为“提供施工的专营店”的维修套餐，在结算单列表中显示
        /// 时的工时信息只显示专营店的名称，和其工时信息
        /// </summary>
        /// <param name="dicParam"></param>
        /// <returns></returns>
        public DataTable QueryMaintainGroupFlag(IDictionary<string, string> dicParam)
        {
            SqlQueryParser p = new SqlQueryParser();
            // Returns the WI_CODE of special work items (SPECIAL_WI_FLAG '1') from maintenance
            // groups whose sale id matches a repair work item's non-null SERVICE_PACKAGE_CODE.
            // Those groups can be narrowed by dealer and by repair order.
            p
            .Sql(@"SELECT W.WI_CODE
                              FROM T_SE_DB_MAINTAIN_GROUP_WI W
                              JOIN T_SE_BU_MAINTAIN_GROUP B
                                ON W.MAINTAIN_GROUP_ID = B.MAINTAIN_GROUP_ID
                              JOIN T_SE_BU_REPAIR_WI R
                                ON R.SERVICE_PACKAGE_CODE = B.MAINTAIN_GROUP_SALE_ID
                             WHERE W.SPECIAL_WI_FLAG = '1'
                               AND R.SERVICE_PACKAGE_CODE IS NOT NULL
                        ")

            .Sql("DLR_ID", "   AND B.DLR_ID = @DLR_ID")
            .Sql("REPAIR_ORDER_CODE", "   AND R.REPAIR_ORDER_CODE = @REPAIR_ORDER_CODE");
            DataTable myTable = p.Query(dicParam);
            return myTable;
        }
    }
}
