using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using MainModule.Common;

namespace MainModule.View
{
    /// <summary>
    /// One row of TimecardHistory: InOrOut 1 is a clock-in, 2 a clock-out.
    /// </summary>
    public class TimecardPunch
    {
        public int ID { get; set; }
        public int UserID { get; set; }
        public DateTime ClockDate { get; set; }
        public int InOrOut { get; set; }
    }

    /// <summary>
    /// A clock-in and the clock-out that follows it. A clock-in with no clock-out yet has no
    /// OutTime; a clock-out with no clock-in before it has no InTime. Only a full pair has hours.
    /// </summary>
    public class TimecardShift
    {
        public TimecardPunch In { get; set; }
        public TimecardPunch Out { get; set; }

        public DateTime? InTime { get { return In == null ? (DateTime?)null : In.ClockDate; } }
        public DateTime? OutTime { get { return Out == null ? (DateTime?)null : Out.ClockDate; } }

        public double Hours
        {
            get
            {
                if (In == null || Out == null) return 0d;
                return (Out.ClockDate - In.ClockDate).TotalHours;
            }
        }
    }

    /// <summary>
    /// Pairs the time clock's punches into shifts and adds up their hours.
    /// </summary>
    public static class TimecardHours
    {
        public const int ClockIn = 1;
        public const int ClockOut = 2;

        /// <summary>
        /// Walks the punches of one employee in time order: a clock-in opens a shift, the next
        /// clock-out closes it. A second clock-in before a clock-out leaves the first one open; a
        /// clock-out with no open shift stands alone.
        /// </summary>
        public static List<TimecardShift> PairPunches(IEnumerable<TimecardPunch> punches)
        {
            List<TimecardPunch> sorted = new List<TimecardPunch>(punches);
            sorted.Sort((a, b) => a.ClockDate.CompareTo(b.ClockDate));

            List<TimecardShift> shifts = new List<TimecardShift>();
            TimecardShift open = null;
            foreach (TimecardPunch punch in sorted)
            {
                if (punch.InOrOut == ClockIn)
                {
                    if (open != null)
                    {
                        shifts.Add(open);
                    }
                    open = new TimecardShift { In = punch };
                }
                else if (punch.InOrOut == ClockOut)
                {
                    if (open != null)
                    {
                        open.Out = punch;
                        shifts.Add(open);
                        open = null;
                    }
                    else
                    {
                        shifts.Add(new TimecardShift { Out = punch });
                    }
                }
            }
            if (open != null)
            {
                shifts.Add(open);
            }
            return shifts;
        }

        /// <summary>
        /// The hours of the full shifts, rounded to two decimals.
        /// </summary>
        public static double TotalHours(IEnumerable<TimecardShift> shifts)
        {
            double total = 0d;
            foreach (TimecardShift shift in shifts)
            {
                total += shift.Hours;
            }
            return Math.Round(total, 2);
        }

        /// <summary>
        /// The active punches from the start of dateFrom to the end of dateTo, for one employee or,
        /// with userID -1, for all of them.
        /// </summary>
        public static List<TimecardPunch> LoadPunches(int userID, DateTime dateFrom, DateTime dateTo)
        {
            List<TimecardPunch> punches = new List<TimecardPunch>();
            using (SqlConnection conn = new SqlConnection(DBConnectionInfo.dbConnectionString))
            {
                SqlCommand cmd = new SqlCommand("Select ID, UserID, ClockDate, InOrOut From TimecardHistory where Active = 'True' and ClockDate >= @DateFrom and ClockDate < @DateTo"
                    + (userID == -1 ? "" : " and UserID = @UserID") + " order by ClockDate", conn);
                cmd.Parameters.Add("@DateFrom", SqlDbType.DateTime).Value = dateFrom.Date;
                cmd.Parameters.Add("@DateTo", SqlDbType.DateTime).Value = dateTo.Date.AddDays(1);
                if (userID != -1)
                {
                    cmd.Parameters.Add("@UserID", SqlDbType.Int).Value = userID;
                }
                DataSet ds = new DataSet();
                new SqlDataAdapter(cmd).Fill(ds);
                foreach (DataRow row in ds.Tables[0].Rows)
                {
                    punches.Add(new TimecardPunch
                    {
                        ID = Convert.ToInt32(row["ID"]),
                        UserID = Convert.ToInt32(row["UserID"]),
                        ClockDate = Convert.ToDateTime(row["ClockDate"]),
                        InOrOut = Convert.ToInt32(row["InOrOut"])
                    });
                }
            }
            return punches;
        }
    }
}
