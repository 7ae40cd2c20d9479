// Stands in for the platform's small utilities (BraraRia.N_MISPRO.Utility): rounding, server
// time and the user's rights on a module (table UserRight of platform.sql).
using System;
using BraraRia.N_MISPRO.Data;

namespace BraraRia.N_MISPRO.Utility
{
    public static class NumberUtils
    {
        /// <summary>Rounds half away from zero to the given decimals.</summary>
        public static double RoundX(double value, int decimals)
        {
            return Math.Round(value, decimals, MidpointRounding.AwayFromZero);
        }
    }

    public static class MISproUtils
    {
        public static DateTime GetServerTime()
        {
            return DateTime.Now;
        }
    }

    public class UserRight
    {
        public bool Open { get; set; }
    }

    public static class OpRightUtils
    {
        public static UserRight GetUserRight(string userId, int umid)
        {
            TDatabase db = TContextDatabases.GetDatabase("DBERP");
            TSQL sql = new TSQL(db);
            sql.Add("select 1 from UserRight where UserId = :UserId and UMID = :UMID and CanOpen = 'Y'");
            sql.ParamByName("UserId").Value = userId;
            sql.ParamByName("UMID").Value = umid;
            return new UserRight { Open = db.OpenDataSet(sql).Tables[0].Rows.Count > 0 };
        }
    }
}
