using System;

namespace Repository.Core.Database.Information
{
    public interface IMqDatabaseInformation
    {
        string ConnectionStringName { get; }
        string DefaultDatabaseName { get; }
        IDatabaseSchemaHandler SchemaHandler { get; }
    }
}
