/*
 * Opens the local SQLite database and makes sure its tables exist. A static Instance is available
 * only after Initialize, which first disposes any earlier instance's connection. Subclasses run
 * the same constructor, so each one opens its own connection.
 */
using SQLite;
using System;
using IxnoZa.Helper;
using IxnoZa.Model;

namespace IxnoZa.Repositories
{
    public class BaseRepository
    {
        protected SQLiteAsyncConnection conn;
        public string StatusMessage { get; set; }

        public string dbFileName = StorageHelper.GetLocalDBPath();
        private static BaseRepository instance;

        public BaseRepository()
        {
            conn = new SQLiteAsyncConnection(dbFileName, storeDateTimeAsTicks: true);
            // Wait blocks until each table exists, so the object is ready for queries when the
            // constructor returns. CreateTableAsync keeps an existing table's rows.
            conn.CreateTableAsync<Categories>().Wait();
            conn.CreateTableAsync<Townships>().Wait();
            conn.CreateTableAsync<Divisions>().Wait();
            conn.CreateTableAsync<Businesses>().Wait();
            conn.CreateTableAsync<BusinessCategory>().Wait();
            conn.CreateTableAsync<LastUpdatedDate>().Wait();
        }

        //Singleton Pattern
        public static BaseRepository Instance
        {
            get
            {
                if (instance == null)
                {
                    throw new Exception("You must call Initialize before retrieving the singleton for the PersonRepository.");
                }
                return instance;
            }
        }

        public static void Initialize()
        {
            if (instance != null)
            {
                instance.conn.GetConnection().Dispose();
            }
            instance = new BaseRepository();
        }
    }
}
