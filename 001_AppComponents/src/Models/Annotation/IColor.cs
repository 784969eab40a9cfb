/*
 * Disposable source of colour info updates.
 */
using System;

namespace AppComponents.Models.Annotation
{
    public interface IColor : IDisposable
    {
        IObservable<ColorInfo> ColorInfos { get; }
    }
}
