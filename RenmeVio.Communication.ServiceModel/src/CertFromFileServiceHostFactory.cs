using System;
using System.ServiceModel;
using System.ServiceModel.Activation;

namespace RenmeVio.Communication.ServiceModel
{
    /// <summary>
    /// Provides a ServiceHost for loading service from config file.
    /// </summary>
    public class CertFromFileServiceHostFactory : ServiceHostFactory
    {
        /// <summary>
        /// Lets hosted services use the certificate-loading host by naming this factory in the
        /// service declaration.
        /// </summary>
        protected override ServiceHost CreateServiceHost(Type serviceType, Uri[] baseAddresses)
        {
            return new CertFromFileServiceHost(serviceType, baseAddresses);
        }
    }
}
