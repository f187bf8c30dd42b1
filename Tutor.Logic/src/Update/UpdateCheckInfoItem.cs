/*
 * Result of an update check handed to the finish handler: the newest version, its download URL
 * and change log, and how the running version stands against it.
 */
namespace Tutor.Logic.Update
{
    public class UpdateCheckInfoItem
    {
        public string Version { get; set; }

        public string Url { get; set; }

        public string ChangeLog { get; set; }

        public UpdateState UpdateState { get; set; }
    }
}
