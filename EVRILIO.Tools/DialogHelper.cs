/*
 * A class with no members besides a public parameterless constructor.
 */
namespace EVRILIO.Tools
{
    using System.Windows.Forms;

    public class DialogHelper
	{
		public DialogHelper()
		{
		}
	}

}
