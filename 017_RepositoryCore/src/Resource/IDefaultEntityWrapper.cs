using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Garvovex.Sense.Common.Communication.REST.Server;
using Garvovex.Sense.ExtendedFramework.Reflection;
using Repository.Core.Resource.Common;
using Repository.Domain;
using Repository.Domain.Model;
using Garvovex.Sense.ExtendedFramework.Extensions;
using System.Reflection;

namespace Repository.Core.Resource
{
    public interface IDefaultEntityWrapper
    {
        /// <summary>The wrapped default entity; the contract resolver reads it by this name.</summary>
        object Entity { get; }
    }
}
