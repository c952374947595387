using System;
using evranex.com.magic.constants;

namespace evranex.com.magic.events
{
    /// <summary>
    /// Annotation data for the reader: its script function ResponseFunction is called with Data, written as DataType says.
    /// </summary>
    public class AnnotationResponseEventArgs : EventArgs
    {
        public AnnotationResponseEventArgs(string strResponseFunction, JSPropertyType objDataType, string strData)
        {
            ResponseFunction = strResponseFunction;
            DataType = objDataType;
            Data = strData;
        }

        public string ResponseFunction { get; private set; }
        public JSPropertyType DataType { get; private set; }
        public string Data { get; private set; }
    }
}
