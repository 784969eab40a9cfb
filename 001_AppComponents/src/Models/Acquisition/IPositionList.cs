/*
 * Stage position list model. It streams the items, the selection, the sort order and the Z stage,
 * plus flags for XY stage availability, modifiability and convertibility. It takes UI changes back
 * through setters for element order, sort, selection and acquire flags. GetRow and GetStageObject
 * translate between rows and stage objects, and column widths are stored per configuration section
 * and column name.
 */
using Acq;
using System.Collections.Generic;
using System.ComponentModel;
using System;
using System.Threading.Tasks;
using Xv.Device;

namespace AppComponents.Models.Acquisition
{
    public interface IPositionList
    {
        IObservable<IReadOnlyList<IStageObject>> Items { get; }
        IObservable<IReadOnlyList<IStageObject>> SelectedItems { get; }
        IObservable<PositionItemTableSorting> SortDescriptions { get; }
        IObservable<IZStage> ZStages { get; }
        IObservable<bool> XYStageAvailabilities { get; }
        IObservable<bool> PositionListItemsModifiables { get; }
        IObservable<bool> StageObjectConvertibleStates { get; }
        bool IsExtended { get; }

        /// <summary>
        /// Nullable result, so a caller must handle the case where no row is returned.
        /// </summary>
        int? GetRow(IStageObject item);
        IStageObject GetStageObject(int row);
        /// <summary>
        /// Nullable, so a caller must handle the case where no width is stored.
        /// </summary>
        int? LoadColumnWidth(string configSectionName, string columnName);
        void StoreColumnWidth(string configSectionName, string columnName, int columnWidth);
        void SetUiElementOrder(IReadOnlyList<int> orderedIndexes);
        void SetOrderDescriptionInUi(string columnName, ListSortDirection listSortDirection);
        void SetElementsSelectedInUi(IReadOnlyList<int> selectedIndexes);
        void SetAquireFlagOnSpecificElements(IReadOnlyList<int> ids, bool doAcquire);
        /// <summary>
        /// Asynchronous; the target shape comes from StageObjectType.
        /// </summary>
        Task ConvertObjectTo(int id, StageObjectType type);
    }

    /// <summary>
    /// Shapes that ConvertObjectTo can turn a stage object into.
    /// </summary>
    public enum StageObjectType
    {
        SinglePosition,
        Rectangle,
        Circle,
        Polygon
    }
}
