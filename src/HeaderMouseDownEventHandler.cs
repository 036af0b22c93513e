/*
 * Delegate type for handlers taking a sender and mouse event arguments.
 */
using System;
using System.Windows.Forms;

namespace eSync
{
    public delegate void HeaderMouseDownEventHandler(Object sender, MouseEventArgs e);

}
