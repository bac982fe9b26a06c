/*
 * Exception type for data collection failures, with the usual constructors for no message, a
 * message, or a message with an inner exception.
 */
namespace Repository.Core.DataCollection
{
  using System;
  using System.Runtime.Serialization;

  [Serializable]
  public class DataCollectionException : Exception
  {
    public DataCollectionException()
    {
    }

    public DataCollectionException(string message)
      : base(message)
    {
    }

    public DataCollectionException(string message, Exception innerException)
      : base(message, innerException)
    {
    }

    /// <summary>
    /// Rebuilds the exception from serialized data by passing both arguments to the base Exception.
    /// </summary>
    protected DataCollectionException(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }
  }
}
