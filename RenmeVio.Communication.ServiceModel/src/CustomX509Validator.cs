/*
 * Validates a client certificate by accepting it outright if its raw encoded bytes equal those of
 * any listed trusted certificate. Otherwise it passes the certificate to a reserve validator, and
 * any exception that validator throws rejects it. CertFromFileServiceHost installs it with the
 * loaded trusted files and the validator chosen by the configured validation mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IdentityModel.Selectors;
using System.Security.Cryptography.X509Certificates;

namespace RenmeVio.Communication.ServiceModel
{
    /// <summary>
    /// Provides custom X509 validator for client certificates
    /// </summary>
    public class CustomX509Validator : X509CertificateValidator
    {
        private IList<X509Certificate2> _trustedCertificates;
        private X509CertificateValidator _reserveValidator;

        /// <summary>
        /// With no trusted list, every certificate goes straight to the PeerOrChainTrust reserve
        /// check.
        /// </summary>
        public CustomX509Validator()
        {
            _trustedCertificates = null;
            _reserveValidator = X509CertificateValidator.PeerOrChainTrust;
        }

        public IList<X509Certificate2> TrustedCertificates
        {
            get { return (_trustedCertificates); }
            set { _trustedCertificates = value; }
        }

        public X509CertificateValidator ReserveValidator
        {
            get { return (_reserveValidator); }
            set { _reserveValidator = value; }
        }


        public CustomX509Validator(IEnumerable<X509Certificate2> trustedCerts)
        {
            // The constructors copy the sequence into a new list, so later changes to the caller's
            // collection are not seen; the TrustedCertificates setter stores the reference it is
            // given.
            _trustedCertificates = new List<X509Certificate2>(trustedCerts);
            _reserveValidator = X509CertificateValidator.PeerOrChainTrust;
        }

        public CustomX509Validator(IEnumerable<X509Certificate2> trustedCerts, X509CertificateValidator reserveValidator)
        {
            _trustedCertificates = new List<X509Certificate2>(trustedCerts);
            _reserveValidator = reserveValidator;
        }

        public override void Validate(X509Certificate2 certificate)
        {
            if (certificate == null)
                throw new ArgumentNullException("certificate");

            // if defined a set of trusted certificates then check if certificate is present in this list 
            if (_trustedCertificates != null)
            {
                foreach (X509Certificate2 trustedCert in _trustedCertificates)
                {
                    // Comparison is on the full encoded bytes, not on subject or thumbprint, so a
                    // reissued certificate with the same subject does not match; null entries are
                    // skipped.
                    if (trustedCert != null && certificate.RawData.SequenceEqual(trustedCert.RawData))
                    {
                        // it's trusted certificate, validation is successful
                        return;
                    }
                }
            }

            _reserveValidator.Validate(certificate);
        }
    }
}
