using System;
using System.Configuration;

namespace RenmeVio.Communication.ServiceModel.Configuration
{
    /// <summary>
    /// Configuration collection of service elements, keyed by service name; the element named
    /// "default" applies to services that have no entry of their own.
    /// </summary>
    internal class ServicesElementCollection : ConfigurationElementCollection
    {
        public const string DefaultServiceName = "default";

        protected override ConfigurationElement CreateNewElement()
        {
            return new ServiceElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            ServiceElement elem = element as ServiceElement;
            if (elem == null)
                return (null);
            return (elem.Name);
        }

        public ServiceElement Default
        {
            get { return FindCollectionElement(DefaultServiceName); }
        }

        /// <summary>
        /// Linear, case-insensitive search by service name; returns null when no element matches.
        /// </summary>
        public ServiceElement FindCollectionElement(string strKey)
        {
            foreach (ServiceElement element in this)
            {
                if (string.Equals(strKey, element.Name, StringComparison.InvariantCultureIgnoreCase))
                    return element;
            }
            return null;
        }
    }
}
