/*
 * Decorates an optional solutions registry. The constructor reads the wrapped optional once; if it
 * holds a registry, that registry is wrapped in the nested decorator, and otherwise Value stays
 * null. Within the nested decorator, only solution activation routes its task through the
 * ErrorRouter.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xv.Solutions;
using AppComponents.Util;

namespace AppComponents.Error.Decorators.Solutions
{
    internal class OptSolutionsRegistryDecorator : IOptional<ISolutionsRegistry>
    {
        public OptSolutionsRegistryDecorator(IOptional<ISolutionsRegistry> optBackend, ErrorRouter errorRouter)
        {
            if (optBackend == null)
            {
                throw new ArgumentNullException(nameof(optBackend));
            }

            // The optional is read once here; if the backend optional changes its value later,
            // this decorator does not follow.
            var backend = optBackend.Value;
            // When there is no backend, errorRouter is never checked, so a null router is
            // accepted; with a backend, the nested constructor throws on it.
            if (backend != null)
            {
                Value = new SolutionsRegistryDecorator(backend, errorRouter);
            }
        }



        /// <summary>
        /// HasValue is derived from Value, so it is true exactly when a backend was present at
        /// construction.
        /// </summary>
        public bool HasValue => Value != null;

        public ISolutionsRegistry Value { get; private set; }







        private class SolutionsRegistryDecorator : ISolutionsRegistry
        {
            private readonly ISolutionsRegistry _backend;
            private readonly ErrorRouter _errorRouter;



            public SolutionsRegistryDecorator(ISolutionsRegistry backend, ErrorRouter errorRouter)
            {
                _backend = backend ?? throw new ArgumentNullException(nameof(backend));
                _errorRouter = errorRouter ?? throw new ArgumentNullException(nameof(errorRouter));
            }



            /// <summary>
            /// Not decorated
            /// </summary>
            public IReadOnlyList<Solution> Solutions => _backend.Solutions;

            /// <summary>
            /// Not decorated
            /// </summary>
            public IObservable<string> ActivatedSolutions => _backend.ActivatedSolutions;

            public Task ActivateSolutionAsync(string solutionId)
            {
                return _errorRouter.PushTask(_backend.ActivateSolutionAsync(solutionId));
            }
        }
    }
}
