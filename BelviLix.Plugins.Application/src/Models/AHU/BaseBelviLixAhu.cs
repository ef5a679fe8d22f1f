/*
 * Serialized AHU fields. Id ties a drawn box to its data, and Length, Width and Height size that
 * box along X, Y and Z.
 */
using System;
using System.Runtime.Serialization;

namespace BelviLix.Plugins.Models.AHU
{
    [DataContract]
    public class BaseBelviLixAhu
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string ProductCode { get; set; }

        [DataMember]
        public double Length { get; set; }

        [DataMember]
        public double Width { get; set; }

        [DataMember]
        public double Height { get; set; }
    }
}
