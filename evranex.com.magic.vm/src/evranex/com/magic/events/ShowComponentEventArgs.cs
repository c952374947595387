using System;
using evranex.com.magic.enums;

namespace evranex.com.magic.events
{
    public class ShowComponentEventArgs : EventArgs
    {
        public ShowComponentEventArgs(Component type)
        {
            Type = type;
        }

        /// <summary>
        /// The component to bring to the front.
        /// </summary>
        public Component Type { get; private set; }
    }
}
