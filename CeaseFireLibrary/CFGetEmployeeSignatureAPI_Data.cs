/*
 * Carries the head office API's signature reply. Data holds a list of CFEmployeeSignature records,
 * and each record is a flat set of strings: the employee's name, mobile, email and job title, plus
 * their branch's name, address, phone, email and contact person.
 */
using System.Collections.Generic;

namespace CeaseFireLibrary
{
    /// <summary>The head office API's answer to GetEmployeeSignature: the employee's signature lines.</summary>
    public class CFGetEmployeeSignatureAPI_Data
    {
        public List<CFEmployeeSignature> Data { get; set; }
    }

    /// <summary>
    /// Every field is a plain string, Zip and PhoneNum included, so nothing here parses or checks
    /// the format of any value.
    /// </summary>
    public class CFEmployeeSignature
    {
        public string EmpName { get; set; }
        public string EmpMobile { get; set; }
        public string EmpEmail { get; set; }
        public string JobTitleCode { get; set; }
        public string WebSite { get; set; }
        public string BranchName { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string Address3 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        public string PhoneNum { get; set; }
        public string BranchEmail { get; set; }
        public string ContactPerson { get; set; }
        public string DivisionCode { get; set; }
    }
}
