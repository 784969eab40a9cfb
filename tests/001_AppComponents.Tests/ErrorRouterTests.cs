using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using AppComponents.Error;
using AppComponents.Error.Decorators;
using SimpleInjector;
using Xv.Device;
using Xunit;

namespace AppComponents.Tests
{
    public class ErrorRouterTests
    {
        private sealed class FailingLightManager : ILightManager
        {
            public IObservable<ILightManagerState> States => throw new NotSupportedException();
            public bool CanEnableDia() => false;
            public bool CanEnableEpi() => false;
            public bool EnableDia(bool enable) => false;
            public bool EnableEpi(bool enable) => false;
            public bool SelectTable(int tableId) => false;
            public Task ShowSettingsDialogAsync() => Task.FromException(new InvalidOperationException("no dialog"));
        }

        [Fact]
        public void FaultOfADecoratedHostCallReachesTheErrorStream()
        {
            var container = new Container();
            container.RegisterInstance<ILightManager>(new FailingLightManager());
            container.Register<ErrorRouter>(Lifestyle.Singleton);
            container.RegisterDecorator<ILightManager, LightManagerDecorator>(Lifestyle.Singleton);
            var errors = new List<Exception>();
            container.GetInstance<ErrorRouter>().Errors.Subscribe(errors.Add);

            var task = container.GetInstance<ILightManager>().ShowSettingsDialogAsync();

            Assert.True(task.IsFaulted);
            var error = Assert.Single(errors);
            Assert.IsType<InvalidOperationException>(error);
            Assert.Equal("no dialog", error.Message);
        }
    }
}
