/*
 * Data holder for one registry value: its root, key, value, value kind as text, and a flag named
 * IgnorePreinstall.
 */
namespace Garvovex.Installer.Utility.Registration
{
    public class RegisterValue
    {
        public string Root { get; set; }
        public string Key { get; set; }
        public string Value { get; set; }
        public string ValueKind { get; set; }
        public bool IgnorePreinstall { get; set; }
    }
}
