/*
 * Accepts only IcbcCommandBillOperate commands; sending, logging and reply handling are inherited
 * from IcbcResultBill unchanged.
 */
namespace EVRILIO.DataAccess.Common.BankService.ICBCInterfaceBill
{
    /// <summary>
    /// 发送票据签收/拒付命令到工行前置机
    /// </summary>
    public class IcbcResultBillOperate : IcbcResultBill
    {
        public IcbcResultBillOperate(IcbcCommandBillOperate cmd)
            : base(cmd)
        {
        }
    }
}
