// Stand-in for Geckofx's Gecko.IO.MimeInputStream: the headers and body of a request, which the stand-in browser does
// not send.

namespace Gecko.IO
{
    public class MimeInputStream
    {
        public static MimeInputStream Create()
        {
            return new MimeInputStream();
        }

        public bool AddContentLength { get; set; }

        public void AddHeader(string strName, string strValue)
        {
        }

        public void SetData(string strData)
        {
        }
    }
}
