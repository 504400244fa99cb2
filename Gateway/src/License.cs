using System;
using System.IO;
using Gateway.ServiceLicense;

namespace Gateway
{
    class License
    {
        public static bool bLicense = false;

        /// <summary>
        /// Reads the key file beside the exe and asks the licence service to check it. No file, or
        /// any failure, leaves bLicense false.
        /// </summary>
        public static void LoadLicense()
        {
            bLicense = false;
            try
            {
                string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Gateway.key");
                if (!File.Exists(file)) return;

                WebServiceLicenseSoapClient client = new WebServiceLicenseSoapClient();
                bLicense = client.CheckLicense(new CheckLicenseRequest(File.ReadAllText(file).Trim())).CheckLicenseResult;
                client.Close();
            }
            catch (Exception)
            {
                bLicense = false;
            }
        }
    }
}
