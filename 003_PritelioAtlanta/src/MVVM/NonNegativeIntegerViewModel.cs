/*
 * An integer view model that rejects negative values with a formatted message naming the
 * parameter; zero is accepted.
 */
using System.Globalization;

namespace Pritelio.Atlanta.MVVM
{
	public class NonNegativeIntegerViewModel : ValidatedIntegerViewModel
	{
		public NonNegativeIntegerViewModel(string parameterName, int defaultValue)
			: base(parameterName, defaultValue)
		{
			AddValidationRule(value => value < 0
				                           ? string.Format(CultureInfo.CurrentCulture, Resources.NonNegativeIntegerInvalidValueErrorFormat, parameterName)
				                           : null);
		}
	}
}
