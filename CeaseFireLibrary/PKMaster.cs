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

        /// <summary>The department with this name (the name as typed, in any case).</summary>
        public static Guid GetDepartmentID(string departmentName)
        {
            return GetID("select departmentid from departmentmaster where upper(departmentname) = upper(trim(@p0))", departmentName ?? "");
        }
    }
}
