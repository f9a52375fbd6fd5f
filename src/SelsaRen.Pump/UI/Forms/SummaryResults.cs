/*
 * This form shows the results of a finished export or import run and can save them as an HTML
 * report or a plain-text log. The constructor builds the designer controls, sets the state image
 * for the tree list and wires the handlers. On Load, FormLoaded fills the labels and the tree,
 * choosing the export or import view by the project's SelectedActionType. The two buttons make the
 * same choice, calling one of two HTML builders or one of two text builders. Each builder
 * assembles the whole text, asks for a folder through ShowFolderBrowser, and writes a fixed file
 * name, asking first if that file already exists.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SelsaRen.Pump.Core;
using SelsaRen.Pump.Core.Options;
using SelsaRen.Pump.Engine;
using SelsaRen.Pump.Engine.Configuration;
using SelsaRen.Pump.Engine.Database;
using SelsaRen.Pump.Engine.Export;

namespace SelsaRen.Pump.UI.Forms
{
    public partial class SummaryResults : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// The field initializer runs before the constructor body, so MainForm.Instance and its
        /// Project must already be set when this form is created. The reference is read once, here.
        /// Duration and the checked column count are still read through MainForm.Instance on every
        /// use.
        /// </summary>
        PumpProject Project = MainForm.Instance.Project;

        /// <summary>
        /// Constructor
        /// </summary>
        public SummaryResults()
        {
            // This must run first, because InitializeImage and InitializeEvents use the designer
            // controls tlMain, btnExportResault and btnCreateReport, which exist only after this
            // call.
            InitializeComponent();
            InitializeImage();
            // Only handlers are attached here. Labels and tree nodes are filled later by the Load
            // handler, so the project data is read when the form is shown, not when it is
            // constructed.
            InitializeEvents();
            // Sets the large database icon in the picture editor next to the server and database
            // labels.
            peDatabase.Image = SelsaRen.Common.UI.IconsExtensions.Large64(SelsaRen.Common.UI.Icons.DatabaseItem);           
        }
        
        /// <summary>
        /// Create export results report
        /// </summary>
        void CreateExportReport()
        {
            /************** REPORT HEADER ************/
            string sbCSS = @"<!DOCTYPE HTML PUBLIC ' -//W3C//DTD HTML 4.01 Transitional//EN'><html><head> <title>Data masking report</title>
			<style>
            /* style for body and font for all items */
			body{font-family: Segoe UI;color: #000000;margin: 10;font-size: 9pt;background-color: #ffffff;}
			a{text-decoration: none;color: #020280;}
            /* style for body and font for all items */

			/* main block */
            .main{background-color: #ffffff;overflow: auto;padding: 0;margin-top: 5;}

            /* bottom blocks */
			.dVisible{
			background-color: #ffffff;
			/*border: solid #cccccc 1px;*/
			padding: 0;
			margin-top:0;
			display: block;
			overflow: auto;
			border-top: none;
			}
			/* hidden blocks */ 
			.dHidden{
			display: none;
			}
			.iHidden{
			display: none;
			}

			/* blue header and gray line under that*/ 
			.head{width: 100%; background-color: #48698E; color: #ffffff; text-align: center; padding: 10px 0px; font-size: 16pt;}

			.serverdata{font-size: 12pt;}
			div.serverdata{background-color: #f5f5f5; color: #000000; padding: 10;}
			table.serverdata{padding: 2;}
			td.serverdata{padding-left: 20;}

			.titles{font-size: 16pt; color: #333; padding-top: 0; padding-left: 0;}
			a{color: #333;}
			.option{font-size: 10pt; color: #333; padding-right: 30;}

			div.headerdelimiter{width: 100%;height:30px; background-color: #FFFFFF; font-size: 1px;}
			div.sectiondelimiter{width: 100%;height:30px;background-color: #FFFFFF;font-size: 1px;}


			/* each part title */
			 .titl{font-size: 16pt;}

			.inbold{padding-right: 30;}
			.inblue{padding-right: 10; color: #48698E;}
			.header{padding-right: 10; color: #48698E; font-size: 14pt;}
			.inbluedata{padding-right: 10; color: #48698E; margin-left: 30pt;}



			/* tables for scripts, differences tables in document */
			 table.inner{width: 100%; margin-top: 5pt; margin-left: 10pt;}
			table.inner th{border-bottom: solid #48698E .5px; padding-top: 2; padding-bottom: 2; padding-left: 5; padding-right: 10; text-align: left; vertical-align: top; font-size: 10pt;}
			table.inner td{border-bottom: solid #ccc 1px; padding-top: 2; padding-bottom: 2; padding-left: 5; padding-right: 10; vertical-align: top; font-size: 10pt;}
			table.inner td#normal{font-weight: normal; font-size: 10pt;}
			table.inner td#href{cursor: pointer;}
			table.inner td#red{color: #B83B1D;}
			table.inner td#blue{color: #000000;}
			table.inner td#blue{color: #020280;}

			/* script lines styles */
			table.inner td#LineNum{text-align: center;vertical-align: text-top;}
			table.inner td#Same{font-weight: normal; width:48%;}
			table.inner td#SrcOnly{font-weight: normal; background-color: #e0ebfc; color:#008000; width:48%;}
			table.inner td#DstOnly{font-weight: normal; background-color: #e0ebfc; color:#B83B1D; width:48%;}
			table.inner td#Virtual{font-weight: normal; background-color: #EEEEEE; width:48%;}

			/* plus&minus icons */ 
			 .icon{color: #48698E; font-weight: 900; font-size: 15px; font-family: Courier; text-align: center; padding-left: 2; padding-right: 2;}
 
		      table.datatable{font-size: 10pt; padding-left: 10; margin-left: 20pt;}
		      table.datatable th{border-top: solid #48698E 1px; border-bottom: solid #e1e1e1 0.5px; padding-top: 2; padding-bottom: 2; padding-left: 5; padding-right: 10; color: #48698E; text-align: left; vertical-align: top; font-weight: normal;}
		      table.datatable td{padding-top: 2; padding-bottom: 2; padding-left: 5; padding-right: 15; text-align: left; vertical-align: middle; font-weight: normal; border-bottom: solid #e1e1e1 0.5px;}
		      .objectname{font-size: 12pt; margin-left:-10pt;}
		      .differencetype{font-size: 12pt; padding-right: 10; color: #48698E; margin-left: 30pt;}
			</style>";
            string sbHeader = string.Format(
                @"<meta http-equiv='content - type' content='text / html; charset = UTF - 8'></head><body topmargin=0 marginheight=0>
			<div class='head'>Data masking report</div>
			<div class='serverdata' style='margin: 0px'>
			<table class='serverdata'>
			<tr>
				<td>Server: </td>
				<td class='serverdata'>{0}</td>
			</tr>
			<tr>
				<td>Database: </td>
				<td class='serverdata'>{1}</td>
			</tr>
			<tr>
				<td></td>
				<td class='serverdata'></td>
			</tr>
			<tr>
				<td></td>
				<td class='serverdata'></td>
			</tr>
			<tr>
				<td></td>
				<td class='serverdata'></td>
			</tr>
			</table>
			</div>
			</br>", Project.DatabaseConnector.CurrentServer, Project.DatabaseConnector.CurrentDatabase);
            /**************** REPORT OPTIONS ****************/

            string format = "<p><span class='titles'>{0}</span>";
            // Every section opens with tbl and closes with endtbl, so each titled block below is
            // one borderless table of label/value rows.
            string tbl = "<p><table border=0 cellpadding=3 cellspacing=0>";
            string endtbl = "</p></table><br><br>";
            // A non-breaking space gives the separator row content, so the browser does not
            // collapse it to zero height between table blocks.
            string emptyLine = "&nbsp;";

            // The document is assembled in a fixed order: the style block and page head, then the
            // "Data source", "Summary results" and "Tables" sections. The builder starts empty and
            // is appended to only.
            var sb = new System.Text.StringBuilder(string.Empty);
            sb.Append(sbCSS);
            sb.AppendFormat(format, "Data source:");
            sb.Append(tbl);
            // The action type is shown through its GetDescription text rather than the enum
            // identifier. This is the same text FormLoaded puts in lblType.
            sb.Append(string.Format("<tr><td class='inblue'>{0}</td><td class='option'>{1}</td></tr>", "Type: ",
                Project.Options.SelectedActionType.GetDescription()));
            sb.Append(string.Format("<tr><td class='inblue'>{0}</td><td class='option'>{1}</td></tr>", "Server: ",
                Project.DatabaseConnector.CurrentServer));
            sb.Append(string.Format("<tr><td class='inblue'>{0}</td><td class='option'>{1}</td></tr>", "Database: ",
                Project.DatabaseConnector.CurrentDatabase));
            sb.Append(endtbl);

            sb.AppendFormat(format, "Summary results:");
            sb.Append(tbl);
            // Duration is read from the main form's project through ProcessDuration.ToString(), so
            // the report shows whatever text that value's ToString produces.
            sb.Append(string.Format("<tr><td class='inblue'>{0}</td><td class='option'>{1}</td></tr>", "Duration: ", MainForm.Instance.Project.ProcessDuration.ToString()));
            // Shows exported tables over the tables configured for export. For example, 3 exported
            // out of 5 configured gives "3/5". Count() here is the LINQ extension, so each call
            // enumerates its sequence.
            sb.Append(string.Format("<tr><td class='inblue'>{0}</td><td class='option'>{1}/{2}</td></tr>", "Exported tables/views: ",  Project.ExportedTables.Count(), Project.ExportConfiguration.ExportTables.Count()));
            // Shows the exported column count from the project over the number of columns checked
            // on the main form. For example, 40 exported of 42 checked gives "40/42".
            sb.Append(string.Format("<tr><td class='inblue'>{0}</td><td class='option'>{1}/{2}</td></tr>", "Exported columns: ",  Project.CountExportedColumns(),MainForm.Instance.CheckedColumnsCount));
            sb.Append(endtbl);

            sb.AppendFormat(format, "Tables:");
            sb.Append(tbl);
            // Writes one block per exported table in the order ExportedTables enumerates: a name
            // row, a columns row and a rows row.
            foreach (ITableInfo table in Project.ExportedTables)
            {
                sb.Append(string.Format("<tr><td class='inblue'>{0}</td></tr>",
                                        table.Name));
                sb.Append(string.Format("<tr><td class='inblue'>{0}<td class='option'>{1}/{2}</td></tr>",
                                        "Columns exported: ", table.Columns.Count(), table.Columns.Count()));
                
                // The row count comes from BaseTable when it is non-null and otherwise from
                // BaseView. Each entry therefore needs one of the two set, or the BaseView access
                // throws. The same number fills both sides of the slash.
                sb.Append(string.Format("<tr><td class='inblue'>{0}<td class='option'>{1}/{2}</td></tr>",
                "Rows exported: ", table.BaseTable?.RowCount ?? table.BaseView.RowCount, table.BaseTable?.RowCount ?? table.BaseView.RowCount));
                // Adds a spacer row after every table whose name differs from the last table's
                // name, so no spacer trails the final block. The loop body runs only when at least
                // one table exists, so Last() never sees an empty sequence here.
                if (!table.Name.Equals(Project.ExportedTables.Last().Name))
                {
                    sb.Append(string.Format("<tr><td class='inblue'>{0}</td></tr>", emptyLine));
                }
            }

            sb.Append(endtbl);

            // The folder is asked for only after the whole report is built. Cancelling returns an
            // empty string, and then nothing is written and no message is shown.
            string exportFolder = ShowFolderBrowser();
            if (!string.IsNullOrEmpty(exportFolder))
            {
                // The file name is fixed, so each save goes to Pump_report.html in the chosen
                // folder. The import report uses the same name, so either report can replace the
                // other.
                if (System.IO.File.Exists(System.IO.Path.Combine(exportFolder, "Pump_report.html")))
                {
                    // Yes overwrites the existing file. Any other answer returns without writing
                    // anything.
                    DialogResult ifFileExists = SelsaRen.Common.UI.Forms.MetroMessage.Question(MainForm.Instance, string.Format(SelsaRen.Pump.Properties.GuiStrings.WARNING_FILE_EXISTS, "Pump_report.html"), MessageBoxButtons.YesNo);

                    if (ifFileExists == DialogResult.Yes)
                    {
                        // File.WriteAllText creates or truncates the file and writes UTF-8 without
                        // a byte-order mark. IO errors are not caught here, so they propagate to
                        // the button's Click handler.
                        System.IO.File.WriteAllText(System.IO.Path.Combine(exportFolder, "Pump_report.html"), sb.ToString());
                        SelsaRen.Common.UI.Forms.MetroMessage.Info(MainForm.Instance, SelsaRen.Pump.Properties.GuiStrings.SUMMARY_REPORT_EXPORTED);
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    // No file exists yet, so it is written without asking, followed by the same
                    // confirmation message.
                    System.IO.File.WriteAllText(System.IO.Path.Combine(exportFolder, "Pump_report.html"), sb.ToString());
                    SelsaRen.Common.UI.Forms.MetroMessage.Info(MainForm.Instance, SelsaRen.Pump.Properties.GuiStrings.SUMMARY_REPORT_EXPORTED);
                }
            }



        }

        /// <summary>
        /// Create import results report
        /// </summary>
        void CreateImportReport()
        {
            /************** REPORT HEADER ************/
            string sbCSS = @"<!DOCTYPE HTML PUBLIC ' -//W3C//DTD HTML 4.01 Transitional//EN'><html><head> <title>Data masking report</title>
			<style>
            /* style for body and font for all items */
			body{font-family: Segoe UI;color: #000000;margin: 10;font-size: 9pt;background-color: #ffffff;}
			a{text-decoration: none;color: #020280;}
            /* style for body and font for all items */

			/* main block */
            .main{background-color: #ffffff;overflow: auto;padding: 0;margin-top: 5;}

            /* bottom blocks */
			.dVisible{
			background-color: #ffffff;
			/*border: solid #cccccc 1px;*/
			padding: 0;
			margin-top:0;
			display: block;
			overflow: auto;
			border-top: none;
			}
			/* hidden blocks */ 
			.dHidden{
			display: none;
			}
			.iHidden{
			display: none;
			}

			/* blue header and gray line under that*/ 
			.head{width: 100%; background-color: #48698E; color: #ffffff; text-align: center; padding: 10px 0px; font-size: 16pt;}

			.serverdata{font-size: 12pt;}
			div.serverdata{background-color: #f5f5f5; color: #000000; padding: 10;}
			table.serverdata{padding: 2;}
			td.serverdata{padding-left: 20;}

			.titles{font-size: 16pt; color: #333; padding-top: 0; padding-left: 0;}
			a{color: #333;}
			.option{font-size: 10pt; color: #333; padding-right: 30;}

			div.headerdelimiter{width: 100%;height:30px; background-color: #FFFFFF; font-size: 1px;}
			div.sectiondelimiter{width: 100%;height:30px;background-color: #FFFFFF;font-size: 1px;}


			/* each part title */
			 .titl{font-size: 16pt;}

			.inbold{padding-right: 30;}
			.inblue{padding-right: 10; color: #48698E;}
			.header{padding-right: 10; color: #48698E; font-size: 14pt;}
			.inbluedata{padding-right: 10; color: #48698E; margin-left: 30pt;}



			/* tables for scripts, differences tables in document */
			 table.inner{width: 100%; margin-top: 5pt; margin-left: 10pt;}
			table.inner th{border-bottom: solid #48698E .5px; padding-top: 2; padding-bottom: 2; padding-left: 5; padding-right: 10; text-align: left; vertical-align: top; font-size: 10pt;}
			table.inner td{border-bottom: solid #ccc 1px; padding-top: 2; padding-bottom: 2; padding-left: 5; padding-right: 10; vertical-align: top; font-size: 10pt;}
			table.inner td#normal{font-weight: normal; font-size: 10pt;}
			table.inner td#href{cursor: pointer;}
			table.inner td#red{color: #B83B1D;}
			table.inner td#blue{color: #000000;}
			table.inner td#blue{color: #020280;}

			/* script lines styles */
			table.inner td#LineNum{text-align: center;vertical-align: text-top;}
			table.inner td#Same{font-weight: normal; width:48%;}
			table.inner td#SrcOnly{font-weight: normal; background-color: #e0ebfc; color:#008000; width:48%;}
			table.inner td#DstOnly{font-weight: normal; background-color: #e0ebfc; color:#B83B1D; width:48%;}
			table.inner td#Virtual{font-weight: normal; background-color: #EEEEEE; width:48%;}

			/* plus&minus icons */ 
			 .icon{color: #48698E; font-weight: 900; font-size: 15px; font-family: Courier; text-align: center; padding-left: 2; padding-right: 2;}
 
		      table.datatable{font-size: 10pt; padding-left: 10; margin-left: 20pt;}
		      table.datatable th{border-top: solid #48698E 1px; border-bottom: solid #e1e1e1 0.5px; padding-top: 2; padding-bottom: 2; padding-left: 5; padding-right: 10; color: #48698E; text-align: left; vertical-align: top; font-weight: normal;}
		      table.datatable td{padding-top: 2; padding-bottom: 2; padding-left: 5; padding-right: 15; text-align: left; vertical-align: middle; font-weight: normal; border-bottom: solid #e1e1e1 0.5px;}
		      .objectname{font-size: 12pt; margin-left:-10pt;}
		      .differencetype{font-size: 12pt; padding-right: 10; color: #48698E; margin-left: 30pt;}
			</style>";
            string sbHeader = string.Format(
                @"<meta http-equiv='content - type' content='text / html; charset = UTF - 8'></head><body topmargin=0 marginheight=0>
			<div class='head'>Data masking report</div>
			<div class='serverdata' style='margin: 0px'>
			<table class='serverdata'>
			<tr>
				<td>Server: </td>
				<td class='serverdata'>{0}</td>
			</tr>
			<tr>
				<td>Database: </td>
				<td class='serverdata'>{1}</td>
			</tr>
			<tr>
				<td></td>
				<td class='serverdata'></td>
			</tr>
			<tr>
				<td></td>
				<td class='serverdata'></td>
			</tr>
			<tr>
				<td></td>
				<td class='serverdata'></td>
			</tr>
			</table>
			</div>
			</br>", Project.DatabaseConnector.CurrentServer, Project.DatabaseConnector.CurrentDatabase);
            /**************** REPORT OPTIONS ****************/

            string format = "<p><span class='titles'>{0}</span>";
            string tbl = "<p><table border=0 cellpadding=3 cellspacing=0>";
            string endtbl = "</p></table><br><br>";
            string emptyLine = "&nbsp;";

            // Built the same way as the export report. The difference is that the counts come from
            // the import side of the project: ImportedTables, ImportExecution and the mapped
            // columns.
            var sb = new System.Text.StringBuilder(string.Empty);
            sb.Append(sbCSS);
            sb.AppendFormat(format, "Data source:");
            sb.Append(tbl);
            sb.Append(string.Format("<tr><td class='inblue'>{0}</td><td class='option'>{1}</td></tr>", "Type: ",
                 Project.Options.SelectedActionType.GetDescription()));
            sb.Append(string.Format("<tr><td class='inblue'>{0}</td><td class='option'>{1}</td></tr>", "Server: ",
                Project.DatabaseConnector.CurrentServer));
            sb.Append(string.Format("<tr><td class='inblue'>{0}</td><td class='option'>{1}</td></tr>", "Database: ",
                Project.DatabaseConnector.CurrentDatabase));
            sb.Append(endtbl);

            sb.AppendFormat(format, "Summary results:");
            sb.Append(tbl);
            sb.Append(string.Format("<tr><td class='inblue'>{0}</td><td class='option'>{1}</td></tr>", "Duration: ", MainForm.Instance.Project.ProcessDuration.ToString()));
            // Shows updated tables over the entries in the project configuration's
            // ImportExecution. For example, 4 updated of 6 entries gives "4/6". Both use a Count
            // property, so no enumeration is needed.
            sb.Append(string.Format("<tr><td class='inblue'>{0}</td><td class='option'>{1}/{2}</td></tr>", "Updated tables: ", Project.ImportedTables.Count, Project.ProjectConfig.ImportExecution.Count));
            // Shows the columns the project counts as imported over the project's
            // MappedColumnsCount.
            sb.Append(string.Format("<tr><td class='inblue'>{0}</td><td class='option'>{1}/{2}</td></tr>", "Updated columns: ", Project.CountImportedColumns(), Project.MappedColumnsCount));
            sb.Append(endtbl);

            sb.AppendFormat(format, "Tables:");
            sb.Append(tbl);
            // Writes one block per imported table, in ImportedTables order, with the same
            // three-row layout as the export report.
            foreach (ITableInfo table in Project.ImportedTables)
            {
                sb.Append(string.Format("<tr><td class='inblue'>{0}</td></tr>",
                                        table.Name));
                sb.Append(string.Format("<tr><td class='inblue'>{0}<td class='option'>{1}/{2}</td></tr>",
                                        "Columns updated: ", table.Columns.Count(), table.Columns.Count()));

                // Unlike the export report, this row shows a single number, the row count
                // CountImportedRows returns for this table, not a ratio.
                sb.Append(string.Format("<tr><td class='inblue'>{0}<td class='option'>{1}</td></tr>",
                "Rows updated: ", Project.CountImportedRows(table)));
                // The spacer row is skipped only for tables named like the last imported table,
                // the same rule as in the export report.
                if (!table.Name.Equals(Project.ImportedTables.Last().Name))
                {
                    sb.Append(string.Format("<tr><td class='inblue'>{0}</td></tr>", emptyLine));
                }
            }

            sb.Append(endtbl);

            string exportFolder = ShowFolderBrowser();
            if (!string.IsNullOrEmpty(exportFolder))
            {
                // The path is built by appending a backslash and the file name to the folder. The
                // file name matches the export report's.
                if (System.IO.File.Exists(exportFolder + "\\Pump_report.html"))
                {
                    // Yes overwrites the file. Any other answer leaves the existing file untouched
                    // and returns.
                    DialogResult ifFileExists = SelsaRen.Common.UI.Forms.MetroMessage.Question(MainForm.Instance, string.Format(SelsaRen.Pump.Properties.GuiStrings.WARNING_FILE_EXISTS, "Pump_report.html"), MessageBoxButtons.YesNo);

                    if (ifFileExists == DialogResult.Yes)
                    {
                        // The path here must match the one tested above, so the check and the
                        // write refer to the same file.
                        System.IO.File.WriteAllText(string.Format("{0}\\Pump_report.html", exportFolder), sb.ToString());
                        SelsaRen.Common.UI.Forms.MetroMessage.Info(MainForm.Instance, SelsaRen.Pump.Properties.GuiStrings.SUMMARY_REPORT_EXPORTED);
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    System.IO.File.WriteAllText(string.Format("{0}\\Pump_report.html", exportFolder), sb.ToString());
                    SelsaRen.Common.UI.Forms.MetroMessage.Info(MainForm.Instance, SelsaRen.Pump.Properties.GuiStrings.SUMMARY_REPORT_EXPORTED);
                }
            }

        }

        /// <summary>
        /// Create report for the selected action type
        /// </summary>
        void CreateReport()
        {
            // Only ActionType.Export selects the export report. Every other action type value goes
            // to the import report.
            if (Project.Options.SelectedActionType == ActionType.Export)
            {
                CreateExportReport();
            }
            else
            {
                CreateImportReport();
            }
        }

        /// <summary>
        /// Builds the plain-text counterpart of the HTML export report and saves it as
        /// Pump_summary.log. Lines are joined with "\n" while building and converted to the
        /// platform newline only when written.
        /// </summary>
        void ExportExportResults()
        {
            string additionalInformation = $"{PumpCommon.Instance.AppName} { Assembly.GetExecutingAssembly().GetName().Version}, (C) { DateTime.Now.Year} Example Vendor Ltd.\n";
            // Despite its name, this value is a dashed rule with a newline on each side. It is
            // placed under each section heading.
            string emptyLine = "\n----------------------------------------------\n";
            var sb = new System.Text.StringBuilder(string.Empty);
            sb.Append(additionalInformation);
            sb.Append("\nData source:");
            sb.Append(emptyLine);
            sb.Append(string.Format("Type: {0}", Project.Options.SelectedActionType.GetDescription()));
            sb.Append(string.Format("\nServer: {0}", Project.DatabaseConnector.CurrentServer));
            sb.Append(string.Format("\nDatabase: {0}", Project.DatabaseConnector.CurrentDatabase));

            sb.Append("\n\nSummary results");
            sb.Append(emptyLine);
            sb.Append(string.Format("Duration: {0} seconds", MainForm.Instance.Project.ProcessDuration.ToString()));
            // The same ratios as the HTML report. For example, 3 of 5 configured tables gives
            // "Exported tables/views: 3/5".
            sb.Append(string.Format("\nExported tables/views: {0}/{1}", Project.ExportedTables.Count(), Project.ExportConfiguration.ExportTables.Count()));
            sb.Append(string.Format("\nExported columns: {0}/{1}", Project.CountExportedColumns(), MainForm.Instance.CheckedColumnsCount));

            sb.Append("\n\nTables:");
            sb.Append(emptyLine);
            // Writes each table block as a name line, a columns line and a rows line. The row
            // count uses the same BaseTable-then-BaseView fallback as the HTML report.
            foreach (ITableInfo table in Project.ExportedTables)
            {
                sb.Append(table.Name);

                string columns = string.Format("{0}/{1}", table.Columns.Count(), table.Columns.Count());
                sb.Append(string.Format("\nColumns exported: {0}", columns));

                string rows = string.Format("{0}/{1}", table.BaseTable?.RowCount ?? table.BaseView.RowCount, table.BaseTable?.RowCount ?? table.BaseView.RowCount);
                sb.Append(string.Format("\nRows exported: {0}", rows));

                // A blank line separates table blocks, but none is added after the table whose
                // name matches the last entry.
                if (!table.Name.Equals(Project.ExportedTables.Last().Name))
                {
                    sb.Append("\n\n");
                }
            }

            // The log is fully built before the folder dialog opens. An empty result means the
            // user cancelled, and nothing is written.
            string exportFolder = ShowFolderBrowser();
            if (!string.IsNullOrEmpty(exportFolder))
            {
                if (System.IO.File.Exists(System.IO.Path.Combine(exportFolder, "Pump_summary.log")))
                {
                    DialogResult ifFileExists = SelsaRen.Common.UI.Forms.MetroMessage.Question(MainForm.Instance, string.Format(SelsaRen.Pump.Properties.GuiStrings.WARNING_FILE_EXISTS, "Pump_summary.log"), MessageBoxButtons.YesNo);

                    if (ifFileExists == DialogResult.Yes)
                    {
                        // Every "\n" becomes Environment.NewLine on write. On Windows, "Type:
                        // X\nServer: Y" is saved as "Type: X\r\nServer: Y", so editors that expect
                        // CRLF show separate lines.
                        System.IO.File.WriteAllText(System.IO.Path.Combine(exportFolder, "Pump_summary.log"), sb.ToString().Replace("\n", Environment.NewLine));
                        SelsaRen.Common.UI.Forms.MetroMessage.Info(MainForm.Instance, SelsaRen.Pump.Properties.GuiStrings.SUMMARYRESULT_RESULT);
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    // With no file present, the log is written directly and the same confirmation
                    // is shown.
                    System.IO.File.WriteAllText(System.IO.Path.Combine(exportFolder, "Pump_summary.log"), sb.ToString().Replace("\n", Environment.NewLine));
                    SelsaRen.Common.UI.Forms.MetroMessage.Info(MainForm.Instance, SelsaRen.Pump.Properties.GuiStrings.SUMMARYRESULT_RESULT);
                }
            }
    }

        /// <summary>
        /// Builds the plain-text import summary with the same header, dividers and newline
        /// conversion as the export log. The counts come from the import side of the project.
        /// </summary>
        void ExportImportResults()
        {
            string additionalInformation = $"{PumpCommon.Instance.AppName} { Assembly.GetExecutingAssembly().GetName().Version}, (C) { DateTime.Now.Year} Example Vendor Ltd.\n";
            string emptyLine = "\n----------------------------------------------\n";
            var sb = new System.Text.StringBuilder(string.Empty);
            sb.Append(additionalInformation);
            sb.Append("\nData source:");
            sb.Append(emptyLine);
            sb.Append(string.Format("Type: {0}", Project.Options.SelectedActionType.GetDescription()));
            sb.Append(string.Format("\nServer: {0}", Project.DatabaseConnector.CurrentServer));
            sb.Append(string.Format("\nDatabase: {0}", Project.DatabaseConnector.CurrentDatabase));

            sb.Append("\n\nSummary results");
            sb.Append(emptyLine);
            sb.Append(string.Format("Duration: {0} seconds", MainForm.Instance.Project.ProcessDuration.ToString()));
            // Shows imported tables over ImportExecution entries, the same pair the form's first
            // info label shows for imports.
            sb.Append(string.Format("\nUpdated tables: {0}/{1}", Project.ImportedTables.Count, Project.ProjectConfig.ImportExecution.Count));
            sb.Append(string.Format("\nUpdated columns: {0}/{1}", Project.CountImportedColumns(), Project.MappedColumnsCount));

            sb.Append("\n\nTables:");
            sb.Append(emptyLine);
            foreach (ITableInfo table in Project.ImportedTables)
            {
                sb.Append(table.Name);

                string columns = string.Format("{0}/{1}", table.Columns.Count(), table.Columns.Count());
                sb.Append(string.Format("\nColumns updated: {0}", columns));

                // A single number per table from CountImportedRows, matching the HTML import
                // report and the tree view.
                string rows = string.Format("{0}", Project.CountImportedRows(table));
                sb.Append(string.Format("\nRows updated: {0}", rows));

                // Separator rule as in the export log: a blank line between blocks, none after the
                // block named like the last table.
                if (!table.Name.Equals(Project.ImportedTables.Last().Name))
                {
                    sb.Append("\n\n");
                }
            }

            string exportFolder = ShowFolderBrowser();
            if (!string.IsNullOrEmpty(exportFolder))
            {
                // The path is built by string concatenation with a backslash. It must stay
                // identical to the write path below so the overwrite question refers to the file
                // being written.
                if (System.IO.File.Exists(exportFolder + "\\Pump_summary.log"))
                {
                    DialogResult ifFileExists = SelsaRen.Common.UI.Forms.MetroMessage.Question(MainForm.Instance, string.Format(SelsaRen.Pump.Properties.GuiStrings.WARNING_FILE_EXISTS, "Pump_summary.log"), MessageBoxButtons.YesNo);

                    if (ifFileExists == DialogResult.Yes)
                    {
                        // Overwrites after confirmation. Newlines are converted to
                        // Environment.NewLine as in the export log.
                        System.IO.File.WriteAllText(string.Format("{0}\\Pump_summary.log", exportFolder), sb.ToString().Replace("\n", Environment.NewLine));
                        SelsaRen.Common.UI.Forms.MetroMessage.Info(MainForm.Instance, SelsaRen.Pump.Properties.GuiStrings.SUMMARYRESULT_RESULT);
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    System.IO.File.WriteAllText(string.Format("{0}\\Pump_summary.log", exportFolder), sb.ToString().Replace("\n", Environment.NewLine));
                    SelsaRen.Common.UI.Forms.MetroMessage.Info(MainForm.Instance, SelsaRen.Pump.Properties.GuiStrings.SUMMARYRESULT_RESULT);
                }
            }
        }

        /// <summary>
        /// Export summary results
        /// </summary>
        void ExportResults()
        {
            // The same dispatch rule as CreateReport: Export writes the export log, and every
            // other action type writes the import log.
            if(Project.Options.SelectedActionType == ActionType.Export)
            {
                ExportExportResults();
            }
            else
            {
                ExportImportResults();
            }
        }

        /// <summary>
        /// Actions performed on form load
        /// </summary>
        void FormLoaded()
        {
            // Runs from the Load handler, after the designer controls exist. The top labels show
            // the action description, server, database and the ProcessDuration text.
            lblType.Text = Project.Options.SelectedActionType.GetDescription();
            lblServer.Text = Project.DatabaseConnector.CurrentServer;
            lblDatabase.Text = Project.DatabaseConnector.CurrentDatabase;
            lblTimeJob.Text = MainForm.Instance.Project.ProcessDuration.ToString();

            // The layout captions and the two ratio labels are reused for both modes. Only their
            // texts change with the action type.
            if (Project.Options.SelectedActionType == ActionType.Export)
            {               
                lciFirstInformation.Text = "Exported tables: ";
                lciSecondInfo.Text = "Exported columns: ";
                // The same ratio as the reports, for example "3/5" for 3 exported of 5 configured
                // tables.
                lblFirstInfo.Text = $"{Project.ExportedTables.Count()}/{Project.ExportConfiguration.ExportTables.Count()}";
                lblSecondInfo.Text = $"{Project.CountExportedColumns()}/{MainForm.Instance.CheckedColumnsCount}";

                // Fills the tree list with one branch per exported table. Each call appends nodes,
                // and this runs once per Load.
                ShowExportDetailedSummary();
            }
            else
            {
                lciFirstInformation.Text = "Affected tables: ";
                lciSecondInfo.Text = "Affected columns: ";
                // Affected tables over ImportExecution entries, and affected columns over
                // MappedColumnsCount, the same pairs the import report and log write.
                lblFirstInfo.Text = $"{Project.ImportedTables.Count}/{Project.ProjectConfig.ImportExecution.Count}";
                lblSecondInfo.Text = $"{Project.CountImportedColumns()}/{Project.MappedColumnsCount}";

                ShowImportDetailedSummary();
            }
        }       

        /// <summary>
        /// Initializes and subscribes to events
        /// </summary>
        void InitializeEvents()
        {
            // Data is read on Load rather than in the constructor, so the labels and tree reflect
            // the project's state when the form is first shown.
            Load += (sender, args) =>
                {
                    FormLoaded();
                };

            // Saves the plain-text summary log, choosing export or import content inside
            // ExportResults.
            btnExportResault.Click += (s, a) =>
            {
                ExportResults();
            };

            // Saves the HTML report, choosing export or import content inside CreateReport.
            btnCreateReport.Click += (s, a) =>
            {
                CreateReport();
            };
        }

        /// <summary>
        /// Initialize images from an image collection
        /// </summary>
        void InitializeImage()
        {
            // The collection's image size is taken from the small empty icon, and it holds a
            // single image. That image sits at index 0, which both tree builders assign to every
            // root node's StateImageIndex.
            DevExpress.Utils.ImageCollection ic = new DevExpress.Utils.ImageCollection();
            Bitmap bit = SelsaRen.Common.UI.IconsExtensions.Small(SelsaRen.Common.UI.Icons.EmptyIcon);
            ic.ImageSize = new Size(bit.Width, bit.Height);
            ic.Images.Add(SelsaRen.Common.UI.IconsExtensions.Small(SelsaRen.Common.UI.Icons.UnlockedRow));
            // Assigning the collection as StateImageList is what lets StateImageIndex 0 on the
            // table nodes show the icon.
            tlMain.StateImageList = ic;

        }

        /// <summary>
        /// Adds one root node per exported table, each with two children holding the column ratio
        /// and the row ratio. The counts are the same ones the HTML and text exports write.
        /// </summary>
        void ShowExportDetailedSummary()
        {

            foreach(ITableInfo currentTable in Project.ExportedTables)
            {
                // A null parent makes this a root node. Setting column 0 gives the node its
                // visible text, the table name.
                DevExpress.XtraTreeList.Nodes.TreeListNode mainNode = tlMain.AppendNode(currentTable.Name, null);
                mainNode.SetValue(0, currentTable.Name);
                mainNode.StateImageIndex = 0;

                // The children are appended under mainNode. Only their column 0 text is shown, so
                // the identifier passed as node data does not appear in the tree.
                DevExpress.XtraTreeList.Nodes.TreeListNode columnsExportedNode = tlMain.AppendNode("ColumnsExported", mainNode);
                string columns = string.Format("{0}/{1}", currentTable.Columns.Count(), currentTable.Columns.Count());
                columnsExportedNode.SetValue(0, string.Format("Columns exported: {0}", columns));

                DevExpress.XtraTreeList.Nodes.TreeListNode rowsExportedNode = tlMain.AppendNode("RowsExported", mainNode);
                // The row count comes from BaseTable, or from BaseView when BaseTable is null, and
                // is shown on both sides of the slash.
                string rows = string.Format("{0}/{1}", currentTable.BaseTable?.RowCount ?? currentTable.BaseView.RowCount, currentTable.BaseTable?.RowCount ?? currentTable.BaseView.RowCount);
                rowsExportedNode.SetValue(0, string.Format("Rows exported: {0}", rows));
            }
        }

        /// <summary>
        /// Show folder browser
        /// </summary>
        /// <returns></returns>
        string ShowFolderBrowser()
        {
            // The using block disposes the dialog on every path, including the early return of the
            // selected path.
            using (DevExpress.XtraEditors.XtraFolderBrowserDialog browseDialog = new DevExpress.XtraEditors.XtraFolderBrowserDialog())
            {
                browseDialog.Title = SelsaRen.Pump.Properties.GuiStrings.BROWSE_FOR_FOLDER;
                browseDialog.Description = SelsaRen.Pump.Properties.GuiStrings.FOLDER_BROWSER_DESC;
                browseDialog.ShowNewFolderButton = true;
                // The dialog opens in the product folder under My Documents, whatever folder was
                // chosen on an earlier save.
                browseDialog.SelectedPath = PumpCommon.ProductFolderInMyDocuments;
                
                // Only OK returns a path. Any other dialog result falls through to the empty
                // string, which every caller treats as cancel.
                if (browseDialog.ShowDialog() == DialogResult.OK)
                {
                    return browseDialog.SelectedPath;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// The import counterpart of ShowExportDetailedSummary. It builds the same node layout from
        /// ImportedTables, with "updated" captions.
        /// </summary>
        void ShowImportDetailedSummary()
        {

            foreach (ITableInfo currentTable in Project.ImportedTables)
            {
                DevExpress.XtraTreeList.Nodes.TreeListNode mainNode = tlMain.AppendNode(currentTable.Name, null);
                mainNode.SetValue(0, currentTable.Name);
                mainNode.StateImageIndex = 0;

                DevExpress.XtraTreeList.Nodes.TreeListNode columnsExportedNode = tlMain.AppendNode("ColumnsUpdated", mainNode);
                string columns = string.Format("{0}/{1}", currentTable.Columns.Count(), currentTable.Columns.Count());
                columnsExportedNode.SetValue(0, string.Format("Columns updated: {0}", columns));

                DevExpress.XtraTreeList.Nodes.TreeListNode rowsExportedNode = tlMain.AppendNode("RowsUpdated", mainNode);
                // The row child shows the single count from CountImportedRows, not a ratio,
                // matching the import report and log.
                string rows = string.Format("{0}", Project.CountImportedRows(currentTable));
                rowsExportedNode.SetValue(0, string.Format("Rows updated: {0}", rows));
            }
        }
    }
}
