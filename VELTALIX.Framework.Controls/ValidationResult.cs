namespace VELTALIX.Framework.Controls
{
    /// <summary>
    /// 控件校验结果：Valid 给出结论，ErrorMessage 给出提示
    /// </summary>
    public class ValidationResult
    {
        public static readonly ValidationResult Success = new ValidationResult(ValidType.Success, string.Empty);

        public ValidationResult(ValidType valid, string errorMessage)
        {
            this.Valid = valid;
            this.ErrorMessage = errorMessage;
        }

        public ValidType Valid { get; private set; }

        public string ErrorMessage { get; private set; }

        /// <summary>
        /// 必填项为空
        /// </summary>
        public static ValidationResult Empty(string message)
        {
            return new ValidationResult(ValidType.Empty, message);
        }

        /// <summary>
        /// 输入内容不合格式
        /// </summary>
        public static ValidationResult Fail(string message)
        {
            return new ValidationResult(ValidType.Error, message);
        }
    }
}
