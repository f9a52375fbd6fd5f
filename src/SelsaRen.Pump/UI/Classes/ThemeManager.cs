using DevExpress.XtraBars;
using System.ComponentModel;
using System.Windows.Forms;

namespace SelsaRen.Pump.UI.Classes
{
    /// <summary>
    /// This class is to set the styles for the Ribbon control
    /// </summary>
    internal class ThemeManager
    {
        

        #region Constructor
        public ThemeManager(Control form)
        {
            barAndDockingController = new BarAndDockingController(new Container());
            // Icon scaling is turned off on the controller so bar icons are not resized.
            barAndDockingController.PropertiesBar.ScaleIcons = false;
            BarManager = new BarManager();
            BarManager.Controller = barAndDockingController;
            // Attaching the control here makes it the host for this manager's bars and menus.
            BarManager.Form = form;
        }
        #endregion

        #region Fields
        private readonly BarAndDockingController barAndDockingController; 
        #endregion

        #region Properties
        public BarManager BarManager { get; }
                    //The BarManager is a component used to implement control panels for toolbars and menus
        #endregion
    }
}
