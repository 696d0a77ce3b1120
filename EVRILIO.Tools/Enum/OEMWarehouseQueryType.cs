using System;

namespace EVRILIO.Tools.Enum
{
    /// <summary>
    /// 中心库查询类型
    /// </summary>
    public enum OEMWarehouseQueryType
    {
        /// <summary>
        /// 中心库
        /// </summary>
        Center = 1,
        /// <summary>
        /// 普通查询类型
        /// </summary>
        Normal = 2
    }
}
