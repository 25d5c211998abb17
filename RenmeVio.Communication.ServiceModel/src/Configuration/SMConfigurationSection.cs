/*
 * Exposes the library's custom configuration section, whose name comes from application settings,
 * together with its services and endPoints collections. The service host and the client proxy read
 * it each time they configure themselves, and every static and instance read here takes the same
 * static lock.
 */
using System.Configuration;

namespace RenmeVio.Communication.ServiceModel.Configuration
{
    internal class SMConfigurationSection : ConfigurationSection
    {
        private static object _syncObj = new object();

        public static string SectionName
        {
            get
            {
                string retValue;
                lock (_syncObj)
                {
                    retValue = RenmeVio.Communication.ServiceModel.Properties.Settings.Default.ServiceModel_ConfigurationSection_Name;
                }
                return retValue;
            }
        }

        /// <summary>
        /// Returns null when no section with that name is present; if the name is registered to a
        /// different section type, the cast throws InvalidCastException.
        /// </summary>
        public static SMConfigurationSection GetSection()
        {
            SMConfigurationSection section;
            lock (_syncObj)
            {
                section = (SMConfigurationSection)ConfigurationManager.GetSection(SectionName);
            }
            return (section);
        }

        /// <summary>
        /// Services and EndPoints each return null when the as-cast fails, which is why the host
        /// checks Services and the proxy checks EndPoints before using them.
        /// </summary>
        [ConfigurationProperty("services")]
        public ServicesElementCollection Services
        {
            get
            {
                ServicesElementCollection coll;
                lock (_syncObj)
                {
                    coll = this["services"] as ServicesElementCollection;
                }
                return (coll);
            }
        }

        [ConfigurationProperty("endPoints")]
        public EndPointElementCollection EndPoints
        {
            get
            {
                EndPointElementCollection coll;
                lock (_syncObj)
                {
                    coll = this["endPoints"] as EndPointElementCollection;
                }
                return (coll);
            }
        }
    }
}
