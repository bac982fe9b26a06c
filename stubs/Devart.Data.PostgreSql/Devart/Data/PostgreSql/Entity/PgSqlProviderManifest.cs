// Stand-in for the provider manifest of Devart's Entity Framework 6 provider for PostgreSQL: maps the model's
// primitive types to PostgreSQL column types and back (store types in PgSqlProviderManifest.xml).
using System;
using System.Data.Entity.Core.Metadata.Edm;
using System.Text;
using System.Xml;

namespace Devart.Data.PostgreSql.Entity
{
    public class PgSqlProviderManifest : System.Data.Entity.Core.Common.DbXmlEnabledProviderManifest
    {
        public const string Token = "PostgreSQL";

        public PgSqlProviderManifest() : base(XmlReader.Create(typeof(PgSqlProviderManifest).Assembly
            .GetManifestResourceStream("Devart.Data.PostgreSql.Entity.PgSqlProviderManifest.xml")))
        {
        }

        private PrimitiveType Store(string name) => StoreTypeNameToStorePrimitiveType[name];

        public override TypeUsage GetStoreType(TypeUsage edmType)
        {
            var kind = ((PrimitiveType)edmType.EdmType).PrimitiveTypeKind;
            var facets = edmType.Facets;
            switch (kind)
            {
                case PrimitiveTypeKind.Boolean: return TypeUsage.CreateDefaultTypeUsage(Store("bool"));
                case PrimitiveTypeKind.Byte:
                case PrimitiveTypeKind.SByte:
                case PrimitiveTypeKind.Int16: return TypeUsage.CreateDefaultTypeUsage(Store("int2"));
                case PrimitiveTypeKind.Int32: return TypeUsage.CreateDefaultTypeUsage(Store("int4"));
                case PrimitiveTypeKind.Int64: return TypeUsage.CreateDefaultTypeUsage(Store("int8"));
                case PrimitiveTypeKind.Single: return TypeUsage.CreateDefaultTypeUsage(Store("float4"));
                case PrimitiveTypeKind.Double: return TypeUsage.CreateDefaultTypeUsage(Store("float8"));
                case PrimitiveTypeKind.Guid: return TypeUsage.CreateDefaultTypeUsage(Store("uuid"));
                case PrimitiveTypeKind.DateTime: return TypeUsage.CreateDefaultTypeUsage(Store("timestamp"));
                case PrimitiveTypeKind.DateTimeOffset: return TypeUsage.CreateDefaultTypeUsage(Store("timestamptz"));
                case PrimitiveTypeKind.Time: return TypeUsage.CreateDefaultTypeUsage(Store("interval"));
                case PrimitiveTypeKind.Binary: return TypeUsage.CreateBinaryTypeUsage(Store("bytea"), false);
                case PrimitiveTypeKind.Decimal:
                    if (facets.TryGetValue("Precision", false, out Facet precision) && precision.Value is byte p &&
                        facets.TryGetValue("Scale", false, out Facet scale) && scale.Value is byte s)
                    {
                        return TypeUsage.CreateDecimalTypeUsage(Store("numeric"), p, s);
                    }
                    return TypeUsage.CreateDecimalTypeUsage(Store("numeric"));
                case PrimitiveTypeKind.String:
                    if (facets.TryGetValue("MaxLength", false, out Facet maxLength) && !maxLength.IsUnbounded && maxLength.Value is int length)
                    {
                        return TypeUsage.CreateStringTypeUsage(Store("varchar"), true, false, length);
                    }
                    return TypeUsage.CreateStringTypeUsage(Store("text"), true, false);
                default:
                    throw new NotSupportedException("PostgreSQL provider has no store type for " + kind);
            }
        }

        public override TypeUsage GetEdmType(TypeUsage storeType)
        {
            var store = (PrimitiveType)storeType.EdmType;
            var edm = PrimitiveType.GetEdmPrimitiveType(store.PrimitiveTypeKind);
            switch (store.Name)
            {
                case "varchar":
                    return storeType.Facets.TryGetValue("MaxLength", false, out Facet maxLength) && maxLength.Value is int length
                        ? TypeUsage.CreateStringTypeUsage(edm, true, false, length)
                        : TypeUsage.CreateStringTypeUsage(edm, true, false);
                case "text": return TypeUsage.CreateStringTypeUsage(edm, true, false);
                case "bytea": return TypeUsage.CreateBinaryTypeUsage(edm, false);
                case "numeric":
                    return storeType.Facets.TryGetValue("Precision", false, out Facet precision) && precision.Value is byte p &&
                           storeType.Facets.TryGetValue("Scale", false, out Facet scale) && scale.Value is byte s
                        ? TypeUsage.CreateDecimalTypeUsage(edm, p, s)
                        : TypeUsage.CreateDecimalTypeUsage(edm);
                default: return TypeUsage.CreateDefaultTypeUsage(edm);
            }
        }

        /// <summary>The schema descriptions for database-first tools are not part of this provider.</summary>
        protected override XmlReader GetDbInformation(string informationType) => null;

        public override bool SupportsEscapingLikeArgument(out char escapeCharacter)
        {
            escapeCharacter = '\\';
            return true;
        }

        public override string EscapeLikeArgument(string argument)
        {
            var result = new StringBuilder();
            foreach (char c in argument)
            {
                if (c == '\\' || c == '%' || c == '_')
                {
                    result.Append('\\');
                }
                result.Append(c);
            }
            return result.ToString();
        }

        public override bool SupportsInExpression() => true;
    }
}
