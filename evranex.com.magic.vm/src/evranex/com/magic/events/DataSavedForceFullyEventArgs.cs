using System;

namespace evranex.com.magic.events
{
    /// <summary>
    /// The answer to a forced save of the open book's data.
    /// </summary>
    public class DataSavedForceFullyEventArgs : EventArgs
    {
        public DataSavedForceFullyEventArgs(bool bDataSavingWasRequired)
        {
            DataSavingWasRequired = bDataSavingWasRequired;
        }

        /// <summary>
        /// True when the book held unsaved data that had to be sent.
        /// </summary>
        public bool DataSavingWasRequired { get; private set; }
    }
}
