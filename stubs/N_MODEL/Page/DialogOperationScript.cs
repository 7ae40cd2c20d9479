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

        /// <summary>Clicks the opener's element of that client id.</summary>
        public void ClickOwnerButton(string clientId)
        {
            script.Append("var o=window.opener&&window.opener.document.getElementById(" + JsonConvert.SerializeObject(clientId) + ");if(o)o.click();");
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
