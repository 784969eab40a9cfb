/*
 * Holds the stage step size as a replayed state with fixed bounds of 10 and 10000, starting at 10.
 */
using System;
using System.Reactive.Subjects;

namespace AppComponents.Models.Device
{
    public sealed class StageStepSize : IStageStepSize
    {
        #region Datamembers

        const double Minimum = 10;
        const double Maximum = 10000;

        /// <summary>
        /// A replay size of one gives each new subscriber the latest step size.
        /// </summary>
        readonly ReplaySubject<StepSizeState> _subject = new ReplaySubject<StepSizeState>(1);

        #endregion Datamembers

        #region Constructors

        public StageStepSize()
        {
            _subject.OnNext(new StepSizeState(Minimum, Maximum, Minimum));
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// observable returning all available stage step sizes
        /// </summary>
        public IObservable<StepSizeState> StepSizeStates => _subject;

        #endregion Properties

        #region Methods

        /// <summary>
        /// Changes the stage's step size.
        /// </summary>
        /// <param name="value">new size</param>
        public void SetStepSize(double value)
        {
            // The value is passed through unchanged; the bounds travel with it in the state but
            // are not applied here.
            _subject.OnNext(new StepSizeState(Minimum, Maximum, value));
        }

        #endregion //Methods
    }
}
