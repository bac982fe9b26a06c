namespace Repository.Domain.Model
{
    public enum SchedulerServiceTypeEnum
    {
        /// <summary>
        /// Master is 0 and therefore the default service type.
        /// </summary>
        Master,
        Slave,
        MasterAndSlave
    }   
}
