/*
 * Choice sent by its name as the mode value of the web page address.
 */
namespace BelviLix.Plugins.Application.ConnectionModule
{
    public enum ConnectionMode
    {
        Insert,
        UpdateFrom3D
    }
}
