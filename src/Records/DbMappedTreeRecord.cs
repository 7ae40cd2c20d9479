/*
 * Declares a memberless record type; its behavior comes from TreeEntityManager and its mapping
 * from the attribute.
 */
namespace BraraRia.Records
{
    using System.Web;
    using N_MODEL.Page;

    /// <summary>
    /// The three SQL settings each hold a single space, not an empty string.
    /// </summary>
    [TableMap(Umid = 100860174, DB = "DBERP", DbTableName = "XLXSBJDMX", IsAttach = false, IsWorkFlow = false, UseWhr = true, QuerySelSql = " ", EntitySelSql = " ", TreeQuerySelSql = " ")]
    public class DbMappedTreeRecord : TreeEntityManager
    {
    }
}
