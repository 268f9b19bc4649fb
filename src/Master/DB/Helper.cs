namespace taxi.Master.DB
{
    using EvlaViaCore.Database;
    using System;
    using System.Data;

    /// <summary>
    /// Lookups and inserts on the [Listings] table (areas, types and the like).
    /// </summary>
    public static class Helper
    {
        /// <summary>
        /// The id of the listing of this type with exactly this name, or -1 when there is none.
        /// </summary>
        public static long GetListingsAutoID(string pName, ListingType pType)
        {
            CommandInfo _Info = new CommandInfo("select _auto_id from [Listings] where lst_name = @1 and lst_type = @2", EvlaViaCore.Database.CommandType.Text, false);
            _Info.AddParameter("@1", DbType.String, pName);
            _Info.AddParameter("@2", DbType.Int32, (int)pType);
            DataTable _Table = Common.DBController.Fill(_Info);
            return (_Table.Rows.Count > 0) ? Convert.ToInt64(_Table.Rows[0]["_auto_id"]) : -1L;
        }

        /// <summary>
        /// Adds a listing and returns its id (-1 when the insert fails). pType is a ListingType
        /// value.
        /// </summary>
        public static long AddListing(string pCode, string pName, int pIndex, int pType)
        {
            CommandInfo _Info = new CommandInfo("insert into [Listings] (lst_code, lst_name, lst_index, lst_type) values (@1, @2, @3, @4)", EvlaViaCore.Database.CommandType.Text, true);
            _Info.AddParameter("@1", DbType.String, pCode);
            _Info.AddParameter("@2", DbType.String, pName);
            _Info.AddParameter("@3", DbType.Int32, pIndex);
            _Info.AddParameter("@4", DbType.Int32, pType);
            Common.DBController.Execute(_Info);
            return _Info.ResultAutoID;
        }
    }
}
