using System;
using System.Data;

namespace CeaseFireLibrary
{
    public static class Helper
    {
        /// <summary>The display name of a menu, from MenuMaster.</summary>
        public static string GetMenuName(string menuKey)
        {
            object name = TransactionManager.ExecuteScalar("select menuname from menumaster where menukey = @p0", menuKey);
            return name == null ? null : name.ToString();
        }

        /// <summary>Code-and-name text is "NAME [CODE]". Returns the code, or the trimmed text when it has no code part.</summary>
        public static string GetCode(string codeName)
        {
            if (codeName == null) return string.Empty;
            int start = codeName.LastIndexOf('[');
            int end = codeName.LastIndexOf(']');
            if (start < 0 || end < start) return codeName.Trim();
            return codeName.Substring(start + 1, end - start - 1).Trim();
        }

        /// <summary>The name part of "NAME [CODE]" text.</summary>
        public static string GetName(string codeName)
        {
            if (codeName == null) return string.Empty;
            int start = codeName.LastIndexOf('[');
            return (start < 0 ? codeName : codeName.Substring(0, start)).Trim();
        }

        /// <summary>Removes a column from the table when it has it.</summary>
        public static void DeleteColumn(DataTable table, string columnName)
        {
            if (table.Columns.Contains(columnName)) table.Columns.Remove(columnName);
        }
    }
}
