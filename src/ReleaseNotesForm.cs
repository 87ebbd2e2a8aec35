/*
 * Shows the release notes as read-only multi-line text that fills the window and scrolls
 * vertically. The lines are joined with CRLF so the TextBox breaks them.
 */
using System.Drawing;
using System.Windows.Forms;

namespace PX3MacroTextMessageUtility
{
    /// <summary>The window that Help > Release Notes opens.</summary>
    public class ReleaseNotesForm : Form
    {
        private TextBox notesTextBox;

        public ReleaseNotesForm()
        {
            InitializeComponent();
        }

        /// <summary>Initialize the components for creation of the window.</summary>
        private void InitializeComponent()
        {
            notesTextBox = new TextBox();
            SuspendLayout();
            //
            // notesTextBox
            //
            notesTextBox.Dock = DockStyle.Fill;
            notesTextBox.Multiline = true;
            notesTextBox.Name = "notesTextBox";
            notesTextBox.ReadOnly = true;
            notesTextBox.ScrollBars = ScrollBars.Vertical;
            notesTextBox.TabIndex = 0;
            notesTextBox.Text = string.Join("\r\n",
                "Revision 0.1",
                "",
                "- Edit the 50 keyboard macros and the 50 text messages of a PX3: label, Ctrl, Alt, Shift, GUI,",
                "  Num Lock, key and content.",
                "- File > Open and File > Save As read and write the macros and text messages as a text file.",
                "- File > New clears them.",
                "- Edit > Copy and Edit > Paste copy and paste cells.",
                "- Help > PX3 Macro and Text Message Utility Help (F1) opens the help file.");
            //
            // ReleaseNotesForm
            //
            AutoScaleDimensions = new SizeF(8F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(640, 240);
            Controls.Add(notesTextBox);
            Name = "ReleaseNotesForm";
            Text = "PX3 Macro and Text Message Utility Release Notes";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
