/*
 * Generic PostgreSQL access through Npgsql, used by PKMaster and other callers. Every query goes
 * through Run, which binds values as @p0, @p1 and so on. Run either opens and disposes a
 * connection for that one call or reuses the connection of a transaction from CreateTransaction.
 * Save, Update and Delete build statements from a DataRow's columns, taking the key from the row's
 * table or from the live table schema. The other methods are fixed statements for indents, orders,
 * stock, audits and VOC cases. Those taking a DbTransaction let a caller group several statements,
 * then commit or roll back, which also closes the connection.
 */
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
            // The FMS_CONNECTION environment variable wins over the FMS entry in the config file;
            // that entry is read only when the variable is unset or empty.
            string connection = Environment.GetEnvironmentVariable("FMS_CONNECTION");
            if (string.IsNullOrEmpty(connection)) connection = ConfigurationManager.ConnectionStrings["FMS"].ConnectionString;
            NpgsqlConnection con = new NpgsqlConnection(connection);
            con.Open();
            return con;
        }

        /// <summary>A command with its values as parameters @p0, @p1 ...; on the transaction's connection when one is given.</summary>
        internal static T Run<T>(DbTransaction tran, Func<NpgsqlCommand, T> action, string sql, params object[] values)
        {
            // Any non-null transaction must have come from CreateTransaction, since it is cast to
            // the private Transaction type to reach the Npgsql transaction and its connection.
            NpgsqlConnection con = tran == null ? OpenConnection() : ((Transaction)tran).Inner.Connection;
            try
            {
                using (NpgsqlCommand cmd = new NpgsqlCommand(sql, con, tran == null ? null : ((Transaction)tran).Inner))
                {
                    // Values bind by position: values ("A", null) become p0 = "A" and p1 = NULL,
                    // so the SQL must use @p0, @p1 in the same order.
                    for (int i = 0; i < values.Length; i++)
                        cmd.Parameters.AddWithValue("p" + i, values[i] ?? DBNull.Value);
                    return action(cmd);
                }
            }
            finally
            {
                // Only a connection opened here is disposed; a transaction's connection stays open
                // for its next command until Commit or Rollback.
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
            // Callers see null both when no row came back and when the value was a database null.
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
                // FillSchema with SchemaType.Source sets the column types and the table's
                // PrimaryKey from the database, which KeyColumns relies on; Fill alone would not
                // set the key.
                adapter.FillSchema(table, SchemaType.Source);
                adapter.Fill(table);
                return table;
            }, sql, values);
        }

        public static DataTable CreateDataTable(string tableName)
        {
            // The "where false" condition returns no rows, so only the schema is loaded; tableName
            // goes into the SQL text, not into a parameter.
            return FillWithSchema(tableName, "select * from " + tableName + " where false");
        }

        public static DataRow CreateDataRow(string tableName)
        {
            // The new row is not yet added to its table, but row.Table still points to it, so the
            // schema and key are there for Save and Update.
            return CreateDataTable(tableName).NewRow();
        }

        private static DataColumn[] KeyColumns(DataRow row, string tableName)
        {
            DataColumn[] keys = row.Table.PrimaryKey;
            // A hand-built table has no key, so the key is read from the database schema and
            // mapped by column name onto the row's own table.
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
            // Columns holding DBNull are left out: with id and name set and remarks DBNull, the
            // statement is insert into t (id, name) values (@p0, @p1).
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
            // Every non-key column is written, so DBNull values overwrite stored data, unlike
            // Save: with key id and columns name and remarks, the statement is update t set name =
            // @p0, remarks = @p1 where id = @p2.
            DataColumn[] columns = row.Table.Columns.Cast<DataColumn>().Where(c => !keys.Contains(c)).ToArray();
            string sql = "update " + tableName + " set " + string.Join(", ", columns.Select((c, i) => c.ColumnName + " = @p" + i))
                + " where " + string.Join(" and ", keys.Select((c, i) => c.ColumnName + " = @p" + (columns.Length + i)));
            // Values go in the same order as the numbering above, non-key columns first and key
            // columns last; false means no stored row has that key.
            return ExecuteNonQuery(tran, sql, columns.Concat(keys).Select(c => row[c]).ToArray()) > 0;
        }

        /// <summary>Deletes the stored row with the row's primary key.</summary>
        public static bool Delete(DataRow row, string tableName)
        {
            DataColumn[] keys = KeyColumns(row, tableName);
            string sql = "delete from " + tableName + " where " + string.Join(" and ", keys.Select((c, i) => c.ColumnName + " = @p" + i));
            // There is no transaction overload, so a delete runs on its own connection and commits
            // by itself.
            return ExecuteNonQuery(null, sql, keys.Select(c => row[c]).ToArray()) > 0;
        }

        /// <summary>Opens a connection and begins a transaction; its connection is closed when it is committed or rolled back.</summary>
        public static DbTransaction CreateTransaction()
        {
            // The caller owns the result and must call Commit or Rollback; until then its
            // connection stays open.
            return new Transaction(OpenConnection().BeginTransaction());
        }

        /// <summary>
        /// Wraps the Npgsql transaction so Run can reach it through Inner, and so ending it also
        /// disposes the connection that CreateTransaction opened.
        /// </summary>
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
                // The connection is disposed even when commit or rollback throws, and DbConnection
                // reads as null afterwards.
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
            // The key is a new Guid made here, while the request time comes from the database
            // clock through now().
            return ExecuteNonQuery(null, @"insert into fms_virtualauditrequest (virtualauditrequestid, officeid, areaname, auditcompletiondate,
                auditcompletiontime, isimagerequired, isvideorequired, remarks, requestedby, requesteddatetime)
                values (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, now())", Guid.NewGuid(), officeID, areaName, auditCompletionDate,
                auditCompletionTime, isImageRequired, isVideoRequired, remarks, requestedBy) > 0;
        }

        /// <summary>Inserts every row of the table inside the transaction.</summary>
        public static bool SaveThroughSQLBulkCopy(DataTable table, string tableName, DbTransaction tran)
        {
            // Rows are inserted one statement each, not by bulk copy; the loop stops at the first
            // row that inserts nothing and returns false, leaving earlier inserts for the caller
            // to commit or roll back.
            foreach (DataRow row in table.Rows)
                if (!Save(row, tableName, tran)) return false;
            return true;
        }

        /// <summary>Marks the audit plan as audited by this employee.</summary>
        public static bool FMS_Update_AuditPlanner(Guid auditPlannerID, Guid employeeID, DbTransaction tran)
        {
            // The planner id is @p0 and the employee is @p1, matching the argument order after the
            // SQL.
            return ExecuteNonQuery(tran, "update fms_auditplanner set isauditdone = true, auditdoneby = @p1, auditdoneon = now() where auditplannerid = @p0",
                auditPlannerID, employeeID) > 0;
        }

        /// <summary>Closes the supervisor-audit request, done by this employee.</summary>
        public static bool FMS_Update_SupervisorAuditRequest(Guid requestID, Guid employeeID, DbTransaction tran)
        {
            return ExecuteNonQuery(tran, "update fms_supervisorauditrequest set isclosed = true, closedby = @p1, closedon = now() where supervisorauditrequestid = @p0",
                requestID, employeeID) > 0;
        }

        /// <summary>Runs a statement that must change at least one row; throws otherwise.</summary>
        private static void ExecuteRequired(DbTransaction tran, string sql, params object[] values)
        {
            // The void methods below use this so that an id matching no row throws instead of
            // passing silently, which lets a caller inside a transaction roll back.
            if (ExecuteNonQuery(tran, sql, values) <= 0) throw new Exception("Record not found, nothing was updated !");
        }

        /// <summary>Adds a supplier quoted on purchase indents; false for a blank name.</summary>
        public static bool SaveSupplier(string SupplierName, Guid EmployeeID)
        {
            // A blank name returns false without touching the database; any other name is stored
            // trimmed.
            if (string.IsNullOrWhiteSpace(SupplierName)) return false;
            return ExecuteNonQuery(null, "insert into fms_suppliermaster (supplierid, suppliername, createdby) values (@p0, @p1, @p2)",
                Guid.NewGuid(), SupplierName.Trim(), EmployeeID) > 0;
        }

        /// <summary>Gives the open indent its PI number and closes it for entry.</summary>
        public static bool GeneratePI(Guid PISummaryID, Guid EmployeeID, string PINumber, DbTransaction tran)
        {
            // The not isprocesscompleted condition makes a second call for the same indent change
            // nothing and return false, so an issued PI number is kept.
            return ExecuteNonQuery(tran, @"update fms_pisummary set pinumber = @p2, isprocesscompleted = true, updatedby = @p1, updatedon = now()
                where pisummaryid = @p0 and not isprocesscompleted", PISummaryID, EmployeeID, PINumber) > 0;
        }

        public static void FMS_Update_PIDetail(Guid PIDetailID, bool IsApproved, bool IsReject, string Remarks, Guid UpdatedBy, DbTransaction tran)
        {
            ExecuteRequired(tran, @"update fms_pidetail set isapproved = @p1, isreject = @p2, approvalremarks = @p3, updatedby = @p4, updatedon = now()
                where pidetailid = @p0", PIDetailID, IsApproved, IsReject, Remarks, UpdatedBy);
        }

        public static void FMS_Update_PISummary(Guid PISummaryID, bool IsApproved, bool IsPartialApproved, string Remarks, Guid UpdatedBy, DbTransaction tran)
        {
            ExecuteRequired(tran, @"update fms_pisummary set isapproved = @p1, ispartialapproved = @p2, approvalremarks = @p3, updatedby = @p4, updatedon = now()
                where pisummaryid = @p0", PISummaryID, IsApproved, IsPartialApproved, Remarks, UpdatedBy);
        }

        public static void FMS_Save_PurchaseOrder_Summary(Guid POSummaryID, Guid PISummaryID, Guid OfficeID, Guid SupplierID, Guid PurchaseSupplierID,
            string BillNo, DateTime BillDate, DateTime PurchaseDate, string BillPath, Guid CreatedBy, DbTransaction tran)
        {
            ExecuteRequired(tran, @"insert into fms_posummary (posummaryid, pisummaryid, officeid, supplierid, purchasesupplierid, billno, billdate,
                purchasedate, billpath, createdby) values (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9)",
                POSummaryID, PISummaryID, OfficeID, SupplierID, PurchaseSupplierID, BillNo, BillDate, PurchaseDate, BillPath, CreatedBy);
        }

        public static void FMS_Save_PurchaseOrder_Detail(Guid POSummaryID, Guid PODetailID, Guid PIDetailID, Guid ItemID, int BuyQty, decimal BuyRate,
            string Remarks, Guid CreatedBy, DbTransaction tran)
        {
            // The detail's own id is @p0 and the summary id is @p1, the reverse of the method's
            // parameter order.
            ExecuteRequired(tran, @"insert into fms_podetail (podetailid, posummaryid, pidetailid, itemid, buyqty, buyrate, remarks, createdby)
                values (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7)", PODetailID, POSummaryID, PIDetailID, ItemID, BuyQty, BuyRate, Remarks, CreatedBy);
        }

        /// <summary>Raises the office's stock of the item by the bought quantity.</summary>
        public static void FMS_UpdateStock_PurchaseOrder(Guid OfficeID, Guid ItemID, int Qty, Guid UpdatedBy, DbTransaction tran)
        {
            // This upsert needs a unique key on (officeid, itemid): a stock of 5 with Qty 3
            // becomes 8, and a missing row is created with 3; @p2 serves both branches.
            ExecuteRequired(tran, @"insert into fms_stock (officeid, itemid, stockqty, updatedby, updatedon) values (@p0, @p1, @p2, @p3, now())
                on conflict (officeid, itemid) do update set stockqty = fms_stock.stockqty + @p2, updatedby = @p3, updatedon = now()",
                OfficeID, ItemID, Qty, UpdatedBy);
        }

        /// <summary>Marks the indent purchased once no approved line of it is left without a purchase.</summary>
        public static void FMS_Update_PISummary_IsPOCompleted(Guid PISummaryID, Guid UpdatedBy, DbTransaction tran)
        {
            // This does not go through ExecuteRequired, because leaving the flag unset is a normal
            // outcome. With approved lines A and B and a purchase only for A, nothing changes
            // until B is bought. An indent with no approved line is marked at once.
            ExecuteNonQuery(tran, @"update fms_pisummary set ispocompleted = true, updatedby = @p1, updatedon = now() where pisummaryid = @p0
                and not exists (select 1 from fms_pidetail d where d.pisummaryid = @p0 and d.isapproved
                and not exists (select 1 from fms_podetail o where o.pidetailid = d.pidetailid))", PISummaryID, UpdatedBy);
        }

        public static bool FMS_Save_StockIssue(Guid OfficeID, Guid FromOfficeID, Guid ToOfficeID, string IssueType, Guid IssuedToEmployeeID,
            DateTime IssueDate, Guid ItemID, int IssueQty, string Remarks, Guid CreatedBy, DbTransaction tran)
        {
            // Only records the issue; the stock itself is lowered by FMS_UpdateStock_StockIssue,
            // which a caller can run in the same transaction.
            return ExecuteNonQuery(tran, @"insert into fms_stockissue (stockissueid, officeid, fromofficeid, toofficeid, issuetype, issuedtoemployeeid,
                issuedate, itemid, issueqty, remarks, createdby) values (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, @p10)",
                Guid.NewGuid(), OfficeID, FromOfficeID, ToOfficeID, IssueType, IssuedToEmployeeID, IssueDate, ItemID, IssueQty, Remarks, CreatedBy) > 0;
        }

        /// <summary>Lowers the office's stock of the item; false when there is not that much in stock.</summary>
        public static bool FMS_UpdateStock_StockIssue(Guid OfficeID, Guid ItemID, int IssueQty, Guid UpdatedBy, DbTransaction tran)
        {
            // The stockqty >= @p2 guard keeps stock from going negative: with 5 in stock, an issue
            // of 7 changes nothing and returns false, and an issue of 5 leaves 0. An office with
            // no stock row for the item also returns false.
            return ExecuteNonQuery(tran, @"update fms_stock set stockqty = stockqty - @p2, updatedby = @p3, updatedon = now()
                where officeid = @p0 and itemid = @p1 and stockqty >= @p2", OfficeID, ItemID, IssueQty, UpdatedBy) > 0;
        }

        /// <summary>True when the employee already holds a workstation allocation.</summary>
        public static bool IsEmployeeExistsIn_WSA(Guid employeeID)
        {
            // The query yields 1 when a row exists and no row otherwise, which ExecuteScalar
            // reports as null.
            return ExecuteScalar("select 1 from fms_workstationallocation where employeeid = @p0 limit 1", employeeID) != null;
        }

        /// <summary>Sets the VOC case's status, remarks and assignee, and records the change in its status history.</summary>
        public static bool Insert_Update_VOC(string caseNo, Guid vocStatusID, string remarks, Guid updatedBy, Guid assignTo)
        {
            // The update and the history insert run as one statement, so they succeed or fail
            // together. The count is the number of inserted history rows, one per updated case, so
            // false means no case has this number.
            return ExecuteNonQuery(null, @"with v as (update fms_voiceofcustomer set vocstatusid = @p1, laststatusremarks = @p2, laststatusdate = now(),
                laststatusupdateby = @p3, assignto = @p4 where caseno = @p0 returning vocid)
                insert into fms_vocstatushistory (vocstatushistoryid, vocid, vocstatusid, remarks, assignto, updatedby, updatedate)
                select gen_random_uuid(), vocid, @p1, @p2, @p4, @p3, now() from v", caseNo, vocStatusID, remarks, updatedBy, assignTo) > 0;
        }
    }
}
