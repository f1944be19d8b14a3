/*
 * Asynchronous contract that yields the device contacts as a sequence of Contact models.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using MIROVIO.Saints.Mobile.Models;

namespace MIROVIO.Saints.Mobile.Services
{
    /// <summary>
    /// Contact service.
    /// </summary>
    public interface IContactService
    {
        Task<IEnumerable<Contact>> GetContactsAsync();
    }
}
