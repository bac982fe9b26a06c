using System.Collections.Generic;
using System.Windows;
using Garvovex.Connectors.Common.Services;
using Garvovex.Connectors.Common.Windows;
using Garvovex.Connectors.Common.Windows.Connection;
using Unity;

namespace Garvovex.Connectors.Odbc.Windows
{
    public class ConnectionDialogViewModel : IConnectionDialogViewModel
    {
        public IDictionary<string, string> Properties { get; set; }
    }

    /// <summary>
    /// The window that edits the connection properties held by its view model.
    /// </summary>
    public class EditConnectionDialog : Window
    {
        public EditConnectionDialog(IConnectionDialogViewModel viewModel)
        {
            ViewModel = viewModel;
        }

        public IConnectionDialogViewModel ViewModel { get; }
    }

    /// <summary>
    /// Shows the connection dialog on the connect string's properties; the edited connect string
    /// when it is confirmed, else null.
    /// </summary>
    public class CustomConnectionEditorController : IEditorController
    {
        private readonly IUnityContainer container;
        private readonly IPropertiesEditingAdapter propertiesEditingAdapter;
        private readonly IConnectionDialogViewModel viewModel;

        public CustomConnectionEditorController(IUnityContainer container, IPropertiesEditingAdapter propertiesEditingAdapter, IConnectionDialogViewModel viewModel)
        {
            this.container = container;
            this.propertiesEditingAdapter = propertiesEditingAdapter;
            this.viewModel = viewModel;
        }

        public string Edit(string connectString)
        {
            viewModel.Properties = propertiesEditingAdapter.ToProperties(connectString);
            var dialog = container.Resolve<Window>("ConnectionDialog");
            return dialog.ShowDialog() == true ? propertiesEditingAdapter.ToConnectString(viewModel.Properties) : null;
        }
    }
}
