/*
 * Decorates an IPositionList used by the position table. Observable streams, row lookups, UI
 * selection, ordering and column-width persistence all pass straight to the backend. Only the
 * asynchronous object conversion goes through the ErrorRouter. Synchronous members therefore throw
 * directly to their caller, while a failed conversion is both published on the router's error
 * stream and left in the returned task.
 */
using AppComponents.Models.Acquisition;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using Xv.Device;

namespace AppComponents.Error.Decorators
{
    internal class PositionListDecorator : IPositionList
    {
        private readonly IPositionList _backend; 
        private readonly DecoratorMapper _mapper;
        private readonly ErrorRouter _errorRouter;

        /// <summary>
        /// All three dependencies are required, so a null argument fails construction at once
        /// rather than on first use.
        /// </summary>
        public PositionListDecorator(IPositionList backend, DecoratorMapper mapper, ErrorRouter errorRouter)
        {
            _backend = backend ?? throw new ArgumentNullException(nameof(backend));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
            _errorRouter = errorRouter ?? throw new ArgumentNullException(nameof(errorRouter));
        }

        public IObservable<IReadOnlyList<Acq.IStageObject>> Items => _backend.Items;

        public bool IsExtended => _backend.IsExtended;

        public IObservable<bool> PositionListItemsModifiables => _backend.PositionListItemsModifiables;

        public IObservable<IReadOnlyList<Acq.IStageObject>> SelectedItems => _backend.SelectedItems;

        public IObservable<PositionItemTableSorting> SortDescriptions => _backend.SortDescriptions;

        public IObservable<IZStage> ZStages => _backend.ZStages;

        public IObservable<bool> XYStageAvailabilities => _backend.XYStageAvailabilities;

        public IObservable<bool> StageObjectConvertibleStates => _backend.StageObjectConvertibleStates;

        public Task ConvertObjectTo(int id, StageObjectType type)
        {
            // Conversion is the one awaited operation here, so it is the only call whose failure
            // reaches the central error stream.
            return _errorRouter.PushTask(_backend.ConvertObjectTo(id, type));
        }

        /// <summary>
        /// Row lookup and its inverse are plain forwards, and whatever the backend returns, null
        /// included, reaches the caller unchanged.
        /// </summary>
        public int? GetRow(Acq.IStageObject item)
        {
            return _backend.GetRow(item);
        }

        public Acq.IStageObject GetStageObject(int row)
        {
            return _backend.GetStageObject(row);
        }

        /// <summary>
        /// UI selection and ordering calls pass the index lists through untouched, so the backend
        /// alone decides how they are interpreted.
        /// </summary>
        public void SetElementsSelectedInUi(IReadOnlyList<int> selectedIndexes)
        {
            _backend.SetElementsSelectedInUi(selectedIndexes);
        }

        public void SetUiElementOrder(IReadOnlyList<int> orderedIndexes)
        {
            _backend.SetUiElementOrder(orderedIndexes);
        }

        public void SetOrderDescriptionInUi(string columnName, ListSortDirection listSortDirection)
        {
            _backend.SetOrderDescriptionInUi(columnName, listSortDirection);
        }

        /// <summary>
        /// Column widths are looked up by section and column name in the backend, and a null result
        /// is passed on as is.
        /// </summary>
        public int? LoadColumnWidth(string configSectionName, string columnName)
        {
            return _backend.LoadColumnWidth(configSectionName, columnName);
        }

        public void StoreColumnWidth(string configSectionName, string columnName, int columnWidth)
        {
            _backend.StoreColumnWidth(configSectionName, columnName, columnWidth);
        }

        public void SetAquireFlagOnSpecificElements(IReadOnlyList<int> ids, bool doAcquire)
        {
            _backend.SetAquireFlagOnSpecificElements(ids, doAcquire);
        }
    }
}
