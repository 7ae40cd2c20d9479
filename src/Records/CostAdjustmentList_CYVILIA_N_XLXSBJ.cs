/*
 * Adds an UpdateCLCB overload to the partial CostAdjustmentList class that passes every argument
 * through unchanged, plus an empty string.
 */
using BraraRia.N_MISPRO.Data;
namespace BraraRia.Records
{
    public partial class CostAdjustmentList
    {
       /// <summary>
       /// Takes the same parameters as the longer overload, minus the one before sBJU003.
       /// </summary>
       public static void UpdateCLCB(TDatabase dberp, QueryBuilder SQL,
            string sJGBID, string sJGCZBID, string sJGCZBBBID, int iXSWS,
            string sJSBLFS, string sWHRID, string sWHR, double maxXH, string sJGBID1,
            string sTBJCLID_JGBBJ, string sLBJCLID_JGBBJ, double dTJ_JGBBJ, double dLJ_JGBBJ,
            string sBJDID, int iMinXH, string sBJU003)
        {
            // The empty string fills the slot between iMinXH and sBJU003.
            UpdateCLCB(dberp, SQL, sJGBID, sJGCZBID, sJGCZBBBID, iXSWS, sJSBLFS, sWHRID, sWHR, maxXH, sJGBID1,
            sTBJCLID_JGBBJ, sLBJCLID_JGBBJ, dTJ_JGBBJ, dLJ_JGBBJ, sBJDID, iMinXH, "", sBJU003);
        }
    }
}
