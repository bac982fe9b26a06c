/*
 * Declares read access to the repository service settings plus a SettingsChanged event. Each Get
 * takes a selector over RepositoryServiceSettings and a fallback, given either as a value
 * (default(T) if omitted) or as a factory for one. GetOrSystemDefault takes an expression instead
 * of a delegate, which lets an implementation inspect which property is selected.
 */
using Garvovex.Sense.ExtendedFramework.Extensions;
using Garvovex.Sense.Logging;
using Repository.Core.Repository.Notification;
using Repository.Core.Security;
using Repository.Domain;
using Repository.Domain.Model;
using Repository.Domain.Repository.Common;
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Repository.Core.Settings
{
    public interface ISettingsProvider
    {
        event EventHandler SettingsChanged;
        RepositoryService Service { get; }
        T Get<T>(Func<RepositoryServiceSettings, T> setting, Func<T> defaultValueFunc);
        T Get<T>(Func<RepositoryServiceSettings, T> setting, T defaultValue = default(T));
        T GetOrSystemDefault<T>(Expression<Func<RepositoryServiceSettings, T>> settingExpression);
    }
}
