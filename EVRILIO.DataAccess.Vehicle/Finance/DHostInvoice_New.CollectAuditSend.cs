/*
 * Moves one collected-invoice header from status 45 to 55 inside the caller's transaction, then
 * gives the same status to the enabled apply headers and apply lines linked to it. After that, it
 * asks the SAP interface to insert S001 and S003 records for the collection. The header update is
 * an optimistic-concurrency check, so it runs first and stops everything when it matches no row.
 * The method writes MODIFIER, ASTATUS and COLLECT_INVOICE_ID into the caller's dictionary, and
 * later statements bind those keys.
 */
namespace EVRILIO.DataAccess.Vehicle.Finance
{
	public partial class DHostInvoice_New
	{
		public System.Collections.Generic.IDictionary<string, object> AuditSendCollectInvoice(System.Data.Common.DbTransaction tran, System.Collections.Generic.IDictionary<string, string> dicData)
		{
			// The key is checked before the indexer is used, so a missing key reaches the message
			// instead of raising KeyNotFoundException, and an empty value counts as missing.
			bool missingCollectId = !dicData.ContainsKey("COLLECT_INVOICE_M_ID") || string.IsNullOrEmpty(dicData["COLLECT_INVOICE_M_ID"]);
			if (missingCollectId)
			{
				throw new System.Exception("汇总ID为空。");
			}
			bool missingUser = !dicData.ContainsKey("USER_ID") || string.IsNullOrEmpty(dicData["USER_ID"]);
			if (missingUser)
			{
				throw new System.Exception("操作人为空。");
			}
			// These are stored in the caller's dictionary because the SQL parameters are bound
			// from it by key name.
			dicData["MODIFIER"] = dicData["USER_ID"];
			dicData["ASTATUS"] = "55";
			System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
			// The row matches only while it is at status '45' and still holds the caller's
			// UPDATE_CONTROL_ID, and SYS_GUID() then replaces that token so any other stale copy
			// fails.
			stringBuilder.Append("UPDATE T_VE_BU_INV_COLLECT_M\r\n                               SET LAST_UPDATED_DATE = SYSDATE,\r\n                                   MODIFIER          = @MODIFIER,\r\n                                   ASTATUS           = @ASTATUS,\r\n                                   UPDATE_CONTROL_ID = SYS_GUID()\r\n                             WHERE ASTATUS = '45' \r\n                               AND COLLECT_INVOICE_M_ID = @COLLECT_INVOICE_M_ID\r\n                               AND UPDATE_CONTROL_ID = @UPDATE_CONTROL_ID");
			string[] conditions = new string[]
			{
				"COLLECT_INVOICE_M_ID",
				"UPDATE_CONTROL_ID",
				"MODIFIER",
				"ASTATUS"
			};
			int rows = EVRILIO.Tools.SqlQueryParser.Update(stringBuilder.ToString(), dicData, tran, conditions);
			// Zero rows means a wrong id, a status other than '45', or a changed token, and
			// throwing here leaves the apply tables untouched.
			bool notUpdated = rows == 0;
			if (notUpdated)
			{
				throw new EVRILIO.Tools.ConcurrencyException();
			}
			// The apply tables link by COLLECT_INVOICE_ID, so the header id is copied under that
			// name.
			dicData["COLLECT_INVOICE_ID"] = dicData["COLLECT_INVOICE_M_ID"];
			stringBuilder.Clear();
			// Only rows with IS_ENABLE = '1' change, and the row count is not checked, so no match
			// is not an error.
			stringBuilder.Append(" UPDATE T_VE_BU_INV_APPLY_M\r\n                                SET INVOICE_APPLY_STATUS = @ASTATUS /*状态*/,\r\n                                    MODIFIER             = @MODIFIER /*最后更新人员*/,\r\n                                    LAST_UPDATED_DATE    = SYSDATE /*最后更新时间*/,\r\n                                    UPDATE_CONTROL_ID    = SYS_GUID() /*并发控制字段*/\r\n                              WHERE 1 = 1\r\n                                AND IS_ENABLE = '1'\r\n                                AND COLLECT_INVOICE_ID = @COLLECT_INVOICE_ID");
			rows = EVRILIO.Tools.SqlQueryParser.Update(stringBuilder.ToString(), dicData, tran, new string[]
			{
				"COLLECT_INVOICE_ID",
				"MODIFIER",
				"ASTATUS"
			});
			stringBuilder.Clear();
			// Lines are found through their header's COLLECT_INVOICE_ID, not through the header
			// status just set.
			stringBuilder.Append("UPDATE T_VE_BU_INV_APPLY_D\r\n                               SET INVOICE_APPLY_STATUS = @ASTATUS /*状态*/,\r\n                                   MODIFIER             = @MODIFIER /*最后更新人员*/,\r\n                                   LAST_UPDATED_DATE    = SYSDATE /*最后更新时间*/,\r\n                                   UPDATE_CONTROL_ID    = SYS_GUID() /*并发控制字段*/\r\n                             WHERE 1 = 1\r\n                               AND IS_ENABLE = '1'\r\n                               AND EXISTS\r\n                               (SELECT *\r\n                                      FROM T_VE_BU_INV_APPLY_M M\r\n                                     WHERE T_VE_BU_INV_APPLY_D.INV_APPLY_M_ID = M.INV_APPLY_M_ID\r\n                                       AND M.COLLECT_INVOICE_ID = @COLLECT_INVOICE_ID)");
			rows = EVRILIO.Tools.SqlQueryParser.Update(stringBuilder.ToString(), dicData, tran, new string[]
			{
				"COLLECT_INVOICE_ID",
				"MODIFIER",
				"ASTATUS"
			});
			System.Collections.Generic.IDictionary<string, object> result = null;
			EVRILIO.DataAccess.Common.Interface.DSAPInterface sapInterface = new EVRILIO.DataAccess.Common.Interface.DSAPInterface();
			System.Collections.Generic.Dictionary<string, object> sapParams = new System.Collections.Generic.Dictionary<string, object>();
			// The single id goes under a list-named key.
			sapParams["CollectInvoiceIDList"] = dicData["COLLECT_INVOICE_ID"];
			result = sapInterface.InsertSAPS001(tran, sapParams);
			bool noS001Rows = result != null && result["INSERT_ROWS"].ToString() == "0";
			if (noS001Rows)
			{
			}
			result = sapInterface.InsertSAPS003(tran, sapParams);
			bool noS003Rows = result != null && result["INSERT_ROWS"].ToString() == "0";
			if (noS003Rows)
			{
			}
			// Callers get null whatever the SAP inserts reported.
			return null;
		}
	}
}
