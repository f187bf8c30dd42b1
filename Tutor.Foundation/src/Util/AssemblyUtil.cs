/*
 * Where the running program lives: the folder that holds its executable and shipped files.
 */
using Tutor.Foundation.File.Simple;

namespace Tutor.Foundation.Util
{
    public static class AssemblyUtil
    {
        public static string ExecutablePath => FileHelper.GetTutorExecutableFolder();
    }
}
