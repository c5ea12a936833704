/*
 * Asynchronous GET by request URI that yields a T, which must be a class with a parameterless
 * constructor.
 */
using System.Threading.Tasks;

namespace Shared.Models.Interfaces
{
    public interface IHttpService
    {
        Task<T> GetAsync<T>(string requestUri) where T : class, new();
    }
}
