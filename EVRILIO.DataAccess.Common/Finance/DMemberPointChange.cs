/*
 * Data access for member-point payment scenes, the pending exception bills (WAITBILL) recorded
 * against them, and stored-procedure calls that push balances back. Scene and waitbill reads
 * attach each AND filter to a parameter name, so the filters used follow the caller's dictionary.
 * Waitbills are voided by setting IS_ENABLE to '0' with a new SYS_GUID control value, matched on
 * scene, business key and dealer, rather than deleted. Each UpLoad method copies dictionary
 * fields, in order, onto the parameters of one stored procedure named in a text descriptor and
 * returns the result of DBVairable.CallStoredProcedure. Every method can run on a caller's
 * transaction.
 */
using System.Collections.Generic;
using System.Data.Common;


using System.Data;
using EVRILIO.CacheData;


using EVRILIO.Tools;

using System.Collections;
namespace EVRILIO.DataAccess.Common.Finance
{
    /// <summary>
    /// Holds no state; each call builds its own SqlQueryParser or uses a static helper.
    /// </summary>
    public class DMemberPointChange
    {
        #region 会员积分收款场景处理

        /// <summary>
        /// 查询对象数据-会员积分收款场景
        /// </summary>
        /// <param name="dicParam">查询条件</param>
        /// <param name="tran">数据库事务</param>
        /// <returns>查询结果集</returns>
        public DataTable GetSceneInfo(IDictionary<string, string> dicParam, DbTransaction tran = null)
        {
            // 初始化数据库操作类
            SqlQueryParser sqlParser = new SqlQueryParser();
            // DECODE shows IS_ENABLE '1' as 启用 and any other value, NULL included, as 停用.
            sqlParser.Sql(@"SELECT 	 A.MEMBER_SCENE_ID,	/*场景表ID*/
                        	 A.SCENE_PARENT_CODE,	/*场景大类编码*/
                        	 A.SCENE_PARENT_NAME,	/*场景大类中文名*/
                        	 A.SCENE_CODE,	/*场景编码  场景小类编码*/
                        	 A.SCENE_NAME,	/*场景名称  场景小类中文名*/
                        	 A.REMARK,	/*备注*/
                        	 A.CAR_BRAND_CODE,	/*车辆品牌编码*/
                        	 A.IS_ENABLE,	/*是否可用*/
                        	 DECODE( A.IS_ENABLE, '1', '启用', '停用') IS_ENABLE_NAME,	/*是否可用*/
                        	 A.UPDATE_CONTROL_ID	/*并发控制字段*/
                        FROM  T_FI_BU_MEMBER_SCENE A 	/*会员积分收款场景表*/
                        WHERE 1=1 
                        ");
            // 如果没有提供查询条件,则全部查询
            sqlParser.Sql("SCENE_PARENT_CODE", " AND  A.SCENE_PARENT_CODE=@SCENE_PARENT_CODE	");
            // The filters combine with AND, so passing both codes narrows the result to one parent
            // and scene pair.
            sqlParser.Sql("SCENE_CODE", " AND  A.SCENE_CODE=@SCENE_CODE");


            // 调用默认查询方法,完成查询
            return sqlParser.Query(dicParam, tran);
        }

        #endregion

        #region 会员积分收款异常表数据处理

        /// <summary>
        /// 查询对象数据-会员积分收款异常表
        /// </summary>
        /// <param name="dicParam">查询条件</param>
        /// <param name="tran">数据库事务</param>
        /// <returns>查询结果集</returns>
        public DataTable GetWaitBill(IDictionary<string, string> dicParam, DbTransaction tran = null)
        {
            // 初始化数据库操作类
            SqlQueryParser sqlParser = new SqlQueryParser();
            // The base query has no IS_ENABLE condition, so voided rows come back unless the
            // IS_ENABLE filter is used.
            sqlParser.Sql(@"SELECT 	 A.WAITBILL_ID,	/*异常单据ID  场景表ID*/
                        	 A.SCENE_CODE,	/*场景编码*/
                        	 A.BUSINESS_KEY,	/*单据业务关键字*/
                        	 A.MAIN_KEY,	/*单据主关键字*/
                        	 A.USE_PV_POINT,	/*使用PV积分  厂家积分*/
                        	 A.USE_DLR_POINT,	/*使用专营店积分  专营店积分*/
                        	 A.USE_CARD_AMOUNT,	/*使用卡余额  卡余额*/
                        	 A.FACT_RECEIVED_AMOUNT,	/*实收金额*/
                        	 A.DLR_ID,	/*专营店ID*/
                        	 A.DLR_CODE,	/*专营店编码*/
                        	 A.IS_ENABLE,	/*是否可用*/
                        	 A.UPDATE_CONTROL_ID	/*并发控制字段*/
                        FROM  T_FI_BU_MEMBER_WAITBILL A 	/*会员积分收款异常单据表*/
                        WHERE 1=1 
                        ");

            // 如果没有提供查询条件,则全部查询
            sqlParser.Sql("SCENE_CODE", " AND  A.SCENE_CODE=@SCENE_CODE	");
            sqlParser.Sql("BUSINESS_KEY", " AND  A.BUSINESS_KEY=@BUSINESS_KEY	");
            sqlParser.Sql("MAIN_KEY", " AND  A.MAIN_KEY=@MAIN_KEY	");
            sqlParser.Sql("DLR_ID", " AND  A.DLR_ID=@DLR_ID	");
            sqlParser.Sql("IS_ENABLE", " AND  A.IS_ENABLE=@IS_ENABLE	");


            // 调用默认查询方法,完成查询
            return sqlParser.Query(dicParam, tran);
        }

        /// <summary>
        /// 更新会员积分异常单，将其作废
        /// </summary>
        /// <param name="dicParam">更新参数</param>
        /// <param name="tran">数据库事务</param>
        /// <returns>影响行数</returns>
        public int UpdateWaitBill(IDictionary<string, string> dicParam, DbTransaction tran = null)
        {
            // 执行更新语句，返回影响行数
            int ret = SqlQueryParser.Update(@"UPDATE  T_FI_BU_MEMBER_WAITBILL A 	/*会员积分收款异常单据表*/
              SET  A.IS_ENABLE='0',	/*是否可用*/
               A.UPDATE_CONTROL_ID=SYS_GUID()	/*并发控制字段*/
              WHERE  A.SCENE_CODE=@SCENE_CODE	
               AND  A.BUSINESS_KEY=@BUSINESS_KEY	
               AND  A.DLR_ID=@DLR_ID	", dicParam, tran, "SCENE_CODE", "BUSINESS_KEY", "DLR_ID");

            // 返回影响行数
            return ret;
        }

        /// <summary>
        /// 新增会员积分异常单
        /// </summary>
        /// <param name="dicParam">新增参数</param>
        /// <param name="tran">数据库事务</param>
        /// <returns>影响行数</returns>
        public int InsertWaitBill(IDictionary<string, string> dicParam, DbTransaction tran = null)
        {
            // 执行插入语句，返回影响行数
            int ret = SqlQueryParser.Update(@"INSERT INTO  T_FI_BU_MEMBER_WAITBILL A 	/*会员积分收款异常单据表*/
              (
              	 A.WAITBILL_ID,
              	 A.SCENE_CODE,
              	 A.BUSINESS_KEY,
              	 A.MAIN_KEY,
              	 A.USE_PV_POINT,
              	 A.USE_DLR_POINT,
              	 A.USE_CARD_AMOUNT,
              	 A.FACT_RECEIVED_AMOUNT,
              	 A.DLR_ID,
              	 A.DLR_CODE,
              	 A.CREATOR,
              	 A.CREATED_DATE,
              	 A.MODIFIER,
              	 A.LAST_UPDATED_DATE,
              	 A.IS_ENABLE,
              	 A.UPDATE_CONTROL_ID
              )
              VALUES
              (
              	SYS_GUID(),	/*WAITBILL_ID:异常单据ID  场景表ID*/
              	@SCENE_CODE,	/*SCENE_CODE:场景编码*/
              	@BUSINESS_KEY,	/*BUSINESS_KEY:单据业务关键字*/
              	@MAIN_KEY,	/*MAIN_KEY:单据主关键字*/
              	@USE_PV_POINT,	/*USE_PV_POINT:使用PV积分  厂家积分*/
              	@USE_DLR_POINT,	/*USE_DLR_POINT:使用专营店积分  专营店积分*/
              	@USE_CARD_AMOUNT,	/*USE_CARD_AMOUNT:使用卡余额  卡余额*/
              	@FACT_RECEIVED_AMOUNT,	/*FACT_RECEIVED_AMOUNT:实收金额*/
              	@DLR_ID,	/*DLR_ID:专营店ID*/
              	@DLR_CODE,	/*DLR_CODE:专营店编码*/
              	@USER_ID,	/*CREATOR:创建人*/
              	SYSDATE,	/*CREATED_DATE:创建时间*/
              	@USER_ID,	/*MODIFIER:最后更新人员*/
              	SYSDATE,	/*LAST_UPDATED_DATE:最后更新时间*/
              	1,	/*IS_ENABLE:是否可用*/
              	SYS_GUID()	/*UPDATE_CONTROL_ID:并发控制字段*/
              )", dicParam, tran, "SCENE_CODE", "BUSINESS_KEY", "MAIN_KEY", "USE_PV_POINT", "USE_DLR_POINT", "USE_CARD_AMOUNT", "FACT_RECEIVED_AMOUNT", "DLR_ID", "DLR_CODE", "USER_ID");

            // A zero row count is raised as ConcurrencyException rather than returned. SYS_GUID
            // supplies both WAITBILL_ID and UPDATE_CONTROL_ID, USER_ID fills CREATOR and MODIFIER,
            // and IS_ENABLE starts at 1.
            if (ret <= 0)
            {
                throw new ConcurrencyException();
            }

            // 返回影响行数
            return ret;
        }
        #endregion

        #region 还原余额

        /// <summary>
        /// Calls P_SE_IFS_DCRM_JK164 with MAIN_KEY as V_BALANCE_CODE and BUSINESS_KEY as
        /// V_COMBO_ORDER_CODE, because the values array follows the descriptor's parameter order.
        /// Every key read here, StaticConstant.UNIQUE_FLAG included, must be present, since a
        /// Dictionary indexer throws KeyNotFoundException on a missing key.
        /// </summary>
        public IDictionary<string, object> UpLoadComboBalance(DbTransaction tran, IDictionary<string, string> iDic)
        {
            string MAIN_KEY = iDic["MAIN_KEY"];
            string BUSINESS_KEY = iDic["BUSINESS_KEY"];
            string DLR_ID = iDic["DLR_ID"];
            string SCENE_CODE = iDic["SCENE_CODE"];
            // Between hyphens, the descriptor gives the procedure name, then
            // NAME:TYPE:DIRECTION:SIZE entries, then the execution mode. The cast throws
            // InvalidCastException if the call returns another dictionary type.
            return (Dictionary<string, object>)DBVairable.CallStoredProcedure("P_SE_IFS_DCRM_JK164-V_BALANCE_CODE:VARCHAR2:INPUT:50,V_COMBO_ORDER_CODE:VARCHAR2:INPUT:50,V_DLR_ID:VARCHAR2:INPUT:36,V_SCENE_CODE:VARCHAR2:INPUT:20-ExecuteNonQuery",
                    new string[] { MAIN_KEY, BUSINESS_KEY, DLR_ID, SCENE_CODE }, iDic[StaticConstant.UNIQUE_FLAG].ToString(), tran);
        }
        /// <summary>
        /// Same mapping for P_SE_IFS_DCRM_JK158: MAIN_KEY goes to V_BALANCE_CODE and BUSINESS_KEY
        /// to V_ACCE_ORDER_CODE.
        /// </summary>
        public IDictionary<string, object> UpLoadAcceBalance(DbTransaction tran, IDictionary<string, string> iDic)
        {
            string MAIN_KEY = iDic["MAIN_KEY"];
            string BUSINESS_KEY = iDic["BUSINESS_KEY"];
            string DLR_ID = iDic["DLR_ID"];
            string SCENE_CODE = iDic["SCENE_CODE"];
            return (Dictionary<string, object>)DBVairable.CallStoredProcedure("P_SE_IFS_DCRM_JK158-V_BALANCE_CODE:VARCHAR2:INPUT:50,V_ACCE_ORDER_CODE:VARCHAR2:INPUT:50,V_DLR_ID:VARCHAR2:INPUT:36,V_SCENE_CODE:VARCHAR2:INPUT:20-ExecuteNonQuery",
                    new string[] { MAIN_KEY, BUSINESS_KEY, DLR_ID, SCENE_CODE }, iDic[StaticConstant.UNIQUE_FLAG].ToString(), tran);
        }
        /// <summary>
        /// Same mapping for P_SE_IFS_DCRM_JK159, where SCENE_CODE fills the parameter named
        /// V_SCENE.
        /// </summary>
        public IDictionary<string, object> UpLoadRepairBalance(DbTransaction tran, IDictionary<string, string> iDic)
        {
            string MAIN_KEY = iDic["MAIN_KEY"];
            string BUSINESS_KEY = iDic["BUSINESS_KEY"];
            string DLR_ID = iDic["DLR_ID"];
            string SCENE_CODE = iDic["SCENE_CODE"];
            return (Dictionary<string, object>)DBVairable.CallStoredProcedure("P_SE_IFS_DCRM_JK159-V_BALANCE_CODE:VARCHAR2:INPUT:50,V_REPAIR_ORDER_CODE:VARCHAR2:INPUT:50,V_DLR_ID:VARCHAR2:INPUT:36,V_SCENE:VARCHAR2:INPUT:20-ExecuteNonQuery",
                    new string[] { MAIN_KEY, BUSINESS_KEY, DLR_ID, SCENE_CODE }, iDic[StaticConstant.UNIQUE_FLAG].ToString(), tran);
        }
        /// <summary>
        /// Needs only BUSINESS_KEY and DLR_ID, passed as V_REPAIR_ORDER_CODE and V_DLR_ID to
        /// P_SE_IFS_DCRM_JK019; MAIN_KEY and SCENE_CODE are not read.
        /// </summary>
        public IDictionary<string, object> UpLoadReserve(DbTransaction tran, IDictionary<string, string> iDic)
        {
            string BUSINESS_KEY = iDic["BUSINESS_KEY"];
            string DLR_ID = iDic["DLR_ID"];
            return (Dictionary<string, object>)DBVairable.CallStoredProcedure("P_SE_IFS_DCRM_JK019-V_REPAIR_ORDER_CODE:VARCHAR2:INPUT:50,V_DLR_ID:VARCHAR2:INPUT:36-ExecuteNonQuery",
                   new string[] { BUSINESS_KEY, DLR_ID }, iDic[StaticConstant.UNIQUE_FLAG].ToString(), tran);
        }
        /// <summary>
        /// The argument order differs from the other balance methods. BUSINESS_KEY fills
        /// V_INSURE_ORDER_CODE first, MAIN_KEY fills V_BALANCE_CODE, and the scene code comes
        /// before the dealer id.
        /// </summary>
        public IDictionary<string, object> UpLoadInsureBalance(DbTransaction tran, IDictionary<string, string> iDic)
        {
            string MAIN_KEY = iDic["MAIN_KEY"];
            string BUSINESS_KEY = iDic["BUSINESS_KEY"];
            string DLR_ID = iDic["DLR_ID"];
            string SCENE_CODE = iDic["SCENE_CODE"];
            return (Dictionary<string, object>)DBVairable.CallStoredProcedure("P_AI_IFS_DCRM_JK001-V_INSURE_ORDER_CODE:VARCHAR2:INPUT:50,V_BALANCE_CODE:VARCHAR2:INPUT:50,V_SCENE_CODE:VARCHAR2:INPUT:20,V_DLR_ID:VARCHAR2:INPUT:36-ExecuteNonQuery",
                 new string[] { BUSINESS_KEY, MAIN_KEY, SCENE_CODE, DLR_ID }, iDic[StaticConstant.UNIQUE_FLAG].ToString(), tran);
        }
        /// <summary>
        /// Reads the delivery id from the Delivery_ID key and passes the dealer id as the first
        /// procedure argument.
        /// </summary>
        public IDictionary<string, object> VE_UpLoadBalance_107(DbTransaction tran, IDictionary<string, string> iDic)
        {
            string MAIN_KEY = iDic["Delivery_ID"];
            string DLR_ID = iDic["DLR_ID"];
            // Fixed scene code, so any SCENE_CODE in the dictionary is ignored.
            string SCENE_CODE = "107";
            return (Dictionary<string, object>)DBVairable.CallStoredProcedure("P_VE_IS_Delivery_TODCRM-V_DLR_ID:VARCHAR2:INPUT:50,V_Delivery_ID:VARCHAR2:INPUT:50,v_sence:VARCHAR2:INPUT:36-ExecuteNonQuery",
                 new string[] { DLR_ID, MAIN_KEY, SCENE_CODE }, iDic[StaticConstant.UNIQUE_FLAG].ToString(), tran);
        }
        /// <summary>
        /// Takes GATHERING_CODE as V_GATHERING_CODE for VE.P_VE_IS_ORDERRETURN_TODCRM, together
        /// with the dealer id and the caller's scene code.
        /// </summary>
        public IDictionary<string, object> VE_UpLoadBalance_105_108(DbTransaction tran, IDictionary<string, string> iDic)
        {
            string MAIN_KEY = iDic["GATHERING_CODE"];
            string DLR_ID = iDic["DLR_ID"];
            string SCENE_CODE = iDic["SCENE_CODE"];
            return (Dictionary<string, object>)DBVairable.CallStoredProcedure("VE.P_VE_IS_ORDERRETURN_TODCRM-V_DLR_ID:VARCHAR2:INPUT:50,V_GATHERING_CODE:VARCHAR2:INPUT:50,V_SENCE:VARCHAR2:INPUT:36-ExecuteNonQuery",
                 new string[] { DLR_ID, MAIN_KEY, SCENE_CODE }, iDic[StaticConstant.UNIQUE_FLAG].ToString(), tran);
        }
        /// <summary>
        /// Uses MAIN_KEY as the gathering code for VE.P_VE_IS_orderContra_TODCRM, with the dealer
        /// id first and the caller's scene code last.
        /// </summary>
        public IDictionary<string, object> VE_UpLoadBalance_104_106(DbTransaction tran, IDictionary<string, string> iDic)
        {
            string MAIN_KEY = iDic["MAIN_KEY"];
            string DLR_ID = iDic["DLR_ID"];
            string SCENE_CODE = iDic["SCENE_CODE"];
            return (Dictionary<string, object>)DBVairable.CallStoredProcedure("VE.P_VE_IS_orderContra_TODCRM-V_DLR_ID:VARCHAR2:INPUT:50,V_gathering_code:VARCHAR2:INPUT:50,v_sence:VARCHAR2:INPUT:36-ExecuteNonQuery",
                 new string[] { DLR_ID, MAIN_KEY, SCENE_CODE }, iDic[StaticConstant.UNIQUE_FLAG].ToString(), tran);
        }
        #endregion
    }

}
