/*
 * Holds a shared lookup from schema type names to .NET type names, and a list-of-rows Matrix type
 * that the lookup names for Matrix<T>. The mapping is plain strings. Several unit names such as
 * Seconds, Minutes or Days resolve to the same System.Int32, so the unit is not kept in the .NET
 * type.
 */
namespace Repository.Domain.Model
{
    using System.Collections.Generic;
    using System.Linq;
    
    using global::Repository.Domain.Attributes;


    public static class CommonGeneratedData
    {
        /// <summary>
        /// Returns the one static dictionary itself, so a change made through it is seen by every
        /// caller.
        /// </summary>
        public static IDictionary<string, string> TypeDefinitions
        {
            get { return _typeDefinitions; }
        }

        private static readonly IDictionary<string, string> _typeDefinitions = new Dictionary<string, string>()
        {
            {"Bool", "System.Boolean"},
            {"Float", "System.Double"},
            {"Int", "System.Int32"},
            {"Long", "System.Int64"},
            {"Byte", "System.Byte"},
            {"FileSize", "System.Int64"},
            {"Text", "System.String"},
            {"Uri", "System.String"},
            {"MailAddress", "System.String"},
            {"Milliseconds", "System.Int32"},
            {"Seconds", "System.Int32"},
            {"Minutes", "System.Int32"},
            {"Hours", "System.Int32"},
            {"Days", "System.Int32"},
            {"BitMask", "System.Int64"},
            {"DateTime", "System.DateTime"},
            {"ID", "System.Guid"},
            {"Host", "System.String"},
            {"HttpHeaderName", "System.String"},
            {"Lef", "System.String"},
            {"DotNetType", "System.Type"},
            {"EncryptedText", "System.String"},
            {"Array<T>", "T[]"},
            {"List<T>", "System.Collections.Generic.List<T>"},
            {"Map<T1,T2>", "System.Collections.Generic.Dictionary<T1,T2>"},
            {"Matrix<T>", "Matrix<T>"},
            {"Any", "System.Object"},
            {"None", "System.Void"}
        };
    }

    public class Matrix<T>: List<List<T>> 
    {
        public Matrix()
        {

        }

        public Matrix(IEnumerable<List<T>> collection): base(collection)
        {

        }

        /// <summary>
        /// Appends one row: Add(1, 2) then Add(3) gives rows [1, 2] and [3], so rows may differ in
        /// length. A call with no items appends an empty row.
        /// </summary>
        public void Add(params T[] items)
        {
            this.Add(items.ToList());
        }

    }
}
