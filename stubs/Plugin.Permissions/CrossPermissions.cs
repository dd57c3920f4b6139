// Stand-in for Plugin.Permissions' CrossPermissions entry point (Plugin.Permissions 3.x).
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions
{
    /// <summary>
    /// The runtime permissions of the app. A permission is Unknown until it is requested; the
    /// stand-in's user grants every request.
    /// </summary>
    public class CrossPermissions
    {
        private readonly Dictionary<Permission, PermissionStatus> _statuses = new Dictionary<Permission, PermissionStatus>();

        public static CrossPermissions Current { get; } = new CrossPermissions();

        public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission)
        {
            lock (_statuses)
                return Task.FromResult(_statuses.TryGetValue(permission, out var status) ? status : PermissionStatus.Unknown);
        }

        public Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
        {
            var result = new Dictionary<Permission, PermissionStatus>();
            lock (_statuses)
                foreach (var permission in permissions)
                    result[permission] = _statuses[permission] = PermissionStatus.Granted;
            return Task.FromResult(result);
        }
    }
}
