// Stands in for the platform's temporary-file download (N_MODEL/Dialog/TempFileDownload.ashx,
// registered in Web.config): sends a file of the temp folder under FileName, then deletes it.
using System.IO;
using System.Web;
using BraraRia.N_MISPRO.MISPROAS;

namespace BraraRia.N_MODEL.Dialog
{
    public class TempFileDownload : IHttpHandler
    {
        public bool IsReusable => true;

        public void ProcessRequest(HttpContext context)
        {
            string path = FileService.CombineTempPath(Path.GetFileName(context.Request.QueryString["TempFileName"] ?? ""));
            if (!File.Exists(path))
            {
                context.Response.StatusCode = 404;
                return;
            }
            context.Response.ContentType = "application/octet-stream";
            context.Response.AddHeader("Content-Disposition", "attachment; filename=" + HttpUtility.UrlPathEncode(context.Request.QueryString["FileName"]));
            context.Response.BinaryWrite(File.ReadAllBytes(path));
            File.Delete(path);
        }
    }
}
