/*
 * Remembers object properties of type bool, double, int or string, each with a section name and
 * the value it had when registered, and copies them to or from a status storage. Properties are
 * registered through expressions such as () => obj.Prop, or an owner plus o => o.Prop; the owner
 * and the PropertyInfo found by name are kept, so later calls read and write the live object.
 * StorePropertiesTo writes current values, RestorePropertiesFrom reads back whatever the storage
 * holds, and ResetProperties puts back the registration-time values.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;

namespace AppComponents.StatusStorage
{
    public class PropertyPersistor
    {
        /// <summary>
        /// Each entry: owning object, property found by name on its runtime type, value at
        /// registration, and storage section; the property name serves as key within the section.
        /// </summary>
        private readonly List<(object Parent, PropertyInfo Info, object DefaultValue, string SectionKey)> _properties = new List<(object, PropertyInfo, object, string)>();

        /// <summary>
        /// The typed overloads limit registration to the four types that store and restore handle.
        /// </summary>
        public void AddProperty(Expression<Func<bool>> e, string section)
        {
            AddPropertyGeneric(e, section);
        }
        public void AddProperty(Expression<Func<double>> e, string section)
        {
            AddPropertyGeneric(e, section);
        }
        public void AddProperty(Expression<Func<int>> e, string section)
        {
            AddPropertyGeneric(e, section);
        }
        public void AddProperty(Expression<Func<string>> e, string section)
        {
            AddPropertyGeneric(e, section);
        }
        /// <summary>
        /// Here the owner is passed in and the expression only names the property on it.
        /// </summary>
        public void AddProperty<T>(T parent, Expression<Func<T, bool>> e, string section)
        {
            AddPropertyGeneric(parent, e, section);
        }
        public void AddProperty<T>(T parent, Expression<Func<T, double>> e, string section)
        {
            AddPropertyGeneric(parent, e, section);
        }
        public void AddProperty<T>(T parent, Expression<Func<T, int>> e, string section)
        {
            AddPropertyGeneric(parent, e, section);
        }
        public void AddProperty<T>(T parent, Expression<Func<T, string>> e, string section)
        {
            AddPropertyGeneric(parent, e, section);
        }

        public void StorePropertiesTo(IStatusStorage statusStorage)
        {
            // Dispatches on the property type to the matching typed Set; a property of any other
            // type is skipped.
            foreach (var (Parent, Info, _, SectionKey) in _properties)
            {
                if (Info.PropertyType == typeof(bool))
                {
                    statusStorage.Set(SectionKey, Info.Name, (bool)Info.GetValue(Parent));
                }
                else if (Info.PropertyType == typeof(double))
                {
                    statusStorage.Set(SectionKey, Info.Name, (double)Info.GetValue(Parent));
                }
                else if (Info.PropertyType == typeof(int))
                {
                    statusStorage.Set(SectionKey, Info.Name, (int)Info.GetValue(Parent));
                }
                else if (Info.PropertyType == typeof(string))
                {
                    statusStorage.Set(SectionKey, Info.Name, (string)Info.GetValue(Parent));
                }
            }
        }

        public void RestorePropertiesFrom(IStatusStorage statusStorage)
        {
            foreach (var (Parent, Info, _, SectionKey) in _properties)
            {
                // A value is written only when the storage has one under the section and property
                // name; otherwise the property keeps its current value.
                if ((Info.PropertyType == typeof(bool)) && (statusStorage.TryGetValue(SectionKey, Info.Name, out bool boolValue)))
                {
                    Info.SetValue(Parent, boolValue);                
                }
                else if ((Info.PropertyType == typeof(double)) && (statusStorage.TryGetValue(SectionKey, Info.Name, out double doubleValue)))
                {
                    Info.SetValue(Parent, doubleValue);
                }
                else if ((Info.PropertyType == typeof(int)) && (statusStorage.TryGetValue(SectionKey, Info.Name, out int intValue)))
                {
                    Info.SetValue(Parent, intValue);
                }
                else if ((Info.PropertyType == typeof(string)) && (statusStorage.TryGetValue(SectionKey, Info.Name, out string stringValue)))
                {
                    Info.SetValue(Parent, stringValue);
                }           
            }
        }

        public void ResetProperties()
        {
            // Restores the value seen at registration, not the type's default, e.g. a Width of 800
            // when registered is 800 again after reset.
            foreach (var (Parent, Info, DefaultValue, _) in _properties)
            {
                Info.SetValue(Parent, DefaultValue);
            }
        }
        private void AddPropertyGeneric<T>(Expression<Func<T>> e, string section)
        {
            // The expression body must be a member access, or the cast throws.
            var body = (MemberExpression)e.Body;
            // Compiles and runs the owner part of the expression once to get the object, e.g. ()
            // => settings.Width yields the settings object at that moment; a later change to the
            // variable is not followed.
            var instance = Expression.Lambda<Func<object>>(Expression.Convert(body.Expression, typeof(object))).Compile()();
            var name = body.Member.Name;
            // The property is looked up by name on the owner's runtime type, so it must be a
            // public instance property there.
            var info = instance.GetType().GetProperty(name);
            // Reads the current value now; it becomes the default that ResetProperties puts back.
            _properties.Add((instance, info, info.GetValue(instance), section));
        }

        private void AddPropertyGeneric<T, T2>(T parent, Expression<Func<T, T2>> e, string section)
        {
            var body = (MemberExpression)e.Body;
            var name = body.Member.Name;
            // As above, the lookup uses the runtime type of parent and only the member name from
            // the expression.
            var info = parent.GetType().GetProperty(name);
            _properties.Add((parent, info, info.GetValue(parent), section));   
        }
    }
}
