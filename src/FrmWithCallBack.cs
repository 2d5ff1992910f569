using Sunny.UI;
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;

namespace Obsalin
{
    /// <summary>The suite's tool page.</summary>
    public class FrmWithCallBack : UIPage
    {
        /// <summary>The calling method's name.</summary>
        public string GetMethodInfo([CallerMemberName] string caller = "") => caller;

        /// <summary>Shows what the page is doing in its title.</summary>
        public void ShowLoading(string message)
        {
            if (InvokeRequired) BeginInvoke(new Action(() => ShowLoading(message)));
            else Text = message;
        }

        /// <summary>Waits, keeping the window answering when called on its own thread.</summary>
        public void Delay(int milliseconds)
        {
            var watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < milliseconds)
            {
                if (!InvokeRequired) Application.DoEvents();
                Thread.Sleep(10);
            }
        }
    }
}
