// Replacement for the TLS tool that LaunchCommandQBTLS12Tool runs from the Resource folder,
// which is outside code that isn't here: it turns on TLS 1.2 for .NET Framework programs and
// for the Windows TLS client, under HKLM in both registry views.
using System;
using Microsoft.Win32;

namespace TLSTOOL
{
    public class Program
    {
        /// <summary>
        /// .NET Framework 4 settings key
        /// </summary>
        private const string NetFrameworkKey = @"SOFTWARE\Microsoft\.NETFramework\v4.0.30319";

        /// <summary>
        /// Windows TLS 1.2 client key
        /// </summary>
        private const string Tls12ClientKey = @"SYSTEM\CurrentControlSet\Control\SecurityProviders\SCHANNEL\Protocols\TLS 1.2\Client";

        /// <summary>
        /// Set the values, print each one set
        /// </summary>
        /// <returns>0 when all are set, 1 when one may not be written</returns>
        public static int Main()
        {
            try
            {
                foreach (RegistryView view in new[] { RegistryView.Registry64, RegistryView.Registry32 })
                {
                    using (RegistryKey localMachine = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view))
                    {
                        SetDWord(localMachine, view, NetFrameworkKey, "SchUseStrongCrypto", 1);
                        SetDWord(localMachine, view, NetFrameworkKey, "SystemDefaultTlsVersions", 1);
                        SetDWord(localMachine, view, Tls12ClientKey, "Enabled", 1);
                        SetDWord(localMachine, view, Tls12ClientKey, "DisabledByDefault", 0);
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("TLS 1.2 could not be turned on: " + e.Message);
                return 1;
            }

            return 0;
        }

        /// <summary>
        /// Write one DWORD value, creating its key where missing
        /// </summary>
        private static void SetDWord(RegistryKey localMachine, RegistryView view, string keyPath, string name, int value)
        {
            using (RegistryKey key = localMachine.CreateSubKey(keyPath))
            {
                key.SetValue(name, value, RegistryValueKind.DWord);
            }

            Console.WriteLine("{0} HKLM\\{1} {2}={3}", view, keyPath, name, value);
        }
    }
}
