using System;
using System.Diagnostics.CodeAnalysis;
using Garvovex.RulesEngine;
using Garvovex.RulesEngine.Interfaces;

namespace Repository.Core.Security
{
    /// <summary>
    /// Lightweight object for rule evaluation; only Name is exposed to rules through
    /// SecurityAccessible.
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public class TransientObject : IRepositoryTransientObject
    {
        public Guid ID { get; set; }

        [SecurityAccessible]
        public string Name { get; set; }
    }
    /// <summary>
    /// Used by System when evaluation security rules. Is not intented to be saved into the database.
    /// </summary>
    internal class NoNameTransientObject : IResourceObject, ITransientObject
    {
        public Guid ID { get; set; }
    }
}
