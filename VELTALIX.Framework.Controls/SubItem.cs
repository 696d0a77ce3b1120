/*
 * Holds a fixed row and column pair; both fields are readonly after construction.
 */
namespace VELTALIX.Framework.Controls {
    internal class SubItem {
        public readonly int row;
        public readonly int col;

        public SubItem(int row, int col) {
            this.row = row;
            this.col = col;
        }
    }
}
