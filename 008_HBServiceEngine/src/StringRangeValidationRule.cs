/*
 * WPF validation rules for text input. StringRangeValidationRule checks the length against
 * optional bounds. NumbersOnlyRule applies that check first and then requires every character to
 * be numeric. Both treat a null value as an empty string.
 */
using System;
using System.Windows.Controls;
using System.Globalization;

namespace HBServiceEngine
{
    public class StringRangeValidationRule : ValidationRule
    {
        /// <summary>
        /// With the default of -1, neither bound applies: every length is at least -1, and a
        /// maximum of 0 or less is never enforced.
        /// </summary>
        private int _minimumLength = -1;
        private int _maximumLength = -1;
        private string _errorMessage = null;

        public int MinimumLength
        {
            get
            {
                return _minimumLength;
            }
            set
            {
                _minimumLength = value;
            }
        }

        public int MaximumLength
        {
            get
            {
                return _maximumLength;
            }
            set
            {
                _maximumLength = value;
            }
        }

        public string ErrorMessage
        {
            get
            {
                return _errorMessage;
            }
            set
            {
                _errorMessage = value;
            }
        }

        public override ValidationResult Validate(object value,
            CultureInfo cultureInfo)
        {
            ValidationResult result = new ValidationResult(true, null);
            string inputString = (value ?? string.Empty).ToString();
            if (inputString == null)
                inputString = string.Empty;

            // Example with MinimumLength 3 and MaximumLength 5: "ab" fails (2<3), "abcdef" fails
            // (6>5), "abcd" passes. An empty string passes whenever MinimumLength is 0 or less.
            if ((inputString.Length < this.MinimumLength) ||
                ((this.MaximumLength > 0) && inputString.Length > this.MaximumLength))
            {
                // The result carries ErrorMessage, which stays null unless it has been set.
                result = new ValidationResult(false, this.ErrorMessage);
            }

            return result;
        }
    }

    public class NumbersOnlyRule : StringRangeValidationRule
    {
        public override ValidationResult Validate(object value,
                                                CultureInfo cultureInfo)
        {
            ValidationResult result = base.Validate(value, cultureInfo);
            if (result.IsValid)
            {
                // The same text that the length check read: "" for null, ToString for others.
                string inputString = (value ?? string.Empty).ToString() ?? string.Empty;
                for (int i = 0; i < inputString.Length; i++)
                {
                    char c = inputString[i];
                    // Char.IsNumber also accepts Unicode numeric characters beyond 0-9, such as
                    // '½' or superscript digits.
                    if (!Char.IsNumber(c))
                    {
                        result = new ValidationResult(false, "Please enter only numbers.");
                        break;
                    }
                }
            }
            return result;
        }
    }
}
