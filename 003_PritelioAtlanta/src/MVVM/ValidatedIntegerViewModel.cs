/*
 * An integer number view model that swaps in the integer message for text that fails to parse.
 */
using System;

namespace Pritelio.Atlanta.MVVM
{
	public class ValidatedIntegerViewModel : ValidatedNumberViewModel<Int32>
	{
		public ValidatedIntegerViewModel(string parameterName, Int32 defaultValue)
			:base(parameterName, defaultValue)
		{
			ErrorFormatForParsingFailure = Resources.ValidatedIntegerParsingFailureErrorFormat;
		}
	}
}
