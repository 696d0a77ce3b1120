using System;
using System.ComponentModel;
using System.Globalization;
using C1.Win.C1Input;

namespace VELTALIX.Framework.Controls
{
    /// <summary>
    /// 金额输入框：显示千分位两位小数，可带货币符号
    /// </summary>
    [Description("金额输入框"), Category("Eap公共控件")]
    public class LYMoneyEdit : C1NumericEdit, IRequireValidation, IResettable
    {
        private string currencySymbol = "¥";
        private bool showCurrencySymbol;

        public LYMoneyEdit()
        {
            this.FormatType = FormatTypeEnum.CustomFormat;
            this.CustomFormat = "#,##0.00";
        }

        [DefaultValue("¥")]
        public string CurrencySymbol
        {
            get { return currencySymbol; }
            set { currencySymbol = value; ApplyFormat(); }
        }

        [DefaultValue(false)]
        public bool ShowCurrencySymbol
        {
            get { return showCurrencySymbol; }
            set { showCurrencySymbol = value; ApplyFormat(); }
        }

        /// <summary>
        /// 校验提示中的字段名
        /// </summary>
        public string DisplayName { get; set; }

        public bool Required { get; set; }

        private void ApplyFormat()
        {
            this.CustomFormat = (showCurrencySymbol ? currencySymbol : string.Empty) + "#,##0.00";
        }

        public ValidationResult Verify()
        {
            if (Required && (this.Value == null || this.Value == DBNull.Value || Convert.ToString(this.Value, CultureInfo.InvariantCulture).Length == 0))
            {
                return ValidationResult.Empty(string.Format("{0}不能为空", DisplayName));
            }
            return ValidationResult.Success;
        }

        public void Reset()
        {
            this.Value = null;
        }
    }
}
