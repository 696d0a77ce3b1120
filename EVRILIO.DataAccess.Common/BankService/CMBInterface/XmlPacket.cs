using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace EVRILIO.DataAccess.Common.BankService.CMBInterface
{
    /// <summary>
    /// Bi0数据包格式	
    /// </summary>
    public class XmlPacket
    {

        /// <summary>
        /// 响应码
        /// </summary>
        protected string FUNNAM = string.Empty;

        /// <summary>
        /// 0：入参：XML报文
        /// 1：结果集：XML报文
        /// 2：入参xml数据
        /// 3：结果集xml数据
        /// 当DATTYP=1时数组只有一维，返回XML报文  其他情况数据存放在data[0]中
        /// 默认值应该是0
        /// </summary>
        protected string DATTYP = "2";

        /// <summary>
        /// 签约商户号
        /// </summary>
        protected string LGNNAM = string.Empty;

        /// <summary>
        /// 发生错误时系统代码返回的响应码
        /// </summary>
        protected string RETCOD = string.Empty;

        /// <summary>
        /// 发生错误时系统代码返回的错误信息
        /// </summary>
        protected string ERRMSG = string.Empty;


        /// <summary>
        /// 入参
        /// </summary>
        protected IDictionary<string, object> data = null;

        /// <summary>
        /// 包转为xml字符串
        /// </summary>
        public string toXmlString()
        {
            // Only the header and INFO element are written; CMBSDKPGK is left unclosed.
            StringBuilder st = new StringBuilder("<?xml version='1.0' encoding = 'GBK'?>");
            st.Append("<CMBSDKPGK>");
            st.Append("<INFO><FUNNAM>" + FUNNAM + "</FUNNAM><DATTYP>" + DATTYP + "</DATTYP><LGNNAM>" + LGNNAM + "</LGNNAM></INFO>");
            return st.ToString();
        }
    }
}
