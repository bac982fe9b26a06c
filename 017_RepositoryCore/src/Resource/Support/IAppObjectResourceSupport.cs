/*
 * Publishes or unpublishes an app object by its Guid alone, and is visible only within its
 * assembly.
 */
using System;
using Repository.Domain.Model;

namespace Repository.Core.Resource.Support
{
    internal interface IAppObjectResourceSupport
    {
        AppObject InternalPublish(Guid id);

        AppObject InternalUnpublish(Guid id);
    }
}
