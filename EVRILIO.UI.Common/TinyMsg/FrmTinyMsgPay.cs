/*
 * Shows a payment screen for a customer. The caller sets the string properties before the form
 * loads. On Load the form checks the required values, fills the labels and builds a request
 * dictionary that also holds the local IP and MAC address read through WMI. It sends that
 * dictionary to ITinyMsgPay.LoadTinyMsgPay. When the result is flagged "1", the form keeps the
 * returned product ID, binds the collection-object combo box and, if the result's STATE is also
 * "1", shows the returned QR image. Failed validation and exceptions close the form.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;

using EVRILIO.Tools;
using EVRILIO.Interface.Common.TinyMsg;
using EVRILIO.Interface.Common;

namespace EVRILIO.UI.Common.TinyMsg
{
    public partial class FrmTinyMsgPay : EVRILIO.UI.Common.CYVATRA_BaseForm
    {
        public FrmTinyMsgPay() {
            InitializeComponent();
            
        }

        #region 参数

        /// <summary>
        /// Load reads these values once, so they must be assigned before the form is shown; setting
        /// them later has no effect on the request.
        /// </summary>
        private string _DLR_CUST_NO;
        public string DLR_CUST_NO
        {
            get { return _DLR_CUST_NO; }
            set { _DLR_CUST_NO = value; }
        }

        private string _CustName;
        public string CustName
        {
            get { return _CustName; }
            set { _CustName = value; }
        }

        private string _GatheringObjectCode;
        public string GatheringObjectCode
        {
            get { return _GatheringObjectCode; }
            set { _GatheringObjectCode = value; }
        }

        private string _BusinessCode;
        public string BusinessCode
        {
            get { return _BusinessCode; }
            set { _BusinessCode = value; }
        }

        /// <summary>
        /// Amount in yuan as text, for example "100.00". Load shows it with a 元 suffix and also
        /// converts it to whole hundredths for the request.
        /// </summary>
        private string _PayMoney;
        public string PayMoney
        {
            get { return _PayMoney; }
            set { _PayMoney = value; }
        }

        private string _GOODS_BODY;
        public string GOODS_BODY
        {
            get { return _GOODS_BODY; }
            set { _GOODS_BODY = value; }
        }

        private string _GOODS_DETAIL;
        public string GOODS_DETAIL
        {
            get { return _GOODS_DETAIL; }
            set { _GOODS_DETAIL = value; }
        }

        private string _ATTACH;
        public string ATTACH
        {
            get { return _ATTACH; }
            set { _ATTACH = value; }
        }

        private string _BIIL_ID;
        public string BIIL_ID
        {
            get { return _BIIL_ID; }
            set { _BIIL_ID = value; }
        }

        private string _PRODUCT_ID;
        public string PRODUCT_ID
        {
            get { return _PRODUCT_ID; }
            set { _PRODUCT_ID = value; }
        }

        private string _SENCE;
        public string SENCE
        {
            get { return _SENCE; }
            set { _SENCE = value; }
        }

        private string _VIN;
        public string VIN
        {
            get { return _VIN; }
            set { _VIN = value; }
        }

        /// <summary>
        /// Filled only when the service reports success, so a caller can read it after the form
        /// closes; otherwise it stays at whatever value it had before.
        /// </summary>
        private string _RETURN_PRODUCT_ID;
        public string RETURN_PRODUCT_ID
        {
            get { return _RETURN_PRODUCT_ID; }
            set { _RETURN_PRODUCT_ID = value; }
        }

        #endregion
        #region 接口实例
        /// <summary>
        /// The service instance is resolved on the first access to .Value, which happens inside
        /// Load's try block, so a resolution failure is reported and closes the form.
        /// </summary>
        private System.Lazy<ITinyMsgPay> BllTinyMsgPay = EVRILIO.UI.Common.FormHelper.LazyResolve<ITinyMsgPay>();

        #endregion
        #region 界面事件
        /// <summary>
        /// 界面加载初始化查询数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FrmTinyMsgPay_Load(object sender, EventArgs e)
        {
            try
            {
                // Every missing parameter adds its own line, so the user sees all the problems in
                // one message box instead of one at a time.
                StringBuilder listErrtMsg = new StringBuilder();
                //传递的参数是否为空
                if (string.IsNullOrWhiteSpace(GOODS_BODY))
                {
                    listErrtMsg.AppendLine("参数商品或支付单简要描述不能为空！");
                }
                if (string.IsNullOrWhiteSpace(PayMoney))
                {
                    listErrtMsg.AppendLine("参数付款金额不能为空！");
                }
                if (string.IsNullOrWhiteSpace(PRODUCT_ID))
                {
                    listErrtMsg.AppendLine("参数产品ID不能为空！");
                }
                if (string.IsNullOrWhiteSpace(PRODUCT_ID))
                {
                    listErrtMsg.AppendLine("参数产品ID不能为空！");
                }
                if (string.IsNullOrWhiteSpace(SENCE))
                {
                    listErrtMsg.AppendLine("参数场景号不能为空！");
                }
                // If any check failed, the form shows the collected messages and closes before any
                // labels are filled or the service is called.
                if (listErrtMsg.ToString() != "")
                {
                    CYVATRA_FrmMsgBox.Show(listErrtMsg.ToString(), "系统提示", "");
                    this.Close();
                    return;
                }

                // These assignments replace the sample text that the designer puts in the labels.
                this.labCustName.Text = CustName;
                this.labBusinessCode.Text = BusinessCode;
                this.labPayMoney.Text = PayMoney + "元";

                IDictionary<string, string> dict = new Dictionary<string, string>();
                dict["DLR_ID"] = UserBusiInfo.DLR_ID;
                dict["DLR_CODE"] = UserBusiInfo.DLR_CODE;
                dict["CLIENT_IP"] = GetIPAddress();
                dict["CLIENT_MAC"] = GetMacAddress();
                // The amount becomes an integer count of hundredths: "100.00" gives 100.00 × 100 =
                // 10000, sent as "10000". Convert.ToInt32 rounds to the nearest integer, with ties
                // going to the even number, so "12.345" gives 1234.5, which becomes 1234. Text
                // that is not a number throws here and is handled by the catch block.
                dict["MONEY"] = Convert.ToInt32((Convert.ToDecimal( string.IsNullOrWhiteSpace(PayMoney) ? "0" : PayMoney) * Convert.ToDecimal(100))).ToString();
                dict["BIIL_ID"] = BIIL_ID;
                dict["GOODS_BODY"] = GOODS_BODY;
                dict["GOODS_DETAIL"] = GOODS_DETAIL;
                dict["ATTACH"] = ATTACH;
                dict["SENCE"] = SENCE;
                dict["PRODUCT_ID"] = PRODUCT_ID;
                dict["BUSI_NO"] = BusinessCode;
                dict["VIN"] = VIN;
                dict["DLR_CUST_NO"] = DLR_CUST_NO;
                dict["USER_ID"] = UserBusiInfo.DLR_ID;


                // The indexers used below throw if a key is missing from the result, and that
                // exception also reaches the catch block.
                IDictionary<string, object> dictResult = BllTinyMsgPay.Value.LoadTinyMsgPay(dict);
                // If the flag is anything other than "1", nothing else happens: the form stays
                // open with only the labels filled and no QR code.
                if (dictResult[MessageType.消息返回标记].ToString() == "1")
                {
                    this.RETURN_PRODUCT_ID = dictResult["PRODUCT_ID"].ToString();

                    this.cbxGatheringObject.DisplayMember = "NAME";
                    this.cbxGatheringObject.ValueMember = "CODE";
                    // The as cast gives null when the entry is not a DataTable, and that null is
                    // passed on to BindCombox.
                    DataTable dtGatheringObject = dictResult["收款对象"] as DataTable;

                    this.BindCombox(this.cbxGatheringObject, dtGatheringObject, false, "全部");
                    // The combo box is read-only, so this selection only shows the caller's
                    // collection object; the user cannot change it.
                    this.cbxGatheringObject.SelectedValue = GatheringObjectCode;
                    // When STATE is not "1", the service's MSG is shown, but the form stays open
                    // without an image.
                    if (dictResult["STATE"].ToString() == "1")
                    {
                        Image imgQRCode = dictResult["二维码"] as Image;
                        this.picQRCode.Image = imgQRCode;
                    }
                    else
                    {
                        CYVATRA_FrmMsgBox.Show(dictResult["MSG"].ToString(), "系统提示", "");
                    }
                }

            }
            catch (Exception ex)
            {
                // A message that contains the already-paid marker is replaced with a prompt
                // against paying twice. In both branches the full exception text is passed as the
                // third argument, and the form then closes.
                if(ex.Message.Contains("单据已付款"))
                    CYVATRA_FrmMsgBox.Show("订单已经支付，请勿重复发起支付！", "系统提示", ex.ToString());
                else
                    CYVATRA_FrmMsgBox.Show(ex.Message, "系统提示", ex.ToString());
                this.Close();

            }
        }

        /// <summary>
        /// 获取本地Mac地址  调用方法 GetMacAddress
        /// </summary>
        /// <returns></returns>
        public string GetMacAddress()
        {
            // Goes through the WMI network adapter configurations and takes the MAC of the first
            // adapter in the order they are listed whose IPEnabled is true. Returns "" if no
            // adapter qualifies, and "unknow" if any step throws, for example when a property is
            // null.
            try
            {
                //获取本地的MAC地址
                string strMac = "";
                System.Management.ManagementClass mc;
                mc = new System.Management.ManagementClass("Win32_NetworkAdapterConfiguration");
                System.Management.ManagementObjectCollection moc = mc.GetInstances();
                foreach (System.Management.ManagementObject mo in moc)
                {
                    if ((bool)mo["IPEnabled"] == true)
                    {
                        strMac = mo["MacAddress"].ToString();
                        break;
                    }
                }
                moc = null;
                mc = null;
                return strMac;
            }
            catch
            {
                return "unknow";
            }
            finally
            {
            }
        }
        /// <summary>
        /// 获取IP
        /// </summary>
        /// <returns></returns>
        public string GetIPAddress()
        {
            // Uses the same WMI adapter scan as GetMacAddress but reads the IpAddress array,
            // returning "" when no adapter is enabled and "unknow" on any exception.
            try
            {

                //获取本地的IP地址 
                string Addr = "";
                System.Management.ManagementClass mc;
                mc = new System.Management.ManagementClass("Win32_NetworkAdapterConfiguration");
                System.Management.ManagementObjectCollection moc = mc.GetInstances();
                foreach (System.Management.ManagementObject mo in moc)
                {
                    if ((bool)mo["IPEnabled"] == true)
                    {
                        System.Array ar;
                        ar = (System.Array)(mo.Properties["IpAddress"].Value);
                        // Only the first entry of the adapter's address array is used; any other
                        // addresses on the same adapter are ignored.
                        Addr = ar.GetValue(0).ToString();
                        break;
                    }
                }
                moc = null;
                mc = null;
                return Addr;
            }
            catch
            {
                return "unknow";
            }
            finally
            {
            }
        }

        #endregion
    }
}
