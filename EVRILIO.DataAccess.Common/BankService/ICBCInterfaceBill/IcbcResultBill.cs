/*
 * Sends the XML packet of any Command to the ICBC front end and keeps the reply in ErrData.
 * SendCommand returns false without sending when the packet is empty. When the send throws, it
 * writes the transaction code and FSeqno with the message to the icbcbill_error log at Emergency
 * level and returns false. Otherwise it returns true only for a non-empty reply.
 */
using System;
using EVRILIO.DataAccess.Common.BankService.Public;

namespace EVRILIO.DataAccess.Common.BankService.ICBCInterfaceBill
{
    /// <summary>
    /// 发送电票命令到工行前置机，ErrData 为前置机返回的报文
    /// </summary>
    public class IcbcResultBill
    {
        private Command command;
        private string errData = string.Empty;

        public IcbcResultBill(Command cmd)
        {
            command = cmd;
        }

        public string ErrData
        {
            get { return errData; }
        }

        /// <summary>
        /// 发送报文；空报文或通讯失败返回false
        /// </summary>
        public bool SendCommand()
        {
            string xmlPacket = command.getXMLCommand();
            if (xmlPacket == string.Empty)
            {
                return false;
            }
            try
            {
                errData = IcbcFrontEnd.Send(xmlPacket);
            }
            catch (Exception ex)
            {
                // errData is not assigned on this path, so ErrData still holds the reply of any
                // earlier successful call.
                pubMethod.WriteFile("icbcbill_error", ErrorLevel.Emergency, command.GetTransCode() + " " + command.GetFSeqno() + ":" + ex.Message);
                return false;
            }
            return errData != string.Empty;
        }
    }
}
