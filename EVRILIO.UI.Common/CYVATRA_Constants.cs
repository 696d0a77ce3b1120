/*
 * Declares callback delegates for per-cell merge mode, ignore checks and merged-range styling on
 * an LYFlexGrid, plus a two-value enum.
 */
using System.Windows.Forms;
using VELTALIX.Framework.Controls;
using C1.Win.C1FlexGrid;

namespace EVRILIO.UI.Common
{
	public delegate MergeModeEnum CustomerizeMergeMode(LYFlexGrid flex, int RowIndex, int ColIndex);

	public delegate bool CustomerizeIgnoreMode(LYFlexGrid flex, int RowIndex, int ColIndex);

	public delegate void CustomerizeMergeRangeStyle(CellRange MergeRange);

	public enum CodeSet
	{
		CodeA,
		CodeB
	}
}
