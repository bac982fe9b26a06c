/*
 * Value kinds of a setting: String (0), Int, Bool and LargeString (3).
 */
using System;

namespace Repository.Domain.Model
{
    public enum UserDirectorySettingTypeEnum
    {        
        String,        
        Int,        
        Bool,       
        LargeString
    }
}
