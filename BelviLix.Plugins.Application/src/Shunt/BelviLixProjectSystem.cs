/*
 * System entry with ID and name; Name "Supply" with ID "7" prints "Supply (7)".
 */
namespace BelviLix.Plugins.Application.Shunt
{
    public class BelviLixProjectSystem
    {
        public string ID { get; set; }

        public string Name { get; set; }

        public override string ToString()
        {
            return this.Name + " (" + this.ID + ")";
        }
    }
}
