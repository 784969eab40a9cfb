// Stand-in for the host application: the components it hands to AppComponents' ModelRegistrator.Register.
// Register registers every property of Early and Late under its type; Late holds the host's services and
// the bridges (package definition, modal contexts, messages, processes, stage navigator, position list,
// drawing UI context, particle wizard and results), which the host that loads 001 fills in.
using System.Collections.Generic;
using Galsafen.Acquisition;
using Galsafen.Concurrency;
using Galsafen.Doc;
using Galsafen.Doc.Drawings;
using Galsafen.General;
using Galsafen.General.Message;
using Galsafen.General.Session;
using Galsafen.Help;
using Galsafen.Part;
using Xv;
using Xv.BestImage;
using Xv.Device;
using Xv.Meas;


namespace Host
{
	public sealed class NativeComponents : INativeComponents
	{
		public object Early { get; set; }
		public ILateComponents Late { get; set; }
	}

	public sealed class LateComponents : ILateComponents
	{
		public IPackageDefinition PackageDefinition { get; set; }
		public IEnumerable<IMatrixSet> MatrixSets { get; set; } = new List<IMatrixSet>();
		public IStgNavigator StgNavigator { get; set; }
		public IStageHelper StageHelper { get; set; }
		public ICommandManager CommandManager { get; set; }
		public IDeviceConfigurationManager DeviceConfigurationManager { get; set; }
		public IModalContextManager ModalContextManager { get; set; }
		public ILiveImageSignaler LiveImageSignaler { get; set; }
		public IMessageRouter MessageRouter { get; set; }
		public IProcessMonitor ProcessMonitor { get; set; }
		public Acq.IPositionList PositionList { get; set; }
		public IUIContext UIContext { get; set; }
		public IInstalledFonts InstalledFonts { get; set; }
		public IWizard Wizard { get; set; }
		public IResultManager ResultManager { get; set; }
		public ICameraManager CameraManager { get; set; }
		public IAcquisitionProcessManager AcquisitionProcessManager { get; set; }
		public ILightManager LightManager { get; set; }
		public IObservationMethodManager ObservationMethodManager { get; set; }
		public ILoggingSystem LoggingSystem { get; set; }
		public IHelp Help { get; set; }
		public ICropController CropController { get; set; }
		public IMeasurementController MeasurementController { get; set; }
	}
}
