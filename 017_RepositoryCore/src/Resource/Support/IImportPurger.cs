/*
 * Declares IImportPurger with no members, so any class can implement it without adding code.
 */
using System;
using System.Reflection;
using System.Threading;
using Garvovex.Sense.Common.Timers;
using Garvovex.Sense.Logging;
using Repository.Core.Security;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Resource.Support
{
    public interface IImportPurger
    {
    }
}
