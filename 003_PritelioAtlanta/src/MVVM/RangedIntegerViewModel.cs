/*
 * An integer view model with fixed inclusive bounds; for example, bounds of 1 and 10 accept 1 and
 * 10 but reject 0 and 11.
 */
using System.Globalization;

namespace Pritelio.Atlanta.MVVM
{
	public class RangedIntegerViewModel : ValidatedIntegerViewModel
	{
		public RangedIntegerViewModel(string parameterName, int defaultValue, int minimumValue, int maximumValue)
			: base(parameterName, defaultValue)
		{
			AddValidationRule(value => (value < minimumValue || value > maximumValue)
				                           ? string.Format(CultureInfo.CurrentCulture,
					                           Resources.RangedIntegerInvalidValueErrorFormat,
					                           parameterName, minimumValue, maximumValue)
				                           : null);
		}
	}
}
