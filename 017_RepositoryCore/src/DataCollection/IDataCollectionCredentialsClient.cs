namespace Repository.Core.DataCollection
{
    public interface IDataCollectionCredentialsClient
    {
        /// <summary>
        /// Gets the credentials required for the logged in user account to access the webservice.
        /// </summary>
        /// <returns>The credentials required for the logged in user account.</returns>
        DataCollectionCredentials GetCredentials();
    }
}
