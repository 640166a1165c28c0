/*
 * Keeps named images for a calculation and moves them between memory, a binary stream and XML.
 * Each TCalculationImage reads and writes its own picture and name. TImageCollection keys images
 * by name, writes a count before the items in binary, and wraps them in an "Images" element in
 * XML. Loading by either route stores each image under its own name, so a later duplicate name
 * replaces an earlier one. GetImage returns a stored image first; otherwise it builds a fresh,
 * unstored image from a fixed set of built-in pictures, with a fallback for unknown names.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using System.IO;

namespace Ralnotec {
    public class TCalculationImage {
        public string Name;
        public Image IMG;

        public TCalculationImage(string _Name, Image _IMG) {
            Name = _Name;
            IMG = _IMG;
        }
        /// <summary>
        /// Reads an "Image" element of the kind SaveToXml writes. Both the Name and Content
        /// attributes must be present, and CF.StrToImage decodes the picture text.
        /// </summary>
        public TCalculationImage(XmlElement Node) {
            Name = Node.Attributes["Name"].Value;
            IMG = CF.StrToImage(Node.Attributes["Content"].Value);
        }
        /// <summary>
        /// Reads the fields in the order SaveToStream writes them, image first and then name. The
        /// stream's format version is passed on to the image reader.
        /// </summary>
        public TCalculationImage(TLoadContext LoadContext) {
            IMG = CF.LoadImageFromStream(LoadContext.BR, LoadContext.Version);
            Name = LoadContext.BR.ReadString();
        }

        public void SaveToStream(BinaryWriter BW, TSaveContext SaveContext) {
            CF.SaveImageToStream(IMG, BW);
            BW.Write(Name);
        }

        public void SaveToXml(XmlNode ImagesNode) {
            XmlElement Node = ImagesNode.AppendChild(ImagesNode.OwnerDocument.CreateElement("Image")) as XmlElement;
            Node.SetAttribute("Name", Name);
            Node.SetAttribute("Content", CF.ImageToStr(IMG));
        }
    }

    public class TImageCollection : Dictionary<string, TCalculationImage> {
        public TImageCollection() {
        }
        /// <summary>
        /// Expects an Int32 count followed by that many images, which is the layout SaveToStream
        /// writes.
        /// </summary>
        public TImageCollection(TLoadContext LoadContext) {
            int Count = LoadContext.BR.ReadInt32();
            for (int i = 0; i < Count; ++i) {
                TCalculationImage Image = new TCalculationImage(LoadContext);
                this[Image.Name] = Image;
            }
        }

        /// <summary>
        /// Replaces the existing contents. TransDoc and FileVersion are not used here, and every
        /// child node is read as an image element.
        /// </summary>
        public void LoadFromXml(XmlElement ImagesNode, XmlDocument TransDoc, int FileVersion) {
            Clear();
            foreach(XmlNode Node in ImagesNode.ChildNodes) {
                TCalculationImage Image = new TCalculationImage(Node as XmlElement);
                this[Image.Name] = Image;
            }
        }

        public void SaveToStream(BinaryWriter BW, TSaveContext SaveContext) {
            BW.Write(Count);
            foreach (TCalculationImage IMG in Values)
                IMG.SaveToStream(BW, SaveContext);
        }

        public void SaveToXml(XmlNode CalcNode) {
            XmlNode ImagesNode = CalcNode.AppendChild(CalcNode.OwnerDocument.CreateElement("Images"));
            foreach (TCalculationImage Image in Values)
                Image.SaveToXml(ImagesNode);
        }

        /// <summary>
        /// A stored image with the same name takes precedence over a built-in one, and names that
        /// match nothing get CF.NoImage. Built-ins come back as new objects that are not added to
        /// the collection.
        /// </summary>
        internal TCalculationImage GetImage(string ImgName) {
            if (ContainsKey(ImgName)) return this[ImgName];
            else switch (ImgName) {
                    case "SSL_User": return new TCalculationImage(ImgName, Images.User);
                    case "SSL_I": return new TCalculationImage(ImgName, Images.I);
                    case "SSL_IPE": return new TCalculationImage(ImgName, Images.IPE);
                    case "SSL_IPN": return new TCalculationImage(ImgName, Images.IPN);
                    case "SSL_HEA": return new TCalculationImage(ImgName, Images.HEA);
                    case "SSL_HEB": return new TCalculationImage(ImgName, Images.HEB);
                    case "SSL_HEM": return new TCalculationImage(ImgName, Images.HEM);
                    case "SSL_U": return new TCalculationImage(ImgName, Images.U);
                    case "SSL_UPE": return new TCalculationImage(ImgName, Images.UPE);
                    case "SSL_UPN": return new TCalculationImage(ImgName, Images.U);
                    case "SSL_Ubox": return new TCalculationImage(ImgName, Images.Ubox);
                    case "SSL_TR": return new TCalculationImage(ImgName, Images.TR);
                    case "SSL_Qe": return new TCalculationImage(ImgName, Images.Qe);
                    case "SSL_Qn": return new TCalculationImage(ImgName, Images.Qn);
                    case "SSL_Le": return new TCalculationImage(ImgName, Images.Le);
                    case "SSL_Ln": return new TCalculationImage(ImgName, Images.Ln);
                    case "SSL_T": return new TCalculationImage(ImgName, Images.T);
                    case "SSL_RD": return new TCalculationImage(ImgName, Images.RD);
                    default: return new TCalculationImage(ImgName, CF.NoImage);
                }
        }
    }
}
