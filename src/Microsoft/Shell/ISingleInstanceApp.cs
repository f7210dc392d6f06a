using System.Collections.Generic;

namespace Microsoft.Shell
{
    /// <summary>
    /// Interface that should be implemented by the Application in
    /// order to enable single instance behaviour
    /// </summary>
    public interface ISingleInstanceApp
    {
        bool SignalExternalCommandLineArgs(IList<string> args);
    }
}
