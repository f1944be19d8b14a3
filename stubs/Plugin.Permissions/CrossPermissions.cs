// Stand-in for the Plugin.Permissions package (not served by NuGet): only the members the app calls.
// It plays the phone's permission prompt: a request is answered Granted, as when the user taps Allow.
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions.Abstractions
{
    /// <summary>
    /// Permissions the app asks for.
    /// </summary>
    public enum Permission
    {
        Contacts
    }

    /// <summary>
    /// State of a permission.
    /// </summary>
    public enum PermissionStatus
    {
        Unknown,
        Granted
    }
}

namespace Plugin.Permissions
{
    /// <summary>
    /// The phone's permissions: nothing is granted until it is requested.
    /// </summary>
    public class CrossPermissions
    {
        private static CrossPermissions current;
        private readonly Dictionary<Permission, PermissionStatus> statuses = new Dictionary<Permission, PermissionStatus>();

        public static CrossPermissions Current => current ?? (current = new CrossPermissions());

        public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission)
        {
            statuses.TryGetValue(permission, out var status);
            return Task.FromResult(status);
        }

        public Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
        {
            foreach (var permission in permissions)
            {
                statuses[permission] = PermissionStatus.Granted;
            }
            return Task.FromResult(new Dictionary<Permission, PermissionStatus>(statuses));
        }

        public bool OpenAppSettings()
        {
            return true;
        }
    }
}
