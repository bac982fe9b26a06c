namespace Repository.Core.DataCollection
{
    /// <summary>
    /// The credentials the data collection credentials client hands out for one send; the data
    /// collection client is created from them.
    /// </summary>
    public class DataCollectionCredentials
    {
    }
}
