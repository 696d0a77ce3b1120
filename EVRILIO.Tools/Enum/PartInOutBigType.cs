using System;

namespace EVRILIO.Tools.Enum
{
    /// <summary>
    /// PartInOutBigType的摘要说明
    /// 配件出入库大类
    /// </summary>
    public enum PartInOutBigType
    {
        /// <summary>
        /// 入库
        /// </summary>
        In = 1,
        /// <summary>
        /// 冲正入库
        /// </summary>
        InBack = 2,
        /// <summary>
        /// 出库
        /// </summary>
        Out = 3,
        /// <summary>
        /// 冲正出库
        /// </summary>
        OutBack = 4
    }
}
