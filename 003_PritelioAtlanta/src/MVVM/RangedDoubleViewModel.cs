/*
 * A double view model that checks its value against a minimum and a maximum, both of which can be
 * changed after construction. A property observer watches both bounds and rebuilds the range rule
 * whenever either one changes, then revalidates the current value.
 */
using System.Globalization;
using System.Linq.Expressions;

namespace Pritelio.Atlanta.MVVM
{
	public class RangedDoubleViewModel : ValidatedDoubleViewModel
	{
		private double minimumValue;
		private double maximumValue;
		/// <summary>
		/// With no bounds given, the whole range of double is allowed.
		/// </summary>
		public RangedDoubleViewModel(string parameterName, double defaultValue, int decimalPlacesInErrorMessages)
			: this(parameterName, defaultValue, decimalPlacesInErrorMessages, double.MinValue, double.MaxValue)
		{
		}

		public RangedDoubleViewModel(string parameterName, double defaultValue, int decimalPlacesInErrorMessages,
			double minimumValue, double maximumValue)
			: base(parameterName, defaultValue)
		{
			this.minimumValue = minimumValue;
			this.maximumValue = maximumValue;
			var observer = new PropertyObserver<RangedDoubleViewModel>(this);
			// Both handlers rebuild the rule with the decimal places captured at construction.
			observer.RegisterHandler(vm => vm.MinimumValue, vm => ResetRangeValidationRule(decimalPlacesInErrorMessages));
			observer.RegisterHandler(vm => vm.MaximumValue, vm => ResetRangeValidationRule(decimalPlacesInErrorMessages));
			ResetRangeValidationRule(decimalPlacesInErrorMessages);
		}

		private void ResetRangeValidationRule(int decimalPlacesInErrorMessages)
		{
			// All rules are cleared so that only one range rule exists; this also removes any rule
			// a subclass added before.
			ClearValidationRules();
			// The resource is a format for a format: the decimal places are put into it first, and
			// that yields the format used for the message.
			var errorFormat = string.Format(CultureInfo.CurrentCulture, Resources.RangedDoubleInvalidValueErrorFormatFormat, decimalPlacesInErrorMessages);
			// The rule reads the fields each time it runs, so it always compares against the
			// current bounds.
			AddValidationRule(value => (value < minimumValue || value > maximumValue)
				                           ? string.Format(CultureInfo.CurrentCulture, 
					                           errorFormat,
					                           ParameterName, minimumValue, maximumValue)
				                           : null);
			// Revalidates right away, so a value that a bound change has put out of range is
			// reported at once.
			Validate();
		}

		public double MinimumValue
		{
			get { return minimumValue; }
			set
			{
				if (minimumValue != value)
				{
					minimumValue = value;
					this.RaisePropertyChanged(() => MinimumValue);
				}
			}
		}

		public double MaximumValue
		{
			get { return maximumValue; }
			set
			{
				if (maximumValue != value)
				{
					maximumValue = value;
					this.RaisePropertyChanged(() => MaximumValue);
				}
			}
		}
	}
}
