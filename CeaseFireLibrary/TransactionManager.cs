using System;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Linq;
using Npgsql;

namespace CeaseFireLibrary
{
    /// <summary>Generic data access: rows shaped like a table, saved, updated and deleted by its primary key.</summary>
    public static class TransactionManager
    {
        internal static NpgsqlConnection OpenConnection()
        {
            string connection = Environment.GetEnvironmentVariable("FMS_CONNECTION");
            if (string.IsNullOrEmpty(connection)) connection = ConfigurationManager.ConnectionStrings["FMS"].ConnectionString;
            NpgsqlConnection con = new NpgsqlConnection(connection);
            con.Open();
            return con;
        }

        /// <summary>A command with its values as parameters @p0, @p1 ...; on the transaction's connection when one is given.</summary>
        internal static T Run<T>(DbTransaction tran, Func<NpgsqlCommand, T> action, string sql, params object[] values)
        {
            NpgsqlConnection con = tran == null ? OpenConnection() : ((Transaction)tran).Inner.Connection;
            try
            {
                using (NpgsqlCommand cmd = new NpgsqlCommand(sql, con, tran == null ? null : ((Transaction)tran).Inner))
                {
                    for (int i = 0; i < values.Length; i++)
                        cmd.Parameters.AddWithValue("p" + i, values[i] ?? DBNull.Value);
                    return action(cmd);
                }
            }
            finally
            {
                if (tran == null) con.Dispose();
            }
        }

        internal static DataSet ExecuteDataSet(string sql, params object[] values)
        {
            return Run(null, cmd =>
            {
                DataSet ds = new DataSet();
                new NpgsqlDataAdapter(cmd).Fill(ds);
                return ds;
            }, sql, values);
        }

        internal static object ExecuteScalar(string sql, params object[] values)
        {
            return ExecuteScalar(null, sql, values);
        }

        internal static object ExecuteScalar(DbTransaction tran, string sql, params object[] values)
        {
            object result = Run(tran, cmd => cmd.ExecuteScalar(), sql, values);
            return result == DBNull.Value ? null : result;
        }

        internal static int ExecuteNonQuery(DbTransaction tran, string sql, params object[] values)
        {
            return Run(tran, cmd => cmd.ExecuteNonQuery(), sql, values);
        }

        /// <summary>A table's rows with its schema (columns, types, primary key), filled by the given query.</summary>
        internal static DataTable FillWithSchema(string tableName, string sql, params object[] values)
        {
            return Run(null, cmd =>
            {
                DataTable table = new DataTable(tableName);
                NpgsqlDataAdapter adapter = new NpgsqlDataAdapter(cmd);
                adapter.FillSchema(table, SchemaType.Source);
                adapter.Fill(table);
                return table;
            }, sql, values);
        }

        public static DataTable CreateDataTable(string tableName)
        {
            return FillWithSchema(tableName, "select * from " + tableName + " where false");
        }

        public static DataRow CreateDataRow(string tableName)
        {
            return CreateDataTable(tableName).NewRow();
        }

        private static DataColumn[] KeyColumns(DataRow row, string tableName)
        {
            DataColumn[] keys = row.Table.PrimaryKey;
            if (keys.Length == 0)
                keys = CreateDataTable(tableName).PrimaryKey.Select(c => row.Table.Columns[c.ColumnName]).ToArray();
            return keys;
        }

        /// <summary>Inserts the row's columns that hold a value, so column defaults apply to the rest.</summary>
        public static bool Save(DataRow row, string tableName)
        {
            return Save(row, tableName, null);
        }

        public static bool Save(DataRow row, string tableName, DbTransaction tran)
        {
            DataColumn[] columns = row.Table.Columns.Cast<DataColumn>().Where(c => row[c] != DBNull.Value).ToArray();
            string sql = "insert into " + tableName + " (" + string.Join(", ", columns.Select(c => c.ColumnName)) + ") values ("
                + string.Join(", ", columns.Select((c, i) => "@p" + i)) + ")";
            return ExecuteNonQuery(tran, sql, columns.Select(c => row[c]).ToArray()) > 0;
        }

        /// <summary>Updates every column of the stored row found by the table's primary key.</summary>
        public static bool Update(DataRow row, string tableName)
        {
            return Update(row, tableName, null);
        }

        public static bool Update(DataRow row, string tableName, DbTransaction tran)
        {
            DataColumn[] keys = KeyColumns(row, tableName);
            DataColumn[] columns = row.Table.Columns.Cast<DataColumn>().Where(c => !keys.Contains(c)).ToArray();
            string sql = "update " + tableName + " set " + string.Join(", ", columns.Select((c, i) => c.ColumnName + " = @p" + i))
                + " where " + string.Join(" and ", keys.Select((c, i) => c.ColumnName + " = @p" + (columns.Length + i)));
            return ExecuteNonQuery(tran, sql, columns.Concat(keys).Select(c => row[c]).ToArray()) > 0;
        }

        /// <summary>Deletes the stored row with the row's primary key.</summary>
        public static bool Delete(DataRow row, string tableName)
        {
            DataColumn[] keys = KeyColumns(row, tableName);
            string sql = "delete from " + tableName + " where " + string.Join(" and ", keys.Select((c, i) => c.ColumnName + " = @p" + i));
            return ExecuteNonQuery(null, sql, keys.Select(c => row[c]).ToArray()) > 0;
        }

        /// <summary>Opens a connection and begins a transaction; its connection is closed when it is committed or rolled back.</summary>
        public static DbTransaction CreateTransaction()
        {
            return new Transaction(OpenConnection().BeginTransaction());
        }

        private sealed class Transaction : DbTransaction
        {
            internal readonly NpgsqlTransaction Inner;
            private NpgsqlConnection connection;

            internal Transaction(NpgsqlTransaction inner)
            {
                Inner = inner;
                connection = inner.Connection;
            }

            protected override DbConnection DbConnection { get { return connection; } }
            public override IsolationLevel IsolationLevel { get { return Inner.IsolationLevel; } }

            public override void Commit() { End(Inner.Commit); }
            public override void Rollback() { End(Inner.Rollback); }

            private void End(Action action)
            {
                try { action(); }
                finally
                {
                    if (connection != null) connection.Dispose();
                    connection = null;
                }
            }
        }

        /// <summary>Records a virtual audit request for a branch area, by the requesting employee, now.</summary>
        public static bool FMS_Save_VirtualAudit(Guid officeID, string areaName, DateTime auditCompletionDate, string auditCompletionTime,
            bool isImageRequired, bool isVideoRequired, string remarks, Guid requestedBy)
        {
            return ExecuteNonQuery(null, @"insert into fms_virtualauditrequest (virtualauditrequestid, officeid, areaname, auditcompletiondate,
                auditcompletiontime, isimagerequired, isvideorequired, remarks, requestedby, requesteddatetime)
                values (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, now())", Guid.NewGuid(), officeID, areaName, auditCompletionDate,
                auditCompletionTime, isImageRequired, isVideoRequired, remarks, requestedBy) > 0;
        }

        /// <summary>Inserts every row of the table inside the transaction.</summary>
        public static bool SaveThroughSQLBulkCopy(DataTable table, string tableName, DbTransaction tran)
        {
            foreach (DataRow row in table.Rows)
                if (!Save(row, tableName, tran)) return false;
            return true;
        }

        /// <summary>Marks the audit plan as audited by this employee.</summary>
        public static bool FMS_Update_AuditPlanner(Guid auditPlannerID, Guid employeeID)
        {
            return ExecuteNonQuery(null, "update fms_auditplanner set isauditdone = true, auditdoneby = @p1, auditdoneon = now() where auditplannerid = @p0",
                auditPlannerID, employeeID) > 0;
        }

        /// <summary>Closes the supervisor-audit request, done by this employee.</summary>
        public static bool FMS_Update_SupervisorAuditRequest(Guid requestID, Guid employeeID)
        {
            return ExecuteNonQuery(null, "update fms_supervisorauditrequest set isclosed = true, closedby = @p1, closedon = now() where supervisorauditrequestid = @p0",
                requestID, employeeID) > 0;
        }

        /// <summary>Sets the VOC case's status, remarks and assignee, and records the change in its status history.</summary>
        public static bool Insert_Update_VOC(string caseNo, Guid vocStatusID, string remarks, Guid updatedBy, Guid assignTo)
        {
            return ExecuteNonQuery(null, @"with v as (update fms_voiceofcustomer set vocstatusid = @p1, laststatusremarks = @p2, laststatusdate = now(),
                laststatusupdateby = @p3, assignto = @p4 where caseno = @p0 returning vocid)
                insert into fms_vocstatushistory (vocstatushistoryid, vocid, vocstatusid, remarks, assignto, updatedby, updatedate)
                select gen_random_uuid(), vocid, @p1, @p2, @p4, @p3, now() from v", caseNo, vocStatusID, remarks, updatedBy, assignTo) > 0;
        }
    }
}
