/*
 * Adds a uniqueness check on top of the non-empty check, rejecting any name found in OtherNames;
 * this check is skipped while OtherNames is null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pritelio.Atlanta.MVVM
{
	public class NonEmptyUniqueNameViewModel : NonEmptyNameViewModel
	{
		public IEnumerable<string> OtherNames { get; set; }

		public NonEmptyUniqueNameViewModel()
		{
			AddValidationRule(name => 
				OtherNames != null && OtherNames.Contains(name) ? "Please enter a unique name." : string.Empty);
		}
	}
}
