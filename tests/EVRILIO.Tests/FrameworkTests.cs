/*
 * Checks the shared container from ContainerContext. Resolving an interface before it is
 * registered throws InvalidOperationException. After registration, the interface resolves to an
 * object whose Name returns "sample", and resolving by the name "ISampleService" gives that same
 * instance.
 */
using System;
using VELTALIX.TEC.Framework.Common.Container;
using VELTALIX.TEC.Framework.Component.Container;
using Xunit;

namespace EVRILIO.Tests
{
    public interface ISampleService
    {
        string Name();
    }

    public class SampleService : ISampleService
    {
        public string Name()
        {
            return "sample";
        }
    }

    public class FrameworkTests
    {
        [Fact]
        public void ContainerResolvesRegisteredServiceByInterfaceAndName()
        {
            IIOCContainer container = ContainerContext.Container;
            Assert.Throws<InvalidOperationException>(() => container.Resolve<ISampleService>());
            container.Register<ISampleService, SampleService>();
            ISampleService service = container.Resolve<ISampleService>();
            Assert.Equal("sample", service.Name());
            Assert.Same(service, container.Resolve<ISampleService>("ISampleService"));
            // FrameworkTests does not implement ISampleService, and the container rejects that
            // pair with ArgumentException.
            Assert.Throws<ArgumentException>(() => container.Register(typeof(ISampleService), typeof(FrameworkTests)));
        }
    }
}
