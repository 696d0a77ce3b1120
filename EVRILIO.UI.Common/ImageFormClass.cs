/*
 * Sets a bitmap as a control's background and stretches it to fill the control.
 */
using System.Drawing;
using System.Windows.Forms;

namespace EVRILIO.UI.Common
{

public static class ImageFormClass
{
	/// <summary>
	/// 定义窗体图片
	/// </summary>
	public static void SetPanelBackImage(System.Windows.Forms.Control torl, Bitmap bmap)
	{
		torl.BackgroundImage = bmap;
		// Stretch scales the image to the control's size without keeping its aspect ratio.
		torl.BackgroundImageLayout = ImageLayout.Stretch;
	}
}
}
