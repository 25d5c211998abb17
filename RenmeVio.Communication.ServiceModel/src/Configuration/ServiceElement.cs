/*
 * Defines one service entry: a required name, an optional server certificate spec and a nested
 * list of trusted client certificate files with a validation mode. CertFromFileServiceHost picks
 * the entry whose name matches its service description name, or the default entry, then loads the
 * server certificate and each client file through CertificateUtility.LoadCertificate. It uses the
 * validation mode as the fallback when a client certificate is not in the trusted list. Each of
 * the three classes builds its ConfigurationProperty objects once in a static constructor and
 * hands them out through its Properties override.
 */
using System.Configuration;
using System.ServiceModel.Security;

namespace RenmeVio.Communication.ServiceModel.Configuration
{
    internal class ServiceElement : ConfigurationElement
    {
        static ServiceElement()
        {
            // Marked required and used as the key; the host matches it against its service
            // description name.
            _nameProperty = new ConfigurationProperty("name", typeof(string), "Service1", ConfigurationPropertyOptions.IsRequired);
            _serverCertificatePropery = new ConfigurationProperty("serverCertificate", typeof(string), string.Empty);
            _clientCertificatesPropery = new ConfigurationProperty("clientCertificates", typeof(ClientCertificateElementCollection), null);

            _properties = new ConfigurationPropertyCollection();
            _properties.Add(_nameProperty);
            _properties.Add(_serverCertificatePropery);
            _properties.Add(_clientCertificatesPropery);
        }

        private static ConfigurationPropertyCollection _properties;
        private static ConfigurationProperty _nameProperty;
        private static ConfigurationProperty _serverCertificatePropery;
        private static ConfigurationProperty _clientCertificatesPropery;

        [ConfigurationProperty("name", IsRequired = true, IsKey = true)]
        public string Name
        {
            get { return this[_nameProperty] as string; }
            set { this[_nameProperty] = value; }
        }

        [ConfigurationProperty("serverCertificate", IsRequired = false)]
        public string ServerCertificate
        {
            // The hard cast relies on the empty-string default, so an absent attribute reads as ""
            // and the host skips loading a server certificate.
            get { return (string)this[_serverCertificatePropery]; }
            set { this[_serverCertificatePropery] = value; }
        }

        [ConfigurationProperty("clientCertificates", IsRequired = false)]
        public ClientCertificateElementCollection ClientCertificates
        {
            get { return (ClientCertificateElementCollection)this[_clientCertificatesPropery]; }
            set { this[_clientCertificatesPropery] = value; }
        }

        protected override ConfigurationPropertyCollection Properties
        {
            get { return _properties; }
        }
    }


    /// <summary>
    /// One trusted client certificate file, in the same 'file[??password]' form that
    /// LoadCertificate parses; a relative path is resolved against the application base directory.
    /// </summary>
    internal class ClientCertificateElement : ConfigurationElement
    {
        static ClientCertificateElement()
        {
            _fileNameProperty = new ConfigurationProperty("fileName", typeof(string), string.Empty, ConfigurationPropertyOptions.IsRequired);

            _properties = new ConfigurationPropertyCollection();
            _properties.Add(_fileNameProperty);
        }

        private static ConfigurationPropertyCollection _properties;
        private static ConfigurationProperty _fileNameProperty;

        [ConfigurationProperty("fileName", IsRequired = true)]
        public string FileName
        {
            get { return this[_fileNameProperty] as string; }
            set { this[_fileNameProperty] = value; }
        }

        protected override ConfigurationPropertyCollection Properties
        {
            get { return _properties; }
        }
    }

    /// <summary>
    /// The collection of trusted client files, keyed by file name, which also carries its own
    /// validation attribute on the collection element itself.
    /// </summary>
    internal class ClientCertificateElementCollection : ConfigurationElementCollection
    {
        static ClientCertificateElementCollection()
        {
            // PeerOrChainTrust applies when validation is omitted; GetX509Validator turns this
            // value into the fallback validator, and Custom maps to PeerOrChainTrust there as
            // well.
            _validationPropery = new ConfigurationProperty("validation", typeof(X509CertificateValidationMode), X509CertificateValidationMode.PeerOrChainTrust);

            _properties = new ConfigurationPropertyCollection();
            _properties.Add(_validationPropery);
        }

        private static ConfigurationPropertyCollection _properties;
        private static ConfigurationProperty _validationPropery;

        [ConfigurationProperty("validation", IsRequired = false)]
        public X509CertificateValidationMode Validation
        {
            get { return (X509CertificateValidationMode)this[_validationPropery]; }
            set { this[_validationPropery] = value; }
        }

        protected override ConfigurationElement CreateNewElement()
        {
            return new ClientCertificateElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            ClientCertificateElement elem = element as ClientCertificateElement;
            if (elem == null)
                return (null);
            return (elem.FileName);
        }

        protected override ConfigurationPropertyCollection Properties
        {
            get { return _properties; }
        }
    }
}
