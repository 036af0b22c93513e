/*
 * Delegate type for handlers taking a sender and mouse event arguments.
 */
using System.Windows.Forms;

namespace eSync
{
    public delegate void ShowPopupMenuEventHandler(object sender, MouseEventArgs e);
}
