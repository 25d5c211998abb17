/*
 * Holds the endPoints entries keyed by contract, so within the collection each element's identity
 * is its contract string.
 */
using System;
using System.Configuration;

namespace RenmeVio.Communication.ServiceModel.Configuration
{
    internal class EndPointElementCollection : ConfigurationElementCollection
    {
        protected override ConfigurationElement CreateNewElement()
        {
            return new EndPointElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            EndPointElement elem = element as EndPointElement;
            if (elem == null)
                return (null);
            return (elem.Contract);
        }

        public EndPointElement this[int index]
        {
            get
            {
                return BaseGet(index) as EndPointElement;
            }
            set
            {
                // Removing before adding at the same index makes the setter a replacement rather
                // than an insert that would shift later entries.
                if (BaseGet(index) != null)
                    BaseRemoveAt(index);
                BaseAdd(index, value);
            }
        }

        /// <summary>
        /// Linear scan using invariant culture and ignoring case, so "IOrderService" matches
        /// "iorderservice"; the first match wins and null is returned when nothing matches.
        /// </summary>
        public EndPointElement FindCollectionElement(string strKey)
        {
            EndPointElement element = null;

            foreach (EndPointElement candidate in this)
            {
                if (string.Equals(strKey, candidate.Contract, StringComparison.InvariantCultureIgnoreCase))
                {
                    element = candidate;
                    break;
                }
            }
            return element;
        }

    }
}
