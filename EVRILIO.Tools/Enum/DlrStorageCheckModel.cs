using System;

namespace EVRILIO.Tools.Enum
{
    /// <summary>
    /// 经销商盘点模式
    /// </summary>
    public enum DlrStorageCheckModel
    {
        /// <summary>
        /// 全盘
        /// </summary>
        All = 1,
        /// <summary>
        /// 抽盘
        /// </summary>
        Spec = 2
    }
}
