// Stand-in for the host application that loads 001 (AppComponents): contracts it hands in; the plain implementations stand in src/Impl.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using Galsafen.Acquisition;
using Galsafen.General;
using Galsafen.General.Session;
using Xv.BestImage;
using Xv.Commands;
using Xv.Device;

namespace Xv
{
	public interface INativeComponents
	{
		object Early { get; }
		ILateComponents Late { get; }
	}

	public interface ILateComponents
	{
		IPackageDefinition PackageDefinition { get; }
		IEnumerable<IMatrixSet> MatrixSets { get; }
		IStgNavigator StgNavigator { get; }
		IStageHelper StageHelper { get; }
		ICommandManager CommandManager { get; }
		IDeviceConfigurationManager DeviceConfigurationManager { get; }
		IModalContextManager ModalContextManager { get; }
		ILiveImageSignaler LiveImageSignaler { get; }
	}

	public interface ICommandManager
	{
		IReadOnlyList<IXvCommandHandler> XvCommandHandlers { get; }
		IReadOnlyList<IXvSwitch> XvSwitches { get; }
		IReadOnlyList<IXvFlipFlop> XvFlipFlops { get; }
	}

	public interface ILongAperiodicRange
	{
		long Minimum { get; }
		long Maximum { get; }
		long GetNearest(long value);
		long? GetNext(long? value);
		long? GetPrevious(long? value);
	}

	public enum Realm
	{
	}

	public interface IValue<TValue>
	{
		TValue Value { get; }
	}

	public interface IParameter<TValue, TDefinition>
	{
		TValue Value { get; }
		TDefinition Definition { get; }
	}

	public interface IRangeDefinition<T>
	{
		T Minimum { get; }
		T Maximum { get; }
	}
}

namespace Xv.BestImage
{
	public interface IMatrixSet
	{
		string Name { get; }
		IObservable<IMatrixSetState> MatrixSetStates { get; }
		int AddMatrix(string name, string description);
		Task<IMatrix> BuildMatrix(string path);
		Task<IMatrix> BuildMatrixOn(int matrix, IParameterSet parameterSet);
		Task<IMatrix> BuildMatrixOn(int matrix, IPreviewInfo previewInfo);
		Task<IMatrix> BuildMatrixOnCurrentState(int matrix);
		bool CanBuildMatrixOn(int matrix, IParameterSet parameterSet);
		bool CanBuildMatrixOn(int matrix, IPreviewInfo previewInfo);
		bool CanDeleteMatrix(int matrix);
		bool CanEditMatrix(int matrix);
		bool CanSetRealm(Realm realm);
		Task<int> CloneMatrix(int matrix);
		Task DeleteMatrix(int matrix);
		Task<IMatrixEditor> EditMatrix(int matrix);
		string MatrixFileExtension { get; }
		string ParameterFileExtension { get; }
		IReadOnlyList<ITagDefinition> CompatiblilityTagDefinitions { get; }
		Task ExportMatrix(int matrix, string path);
		Task ImportMatrix(string path);
		Task SetMatrixInfo(int matrix, MatrixInfo matrixInfo);
		bool IsMatrixCompatible(int matrix);
		bool IsMatrixCompatibleWithParamterSet(int matrix, IParameterSet parameterSet);
	}

	public interface IMatrix : IDisposable
	{
		IObservable<IMatrixState> MatrixStates { get; }
		string Name { get; }
		string Description { get; }
		IReadOnlyDictionary<IPosition, IParameterSet> ParameterSets { get; }
		IReadOnlyDictionary<string, ITag> CompatibilityTags { get; }
		Task ApplyAsync(IPosition position);
		Task ResetAsync();
		Task SavePositionPreviews(IReadOnlyList<IPosition> positions);
		Task TryAsync();
	}

	public interface IMatrixEditor
	{
		IObservable<IMatrixEditorState> MatrixEditorStates { get; }
		IReadOnlyDictionary<string, ITag> CompatibilityTags { get; }
		Task DefinePosition(IPosition position, string name, string path);
		void DeletePosition(IPosition position);
		Task Save();
		void SetCompatibilityTag(ITagDefinition tagDefinition, IReadOnlyList<string> values);
		void SetDescription(string description);
		void SetName(string name);
		Task SetPositionName(IPosition position, string name);
	}
	public interface IMatrixSetState
	{
	}

	public interface IMatrixState
	{
	}

	public interface IMatrixEditorState
	{
	}

	public interface IPosition
	{
	}

	public interface IParameterSet
	{
	}

	public interface ITag
	{
	}

	public interface ITagDefinition
	{
	}

	public interface IPreviewInfo
	{
	}

	public class MatrixInfo
	{
	}
}

namespace Xv.Session
{
	public interface IUserRightsManagement : INotifyPropertyChanged
	{
		IReadOnlyList<IRole> Roles { get; }
		IReadOnlyList<IUser> Users { get; set; }
		IUser ActiveUser { get; }
		IRole ActiveRole { get; set; }
		IReadOnlyList<IRole> ActiveUserRoles { get; }
		IUser CreateDefaultUser();
		Task<IUser> CreateUser(string path);
		bool IsActiveUserInGroup(IUser group);
		bool IsCapabilityActive(string capability);
		void UpdateRoles();
	}
	public interface IUser
	{
	}

	public interface IRole
	{
	}
}

namespace Xv.Solutions
{
	public interface ISolutionsRegistry
	{
		IReadOnlyList<Solution> Solutions { get; }
		IObservable<string> ActivatedSolutions { get; }
		Task ActivateSolutionAsync(string solutionId);
	}
	public class Solution
	{
	}
}

namespace Xv.Meas
{
	public interface IMeasurementController
	{
		IObservable<IMacroMeasureInfo> MacroMeasureInfos { get; }
	}

	public interface IMacroMeasureInfo
	{
	}
}
