/*
 * Defines the set of UI request identifiers and the contract for routing them: each message pairs
 * a MessageId with an IMessageData payload, and an IMessageRouter exposes those messages as an
 * observable stream.
 */
using System;

namespace Galsafen.General.Message
{
    /// <summary>
    /// No member has an explicit value, so each takes its declaration position starting at zero;
    /// inserting or reordering members renumbers every later one.
    /// </summary>
    public enum MessageId
    {
        requestAdjustDisplay,
        requestDimensionSelection,
        requestDocumentProperties,
        requestIntensityProfile,
        requestLineProfile,
        requestMacroManager,
        requestPositionNavigator,
        requestParticleResult,
        requestSliceView,
        requestSmoothieShowWellNavigator,

        /// <summary>
        /// Besides start and close, the Show and Hide entries cover the same ten panels in the same
        /// order, one Show and one Hide per panel.
        /// </summary>
        requestMaterialSolutionStart,
        requestMaterialSolutionClose,
        requestMaterialSolutionShowGallery,
        requestMaterialSolutionShowAdjustDisplay,
        requestMaterialSolutionShowDocumentProperties,
        requestMaterialSolutionShowImageNavigator,
        requestMaterialSolutionShowStageNavigator,
        requestMaterialSolutionShowMicroscope,
        requestMaterialSolutionShowAcquisition,
        requestMaterialSolutionShowProcessing,
        requestMaterialSolutionShowCamera,
        requestMaterialSolutionShowDevice,
        requestMaterialSolutionHideGallery,
        requestMaterialSolutionHideAdjustDisplay,
        requestMaterialSolutionHideDocumentProperties,
        requestMaterialSolutionHideImageNavigator,
        requestMaterialSolutionHideStageNavigator,
        requestMaterialSolutionHideMicroscope,
        requestMaterialSolutionHideAcquisition,
        requestMaterialSolutionHideProcessing,
        requestMaterialSolutionHideCamera,
        requestMaterialSolutionHideDevice,

        requestShowDigitalReticleToolwindow,
        requestHideDigitalReticleToolwindow,

        requestShowSurfaceViewToolwindow,
        requestHideSurfaceViewToolwindow,

        requestShowHelp,

        requestEnableModal,
        requestDisableModal
    }

    public interface IMessage
    {
        MessageId MessageId { get; }
        IMessageData MessageData { get; }
    }


    public interface IMessageRouter
    {
        IObservable<IMessage> Messages { get; }
    }
}
