using System;
using System.Xml.Serialization;

namespace CAPS.Modules.Domain
{
	public class DatabaseRulesConfiguration
	{
		/// <summary>
		/// False unless the section sets it; only when true does ApplyDatabaseRules truncate
		/// fields.
		/// </summary>
		public bool ApplyTruncateTo;

		/// <summary>
		/// use this static to get the current configuration.  If an error
		/// occurs, the static returns a null configuration to the caller.
		/// Callers must be expected to understand this and deal with it
		/// appropriately
		/// </summary>
		public static DatabaseRulesConfiguration GetDatabaseRulesConfiguration()
		{
			// Stays null when the loader throws, so callers get null instead of an exception.
			DatabaseRulesConfiguration databaseRulesConfiguration = null;
			try
			{
				databaseRulesConfiguration = DatabaseRulesConfigurationLoader.GetDatabaseRulesConfiguration();
			}
			catch(Exception)
			{
				// eat the error and return null here
			}
			return databaseRulesConfiguration;
		}
	}
}
