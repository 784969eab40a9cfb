/*
 * Wraps a matrix so that each asynchronous operation's task passes through the shared ErrorRouter
 * before it reaches the caller. Names, descriptions, parameter sets, tags and the state stream are
 * read straight from the wrapped matrix on every access, so the decorator holds no state of its
 * own beyond the two references.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xv.BestImage;

namespace AppComponents.Error.Decorators.BestImage
{
    /// <summary>
    /// Decorates a <see cref="IMatrix"/> instance.
    /// </summary>
    internal sealed class MatrixDecorator : IMatrix, IDisposable
    {
        private readonly IMatrix _backend;
        private readonly ErrorRouter _errorRouter;



        public MatrixDecorator(IMatrix backend, ErrorRouter errorRouter)
        {
            _backend = backend ?? throw new ArgumentNullException(nameof(backend));
            _errorRouter = errorRouter ?? throw new ArgumentNullException(nameof(errorRouter));
        }



        public IObservable<IMatrixState> MatrixStates => _backend.MatrixStates;
        public string Name => _backend.Name;
        public string Description => _backend.Description;
        public IReadOnlyDictionary<IPosition, IParameterSet> ParameterSets => _backend.ParameterSets;
        public IReadOnlyDictionary<string, ITag> CompatibilityTags => _backend.CompatibilityTags;



        /// <summary>
        /// The backend call runs before PushTask receives its task, so an exception the backend
        /// throws synchronously reaches the caller directly rather than through the router; the
        /// same ordering holds for every routed method in this class.
        /// </summary>
        public Task ApplyAsync(IPosition position)
        {
            return _errorRouter.PushTask(_backend.ApplyAsync(position));
        }

        /// <summary>
        /// Disposing the decorator disposes the wrapped matrix too, so the decorator owns the
        /// backend's lifetime.
        /// </summary>
        public void Dispose()
        {
            _backend.Dispose();
        }

        public Task ResetAsync()
        {
            return _errorRouter.PushTask(_backend.ResetAsync());
        }

        public Task SavePositionPreviews(IReadOnlyList<IPosition> positions)
        {
            return _errorRouter.PushTask(_backend.SavePositionPreviews(positions));
        }

        public Task TryAsync()
        {
            return _errorRouter.PushTask(_backend.TryAsync());
        }
    }
}
