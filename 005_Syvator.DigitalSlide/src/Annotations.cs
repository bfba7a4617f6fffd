/*
 * Annotation holds the properties shared by every drawn annotation (id, name, font, colour,
 * visibility, geometry and measurement values) and converts itself to and from an "Annotation" XML
 * element. FromXmlElement reads the attributes, the font flags and the Metadata child, then calls
 * the virtual ReadPoints for geometry. ToXmlElement writes the same attributes and a Metadata
 * child whose Length and Area come from the virtual GetLength and GetArea, then appends whatever
 * the virtual GetPointElements returns. Subclasses override those hooks and set m_TypeString and
 * m_SubTypeString, which are saved as Type and Subtype so the class can be chosen again on
 * reading. The base geometry is a rectangle stored as one P (corner) and one S (size) element.
 */
using System;
using System.Drawing;
using System.Xml;

namespace Syvator.DigitalSlide
{
    /// <summary>
    /// 标注类，用来保存一个标注信息
    /// 可用来刷新一个标注
    /// </summary>
    public class Annotation
    {
        /// <summary>
        /// 标注的GUID
        /// </summary>
        public string Guid { set; get; }
        /// <summary>
        /// 标注名
        /// </summary>
        public string Name { set; get; }
        /// <summary>
        /// After FromXmlElement this holds the value produced by CorrectScale, so it is at most 1
        /// for any file value.
        /// </summary>
        private float m_scale = 1.0f;
        /// <summary>
        /// 缩放系数，标注文件放大缩小后同一个坐标点的数值变化（即：放大n倍则将n赋值给scale）
        /// </summary>
        public float Scale
        {
            get { return m_scale; }
            set { m_scale = value; }
        }

        /// <summary>
        /// Set by each subclass constructor; the XML keeps the kind through Type/Subtype instead of
        /// this property.
        /// </summary>
        public AnnotationType Type { set; get; }

        /// <summary>
        /// Base reading builds this from P and S, and base GetLength, GetArea and GetPointElements
        /// all use it.
        /// </summary>
        public RectangleF Region { set; get; }

        public PointF[] Points { set; get; }

        public int LineWidth { set; get; }

        public System.Drawing.Font Font { set; get; }

        /// <summary>
        /// Kept as a raw integer, parsed from and written back to the Color attribute with no
        /// conversion here.
        /// </summary>
        public Int64 Color { set; get; }

        public string Description { set; get; }

        private bool m_visible = true;
        /// <summary>
        /// Defaults to true; FromXmlElement treats any Visible value other than "0", including a
        /// missing one, as visible.
        /// </summary>
        public bool Visible { set{m_visible=value;} get{return m_visible;} }

        public bool Measurement { set; get; }

        public double Radius { set; get; }
        public double ArcLength { set; get; }
        public double Angle { set; get; }
        public string Path { set; get; }

        /// <summary>
        /// 标注类型的字符串XML文件中标注类型字段为“Point2”
        /// </summary>
        protected string m_TypeString = "Point2";

        /// <summary>
        /// 标注的子类型字符串XML文件中
        /// </summary>
        protected string m_SubTypeString = "0";

        public Annotation() { }

        /// <summary>
        /// Reads the element with the base rectangle geometry, because no subclass override is
        /// involved.
        /// </summary>
        public Annotation(XmlElement annotationElement) 
        {
            FromXmlElement(annotationElement);
        }

        /// <summary>
        /// 获取该标注长度
        /// </summary>
        /// <returns>返回标注以um为单位的长度，当返回值不大于0时表示该标注没有长度属性</returns>
        public virtual double GetLength(double imgScale) 
        {
            return Math.Sqrt(Region.Height * Region.Height + Region.Width * Region.Width) * imgScale;
        }

        /// <summary>
        /// 获取标注的面积
        /// </summary>
        /// <returns>返回标注以um为单位的面积，当返回值不大于0时表示该标注没有面积属性</returns>
        public virtual double GetArea(double imgScale)
        {
            return Region.Width * imgScale * (Region.Height * imgScale);
        }

        /// <summary>
        /// Font must be set, since its size, family and style flags are dereferenced. Selected is
        /// always written as "0". Numbers are formatted with the current culture.
        /// </summary>
        public virtual XmlElement ToXmlElement(XmlDocument xmlDoc,double imgScale)
        {
            XmlElement annotationNode = xmlDoc.CreateElement("Annotation");
            XmlAttribute tempAttribute = null;

            tempAttribute = xmlDoc.CreateAttribute("GUID");
            tempAttribute.Value = Guid;
            annotationNode.Attributes.Append(tempAttribute);

            tempAttribute = xmlDoc.CreateAttribute("Width");
            tempAttribute.Value = LineWidth.ToString();
            annotationNode.Attributes.Append(tempAttribute);

            tempAttribute = xmlDoc.CreateAttribute("FontSize");
            tempAttribute.Value = Font.Size.ToString();
            annotationNode.Attributes.Append(tempAttribute);

            tempAttribute = xmlDoc.CreateAttribute("Type");
            tempAttribute.Value = m_TypeString;
            annotationNode.Attributes.Append(tempAttribute);

            tempAttribute = xmlDoc.CreateAttribute("Subtype");
            tempAttribute.Value = m_SubTypeString;
            annotationNode.Attributes.Append(tempAttribute);

            tempAttribute = xmlDoc.CreateAttribute("Selected");
            tempAttribute.Value = "0";
            annotationNode.Attributes.Append(tempAttribute);

            tempAttribute = xmlDoc.CreateAttribute("FontFamily");
            tempAttribute.Value = Font.FontFamily.Name;
            annotationNode.Attributes.Append(tempAttribute);

            tempAttribute = xmlDoc.CreateAttribute("FontUnderline");
            tempAttribute.Value = Font.Underline ? "1" : "0";
            annotationNode.Attributes.Append(tempAttribute);

            tempAttribute = xmlDoc.CreateAttribute("FontItalic");
            tempAttribute.Value = Font.Italic ? "1" : "0";
            annotationNode.Attributes.Append(tempAttribute);

            tempAttribute = xmlDoc.CreateAttribute("FontBold");
            tempAttribute.Value = Font.Bold ? "1" : "0";
            annotationNode.Attributes.Append(tempAttribute);

            tempAttribute = xmlDoc.CreateAttribute("Visible");
            // True is written as "-1"; FromXmlElement reads anything but "0" as visible, so this
            // round-trips.
            tempAttribute.Value = Visible ? "-1" : "0";
            annotationNode.Attributes.Append(tempAttribute);

            tempAttribute = xmlDoc.CreateAttribute("Color");
            tempAttribute.Value =Color.ToString();
            annotationNode.Attributes.Append(tempAttribute);

           
            tempAttribute = xmlDoc.CreateAttribute("Measurement");
            tempAttribute.Value = Measurement? "1" : "0";
            annotationNode.Attributes.Append(tempAttribute);
            //The meta Data
            XmlElement metaData = xmlDoc.CreateElement("Metadata");
            tempAttribute = xmlDoc.CreateAttribute("Name");
            tempAttribute.Value = Name;
            metaData.Attributes.Append(tempAttribute);

            tempAttribute = xmlDoc.CreateAttribute("Detail");
            tempAttribute.Value = Description;
            metaData.Attributes.Append(tempAttribute);

            tempAttribute = xmlDoc.CreateAttribute("Scale");
            // A scale below 1 is stored inverted, so 0.25 is written as "4", and CorrectScale
            // turns it back into 0.25 on reading. A zero scale leaves the attribute empty, which
            // reads back as 0.
            if (Scale != 0)
            {
                tempAttribute.Value = (Scale < 1 ? 1 / Scale : Scale).ToString();
            }
            metaData.Attributes.Append(tempAttribute);

            // Subclasses returning -1 (no length or area) end up as "-" in the file; NaN also
            // fails the > 0 test.
            double length = GetLength(imgScale);
            tempAttribute = xmlDoc.CreateAttribute("Length");
            tempAttribute.Value = length > 0 ? length.ToString() : "-";
            metaData.Attributes.Append(tempAttribute);

            double area = GetArea(imgScale);
            tempAttribute = xmlDoc.CreateAttribute("Area");
            tempAttribute.Value = area > 0 ? area.ToString() : "-";
            metaData.Attributes.Append(tempAttribute);

            tempAttribute = xmlDoc.CreateAttribute("Radius");
            tempAttribute.Value = Radius.ToString();
            metaData.Attributes.Append(tempAttribute);

            tempAttribute = xmlDoc.CreateAttribute("ArcLength");
            tempAttribute.Value = ArcLength.ToString();
            metaData.Attributes.Append(tempAttribute);

            tempAttribute = xmlDoc.CreateAttribute("Angle");
            tempAttribute.Value = Angle.ToString();
            metaData.Attributes.Append(tempAttribute);

            tempAttribute = xmlDoc.CreateAttribute("Path");
            tempAttribute.Value = Path;
            metaData.Attributes.Append(tempAttribute);

            annotationNode.AppendChild(metaData);
           
            // Geometry elements always follow Metadata, and their names and count depend on the
            // subclass override.
            XmlElement[] pointElements = GetPointElements(xmlDoc);
            foreach (var pe in pointElements)
            {
                annotationNode.AppendChild(pe);
            }

            return annotationNode;
        }

        /// <summary>
        /// Returns a fresh object holding only constructor defaults; any value not listed falls
        /// back to LineAnnotation. The caller fills it in, usually with FromXmlElement.
        /// </summary>
        public static Annotation CreateAnnotation(AnnotationType annoType)
        {
            Annotation instance = null;
            switch (annoType)
            {
                case AnnotationType.Line:
                    instance = new LineAnnotation();
                    break;
                case AnnotationType.Arrow:
                    instance = new ArrowAnnotation();
                    break;
                case AnnotationType.Ellipse:
                    instance = new EllipseAnnotation();
                    break;
                case AnnotationType.Position:
                    instance = new PositionAnnotation();
                    break;
                case AnnotationType.Rectangle:
                    instance = new RectangleAnnoation();
                    break;
                case AnnotationType.Remark:
                    instance = new RemarkAnnotation();
                    break;
                case AnnotationType.Circle:
                    instance = new CircleAnnotation();
                    break;
                case AnnotationType.RoundedCurve:
                    instance = new RoundedCurveAnnotation();
                    break;
                case AnnotationType.FreeRoundedCurve:
                    instance = new FreeRoundedCurveAnnotation();
                    break;
                case AnnotationType.Polygon:
                    instance = new PolygonAnnotation();
                    break;
                case AnnotationType.Angle:
                    instance = new AngleAnnotation();
                    break;
                case AnnotationType.Arc:
                    instance = new ArcAnnotation();
                    break;
                case AnnotationType.CircleThreePoints:
                    instance = new CircleThreePointsAnnotation();
                    break;
                case AnnotationType.Voice:
                    instance = new VoiceAnnotation();
                    break;
                default:
                    instance = new LineAnnotation();
                    break;
            }
            return instance;
        }

        /// <summary>
        /// GetAttribute returns an empty string for a missing attribute, so a missing Color or
        /// Width makes Parse throw FormatException. A missing or empty FontSize falls back to 12.
        /// Parsing uses the current culture.
        /// </summary>
        public virtual void FromXmlElement(XmlElement annotationElement)
        {
            Guid = annotationElement.GetAttribute("GUID");
            Color = Int64.Parse(annotationElement.GetAttribute("Color"));

            LineWidth = Int32.Parse(annotationElement.GetAttribute("Width"));
            string fontFamily = annotationElement.GetAttribute("FontFamily");
            string fontSizeText=annotationElement.GetAttribute("FontSize");
            float fontSize = float.Parse(String.IsNullOrEmpty(fontSizeText)?"12":fontSizeText);

            System.Drawing.FontStyle fontStyle = FontStyle.Regular;
            // Each style flag is set only by the exact value "1"; the flags are OR-ed onto
            // Regular.
            bool u = annotationElement.GetAttribute("FontUnderline") == "1";
            if (u)
            {
                fontStyle |= FontStyle.Underline;
            }
            bool i=annotationElement.GetAttribute("FontItalic") == "1";
            if (i)
            {
                fontStyle |= FontStyle.Italic;
            }
            bool b=annotationElement.GetAttribute("FontBold") == "1";
            if (b)
            {
                fontStyle |= FontStyle.Bold;
            }

            this.Font = new System.Drawing.Font(fontFamily, fontSize,fontStyle);

            this.Visible = annotationElement.GetAttribute("Visible") != "0";

            // An absent Measurement attribute means false; when present, only "1" means true.
            XmlNode measurementAttribute = annotationElement.Attributes.GetNamedItem("Measurement");
            if (measurementAttribute != null)
            {
                this.Measurement = annotationElement.GetAttribute("Measurement")=="1";
            }
            else
            {
                this.Measurement = false;
            }

            // A missing Metadata child makes this null, and the next line throws
            // NullReferenceException.
            XmlElement metadataNode = annotationElement["Metadata"];
            Name = metadataNode.GetAttribute("Name");
            Description = metadataNode.GetAttribute("Detail");
            // An empty Scale reads as 0; any other value is parsed as Single and then normalised
            // by CorrectScale.
            Scale =String.IsNullOrEmpty(metadataNode.GetAttribute("Scale")) ? 0 :Single.Parse(metadataNode.GetAttribute("Scale"));
            Scale = CorrectScale(Scale);

            Radius =String.IsNullOrEmpty(metadataNode.GetAttribute("Radius")) ? 0 :Double.Parse(metadataNode.GetAttribute("Radius"));
            ArcLength = String.IsNullOrEmpty(metadataNode.GetAttribute("ArcLength")) ? 0 :Double.Parse(metadataNode.GetAttribute("ArcLength"));
            Angle =String.IsNullOrEmpty(metadataNode.GetAttribute("Angle")) ? 0 : Double.Parse(metadataNode.GetAttribute("Angle"));
            Path = metadataNode.GetAttribute("Path");

            // Runs last and is virtual, so each subclass reads its own point layout after the
            // shared fields are set.
            ReadPoints(annotationElement);
        }

        /// <summary>
        /// Turns a factor above 1 into its reciprocal and leaves every other value as it is: 4
        /// becomes 0.25, while 0.5 and 0 stay unchanged.
        /// </summary>
        protected float CorrectScale(float oldScale)
        {
            float newScale = oldScale;
            if (oldScale != 0 && oldScale > 1)
            {
                newScale = 1 / oldScale;
            }

            return newScale;
        }

        /// <summary>
        /// Uses the first P and S children; either missing leads to a NullReferenceException. For
        /// example, P(10,20) and S(30,40) give Region (10,20,30,40) and Points {(10,20), (40,60)}.
        /// </summary>
        protected virtual void ReadPoints(XmlElement annotationElement) 
        {
            XmlElement pointElement = annotationElement["P"];
            PointF p = ReadPointElement(pointElement);

            XmlElement sizeElement = annotationElement["S"];
            SizeF size = ReadSizeElement(sizeElement);

            PointF p2 = new PointF(p.X + size.Width, p.Y + size.Height);
            
            Region = new RectangleF(p, size);
            Points = new PointF[] { p, p2 };
        }

        /// <summary>
        /// Writes from Region rather than Points, so for the base layout changes made only to
        /// Points are not saved.
        /// </summary>
        protected virtual XmlElement[] GetPointElements(XmlDocument xmlDoc)
        {
            XmlElement p, s;
            p = CreatePointElement(xmlDoc, Region.X, Region.Y);
            s = CreateSizeElement(xmlDoc, Region.Width, Region.Height);
            return new XmlElement[] { p, s };
        }

        /// <summary>
        /// Both X and Y attributes are required, and they are parsed as Single with the current
        /// culture.
        /// </summary>
        protected static PointF ReadPointElement(XmlNode pointElement)
        {
            float x = Single.Parse(pointElement.Attributes["X"].Value);
            float y = Single.Parse(pointElement.Attributes["Y"].Value);
            return new PointF(x, y);
        }

        protected static SizeF ReadSizeElement(XmlNode pointElement)
        {
            float width = Single.Parse(pointElement.Attributes["W"].Value);
            float height = Single.Parse(pointElement.Attributes["H"].Value);
            return new SizeF(width, height);
        }

        protected static XmlElement CreatePointElement(XmlDocument xmlDoc, float x, float y)
        {
            XmlElement pointElement = xmlDoc.CreateElement("P");
            XmlAttribute xattr = xmlDoc.CreateAttribute("X");
            xattr.Value = x.ToString();
            pointElement.Attributes.Append(xattr);

            XmlAttribute yattr = xmlDoc.CreateAttribute("Y");
            yattr.Value = y.ToString();
            pointElement.Attributes.Append(yattr);
            return pointElement;
        }

        /// <summary>
        /// Same as the overload above but with a caller-chosen element name, used for the S/M/E
        /// points of three-point annotations.
        /// </summary>
        protected static XmlElement CreatePointElement(XmlDocument xmlDoc, string name, float x, float y)
        {
            XmlElement pointElement = xmlDoc.CreateElement(name);
            XmlAttribute xattr = xmlDoc.CreateAttribute("X");
            xattr.Value = x.ToString();
            pointElement.Attributes.Append(xattr);

            XmlAttribute yattr = xmlDoc.CreateAttribute("Y");
            yattr.Value = y.ToString();
            pointElement.Attributes.Append(yattr);
            return pointElement;
        }

        /// <summary>
        /// Writes the rectangle size that ReadSizeElement reads back from W and H.
        /// </summary>
        protected static XmlElement CreateSizeElement(XmlDocument xmlDoc, float width, float height)
        {
            XmlElement sizeElement = xmlDoc.CreateElement("S");
            XmlAttribute Wattr = xmlDoc.CreateAttribute("W");
            Wattr.Value = width.ToString();
            sizeElement.Attributes.Append(Wattr);

            XmlAttribute hattr = xmlDoc.CreateAttribute("H");
            hattr.Value = height.ToString();
            sizeElement.Attributes.Append(hattr);
            return sizeElement;
        }
    }
}
