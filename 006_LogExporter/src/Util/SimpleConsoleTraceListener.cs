/*
 * Trace listener that writes to the console and counts events by TraceEventType, prefixing each
 * event with the seconds elapsed since the listener was created.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace LogExporter.Util
{
    internal class SimpleConsoleTraceListener : TraceListener
    {
        private readonly DateTime _startTime;

        private readonly Dictionary<TraceEventType, int> _statistics = 
            new Dictionary<TraceEventType, int>();

        public SimpleConsoleTraceListener()
        {
            _startTime = DateTime.Now;
            // Every enum value starts at zero so the increment in TraceEvent never hits a missing
            // key.
            foreach (var eventType in Enum.GetValues(typeof(TraceEventType)).Cast<TraceEventType>())
            {
                _statistics.Add(eventType, 0);
            }
            // Turned off so TraceEvent's indent is exactly IndentSize times IndentLevel, with no
            // extra space.
            NeedIndent = false;
            WriteLine("Trace start time: " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"));
        }

        public IReadOnlyDictionary<TraceEventType, int> Statistics => _statistics;

        public override void Write(string message)
        {
            Console.Write(message);
        }

        public override void WriteLine(string message)
        {
            Console.WriteLine(message);
        }

        public override void TraceEvent(TraceEventCache eventCache, string source, TraceEventType eventType, int id,
            string message)
        {
            _statistics[eventType]++;
            var indent = new string(' ', IndentSize * IndentLevel + (NeedIndent ? 1 : 0));
            // Example: an Error event 1.5 seconds in prints " 1.500", then "s [Error] " widened to
            // 16 characters, then the indent and the message.
            WriteLine((DateTime.Now - _startTime).TotalSeconds.ToString("F3").PadLeft(6) +
                      ("s [" + eventType + "] ").PadRight(16) + indent + message);
        }
    }
}
