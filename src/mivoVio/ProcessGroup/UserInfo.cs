/*
 * A plain data holder for one user entry in a selection list: ids, names, state, department, and a
 * Checked flag that starts false.
 */
namespace mivoVio.ProcessGroup
{
    public class UserInfo
    {
        public string UserId { get; set; }

        public string NickName { get; set; }

        public string Des { get; set; }

        public string State { get; set; }

        public int Did { get; set; }

        public string DidName { get; set; }
        public bool Checked { get; set; } = false;
    }
}
