/*
 * Mutable data carrier holding an application's numeric ID, product GUID string, name and URL.
 */
namespace PelsaLin.AppManager.DTO {
    public class Application {
        public int ID { get; set; }
        public string ProductGUID { get; set; }
        public string Name { get; set; }
        public string URL { get; set; }
    }
}
