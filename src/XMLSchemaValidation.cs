/*
 * Validates an XML document, given as a file path or as a string, against the schemas it brings
 * inline or names through schema-location hints. It returns the problems as one Polish text
 * report. Each public method starts a fresh report in a shared builder, and the validation
 * callback appends to that builder while the reader walks the document. A document with no
 * warnings, errors or exceptions therefore yields an empty string. Because the builder is a single
 * field, one instance should run only one validation at a time.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using System.Xml.Schema;

namespace Dalnerix.LORDAVEL.Internet
{
    /// <summary>
    /// Klasa walidacyjna schematow do struktur XML
    /// </summary>
    public class XMLSchemaValidation
    {
        /// <summary>
        /// The builder is replaced at the start of each Validate or ValidateXMLString call and
        /// filled by ValidationCallBackOne and the catch blocks.
        /// </summary>
        private StringBuilder sbRes;

        public string Validate(string xmlFileFullPath)
        {
            try
            {
                //wymuszenie TLS 1.1 i 1.2
                System.Net.ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls11;
                // Using |= keeps protocols that are already enabled and adds these two. The
                // setting is process-wide, so it also affects other network code in the process.
                System.Net.ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;

                sbRes = new StringBuilder();

                XmlReaderSettings settings = new XmlReaderSettings();

                settings.ValidationType = ValidationType.Schema;
                // Inline schemas and schemaLocation hints are both honoured. Warnings reach the
                // handler only because of the ReportValidationWarnings flag.
                settings.ValidationFlags |= XmlSchemaValidationFlags.ProcessInlineSchema;
                settings.ValidationFlags |= XmlSchemaValidationFlags.ProcessSchemaLocation;
                settings.ValidationFlags |= XmlSchemaValidationFlags.ReportValidationWarnings;

                //Add the ValidationEventHandler
                settings.ValidationEventHandler += new ValidationEventHandler(ValidationCallBackOne);

                //Create the schema validating reader
                // Read as bytes, so the reader takes the encoding from the byte-order mark or the
                // XML declaration, UTF-8 when neither gives one.
                using (Stream sr = File.OpenRead(xmlFileFullPath))
                {
                    // With a handler attached, schema errors go to the callback and reading
                    // continues, so one call can report several problems. Malformed XML still
                    // throws XmlException, which the catch block records.
                    using (XmlReader objXmlReader = XmlReader.Create(sr, settings))
                    {
                        //Read XML Data
                        while (objXmlReader.Read())
                        {
                        }
                    }
                }
            }
            catch (Exception e)
            {
                sbRes.AppendFormat("\r\n");
                // When an inner exception exists, its message is preferred, because it usually
                // holds the specific cause.
                sbRes.AppendFormat("Wystąpił błąd walidacji. {0}", e.InnerException == null ? e.Message : e.InnerException.Message);
            }

            return sbRes.ToString();
        }

        public string ValidateXMLString(string xmlString)
        {
            try
            {
                //wymuszenie TLS 1.1 i 1.2
                System.Net.ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls11;
                System.Net.ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12;

                sbRes = new StringBuilder();

                XmlReaderSettings settings = new XmlReaderSettings();

                settings.ValidationType = ValidationType.Schema;
                settings.ValidationFlags |= XmlSchemaValidationFlags.ProcessInlineSchema;
                settings.ValidationFlags |= XmlSchemaValidationFlags.ProcessSchemaLocation;
                settings.ValidationFlags |= XmlSchemaValidationFlags.ReportValidationWarnings;

                //Add the ValidationEventHandler
                settings.ValidationEventHandler += new System.Xml.Schema.ValidationEventHandler(ValidationCallBackOne);

                //Create the schema validating reader
                using (StreamReader sr = StringToStream(xmlString))
                {
                    // Since the reader gets already-decoded text, any encoding named in the XML
                    // declaration has no effect here.
                    using (XmlReader objXmlReader = XmlReader.Create(sr, settings))
                    {
                        //Read XML Data
                        while (objXmlReader.Read())
                        {
                        }
                    }
                }
            }
            catch (Exception e)
            {
                sbRes.AppendFormat("\r\n");
                sbRes.AppendFormat("Wystąpił błąd walidacji. {0}", e.InnerException == null ? e.Message : e.InnerException.Message);
            }

            return sbRes.ToString();
        }


        //Display any warnings or errors.
        private void ValidationCallBackOne(object sender, ValidationEventArgs args)
        {
            // Warnings get a short two-line entry. Errors also get the position and the node name.
            if (args.Severity == XmlSeverityType.Warning)
            {
                sbRes.AppendFormat("\r\nWystąpiło ostrzeżenie walidacji.");
                sbRes.AppendFormat("\r\nKomunikat: {0}", args.Exception.InnerException == null ? args.Exception.Message : args.Exception.InnerException.Message);
            }
            else
            {
                sbRes.AppendFormat("\r\n");
                // This produces an entry such as "Szczegóły: 3:5; node price; Wyjątek: ...", where
                // the sender is the validating reader positioned on the offending node.
                sbRes.AppendFormat("Szczegóły: {0}:{1}; {2} {3}; Wyjątek: {4}",
                                                                    args.Exception.LineNumber,
                                                                    args.Exception.LinePosition,
                                                                    ((XmlReader)sender).NodeType == XmlNodeType.Attribute ? "atrybut" : "node",
                                                                    ((XmlReader)sender).Name,
                                                                    args.Exception.InnerException == null ? args.Exception.Message : args.Exception.InnerException.Message);
            }

            // The trailing line break keeps consecutive entries apart.
            sbRes.Append("\r\n");
        }

        private static StreamReader StringToStream(string source)
        {
            MemoryStream stream = new MemoryStream();
            // The writer is not disposed, because disposing it would close the memory stream the
            // returned reader still needs.
            StreamWriter writer = new StreamWriter(stream);
            writer.Write(source);

            // StreamWriter buffers its output. Without the flush, the stream could still be empty
            // when it is read.
            writer.Flush();
            // The stream is rewound to the start, since writing leaves the position at its end.
            stream.Position = 0;

            // The default StreamWriter writes UTF-8 without a byte-order mark, so reading it back
            // as UTF-8 returns the original characters.
            return new StreamReader(stream, Encoding.GetEncoding("UTF-8"));
        }
    }
}
