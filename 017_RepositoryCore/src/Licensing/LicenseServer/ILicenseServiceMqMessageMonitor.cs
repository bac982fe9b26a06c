/*
 * Declares a disposable monitor controlled through Start and Stop.
 */
using System;

namespace Repository.Core.Licensing.LicenseServer
{
    public interface ILicenseServiceMqMessageMonitor : IDisposable
    {
        void Start();
        void Stop();
    }
}
