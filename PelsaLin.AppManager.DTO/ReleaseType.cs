/*
 * Mutable data carrier for a release type's numeric ID and name.
 */
namespace PelsaLin.AppManager.DTO {
    public class ReleaseType {
        public int ID { get; set; }
        public string Name { get; set; }
    }
}
