using System;
using System.Text;
using System.Security.Cryptography;
using System.Xml;
using System.Security.Cryptography.X509Certificates;

namespace Dalnerix.LORDAVEL.Internet
{
    /// <summary>
    /// Holds the signed-properties block and its wrapper as XML documents, both filled once from
    /// one certificate.
    /// </summary>
    public class QualifyingProperties
    {
        public XmlDocument _document;
        public XmlDocument _signedProp;

        /// <summary>
        /// Consutructor
        /// </summary>
        /// <param name="_cert"></param>
        public QualifyingProperties(X509Certificate2 _cert)
        {
            //creating qualifying properties
            _document = new XmlDocument();

            //creating signed properties
            _signedProp = new XmlDocument();

            // Both documents are filled during construction; the issuer name is escaped as XML
            // text, so any certificate gives well-formed documents.
            setDocument(_cert);
        }

        /// <summary>
        /// Setups the document
        /// </summary>
        /// <param name="cert"></param>
        void setDocument(X509Certificate2 cert)
        {
            //signed properties string builder
            StringBuilder signedProperties;

            //qualifying properties opening string builder
            StringBuilder header;

            //qualifying properties closing string builder
            StringBuilder footer;

            //creating signed properties xml
            signedProperties = new StringBuilder();
            signedProperties.Append("<xades:SignedProperties Id=\"Signature_SignedProperties_id\"" +
                        " xmlns:xades=\"http://uri.etsi.org/01903/v1.2.3#\"" +
                        " xmlns:ds=\"http://www.w3.org/2000/09/xmldsig#\" >");
            signedProperties.Append("<xades:SignedSignatureProperties>");
            signedProperties.Append("<xades:SigningCertificate>");
            signedProperties.Append("<xades:Cert>");
            signedProperties.Append("<xades:CertDigest>");
            signedProperties.Append("<ds:DigestMethod Algorithm=\"http://www.w3.org/2000/09/xmldsig#sha1\" />");
            signedProperties.Append("<ds:DigestValue>");
            signedProperties.Append(getFingerprint(cert));
            signedProperties.Append("</ds:DigestValue>");
            signedProperties.Append("</xades:CertDigest>");
            signedProperties.Append("<xades:IssuerSerial>");
            signedProperties.Append("<ds:X509IssuerName>");
            signedProperties.Append(System.Security.SecurityElement.Escape(cert.Issuer));
            signedProperties.Append("</ds:X509IssuerName>");
            signedProperties.Append("<ds:X509SerialNumber>");
            signedProperties.Append(getSerialNumber(cert));
            signedProperties.Append("</ds:X509SerialNumber>");
            signedProperties.Append("</xades:IssuerSerial>");
            signedProperties.Append("</xades:Cert>");
            signedProperties.Append("</xades:SigningCertificate>");
            signedProperties.Append("</xades:SignedSignatureProperties>");
            signedProperties.Append("</xades:SignedProperties>");

            // The signed properties are loaded on their own so a reference can digest just this
            // block by its Id, apart from the wrapper.
            _signedProp.LoadXml(signedProperties.ToString());

            //creating qualifying properties opening
            header = new StringBuilder();
            // Target points at the signature object id, so that element must carry
            // "Signature_Object".
            header.Append("<xades:QualifyingProperties id=\"Signature_QualifyingProperties_id\"" +
                        " xmlns:xades=\"http://uri.etsi.org/01903/v1.2.3#\"" +
                        " Target=\"#Signature_Object\">");

            //creating qualifying properties closing
            footer = new StringBuilder();
            footer.Append("</xades:QualifyingProperties>");

            //loading to xmlDocument
            _document.LoadXml(header.ToString() + signedProperties.ToString() + footer.ToString());
        }

        /// <summary>
        /// Gets the fingerprint of certificate
        /// </summary>
        /// <param name="cert"></param>
        /// <returns></returns>
        string getFingerprint(X509Certificate2 cert)
        {
            // SHA-1 is taken over the certificate's DER bytes and Base64-encoded, which is the
            // form the sha1 DigestMethod declared in the block expects.
            return Convert.ToBase64String(SHA1.Create().ComputeHash(cert.RawData));
        }

        /// <summary>
        /// Gets the cert serial number
        /// </summary>
        /// <param name="cert"></param>
        /// <returns></returns>
        string getSerialNumber(X509Certificate2 cert)
        {
            //serial number
            string serialHex;

            //serial builder
            StringBuilder serialBuilder;

            //serial int
            System.Numerics.BigInteger dec;

            //getting bytes
            byte[] serialArray;

            //string builder
            serialBuilder = new StringBuilder();

            //storing value of serial string
            serialArray = cert.GetSerialNumber();

            // GetSerialNumber returns the bytes least significant first, so they are walked
            // backwards to give big-endian hex; for example bytes 39 30 become "3039".
            for (int i = serialArray.Length - 1; i >= 0; i--)
            {
                serialBuilder.Append(serialArray[i].ToString("X2"));
            }

            serialHex = serialBuilder.ToString();

            try
            {
                // The hex digits are read as an unsigned number of any length, since
                // X509SerialNumber holds a decimal integer: "3039" becomes "12345".
                dec = System.Numerics.BigInteger.Parse("0" + serialHex, System.Globalization.NumberStyles.AllowHexSpecifier);
            }
            catch
            {
                return serialHex;
            }

            return dec.ToString();
        }
    }
}
