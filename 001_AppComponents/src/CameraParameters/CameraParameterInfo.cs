/*
 * Finds by reflection how a parameter's property type on the set is read: a Value member supplies
 * the value, otherwise the object itself is the value, so a plain bool stays bool. A Definition
 * member, when present, yields DefinitionType through Definition.GetType; without one,
 * DefinitionType stays null.
 */
using System;
using System.Reflection;

namespace AppComponents.CameraParameters
{
	class CameraParameterInfo
	{
		public CameraParameterInfo(Type parameterType)
		{
			DefinitionPropertyInfo = parameterType.GetProperty("Definition");
			DefinitionPropertyType = DefinitionPropertyInfo?.PropertyType;
			ValuePropertyInfo = parameterType.GetProperty("Value");
			ValueType = ValuePropertyInfo == null ? parameterType : ValuePropertyInfo.PropertyType;
			if (DefinitionPropertyType != null)
			{
				DefinitionType = CameraParameters.Definition.GetType(DefinitionPropertyType, ValueType);
			}
		}

		public PropertyInfo DefinitionPropertyInfo { get; }
		public Type DefinitionPropertyType { get; }
		public Type DefinitionType { get; }
		public PropertyInfo ValuePropertyInfo { get; }
		public Type ValueType { get; }
	}
}
