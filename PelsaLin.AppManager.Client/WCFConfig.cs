/*
 * Builds the binding and endpoint address that ApplicationManager passes to the service client.
 */
using System;
using System.ServiceModel;
using PelsaLin.AppManager.Client.Properties;

namespace PelsaLin.AppManager.Client {
    public static class WCFConfig {
        public static BasicHttpBinding GetBasicHTTPBinding() {
            BasicHttpBinding httpBinding = new BasicHttpBinding();
            // Open, close, send and receive each time out after one minute.
            httpBinding.CloseTimeout = new TimeSpan(0, 1, 0);
            httpBinding.OpenTimeout = new TimeSpan(0, 1, 0);
            httpBinding.ReceiveTimeout = new TimeSpan(0, 1, 0);
            httpBinding.SendTimeout = new TimeSpan(0, 1, 0);
            httpBinding.AllowCookies = false;
            httpBinding.HostNameComparisonMode = HostNameComparisonMode.StrongWildcard;
            // In buffered transfer mode, WCF requires this value to equal MaxReceivedMessageSize.
            // Change both together.
            httpBinding.MaxBufferSize = 4 * 1024 * 1024; // 4 MB
            httpBinding.MaxBufferPoolSize = 512 * 1024;
            httpBinding.MaxReceivedMessageSize = 4 * 1024 * 1024; // 4 MB


            httpBinding.MessageEncoding = WSMessageEncoding.Text;
            httpBinding.TextEncoding = System.Text.Encoding.UTF8;
            httpBinding.TransferMode = TransferMode.Buffered;
            httpBinding.UseDefaultWebProxy = true;

            httpBinding.ReaderQuotas.MaxDepth = 100;
            // These reader quotas cap any single string or array at 20000. A reply holding a
            // longer change log text would fail to deserialize.
            httpBinding.ReaderQuotas.MaxStringContentLength = 20000;
            httpBinding.ReaderQuotas.MaxArrayLength = 20000;
            httpBinding.ReaderQuotas.MaxBytesPerRead = 16384;
            httpBinding.ReaderQuotas.MaxNameTableCharCount = 20000;

            // No transport or message security is used, so only plain http endpoints fit this
            // binding.
            httpBinding.Security.Mode = BasicHttpSecurityMode.None;

            return httpBinding;
        }

        public static EndpointAddress GetRemoteAddress() {
            // The address is read from application settings, which default to a localhost service
            // URL.
            return new EndpointAddress(Settings.Default.AppManagerServiceURL);
        }
    }
}
