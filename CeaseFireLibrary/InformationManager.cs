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

        public static DataSet GetWorkstationMaster()
        {
            return TransactionManager.ExecuteDataSet(@"select w.workstationid as ""WorkstationID"", w.wscode as ""WS Code"",
                o.officename || ' [' || o.officecode || ']' as ""Branch Name"", w.asset as ""Asset"", w.month as ""Month"", w.year as ""Year"",
                w.areaname as ""Area Name"", w.subareaname as ""Sub Area Name"", w.remarks as ""Remarks"",
                case when w.isactive then 'YES' else 'NO' end as ""Active""
                from fms_workstationmaster w join officemaster o on o.officeid = w.officeid order by o.officename, w.wscode");
        }

        /// <summary>The allocation rows (free ones too) of every branch for the head office, else of the user's office.</summary>
        public static DataSet GetWorkstationAllocation(Guid officeID, Guid employeeID, bool isHeadOffice)
        {
            return TransactionManager.ExecuteDataSet(@"select a.workstationallocationid as ""WorkstationAllocationID"", w.wscode as ""WS Code"",
                o.officename || ' [' || o.officecode || ']' as ""Branch Name"", e.employeename || ' [' || e.employeecode || ']' as ""Employee Name"",
                to_char(a.allocationdate, 'DD/MM/YYYY') as ""Allocation Date""
                from fms_workstationallocation a join fms_workstationmaster w on w.workstationid = a.workstationid
                join officemaster o on o.officeid = w.officeid left join employeemaster e on e.employeeid = a.employeeid
                where @p1 or w.officeid = @p0 order by o.officename, w.wscode", officeID, isHeadOffice);
        }

        /// <summary>Workstations, allocated and free, per branch: every branch for a head-office user, else the user's own.</summary>
        public static DataSet GetWSSummary(Guid officeID, Guid employeeID)
        {
            return TransactionManager.ExecuteDataSet(@"select o.officename || ' [' || o.officecode || ']' as ""Branch Name"",
                count(distinct w.workstationid) as ""Workstations"",
                count(distinct case when a.employeeid is not null then w.workstationid end) as ""Allocated"",
                count(distinct w.workstationid) - count(distinct case when a.employeeid is not null then w.workstationid end) as ""Free""
                from fms_workstationmaster w join officemaster o on o.officeid = w.officeid
                left join fms_workstationallocation a on a.workstationid = w.workstationid
                where o.officeid = @p0 or exists (select 1 from officemaster h where h.officeid = @p0 and h.isheadoffice)
                group by o.officename, o.officecode order by o.officename", officeID);
        }

        /// <summary>The assets of every branch for the head office, else of the user's office; dates as dd/MM/yyyy text.</summary>
        public static DataSet GetAssetsManagement(Guid employeeID, Guid officeID, bool isHeadOffice)
        {
            return TransactionManager.ExecuteDataSet(@"select a.assetsid as ""AssetsID"", o.officename || ' [' || o.officecode || ']' as ""Branch Name"",
                g.itemgroup as ""Assets Group"", a.assetscode as ""Assets Code"", a.assetsname as ""Assets Name"", a.qty as ""Qty"",
                a.assetsmake as ""Assets Make"", a.assetsowner as ""Assets Owner"", a.status as ""Status"",
                a.expectedrepairingcost as ""Expected Repairing Cost"", s.vendorname || ' [' || s.vendorcode || ']' as ""Supplier Name"",
                a.billno as ""Bill No"", to_char(a.billdate, 'DD/MM/YYYY') as ""Bill Date"", a.value as ""Value"", a.remarks as ""Remarks"",
                a.underwarranty as ""Under Warranty"", to_char(a.warrantyenddate, 'DD/MM/YYYY') as ""Warranty End Date"",
                a.undermaintenance as ""Under Maintenance"", to_char(a.maintenanceenddate, 'DD/MM/YYYY') as ""Maintenance End Date"",
                v.vendorname || ' [' || v.vendorcode || ']' as ""Vendor Name"", a.vendorphone as ""Vendor Phone"",
                a.documentpath as ""AssetsImagePath"", case when a.isactive then 'YES' else 'NO' end as ""Active""
                from fms_assetsmanagement a join officemaster o on o.officeid = a.officeid
                left join fms_itemgroupmaster g on g.itemgroupid = a.itemgroupid
                left join fms_vendormaster s on s.vendorid = a.supplierid left join fms_vendormaster v on v.vendorid = a.vendorid
                where @p1 or a.officeid = @p0 order by o.officename, a.assetscode", officeID, isHeadOffice);
        }

        public static DataSet GetItemMaster()
        {
            return TransactionManager.ExecuteDataSet(@"select i.itemid as ""ItemID"", i.itemcode as ""Item Code"", i.itemname as ""Item Name"",
                g.itemgroup as ""Item Group"", i.itemtype as ""Item Type"", i.itemmaxpurchaserate as ""Max Rate"", i.minimumqty as ""Minimum Qty"",
                case when i.isallowpurchaselocally then 'YES' else 'NO' end as ""Purchase Locally"",
                case when i.isgstapplicable then 'YES' else 'NO' end as ""GST Applicable"", i.gstpercentage as ""GST Percentage"",
                i.hsncode as ""HSN Code"", i.itemimagepath as ""ItemImagePath"", case when i.isactive then 'YES' else 'NO' end as ""Active""
                from fms_itemmaster i left join fms_itemgroupmaster g on g.itemgroupid = i.itemgroupid order by i.itemcode");
        }

        public static DataSet GetVendorMaster()
        {
            return TransactionManager.ExecuteDataSet(@"select v.vendorid as ""VendorID"", v.vendorcode as ""Vendor Code"", v.vendorname as ""Vendor Name"",
                t.vendortype as ""Vendor Type"", v.address as ""Address"", c.cityname || ' [' || c.citycode || ']' as ""City"", s.statename as ""State"",
                v.phone as ""Phone"", v.gstno as ""GST No"", case when v.isactive then 'YES' else 'NO' end as ""Active""
                from fms_vendormaster v left join fms_vendortypemaster t on t.vendortypeid = v.vendortypeid
                left join citymaster c on c.cityid = v.cityid left join statemaster s on s.stateid = c.stateid order by v.vendorname");
        }

        public static DataSet GetAuditChecklistMaster()
        {
            return TransactionManager.ExecuteDataSet(@"select a.auditchecklistmasterid as ""AuditChecklistMasterID"", a.audittype as ""Audit Type"",
                c.category as ""Category"", a.auditdescription as ""Audit Description"", r.activityrecurrence as ""Activity Recurrence"",
                case when a.isimagerequired then 'YES' else 'NO' end as ""Image Required"",
                case when a.isvideorequired then 'YES' else 'NO' end as ""Video Required"",
                case when a.isremarksrequired then 'YES' else 'NO' end as ""Remarks Required"",
                case when a.isactive then 'YES' else 'NO' end as ""Active""
                from fms_auditchecklistmaster a left join fms_categorymaster c on c.categoryid = a.categoryid
                left join fms_activityrecurrencemaster r on r.activityrecurrenceid = a.activityrecurrenceid order by a.audittype, a.auditdescription");
        }

        public static DataSet GetBillTypeMaster()
        {
            return TransactionManager.ExecuteDataSet(@"select billtypeid as ""BillTypeID"", billtype as ""Bill Type"",
                case when isactive then 'YES' else 'NO' end as ""Active"" from fms_billtypemaster order by billtype");
        }

        public static DataSet GetItemGroupMaster()
        {
            return TransactionManager.ExecuteDataSet(@"select itemgroupid as ""ItemGroupID"", itemgroup as ""Item Group"",
                case when isactive then 'YES' else 'NO' end as ""Active"" from fms_itemgroupmaster order by itemgroup");
        }

        public static DataSet GetAreaMaster()
        {
            return TransactionManager.ExecuteDataSet(@"select areaid as ""AreaID"", areacode as ""Area Code"", areaname as ""Area Name"",
                case when isactive then 'YES' else 'NO' end as ""Active"" from fms_areamaster order by areaname");
        }

        public static DataSet GetCategoryMaster()
        {
            return TransactionManager.ExecuteDataSet(@"select categoryid as ""CategoryID"", categorytype as ""Category Type"", category as ""Category"",
                case when isactive then 'YES' else 'NO' end as ""Active"" from fms_categorymaster order by category");
        }

        public static DataSet GetSkillMaster()
        {
            return TransactionManager.ExecuteDataSet(@"select s.skillmasterid as ""SkillMasterID"", s.skilltype as ""Skill Type"", c.category as ""Category"",
                s.skilldescription as ""Skill Description"", s.impact as ""Impact"", case when s.isactive then 'YES' else 'NO' end as ""Active""
                from fms_skillmaster s join fms_categorymaster c on c.categoryid = s.categoryid order by s.skilltype, c.category");
        }
    }
}
