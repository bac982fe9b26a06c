/*
 * Creates a startable and stoppable license maintenance component from an access-type trigger and
 * a lefTrigger.
 */
using Garvovex.Sense.Common.Triggers;

namespace Repository.Core.Licensing
{
    public interface ILicenseMaintenance
    {
        void Start();
        void Stop();
    }

    public interface ILicenseMaintenanceFactory
    {
        ILicenseMaintenance Create(ITrigger accessTypeTrigger, ITrigger lefTrigger);
    }
}
