/*
 * Declares the Mq database's schema handler: everything IDatabaseSchemaHandler has, plus
 * InitializeSchema, which takes nothing and returns nothing.
 */
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Logging;
using Repository.Core.Database.Information;
using Repository.Core.Database.QuerySupport;

namespace Repository.Core.Database
{
    public interface IMqDatabaseSchemaHandler : IDatabaseSchemaHandler
    {
        void InitializeSchema();
    }
}
