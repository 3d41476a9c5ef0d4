/*
 * Type descriptors for runtime values: each subclass only carries the keyword it prints, the same
 * keyword TypeStringParser accepts, and code tells types apart by their class, as
 * ValueStringParser's switch does.
 */
namespace Toolkit.Runtime.Types
{
    public abstract class AType
    {
        private readonly string _Name;

        protected AType(string name)
        {
            _Name = name;
        }

        public override string ToString()
        {
            return _Name;
        }
    }

    public class TUndef : AType
    {
        public TUndef() : base("undef")
        {
        }
    }

    public class TString : AType
    {
        public TString() : base("string")
        {
        }
    }

    public class TInt : AType
    {
        public TInt() : base("int")
        {
        }
    }

    public class TFloat : AType
    {
        public TFloat() : base("float")
        {
        }
    }

    public class TDate : AType
    {
        public TDate() : base("date")
        {
        }
    }
}
