/*
 * Wraps an IMatrixSet so that its asynchronous work is reported through a shared ErrorRouter.
 * Property reads and synchronous checks go to the backend unchanged, while each task-returning
 * call hands the backend task to PushTask and returns whatever PushTask gives back. Matrices and
 * matrix editors produced by the backend are wrapped in their own decorators with the same router,
 * so work started on them is routed the same way.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xv;
using Xv.BestImage;

namespace AppComponents.Error.Decorators.BestImage
{
    internal sealed class MatrixSetDecorator : IMatrixSet
    {
        private readonly IMatrixSet _backend;
        private readonly ErrorRouter _errorRouter;

        public MatrixSetDecorator(IMatrixSet backend, ErrorRouter errorRouter)
        {
            _backend = backend ?? throw new ArgumentNullException(nameof(backend));
            _errorRouter = errorRouter ?? throw new ArgumentNullException(nameof(errorRouter));
        }

        public string Name => _backend.Name;
        public IObservable<IMatrixSetState> MatrixSetStates => _backend.MatrixSetStates;

        /// <summary>
        /// AddMatrix and the Can/Is checks are synchronous and not routed, so backend exceptions
        /// reach the caller directly.
        /// </summary>
        public int AddMatrix(string name, string description) => _backend.AddMatrix(name, description);

        /// <summary>
        /// The continuation runs on the thread that completes the backend task; if that task faults
        /// or is cancelled, reading t.Result throws, so the continuation faults and no
        /// MatrixDecorator is created.
        /// </summary>
        public Task<IMatrix> BuildMatrix(string path) =>
            _errorRouter.PushTask(
                _backend.BuildMatrix(path)
                    .ContinueWith(t => (IMatrix)new MatrixDecorator(t.Result, _errorRouter), TaskContinuationOptions.ExecuteSynchronously));

        public Task<IMatrix> BuildMatrixOn(int matrix, IParameterSet parameterSet) =>
            _errorRouter.PushTask(
                _backend.BuildMatrixOn(matrix, parameterSet)
                    .ContinueWith(t => (IMatrix)new MatrixDecorator(t.Result, _errorRouter), TaskContinuationOptions.ExecuteSynchronously));

        public Task<IMatrix> BuildMatrixOn(int matrix, IPreviewInfo previewInfo) =>
            _errorRouter.PushTask(
                _backend.BuildMatrixOn(matrix, previewInfo)
                    .ContinueWith(t => (IMatrix)new MatrixDecorator(t.Result, _errorRouter), TaskContinuationOptions.ExecuteSynchronously));

        public Task<IMatrix> BuildMatrixOnCurrentState(int matrix) =>
            _errorRouter.PushTask(
                _backend.BuildMatrixOnCurrentState(matrix)
                    .ContinueWith(t => (IMatrix)new MatrixDecorator(t.Result, _errorRouter), TaskContinuationOptions.ExecuteSynchronously));

        public bool CanBuildMatrixOn(int matrix, IParameterSet parameterSet) => _backend.CanBuildMatrixOn(matrix, parameterSet);

        public bool CanBuildMatrixOn(int matrix, IPreviewInfo previewInfo) => _backend.CanBuildMatrixOn(matrix, previewInfo);

        public bool CanDeleteMatrix(int matrix) => _backend.CanDeleteMatrix(matrix);

        public bool CanEditMatrix(int matrix) => _backend.CanEditMatrix(matrix);

        public bool CanSetRealm(Realm realm) => _backend.CanSetRealm(realm);

        /// <summary>
        /// CloneMatrix, DeleteMatrix, ExportMatrix and SetMatrixInfo pass the backend task to the
        /// router without any continuation.
        /// </summary>
        public Task<int> CloneMatrix(int matrix) => _errorRouter.PushTask(_backend.CloneMatrix(matrix));

        public Task DeleteMatrix(int matrix) => _errorRouter.PushTask(_backend.DeleteMatrix(matrix));

        /// <summary>
        /// Same pattern as BuildMatrix, wrapping the editor so that work it starts also reports to
        /// this router.
        /// </summary>
        public Task<IMatrixEditor> EditMatrix(int matrix) =>
            _errorRouter.PushTask(
                _backend.EditMatrix(matrix)
                    .ContinueWith(t => (IMatrixEditor)new MatrixEditorDecorator(t.Result, _errorRouter), TaskContinuationOptions.ExecuteSynchronously));

        public string MatrixFileExtension => _backend.MatrixFileExtension;

        public string ParameterFileExtension => _backend.ParameterFileExtension;

        public IReadOnlyList<ITagDefinition> CompatiblilityTagDefinitions => _backend.CompatiblilityTagDefinitions;

        public Task ExportMatrix(int matrix, string path) => _errorRouter.PushTask(_backend.ExportMatrix(matrix, path));

        /// <summary>
        /// This continuation has no ExecuteSynchronously option; it replaces a backend failure with
        /// a new exception whose message is the localized import-failed text, a newline and the
        /// inner message, without attaching the original exception as inner exception.
        /// </summary>
        public Task ImportMatrix(string path) => _errorRouter.PushTask(_backend.ImportMatrix(path).ContinueWith(task =>
        {
            // A cancelled backend task has no Exception, so in that case the continuation
            // completes normally.
            if (task.Exception?.InnerException != null)
            {
                throw new Exception(Properties.Resources.ManageBestImageSettingsImportFailedInfo + "\n" + task.Exception.InnerException.Message);
            }
        }));

        public Task SetMatrixInfo(int matrix, MatrixInfo matrixInfo) => _errorRouter.PushTask(_backend.SetMatrixInfo(matrix, matrixInfo));

        public bool IsMatrixCompatible(int matrix) => _backend.IsMatrixCompatible(matrix);

        public bool IsMatrixCompatibleWithParamterSet(int matrix, IParameterSet parameterSet) => _backend.IsMatrixCompatibleWithParamterSet(matrix, parameterSet);
    }
}
