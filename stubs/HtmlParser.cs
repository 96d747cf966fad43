// Stand-in for the Majestic12 HTMLparser: the open and close tags of HTML bytes, parsed by HtmlAgilityPack.
using System;
using System.Collections.Generic;
using System.Text;
using HtmlAgilityPack;

namespace Majestic12
{
    public enum HTMLchunkType { OpenTag, CloseTag }

    public sealed class HTMLchunk
    {
        public HTMLchunkType oType;
        public string sTag;
    }

    public sealed class HTMLparser : IDisposable
    {
        public bool bKeepRawHTML;
        public bool bAutoExtractBetweenTagsOnly;
        public bool bAutoMarkClosedTagsWithParamsAsOpen;
        private byte[] html;
        private Encoding encoding = Encoding.Default;
        private Queue<HTMLchunk> chunks;

        public void Init(byte[] data) { html = data; chunks = null; }

        public void SetEncoding(Encoding value) { encoding = value; chunks = null; }

        /// <summary>Chunk parameters are not kept, so the hash mode changes nothing here.</summary>
        public void SetChunkHashMode(bool hashMode) { }

        /// <summary>The next open or close tag in document order; null at the end.</summary>
        public HTMLchunk ParseNextTag()
        {
            if (chunks == null)
            {
                chunks = new Queue<HTMLchunk>();
                var document = new HtmlDocument();
                document.LoadHtml(encoding.GetString(html));
                Walk(document.DocumentNode);
            }
            return chunks.Count > 0 ? chunks.Dequeue() : null;
        }

        private void Walk(HtmlNode parent)
        {
            foreach (var node in parent.ChildNodes)
            {
                if (node.NodeType != HtmlNodeType.Element) continue;
                chunks.Enqueue(new HTMLchunk { oType = HTMLchunkType.OpenTag, sTag = node.Name });
                Walk(node);
                if (node.EndNode != null && node.EndNode != node) chunks.Enqueue(new HTMLchunk { oType = HTMLchunkType.CloseTag, sTag = node.Name });
            }
        }

        public void Dispose() { chunks = null; }
    }
}
