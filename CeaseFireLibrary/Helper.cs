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

        /// <summary>Search text for a DataTable "like" filter: wildcards and brackets match themselves, quotes are doubled.</summary>
        public static string EscapeLikeValue(string value)
        {
            System.Text.StringBuilder escaped = new System.Text.StringBuilder();
            foreach (char c in value)
            {
                if (c == '*' || c == '%' || c == '[' || c == ']')
                    escaped.Append('[').Append(c).Append(']');
                else if (c == '\'')
                    escaped.Append("''");
                else
                    escaped.Append(c);
            }
            return escaped.ToString();
        }

        /// <summary>Removes a column from the table when it has it.</summary>
        public static void DeleteColumn(DataTable table, string columnName)
        {
            if (table.Columns.Contains(columnName)) table.Columns.Remove(columnName);
        }

        /// <summary>A phone number: 10 to 13 digits, an optional leading +, spaces and hyphens allowed.
        /// An empty number passes unless it is required.</summary>
        public static bool ValidatePhoneNo(string phoneNo, bool isRequired)
        {
            string phone = (phoneNo ?? string.Empty).Replace(" ", "").Replace("-", "");
            if (phone.Length == 0) return !isRequired;
            return System.Text.RegularExpressions.Regex.IsMatch(phone, @"^\+?[0-9]{10,13}$");
        }

        /// <summary>"SUCCESS" when the GST number has the GSTIN form and starts with the state's GST code,
        /// otherwise the message to show.</summary>
        public static string ValidateGSTIN(string gstin, string stateCode)
        {
            string gst = (gstin ?? string.Empty).Trim().ToUpper();
            if (!System.Text.RegularExpressions.Regex.IsMatch(gst, "^[0-9]{2}[A-Z]{5}[0-9]{4}[A-Z][1-9A-Z]Z[0-9A-Z]$"))
                return "Please Enter Correct GST No !";
            if (string.IsNullOrEmpty(stateCode) || gst.Substring(0, 2) != stateCode)
                return "GST No does not match the State !";
            return "SUCCESS";
        }

        /// <summary>True when the text is a dd/MM/yyyy date not after today; false for any other text.</summary>
        public static bool ValidateDateByCurrentDate(string date)
        {
            DateTime value;
            return TryReadDate(date, out value) && value.Date <= DateTime.Today;
        }

        /// <summary>True when both texts are dd/MM/yyyy dates and the first is before the second.</summary>
        public static bool ValidateFromDateAndTodate(string fromDate, string toDate)
        {
            DateTime from, to;
            return TryReadDate(fromDate, out from) && TryReadDate(toDate, out to) && from < to;
        }

        private static bool TryReadDate(string text, out DateTime value)
        {
            return DateTime.TryParseExact((text ?? "").Trim(), new[] { "dd/MM/yyyy", "d/M/yyyy" }, System.Globalization.CultureInfo.InvariantCulture,
                System.Globalization.DateTimeStyles.None, out value);
        }
    }
}
