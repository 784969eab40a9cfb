/*
 * Builds decorators by reflection and caches them so that each wrapped object maps to one
 * decorator for as long as that object is alive. GetDecorator first lets null and
 * already-decorated values through, then consults the cache, then tries three constructor shapes
 * in a fixed order, passing itself and the ErrorRouter as needed. Decorators that take the mapper
 * call back into GetDecorator for their child components, so one mapper decorates a whole object
 * graph lazily.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace AppComponents.Error.Decorators
{
    internal class DecoratorMapper : IDisposable
    {
        private readonly ErrorRouter _errorRouter;
        /// <summary>
        /// Keys are held weakly, so a cached decorator lives only as long as its decoratee is
        /// otherwise referenced.
        /// </summary>
        private ConditionalWeakTable<object, object> _mapper = new ConditionalWeakTable<object, object>();



        public DecoratorMapper(ErrorRouter errorRouter)
        {
            _errorRouter = errorRouter ?? throw new ArgumentNullException(nameof(errorRouter));
        }



        public void Dispose()
        {
            // GetDecorator reads this table on every call, so the mapper is only usable before
            // Dispose.
            _mapper = null;
        }



        /// <summary>
        /// Gets the decorator <tparamref name="TDecorator" /> for the decoratee <tparamref name="TDecoratee" />.
        /// </summary>
        public TDecoratee GetDecorator<TDecoratee, TDecorator>(TDecoratee decoratee)
            where TDecoratee : class // TDecoratee is also used in an out variable of type TDecorator, so it cannot be plain inheritance in order to enforce normal variance.
            where TDecorator : class
        {
            // A null component stays null, and a value that is already a TDecorator is returned as
            // is, so decorating twice never nests wrappers.
            if (decoratee == null || decoratee is TDecorator)
            {
                return decoratee;
            }

            // A cache hit returns the same decorator instance every time, e.g. reading the same
            // lamp twice yields one LampDecorator.
            if (_mapper.TryGetValue(decoratee, out var t))
            {
                return t as TDecoratee;
            }

            // Constructor shapes are tried as (decoratee, mapper), then (decoratee, router), then
            // (decoratee, mapper, router); for example DeviceConfigurationDecorator matches the
            // first, LampDecorator the second and DeviceConfigurationManagerDecorator the third.
            var d = CreateTwoArgumentsVariant1<TDecoratee, TDecorator>(decoratee);
            if (d == null)
            {
                d = CreateTwoArgumentsVariant2<TDecoratee, TDecorator>(decoratee);
            }
            if (d == null)
            {
                d = CreateThreeArgumentsVariant<TDecoratee, TDecorator>(decoratee);
            }
            if (d == null)
            {
                throw new InvalidOperationException("Could not create a decorator TDecorator for TDecoratee.");
            }

            // Caching happens only after successful construction, so a failing type is retried on
            // the next call.
            _mapper.Add(decoratee, d);
            return d;
        }


        /// <summary>
        /// Type.GetConstructor with a type array finds only public instance constructors; the
        /// result is cast with as, so a decorator that does not implement TDecoratee yields null
        /// and the next shape is tried.
        /// </summary>
        private TDecoratee CreateTwoArgumentsVariant1<TDecoratee, TDecorator>(TDecoratee decoratee)
            where TDecoratee : class
            where TDecorator : class
        {
            var constructorTypes = new[]
            {
                typeof(TDecoratee),
                typeof(DecoratorMapper),
            };
            if (typeof(TDecorator).GetConstructor(constructorTypes) is ConstructorInfo constructor)
            {
                return constructor.Invoke(new object[] { decoratee, this }) as TDecoratee;
            }
            return null;
        }


        private TDecoratee CreateTwoArgumentsVariant2<TDecoratee, TDecorator>(TDecoratee decoratee)
         where TDecoratee : class
         where TDecorator : class
        {
            var constructorTypes = new[]
          {
                typeof(TDecoratee),
                typeof(ErrorRouter),
            };
            if (typeof(TDecorator).GetConstructor(constructorTypes) is ConstructorInfo constructor)
            {
                return constructor.Invoke(new object[] { decoratee, _errorRouter }) as TDecoratee;
            }
            return null;
        }


        private TDecoratee CreateThreeArgumentsVariant<TDecoratee, TDecorator>(TDecoratee decoratee)
            where TDecoratee : class
            where TDecorator : class
        {
            var constructorTypes = new[]
            {
                typeof(TDecoratee),
                typeof(DecoratorMapper),
                typeof(ErrorRouter),
            };
            if (typeof(TDecorator).GetConstructor(constructorTypes) is ConstructorInfo constructor)
            {
                return constructor.Invoke(new object[] { decoratee, this, _errorRouter }) as TDecoratee;
            }
            return null;
        }
    }
}
