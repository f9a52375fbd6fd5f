/*
 * Drives the main form through its real UI against a throwaway database built from the Shop
 * script. Each test opens a TestDatabase and a MainForm and creates a project, either through
 * Connect or through Ui.NewProject. It then clicks ribbon and menu items by caption and checks the
 * grid rows, the checked columns and the status-bar captions. The helpers at the end read the
 * DevExpress grid and find controls by their designer names, and ProjectTests uses them too. Mouse
 * events that PerformClick does not raise are produced by calling protected Control methods
 * through reflection.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using SelsaRen.Pump.Core.Configuration;
using SelsaRen.Pump.Core.Project;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Tests.Support;
using SelsaRen.Pump.UI.Forms;
using Xunit;

namespace SelsaRen.Pump.Tests.App
{
    /// <summary>The main window's jobs: a new project, browsing and checking its objects, refreshing them.</summary>
    public class MainWindowTests
    {
        /// <summary>
        /// Customer has three columns, Order three and the Named view two, so eight columns in all.
        /// Order.CustomerId references Customer.Id, which gives that row its foreign-key mark.
        /// </summary>
        internal const string Shop =
            "CREATE SCHEMA [sales];" +
            "CREATE TABLE [dbo].[Customer] ([Id] int IDENTITY(1,1) NOT NULL PRIMARY KEY, [Name] nvarchar(50) NOT NULL, [Note] nvarchar(max) NULL);" +
            "CREATE TABLE [sales].[Order] ([OrderId] int NOT NULL PRIMARY KEY, [CustomerId] int NOT NULL REFERENCES [dbo].[Customer] ([Id]), [Paid] bit NOT NULL);" +
            "CREATE VIEW [dbo].[Named] AS SELECT [Id], [Name] FROM [dbo].[Customer];";

        [Fact]
        public void ANewProjectFillsTheGridWithTheTablesViewsAndColumns()
        {
            using (var db = new TestDatabase(Shop))
            using (var form = Ui.OpenMainForm())
            {
                // Ui.Answer runs the click and hands the dialog it opens to Connect. With next: 2
                // the dialog goes past both of its pages, so the project is created before Answer
                // returns.
                Ui.Answer(() => Ui.Click(form, "New"), Connect(db, next: 2));

                // Checked yields sorted "schema.table.column" names. Cutting at the last dot, for
                // example "dbo.Customer.Id" to "dbo.Customer", leaves object names, and Distinct
                // folds the per-column entries.
                Assert.Equal(new[] { "dbo.Customer", "dbo.Named", "sales.Order" }, Checked(form).Select(c => c.Remove(c.LastIndexOf('.'))).Distinct());
                // A new project starts with every column checked: 3 + 3 + 2.
                Assert.Equal(8, form.CheckedColumnsCount);
                var customerId = Rows(form).Single(o => o.TableName == "dbo.Customer" && o.ColumnName == "Id");
                // Keys is a two-character text with the primary-key mark first and the foreign-key
                // mark second, as " FK" on the next line shows. The data type carries its byte
                // size, 4 for int.
                Assert.Equal(new[] { "PK ", "int(4)" }, new[] { customerId.Keys, customerId.DataType });
                Assert.Equal(" FK", Rows(form).Single(o => o.ColumnName == "CustomerId").Keys);
                // Tables and views are counted separately: two tables, one view.
                Assert.Equal(new[] { "Server: " + TestDatabase.Server, "Database: " + db.Name, "Checked tables: 2 of 2", "Checked views: 1 of 1" },
                    new[] { "lblServer", "lblDatabase", "lblCheckedTables", "lblCheckedViews" }.Select(name => Item(form, name).Caption));
                // The button is searched for across every tool strip by its text. Main placement
                // means it is on the strip itself and not in the overflow.
                var save = Ui.All(form).OfType<ToolStrip>().SelectMany(s => s.Items.Cast<ToolStripItem>()).Single(i => i.Text == "Save");
                Assert.Equal(ToolStripItemPlacement.Main, save.Placement);
            }
        }

        [Fact]
        public void TheNewProjectDialogOpensAtStartWhenTheOptionSaysSo()
        {
            using (var db = new TestDatabase(Shop))
            {
                // The form is created inside the answered action, so it is captured through the
                // closure. The answers are used in the order the windows appear, main window
                // first.
                MainForm form = null;
                // the main window itself is the first new window
                Ui.Answer(() => form = Ui.OpenMainForm(StartType.NewProject), main => { }, Connect(db, next: 2, action: ActionType.Import));

                using (form)
                {
                    Assert.Equal(ActionType.Import, form.Project.SelectedActionType);
                    // Three is the two tables plus the view.
                    Assert.Equal(3, form.NumberOfAllTables);
                }
            }
        }

        /// <summary>
        /// The three cases are a wrong password, a localhost port with no server, and a database
        /// that does not exist. Each expects a fragment of the error text it produces.
        /// </summary>
        [Theory]
        [InlineData(null, "wrong", null, "Login failed for user 'sa'")]
        [InlineData("127.0.0.1,1", null, null, "error")]
        [InlineData(null, null, "Missing", "Cannot open database")]
        public void AFailedConnectionShowsItsErrorAndTheDialogStays(string server, string password, string database, string error)
        {
            using (var db = new TestDatabase(Shop))
            using (var form = Ui.OpenMainForm())
            {
                bool stayed = false;
                string shown = null;
                Ui.Answer(() => Ui.Click(form, "New"), dialog =>
                {
                    // With next: 0 the fields are only filled, so the database can still be
                    // overridden and Next clicked here.
                    Connect(db, server, password, next: 0)(dialog);
                    Ui.All(dialog).Single(c => c.Name == "cmbDatabase").Text = database ?? db.Name;
                    var next = Ui.All(dialog).Single(c => c.Name == "btnNext");
                    // The nested Answer catches the error box, closes it with OK and returns its
                    // text. Single also proves exactly one box was shown.
                    shown = Ui.Answer(() => MouseClick(next), Ui.Close(DialogResult.OK)).Single();
                    // The dialog stayed if it is still visible and its button has not moved on
                    // from "Next".
                    stayed = dialog.Visible && next.Text == "Next";
                    // Cancel lets the outer Answer return without creating a project, which the
                    // zero count below confirms.
                    dialog.DialogResult = DialogResult.Cancel;
                });

                Assert.True(stayed);
                Assert.Contains(error, shown);
                Assert.Equal(0, form.NumberOfAllTables);
            }
        }

        [Fact]
        public void CheckingAndUncheckingTablesViewsAndColumnsIsCountedInTheStatusBar()
        {
            using (var db = new TestDatabase(Shop))
            using (var form = Ui.OpenMainForm())
            {
                Ui.NewProject(form, db, ActionType.Export);
                var view = View(form);

                Ui.Click(form, "Uncheck all");
                Assert.Empty(Checked(form));
                Assert.Equal("Checked tables: 0 of 2", Item(form, "lblCheckedTables").Caption);

                // Group rows have negative handles. Focusing one and using "Check selected" checks
                // every column under it.
                view.FocusedRowHandle = GroupRow(view, "sales.Order");
                Ui.Click(form, "Check selected");
                view.FocusedRowHandle = GroupRow(view, "Views");
                Ui.Click(form, "Check selected");
                // What is left checked is Order's two other columns and both view columns, while
                // Customer has none, hence tables 1 of 2.
                Uncheck(form, "sales.Order", "Paid");

                Assert.Equal(new[] { "dbo.Named.Id", "dbo.Named.Name", "sales.Order.CustomerId", "sales.Order.OrderId" }, Checked(form));
                Assert.Equal(new[] { "Checked tables: 1 of 2", "Checked views: 1 of 1" }, new[] { "lblCheckedTables", "lblCheckedViews" }.Select(n => Item(form, n).Caption));

                Ui.Click(form, "Check all");
                Assert.Equal(8, Checked(form).Length);

                // the check column's header checks all while one is unchecked, and unchecks all when all are checked
                Uncheck(form, "dbo.Named", "Name");
                // With seven of eight checked, the header click checks all.
                ClickCheckHeader(form);
                Assert.Equal(8, Checked(form).Length);
                ClickCheckHeader(form);
                Assert.Empty(Checked(form));
            }
        }

        /// <summary>Clicks the header of the grid's check column.</summary>
        private static void ClickCheckHeader(MainForm form)
        {
            // The check column header is found on the DataGridView inside MainGrid, not on the
            // DevExpress view.
            var rows = Ui.All(form.MainGrid).OfType<DataGridView>().Single();
            // A row index of -1 gives the header cell's rectangle.
            var header = rows.GetCellDisplayRectangle(rows.Columns["colChecked"].Index, -1, false);
            // OnMouseDown is protected, so it is invoked by reflection at the header's centre for
            // hit-testing to land on the check column.
            typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(rows, new object[] { new MouseEventArgs(MouseButtons.Left, 1, header.X + header.Width / 2, header.Y + header.Height / 2, 0) });
        }

        [Fact]
        public void ShowCheckedFindCollapseExpandAndColumnSizingChangeWhatTheGridShows()
        {
            using (var db = new TestDatabase(Shop))
            using (var form = Ui.OpenMainForm())
            {
                Ui.NewProject(form, db, ActionType.Export);
                var view = View(form);
                var rows = Ui.All(form).OfType<DataGridView>().First();
                // This leaves seven of the eight columns checked.
                Uncheck(form, "dbo.Customer", "Note");

                Ui.Click(form, "Show checked");
                Assert.Equal(7, view.DataRowCount);
                Ui.Click(form, "Show all");
                Assert.Equal(8, view.DataRowCount);

                Ui.Click(form, "Find");
                // The find box is the first TextBox in the first Panel of the grid control.
                // "Order" matches the three columns of sales.Order.
                Ui.All(form).OfType<GridControl>().First().Controls.OfType<Panel>().First().Controls.OfType<TextBox>().First().Text = "Order";
                Assert.Equal(3, view.DataRowCount);
                // A second Find closes the panel and drops its filter.
                Ui.Click(form, "Find");
                Assert.Equal(8, view.DataRowCount);

                Ui.Click(form, "Collapse");
                // Collapsed, only the two top-level groups remain as rows.
                Assert.Equal(2, rows.RowCount);
                Ui.Click(form, "Expand");
                // That is the two top groups, three table and view groups and eight column rows.
                Assert.Equal(2 + 3 + 8, rows.RowCount);

                Ui.Click(form, "Auto size");
                Assert.False(view.OptionsView.ColumnAutoWidth);
                Ui.Click(form, "Fit to screen");
                Assert.True(view.OptionsView.ColumnAutoWidth);
                // After fitting, the visible column widths add up to the client width, less at
                // most 60 pixels.
                Assert.InRange(rows.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).Sum(c => c.Width), rows.ClientSize.Width - 60, rows.ClientSize.Width);
            }
        }

        [Fact]
        public void RefreshReadsTheSchemaAgainFromTheRibbonAndTheGridMenu()
        {
            using (var db = new TestDatabase(Shop))
            using (var form = Ui.OpenMainForm())
            {
                Ui.NewProject(form, db, ActionType.Export);

                // The table is added straight in the database, so only a refresh can show it.
                db.Execute("CREATE TABLE [dbo].[Added] ([Code] int NOT NULL)");
                // The caption is matched exactly as it stands.
                Ui.Click(form, "Rerfresh");
                // WaitFor is used instead of a single check, because the new rows are awaited
                // after the click returns.
                Assert.True(Ui.WaitFor(() => Rows(form).Any(o => o.TableName == "dbo.Added")));
                Assert.Equal(4, form.NumberOfAllTables);

                db.Execute("DROP TABLE [dbo].[Added]");
                // This second route is the grid's own refresh, as its context menu uses.
                form.MainGrid.RefreshProject();
                Assert.True(Ui.WaitFor(() => form.NumberOfAllTables == 3));
                // Back to eight rows once the added table's single column is gone.
                Assert.Equal(8, View(form).DataRowCount);
            }
        }

        /// <summary>Fills the new-project dialog with the test database and clicks Next (once: data source; twice: also the action).</summary>
        internal static Action<Form> Connect(TestDatabase db, string server = null, string password = null, int next = 2, ActionType action = ActionType.Export) => form =>
        {
            // The control tree is collected once and each field is found by its designer name.
            var controls = Ui.All(form).ToList();
            controls.Single(c => c.Name == "cmbServers").Text = server ?? TestDatabase.Server;
            ((ComboBox)controls.Single(c => c.Name == "cmbAuthentication")).SelectedIndex = 1;
            controls.Single(c => c.Name == "txtLogin").Text = TestDatabase.Login;
            controls.Single(c => c.Name == "txtPassword").Text = password ?? TestDatabase.Password;
            controls.Single(c => c.Name == "cmbDatabase").Text = db.Name;
            ((DevExpress.XtraEditors.RadioGroup)controls.Single(c => c.Name == "rgAction")).EditValue = action;
            // next is the number of clicks; zero only fills the fields.
            for (int i = 0; i < next; i++)
            {
                MouseClick(controls.Single(c => c.Name == "btnNext"));
            }
        };

        /// <summary>Clicks a control with the mouse (raises MouseClick, which PerformClick does not).</summary>
        internal static void MouseClick(Control control) =>
            typeof(Control).GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 2, 2, 0) });

        /// <summary>
        /// The names are sorted so tests can compare them with ordered literal arrays.
        /// </summary>
        internal static string[] Checked(MainForm form) =>
            form.MainGrid.CheckedObjInfo.Select(o => o.TableInfo.FullName + "." + o.ColumnInfo.Name).OrderBy(n => n).ToArray();

        /// <summary>
        /// Takes the first GridControl on the form and casts its main view.
        /// </summary>
        internal static GridView View(MainForm form) => (GridView)Ui.All(form).OfType<GridControl>().First().MainView;

        /// <summary>
        /// Only data rows 0 to DataRowCount - 1 are read, so group rows, which have negative
        /// handles, are left out. Rows hidden by the current filter are not counted.
        /// </summary>
        internal static ServerObject[] Rows(MainForm form)
        {
            var view = View(form);
            return Enumerable.Range(0, view.DataRowCount).Select(row => (ServerObject)view.GetRow(row)).ToArray();
        }

        /// <summary>Unchecks a column in the grid, as a click on its check box does.</summary>
        internal static void Uncheck(MainForm form, string table, string column)
        {
            var view = View(form);
            // Single throws if the column is missing or appears twice.
            int row = Enumerable.Range(0, view.DataRowCount).Single(r => view.GetRow(r) is ServerObject o && o.TableName == table && o.ColumnName == column);
            // Setting the "Checked" cell goes through the grid's own edit path.
            view.SetRowCellValue(row, view.Columns.ColumnByFieldName("Checked"), false);
        }

        /// <summary>
        /// Handles -1 to -10 are tried. Text with a dot is matched as a table name in TableName,
        /// anything else as an ObjectType group such as "Views". First throws if none of them
        /// match.
        /// </summary>
        private static int GroupRow(GridView view, string text) =>
            Enumerable.Range(1, 10).Select(i => -i).First(row => view.IsGroupRow(row) && Equals(view.GetRowCellValue(row, view.Columns.ColumnByFieldName(text.Contains(".") ? "TableName" : "ObjectType")), text));

        /// <summary>
        /// Finds a ribbon item, such as a status label, by its Name.
        /// </summary>
        private static BarItem Item(MainForm form, string name) =>
            Ui.All(form).OfType<RibbonControl>().Single().Items.OfType<BarItem>().Single(i => i.Name == name);
    }
}
