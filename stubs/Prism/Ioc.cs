// Stand-in for Prism's container abstractions (Prism.Ioc), written from this project's callers;
// the container work is handed to the Unity package.
using System;
using System.Collections.Generic;
using Unity;
using Unity.Resolution;

namespace Prism.Ioc
{
    public interface IContainerProvider
    {
        T Resolve<T>();
    }

    public interface IContainerRegistry
    {
        void Register<TFrom, TTo>() where TTo : TFrom;

        void RegisterSingleton<TFrom, TTo>() where TTo : TFrom;

        void RegisterForNavigation<TView>();

        void RegisterForNavigation<TView, TViewModel>();
    }

    /// <summary>
    /// Both faces of the Unity container, plus the pages registered for navigation by name.
    /// </summary>
    public class UnityContainerExtension : IContainerProvider, IContainerRegistry
    {
        private readonly IUnityContainer _container = new UnityContainer();

        public UnityContainerExtension()
        {
            _container.RegisterInstance(this);
        }

        /// <summary>
        /// Page class name → the page type and the view model type registered with it, if any.
        /// </summary>
        public Dictionary<string, (Type View, Type ViewModel)> Pages { get; } = new Dictionary<string, (Type, Type)>();

        public T Resolve<T>() => _container.Resolve<T>();

        public object Resolve(Type type, params ResolverOverride[] overrides) => _container.Resolve(type, overrides);

        public void RegisterInstance<T>(T instance) => _container.RegisterInstance(instance);

        public void Register<TFrom, TTo>() where TTo : TFrom => _container.RegisterType<TFrom, TTo>();

        public void RegisterSingleton<TFrom, TTo>() where TTo : TFrom => _container.RegisterSingleton<TFrom, TTo>();

        public void RegisterForNavigation<TView>() => Pages[typeof(TView).Name] = (typeof(TView), null);

        public void RegisterForNavigation<TView, TViewModel>() => Pages[typeof(TView).Name] = (typeof(TView), typeof(TViewModel));
    }
}
