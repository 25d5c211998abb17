using System.ServiceModel;
using System.Security.Cryptography.X509Certificates;
using RenmeVio.Communication.ServiceModel.Configuration;
using RenmeVio.Communication.ServiceModel.Utilities;

namespace RenmeVio.Communication.ServiceModel
{
    /// <summary>
    /// Applies the client certificate configured for a proxy's contract; does nothing when there is
    /// no section, no matching endpoint or no certificate.
    /// </summary>
    public static class ClientProxy<T> where T : class
    {
        /// <summary>
        /// A client proxy calls this routine to prepare itself.
        /// </summary>
        public static void Configure(ClientBase<T> client)
        {
            // read the configuration section
            SMConfigurationSection section = SMConfigurationSection.GetSection();
            // if null there is not configuration for CertService at all
            if (section == null ||
                section.EndPoints == null)
                return;

            // try to find configuration elements for this endpoint by the value ContractName
            EndPointElement serviceElement = section.EndPoints.FindCollectionElement(client.Endpoint.Contract.ConfigurationName);
            // if no such element then there is not configuration for CertService
            if (serviceElement == null ||
                string.IsNullOrEmpty(serviceElement.ClientCertificate))
                return;

            // get certificate filename and possible password
            string strCertFileName = serviceElement.ClientCertificate.Trim();

            // create certificate object        
            X509Certificate2 eCert = CertificateUtility.LoadCertificate(strCertFileName);
            // The certificate is set only when loading succeeds; a bad file throws out of
            // Configure.
            if (eCert != null)
                client.ClientCredentials.ClientCertificate.Certificate = eCert;
        }
    }
}
