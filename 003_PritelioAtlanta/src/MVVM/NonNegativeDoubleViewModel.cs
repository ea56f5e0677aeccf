/*
 * Adds a rule that rejects negative numbers to a validated double field. The error names the
 * parameter. The rule is added after the base constructor has already validated the default text,
 * so it first applies on the next change of Text or call to AllowEmptyWithDefault.
 */
using System.Globalization;

namespace Pritelio.Atlanta.MVVM
{
    public class NonNegativeDoubleViewModel :
        ValidatedDoubleViewModel
    {
        public NonNegativeDoubleViewModel(string parameterName, double defaultValue)
            : base(parameterName, defaultValue)
        {
            AddValidationRule(value =>
                {
                    if (value < 0)
                    {
                        return string.Format(
                            CultureInfo.CurrentCulture,
                            Resources.NonNegativeDoubleInvalidValueErrorFormat,
                            parameterName);
                    }
                    return null;
                });
        }
    }
}
