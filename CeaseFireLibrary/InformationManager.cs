using System;
using System.Data;

namespace CeaseFireLibrary
{
    /// <summary>The lists and records the pages show.</summary>
    public static class InformationManager
    {
        /// <summary>The stored row of a table by its key, with the table's schema; null when there is none.</summary>
        public static DataRow GetDataRow(string tableName, string keyColumn, string keyValue)
        {
            DataTable table = TransactionManager.FillWithSchema(tableName, "select * from " + tableName + " where " + keyColumn + "::text = @p0", keyValue);
            return table.Rows.Count > 0 ? table.Rows[0] : null;
        }

        /// <summary>The active employee with this code and password, with office and company; null when none.</summary>
        public static DataRow GetLogInEmployee(string employeeCode, string password)
        {
            DataTable table = TransactionManager.ExecuteDataSet(@"select c.companyname as ""CompanyName"", e.employeeid as ""EmployeeID"",
                e.employeecode as ""EmployeeCode"", e.employeename as ""EmployeeName"", e.employeename || ' [' || e.employeecode || ']' as ""EmployeeCodeName"",
                o.officeid as ""OfficeID"", o.officename || ' [' || o.officecode || ']' as ""OfficeCodeName"", o.isheadoffice as ""IsHeadOffice""
                from employeemaster e join officemaster o on o.officeid = e.officeid join companymaster c on c.companyid = o.companyid
                where e.employeecode = @p0 and e.password = md5(@p1) and e.isactive", employeeCode, password).Tables[0];
            return table.Rows.Count > 0 ? table.Rows[0] : null;
        }

        public static DataSet GetVendorTypeMaster()
        {
            return TransactionManager.ExecuteDataSet(@"select vendortypeid as ""VendorTypeID"", vendortype as ""Vendor Type"",
                case when isactive then 'YES' else 'NO' end as ""Active"" from fms_vendortypemaster order by vendortype");
        }

        /// <summary>Every virtual audit request, newest first.</summary>
        public static DataSet GetVirtualAuditRequest()
        {
            return TransactionManager.ExecuteDataSet(@"select r.virtualauditrequestid as ""VirtualAuditRequestID"",
                o.officename || ' [' || o.officecode || ']' as ""Branch Name"", r.areaname as ""Area Name"",
                to_char(r.auditcompletiondate, 'DD/MM/YYYY') as ""Audit Completion Date"", r.auditcompletiontime as ""Audit Completion Time"",
                case when r.isimagerequired then 'YES' else 'NO' end as ""Image Required"",
                case when r.isvideorequired then 'YES' else 'NO' end as ""Video Required"", r.remarks as ""Remarks"",
                to_char(r.requesteddatetime, 'DD/MM/YYYY HH24:MI') as ""Requested Date Time"",
                case when r.imagepath is null and r.videopath is null and r.auditorremarks is null then 'PENDING' else 'ANSWERED' end as ""Status""
                from fms_virtualauditrequest r join officemaster o on o.officeid = r.officeid order by r.requesteddatetime desc");
        }

        /// <summary>The requests not yet answered for the branch of this employee.</summary>
        public static DataSet GetVirtualAudit(Guid employeeID)
        {
            return TransactionManager.ExecuteDataSet(@"select r.virtualauditrequestid as ""VirtualAuditRequestID"",
                o.officename || ' [' || o.officecode || ']' as ""Branch Name"", o.officename as ""Office Name"", r.areaname as ""Area Name"",
                to_char(r.auditcompletiondate, 'DD/MM/YYYY') as ""Audit Completion Date"", r.auditcompletiontime as ""Audit Completion Time"",
                case when r.isimagerequired then 'YES' else 'NO' end as ""Image Required"",
                case when r.isvideorequired then 'YES' else 'NO' end as ""Video Required"", r.remarks as ""Remarks"",
                to_char(r.requesteddatetime, 'DD/MM/YYYY HH24:MI') as ""Requested Date Time""
                from fms_virtualauditrequest r join officemaster o on o.officeid = r.officeid
                join employeemaster e on e.officeid = r.officeid and e.employeeid = @p0
                where r.imagepath is null and r.videopath is null and r.auditorremarks is null
                order by r.auditcompletiondate, r.requesteddatetime", employeeID);
        }

        public static DataSet GetComplaintHandlers()
        {
            return TransactionManager.ExecuteDataSet(@"select h.complainthandlerid as ""ComplaintHandlerID"", d.departmentname as ""Department Name"",
                e.employeename || ' [' || e.employeecode || ']' as ""Employee Name"", h.emailid as ""Email ID"", h.mobile as ""Mobile"",
                case when h.isactive then 'YES' else 'NO' end as ""Active""
                from fms_complainthandlers h join departmentmaster d on d.departmentid = h.departmentid
                join employeemaster e on e.employeeid = h.employeeid order by d.departmentname, e.employeename");
        }

        /// <summary>The categories to rate for a skill type: those of its active skills.</summary>
        public static DataSet FMS_Get_JobSkillRating(string skillType)
        {
            return TransactionManager.ExecuteDataSet(@"select distinct c.categoryid as ""CategoryID"", c.category as ""Category""
                from fms_skillmaster s join fms_categorymaster c on c.categoryid = s.categoryid
                where s.isactive and upper(s.skilltype) = upper(@p0) order by c.category", skillType);
        }
    }
}
