// A stand-in for the maker's licence dialogs (SelsaRen.Activation), written for this project.
// The trial notice says the trial has expired and keeps the program closed, the activation dialog
// refuses every key and the about box shows the product and its licence state.
using System;
using System.Drawing;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace SelsaRen.Activation
{
    /// <summary>
    /// Licence dialogs of the product
    /// </summary>
    public static class ActivationUI
    {
        /// <summary>
        /// Tells the user that the trial has expired and that this build cannot be activated
        /// </summary>
        /// <param name="owner">Window that owns the notice, or null</param>
        /// <param name="manager">Licence information</param>
        /// <returns>Whether the program may go on: never, the trial has expired</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool ShowTrialNotice(IWin32Window owner, ActivationManager manager)
        {
            string product = GetProductName(Assembly.GetCallingAssembly());
            string text = string.Format("Your trial of {0} has expired (licence: {1}).{2}{2}" +
                "Activation is not available in this build, so the program cannot be started.",
                product, GetLicenseText(manager), Environment.NewLine);

            using (Form form = CreateDialog(product + " - Trial expired", text))
            {
                ShowDialog(form, owner);
            }

            return false;
        }

        /// <summary>
        /// Shows the activation dialog. Every key entered is refused.
        /// </summary>
        /// <param name="owner">Window that owns the dialog, or null</param>
        /// <param name="manager">Licence information</param>
        /// <param name="trialExpired">Whether the dialog is shown because the trial has expired</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ShowActivation(IWin32Window owner, ActivationManager manager, bool trialExpired)
        {
            string product = GetProductName(Assembly.GetCallingAssembly());
            string text = (trialExpired ? "Your trial has expired. " : string.Empty) +
                "Licence: " + GetLicenseText(manager) + Environment.NewLine + "Enter an activation key:";

            var key = new TextBox { Name = "txtKey", Width = 300 };
            var activate = new Button { Name = "btnActivate", Text = "Activate", AutoSize = true };
            var status = new Label { Name = "lblStatus", AutoSize = true, ForeColor = Color.DarkRed };
            var keyRow = new FlowLayoutPanel { AutoSize = true, WrapContents = false };

            activate.Click += (sender, e) =>
            {
                status.Text = key.Text.Trim().Length == 0
                    ? "Enter an activation key."
                    : "Activation refused: activation is not available in this build.";
            };
            keyRow.Controls.Add(key);
            keyRow.Controls.Add(activate);

            using (Form form = CreateDialog(product + " - Activation", text, keyRow, status))
            {
                form.AcceptButton = activate;
                ((Button)form.CancelButton).Text = "Close";
                ShowDialog(form, owner);
            }
        }

        /// <summary>
        /// Shows the name and version of the calling product and its licence state
        /// </summary>
        /// <param name="owner">Window that owns the dialog, or null</param>
        /// <param name="manager">Licence information</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ShowAbout(IWin32Window owner, ActivationManager manager)
        {
            Assembly assembly = Assembly.GetCallingAssembly();
            string product = GetProductName(assembly);
            string text = product + Environment.NewLine +
                "Version " + assembly.GetName().Version + Environment.NewLine + Environment.NewLine +
                "Licence: " + GetLicenseText(manager) + Environment.NewLine +
                "Registered to: " + manager.RegistrationInformation;

            using (Form form = CreateDialog("About " + product, text))
            {
                ShowDialog(form, owner);
            }
        }

        private static string GetLicenseText(ActivationManager manager)
        {
            if (manager.State == ActivationState.Activated)
            {
                return manager.Version + " edition, activated";
            }

            return manager.TrialDaysLeft > 0
                ? string.Format("trial, {0} days left", manager.TrialDaysLeft)
                : "trial expired, not activated";
        }

        private static string GetProductName(Assembly assembly)
        {
            var attribute = (AssemblyProductAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyProductAttribute));

            return attribute != null && attribute.Product.Length > 0 ? attribute.Product : assembly.GetName().Name;
        }

        /// <summary>
        /// Creates a fixed dialog holding a message, the given controls below it and an OK button
        /// </summary>
        private static Form CreateDialog(string title, string text, params Control[] controls)
        {
            var form = new Form
            {
                Text = title,
                FormBorderStyle = FormBorderStyle.FixedDialog,
                MaximizeBox = false,
                MinimizeBox = false,
                ShowInTaskbar = false,
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                Padding = new Padding(12)
            };
            var panel = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true, WrapContents = false };
            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Anchor = AnchorStyles.Right };
            var ok = new Button { Name = "btnOk", Text = "OK", DialogResult = DialogResult.OK, AutoSize = true };

            panel.Controls.Add(new Label { Name = "lblMessage", Text = text, AutoSize = true, MaximumSize = new Size(420, 0) });
            panel.Controls.AddRange(controls);
            buttons.Controls.Add(ok);
            panel.Controls.Add(buttons);
            form.Controls.Add(panel);
            form.AcceptButton = ok;
            form.CancelButton = ok;

            return form;
        }

        private static void ShowDialog(Form form, IWin32Window owner)
        {
            var control = owner as Control;

            // a window that is not shown yet (e.g. the main form before Application.Run) cannot own the dialog
            if (control != null && !control.Visible)
            {
                owner = null;
            }

            form.StartPosition = owner != null ? FormStartPosition.CenterParent : FormStartPosition.CenterScreen;
            form.ShowDialog(owner);
        }
    }
}
