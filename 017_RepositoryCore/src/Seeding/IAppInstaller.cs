/*
 * Declares the default app installer. InstallDefaultApplications takes a version and an
 * onCompleted action, a separate callback form returns a bool, and Dispose releases the installer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvovex.Sense.Common.Communication;
using Garvovex.Sense.Common.Communication.REST.Client;
using Garvovex.Sense.Communication.Security.Certificates;
using Garvovex.Sense.Logging;
using Repository.Core.Repository.Common;
using Repository.Core.Seeding.Support;
using Repository.Core.Security;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Seeding
{
    public interface IAppInstaller
    {
        void InstallDefaultApplications(string version, Action onCompleted);
        bool InstallDefaultApplicationsCallback(string version);
        void Dispose();
    }
}
