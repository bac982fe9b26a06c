/*
 * Serves the default monitoring apps from the injected default-apps utility, sorted by name with
 * letter case ignored, through a logged REST method of the repository service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvovex.Sense.Common.Logging;
using Repository.Core.Seeding.Support;
using Repository.Domain.Model;

namespace Repository.Core.Resource
{
    public class AppDefaultMonitoringAppsResource : IAppDefaultMonitoringAppsResource
    {
        private readonly IDefaultAppsUtil _defaultAppsUtil;
        public AppDefaultMonitoringAppsResource(IDefaultAppsUtil defaultAppsUtil)
        {
            _defaultAppsUtil = defaultAppsUtil;
        }

        [RESTMethodLogging(Service = GarvovexService.Repository)]
        public List<App> DefaultMonitoringApps()
        {
            // Ordinal ignore-case comparison uses character codes rather than culture rules, so
            // "alpha" sorts before "Beta" whatever the casing.
            return _defaultAppsUtil.GetDefaultApps().OrderBy(app => app.Name, StringComparer.OrdinalIgnoreCase).ToList();
        }
    }
}
