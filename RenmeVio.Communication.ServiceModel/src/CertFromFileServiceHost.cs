using System;
using System.IdentityModel.Selectors;
using System.ServiceModel;
using System.ServiceModel.Security;
using RenmeVio.Communication.ServiceModel.Configuration;
using RenmeVio.Communication.ServiceModel.Utilities;

namespace RenmeVio.Communication.ServiceModel
{
    /// <summary>
    /// Отвечает за автоматическое развертывание сертификата сервиса и доверенных сертификатов, если они указаны в конфигурационном файле.
    /// </summary>
    public class CertFromFileServiceHost : ServiceHost
    {
        /// <summary>
        /// Loads the server certificate and trusted client certificates named in the custom section
        /// after the standard configuration is applied.
        /// </summary>
        public CertFromFileServiceHost(Type serviceType, Uri[] baseAddresses)
            : base(serviceType, baseAddresses)
        { }

        /// <summary>
        /// Тянет на себя все данные, необходимые для откртыия канала безопасности.
        /// Важно то, что мы достаем только одно значение из конфигурации, для данной службы.
        /// </summary>
        protected override void ApplyConfiguration()
        {
            // сначала выполняется "родительская" логика
            base.ApplyConfiguration();

            // получаем секцию
            SMConfigurationSection section = SMConfigurationSection.GetSection();
            // если ее нет\не определена, то значит серт. конфигурации нет и пользуемся дефолтными значениями
            if (section == null ||
                section.Services == null)
                return;

            // пытаемся найти элемент по отображаемому имеени
            ServiceElement serviceElement = section.Services.FindCollectionElement(Description.Name);
            // если не нашли по отображаемому имени,
            // то смотрим есть ли настройки по умолчанию
            if (serviceElement == null &&
                section.Services.Default != null)
                serviceElement = section.Services.Default;
            // если никаких настроек не указано, то идем\обрабатываем сертификацию по умолчанию
            if (serviceElement == null)
                return;

            // загружить сертификат сервера
            if (!string.IsNullOrEmpty(serviceElement.ServerCertificate))
            {
                // получаем имя файла и возможный пароль 
                string strCertFileName = serviceElement.ServerCertificate.Trim();

                // сервисный сертификат
                System.Security.Cryptography.X509Certificates.X509Certificate2 eCert = CertificateUtility.LoadCertificate(strCertFileName);
                // Replaces any service certificate set by the standard configuration.
                if (eCert != null)
                    Credentials.ServiceCertificate.Certificate = eCert;
            }

            // загрузить доверенные сертификаты
            System.Collections.Generic.List<System.Security.Cryptography.X509Certificates.X509Certificate2> eTrustedCerts = 
                new System.Collections.Generic.List<System.Security.Cryptography.X509Certificates.X509Certificate2>();
            // Entries with an empty fileName load nothing and are skipped; any file that fails to
            // load aborts host configuration.
            foreach (ClientCertificateElement clientCert in serviceElement.ClientCertificates)
            {
                System.Security.Cryptography.X509Certificates.X509Certificate2 eCert = CertificateUtility.LoadCertificate(clientCert.FileName);
                if (eCert != null)
                    eTrustedCerts.Add(eCert);
            }

            // если указали доверенные клиенты, применить валидацию сертификата
            if (eTrustedCerts.Count > 0)
            {
                // define whether the automatic validation
                X509ClientCertificateAuthentication validator = Credentials.ClientCertificate.Authentication;
                // Custom mode is needed, or the custom validator set below would be ignored.
                validator.CertificateValidationMode = X509CertificateValidationMode.Custom;
                // then define client certificate validator
                X509CertificateValidator reserveValidator = CertificateUtility.GetX509Validator(serviceElement.ClientCertificates.Validation);
                CustomX509Validator custValidator = new CustomX509Validator(eTrustedCerts, reserveValidator);
                validator.CustomCertificateValidator = custValidator;
            }
        }
    }
}
