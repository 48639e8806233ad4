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
