/*
 * Holds one employee's timecard entry: the button and text blocks shown for them, plus their ID,
 * password and in and out times.
 */
using System;
using System.Windows.Controls;

namespace MainModule.View
{
    public class TimecardEmployeePanel
    {
        public Button EmpButton { get; set; }
        public TextBlock EmpName { get; set; }
        public TextBlock InOutTime { get; set; }
        public int EmpID { get; set; }
        public string EmpPassword{get;set;}
        public DateTime InTime { get; set; }
        public DateTime OutTime { get; set; }
    }
}
