/*
 * Validates a server node configuration's name and host name, throwing ValidationFailedException
 * with a BrokenRule at the first failed check. The host name is rejected if it is a reserved
 * loopback word, if DNS cannot resolve it, or if another configuration already uses it or one of
 * its resolved forms. The name is rejected if another configuration already has it. DNS is queried
 * once, and its result feeds the duplicate host check.
 */
using Garvovex.Sense.Common;
using Garvovex.Sense.Net.Dns;
using Repository.Core.Exceptions;
using Repository.Domain;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using Repository.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Repository.Core.Validation;

namespace Repository.Core.Resource.Support
{
    internal class ServerNodeConfigurationResourceSupport : IServerNodeConfigurationResourceSupport
    {
        private readonly IModelRepository<ServerNodeConfiguration> _repository;
        private readonly IDns _dns;
        /// <summary>
        /// This list is used to validate servernodeconfiguration hostname value against reserved keywords.
        /// </summary>
        private readonly List<string> _reservedWords;
        public ServerNodeConfigurationResourceSupport(IModelRepository<ServerNodeConfiguration> repository, IDns dns)
        {
            _repository = repository;
            _dns = dns;
            _reservedWords = new List<string>() { "localhost", "127.0.0.1", "::1"};
        }

        public void ValidateNameAndHostName(ServerNodeConfiguration item)
        {
            // Validate hostname against reserved keywords, localhost, etc
            if (HostNameUsesReservedWords(item))
            {
                // The reserved check comes first, so loopback names are rejected without a DNS
                // lookup.
                throw new ValidationFailedException(new BrokenRule(item, "HostName", new LocalizedResource(() => QRS.repository_core_resource_servernodeconfigurationresource_add_hostname_reserved, item.HostName)));
            }
            // Validate hostname
            var hostEntry = GetHostEntry(item.HostName);
            // A null entry means the lookup threw, and that is reported as an invalid host name.
            if (hostEntry == null)
            {
                throw new ValidationFailedException(new BrokenRule(item, "HostName", () => QRS.repository_core_resource_servernodeconfigurationresource_add_invalid_hostname));
            }

            // Validate name
            if (NameAlreadyExists(item))
            {
                throw new ValidationFailedException(new BrokenRule(item, "Name", new LocalizedResource(() => QRS.repository_core_resource_servernodeconfigurationresource_add_name_exists, item.Name)));
            }

            // Validate host name and IP address
            if (HostNameAlreadyExists(item, hostEntry))
            {
                throw new ValidationFailedException(new BrokenRule(item, "HostName", new LocalizedResource(() => QRS.repository_core_resource_servernodeconfigurationresource_add_hostname_exists, item.HostName)));
            }
        }

        private IPHostEntry GetHostEntry(string hostname)
        {
            try
            {
                // Any exception from the DNS lookup is swallowed and turned into a null result.
                return _dns.GetHostEntry(hostname);
            }
            catch (Exception)
            { }

            return null;
        }

        private bool NameAlreadyExists(ServerNodeConfiguration serverNodeConfiguration)

        {
            // The configuration's own ID is excluded, so updating it without renaming does not
            // count as a duplicate.
            return _repository.GetCount(x => x.Name == serverNodeConfiguration.Name && x.ID != serverNodeConfiguration.ID) > 0;
        }

        private bool HostNameAlreadyExists(ServerNodeConfiguration serverNodeConfiguration, IPHostEntry hostEntry)
        {
            var addresses = new List<string>(hostEntry.AddressList.Select(addr => addr.ToString()));
            addresses.Add(hostEntry.HostName.ToLowerInvariant());
            addresses.Add(hostEntry.HostName.Split('.').First()?.ToLowerInvariant());

            // Each stored HostName is lowercased before the comparison, and the configuration
            // being validated is excluded by ID.
            return _repository.GetAll(x => addresses.Contains(x.HostName.ToLower()) && x.ID != serverNodeConfiguration.ID).Any();
        }

        /// <summary>
        /// Check whether ServerNodeConfiguration instance HostName property value contains reserverd words.
        /// </summary>
        private bool HostNameUsesReservedWords(ServerNodeConfiguration serverNodeConfiguration)
        {
            // The comparison is an exact match on the lowercased value, not a substring search.
            return _reservedWords.Contains(serverNodeConfiguration.HostName.ToLowerInvariant());
        }
    }
}
