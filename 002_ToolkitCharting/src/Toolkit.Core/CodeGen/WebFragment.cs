/*
 * Carries a piece of web output: its content, MIME type and the resources it needs.
 */
namespace Toolkit.Core.CodeGen
{
    using System.Collections.Generic;
    using Toolkit.Resources;

    public class WebFragment
    {
        public string MimeType { get; set; }

        public object Value { get; set; }

        public IList<WebResource> Resources { get; set; }

        public WebFragment()
        {
            MimeType = string.Empty;
            Resources = new List<WebResource>();
        }
    }
}
