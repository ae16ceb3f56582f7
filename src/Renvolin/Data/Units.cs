/*
 * Pairs a display name with an assigmentUnits_e value and exposes that value's enum name as text.
 */
namespace Renvolin.Data
{
    public class Units
    {
        public Data.assigmentUnits_e id;
        public string name { get; set; }


        public Units(string name, Data.assigmentUnits_e type)
        {
            this.name = name;
            this.id = type;
        }
        public string idString { get { return this.id.ToString(); } }

    }
}
