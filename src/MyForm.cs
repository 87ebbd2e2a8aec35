/*
 * Edits fifty macros and fifty text messages and reads and writes them as text files. Each entry
 * is a row with a label, five modifier check boxes, a key and up to 93 characters of content. The
 * constructor builds the controls and three in-memory tables, fills the keys table with key names
 * and their two-hex-digit codes, and numbers each grid's rows 1 to 50. The grids are bound to the
 * tables, so a change in a grid reaches its table. Menu handlers then clear, copy, paste, open and
 * save through those tables and grids. Both grids share one column order, 0 Number, 1 Label, 2 to
 * 6 Ctrl, Alt, Shift, GUI and Num Lock, 7 Key and 8 Content, and several methods index cells by
 * these positions.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;

namespace PX3MacroTextMessageUtility
{
    public partial class MyForm : Form
    {
        /// <summary>
        /// Lookup table of keys, one row per key with a Code of two hex digits and a Key name. It
        /// feeds both Key drop-downs and FindKey, and its rows are added once, in the constructor.
        /// </summary>
        private System.Data.DataColumn keysCodeColumn;
        private System.Data.DataTable keysDataTable;
        private System.Data.DataColumn keysKeyColumn;

        private System.Data.DataColumn macrosAltColumn;
        private System.Data.DataColumn macrosCtrlColumn;
        //
        // These are necessary data tables used to hold macros and
        //  text messages while the macros and text messages are
        //  being edited.
        //
        private System.Data.DataTable macrosDataTable;
        private System.Data.DataColumn macrosGUIColumn;
        private System.Data.DataColumn macrosKeyColumn;
        private System.Data.DataColumn macrosLabelColumn;
        private System.Data.DataColumn macrosNumberColumn;
        private System.Data.DataColumn macrosNumLockColumn;
        private System.Data.DataColumn macrosShiftColumn;
        private System.Data.DataColumn macrosContentColumn;
        private System.Data.DataTable textMessagesDataTable;

        private System.ComponentModel.Container components;

        /// <summary>
        /// Columns of the text messages table, with the same names and limits as the macros
        /// columns, so ReadLine and SaveFile can treat either table alike.
        /// </summary>
        private System.Data.DataColumn textMessagesAltColumn;
        private System.Data.DataColumn textMessagesContentColumn;
        private System.Data.DataColumn textMessagesCtrlColumn;
        private System.Data.DataColumn textMessagesGUIColumn;
        private System.Data.DataColumn textMessagesKeyColumn;
        private System.Data.DataColumn textMessagesLabelColumn;
        private System.Data.DataColumn textMessagesNumberColumn;
        private System.Data.DataColumn textMessagesNumLockColumn;
        private System.Data.DataColumn textMessagesShiftColumn;

        private Label label1;
        private Label label2;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem newToolStripMenuItem;
        private ToolStripMenuItem openToolStripMenuItem;
        private ToolStripMenuItem saveToolStripMenuItem;
        private ToolStripMenuItem exitToolStripMenuItem;
        private ToolStripMenuItem editToolStripMenuItem;
        private ToolStripMenuItem copyToolStripMenuItem;
        private ToolStripMenuItem pasteToolStripMenuItem;
        private ToolStripMenuItem helpToolStripMenuItem;
        private ToolStripMenuItem aboutPX3MacroAndTextMessageUtilityToolStripMenuItem;
        /// <summary>
        /// Neither grid lets the user add, delete or resize rows, so each keeps the fifty rows its
        /// table is given.
        /// </summary>
        private DataGridView macrosDataGridView;
        private DataGridView textMessagesDataGridView;
        private ToolStripMenuItem releaseNotesToolStripMenuItem;
        private ToolStripMenuItem pX3MacroAndTextMessageUtilityHelpToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripSeparator toolStripSeparator1;
        private DataGridViewTextBoxColumn numberMacrosDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn labelMacrosDataGridViewTextBoxColumn;
        private DataGridViewCheckBoxColumn ctrlMacrosDataGridViewCheckBoxColumn;
        private DataGridViewCheckBoxColumn altMacrosDataGridViewCheckBoxColumn;
        private DataGridViewCheckBoxColumn shiftMacrosDataGridViewCheckBoxColumn;
        private DataGridViewCheckBoxColumn guiMacrosDataGridViewCheckBoxColumn;
        private DataGridViewCheckBoxColumn numLockMacrosDataGridViewCheckBoxColumn;
        private DataGridViewComboBoxColumn keyMacrosDataGridViewComboBoxColumn;
        private DataGridViewTextBoxColumn contentMacrosDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn numberTextMessagesDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn labelTextMessagesDataGridViewTextBoxColumn;
        private DataGridViewCheckBoxColumn ctrlTextMessagesDataGridViewCheckBoxColumn;
        private DataGridViewCheckBoxColumn altTextMessagesDataGridViewCheckBoxColumn;
        private DataGridViewCheckBoxColumn shiftTextMessagesDataGridViewCheckBoxColumn;
        private DataGridViewCheckBoxColumn guiTextMessagesDataGridViewCheckBoxColumn;
        private DataGridViewCheckBoxColumn numLockTextMessagesDataGridViewCheckBoxColumn;
        private DataGridViewComboBoxColumn keyTextMessagesDataGridViewComboBoxColumn;
        private DataGridViewTextBoxColumn contentTextMessagesDataGridViewTextBoxColumn;

        /// <summary>
        /// The three Initialize calls must follow InitializeComponent, which creates the tables,
        /// their columns and the grid bindings that these calls fill. If any step throws, the
        /// finally block disposes the half-built form before the exception leaves the constructor.
        /// </summary>
        public MyForm()
        {
            var isObjectFullyConstructed =
                false;
            try
            {
                InitializeComponent();

                InitializeKeysDataTable();
                InitializeMacrosDataTable();
                InitializeTextMessagesDataTable();

                isObjectFullyConstructed = true;
            }
            finally
            {
                if (!isObjectFullyConstructed)
                {
                    base.Dispose(true);
                }
            }
        }

        /// <summary>
        /// Resets all fifty rows of both grids by writing through the grid cells, and the binding
        /// carries the values to the tables. Label and Content become empty, the five check boxes
        /// false and Key null, while Number in cell 0 is left alone. The loop counts i from 1 to 50
        /// and uses i - 1 as the row index, so both grids must hold at least fifty rows.
        /// </summary>
        private void ClearDataTables()
        {
            byte i = 1;
            do
            {
                var index = i - 1;
                macrosDataGridView.Rows[index].Cells[1].Value = "";
                macrosDataGridView.Rows[index].Cells[2].Value = false;
                macrosDataGridView.Rows[index].Cells[3].Value = false;
                macrosDataGridView.Rows[index].Cells[4].Value = false;
                macrosDataGridView.Rows[index].Cells[5].Value = false;
                macrosDataGridView.Rows[index].Cells[6].Value = false;
                macrosDataGridView.Rows[index].Cells[7].Value = null;
                macrosDataGridView.Rows[index].Cells[8].Value = "";

                textMessagesDataGridView.Rows[index].Cells[1].Value = "";
                textMessagesDataGridView.Rows[index].Cells[2].Value = false;
                textMessagesDataGridView.Rows[index].Cells[3].Value = false;
                textMessagesDataGridView.Rows[index].Cells[4].Value = false;
                textMessagesDataGridView.Rows[index].Cells[5].Value = false;
                textMessagesDataGridView.Rows[index].Cells[6].Value = false;
                textMessagesDataGridView.Rows[index].Cells[7].Value = null;
                textMessagesDataGridView.Rows[index].Cells[8].Value = "";
                i++;
            } while (i <= 50);
        }

        /// <summary>
        /// Initialize the data table that holds the keys of a standard US keyboard, one row for
        /// each USB HID keyboard usage ID from 04 to 65. Code is the usage ID as two hex digits.
        /// </summary>
        private void InitializeKeysDataTable()
        {
            // The name at index i gets code i + 4 as two uppercase hex digits: "A" at index 0 gets
            // "04", "Z" at 25 gets "1D", and the last of the 98 names gets "65". Inserting or
            // removing a name shifts the code of every name after it.
            var keys = new[]
            {
                "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T",
                "U", "V", "W", "X", "Y", "Z", "1", "2", "3", "4", "5", "6", "7", "8", "9", "0", "Enter", "Escape",
                "Backspace", "Tab", "Space", "-", "=", "[", "]", "\\", "Non-US #", ";", "'", "`", ",", ".", "/",
                "Caps Lock", "F1", "F2", "F3", "F4", "F5", "F6", "F7", "F8", "F9", "F10", "F11", "F12",
                "Print Screen", "Scroll Lock", "Pause", "Insert", "Home", "Page Up", "Delete", "End", "Page Down",
                "Right Arrow", "Left Arrow", "Down Arrow", "Up Arrow", "Num Lock", "Keypad /", "Keypad *",
                "Keypad -", "Keypad +", "Keypad Enter", "Keypad 1", "Keypad 2", "Keypad 3", "Keypad 4", "Keypad 5",
                "Keypad 6", "Keypad 7", "Keypad 8", "Keypad 9", "Keypad 0", "Keypad .", "Non-US \\", "Application"
            };
            byte i = 0;
            do
            {
                var dataRow = keysDataTable.NewRow();
                dataRow["Code"] = (i + 4).ToString("X2");
                dataRow["Key"] = keys[i];
                keysDataTable.Rows.Add(dataRow);
                i++;
            } while (i < keys.Length);
        }

        /// <summary>Initialize the data table that will hold the macros.</summary>
        private void InitializeMacrosDataTable()
        {
            // Numbers run 1 to 50 and equal the row index plus one, which ReadLine relies on when
            // it picks a row by number.
            byte i = 1;
            do
            {
                var dataRow = macrosDataTable.NewRow();
                dataRow["Number"] = i;
                macrosDataTable.Rows.Add(dataRow);
                i++;
            } while (i <= 50);
            macrosNumberColumn.ReadOnly = true;
        }

        /// <summary>Initialize the data table that will hold the text messages.</summary>
        private void InitializeTextMessagesDataTable()
        {
            // num runs from 51 to 100, but the stored Number is num - 50, so text messages are
            // numbered 1 to 50 in the grid, like macros. SaveFile adds the 50 back when writing.
            byte num = 51;
            do
            {
                var dataRow = textMessagesDataTable.NewRow();
                dataRow["Number"] = num - 50;
                textMessagesDataTable.Rows.Add(dataRow);
                num++;
            } while (num <= 100);
            textMessagesNumberColumn.ReadOnly = true;
        }

        /// <summary>Initialize the components for creation of the window.</summary>
        private void MyInitializeComponent()
        {
            macrosDataGridView.Click += macrosDataGridView_Click;
            textMessagesDataGridView.Click += textMessagesDataGridView_Click;
            macrosDataGridView.CellFormatting += keyDataGridView_CellFormatting;
            textMessagesDataGridView.CellFormatting += keyDataGridView_CellFormatting;
            keysDataTable = new System.Data.DataTable();
            keysCodeColumn = new System.Data.DataColumn();
            keysKeyColumn = new System.Data.DataColumn();
            macrosDataTable = new System.Data.DataTable();
            macrosNumberColumn = new System.Data.DataColumn();
            macrosLabelColumn = new System.Data.DataColumn();
            macrosCtrlColumn = new System.Data.DataColumn();
            macrosAltColumn = new System.Data.DataColumn();
            macrosShiftColumn = new System.Data.DataColumn();
            macrosGUIColumn = new System.Data.DataColumn();
            macrosNumLockColumn = new System.Data.DataColumn();
            macrosKeyColumn = new System.Data.DataColumn();
            macrosContentColumn = new System.Data.DataColumn();
            textMessagesDataTable = new System.Data.DataTable();
            textMessagesNumberColumn = new System.Data.DataColumn();
            textMessagesLabelColumn = new System.Data.DataColumn();
            textMessagesCtrlColumn = new System.Data.DataColumn();
            textMessagesAltColumn = new System.Data.DataColumn();
            textMessagesShiftColumn = new System.Data.DataColumn();
            textMessagesGUIColumn = new System.Data.DataColumn();
            textMessagesNumLockColumn = new System.Data.DataColumn();
            textMessagesKeyColumn = new System.Data.DataColumn();
            textMessagesContentColumn = new System.Data.DataColumn();

            //
            // keysDataTable
            //
            keysDataTable.Columns.AddRange(new[] {keysCodeColumn, keysKeyColumn});

            //
            // keysCodeColumn
            //
            keysCodeColumn.ColumnName = "Code";
            //
            // keysKeyColumn
            //
            keysKeyColumn.ColumnName = "Key";

            //
            // macrosDataTable
            //
            macrosDataTable.Columns.AddRange(new[]
            {
                macrosNumberColumn, macrosLabelColumn, macrosCtrlColumn, macrosAltColumn, macrosShiftColumn,
                macrosGUIColumn, macrosNumLockColumn, macrosKeyColumn, macrosContentColumn
            });

            //
            // macrosNumberColumn
            //
            macrosNumberColumn.ColumnName = "Number";
            macrosNumberColumn.MaxLength = 3;
            macrosNumberColumn.ReadOnly = true;
            //
            // macrosLabelColumn
            //
            macrosLabelColumn.ColumnName = "Label";
            macrosLabelColumn.MaxLength = 9;
            //
            // macrosCtrlColumn
            //
            macrosCtrlColumn.ColumnName = "Ctrl";
            macrosCtrlColumn.DataType = typeof(bool);
            //
            // macrosAltColumn
            //
            macrosAltColumn.ColumnName = "Alt";
            macrosAltColumn.DataType = typeof(bool);
            //
            // macrosShiftColumn
            //
            macrosShiftColumn.ColumnName = "Shift";
            macrosShiftColumn.DataType = typeof(bool);
            //
            // macrosGUIColumn
            //
            macrosGUIColumn.ColumnName = "GUI";
            macrosGUIColumn.DataType = typeof(bool);
            //
            // macrosNumLockColumn
            //
            macrosNumLockColumn.ColumnName = "NumLock";
            macrosNumLockColumn.DataType = typeof(bool);
            //
            // macrosKeyColumn
            //
            macrosKeyColumn.ColumnName = "Key";
            //
            // macrosContentColumn
            //
            macrosContentColumn.ColumnName = "Content";
            macrosContentColumn.MaxLength = 93;

            //
            // textMessagesDataTable
            //
            textMessagesDataTable.Columns.AddRange(new[]
            {
                textMessagesNumberColumn, textMessagesLabelColumn, textMessagesCtrlColumn, textMessagesAltColumn,
                textMessagesShiftColumn, textMessagesGUIColumn, textMessagesNumLockColumn, textMessagesKeyColumn,
                textMessagesContentColumn
            });

            //
            // textMessagesNumberColumn
            //
            textMessagesNumberColumn.ColumnName = "Number";
            textMessagesNumberColumn.MaxLength = 3;
            textMessagesNumberColumn.ReadOnly = true;
            //
            // textMessagesLabelColumn
            //
            textMessagesLabelColumn.ColumnName = "Label";
            textMessagesLabelColumn.MaxLength = 9;
            //
            // textMessagesCtrlColumn
            //
            textMessagesCtrlColumn.ColumnName = "Ctrl";
            textMessagesCtrlColumn.DataType = typeof(bool);
            //
            // textMessagesAltColumn
            //
            textMessagesAltColumn.ColumnName = "Alt";
            textMessagesAltColumn.DataType = typeof(bool);
            //
            // textMessagesShiftColumn
            //
            textMessagesShiftColumn.ColumnName = "Shift";
            textMessagesShiftColumn.DataType = typeof(bool);
            //
            // textMessagesGUIColumn
            //
            textMessagesGUIColumn.ColumnName = "GUI";
            textMessagesGUIColumn.DataType = typeof(bool);
            //
            // textMessagesNumLockColumn
            //
            textMessagesNumLockColumn.ColumnName = "NumLock";
            textMessagesNumLockColumn.DataType = typeof(bool);
            //
            // textMessagesKeyColumn
            //
            textMessagesKeyColumn.ColumnName = "Key";
            //
            // textMessagesContentColumn
            //
            textMessagesContentColumn.ColumnName = "Content";
            textMessagesContentColumn.MaxLength = 93;
            newToolStripMenuItem.Click += menuFileNew_Click;
            openToolStripMenuItem.Click += menuFileOpen_Click;
            saveToolStripMenuItem.Click += menuFileSave_Click;
            exitToolStripMenuItem.Click += menuFileExit_Click;
            copyToolStripMenuItem.Click += menuEditCopy_Click;
            pasteToolStripMenuItem.Click += menuEditPaste_Click;
            aboutPX3MacroAndTextMessageUtilityToolStripMenuItem.Click += menuAbout_Click;
            releaseNotesToolStripMenuItem.Click += menuReleaseNotes_Click;
            InitializeDataGridViewDataSources();

            ((System.ComponentModel.ISupportInitialize) keysDataTable).EndInit();
            ((System.ComponentModel.ISupportInitialize) macrosDataTable).EndInit();
            ((System.ComponentModel.ISupportInitialize) textMessagesDataTable).EndInit();
        }

        /// <summary>
        /// Binds each grid to its table and gives both Key columns the keys table, showing the Key
        /// name and storing the Code. MyInitializeComponent calls it before the constructor adds
        /// any rows.
        /// </summary>
        private void InitializeDataGridViewDataSources()
        {
            macrosDataGridView.DataSource = macrosDataTable;
            textMessagesDataGridView.DataSource = textMessagesDataTable;

            keyMacrosDataGridViewComboBoxColumn.DataSource = keysDataTable;
            keyMacrosDataGridViewComboBoxColumn.DisplayMember = "Key";
            keyMacrosDataGridViewComboBoxColumn.ValueMember = "Code";

            keyTextMessagesDataGridViewComboBoxColumn.DataSource = keysDataTable;
            keyTextMessagesDataGridViewComboBoxColumn.DisplayMember = "Key";
            keyTextMessagesDataGridViewComboBoxColumn.ValueMember = "Code";
        }

        /// <summary>Initialize the components for creation of the window.</summary>
        private void InitializeComponent()
        {
            var resources =
                new System.ComponentModel.ComponentResourceManager(typeof(MyForm));
            label1 = new Label();
            label2 = new Label();
            menuStrip1 = new MenuStrip();
            fileToolStripMenuItem = new ToolStripMenuItem();
            newToolStripMenuItem = new ToolStripMenuItem();
            openToolStripMenuItem = new ToolStripMenuItem();
            toolStripSeparator2 = new ToolStripSeparator();
            saveToolStripMenuItem = new ToolStripMenuItem();
            toolStripSeparator3 = new ToolStripSeparator();
            exitToolStripMenuItem = new ToolStripMenuItem();
            editToolStripMenuItem = new ToolStripMenuItem();
            copyToolStripMenuItem = new ToolStripMenuItem();
            pasteToolStripMenuItem = new ToolStripMenuItem();
            helpToolStripMenuItem = new ToolStripMenuItem();
            pX3MacroAndTextMessageUtilityHelpToolStripMenuItem = new ToolStripMenuItem();
            releaseNotesToolStripMenuItem = new ToolStripMenuItem();
            toolStripSeparator1 = new ToolStripSeparator();
            aboutPX3MacroAndTextMessageUtilityToolStripMenuItem = new ToolStripMenuItem();
            macrosDataGridView = new DataGridView();
            numberMacrosDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            labelMacrosDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            ctrlMacrosDataGridViewCheckBoxColumn = new DataGridViewCheckBoxColumn();
            altMacrosDataGridViewCheckBoxColumn = new DataGridViewCheckBoxColumn();
            shiftMacrosDataGridViewCheckBoxColumn = new DataGridViewCheckBoxColumn();
            guiMacrosDataGridViewCheckBoxColumn = new DataGridViewCheckBoxColumn();
            numLockMacrosDataGridViewCheckBoxColumn = new DataGridViewCheckBoxColumn();
            keyMacrosDataGridViewComboBoxColumn = new DataGridViewComboBoxColumn();
            contentMacrosDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            textMessagesDataGridView = new DataGridView();
            numberTextMessagesDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            labelTextMessagesDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            ctrlTextMessagesDataGridViewCheckBoxColumn = new DataGridViewCheckBoxColumn();
            altTextMessagesDataGridViewCheckBoxColumn = new DataGridViewCheckBoxColumn();
            shiftTextMessagesDataGridViewCheckBoxColumn = new DataGridViewCheckBoxColumn();
            guiTextMessagesDataGridViewCheckBoxColumn = new DataGridViewCheckBoxColumn();
            numLockTextMessagesDataGridViewCheckBoxColumn = new DataGridViewCheckBoxColumn();
            keyTextMessagesDataGridViewComboBoxColumn = new DataGridViewComboBoxColumn();
            contentTextMessagesDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            menuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize) macrosDataGridView).BeginInit();
            ((System.ComponentModel.ISupportInitialize) textMessagesDataGridView).BeginInit();
            SuspendLayout();
            //
            // label1
            //
            label1.AutoSize = true;
            label1.Font = new Font("Arial", 16F, FontStyle.Regular, GraphicsUnit.Point, (byte) 0);
            label1.Location = new Point(14, 32);
            label1.Name = "label1";
            label1.Size = new Size(105, 32);
            label1.TabIndex = 0;
            label1.Text = "Macros";
            //
            // label2
            //
            label2.AutoSize = true;
            label2.Font = new Font("Arial", 16F, FontStyle.Regular, GraphicsUnit.Point, (byte) 0);
            label2.Location = new Point(14, 377);
            label2.Name = "label2";
            label2.Size = new Size(196, 32);
            label2.TabIndex = 1;
            label2.Text = "Text Messages";
            //
            // menuStrip1
            //
            menuStrip1.ImageScalingSize = new Size(20, 20);
            menuStrip1.Items.AddRange(new ToolStripItem[] {fileToolStripMenuItem, editToolStripMenuItem, helpToolStripMenuItem});
            menuStrip1.Location = new Point(0, 0);
            menuStrip1.Name = "menuStrip1";
            menuStrip1.Size = new Size(1908, 28);
            menuStrip1.TabIndex = 2;
            menuStrip1.Text = "menuStrip1";
            //
            // fileToolStripMenuItem
            //
            fileToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[]
            {
                newToolStripMenuItem, openToolStripMenuItem, toolStripSeparator2, saveToolStripMenuItem,
                toolStripSeparator3, exitToolStripMenuItem
            });
            fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            fileToolStripMenuItem.Size = new Size(44, 24);
            fileToolStripMenuItem.Text = "File";
            //
            // newToolStripMenuItem
            //
            newToolStripMenuItem.Name = "newToolStripMenuItem";
            newToolStripMenuItem.ShortcutKeys = ((Keys) ((Keys.Control | Keys.N)));
            newToolStripMenuItem.Size = new Size(194, 26);
            newToolStripMenuItem.Text = "New";
            //
            // openToolStripMenuItem
            //
            openToolStripMenuItem.Name = "openToolStripMenuItem";
            openToolStripMenuItem.ShortcutKeys = ((Keys) ((Keys.Control | Keys.O)));
            openToolStripMenuItem.Size = new Size(194, 26);
            openToolStripMenuItem.Text = "Open";
            openToolStripMenuItem.Click += openToolStripMenuItem_Click;
            //
            // toolStripSeparator2
            //
            toolStripSeparator2.Name = "toolStripSeparator2";
            toolStripSeparator2.Size = new Size(191, 6);
            //
            // saveToolStripMenuItem
            //
            saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            saveToolStripMenuItem.ShortcutKeys = ((Keys) ((Keys.Control | Keys.S)));
            saveToolStripMenuItem.Size = new Size(194, 26);
            saveToolStripMenuItem.Text = "Save As...";
            saveToolStripMenuItem.Click += saveToolStripMenuItem_Click;
            //
            // toolStripSeparator3
            //
            toolStripSeparator3.Name = "toolStripSeparator3";
            toolStripSeparator3.Size = new Size(191, 6);
            //
            // exitToolStripMenuItem
            //
            exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            exitToolStripMenuItem.ShortcutKeys = ((Keys) ((Keys.F4 | Keys.Alt)));
            exitToolStripMenuItem.Size = new Size(194, 26);
            exitToolStripMenuItem.Text = "Exit";
            //
            // editToolStripMenuItem
            //
            editToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {copyToolStripMenuItem, pasteToolStripMenuItem});
            editToolStripMenuItem.Name = "editToolStripMenuItem";
            editToolStripMenuItem.Size = new Size(47, 24);
            editToolStripMenuItem.Text = "Edit";
            //
            // copyToolStripMenuItem
            //
            copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            copyToolStripMenuItem.ShortcutKeys = ((Keys) ((Keys.Control | Keys.C)));
            copyToolStripMenuItem.Size = new Size(170, 26);
            copyToolStripMenuItem.Text = "Copy";
            //
            // pasteToolStripMenuItem
            //
            pasteToolStripMenuItem.Name = "pasteToolStripMenuItem";
            pasteToolStripMenuItem.ShortcutKeys = ((Keys) ((Keys.Control | Keys.V)));
            pasteToolStripMenuItem.Size = new Size(170, 26);
            pasteToolStripMenuItem.Text = "Paste";
            //
            // helpToolStripMenuItem
            //
            helpToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[]
            {
                pX3MacroAndTextMessageUtilityHelpToolStripMenuItem, releaseNotesToolStripMenuItem,
                toolStripSeparator1, aboutPX3MacroAndTextMessageUtilityToolStripMenuItem
            });
            helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            helpToolStripMenuItem.Size = new Size(53, 24);
            helpToolStripMenuItem.Text = "Help";
            //
            // pX3MacroAndTextMessageUtilityHelpToolStripMenuItem
            //
            pX3MacroAndTextMessageUtilityHelpToolStripMenuItem.Name = "pX3MacroAndTextMessageUtilityHelpToolStripMenuItem";
            pX3MacroAndTextMessageUtilityHelpToolStripMenuItem.ShortcutKeys = Keys.F1;
            pX3MacroAndTextMessageUtilityHelpToolStripMenuItem.Size = new Size(419, 26);
            pX3MacroAndTextMessageUtilityHelpToolStripMenuItem.Text = "PX3 Macro and Text Message Utility Help";
            pX3MacroAndTextMessageUtilityHelpToolStripMenuItem.Click += pX3MacroAndTextMessageUtilityHelpToolStripMenuItem_Click;
            //
            // releaseNotesToolStripMenuItem
            //
            releaseNotesToolStripMenuItem.Name = "releaseNotesToolStripMenuItem";
            releaseNotesToolStripMenuItem.Size = new Size(419, 26);
            releaseNotesToolStripMenuItem.Text = "PX3 Macro and Text Message Utility Release Notes";
            //
            // toolStripSeparator1
            //
            toolStripSeparator1.Name = "toolStripSeparator1";
            toolStripSeparator1.Size = new Size(416, 6);
            //
            // aboutPX3MacroAndTextMessageUtilityToolStripMenuItem
            //
            aboutPX3MacroAndTextMessageUtilityToolStripMenuItem.Name = "aboutPX3MacroAndTextMessageUtilityToolStripMenuItem";
            aboutPX3MacroAndTextMessageUtilityToolStripMenuItem.Size = new Size(419, 26);
            aboutPX3MacroAndTextMessageUtilityToolStripMenuItem.Text = "About PX3 Macro and Text Message Utility";
            //
            // macrosDataGridView
            //
            macrosDataGridView.AllowUserToAddRows = false;
            macrosDataGridView.AllowUserToDeleteRows = false;
            macrosDataGridView.AllowUserToResizeRows = false;
            macrosDataGridView.ColumnHeadersHeight = 27;
            macrosDataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            macrosDataGridView.Columns.AddRange(new DataGridViewColumn[]
            {
                numberMacrosDataGridViewTextBoxColumn, labelMacrosDataGridViewTextBoxColumn,
                ctrlMacrosDataGridViewCheckBoxColumn, altMacrosDataGridViewCheckBoxColumn,
                shiftMacrosDataGridViewCheckBoxColumn, guiMacrosDataGridViewCheckBoxColumn,
                numLockMacrosDataGridViewCheckBoxColumn, keyMacrosDataGridViewComboBoxColumn,
                contentMacrosDataGridViewTextBoxColumn
            });
            macrosDataGridView.Location = new Point(14, 66);
            macrosDataGridView.Name = "macrosDataGridView";
            macrosDataGridView.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            macrosDataGridView.RowTemplate.Height = 24;
            macrosDataGridView.ScrollBars = ScrollBars.Vertical;
            macrosDataGridView.SelectionMode = DataGridViewSelectionMode.CellSelect;
            macrosDataGridView.Size = new Size(1894, 300);
            macrosDataGridView.TabIndex = 0;
            macrosDataGridView.CellContentClick += macrosDataGridView_CellContentClick;
            //
            // numberMacrosDataGridViewTextBoxColumn
            //
            numberMacrosDataGridViewTextBoxColumn.DataPropertyName = "Number";
            numberMacrosDataGridViewTextBoxColumn.Frozen = true;
            numberMacrosDataGridViewTextBoxColumn.HeaderText = "Number";
            numberMacrosDataGridViewTextBoxColumn.MaxInputLength = 2;
            numberMacrosDataGridViewTextBoxColumn.Name = "numberMacrosDataGridViewTextBoxColumn";
            numberMacrosDataGridViewTextBoxColumn.ReadOnly = true;
            numberMacrosDataGridViewTextBoxColumn.Resizable = DataGridViewTriState.False;
            numberMacrosDataGridViewTextBoxColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            numberMacrosDataGridViewTextBoxColumn.Width = 65;
            //
            // labelMacrosDataGridViewTextBoxColumn
            //
            labelMacrosDataGridViewTextBoxColumn.DataPropertyName = "Label";
            labelMacrosDataGridViewTextBoxColumn.Frozen = true;
            labelMacrosDataGridViewTextBoxColumn.HeaderText = "Label";
            labelMacrosDataGridViewTextBoxColumn.MaxInputLength = 9;
            labelMacrosDataGridViewTextBoxColumn.Name = "labelMacrosDataGridViewTextBoxColumn";
            labelMacrosDataGridViewTextBoxColumn.Resizable = DataGridViewTriState.False;
            labelMacrosDataGridViewTextBoxColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            //
            // ctrlMacrosDataGridViewCheckBoxColumn
            //
            ctrlMacrosDataGridViewCheckBoxColumn.DataPropertyName = "Ctrl";
            ctrlMacrosDataGridViewCheckBoxColumn.HeaderText = "Ctrl";
            ctrlMacrosDataGridViewCheckBoxColumn.Name = "ctrlMacrosDataGridViewCheckBoxColumn";
            ctrlMacrosDataGridViewCheckBoxColumn.Width = 37;
            //
            // altMacrosDataGridViewCheckBoxColumn
            //
            altMacrosDataGridViewCheckBoxColumn.DataPropertyName = "Alt";
            altMacrosDataGridViewCheckBoxColumn.HeaderText = "Alt";
            altMacrosDataGridViewCheckBoxColumn.Name = "altMacrosDataGridViewCheckBoxColumn";
            altMacrosDataGridViewCheckBoxColumn.Width = 31;
            //
            // shiftMacrosDataGridViewCheckBoxColumn
            //
            shiftMacrosDataGridViewCheckBoxColumn.DataPropertyName = "Shift";
            shiftMacrosDataGridViewCheckBoxColumn.HeaderText = "Shift";
            shiftMacrosDataGridViewCheckBoxColumn.Name = "shiftMacrosDataGridViewCheckBoxColumn";
            shiftMacrosDataGridViewCheckBoxColumn.Width = 42;
            //
            // guiMacrosDataGridViewCheckBoxColumn
            //
            guiMacrosDataGridViewCheckBoxColumn.DataPropertyName = "GUI";
            guiMacrosDataGridViewCheckBoxColumn.HeaderText = "GUI";
            guiMacrosDataGridViewCheckBoxColumn.Name = "guiMacrosDataGridViewCheckBoxColumn";
            guiMacrosDataGridViewCheckBoxColumn.Resizable = DataGridViewTriState.False;
            guiMacrosDataGridViewCheckBoxColumn.Width = 41;
            //
            // numLockMacrosDataGridViewCheckBoxColumn
            //
            numLockMacrosDataGridViewCheckBoxColumn.DataPropertyName = "NumLock";
            numLockMacrosDataGridViewCheckBoxColumn.HeaderText = "Num Lock";
            numLockMacrosDataGridViewCheckBoxColumn.Name = "numLockMacrosDataGridViewCheckBoxColumn";
            numLockMacrosDataGridViewCheckBoxColumn.Resizable = DataGridViewTriState.False;
            numLockMacrosDataGridViewCheckBoxColumn.Width = 78;
            //
            // keyMacrosDataGridViewComboBoxColumn
            //
            keyMacrosDataGridViewComboBoxColumn.DataPropertyName = "Key";
            keyMacrosDataGridViewComboBoxColumn.HeaderText = "Key";
            keyMacrosDataGridViewComboBoxColumn.Name = "keyMacrosDataGridViewComboBoxColumn";
            keyMacrosDataGridViewComboBoxColumn.Resizable = DataGridViewTriState.False;
            keyMacrosDataGridViewComboBoxColumn.Width = 200;
            //
            // contentMacrosDataGridViewTextBoxColumn
            //
            contentMacrosDataGridViewTextBoxColumn.DataPropertyName = "Content";
            contentMacrosDataGridViewTextBoxColumn.HeaderText = "Content";
            contentMacrosDataGridViewTextBoxColumn.MaxInputLength = 93;
            contentMacrosDataGridViewTextBoxColumn.Name = "contentMacrosDataGridViewTextBoxColumn";
            contentMacrosDataGridViewTextBoxColumn.Resizable = DataGridViewTriState.True;
            contentMacrosDataGridViewTextBoxColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            contentMacrosDataGridViewTextBoxColumn.Width = 1217;
            //
            // textMessagesDataGridView
            //
            textMessagesDataGridView.AllowUserToAddRows = false;
            textMessagesDataGridView.AllowUserToDeleteRows = false;
            textMessagesDataGridView.AllowUserToResizeRows = false;
            textMessagesDataGridView.ColumnHeadersHeight = 27;
            textMessagesDataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            textMessagesDataGridView.Columns.AddRange(new DataGridViewColumn[]
            {
                numberTextMessagesDataGridViewTextBoxColumn, labelTextMessagesDataGridViewTextBoxColumn,
                ctrlTextMessagesDataGridViewCheckBoxColumn, altTextMessagesDataGridViewCheckBoxColumn,
                shiftTextMessagesDataGridViewCheckBoxColumn, guiTextMessagesDataGridViewCheckBoxColumn,
                numLockTextMessagesDataGridViewCheckBoxColumn, keyTextMessagesDataGridViewComboBoxColumn,
                contentTextMessagesDataGridViewTextBoxColumn
            });
            textMessagesDataGridView.Location = new Point(14, 411);
            textMessagesDataGridView.Name = "textMessagesDataGridView";
            textMessagesDataGridView.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            textMessagesDataGridView.RowTemplate.Height = 24;
            textMessagesDataGridView.ScrollBars = ScrollBars.Vertical;
            textMessagesDataGridView.SelectionMode = DataGridViewSelectionMode.CellSelect;
            textMessagesDataGridView.Size = new Size(1894, 300);
            textMessagesDataGridView.TabIndex = 4;
            //
            // numberTextMessagesDataGridViewTextBoxColumn
            //
            numberTextMessagesDataGridViewTextBoxColumn.DataPropertyName = "Number";
            numberTextMessagesDataGridViewTextBoxColumn.Frozen = true;
            numberTextMessagesDataGridViewTextBoxColumn.HeaderText = "Number";
            numberTextMessagesDataGridViewTextBoxColumn.MaxInputLength = 2;
            numberTextMessagesDataGridViewTextBoxColumn.Name = "numberTextMessagesDataGridViewTextBoxColumn";
            numberTextMessagesDataGridViewTextBoxColumn.ReadOnly = true;
            numberTextMessagesDataGridViewTextBoxColumn.Resizable = DataGridViewTriState.False;
            numberTextMessagesDataGridViewTextBoxColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            numberTextMessagesDataGridViewTextBoxColumn.Width = 65;
            //
            // labelTextMessagesDataGridViewTextBoxColumn
            //
            labelTextMessagesDataGridViewTextBoxColumn.DataPropertyName = "Label";
            labelTextMessagesDataGridViewTextBoxColumn.Frozen = true;
            labelTextMessagesDataGridViewTextBoxColumn.HeaderText = "Label";
            labelTextMessagesDataGridViewTextBoxColumn.MaxInputLength = 9;
            labelTextMessagesDataGridViewTextBoxColumn.Name = "labelTextMessagesDataGridViewTextBoxColumn";
            labelTextMessagesDataGridViewTextBoxColumn.Resizable = DataGridViewTriState.False;
            labelTextMessagesDataGridViewTextBoxColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            //
            // ctrlTextMessagesDataGridViewCheckBoxColumn
            //
            ctrlTextMessagesDataGridViewCheckBoxColumn.DataPropertyName = "Ctrl";
            ctrlTextMessagesDataGridViewCheckBoxColumn.HeaderText = "Ctrl";
            ctrlTextMessagesDataGridViewCheckBoxColumn.Name = "ctrlTextMessagesDataGridViewCheckBoxColumn";
            ctrlTextMessagesDataGridViewCheckBoxColumn.Width = 37;
            //
            // altTextMessagesDataGridViewCheckBoxColumn
            //
            altTextMessagesDataGridViewCheckBoxColumn.DataPropertyName = "Alt";
            altTextMessagesDataGridViewCheckBoxColumn.HeaderText = "Alt";
            altTextMessagesDataGridViewCheckBoxColumn.Name = "altTextMessagesDataGridViewCheckBoxColumn";
            altTextMessagesDataGridViewCheckBoxColumn.Width = 31;
            //
            // shiftTextMessagesDataGridViewCheckBoxColumn
            //
            shiftTextMessagesDataGridViewCheckBoxColumn.DataPropertyName = "Shift";
            shiftTextMessagesDataGridViewCheckBoxColumn.HeaderText = "Shift";
            shiftTextMessagesDataGridViewCheckBoxColumn.Name = "shiftTextMessagesDataGridViewCheckBoxColumn";
            shiftTextMessagesDataGridViewCheckBoxColumn.Width = 42;
            //
            // guiTextMessagesDataGridViewCheckBoxColumn
            //
            guiTextMessagesDataGridViewCheckBoxColumn.DataPropertyName = "GUI";
            guiTextMessagesDataGridViewCheckBoxColumn.HeaderText = "GUI";
            guiTextMessagesDataGridViewCheckBoxColumn.Name = "guiTextMessagesDataGridViewCheckBoxColumn";
            guiTextMessagesDataGridViewCheckBoxColumn.Resizable = DataGridViewTriState.False;
            guiTextMessagesDataGridViewCheckBoxColumn.Width = 41;
            //
            // numLockTextMessagesDataGridViewCheckBoxColumn
            //
            numLockTextMessagesDataGridViewCheckBoxColumn.DataPropertyName = "NumLock";
            numLockTextMessagesDataGridViewCheckBoxColumn.HeaderText = "NumLock";
            numLockTextMessagesDataGridViewCheckBoxColumn.Name = "numLockTextMessagesDataGridViewCheckBoxColumn";
            numLockTextMessagesDataGridViewCheckBoxColumn.Resizable = DataGridViewTriState.False;
            numLockTextMessagesDataGridViewCheckBoxColumn.Width = 78;
            //
            // keyTextMessagesDataGridViewComboBoxColumn
            //
            keyTextMessagesDataGridViewComboBoxColumn.DataPropertyName = "Key";
            keyTextMessagesDataGridViewComboBoxColumn.HeaderText = "Key";
            keyTextMessagesDataGridViewComboBoxColumn.Name = "keyTextMessagesDataGridViewComboBoxColumn";
            keyTextMessagesDataGridViewComboBoxColumn.Resizable = DataGridViewTriState.False;
            keyTextMessagesDataGridViewComboBoxColumn.Width = 200;
            //
            // contentTextMessagesDataGridViewTextBoxColumn
            //
            contentTextMessagesDataGridViewTextBoxColumn.DataPropertyName = "Content";
            contentTextMessagesDataGridViewTextBoxColumn.HeaderText = "Content";
            contentTextMessagesDataGridViewTextBoxColumn.MaxInputLength = 93;
            contentTextMessagesDataGridViewTextBoxColumn.Name = "contentTextMessagesDataGridViewTextBoxColumn";
            contentTextMessagesDataGridViewTextBoxColumn.Resizable = DataGridViewTriState.True;
            contentTextMessagesDataGridViewTextBoxColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            contentTextMessagesDataGridViewTextBoxColumn.Width = 1217;
            //
            // MyForm
            //
            MyInitializeComponent();
            AutoScaleDimensions = new SizeF(8F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoScroll = true;
            ClientSize = new Size(994, 766);
            Controls.Add(textMessagesDataGridView);
            Controls.Add(macrosDataGridView);
            Controls.Add(label2);
            Controls.Add(label1);
            Controls.Add(menuStrip1);
            Cursor = Cursors.IBeam;
            Icon = (Icon) resources.GetObject("$this.Icon");
            MainMenuStrip = menuStrip1;
            MaximumSize = new Size(1940, 790);
            Name = "MyForm";
            Text = "PX3 Macro and Text Message Utility Revision 0.1";
            Load += MyForm_Load;
            menuStrip1.ResumeLayout(false);
            menuStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize) macrosDataGridView).EndInit();
            ((System.ComponentModel.ISupportInitialize) textMessagesDataGridView).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// Clicking one grid clears the other's selection, so after a click only the clicked grid
        /// has selected cells. Copy and Paste choose their grid by which one has a selection.
        /// </summary>
        private void macrosDataGridView_Click(object sender, EventArgs e)
        {
            textMessagesDataGridView.ClearSelection();
        }

        private void textMessagesDataGridView_Click(object sender, EventArgs e)
        {
            macrosDataGridView.ClearSelection();
        }

        private void menuFileExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Empties both grids in place: the fifty rows and their numbers stay.
        /// </summary>
        private void menuFileNew_Click(object sender, EventArgs e)
        {
            ClearDataTables();
        }

        /// <summary>
        /// The macros grid is checked first, so when both grids have a selection the macros grid is
        /// copied. A null result from GetClipboardContent plays a beep instead of touching the
        /// clipboard.
        /// </summary>
        private void menuEditCopy_Click(object sender, EventArgs e)
        {
            // Check whether the current cell contains a value.
            if (macrosDataGridView.SelectedCells.Count > 0)
            {
                var dataObject = macrosDataGridView.GetClipboardContent();

                // Put the data from the cell to the Clipboard.
                if (dataObject != null) Clipboard.SetDataObject(dataObject);
                else System.Media.SystemSounds.Beep.Play();
            }
            else if (textMessagesDataGridView.SelectedCells.Count > 0)
            {
                var dataObject = textMessagesDataGridView.GetClipboardContent();

                // Put the data from the cell to the Clipboard.
                if (dataObject != null) Clipboard.SetDataObject(dataObject);
                else System.Media.SystemSounds.Beep.Play();
            }
        }

        /// <summary>
        /// Writes the clipboard's text into the grid that Copy would copy from, starting at the
        /// top-left selected cell: tab-separated values across the columns, lines down the rows.
        /// Values past the grid's last column or row, and values that fall on the read-only
        /// Number column, are dropped.
        /// </summary>
        private void menuEditPaste_Click(object sender, EventArgs e)
        {
            // Uses the same grid choice as Copy: the macros grid when it has a selection, else the
            // text messages grid. If neither has a selection, nothing happens.
            var dataGridView = macrosDataGridView.SelectedCells.Count > 0 ? macrosDataGridView : textMessagesDataGridView;
            if (dataGridView.SelectedCells.Count == 0) return;

            // A clipboard with no text gives "" here, which beeps and pastes nothing.
            var text = Clipboard.GetText();
            if (text == "")
            {
                System.Media.SystemSounds.Beep.Play();
                return;
            }

            // Both minimums start at the grid's size, so the first selected cell always lowers
            // them. The result is the top row and leftmost column of the selection, which need not
            // be a selected cell itself.
            var firstRowIndex = dataGridView.RowCount;
            var firstColumnIndex = dataGridView.ColumnCount;
            foreach (DataGridViewCell selectedCell in dataGridView.SelectedCells)
            {
                firstRowIndex = Math.Min(firstRowIndex, selectedCell.RowIndex);
                firstColumnIndex = Math.Min(firstColumnIndex, selectedCell.ColumnIndex);
            }

            // Trailing line breaks are trimmed, so a copied block ending in a newline does not add
            // an empty last line. Both "\r\n" and "\n" end a row.
            var lines = text.TrimEnd('\r', '\n').Split(new[] {"\r\n", "\n"}, StringSplitOptions.None);
            // Rows past the last grid row and values past the Content column are dropped, not
            // wrapped. Example: "Hi", a tab, then "True", pasted with the top-left selected cell
            // at row 4, column 1, sets row 4's Label to "Hi" and ticks its Ctrl box.
            for (var i = 0; i < lines.Length && firstRowIndex + i < dataGridView.RowCount; i++)
            {
                var values = lines[i].Split('\t');
                for (var j = 0; j < values.Length && firstColumnIndex + j < dataGridView.ColumnCount; j++)
                {
                    var cell = dataGridView.Rows[firstRowIndex + i].Cells[firstColumnIndex + j];
                    // Read-only cells, here the Number column, are skipped but still use up their
                    // value. A line copied from column 0 therefore lines up when pasted at column
                    // 0.
                    if (!cell.ReadOnly) PasteValue(cell, values[j]);
                }
            }
        }

        /// <summary>Sets the cell to the pasted value, or leaves it as it was when the cell cannot take it.</summary>
        private void PasteValue(DataGridViewCell cell, string value)
        {
            // A check box takes "" as false, and otherwise only what bool.TryParse accepts, such
            // as "True" or "false". Any other text leaves the box as it was.
            if (cell is DataGridViewCheckBoxCell)
            {
                if (value == "") cell.Value = false;
                else if (bool.TryParse(value, out var isChecked)) cell.Value = isChecked;
            }
            else if (cell is DataGridViewComboBoxCell)
            {
                // A Key cell accepts either a key's Code or its name and stores the Code, so "A"
                // and "04" both set key A. "" clears the key, and an unknown value is ignored.
                var keyRow = FindKey(value);
                if (value == "") cell.Value = null;
                else if (keyRow != null) cell.Value = keyRow["Code"];
            }
            else if (value.Length <= ((DataGridViewTextBoxColumn) cell.OwningColumn).MaxInputLength)
            {
                // A text cell takes the value only if it fits the column's MaxInputLength, 9 for
                // Label and 93 for Content. A longer value leaves the cell unchanged; it is not
                // truncated.
                cell.Value = value;
            }
        }

        /// <summary>Returns the keys row whose Code or name is given, or null when the keys list has no such key.</summary>
        private System.Data.DataRow FindKey(string codeOrKey)
        {
            // Scans all 98 keys in order, and a string matches either a Code such as "04" or a
            // name such as "A". The casts hold because InitializeKeysDataTable stores strings in
            // both columns.
            foreach (System.Data.DataRow keyRow in keysDataTable.Rows)
            {
                if ((string) keyRow["Code"] == codeOrKey || (string) keyRow["Key"] == codeOrKey) return keyRow;
            }
            return null;
        }

        /// <summary>
        /// Shows a Key cell by the key's name. Under Mono the combo box cell shows the stored Code
        /// itself, and its drop-down stores the chosen key's name rather than its Code.
        /// </summary>
        private void keyDataGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Only column 7, the Key column, is translated. Other columns, and values that match
            // no key, keep the grid's own formatting. Setting FormattingApplied tells the grid
            // that e.Value is already the text to show.
            var keyRow = e.ColumnIndex == 7 ? FindKey(Convert.ToString(e.Value)) : null;
            if (keyRow == null) return;
            e.Value = keyRow["Key"];
            e.FormattingApplied = true;
        }

        /// <summary>
        /// Used by both the Open and the Save dialog: .txt files first, then an all-files choice.
        /// </summary>
        private const string FileFilter = "Text files (*.txt)|*.txt|All files (*.*)|*.*";

        private void menuFileOpen_Click(object sender, EventArgs e)
        {
            using (var openFileDialog = new OpenFileDialog())
            {
                openFileDialog.Filter = FileFilter;
                // Cancelling leaves the grids untouched, because OpenFile clears them only after a
                // file is chosen.
                if (openFileDialog.ShowDialog(this) != DialogResult.OK) return;

                var errors = OpenFile(openFileDialog.FileName);
                // All unreadable lines are reported together in one warning box titled with the
                // form's caption, and the readable lines stay loaded.
                if (errors != "") MessageBox.Show(this, errors, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void menuFileSave_Click(object sender, EventArgs e)
        {
            using (var saveFileDialog = new SaveFileDialog())
            {
                saveFileDialog.Filter = FileFilter;
                saveFileDialog.FileName = "macros.txt";
                if (saveFileDialog.ShowDialog(this) == DialogResult.OK) SaveFile(saveFileDialog.FileName);
            }
        }

        /// <summary>
        /// Clears both grids, then reads the file into them. Each line is number,keycode,label,content:
        /// number 1-50 for the macros and 51-100 for the text messages, keycode four hex digits of
        /// modifier flags (Ctrl 01, Shift 02, Alt 04, GUI 08, Num Lock 10) and key Code. Blank lines and
        /// lines that begin with '#' are skipped.
        /// </summary>
        /// <returns>One sentence for each line that cannot be read, or an empty string.</returns>
        private string OpenFile(string fileName)
        {
            // Clearing first means rows the file does not name end up empty. When a number appears
            // twice, the last line read for it wins.
            ClearDataTables();
            var errors = "";
            var lines = File.ReadAllLines(fileName);
            for (var i = 0; i < lines.Length; i++)
            {
                // Only a line whose first character is '#' is a comment. A '#' after leading
                // spaces sends the line to ReadLine.
                if (lines[i].Trim() == "" || lines[i].StartsWith("#")) continue;
                // The reported line number is 1-based and counts skipped lines too.
                if (!ReadLine(lines[i])) errors += $"Line {i + 1} cannot be read: {lines[i]}{Environment.NewLine}";
            }
            return errors;
        }

        /// <summary>Reads one line of a file into its macro or text message row.</summary>
        /// <returns>False, leaving the row as it was, when the line cannot be read.</returns>
        private bool ReadLine(string line)
        {
            // The split stops at four fields, so any comma after the third stays in Content, while
            // the Label field ends at its first comma.
            var fields = line.Split(new[] {','}, 4);
            // Number must be 1 to 100: 1 to 50 are macros and 51 to 100 are text messages.
            if (fields.Length < 4 || !int.TryParse(fields[0], out var number) || number < 1 || number > 100) return false;
            // Exactly four hex digits are required, so "0304" is read and "304" is rejected.
            // AllowHexSpecifier takes the digits without a "0x" prefix.
            if (fields[1].Length != 4 ||
                !int.TryParse(fields[1], System.Globalization.NumberStyles.AllowHexSpecifier, null, out var keyCode))
                return false;

            // The low byte is the key Code and the high byte holds the modifier flags. Example:
            // "0304" gives code "04", key A, with flags 0x03, Ctrl and Shift. Code "00" means no
            // key.
            var code = (keyCode & 0xFF).ToString("X2");
            var dataTable = number <= 50 ? macrosDataTable : textMessagesDataTable;
            // Every check runs before any field is written, so a rejected line never leaves a
            // half-updated row. The Label and Content limits are the table columns' MaxLength
            // values, 9 and 93.
            if (code != "00" && FindKey(code) == null || fields[2].Length > dataTable.Columns["Label"].MaxLength ||
                fields[3].Length > dataTable.Columns["Content"].MaxLength)
                return false;

            // Number 3 selects row index 2 of the macros table, and number 53 selects row index 2
            // of the text messages table.
            var dataRow = dataTable.Rows[(number - 1) % 50];
            dataRow["Label"] = fields[2];
            dataRow["Ctrl"] = (keyCode & 0x0100) != 0;
            dataRow["Shift"] = (keyCode & 0x0200) != 0;
            dataRow["Alt"] = (keyCode & 0x0400) != 0;
            dataRow["GUI"] = (keyCode & 0x0800) != 0;
            dataRow["NumLock"] = (keyCode & 0x1000) != 0;
            // DBNull leaves the Key drop-down blank, the same as a cleared key.
            dataRow["Key"] = code == "00" ? (object) DBNull.Value : code;
            dataRow["Content"] = fields[3];
            return true;
        }

        /// <summary>
        /// Writes one line for each macro and text message whose Label, Key and Content are not all
        /// empty, in the format that OpenFile reads. Text message n is written as number n + 50.
        /// </summary>
        private void SaveFile(string fileName)
        {
            // EndEdit commits the cell still being edited, so a value typed but not yet confirmed
            // reaches its table before the rows are read.
            macrosDataGridView.EndEdit();
            textMessagesDataGridView.EndEdit();
            // The first line begins with '#', so OpenFile skips it when the file is read back.
            var lines = new List<string> {"# PX3 Macro and Text Message Utility"};
            foreach (var dataTable in new[] {macrosDataTable, textMessagesDataTable})
            {
                foreach (System.Data.DataRow dataRow in dataTable.Rows)
                {
                    var label = Convert.ToString(dataRow["Label"]);
                    // Under Mono the Key drop-down stores the chosen key's name rather than its Code.
                    var key = (string) FindKey(Convert.ToString(dataRow["Key"]))?["Code"];
                    var content = Convert.ToString(dataRow["Content"]);
                    // A row with no label, no known key and no content is left out, even if
                    // modifier boxes are ticked. A Key value that matches no key counts as none
                    // and is written as 00.
                    if (label == "" && key == null && content == "") continue;

                    // A check box that was never ticked holds DBNull, which saves as not set.
                    var flags = (dataRow["Ctrl"] is true ? 0x01 : 0) + (dataRow["Shift"] is true ? 0x02 : 0) +
                                (dataRow["Alt"] is true ? 0x04 : 0) + (dataRow["GUI"] is true ? 0x08 : 0) +
                                (dataRow["NumLock"] is true ? 0x10 : 0);
                    // Text message rows store 1 to 50, so 50 is added back: text message 7 is
                    // saved as 57.
                    var number = Convert.ToInt32(dataRow["Number"]) + (dataTable == macrosDataTable ? 0 : 50);
                    // The two flag digits and the two-digit Code form the four-digit keycode.
                    // Example: macro 3 with Ctrl and Shift ticked, key A, label Copy and content
                    // hello is written as "3,0304,Copy,hello".
                    lines.Add($"{number},{flags:X2}{key ?? "00"},{label},{content}");
                }
            }
            // WriteAllLines creates the file or replaces one of the same name.
            File.WriteAllLines(fileName, lines);
        }

        private void menuAbout_Click(object sender, EventArgs e)
        {
            // Each click opens a new About window without blocking this form, so clicking again
            // opens another.
            new AboutForm().Show();
        }

        private void menuReleaseNotes_Click(object sender, EventArgs e)
        {
            new ReleaseNotesForm().Show();
        }

        private void macrosDataGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
        }

        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void pX3MacroAndTextMessageUtilityHelpToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Help.ShowHelp(this, "PX3MacroTextMessageUtility.chm");
        }

        private void MyForm_Load(object sender, EventArgs e)
        {
        }

        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            // Only a disposing call disposes components. base.Dispose sits in the finally block,
            // so the form's own resources are released even if disposing components throws.
            if (disposing)
                try
                {
                    components?.Dispose();
                }
                finally
                {
                    base.Dispose(true);
                }
            else
                base.Dispose(false);
        }
    }
}
