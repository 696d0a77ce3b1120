using System;

namespace EVRILIO.Tools.Enum
{
    /// <summary>
    /// 数据库标识
    /// </summary>
    public enum DbFlagsEnum : int
    {
        /// <summary>
        /// 真实库
        /// </summary>
        REAL_DB = 1,
        /// <summary>
        /// 历史库
        /// </summary>
        HIS_DB = 2,
        /// <summary>
        /// 配件报表库
        /// </summary>
        RPT_PA_DB = 3,
        /// <summary>
        /// 整车报表库
        /// </summary>
        RPT_VE_DB = 4,
        /// <summary>
        /// 售保报表库
        /// </summary>
        RPT_SE_DB = 5
    }
}
