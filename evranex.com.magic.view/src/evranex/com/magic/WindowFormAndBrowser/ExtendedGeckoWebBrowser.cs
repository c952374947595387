/*
 * Runs JavaScript in the hosted Gecko page by adding a script element to the document head.
 * ExecuteScript adds the element and removes it at once, while AddExternalInterface and
 * OverrideAlert leave theirs in place. The replacement alert calls
 * ExternalInterface.dispatchMessageEvent, so AddExternalInterface must have run on the same
 * document before the page calls alert, or the call fails in the page.
 */
using System;
using System.Text;
using Gecko;
using System.Linq;

namespace evranex.com.magic.WindowFormAndBrowser
{
    public class ExtendedGeckoWebBrowser : GeckoWebBrowser
    {
        /// <summary>
        /// Creates the element from the current Document. If the page has no head, First throws,
        /// the exception is swallowed, and the element is returned without being attached.
        /// </summary>
        protected GeckoNode AddScript(string strScript)
        {
            GeckoNode objScript = this.Document.CreateElement("script");

            try
            {
                objScript.TextContent = strScript;

                // Appending the element to head is what makes the browser run its text.
                this.Document.GetElementsByTagName("head").First().AppendChild(objScript);
            }
            catch (Exception ex)
            {
            }


            return objScript;
        }

        /// <summary>
        /// Takes the element back out of head. An element that was never attached, or a missing
        /// head, throws inside the try and is ignored.
        /// </summary>
        protected void RemoveScript(GeckoNode objScript)
        {
            try
            {
                this.Document.GetElementsByTagName("head").First().RemoveChild(objScript);
            }
            catch (Exception ex)
            {
            }
        }

        public void ExecuteScript(string strScript)
        {
            try
            {
                GeckoNode objScript = this.AddScript(strScript);

                // Removing the element only detaches it from the DOM. Globals the script declared
                // stay defined in the page, so this suits one-off statements.
                this.RemoveScript(objScript);
            }
            catch (Exception ex)
            {
            }
        }

        public void AddExternalInterface()
        {
            StringBuilder sbScript = new StringBuilder();

            sbScript.Append("var ExternalInterface={};");

            sbScript.Append("ExternalInterface.dispatchMessageEvent=function(strType, strData) {");
            sbScript.Append("var event=document.createEvent('MessageEvent');");

            // Uses the older initMessageEvent where the engine provides it. Otherwise it builds
            // the event with the MessageEvent constructor, which here is neither bubbling nor
            // cancelable.
            sbScript.Append("if (event.initMessageEvent) {");
            sbScript.Append(@"var origin = window.location.protocol + '//' + window.location.host;");
            sbScript.Append(@"event.initMessageEvent(strType, true, true, strData, origin, 1234, window, null);");
            sbScript.Append("} else {");
            sbScript.Append("event = new MessageEvent(strType, {");
            sbScript.Append("'view': window,");
            sbScript.Append("'bubbles': false,");
            sbScript.Append("'cancelable': false,");
            sbScript.Append("'data': strData");
            sbScript.Append("});}");
            // The event is dispatched on document, so page code must listen on document for the
            // type name passed as strType.
            sbScript.Append("document.dispatchEvent(event);}");

            this.AddScript(sbScript.ToString());
        }

        public void OverrideAlert()
        {
            // Declaring a global function named alert replaces the page's alert. Each message is
            // sent as an "alert" message event carrying its string form.
            string strOverride = @"function alert(msg){ExternalInterface.dispatchMessageEvent(""alert"",msg.toString());}";

            this.AddScript(strOverride);
        }
    }
}
