namespace Repository.Core.Database
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using Garvovex.Sense.Common.Configuration;
  using Garvovex.Sense.Logging;
  using global::Repository.Domain;
  using global::Repository.Domain.Exceptions;

  /// <summary>
  /// Decides which entity types are left out of the deleted-entity log, from a semicolon-separated
  /// config list.
  /// </summary>
  public class DeletedEntityLogFilter : IDeletedEntityLogFilter
  {
    private readonly List<Type> _excludedTypes;

    public DeletedEntityLogFilter(IQSLogManager logManager, INodeConfig nodeConfig)
    {
      var log = logManager.GetLogger(Facility.Server, GetType());
      // "A; ;B;" gives ["A","B"]: empty and blank entries are dropped and names are trimmed.
      var names = ((string)nodeConfig.AppConfig.DeletedEntityLogExcludedEntities.Value).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)
        .Select(v => v.Trim())
        .Where(v => !string.IsNullOrWhiteSpace(v))
        .ToArray();
      _excludedTypes = new List<Type>();
      foreach (var name in names)
      {
        // Names that do not resolve to a model type are ignored without a warning.
        if (TryGetModelType(name, out var type))
        {
          _excludedTypes.Add(type);
        }
      }
      log.Info($"The following entities will be excluded from the DeletedEntityLog: {string.Join(", ", _excludedTypes.Select(type => type.Name))}");
    }

    /// <summary>
    /// Types not named in config are always included.
    /// </summary>
    public bool Include(Type type) => !_excludedTypes.Contains(type);

    private bool TryGetModelType(string name, out Type type)
    {
      try
      {
        type = ModelRegistry.GetModelInterfaceType(name);
        return type != null;
      }
      catch (ModelException)
      {
        // it should be a log warning, but cannot know if that could create a log storm
        // if the entity is part of the audit log regex so it is safer to just omit the warning.
        type = null;
        return false;
      }
    }
  }
}
