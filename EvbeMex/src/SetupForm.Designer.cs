using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// The registration dialog: the product code, a box for the key, OK and Cancel.
/// </summary>
internal sealed partial class SetupForm {
    private void InitializeComponent() {
        this.label1 = new Label();
        this.label2 = new Label();
        this.nameTextBox = new TextBox();
        this.OKButton = new Button();
        this.cancelButton = new Button();
        SuspendLayout();

        this.label1.AutoSize = true;
        this.label1.Location = new Point(12, 15);
        this.label1.Text = ResourceStrings.GetString(-99018622);

        this.nameTextBox.Location = new Point(15, 40);
        this.nameTextBox.Size = new Size(330, 20);

        this.label2.Location = new Point(12, 75);
        this.label2.Size = new Size(335, 40);
        this.label2.Text = ResourceStrings.GetString(-99018582) + GetProductCode();

        this.OKButton.Location = new Point(170, 125);
        this.OKButton.Size = new Size(80, 30);
        this.OKButton.Text = ResourceStrings.GetString(-99018502);
        this.OKButton.Click += new EventHandler(this.OKButton_Click);

        this.cancelButton.Location = new Point(265, 125);
        this.cancelButton.Size = new Size(80, 30);
        this.cancelButton.Text = ResourceStrings.GetString(-99018542);
        this.cancelButton.Click += new EventHandler(this.cancelButton_Click);

        this.ClientSize = new Size(360, 170);
        this.Controls.Add(this.label1);
        this.Controls.Add(this.nameTextBox);
        this.Controls.Add(this.label2);
        this.Controls.Add(this.OKButton);
        this.Controls.Add(this.cancelButton);
        this.Text = ResourceStrings.GetString(-99017870);
        ResumeLayout(false);
        PerformLayout();
    }

    /// <summary>
    /// The key goes to the licence check with this machine's code; a refused key, an empty one too,
    /// leaves the dialog open and says so.
    /// </summary>
    private void OKButton_Click(object sender, EventArgs e) {
        if (Licence.LicenceCheck.Register(GetProductCode(), nameTextBox.Text))
            Close();
        else
            label2.Text = ResourceStrings.GetString(-99018742);
    }

    private void cancelButton_Click(object sender, EventArgs e) {
        Close();
    }
}
