/*
 * Builds text in a buffer and replaces literal strings in it. When rendering, it can strip any
 * placeholders that are still left. Placeholders are located only when ToString runs, and only if
 * removeUnreplaced was set.
 */
namespace Toolkit.Core.Utils
{
    using System.Text;
    using System.Text.RegularExpressions;

    /// <summary>
    /// A text template whose placeholders, written between an opening and a closing mark, are replaced in place.
    /// </summary>
    public class FastStringReplace
    {
        #region Fields

        private readonly StringBuilder _Buffer = new StringBuilder();
        private readonly Regex _Placeholder;
        private readonly bool _RemoveUnreplaced;

        #endregion

        #region Constructor

        public FastStringReplace(string open, string close, bool removeUnreplaced)
        {
            // The lazy match ends at the first closing mark. With "{{" and "}}", "{{a}}x{{b}}"
            // yields two matches instead of one. Because '.' does not match a newline, a
            // placeholder that spans lines is left in place.
            _Placeholder = new Regex(Regex.Escape(open) + ".*?" + Regex.Escape(close));
            _RemoveUnreplaced = removeUnreplaced;
        }

        #endregion

        #region Methods

        public void Append(string text)
        {
            _Buffer.Append(text);
        }

        public bool Contains(string text)
        {
            // Materialises the whole buffer on each call, so each call costs time proportional to
            // the buffer's length.
            return _Buffer.ToString().Contains(text);
        }

        public void Replace(string oldText, string newText)
        {
            // Replaces every literal occurrence in the buffer and ignores the placeholder marks.
            _Buffer.Replace(oldText, newText);
        }

        public override string ToString()
        {
            // The buffer itself is never changed; stripping applies only to the returned string.
            return _RemoveUnreplaced ? _Placeholder.Replace(_Buffer.ToString(), string.Empty) : _Buffer.ToString();
        }

        #endregion
    }
}
