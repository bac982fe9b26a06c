/*
 * Declares an empty RegistryWriter class in the Registration namespace.
 */
using Microsoft.Win32;

namespace Garvovex.Installer.Utility.Registration
{
    public class RegistryWriter
    {
    }
}
