/*
 * Stores a document database under a folder named after the current user's id, so each user gets a
 * separate file.
 */
using System.IO;
using Tutor.Foundation.File.Simple;
using Tutor.Logic.Ioc;
using IUserInfoService = Tutor.Foundation.Service.IUserInfoService;

namespace Tutor.Logic.Storage
{
    public class PerUserDocumentDb : DocumentDb
    {
        protected override string GetDatabasePath()
        {
            // With no registered user service, the id falls back to 0 and data goes in folder "0".
            var userId = SafeIocContainer.GetInstance<IUserInfoService>()?.User.Id ?? 0;

            string dbPath = Path.Combine(FileHelper.GetDatabaseFolder(), userId.ToString());
            // Makes the folder exist before the database path is returned.
            Directory.CreateDirectory(dbPath);
            return Path.Combine(dbPath, DbName);
        }

        /// <summary>
        /// Reopens the database through ReInitDb, which asks GetDatabasePath for the current user's
        /// path again.
        /// </summary>
        public void SyncUser()
        {
            ReInitDb();
        }
    }
}
