/*
 * Builds the 9 by 9 element damage table, with one row and one column per element in the order
 * UiSettings gives, plus a header for each column and each row. Init lazily creates the object
 * containers, the cell array and the order list, then calls BaseInit. UpdateContent rebuilds every
 * cell and header for attacker level CurrentDoublePageIndex + 1. The cell mouse events drive an
 * L-shaped highlight kept in _highlightedCells. Choosing any group except Medieval in the filter
 * switches the controller to the cards state.
 */
using System.Collections.Generic;
using System.Linq;
using Bravator.Core.GameData.Enums;
using Bravator.Core.GameData.Models;
using Bravator.Core.Helpers;
using Bravator.Core.LocalizationData;
using SceneMain.Containers;
using TMPro;
using UnityEngine;

namespace SceneEncyclopedia
{
    public class ElementsPagesPrefab : BasePagesEncyclopediaState
    {
        private const int NumberOfElements = 9;

        private readonly HashSet<ElementPageCellPrefab> _highlightedCells = new HashSet<ElementPageCellPrefab>();

        private ObjectContainer<ElementPageCellPrefab> _cellsPrefabsContainer;
        private ObjectContainer<ElementHeaderPrefab> _elementHeaderPrefabsContainer;

        private List<ElementCode> _orderedElementsInTable;
        /// <summary>
        /// Indexed [row, column] and refilled on each UpdateContent, so the hover handler can look
        /// up the cells in the hovered row and column.
        /// </summary>
        private ElementPageCellPrefab[,] _cells;

        [SerializeField] private TextMeshProUGUI _attackerLevelText;

        [SerializeField] private ElementHeaderPrefab _elementHeaderPrefab;
        [SerializeField] private Transform _attackerHeadersContainer;
        [SerializeField] private Transform _defenderHeadersContainer;

        [SerializeField] private ElementPageCellPrefab _cellPrefab;
        [SerializeField] private Transform _cellsContainer;
        [SerializeField] private Vector2 _startingCellPosition;
        [SerializeField] private Vector2 _offset;

        /// <summary>
        /// A single double page, so with the page index at 0 the table shows attacker level 1.
        /// </summary>
        protected override int MaxDoublePageIndex => 0;
        public override EncyclopediaModeType Type => EncyclopediaModeType.Elements;
        public override EncyclopediaFilterType[] ActiveFilterTypes => null;


        public IEncyclopediaState Init()
        {
            if (_cellsPrefabsContainer == null)
            {
                _cellsPrefabsContainer = new ObjectContainer<ElementPageCellPrefab>();
            }

            if (_elementHeaderPrefabsContainer == null)
            {
                _elementHeaderPrefabsContainer = new ObjectContainer<ElementHeaderPrefab>();
            }

            if (_cells == null)
            {
                _cells = new ElementPageCellPrefab[NumberOfElements, NumberOfElements];
            }

            // The order list must hold at least NumberOfElements entries, because UpdateContent
            // indexes it from 0 to 8 for both rows and columns.
            if (_orderedElementsInTable == null)
            {
                _orderedElementsInTable = Bravator.Core.GameData.GameDataManager.Instance.UiSettings.EncyclopediaElementsTableOrder;
            }

            gameObject.SetActive(true);
            return BaseInit(0);
        }

        public override void FilterToggleChanged(EncyclopediaGroupType groupType, EncyclopediaFilterType activeFilter)
        {
            if (groupType != EncyclopediaGroupType.Medieval)
            {
                EncyclopediaController.Instance.ChangeStateToCards(0);
            }
        }

        protected override void UpdateContent()
        {
            _cellsPrefabsContainer.Clear();
            _elementHeaderPrefabsContainer.Clear();

            var attackerLevel = CurrentDoublePageIndex + 1;
            UpdateAttackerLevelText(attackerLevel);
            var cellPosition = new Vector2();

            for (var row = 0; row < NumberOfElements; row++)
            {
                // Each cell sits at the start position plus its index times the offset: with start
                // (10, -20) and offset (60, -60), row 2, column 3 lands at (190, -140).
                var yOffset = row * _offset.y;
                cellPosition.y = _startingCellPosition.y + yOffset;

                var attackerElementCode = _orderedElementsInTable[row];

                for (var column = 0; column < NumberOfElements; column++)
                {
                    var xOffset = column * _offset.x;
                    cellPosition.x = _startingCellPosition.x + xOffset;

                    var defenderElementCode = _orderedElementsInTable[column];

                    // The row and column codes are passed in swapped order relative to
                    // CreateCell's parameter names, so inside the cell the column's element is the
                    // attacker and the row's element the defender.
                    CreateCell(row, column, cellPosition, defenderElementCode, attackerLevel, attackerElementCode);

                    // The first row places one header per column along x into
                    // _attackerHeadersContainer, and the first column places one header per row
                    // along y into _defenderHeadersContainer, giving 18 headers in all.
                    if (row == 0)
                    {
                        CreateHeader(xOffset, 0, defenderElementCode, _attackerHeadersContainer);
                    }

                    if (column == 0)
                    {
                        CreateHeader(0, yOffset, attackerElementCode, _defenderHeadersContainer);
                    }
                }
            }
        }

        private void UpdateAttackerLevelText(int attackerLevel)
        {
            const string locKey = "EncyclopediaElementsAttackerLevel";
            _attackerLevelText.text = $"{LocalizationDataManager.Translate(locKey)}: {attackerLevel}";
        }

        private void CreateCell(int row, int column, Vector2 cellPosition, ElementCode attackerElementCode, int attackerLevel, ElementCode defenderElementCode)
        {
            var cellPrefab = _cellsPrefabsContainer.ActivateItem(() => Instantiate(_cellPrefab), _cellsContainer);
            cellPrefab.Init(row, column, cellPosition, attackerElementCode, attackerLevel, defenderElementCode);
            _cells[row, column] = cellPrefab;
            cellPrefab.OnMouseEnterEvent += OnCellMouseEnter;
            cellPrefab.OnMouseExitEvent += OnCellMouseExit;
        }

        private void CreateHeader(float offsetX, float yPosition, ElementCode attackerElementCode, Transform headersContainer)
        {
            var cellPrefab = _elementHeaderPrefabsContainer.ActivateItem(() => Instantiate(_elementHeaderPrefab), headersContainer);
            cellPrefab.UpdateView(offsetX, yPosition, attackerElementCode);
        }

        private void OnCellMouseEnter(object sender, System.EventArgs e)
        {
            var cellPrefab = (ElementPageCellPrefab)sender;

            // Scans the rectangle from the origin to the hovered cell but keeps only cells in its
            // row or column, an L shape back to both headers. Hovering (2, 3) lights row 2,
            // columns 0–3, and column 3, rows 0–2: six cells, with the corner added to the set
            // only once.
            for (var rowIndex = 0; rowIndex <= cellPrefab.RowIndex; rowIndex++)
            {
                for (var columnIndex = 0; columnIndex <= cellPrefab.ColumnIndex; columnIndex++)
                {
                    if (rowIndex == cellPrefab.RowIndex || columnIndex == cellPrefab.ColumnIndex)
                    {
                        var highlightedCell = _cells[rowIndex, columnIndex];
                        highlightedCell.Highlight();
                        _highlightedCells.Add(highlightedCell);
                    }
                }
            }
        }

        private void OnCellMouseExit(object sender, System.EventArgs e)
        {
            // Iterates over a copy because removing from the HashSet inside a foreach over it
            // would throw InvalidOperationException.
            foreach (var highlightedCell in _highlightedCells.ToArray())
            {
                highlightedCell.ClearHighlight();
                _highlightedCells.Remove(highlightedCell);
            }
        }
    }
}
