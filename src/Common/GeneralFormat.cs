/*
 * One shared pattern for showing a date with a twelve-hour time.
 */
namespace MainModule.Common
{
    public static class GeneralFormat
    {
        public const string dateTimeFormatStandard = "MM/dd/yyyy hh:mm tt";
    }
}
