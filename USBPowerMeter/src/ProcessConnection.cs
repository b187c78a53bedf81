/*
 * Builds WMI connection options that impersonate the caller with privileges enabled, and connects
 * a management scope on a named machine with them.
 */
using System.Management;

namespace USBPowerMeter
{  
    class ProcessConnection
    {
        public static ConnectionOptions ProcessConnectionOptions()
        {
            ConnectionOptions options = new ConnectionOptions();
            options.Impersonation = ImpersonationLevel.Impersonate;
            options.Authentication = AuthenticationLevel.Default;
            options.EnablePrivileges = true;
            return options;
        }
        public static ManagementScope ConnectionScope(string machineName, ConnectionOptions options, string path)
        {
            ManagementScope connectScope = new ManagementScope();
            // Machine "." and path "\root\cimv2" give "\\.\root\cimv2".
            connectScope.Path = new ManagementPath("\\\\" + machineName + path);
            connectScope.Options = options;
            // Connect throws if the machine or namespace cannot be reached.
            connectScope.Connect();
            return connectScope;
        }
    }
}
