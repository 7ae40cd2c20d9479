// Stands in for the platform's page base (BraraRia.N_MODEL.Page): module, messages, dialogs
// and page parameters shared by the list, card and query pages.
using System;
using System.Web.UI;
using BraraRia.N_MISPRO;
using Newtonsoft.Json;

namespace BraraRia.N_MODEL.Page
{
    public class TBasePage : System.Web.UI.Page
    {
        private int scriptCount;
        private TPageParams pageParam;

        public int UMID { get; set; }
        public string UMName { get; set; }
        public int PageHeight { get; set; }
        public int PageWidth { get; set; }

        public TPageParams PageParam => pageParam ?? (pageParam = new TPageParams(Request.QueryString));

        protected CMISproSession tSession { get; } = new CMISproSession();

        /// <summary>Session key of the module's query conditions.</summary>
        internal string QueryKey => "TQuery:" + UMID + ":" + UMName;

        public void ShowMessage(string message)
        {
            AJAXRunScript(this, "ShowMessage", "alert(" + JsonConvert.SerializeObject(message) + ");");
        }

        public void AJAXRunScript(System.Web.UI.Page page, string key, string script)
        {
            page.ClientScript.RegisterStartupScript(page.GetType(), key + "_" + scriptCount++, script, true);
        }

        /// <summary>Opens the page with its parameters in a dialog window.</summary>
        public void OpenDialog(TPageParams pageParams)
        {
            AJAXRunScript(this, "OpenDialog", DialogScript(pageParams.ToUrl(), PageWidth, PageHeight) + ";");
        }

        internal static string DialogScript(string url, int width, int height)
        {
            return "gtOpenDialog(" + JsonConvert.SerializeObject(url) + "," + width + "," + height + ")";
        }

        public void CloseWindowNoQuery()
        {
            AJAXRunScript(this, "Close", "window.close();");
        }
    }
}
