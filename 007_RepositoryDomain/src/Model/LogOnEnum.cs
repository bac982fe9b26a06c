/*
 * Log-on identity choice: service user is 0 and the default, current user 1.
 */
namespace Repository.Domain.Model
{
    public enum LogOnEnum
    {
        LOG_ON_SERVICE_USER,
        LOG_ON_CURRENT_USER
    }
}
