/*
 * Wraps a service result dictionary and exposes two of its entries: whether the return marker
 * reads "1", and the user prompt text.
 */
using System.Collections.Generic;
using EVRILIO.Tools;

namespace EVRILIO.UI.Common
{
    /// <summary>
    /// 基础服务返回值包装类
    /// </summary>
    public class IDictionaryWrapper : Dictionary<string, object>, IDictionary<string, object>
    {
        /// <summary>
        /// Copies the given entries into this dictionary; a null argument throws
        /// ArgumentNullException.
        /// </summary>
        public IDictionaryWrapper(IDictionary<string, object> dictionary) : base(dictionary) { }
        /// <summary>
        /// 服务器返回标记是否为1
        /// </summary>
        public bool Flag 
        {
            // Compares the text form, so an int 1 and a string "1" both give true, while "01" or a
            // null value give false.
            get
            {   if ((object)this.SafeGet(MessageType.消息返回标记) != null && this.SafeGet(MessageType.消息返回标记).ToString() == "1")
                    return true;
                else
                    return false; 
            }
        }
       
        /// <summary>
        /// 用户提示信息
        /// </summary>
        public string UserMessage 
        {
            get 
            {
                // A null value yields an empty string, so callers never get null.
                if ((object)(this.SafeGet(MessageType.用户提醒信息)) == null)
                    return string.Empty;
                else
                    return (this.SafeGet(MessageType.用户提醒信息)).ToString(); 
            }
        }
    }
}
