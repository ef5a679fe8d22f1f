/*
 * Stores an address given at construction and launches it in an external program, through xdg-open
 * on Unix and directly elsewhere, and reports success or failure as a bool.
 */
using System;
using System.Diagnostics;

namespace BelviLix.Plugins.Solreren.Connection
{
    public class WebApplication
    {
        private string address = string.Empty;
        public WebApplication(string address)
        {
            this.address = address;
        }

        public bool OpenInDefaultBrowser(string fileName)
        {
            // A null or empty name returns false before any process is started.
            if (string.IsNullOrEmpty(fileName))
            {
                return false;
            }

            try
            {
                if (Environment.OSVersion.Platform == PlatformID.Unix)
                {
                    Process.Start("xdg-open", address);
                }
                else
                {
                    Process.Start(address);
                }
            }
            catch
            {
                // Any exception from starting the process is turned into false instead of being
                // thrown to the caller.
                return false;
            }
            return true;
        }

        public string Response()
        {
            return string.Empty;
        }
    }
}
