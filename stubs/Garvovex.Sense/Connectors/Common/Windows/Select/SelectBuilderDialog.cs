// Stand-in for the maker's connector SDK select builder dialog (Garvovex.Connectors.Common.Windows.Select):
// a window that builds a SELECT statement for the fields picked in it.
using System.Collections.Generic;
using System.Windows;
using Garvovex.Connectors.Common.Services;

namespace Garvovex.Connectors.Common.Windows.Select
{
    public class SelectBuilderDialog : Window
    {
        private readonly IQueryBuilderService queryBuilder;
        private readonly ISelectPropertiesOverrider propertiesOverrider;

        public SelectBuilderDialog(IQueryBuilderService queryBuilder, ISelectPropertiesOverrider propertiesOverrider)
        {
            this.queryBuilder = queryBuilder;
            this.propertiesOverrider = propertiesOverrider;
        }

        public IDictionary<string, string> Properties { get; } = new Dictionary<string, string>();

        public IList<string> SelectedFields { get; } = new List<string>();

        public string Statement
        {
            get
            {
                var properties = propertiesOverrider.Override(Properties);
                properties.TryGetValue("owner", out var owner);
                properties.TryGetValue("table", out var table);
                return queryBuilder.BuildSelect(owner, table, SelectedFields);
            }
        }
    }
}
