/*
 * Declares a Required flag and a Verify method returning ValidationResult.
 */
using System.Windows.Forms;

namespace VELTALIX.Framework.Controls
{
    public interface IRequireValidation
    {
        bool Required { get; set; }

        ValidationResult Verify();
    }
}
