/*
 * Disposable stream of a selection's item count, alongside the cap styles that lines can use.
 */
using System;

namespace AppComponents.Models.Annotation
{
    public interface ISelection : IDisposable
    {
        IObservable<ulong> Count { get; }
    }

    // ReSharper disable InconsistentNaming
    public enum LineCapStyle
    {
        Flat,
        FilledArrow,
        OpenArrow,
        StealthArrow,
        Line,
        Circle,
        Diamond,
    }
}
