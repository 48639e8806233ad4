/*
 * Serves the data behind the pages. Each method runs one PostgreSQL query through
 * TransactionManager and returns a DataSet for a grid, a single DataRow for a record, or an int.
 * The aliases are double-quoted so the column names keep the capitals and spaces the grids bind
 * to; unquoted names would be folded to lower case. Names are joined to their codes as "NAME
 * [CODE]", the shape Helper.GetCode and Helper.GetName split apart again. Dates are formatted as
 * DD/MM/YYYY text and flags as YES/NO, and several lists take a head-office flag that lifts their
 * office filter.
 */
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
            // Casting the key column to text lets one string argument match a uuid, integer or
            // text key alike, for example a Guid passed as its string form.
            DataTable table = TransactionManager.FillWithSchema(tableName, "select * from " + tableName + " where " + keyColumn + "::text = @p0", keyValue);
            // Only the first match is returned, so if several rows share the key the rest are
            // ignored. The row keeps its Table, which carries the schema.
            return table.Rows.Count > 0 ? table.Rows[0] : null;
        }

        /// <summary>The active employee with this code and password, with office and company; null when none.</summary>
        public static DataRow GetLogInEmployee(string employeeCode, string password)
        {
            // The password argument is hashed with md5 inside the query and compared with the
            // stored hash, and only active employees match. The inner joins mean an employee whose
            // office or company row is missing cannot log in. In PostgreSQL, || yields null when
            // either side is null, so a missing code empties the whole "NAME [CODE]" value.
            DataTable table = TransactionManager.ExecuteDataSet(@"select c.companyname as ""CompanyName"", e.employeeid as ""EmployeeID"",
                e.employeecode as ""EmployeeCode"", e.employeename as ""EmployeeName"", e.employeename || ' [' || e.employeecode || ']' as ""EmployeeCodeName"",
                o.officeid as ""OfficeID"", o.officename || ' [' || o.officecode || ']' as ""OfficeCodeName"", o.isheadoffice as ""IsHeadOffice""
                from employeemaster e join officemaster o on o.officeid = e.officeid join companymaster c on c.companyid = o.companyid
                where e.employeecode = @p0 and e.password = md5(@p1) and e.isactive", employeeCode, password).Tables[0];
            // A wrong code, a wrong password and an inactive account all give the same null, so
            // the caller cannot tell them apart.
            return table.Rows.Count > 0 ? table.Rows[0] : null;
        }

        /// <summary>
        /// Lists every vendor type, active or not, with Active shown as YES or NO text.
        /// </summary>
        public static DataSet GetVendorTypeMaster()
        {
            return TransactionManager.ExecuteDataSet(@"select vendortypeid as ""VendorTypeID"", vendortype as ""Vendor Type"",
                case when isactive then 'YES' else 'NO' end as ""Active"" from fms_vendortypemaster order by vendortype");
        }

        /// <summary>Every virtual audit request, newest first.</summary>
        public static DataSet GetVirtualAuditRequest()
        {
            // A request stays PENDING only while its image path, video path and auditor remarks
            // are all null; filling any one of them marks it ANSWERED. Requests whose office row
            // is missing are dropped by the inner join.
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
            // The join on employeemaster keeps only requests for the employee's own office. An
            // unknown employee ID therefore returns an empty table. The open-request test matches
            // the PENDING rule of GetVirtualAuditRequest, and the request with the earliest
            // completion date comes first.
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

        /// <summary>
        /// Lists every complaint handler, active or not. The inner joins drop any handler whose
        /// department or employee row is missing.
        /// </summary>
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
            // distinct is needed because several active skills can share one category; without it
            // the category would repeat. upper() on both sides makes the skill type match
            // regardless of case, while a null skill type matches nothing.
            return TransactionManager.ExecuteDataSet(@"select distinct c.categoryid as ""CategoryID"", c.category as ""Category""
                from fms_skillmaster s join fms_categorymaster c on c.categoryid = s.categoryid
                where s.isactive and upper(s.skilltype) = upper(@p0) order by c.category", skillType);
        }

        /// <summary>Audit plans: all for the head office, else those of the office or the employee.</summary>
        public static DataSet GetAuditPlanner(Guid employeeID, Guid officeID, bool isHeadOffice)
        {
            // @p2 is the head-office flag (third argument): when it is true, every plan is
            // returned. Otherwise a plan is shown if it is for the office in @p1 or assigned to
            // the employee in @p0. So a branch user also sees their own plans at other branches.
            return TransactionManager.ExecuteDataSet(@"select p.auditplannerid as ""AuditPlannerID"", e.employeename || ' [' || e.employeecode || ']' as ""Employee Name"",
                o.officename || ' [' || o.officecode || ']' as ""Branch Name"", to_char(p.visitstartdate, 'DD/MM/YYYY') as ""Visit Start Date"",
                to_char(p.visitenddate, 'DD/MM/YYYY') as ""Visit End Date"", p.remarks as ""Remarks"",
                case when p.isactive then 'YES' else 'NO' end as ""Active""
                from fms_auditplanner p join employeemaster e on e.employeeid = p.employeeid join officemaster o on o.officeid = p.officeid
                where @p2 or p.officeid = @p1 or p.employeeid = @p0 order by p.visitstartdate desc, e.employeename", employeeID, officeID, isHeadOffice);
        }

        /// <summary>The active plans of this auditor not audited yet.</summary>
        public static DataSet GetAuditPlanner(Guid employeeID)
        {
            // Only active plans not yet marked isauditdone are listed, with the soonest visit
            // first. This is the auditor's own work list rather than the planner grid.
            return TransactionManager.ExecuteDataSet(@"select p.auditplannerid as ""AuditPlannerID"", o.officename || ' [' || o.officecode || ']' as ""Branch Name"",
                to_char(p.visitstartdate, 'DD/MM/YYYY') as ""Visit Start Date"", to_char(p.visitenddate, 'DD/MM/YYYY') as ""Visit End Date"", p.remarks as ""Remarks""
                from fms_auditplanner p join officemaster o on o.officeid = p.officeid
                where p.employeeid = @p0 and p.isactive and not p.isauditdone order by p.visitstartdate, o.officename", employeeID);
        }

        /// <summary>
        /// Lists every auditor-to-branch mapping, inactive ones included, grouped by office and
        /// then by employee.
        /// </summary>
        public static DataSet GetAuditorMappingWithBranches()
        {
            return TransactionManager.ExecuteDataSet(@"select m.mappingid as ""MappingID"", o.officename || ' [' || o.officecode || ']' as ""Office Name"",
                e.employeename || ' [' || e.employeecode || ']' as ""Employee Name"", case when m.isactive then 'YES' else 'NO' end as ""Active""
                from fms_auditormappingwithbranches m join officemaster o on o.officeid = m.officeid join employeemaster e on e.employeeid = m.employeeid
                order by o.officename, e.employeename");
        }

        /// <summary>The offices an auditor is actively mapped to.</summary>
        public static DataSet GetOfficeFromAuditorMappingWithBranches(Guid employeeID)
        {
            // Only active mappings count. The IN subquery returns each office once, even when the
            // auditor has several active mappings to it.
            return TransactionManager.ExecuteDataSet(@"select o.officeid as ""OfficeID"", o.officename || ' [' || o.officecode || ']' as ""OfficeName""
                from officemaster o where o.officeid in (select officeid from fms_auditormappingwithbranches where employeeid = @p0 and isactive)
                order by o.officename", employeeID);
        }

        /// <summary>The active checklist points of the FMS audit.</summary>
        public static DataSet GetFMSAuditChecklist()
        {
            // Both checklist getters go through GetChecklist with an upper-case audit type. The
            // SQL upper-cases only the stored value, so the argument itself must already be upper
            // case.
            return GetChecklist("FMS AUDIT");
        }

        /// <summary>The active checklist points of the supervisor audit, the required flags as "*".</summary>
        public static DataSet GetSupervisorAuditChecklist()
        {
            // Same query as GetFMSAuditChecklist; only the audit type differs.
            return GetChecklist("SUPERVISOR AUDIT");
        }

        private static DataSet GetChecklist(string auditType)
        {
            // Each required flag comes back as "*" or an empty string, so the grid can mark
            // mandatory remarks, images and videos directly. Inactive points are excluded.
            return TransactionManager.ExecuteDataSet(@"select a.auditchecklistmasterid as ""AuditChecklistMasterID"", a.auditdescription as ""Audit Description"",
                case when a.isremarksrequired then '*' else '' end as ""IsRemarksRequired"", case when a.isimagerequired then '*' else '' end as ""IsImageRequired"",
                case when a.isvideorequired then '*' else '' end as ""IsVideoRequired""
                from fms_auditchecklistmaster a where a.isactive and upper(a.audittype) = @p0 order by a.auditdescription", auditType);
        }

        /// <summary>The open supervisor-audit requests of this supervisor.</summary>
        public static DataSet GetSupervisiorAuditRequest(Guid employeeID)
        {
            // Only requests not yet closed are listed, oldest request date first.
            return TransactionManager.ExecuteDataSet(@"select r.supervisorauditrequestid as ""SupervisorAuditRequestID"", o.officename || ' [' || o.officecode || ']' as ""Branch Name"",
                to_char(r.requestdate, 'DD/MM/YYYY') as ""Request Date""
                from fms_supervisorauditrequest r join officemaster o on o.officeid = r.officeid
                where r.employeeid = @p0 and not r.isclosed order by r.requestdate", employeeID);
        }

        /// <summary>
        /// Lists every workstation, active or not, by branch and then by WS code.
        /// </summary>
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
            // @p0 is the office and @p1 the head-office flag; when the flag is true, all branches
            // are listed. The branch comes from the workstation's office, not the employee's. The
            // left join keeps allocation rows with no employee, whose Employee Name is then null.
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
            // Head office is decided by the database flag on the given office, not by a caller
            // flag. Counting distinct workstation IDs stops a workstation with several allocation
            // rows from being counted twice. For example, a branch with 5 workstations, 3 of them
            // with an allocated employee, shows 5, 3 and 2 Free. A branch with no workstations has
            // no row.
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
            // @p0 is the office and @p1 the head-office flag. The vendor table is joined twice, as
            // s for the supplier and v for the vendor, and both joins are left joins. A missing
            // group, supplier or vendor therefore leaves that column null instead of dropping the
            // asset.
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

        /// <summary>
        /// Lists every item, active or not, ordered by item code. The left join keeps items with no
        /// group, with Item Group shown as null.
        /// </summary>
        public static DataSet GetItemMaster()
        {
            return TransactionManager.ExecuteDataSet(@"select i.itemid as ""ItemID"", i.itemcode as ""Item Code"", i.itemname as ""Item Name"",
                g.itemgroup as ""Item Group"", i.itemtype as ""Item Type"", i.itemmaxpurchaserate as ""Max Rate"", i.minimumqty as ""Minimum Qty"",
                case when i.isallowpurchaselocally then 'YES' else 'NO' end as ""Purchase Locally"",
                case when i.isgstapplicable then 'YES' else 'NO' end as ""GST Applicable"", i.gstpercentage as ""GST Percentage"",
                i.hsncode as ""HSN Code"", i.itemimagepath as ""ItemImagePath"", case when i.isactive then 'YES' else 'NO' end as ""Active""
                from fms_itemmaster i left join fms_itemgroupmaster g on g.itemgroupid = i.itemgroupid order by i.itemcode");
        }

        /// <summary>
        /// City and state are both reached through the vendor's city, so a vendor without a city
        /// shows neither. The left joins keep such vendors in the list.
        /// </summary>
        public static DataSet GetVendorMaster()
        {
            return TransactionManager.ExecuteDataSet(@"select v.vendorid as ""VendorID"", v.vendorcode as ""Vendor Code"", v.vendorname as ""Vendor Name"",
                t.vendortype as ""Vendor Type"", v.address as ""Address"", c.cityname || ' [' || c.citycode || ']' as ""City"", s.statename as ""State"",
                v.phone as ""Phone"", v.gstno as ""GST No"", case when v.isactive then 'YES' else 'NO' end as ""Active""
                from fms_vendormaster v left join fms_vendortypemaster t on t.vendortypeid = v.vendortypeid
                left join citymaster c on c.cityid = v.cityid left join statemaster s on s.stateid = c.stateid order by v.vendorname");
        }

        /// <summary>
        /// Unlike GetChecklist, this lists points of every audit type, inactive ones included, with
        /// the flags shown as YES/NO rather than "*".
        /// </summary>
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

        /// <summary>
        /// The inner joins drop a bill entry whose office, bill type or vendor row is missing. The
        /// newest bill date comes first.
        /// </summary>
        public static DataSet GetBillEntry()
        {
            return TransactionManager.ExecuteDataSet(@"select b.billentryid as ""BillEntryID"", o.officename || ' [' || o.officecode || ']' as ""Branch Name"",
                t.billtype as ""Bill Type"", v.vendorname || ' [' || v.vendorcode || ']' as ""Vendor Name"", b.billno as ""Bill No"",
                to_char(b.billdate, 'DD/MM/YYYY') as ""Bill Date"", to_char(b.billperiodfrom, 'DD/MM/YYYY') as ""Period From"",
                to_char(b.billperiodto, 'DD/MM/YYYY') as ""Period To"", to_char(b.billduedate, 'DD/MM/YYYY') as ""Due Date"",
                b.billamount as ""Bill Amount"", b.remarks as ""Remarks"", b.billpath as ""BillPath""
                from fms_billentry b join officemaster o on o.officeid = b.officeid join fms_billtypemaster t on t.billtypeid = b.billtypeid
                join fms_vendormaster v on v.vendorid = b.vendorid order by b.billdate desc, b.billno");
        }

        /// <summary>
        /// The column headings differ from the stored names: billreceivingday is shown as "Bill
        /// Generation Day" and billduedays as "Remind Before". Code reading this grid must use the
        /// headings.
        /// </summary>
        public static DataSet GetBillRegistration()
        {
            return TransactionManager.ExecuteDataSet(@"select r.billregistrationid as ""BillRegistrationID"", o.officename || ' [' || o.officecode || ']' as ""Branch Name"",
                t.billtype as ""Bill Type"", v.vendorname || ' [' || v.vendorcode || ']' as ""Vendor Name"", r.consumeracno as ""Consumer A/c No"",
                r.billreceivingday as ""Bill Generation Day"", r.billduedays as ""Remind Before"", r.estimatedamount as ""Estimated Amount"",
                r.expencetype as ""Expence Type"", case when r.isgstapplicable then 'YES' else 'NO' end as ""GST Applicable"",
                case when r.isactive then 'YES' else 'NO' end as ""Active""
                from fms_billregistration r join officemaster o on o.officeid = r.officeid join fms_billtypemaster t on t.billtypeid = r.billtypeid
                join fms_vendormaster v on v.vendorid = r.vendorid order by t.billtype, o.officename");
        }

        /// <summary>
        /// coalesce turns a missing document path into an empty string, so pages can test for ""
        /// instead of DBNull.
        /// </summary>
        public static DataSet GetOfficeRentManagement()
        {
            return TransactionManager.ExecuteDataSet(@"select r.rentid as ""RentID"", o.officename || ' [' || o.officecode || ']' as ""Office Name"",
                r.landlordname as ""Landlord Name"", r.officearea as ""Office Area"", to_char(r.contractstartdate, 'DD/MM/YYYY') as ""Contract Start Date"",
                to_char(r.renewaldate, 'DD/MM/YYYY') as ""Renewal Date"", r.rentamount as ""Rent Amount"", r.securitydeposit as ""Security Deposit"",
                r.increaseterm as ""Increase Term"", r.increasepersentage as ""Increase Persentage (%)"", r.remarks as ""Remarks"",
                case when r.isactive then 'YES' else 'NO' end as ""Active"", coalesce(r.documentpath, '') as ""DocumentPath""
                from fms_officerentmanagement r join officemaster o on o.officeid = r.officeid order by o.officename, r.contractstartdate");
        }

        /// <summary>The details of an office shown beside its name; null when there is no such office.</summary>
        public static DataRow GetOfficeDetailByID(Guid officeID)
        {
            // A self-join on parentofficeid supplies the parent's name. The left joins still
            // return the row, with nulls, when the office has no parent or no city.
            DataTable table = TransactionManager.ExecuteDataSet(@"select p.officename as ""Parent Office Name"", o.address as ""Branch Address"",
                o.branchtype as ""Branch Type"", c.cityname as ""City Name"", s.statename as ""State Name"", o.pincode as ""Pincode""
                from officemaster o left join officemaster p on p.officeid = o.parentofficeid left join citymaster c on c.cityid = o.cityid
                left join statemaster s on s.stateid = c.stateid where o.officeid = @p0", officeID).Tables[0];
            // Only the first row is returned; an unknown office ID gives null.
            return table.Rows.Count > 0 ? table.Rows[0] : null;
        }

        /// <summary>The lines of the employee's open purchase indent (not yet given a PI number); empty when none.</summary>
        public static DataSet GetPIIndent_Request(Guid EmployeeID)
        {
            // "Open" means created by this employee and not yet process-completed. If several such
            // indents exist, their lines come back together, and the PISummaryID column tells them
            // apart. Lines whose item or supplier row is missing are dropped.
            return TransactionManager.ExecuteDataSet(@"select s.pisummaryid as ""PISummaryID"", d.pidetailid as ""PIDetailID"",
                to_char(s.pidate, 'DD/MM/YYYY') as ""PI Date"", i.itemname as ""Item Name"", d.quantity as ""Qty"",
                to_char(d.expecteddeliverydate, 'DD/MM/YYYY') as ""ExpectedDeliveryDate"", d.balancequantity as ""Balance Qty"",
                p.suppliername as ""Supplier Name"", d.brandname as ""Brand Name"", d.rate as ""Rate"", d.remarks as ""Remarks""
                from fms_pisummary s join fms_pidetail d on d.pisummaryid = s.pisummaryid join fms_itemmaster i on i.itemid = d.itemid
                join fms_suppliermaster p on p.supplierid = d.supplierid
                where s.createdby = @p0 and not s.isprocesscompleted order by i.itemname, p.suppliername", EmployeeID);
        }

        /// <summary>The stock in hand of an item at an office; 0 when there is none.</summary>
        public static int FMS_Get_StockInHand(Guid OfficeID, Guid ItemID)
        {
            // The office and the item together pick the stock row; when there is no row the scalar
            // is null, giving 0.
            object qty = TransactionManager.ExecuteScalar("select stockqty from fms_stock where officeid = @p0 and itemid = @p1", OfficeID, ItemID);
            return qty == null ? 0 : Convert.ToInt32(qty);
        }

        /// <summary>The office's indents that have a PI number and wait for the approver's decision.</summary>
        public static DataSet GetPendingPI(Guid OfficeID, Guid EmployeeID)
        {
            // Only the office (@p0) filters the rows. An indent is pending when it is
            // process-completed but neither approved nor partly approved. having not
            // bool_or(d.isreject) removes any indent with even one rejected line. Items lists
            // distinct names while Lines counts every line, so 3 lines covering 2 items show 2
            // names and 3 lines.
            return TransactionManager.ExecuteDataSet(@"select s.pisummaryid as ""PISummaryID"", s.pinumber as ""PI Number"",
                to_char(s.pidate, 'DD/MM/YYYY') as ""PI Date"", e.employeename as ""Raised By"",
                string_agg(distinct i.itemname, ', ') as ""Items"", count(d.pidetailid) as ""Lines""
                from fms_pisummary s join fms_pidetail d on d.pisummaryid = s.pisummaryid join fms_itemmaster i on i.itemid = d.itemid
                left join employeemaster e on e.employeeid = s.createdby
                where s.officeid = @p0 and s.isprocesscompleted and not s.isapproved and not s.ispartialapproved
                group by s.pisummaryid, s.pinumber, s.pidate, e.employeename having not bool_or(d.isreject) order by s.pidate, s.pinumber", OfficeID);
        }

        /// <summary>All lines of an indent, the lines of one item next to each other.</summary>
        public static DataSet GetPendingPIForApproval(Guid PISummaryID)
        {
            // The summary fields repeat on every line. Sorting by item name and then item ID keeps
            // the lines of one item together, even when two items share a name.
            return TransactionManager.ExecuteDataSet(@"select s.pinumber as ""PI Number"", to_char(s.pidate, 'DD/MM/YYYY') as ""PI Date"",
                o.officename || ' [' || o.officecode || ']' as ""Office Name"", d.pisummaryid as ""PISummaryID"", d.pidetailid as ""PIDetailID"",
                d.itemid as ""ItemID"", i.itemname as ""Item Name"", p.suppliername as ""Supplier Name"", d.brandname as ""Brand Name"",
                d.quantity as ""Qty"", d.rate as ""Rate"", d.balancequantity as ""Balance Qty"",
                to_char(d.expecteddeliverydate, 'DD/MM/YYYY') as ""Expected Delivery Date"", d.remarks as ""Remarks""
                from fms_pisummary s join officemaster o on o.officeid = s.officeid join fms_pidetail d on d.pisummaryid = s.pisummaryid
                join fms_itemmaster i on i.itemid = d.itemid join fms_suppliermaster p on p.supplierid = d.supplierid
                where s.pisummaryid = @p0 order by i.itemname, d.itemid, p.suppliername", PISummaryID);
        }

        /// <summary>One row an indent and supplier that has approved lines not yet purchased, at the office.</summary>
        public static DataSet FMS_Get_PendingPI_PurchaseEntry(Guid OfficeID, Guid EmployeeID)
        {
            // Gives one row per indent and supplier. A line counts as purchased once any
            // fms_podetail row refers to it, so approved lines drop out as purchase entries are
            // saved. Items counts the lines still open for that supplier.
            return TransactionManager.ExecuteDataSet(@"select s.pisummaryid as ""PISummaryID"", d.supplierid as ""SupplierID"", s.pinumber as ""PI Number"",
                to_char(s.pidate, 'DD/MM/YYYY') as ""PI Date"", p.suppliername as ""Supplier Name"", count(*) as ""Items""
                from fms_pisummary s join fms_pidetail d on d.pisummaryid = s.pisummaryid join fms_suppliermaster p on p.supplierid = d.supplierid
                where s.officeid = @p0 and d.isapproved and not exists (select 1 from fms_podetail o where o.pidetailid = d.pidetailid)
                group by s.pisummaryid, d.supplierid, s.pinumber, s.pidate, p.suppliername order by s.pidate, s.pinumber, p.suppliername", OfficeID);
        }

        /// <summary>The approved, not yet purchased lines of an indent for one supplier.</summary>
        public static DataSet FMS_Get_PendingPI_PurchaseEntry_Detail(Guid PISummaryID, Guid SupplierID)
        {
            // Uses the same pending test as FMS_Get_PendingPI_PurchaseEntry, so the lines here
            // match the Items count shown there. Keep the two conditions in step.
            return TransactionManager.ExecuteDataSet(@"select s.pinumber as ""PI Number"", to_char(s.pidate, 'DD/MM/YYYY') as ""PI Date"",
                p.suppliername as ""Supplier Name"", d.pisummaryid as ""PISummaryID"", d.supplierid as ""SupplierID"", d.pidetailid as ""PIDetailID"",
                d.itemid as ""ItemID"", i.itemname as ""Item Name"", d.brandname as ""Brand Name"", d.quantity as ""Qty"", d.rate as ""Rate""
                from fms_pisummary s join fms_pidetail d on d.pisummaryid = s.pisummaryid join fms_itemmaster i on i.itemid = d.itemid
                join fms_suppliermaster p on p.supplierid = d.supplierid
                where s.pisummaryid = @p0 and d.supplierid = @p1 and d.isapproved
                and not exists (select 1 from fms_podetail o where o.pidetailid = d.pidetailid) order by i.itemname", PISummaryID, SupplierID);
        }

        /// <summary>Today's stock issues: of every office for the head office, else of the session office.</summary>
        public static DataSet FMS_Get_StockIssue_CurrentDate(Guid OfficeID, Guid EmployeeID, bool IsHeadOffice)
        {
            // The date comes from the database server's clock (current_date), so "today" is the
            // server's day. @p1 is the head-office flag and @p0 the office. The left join on the
            // creator leaves Issued By null when that employee is unknown.
            return TransactionManager.ExecuteDataSet(@"select to_char(s.issuedate, 'DD/MM/YYYY HH24:MI') as ""Issue Date"", o.officename as ""Office"",
                e.employeename || ' [' || e.employeecode || ']' as ""Employee Name"", i.itemname || ' [' || i.itemcode || ']' as ""Item Name"",
                s.issueqty as ""Issue Qty"", s.remarks as ""Remarks"", c.employeename as ""Issued By""
                from fms_stockissue s join officemaster o on o.officeid = s.officeid join employeemaster e on e.employeeid = s.issuedtoemployeeid
                join fms_itemmaster i on i.itemid = s.itemid left join employeemaster c on c.employeeid = s.createdby
                where s.issuedate::date = current_date and (@p1 or s.officeid = @p0) order by s.issuedate desc", OfficeID, IsHeadOffice);
        }

        /// <summary>
        /// Lists every bill type, active or not, alphabetically.
        /// </summary>
        public static DataSet GetBillTypeMaster()
        {
            return TransactionManager.ExecuteDataSet(@"select billtypeid as ""BillTypeID"", billtype as ""Bill Type"",
                case when isactive then 'YES' else 'NO' end as ""Active"" from fms_billtypemaster order by billtype");
        }

        /// <summary>
        /// Lists every item group, active or not, alphabetically.
        /// </summary>
        public static DataSet GetItemGroupMaster()
        {
            return TransactionManager.ExecuteDataSet(@"select itemgroupid as ""ItemGroupID"", itemgroup as ""Item Group"",
                case when isactive then 'YES' else 'NO' end as ""Active"" from fms_itemgroupmaster order by itemgroup");
        }

        /// <summary>
        /// Lists every area, active or not, ordered by name.
        /// </summary>
        public static DataSet GetAreaMaster()
        {
            return TransactionManager.ExecuteDataSet(@"select areaid as ""AreaID"", areacode as ""Area Code"", areaname as ""Area Name"",
                case when isactive then 'YES' else 'NO' end as ""Active"" from fms_areamaster order by areaname");
        }

        /// <summary>
        /// Lists every category, active or not, ordered by category name.
        /// </summary>
        public static DataSet GetCategoryMaster()
        {
            return TransactionManager.ExecuteDataSet(@"select categoryid as ""CategoryID"", categorytype as ""Category Type"", category as ""Category"",
                case when isactive then 'YES' else 'NO' end as ""Active"" from fms_categorymaster order by category");
        }

        /// <summary>
        /// Lists every skill, active or not. The inner join drops skills whose category row is
        /// missing.
        /// </summary>
        public static DataSet GetSkillMaster()
        {
            return TransactionManager.ExecuteDataSet(@"select s.skillmasterid as ""SkillMasterID"", s.skilltype as ""Skill Type"", c.category as ""Category"",
                s.skilldescription as ""Skill Description"", s.impact as ""Impact"", case when s.isactive then 'YES' else 'NO' end as ""Active""
                from fms_skillmaster s join fms_categorymaster c on c.categoryid = s.categoryid order by s.skilltype, c.category");
        }

        /// <summary>The voice-of-customer entries this employee raised, newest first.</summary>
        public static DataSet GetVoiceOfCustomer(Guid employeeID)
        {
            // An entry not yet given a case number, or a status, shows an empty string instead of
            // null. Newest date comes first, then the higher case number.
            return TransactionManager.ExecuteDataSet(@"select v.vocid as ""VOCID"", d.departmentname as ""Department Name"",
                coalesce(v.caseno, '') as ""Case No"", v.type as ""Type"", v.priority as ""Priority"", to_char(v.date, 'DD/MM/YYYY') as ""Date"",
                v.remarks as ""Remarks"", coalesce(s.vocstatus, '') as ""Status"", a.employeename || ' [' || a.employeecode || ']' as ""Assign To""
                from fms_voiceofcustomer v join departmentmaster d on d.departmentid = v.departmentid
                left join fms_vocstatusmaster s on s.vocstatusid = v.vocstatusid left join employeemaster a on a.employeeid = v.assignto
                where v.employeeid = @p0 order by v.date desc, v.caseno desc", employeeID);
        }

        /// <summary>The VOC cases (entries with a case number) this employee opened or that are assigned to them, in any office.</summary>
        public static DataSet GetVOCSummary(Guid officeID, Guid employeeID)
        {
            // Only entries that have a case number count as cases. The employee matches either as
            // raiser or as assignee, and the inner join drops entries whose raiser row is missing.
            return TransactionManager.ExecuteDataSet(@"select v.vocid as ""VOCID"", v.caseno as ""Case No"", d.departmentname as ""Department Name"",
                v.type as ""Type"", v.priority as ""Priority"", to_char(v.date, 'DD/MM/YYYY') as ""Date"", e.employeename as ""Employee Name"",
                s.vocstatus as ""Status"", v.laststatusremarks as ""Last Status Remarks"", a.employeename || ' [' || a.employeecode || ']' as ""Assign To""
                from fms_voiceofcustomer v join departmentmaster d on d.departmentid = v.departmentid join employeemaster e on e.employeeid = v.employeeid
                left join fms_vocstatusmaster s on s.vocstatusid = v.vocstatusid left join employeemaster a on a.employeeid = v.assignto
                where v.caseno is not null and (v.employeeid = @p0 or v.assignto = @p0) order by v.date desc, v.caseno desc", employeeID);
        }

        public static DataSet GetVOCStatusUpdation()
        {
            // Statuses follow their stored sort order rather than the alphabet, so the drop-down
            // shows them in that sequence.
            return TransactionManager.ExecuteDataSet(@"select vocstatusid as ""VOCStatusID"", vocstatus as ""VOCStatus"" from fms_vocstatusmaster order by sortorder");
        }

        /// <summary>The employees along this employee's reporting line: the one they report to and those who report to them.</summary>
        public static DataSet GetEmployeeByReporting(Guid employeeID)
        {
            // Looks one level each way: the employee's own reporting manager through the subquery,
            // and their direct reports. With no manager the subquery is null and matches nothing.
            // Only the "NAME [CODE]" text comes back, so callers recover the code with
            // Helper.GetCode.
            return TransactionManager.ExecuteDataSet(@"select e.employeename || ' [' || e.employeecode || ']' as ""AssignTo"" from employeemaster e
                where e.isactive and (e.employeeid = (select reportingto from employeemaster where employeeid = @p0) or e.reportingto = @p0)
                order by e.employeename", employeeID);
        }

        /// <summary>
        /// Returns only active roles, alphabetically, as ID and name for a drop-down.
        /// </summary>
        public static DataSet GetActiveRole()
        {
            return TransactionManager.ExecuteDataSet(@"select roleid as ""RoleID"", rolename as ""RoleName"" from rolemaster where isactive order by rolename");
        }

        public static DataSet GetRoleWiseTagPermission()
        {
            // Gives one row per role's permission record, with each tag flag shown as YES/NO. The
            // voc flag appears under the heading "Feedback/Suggestion".
            return TransactionManager.ExecuteDataSet(@"select p.rolewisetagpermissionid as ""RoleWiseTagPermissionID"", r.rolename as ""Role Name"",
                case when p.pendingpi then 'YES' else 'NO' end as ""Pending PI"", case when p.pendingpo then 'YES' else 'NO' end as ""Pending PO"",
                case when p.voc then 'YES' else 'NO' end as ""Feedback/Suggestion"",
                case when p.itemminimumlevel then 'YES' else 'NO' end as ""Item Minimum Level"", case when p.fmsaudit then 'YES' else 'NO' end as ""FMS Audit"",
                case when p.supervisoraudit then 'YES' else 'NO' end as ""Supervisor Audit"", case when p.virtualaudit then 'YES' else 'NO' end as ""Virtual Audit"",
                case when p.supervisorauditchart then 'YES' else 'NO' end as ""Supervisor Audit Chart"",
                case when p.jobskillauditchart then 'YES' else 'NO' end as ""Job Skill Audit Chart""
                from fms_rolewisetagpermission p join rolemaster r on r.roleid = p.roleid order by r.rolename");
        }

        /// <summary>
        /// Lists every library document, newest upload first. FilePath carries the stored path of
        /// each file.
        /// </summary>
        public static DataSet GetFMSLibrary()
        {
            return TransactionManager.ExecuteDataSet(@"select fmslibraryid as ""FMSLibraryID"", documentname as ""Document Name"", documenttype as ""Document Type"",
                documentdetails as ""Document Details"", to_char(uploaddate, 'DD/MM/YYYY') as ""Date"", filepath as ""FilePath""
                from fms_library order by uploaddate desc, documentname");
        }
    }
}
