/*
 * Runs the program's entry point. It sets up logging, options, product information, telemetry and
 * usage sensors. Then it either processes command-line arguments and returns their exit code or,
 * with no arguments, shows the main window. The logger is prepared first, and the sensors are
 * created before they are started. The exit handler registered early relies on the duration sensor
 * created just after it. The window path checks for updates, holds a named mutex, hooks global
 * exception handlers, and runs the main form only when the trial notice allows it.
 */
using SelsaRen.Pump.Core.Telemetry;
using SelsaRen.Pump.Core.Telemetry.Sensors;
using SelsaRen.Pump.UI;
using SelsaRen.Pump.UI.Forms;
using SelsaRen.Activation;
using SelsaRen.Common.Logging;
using SelsaRen.Common.Misc;
using SelsaRen.Common.UI;
using SelsaRen.Common.UI.Classes;
using SelsaRen.Updater;
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace SelsaRen.Pump
    {
    internal class Startup
        {
        private const string APPLICATION_MUTEX = "ZalreTro";
        /// <summary>
        /// Set to the main form just before the trial notice so crash handling can use it as an
        /// owner window. It stays null on the command-line path.
        /// </summary>
        public static IWin32Window MainForm
            {
            get;
            private set;
            }

        //sensors
        private static AppDuration m_appDuration;
        private static LicenseSensor m_LicenseSensor;
        private static ProductSensor m_productSensor;
        /// <summary>
        /// Keeps the raw arguments in a public static field for other code to read after Main
        /// starts.
        /// </summary>
        public static string[] tmpArgs;

        [STAThread]
        public static int Main(string[] args)
            {
            // Runs before anything else so that later steps which log write into the prepared
            // folder.
            InitLogger();            

            GuiOptions.Instance.Load();
            //initialize product info
            ProductInfo.Instance.Initialize(SelsaRenProductId.SELSAREN_PUMP, null);

            AppTelemetry.Instance.Init(ProductInfo.Instance);
            //register an event handler to exit the sensors when the application is closing
            Application.ApplicationExit += (sender, args2) => OnAppExit();

            InitializeSensors();
            StartSensors();

            tmpArgs = args;

            // Any argument at all selects command-line mode; with none, execution falls through to
            // the window path.
            if (args != null && args.Length > 0)
                {
                // Only an Enterprise activation runs the command-line processor, and its return
                // code becomes the process exit code. Every other activation state prints a
                // message and returns LicenseValidationError.
                if (ActivationManager.Instance().Version == ActivationVersion.Enterprise)
                    {
                    ComConsole.InitializeConsoleMode(args);

                    var cli = new CLI.PumpCliProcessor();
                    var returnCode = cli.Process(args);

                    ComConsole.UninitializeConsoleMode();

                    return returnCode;
                    }
                    else
                    {
                    SelsaRen.Common.Misc.Console.WriteLine("Your trial version has expired. To purchase the product, please contact sales@vendor.example");

                    ComConsole.UninitializeConsoleMode();

                    return (int)CommandLine.CommandLineReturnCode.LicenseValidationError;
                    }
                }

            // When the update check reports that the application is closing, the window is never
            // shown and Main still returns Success.
            var closing = ProductUpdater.CheckForUpdatesAndRenewalAtStartup(null, GuiOptions.Instance, ActivationManager.Instance());

            if (!closing)
                {
                // The named mutex is created already owned and is kept until the form and its
                // message loop finish, then disposed.
                using (new Mutex(true, APPLICATION_MUTEX))
                {
                // register handlers
                AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
                // These handlers are registered only on the window path, so command-line runs do
                // not report through them.
                Application.ThreadException += Application_ThreadException;

                using (var form = new MainForm())
                    {
                    MainForm = form;

                    // The message loop starts only when the trial notice returns true; otherwise
                    // the form is disposed without being shown.
                    if (ActivationUI.ShowTrialNotice(MainForm, ActivationManager.Instance()))
                    {
                    Application.Run(form);
                    }
                }
                }
            }

            return (int)CommandLine.CommandLineReturnCode.Success;
            }

        private static void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
            {
            DisplayException(e.Exception);
            }

        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
            {
            DisplayException(e.ExceptionObject as Exception);
            }

        /// <summary>
        /// The exception is logged before the try, so it is recorded even if sending telemetry or
        /// showing the crash dialog fails. Such a second failure is logged and not rethrown.
        /// </summary>
        private static void DisplayException(Exception e)
            {
            var sensor = new ExceptionSensor(e, e.TargetSite?.ReflectedType?.FullName, e.TargetSite?.Name);
            Logger.Exception(e);
            try
                {
                //send exception telemetry information
                sensor.SendData();

                // forced to close because CurrentDomain_UnhandledException is terminating application
                ErrorHandlingSupport.HandleCrash(MainForm, e, true);
                }
            catch (Exception exception)
                {
                Logger.Exception(exception);
                }
            }

        /// <summary>
        /// Initialize Sensors
        /// </summary>
        private static void InitializeSensors()
            {
            //product sensors
            m_appDuration = new AppDuration("AppUsageDuration", string.Empty);
            m_LicenseSensor = new LicenseSensor("License", string.Empty);
            m_productSensor = new ProductSensor("ProductVersion", string.Empty);
            }

        /// <summary>
        /// Initialize application logger
        /// </summary>
        private static void InitLogger()
            {
            SelsaRen.Common.Logging.Logger.Level = LoggingLevel.None;
            // Log errors to the logfiles in the application data folder
            Logger.LogFolder = GuiOptions.LogFolder;
            //make sure directory exists
            try
                {
                // I/O and access errors while creating the log folder are ignored so startup
                // continues; other exception types still propagate.
                if (!Directory.Exists(Logger.LogFolder))
                    Directory.CreateDirectory(Logger.LogFolder);
                }
            catch (IOException)
                {
                }
            catch (UnauthorizedAccessException)
                {
                }

            // Log name
            Logger.LogFileName = "ZalreTro.log";
            }

        /// <summary>
        /// OnAppExit event method (exit sensors)
        /// </summary>
        private static void OnAppExit()
            {
            // Only the duration sensor needs an exit notification; the license and product sensors
            // send once at start.
            m_appDuration.OnApplicationExit();
            }

        /// <summary>
        /// Fire/Execute all sensors
        /// </summary>
        private static void StartSensors()
            {
            // InitializeSensors must run first, because each call here dereferences a sensor field
            // that it assigns.
            m_appDuration.ApplicationStarted();
            m_LicenseSensor.SendData();
            m_productSensor.SendData();
            }
        }
    }
