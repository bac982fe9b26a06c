// Stand-in for the maker's custom property definition cache (Garvovex.RulesEngine.Cache).
using System;
using System.Collections.Generic;
using System.Linq;
using Garvovex.RulesEngine.Interfaces;

namespace Garvovex.RulesEngine.Cache
{
    public class CustomPropertyDefinitionCache : ICustomPropertyDefinitionCache
    {
        private readonly object _lock = new object();
        private Dictionary<Guid, IRulesEngineCustomPropertyDefinition> _definitions = new Dictionary<Guid, IRulesEngineCustomPropertyDefinition>();

        public IEnumerable<IRulesEngineCustomPropertyDefinition> Cache
        {
            get { lock (_lock) return _definitions.Values.ToList(); }
        }

        public DateTime ModifiedDate { get; private set; } = DateTime.UtcNow;

        public void Initialize(List<IRulesEngineCustomPropertyDefinition> definitions)
        {
            lock (_lock)
            {
                _definitions = definitions.ToDictionary(definition => definition.ID);
                ModifiedDate = DateTime.UtcNow;
            }
        }

        public void AddValue(IRulesEngineCustomPropertyDefinition definition)
        {
            UpdateValue(definition);
        }

        public void UpdateValue(IRulesEngineCustomPropertyDefinition definition)
        {
            lock (_lock)
            {
                _definitions[definition.ID] = definition;
                ModifiedDate = DateTime.UtcNow;
            }
        }

        public void DeleteValue(Guid id)
        {
            lock (_lock)
            {
                _definitions.Remove(id);
                ModifiedDate = DateTime.UtcNow;
            }
        }
    }
}
