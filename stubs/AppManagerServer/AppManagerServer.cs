// Stand-in for the AppManager server, which is not part of this project. It hosts the AppManager
// service's GetNewReleases at the address the client's settings name and answers from the
// releases in Releases.xml beside it, with the DTO classes the client receives.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using System.Xml.Linq;
using PelsaLin.AppManager.DTO;

namespace PelsaLin.AppManager.Server {
    [ServiceContract(Namespace = "http://PelsaLin.AppManager.Server.Services.Contract")]
    public interface IAppManagerService {
        [OperationContract]
        List<Release> GetNewReleases(Guid productGUID, string currentVersion);
    }

    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class AppManagerService : IAppManagerService {
        public const string Address = "http://localhost:4609/Services/AppManagerService.svc";

        private readonly XElement data;

        public AppManagerService(string dataFile) {
            data = XElement.Load(dataFile);
        }

        /// <summary>
        /// The releases of the application with this ProductGUID that are newer than currentVersion, newest first.
        /// </summary>
        public List<Release> GetNewReleases(Guid productGUID, string currentVersion) {
            Version current = new Version(currentVersion);
            List<Release> releases = new List<Release>();
            foreach (XElement app in data.Elements("Application").Where(a => new Guid((string)a.Attribute("ProductGUID")) == productGUID)) {
                Application application = new Application {
                    ID = (int)app.Attribute("ID"),
                    ProductGUID = (string)app.Attribute("ProductGUID"),
                    Name = (string)app.Attribute("Name"),
                    URL = (string)app.Attribute("URL")
                };
                foreach (XElement release in app.Elements("Release").Where(r => new Version((string)r.Attribute("Version")) > current)) {
                    XElement type = data.Elements("ReleaseType").Single(t => (string)t.Attribute("ID") == (string)release.Attribute("ReleaseType"));
                    releases.Add(new Release {
                        ID = (int)release.Attribute("ID"),
                        Application = application,
                        Version = (string)release.Attribute("Version"),
                        VersionDate = (DateTime)release.Attribute("VersionDate"),
                        ReleaseDate = (DateTime)release.Attribute("ReleaseDate"),
                        ReleaseType = new ReleaseType { ID = (int)type.Attribute("ID"), Name = (string)type.Attribute("Name") },
                        ReleaseChanges = release.Elements("Change").Select(c => new ReleaseChangeLog {
                            Sequence = (int)c.Attribute("Sequence"),
                            LogText = c.Value
                        }).ToList()
                    });
                }
            }
            return releases.OrderByDescending(r => new Version(r.Version)).ToList();
        }

        public static ServiceHost CreateHost(string dataFile) {
            ServiceHost host = new ServiceHost(new AppManagerService(dataFile));
            host.AddServiceEndpoint(typeof(IAppManagerService), new BasicHttpBinding(), Address);
            return host;
        }

        public static void Main() {
            ServiceHost host = CreateHost(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Releases.xml"));
            host.Open();
            Console.WriteLine("AppManager server stand-in listening at " + Address);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
