/*
 * Contract for listing connector types by full type name, creating connectors from such a name,
 * and returning type, settings and connector data per type.
 */
using System;
using System.Collections.Generic;
using Garvovex.Sense.UserDirectoryConnector;

namespace Repository.Users.Factories
{
  public interface IUserDirectoryConnectorFactory
  {
    void RefreshTypes();

    IEnumerable<string> GetTypes();

    IUserDirectoryConnector CreateInstance(string fullNameOfType);

    IDictionary<string, Tuple<Type, IList<UdcSetting>, IUserDirectoryConnector>> GetDataPerUdcType();
  }
}
