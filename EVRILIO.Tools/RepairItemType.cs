using System;

namespace EVRILIO.Tools
{
    /// <summary>
    /// 维修项目类型
    /// </summary>
    [Flags]
    public enum RepairItemType : int
    {
        /// <summary>
        /// 工时
        /// </summary>
        WorkItem = 1,
        /// <summary>
        /// 零件
        /// </summary>
        Part = 2,
        /// <summary>
        /// 其他费用
        /// </summary>
        OtherFee = 3,
    }
}
