using System;
using System.Collections.Generic;
using System.Reactive.Subjects;

namespace AppComponents.Models.Device
{
    public sealed class StageMovementType : IStageMovementType
    {
        readonly BehaviorSubject<StageMovement> _subject = new BehaviorSubject<StageMovement>(StageMovement.Arbitrary);

        /// <summary>
        /// observable returning the active stage movement type
        /// </summary>
        public IObservable<StageMovement> ActiveMovementTypes => _subject;

        /// <summary>
        /// available stage movement types
        /// </summary>
        public IReadOnlyList<StageMovement> MovementTypes => new List<StageMovement> { StageMovement.Arbitrary, StageMovement.FieldOfView, StageMovement.StepSize };

        /// <summary>
        /// Changes the stage movement type.
        /// </summary>
        /// <param name="type">new stage movement type</param>
        public void SetMovementType(StageMovement type)
        {
            _subject.OnNext(type);
        }
    }
}
