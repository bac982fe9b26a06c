using Repository.Domain.Util;

namespace Repository.Domain.Model
{
    /// <summary>
    /// ModifiedDate is 0, so the default updates only the modified date.
    /// </summary>
    public enum ModifyDateFlag
    {
        ModifiedDate,
        CreatedAndModifiedDate,
        // A normal insert stamps both dates, whatever create date the item carries.
        IgnoreCreateDate = CreatedAndModifiedDate,
        OverrideModifyDate = ModifiedDate
    }
}
