/*
 * Declares a single call that installs the default extension templates, taking no arguments and
 * returning nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Repository.Core.Security;
using Repository.Core.Resource.Support;
using Repository.Core.Util;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;

namespace Repository.Core.Seeding
{
    public interface IExtensionInstaller
    {
        void InstallDefaultExtensionTemplates();
    }
}
