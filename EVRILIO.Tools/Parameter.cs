namespace EVRILIO.Tools
{
    /// <summary>
    /// A bound value of a statement: its name (without the : or @ marker), value, type name
    /// (NUMBER, INTEGER, VARCHAR2, NVARCHAR2, DATETIME; VARCHAR2 unless set) and size.
    /// </summary>
    public class Parameter
    {
        public string parameterName;
        public object parameterValue;
        public string parameterType = "VARCHAR2";
        public int parameterSize;
    }
}
