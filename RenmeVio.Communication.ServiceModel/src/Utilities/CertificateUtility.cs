/*
 * Turns configuration strings into certificate objects and validation modes into built-in
 * validators; both the service host and the client proxy load their certificates here.
 */
using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel.Security;

namespace RenmeVio.Communication.ServiceModel.Utilities
{
    /// <summary>
    /// Class provides utility operations to work with certificates
    /// </summary>
    internal class CertificateUtility
    {
        /// <summary>
        /// Create X509Certificate2 object by loading certificate from a file
        /// </summary>
        /// <param name="strFileNameAndPassword">FileName with password. File name and password are delimited by '??' string and order.
        /// Format 'file[??password]'</param>
        /// <returns>X509Certificate2 object</returns>
        public static X509Certificate2 LoadCertificate(string strFileNameAndPassword)
        {
            if (string.IsNullOrEmpty(strFileNameAndPassword))
                return (null);

            // "??" separates file from password and empty pieces are dropped: "server.pfx??p1"
            // gives the file and password "p1", "server.pfx??" gives just the file with an empty
            // password, "??p1" treats "p1" as the file name, "??" gives no parts and throws, and
            // "a??b??c" gives three parts and throws.
            string[] strParts = strFileNameAndPassword.Split(new string[] { "??" }, StringSplitOptions.RemoveEmptyEntries);
            if (strParts.Length > 2)
                throw new ArgumentException("Format 'file[??password]'");
            if (strParts.Length == 0)
                throw new ArgumentException("Filename cannot be empty");

            string strFile = strParts[0];
            // Relative names are resolved against the application base directory, not the current
            // working directory, so "certs\server.pfx" means a file under the application's
            // folder.
            if (!Path.IsPathRooted(strFile))
                strFile = Path.Combine(AppDomain.CurrentDomain.SetupInformation.ApplicationBase, strFile);
            string strPass = string.Empty;
            if (strParts.Length == 2)
                strPass = strParts[1];

            // The X509Certificate2 constructor throws if the file is missing or unreadable or the
            // password is wrong; this method returns null only for null or empty input.
            return (new X509Certificate2(strFile, strPass));
        }

        /// <summary>
        /// Get X509CertificateValidator by enumerator (conversation function)
        /// </summary>
        /// <param name="mode">certificate validation model</param>
        /// <returns>X509CertificateValidator</returns>
        public static System.IdentityModel.Selectors.X509CertificateValidator GetX509Validator(X509CertificateValidationMode mode)
        {
            System.IdentityModel.Selectors.X509CertificateValidator validator = null;
            // Maps each named mode to the matching built-in validator; Custom, and any value
            // outside the enum, falls back to PeerOrChainTrust.
            switch (mode)
            {
                case X509CertificateValidationMode.ChainTrust:
                    validator = System.IdentityModel.Selectors.X509CertificateValidator.ChainTrust;
                    break;
                case X509CertificateValidationMode.None:
                    validator = System.IdentityModel.Selectors.X509CertificateValidator.None;
                    break;
                case X509CertificateValidationMode.PeerOrChainTrust:
                    validator = System.IdentityModel.Selectors.X509CertificateValidator.PeerOrChainTrust;
                    break;
                case X509CertificateValidationMode.PeerTrust:
                    validator = System.IdentityModel.Selectors.X509CertificateValidator.PeerTrust;
                    break;
                default:
                    validator = System.IdentityModel.Selectors.X509CertificateValidator.PeerOrChainTrust;
                    break;
            }
            return (validator);
        }
    }
}
