using Alvatec.IFAPI;
using Alvatec.InfiniteRunway.Core;
using IronPython.Hosting;
using Microsoft.Scripting.Hosting;

namespace Alvatec.InfiniteRunway
{
    /// <summary>
    /// Runs, as Python (IronPython), an API command that no method of the connection answers: the
    /// command's name is the code, each parameter is a variable of its name holding its text, and
    /// `core` is the simulator.
    /// </summary>
    public class PythonExecutor
    {
        static PythonExecutor instance;
        readonly ScriptEngine engine = Python.CreateEngine();

        public static PythonExecutor Instance
        {
            get { return instance ?? (instance = new PythonExecutor()); }
        }

        /// <summary>
        /// The value of the code's last expression; a name Python does not know raises its
        /// NameError.
        /// </summary>
        public object Run(string code, CallParameter[] parameters)
        {
            ScriptScope scope = this.engine.CreateScope();
            scope.SetVariable("core", InfiniteRunwayCore.Instance);
            foreach (CallParameter parameter in parameters)
            {
                scope.SetVariable(parameter.Name, parameter.Value);
            }
            return this.engine.Execute(code, scope);
        }
    }
}
