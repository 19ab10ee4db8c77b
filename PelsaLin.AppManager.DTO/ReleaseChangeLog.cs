/*
 * Mutable data carrier pairing a change-log text with an integer sequence.
 */
namespace PelsaLin.AppManager.DTO {
    public class ReleaseChangeLog {
        public int Sequence { get; set; }
        public string LogText { get; set; }

    }
}
