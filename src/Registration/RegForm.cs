using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Registration
{
    /// <summary>
    /// Dialog that takes the user name and the registration key.
    /// </summary>
    public class RegForm : Form
    {
        private string programName;

        private Label userNameLabel;
        private TextBox userNameTextBox;
        private Label keyLabel;
        private TextBox keyTextBox;
        private Button okButton;
        private Button cancelButton;

        public RegForm(string programName)
        {
            InitializeComponent();

            this.programName = programName;
            Text = programName + " registration";
        }

        /// <summary>
        /// Empties the user name and key fields.
        /// </summary>
        public void Clear()
        {
            userNameTextBox.Text = "";
            keyTextBox.Text = "";
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.userNameLabel = new System.Windows.Forms.Label();
            this.userNameTextBox = new System.Windows.Forms.TextBox();
            this.keyLabel = new System.Windows.Forms.Label();
            this.keyTextBox = new System.Windows.Forms.TextBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // userNameLabel
            // 
            this.userNameLabel.Location = new System.Drawing.Point(12, 15);
            this.userNameLabel.Size = new System.Drawing.Size(100, 20);
            this.userNameLabel.Text = "User name:";
            // 
            // userNameTextBox
            // 
            this.userNameTextBox.Location = new System.Drawing.Point(118, 12);
            this.userNameTextBox.Size = new System.Drawing.Size(200, 20);
            // 
            // keyLabel
            // 
            this.keyLabel.Location = new System.Drawing.Point(12, 45);
            this.keyLabel.Size = new System.Drawing.Size(100, 20);
            this.keyLabel.Text = "Registration key:";
            // 
            // keyTextBox
            // 
            this.keyTextBox.Location = new System.Drawing.Point(118, 42);
            this.keyTextBox.Size = new System.Drawing.Size(200, 20);
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(162, 76);
            this.okButton.Size = new System.Drawing.Size(75, 25);
            this.okButton.Text = "OK";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(243, 76);
            this.cancelButton.Size = new System.Drawing.Size(75, 25);
            this.cancelButton.Text = "Cancel";
            // 
            // RegForm
            // 
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(330, 113);
            this.Controls.Add(this.userNameLabel);
            this.Controls.Add(this.userNameTextBox);
            this.Controls.Add(this.keyLabel);
            this.Controls.Add(this.keyTextBox);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RegForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private void okButton_Click(object sender, EventArgs e)
        {
            if (userNameTextBox.Text != "" && keyTextBox.Text == RegistrationCore.Encoder(programName + userNameTextBox.Text))
            {
                RegistryKey software = Registry.ClassesRoot.CreateSubKey("Interface" + "\\" +
                    RegistrationCore.StringToGuidString(programName) + "\\" + "TypeLib");
                software.SetValue("ClassID", RegistrationCore.StringToGuidString("Registered"));
                MessageBox.Show("Thank you for registering " + programName + "!", "Registration", MessageBoxButtons.OK, MessageBoxIcon.Information);
                Close();
            }
            else
            {
                MessageBox.Show("The user name or the registration key is not valid!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
    }
}
