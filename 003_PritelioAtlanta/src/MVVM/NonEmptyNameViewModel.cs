/*
 * A string view model that rejects null, empty or whitespace-only text, with an optional extra
 * rule that runs after that check.
 */
using System;

namespace Pritelio.Atlanta.MVVM
{
	public class NonEmptyNameViewModel : ValidatedStringViewModel
	{
		public NonEmptyNameViewModel()
		{
			AddValidationRule(name => string.IsNullOrWhiteSpace(name) ? "Please enter a name." : string.Empty);
		}
		public NonEmptyNameViewModel(Func<string, string> validationRule) : this()
		{
			AddValidationRule(validationRule);
		}
	}
}
