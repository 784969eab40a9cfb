/*
 * Camera note text: an availability stream, a stream of current texts, and an awaitable setter for
 * a new text.
 */
using System;
using System.Threading.Tasks;
using AppComponents.CameraParameters;
using AppComponents.Models.Common;
using Galsafen.Acquisition;

namespace AppComponents.Models.Camera
{
    public interface INotes
    {
        IObservable<bool> IsAvailable { get; }
        IObservable<string> Texts { get; }
        Task SetText(string text);
    }
}
