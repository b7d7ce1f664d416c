/*
 * Holds a settable PID, name and integer Kinds value, with no logic.
 */
namespace MainModule.Drop
{
    public class NameSearch
    {
        public int PID { get; set; }
        public string Name { get; set; }
        public int Kinds { get; set; }
    }
}
