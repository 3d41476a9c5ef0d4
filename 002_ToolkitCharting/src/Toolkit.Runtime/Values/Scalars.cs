/*
 * Scalar runtime values: each holds one .NET value, set only by its constructor, and overrides the
 * conversions that make sense for it; ToString prints a literal form (quoted strings, round-trip
 * floats, Date constructor calls), while String gives plain text.
 */
namespace Toolkit.Runtime.Values
{
    using System;
    using System.Globalization;

    public class VUndef : AValue
    {
        public override string String()
        {
            // Undef's plain text is null, while its printed form is the word null.
            return null;
        }

        public override string ToString()
        {
            return "null";
        }
    }

    public class VString : AValue
    {
        public string Value { get; private set; }

        public VString(string value)
        {
            Value = value;
        }

        public override string String()
        {
            return Value;
        }

        public override string ToString()
        {
            // Backslashes are escaped first so that the escapes added after them are not doubled;
            // it's prints as 'it\'s'.
            return "'" + Value.Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", "\\r").Replace("\n", "\\n") + "'";
        }
    }

    public class VInt : AValue
    {
        public int Value { get; private set; }

        public VInt(int value)
        {
            Value = value;
        }

        public override int Int()
        {
            return Value;
        }

        public override float Float()
        {
            // Widening to float can round integers larger than 2^24.
            return Value;
        }

        public override string ToString()
        {
            return Value.ToString(CultureInfo.InvariantCulture);
        }
    }

    public class VFloat : AValue
    {
        public float Value { get; private set; }

        public VFloat(float value)
        {
            Value = value;
        }

        public override int Int()
        {
            // The cast truncates toward zero: 2.9 gives 2 and -2.9 gives -2.
            return (int)Value;
        }

        public override float Float()
        {
            return Value;
        }

        public override string ToString()
        {
            // Round-trip format, so parsing the text back gives the same float.
            return Value.ToString("R", CultureInfo.InvariantCulture);
        }
    }

    public class VDate : AValue
    {
        public DateTime Value { get; private set; }

        public VDate(DateTime value)
        {
            Value = value;
        }

        public override DateTime Date()
        {
            return Value;
        }

        public override string String()
        {
            // Plain text uses the sortable form yyyy-MM-ddTHH:mm:ss.
            return Value.ToString("s", CultureInfo.InvariantCulture);
        }

        public override string ToString()
        {
            // The month is printed zero-based, as the JavaScript Date constructor expects, so
            // March prints 2; milliseconds are dropped.
            return string.Format(CultureInfo.InvariantCulture, "new Date({0}, {1}, {2}, {3}, {4}, {5})", Value.Year, Value.Month - 1, Value.Day, Value.Hour, Value.Minute, Value.Second);
        }
    }
}
