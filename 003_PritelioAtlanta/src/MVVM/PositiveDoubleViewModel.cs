/*
 * A double view model that rejects zero and negative values with a formatted message that names
 * the parameter.
 */
using System.Globalization;

namespace Pritelio.Atlanta.MVVM
{
	public class PositiveDoubleViewModel : ValidatedDoubleViewModel
	{
		public PositiveDoubleViewModel(string parameterName, double defaultValue)
			: base(parameterName, defaultValue)
		{
			AddValidationRule(value => value <= 0.0
				                           ? string.Format(CultureInfo.CurrentCulture, Resources.PositiveDoubleInvalidValueErrorFormat, parameterName)
				                           : null);
		}
	}
}
