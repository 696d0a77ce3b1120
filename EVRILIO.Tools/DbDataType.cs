/*
 * Defines five distinct database type values and many alias names that each resolve to one of
 * them, so Enum.Parse of "Varchar" or "文本" yields 0, the value of VarChar2.
 */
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
        /// <summary>
        /// Number is 1, Integer 2, DateTime 3 and NVarChar2 4; DateTime and NVarChar2 have no
        /// aliases.
        /// </summary>
        Number,
        Integer,
        DateTime,
        NVarChar2,
        // The names the callers use for the same types: every value is bound as text.
        AnsiString = VarChar2,
        AnsiStringFixedLength = VarChar2,
        AnyType = VarChar2,
        Auto = VarChar2,
        BigChar = VarChar2,
        CHAR = VarChar2,
        Char = VarChar2,
        CharVarChar = VarChar2,
        DBString = VarChar2,
        DbType_String = VarChar2,
        EQUAL = VarChar2,
        General = VarChar2,
        Like = VarChar2,
        NChar = VarChar2,
        NONE = VarChar2,
        NVarChar = VarChar2,
        NVarchar = VarChar2,
        None = VarChar2,
        NotParameter = VarChar2,
        NotString = VarChar2,
        OTHER = VarChar2,
        Oracle = VarChar2,
        Other = VarChar2,
        Query = VarChar2,
        SString = VarChar2,
        STR = VarChar2,
        STRING = VarChar2,
        STRING_TYPE = VarChar2,
        Str = VarChar2,
        String = VarChar2,
        StringType = VarChar2,
        StringValue = VarChar2,
        Text = VarChar2,
        UnKnown = VarChar2,
        VARCHAR = VarChar2,
        VARCHAR2 = VarChar2,
        VarChar = VarChar2,
        Varchar = VarChar2,
        Varchar2 = VarChar2,
        _VARCHAR = VarChar2,
        _varchar = VarChar2,
        like = VarChar2,
        文本 = VarChar2,
        文本类型 = VarChar2,
        varchar = VarChar2,
        /// <summary>
        /// Double and Numeric fold into Number (1), and BigInt into Integer (2), so once parsed
        /// these kinds cannot be told apart.
        /// </summary>
        NUMBER = Number,
        Numeric = Number,
        Double = Number,
        NumberType = Number,
        NumChar = Number,
        Int = Integer,
        IntType = Integer,
        DB_INT = Integer,
        BigInt = Integer,
    }

}
