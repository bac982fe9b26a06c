/*
 * Gives the Mq database's information its own type, adding no members.
 */
using System;

namespace Repository.Core.Database.Information
{
    public interface IMqDatabaseInformation : ISenseDatabaseInformation
    {
    }
}
