/*
 * Extension helpers: AddParameter builds a parameter through the shared database controller and
 * appends it to the command's list, and FormatThis wraps string.Format.
 */
using System.Data;
using System.Data.SqlClient;
using EvlaViaCore.Database;

namespace taxi
{
    public static class Extension
    {
        public static void AddParameter(this CommandInfo pInfo, string pName, DbType pType, object pValue)
        {
            pInfo.ParameterList.Add(Common.DBController.GetParameter(pName, pType, pValue));
        }

        public static string FormatThis(this string pFormat, params object[] pArgs)
        {
            return string.Format(pFormat, pArgs);
        }
    }
}
