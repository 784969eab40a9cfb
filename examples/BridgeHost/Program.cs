// Plays the native host of the particle and general bridges: creates native objects in the engine
// stand-ins, hands them to managed code with typemap__Wrap, subscribes, changes them natively and
// prints what arrives.
using System;
using System.Runtime.InteropServices;
using Galsafen.Concurrency;
using Galsafen.General;
using Galsafen.Part;
using Galsafen.Progress;

internal static class Program
{
    /// <summary>
    /// These imports use the DllImport defaults, so the name strings in general_process_new and
    /// general_process_report are marshalled by the default string rules.
    /// </summary>
    [DllImport("xvpart")] private static extern void part_results_new(IntPtr sharedPtr);
    [DllImport("xvpart")] private static extern void part_results_set_count(IntPtr results, uint total);
    [DllImport("xvgeneral")] private static extern void general_modal_new(IntPtr sharedPtr);
    [DllImport("xvgeneral")] private static extern void general_monitor_new(IntPtr sharedPtr);
    [DllImport("xvgeneral")] private static extern void general_monitor_start(IntPtr monitor, IntPtr process);
    [DllImport("xvgeneral")] private static extern void general_process_new(IntPtr sharedPtr, string name, int canCancel, int canPause);
    [DllImport("xvgeneral")] private static extern void general_process_report(IntPtr process, int state, string activity, double elapsed, double value, double remaining);

    /// <summary>
    /// Each notification of a stream becomes one console line with the stream name in front; the
    /// text function is chosen per stream.
    /// </summary>
    private sealed class Printer<T> : IObserver<T>
    {
        private readonly string m_name;
        private readonly Func<T, string> m_text;

        public Printer(string name, Func<T, string> text)
        {
            m_name = name;
            m_text = text;
        }

        public void OnNext(T value) => Console.WriteLine($"{m_name}: {m_text(value)}");
        public void OnError(Exception error) => Console.WriteLine($"{m_name} failed: {error.Message}");
        public void OnCompleted() => Console.WriteLine($"{m_name} completed");
    }

    /// <summary>
    /// The block comes from AllocHGlobal and is not cleared here; each block is handed to its _new
    /// call before anything wraps or reads it.
    /// </summary>
    private static IntPtr SharedPtr() => Marshal.AllocHGlobal(16);

    private static void Main()
    {
        IntPtr results = SharedPtr(), modal = SharedPtr(), monitor = SharedPtr(), process = SharedPtr();
        part_results_new(results);
        general_modal_new(modal);
        general_monitor_new(monitor);
        // The process is created natively but never wrapped; it reaches managed code only through
        // the monitor's Processes stream once general_monitor_start runs.
        general_process_new(process, "Export", 1, 1);

        IResultManager resultManager = ResultManager.typemap__Wrap(results);
        IModalContextManager modalContexts = ModalContextManager.typemap__Wrap(modal);
        IProcessMonitor processMonitor = ProcessMonitor.typemap__Wrap(monitor);

        // The three subscriptions are disposed in reverse order at the end of the block, so the
        // count change to 131 is still printed.
        using (resultManager.ParticleCountInfo.Subscribe(new Printer<IParticleCountInfo>("particles", c => c.totalCount.ToString())))
        using (modalContexts.ModalContexts.Subscribe(new Printer<EModalContext>("modal context", c => c.ToString())))
        using (processMonitor.Processes.Subscribe(new Printer<IProgressSignaler>("process", p =>
        {
            // A progress subscription is made for each process that arrives and is never disposed,
            // so it keeps printing for the rest of the run.
            p.ProgressState.Subscribe(new Printer<ProgressState>("  progress", s => $"{s.Name} {s.State} {s.Activity} {s.Value}%"));
            return $"started, can cancel: {p.CanCancel}";
        })))
        {
            part_results_set_count(results, 128);
            // Entering the modal context around start and report lets the modal observer print the
            // context; disposing it leaves the context again.
            using (modalContexts.EnterModalContext(EModalContext.allowProgress))
            {
                general_monitor_start(monitor, process);
                // By parameter name, this reports state Running, activity writing, elapsed 2,
                // value 50 and remaining 2, which the progress printer shows as 50%.
                general_process_report(process, (int)EState.Running, "writing", 2, 50, 2);
            }
            part_results_set_count(results, 131);
        }
    }
}
