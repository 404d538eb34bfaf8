using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;

namespace Dalnerix.LORDAVEL.Internet
{
    /// <summary>
    /// Constructor and the markup templates from which SignedXmlExt builds the Signature element.
    /// The SignedInfo templates are in canonical (C14N) form: ComputeSignature hashes them as
    /// written, and a verifier hashes SignedInfo's canonical form.
    /// </summary>
    public partial class SignedXmlExt
    {
        private readonly string XmlDsigStart = "<ds:Signature Id=\"Signature\" xmlns:ds=\"" + XmlDsigNamespaceUrl + "\">";
        private readonly string XmlDsigEnd = "</ds:Signature>";
        /// <summary>
        /// Ends inside the first DigestValue. The SignedProperties digest goes here, then
        /// SecondReferenceTag, the document digest and SignedInfoEndTag. Empty elements keep
        /// explicit end tags, as C14N writes them, so any change to this text changes the signed
        /// bytes.
        /// </summary>
        private readonly string SignedInfoTag = "<ds:SignedInfo xmlns:ds=\"" + XmlDsigNamespaceUrl + "\">"
            + "<ds:CanonicalizationMethod Algorithm=\"" + XmlDsigCanonicalizationUrl + "\"></ds:CanonicalizationMethod>"
            + "<ds:SignatureMethod Algorithm=\"" + XmlDsigRSASHA1Url + "\"></ds:SignatureMethod>"
            + "<ds:Reference Type=\"http://uri.etsi.org/01903#SignedProperties\" URI=\"#Signature_SignedProperties_id\">"
            + "<ds:DigestMethod Algorithm=\"" + XmlDsigSHA1Url + "\"></ds:DigestMethod><ds:DigestValue>";
        /// <summary>
        /// URI="#document" is resolved by Id, so the signed element must carry Id="document".
        /// </summary>
        private readonly string SecondReferenceTag = "</ds:DigestValue></ds:Reference>"
            + "<ds:Reference URI=\"#document\"><ds:DigestMethod Algorithm=\"" + XmlDsigSHA1Url + "\"></ds:DigestMethod><ds:DigestValue>";
        private readonly string SignedInfoEndTag = "</ds:DigestValue></ds:Reference></ds:SignedInfo>";
        private readonly string SignatureTag = "<ds:SignatureValue>";
        private readonly string SignatureValueEndTag = "</ds:SignatureValue>";
        private readonly string KeyInfoPrefix = "ds";
        private readonly string ObjectTag = "<ds:Object Id=\"Signature_Object\">";
        private readonly string ObjectEndTag = "</ds:Object>";
        private readonly string ObjectIdTag = "<ds:Object xmlns:ds=\"" + XmlDsigNamespaceUrl + "\" Id=\"";
        private readonly string ObjectIdEndTag = "\">";
        private readonly string DefaultDigestMethodUrl = XmlDsigSHA1Url;

        public SignedXmlExt(X509Certificate2 cert)
        {
            this._QualifyingProperties = new QualifyingProperties(cert);
            this._DataObjectsList = new List<DataObject>();
            this._References = new List<Reference>();
            this._KeyInfoHelper = new KeyInfo();
            // The signing certificate goes into KeyInfo as X509Data, so a verifier can take the
            // key from the Signature itself.
            this._KeyInfoHelper.AddClause(new KeyInfoX509Data(cert));
            this.SetDataObjects();
        }
    }
}
