/*
 * Holds the version numbers used for replay compatibility: the client's own replay version, the
 * accepted client range and the minimum chat version.
 */
namespace Tutor.Logic.Model
{
    public class ReplayVersion
    {
        public const int ReplayClientVersion = 3;
        public const int ClientMinVersion = 1;
        public const int ClientMaxVersion = 3;
        public const int ChatMinVersion = 2;

        public readonly int[] ClientCompatibleVersions = new int[] { 1, 2, 3 };
    }
}
