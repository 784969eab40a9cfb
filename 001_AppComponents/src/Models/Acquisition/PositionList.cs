/*
 * Adapts an acquisition position list for a table UI: stage objects sorted by ID, a selection
 * merged from UI picks and the list's own selection, sort and column-width settings, whether items
 * may be modified in the current modal context, and XY stage idleness. The Items pipeline writes
 * the _positionItems cache as a side effect, and every ID-to-item lookup here reads that cache, so
 * selections and rows resolve to nothing until Items has a subscriber and has emitted. Row lookups
 * also need SetUiElementOrder to have been given the table's row-ordered IDs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using AppComponents.Models.Imaging;
using AppComponents.StatusStorage;
using AppComponents.Util;

namespace AppComponents.Models.Acquisition
{
    public readonly struct LiveSnapState
    {
        public LiveSnapState(Galsafen.Acquisition.SavingDestination snapShotSavingDestination, Galsafen.Acquisition.SavingDestination movieSavingDestination, bool isSnapshotEnabled, ImageEnhancementMode currentImageEnhancementMethod)
        {
            SnapShotSavingDestination = snapShotSavingDestination;
            MovieSavingDestination = movieSavingDestination;
            IsSnapshotEnabled = isSnapshotEnabled;
            CurrentImageEnhancementMethod = currentImageEnhancementMethod;
        }

        public Galsafen.Acquisition.SavingDestination SnapShotSavingDestination { get; }
        public Galsafen.Acquisition.SavingDestination MovieSavingDestination { get; }
        public bool IsSnapshotEnabled { get; }
        public ImageEnhancementMode CurrentImageEnhancementMethod { get; }
    }

    /// <summary>
    /// A default value has a null ColumnName, which SortDescriptions filters out.
    /// </summary>
    public struct PositionItemTableSorting
    {
        public string ColumnName { get; set; }

        public ListSortDirection SortDirection { get; set; }
    }

    public class PositionList : IPositionList
    {
        public PositionList(Acq.IPositionList positionList, IStatusStorage statusStorage, Galsafen.General.IModalContextManager modalContextManager, IObservable<Xv.Device.IZStage> zStages, IObservable<Xv.Device.IXYStage> xyStages)
        {
            _positionList = positionList ?? throw new ArgumentException(nameof(positionList));
            _statusStorage = statusStorage ?? throw new ArgumentException(nameof(statusStorage));
            ZStages = zStages ?? throw new ArgumentException(nameof(zStages));
            if (xyStages is null)
            {
                throw new ArgumentException(nameof(xyStages));
            }
            _selectedItemsFromUi = new BehaviorSubject<IReadOnlyList<Acq.IStageObject>>(new List<Acq.IStageObject>());
            if (modalContextManager is null)
            {
                throw new ArgumentException(nameof(modalContextManager));
            }
            // The UI half starts with an empty list; the list's own selection arrives as IDs, each
            // matched against the cache as it is when the selection arrives, with unmatched IDs
            // dropped and an empty list produced while the cache is null.
            _selectedItems = Observable.Merge(
                _selectedItemsFromUi,
                _positionList.Selection.Select(list => list.Select(stageObjectId => _positionItems?.FirstOrDefault(p => p.ID == stageObjectId)).Where(p => !(p is null)).ToList()));
            // Until SetOrderDescriptionInUi sets a column name, SortDescriptions emits nothing.
            _sortDescriptions = new BehaviorSubject<PositionItemTableSorting>(default);

            // True unless the current modal context appears in
            // s_modalContextsWithPositionListItemsNotModifiable.
            PositionListItemsModifiables = modalContextManager.ModalContexts.Select(m => !s_modalContextsWithPositionListItemsNotModifiable.Contains(m));
            // SelectMany keeps the states of every XY stage emitted so far, not just the newest; a
            // null stage adds Observable.Empty, which emits no value.
            XYStageAvailabilities = xyStages.SelectMany(stage => stage?.States.Select(state => state.ActionState == Xv.Device.ActionState.Idle) ?? Observable.Empty(false));

            StageObjectConvertibleStates = _positionList.EditionDisabled.Select(editionDisabled => !editionDisabled)
                .Replay(1)
                .AutoConnect(1);

            // Throttle forwards a list only after 200 ms without a newer one, so updates 50 ms
            // apart yield one list 200 ms after the last; the sort and cache write then run on the
            // dispatcher, once per subscriber, since the pipeline is not shared.
            Items = _positionList.StageObjects.Throttle(TimeSpan.FromMilliseconds(200)).ObserveOnDispatcher()
                .Select(p => _positionItems = p.OrderBy(item => item.ID).ToList());
        }

        public IObservable<IReadOnlyList<Acq.IStageObject>> Items { get; }
        public IObservable<bool> StageObjectConvertibleStates { get; }
        public IObservable<bool> XYStageAvailabilities { get; }
        public virtual bool IsExtended => false;
        public IObservable<bool> PositionListItemsModifiables { get; }
        public IObservable<IReadOnlyList<Acq.IStageObject>> SelectedItems => _selectedItems;
        public IObservable<PositionItemTableSorting> SortDescriptions => _sortDescriptions.Where(s => s.ColumnName != null);
        public IObservable<Xv.Device.IZStage> ZStages { get; }

        /// <summary>
        /// Keys are the column name plus the postfix, so column "Name" reads "NameColumnWidth"; a
        /// missing entry gives null.
        /// </summary>
        public int? LoadColumnWidth(string configSectionName, string columnName)
        {
            return _statusStorage.TryGetValue(configSectionName, columnName + s_columnWidthPostfix, out int x)
                ? x
                : (int?)null;
        }

        public void StoreColumnWidth(string configSectionName, string columnName, int columnWidth)
        {
            // A null section name stores nothing and reports nothing.
            if (configSectionName is null)
            {
                return;
            }

            _statusStorage.Set(configSectionName, (columnName + s_columnWidthPostfix), columnWidth);
        }

        /// <summary>
        /// An unlisted type throws NotImplementedException at the call itself, since the switch
        /// runs before the underlying ConvertObjectTo is invoked, so no Task is returned.
        /// </summary>
        public System.Threading.Tasks.Task ConvertObjectTo(int id, StageObjectType type) =>
               _positionList.ConvertObjectTo(id,
               type switch
               {
                   StageObjectType.SinglePosition => Galsafen.Acquisition.StageObjectType.SinglePosition,
                   StageObjectType.Rectangle => Galsafen.Acquisition.StageObjectType.Rectangle,
                   StageObjectType.Circle => Galsafen.Acquisition.StageObjectType.Circle,
                   StageObjectType.Polygon => Galsafen.Acquisition.StageObjectType.Polygon,
                   _ => throw new NotImplementedException($"Unknow {nameof(StageObjectType)} {type}")
               });

        public int? GetRow(Acq.IStageObject item)
        {
            // Position of the item's ID in the UI order: with order [7, 3, 9] an item with ID 3
            // gives row 1; no order set or an absent ID yields -1 and so null.
            var row = _uiElementOrder?.ToList().IndexOf(item.ID) ?? -1;

            return row >= 0
                ? row
                : (int?)null;
        }

        public Acq.IStageObject GetStageObject(int row)
        {
            // A null order makes the comparison false, so negative rows, rows past the end and a
            // missing order all return null; with order [7, 3, 9], row 3 is rejected and row 2
            // looks up ID 9.
            if (row < 0 || !(_uiElementOrder?.Count > row))
            {
                return null;
            }

            // Also null when the cache is null or holds no item with that ID.
            return _positionItems?.FirstOrDefault(p => p.ID == _uiElementOrder[row]);
        }

        public void SetAquireFlagOnSpecificElements(IReadOnlyList<int> ids, bool doAcquire) =>
            _positionList.SetMustAcquire(ids, doAcquire);

        /// <summary>
        /// Keeps the caller's list reference; GetRow and GetStageObject read it on every call.
        /// </summary>
        public void SetUiElementOrder(IReadOnlyList<int> orderedIndexes) => _uiElementOrder = orderedIndexes;

        public void SetElementsSelectedInUi(IReadOnlyList<int> selectedIndexes)
        {
            // The values are matched against item IDs, not positions; IDs missing from the cache
            // are dropped and the rest are pushed to SelectedItems subscribers.
            var items = selectedIndexes.Select(index => _positionItems?.FirstOrDefault(item => item.ID == index))
                .Where(item => item != null)
                .ToList();


            _selectedItemsFromUi.OnNext(items);
        }

        public void SetOrderDescriptionInUi(string columnName, ListSortDirection listSortDirection)
        {
            _sortDescriptions.OnNext(new PositionItemTableSorting()
            {
                ColumnName = columnName,
                SortDirection = listSortDirection
            });
        }

        private readonly Acq.IPositionList _positionList;
        private readonly IStatusStorage _statusStorage;
        private readonly BehaviorSubject<IReadOnlyList<Acq.IStageObject>> _selectedItemsFromUi;
        private readonly IObservable<IReadOnlyList<Acq.IStageObject>> _selectedItems;
        private readonly BehaviorSubject<PositionItemTableSorting> _sortDescriptions;
        /// <summary>
        /// Row-ordered IDs from the UI, null until SetUiElementOrder runs.
        /// </summary>
        private IReadOnlyList<int> _uiElementOrder;
        /// <summary>
        /// ID-sorted items last produced by Items; null until then.
        /// </summary>
        private IReadOnlyList<Acq.IStageObject> _positionItems;
        private static readonly string s_columnWidthPostfix = "ColumnWidth";
        /// <summary>
        /// Modal contexts in which PositionListItemsModifiables reports false.
        /// </summary>
        private static readonly List<Galsafen.General.EModalContext> s_modalContextsWithPositionListItemsNotModifiable = new List<Galsafen.General.EModalContext>()
        {
            Galsafen.General.EModalContext.Acquisition,
            Galsafen.General.EModalContext.AreaMapping,
            Galsafen.General.EModalContext.WellScan,
            Galsafen.General.EModalContext.POICEntry,
            Galsafen.General.EModalContext.AlignmentSetupWithMarkSelection,
            Galsafen.General.EModalContext.AlignmentSetupWithMarkSelectionRectArea,
            Galsafen.General.EModalContext.AlignmentSetupWithMarkSelectionRoundArea,
            Galsafen.General.EModalContext.AlignmentSetupWithMarkSelectionWithCenterAlignmentNarrowSize,
            Galsafen.General.EModalContext.AlignmentSetupWithMarkSelectionWithCenterAlignmentMiddleSize,
            Galsafen.General.EModalContext.AlignmentSetupWithMarkSelectionWithCenterAlignmentLargeSize,
            Galsafen.General.EModalContext.AlignmentSetupWithMarkSelectionWithCenterAlignmentMediumSize,
            Galsafen.General.EModalContext.MulitiPositionRepetition,
            Galsafen.General.EModalContext.FilterChange,
            Galsafen.General.EModalContext.Stim,
            Galsafen.General.EModalContext.Frap,
            Galsafen.General.EModalContext.IntelliInit,
            Galsafen.General.EModalContext.IntelliFocus,
            Galsafen.General.EModalContext.Calibration,
            Galsafen.General.EModalContext.ZStackSetup
        };
    }
}
