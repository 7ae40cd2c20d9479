// Stands in for the platform's dialog script (BraraRia.N_MODEL.Page): what a closing dialog
// does to its opener.
using System.Text;
using Newtonsoft.Json;

namespace BraraRia.N_MODEL.Page
{
    public class DialogOperationScript
    {
        private readonly TBasePage page;
        private readonly StringBuilder script = new StringBuilder();

        public DialogOperationScript(System.Web.UI.Page page)
        {
            this.page = (TBasePage)page;
        }

        /// <summary>Clicks the opener's element of that client id; for a field that can't be clicked, the opener's refresh button.</summary>
        public void ClickOwnerButton(string clientId)
        {
            script.Append("var d=window.opener&&window.opener.document,o=d&&d.getElementById(" + JsonConvert.SerializeObject(clientId) + ");"
                + "if(o&&o.type=='hidden')o=d.getElementById('ctl00_btnRefresh');if(o)o.click();");
        }

        public void CloseSelf()
        {
            script.Append("window.close();");
        }

        public void Execute()
        {
            page.AJAXRunScript(page, "DialogOperation", script.ToString());
        }
    }
}
