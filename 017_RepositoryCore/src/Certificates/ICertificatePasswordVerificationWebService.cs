/*
 * Web service that starts, optionally on a given listener port, and stops. It evaluates
 * certificate package data and raises CertificatesInstalled.
 */
using Garvovex.Sense.Common.Security.EventArguments;
using Repository.Domain.Model;
using System;

namespace Repository.Core.Certificates
{
    public interface ICertificatePasswordVerificationWebService
    {
        event EventHandler<CertificateInstalledEventArgs> CertificatesInstalled;
        void Start();
        void Start(int listenerPort);
        void Stop();
        void BeginEvaluateCertificatePackageData(CertificatePackageData certPackageData);
    }
}
