/*
 * Sets up a setup-time installer that adds a Windows firewall exception for RenmeVio.exe on
 * install and removes it on uninstall. The folder comes from the "loc" install parameter. After
 * each firewall change, it ends any running process named RenmeVio. Each step catches its own
 * exceptions, so install or uninstall carries on past them.
 */
using System;
using System.Diagnostics;
using System.ComponentModel;
using System.Configuration.Install;
using System.Collections;

namespace MelmeTo
{
    // Set runInstall attribute.  
    [RunInstaller(true)]
    public class Program : Installer
    {
        /// <summary>
        /// Has no body; the installer host calls the Install and Uninstall overrides below.
        /// </summary>
        static void Main()
        {

        }
        public static void TerminateRunningRenmeVio()
        {
            try
            {
                String appName = "RenmeVio";
                Process[] procList = Process.GetProcesses();
                foreach (Process proc in procList)
                {
                    // Both names are lowered, so "renmevio" also matches. ProcessName carries no
                    // ".exe", so it compares equal to the bare app name.
                    if (proc.ProcessName.ToLower().Equals(appName.ToLower()))
                    {
                        proc.Kill();
                    } 
                }
            }
            catch(Exception e)
            {

            }
        }

        public static void ConfigureFirewall(bool bEnableApp, String strCurDir)
        {
            // strCurDir is joined to the file name with no separator, so it must already end in a
            // path separator; if the "loc" parameter is absent the path becomes just
            // "RenmeVio.exe".
            String appPath = strCurDir + "RenmeVio.exe";
            try
            {
                // Quotes are stripped from the path because the command wraps it in quotes for
                // netsh.
                String netshParam = String.Format("firewall add allowedprogram \"{0}\" RenmeVio ENABLE ALL ", appPath.Replace("\"", ""));
                if (!bEnableApp)
                {
                    // Removal is keyed on the program path alone, so it must match the path used
                    // when adding.
                    netshParam = String.Format("firewall delete allowedprogram \"{0}\"", appPath.Replace("\"", ""));
                }
                String netsh = "netsh";
                ProcessStartInfo psi = new ProcessStartInfo(netsh, netshParam);
                Process procFirewall = new Process();
                procFirewall.StartInfo = psi;
                procFirewall.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                procFirewall.Start();
                // Blocks until netsh exits, so the rule change finishes before the process
                // termination that follows.
                procFirewall.WaitForExit();
            }
            catch (Exception ex)
            {
            }
        }
        public override void Install(IDictionary stateSaver)
        {
            // Always call the base  
            base.Install(stateSaver);
            ConfigureFirewall(true, Context.Parameters["loc"]);
            TerminateRunningRenmeVio();
        }

        public override void Uninstall(IDictionary stateSaver)
        {
            // Always call the base
            base.Uninstall(stateSaver);
            ConfigureFirewall(false, Context.Parameters["loc"]);
            TerminateRunningRenmeVio();
        }
    }
}
