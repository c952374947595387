using System;

namespace evranex.com.magic.events
{
    /// <summary>
    /// The percentage a circular progress bar is to show.
    /// </summary>
    public class CpbPercentageEventArgs : EventArgs
    {
        public CpbPercentageEventArgs(int iPercentage)
        {
            CpbPercentageValue = iPercentage;
        }

        public int CpbPercentageValue { get; private set; }
    }
}
