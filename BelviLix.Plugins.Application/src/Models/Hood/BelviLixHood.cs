/*
 * Data contract for a hood request or reply, as a module list.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BelviLix.Plugins.Models.Hood
{
    [DataContract]
    public class BelviLixHood
    {
        [DataMember]
        public List<HoodModule> HoodModules { get; set; }
    }
}
