/*
 * Wraps one keyed sqlite-net connection, and each public data method runs inside a lock shared by
 * all instances. Insert, InsertOrReplace, Update, Delete, DeleteAll and Table first call
 * CheckTable so the mapped table exists. InsertAll, Query, Execute and ExecuteQuery skip that
 * step, so their tables must already exist. Subclasses use the connection directly through the
 * protected Connection property.
 */
using SQLite;
using System;
using System.Collections;
using System.Collections.Generic;

namespace CYBERIO.Invoice.LocalAccess
{
    public abstract class BaseSqlRepository
    {
        public BaseSqlRepository(string path, string key)
        {
            try
            {
                Connection = new SQLiteConnection(new SQLiteConnectionString(path, true, key: key, postKeyAction: (c) =>
                {
                    c.ExecuteScalar<int>("PRAGMA cipher_migrate");
                }));
            }
            catch (Exception)
            {
                // If opening or migrating fails for any reason, the file at path is deleted and a
                // new, empty database is created with the same key, so all earlier local data is
                // lost.
                System.IO.File.Delete(path);
                Connection = new SQLiteConnection(new SQLiteConnectionString(path, true, key: key, postKeyAction: (c) =>
                {
                    c.ExecuteScalar<int>("PRAGMA cipher_migrate");
                }));
            }
        }

        protected SQLiteConnection Connection { get; private set; }

        /// <summary>
        /// Static, so one lock covers every repository instance in the process, even ones opened on
        /// different paths.
        /// </summary>
        private static object lockItem = new object();
        public int Insert(object item)
        {
            lock (lockItem)
            {
                CheckTable(item.GetType());
                return Connection.Insert(item);
            }
        }

        public int InsertOrReplace(object item)
        {
            lock (lockItem)
            {
                CheckTable(item.GetType());
                return Connection.InsertOrReplace(item);
            }
        }

        /// <summary>
        /// There is no CheckTable call here because items is untyped, so the tables for its element
        /// types must already exist.
        /// </summary>
        public int InsertAll(IEnumerable items)
        {
            lock (lockItem)
            {
                return Connection.InsertAll(items);
            }
        }

        public TableQuery<T> Table<T>() where T : new()
        {
            lock (lockItem)
            {
                CheckTable<T>();
                return Connection.Table<T>();
            }
        }

        public int Update(object obj)
        {
            lock (lockItem)
            {
                CheckTable(obj.GetType());
                return Connection.Update(obj);
            }
        }

        public List<T> Query<T>(string sql, params object[] args) where T : new()
        {
            lock (lockItem)
            {
                return Connection.Query<T>(sql, args);
            }
        }

        public int Delete<T>(object key)
        {
            lock (lockItem)
            {
                CheckTable<T>();
                return Connection.Delete<T>(key);
            }
        }

        public int Execute(string query, params object[] args)
        {
            lock (lockItem)
            {
                return Connection.Execute(query, args);
            }
        }

        public T ExecuteQuery<T>(string query, params object[] args)
        {
            lock (lockItem)
            {
                return Connection.ExecuteScalar<T>(query, args);
            }
        }

        public int DeleteAll<T>()
        {
            lock (lockItem)
            {
                CheckTable<T>();
                return Connection.DeleteAll<T>();
            }
        }

        protected void CheckTable<T>()
        {
            CheckTable(typeof(T));
        }

        /// <summary>
        /// Creates the table for each type if it does not exist. Any exception from CreateTable is
        /// swallowed, so a failure here is silent and only the statement that follows can report
        /// it.
        /// </summary>
        protected void CheckTable(params Type[] types)
        {
            foreach (var type in types)
            {
                try
                {
                    Connection.CreateTable(type);
                }
                catch (Exception) { }
            }

        }
    }
}
