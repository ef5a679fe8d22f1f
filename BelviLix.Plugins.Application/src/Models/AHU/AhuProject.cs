/*
 * Data contract for a named list of AHUs, exchanged with the web application. GetKnownTypes
 * supplies the serializer's extra types.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BelviLix.Plugins.Models.AHU
{
    [DataContract]
    public class AhuProject
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public List<BaseBelviLixAhu> Ahus { get; set; }

        public static List<Type> GetKnownTypes()
        {
            return new List<Type> { typeof(BaseBelviLixAhu) };
        }
    }
}
