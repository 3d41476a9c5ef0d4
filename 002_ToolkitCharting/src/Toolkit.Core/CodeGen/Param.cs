/*
 * Declares a named parameter with a default value, parsed from XML, plus an ordered list of
 * parameters. Value stays unset until an argument is bound to the parameter.
 */
namespace Toolkit.Core.CodeGen
{
    using System.Collections.Generic;
    using System.Xml.Linq;
    using Toolkit.Core.Extensions;

    public class Param
    {
        #region Constants

        public const string XML_ATT_NAME = "name";
        public const string XML_ATT_DEFAULT = "default";

        #endregion

        #region Properties

        public string Name { get; set; }

        public string DefaultValue { get; set; }

        /// <summary>
        /// The bound argument; <c>null</c> while the default value stands.
        /// </summary>
        public string Value { get; set; }

        #endregion

        #region XML

        public void ParseFromXml(XElement elm, string ns, string name)
        {
            elm.VerifyName(ns, name);
            Name = elm.ParseRequiredAttribute_String(null, XML_ATT_NAME);
            // A missing default attribute becomes the empty string, so DefaultValue is never null
            // after parsing.
            DefaultValue = elm.ParseOptionalAttribute_String(null, XML_ATT_DEFAULT, string.Empty);
        }

        #endregion
    }

    /// <summary>
    /// Order matters: arguments are bound to parameters by index.
    /// </summary>
    public class ParamSet : List<Param>
    {
    }
}
