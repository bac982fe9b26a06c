/*
 * Engine group states in lower case: active (0), disabled (1), decommissioned (2).
 */
namespace Repository.Domain.Model
{
    public enum OdagEngineGroupStatusEnum
    {
        active,
        disabled,
        decommissioned
    }
}
