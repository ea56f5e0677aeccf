/*
 * View model for a numeric text box. Setting Text re-parses it into TNum with the type's
 * TypeDescriptor converter and runs the registered validation rules in order. It then updates
 * Value on success, or Error with a formatted message on failure, raising change notifications for
 * the dependent properties. An empty text is an error unless AllowEmptyWithDefault has been
 * called, after which it maps to a fixed value and shows a hint. Subclasses add rules through
 * AddValidationRule.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq.Expressions;
using JetBrains.Annotations;

namespace Pritelio.Atlanta.MVVM
{
    [PublicAPI]
    public class ValidatedNumberViewModel<TNum> :
        BindableObject
    {
        /// <summary>
        /// Checked in insertion order. Each rule returns null or an empty string to accept a value,
        /// or an error message to reject it.
        /// </summary>
        private readonly List<Func<TNum, string>> validators =
            new List<Func<TNum, string>>();

        /// <summary>
        /// When set by AllowEmptyWithDefault, an empty Text is valid and Value becomes
        /// valueWhenEmpty.
        /// </summary>
        private bool canBeEmpty;
        private TNum valueWhenEmpty;
        private readonly string parameterName;

        private TNum value;
        private string text;
        private string error;

        private string hintString = Resources.ValidatedNumberViewHint;

        public ValidatedNumberViewModel(
            string parameterName,
            TNum defaultValue)
            {
                ErrorFormatForMissingValue =
                    Resources.ValidatedNumberMissingValueErrorFormat;

                ErrorFormatForParsingFailure =
                    Resources.ValidatedNumberParsingFailureErrorFormat;

                this.parameterName = parameterName;

                // Goes through the Text setter, so the default is parsed and validated with the
                // rules and formats present at this point. Rules added later in a subclass
                // constructor do not apply yet.
                ResetText(defaultValue);
            }

        public void ResetText(TNum value)
        {
            // Formats with the current culture, for example 1.5 in en-US, so the round trip
            // through the converter depends on the culture.
            Text = Convert.ToString(
                value,
                CultureInfo.CurrentCulture);
        }

        public string ErrorFormatForParsingFailure { get; set; }
        public string ErrorFormatForMissingValue { get; set; }

        protected string ParameterName
        {
            get { return parameterName; }
        }

        public TNum Value
        {
            get { return value; }
            private set
            {
                // Skips the notification when the parsed number is unchanged, for example when
                // retyping "1.0" as "1" gives the same double.
                if (this.value.Equals(value))
                {
                    return;
                }

                this.value = value;
                RaisePropertyChanged(() => Value);
            }
        }

        public string Text
        {
            get { return text; }
            set
            {
                // Text and Hint are notified only on a real change, because Hint depends on Text
                // through IsDefaulted.
                if (text != value)
                {
                    text = value;
                    RaisePropertyChanged(() => Text);
                    RaisePropertyChanged(() => Hint);
                }

                // Validation runs even when the text is unchanged, so setting the same text again
                // re-applies rules added since the last check.
                Validate();
            }
        }

        public string Error
        {
            get { return error; }
            set
            {
                // IsValid is computed from Error, so it is notified together with Error.
                if (error != value)
                {
                    error = value;
                    RaisePropertyChanged(() => Error);
                    RaisePropertyChanged(() => IsValid);
                }
            }
        }

        public bool IsValid
        {
            get { return String.IsNullOrEmpty(Error); }
        }

        protected void AddValidationRule(Func<TNum, string> validationRule)
        {
            if (validationRule == null)
            {
                throw new ArgumentNullException("validationRule");
            }

            validators.Add(validationRule);
        }

        protected void ClearValidationRules()
        {
            validators.Clear();
        }

        /// <summary>
        /// Either commits a new Value with Error cleared, or keeps the previous Value and sets
        /// Error. Invalid input therefore never overwrites the last good number.
        /// </summary>
        protected void Validate()
        {
            TNum newValue = default(TNum);
            string message = null;

            if (String.IsNullOrEmpty(text))
            {
                if (canBeEmpty)
                {
                    newValue = valueWhenEmpty;
                }
                else
                {
                    message = String.Format(
                        CultureInfo.CurrentCulture,
                        ErrorFormatForMissingValue,
                        parameterName);
                }
            }
            else
            {
                var converter = 
                    System.ComponentModel.TypeDescriptor.GetConverter(
                        typeof(TNum));

                if (converter != null)
                {
                    try
                    {
                        // A converter exception, or an exception thrown by any rule, lands in the
                        // catch below. Either case is reported with the parse-failure message.
                        newValue = (TNum)converter.ConvertFromString(text);

                        // Stops at the first rejecting rule, so only its message is shown and
                        // later rules are not run.
                        foreach (var validator
                            in validators)
                        {
                            message = validator(newValue);

                            if (!String.IsNullOrEmpty(message))
                            {
                                break;
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // The format string receives the parameter name as {0}.
                        message = String.Format(
                            CultureInfo.CurrentCulture,
                            ErrorFormatForParsingFailure,
                            parameterName);                            
                    }                    
                }
            }

            // An empty message means success. For example, text "5" with no rules sets Value to 5,
            // and then Error becomes null.
            if (String.IsNullOrEmpty(message))
            {
                Value = newValue;
            }

            Error = message;
        }

        public void AllowEmptyWithDefault(TNum defaultValueWhenEmpty)
        {
            canBeEmpty = true;
            valueWhenEmpty = defaultValueWhenEmpty;
            // Re-validates at once, so a currently empty Text stops being an error and Value
            // becomes the given default.
            Validate();
        }

        public bool ShowHint
        {
            get { return IsDefaulted; }
        }

        /// <summary>
        /// Replaces the text shown while the field is empty and defaulted. Hint returns it only
        /// while IsDefaulted is true.
        /// </summary>
        public void SetHint(string hint)
        {
            hintString = hint;
            RaisePropertyChanged(() => Hint);
        }

        public string Hint
        {
            get
            {
                if (!ShowHint)
                {
                    return String.Empty;
                }
                return hintString;

            }
        }

        public bool IsDefaulted
        {
            get
            {
                // True only when empty input is allowed and the field is actually empty, meaning
                // Value came from valueWhenEmpty rather than from the user.
                return canBeEmpty &&
                       String.IsNullOrEmpty(Text);
            }
        }
    }
}
