/*
 * Contract for turning a username and password into login information.
 */
using Shared.Models.Models;
using System.Threading.Tasks;

namespace Authentication.Services
{
    public interface IAuthenticationService
    {
        Task<LoginInfo> LoginAsync(string username, string password);
    }
}
