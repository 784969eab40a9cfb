/*
 * Fills a SimpleInjector container with everything the application resolves. It starts with every
 * property of the native Early and Late component objects, then the native command handlers,
 * switches and flip-flops. It goes on to the product configuration sets, error-routing and command
 * decorators, and models chosen by product flags. Device models mostly come from one
 * IDeviceObservables singleton through factory delegates, so each delegate runs once and they all
 * share that instance. When acquisition is absent, empty observables stand in for the device
 * streams. Register must complete before the container resolves anything, because SimpleInjector
 * locks its registrations after the first resolve.
 */
using System;
using System.Collections.Generic;
using AppComponents.CameraParameters;
using AppComponents.Commands;
using AppComponents.Commands.Decorators;
using AppComponents.Configuration;
using AppComponents.Error;
using AppComponents.Error.Decorators;
using AppComponents.Extensions;
using AppComponents.FlipFlops;
using AppComponents.Processes;
using AppComponents.Switches;
using AppComponents.Error.Decorators.BestImage;
using AppComponents.Error.Decorators.Measurement;
using AppComponents.Models.Acquisition;
using AppComponents.Models.Annotation;
using AppComponents.Models.Camera;
using AppComponents.Models.Camera.Specific;
using AppComponents.Models.Device;
using AppComponents.Models.Imaging;
using AppComponents.Models.Measurement;
using Xv;
using Galsafen.Acquisition;
using Xv.BestImage;
using Xv.Commands;
using Xv.Device;
using Galsafen.General;
using Xv.Session;
using Xv.Solutions;
using JetBrains.Annotations;
using SimpleInjector;
using System.Reactive.Linq;
using System.Reflection;
using AppComponents.Error.Decorators.Solutions;
using AppComponents.Util;
using ExposureCompensation = AppComponents.Models.Camera.ExposureCompensation;
using HamamatsuORCAFusion = AppComponents.Models.Camera.Specific.HamamatsuORCAFusion;
using PhotometricsPrime = AppComponents.Models.Camera.Specific.PhotometricsPrime;
using SyncExposureTime = AppComponents.Models.Camera.SynchronizeShutter;
using SynchronizeShutterFrameRate = AppComponents.Models.Camera.SynchronizeShutterFrameRate;
using ImageStylePreset = AppComponents.Models.Camera.ImageStylePreset;
using IZStackParameterController = AppComponents.Models.Acquisition.IZStackParameterController;
using IDeviceConfiguration = AppComponents.Models.Device.IDeviceConfiguration;
using ILightManager = Xv.Device.ILightManager;
using INosepiece = Xv.Device.INosepiece;
using IMagnificationChanger = Xv.Device.IMagnificationChanger;
using IApertureStop = Xv.Device.IApertureStop;

namespace AppComponents.Util
{
    public class ModelRegistrator
    {
        /// <summary>
        /// Both arguments are checked, but nativeComponents.Late, its CommandManager and its
        /// ModalContextManager are dereferenced below without checks, so they must be non-null too.
        /// Call this once per container, because repeating a registration for the same service type
        /// makes SimpleInjector throw.
        /// </summary>
        public static void Register([NotNull] Container container, [NotNull] Xv.INativeComponents nativeComponents)
        {
            if (container == null)
                throw new ArgumentNullException(nameof(container));
            if (nativeComponents == null)
                throw new ArgumentNullException(nameof(nativeComponents));

            // Register all interfaces from Xv and provided by AppComponents by means of a few reflections
            // Calling a InstanceProducer, will result in GetInstance calls from the container meaning the property,
            // such as NativeComponents will return a new instance each time it is called, if it is not registered as a singleton.
            RegisterPropertiesAsInstances(container, nativeComponents.Early);
            // Early and Late each turn every property type into a registration, so a property type
            // exposed by both objects would be registered twice.
            RegisterPropertiesAsInstances(container, nativeComponents.Late);

            // Command handlers, switches, ... can be automatically registered 
            XvCommandInfoRegistrar.RegisterHandlers(nativeComponents.Late.CommandManager.XvCommandHandlers, container);
            // Each registrar receives the matching collection from the native command manager
            // together with the container. The generic decorators registered further down also
            // wrap these registrations.
            XvSwitchRegistrar.RegisterSwitches(nativeComponents.Late.CommandManager.XvSwitches, container);
            XvFlipFlopRegistrar.RegisterFlipFlops(nativeComponents.Late.CommandManager.XvFlipFlops, container);

            // Register all decorator for command infos. These decorators retrieve a specific class/instance by FQN
            container.RegisterDecorator<ICommandInfo<IShowHelp>, ShowHelpCommandInfoDecorator>(Lifestyle.Singleton);

            // Register objects needed for AppConfiguration
            var productConfiguration = new ProductConfiguration(nativeComponents.Late);
            // The four flag sets from ProductConfiguration are registered as shared instances so
            // that any model can inject ISet<T> and query what the product contains. The same
            // ProductConfiguration object also drives the HasAcquisition, HasStageNavigator,
            // HasBestImage and HasLiveAi branches below.
            container.RegisterInstance<ISet<AcquisitionProcesses>>(productConfiguration.AcquisitionProcesses);
            container.RegisterInstance<ISet<Components>>(productConfiguration.Components);
            container.RegisterInstance<ISet<DeepLearningFlags>>(productConfiguration.DeepLearningFlags);
            container.RegisterInstance<ISet<EfiFlags>>(productConfiguration.EfiFlags);

            // Without a device configuration manager, an empty observable is registered instead.
            // Consumers of the device error list therefore always resolve, and they see a sequence
            // that completes at once without emitting any value.
            if (nativeComponents.Late.DeviceConfigurationManager != null)
                container.RegisterInstance<IObservable<IReadOnlyList<DeviceError>>>(nativeComponents.Late.DeviceConfigurationManager.ErrorList);
            else
                container.RegisterInstance<IObservable<IReadOnlyList<DeviceError>>>(Observable.Empty<IReadOnlyList<DeviceError>>());
            // Unlike the device error list, this line has no fallback and reads
            // ModalContextManager directly.
            container.RegisterInstance<IObservable<EModalContext>>(nativeComponents.Late.ModalContextManager.ModalContexts);

            // Register model with no dependencies
            container.Register<IManagedInterfaceTemplate, ManagedInterfaceTemplate>(Lifestyle.Singleton);
            // Both the model and the managed interface are singletons, so every consumer of
            // IModelTemplate shares the single BehaviorSubject held by ManagedInterfaceTemplate.
            container.Register<IModelTemplate, ModelTemplate>(Lifestyle.Singleton);

            container.Register<ErrorRouter>(Lifestyle.Singleton);

            // The service type is inferred from the type of ErrorRouter.Errors. The delegate
            // resolves the single ErrorRouter lazily, so the stream handed out here is the same
            // one that the router owns.
            container.Register(() => container.GetInstance<ErrorRouter>().Errors, Lifestyle.Singleton);

            container.Register<DecoratorMapper>(Lifestyle.Singleton);
            // Open-generic decorators wrap every closed ICommandInfo<T>, ICommandHandler<T>,
            // IFlipFlop<T> and ISwitch<T>, including the ones the registrars created above.
            // SimpleInjector applies decorators in registration order, so for
            // ICommandInfo<IShowHelp> the generic decorator wraps ShowHelpCommandInfoDecorator.
            container.RegisterDecorator(typeof(ICommandInfo<>), typeof(CommandInfoDecorator<>), Lifestyle.Singleton);
            container.RegisterDecorator(typeof(ICommandHandler<>), typeof(CommandHandlerDecorator<>), Lifestyle.Singleton);
            container.RegisterDecorator(typeof(IFlipFlop<>), typeof(FlipFlopDecorator<>), Lifestyle.Singleton);
            container.RegisterDecorator(typeof(ISwitch<>), typeof(SwitchDecorator<>), Lifestyle.Singleton);
            container.RegisterDecorator<IXvCommandHandler, XvCommandHandlerDecorator>(Lifestyle.Singleton);
            container.RegisterDecorator<IUserRightsManagement, UserRightsManagementDecorator>(Lifestyle.Singleton);
            // The target is the IOptional<ISolutionsRegistry> service type. A wrapper of this form
            // is what RegisterPropertiesAsInstances registers for every property, whether the
            // native value is present or null.
            container.RegisterDecorator<IOptional<ISolutionsRegistry>, OptSolutionsRegistryDecorator>(Lifestyle.Singleton);

            // Acquisition products register camera, device, stage and light models, plus the error
            // decorators for their managers. Otherwise the else branch registers empty observables
            // for a few device types. Those observables complete without emitting, so models
            // registered after the branch can still resolve.
            if (productConfiguration.HasAcquisition)
            {
                // CameraParameters
                container.RegisterSingleton<ICameraParameterCollection, CameraParameterCollection>();

                // Camera
                container.Register<CameraName>(Lifestyle.Singleton);
                container.Register<ExposureCompensation>(Lifestyle.Singleton);
                container.Register<ExposureTargetValue>(Lifestyle.Singleton);
                container.Register<SyncExposureTime>(Lifestyle.Singleton);
                container.Register<SynchronizeShutterFrameRate>(Lifestyle.Singleton);
                container.Register<SubArray>(Lifestyle.Singleton);
                container.Register<Notes>(Lifestyle.Singleton);
                container.Register<HamamatsuORCAFusion>(Lifestyle.Singleton);
                container.Register<PhotometricsPrime>(Lifestyle.Singleton);
                container.Register<ImageStylePreset>(Lifestyle.Singleton);

                // Device
                container.Register<IDeviceObservables, DeviceObservables>(Lifestyle.Singleton);
                // The service type of each delegate is the type of the IDeviceObservables property
                // it reads. Under the Singleton lifestyle the delegate runs once, so all consumers
                // share that single observable.
                container.Register(() => container.GetInstance<IDeviceObservables>().Nosepieces, Lifestyle.Singleton);
                // Reflected and transmitted lamps use the same generic Lamp type. The type
                // argument gives each one its own closed type, so the two registrations never
                // clash.
                container.Register(() => new Lamp<ReflectedLamp>(container.GetInstance<IDeviceObservables>().ReflectedLamps),
                                   Lifestyle.Singleton);
                container.Register(() => new Lamp<TransmittedLamp>(container.GetInstance<IDeviceObservables>().TransmittedLamps),
                                   Lifestyle.Singleton);
                container.Register(() => container.GetInstance<IDeviceObservables>().RotationalLightSources, Lifestyle.Singleton);
                container.Register(() => container.GetInstance<IDeviceObservables>().MagnificationChangers, Lifestyle.Singleton);
                container.Register(() => container.GetInstance<IDeviceObservables>().DICSliders, Lifestyle.Singleton);
                container.Register(() => container.GetInstance<IDeviceObservables>().MicroscopeFrames, Lifestyle.Singleton);
                container.Register(() => container.GetInstance<IDeviceObservables>().XYStages, Lifestyle.Singleton);
                container.Register(() => container.GetInstance<IDeviceObservables>().ZStages, Lifestyle.Singleton);
                container.Register(() => container.GetInstance<IDeviceObservables>().TiltAxis, Lifestyle.Singleton);
                container.Register(() => container.GetInstance<IDeviceObservables>().ContrastEnhancementChangers, Lifestyle.Singleton);
                container.Register(() => container.GetInstance<IDeviceObservables>().ObliquePositionChangers, Lifestyle.Singleton);
                container.Register(() => container.GetInstance<IDeviceObservables>().DepthOfFocusChangers, Lifestyle.Singleton);
                container.Register(() => container.GetInstance<IDeviceObservables>().PolarizationAngleChangers, Lifestyle.Singleton);
                container.Register(
                    () => new FilterWheel<IReflectedFilterWheel>(container.GetInstance<IDeviceObservables>().ReflectedFilterWheels),
                    Lifestyle.Singleton);
                // The aperture stops follow the same pattern as the lamps. They differ only in
                // type argument and in which IDeviceObservables property feeds them.
                container.Register(
                    () =>
                        new ApertureStop<IReflectedApertureStop>(container.GetInstance<IDeviceObservables>()
                                                                           .ReflectedAperture), Lifestyle.Singleton);
                container.Register(
                    () =>
                        new ApertureStop<ITransmittedApertureStop>(container.GetInstance<IDeviceObservables>()
                                                                            .TransmittedAperture), Lifestyle.Singleton);
                // The CorrectionCollar model is fed from the CollectionCollar property as it is
                // named on IDeviceObservables.
                container.Register(
                    () => new CorrectionCollar(container.GetInstance<IDeviceObservables>().CollectionCollar),
                    Lifestyle.Singleton);
                // The stage navigation, XY/Z stage and zoom head tilt models exist only when the
                // product has a stage navigator. Anything that depends on them will fail to
                // resolve otherwise.
                if (productConfiguration.HasStageNavigator)
                {
                    // Automation-Execution
                    container.Register<ISelectMapScanArea, SelectMapScanArea>(Lifestyle.Singleton);
                    container.Register<ISelectFocusMap, SelectFocusMap>(Lifestyle.Singleton);
                    container.Register<PositionList>(Lifestyle.Singleton);
                    container.Register<XYStageControl>(Lifestyle.Singleton);
                    container.Register<XYMovementStage>(Lifestyle.Singleton);
                    container.Register<StageMovementType>(Lifestyle.Singleton);
                    container.Register<StageStepSize>(Lifestyle.Singleton);
                    container.Register<XYStagePosition>(Lifestyle.Singleton);
                    container.Register<XYStageRotation>(Lifestyle.Singleton);
                    container.Register<StageCoordinates>(Lifestyle.Singleton);
                    container.Register<ZStageControl>(Lifestyle.Singleton);
                    container.Register<ZMovementStage>(Lifestyle.Singleton);
                    container.Register<ZStagePosition>(Lifestyle.Singleton);
                    container.Register<ZoomHeadTilt>(Lifestyle.Singleton);
                }

                // The HasZStackAcquisitionProcess flag is passed to RegisterAsOptional together
                // with the implementation. ZStackAbility, registered next, is registered
                // unconditionally within the acquisition branch.
                container.RegisterAsOptional<IZStackParameterController, ZStackParameterController>(productConfiguration.HasZStackAcquisitionProcess, Lifestyle.Singleton);
                container.Register<ZStackAbility>(Lifestyle.Singleton);
                container.Register<ObservationMethodSelection>(Lifestyle.Singleton);

                // These device, lamp, light-source and adjustment models are registered for every
                // acquisition product, whether or not it has a stage navigator.
                container.Register<IDeviceConfiguration, DeviceConfiguration>(Lifestyle.Singleton);
                container.Register<Lamps>(Lifestyle.Singleton);
                container.Register<LampMixLightSource>(Lifestyle.Singleton);
                container.Register<LightManager>(Lifestyle.Singleton);
                container.Register<RotationalLightSource>(Lifestyle.Singleton);
                container.Register<RotoLampSegmentSelectMIXLightSource>(Lifestyle.Singleton);
                container.Register<RotationModeMixLightSource>(Lifestyle.Singleton);
                container.Register<RotationStepSizeSelectMixLightSource>(Lifestyle.Singleton);
                container.Register<RotationalPatternIndicator>(Lifestyle.Singleton);
                container.Register<DICAdjustment>(Lifestyle.Singleton);
                container.Register<PolarizerAnalyzerAdjustment>(Lifestyle.Singleton);

                // Decorate error stream around managers
                container.RegisterDecorator<IDeviceConfigurationManager, DeviceConfigurationManagerDecorator>(Lifestyle.Singleton);
                container.RegisterDecorator<IAcquisitionProcessManager, AcquisitionProcessManagerDecorator>(Lifestyle.Singleton);
                container.RegisterDecorator<ICameraManager, CameraManagerDecorator>(Lifestyle.Singleton);
                container.RegisterDecorator<ILightManager, LightManagerDecorator>(Lifestyle.Singleton);
                container.RegisterDecorator<IObservationMethodManager, ObservationMethodManagerDecorator>(Lifestyle.Singleton);
                // These manager decorators exist only inside the acquisition branch, so products
                // without acquisition resolve the managers undecorated.
                container.RegisterDecorator<IPositionList, PositionListDecorator>(Lifestyle.Singleton);

                // The StgNavigator decorator is registered only when the native navigator object
                // exists.
                if (nativeComponents.Late.StgNavigator != null)
                {
                    container.RegisterDecorator<IStgNavigator, StgNavigatorDecorator>(Lifestyle.Singleton);
                }
            }
            else // TL only
            {
                container.Register(() => Observable.Empty<INosepiece>(), Lifestyle.Singleton);
                container.Register(() => Observable.Empty<IRotoLamp>(), Lifestyle.Singleton);
                container.Register(() => Observable.Empty<IMagnificationChanger>(), Lifestyle.Singleton);
                container.Register(() => Observable.Empty<IMicroscopeFrame>(), Lifestyle.Singleton);
                container.Register(() => Observable.Empty<IFilterwheel>(), Lifestyle.Singleton);
                container.Register(() => Observable.Empty<IApertureStop>(), Lifestyle.Singleton);
            }

            // MagnificationChanger is registered outside both branches, so whatever it depends on
            // must resolve after either branch has run.
            container.Register<MagnificationChanger>(Lifestyle.Singleton);

            // Annotation and selection
            container.RegisterSingleton<Font>();
            container.RegisterSingleton<Line>();
            container.RegisterSingleton<Selection>();
            container.RegisterSingleton<Color>();

            container.Register<Crop>(Lifestyle.Singleton);

            // Append adds ProcessMonitorBridge to the collection of IObservable<IProcess> instead
            // of making it the only registration, so the collection can hold more process sources.
            container.Collection.Append<IObservable<IProcess>, ProcessMonitorBridge>(Lifestyle.Singleton);
            container.RegisterSingleton<IProcessMonitor, ProcessMonitor>();

            // When a live image signaler exists, the registered observable emits one
            // LiveImageFocusAid and then completes. Otherwise the observable completes without
            // emitting, which gives subscribers an empty focus-aid stream.
            if (nativeComponents.Late.LiveImageSignaler != null)
                container.RegisterInstance(Observable.Return((IFocusAid)new LiveImageFocusAid(nativeComponents.Late.LiveImageSignaler)));
            else
                container.RegisterInstance(Observable.Empty<IFocusAid>());

            container.Register<MacroInstructions>(Lifestyle.Singleton);
            container.Register<CountAndMeasure>(Lifestyle.Singleton);
            container.Register<GeoMeasurementFavoriteTools>(Lifestyle.Singleton);

            container.RegisterSingleton<Available2dMeasurements>();

            // MatrixSets is read when the singleton is first resolved, not during Register. This
            // decorator and the two Live AI decorators below pass no lifestyle, so the container's
            // default lifestyle applies to them.
            if (productConfiguration.HasBestImage)
            {
                container.RegisterDecorator<IMatrixSet, MatrixSetDecorator>();
                container.Register<IEnumerable<IMatrixSet>>(() => nativeComponents.Late.MatrixSets, Lifestyle.Singleton);
            }
            
            if (productConfiguration.HasLiveAi)
            {
                container.RegisterDecorator<ILiveAi, LiveAiDecorator>();
                container.RegisterDecorator<ILiveAiResults, LiveAiResultsDecorator>();
            }
        }

        /// <summary>
        /// Every public property of the instance yields up to two registrations. When the value is
        /// non-null, the value is registered under the property's declared type. An
        /// IOptional&lt;T&gt; wrapper for that type is registered in every case. For example, a
        /// null property typed ILiveAi produces no ILiveAi registration but does produce an
        /// IOptional&lt;ILiveAi&gt; whose HasValue is false. Consumers can therefore inject the
        /// optional form without resolution failing when the native part is absent.
        /// </summary>
        private static void RegisterPropertiesAsInstances(Container container, [NotNull] object instance)
        {
            foreach (var interfaceProperty in instance.GetType().GetProperties())
            {
                // The getter is invoked only once, here, so the registration holds the value the
                // property had at registration time.
                var value = interfaceProperty.GetValue(instance);
                if (value != null)
                    container.RegisterInstance(interfaceProperty.PropertyType, value);
                var (optionalType, optionalInstance) = OptionalFactory.CreateOptional(interfaceProperty.PropertyType, value);
                container.RegisterInstance(optionalType, optionalInstance);
            }
        }
    }
}
