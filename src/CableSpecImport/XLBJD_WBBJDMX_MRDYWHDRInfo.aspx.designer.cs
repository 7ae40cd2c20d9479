namespace BraraRia.CableSpecImport
{
    public partial class CableSpecImportPage
    {
        protected global::System.Web.UI.WebControls.Table LayoutTable;

        protected global::BraraRia.N_CONTROL.gtToolButton ConfirmButton;

        protected global::BraraRia.N_CONTROL.gtToolButton CancelButton;

        protected global::BraraRia.N_CONTROL.gtLabel FileLabel;

        protected global::BraraRia.N_CONTROL.gtAsyncFileUpload fupdPost;

        protected global::System.Web.UI.WebControls.Label lblTitle;
    }
}
