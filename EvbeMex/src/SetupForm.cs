/*
 * Settings form built from designer controls on top of the shared base. Closing it always sends
 * the session back to the pause menu, clears the current type and stops animation. Disposing it
 * also releases the designer container.
 */
using System.ComponentModel;
using System.Windows.Forms;

internal sealed partial class SetupForm : GameFormBase {
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Button OKButton;
    private System.Windows.Forms.TextBox nameTextBox;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Button cancelButton;

    public SetupForm(CubeRenderer2 context) : base(context) {
        // Assigned again because the base constructor returns before setting Context when graphics
        // start-up fails.
        this.Context = context;
        InitializeComponent();
    }


    /// <summary>
    /// No base call, so Closing handlers are not raised; e.Cancel is left as it is.
    /// </summary>
    protected override void OnClosing(CancelEventArgs e) {
        Context.GetSettings().SetNextForm(typeof(PauseMenuScreen));
        Context.GetSettings().SetCurrentType(null);
        Context.SetAnimating(false);
    }

    protected override void Dispose(bool disposing) {
        if (disposing && (components != null)) {
            components.Dispose();
        }
        base.Dispose(disposing);
    }
}
