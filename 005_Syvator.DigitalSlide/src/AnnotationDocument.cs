/*
 * Loads an annotation XML file into an XmlDocument, turns each "Annotation" element into a typed
 * Annotation object, and writes a list of annotations back to the same file. If the file does not
 * exist, it builds an empty document with an "Annotations" root that carries Unit and Scale
 * attributes. GetAllAnnotations first reads those root attributes. It then maps each element's
 * Type/Subtype pair to an AnnotationType through GetAnnotationType, asks
 * Annotation.CreateAnnotation for the matching subclass and lets that object parse itself.
 * SaveAnnotations keeps the root's attributes, drops every child, and appends one element per
 * annotation, serialized with this object's Scale.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;

namespace Syvator.DigitalSlide
{
    /// <summary>
    /// 标注xml文件处理类
    /// 可用来加载和刷新xml文件
    /// </summary>
    class AnnotationDocument
    {
        /// <summary>
        /// Path given to the constructor; SaveAnnotations always writes here, and Load does not
        /// change it.
        /// </summary>
        private string m_docUrl;
        /// <summary>
        /// Shared document that Load, GetAllAnnotations and SaveAnnotations all read or rewrite in
        /// place.
        /// </summary>
        private XmlDocument m_xmlDoc;

        /// <summary>
        /// Default unit until GetAllAnnotations replaces it with the root's Unit attribute.
        /// </summary>
        private string m_unit = "um";
        public string Unit { set{m_unit = value;}get{return m_unit;} }
        /// <summary>
        /// Set by the constructor and written into a new root by CreateDoc. GetAllAnnotations
        /// replaces it with the root's Scale attribute, and SaveAnnotations passes it to every
        /// ToXmlElement as imgScale.
        /// </summary>
        public double Scale { set; get; }

        public AnnotationDocument(string notesUrl,double scale)
        {
            m_docUrl = notesUrl;
            Scale = scale;
            m_xmlDoc = new XmlDocument();
            // With no resolver, loading does not fetch external resources such as DTDs or entities
            // that the file refers to.
            m_xmlDoc.XmlResolver = null;
            // A missing file is only built in memory here; nothing reaches disk until
            // SaveAnnotations runs.
            if (!File.Exists(m_docUrl))
            {
                CreateDoc();
            }
            else
            {
                m_xmlDoc.Load(m_docUrl);
            }
        }

        /// <summary>
        /// Replaces the whole in-memory document, but later saves still go to the constructor's
        /// path.
        /// </summary>
        public void Load(string notesUrl)
        {
            m_xmlDoc.Load(notesUrl);
        }

        public Annotation[] GetAllAnnotations()
        {
            List<Annotation> annos = new List<Annotation>();
            XmlNode rootNode=m_xmlDoc.DocumentElement;
            // A root without a Unit or Scale attribute makes the indexer return null, so .Value
            // throws NullReferenceException.
            this.Unit = rootNode.Attributes["Unit"].Value;
            // The value is parsed as a float with the current culture and then widened to double,
            // so it keeps only float precision.
            this.Scale = float.Parse(rootNode.Attributes["Scale"].Value);

            // GetElementsByTagName matches "Annotation" elements at any depth, in document order.
            XmlNodeList annotationNodes = m_xmlDoc.GetElementsByTagName("Annotation");
            if (annotationNodes != null)
            {
                foreach (XmlElement annotationNode in annotationNodes)
                {
                    annos.Add(CreateAnnotation(annotationNode));
                }
            }

            return annos.ToArray();
        }

        /// <summary>
        /// 保存标注到xml文件中
        /// 修改完成的标注通过此方法存入文件中
        /// </summary>
        /// <param name="annotations">标注数组(关键字GUID)</param>
        public void SaveAnnotations(IList<Annotation> annotations)
        {
            // XmlElement.RemoveAll drops attributes as well as children, so the root's attributes
            // are copied out first and appended back afterwards in the same order.
            XmlNode rootNode = m_xmlDoc.DocumentElement;
            //保存文件根节点属性
            XmlAttribute[] attrArr = new XmlAttribute[rootNode.Attributes.Count];
            rootNode.Attributes.CopyTo(attrArr, 0);
            rootNode.RemoveAll();
            foreach (var item in attrArr)
            {
                rootNode.Attributes.Append(item);
            }
            
            // Elements are appended in list order, each using the document Scale for its Length
            // and Area metadata.
            foreach (var anno in annotations)
            {
                rootNode.AppendChild(anno.ToXmlElement(m_xmlDoc,this.Scale));
            }

            // Overwrites the file at m_docUrl with the rebuilt document.
            m_xmlDoc.Save(m_docUrl);
        }

        /// <summary>
        /// 创建一个空的注释文档
        /// </summary>
        private void CreateDoc()
        {

            // The new root always starts with Unit "um", whatever the Unit property holds; Scale
            // is written with the current culture's number format.
            XmlElement rootEle = m_xmlDoc.CreateElement("Annotations");
            XmlAttribute unitAttr=m_xmlDoc.CreateAttribute("Unit");
            unitAttr.Value ="um";
            rootEle.Attributes.Append(unitAttr);
            XmlAttribute scaleAttr = m_xmlDoc.CreateAttribute("Scale");
            scaleAttr.Value = this.Scale.ToString ();
            rootEle.Attributes.Append(scaleAttr);
            m_xmlDoc.AppendChild(rootEle);
        }

        /// <summary>
        /// 创建标注对象
        /// </summary>
        /// <param name="annotationNode"></param>
        /// <returns></returns>
        private Annotation CreateAnnotation(XmlElement annotationNode)
        {
            // Type is required, and a missing attribute throws here; Subtype is optional and
            // defaults to "0".
            string typeString = annotationNode.Attributes["Type"].Value;
            XmlAttribute subTypeAttr=annotationNode.Attributes["Subtype"];
            string subTypeString = "0";
            if (subTypeAttr != null)
            {
                subTypeString = subTypeAttr.Value;
            }
            // The factory returns a default-constructed subclass, whose FromXmlElement then fills
            // in every property from the element.
            AnnotationType annoType = GetAnnotationType(typeString, subTypeString);
            Annotation annotation = Annotation.CreateAnnotation(annoType);
            annotation.FromXmlElement(annotationNode);
            return annotation;
        }

        /// <summary>
        /// Matches lower-cased strings, so "Point2" and "POINT2" are treated alike. For example,
        /// ("Point2", "3") gives Ellipse. "MPoint2" is recognised only with subtype "0", and any
        /// pair not listed, such as ("Point3", "5"), falls through to Line.
        /// </summary>
        protected AnnotationType GetAnnotationType(string type, string subType)
        {
            string lowerType = type.ToLower();
            string lowerSubType = subType.ToLower();

            if (lowerSubType == "0" && (lowerType == "point2" || lowerType == "mpoint2"))
            {
                return AnnotationType.Line;
            }
            if (lowerType == "point2" && lowerSubType == "1")
            {
                return AnnotationType.Arrow;
            }
            if (lowerType == "point2" && lowerSubType == "2")
            {
                return AnnotationType.Rectangle;
            }
            if (lowerType == "point2" && lowerSubType == "3")
            {
                return AnnotationType.Ellipse;
            }
            if (lowerType == "point2" && lowerSubType == "4")
            {
                return AnnotationType.Remark;
            }
            if (lowerType == "point2" && lowerSubType == "5")
            {
                return AnnotationType.Position;
            }
            if (lowerType == "point2" && lowerSubType == "6")
            {
                return AnnotationType.Circle;
            }
            if (lowerType == "point2" && lowerSubType == "7")
            {
                return AnnotationType.Voice;
            }
            if (lowerType == "pointn" && lowerSubType == "0")
            {
                return AnnotationType.RoundedCurve;
            }
            if (lowerType == "pointn" && lowerSubType == "1")
            {
                return AnnotationType.FreeRoundedCurve;
            }
            if (lowerType == "pointn" && lowerSubType == "2")
            {
                return AnnotationType.Polygon;
            }
            if (lowerType == "point3" && lowerSubType == "2")
            {
                return AnnotationType.Angle;
            }
            if (lowerType == "point3" && lowerSubType == "1")
            {
                return AnnotationType.Arc;
            }
            if (lowerType == "point3" && lowerSubType == "0")
            {
                return AnnotationType.CircleThreePoints;
            }

            return AnnotationType.Line;
        }
    }
}
