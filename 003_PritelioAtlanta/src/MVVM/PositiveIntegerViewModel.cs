/*
 * An integer view model that rejects zero and negative values with a formatted message that names
 * the parameter.
 */
using System.Globalization;

namespace Pritelio.Atlanta.MVVM
{
	public class PositiveIntegerViewModel : ValidatedIntegerViewModel
	{
		public PositiveIntegerViewModel(string parameterName, int defaultValue)
			: base(parameterName, defaultValue)
		{
			AddValidationRule(value => value <= 0
				                           ? string.Format(CultureInfo.CurrentCulture, Resources.PositiveIntegerInvalidValueErrorFormat, parameterName)
				                           : null);
		}
	}
}
