// Stand-in for Prism's modules (Prism.Modularity), written from this project's callers.
using System;
using System.Collections.Generic;
using Prism.Ioc;

namespace Prism.Modularity
{
    public interface IModule
    {
        void RegisterTypes(IContainerRegistry containerRegistry);

        void OnInitialized(IContainerProvider containerProvider);
    }

    public interface IModuleCatalog
    {
        void AddModule<T>() where T : IModule;
    }

    public class ModuleCatalog : IModuleCatalog
    {
        public List<Type> Modules { get; } = new List<Type>();

        /// <summary>
        /// A type added twice is listed twice, with no duplicate-module check such as Prism's
        /// catalog makes.
        /// </summary>
        public void AddModule<T>() where T : IModule => Modules.Add(typeof(T));
    }
}
