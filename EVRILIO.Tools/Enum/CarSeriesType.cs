/*
 * Car series type codes with explicit values 1 to 10, so each member keeps its number even if
 * members are reordered or inserted.
 */
using System;

namespace EVRILIO.Tools.Enum
{
    public enum CarSeriesType
    {
        None = 1,

        Other = 2,

        All = 3,

        /// <summary>
        /// 单车价格专门定义
        /// </summary>
        Spec = 4,

        /// <summary>
        /// 通用价格专门定义
        /// </summary>
        Comm = 5,

        // 车系规则转换（CarSeriesSplit）的类型
        VehicleApply = 6,

        SalePart = 7,

        SerName = 8,

        SerCode = 9,

        SerCodeLeft = 10
    }
}
