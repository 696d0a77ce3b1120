/*
 * Declares a TreeNodeChangedHandle delegate taking a sender and plain EventArgs.
 */
using System;
using System.Windows.Forms;

namespace VELTALIX.Framework.Controls
{
    public delegate void TreeNodeChangedHandle(object sender, EventArgs args);
}
