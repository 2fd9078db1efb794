/*
 * Turns a DataTable into a typed list. For each row it creates a TModel through its parameterless
 * constructor and lets the caller's fill callback copy columns from the reader. Because fill
 * receives an IDataReader, the name-based Reader extensions can be used inside it.
 */
using System;
using System.Data;
using System.Collections.Generic;

namespace alrevan.DBUtility
{
    public static class Table
    {
        public static List<TModel> ToList<TModel>(this DataTable table, Action<IDataReader, TModel> fill)
        {
            using (DataTableReader reader = table.CreateDataReader())
            {
                List<TModel> list = new List<TModel>();
                while (reader.Read())
                {
                    // TModel needs a public parameterless constructor, because
                    // Activator.CreateInstance<TModel> is used to build each item.
                    var model = Activator.CreateInstance<TModel>();
                    fill(reader, model);
                    list.Add(model);
                }
                return list;
            }
        }
    }
}
