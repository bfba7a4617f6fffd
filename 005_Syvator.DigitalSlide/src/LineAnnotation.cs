/*
 * Concrete Annotation subclasses, one per AnnotationType. Each default constructor sets Type and
 * the Type/Subtype strings written on save, and each XmlElement constructor chains to it first, so
 * those values are in place before FromXmlElement runs. Rectangle-based kinds keep the base P/S
 * geometry and change only their measurements. The Pointn family stores any number of P points,
 * and the Point3 family stores three named points S, M and E. Remark, Position and Voice report -1
 * for length and area, which ToXmlElement writes as "-".
 */
using System.Xml;
using System.Collections.Generic;
using System.Drawing;

namespace Syvator.DigitalSlide
{
    /// <summary>
    /// Keeps every base behaviour, including the default "Point2"/"0" strings and the diagonal
    /// length.
    /// </summary>
    public class LineAnnotation : Annotation
    {
        public LineAnnotation()
        {
            Type = AnnotationType.Line;
        }

        public LineAnnotation(XmlElement annotationElement)
            : this()
        {
            FromXmlElement(annotationElement);
        }
    }

    /// <summary>
    /// Differs from a line only in its type and its Subtype "1".
    /// </summary>
    public class ArrowAnnotation : LineAnnotation
    {
        public ArrowAnnotation()
        {
            Type = AnnotationType.Arrow;
            m_SubTypeString = "1";
        }


        public ArrowAnnotation(XmlElement annotationElement)
            : this()
        {
            FromXmlElement(annotationElement);
        }
    }

    public class RectangleAnnoation : Annotation
    {
        public RectangleAnnoation()
        {
            Type = AnnotationType.Rectangle;
            m_SubTypeString = "2";
        }

        public RectangleAnnoation(XmlElement annotationElement)
            : this()
        {
            FromXmlElement(annotationElement);
        }

        /// <summary>
        /// Perimeter of Region; for example, 3 × 4 at imgScale 0.5 gives (3 + 4) × 2 × 0.5 = 7.
        /// </summary>
        public override double GetLength(double imgScale)
        {
            return ((Region.Width + Region.Height) * 2 * imgScale);
        }
    }

    /// <summary>
    /// Stores a point list as repeated P elements. Its ReadPoints does not set Region, so for a
    /// freshly read object the base length and area come from an empty rectangle and are written as
    /// "-".
    /// </summary>
    public class RoundedCurveAnnotation : Annotation
    {
        public RoundedCurveAnnotation()
        {
            Type = AnnotationType.RoundedCurve;
            m_TypeString = "Pointn";
        }

        public RoundedCurveAnnotation(XmlElement annotationElement)
            : this()
        {
            FromXmlElement(annotationElement);
        }


        /// <summary>
        /// One P element per point, in array order, with no S element.
        /// </summary>
        protected override XmlElement[] GetPointElements(XmlDocument xmlDoc)
        {
            List<XmlElement> peList = new List<XmlElement>();
            foreach (PointF p in Points)
            {
                peList.Add(CreatePointElement(xmlDoc, p.X, p.Y));
            }
            return peList.ToArray();
        }

        protected override void ReadPoints(XmlElement annotationElement)
        {
            // Only direct P children count, in document order; an element with none yields an
            // empty array.
            XmlNodeList pointsNode = annotationElement.SelectNodes("P");
            int count = pointsNode.Count;
            Points = new PointF[count];

            for (int i = 0; i < count; i++)
            {
                Points[i] = ReadPointElement(pointsNode[i]);
            }
        }
    }

    /// <summary>
    /// Same point-list storage, with Subtype "1".
    /// </summary>
    public class FreeRoundedCurveAnnotation : RoundedCurveAnnotation
    {
        public FreeRoundedCurveAnnotation()
        {
            Type = AnnotationType.FreeRoundedCurve;
            m_TypeString = "Pointn";
            m_SubTypeString = "1";
        }

        public FreeRoundedCurveAnnotation(XmlElement annotationElement)
            : this()
        {
            FromXmlElement(annotationElement);
        }
    }

    /// <summary>
    /// Same point-list storage, with Subtype "2"; length and area still come from the base Region
    /// formulas.
    /// </summary>
    public class PolygonAnnotation : RoundedCurveAnnotation
    {
        public PolygonAnnotation()
        {
            Type = AnnotationType.Polygon;
            m_TypeString = "Pointn";
            m_SubTypeString = "2";
        }

        public PolygonAnnotation(XmlElement annotationElement)
            : this()
        {
            FromXmlElement(annotationElement);
        }
    }

    /// <summary>
    /// Stores exactly three points as child elements named S, M and E. Its ReadPoints does not set
    /// Region either.
    /// </summary>
    public class AngleAnnotation : Annotation
    {
        public AngleAnnotation()
        {
            Type = AnnotationType.Angle;
            m_TypeString = "Point3";
            m_SubTypeString = "2";
        }

        public AngleAnnotation(XmlElement annotationElement)
            : this()
        {
            FromXmlElement(annotationElement);
        }

        protected override XmlElement[] GetPointElements(XmlDocument xmlDoc)
        {
            List<XmlElement> peList = new List<XmlElement>();
            // Point elements are written only when exactly three points exist; otherwise none are
            // saved, and reading back gives three origin points.
            if (Points.Length == 3)
            {
                peList.Add(CreatePointElement(xmlDoc, "S", Points[0].X, Points[0].Y));
                peList.Add(CreatePointElement(xmlDoc, "M", Points[1].X, Points[1].Y));
                peList.Add(CreatePointElement(xmlDoc, "E", Points[2].X, Points[2].Y));
            }
            return peList.ToArray();
        }

        protected override void ReadPoints(XmlElement annotationElement)
        {
            XmlNode sNode = annotationElement.SelectSingleNode("S");
            XmlNode mNode = annotationElement.SelectSingleNode("M");
            XmlNode eNode = annotationElement.SelectSingleNode("E");
            Points = new PointF[3];
            // A missing S, M or E node becomes (0,0) through the implicit conversion from Point to
            // PointF.
            Points[0] = sNode != null ? ReadPointElement(sNode) : new Point(0, 0);
            Points[1] = mNode != null ? ReadPointElement(mNode) : new Point(0, 0);
            Points[2] = eNode != null ? ReadPointElement(eNode) : new Point(0, 0);
        }
    }

    /// <summary>
    /// Reuses the three-point storage with Subtype "1".
    /// </summary>
    public class ArcAnnotation : AngleAnnotation
    {
        public ArcAnnotation()
        {
            Type = AnnotationType.Arc;
            m_TypeString = "Point3";
            m_SubTypeString = "1";
        }

        public ArcAnnotation(XmlElement annotationElement)
            : this()
        {
            FromXmlElement(annotationElement);
        }
    }

    /// <summary>
    /// Reuses the three-point storage with Subtype "0".
    /// </summary>
    public class CircleThreePointsAnnotation : AngleAnnotation
    {
        public CircleThreePointsAnnotation()
        {
            Type = AnnotationType.CircleThreePoints;
            m_TypeString = "Point3";
            m_SubTypeString = "0";
        }

        public CircleThreePointsAnnotation(XmlElement annotationElement)
            : this()
        {
            FromXmlElement(annotationElement);
        }
    }

    public class EllipseAnnotation : Annotation
    {
        public EllipseAnnotation()
        {
            Type = AnnotationType.Ellipse;
            m_SubTypeString = "3";
        }

        public EllipseAnnotation(XmlElement annotationElement)
            : this()
        {
            FromXmlElement(annotationElement);
        }

        /// <summary>
        /// a and b are the scaled semi-axes, and h = ((a − b)/(a + b))² feeds a rational
        /// approximation of the ellipse perimeter. For a circle, a = b = 1 gives h = 0 and 2π. An
        /// empty Region gives 0/0 = NaN, which ToXmlElement writes as "-".
        /// </summary>
        public override double GetLength(double imgScale)
        {
            double a = Region.Width / 2 * imgScale; double b = Region.Height / 2 * imgScale;
            double h = (System.Math.Abs(a - b)) / (a + b);
            h = h * h;
            return System.Math.PI * (a + b) * (135168 - 85760 * h - 5568 * h * h + 3867 * h * h * h) / (135168 - 119552 * h + 22208 * h * h - 345 * h * h * h);
        }

        /// <summary>
        /// π·w·h/4 after scaling; for example, w = 4, h = 2 and imgScale 1 give 2π ≈ 6.28.
        /// </summary>
        public override double GetArea(double imgScale)
        {
            return System.Math.PI * (Region.Width * imgScale) * (Region.Height * imgScale) / 4;
        }
    }

    /// <summary>
    /// Keeps the ellipse perimeter and area formulas and changes only Type and Subtype "6".
    /// </summary>
    public class CircleAnnotation : EllipseAnnotation
    {
        public CircleAnnotation()
        {
            Type = AnnotationType.Circle;
            m_SubTypeString = "6";
        }

        public CircleAnnotation(XmlElement annotationElement)
            : this()
        {
            FromXmlElement(annotationElement);
        }
    }

    public class RemarkAnnotation : Annotation
    {
        public RemarkAnnotation()
        {
            Type = AnnotationType.Remark;
            m_SubTypeString = "4";
        }

        public RemarkAnnotation(XmlElement annotationElement)
            : this()
        {
            FromXmlElement(annotationElement);
        }

        /// <summary>
        /// -1 means no length, which is saved as "-".
        /// </summary>
        public override double GetLength(double imgScale)
        {
            return -1;
        }

        public override double GetArea(double imgScale)
        {
            return -1;
        }
    }

    public class PositionAnnotation : Annotation
    {
        public PositionAnnotation()
        {
            Type = AnnotationType.Position;
            m_SubTypeString = "5";
        }

        public PositionAnnotation(XmlElement annotationElement)
            : this()
        {
            FromXmlElement(annotationElement);
        }

        /// <summary>
        /// Like a remark, a position reports no length or area.
        /// </summary>
        public override double GetLength(double imgScale)
        {
            return -1;
        }

        public override double GetArea(double imgScale)
        {
            return -1;
        }
    }

    public class VoiceAnnotation : Annotation
    {
        public VoiceAnnotation()
        {
            Type = AnnotationType.Voice;
            m_SubTypeString = "7";
        }

        public VoiceAnnotation(XmlElement annotationElement)
            : this()
        {
            FromXmlElement(annotationElement);
        }

        /// <summary>
        /// A voice annotation also reports no length or area.
        /// </summary>
        public override double GetLength(double imgScale)
        {
            return -1;
        }

        public override double GetArea(double imgScale)
        {
            return -1;
        }
    }
}
