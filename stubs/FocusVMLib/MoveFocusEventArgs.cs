// Stand-in for FocusVMLib's MoveFocusEventArgs: names the property whose control gets the focus.
using System;

namespace FocusVMLib
{
    public class MoveFocusEventArgs : EventArgs
    {
        public MoveFocusEventArgs(string focusedProperty)
        {
            FocusedProperty = focusedProperty;
        }

        public string FocusedProperty { get; private set; }
    }
}
