/*
 * Holds the settings for rendering a chart (size, output MIME type, HTML wrapping and content,
 * timestamp placement and caching) and the query-string parameter names that can override them.
 * The constructor fills in the defaults: 640x480, "text/html", a fragment container, auto content,
 * no timestamp and caching on. ParseFromQueryString is called once per name/value pair. It
 * lowercases the name and compares it with the QSParam_* names, storing the value in the first
 * property that matches. If no name matches it returns false, and the caller decides what to do
 * with the pair.
 */
using System.Collections.Generic;
using Toolkit.Core.Extensions;

namespace Toolkit.Charting.Model
{
    public class RenderOptions
    {
        #region Constants

        public const string DEFAULT_QS_PARAMETER_CHART_HTML_CONTAINER = "_hc";
        /// <summary>
        /// ParseFromQueryString stores the value of this parameter in HtmlContent, not in MimeType.
        /// </summary>
        public const string DEFAULT_QS_PARAMETER_CHART_HTML_MIMETYPE = "_ht";

        public const string DEFAULT_QS_PARAMETER_CHART_WIDTH = "_w";
        public const string DEFAULT_QS_PARAMETER_CHART_HEIGHT = "_h";
        public const string DEFAULT_QS_PARAMETER_CHART_MIMETYPE = "_t";
        /// <summary>
        /// The "_ts" parameter is read through QSParam_TimeSpan and sets TimeStamp.
        /// </summary>
        public const string DEFAULT_QS_PARAMETER_CHART_TIMESTAMP = "_ts";
        public const string DEFAULT_QS_PARAMETER_CACHE = "_cache";
        public const string DEFAULT_QS_PARAMETER_DUMMY_CACHE = "_unique";

        public const int DEFAULT_CHART_WIDTH = 640;
        public const int DEFAULT_CHART_HEIGHT = 480;
        public const bool DEFAULT_CACHE = true;

        /// <summary>
        /// These are the values meant for HtmlContainer. ParseFromQueryString stores any string as
        /// given and does not check it against this set.
        /// </summary>
        public const string HTML_CONTAINER_HTML4 = "h4";
        public const string HTML_CONTAINER_HTML5 = "h5";
        public const string HTML_CONTAINER_FRAGMENT = "frag";
        public const string HTML_CONTAINER_NONE = "none";

        /// <summary>
        /// These are the values meant for HtmlContent. Like the container values, they are not
        /// checked on parsing.
        /// </summary>
        public const string HTML_CONTENT_IMAGE_TAG = "img";
        public const string HTML_CONTENT_AUTO = "auto";
        public const string HTML_CONTENT_PROVIDER = "provider";

        /// <summary>
        /// These are the values meant for TimeStamp. The default is TIMESTAMP_NONE.
        /// </summary>
        public const string TIMESTAMP_TOP = "top";
        public const string TIMESTAMP_BOTTOM = "bottom";
        public const string TIMESTAMP_NONE = "none";
        #endregion

        #region Properties

        public int Width { get; set; }

        public int Height { get; set; }

        public string MimeType { get; set; }

        public string HtmlContainer { get; set; }

        public string HtmlContent { get; set; }

        public string HtmlCssClass { get; set; }

        public string TimeStamp { get; set; }

        public bool Cache { get; set; }

        public string RawUrl { get; set; }

        public string Url { get; set; }

        /// <summary>
        /// The parameter names can be changed. Because the incoming name is lowercased before the
        /// comparison, a name set here with any uppercase letter can never match.
        /// </summary>
        public string QSParam_Width { get; set; }

        public string QSParam_Height { get; set; }

        public string QSParam_MimeType { get; set; }

        public string QSParam_HtmlContainer { get; set; }

        public string QSParam_HtmlMimeType { get; set; }

        public string QSParam_TimeSpan { get; set; }

        public string QSParam_Cache { get; set; }

        #endregion

        #region Additional Parameters

        /// <summary>
        /// The constructor makes this a SortedDictionary, so entries are kept in key order. No code
        /// shown here fills it.
        /// </summary>
        public IDictionary<string, string> QueryString { get; set; }

        #endregion

        #region Constructor

        public RenderOptions()
        {
            Width = DEFAULT_CHART_WIDTH;
            Height = DEFAULT_CHART_HEIGHT;
            MimeType = "text/html";
            TimeStamp = TIMESTAMP_NONE;
            Cache = DEFAULT_CACHE;
            HtmlContainer = HTML_CONTAINER_FRAGMENT;
            HtmlContent = HTML_CONTENT_AUTO;

            QSParam_HtmlContainer = DEFAULT_QS_PARAMETER_CHART_HTML_CONTAINER;
            QSParam_HtmlMimeType = DEFAULT_QS_PARAMETER_CHART_HTML_MIMETYPE;
            QSParam_Width = DEFAULT_QS_PARAMETER_CHART_WIDTH;
            QSParam_Height = DEFAULT_QS_PARAMETER_CHART_HEIGHT;
            QSParam_MimeType = DEFAULT_QS_PARAMETER_CHART_MIMETYPE;
            QSParam_TimeSpan = DEFAULT_QS_PARAMETER_CHART_TIMESTAMP;
            QSParam_Cache = DEFAULT_QS_PARAMETER_CACHE;

            RawUrl = string.Empty;
            Url = string.Empty;
            QueryString = new SortedDictionary<string, string>();
        }

        #endregion

        #region Options parsing

        public bool ParseFromQueryString(string name, string value)
        {
            // A null name throws here. Because of the lowercasing, "_W" and "_w" both select
            // Width.
            string name_lowercase = name.ToLower();
            bool parsed = true;

            if (name_lowercase == QSParam_Width)
            {
                this.Width = value.ParseRequiredValue_Int();
            }
            else if (name_lowercase == QSParam_Height)
            {
                this.Height = value.ParseRequiredValue_Int();
            }
            else if (name_lowercase == QSParam_MimeType)
            {
                // The value is stored exactly as given and is not checked. It is expected to be a
                // full MIME type such as "image/png"; TypeConverter can map that to the short
                // name.
                this.MimeType = value;
            }
            else if (name_lowercase == QSParam_HtmlContainer)
            {
                this.HtmlContainer = value;
            }
            else if (name_lowercase == QSParam_HtmlMimeType)
            {
                this.HtmlContent = value;
            }
            else if (name_lowercase == QSParam_TimeSpan)
            {
                this.TimeStamp = value;
            }
            else if (name_lowercase == QSParam_Cache)
            {
                this.Cache = value.ParseRequiredValue_Bool();
            }
            else
            {
                // A name that matches nothing leaves every property unchanged.
                parsed = false;
            }

            return parsed;
        }

        #endregion
    }
}
