/*
 * Holds an immutable record of a REST notification subscription: target URI, ID, filter and change
 * type, each set once in the constructor.
 */
using System;
using Repository.Domain.Model;

namespace Repository.Core.Repository.Notification
{
  public class RestNotificationListener
  {
    public Guid Handle { get; private set; }

    public Uri Uri { get; private set; }

    public Guid ID { get; private set; }

    public string Filter { get; private set; }

    public ChangeType ChangeType { get; private set; }

    public RestNotificationListener(Uri uri, Guid id, string filter, ChangeType changeType)
    {
      // Handle is a fresh Guid on every construction, separate from the ID the caller passes in.
      Handle = Guid.NewGuid();
      Uri = uri;
      ID = id;
      Filter = filter;
      ChangeType = changeType;
    }
  }
}
