/*
 * Wraps the local SQLite file template.db, which sits next to the assembly. Every query or
 * statement opens its own connection and closes it through using, so no connection is shared
 * between calls. When the file is missing, the first open creates it and runs template.sql from
 * the same folder to build the schema.
 */
using System;
using System.Data;
using System.IO;
using Mono.Data.Sqlite;

namespace 格式帮
{
    /// <summary>
    /// 本地模板数据库（SQLite），位于插件旁；第一次使用时由 template.sql 建立
    /// </summary>
    static class SQliteOperator
    {
        public static string dataBasePath = Path.Combine(Path.GetDirectoryName(typeof(SQliteOperator).Assembly.Location), "template.db");

        private static SqliteConnection Open()
        {
            // Existence is checked before Open, because opening creates a missing file and the
            // check would then always be false.
            bool isNew = !File.Exists(dataBasePath);
            SqliteConnection conn = new SqliteConnection("Data Source=" + dataBasePath);
            conn.Open();
            if (isNew)
            {
                SqliteCommand command = conn.CreateCommand();
                // The whole script runs as one command, so it may hold several statements.
                command.CommandText = File.ReadAllText(Path.ChangeExtension(dataBasePath, ".sql"));
                command.ExecuteNonQuery();
            }
            return conn;
        }

        public static DataTable QueryDataTable(string sql)
        {
            using (SqliteConnection conn = Open())
            {
                DataTable table = new DataTable();
                new SqliteDataAdapter(sql, conn).Fill(table);
                return table;
            }
        }

        /// <summary>
        /// 第一行，无结果时为 null
        /// </summary>
        public static DataRow QueryDataRow(string sql)
        {
            DataTable table = QueryDataTable(sql);
            // Returns the first row of the result, or null when the query returns no rows.
            return table.Rows.Count > 0 ? table.Rows[0] : null;
        }

        /// <summary>
        /// values 依次代入 sql 中的 ?
        /// </summary>
        public static int SqlExec(string sql, params object[] values)
        {
            using (SqliteConnection conn = Open())
            {
                SqliteCommand command = conn.CreateCommand();
                command.CommandText = sql;
                foreach (object value in values)
                {
                    // Parameters are added without names, so they bind to the ? marks by position,
                    // in the order of values.
                    command.Parameters.Add(new SqliteParameter { Value = value });
                }
                // Returns the number of rows affected.
                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 列的文本；列不存在、为空时取默认值
        /// </summary>
        public static string getElement(DataRow row, string column, string defaultValue)
        {
            // Example: a missing column, DBNull or "" all give defaultValue.
            if (!row.Table.Columns.Contains(column) || Convert.IsDBNull(row[column]) || row[column].ToString() == "")
                return defaultValue;
            return row[column].ToString();
        }

        /// <summary>
        /// 记录本次检查
        /// </summary>
        public static void WriteToDataBase()
        {
            // The values fill record's six columns in this order: time, document name, template
            // id, error count, reminder count and word count.
            SqlExec("insert into record values(?, ?, ?, ?, ?, ?)", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), GlobalVariable._document.Name,
                GlobalVariable.TemplateID, GlobalVariable.errorCount, GlobalVariable.remindCount, GlobalVariable.WordCount);
        }
    }
}
