/*
 * Adds SimpleInjector registration helpers for sets of objects and for optional services. In each
 * helper the set or the IOptional wrapper is registered in both branches, so consumers can resolve
 * it whether the feature is enabled or not.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AppComponents.Configuration;
using AppComponents.Util;
using SimpleInjector;

namespace AppComponents.Extensions
{
    public static class ContainerExtensions
    {
        public static void RegisterObjectSet<T, TO>(this Container container, IEnumerable<Type> objectTypes, Lifestyle lifestyle) where TO : class
        {
            // objectTypes.Select is lazy, so each type is resolved from the container when the
            // sequence is enumerated, not at registration. An instance that is not a TO becomes
            // null through the as cast.
            container.Register<IObjectSet<T, TO>>(() =>
                           new ObjectSet<T, TO>(objectTypes.Select(t => container.GetInstance(t) as TO)), lifestyle);
        }

        public static void RegisterObjectSetIf<T, TO>(this Container container, bool condition, IEnumerable<Type> objectTypes, Lifestyle lifestyle) where TO : class
        {
            if (condition)
            {
                container.Register<IObjectSet<T, TO>>(() =>
                               new ObjectSet<T, TO>(objectTypes.Select(t => container.GetInstance(t) as TO)), lifestyle);
            }
            else
            {
                // With the condition false the set is still registered but empty, so resolving
                // IObjectSet does not fail.
                container.Register<IObjectSet<T, TO>>(() =>
                               new ObjectSet<T, TO>(Enumerable.Empty<TO>()), lifestyle);
            }
        }

        /// <summary>Registers a service, and a corresponding optional interface type that either contains a valid instance
        /// or no instance, if the service was not configured.</summary>
        public static void RegisterAsOptional<TService, T>(this Container container, bool condition, Lifestyle lifestyle)
            where TService : class where T : class, TService
        {
            if (condition)
            {
                // TService is mapped to T, and the optional wraps whatever the container resolves
                // for TService, under the same lifestyle.
                container.Register<TService, T>(lifestyle);
                container.Register<IOptional<TService>>(() => OptionalFactory.CreateOptional(container.GetInstance<TService>()), lifestyle);
            }
            else
            {
                // When disabled, TService itself is not registered, and IOptional wraps the
                // default value, which is null for a class.
                container.Register<IOptional<TService>>(() => OptionalFactory.CreateOptional<TService>(default), lifestyle);
            }
        }

        public static void RegisterAsOptional<T>(this Container container, bool condition, Lifestyle lifestyle)
            where T : class
        {
            // Registers a concrete type as its own service.
            container.RegisterAsOptional<T, T>(condition, lifestyle);
        }


        public static void RegisterAsOptional<TService>(this Container container, bool condition, Func<TService> instanceCreator, Lifestyle lifestyle)
    where TService : class
        {
            if (condition)
            {
                // Works like the overload above, except that the service instance comes from the
                // supplied creator delegate.
                container.Register<TService>(instanceCreator, lifestyle);
                container.Register<IOptional<TService>>(() => OptionalFactory.CreateOptional(container.GetInstance<TService>()), lifestyle);
            }
            else
            {
                container.Register<IOptional<TService>>(() => OptionalFactory.CreateOptional<TService>(default), lifestyle);
            }
        }
    }
}
