-- Reference data that no page of this program creates but the jobs need. No test data.

insert into companymaster (companyid, companyname) values
    ('10000000-0000-0000-0000-000000000001', 'CEASEFIRE INDUSTRIES');

insert into officemaster (officeid, companyid, officecode, officename, isheadoffice) values
    ('20000000-0000-0000-0000-000000000001', '10000000-0000-0000-0000-000000000001', 'HO', 'HEAD OFFICE', true),
    ('20000000-0000-0000-0000-000000000002', '10000000-0000-0000-0000-000000000001', 'DEL', 'DELHI BRANCH', false);

-- ADMIN signs in with password admin123; the others have no password.
insert into employeemaster (employeeid, officeid, employeecode, employeename, password) values
    ('30000000-0000-0000-0000-000000000001', '20000000-0000-0000-0000-000000000001', 'ADMIN', 'ADMINISTRATOR', md5('admin123')),
    ('30000000-0000-0000-0000-000000000002', '20000000-0000-0000-0000-000000000002', 'E1001', 'RAVI KUMAR', null),
    ('30000000-0000-0000-0000-000000000003', '20000000-0000-0000-0000-000000000002', 'E1002', 'ANITA SHARMA', null);

insert into menumaster (menukey, menuname) values ('FMS MANAGEMENT', 'FMS Management');

insert into departmentmaster (departmentid, departmentname) values
    ('60000000-0000-0000-0000-000000000001', 'ADMINISTRATION'),
    ('60000000-0000-0000-0000-000000000002', 'FACILITY MANAGEMENT'),
    ('60000000-0000-0000-0000-000000000003', 'HUMAN RESOURCES'),
    ('60000000-0000-0000-0000-000000000004', 'INFORMATION TECHNOLOGY'),
    ('60000000-0000-0000-0000-000000000005', 'ACCOUNTS');

-- A pending supervisor-audit request for ADMIN at the Delhi branch (no page of this program makes them).
insert into fms_supervisorauditrequest (supervisorauditrequestid, officeid, employeeid) values
    ('50000000-0000-0000-0000-000000000001', '20000000-0000-0000-0000-000000000002', '30000000-0000-0000-0000-000000000001');

-- States with their GST codes, cities, activity recurrences.
insert into statemaster (stateid, statecode, statename) values
    (gen_random_uuid(), '06', 'HARYANA'),
    (gen_random_uuid(), '07', 'DELHI'),
    (gen_random_uuid(), '09', 'UTTAR PRADESH'),
    (gen_random_uuid(), '19', 'WEST BENGAL'),
    (gen_random_uuid(), '24', 'GUJARAT'),
    (gen_random_uuid(), '27', 'MAHARASHTRA'),
    (gen_random_uuid(), '29', 'KARNATAKA'),
    (gen_random_uuid(), '33', 'TAMIL NADU');

insert into citymaster (cityid, stateid, citycode, cityname)
select gen_random_uuid(), s.stateid, c.code, c.name from (values
    ('GGN', 'GURUGRAM', 'HARYANA'), ('NDL', 'NEW DELHI', 'DELHI'), ('NOI', 'NOIDA', 'UTTAR PRADESH'),
    ('KOL', 'KOLKATA', 'WEST BENGAL'), ('AMD', 'AHMEDABAD', 'GUJARAT'), ('MUM', 'MUMBAI', 'MAHARASHTRA'),
    ('PUN', 'PUNE', 'MAHARASHTRA'), ('BLR', 'BENGALURU', 'KARNATAKA'), ('CHN', 'CHENNAI', 'TAMIL NADU')
) as c(code, name, state) join statemaster s on s.statename = c.state;

insert into fms_activityrecurrencemaster (activityrecurrenceid, activityrecurrence) values
    (gen_random_uuid(), 'DAILY'), (gen_random_uuid(), 'WEEKLY'), (gen_random_uuid(), 'MONTHLY'),
    (gen_random_uuid(), 'QUARTERLY'), (gen_random_uuid(), 'HALF YEARLY'), (gen_random_uuid(), 'YEARLY');

-- Office details shown beside a branch (parent office, address, type, city, pincode).
update officemaster set address = 'PLOT 14, SECTOR 44', branchtype = 'HEAD OFFICE', pincode = '122003',
    cityid = (select cityid from citymaster where citycode = 'GGN') where officecode = 'HO';
update officemaster set address = '21 BARAKHAMBA ROAD, CONNAUGHT PLACE', branchtype = 'BRANCH', pincode = '110001',
    cityid = (select cityid from citymaster where citycode = 'NDL'),
    parentofficeid = (select officeid from officemaster where officecode = 'HO') where officecode = 'DEL';

-- Roles, VOC statuses in their order, the reporting line (E1001 -> E1002 -> ADMIN).
-- E1001 approves purchase indents (PIApprovalEmpCode) and signs in with password e1001pass.
insert into rolemaster (roleid, rolename) values
    (gen_random_uuid(), 'ADMINISTRATOR'), (gen_random_uuid(), 'AUDITOR'), (gen_random_uuid(), 'BRANCH MANAGER'),
    (gen_random_uuid(), 'FACILITY MANAGER'), (gen_random_uuid(), 'SUPERVISOR');
insert into fms_vocstatusmaster (vocstatusid, vocstatus, sortorder) values
    (gen_random_uuid(), 'OPEN', 1), (gen_random_uuid(), 'IN PROGRESS', 2), (gen_random_uuid(), 'RESOLVED', 3), (gen_random_uuid(), 'CLOSED', 4);
update employeemaster set reportingto = '30000000-0000-0000-0000-000000000003' where employeecode = 'E1001';
update employeemaster set reportingto = '30000000-0000-0000-0000-000000000001' where employeecode = 'E1002';
update employeemaster set password = md5('e1001pass') where employeecode = 'E1001';
