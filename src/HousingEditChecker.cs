/*
 * Tracks which management id occupies each cell of a 3D grid, stored flat with -1 for an empty
 * cell. CheckLocatable tests whether a shape placed at a position stays in bounds and touches only
 * empty cells. SetEditObject then writes the id into those cells, and FindBlockManagementId reads
 * a single cell back. ChangeGridNum resizes the grid and clears it.
 */
using UnityEngine;

namespace Briletro
{
    /// <summary>
    /// グリッド位置の編集用
    /// </summary>
    public class HousingEditChecker
    {
        // 管理番号
        // 空きの場合は -1
        private int[] _editMap;

        // マップサイズ
        private int _xLength;
        private int _yLength;
        private int _zLength;


        public HousingEditChecker(int x_length, int y_length, int z_length)
        {
            ChangeGridNum(x_length, y_length, z_length);
        }


        public int gridLengthX
        {
            get { return _xLength; }
        }

        public int gridLengthY
        {
            get { return _yLength; }
        }

        public int gridLengthZ
        {
            get { return _zLength; }
        }

        /// <summary>
        /// Resizing allocates a new array, so every earlier placement is lost and must be set
        /// again.
        /// </summary>
        public void ChangeGridNum(int x_length, int y_length, int z_length)
        {
            _xLength = x_length;
            _yLength = y_length;
            _zLength = z_length;

            int num_grid = x_length * y_length * z_length;
            _editMap = new int[num_grid];
            for (int i = 0; i < _editMap.Length; ++i)
            {
                _editMap[i] = -1;
            }
        }

        ///////////////////////////////////////////////////////
        /// 配置確定
        ///////////////////////////////////////////////////////
        public void SetEditObject(int managed_block_id, HousingGridPosition object_pos, HousingObjectShapeData shape)
        {
            // No occupancy check here: overlapping cells are overwritten, and cells outside the
            // grid are skipped silently, so CheckLocatable is expected first.
            for (int i = 0; i < shape.arrayGridPos.Length; ++i)
            {
                HousingGridPosition grid_pos = object_pos + shape.arrayGridPos[i];
                SetObject(managed_block_id, grid_pos);
            }
        }
        private void SetObject(int managed_block_id, HousingGridPosition grid_index)
        {
            if (!CheckEnableTarget(grid_index.X, grid_index.Y, grid_index.Z))
            {
                // 範囲外の場合、引数が間違っちゃってる
                return;
            }
            int arrayIdx = CalcIndex(grid_index.X, grid_index.Y, grid_index.Z);
            _editMap[arrayIdx] = managed_block_id;
        }
        /// <summary>
        /// Returns -1 for an invalid position, a cell outside the grid or an empty cell alike.
        /// </summary>
        public int FindBlockManagementId(HousingGridPosition grid_point)
        {
            if(grid_point.IsInvalidValue()) return -1;
            if (!CheckEnableTarget(grid_point.X, grid_point.Y, grid_point.Z)) return -1;
            int arrayIdx = CalcIndex(grid_point.X, grid_point.Y, grid_point.Z);
            return _editMap[arrayIdx];
        }

        /// <summary>
        /// Fails at the first cell outside the grid or already occupied; a shape with no cells
        /// passes.
        /// </summary>
        public bool CheckLocatable(HousingGridPosition object_pos, HousingObjectShapeData shape)
        {
            for (int i = 0; i < shape.arrayGridPos.Length; ++i)
            {
                HousingGridPosition grid = object_pos + shape.arrayGridPos[i];
                if (!CheckEnableTarget(grid.X, grid.Y, grid.Z)) return false;

                int arrayIdx = CalcIndex(grid.X, grid.Y, grid.Z);
                if (_editMap[arrayIdx] != -1)
                {
                    // 他のアイテムと重なっている
                    return false;
                }
            }
            return true;
        }

        private bool CheckEnableTarget(int grid_idx_x, int grid_idx_y, int grid_idx_z)
        {
            if (grid_idx_x < 0 || grid_idx_x >= _xLength) return false;
            if (grid_idx_y < 0 || grid_idx_y >= _yLength) return false;
            if (grid_idx_z < 0 || grid_idx_z >= _zLength) return false;
            return true;
        }

        /// <summary>
        /// X varies fastest, then Y, then Z: with lengths 4×3×2, cell (1,2,1) maps to 1 + 2×4 +
        /// 1×12 = 21. Valid only after CheckEnableTarget.
        /// </summary>
        private int CalcIndex(int grid_idx_x, int grid_idx_y, int grid_idx_z)
        {
            int arrayIdx = grid_idx_x + grid_idx_y * _xLength + grid_idx_z * _xLength * _yLength;
            return arrayIdx;
        }
    }
}
