/*
 * Defines the LINQ-to-SQL context over the app's SQLite tables. It exposes five typed tables as
 * public fields, which DataContext fills in when it is constructed. ClearTable deletes every row
 * of one table through the change tracker and submits once, quietly doing nothing if any step
 * fails.
 */
using System.Data;
using System.Data.Linq;
using System.Data.SQLite;
using System.Linq;
using Tutor.Foundation.Util;
using Tutor.Logic.Assigner;
using Tutor.Foundation.Chat;
using Tutor.Logic.Chat;
using Tutor.Logic.Frog;


namespace Tutor.Logic.Sqlite
{
    public class TutorDataContext : DataContext
    {
        public Table<FrogItem> Frogs;
        public Table<ChatItem> Chats;
        public Table<RoomServerItem> RoomServers;
        public Table<EdgeServerItem> EdgeServers;
        public Table<ServerParams> ServerParamses;

        public TutorDataContext(IDbConnection connection)
            : base(connection)
        {
        }

        public TutorDataContext(string connectionstring)
            : base(connectionstring)
        {
        }

        //清除数据库,每次程序启动,运行清除数据库方法.
        public void ClearTable<TTableEntity>() where TTableEntity : class
        {
            try
            {
                Table<TTableEntity> table = GetTable<TTableEntity>();
                // Returns early on an empty table. Otherwise the rows are first copied into a
                // list, and each is marked for deletion before the single submit.
                if (!table.Any())
                {
                    return;
                }
                foreach (TTableEntity entity in table.ToList())
                {
                    table.DeleteOnSubmit(entity);
                }
                SubmitChanges();
            }
            catch
            {
            }
        }
    }
}
