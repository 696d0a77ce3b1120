namespace EVRILIO.DataAccess.Common.BankService.ICBCInterfaceBill
{
    /// <summary>
    /// A bank request command: the packet fields of one request and its XML form.
    /// </summary>
    public interface Command
    {
        /// <summary>
        /// 返回交易代码
        /// </summary>
        /// <returns></returns>
        string GetTransCode();

        /// <summary>
        /// 返回自定义域
        /// </summary>
        /// <returns></returns>
        string GetCIS();

        /// <summary>
        /// 返回行别
        /// </summary>
        /// <returns></returns>
        string GetBankCode();
        
        /// <summary>
        /// 返回申请人ID
        /// </summary>
        /// <returns></returns>
        string GetId();

        /// <summary>
        /// 返回数据包ID
        /// </summary>
        /// <returns></returns>
        string GetFSeqno();

        /// <summary>
        /// 返回票据号
        /// </summary>
        /// <returns></returns>
        string GetBillNo();

        /// <summary>
        /// 返回发送时间
        /// </summary>
        /// <returns></returns>
        string GetSendTime();
        /// <summary>
        ///  返回交易字符串XML格式
        /// </summary>
        /// <returns></returns>
        string getXMLCommand();
    }
}
