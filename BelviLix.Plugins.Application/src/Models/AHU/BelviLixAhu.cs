/*
 * AHU with an airflow value. GetKnownTypes lists it so a serializer declared for the base type can
 * handle it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BelviLix.Plugins.Models.AHU
{
    [DataContract]
    public class BelviLixAhu : BaseBelviLixAhu
    {
        [DataMember]
        public double Airflow { get; set; }

        public static List<Type> GetKnownTypes()
        {
            return new List<Type> { typeof(BelviLixAhu) };
        }
    }
}
