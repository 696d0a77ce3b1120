/*
 * Opens a credit card payment dialog for a member, but only after a chain of checks. ValidateInput
 * screens the CreditCardPaymentParams fields first. Then a resolved IMemberHelperService is asked
 * in turn for the scene, the member by card number and the member's credit cards. The first
 * failure ends the call with an Invalid UIInvokeResult. Failure messages from validation and
 * lookups go through ShowMessageIfNotify, so a popup appears only when ShowNotification is true,
 * and the message is returned either way.
 */
using EVRILIO.Interface.Common;
using EVRILIO.Tools;
using System;
using System.Collections.Generic;
using System.Data;
using VELTALIX.TEC.Framework.Component.Container;
namespace EVRILIO.UI.Common.DC
{
    public static class UICreditCardHelper
    {
        /// <summary>
        /// Returns Invalid on bad input or a failed lookup, the form's Tag when it set one, and
        /// Cancel otherwise. Exceptions raised by the helper calls or the form are caught and
        /// returned as Invalid with the exception text, without any popup.
        /// </summary>
        public static UIInvokeResult InvokeCreditCardPaymentForm(CreditCardPaymentParams input)
        {
            // Validation runs before the service is resolved, so input that fails it never reaches
            // the helper.
            UIInvokeResult result = ValidateInput(input);
            if (result.Result == ReturnResult.Invalid)
            {
                ShowMessageIfNotify(input.ShowNotification, result.Message);
                return result;
            }
            try
            {
               
                //find scene
                IMemberHelperService helper = ContainerContext.Container.Resolve<IMemberHelperService>();
                IDictionary<string, string> dic = new Dictionary<string, string>();
                // Scenes are looked up by parent code using the caller's scene type. Only the
                // first returned row is read, both for the enabled flag and later for the display
                // name.
                dic["SCENE_PARENT_CODE"] = input.CurrentSceneType;
                DataTable dtScene = helper.GetSceneInfo(dic);
                string msg;
                if (dtScene == null || dtScene.Rows.Count == 0) 
                {
                    msg = "当前交易场景不存在";
                    ShowMessageIfNotify(input.ShowNotification, msg);
                    return new UIInvokeResult(ReturnResult.Invalid, msg);
                }
                // Any IS_ENABLE value other than the text "1" counts as disabled, including
                // DBNull, which ToString turns into an empty string.
                if (dtScene.Rows[0]["IS_ENABLE"].ToString() != "1")
                {
                    msg = "当前交易场景已停用";
                    ShowMessageIfNotify(input.ShowNotification, msg);
                    return new UIInvokeResult(ReturnResult.Invalid, msg);
                }
                //find member info
                IDictionary<string, string> memberInputDic = new Dictionary<string, string>();
                memberInputDic["IC_CARD_NO"] = input.MemberCardNo;
                IDictionary<string, object> memberInfoResult =
                    helper.QueryMemberInfo(memberInputDic);
                DataTable memberInfo =
                    memberInfoResult[StaticConstant.DT_RESULT] as DataTable;
                if (memberInfo == null || memberInfo.Rows.Count == 0)
                {
                    msg = string.Format("会员卡号{0}无效", input.MemberCardNo);
                    ShowMessageIfNotify(input.ShowNotification, msg);
                    return new UIInvokeResult(ReturnResult.Invalid, msg);
                }
                //find Customer Credit Card
                IDictionary<string, string> dicInput = new Dictionary<string, string>();
                dicInput["IC_CARD_NO"] = input.MemberCardNo;
                // The credit card query is scoped by card, both order codes and scene.
                // BUSINESS_ORDER_CODE is not validated and may still be empty here.
                dicInput["BALANCE_ORDER_CODE"] = input.BALANCE_ORDER_CODE;
                dicInput["BUSINESS_ORDER_CODE"] = input.BUSINESS_ORDER_CODE;
                dicInput["SCENE_CODE"] = input.CurrentSceneType;

                IDictionary<string, object> dicReturn = helper.QueryCreditCard(dicInput);
                DataTable dt = dicReturn[StaticConstant.DT_RESULT] as DataTable;
                if (dt == null || dt.Rows.Count == 0)
                {
                    msg = "当前用户无信用卡信息！";
                    ShowMessageIfNotify(input.ShowNotification, msg);
                    return new UIInvokeResult(ReturnResult.Invalid, msg);
                }
                // The scene name comes from the same first row that passed the IS_ENABLE check.
                string sceneName = dtScene.Rows[0]["SCENE_PARENT_NAME"].ToString();
                CreditCardPayment frm = new CreditCardPayment(input,sceneName,dt);
                frm.ShowDialog();
                // A dialog that closes with a null Tag is reported as Cancel with an empty
                // message.
                if (frm.Tag != null)
                {
                    return frm.Tag as UIInvokeResult;
                }
                return new UIInvokeResult(ReturnResult.Cancel,string.Empty);
            }
            catch (Exception ex)
            {
                return new UIInvokeResult(ReturnResult.Invalid, ex.Message);
            }
        }
        /// <summary>
        /// Checks fields in a fixed order and reports only the first problem. For example, an empty
        /// card number together with a zero amount yields just the card number message. DlrId,
        /// BUSINESS_ORDER_CODE and TFlag are not checked.
        /// </summary>
        private static UIInvokeResult ValidateInput(CreditCardPaymentParams input)
        {
           
            if (string.IsNullOrEmpty(input.MemberCardNo))
            {
                return new UIInvokeResult(ReturnResult.Invalid, "无效的会员卡号");
            }
            if (string.IsNullOrEmpty(input.BALANCE_ORDER_CODE))
            {
                return new UIInvokeResult(ReturnResult.Invalid, "主关键字为空");
            }
            if (string.IsNullOrEmpty(input.CurrentSceneType))
            {
                return new UIInvokeResult(ReturnResult.Invalid, "交易场景为空");
            }
            if (string.IsNullOrEmpty(input.DlrCode))
            {
                return new UIInvokeResult(ReturnResult.Invalid, "网点编码为空");
            }
            // Zero and negative amounts are both rejected, so 0.01 passes while 0 does not.
            if (input.CreditCardTradeAmount <= 0)
            {
                return new UIInvokeResult(ReturnResult.Invalid, "银行卡交易总额须大于0");
            }
            return new UIInvokeResult(ReturnResult.Success, string.Empty); 
        }
        /// <summary>
        /// Single switch for popups, so callers with ShowNotification false receive only the
        /// returned message.
        /// </summary>
        private static void ShowMessageIfNotify(bool notify, string message)
        {
            if (notify)
            {
                CYVATRA_FrmMsgBox.Show(message, "系统提示", "");
            }
        }

    }

    /// <summary>
    /// Plain settable carrier of the payment request, read by ValidateInput and passed whole to the
    /// CreditCardPayment form. String fields start empty rather than null, although the setters
    /// accept null.
    /// </summary>
    [Serializable]
    public class CreditCardPaymentParams 
    {
        private string mCurrentSceneType = string.Empty;
        private string mMemberCardNo = string.Empty;
        /// <summary>
        /// Left at its default of 0, this fails ValidateInput, so callers must set a positive
        /// amount.
        /// </summary>
        private double mCreditCardTradeAmount;
        private string mBALANCE_ORDER_CODE = string.Empty;
        private string mBUSINESS_ORDER_CODE = string.Empty;
        private string mDlrcode = string.Empty;
        private string mDlrId = string.Empty;
        /// <summary>
        /// Defaults to false, so the helper stays silent unless a caller opts in.
        /// </summary>
        private bool mShowNotification = false;
        private string mTFlag = "1"; 

        public string CurrentSceneType
        {
            get { return mCurrentSceneType; }
            set { mCurrentSceneType = value; }
        }

        public string MemberCardNo
        {
            get { return mMemberCardNo; }
            set { mMemberCardNo = value; }
        }

        public double CreditCardTradeAmount
        {
            get { return mCreditCardTradeAmount; }
            set { mCreditCardTradeAmount = value; }
        }

        public string BALANCE_ORDER_CODE
        {
            get { return mBALANCE_ORDER_CODE; }
            set 
            {
                mBALANCE_ORDER_CODE = value;
            }
        }

        public string BUSINESS_ORDER_CODE
        {
            get { return mBUSINESS_ORDER_CODE; }
            set { mBUSINESS_ORDER_CODE = value; }
        }

        public string DlrCode
        {
            get { return mDlrcode; }
            set { mDlrcode = value; }
        }

        public string DlrId
        {
            get { return mDlrId; }
            set { mDlrId = value; }
        }

        /// <summary>
        /// 是否弹窗提示错误信息
        /// </summary>
        public bool ShowNotification
        {
            get { return mShowNotification; }
            set { mShowNotification = value; }
        }

        /// <summary>
        ///刷卡流水标识，默认为1 
        /// </summary>
        public string TFlag
        {
            get { return mTFlag; }
            set { mTFlag = value; }
        }
    }
}
