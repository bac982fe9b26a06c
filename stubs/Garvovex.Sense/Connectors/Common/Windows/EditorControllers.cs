// Stand-in for the maker's connector SDK editor controllers (Garvovex.Connectors.Common.Windows).
using System.Windows;
using Unity;

namespace Garvovex.Connectors.Common.Windows
{
    public interface IEditorController
    {
        /// <summary>
        /// The edited result, or null when the dialog is closed without confirming.
        /// </summary>
        string Edit(string connectString);
    }

    /// <summary>
    /// Shows the select builder dialog for the connection.
    /// </summary>
    public class DefaultEditorController : IEditorController
    {
        private readonly IUnityContainer container;

        public DefaultEditorController(IUnityContainer container)
        {
            this.container = container;
        }

        public string Edit(string connectString)
        {
            var dialog = (Select.SelectBuilderDialog)container.Resolve<Window>("SelectBuilderDialog");
            return dialog.ShowDialog() == true ? dialog.Statement : null;
        }
    }
}
