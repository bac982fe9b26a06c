/*
 * Scheduler roles 0 to 3; Scheduler and StandaloneScheduler alias Master, Worker, Node and Engine
 * alias Slave, and HybridInSsl aliases MasterAndSlave.
 */
namespace Repository.Domain.Model
{
    public enum SchedulerServiceTypeEnum
    {
        Master,
        Slave,
        MasterAndSlave,
        BackupMaster,
        Scheduler = Master,
        StandaloneScheduler = Master,
        Worker = Slave,
        Node = Slave,
        Engine = Slave,
        HybridInSsl = MasterAndSlave
    }   
}
