/*
 * Holds one validation result: its severity type and the message text shown to the user.
 */
using Garvovex.Installer.Localization;

namespace Garvovex.Installer.Utility.Prerequisite
{
    public class ValidationMessageEntity
    {
        public MessageTypeEnum MessageType { get; set; }
        public string Message { get; set; }
    }
}
