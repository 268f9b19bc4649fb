using System;
using System.Data;
using EvlaViaCore.Database;

namespace taxi.General
{
    /// <summary>
    /// One flat's events (Event table, with the driver's emp_name) dated StartDate to EndDate.
    /// </summary>
    public class FlatEvent
    {
        public long FlatAutoID = -1;
        public DateTime StartDate = DateTime.MinValue;
        public DateTime EndDate = DateTime.MinValue;
        /// <summary>
        /// Null until LoadFlat runs.
        /// </summary>
        public DataView EventDataView = null;

        public FlatEvent(long pFlatAutoID)
        {
            FlatAutoID = pFlatAutoID;
        }

        /// <summary>
        /// The end is exclusive and one day past EndDate, so an event at any time on the last
        /// day is included and none falls outside the range.
        /// </summary>
        public void LoadFlat()
        {
            CommandInfo _Info = new CommandInfo(@"select Event.*, Employee.emp_name from [Event]
                left join [Employee] on Employee._auto_id = Event.eve_emp_auto_id
                where eve_flat_auto_id = @1 and eve_startdate >= @2 and eve_startdate < @3
                order by eve_startdate", EvlaViaCore.Database.CommandType.Text, false);
            _Info.AddParameter("@1", DbType.Int64, FlatAutoID);
            _Info.AddParameter("@2", DbType.DateTime, StartDate.Date);
            _Info.AddParameter("@3", DbType.DateTime, EndDate.Date.AddDays(1));
            EventDataView = new DataView(Common.DBController.Fill(_Info));
        }
    }
}
