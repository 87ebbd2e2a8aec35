/*
 * Drives MyForm with xUnit, reaching its private fields and methods by reflection. Each test gets
 * a new, shown form, fills cells of the 50-row macro and text message grids, and then clicks menu
 * items or calls SaveFile or OpenFile. It then checks cell text, the clipboard, a temporary file
 * or the open windows. The clipboard and Application.OpenForms are shared by the whole process, so
 * parallel test runs are turned off and every open form is disposed after each test.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PX3MacroTextMessageUtility.Tests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test starts with its own form and Dispose
    /// runs after each one.
    /// </summary>
    public class MyFormTests : IDisposable
    {
        private readonly MyForm form = new MyForm();
        private readonly DataGridView macros;
        private readonly DataGridView textMessages;

        public MyFormTests()
        {
            // Show and then DoEvents, so the form's handle and load-time setup exist before the
            // grids are read.
            form.Show();
            Application.DoEvents();
            macros = Field<DataGridView>("macrosDataGridView");
            textMessages = Field<DataGridView>("textMessagesDataGridView");
        }

        public void Dispose()
        {
            // ToList copies the collection first, because disposing a form removes it from
            // OpenForms while the loop runs; this also disposes the About and Release Notes
            // windows that a test opened.
            foreach (var openForm in Application.OpenForms.Cast<Form>().ToList()) openForm.Dispose();
        }

        private T Field<T>(string name)
        {
            // If no private instance field has that name, GetField returns null and the test fails
            // at once with a NullReferenceException.
            return (T) typeof(MyForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        private object Call(string name, params object[] arguments)
        {
            // The boxed return value comes back to the caller, for OpenFile its error text;
            // exceptions thrown inside the method arrive wrapped in TargetInvocationException.
            return typeof(MyForm).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, arguments);
        }

        private void Click(string menuItem)
        {
            Field<ToolStripMenuItem>(menuItem).PerformClick();
            // Lets messages posted by the menu handler run before the test checks the result.
            Application.DoEvents();
        }

        private static string Text(DataGridView grid, int row, int column)
        {
            // Convert.ToString turns a null Value into "" and a bool into "True" or "False", which
            // is what the assertions compare against.
            return Convert.ToString(grid.Rows[row].Cells[column].Value);
        }

        /// <summary>Label, Ctrl, Shift and Key F1, Content; Alt, GUI and Num Lock left as they are.</summary>
        private static void Fill(DataGridView grid, int row, string label, string content)
        {
            // By the summary, the columns are 0 number, 1 label, 2 Ctrl, 3 Alt, 4 Shift, 5 GUI, 6
            // Num Lock, 7 key and 8 content.
            grid.Rows[row].Cells[1].Value = label;
            grid.Rows[row].Cells[2].Value = true;
            grid.Rows[row].Cells[4].Value = true;
            // The key cell holds a two-digit hex code; the first test shows that "3A" is displayed
            // as F1.
            grid.Rows[row].Cells[7].Value = "3A";
            grid.Rows[row].Cells[8].Value = content;
        }

        [Fact]
        public void StartShowsFiftyNumberedRowsInEachGridAndKeysByName()
        {
            foreach (var grid in new[] {macros, textMessages})
            {
                Assert.Equal(50, grid.RowCount);
                // Column 0 numbers the rows 1 to 50 in both grids, including the text message
                // grid.
                Assert.Equal(Enumerable.Range(1, 50).Select(n => n.ToString()), grid.Rows.Cast<DataGridViewRow>().Select(r => Text(grid, r.Index, 0)));
            }
            macros.Rows[0].Cells[7].Value = "3A";
            // FormattedValue shows the key by name, while Value keeps the hex code.
            Assert.Equal("F1", macros.Rows[0].Cells[7].FormattedValue);
        }

        [Fact]
        public void NewEmptiesTheRowsOfBothGridsAndKeepsTheNumbers()
        {
            Fill(macros, 2, "M3", "macro");
            Fill(textMessages, 49, "T50", "message");
            Click("newToolStripMenuItem");
            foreach (var (grid, row) in new[] {(macros, 2), (textMessages, 49)})
            {
                Assert.Equal((row + 1).ToString(), Text(grid, row, 0));
                // The check boxes read "False" rather than "" after New, so New sets them to false
                // instead of null.
                Assert.Equal(new[] {"", "False", "False", "", ""}, new[] {1, 2, 4, 7, 8}.Select(c => Text(grid, row, c)));
            }
        }

        [Fact]
        public void ExitClosesTheForm()
        {
            Click("exitToolStripMenuItem");
            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void CopyTakesTheMacrosSelectionUntilTheTextMessagesGridIsClicked()
        {
            macros.Rows[0].Cells[1].Value = "macro";
            textMessages.Rows[1].Cells[1].Value = "message";
            macros.ClearSelection();
            textMessages.ClearSelection();
            macros.Rows[0].Cells[1].Selected = true;
            textMessages.Rows[1].Cells[1].Selected = true;
            Click("copyToolStripMenuItem");
            // Both grids have a selection at this point; Copy takes the one in the macros grid
            // because no text-message click has happened yet. Trim drops any line break at the end
            // of the copied text.
            Assert.Equal("macro", Clipboard.GetText().Trim());

            // Invokes the grid's click handler by reflection, so the form changes the grid it
            // copies from without a real mouse click.
            Call("textMessagesDataGridView_Click", textMessages, EventArgs.Empty);
            Click("copyToolStripMenuItem");
            Assert.Equal("message", Clipboard.GetText().Trim());
        }

        [Fact]
        public void PasteWritesACopiedMacroRowIntoATextMessageRowAndKeepsItsNumber()
        {
            Fill(macros, 0, "M1", "content, with comma");
            macros.ClearSelection();
            foreach (DataGridViewCell cell in macros.Rows[0].Cells) cell.Selected = true;
            Click("copyToolStripMenuItem");

            Call("textMessagesDataGridView_Click", textMessages, EventArgs.Empty);
            textMessages.ClearSelection();
            // Only column 0 of row 5 is selected, so the paste starts there, and the number cell
            // keeps "5" instead of the copied "1".
            textMessages.Rows[4].Cells[0].Selected = true;
            Click("pasteToolStripMenuItem");
            // Under Mono, Copy gives check box cells holding true or false as empty text.
            Assert.Equal(new[] {"5", "M1", "3A", "content, with comma"}, new[] {0, 1, 7, 8}.Select(c => Text(textMessages, 4, c)));
        }

        [Fact]
        public void PasteDropsValuesTheCellsCannotTakeAndValuesPastTheGrid()
        {
            macros.Rows[49].Cells[7].Value = "04";
            // Tab-separated fields are pasted from column 0 of the last row. "1", "LabelTooLong"
            // and "yes" are refused, and "True" lands in Alt. Empty text gives False, and "No Such
            // Key" is refused, so "04" stays. "last" fills the content, while "extra" and the
            // second row fall past the grid.
            Clipboard.SetText("1\tLabelTooLong\tyes\tTrue\t\t\tF1\tNo Such Key\tlast\textra\r\n2\tbelow row 50");
            macros.ClearSelection();
            macros.Rows[49].Cells[0].Selected = true;
            Click("pasteToolStripMenuItem");
            // Column 2 reads "" rather than "False" because the refused "yes" leaves its null
            // value in place.
            Assert.Equal(new[] {"50", "", "", "True", "False", "False", "04", "last"}, new[] {0, 1, 2, 3, 4, 5, 7, 8}.Select(c => Text(macros, 49, c)));
        }

        [Fact]
        public void SaveWritesOneLineForEachRowThatIsNotEmpty()
        {
            var fileName = Path.GetTempFileName();
            Fill(macros, 0, "40M FT8", "FA00007074000;MD6;");
            textMessages.Rows[0].Cells[1].Value = "CQ";
            textMessages.Rows[0].Cells[8].Value = "CQ CQ DE N0CALL K";
            textMessages.Rows[1].Cells[6].Value = true;
            textMessages.Rows[2].Cells[7].Value = "Page Up";
            // SaveFile writes over the empty file that GetTempFileName created.
            Call("SaveFile", fileName);
            // Text message rows are numbered from 51, and the key typed as "Page Up" is saved as
            // 4B. A row with only Num Lock set yields no line, a row with only a key gets an empty
            // label and content, and lines starting with "#" are left out as comments.
            Assert.Equal(new[] {"1,033A,40M FT8,FA00007074000;MD6;", "51,0000,CQ,CQ CQ DE N0CALL K", "53,004B,,"},
                File.ReadAllLines(fileName).Where(l => !l.StartsWith("#")));
        }

        [Fact]
        public void OpenClearsTheGridsAndReadsEachLineIntoItsRow()
        {
            var fileName = Path.GetTempFileName();
            // The comment and blank line are skipped. Number 2 goes to macros row index 1 and 100
            // goes to the last text message row, and "a,b" shows that content keeps the commas
            // after the third field.
            File.WriteAllLines(fileName, new[] {"# macros", "", "2,1D3A,Label,a,b", "100,0000,,last"});
            macros.Rows[0].Cells[1].Value = "old";
            // An empty string from OpenFile means every line was read; the old label going away
            // shows that Open clears the grids first.
            Assert.Equal("", Call("OpenFile", fileName));
            Assert.Equal("", Text(macros, 0, 1));
            Assert.Equal(new[] {"Label", "True", "True", "False", "True", "True", "3A", "a,b"}, Enumerable.Range(1, 8).Select(c => Text(macros, 1, c)));
            Assert.Equal(new[] {"50", "", "", "last"}, new[] {0, 1, 7, 8}.Select(c => Text(textMessages, 49, c)));
        }

        [Fact]
        public void OpenReportsEachLineThatCannotBeReadByItsNumber()
        {
            var fileName = Path.GetTempFileName();
            // Each of the first ten lines breaks one rule: too few fields, number too low or too
            // high, not a number, three hex digits, a non-hex digit, two refused codes, label too
            // long or content too long. Only the eleventh line is good.
            File.WriteAllLines(fileName, new[]
            {
                "1,0004,three fields", "0,0004,,", "101,0004,,", "x,0004,,", "1,004,,", "1,00G4,,", "1,0003,,", "1,0066,,",
                "1,0004,ten chars!,", "1,0004,," + new string('x', 94), "3,0004,ok,"
            });
            var errors = (string) Call("OpenFile", fileName);
            for (var line = 1; line <= 10; line++) Assert.Contains($"Line {line} ", errors);
            Assert.DoesNotContain("Line 11 ", errors);
            // Macros row 0 stays empty, so a refused line writes nothing while the lines after it
            // are still read.
            Assert.Equal("", Text(macros, 0, 1));
            Assert.Equal("ok", Text(macros, 2, 1));
        }

        [Fact]
        public void HelpMenuOpensAboutAndReleaseNotesAndOkClosesAbout()
        {
            Click("releaseNotesToolStripMenuItem");
            Assert.Contains(Application.OpenForms.Cast<Form>(), f => f is ReleaseNotesForm && f.Text == "PX3 Macro and Text Message Utility Release Notes");

            Click("aboutPX3MacroAndTextMessageUtilityToolStripMenuItem");
            var about = Application.OpenForms.OfType<AboutForm>().Single();
            Assert.Equal("About PX3 Macro and Text Message Utility", about.Text);
            Assert.Contains(about.Controls.Cast<Control>(), c => c.Text == "Revision 0.1");
            // AcceptButton is the OK button, whose click handler closes the About window.
            about.AcceptButton.PerformClick();
            Assert.Empty(Application.OpenForms.OfType<AboutForm>());
        }

        [Fact]
        public void TheHelpFileLiesBesideTheProgramAsACompiledHelpFileWithItsPage()
        {
            var helpFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PX3MacroTextMessageUtility.chm");
            // Each byte becomes one char so the binary file can be searched as text. "ITSF" is the
            // signature that starts a compiled HTML Help file, and the page path must appear among
            // its stored names.
            var text = new string(File.ReadAllBytes(helpFile).Select(b => (char) b).ToArray());
            Assert.StartsWith("ITSF", text);
            Assert.Contains("/index.html", text);
        }
    }
}
