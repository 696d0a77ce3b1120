namespace EVRILIO.UI.Common
{
	/// <summary>
	/// The merge mode a CustomerizeMergeMode callback gives for a grid cell (no caller names a mode yet).
	/// </summary>
	public enum MergeModeEnum
	{
	}
}
