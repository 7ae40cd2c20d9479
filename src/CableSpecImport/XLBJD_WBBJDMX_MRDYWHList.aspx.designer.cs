namespace BraraRia.CableSpecImport {
    
    
    public partial class CableImportListPage {
        
        /// <summary>
        /// ButtonTable 控件。
        /// </summary>
        /// <remarks>
        /// 自动生成的字段。
        /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        /// </remarks>
        protected global::System.Web.UI.WebControls.Table ButtonTable;
        
        /// <summary>
        /// btnDR 控件。
        /// </summary>
        /// <remarks>
        /// 自动生成的字段。
        /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        /// </remarks>
        protected global::BraraRia.N_CONTROL.gtToolButton btnDR;
        
        /// <summary>
        /// grdGrid 控件。
        /// </summary>
        /// <remarks>
        /// 自动生成的字段。
        /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        /// </remarks>
        protected global::BraraRia.N_CONTROL.gtGridView grdGrid;
        
        /// <summary>
        /// txtExportFileURL 控件。
        /// </summary>
        /// <remarks>
        /// 自动生成的字段。
        /// 若要进行修改，请将字段声明从设计器文件移到代码隐藏文件。
        /// </remarks>
        protected global::System.Web.UI.WebControls.HiddenField txtExportFileURL;
    }
}
