namespace EVRILIO.DataAccess.Common.BankService.Public
{
    /// <summary>
    /// pubMethod.WriteFile 的日志类别
    /// </summary>
    public class ErrorLevel
    {
        /// <summary>
        /// 紧急：写错误日志(filetype 2)
        /// </summary>
        public const int Emergency = 2;
    }
}
