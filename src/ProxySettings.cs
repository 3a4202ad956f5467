/*
 * Carries proxy options: whether a proxy is required, address and port as strings, credentials and
 * authentication scheme. The parameterless constructor leaves the strings empty and ProxyRequired
 * false.
 */
using System.Net;

namespace MelreLix
{
    internal class ProxySettings
    {
        public bool ProxyRequired { get; set; }

        public AuthenticationSchemes AuthenticationScheme { get; set; }

        public string ProxyUser { get; set; } = "";

        public string ProxyPassword { get; set; } = "";

        public string ProxyAddress { get; set; } = "";

        public string ProxyPort { get; set; } = "";

        public ProxySettings()
        { }

        /// <summary>
        /// Copies each argument into its property as given, without trimming or checking.
        /// </summary>
        public ProxySettings(
            string sProxyUser,
            string sProxyPassword,
            string sProxyAddress,
            string sProxyPort,
            bool bProxyEnabled,
            AuthenticationSchemes authenticationScheme)
        {
            ProxyUser = sProxyUser;
            ProxyPassword = sProxyPassword;
            ProxyAddress = sProxyAddress;
            ProxyPort = sProxyPort;
            ProxyRequired = bProxyEnabled;
            AuthenticationScheme = authenticationScheme;
        }
    }
}
