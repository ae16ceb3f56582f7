namespace Renvolin.Data
{
    /// <summary>
    /// One kind of assignment (how submissions sit in the root folder) with the name shown for it.
    /// </summary>
    public class AssignmentType
    {
        public string Name;
        public AssignmentTypes_e id;

        public AssignmentType(string name, AssignmentTypes_e id)
        {
            this.Name = name;
            this.id = id;
        }
    }
}
