using System.Configuration;
using System.Xml.Serialization;

namespace CAPS.Modules.Domain
{
	/// <summary>
	/// Should only be called by the DatabaseRulesConfiguration class.
	/// Somebody else should call the static DatabaseRulesConfiguration method
	/// in the DatabaseRulesConfiguration class.  This design gives that object
	/// 'static' other (non-instantiable) infrastructure.  The cost is that this
	/// class, which is really only about loading DatabaseRulesConfiguration, is
	/// broken out.  Its use should remain constrained to DatabaseRulesConfiguration
	/// </summary>
	public class DatabaseRulesConfigurationLoader
	{
		/// <summary>
		/// Private constructor, so only the static method is used.
		/// </summary>
		private DatabaseRulesConfigurationLoader() {}

		/// <summary>
		/// static retrieval of the database rules configuration object
		/// </summary>
		/// <returns>configuration object or a default</returns>
		public static DatabaseRulesConfiguration GetDatabaseRulesConfiguration() 
		{
			DatabaseRulesConfiguration returnValue;
			// Null when the section is not declared in the config file; the cast below assumes the
			// handler registered for this section returns a DatabaseRulesConfiguration.
			object o = ConfigurationSettings.GetConfig("CAPS.Uniform/DatabaseRulesConfiguration");
			if (o != null)
			{
				returnValue = (DatabaseRulesConfiguration) o;
			}
			else 
			{
				// A default instance has ApplyTruncateTo false, so a missing section turns
				// truncation off.
				returnValue = new DatabaseRulesConfiguration();
			}
			return returnValue;
		}
	}
}
