// Stand-in for the device's native interface: the bundle version is the host program's version.
using System.Reflection;

namespace Common
{
    public static class NativeInterface
    {
        public static string GetBundleVersion()
        {
            return (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).GetName().Version.ToString();
        }
    }
}
