// Stands in for the platform's module cache (BraraRia.N_MISPRO.TableCache): which optional
// modules are active, from table ActiveModule of platform.sql.
using BraraRia.N_MISPRO.Data;

namespace BraraRia.N_MISPRO.TableCache
{
    public static class DSActiveModule
    {
        public static bool IsActiveModule(int umid)
        {
            TDatabase db = TContextDatabases.GetDatabase("DBERP");
            TSQL sql = new TSQL(db);
            sql.Add("select 1 from ActiveModule where UMID = :UMID");
            sql.ParamByName("UMID").Value = umid;
            return db.OpenDataSet(sql).Tables[0].Rows.Count > 0;
        }
    }
}
