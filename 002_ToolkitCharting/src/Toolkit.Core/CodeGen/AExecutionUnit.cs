namespace Toolkit.Core.CodeGen
{
    using System.Collections.Generic;
    using System.Xml.Linq;

    /// <summary>
    /// A unit the operator engine runs: it parses its XML, reads its Input and adds its results to its Output.
    /// </summary>
    public interface IExecutionUnit
    {
        List<object> Input { get; }

        List<object> Output { get; }

        Context Context { get; set; }

        void Execute();

        void ParseFromXml(XElement elm);
    }

    public abstract class AExecutionUnit : IExecutionUnit
    {
        #region Properties

        public List<object> Input { get; private set; }

        public List<object> Output { get; private set; }

        public Context Context { get; set; }

        #endregion

        #region Constructor

        protected AExecutionUnit()
        {
            Input = new List<object>();
            Output = new List<object>();
            Context = new Context();
        }

        #endregion

        #region Operation

        public abstract void Execute();

        public abstract void ParseFromXml(XElement elm);

        #endregion
    }
}
