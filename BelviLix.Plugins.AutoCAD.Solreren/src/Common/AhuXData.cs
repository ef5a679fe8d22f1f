/*
 * Stores an AHU as serialized XML in an object's extended data. Write makes the registered
 * application name the first value and splits the XML into string chunks after it. Read returns
 * null unless that name comes first. Otherwise it joins every later value and deserializes the
 * result. The serializer is declared for the base type with BelviLixAhu known, so either type can
 * be stored and read back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using Autodesk.AutoCAD.DatabaseServices;
using BelviLix.Plugins.Models.AHU;

namespace BelviLix.Plugins.AutoCAD.Common
{
    public static class AhuXData
    {
        public const string RegAppName = "BELVILIX_AHU";

        /// <summary>
        /// 85 characters; a UTF-8 character in the basic plane takes at most 3 bytes, so a chunk
        /// stays within the 255 bytes an extended data string holds. A 200-character XML gives
        /// chunks of 85, 85 and 30.
        /// </summary>
        private const int ChunkLength = 255 / 3;

        private static readonly DataContractSerializer Serializer = new DataContractSerializer(typeof(BaseBelviLixAhu), BelviLixAhu.GetKnownTypes());

        public static void Write(DBObject dbObject, BaseBelviLixAhu ahu)
        {
            var stream = new MemoryStream();
            Serializer.WriteObject(stream, ahu);
            var xml = Encoding.UTF8.GetString(stream.ToArray());
            var values = new List<TypedValue> { new TypedValue((int)DxfCode.ExtendedDataRegAppName, RegAppName) };
            for (var start = 0; start < xml.Length; start += ChunkLength)
            {
                values.Add(new TypedValue((int)DxfCode.ExtendedDataAsciiString, xml.Substring(start, Math.Min(ChunkLength, xml.Length - start))));
            }

            // Assigns the whole buffer, name first, then chunks in order, which is the order Read
            // expects.
            dbObject.XData = new ResultBuffer(values.ToArray());
        }

        public static BaseBelviLixAhu Read(DBObject dbObject)
        {
            var values = dbObject.XData == null ? new TypedValue[0] : dbObject.XData.AsArray();
            // Plain entities and those carrying another application's data give null here.
            if (values.Length == 0 || !RegAppName.Equals(values[0].Value))
            {
                return null;
            }

            // Skip(1) drops the application name; the chunks are joined back in stored order.
            var xml = string.Concat(values.Skip(1).Select(v => v.Value));
            return (BaseBelviLixAhu)Serializer.ReadObject(new MemoryStream(Encoding.UTF8.GetBytes(xml)));
        }
    }
}
