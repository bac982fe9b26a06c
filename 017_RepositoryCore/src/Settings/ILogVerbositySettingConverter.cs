/*
 * Declares turning a verbosity setting into a map from logging Facility to the QSLogLevel to use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvovex.Sense.Logging;
using Repository.Domain.Model;

namespace Repository.Core.Settings
{
    public interface ILogVerbositySettingConverter
    {
        Dictionary<Facility, QSLogLevel> Convert(RepositoryServiceSettingsLogVerbosity verbositySetting);
    }
}
