/*
 * MQ message kinds whose wire names are set by EnumMember, so a serializer that honors it writes
 * ChangeNotificationV1 as "ChangeNotification".
 */
using System.Runtime.Serialization;

namespace Repository.Core.Database
{
    public enum MqMessageType
    {
        [EnumMember(Value = "ChangeNotification")]
        ChangeNotificationV1,

        [EnumMember(Value = "AssignmentChange.v1")]
        AssignmentChangeV1,

        [EnumMember(Value = "AssignmentList.v1")]
        AssignmentListV1,

        [EnumMember(Value = "SystemNotification.v1")]
        SystemNotificationV1
    }
}
