/*
 * A document database kept in a separate folder for each user, named by the signed-in user's id
 * under the database folder.
 */
using System.IO;
using Tutor.Foundation.File.Simple;
using Tutor.Foundation.Service;
using Tutor.Foundation.Util;
using Tutor.Logic.Ioc;

namespace Tutor.Logic.Storage
{
    public class PerUserDocumentDb : DocumentDb
    {
        public PerUserDocumentDb() : base("")
        {
        }

        protected override string GetDatabasePath()
        {
            // With no user service the id falls back to 0, so data goes to the folder named 0;
            // that folder is created if it is missing.
            var userId = SafeIocContainer.GetInstance<IUserInfoService>()?.User.Id ?? 0;
            var filesPath = Path.Combine(FileHelper.GetDatabaseFolder(), userId.ToString());
            Directory.CreateDirectory(filesPath);
            
            return Path.Combine(filesPath, DbName);
        }

        public void SyncUser()
        {
            EnsureAccess(ReInitDb, true);
        }
    }
}
