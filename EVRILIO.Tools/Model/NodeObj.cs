namespace EVRILIO.Tools.Model
{
    /// <summary>
    /// Pairs an object ID with a type; both default to null.
    /// </summary>
    public class NodeObj
    {
        /// <summary>
        /// ID
        /// </summary>
        public string objID { get; set; }
        /// <summary>
        /// 类型
        /// </summary>
        public string type { get; set; }
    }
}
