/*
 * Checks scope strings against the Scopes enumeration and converts them to its integer values,
 * ignoring case.
 */
using VelneNix.Shared.BusinessLayer.OAuth2.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VelneNix.Shared.BusinessLayer.OAuth2.Managers
{
	public class OAuth2ScopeManager
	{
		public static bool IsValidScope(string scope)
		{
			var validScopesList = Enum.GetValues(typeof(Scopes)).Cast<Scopes>().ToList();
			// None is removed first, so "none" is rejected here. A null scope throws on ToUpper.
			validScopesList.Remove(Scopes.None);

			var validScopesListAsModel = validScopesList.Select(s => s.ToString().ToUpper()).ToList();
			return validScopesListAsModel.Contains(scope.ToUpper());

		}

		/// <summary>
		/// Returns the enum's integer value, or -1 when parsing fails; TryParse also accepts "None"
		/// and numeric strings.
		/// </summary>
		public static int ScopeStringToInt(string scope)
		{
			Scopes scopeToReturn = Scopes.None;
			if (Enum.TryParse<Scopes>(scope, true, out scopeToReturn))
			{
				return (int)scopeToReturn;
			}

			return -1;
		}
	}
}
