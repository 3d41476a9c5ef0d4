/*
 * Base of runtime values: factories for common scalars, and conversion methods that subclasses
 * override for the targets they support; the remaining conversions throw InvalidCastException,
 * naming the value's printed form and the target type.
 */
namespace Toolkit.Runtime.Values
{
    using System;

    public abstract class AValue
    {
        #region Factories

        public static AValue Undef()
        {
            return new VUndef();
        }

        public static AValue String(string value)
        {
            return new VString(value);
        }

        public static AValue Float(float value)
        {
            return new VFloat(value);
        }

        #endregion

        #region Conversions

        /// <summary>
        /// Defaults to the printed form, so containers convert to their literal text.
        /// </summary>
        public virtual string String()
        {
            return ToString();
        }

        public virtual int Int()
        {
            throw _NotConvertible("int");
        }

        public virtual float Float()
        {
            throw _NotConvertible("float");
        }

        public virtual DateTime Date()
        {
            throw _NotConvertible("date");
        }

        private Exception _NotConvertible(string type)
        {
            return new InvalidCastException(string.Format("value {0} is not convertible to {1}", ToString(), type));
        }

        #endregion
    }
}
