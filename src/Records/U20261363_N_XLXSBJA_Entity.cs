/*
 * Declares two member-less entity classes mapped to the same DBERP table, so all their behavior
 * comes from EntityManager.
 */
using BraraRia.N_MODEL.Page;

namespace BraraRia.Records
{
    [TableMapAttribute(DB = "DBERP", DbTableName = "XLXSBJDMX", Umid = 100860174, IsWorkFlow = false)]
    public class QuoteItemEntity : EntityManager
    {
        public QuoteItemEntity()
        {

        }
    }

    /// <summary>
    /// Same mapping as QuoteItemEntity, plus an empty QuerySelSql and UseWhr set to false.
    /// </summary>
    [TableMapAttribute(DB = "DBERP", DbTableName = "XLXSBJDMX", Umid = 100860174, IsWorkFlow = false,QuerySelSql = "", UseWhr = false)]
    public class QuoteEntryEntity : EntityManager
    {
        public QuoteEntryEntity()
        {

        }
    }
}
