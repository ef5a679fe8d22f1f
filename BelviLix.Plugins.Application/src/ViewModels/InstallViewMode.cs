/*
 * Install only draws AHUs; InstallAndMove also asks where to move each one.
 */
namespace BelviLix.Plugins.Application.ViewModels
{
    public enum InstallViewMode
    {
        Install,
        InstallAndMove
    }
}
