/*
 * Outcome codes for PostgreSQL operations, numbered explicitly from Ok at 0 to OtherError at 8.
 */
namespace Repository.Core.Database
{
    public enum PgErrorCode
    {
        Ok = 0,
        NotExists = 1,
        Exists = 2,
        Missing = 3,
        UniqueViolation = 4,
        ConstraintViolation = 5,
        ConnectionError = 6,
        AuthorizationError = 7,
        OtherError = 8
    }
}
