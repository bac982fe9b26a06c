/*
 * Declares two status actions: SendRepositoryStarted, which takes no arguments, and
 * GetServiceStatus. GetServiceStatus takes the node's central role as an argument, a value of the
 * same type IDynamicNodeInformation.IsCentral returns, instead of looking it up itself.
 */
using System;
using System.Globalization;
using System.IO;
using System.Timers;
using Garvovex.Sense.Common.Communication.REST.Client;
using Garvovex.Sense.Common.Logging;
using Repository.Core.Repository.Notification;
using Repository.Core.Security;
using Repository.Core.Security.UserManagement;
using Repository.Core.Util;
using Repository.Domain.Model;
using Repository.Core.Exceptions;
using Repository.Core.Repository;
using Repository.Domain.Repository.Common;
using System.IO.Compression;
using Garvovex.Sense.Common.Communication;
using Garvovex.Sense.Communication.Communication;
using Garvovex.Sense.Logging;

namespace Repository.Core.Status
{
    public interface IServiceStatusWorker
    {
        void SendRepositoryStarted();
        void GetServiceStatus(bool isCentral);
    }
}
