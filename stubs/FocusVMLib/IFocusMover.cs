// Stand-in for FocusVMLib's IFocusMover: a view model that asks its view to move the keyboard
// focus to the control bound to a named property.
using System;

namespace FocusVMLib
{
    public interface IFocusMover
    {
        event EventHandler<MoveFocusEventArgs> MoveFocus;
    }
}
