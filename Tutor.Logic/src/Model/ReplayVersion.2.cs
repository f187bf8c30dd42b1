/*
 * Replay version constants: client versions range from 1 to 3, the replay client is at 3, and
 * ChatMinVersion is 2. ClientCompatibleVersions is an instance field, unlike the constants.
 */
namespace Tutor.Logic.Model
{
    public class ReplayVersion
    {
        public readonly int[] ClientCompatibleVersions = new[] { 1, 2, 3 };

        public const int ReplayClientVersion = 3;
        public const int ClientMinVersion = 1;
        public const int ClientMaxVersion = 3;

        public const int ChatMinVersion = 2;
    }
}
