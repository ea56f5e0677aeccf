/*
 * Migrates user settings from a previous application version once, guarded by the CallUpgrade
 * flag, and saves settings while ignoring access-denied errors.
 */
using System;
using Pritelio.CustomerService.Reporting.Properties;

namespace Pritelio.CustomerService.Reporting
{
	public static class SettingsAccess
	{
		public static void Upgrade()
		{
			if (Settings.Default.CallUpgrade)
			{
				Settings.Default.Upgrade();
				Settings.Default.CallUpgrade = false;
				SaveSettings();
			}
		}

		public static void SaveSettings()
		{
			try
			{
				Settings.Default.Save();
			}
			catch (UnauthorizedAccessException)
			{
			}
		}
	}
}
