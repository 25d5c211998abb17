/*
 * Describes one client endpoint entry of the custom configuration section: a required contract
 * name and an optional certificate spec. ClientProxy looks an entry up by its client's contract
 * configuration name and, when clientCertificate is non-empty, trims it and loads it through
 * CertificateUtility.LoadCertificate.
 */
using System.Configuration;

namespace RenmeVio.Communication.ServiceModel.Configuration
{
    internal class EndPointElement : ConfigurationElement
    {
        /// <summary>
        /// Builds the shared property objects once per type, and Properties returns this
        /// collection, so these two attributes are the ones the configuration reader knows.
        /// </summary>
        static EndPointElement()
        {
            _contractProperty = new ConfigurationProperty("contract", typeof(string), string.Empty, ConfigurationPropertyOptions.IsRequired);
            _clientCertificateProperty = new ConfigurationProperty("clientCertificate", typeof(string), string.Empty);

            _properties = new ConfigurationPropertyCollection();
            _properties.Add(_contractProperty);
            _properties.Add(_clientCertificateProperty);
        }

        private static ConfigurationPropertyCollection _properties;
        private static ConfigurationProperty _contractProperty;
        private static ConfigurationProperty _clientCertificateProperty;

        [ConfigurationProperty("contract", IsRequired = true)]
        public string Contract
        {
            get { return this[_contractProperty] as string; }
            set { this[_contractProperty] = value; }
        }

        [ConfigurationProperty("clientCertificate", IsRequired = false)]
        public string ClientCertificate
        {
            get { return this[_clientCertificateProperty] as string; }
            set { this[_clientCertificateProperty] = value; }
        }

        protected override ConfigurationPropertyCollection Properties
        {
            get { return _properties; }
        }
    }
}
