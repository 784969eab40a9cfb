// Plays the host application that loads AppComponents (001): hands its components to
// ModelRegistrator.Register, resolves what Register registered and prints it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using AppComponents.Commands;
using AppComponents.Configuration;
using AppComponents.Models.Annotation;
using AppComponents.Models.Imaging;
using AppComponents.Models.Measurement;
using AppComponents.Util;
using SimpleInjector;
using Xv.Commands;

internal static class Program
{
    private static void Main()
    {
        // CreateDirectory does nothing if the folder already exists, so reruns reuse the same
        // status.xml.
        var folder = Path.Combine(Path.GetTempPath(), "AppHost");
        Directory.CreateDirectory(folder);
        var host = new AppHostComponents(folder, Console.Out);
        var container = new Container();
        // Register must run before any GetInstance call, because Simple Injector locks the
        // container on its first resolve and rejects later registrations.
        ModelRegistrator.Register(container, host.Components);

        Console.WriteLine("acquisition processes: [{0}]", string.Join(", ", container.GetInstance<ISet<AcquisitionProcesses>>()));
        Console.WriteLine("components: [{0}]", string.Join(", ", container.GetInstance<ISet<Components>>()));
        // ToList waits for the observable to complete, so Wait blocks until the sequence ends and
        // then counts every nosepiece it produced.
        Console.WriteLine("nosepieces (TL only, the licence refuses acquisition): {0}", container.GetInstance<IObservable<Xv.Device.INosepiece>>().ToList().Wait().Count);

        var commands = container.GetInstance<ICommandSupplier>();
        var help = commands.GetCommandInfo<IShowHelp>();
        var whiteBalance = commands.GetCommandInfo<IWhiteBalanceOneTouch>();
        Console.WriteLine("command {0}: '{1}' icon {2}", whiteBalance.CommandType.Name, whiteBalance.Description, whiteBalance.IconName);
        // Wait is needed because the handler writes to host.Help on a pool thread; without it the
        // next line could print before the text is written.
        help.HandleAsync(help.CreateCommand()).Wait();
        Console.Write("help command: " + host.Help);
        var live = commands.GetFlipFlop<ILiveFlipFlop>();
        Console.WriteLine("flip-flop live: on '{0}' ({1}), off '{2}' ({3})", live.OnDescription, live.OnIconName, live.OffDescription, live.OffIconName);

        var measurements = container.GetInstance<Available2dMeasurements>();
        Console.WriteLine("2D measurements available: {0}", measurements.AvailableFavoritesSwitches.Count());
        var favourites = container.GetInstance<GeoMeasurementFavoriteTools>();
        // The first two default favourites are written as the current ones and then read back, so
        // the printed labels show what the setter stored.
        favourites.SetCurrentFavoritesAsSwitches(favourites.DefaultFavoritesAsSwitches.Take(2));
        Console.WriteLine("favourite tools: {0}", string.Join(", ", favourites.ReadCurrentFavoritesAsSwitches().Select(s => s.Label)));

        var crop = container.GetInstance<Crop>();
        // The subscription is disposed right after the assignment, so only changes raised during
        // the SizeX set are printed.
        using (crop.Changes.Subscribe(c => Console.WriteLine("crop: {0}", c)))
            crop.SizeX = 1024;

        // As with crop, only line settings pushed while Select runs are printed before the
        // subscription ends.
        using (container.GetInstance<Line>().LineSettings.Subscribe(l => Console.WriteLine("line width: {0} twips", l.Width?.Twips)))
            host.Select(host.Line);
        Console.WriteLine("fonts installed: {0}", container.GetInstance<Font>().Families.Count);
        Console.WriteLine("count and measure: wizard {0}", container.GetInstance<CountAndMeasure>().ParticleWizard.GetType().Name);
    }
}
