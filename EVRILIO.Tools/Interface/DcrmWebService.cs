/*
 * Wraps a DcrmWebClient proxy whose Url is set once in the constructor and shared by every call.
 * Each method checks the required dictionary keys, throwing before any remote call, renames the
 * outgoing tables where needed, calls the matching remote operation and reshapes its result.
 * Exceptions from the remote step go to ExceptionHelper.ExceptioinManage. The dictionary-returning
 * methods return that handled result. GetMemberPointInfo, Set_Point_Detail and Get_Point return a
 * null table or a fixed status string instead.
 */
using System;
using System.Collections.Generic;
using System.Data;
using EVRILIO.Tools;

namespace EVRILIO.Tools.Interface
{
    public class DcrmWebService
    {
        DcrmWebClient ws = new DcrmWebClient();
        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="URL">服务器地址</param>
        public DcrmWebService(string URL)
        {
            // This must happen before any method runs, because every call below goes through this
            // proxy.
            ws.Url = URL;
        }

        /// <summary>
        /// 实时查询会员信息调用方法
        /// </summary>
        /// <param name="dic"> VIN 必传 底盘号
        /// DLR_CODE  必传  专营店编号
        /// </param>
        /// <returns></returns>
        public IDictionary<string, object> GetMemberInfo(IDictionary<string, string> dic)
        {
            IDictionary<string, object> dic_return = new Dictionary<string, object>();
            // Only the presence of the key is checked, not whether its value is empty. These
            // throws sit outside the try block, so they reach the caller instead of going through
            // ExceptionHelper.
            if (!dic.ContainsKey("VIN"))
            {
                throw new Exception("缺少参数VIN!");
            }
            if (!dic.ContainsKey("DLR_CODE"))
            {
                throw new Exception("缺少参数DLR_CODE!");
            }
           
            try
            {
                string Error_Msg = "";
                DataSet ds = ws.GetMemberInfo_DC(dic["VIN"], (string)dic["DLR_CODE"], out  Error_Msg);
                // The result tables are taken by position: 0 is member info, 1 is credit card
                // info, 2 is card level info. A DataSet with fewer than three tables throws, and
                // the catch below handles it.
                dic_return["会员信息"] = ds.Tables[0];
                dic_return["信用卡信息"] = ds.Tables[1];
                dic_return["卡级别信息"] = ds.Tables[2];
                // FLAG '1' is written only after all three tables are stored, so it marks full
                // success.
                dic_return["FLAG"] = "1";
            }
            catch (Exception ex)
            {
                dic_return = ExceptionHelper.ExceptioinManage(ex, dic_return);
            }
            return dic_return;
        }
        /// <summary>
        /// 用于只取积分没取会员信息的情况
        /// </summary>
        /// <param name="dic"></param>
        /// <returns>1:IC_CARD_NO 必传 卡号
        ///2:DLR_CODE  必传  专营店编号    
        /// </returns>
        public DataTable GetMemberPointInfo(Dictionary<string, string> dic)
        {
            // Stays null if the remote call throws, so callers must handle a null table.
            DataTable dtMember = null;
            IDictionary<string, object> dic_return = new Dictionary<string, object>();
            if (!dic.ContainsKey("IC_CARD_NO"))
            {
                throw new Exception("缺少参数IC_CARD_NO!");
            }
            if (!dic.ContainsKey("DLR_CODE"))
            {
                throw new Exception("缺少参数DLR_CODE!");
            }
            
            try
            {
                string Error_Msg = "";
                // The remote operation takes the dealer code first and the card number second, the
                // reverse of the order in which the keys are checked above.
                dtMember = ws.GetMemberPointInfo_DC(dic["DLR_CODE"], dic["IC_CARD_NO"], out  Error_Msg);
                
            }
            catch (Exception ex)
            {
                dic_return = ExceptionHelper.ExceptioinManage(ex, dic_return);
            }
            return dtMember;
        }
        /// <summary>
        /// 会员在专营店的积分信息以及虚拟积分信息
        /// </summary>
        /// <param name="dic">IC_CARD_NO 必传 卡号
        /// DLR_CODE  必传  专营店编号
        /// SCENE_CODE 必传
        /// SMTYPE 默认传空
        /// CARTYPE 默认传空
        /// </param>
        /// <returns></returns>
        public IDictionary<string, object> GetMemberPointDetail(IDictionary<string, string> dic)
        {
            IDictionary<string, object> dic_return = new Dictionary<string, object>();

            if (!dic.ContainsKey("IC_CARD_NO"))
            {
                throw new Exception("缺少参数IC_CARD_NO!");
            }
            if (!dic.ContainsKey("DLR_CODE"))
            {
                throw new Exception("缺少参数DLR_CODE!");
            }
            if (!dic.ContainsKey("SCENE_CODE"))
            {
                throw new Exception("缺少参数SCENE_CODE!");
            }
            // The optional keys default to empty strings that are written into the caller's own
            // dictionary, so the caller sees SMTYPE and CARTYPE added after this call.
            if (!dic.ContainsKey("SMTYPE"))
            {
                dic["SMTYPE"] = "";
            }
            if (!dic.ContainsKey("CARTYPE"))
            {
                dic["CARTYPE"] = "";
            }
            try
            {
                string Error_Msg = "";
                DataSet ds = ws.GetMemberPointDetail(dic["DLR_CODE"], dic["IC_CARD_NO"], dic["SCENE_CODE"], dic["SMTYPE"], dic["CARTYPE"], out Error_Msg);
                dic_return["会员卡积分"] = ds.Tables[0];
                dic_return["会员卡虚拟积分"] = ds.Tables[1];
				// The success marker here uses the MessageType.消息返回标记 key, not the literal FLAG
				// key used in GetMemberInfo.
				dic_return[MessageType.消息返回标记] = "1";
            }
            catch (Exception ex)
            {
                dic_return = ExceptionHelper.ExceptioinManage(ex, dic_return);
            }
            return dic_return;
        }
        /// <summary>
        /// 反结算时校验是否扣完
        /// </summary>
        /// <param name="dt">
        /// 1:HistoryNo
        /// 2:Spend 
        /// 3:ICCardNo
        /// 4:DLRCode
        /// </param>
        /// <returns></returns>
        public IDictionary<string, object> CheckSettlement(DataTable dt) 
        {
            IDictionary<string, object> dic_return = new Dictionary<string, object>();

            if (dt != null)
            {
                // The table is renamed to 'dt' before it is sent; a null table is still passed to
                // the remote call.
                dt.TableName = "dt";
            }
            try
            {
                int nCount_LY = 0;
                int nCount = 0;
                string User_Msg = "";
                int status = ws.CheckSettlement(dt, out nCount_LY, out nCount);
                // Status 1 builds a confirmation prompt when a returned point balance is negative,
                // for example nCount_LY = -20 and nCount = 5 gives the manufacturer message with
                // -20. If both are negative, the dealer message replaces the manufacturer one; if
                // neither is, the message stays empty.
                if (status == 1)
                {
                    if (nCount_LY < 0)
                    {
                        User_Msg = string.Format("此次反结算扣除送分后厂家积分将为负数：{0}，是否确认反结算？", nCount_LY);
                    }
                    if (nCount < 0)
                    {
                        User_Msg = string.Format("此次反结算扣除送分后专营店积分将为负数：{0}，是否确认反结算？", nCount);
                    }
                }
                else if (status == 2)
                {
                    User_Msg = "正常，可以结算！";
                }
                else if (status == 3)
                {
                    User_Msg = "没有找到反结算之前对应的结算单！";
                }
                else
                    throw new Exception("反结算实时接口异常程序异常！");

                // FLAG holds the integer status 1, 2 or 3, not the string '1' used by the member
                // queries. Any other status was thrown inside the try and went to ExceptionHelper
                // instead.
                dic_return["FLAG"] = status;
                dic_return["USER_MSG"] = User_Msg;
            }
            catch (Exception ex)
            {
                dic_return = ExceptionHelper.ExceptioinManage(ex, dic_return);
            }
            return dic_return;
        }
        /// <summary>
        /// 结算单存入tbl_Balance和tbl_Balance_Detail 错误会自动回滚
        /// </summary>
        /// <param name="ds_Balance">
        /// dataset和两个表
        /// tbl_Balance,tbl_Balance_Detail
        ///</param>
        /// <returns></returns>
        public string Set_Point_Detail(DataSet ds_Balance) 
        {
            IDictionary<string, object> dic_return = new Dictionary<string, object>();
            // '2' is the fallback status, which is kept when the remote call throws.
            string sta = "2";
            if (ds_Balance != null)
            {

                // Tables[0] and Tables[1] are indexed directly, so a DataSet with fewer than two
                // tables throws here, outside the try, and the exception reaches the caller.
                if (ds_Balance.Tables[0] != null)
                {
                    ds_Balance.Tables[0].TableName = "Balance_Tab";
                }
                if (ds_Balance.Tables[1] != null)
                {
                    ds_Balance.Tables[1].TableName = "Balance_Detail_Tab";
                }
            }
            try
            {
                string Error_Msg = "";
                sta = ws.Set_Point_Detail_DC(ds_Balance, out Error_Msg);
            }
            catch (Exception ex)
            {
                sta = "2";
                dic_return = ExceptionHelper.ExceptioinManage(ex, dic_return);
            }

            return sta;
        }
        /// <summary>
        /// 结算送分调用的接口，出错不自动回滚方法返回业务实时返回1，
        /// FLAG 是否调用成功，intHSCounts 历史积分项个数,intXSSXJFCounts 线上优惠折扣项个数,intUsePoints 要扣除积分值
        /// Sign 线上优惠折扣项 在历史之前 -1  历史之后 1
        /// MyConsumeID 会籍卡号
        /// </summary>
        /// <param name="Balance_Tab">
        /// MyOrderID,MyConsumeID,MySmaulNum,Point,Type,TRCCode   
        /// 结算单,会籍卡号,客户编号 ，应送积分,Sign 线上优惠折扣项 在历史之前 -1  历史之后 1,专营店编号
        /// </param>
        /// <returns></returns>
        public string Get_Point(DataTable Balance_Tab) 
        {
            IDictionary<string, object> dic_return = new Dictionary<string, object>();
            if (Balance_Tab != null)
            {
                Balance_Tab.TableName = "Balance_Tab";
            }
            // '0' is returned when the remote call throws; otherwise the remote status string is
            // passed back unchanged.
            string sta = "0";
            try
            {
                string Error_Msg = "";
                sta = ws.Get_Point_DC(Balance_Tab, out Error_Msg);
            }
            catch (Exception ex)
            {
                sta = "0";
                dic_return = ExceptionHelper.ExceptioinManage(ex, dic_return);
            }


            return sta;
        }

    }

}
