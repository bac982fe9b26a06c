/*
 * Publishes, unpublishes, approves and unapproves app objects, with a single-item and a batch
 * method for each. Only the publish pair take an approve flag, which defaults to false.
 */
using System.Collections.Generic;
using Repository.Domain.Model;

namespace Repository.Core.Resource.Support
{
    public interface IAppObjectActions
    {
        AppObject Publish(AppObject appObject, bool approve = false);

        IEnumerable<AppObject> PublishMany(IEnumerable<AppObject> appObjects, bool approve = false);

        AppObject Unpublish(AppObject appObject);

        IEnumerable<AppObject> UnpublishMany(IEnumerable<AppObject> appObjects);

        AppObject Approve(AppObject appObject);

        IEnumerable<AppObject> ApproveMany(IEnumerable<AppObject> appObjects);

        AppObject Unapprove(AppObject appObject);

        IEnumerable<AppObject> UnapproveMany(IEnumerable<AppObject> appObjects);
    }
}
