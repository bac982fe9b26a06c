namespace Repository.Domain.Util
{
    /// <summary>
    /// The service registration of EncryptionHelper; constructing it hands the static helpers the
    /// node's secrets key and log.
    /// </summary>
    public interface IEncryptionHelper
    {
    }
}
