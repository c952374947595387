// Stand-in for Geckofx's DOM classes (GeckoDocument, GeckoNode): a document holding an empty head and body whose
// nodes keep their text and children. Nothing is parsed or run.
using System.Collections.Generic;
using System.Linq;

namespace Gecko
{
    public class GeckoNode
    {
        public GeckoNode(string strTagName)
        {
            TagName = strTagName;
        }

        public string TagName { get; private set; }
        public string TextContent { get; set; }
        public List<GeckoNode> ChildNodes { get; } = new List<GeckoNode>();

        public GeckoNode AppendChild(GeckoNode objChild)
        {
            ChildNodes.Add(objChild);
            return objChild;
        }

        public GeckoNode RemoveChild(GeckoNode objChild)
        {
            ChildNodes.Remove(objChild);
            return objChild;
        }
    }

    public class GeckoDocument : GeckoNode
    {
        public GeckoDocument() : base("#document")
        {
            AppendChild(new GeckoNode("head"));
            AppendChild(new GeckoNode("body"));
        }

        public GeckoNode CreateElement(string strTagName)
        {
            return new GeckoNode(strTagName);
        }

        public IEnumerable<GeckoNode> GetElementsByTagName(string strTagName)
        {
            return ChildNodes.Where(objNode => objNode.TagName == strTagName);
        }
    }
}
