/*
 * Holds the outcome of a UI call: a ReturnResult status, a message and a consumed amount. Anyone
 * can read these, but only code in this assembly can change them, through the internal setters.
 */
using System;

namespace EVRILIO.UI.Common.DC
{
    //UI返回接口对象
    [Serializable]
    public class UIInvokeResult
    {
        #region 字段

        /// <summary>
        /// Defaults to Invalid, so a result made with the empty constructor reads as not yet set.
        /// </summary>
        private ReturnResult mReturnResult = ReturnResult.Invalid;
        private string mMessage = string.Empty;

        private double mConsumedAmount = 0;

        #endregion

        public UIInvokeResult() { }

        public UIInvokeResult( ReturnResult result, 
                               string       message)
        {
            mReturnResult = result;
            mMessage      = message;
        }

        #region 属性

        //处理结果
        public ReturnResult Result
        {
            get { return mReturnResult; }
            internal set { mReturnResult = value; }
        }
        //错误详细信息
        public string Message
        {
            get { return mMessage; }
            internal set { mMessage = value; }
        }

        public double ConsumedAmount
        {
            get { return mConsumedAmount; }
            internal set { mConsumedAmount = value; }
        }

        #endregion

    }
}
