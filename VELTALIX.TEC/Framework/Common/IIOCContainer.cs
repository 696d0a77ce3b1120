using System;

namespace VELTALIX.TEC.Framework.Common.Container
{
    /// <summary>
    /// An IoC container: services are registered under their interface and resolved by it, or by
    /// the interface's name.
    /// </summary>
    public interface IIOCContainer
    {
        /// <summary>Registers <paramref name="implementation"/> as the service of <paramref name="contract"/>.</summary>
        void Register(Type contract, Type implementation);

        void Register<TContract, TImplementation>() where TImplementation : TContract;

        T Resolve<T>();

        /// <summary>Resolves the service registered under the name <paramref name="key"/> (the interface's name).</summary>
        T Resolve<T>(string key);
    }
}
