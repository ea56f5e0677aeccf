/*
 * Validated number field for doubles, which uses a double-specific message when the text can't be
 * parsed.
 */
namespace Pritelio.Atlanta.MVVM
{
    public class ValidatedDoubleViewModel :
        ValidatedNumberViewModel<double>
    {
        public ValidatedDoubleViewModel(string parameterName, double defaultValue)
            : base(parameterName, defaultValue)
        {
            // Set after the base constructor has already run its first validation, so it affects
            // later parse failures only.
            ErrorFormatForParsingFailure =
                Resources.ValidatedDoubleParsingFailureErrorFormat;
        }
    }
}
