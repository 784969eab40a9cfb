/*
 * Declares a list of stage objects that streams its contents, the selected IDs and an
 * edit-disabled flag. Callers can convert one object to another StageObjectType or set the
 * must-acquire flag on several objects.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Galsafen.Acquisition;

namespace Acq
{
    public interface IPositionList
    {
        IObservable<IReadOnlyList<IStageObject>> StageObjects { get; }
        IObservable<IReadOnlyList<int>> Selection { get; }
        IObservable<bool> EditionDisabled { get; }
        Task ConvertObjectTo(int id, StageObjectType type);
        void SetMustAcquire(IReadOnlyList<int> ids, bool mustAcquire);
    }
}
