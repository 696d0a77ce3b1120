/*
 * Sends the query's XML packet to the ICBC front end through IcbcFrontEnd.Send and keeps the raw
 * reply in ErrData; SendCommand returns true only for a non-empty reply, and any communication
 * exception reaches the caller.
 */
using EVRILIO.DataAccess.Common.BankService.Public;

namespace EVRILIO.DataAccess.Common.BankService.ICBCInterface
{
    /// <summary>
    /// 发送明细查询命令到工行前置机，ErrData 为前置机返回的报文
    /// </summary>
    public class IcbcResultAll
    {
        private IcbcCommandAll command;
        private string errData = string.Empty;

        public IcbcResultAll(IcbcCommandAll cmd)
        {
            command = cmd;
        }

        public string ErrData
        {
            get { return errData; }
        }

        /// <summary>
        /// 发送报文；通讯失败抛出异常
        /// </summary>
        public bool SendCommand()
        {
            errData = IcbcFrontEnd.Send(command.getXMLCommand());
            return errData != string.Empty;
        }
    }
}
