// Stand-in for the maker's connector SDK connection dialog contract (Garvovex.Connectors.Common.Windows.Connection).
using System.Collections.Generic;

namespace Garvovex.Connectors.Common.Windows.Connection
{
    /// <summary>
    /// The properties a connection dialog edits.
    /// </summary>
    public interface IConnectionDialogViewModel
    {
        IDictionary<string, string> Properties { get; set; }
    }
}
