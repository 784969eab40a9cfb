/*
 * Wraps a matrix editor so that its task-returning edits (defining, renaming and saving positions)
 * hand their tasks to the ErrorRouter. The synchronous setters and DeletePosition call the backend
 * directly and return nothing to route. State and tag reads pass straight through.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xv.BestImage;

namespace AppComponents.Error.Decorators.BestImage
{
    /// <summary>
    /// Decorates a <see cref="IMatrixEditor"/> instance.
    /// </summary>
    internal sealed class MatrixEditorDecorator : IMatrixEditor
    {
        private readonly IMatrixEditor _backend;
        private readonly ErrorRouter _errorRouter;



        public MatrixEditorDecorator(IMatrixEditor backend, ErrorRouter errorRouter)
        {
            _backend = backend ?? throw new ArgumentNullException(nameof(backend));
            _errorRouter = errorRouter ?? throw new ArgumentNullException(nameof(errorRouter));
        }



        public IObservable<IMatrixEditorState> MatrixEditorStates => _backend.MatrixEditorStates;
        public IReadOnlyDictionary<string, ITag> CompatibilityTags => _backend.CompatibilityTags;



        public Task DefinePosition(IPosition position, string name, string path)
        {
            return _errorRouter.PushTask(_backend.DefinePosition(position, name, path));
        }

        /// <summary>
        /// This method is void and synchronous, so there is no task to push; any exception from the
        /// backend propagates straight to the caller.
        /// </summary>
        public void DeletePosition(IPosition position)
        {
            _backend.DeletePosition(position);
        }

        public Task Save()
        {
            return _errorRouter.PushTask(_backend.Save());
        }

        /// <summary>
        /// Forwarded unchanged; tag definition and values reach the backend as given, with no
        /// routing because nothing asynchronous is returned.
        /// </summary>
        public void SetCompatibilityTag(ITagDefinition tagDefinition, IReadOnlyList<string> values)
        {
            _backend.SetCompatibilityTag(tagDefinition, values);
        }

        public void SetDescription(string description)
        {
            _backend.SetDescription(description);
        }

        public void SetName(string name)
        {
            _backend.SetName(name);
        }

        /// <summary>
        /// Routed like DefinePosition and Save, the other two task-returning edits.
        /// </summary>
        public Task SetPositionName(IPosition position, string name)
        {
            return _errorRouter.PushTask(_backend.SetPositionName(position, name));
        }
    }
}
