/*
 * Trades one serialized object with a web application. The request is written as XML with
 * DataContractSerializer, posted to the page, and the page is opened in a browser. The code then
 * polls a download address for the session's XML file once a second for up to two minutes, and
 * treats a 404 answer as "not ready yet". The reply is deserialized and returned with configured
 * set to true, or null is returned. OpenDimensioningSoftware builds the page address from
 * CustomerData, and HoodConnectionModule calls Exchange directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Runtime.Serialization;
using System.Threading;
using BelviLix.Plugins.Application.Properties;
using BelviLix.Plugins.Models;
using BelviLix.Plugins.Models.AHU;
using BelviLix.Plugins.Solreren.Connection;
using log4net;

namespace BelviLix.Plugins.Application.ConnectionModule
{
    public class WebConnectorModule
    {
        private static readonly TimeSpan WaitLimit = TimeSpan.FromMinutes(2);

        private static readonly ILog Log = LogManager.GetLogger(typeof(WebConnectorModule));

        private readonly string pluginName;

        private readonly List<Type> knownTypes;

        public WebConnectorModule(string pluginName, List<Type> knownTypes)
        {
            this.pluginName = pluginName;
            this.knownTypes = knownTypes;
        }

        public AhuProject OpenDimensioningSoftware(AhuProject project, CustomerData customerData, ConnectionMode mode, out bool? configured)
        {
            // For session G, mode Insert and plugin name "My Plugin" this gives WebApplicationUrl
            // + "?session=G&mode=Insert&application=My%20Plugin". Only the plugin name is escaped,
            // and the enum is written by its name.
            var page = customerData.WebApplicationUrl + "?session=" + customerData.SessionGuid + "&mode=" + mode + "&application=" + Uri.EscapeDataString(this.pluginName);
            return Exchange(project, page, customerData.XMLDownloadUrl, customerData.SessionGuid, this.knownTypes, out configured);
        }

        internal static T Exchange<T>(T request, string page, string xmlDownloadUrl, Guid sessionGuid, IEnumerable<Type> knownTypes, out bool? configured) where T : class
        {
            // Every null return below leaves configured false; it is set to true only next to a
            // successful read, and never to null here.
            configured = false;
            // The known types let a derived object such as BelviLixAhu be written and read where
            // the declared type is its base.
            var serializer = new DataContractSerializer(typeof(T), knownTypes);
            using (var client = new WebClient())
            {
                var requestXml = new MemoryStream();
                serializer.WriteObject(requestXml, request);
                client.Headers[HttpRequestHeader.ContentType] = "text/xml";
                // UploadData sends the request XML as the body of a POST to the same page address
                // that is opened in the browser next.
                client.UploadData(page, requestXml.ToArray());

                // If the browser cannot be opened, no polling is done and the caller gets null.
                if (!new WebApplication(page).OpenInDefaultBrowser(sessionGuid + ".xml"))
                {
                    return null;
                }

                var waitEnd = DateTime.Now + WaitLimit;
                while (DateTime.Now < waitEnd)
                {
                    try
                    {
                        // The address is joined by plain concatenation, so xmlDownloadUrl must end
                        // with its own separator, e.g. base + "/" then G + ".xml". Only a 404 is
                        // caught; any other web error or a reply that does not deserialize leaves
                        // the method as an exception.
                        var result = (T)serializer.ReadObject(new MemoryStream(client.DownloadData(xmlDownloadUrl + sessionGuid + ".xml")));
                        configured = true;
                        return result;
                    }
                    catch (WebException ex) when ((ex.Response as HttpWebResponse)?.StatusCode == HttpStatusCode.NotFound)
                    {
                        Log.Info(Resources.ProgressbarInfoText);
                        // With a one-second pause the loop tries about 120 times before the
                        // two-minute deadline, plus the time each download takes.
                        Thread.Sleep(1000);
                    }
                }
            }

            // Reached after the deadline passes without a file.
            return null;
        }
    }
}
