// The host's part: builds the components that the host application hands to ModelRegistrator.Register, from
// the host stand-ins (stubs/Host) and the project's bridges over their native stand-ins (acqengine,
// docdrawings, xvgeneral, xvpart).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using Acq;
using AppComponents.StatusStorage;
using Galsafen.Acquisition;
using Galsafen.Concurrency;
using Galsafen.Doc.Drawings;
using Galsafen.General;
using Galsafen.General.Message;
using Galsafen.General.Session;
using Galsafen.Part;
using Host;
using Xv;
using Xv.Commands;
using Xv.Device;
using XV.Util;
using DriveType = Xv.Device.DriveType;

/// <summary>
/// Holds only the status storage; the constructor of AppHostComponents fills it when it assembles
/// Components.
/// </summary>
public sealed class EarlyComponents
{
    public IStatusStorage StatusStorage { get; set; }
}

/// <summary>
/// Everything is built once in the constructor and exposed through get-only properties, so the
/// wrappers in Late and the raw pointers below refer to the same native objects for the lifetime of
/// the instance.
/// </summary>
public sealed class AppHostComponents
{
    [DllImport("acqengine", CallingConvention = CallingConvention.Cdecl)] private static extern IntPtr acq_create(int kind);
    [DllImport("docdrawings", CallingConvention = CallingConvention.Cdecl)] private static extern IntPtr drw_document_create();
    [DllImport("docdrawings", CallingConvention = CallingConvention.Cdecl)] private static extern int drw_document_add(IntPtr doc, int kind);
    [DllImport("docdrawings", CallingConvention = CallingConvention.Cdecl)] private static extern void drw_document_select(IntPtr doc, int[] ids, int count);
    [DllImport("docdrawings", CallingConvention = CallingConvention.Cdecl)] private static extern void drw_context_create(IntPtr doc, IntPtr handle);
    [DllImport("docdrawings", CallingConvention = CallingConvention.Cdecl)] private static extern void drw_fonts_create(IntPtr handle);
    /// <summary>
    /// These imports give no calling convention, so the DllImport default applies; each one fills
    /// the 16-byte block it is handed, as prepared by Native.
    /// </summary>
    [DllImport("xvgeneral")] private static extern void general_package_new(IntPtr sharedPtr);
    [DllImport("xvgeneral")] private static extern void general_modal_new(IntPtr sharedPtr);
    [DllImport("xvgeneral")] private static extern void general_router_new(IntPtr sharedPtr);
    [DllImport("xvgeneral")] private static extern void general_monitor_new(IntPtr sharedPtr);
    [DllImport("xvpart")] private static extern void part_wizard_new(IntPtr sharedPtr);
    [DllImport("xvpart")] private static extern void part_results_new(IntPtr sharedPtr);

    /// <summary>
    /// Order matters here: Router, Monitor and Document must exist before the context is created
    /// from Document and before Late wraps Router and Monitor, and Late must exist before
    /// Components refers to it.
    /// </summary>
    public AppHostComponents(string statusFolder, TextWriter log)
    {
        // The same block is kept as a raw pointer and wrapped again in Late, so native calls made
        // through Router or Monitor reach the objects that the managed wrappers observe.
        Router = Native(general_router_new);
        Monitor = Native(general_monitor_new);
        Document = drw_document_create();
        // Line keeps the id of the first element added to Document; the host Program later selects
        // it through Select to make the line settings notify.
        Line = drw_document_add(Document, 0);
        // The lambda reads the Document property that was assigned a few lines above; calling
        // Native any earlier would pass a zero document to drw_context_create.
        IntPtr context = Native(handle => drw_context_create(Document, handle));

        // The same XYStage and ZStage instances go into the Upright configuration and into
        // StageHelper, so both see one set of stage objects.
        XYStage = new XYStage("XY stage", DriveType.Part, new DoubleRange(0, -50000, 50000), new DoubleRange(0, -40000, 40000), new DoubleRange(0, 0, 360));
        ZStage = new ZStage("Z stage", DriveType.ZPie, new DoubleRange(100, 0, 10000));
        // Nosepiece and filter-wheel dictionaries mix null slots with real entries, and the
        // reflected aperture is an array of three unions, one aperture stop and two multi-position
        // units.
        Upright = new DeviceConfiguration
        {
            Name = "Upright",
            MicroscopeFrame = new MicroscopeFrame { FrameGroup = FrameGroup.GenericManualMicroscope },
            Nosepiece = new Nosepiece("Nosepiece", DriveType.Fpga, 1, new Dictionary<int, Objective?> { [0] = null, [1] = new Objective(), [2] = new Objective() }),
            TransmittedLamp = new Lamp("Transmitted lamp", DriveType.Automatic, DoubleUnit.List(0, 25, 50, 75, 100)),
            ReflectedLamp = new Lamp("Reflected lamp", DriveType.Automatic, DoubleUnit.List(0, 50, 100)),
            RotoLamp = new RotoLamp("MIX lamp", DriveType.Automatic, new[] { new BitArray(new[] { true, true, false, false }), new BitArray(new[] { true, false, true, false }) }, 4, 255),
            MagnificationChanger = new Host.MagnificationChanger("Zoom", DriveType.Motorised, 0, new Dictionary<int, double> { [0] = 1, [1] = 1.5, [2] = 2 }),
            TransmittedAperture = new Union<IMultiPosition, IApertureStop>(new Host.ApertureStop("Transmitted aperture", DriveType.Automatic, 0, DoubleUnit.List(1, 2, 4))),
            ReflectedAperture = new[]
            {
                new Union<IMultiPosition, IApertureStop>(new Host.ApertureStop("Reflected aperture", DriveType.Automatic, 0, DoubleUnit.List(1, 2))),
                new Union<IMultiPosition, IApertureStop>(new MultiPosition("Contrast and oblique", DriveType.Automatic, 0, 4) { UnitMainId = (Dev.MainId)27_606 }),
                new Union<IMultiPosition, IApertureStop>(new MultiPosition("Depth of focus", DriveType.Automatic, 0, 3) { UnitMainId = (Dev.MainId)27_610 }),
            },
            PolarizationAngleChanger = new PolarizationAngleChanger("Analyzer", DriveType.Automatic, 0, DoubleUnit.List(0, 45, 90)),
            DICSlider = new DICSlider("DIC", DriveType.Automatic, 0, new RangeDefinition<int>(-10, 10)),
            XYStage = XYStage,
            ZStage = ZStage,
            TiltAxis = new TiltAxis("Tilt", DriveType.Manual, 0, false),
            ReflectedFilterwheel = new Filterwheel("Filter wheel", DriveType.SemiAutomatic, 0, new Dictionary<int, Filter?> { [0] = new Filter(), [1] = null }),
            CorrectionCollar = new Host.CorrectionCollar("Correction collar", DriveType.Automatic, 0.17, 1.1, new DoubleRange(0.17, 0, 2)),
        };
        // The camera id 1 given here matches CameraId 1 in the CameraInfo key of the CameraManager
        // below, which maps that info to this same Camera instance.
        Camera = new Camera(1, new CameraParameterSet
        {
            ExposureTime = new Parameter<long, ILongAperiodicRange>(10_000_000, new LongAperiodicRange(1_000_000, 10_000_000, 100_000_000)),
            ExposureTimeCompensation = new Parameter<int, IReadOnlyList<Tuple<int, string>>>(0, new[] { Tuple.Create(-1, "-1 EV"), Tuple.Create(0, "0 EV"), Tuple.Create(1, "+1 EV") }),
            AutoExposureTargetValue = new Parameter<int, IRangeDefinition<int>>(50, new RangeDefinition<int>(0, 100)),
            Gain = new Parameter<double, ISteppedRangeDefinition<double>>(1, new RangeDefinition<double>(1, 16, 0.5)),
            HwGainIso = new Parameter<int, IReadOnlyList<int>>(100, new[] { 100, 200, 400 }),
            ImageStylePreset = new Parameter<Galsafen.Acquisition.ImageStylePreset, IReadOnlyList<Galsafen.Acquisition.ImageStylePreset>>(default, new Galsafen.Acquisition.ImageStylePreset[] { default }),
            SnapMode = new Parameter<int, IReadOnlyList<Tuple<int, CameraModeInfo>>>(0, new[] { Tuple.Create(0, new CameraModeInfo { FrameSize = new Size(2048, 1536) }) }),
            SyncShutterFrameRate = new Parameter<int, IRangeDefinition<int>>(30, new RangeDefinition<int>(1, 60)),
            Notes = "",
        });
        CameraManager = new CameraManager(new Dictionary<ICameraInfo, Camera> { [new CameraInfo { CameraId = 1, Name = "Camera 1" }] = Camera });
        // A BehaviorSubject hands its current state to every new subscriber, so both z-stack
        // controllers, which share this one subject, see the initial drive state as soon as they
        // subscribe.
        var drive = new System.Reactive.Subjects.BehaviorSubject<ZDriveState>(new ZDriveState { CurPosition = new DoubleRange(100, 0, 10000), StepSizeQuantum = new DoubleRange(0.1, 0.1, 0.1) });
        // Both controllers start from the same defaults in ZStackDefinitions; the absolute one
        // then sets Start and End, and the relative one sets Range, Towards and Away.
        var zStack = new ComplexAcquisitionParameterController(
            new ZStackControllerAbsolute(drive, ZStackDefinitions(s => { s.Start = new DoubleRange(90, 0, 10000); s.End = new DoubleRange(110, 0, 10000); })),
            new ZStackControllerRelative(drive, ZStackDefinitions(s => { s.Range = new DoubleRange(20, 0, 1000); s.Towards = new DoubleRange(10, 0, 500); s.Away = new DoubleRange(10, 0, 500); })));
        // The ShowHelp handler writes into this writer on a pool thread, and Host.Help wraps it
        // too; the host Program prints its contents only after waiting for the command.
        Help = new StringWriter();

        // Most entries wrap natively created blocks with typemap__Wrap; StgNavigator and
        // PositionList wrap handles straight from acq_create, and ResultManager's block is also
        // stored in Results within the same expression.
        Late = new LateComponents
        {
            PackageDefinition = PackageDefinition.typemap__Wrap(Native(general_package_new)),
            ModalContextManager = ModalContextManager.typemap__Wrap(Native(general_modal_new)),
            MessageRouter = MessageRouter.typemap__Wrap(Router),
            ProcessMonitor = ProcessMonitor.typemap__Wrap(Monitor),
            StgNavigator = StgNavigator.typemap__Wrap(acq_create(5)),
            PositionList = PositionList.typemap__Wrap(acq_create(1)),
            UIContext = UIContext.typemap__Wrap(context),
            InstalledFonts = InstalledFonts.typemap__Wrap(Native(drw_fonts_create)),
            Wizard = Wizard.typemap__Wrap(Native(part_wizard_new)),
            ResultManager = ResultManager.typemap__Wrap(Results = Native(part_results_new)),
            StageHelper = new StageHelper(XYStage, ZStage),
            CommandManager = new CommandManager
            {
                XvCommandHandlers = new IXvCommandHandler[]
                {
                    new XvCommandHandler<ShowHelp>("Help", "Shows the help", c => Task.Run(() => Help.WriteLine("help from the host"))),
                    new XvCommandHandler<WhiteBalanceOneTouch>("White balance", "Balances white", c => Task.CompletedTask),
                },
                XvSwitches = MeasureSwitches(),
                XvFlipFlops = new IXvFlipFlop[] { new XvFlipFlop<ILiveFlipFlop>("Live on", "Live off") },
            },
            DeviceConfigurationManager = new DeviceConfigurationManager(Upright, new DeviceConfiguration { Name = "Macro", MicroscopeFrame = new MicroscopeFrame { FrameGroup = FrameGroup.POL } }),
            LiveImageSignaler = new LiveImageSignaler(true, false),
            CameraManager = CameraManager,
            AcquisitionProcessManager = new AcquisitionProcessManager(zStack, new ManualMiaParameterController()),
            LightManager = new Host.LightManager(new LightManagerState { CanEnableDia = true, CanEnableEpi = true, DiaEnabled = true, Tables = new LightManagerTableItem[0] }),
            ObservationMethodManager = new ObservationMethodManager(new ObservationMethod { Id = 1, CanSelect = true }, new ObservationMethod { Id = 2, CanSelect = true }, new ObservationMethod { Id = 3 }),
            LoggingSystem = new LoggingSystem(log),
            Help = new Host.Help(Help),
            CropController = new CropController(new CropData { SizeX = 2048, SizeY = 1536 }, true, "µm"),
            MeasurementController = new MeasurementController(),
        };
        // The status storage reads and writes status.xml inside statusFolder; Components is
        // assigned last because it refers to Late.
        Components = new NativeComponents { Early = new EarlyComponents { StatusStorage = new SimpleXmlStatusStorage(statusFolder, "status.xml") }, Late = Late };
    }

    public NativeComponents Components { get; }
    public LateComponents Late { get; }
    public DeviceConfiguration Upright { get; }
    public XYStage XYStage { get; }
    public ZStage ZStage { get; }
    public Camera Camera { get; }
    public CameraManager CameraManager { get; }
    public StringWriter Help { get; }
    /// <summary>
    /// These raw pointers let callers outside this class drive the native objects directly, as
    /// Select does with Document.
    /// </summary>
    public IntPtr Router { get; }
    public IntPtr Monitor { get; }
    public IntPtr Results { get; }
    public IntPtr Document { get; }
    public int Line { get; }

    /// <summary>
    /// The array length is passed explicitly because the native side receives only a pointer to the
    /// ids; for example, Select(Line) passes one id and a count of 1.
    /// </summary>
    public void Select(params int[] ids) => drw_document_select(Document, ids, ids.Length);

    /// <summary>A zeroed shared_ptr block that the native stand-in fills.</summary>
    public static IntPtr Native(Action<IntPtr> create)
    {
        // AllocHGlobal does not clear memory, so the two 8-byte words at offsets 0 and 8 are
        // zeroed before create runs; if create throws, the exception propagates and no block is
        // returned.
        IntPtr block = Marshal.AllocHGlobal(16);
        Marshal.WriteInt64(block, 0);
        Marshal.WriteInt64(block, 8, 0);
        create(block);
        return block;
    }

    /// <summary>
    /// Shared defaults for stepping, recommended step size and layers are set first, and mode runs
    /// afterwards, so a mode callback may overwrite any of them as well as fill its own fields.
    /// </summary>
    private static ZStackDefinitions ZStackDefinitions(Action<ZStackDefinitions> mode)
    {
        var definitions = new ZStackDefinitions
        {
            Stepping = new DoubleRange(1, 0.1, 100),
            RecommendedStepSize = new DoubleRange(0.5, 0.1, 100),
            Layers = new Layers(21, 1, 1000),
        };
        mode(definitions);
        return definitions;
    }

    /// <summary>
    /// The auto white balance switch always comes first; the rest follow in whatever order GetTypes
    /// returns them.
    /// </summary>
    private static IReadOnlyList<IXvSwitch> MeasureSwitches()
    {
        var switches = new List<IXvSwitch> { new XvSwitch<IWhiteBalanceAutoSwitch>("Auto white balance") };
        foreach (var type in typeof(IXvSwitch).Assembly.GetTypes())
        {
            // A type is kept only if it is an interface, its name starts with IMeasure, and it
            // extends IXvSwitch; for an interface IMeasureX the label becomes MeasureX. Activator
            // needs an XvSwitch<T> constructor taking a string and a bool.
            if (type.IsInterface && type.Name.StartsWith("IMeasure") && typeof(IXvSwitch).IsAssignableFrom(type))
                switches.Add((IXvSwitch)Activator.CreateInstance(typeof(XvSwitch<>).MakeGenericType(type), type.Name.Substring(1), true));
        }
        return switches;
    }
}
