// Stand-in for Geckofx's Gecko.IO.MimeInputStream: the headers and body of a request, kept as given.
using System.Collections.Generic;

namespace Gecko.IO
{
    public class MimeInputStream
    {
        public static MimeInputStream Create()
        {
            return new MimeInputStream();
        }

        public Dictionary<string, string> Headers { get; } = new Dictionary<string, string>();
        public bool AddContentLength { get; set; }
        public string Data { get; private set; }

        public void AddHeader(string strName, string strValue)
        {
            Headers[strName] = strValue;
        }

        public void SetData(string strData)
        {
            Data = strData;
        }
    }
}
