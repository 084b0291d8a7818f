using System;
using System.Configuration;
using System.Xml;
using System.Xml.Serialization;

namespace CAPS.Modules.Domain
{
	/// <summary>
	/// Looks for a config section handler to configure database rules
	/// </summary>
	public class DatabaseRulesConfigurationSectionHandler : IConfigurationSectionHandler
	{
		/// <summary>
		/// reads the configuration section of a .config file and returns
		/// database rules configuration object
		/// </summary>
        /// <param name="parent"></param>
        /// <param name="configContext"></param>
		/// <param name="section">The xml node containing the configuration.  It
		/// should be in our format</param>
		/// <returns></returns>
		public object Create(object parent, object configContext, XmlNode section) 
		{
			DatabaseRulesConfiguration databaseRulesConfiguration;
			// this code deserializes the configuration section by reading the section node
			XmlSerializer serializer = new XmlSerializer(typeof(DatabaseRulesConfiguration));
			// With no XmlRoot attribute the section element must be named
			// DatabaseRulesConfiguration, and ApplyTruncateTo is read from a child element of that
			// name; if that element is missing, the value stays false. Any deserialization error
			// propagates out of Create.
			databaseRulesConfiguration = (DatabaseRulesConfiguration) serializer.Deserialize(new XmlNodeReader(section));
			return databaseRulesConfiguration;
		}
	}
}
