// Stand-in for WPF's System.Windows.Window: no display exists here, so a dialog closes unconfirmed.
namespace System.Windows
{
    public class Window
    {
        public Window()
        {
        }

        public bool? ShowDialog()
        {
            return false;
        }
    }
}
