/*
 * Product names numbered 0 to 10 in declared order; Core aliases Platform (0).
 */
namespace Repository.Domain.Model
{
    public enum ProductEnum
    {
        Platform,
        Enterprise,
        Standard,
        Unknown,
        Analytic,
        Professional,
        Garvovex_Sense,
        OnPrem,
        Lef,
        Qv,
        Qsm,
        Core = Platform
    }
}
