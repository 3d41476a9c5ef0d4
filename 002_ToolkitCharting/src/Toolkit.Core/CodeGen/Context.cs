/*
 * Holds the culture, web and runtime settings shared by one run and fills them from a definition.
 * The constructor gives each part a fresh object, with the invariant culture as the default.
 * ProcessConfigObj and ProcessArguments each return the same instance so they can be chained.
 * ProcessConfigObj should run first, because ProcessArguments formats each argument with whatever
 * culture is set at that moment.
 */
namespace Toolkit.Core.CodeGen
{
    using System;
    using System.Globalization;

    public class Context
    {
        #region Properties

        public LangContext Lang { get; private set; }

        public WebContext Web { get; private set; }

        public RuntimeContext Runtime { get; private set; }

        #endregion

        #region Constructor

        public Context()
        {
            Lang = new LangContext();
            Web = new WebContext();
            Runtime = new RuntimeContext();
        }

        #endregion

        #region Processing

        /// <summary>
        /// Only the culture key is read and all other entries are ignored; an unknown culture name
        /// makes GetCultureInfo throw.
        /// </summary>
        public Context ProcessConfigObj(ConfigObj config)
        {
            string culture;
            if (config.TryGetValue(ConfigObj.KEY_CULTURE, out culture))
            {
                Lang.Culture = CultureInfo.GetCultureInfo(culture);
            }

            return this;
        }

        /// <summary>
        /// Binds argument i to the parameter at index i, so arguments are matched by position and
        /// never by name.
        /// </summary>
        public Context ProcessArguments(object[] args)
        {
            for (int i = 0; i < args.Length; i++)
            {
                // The parameter list must already hold at least as many entries as there are
                // arguments, or the indexer throws. For example, with a German culture the double
                // 1.5 is stored as "1,5".
                Runtime.Params[i].Value = Convert.ToString(args[i], Lang.Culture);
            }

            return this;
        }

        #endregion
    }

    public class LangContext
    {
        public CultureInfo Culture { get; set; }

        public LangContext()
        {
            Culture = CultureInfo.InvariantCulture;
        }
    }

    public class WebContext
    {
        public string UserAgent { get; set; }
    }

    public class RuntimeContext
    {
        public ParamSet Params { get; private set; }

        public RuntimeContext()
        {
            Params = new ParamSet();
        }
    }
}
