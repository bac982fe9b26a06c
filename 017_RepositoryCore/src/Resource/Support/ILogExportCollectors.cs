/*
 * Collects system, service, hotfix, page file, machine, license and component data, including data
 * from a remote host by name. Most of it comes back as loosely typed objects or lists of objects.
 */
using Repository.Domain.Model;
using System;
using System.Collections.Generic;

namespace Repository.Core.Resource.Support
{
    public interface ILogExportCollectors
    {
        object GetStandardInfo();

        List<object> GetWindowsServicesData();

        List<object> GetHotFixes();

        object GetWin32OsData();

        List<object> GetWmiPageFileData();

        List<object> GetSystemInfo();

        IEnumerable<object> GetMachineInfo(List<ServerNodeConfiguration> nodes);

        object GetCalInfo(AccessTypeOverview info);

        object GetQrsAbout();

        object ExtractLicenseInfo(License license);

        object GetServiceStatus(ServiceStatus serviceStatus);

        object GetAboutSystemInfo(object obj);

        object GetAboutComponents(Object senseComponentsJson);

        List<object> GetRemoteSystemInfo(string hostName);

        /// <summary>
        /// renameFile defaults to true, and the randomized name comes back as a string.
        /// </summary>
        string RandomizeFileName(string name, bool renameFile = true);
    }
}
