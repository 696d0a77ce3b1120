/*
 * Decides whether a member card may pay with points for a dealer visit, and if so runs the payment
 * dialogs and returns their result. It checks the input fields, confirms the dealer and scene
 * through the member service, and syncs any pending settlement bill for the business key. It then
 * loads the card's point balances, refuses frozen cards, and shows a login dialog followed by a
 * point-pay list dialog. MemberEnterInfo carries the request, and MemberOutInfo carries the
 * amounts, error text and success flag. Each check returns early on failure, and any exception
 * inside the try becomes ErroMsg with Result false.
 */
using EVRILIO.Interface.Common;
using EVRILIO.Tools;
using VELTALIX.TEC.Framework.Component.Container;
using System;
using System.Collections.Generic;
using System.Data;
using EVRILIO.UI.Common.DC;
using System.Windows.Forms;
namespace EVRILIO.UI.Common
{
    public static class PayFormHelper
    {
        /// <summary>
        /// 会员积分获取
        /// </summary>
        public static MemberOutInfo showPayForm(MemberEnterInfo item)
        {
            Lazy<IMemberHelperService> memberService = FormHelper.LazyResolve<IMemberHelperService>();
            MemberOutInfo enterinfo = new MemberOutInfo();
            // Each failed check overwrites erromsg, so only the last one is reported: if DlrCode
            // and Ic_card_no are both empty, the card-number message is returned.
            string erromsg = "";
            if (string.IsNullOrEmpty(item.DlrCode))
            {
                erromsg = "专营店编码不能为空";
            }
            if(string.IsNullOrEmpty(item.Scene))
            {
                erromsg = "场景不能为空";
            }
            if (string.IsNullOrEmpty(item.Ic_card_no))
            {
                erromsg = "会员卡号不能为空";
            }
            if (erromsg != "")
            {
                enterinfo.ErroMsg = erromsg;
                enterinfo.Result = false;
                return enterinfo;
            }
            try
            {
                // Resolved inside the try, so a resolution failure is returned as ErroMsg instead
                // of being thrown to the caller.
                IMemberHelperService memserv = ContainerContext.Container.Resolve<IMemberHelperService>();
                //检查专营店
                IDictionary<string, string> dic = new Dictionary<string, string>();

                dic["DLR_CODE"] = item.DlrCode;
                dic["DLR_ID"] = item.DlrId;
                // Both dealer code and dealer ID are sent; a non-member dealer ends the call
                // before any scene or point query.
                if (memserv.IsMemberDLR(dic) == false)
                {
                    enterinfo.Result = false;
                    enterinfo.ErroMsg = "当前网点非会员网点，不允许使用积分抵扣";
                    return enterinfo;
                }

                //检查场景信息
                dic.Clear();
                dic["SCENE_CODE"] = item.Scene;
                DataTable tempscene = memserv.GetSceneInfo(dic);
                if (tempscene == null || tempscene.Rows.Count == 0)
                {
                    enterinfo.Result = false;
                    enterinfo.ErroMsg = "当前场景不存在";
                    return enterinfo;
                }

                // Only the string "1" counts as enabled; an empty value or any other value rejects
                // the scene.
                if (tempscene.Rows[0]["IS_ENABLE"].ToString() != "1")
                {
                    enterinfo.Result = false;
                    enterinfo.ErroMsg = "当前场景已经停用";
                    return enterinfo;
                }
                // The scene name is written back into the caller's item, which is later handed to
                // MemberPointPayList.
                item.SceneName = tempscene.Rows[0]["SCENE_NAME"].ToString();

                // BusinessKey defaults to string.Empty, so the pending-bill sync runs only when
                // the caller set a key.
                if (item.BusinessKey != "")
                {
                    dic.Clear();
                    dic["SCENE_CODE"] = item.Scene;
                    dic["BUSINESS_KEY"] = item.BusinessKey;
                    dic["DLR_ID"] = item.DlrId;
                    // Only enabled pending bills for this scene, key and dealer are requested.
                    dic["IS_ENABLE"] = "1";
                    IDictionary<string, object> outvalue2 = memserv.GetWaitBillInfo(dic);
                    DataTable waitbilldb = outvalue2[StaticConstant.DT_RESULT] as DataTable;
                    if (waitbilldb!= null && waitbilldb.Rows.Count > 0)
                    {
                        // A one-row table is built from the first pending bill only, with its
                        // MAIN_KEY passed as BALANCE_CODE.
                        DataTable dtpoint=new DataTable();
                        dtpoint.Columns.AddRange( new DataColumn[] { new DataColumn("DLR_CODE"), new DataColumn("BALANCE_CODE"), new DataColumn("BUSINESS_KEY"), new DataColumn("SCENE") });
                        DataRow ndr = dtpoint.NewRow();
                        ndr["DLR_CODE"] = item.DlrCode;
                        ndr["BALANCE_CODE"]=waitbilldb.Rows[0]["MAIN_KEY"].ToString();
                        ndr["BUSINESS_KEY"] = waitbilldb.Rows[0]["BUSINESS_KEY"].ToString();;
                        ndr["SCENE"] = waitbilldb.Rows[0]["SCENE_CODE"].ToString();;
                        dtpoint.Rows.Add(ndr);

                        IDictionary<string, object> getpoint = new Dictionary<string, object>();
                        getpoint["获取积分"] = dtpoint;
                        // Only the string "1" counts as success; any other reply aborts before the
                        // bill is marked as updated.
                        string d= memserv.Get_WS_Point(getpoint);
                        if (d != "1")
                        {
                            enterinfo.Result = false;
                            enterinfo.ErroMsg = "存在异常结算单据，此次积分抵扣失败，请重试"; return enterinfo;
                        }

                        IDictionary<string, string> dicupdate = new Dictionary<string, string>();
                        dicupdate["BUSINESS_KEY"] = waitbilldb.Rows[0]["BUSINESS_KEY"].ToString();
                        dicupdate["SCENE_CODE"] = waitbilldb.Rows[0]["SCENE_CODE"].ToString(); 
                        // The update uses the logged-in user's dealer ID from UserBusiInfo, not
                        // item.DlrId.
                        dicupdate["DLR_ID"] =UserBusiInfo.DLR_ID;
                        IDictionary<string, object> outvalue3 = memserv.UpdateWaitBill(dicupdate);
                        // The return-flag entry must be "1"; otherwise the sync is reported as
                        // failed and no points are queried.
                        if(outvalue3[MessageType.消息返回标记].ToString() != "1")
                        {
                             enterinfo.Result = false ;
                             enterinfo.ErroMsg = "存在异常结算单据，未同步成功，请重试";return enterinfo;
                        }

                     }
                }

                string smtype = string.Empty;
                string cartype = string.Empty;
                // For scenes 104 and 106, the service type and car type come from the first row of
                // PointDetail, which must then have at least one row. An empty or unset table
                // throws and ends in the catch below. Other scenes send empty strings.
                if (item.Scene == "104" || item.Scene == "106")
                {
                    smtype = item.PointDetail.Rows[0]["TYPE"].ToString();
                    cartype = item.PointDetail.Rows[0]["CARTYPESN"].ToString();
                }


                dic = new Dictionary<string,string>();
                dic["DLR_CODE"]=item.DlrCode;
                dic["IC_CARD_NO"]=item.Ic_card_no;
                dic["SCENE_CODE"]=item.Scene;
                dic["SMTYPE"] = smtype;
                dic["CARTYPE"] = cartype;
                IDictionary<string, object> tempvalue = memserv.GetWsMemberPointDetail(dic);
                // The point query is treated as failed unless its return flag is "1"; the card
                // number is put into the message.
                if (tempvalue[EVRILIO.Tools.MessageType.消息返回标记].ToString() != "1")
                {
                    enterinfo.Result = false;
                    enterinfo.ErroMsg = string.Format("会员卡{0}查询积分信息失败！", item.Ic_card_no); 
                    return enterinfo;
                }

               
                // Each table is copied before it is added, because a DataTable can belong to only
                // one DataSet. The result is Tables[0] for card points and Tables[1] for virtual
                // points, in that order, as the pay list expects.
                DataSet dset=new DataSet();
                DataTable dt = tempvalue["会员卡积分"] as DataTable;
                DataTable dt_ = tempvalue["会员卡虚拟积分"] as DataTable;
                dset.Tables.Add(dt.Copy());
                dset.Tables.Add(dt_.Copy());

                // An empty card-point table means the card has no point record, so no dialog is
                // shown.
                if (dt == null || dt.Rows.Count <= 0)
                {
                    enterinfo.Result = false;
                    enterinfo.ErroMsg = string.Format("会员卡{0}没有积分信息", item.Ic_card_no);
                    return enterinfo;
                }

                DataTable pointdmain = dset.Tables[0];
                // A first-row IS_FREEZING_CARD of "0" is treated as frozen; any other value lets
                // the card through.
                if (pointdmain.Rows.Count > 0 && pointdmain.Rows[0]["IS_FREEZING_CARD"].ToString() == "0")
                {
                    enterinfo.Result = false;
                    enterinfo.ErroMsg = string.Format("会员卡{0}已被冻结，请联系会员专员", item.Ic_card_no);
                    return enterinfo;
                }

                // The login dialog gets the card number and pay password from the first point row;
                // only DialogResult.Yes continues to the pay list.
                FrmMemberLogin memberlogin = new FrmMemberLogin(pointdmain.Rows[0]["IC_CARD_NO"].ToString(), pointdmain.Rows[0]["PAY_PASSWORD"].ToString());
                if (memberlogin.ShowDialog()==DialogResult.Yes)
                {
                    MemberPointPayList paylist = new MemberPointPayList(item, dset);
                    if (paylist.ShowDialog() == DialogResult.Yes)
                    {
                        // On Yes, the pay list's Tag is cast to MemberOutInfo and replaces the
                        // result object, and Result is then forced to true.
                        enterinfo = (MemberOutInfo)paylist.Tag;
                        enterinfo.Result = true;
                        return enterinfo;
                    }
                    // Closing either dialog without Yes gives Result false with an empty ErroMsg,
                    // which tells a user cancel apart from a check failure.
                    enterinfo.Result = false;
                    enterinfo.ErroMsg = "";
                    return enterinfo;
                    
                }
                enterinfo.Result = false;
                enterinfo.ErroMsg = "";
                return enterinfo;
            }
            catch (Exception ex)
            {
                // Only the exception message is kept, with Result false, so the caller never sees
                // the exception itself.
                enterinfo.ErroMsg = ex.Message;
                enterinfo.Result = false;
                return enterinfo;
            }
        }
    }
    /// <summary>
    /// 调用会员接口的传入参数
    /// </summary>
    public class MemberEnterInfo
    {
        /// <summary>
        /// Every text field starts as string.Empty rather than null, so unset fields pass the
        /// emptiness checks in showPayForm as empty.
        /// </summary>
        private string _scene = string.Empty;
        /// <summary>
        /// 场景
        /// </summary>
        public string Scene
        {
            get { return _scene; }
            set { _scene = value; }
        }

        /// <summary>
        /// Filled in by showPayForm from the scene table's SCENE_NAME, overwriting any value the
        /// caller set.
        /// </summary>
        private string _scenename = string.Empty;
        /// <summary>
        /// 场景名称
        /// </summary>
        public string SceneName
        {
            get { return _scenename; }
            set { _scenename = value; }
        }

        private string _DlrId = string.Empty;
        /// <summary>
        /// 专营店ID
        /// </summary>
        public string  DlrId
        {
            get { return _DlrId; }
            set { _DlrId = value; }
        }

        private string _DlrCode = string.Empty;
        /// <summary>
        /// 专营店代码
        /// </summary>
        public string DlrCode
        {
            get { return _DlrCode; }
            set { _DlrCode = value; }
        }

        private string _ic_card_no = string.Empty;
        /// <summary>
        /// 会员卡号
        /// </summary>
        public string Ic_card_no
       {
           get { return _ic_card_no; }
           set { _ic_card_no = value; }
       }

        private string _mainkey = string.Empty;
        /// <summary>
        /// 单据代码
        /// </summary>
        public string Mainkey
        {
            get { return _mainkey; }
            set { _mainkey = value; }
        }

        private string _businesskey = string.Empty;
        /// <summary>
        /// 唯一键
        /// </summary>
        public string BusinessKey
        {
            get { return _businesskey; }
            set { _businesskey = value; }
        }

        /// <summary>
        /// Money amounts are kept as strings here; any conversion to numbers happens in the code
        /// that reads them.
        /// </summary>
        private string _ReceiveMoney = string.Empty;
        /// <summary>
        /// 结算总金额
        /// </summary>
        public string ReceiveMoney
        {
            get { return _ReceiveMoney; }
            set { _ReceiveMoney = value; }
        }

        private string _CardMoney = string.Empty;
        /// <summary>
        /// 卡金额
        /// </summary>
        public string CardMoney
        {
            get { return _CardMoney; }
            set { _CardMoney = value; }
        }

        private string _FactoryMoney= string.Empty;
        /// <summary>
        /// 原厂金额
        /// </summary>
        public string FactoryMoney
        {
            get { return _FactoryMoney; }
            set { _FactoryMoney = value; }
        }

        private string _DealerMoney = string.Empty;
        /// <summary>
        /// 专营店金额
        /// </summary>
        public string DealerMoney
        {
            get { return _DealerMoney; }
            set { _DealerMoney = value; }
        }

        private string _MaintainMoney =string.Empty;
        /// <summary>
        /// 保养金额
        /// </summary>
        public string MaintainMoney
        {
            get { return _MaintainMoney; }
            set { _MaintainMoney = value; }
        }

        /// <summary>
        /// Unlike the other amounts, this is a decimal and defaults to 0.
        /// </summary>
        private decimal _UnPureAccessory = 0;
        /// <summary>
        /// 零时获取，非纯配件金额
        /// </summary>
        public decimal UnPureAccessory
        {
            get { return _UnPureAccessory; }
            set { _UnPureAccessory = value;}
        }

        /// <summary>
        /// Read by showPayForm only for scenes 104 and 106, where its first row must supply TYPE
        /// and CARTYPESN.
        /// </summary>
        private DataTable _PointDetail = null;
        /// <summary>
        /// 积分打分信息
        /// </summary>
        public DataTable PointDetail
        {
            get { return _PointDetail; }
            set { _PointDetail = value; }
        }

        private DataTable _PointDetail_His = null;
        /// <summary>
        /// 积分打分信息
        /// </summary>
        public DataTable PointDetail_His
        {
            get { return _PointDetail_His; }
            set { _PointDetail_His = value; }
        }

    }
    /// <summary>
    /// 调用会员的传出参数
    /// </summary>
    public class MemberOutInfo
    {
        /// <summary>
        /// Amounts default to "0" rather than empty, so a failed result still holds readable zero
        /// amounts.
        /// </summary>
        private string _ReceiveMoney = "0";
        /// <summary>
        /// 结算总金额
        /// </summary>
        public string ReceiveMoney
        {
            get { return _ReceiveMoney; }
            set { _ReceiveMoney = value; }
        }

        private string _CardMoney = "0";
        /// <summary>
        /// 卡金额
        /// </summary>
        public string CardMoney
        {
            get { return _CardMoney; }
            set { _CardMoney = value; }
        }

        private string _FactoryMoney = "0";
        /// <summary>
        /// 原厂金额
        /// </summary>
        public string FactoryMoney
        {
            get { return _FactoryMoney; }
            set { _FactoryMoney = value; }
        }

        private string _DealerMoney = "0";
        /// <summary>
        /// 专营店金额
        /// </summary>
        public string DealerMoney
        {
            get { return _DealerMoney; }
            set { _DealerMoney = value; }
        }

        /// <summary>
        /// 错误信息
        /// </summary>
        private string _ErroMsg = "";
        /// <summary>
        /// Empty after a user cancel, and filled with a check message or an exception message on
        /// failure.
        /// </summary>
        public string ErroMsg
        {
            get { return _ErroMsg; }
            set { _ErroMsg = value; }
        }


        /// <summary>
        /// 成功标记：True成功，False失败
        /// </summary>
        private bool _Result = false;

        /// <summary>
        /// Defaults to false, so a new instance reads as failed until showPayForm or the pay list
        /// sets it.
        /// </summary>
        public bool Result
        {
            get { return _Result; }
            set { _Result = value; }
        }

       
        /// <summary>
        /// Not set by showPayForm itself; when the pay list returns Yes, its value comes from the
        /// MemberOutInfo in the dialog's Tag.
        /// </summary>
        private DataTable _PointDetailOut = null;
        /// <summary>
        /// 积分打分信息
        /// </summary>
        public DataTable PointDetailOut
        {
            get { return _PointDetailOut; }
            set { _PointDetailOut = value; }
        }


        /// <summary>
        /// MemberOutInfo 代码验证实体
        /// </summary>
        public MemberOutInfo()
        {
        }

        /// <summary>
        /// MemberOutInfo 验证实体
        /// </summary>
        public MemberOutInfo(string erromsg, bool result)
        {
            // Sets the flag through its backing field and the message through the property; both
            // have the same effect.
            _Result  = result;
            ErroMsg = erromsg;
        }
    }

  
}
