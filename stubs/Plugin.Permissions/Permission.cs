// Stand-in for Plugin.Permissions.Abstractions' permission enums (Plugin.Permissions 3.x).
namespace Plugin.Permissions.Abstractions
{
    /// <summary>
    /// A runtime permission group.
    /// </summary>
    public enum Permission
    {
        Location
    }

    /// <summary>
    /// The state of a permission.
    /// </summary>
    public enum PermissionStatus
    {
        Granted,
        Unknown
    }
}
