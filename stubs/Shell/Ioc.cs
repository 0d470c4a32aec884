// Stand-in for the studio shell's IoC contract (outside code); hands on to Autofac.
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac;
using Autofac.Core;
using Autofac.Features.ResolveAnything;

namespace Devart.Shell
{
    public interface IIocDependency<T>
    {
        T Value { get; }
    }

    public interface IIocContainer
    {
        T Resolve<T>();
        T Resolve<T>(params object[] args);
        bool IsRegistered<T>();
        IIocDependency<T> CreateDependency<T>();
    }

    public interface IIocContainerBuilder
    {
        void RegisterSingletone<TImpl, TService>() where TImpl : TService;
        void Register<TImpl, TService>() where TImpl : TService;
    }

    public interface IIocModuleRegistration
    {
        void Register(IIocContainerBuilder builder);
    }

    /// <summary>Collects registrations; a container is built from one or more builders.</summary>
    public class IocContainerBuilder : IIocContainerBuilder
    {
        internal readonly List<Action<ContainerBuilder>> Actions = new List<Action<ContainerBuilder>>();

        public void RegisterSingletone<TImpl, TService>() where TImpl : TService
        {
            Actions.Add(b => b.RegisterType<TImpl>().As<TService>().SingleInstance());
        }

        public void Register<TImpl, TService>() where TImpl : TService
        {
            Actions.Add(b => b.RegisterType<TImpl>().As<TService>());
        }

        public void RegisterInstance<TService>(TService instance) where TService : class
        {
            Actions.Add(b => b.RegisterInstance(instance).As<TService>());
        }

        public IIocContainer Build(params IocContainerBuilder[] parents)
        {
            var container = new IocContainer();
            var builder = new ContainerBuilder();
            builder.RegisterInstance(container).As<IIocContainer>();
            builder.RegisterSource(new AnyConcreteTypeNotAlreadyRegisteredSource());
            foreach (var action in parents.SelectMany(p => p.Actions).Concat(Actions))
                action(builder);
            container.Inner = builder.Build();
            return container;
        }
    }

    internal class IocContainer : IIocContainer
    {
        internal IContainer Inner;

        public T Resolve<T>()
        {
            return Inner.Resolve<T>();
        }

        public T Resolve<T>(params object[] args)
        {
            // Each argument fills the constructor parameter whose type accepts it.
            return Inner.Resolve<T>(args.Select(a => (Parameter)new ResolvedParameter(
                (p, c) => p.ParameterType.IsInstanceOfType(a), (p, c) => a)));
        }

        public bool IsRegistered<T>()
        {
            return Inner.IsRegistered<T>();
        }

        public IIocDependency<T> CreateDependency<T>()
        {
            return new Dependency<T>(this);
        }

        private sealed class Dependency<T> : IIocDependency<T>
        {
            private readonly Lazy<T> value;

            public Dependency(IocContainer container)
            {
                value = new Lazy<T>(() => container.Resolve<T>());
            }

            public T Value { get { return value.Value; } }
        }
    }
}
