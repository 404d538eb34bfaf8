/*
 * Builds an XML signature as text: each reference is digested, the two digests go into a
 * signed-info block, and that block is signed with an RSA key. ComputeSignature drives the whole
 * path in a fixed order: ComputeReferenceDigests, then BuildSignedInfoTag, then hashing and
 * signing, then BuildXml. Intermediate strings are passed between these steps through private
 * fields rather than return values. GetXml only returns a document after a call to
 * ComputeSignature has run to the end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;

namespace Dalnerix.LORDAVEL.Internet
{
    public partial class SignedXmlExt
    {
        public const string XmlDsigCanonicalizationUrl = "http://www.w3.org/TR/2001/REC-xml-c14n-20010315";
        public const string XmlDsigNamespaceUrl = "http://www.w3.org/2000/09/xmldsig#";
        public const string XmlDsigRSASHA1Url = "http://www.w3.org/2000/09/xmldsig#rsa-sha1";
        public const string XmlDsigSHA1Url = "http://www.w3.org/2000/09/xmldsig#sha1";
        /// <summary>
        /// Only an RSA key leads to a signature; with any other key ComputeSignature stops before
        /// signing.
        /// </summary>
        private AsymmetricAlgorithm _SigningKey;
        private QualifyingProperties _QualifyingProperties;
        private List<DataObject> _DataObjectsList;
        private List<Reference> _References;
        private XmlDocument _XmlDocument;
        /// <summary>
        /// Base64 of the raw signature bytes, written between SignatureTag and
        /// SignatureValueEndTag.
        /// </summary>
        private string _SignatureValue;
        /// <summary>
        /// Serialized signed-info block, filled by BuildSignedInfoTag; it is both the signed text
        /// and part of the output.
        /// </summary>
        private string _SignedInfo;
        private string _KeyInfo;
        /// <summary>
        /// Serialized object element for the "#document" reference, set as a side effect of
        /// ReferenceTransform.
        /// </summary>
        private string _DocumentObject;
        private KeyInfo _KeyInfoHelper;

        public AsymmetricAlgorithm SigningKey
        {
            get
            {
                return this._SigningKey;
            }
            set
            {
                this._SigningKey = value;
            }
        }

        public string QualifyingProperties
        {
            get
            {
                // Serializes the whole qualifying-properties document, which BuildXml places
                // inside an object element.
                return this._QualifyingProperties._document.OuterXml;
            }

        }

        private void SetDataObjects()
        {
            XmlDocument doc = new XmlDocument();
            // The properties are reparsed into a separate document, so the data object holds nodes
            // from that copy.
            doc.LoadXml(this._QualifyingProperties._document.OuterXml);
            DataObject obj = new DataObject();
            obj.Data = doc.ChildNodes;
            this._DataObjectsList.Add(obj);
            // The fragment URI matches the case that ReferenceTransform checks when choosing what
            // to digest.
            Reference reference = new Reference("#SignedProperties");
            this._References.Add(reference);
        }

        public void AddObject(DataObject dataObject)
        {
            this._DataObjectsList.Add(dataObject);
        }


        public void AddReference(Reference reference)
        {
            this._References.Add(reference);
        }

        public void ComputeSignature()
        {
            if (this._SigningKey == null)
                return;

            // Digests must be computed first: the signed-info block embeds them, and the
            // #document digest also fills _DocumentObject, which BuildXml appends.
            this.ComputeReferenceDigests();
            // Its DigestAlgorithm chooses the hash that is applied to the signed-info text.
            SignatureDescription signatureDescription = (SignatureDescription)CryptoConfig.CreateFromName(XmlDsigRSASHA1Url);
            this.BuildSignedInfoTag();

            // The formatter stays null for non-RSA keys, and the method then returns with no
            // signature and no document.
            AsymmetricSignatureFormatter asymmetricSignatureFormatter = null;
            if (this._SigningKey is RSA)
                asymmetricSignatureFormatter = new RSAPKCS1SignatureFormatter(this._SigningKey);
            if (asymmetricSignatureFormatter == null)
                return;

            asymmetricSignatureFormatter.SetHashAlgorithm("SHA1");
            // The hash covers the UTF-8 bytes of _SignedInfo exactly as built, without
            // canonicalization.
            byte[] data = HashAlgorithm.Create(signatureDescription.DigestAlgorithm).ComputeHash(Encoding.UTF8.GetBytes(this._SignedInfo));

            byte[] signature = asymmetricSignatureFormatter.CreateSignature(data);
            this._SignatureValue = Convert.ToBase64String(signature);
            this.BuildXml();
        }

        /// <summary>
        /// Concatenates the stored fragments in signature order and parses them, so malformed
        /// fragment text makes LoadXml throw.
        /// </summary>
        private void BuildXml()
        {
            StringBuilder stringBuilder = new StringBuilder();
            this.BuildKeyInfoTag();
            stringBuilder.Append(this.XmlDsigStart);
            stringBuilder.Append(this._SignedInfo);
            stringBuilder.Append(this.SignatureTag);
            stringBuilder.Append(this._SignatureValue);
            stringBuilder.Append(this.SignatureValueEndTag);
            stringBuilder.Append(this._KeyInfo);
            stringBuilder.Append(this.ObjectTag);
            stringBuilder.Append(this.QualifyingProperties);
            stringBuilder.Append(this.ObjectEndTag);
            stringBuilder.Append(this._DocumentObject);
            stringBuilder.Append(this.XmlDsigEnd);


            this._XmlDocument = new XmlDocument();
            // Whitespace is preserved so that the parsed text matches the text that was hashed and
            // signed.
            this._XmlDocument.PreserveWhitespace = true;
            this._XmlDocument.LoadXml(stringBuilder.ToString());
        }

        private void BuildSignedInfoTag()
        {
            StringBuilder stringBuilder = new StringBuilder();

            // Needs at least two references; reference1's digest fills the slot after
            // SignedInfoTag and reference2's fills the slot after SecondReferenceTag.
            Reference reference1 = this._References[0];
            Reference reference2 = this._References[1];
            stringBuilder.Append(SignedInfoTag);
            stringBuilder.Append(Convert.ToBase64String(reference1.DigestValue));
            stringBuilder.Append(SecondReferenceTag);
            stringBuilder.Append(Convert.ToBase64String(reference2.DigestValue));
            stringBuilder.Append(SignedInfoEndTag);

            _SignedInfo = stringBuilder.ToString();
        }

        private void BuildKeyInfoTag()
        {
            // GetXml builds a new element on each call, so the prefix is set on the one written.
            XmlElement keyInfo = this._KeyInfoHelper.GetXml();
            keyInfo.Prefix = this.KeyInfoPrefix;
            this._KeyInfo = keyInfo.OuterXml;
        }

        private void ComputeReferenceDigests()
        {
            foreach (Reference reference in this._References)
            {
                // Hashed with the default method, the one the signed-info block declares.
                reference.DigestMethod = this.DefaultDigestMethodUrl;
                reference.DigestValue = this.ReferenceTransform(reference);
            }
        }

        /// <summary>
        /// Computes the digest of the data a reference points to
        /// </summary>
        private byte[] ReferenceTransform(Reference reference)
        {
            // Stays empty unless the URI matches one of the two cases and at least one data object
            // exists.
            XmlDocument signedData = new XmlDocument();
            signedData.PreserveWhitespace = true;
            // Each pass reloads signedData, so with several data objects the last one decides what
            // is digested for "#document".
            foreach (DataObject o in this._DataObjectsList)
            {
                if (reference.Uri == "#SignedProperties")
                {
                    signedData.LoadXml(this._QualifyingProperties._signedProp.OuterXml);
                }
                else if (reference.Uri == "#document")
                {
                    StringBuilder stringBuilder = new StringBuilder();
                    stringBuilder.Append(this.ObjectIdTag);
                    stringBuilder.Append(o.Id);
                    stringBuilder.Append(this.ObjectIdEndTag);
                    stringBuilder.Append(o.GetXml().InnerXml);
                    stringBuilder.Append(this.ObjectEndTag);
                    signedData.LoadXml(stringBuilder.ToString());
                    // Stored so that BuildXml can append the exact text whose digest was taken.
                    this._DocumentObject = stringBuilder.ToString();
                }
            }

            // The text is canonicalized with C14N before hashing, so the digest covers the
            // canonical form.
            XmlDsigC14NTransform transform = new XmlDsigC14NTransform();
            Stream s = new MemoryStream(Encoding.UTF8.GetBytes(signedData.OuterXml));

            transform.LoadInput(s);

            // DigestMethod was set by ComputeReferenceDigests just before this call.
            HashAlgorithm hash = (HashAlgorithm)CryptoConfig.CreateFromName(reference.DigestMethod);
            return transform.GetDigestedOutput(hash);
        }
        private Stream GetC14NDigest()
        {
            // Builds the enveloped-signature transform from its URL and returns null if
            // CryptoConfig cannot create it.
            Transform canonicalizationMethodObject = (Transform)CryptoConfig.CreateFromName(SignedXml.XmlDsigEnvelopedSignatureTransformUrl);

            if (canonicalizationMethodObject == null)
                return null;

            XmlDocument signedinfo = new XmlDocument();
            signedinfo.LoadXml(this._SignedInfo);
            return this.GetOutput(canonicalizationMethodObject, signedinfo);
        }

        private Stream GetOutput(Transform canonicalizationMethodObject, XmlDocument signedinfo)
        {
            canonicalizationMethodObject.LoadInput(signedinfo);
            // This transform outputs an XmlDocument, not a stream, so the document is saved into a
            // memory stream.
            if (canonicalizationMethodObject is XmlDsigEnvelopedSignatureTransform)
            {
                XmlDocument xmlDocument = (XmlDocument)canonicalizationMethodObject.GetOutput();
                MemoryStream outputStream = new MemoryStream();
                xmlDocument.Save(outputStream);
                // Rewinds the stream so that the caller reads from the first byte.
                outputStream.Position = 0;
                return outputStream;
            }
            return (Stream)canonicalizationMethodObject.GetOutput();
        }

        /// <summary>
        /// Hashes the transformed signed-info stream with the algorithm named by strDigest.
        /// </summary>
        private byte[] GetC14NDigest(string strDigest)
        {
            return HashAlgorithm.Create(strDigest).ComputeHash(this.GetC14NDigest());
        }

        /// <summary>
        /// Returns the xml as XmlDocument
        /// </summary>
        /// <returns></returns>
        public XmlDocument GetXml()
        {
            return this._XmlDocument;
        }

    }
}
