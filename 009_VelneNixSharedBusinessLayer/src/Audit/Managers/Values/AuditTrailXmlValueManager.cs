/*
 * Renders a whole entity as XML with an XmlSerializer for its runtime type. Namespace declarations
 * are left out, and the delimited overload is not supported.
 */
using VelneNix.Shared.BusinessLayer.Audit.Managers.Base;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace VelneNix.Shared.BusinessLayer.Audit.Managers.Values
{
    public class AuditTrailXmlValueManager : AuditTrailValueManagerBase
    {
        public override string ToString(PersistentEntity persistentEntity)
        {
            XmlSerializer xmlSerializer = new XmlSerializer(persistentEntity.GetType());
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            // Mapping the empty prefix to the empty namespace keeps the serializer from adding its
            // default xsi and xsd declarations.
            ns.Add(string.Empty, string.Empty);

            StringBuilder builder = new StringBuilder();

            using (StringWriter writer = new StringWriter(builder))
            {
                xmlSerializer.Serialize(writer, persistentEntity, ns);
            }

            return builder.ToString();
        }

        public override string ToString(PersistentEntity persistentEntity, string delimiter)
        {
            throw new NotSupportedException();
        }
    }
}
