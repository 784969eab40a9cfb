/*
 * Publishes a camera name for every camera manager state: the name of the first camera info entry
 * whose camera ID equals the active camera's ID, or null when no entry matches.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using Galsafen.Acquisition;

namespace AppComponents.Models.Camera
{
    public sealed class CameraName : ICameraName
    {
        public CameraName(ICameraManager cameraManager)
        {
            if (cameraManager == null) throw new ArgumentNullException(nameof(cameraManager));

            CameraNames = cameraManager.States.Select(s => s.CameraInfos.FirstOrDefault(ci => ci?.CameraId == s.ActiveCamera?.CameraID)?.Name);
        }

        public IObservable<string> CameraNames { get; }
    }
}
