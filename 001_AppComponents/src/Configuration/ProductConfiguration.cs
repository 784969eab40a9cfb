/*
 * Answers which product capabilities are available by asking the package definition whether single
 * features are enabled. Each set property builds a fresh SortedSet on every read, adding one enum
 * value per enabled feature, so the result reflects the package state at that moment. Boolean
 * properties combine one or more feature checks, and a few also consult other objects of the late
 * components. All feature checks go through IsFeatureEnabled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xv;
using Galsafen.General.Session;

namespace AppComponents.Configuration
{
    public class ProductConfiguration
    {
        private readonly ILateComponents _lateComponents;
        private readonly IPackageDefinition _packageDefinition;

        /// <summary>
        /// The package definition is read once here and kept, so replacing it on lateComponents
        /// later is not seen, while MatrixSets, StgNavigator and StageHelper are read from
        /// lateComponents on every access.
        /// </summary>
        public ProductConfiguration(ILateComponents lateComponents)
        {
            _lateComponents = lateComponents ?? throw new ArgumentNullException(nameof(lateComponents), $@"{nameof(lateComponents)} is null.");
            _packageDefinition = lateComponents.PackageDefinition ?? throw new ArgumentNullException(nameof(lateComponents.PackageDefinition), $@"{nameof(lateComponents.PackageDefinition)} is null.");
        }

        /// <summary>
        /// Each enabled feature adds its own process independently; for example, with only
        /// CM_Efi_SC and CM_Zs enabled the set holds InstantEfi and ZStack, and with no feature
        /// enabled it is empty.
        /// </summary>
        public ISet<AcquisitionProcesses> AcquisitionProcesses
        {
            get
            {
                var processes = new SortedSet<AcquisitionProcesses>();
                if (IsFeatureEnabled(Feature.CM_AntiHalationSnapshot)) processes.Add(Configuration.AcquisitionProcesses.AntiHalationSnapshot);
                if (IsFeatureEnabled(Feature.CM_EfiAdHeightMap)) processes.Add(Configuration.AcquisitionProcesses.EfiHeightMap);
                if (IsFeatureEnabled(Feature.CM_Efi_SC)) processes.Add(Configuration.AcquisitionProcesses.InstantEfi);
                if (IsFeatureEnabled(Feature.CM_Efi3d_SC)) processes.Add(Configuration.AcquisitionProcesses.InstantEfiHeightMap);
                if (IsFeatureEnabled(Feature.CM_Mia_SC)) processes.Add(Configuration.AcquisitionProcesses.InstantMia);
                if (IsFeatureEnabled(Feature.CM_Mia_EFI_SC)) processes.Add(Configuration.AcquisitionProcesses.InstantMiaWithInstantEfi);
                if (IsFeatureEnabled(Feature.CM_Mia)) processes.Add(Configuration.AcquisitionProcesses.ManualMia);
                if (IsFeatureEnabled(Feature.CM_Ti)) processes.Add(Configuration.AcquisitionProcesses.TimeLapse);
                if (IsFeatureEnabled(Feature.CM_Zs)) processes.Add(Configuration.AcquisitionProcesses.ZStack);
                return processes;
            }
        }

        /// <summary>
        /// AdvancedMeasurement is added only when all three overlay features are enabled; any one
        /// missing leaves the set empty.
        /// </summary>
        public ISet<Components> Components
        {
            get
            {
                var components = new SortedSet<Components>();
                if (IsFeatureEnabled(Feature.CM_OverlayLib_TracketForm) && IsFeatureEnabled(Feature.CM_OverlayLib_TracketCircle) && IsFeatureEnabled(Feature.CM_OverlayLib_TracketAngle))
                    components.Add(Configuration.Components.AdvancedMeasurement);
                return components;
            }
        }

        public ISet<DeepLearningFlags> DeepLearningFlags
        {
            get
            {
                var flags = new SortedSet<DeepLearningFlags>();
                if (IsFeatureEnabled(Feature.CM_DL_All_Hand_Labeling)) flags.Add(Configuration.DeepLearningFlags.HandLabeling);
                if (IsFeatureEnabled(Feature.CM_DL_All_Learning)) flags.Add(Configuration.DeepLearningFlags.Learning);
                if (IsFeatureEnabled(Feature.CM_DL_All_ApplyNetwork)) flags.Add(Configuration.DeepLearningFlags.ApplyNetwork);
                if (IsFeatureEnabled(Feature.CM_DL_Interactive_Training)) flags.Add(Configuration.DeepLearningFlags.InteractiveTraining);
                return flags;
            }
        }

        /// <summary>
        /// Support3D needs either CM_Efi3d_SC or CM_EfiAdHeightMap, and the set adds it once even
        /// when both are on; CM_Efi_SC alone yields just Support2D.
        /// </summary>
        public ISet<EfiFlags> EfiFlags
        {
            get
            {
                var flags = new SortedSet<EfiFlags>();
                if (IsFeatureEnabled(Feature.CM_Efi_SC)) flags.Add(Configuration.EfiFlags.Support2D);
                if (IsFeatureEnabled(Feature.CM_Efi3d_SC) || IsFeatureEnabled(Feature.CM_EfiAdHeightMap)) flags.Add(Configuration.EfiFlags.Support3D);
                if (IsFeatureEnabled(Feature.CM_Efi_OneTouch)) flags.Add(Configuration.EfiFlags.SupportOneTouchEfi);
                return flags;
            }
        }

        public bool Has3dMeasurement => IsFeatureEnabled(Feature.CM_OverlayLib_3DMeasurement);

        public bool HasAcquisition => IsFeatureEnabled(Feature.CM_Acquisition);

        /// <summary>
        /// True if any EFI, panorama, T-stack, Z-stack, movie or anti-halation check passes; the
        /// Z-stack part carries the CM_StepStage requirement of HasZStackAcquisitionProcess.
        /// </summary>
        public bool HasAnyAcquisitionProcess =>
            HasAnyEfiAcquisitionProcess || HasAnyPanoramaAcquisitionProcess || HasTStackAcquisitionProcess ||
            HasZStackAcquisitionProcess || HasMovieProcess || IsFeatureEnabled(Feature.CM_AntiHalationSnapshot);

        public bool HasMovieProcess => IsFeatureEnabled(Feature.CM_Movie);

        public bool HasAnyEfiAcquisitionProcess => IsFeatureEnabled(Feature.CM_Efi_SC) || IsFeatureEnabled(Feature.CM_Efi3d_SC) || IsFeatureEnabled(Feature.CM_EfiAdHeightMap);

        public bool HasAnyPanoramaAcquisitionProcess => IsFeatureEnabled(Feature.CM_Mia) || IsFeatureEnabled(Feature.CM_Mia_SC);

        /// <summary>
        /// Needs all three conditions: CM_Mia_EFI_SC with CM_Mia and CM_Efi_SC gives true, but
        /// CM_Mia_EFI_SC without any EFI feature gives false.
        /// </summary>
        public bool HasAnyPanoramaEfiAcquisitionProcess => HasAnyEfiAcquisitionProcess && HasAnyPanoramaAcquisitionProcess && IsFeatureEnabled(Feature.CM_Mia_EFI_SC);

        /// <summary>
        /// Count() walks the whole MatrixSets sequence on each read; the result is true when it
        /// holds at least one set.
        /// </summary>
        public bool HasBestImage => _lateComponents.MatrixSets.Count() > 0;

        public bool HasCustomizedSolutions => IsFeatureEnabled(Feature.CM_HostServices_CustomizedSolutions);

        /// <summary>
        /// Only the three All features count; CM_DL_Interactive_Training alone leaves this false,
        /// although it still adds a flag to DeepLearningFlags.
        /// </summary>
        public bool HasDeepLearning => IsFeatureEnabled(Feature.CM_DL_All_Hand_Labeling) || IsFeatureEnabled(Feature.CM_DL_All_Learning) || IsFeatureEnabled(Feature.CM_DL_All_ApplyNetwork);

        public bool HasLineProfile => IsFeatureEnabled(Feature.CM_OverlayLib_ImagingRuler);

        public bool HasProfile3dMeasurement => IsFeatureEnabled(Feature.CM_OverlayLib_3DRuler);

        public bool HasLiveAi => IsFeatureEnabled(Feature.CM_NativeAIInterface);

        public bool HasMaterialSolutions => IsFeatureEnabled(Feature.CM_NativeParticleDetectionInterface);

        public bool HasParticleDetection => IsFeatureEnabled(Feature.CM_NativeSwalrusInterface);

        public bool HasTStackAcquisitionProcess => IsFeatureEnabled(Feature.CM_Ti);

        /// <summary>
        /// Requires the acquisition feature plus both the navigator and the stage helper being
        /// present on the late components.
        /// </summary>
        public bool HasStageNavigator => HasAcquisition && _lateComponents.StgNavigator != null && _lateComponents.StageHelper != null;

        /// <summary>
        /// A Z-stack process counts only when step-stage support is enabled too.
        /// </summary>
        public bool HasZStackAcquisitionProcess => IsFeatureEnabled(Feature.CM_Zs) && IsFeatureEnabled(Feature.CM_StepStage);

        public bool HasMultiplePositionsAcquisitionProcess => IsFeatureEnabled(Feature.CM_MultiplePositionImaging);

        public bool HasAdvanced3dMeasurement => IsFeatureEnabled(Feature.CM_TrackingInspection);

        public bool HasComplexAcquisitionProcess => IsFeatureEnabled(Feature.CM_StepStage);

        /// <summary>
        /// Maps the enum to its string through XvFeatureLookup, then asks the package definition
        /// cached in the constructor.
        /// </summary>
        private bool IsFeatureEnabled(Feature feature) => _packageDefinition.IsFeatureEnabled(XvFeatureLookup.GetString(feature));
    }
}
