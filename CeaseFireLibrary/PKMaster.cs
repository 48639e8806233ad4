using System;

namespace CeaseFireLibrary
{
    /// <summary>Finds the key of a record from its code or name; Guid.Empty when there is none.</summary>
    public static class PKMaster
    {
        private static Guid GetID(string sql, object value)
        {
            object id = TransactionManager.ExecuteScalar(sql, value);
            return id == null ? Guid.Empty : (Guid)id;
        }

        public static Guid GetOfficeID(string officeCode)
        {
            return GetID("select officeid from officemaster where upper(officecode) = upper(@p0)", officeCode);
        }

        public static Guid GetEmployeeID(string employeeCode)
        {
            return GetID("select employeeid from employeemaster where upper(employeecode) = upper(@p0)", employeeCode);
        }

        public static Guid GetCategoryID(string category)
        {
            return GetID("select categoryid from fms_categorymaster where upper(category) = upper(@p0)", category);
        }
    }
}
