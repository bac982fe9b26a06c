/*
 * Adds a CertificatesInstalled event to the Initialize and Terminate lifecycle; SetupService
 * raises it.
 */
using System;

namespace Repository.Core.Services
{
    public interface ISetupService
    {
        event EventHandler CertificatesInstalled;
        void Initialize();
        void Terminate();
    }
}
