// Stand-in for the maker's Garvovex.Sense.Common.Communication service addressing: the services of a node and
// the address each one listens on by default (scheme, port and base path), from which callers reach a service
// on a given host.
using System;

namespace Garvovex.Sense.Common.Communication
{
    public enum ServiceType
    {
        Repository,
        RIM,
        REST,
        Engine,
        EngineAPI,
        QIX,
        Proxy,
        ProxyAPI,
        Scheduler,
        SchedulerAPI,
        SchedulerWorker,
        PrintingService,
        PrintingAPI,
        Migration,
        MigrateServiceAPI,
        AppMigrationServiceREST,
        Licenses,
        ServiceLayer
    }

    public static class URLGenerator
    {
        public static Uri GetServiceURL(ServiceType serviceType, string hostName, int port)
        {
            var address = GetAddress(serviceType);
            return new UriBuilder(address.Scheme, hostName, port, address.Path).Uri;
        }

        public static Uri GetDefaultServiceURL(ServiceType serviceType, string hostName)
        {
            var address = GetAddress(serviceType);
            return new UriBuilder(address.Scheme, hostName, address.Port, address.Path).Uri;
        }

        private static (string Scheme, int Port, string Path) GetAddress(ServiceType serviceType)
        {
            switch (serviceType)
            {
                case ServiceType.Repository:
                    return (Uri.UriSchemeHttp, 4444, "/status/");
                case ServiceType.REST:
                    return (Uri.UriSchemeHttps, 4242, "/qrs/");
                case ServiceType.RIM:
                    return (Uri.UriSchemeHttps, 4242, "/configuration/");
                case ServiceType.Engine:
                case ServiceType.EngineAPI:
                case ServiceType.QIX:
                    return (Uri.UriSchemeHttps, 4747, "/");
                case ServiceType.Proxy:
                case ServiceType.ProxyAPI:
                    return (Uri.UriSchemeHttps, 4243, "/");
                case ServiceType.Scheduler:
                case ServiceType.SchedulerAPI:
                case ServiceType.SchedulerWorker:
                    return (Uri.UriSchemeHttps, 5050, "/");
                case ServiceType.PrintingService:
                case ServiceType.PrintingAPI:
                    return (Uri.UriSchemeHttps, 4899, "/");
                case ServiceType.Migration:
                case ServiceType.MigrateServiceAPI:
                case ServiceType.AppMigrationServiceREST:
                    return (Uri.UriSchemeHttp, 4545, "/");
                case ServiceType.Licenses:
                    return (Uri.UriSchemeHttp, 9200, "/");
                default:
                    return (Uri.UriSchemeHttps, 4949, "/");
            }
        }
    }
}
