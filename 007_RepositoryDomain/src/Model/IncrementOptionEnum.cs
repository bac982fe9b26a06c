/*
 * Schedule repeat options in lower case, numbered from once (0) to monthly (4).
 */
namespace Repository.Domain.Model
{
    public enum IncrementOptionEnum
    {        
        once,        
        hourly,        
        daily,        
        weekly,        
        monthly
    }
}
