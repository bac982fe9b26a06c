/*
 * Node purposes 0 to 3; Central, Rim and CentralAndRim alias the first three values.
 */
namespace Repository.Domain.Model
{
    public enum NodePurposeEnum
    {
        Production           = 0,
        Development          = 1,
        ProductionAndDevelopment = 2,
        Scheduler = 3,
        Central = Production,
        Rim = Development,
        CentralAndRim = ProductionAndDevelopment
    }
}
