/*
 * Adds a settable list of custom property values to the rules engine's custom-property resource
 * contract.
 */
using System.Collections.Generic;
using Garvovex.RulesEngine.Interfaces;

namespace Repository.Domain.Model.Interfaces
{
    public interface ICustomPropertiesObject : ICustomPropertyResourceObject
    {
        List<CustomPropertyValue> CustomProperties { get; set; }
    }
}
