/*
 * These tests run the time clock and text helpers on hand-built inputs. Two small builders supply
 * the inputs: one makes a punch at a parsed time for one fixed user, the other a one-row table
 * holding the six phone columns. The punch tests give PairPunches unsorted, incomplete and
 * overnight punches, then read both the shift list and TotalHours. The text tests pick one number
 * from a row and join a list of numbers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MainModule.Marketing;
using MainModule.View;
using Xunit;

namespace MainModule.Tests
{
    /// <summary>
    /// The rules behind the time clock screens (punches paired into shifts, hours added up) and
    /// the marketing text screens (who a text goes to).
    /// </summary>
    public class UtilityTests
    {
        private static TimecardPunch punch(int id, string clockDate, int inOrOut)
        {
            // Every punch shares UserID 7, so these tests exercise pairing within a single user
            // only.
            return new TimecardPunch { ID = id, UserID = 7, ClockDate = DateTime.Parse(clockDate), InOrOut = inOrOut };
        }

        private static DataRow customerRow(string cellArea, string cellMid, string cellLast, string area, string mid, string last)
        {
            // The columns are typed string, so an empty part arrives as an empty string rather
            // than DBNull, and the returned row stays attached to this table.
            DataTable table = new DataTable();
            foreach (string column in new[] { "CellPhoneAreaCode", "CellPhoneMid", "CellPhoneLast", "PhoneArea", "PhoneMid", "PhoneLast" })
                table.Columns.Add(column, typeof(string));
            table.Rows.Add(cellArea, cellMid, cellLast, area, mid, last);
            return table.Rows[0];
        }

        [Fact]
        public void Punches_PairIntoShiftsInTimeOrder_AndHoursAddUp()
        {
            // Given out of order, as a manager may have added a forgotten punch later.
            List<TimecardShift> shifts = TimecardHours.PairPunches(new[]
            {
                punch(3, "2024-03-05 13:00", TimecardHours.ClockIn),
                punch(1, "2024-03-05 08:00", TimecardHours.ClockIn),
                punch(4, "2024-03-05 17:30", TimecardHours.ClockOut),
                punch(2, "2024-03-05 12:00", TimecardHours.ClockOut),
            });

            // Sorted by time, the 08:00 in and 12:00 out make 4 hours and the 13:00 in and 17:30
            // out make 4.5, so the total is 8.5 even though IDs 3 and 1 were given first.
            Assert.Equal(2, shifts.Count);
            Assert.Equal(1, shifts[0].In.ID);
            Assert.Equal(2, shifts[0].Out.ID);
            Assert.Equal(4d, shifts[0].Hours);
            Assert.Equal(4.5d, shifts[1].Hours);
            Assert.Equal(8.5d, TimecardHours.TotalHours(shifts));
        }

        [Fact]
        public void Punches_WithAMissingClockOutOrClockIn_CountNoHours()
        {
            List<TimecardShift> shifts = TimecardHours.PairPunches(new[]
            {
                punch(1, "2024-03-04 09:00", TimecardHours.ClockOut),
                punch(2, "2024-03-05 08:00", TimecardHours.ClockIn),
                punch(3, "2024-03-06 08:00", TimecardHours.ClockIn),
                punch(4, "2024-03-06 16:00", TimecardHours.ClockOut),
                punch(5, "2024-03-07 08:00", TimecardHours.ClockIn),
            });

            // The lone out at the start becomes a shift with no in time. The in followed by
            // another in becomes a shift with no out time. Then comes the 08:00 to 16:00 pair, and
            // the trailing in is left open. Only the complete pair counts, giving 8.
            Assert.Equal(4, shifts.Count);
            Assert.Null(shifts[0].InTime);
            Assert.Null(shifts[1].OutTime);
            Assert.Equal(3, shifts[2].In.ID);
            Assert.Null(shifts[3].OutTime);
            Assert.Equal(8d, TimecardHours.TotalHours(shifts));
        }

        [Fact]
        public void Shift_OverMidnight_CountsItsFullHours_RoundedToTwoDecimals()
        {
            List<TimecardShift> shifts = TimecardHours.PairPunches(new[]
            {
                punch(1, "2024-03-05 22:00", TimecardHours.ClockIn),
                punch(2, "2024-03-06 02:20", TimecardHours.ClockOut),
            });

            // From 22:00 to 02:20 the next day is 4 h 20 min, or 4.333… hours, which TotalHours is
            // expected to round to 4.33.
            Assert.Equal(4.33d, TimecardHours.TotalHours(shifts));
        }

        [Fact]
        public void TextRecipient_IsTheCellNumber_OrThePhoneWhenTheCellIsShort()
        {
            // The cell parts 212, 555 and 0101 are joined with no separator. In the second call
            // the cell has no middle or last part, so the phone parts 718, 555 and 0202 are used
            // instead.
            Assert.Equal("2125550101", TextRecipients.PhoneNumber(customerRow("212", "555", "0101", "718", "555", "0202")));
            Assert.Equal("7185550202", TextRecipients.PhoneNumber(customerRow("212", "", "", "718", "555", "0202")));
        }

        [Fact]
        public void TextRecipientList_JoinsWithCommas_WithoutEmptiesOrRepeats()
        {
            // The empty string, the null and the second 2125550101 are dropped while the order of
            // first appearance is kept. An empty input gives an empty string, not null.
            Assert.Equal("2125550101,7185550202", TextRecipients.JoinList(new[] { "2125550101", "", null, "7185550202", "2125550101" }));
            Assert.Equal("", TextRecipients.JoinList(new string[0]));
        }
    }
}
