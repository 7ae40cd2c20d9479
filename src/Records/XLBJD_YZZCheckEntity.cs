/*
 * Declares an empty entity class; all it has is the mapping attribute and what it inherits from
 * EntityManager.
 */
using System.Web;
using System.Web.Hosting;
using System.Web.UI;
using System.Web.UI.WebControls;
using BraraRia.N_MODEL.Page;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Data.Odbc;
using System.Security.Cryptography;

namespace BraraRia.Records
{
    #region 因子值校验实体
    /// <summary>
    /// Maps the class to table XLXSBJD in DBERP, with IsWorkFlow, IsAttach and UseWhr all set to
    /// false.
    /// </summary>
    [TableMap(DB = "DBERP", Umid = 100860174, DbTableName = "XLXSBJD", IsWorkFlow = false, IsAttach = false, UseWhr = false)]
    public class XLBJD_YZZCheckEntity : EntityManager
    {
        
    }
    #endregion
}
