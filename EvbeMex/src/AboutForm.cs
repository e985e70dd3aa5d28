/*
 * A sealed Windows Forms form whose constructor does nothing.
 */
using System.Windows.Forms;

internal sealed class AboutForm : Form {
    public AboutForm() {
    }
}
