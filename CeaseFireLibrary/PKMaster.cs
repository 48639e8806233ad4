/*
 * Maps codes and names that users type or import to the primary keys of master tables. Each lookup
 * is one parameterized scalar query run by TransactionManager.ExecuteScalar on its own connection.
 * Matching ignores case through upper() on both sides, and most methods also trim the value given.
 * A missing row or a null key column yields Guid.Empty, so callers test against Guid.Empty rather
 * than catching an error. Where several rows could match, no ordering fixes which one comes back.
 */
using System;

namespace CeaseFireLibrary
{
    /// <summary>Finds the key of a record from its code or name; Guid.Empty when there is none.</summary>
    public static class PKMaster
    {
        private static Guid GetID(string sql, params object[] values)
        {
            // ExecuteScalar already turns a database null into null, so both no row and a null
            // column end here as Guid.Empty; any non-null value must be a uuid or the cast throws.
            object id = TransactionManager.ExecuteScalar(sql, values);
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
            // A null name is sent as an empty string, and only the given name is trimmed, so "
            // Admin " finds "ADMIN" but a stored name with trailing spaces does not match.
            return GetID("select departmentid from departmentmaster where upper(departmentname) = upper(trim(@p0))", departmentName ?? "");
        }

        public static Guid GetWorkstationID(Guid officeID, string wsCode)
        {
            // The match is scoped to one office, so the same code under another office is not
            // found.
            return GetID("select workstationid from fms_workstationmaster where officeid = @p0 and upper(wscode) = upper(@p1)", officeID, wsCode);
        }

        /// <summary>The item group by its name, as the asset form shows it.</summary>
        public static Guid GetItemGroupID(string itemGroup)
        {
            // Same lookup as GetItemGroupIDByName, which trims both the stored group and the given
            // name.
            return GetItemGroupIDByName(itemGroup);
        }

        public static Guid GetVendorID(string vendorCode)
        {
            return GetID("select vendorid from fms_vendormaster where upper(vendorcode) = upper(trim(@p0)) limit 1", vendorCode);
        }

        public static Guid GetItemGroupIDByName(string itemGroup)
        {
            return GetID("select itemgroupid from fms_itemgroupmaster where upper(trim(itemgroup)) = upper(trim(@p0)) limit 1", itemGroup);
        }

        public static Guid GetVendorTypeIDByName(string vendorType)
        {
            return GetID("select vendortypeid from fms_vendortypemaster where upper(trim(vendortype)) = upper(trim(@p0)) limit 1", vendorType);
        }

        public static Guid GetStateIDByName(string stateName)
        {
            return GetID("select stateid from statemaster where upper(statename) = upper(trim(@p0))", stateName);
        }

        /// <summary>The state's two-digit GST code; empty when there is no such state.</summary>
        public static string GetStateCodeByStateID(Guid stateID)
        {
            object code = TransactionManager.ExecuteScalar("select statecode from statemaster where stateid = @p0", stateID);
            // The column's value is returned as its ToString text; no row or a null code gives an
            // empty string.
            return code == null ? string.Empty : code.ToString();
        }

        public static Guid GetCityID(string cityCode)
        {
            return GetID("select cityid from citymaster where upper(citycode) = upper(trim(@p0))", cityCode);
        }

        public static Guid GetActivityRecurrenceID(string activityRecurrence)
        {
            return GetID("select activityrecurrenceid from fms_activityrecurrencemaster where upper(activityrecurrence) = upper(trim(@p0))", activityRecurrence);
        }

        /// <summary>The bill type by its name, in any case.</summary>
        public static Guid GetBillType(string billType)
        {
            return GetID("select billtypeid from fms_billtypemaster where upper(billtype) = upper(trim(@p0))", billType ?? "");
        }

        public static Guid GetItemID(string itemCode)
        {
            return GetID("select itemid from fms_itemmaster where upper(itemcode) = upper(trim(@p0)) limit 1", itemCode);
        }

        /// <summary>The supplier quoted on purchase indents, by its name in any case.</summary>
        public static Guid GetSupplierIDByName(string supplierName)
        {
            return GetID("select supplierid from fms_suppliermaster where upper(suppliername) = upper(trim(@p0)) limit 1", supplierName);
        }

        public static Guid GetCategoryID(string category)
        {
            return GetID("select categoryid from fms_categorymaster where upper(category) = upper(@p0)", category);
        }

        /// <summary>The employee who handles the department's complaints (an active mapping).</summary>
        public static Guid GetComplaintHandlers_EmployeeID(Guid departmentID)
        {
            // Only active mappings count; with several active handlers for one department, limit 1
            // with no order by returns any one of them.
            return GetID("select employeeid from fms_complainthandlers where departmentid = @p0 and isactive limit 1", departmentID);
        }

        public static Guid GetVOCStatusID(string vocStatus)
        {
            return GetID("select vocstatusid from fms_vocstatusmaster where upper(vocstatus) = upper(trim(@p0))", vocStatus);
        }
    }
}
