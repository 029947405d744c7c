// A small stand-in for EntityFramework6.Npgsql (EF6's PostgreSQL provider, not served by NuGet),
// written for this project. It covers what this application's model and LINQ queries need:
// the store types int4, int8, text, timestamp, bool and bytea, and the SQL of SqlGenerator.cs.
// The database itself is made by db/schema.sql, so the DDL entry points are not supported.
using System;
using System.Data.Common;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Core.Common.CommandTrees;
using System.Data.Entity.Core.Metadata.Edm;
using System.Xml;
using NpgsqlTypes;

namespace Npgsql
{
    /// <summary>EF6 provider services for the invariant name "Npgsql".</summary>
    public sealed class NpgsqlServices : DbProviderServices
    {
        public static readonly NpgsqlServices Instance = new NpgsqlServices();

        const string Token = "15";
        static readonly Lazy<NpgsqlProviderManifest> Manifest = new Lazy<NpgsqlProviderManifest>(() => new NpgsqlProviderManifest());

        NpgsqlServices() { }

        protected override DbCommandDefinition CreateDbCommandDefinition(DbProviderManifest providerManifest, DbCommandTree commandTree)
        {
            if (commandTree == null) throw new ArgumentNullException(nameof(commandTree));
            return CreateCommandDefinition(SqlGenerator.Generate(commandTree));
        }

        /// <summary>
        /// Returns a fixed token in this stub, while the real EntityFramework6.Npgsql reads the
        /// server version from the connection.
        /// </summary>
        protected override string GetDbProviderManifestToken(DbConnection connection)
        {
            return Token;
        }

        protected override DbProviderManifest GetDbProviderManifest(string manifestToken)
        {
            return Manifest.Value;
        }

        protected override void SetDbParameterValue(DbParameter parameter, TypeUsage parameterType, object value)
        {
            var p = parameter as NpgsqlParameter;
            var kind = parameterType != null && parameterType.EdmType is PrimitiveType pt ? pt.PrimitiveTypeKind : (PrimitiveTypeKind?)null;
            if (p != null && kind.HasValue && TryGetNpgsqlDbType(kind.Value, out var dbType))
                p.NpgsqlDbType = dbType;
            parameter.Value = value ?? DBNull.Value;
        }

        /// <summary>Answers whether the connection's database can be opened (for EF's initializers).</summary>
        protected override bool DbDatabaseExists(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection)
        {
            // This stub only tries to open the connection and treats an invalid catalog as absent;
            // the real provider queries pg_database for the database name.
            if (connection.State == System.Data.ConnectionState.Open) return true;
            try
            {
                connection.Open();
                connection.Close();
                return true;
            }
            catch (PostgresException e) when (e.SqlState == "3D000") // invalid_catalog_name
            {
                return false;
            }
        }

        protected override void DbCreateDatabase(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection)
        {
            // Throws in this stub, while the real provider issues CREATE DATABASE.
            throw new NotSupportedException("The database is made by db/schema.sql, not by Entity Framework.");
        }

        protected override string DbCreateDatabaseScript(string providerManifestToken, StoreItemCollection storeItemCollection)
        {
            throw new NotSupportedException("The database is made by db/schema.sql, not by Entity Framework.");
        }

        protected override void DbDeleteDatabase(DbConnection connection, int? commandTimeout, StoreItemCollection storeItemCollection)
        {
            // Throws in this stub, while the real provider issues DROP DATABASE.
            throw new NotSupportedException("The database is made by db/schema.sql, not by Entity Framework.");
        }

        internal static bool TryGetNpgsqlDbType(PrimitiveTypeKind kind, out NpgsqlDbType type)
        {
            switch (kind)
            {
                case PrimitiveTypeKind.Int32: type = NpgsqlDbType.Integer; return true;
                case PrimitiveTypeKind.Int64: type = NpgsqlDbType.Bigint; return true;
                case PrimitiveTypeKind.Int16: type = NpgsqlDbType.Smallint; return true;
                case PrimitiveTypeKind.String: type = NpgsqlDbType.Text; return true;
                case PrimitiveTypeKind.DateTime: type = NpgsqlDbType.Timestamp; return true;
                case PrimitiveTypeKind.Boolean: type = NpgsqlDbType.Boolean; return true;
                case PrimitiveTypeKind.Binary: type = NpgsqlDbType.Bytea; return true;
                case PrimitiveTypeKind.Decimal: type = NpgsqlDbType.Numeric; return true;
                case PrimitiveTypeKind.Double: type = NpgsqlDbType.Double; return true;
                case PrimitiveTypeKind.Single: type = NpgsqlDbType.Real; return true;
                default: type = default(NpgsqlDbType); return false;
            }
        }
    }

    /// <summary>The provider manifest: store types of NpgsqlProviderManifest.xml and their EDM types.</summary>
    internal sealed class NpgsqlProviderManifest : DbXmlEnabledProviderManifest
    {
        public NpgsqlProviderManifest() : base(ReadManifest()) { }

        static XmlReader ReadManifest()
        {
            var stream = typeof(NpgsqlProviderManifest).Assembly.GetManifestResourceStream("Npgsql.NpgsqlProviderManifest.xml");
            return XmlReader.Create(stream);
        }

        protected override XmlReader GetDbInformation(string informationType)
        {
            // Throws for every information type, while the real manifest returns its store schema
            // definition and mapping.
            throw new NotSupportedException("Store schema information (" + informationType + ") is not provided by this stand-in.");
        }

        // LIKE patterns for Contains/StartsWith/EndsWith are escaped with '~' (written as ESCAPE '~').
        public override bool SupportsEscapingLikeArgument(out char escapeCharacter)
        {
            escapeCharacter = '~';
            return true;
        }

        public override string EscapeLikeArgument(string argument)
        {
            return argument.Replace("~", "~~").Replace("%", "~%").Replace("_", "~_");
        }

        public override TypeUsage GetEdmType(TypeUsage storeType)
        {
            if (storeType == null) throw new ArgumentNullException(nameof(storeType));
            var name = storeType.EdmType.Name.ToLowerInvariant();
            // Only six store types are known in this stub; the real manifest also maps types such
            // as int2, numeric, varchar and uuid, which throw here.
            switch (name)
            {
                case "int4": return TypeUsage.CreateDefaultTypeUsage(Edm(PrimitiveTypeKind.Int32));
                case "int8": return TypeUsage.CreateDefaultTypeUsage(Edm(PrimitiveTypeKind.Int64));
                case "bool": return TypeUsage.CreateDefaultTypeUsage(Edm(PrimitiveTypeKind.Boolean));
                case "text": return TypeUsage.CreateStringTypeUsage(Edm(PrimitiveTypeKind.String), true, false);
                case "bytea": return TypeUsage.CreateBinaryTypeUsage(Edm(PrimitiveTypeKind.Binary), false);
                case "timestamp":
                    Facet f;
                    byte? precision = storeType.Facets.TryGetValue("Precision", false, out f) && f.Value is byte b ? b : (byte?)null;
                    return TypeUsage.CreateDateTimeTypeUsage(Edm(PrimitiveTypeKind.DateTime), precision);
                default: throw new NotSupportedException("Store type '" + name + "' is not supported by this provider.");
            }
        }

        public override TypeUsage GetStoreType(TypeUsage edmType)
        {
            if (edmType == null) throw new ArgumentNullException(nameof(edmType));
            var pt = edmType.EdmType as PrimitiveType;
            string name;
            switch (pt == null ? (PrimitiveTypeKind?)null : pt.PrimitiveTypeKind)
            {
                case PrimitiveTypeKind.Int32: name = "int4"; break;
                case PrimitiveTypeKind.Int64: name = "int8"; break;
                case PrimitiveTypeKind.Boolean: name = "bool"; break;
                case PrimitiveTypeKind.String: name = "text"; break;
                case PrimitiveTypeKind.DateTime: name = "timestamp"; break;
                case PrimitiveTypeKind.Binary: name = "bytea"; break;
                default: throw new NotSupportedException("EDM type '" + edmType.EdmType.Name + "' has no store type in this provider.");
            }
            return TypeUsage.CreateDefaultTypeUsage(StoreTypeNameToStorePrimitiveType[name]);
        }

        static PrimitiveType Edm(PrimitiveTypeKind kind)
        {
            return PrimitiveType.GetEdmPrimitiveType(kind);
        }
    }
}
