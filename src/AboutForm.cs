/*
 * Shows a fixed-size dialog, centred on its parent, with the program name, its revision and an OK
 * button that closes it. Because OK is also the accept button, pressing Enter closes the dialog
 * too.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PX3MacroTextMessageUtility
{
    /// <summary>The window that Help > About opens: the program's name and revision.</summary>
    public class AboutForm : Form
    {
        private Label nameLabel;
        private Label revisionLabel;
        private Button okButton;

        public AboutForm()
        {
            InitializeComponent();
        }

        /// <summary>Initialize the components for creation of the window.</summary>
        private void InitializeComponent()
        {
            nameLabel = new Label();
            revisionLabel = new Label();
            okButton = new Button();
            SuspendLayout();
            //
            // nameLabel
            //
            nameLabel.AutoSize = true;
            nameLabel.Location = new Point(20, 20);
            nameLabel.Name = "nameLabel";
            nameLabel.TabIndex = 0;
            nameLabel.Text = "PX3 Macro and Text Message Utility";
            //
            // revisionLabel
            //
            revisionLabel.AutoSize = true;
            revisionLabel.Location = new Point(20, 50);
            revisionLabel.Name = "revisionLabel";
            revisionLabel.TabIndex = 1;
            revisionLabel.Text = "Revision 0.1";
            //
            // okButton
            //
            okButton.Location = new Point(245, 90);
            okButton.Name = "okButton";
            okButton.Size = new Size(75, 28);
            okButton.TabIndex = 2;
            okButton.Text = "OK";
            okButton.Click += okButton_Click;
            //
            // AboutForm
            //
            AcceptButton = okButton;
            AutoScaleDimensions = new SizeF(8F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(340, 135);
            Controls.Add(okButton);
            Controls.Add(revisionLabel);
            Controls.Add(nameLabel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "AboutForm";
            StartPosition = FormStartPosition.CenterParent;
            Text = "About PX3 Macro and Text Message Utility";
            ResumeLayout(false);
            PerformLayout();
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
