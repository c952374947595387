using System;
using evranex.com.magic.events;

namespace evranex.com.magic.vm
{
    /// <summary>
    /// Passes requests from the app to the view that holds a reader (open a book, save its data, find the programs it
    /// opened) and the reader's answers back to the app.
    /// </summary>
    public class BaseReaderManager
    {
        public event EventHandler<LaunchBookEventArgs> LaunchBookEvent;
        public event EventHandler SaveDataEvent;
        public event EventHandler CheckForProblematicProcessesEvent;
        public event EventHandler<DataSavedForceFullyEventArgs> DataForcefullySavedEvent;
        public event EventHandler<ProblematicProcessesEventArgs> ProblematicProcessesDataReceived;

        /// <summary>
        /// True while the open book holds data not yet sent to the server.
        /// </summary>
        public bool AllowDataSavingForcefully { get; set; }

        /// <summary>
        /// True once the book has opened programs that may still hold its files.
        /// </summary>
        public bool CheckForProblematicProcesses { get; set; }

        public void LaunchBook(LaunchBookEventArgs objBook)
        {
            LaunchBookEvent?.Invoke(this, objBook);
        }

        /// <summary>
        /// Asks the reader to send its unsaved data now; the answer comes in DataForcefullySavedEvent.
        /// </summary>
        public void SaveDataForcefully()
        {
            SaveDataEvent?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Asks the reader which of the programs it opened still run; the answer comes in ProblematicProcessesDataReceived.
        /// </summary>
        public void GetProblematicProcesses()
        {
            CheckForProblematicProcessesEvent?.Invoke(this, EventArgs.Empty);
        }

        public void SendDataForcefullySavedEvent(DataSavedForceFullyEventArgs e)
        {
            DataForcefullySavedEvent?.Invoke(this, e);
        }

        public void SendGetProblematicProcessesList(ProblematicProcessesEventArgs e)
        {
            ProblematicProcessesDataReceived?.Invoke(this, e);
        }
    }
}
