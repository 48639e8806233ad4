/*
 * Typed properties over ASP.NET session entries, each stored under a key equal to its property
 * name. Reads return null, Guid.Empty or false when there is no current request, no session or no
 * entry. Writes need a live session, because Set does not check for one.
 */
using System;
using System.Web;

namespace CeaseFireLibrary
{
    /// <summary>The signed-in user's details, kept in the ASP.NET session.</summary>
    public static class SessionManager
    {
        private static object Get(string key)
        {
            return HttpContext.Current == null || HttpContext.Current.Session == null ? null : HttpContext.Current.Session[key];
        }

        private static void Set(string key, object value)
        {
            HttpContext.Current.Session[key] = value;
        }

        public static string CompanyName { get { return Get("CompanyName") as string; } set { Set("CompanyName", value); } }
        /// <summary>
        /// The stored value must be a boxed Guid; anything else makes the unboxing cast throw.
        /// </summary>
        public static Guid EmployeeID { get { return Get("EmployeeID") == null ? Guid.Empty : (Guid)Get("EmployeeID"); } set { Set("EmployeeID", value); } }
        public static string EmployeeCode { get { return Get("EmployeeCode") as string; } set { Set("EmployeeCode", value); } }
        public static string EmployeeName { get { return Get("EmployeeName") as string; } set { Set("EmployeeName", value); } }
        public static string EmployeeCodeName { get { return Get("EmployeeCodeName") as string; } set { Set("EmployeeCodeName", value); } }
        public static Guid OfficeID { get { return Get("OfficeID") == null ? Guid.Empty : (Guid)Get("OfficeID"); } set { Set("OfficeID", value); } }
        public static string OfficeCodeName { get { return Get("OfficeCodeName") as string; } set { Set("OfficeCodeName", value); } }
        /// <summary>
        /// An unset flag reads as false, not as an error.
        /// </summary>
        public static bool IsHeadOffice { get { return Get("IsHeadOffice") != null && (bool)Get("IsHeadOffice"); } set { Set("IsHeadOffice", value); } }
    }
}
