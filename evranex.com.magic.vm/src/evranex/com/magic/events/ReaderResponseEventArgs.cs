using System;

namespace evranex.com.magic.events
{
    /// <summary>
    /// Data for the reader: its script function ResponseFunction is called with Data written as JSON.
    /// </summary>
    public class ReaderResponseEventArgs : EventArgs
    {
        public ReaderResponseEventArgs(string strResponseFunction, object objData)
        {
            ResponseFunction = strResponseFunction;
            Data = objData;
        }

        public string ResponseFunction { get; private set; }
        public object Data { get; private set; }
    }
}
