/*
 * Shows a "please wait" window on its own background STA thread with its own message loop, so it
 * keeps painting while the calling thread is busy loading. The form is held in a static field, so
 * only one splash at a time is tracked. ShowSplashScreen blocks until the form's Shown event
 * fires. CloseForm then marshals Close onto the splash thread through Invoke, which ends that
 * thread's Application.Run.
 */
using System;
using System.Windows.Forms;
using System.Threading;

namespace SlateNetworkVisibility
{
    public partial class fSplash : Form
    {
        //======================
        //==== [Class Data]
        //===================================
        private static fSplash splashForm;
        /// <summary>
        /// Auto-reset, so each Set releases one WaitOne and then resets for the next splash.
        /// </summary>
        private static AutoResetEvent splashShown = new AutoResetEvent(false);

        //======================
        //==== [Class Methods]
        //===================================
        public fSplash()
        {
            this.InitializeComponent();
            this.StartPosition = FormStartPosition.CenterScreen;
        }

        public static void ShowSplashScreen()
        {
            System.Threading.Thread t = new System.Threading.Thread(new System.Threading.ThreadStart(ShowForm));

            t.IsBackground = true;
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            // Wait until the splash is up, so that CloseForm finds its window.
            splashShown.WaitOne();

            return;
        }

        private static void ShowForm()
        {
            splashForm = new fSplash();
            splashForm.Shown += delegate { splashShown.Set(); };
            Application.Run(splashForm);

            return;
        }

        public static void CloseForm()
        {
            try
            {
                // Invoke is required because the form belongs to the splash thread. A failure is
                // swallowed, so the caller continues.
                splashForm.Invoke(new CloseDelegate(CloseFormInternal));
            }
            catch (Exception err)
            {
                string errorMessage = err.Message;
                return;
            }

            return;
        }

        private static void CloseFormInternal()
        {
            splashForm.Close();
        }
        //===========================================
        //==== [Inner Class Declaration And Methods]
        //=========================================== 
        private delegate void CloseDelegate();       
    }
}
