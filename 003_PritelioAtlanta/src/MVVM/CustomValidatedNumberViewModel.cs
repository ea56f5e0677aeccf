/*
 * A number view model whose only extra check is a validation rule supplied by the caller when it
 * is constructed.
 */
using System;

namespace Pritelio.Atlanta.MVVM
{
	public class CustomValidatedNumberViewModel<T> : ValidatedNumberViewModel<T>
	{
		public CustomValidatedNumberViewModel(string parameterName, T defaultValue, Func<T, string> validationRule)
			:base(parameterName, defaultValue)
		{
			AddValidationRule(validationRule);
		}
	}
}
