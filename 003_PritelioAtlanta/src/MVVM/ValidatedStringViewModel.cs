/*
 * Holds a text value checked by a list of rules, each of which returns an error message or null or
 * empty. Setting Text runs the rules, stores the first error in Error, and copies the text to
 * Value only when no rule reports an error.
 */
using System;
using System.Collections.Generic;

namespace Pritelio.Atlanta.MVVM
{
	public class ValidatedStringViewModel : BindableObject
	{
		private readonly List<Func<string, string>> validators = new List<Func<string, string>>();

		private string text;
		public string Text
		{
			get
			{
				return text;
			}
			set
			{
				if (text != value)
				{
					text = value;
					this.RaisePropertyChanged(() => Text);
					// Validation runs only when the text actually changes.
					Error = Validate();
				}
			}
		}

		private string Validate()
		{
			string result = null;

			// Rules run in the order they were added, and the first non-empty message stops the
			// loop.
			foreach (var validator in validators)
			{
				if (!string.IsNullOrEmpty(result))
				{
					break;
				}
				result = validator(Text);
			}
			if (string.IsNullOrEmpty(result))
			{
				// Value changes only on valid input, so it keeps the last text that passed.
				Value = Text;
			}
			return result;
		}

		private string error;
		public string Error
		{
			get
			{
				return error;
			}
			set
			{
				if (error != value)
				{
					error = value;
					this.RaisePropertyChanged(() => Error);
					// IsValid is derived from Error, so it is announced whenever Error changes.
					this.RaisePropertyChanged(() => IsValid);
				}
			}
		}

		public bool IsValid
		{
			get { return string.IsNullOrEmpty(Error); }
		}

		private string value;
		public string Value
		{
			get
			{
				return value;
			}
			private set
			{
				if (this.value != value)
				{
					this.value = value;
					this.RaisePropertyChanged(() => Value);
				}
			}
		}

		protected void AddValidationRule(Func<string, string> validationRule)
		{
			if (validationRule == null)
			{
				throw new ArgumentNullException("validationRule");
			}
			validators.Add(validationRule);
		}
	}
}
