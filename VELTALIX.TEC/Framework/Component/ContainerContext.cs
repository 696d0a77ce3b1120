/*
 * Maps contract names to implementation types and hands out one shared instance per implementation
 * type. Register records each mapping under the contract's full and short name. Resolve looks a
 * name up and, on first use, creates and caches the instance; one lock covers both steps.
 */
using System;
using System.Collections.Generic;
using VELTALIX.TEC.Framework.Common.Container;

namespace VELTALIX.TEC.Framework.Component.Container
{
    /// <summary>
    /// The program's container: one instance of each registered service, made on first resolve.
    /// </summary>
    public class ContainerContext : IIOCContainer
    {
        /// <summary>
        /// Every caller of the static Container property gets this single object, so all of them
        /// share one set of registrations and cached services.
        /// </summary>
        private static readonly ContainerContext _container = new ContainerContext();

        private readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();
        private readonly Dictionary<Type, object> _instances = new Dictionary<Type, object>();
        private readonly object _lock = new object();

        public static IIOCContainer Container
        {
            get { return _container; }
        }

        public void Register(Type contract, Type implementation)
        {
            if (!contract.IsAssignableFrom(implementation))
                throw new ArgumentException(implementation.FullName + " does not implement " + contract.FullName);
            lock (_lock)
            {
                _types[contract.FullName] = implementation;
                // Two contracts with the same Name in different namespaces overwrite each other
                // under this short key, and the later registration wins.
                _types[contract.Name] = implementation;
            }
        }

        public void Register<TContract, TImplementation>() where TImplementation : TContract
        {
            Register(typeof(TContract), typeof(TImplementation));
        }

        public T Resolve<T>()
        {
            return Resolve<T>(typeof(T).FullName);
        }

        public T Resolve<T>(string key)
        {
            lock (_lock)
            {
                Type type;
                if (!_types.TryGetValue(key, out type))
                    throw new InvalidOperationException("No service is registered for " + key);
                object instance;
                if (!_instances.TryGetValue(type, out instance))
                {
                    // This needs a public parameterless constructor. The cache is keyed by
                    // implementation type, so contracts mapped to the same class share one object.
                    instance = Activator.CreateInstance(type);
                    _instances[type] = instance;
                }
                // This throws InvalidCastException when the key names a service whose
                // implementation is not a T.
                return (T)instance;
            }
        }
    }
}
