using System.Collections.Generic;
using System.Threading.Tasks;
using MIROVIO.Saints.Mobile.Models;

namespace MIROVIO.Saints.Mobile.Services
{
    /// <summary>
    /// The app's own contact service when the platform registers none: the contacts of contacts.json
    /// in the app data folder.
    /// </summary>
    public class MockContact : IContactService
    {
        #region IContactService implementation

        public async Task<IEnumerable<Contact>> GetContactsAsync()
        {
            return await Json.ReadJsonAsync<List<Contact>>("contacts.json");
        }

        #endregion
    }
}
