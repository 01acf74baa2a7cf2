/*
 * Turns the final close of each presentation in a PowerPoint application into a PPTClosed event
 * that carries the presentation's name. The constructor attaches the handlers, so only closes
 * after construction are reported, and the PresentationClose handler returns at once, leaving
 * PresentationCloseFinal as the only source of events.
 */
using System;
using Microsoft.Office.Interop.PowerPoint;

namespace EAWIPpt
{
    public sealed class PowerpointExitMonitor
    {
        public PowerpointExitMonitor(Application application)
        {
            this.Application = application;
            application.PresentationClose += Application_PresentationClose;
            application.PresentationCloseFinal += Application_PresentationCloseFinal;
        }

        #region Public Properties

        public Application Application { get; private set; }
        #endregion

        #region Event Handlers
        /// <summary>
        /// PPTClosed - follows ppt closing process
        /// </summary>
        public event EventHandler<PPTClosedEventArgs> PPTClosed;

        private void Application_PresentationClose(Presentation pr)
        {
            return;
        }

        private void Application_PresentationCloseFinal(Presentation pr)
        {
            PPTClosedEventArgs e = new PPTClosedEventArgs(pr.Name);
            this.OnPPTClosed(e);
        }

        private void OnPPTClosed(PPTClosedEventArgs e)
        {
            // Copying the delegate to a local before the null check means a subscriber removed on
            // another thread between check and call cannot cause a null reference.
            EventHandler<PPTClosedEventArgs> handler = this.PPTClosed;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        #endregion
    }

    public sealed class PPTClosedEventArgs : EventArgs
    {
        #region ctor
        internal PPTClosedEventArgs(string name)
        {
            this.Name = name;
        }
        #endregion

        public string Name { get; private set; }
    }

}
