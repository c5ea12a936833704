using Prism.Events;
using Prism.Ioc;
using Prism.Modularity;
using Shared.Models.Qualification;

namespace Authentication
{
    public class AuthenticationModule : IModule
    {
        /// <summary>
        /// Runs after container setup; left empty, so loading adds no startup work.
        /// </summary>
        public void OnInitialized(IContainerProvider containerProvider)
        {
        }
    }
}
