using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Repository.Domain.Attributes;
using Repository.Domain.Model;

namespace Repository.Domain
{
    /// <summary>
    /// Builds the relation tree from the root model types within the full set of model types.
    /// </summary>
    public interface IRelationBuilder
    {
        /// <summary>
        /// Returns model relation tree.
        /// </summary>
        IEnumerable<ModelRelation> GetModelRelations(IEnumerable<System.Type> rootModelTypes, IEnumerable<System.Type> allModelTypes);
    }

    #region Enumerations

    /// <summary>
    /// Enumeration of model relationship plurality (types).
    /// </summary>
    [Flags]
    public enum ModelRelationPlurality
    {
        /// <summary>
        /// Each enum below has None = 0, a flag per case, and Any as the union of those flags.
        /// </summary>
        None = 0,

        Single = 1 << 0,
        Multi = 1 << 1,

        /// <summary>
        /// Any is 3.
        /// </summary>
        Any = Single | Multi,
        Isotropic = Any
    }

    /// <summary>
    /// Enumeration of model relationship optionaliity (types).
    /// </summary>
    [Flags]
    public enum ModelRelationOptionality
    {
        None = 0,

        Optional = 1 << 0,
        Mandatory = 1 << 1,

        /// <summary>
        /// Any is 3, the union of both flags.
        /// </summary>
        Any = Optional | Mandatory,
        All = Any,
        Isotropic = Any
    }

    /// <summary>
    /// Enumeration defininig model kinds.
    /// </summary>
    public enum ModelKind
    {
        /// <summary>
        /// Not flags: Any is the zero value, so an unset field means Any.
        /// </summary>
        Any = 0,
        Root = 1,
        EntityModel,
        ISchemaPath,
        OmniDb,
        Rule
    }

    /// <summary>
    /// Enumeration of model relationship kinds.
    /// </summary>
    [Flags]
    public enum ModelRelationKind
    {
        None = 0,

        References = 1 << 0,
        Children = 1 << 1,

        /// <summary>
        /// Any is 3.
        /// </summary>
        Any = References | Children,

        // Other names of the flags above, same values.
        Association = References,
        Assocation = References,
        Standard = References,
        Owns = Children,
        Hierarchic = Children,
        Internal = Children,
        FromTypeToTypeProperty = Any,
        Isotropic = Any
    }
    
    /// <summary>
    /// Enumeration of model relationship direction.
    /// </summary>
    [Flags]
    public enum ModelRelationDirection
    {
        None = 0,

        Forward = 1 << 0,
        Backward = 1 << 1,

        /// <summary>
        /// Any is 3, covering both directions.
        /// </summary>
        Any = Forward | Backward,

        // Other names of the flags above, same values.
        Out = Forward,
        Outgoing = Forward,
        RelatesTo = Forward,
        Left = Backward,
        Both = Any,
        Isotropic = Any
    }
    #endregion
}
