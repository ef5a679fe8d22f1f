/*
 * One hood module, carried only as its product code.
 */
using System.Runtime.Serialization;

namespace BelviLix.Plugins.Models.Hood
{
    [DataContract]
    public class HoodModule
    {
        [DataMember]
        public string ProductCode { get; set; }
    }
}
