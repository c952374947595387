using System;
using System.Collections.Generic;

namespace evranex.com.magic.events
{
    /// <summary>
    /// The programs, opened from the reader, that still hold the book's files.
    /// </summary>
    public class ProblematicProcessesEventArgs : EventArgs
    {
        public List<string> ProblematicProcessNames { get; set; }
    }
}
