/*
 * Gives transient objects a settable Guid ID as their only member.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Garvovex.RulesEngine;
using Garvovex.RulesEngine.Interfaces;

namespace Repository.Core.Security
{
    public interface ITransientObject
    {
        Guid ID { get; set; }
    }
}
