using System;

namespace EVRILIO.Tools
{
    /// <summary>
    /// 数据库数据类型
    /// </summary>
    public enum DbDataType: int
    {
        /// <summary>
        /// Members have implicit values 0 to 4, so inserting one in the middle shifts every later
        /// value.
        /// </summary>
        VarChar2,
        Number,
        Integer,
        DateTime,
        NVarChar2,
    }

}
