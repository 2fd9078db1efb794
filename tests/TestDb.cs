/*
 * Gives every test a database built from the shipped schema, in a temporary folder that
 * |DataDirectory| points at. Parallel runs are disabled because all tests share that one folder
 * and file.
 */
using System;
using System.IO;
using alrevan.DBUtility;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace alrevan.Tests
{
    /// <summary>
    /// A fresh database made from the shipped schema, in a temporary folder that App.config's
    /// |DataDirectory| points at.
    /// </summary>
    public static class TestDb
    {
        /// <summary>
        /// One folder for each test run, named with a new GUID.
        /// </summary>
        static readonly string dir = Path.Combine(Path.GetTempPath(), "alrevan-tests-" + Guid.NewGuid().ToString("N"));

        public static void Reset()
        {
            Directory.CreateDirectory(dir);
            AppDomain.CurrentDomain.SetData("DataDirectory", dir);
            // Removing the old file makes the schema script run against an empty database.
            File.Delete(Path.Combine(dir, "alrevan.db"));
            using (IDb db = DbBase.GetDb())
                db.ExecuteNonQuery(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "alrevan.sql")));
            // Drops the cached settings so they cannot carry over from the previous database.
            new BLL.Setting().RemoveCache();
        }

        public static object Scalar(string sql)
        {
            using (IDb db = DbBase.GetDb())
                return db.ExecuteScalar(sql);
        }

        public static int Int(string sql)
        {
            return Convert.ToInt32(Scalar(sql));
        }
    }
}
