namespace EVRILIO.Tools
{
    /// <summary>
    /// Keys of the request and result dictionaries that pass between screens and data access,
    /// and the fixed values they are compared with.
    /// </summary>
    public static class StaticConstant
    {
        /// <summary>The request's GUID, used to trace its statements.</summary>
        public const string UNIQUE_FLAG = "#UNIQUE_FLAG#";
        public const string PAGE_NO = "#PAGE_NO#";
        public const string PAGE_NUM = "#PAGE_NUM#";
        public const string TOTAL_COUNT = "#TOTAL_COUNT#";
        public const string TOTAL_PAGE = "#TOTAL_PAGE#";
        /// <summary>The result table of a query.</summary>
        public const string DT_RESULT = "DT_RESULT";
        /// <summary>The DLR_ID of the manufacturer itself.</summary>
        public const string MAIN_ID = "HOST";
        /// <summary>Rows a single-row statement reports when it succeeds.</summary>
        public const int DBEXEC_OK = 1;
        public const string NUM_2 = "2";
        public const string NUM_5 = "5";
        /// <summary>"1" when the request comes from the mobile APP.</summary>
        public const string PARA_APP_FLAG = "PARA_APP_FLAG";
        public const string PARA_APP_LAST_DATE = "PARA_APP_LAST_DATE";
        public const string PARA_APP_KEYWORDS = "PARA_APP_KEYWORDS";
    }

    /// <summary>Keys of the message a data-access call returns.</summary>
    public static class MessageType
    {
        /// <summary>"1" on success, "0" on failure.</summary>
        public const string 消息返回标记 = "消息返回标记";
        /// <summary>The message shown to the user.</summary>
        public const string 用户提醒信息 = "用户提醒信息";
        /// <summary>The exception's own text.</summary>
        public const string 原始异常信息 = "原始异常信息";
    }
}
