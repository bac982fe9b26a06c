/*
 * Publishes an app to a stream given by Guid and unpublishes a batch of apps.
 */
using System;
using System.Collections.Generic;
using Repository.Domain.Model;

namespace Repository.Core.Resource.Support
{
    public interface IAppActions
    {
        App Publish(App app, Guid streamId);

        IEnumerable<App> UnpublishMany(IEnumerable<App> apps);
    }
}
