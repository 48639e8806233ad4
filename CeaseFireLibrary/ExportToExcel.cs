/*
 * Streams a DataTable to the browser as an HTML table. It is sent with the Excel content type and
 * a .xls file name, so spreadsheet programs open it as a sheet. The response is cleared before
 * writing and ended afterwards, so no other page output reaches the download.
 */
using System.Data;
using System.Text;
using System.Web;

namespace CeaseFireLibrary
{
    public static class ExportToExcel
    {
        /// <summary>Sends the table to the browser as a spreadsheet download named after fileName.</summary>
        public static void ConvertDtToExcel(DataTable table, string fileName, string title)
        {
            StringBuilder html = new StringBuilder("<html><head><meta charset=\"utf-8\"/></head><body>");
            if (!string.IsNullOrEmpty(title)) html.Append("<h3>").Append(HttpUtility.HtmlEncode(title)).Append("</h3>");
            html.Append("<table border=\"1\"><tr>");
            // The header loop and the cell loop walk the same Columns collection, so each cell
            // lands under its own heading. An empty table still yields the header row. Every name
            // and value is HTML-encoded so markup characters show as text.
            foreach (DataColumn column in table.Columns)
                html.Append("<th>").Append(HttpUtility.HtmlEncode(column.ColumnName)).Append("</th>");
            html.Append("</tr>");
            foreach (DataRow row in table.Rows)
            {
                html.Append("<tr>");
                foreach (DataColumn column in table.Columns)
                    html.Append("<td>").Append(HttpUtility.HtmlEncode(row[column].ToString())).Append("</td>");
                html.Append("</tr>");
            }
            html.Append("</table></body></html>");

            HttpResponse response = HttpContext.Current.Response;
            response.Clear();
            response.ContentType = "application/vnd.ms-excel";
            response.AddHeader("Content-Disposition", "attachment; filename=" + fileName + ".xls");
            response.Write(html.ToString());
            response.Flush();
            // SuppressContent keeps any later page output out of the file. End then stops the
            // request; in ASP.NET this raises ThreadAbortException, so the caller's code after
            // this call does not run.
            response.SuppressContent = true;
            response.End();
        }
    }
}
