/*
 * Builds the QBIINFO single-bill query. The base constructor gets an empty string in its fifth
 * argument and the bill number in its last.
 */
namespace EVRILIO.DataAccess.Common.BankService.ICBCInterfaceBill
{
    /// <summary>
    /// 工商交易代码 QBIINFO 单张票据查询
    /// </summary>
    public class IcbcCommandBillQbiinfo : IcbcCommandBill, Command
    {
        public IcbcCommandBillQbiinfo(string CIS, string BankCode, string ID, string BillNo)
            : base("QBIINFO", CIS, BankCode, ID, string.Empty, BillNo)
        {
        }

        /// <summary>
        /// 报文带上本命令的票据号
        /// </summary>
        public new string getXMLCommand()
        {
            // The class lists Command again, so calls made through that interface, as
            // IcbcResultBill makes, reach this method and not the base one.
            return getXMLCommand(GetBillNo());
        }
    }
}
