/*
 * Shows an about dialog over the game with a read-only product code, filled from GetProductCode,
 * and three buttons: close, open a web page built from that code, or go to setup. Each button path
 * ends in Close. OnClosing then picks the next form from what the setup button stored, clears the
 * current type and stops the renderer's animation.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using System.Drawing;

sealed class AboutForm2 : GameFormBase
{

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Label labelAction;
    private System.Windows.Forms.TextBox textBoxCode;
    private System.Windows.Forms.Button buttonClose;
    private System.Windows.Forms.Button buttonWebsite;
    private System.Windows.Forms.Button buttonSetup;
    private System.Windows.Forms.Label labelMessage;
    #region constructor/destructor
    public AboutForm2(CubeRenderer2 r) : base(r)
    {
        Context = r;

        InitializeComponent();

        textBoxCode.Text = GetProductCode();

        // Centres the message label horizontally at y 10. It runs after InitializeComponent has
        // set the label's text and size; for example, a form 322 wide and a label 243 wide give X
        // = 161 - 121 = 40.
        labelMessage.Location = new Point(this.Width / 2 - labelMessage.Width / 2, 10);
    }

    #endregion

    #region Windows Form Designer generated code
    protected override void Dispose(bool disposing)
    {

        if (disposing)
        {
            if (components != null)
            {
                components.Dispose();
            }
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {

        this.labelAction = new System.Windows.Forms.Label();
        this.textBoxCode = new System.Windows.Forms.TextBox();
        this.buttonClose = new System.Windows.Forms.Button();
        this.buttonWebsite = new System.Windows.Forms.Button();
        this.buttonSetup = new System.Windows.Forms.Button();
        this.labelMessage = new System.Windows.Forms.Label();
        SuspendLayout();

        this.labelAction.AutoSize = true;
        this.labelAction.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
        this.labelAction.Location = new System.Drawing.Point(12, 236);
        this.labelAction.Name = ResourceStrings.GetString(-98995126);
        this.labelAction.Size = new System.Drawing.Size(133, 13);
        this.labelAction.TabIndex = 0;
        this.labelAction.Text = ResourceStrings.GetString(-99003629);

        this.textBoxCode.BackColor = System.Drawing.Color.CornflowerBlue;
        this.textBoxCode.BorderStyle = System.Windows.Forms.BorderStyle.None;
        this.textBoxCode.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
        this.textBoxCode.Location = new System.Drawing.Point(15, 252);
        this.textBoxCode.Name = ResourceStrings.GetString(-99003533);
        this.textBoxCode.ReadOnly = true;
        this.textBoxCode.Size = new System.Drawing.Size(129, 13);
        this.textBoxCode.TabIndex = 100;

        this.buttonClose.BackColor = System.Drawing.SystemColors.Control;
        this.buttonClose.Location = new System.Drawing.Point(230, 236);
        this.buttonClose.Name = ResourceStrings.GetString(-98994815);
        this.buttonClose.Size = new System.Drawing.Size(80, 30);
        this.buttonClose.TabIndex = 3;
        this.buttonClose.Text = ResourceStrings.GetString(-98994797);
        this.buttonClose.UseVisualStyleBackColor = false;
        this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);

        this.buttonWebsite.BackColor = System.Drawing.SystemColors.Control;
        this.buttonWebsite.Location = new System.Drawing.Point(99, 75);
        this.buttonWebsite.Name = ResourceStrings.GetString(-99003553);
        this.buttonWebsite.Size = new System.Drawing.Size(122, 30);
        this.buttonWebsite.TabIndex = 1;
        this.buttonWebsite.Text = ResourceStrings.GetString(-99003568);
        this.buttonWebsite.UseVisualStyleBackColor = false;
        this.buttonWebsite.Click += new System.EventHandler(this.buttonWebsite_Click);

        this.buttonSetup.BackColor = System.Drawing.SystemColors.Control;
        this.buttonSetup.Location = new System.Drawing.Point(86, 128);
        this.buttonSetup.Name = ResourceStrings.GetString(-99004230);
        this.buttonSetup.Size = new System.Drawing.Size(149, 30);
        this.buttonSetup.TabIndex = 2;
        this.buttonSetup.Text = ResourceStrings.GetString(-99004285);
        this.buttonSetup.UseVisualStyleBackColor = false;
        this.buttonSetup.Click += new System.EventHandler(this.buttonSetup_Click);

        labelMessage.AutoSize = true;
        labelMessage.Font = new System.Drawing.Font(ResourceStrings.GetString(-99004181), 9.5F, System.Drawing.FontStyle.Bold);
        labelMessage.ForeColor = System.Drawing.Color.Black;
        labelMessage.Location = new System.Drawing.Point(2, 23);
        labelMessage.Name = ResourceStrings.GetString(-99004210);
        labelMessage.Size = new System.Drawing.Size(243, 16);
        labelMessage.TabIndex = 101;
        labelMessage.Text = ResourceStrings.GetString(-99004221);

        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.BackColor = System.Drawing.Color.CornflowerBlue;
        this.ClientSize = new System.Drawing.Size(322, 277);

        this.Controls.Add(labelMessage);
        this.Controls.Add(buttonSetup);
        this.Controls.Add(buttonWebsite);
        this.Controls.Add(buttonClose);
        this.Controls.Add(textBoxCode);
        this.Controls.Add(labelAction);

        this.Name = ResourceStrings.GetString(-99004360);
        this.Text = ResourceStrings.GetString(-99004360);
        this.ResumeLayout(false);
        this.PerformLayout();


    }
    #endregion

    #region Event handlers for the buttons

    /// <summary>
    /// 'Close' button clicked
    /// </summary>		
    private void buttonClose_Click(object sender, EventArgs e)
    {
        Close();
    }

    /// <summary>
    /// opens the setup screen
    /// </summary>
    private void buttonSetup_Click(object sender, EventArgs e)
    {
        // The next form is set before Close so that OnClosing finds SetupForm and does not replace
        // it with the pause menu.
        Context.GetSettings().SetNextForm(typeof(SetupForm));
        Close();
    }

    /// <summary>
    /// opens the web page for the shown code
    /// </summary>
    private void buttonWebsite_Click(object sender, EventArgs e)
    {
        // Built from the settings' website URL, a resource string, and the code text, then opened
        // with the shell's default handler.
        string url = Context.GetSettings().GetWebsiteUrl() + ResourceStrings.GetString(-99004411) + textBoxCode.Text;
        Process.Start(url);
    }
    #endregion

    #region Close button
    /// <summary>
    /// OnClosing event
    /// </summary>		
    protected override void OnClosing(CancelEventArgs e)
    {
        // Returns to the pause menu unless setup was chosen; this check must come before
        // SetCurrentType(null) clears the menu.
        if (Context.GetSettings().GetNextForm() != typeof(SetupForm))
            Context.GetSettings().SetNextForm(typeof(PauseMenuScreen));

        Context.GetSettings().SetCurrentType(null);
        Context.SetAnimating(false);


    }
    #endregion

    /// <summary>
    /// Overrides with an empty body and does not call the base version, so this form takes no
    /// action of its own on activation changes.
    /// </summary>
    protected override void OnActivationChanged(bool b)
    {

    }
}
