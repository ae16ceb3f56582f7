namespace SolidWorksBatchGUI
{
    /// <summary>
    /// One kind of assignment (how submissions sit in the root folder) with the name the
    /// configuration form shows for it.
    /// </summary>
    public class AssignmentType
    {
        public string Name { get; }
        public assignmentTypes_e id { get; }

        public AssignmentType(string name, assignmentTypes_e id)
        {
            this.Name = name;
            this.id = id;
        }
    }
}
