/*
 * Makes sure a runtime permission is granted. It returns true at once if the permission is already
 * granted; otherwise it requests it. On refusal it shows an alert in French offering to open the
 * app settings. A refusal, a missing result or any exception all end in false.
 */
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace MIROVIO.Saints.Mobile.Services
{
    public class Permission
    {
        private static Permission instance;
        public static Permission Instance => instance ?? (instance = new Permission());

        public async Task<bool> CheckPermissionsAsync(Plugin.Permissions.Abstractions.Permission permission)
        {
            try
            {
                var currentStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(permission);
                if (currentStatus == PermissionStatus.Granted)
                {
                    return true;
                }

                var results = await CrossPermissions.Current.RequestPermissionsAsync(permission);
                // The request result may not contain the permission asked for, and that case
                // counts as denied.
                if (!results.ContainsKey(permission))
                {
                    return false;
                }

                var status = results[permission];
                if (status == PermissionStatus.Granted)
                {
                    return true;
                }

                var title = "Permission";
                var message = $"L'application nécessite l'autorisation d'accès aux données {permission}. Merci d'activer {permission} dans les réglages et de relancer l'application.";
                var yes = "Réglages";
                var no = "Plus tard";
                // If there is no current application or main page, the null-conditional chain
                // makes the await throw, and the catch below turns that into false.
                if (await Application.Current?.MainPage?.DisplayAlert(title, message, yes, no))
                {
                    // Opening the settings does not change the outcome: the method still returns
                    // false, and the message asks the user to relaunch after granting.
                    CrossPermissions.Current.OpenAppSettings();
                }
            }
            catch (Exception)
            {
            }
            return false;
        }
    }
}
