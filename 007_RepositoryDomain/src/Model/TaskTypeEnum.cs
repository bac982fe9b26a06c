/*
 * Task kinds Reload (0), ExternalProgram (1) and UserSync (2), as ITask.TaskType uses.
 */
namespace Repository.Domain.Model
{
    public enum TaskTypeEnum
    {
        Reload,
        ExternalProgram,
        UserSync
    }
}
