/*
 * Turns each camera parameter id into an observable view over a shared stream of parameter sets,
 * plus a setter that calls into the active camera. Create looks up the ICameraParameterSet
 * property named after the id and derives a CameraParameterInfo describing its value and
 * definition, caching it per property type. It then builds either CameraParameter<TValue> or
 * CameraParameter<TValue, TDefinition> by reflection. Reads go through Selector, which pulls the
 * raw property object from each set, where null means the set has nothing for this parameter.
 * Writes fetch the camera through the supplied delegate and call its Set{id} method by name.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Reflection;
using System.Threading.Tasks;
using AppComponents.Error;
using Galsafen.Acquisition;

namespace AppComponents.CameraParameters
{
	abstract class CameraParameter : ICameraParameter
	{
		/// <summary>
		/// Shared by every parameter created in the process and keyed by the property type on
		/// ICameraParameterSet, so ids with the same property type reuse one reflection result.
		/// </summary>
		private static readonly Dictionary<Type, CameraParameterInfo> s_parameterInfos = new Dictionary<Type, CameraParameterInfo>();

		public CameraParameter(CameraParameterId id, IObservable<ICameraParameterSet> parameterSets)
		{
			Id = id;
			ParameterSets = parameterSets;
		}

		public CameraParameterId Id { get; }

		/// <summary>
		/// Emits whether the latest set has a non-null raw object for this parameter;
		/// DistinctUntilChanged drops repeats, so sets yielding non-null, non-null, null produce
		/// true, false.
		/// </summary>
		public IObservable<bool> IsExistings => ParameterSets
			.Select(s => Selector(s) != null)
			.DistinctUntilChanged();

		protected IObservable<ICameraParameterSet> ParameterSets { get; }

		/// <summary>
		/// Returns this parameter's raw property object from a set, or null when the set carries
		/// none.
		/// </summary>
		protected abstract Func<ICameraParameterSet, object> Selector { get; }

		public static CameraParameter Create(CameraParameterId parameterId, Func<ICamera> getCamera, IObservable<ICameraParameterSet> sets, ErrorRouter errorRouter)
		{
			var parameterSetType = typeof(ICameraParameterSet);
			// Precondition: each id's ToString must equal a property name on ICameraParameterSet;
			// otherwise GetProperty returns null and the next line throws.
			var propertyInfo = parameterSetType.GetProperty(parameterId.ToString());
			var propertyType = propertyInfo.PropertyType;
			CameraParameterInfo parameterInfo;
			// The lock keeps check-then-add atomic when several collections call Create at once;
			// the info is only read afterwards, so it is used outside the lock.
			lock (s_parameterInfos)
			{
				if (!s_parameterInfos.TryGetValue(propertyType, out parameterInfo))
				{
					parameterInfo = new CameraParameterInfo(propertyType);
					s_parameterInfos.Add(propertyType, parameterInfo);
				}
			}
			// No Definition member means a plain value such as bool; the arguments passed to
			// Activator must match the six-parameter constructors below.
			if (parameterInfo.DefinitionPropertyType == null)
			{
				return (CameraParameter)Activator.CreateInstance(typeof(CameraParameter<>).MakeGenericType(parameterInfo.ValueType), parameterId, getCamera, sets, propertyInfo, parameterInfo, errorRouter);
			}
			return (CameraParameter)Activator.CreateInstance(typeof(CameraParameter<,>).MakeGenericType(parameterInfo.ValueType, parameterInfo.DefinitionType), parameterId, getCamera, sets, propertyInfo, parameterInfo, errorRouter);
		}
	}

	class CameraParameter<TValue> : CameraParameter, ICameraParameter<TValue>, ICameraParameter
	{
		private readonly Func<ICamera> _getCamera;
		private readonly ErrorRouter _errorRouter;
		private readonly Func<ICameraParameterSet, object> _selector;
		private readonly Action<ICamera, TValue> _set;

		public CameraParameter(CameraParameterId id, Func<ICamera> getCamera, IObservable<ICameraParameterSet> sets, PropertyInfo parameterPropertyInfo, CameraParameterInfo parameterInfo, ErrorRouter errorRouter) : base(id, sets)
		{
			_getCamera = getCamera ?? throw new ArgumentNullException(nameof(getCamera));
			_errorRouter = errorRouter ?? throw new ArgumentNullException(nameof(errorRouter));
			if (parameterPropertyInfo == null)
			{
				throw new ArgumentNullException(nameof(parameterPropertyInfo));
			}
			if (parameterInfo == null)
			{
				throw new ArgumentNullException(nameof(parameterInfo));
			}
			ValuePropertyInfo = parameterInfo.ValuePropertyInfo;
			_selector = parameterSet => parameterPropertyInfo.GetValue(parameterSet);
			// The method is looked up by name on every call, so ICamera needs a Set method named
			// after the id that takes one TValue argument; exceptions it throws arrive wrapped in
			// TargetInvocationException.
			_set = (camera, value) => typeof(ICamera).GetMethod($"Set{id}").Invoke(camera, new object[] { value });
		}

		protected override Func<ICameraParameterSet, object> Selector => s => _selector(s);

		public PropertyInfo ValuePropertyInfo { get; }

		public IObservable<TValue> Values => ParameterSets
			.Select(Selector)
			.Where(p => p != null)
			.Select(p => ValuePropertyInfo == null ? (TValue)p : (TValue)ValuePropertyInfo.GetValue(p));

		/// <summary>
		/// With no active camera, returns a faulted task that also goes through the error router;
		/// otherwise the setter runs synchronously and a completed task is returned.
		/// </summary>
		public Task SetAsync(TValue value)
		{
			var camera = _getCamera();
			if (camera == null)
			{
				return _errorRouter.PushTask(Task.FromException(new Exception($"No camera available to set the value for '{Id}'.")));
			}
			_set(camera, value);
			return Task.FromResult(true);
		}
	}

	class CameraParameter<TValue, TDefinition> : CameraParameter<TValue>, ICameraParameter<TValue, TDefinition>, ICameraParameter<TValue>, ICameraParameter where TDefinition : IDefinition
	{
		private readonly PropertyInfo _definitionPropertyInfo;
		private readonly PropertyInfo _parameterDefinitionKeysPropertyInfo;

		public CameraParameter(CameraParameterId cameraParameterId, Func<ICamera> getCamera, IObservable<ICameraParameterSet> sets, PropertyInfo parameterPropertyInfo, CameraParameterInfo parameterInfo, ErrorRouter errorRouter) : base(cameraParameterId, getCamera, sets, parameterPropertyInfo, parameterInfo, errorRouter)
		{
			// Values and Changes read through this and ValuePropertyInfo, both taken from the same
			// cached CameraParameterInfo.
			_definitionPropertyInfo = parameterInfo.DefinitionPropertyInfo;
			_parameterDefinitionKeysPropertyInfo = parameterInfo.DefinitionPropertyType.GetProperty("Keys");
		}

		public IObservable<TDefinition> Definitions => ParameterSets
			.Select(Selector)
			.Where(p => p != null)
			.Select(p => Definition.Create<TDefinition, TValue>(_definitionPropertyInfo.GetValue(p)));

		/// <summary>
		/// Value and definition come from the same raw object, so each tuple matches a single
		/// parameter set.
		/// </summary>
		public IObservable<(TValue Value, TDefinition Definition)> Changes => ParameterSets
			.Select(Selector)
			.Where(p => p != null)
			.Select(p => (
				(TValue)ValuePropertyInfo.GetValue(p),
				Definition.Create<TDefinition, TValue>(_definitionPropertyInfo.GetValue(p))));
	}
}
