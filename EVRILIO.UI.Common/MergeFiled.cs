/*
 * Keeps a rectangular mask of booleans over a region of a LYFlexGrid, addressed by absolute grid
 * row and column. The constructor checks the region against the grid's row and column counts and
 * starts every cell as true. SetMap then fills each cell from a CustomerizeIgnoreMode callback, or
 * restores all true through ResetMap when none is given. Since _Map is a list, copies of this
 * struct share one mask.
 */
namespace EVRILIO.UI.Common
{
    using VELTALIX.Framework.Controls;
    using System;
    using System.Collections.Generic;

    public struct MergeFiled
    {
        private List<List<bool>> _Map;
        private int _RowsCount;
        private int _ColsCount;
        private int _RowFrom;
        private int _ColFrom;
        public bool this[int RowIndex, int ColIndex]
        {
            get
            {
                // Reads outside the region give false. For example, with RowFrom 2 and RowsCount
                // 3, rows 2 to 4 map to offsets 0 to 2, and row 5 returns false.
                if (((RowIndex < this.RowFrom) || (ColIndex < this.ColFrom)) || ((RowIndex >= (this.RowFrom + this.RowsCount)) || (ColIndex >= (this.ColFrom + this.ColsCount))))
                {
                    return false;
                }
                return this._Map[RowIndex - this.RowFrom][ColIndex - this.ColFrom];
            }
            set
            {
                // Writes outside the region are silently dropped.
                if (((RowIndex < this.RowFrom) || (ColIndex < this.ColFrom)) || ((RowIndex >= (this.RowFrom + this.RowsCount)) || (ColIndex >= (this.ColFrom + this.ColsCount))))
                {
                    return;
                }
                this._Map[RowIndex - this.RowFrom][ColIndex - this.ColFrom] = value;
            }
        }
        public int RowsCount
        {
            get
            {
                return this._RowsCount;
            }
        }
        public int ColsCount
        {
            get
            {
                return this._ColsCount;
            }
        }
        public int RowFrom
        {
            get
            {
                return this._RowFrom;
            }
        }
        public int ColFrom
        {
            get
            {
                return this._ColFrom;
            }
        }
        public MergeFiled(LYFlexGrid flex, int RowFrom, int ColFrom, int RowSpan, int ColSpan)
        {
            if (((RowFrom < 0) || (ColFrom < 0)) || ((RowSpan < 0) || (ColSpan < 0)))
            {
                throw new Exception("起始索引及跨度均不能小于0!");
            }
            // The region may end exactly at the last row or column, since RowFrom + RowSpan may
            // equal Rows.Count. Zero spans are accepted and give an empty mask.
            if ((((RowFrom > flex.Rows.Count) || (ColFrom > flex.Cols.Count)) || ((RowFrom + RowSpan) > flex.Rows.Count)) || ((ColFrom + ColSpan) > flex.Cols.Count))
            {
                throw new Exception("处理区域不在FlexGrid的有效范围内!");
            }
            this._RowFrom = RowFrom;
            this._ColFrom = ColFrom;
            this._RowsCount = RowSpan;
            this._ColsCount = ColSpan;
            // Each of the RowSpan inner lists holds ColSpan cells, all set to true.
            this._Map = new List<List<bool>>(RowSpan);
            this.ConstructMap(ref this._Map, RowSpan, ColSpan);
        }

        private void ConstructMap(ref List<List<bool>> Map, int RowSpan, int ColSpan)
        {
            for (int i = 0; i < RowSpan; i++)
            {
                List<bool> item = new List<bool>(ColSpan);
                for (int j = 0; j < ColSpan; j++)
                {
                    item.Add(true);
                }
                Map.Add(item);
            }
        }

        public void ResetMap()
        {
            for (int i = 0; i < this.RowsCount; i++)
            {
                for (int j = 0; j < this.ColsCount; j++)
                {
                    this._Map[i][j] = true;
                }
            }
        }

        public void SetMap(CustomerizeIgnoreMode customerizeIgnore, LYFlexGrid flex)
        {
            if (customerizeIgnore == null)
            {
                this.ResetMap();
                return;
            }
            // The loops run over absolute grid indexes, so the callback gets real grid
            // coordinates. Each result goes through the indexer, which subtracts RowFrom and
            // ColFrom.
            for (int i = this.RowFrom; i < (this.RowFrom + this.RowsCount); i++)
            {
                for (int j = this.ColFrom; j < (this.ColFrom + this.ColsCount); j++)
                {
                    this[i, j] = customerizeIgnore(flex, i, j);
                }
            }
        }
    }
}
