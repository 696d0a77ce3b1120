/*
 * Numbers text data kinds from 1, so zero, the default, names no kind, and Custom is 999.
 */
using System;

namespace VELTALIX.Framework.Controls
{
    public enum TextDataType
    {
        String = 1,

        Int = 2,

        Decimal = 3,

        Double = 4,

        DateTime = 5,

        Mobile = 6,

        CertNo = 7,

        Email = 8,

        Custom = 999
    }
}
