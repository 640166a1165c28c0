using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.Linq;
using System.Collections;
using System.Drawing;
using System.ServiceModel.Channels;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Numerics;
using System.Runtime.InteropServices.ComTypes;
using System.Xml.Linq;
using System.Xml;
using System.Data.SqlTypes;
using System.ServiceModel.Description;
using System.Windows.Forms;
using System.Media;
using EP_ConcreteToolboxLib;
using System.Security.Cryptography;
using Rebar = EP_ConcreteToolboxLib.Rebar;



namespace Ralnotec.DynamicGraphics
{
	public class TGraphics : IVisualComponent, IInternalGraphics
    {


        #region ===================================================================================== Variable declarations and constructor

        //================================ Transform matrix (temporary)
        public TTransformMatrix                 TM;
        public double                           Angle;


        //================================ Images
        internal TImageCollection               Images;

        //================================ Size
        public TBlockSize                       Size            = new TBlockSize(0,0,0,0);
        public double                           ZoomX           = 1;
        public double                           ZoomY           = 1;
        
        //================================ Default values
        public Font                             DefaultFont     = new Font("Arial", 12);
        public Pen                              DefaultPen      = new Pen(Color.Black, 0);

        //================================ Dimensional style
        public TDimStyle                        DefaultDimStyle = new TDimStyle();


        //================================ Operations => Serializable to XML
        internal List<TGraphicsOp>                          Operations  = new List<TGraphicsOp>();
        internal Dictionary<int, TTransformMatrix>          UCS         = new Dictionary<int, TTransformMatrix>();


        /// <summary>
        /// The image collection can be null, in which case DrawImage ignores its calls.
        /// </summary>
        public TGraphics(TImageCollection _Images)
        {
            Images = _Images;
        }

        public TGraphics() : this(null)
        {
        }




        #endregion


        #region ===================================================================================== IEquationElement



        void IVisualComponent.Calculate(TContext Context)
        {
        }



        void IVisualComponent.DrawBMP(TContext Context, int ActiveSet, int Language, VisualComponent Container)
        {
          

            //================================ Drawing at given position
            // GetSize is called first because it refreshes Size for the current zoom and angle,
            // and the offsets and the enlarged area below depend on it.
            Image MF = MetaFiles.CreatePicture(G => { GetSize(G); return new SizeF(Size.Width, Size.Height); },
                                               G => DrawBMP(G, -Size.Left, Size.Top, ZoomX, ZoomY, Angle));


         
            Context.MF.DrawImage(MF, Container.X, Container.Y);
            // The parent layout area grows by the measured size, so whatever is placed next starts
            // beyond this drawing.
            Context.SizeStack.Enlarge(Container.X + Size.Width, Container.Y + Size.Height);



        }



        void IVisualComponent.ExportToXML(TContext Context, int ActiveSet, int Language, XmlElement E)
        {
            //Content type
            E.SetAttribute("ContentType", "Graphics");


            //Subelements"
            E.SetAttribute(nameof(TGraphics.Size), Size.Width.ToString("0") + '|' + Size.Height.ToString("0"));
        }



        void IVisualComponent.Visit(Func<object, TStack<TOperation>, object[], bool> VisitorAction, TStack<TOperation> Parents, List<string> Visited, object[] ActionParams)
        {
            
        }

        void IVisualComponent.GetSchemaSize(Font F, TContainer Container)
        {
            Container.InstInfo.SchemaSize = new TSchemaSize("Graphics", F);
        }
        void IVisualComponent.DrawSchema(Graphics G, Font F, float X, float Y, TContainer Container)
        {
            Container.DrawSchema(G, F, X, Y, "Graphics");
        }




        #endregion


        #region ===================================================================================== IInternalGraphics


        //I metodi IInternalGraphics riguardano gli oggetti che possono comparire all'interno di una figura dinamica


        void IInternalGraphics.Draw(Graphics G, float Width, float Height)
        {
            // This centres the drawing horizontally in the Width x Height area and places it
            // vertically around Height/2, using the extents from the last fit.
            DrawBMP(G, -Size.Left + (Width - Size.Width) / 2, -Height/2 + Size.Top + Size.Height / 2, ZoomX, ZoomY, 0);
        }

        void IInternalGraphics.GetSize(Graphics G, float Width, float Height)
        {
            GetSize(G, Width, Height, true);
        }

        private void GetSize(Graphics G, float Width, float Height, bool KeepAspectRatio)
        {            
            //Trova autoscaling giusto

            int Attempts = 0;            

            //Prova ad empiricamente a impostare la scala giusta            
            ZoomX = ZoomY = 1;
            Angle = 0;
            GetSize(G);
            if (Size.Width > Width || Size.Height > Height)
            {
                // This only shrinks an oversized drawing, so both sides fit before the loop runs.
                // A drawing smaller than the target is not enlarged here.
                ZoomX = ZoomY = (float)Math.Min(Width / Size.Width, Height / Size.Height);
            }

            if (KeepAspectRatio == true)
            {

                // Uniform refit loop. Each pass multiplies the zoom by the smaller of the two
                // ratios and measures again. It stops after 10 passes or once either side compares
                // equal to the target at tolerance 1. Example: a 400x100 box with a 200x100 target
                // gives factor min(0.5, 1) = 0.5, so the box becomes 200x50 and the width now
                // matches.
                while (Attempts < 10 && CF.Compare(Size.Width, Width, 1) != 0 && CF.Compare(Size.Height, Height, 1) != 0)
                {

                    ZoomX = ZoomY = ZoomX * (float)Math.Min(Width / Size.Width, Height / Size.Height);
                    GetSize(G);
                    Attempts += 1;
                }
            }
            else
            {
                // Each axis is rescaled on its own, so the result may be stretched. The loop runs
                // until both sides match or 10 passes are used. Example: 400x100 into 200x200
                // gives ZoomX 0.5 and ZoomY 2.
                while (Attempts < 10 && (CF.Compare(Size.Width, Width, 1) != 0 || CF.Compare(Size.Height, Height, 1) != 0))
                {
                    ZoomX *= (float)(Width / Size.Width);
                    ZoomY *= (float)(Height / Size.Height);
                    GetSize(G);
                    Attempts += 1;
                }
            }
        }




        //===============================
        //Chiamati da _WF

        internal void DrawBMP(Graphics G, double X, double Y, double zoomX, double zoomY, double angle)
        {


            //Sets initial transform matrix
            TM = new TTransformMatrix();
            // The order matters because translate, then scale, then rotate gives a different
            // result from any other order. GetSize applies the same order without the Move, so
            // measured extents and drawn output agree.
            TM.Move(X, Y);        //Trans -> Scale -> Rot -> Clip
            TM.Scale(zoomX, zoomY);
            TM.Rotate(angle);


            //Draws operations
            foreach (TGraphicsOp GO in Operations)
            {
                GO.Draw(G, TM);
            }

        }
        internal void GetSize(Graphics G)
        {
            //Sets initial transform matrix
            TM = new TTransformMatrix();
            // No Move is applied here, so the extents are measured relative to the drawing's own
            // origin. DrawBMP then shifts by -Size.Left so the left edge lands at X = 0.
            TM.Scale(ZoomX, ZoomY);       //Trans -> Scale -> Rot -> Clip
            TM.Rotate(Angle);

            if (Operations.Count > 0)
            {
                // The extents start as an inverted box so the first operation's bounds replace
                // them. Each GO.GetSize call can only widen Size.
                Size.Left = Size.Top = float.MaxValue;
                Size.Right = Size.Bottom = float.MinValue;


                //Set size for each operation
                foreach (TGraphicsOp GO in Operations)
                {
                    GO.GetSize(G, TM, Size);
                }
            }
            else
            {
                // With no operations the box is zero-sized, so callers never see the max/min
                // sentinels.
                Size.Left = Size.Top = Size.Right = Size.Bottom = 0;
            }


        }



        #endregion


        #region ===================================================================================== Dynamic drawing

        //They take their base from IVisualComponent because Tgraphics can also be used within container contents


        //This draws dynamic graphics, X_World=Xg  Y_World=-Yg



        /// <summary>
        /// Zoom 1 = 1 unity for each 1 mm, Y down
        /// </summary>
        /// <param name="Zoom"></param>
        /// <returns></returns>
        public IVisualComponent Draw(double Zoom)
        {
            // This sets a fixed zoom with no rotation. Zoom 1 means one unit per millimetre, with
            // Y pointing down.
            ZoomX = ZoomY = Convert.ToSingle(Zoom);
            Angle = 0;
            
            return this;
        }
        public IVisualComponent Draw(double ZoomX, double ZoomY, double Angle)
        {
            this.ZoomX = (float)ZoomX;
            this.ZoomY = (float)ZoomY;
            this.Angle = (float)Angle;

            return this;
        }
        public IVisualComponent Draw(double Width, double Height)
        {
            return Draw(Width, Height, true);
        }
        public IVisualComponent Draw(double Width, double Height, bool KeepAspectRatio)
        {

            // The 1x1 bitmap only supplies a Graphics object for text and extent measurement.
            // Nothing is drawn on it.
            Graphics G = Graphics.FromImage(new Bitmap(1, 1));
            GetSize(G, (float)Width, (float)Height, KeepAspectRatio);

            return this;
        }


        


            //================================ Clear =================

        public void Clear()
        {
            Operations.Clear();
        }




        //================================ Line =================

        /// <summary>
        /// Draws line with specified pen
        /// </summary>
        public void DrawLine(double X1, double Y1, double X2, double Y2)
        {
            Operations.Add(new GO_Line((float)X1, (float)Y1, (float)X2, (float)Y2, DefaultPen));
        }
        /// <summary>
        /// Draws line with specified pen
        /// </summary>
        public void DrawLine(double X1, double Y1, double X2, double Y2, Pen P)
        {
            Operations.Add(new GO_Line((float)X1, (float)Y1, (float)X2, (float)Y2, P));
        }


        /// <summary>
        /// Pt can be a PointF or a point expressed as a two-element array
        /// </summary>
        public void DrawLine(object Pt1, object Pt2)
        {
            PointF P1 = CF.ToPointF(Pt1);
            PointF P2 = CF.ToPointF(Pt2);



            Operations.Add(new GO_Line(P1.X, P1.Y, P2.X, P2.Y, DefaultPen));
        }
        /// <summary>
        /// If Pt is not PointF object, it is converted as a two-element array
        /// </summary>
        public void DrawLine(object Pt1, object Pt2, Pen P)
        {
            PointF P1 = CF.ToPointF(Pt1);
            PointF P2 = CF.ToPointF(Pt2);



            Operations.Add(new GO_Line(P1.X, P1.Y, P2.X, P2.Y, P));
        }
        /// <summary>
        /// Creates a new pen with specified color name and width
        /// </summary>
        public void DrawLine(string ColorName, double Width, double X1, double Y1, double X2, double Y2)
        {
            Operations.Add(new GO_Line((float)X1, (float)Y1, (float)X2, (float)Y2, new Pen(Color.FromName(ColorName), (float)Width)));
        }




        //================================ Polyline =================

        /// <summary>
        /// List contains points expressed as PointF objects or two-element double arrays
        /// </summary>
        public void DrawLines(IList Points)
        {
            DrawLines(Points, DefaultPen);
        }
        /// <summary>
        /// List contains points expressed as PointF objects or two-element double arrays
        /// </summary>
        public void DrawLines(IList Points, Pen P)
        {
            Operations.Add(new GO_PolyLine(CF.ToPointF(Points), P));
        }



        //================================ Polygon =================

        public void DrawPolygon(IList Points)
        {
            DrawPolygon(Points, DefaultPen);
        }
        public void DrawPolygon(IList Points, Pen P)
        {
            Operations.Add(new GO_Polygon(CF.ToPointF(Points), P));
        }



        //================================ Polyline =================

        public void DrawPolyLine(IList Points)
        {
            DrawPolyLine(Points, DefaultPen);
        }
        public void DrawPolyLine(IList Points, Pen P)
        {
            Operations.Add(new GO_Polygon(CF.ToPointF(Points), P));
        }
        /// <summary>
        /// Creates a new pen with specified color name and width
        /// </summary>
        public void DrawPolyLine(string ColorName, double Width, IList Points)
        {
            DrawPolyLine(Points, new Pen(Color.FromName(ColorName), (float)Width));
        }




        //================================ Rectangle =================    

        /// <summary>
        /// Draws rectangle starting from specified point of specified size
        /// </summary>
        public void DrawRectangle(double X, double Y, double Width, double Height)
        {
            DrawRectangle(X, Y, Width, Height, DefaultPen);
        }
        /// <summary>
        /// Draws rectangle starting from specified point of specified size
        /// </summary>
        public void DrawRectangle(double X, double Y, double Width, double Height, Pen P)
        {
            float xx = Convert.ToSingle(X);
            float yy = Convert.ToSingle(Y);
            float ww = Convert.ToSingle(Width);
            float hh = Convert.ToSingle(Height);

            PointF[] P2 = { new PointF(xx, yy), new PointF(xx + ww, yy), new PointF(xx + ww, yy + hh), new PointF(xx, yy + hh), new PointF(xx, yy) };
            Operations.Add(new GO_PolyLine(P2, P));
        }






        //================================ Circle =================

        public void DrawCircle(double X, double Y, double D)
        {
            Operations.Add(new GO_Ellipse((float)X, (float)Y, (float)D, (float)D, DefaultPen));
        }
        public void DrawCircle(double X, double Y, double D, Pen P)
        {
            Operations.Add(new GO_Ellipse((float)X, (float)Y, (float)D, (float)D, P));
        }
        /// <summary>
        /// Creates a new pen with specified color name and width
        /// </summary>
        public void DrawCircle(string ColorName, double Width, double X, double Y, double R)
        {
            Operations.Add(new GO_Ellipse((float)X, (float)Y, (float)R, (float)R, new Pen(Color.FromName(ColorName), (float)Width)));
        }




        //================================ Ellipse =================      

        public void DrawEllipse(double X, double Y, double A, double B)
        {
            Operations.Add(new GO_Ellipse((float)X, (float)Y, (float)A, (float)B, DefaultPen));
        }
        public void DrawEllipse(double X, double Y, double A, double B, Pen P)
        {
            Operations.Add(new GO_Ellipse((float)X, (float)Y, (float)A, (float)B, P));
        }




        //================================ Arc =================      

        public void DrawArc(double X, double Y, double Width, double Height, double StartAngle, double Angle)
        {
            Operations.Add(new GO_Arc((float)X, (float)Y, (float)Width, (float)Height, (float)StartAngle, (float)Angle, DefaultPen));
        }
        public void DrawArc(double X, double Y, double Width, double Height, double StartAngle, double Angle, Pen P)
        {
            Operations.Add(new GO_Arc((float)X, (float)Y, (float)Width, (float)Height, (float)StartAngle, (float)Angle, P));
        }




        //================================ Text =================      

        public void DrawText(string TXT, Font F, double X, double Y)
        {
            Operations.Add(new GO_Text(Color.Black, TXT, F, (float)X, (float)Y, 0, ContentAlignment.BottomLeft));
        }
        public void DrawText(string TXT, Font F, double X, double Y, ContentAlignment Alignment)
        {
            Operations.Add(new GO_Text(Color.Black, TXT, F, (float)X, (float)Y, 0, Alignment));
        }
        public void DrawText(string TXT, Font F, double X, double Y, ContentAlignment Alignment, double Angle)
        {
            Operations.Add(new GO_Text(Color.Black, TXT, F, (float)X, (float)Y, (float)Angle, Alignment));
        }
        public void DrawText(string TXT, Font F, double X, double Y, ContentAlignment Alignment, double Angle, Color Color)
        {
            Operations.Add(new GO_Text(Color, TXT, F, (float)X, (float)Y, (float)Angle, Alignment));
        }
        public void DrawText(string TXT, Font F, double X, double Y, ContentAlignment Alignment, Color Color)
        {
            Operations.Add(new GO_Text(Color, TXT, F, (float)X, (float)Y, 0, Alignment));
        }
        public void DrawText(string ColorName, string TXT, Font F, double X, double Y)
        {
            Operations.Add(new GO_Text(Color.FromName(ColorName), TXT, F, (float)X, (float)Y, 0, ContentAlignment.BottomLeft));
        }





        //================================ Graphics =================

        public void DrawGraphics(TGraphics Graphics, double X, double Y)
        {
            Operations.Add(new GO_Graphics(Graphics, (float)X, (float)Y, 1, 1, 0));
        }


        public void DrawGraphics(TGraphics Graphics, double X, double Y, double Angle)
        {
            Operations.Add(new GO_Graphics(Graphics, (float)X, (float)Y, 1, 1, (float)Angle));
        }


        public void DrawGraphics(TGraphics Graphics, double X, double Y, double ZoomX, double ZoomY, double Angle)
        {
            Operations.Add(new GO_Graphics(Graphics, (float)X, (float)Y, (float)ZoomX, (float)ZoomY, (float)Angle));
        }





        //================================ Fill polygon =================

        public void FillPolygon(IList Points, Color Color)
        {
            FillPolygon(Points, new SolidBrush(Color));
        }
        public void FillPolygon(IList Points, Brush B)
        {
            // An empty point list records nothing.
            if (Points.Count == 0)
            {
                return;
            }

            Operations.Add(new GO_FillPolygon(CF.ToPointF(Points), B, FillMode.Winding));
        }




        //================================ FillCircle =================

        public void FillCircle(double X, double Y, double D, Color C)
        {
            Operations.Add(new GO_FillEllipse((float)X, (float)Y, (float)D, (float)D, new SolidBrush(C)));
        }
        public void FillCircle(double X, double Y, double D, Brush Brush)
        {
            Operations.Add(new GO_FillEllipse((float)X, (float)Y, (float)D, (float)D, Brush));
        }




        //================================ Fill ellipse =================      

        public void FillEllipse(double X, double Y, double A, double B, Color C)
        {
            Operations.Add(new GO_FillEllipse((float)X, (float)Y, (float)A, (float)B, new SolidBrush(C)));
        }
        public void FillEllipse(double X, double Y, double A, double B, System.Drawing.Brush Brush)
        {
            Operations.Add(new GO_FillEllipse((float)X, (float)Y, (float)A, (float)B, Brush));
        }





        //================================ Dimensions =================      


        /// <summary>
        /// Adds a numerical dimension between 2 points at distance = 0
        /// Start and End may be expressed as PointF object or as a two-element double array        
        /// </summary>
        public void DrawDim(object Start, object End)
        {
            Operations.Add(new GO_AlignedDim(CF.ToPointF(Start), CF.ToPointF(End), null, DefaultDimStyle));
        }
        /// <summary>
        /// Adds a dimension containing a user text between 2 points at distance = 0
        /// Start and End may be expressed as PointF object or as a two-element double array        
        /// </summary>
        public void DrawDim(object Start, object End, string UserText)
        {
            Operations.Add(new GO_AlignedDim(CF.ToPointF(Start), CF.ToPointF(End), UserText, DefaultDimStyle));
        }


        /// <summary>
        /// Adds a numerical dimension between 2 points at specified distance        
        /// Start and End may be expressed as PointF object or as a two-element double array        
        /// </summary>
        public void DrawDim(object Start, object End, double Offset)
        {
            // The default style is cloned so the per-call offset does not change DefaultDimStyle
            // for later dimensions.
            TDimStyle D = DefaultDimStyle.Clone();
            D.LineOffset = (float)Offset;

            Operations.Add(new GO_AlignedDim(CF.ToPointF(Start), CF.ToPointF(End), null, D));
        }
        /// <summary>
        /// Adds a dimension containing a user text between 2 points at specified distance
        /// Start and End may be expressed as PointF object or as a two-element double array        
        /// </summary>
        public void DrawDim(object Start, object End, string UserText, double Offset)
        {
            TDimStyle D = DefaultDimStyle.Clone();
            D.LineOffset = (float)Offset;

            Operations.Add(new GO_AlignedDim(CF.ToPointF(Start), CF.ToPointF(End), UserText, D));
        }


        /// <summary>
        /// Adds a numerical dimension between 2 points at distance = 0 with specified style
        /// Start and End may be expressed as PointF object or as a two-element double array        
        /// </summary>
        public void DrawDim(object Start, object End, TDimStyle DimStyle)
        {
            Operations.Add(new GO_AlignedDim(CF.ToPointF(Start), CF.ToPointF(End), null, DimStyle));
        }
        /// <summary>
        /// Adds a dimension containing a user text between 2 points at with specified style
        /// Start and End may be expressed as PointF object or as a two-element double array        
        /// </summary>
        public void DrawDim(object Start, object End, string UserText, TDimStyle DimStyle)
        {
            Operations.Add(new GO_AlignedDim(CF.ToPointF(Start), CF.ToPointF(End), UserText, DimStyle));
        }




        /// <summary>
        /// Adds a horizontal numerical dimension  
        /// Start and End may be expressed as PointF object or as a two-element double array        
        /// </summary>
        public void DrawDimX(object Start, object End)
        {
            List<PointF> P = CF.ToPointF(Start, End);

            // The points are handed over in ascending X order. The last argument is true when the
            // caller gave them right-to-left, so that direction is still known.
            Operations.Add(new GO_DimX(P.OrderBy(Pt => Pt.X), null, DefaultDimStyle, P[0].X > P[1].X));
        }
        /// <summary>
        /// Adds a horizontal dimension containing a user text 
        /// Start and End may be expressed as PointF object or as a two-element double array        
        /// </summary>
        public void DrawDimX(object Start, object End, string UserText)
        {
            List<PointF> P = CF.ToPointF(Start, End);

            Operations.Add(new GO_DimX(P.OrderBy(Pt => Pt.X), UserText, DefaultDimStyle, P[0].X > P[1].X));
        }


        /// <summary>
        /// Adds a horizontal numerical dimension at specified distance 
        /// Start and End may be expressed as PointF object or as a two-element double array        
        /// </summary>
        public void DrawDimX(object Start, object End, double Offset)
        {
            TDimStyle D = DefaultDimStyle.Clone();
            D.LineOffset = (float)Offset;

            List<PointF> P = CF.ToPointF(Start, End);

            Operations.Add(new GO_DimX(P.OrderBy(Pt => Pt.X), null, D, P[0].X > P[1].X));
        }
        /// <summary>
        /// Adds a horizontal dimension containing a user text  at specified distance
        /// Start and End may be expressed as PointF object or as a two-element double array        
        /// </summary>
        public void DrawDimX(object Start, object End, string UserText, double Offset)
        {
            TDimStyle D = DefaultDimStyle.Clone();
            D.LineOffset = (float)Offset;

            List<PointF> P = CF.ToPointF(Start, End);

            Operations.Add(new GO_DimX(P.OrderBy(Pt => Pt.X), UserText, D, P[0].X > P[1].X));
        }


        /// <summary>
        /// Adds a horizontal numerical dimension with specified style
        /// Start and End may be expressed as PointF object or as a two-element double array        
        /// </summary>
        public void DrawDimX(object Start, object End, TDimStyle DimStyle)
        {
            List<PointF> P = CF.ToPointF(Start, End);

            Operations.Add(new GO_DimX(P.OrderBy(Pt => Pt.X), null, DimStyle, P[0].X > P[1].X));
        }
        /// <summary>
        /// Adds a horizontal dimension containing a user text with specified style
        /// Start and End may be expressed as PointF object or as a two-element double array        
        /// </summary>
        public void DrawDimX(object Start, object End, string UserText, TDimStyle DimStyle)
        {
            List<PointF> P = CF.ToPointF(Start, End);

            Operations.Add(new GO_DimX(P.OrderBy(Pt => Pt.X), UserText, DimStyle, P[0].X > P[1].X));
        }




        /// <summary>
        /// Adds a vertical numerical dimension
        /// Start and End may be expressed as PointF object or as a two-element double array        
        /// </summary>
        public void DrawDimY(object Start, object End)
        {
            List<PointF> P = CF.ToPointF(Start, End);

            // This is the same as DrawDimX: the points are ordered by ascending Y, and the flag
            // records whether Start was below End in input order.
            Operations.Add(new GO_DimY(P.OrderBy(Pt => Pt.Y), null, DefaultDimStyle, P[0].Y > P[1].Y));
        }
        /// <summary>
        /// Adds a vertical dimension containing a user text 
        /// Start and End may be expressed as PointF object or as a two-element double array        
        /// </summary>
        public void DrawDimY(object Start, object End, string UserText)
        {
            List<PointF> P = CF.ToPointF(Start, End);

            Operations.Add(new GO_DimY(P.OrderBy(Pt => Pt.Y), UserText, DefaultDimStyle, P[0].Y > P[1].Y));
        }


        /// <summary>
        /// Adds a vertical numerical dimension at specified distance 
        /// Start and End may be expressed as PointF object or as a two-element double array        
        /// </summary>
        public void DrawDimY(object Start, object End, double Offset)
        {
            TDimStyle D = DefaultDimStyle.Clone();
            D.LineOffset = (float)Offset;

            List<PointF> P = CF.ToPointF(Start, End);

            Operations.Add(new GO_DimY(P.OrderBy(Pt => Pt.Y), null, D, P[0].Y > P[1].Y));
        }
        /// <summary>
        /// Adds a vertical dimension containing a user text at specified distance
        /// Start and End may be expressed as PointF object or as a two-element double array        
        /// </summary>
        public void DrawDimY(object Start, object End, string UserText, double Offset)
        {
            TDimStyle D = DefaultDimStyle.Clone();
            D.LineOffset = (float)Offset;

            List<PointF> P = CF.ToPointF(Start, End);

            Operations.Add(new GO_DimY(P.OrderBy(Pt => Pt.Y), UserText, D, P[0].Y > P[1].Y));
        }


        /// <summary>
        /// Adds a vertical numerical dimension with specified style
        /// Start and End may be expressed as PointF object or as a two-element double array        
        /// </summary>
        public void DrawDimY(object Start, object End, TDimStyle DimStyle)
        {
            List<PointF> P = CF.ToPointF(Start, End);

            Operations.Add(new GO_DimY(P.OrderBy(Pt => Pt.Y), null, DimStyle, P[0].Y > P[1].Y));
        }
        /// <summary>
        /// Adds a vertical dimension containing a user text with specified style
        /// Start and End may be expressed as PointF object or as a two-element double array        
        /// </summary>
        public void DrawDimY(object Start, object End, string UserText, TDimStyle DimStyle)
        {
            List<PointF> P = CF.ToPointF(Start, End);

            Operations.Add(new GO_DimY(P.OrderBy(Pt => Pt.Y), UserText, DimStyle, P[0].Y > P[1].Y));
        }




        /// <summary>
        /// Adds a radius dimension with value = distance between points  
        /// Start is intended to be the centre = no arrows/lines, the real circle center must be drawn separately       
        /// Start and End may be expressed as PointF object or as a two-element double array        
        /// </summary>
        public void DrawRadiusDim(object Start, object End)
        {
            Operations.Add(new GO_RadiusDim(CF.ToPointF(Start), CF.ToPointF(End), null, DefaultDimStyle));
        }
        /// <summary>
        /// Adds a radius dimension containing a user text
        /// Start is intended to be the centre = no arrows/lines, the real circle center must be drawn separately       
        /// Start and End may be expressed as PointF object or as a two-element double array        
        /// </summary>
        public void DrawRadiusDim(object Start, object End, string UserText)
        {
            Operations.Add(new GO_RadiusDim(CF.ToPointF(Start), CF.ToPointF(End), UserText, DefaultDimStyle));
        }


        /// <summary>
        /// Adds a radius dimension with specified style
        /// Start is intended to be the centre = no arrows/lines, the real circle center must be drawn separately       
        /// Start and End may be expressed as PointF object or as a two-element double array        
        /// </summary>
        public void DrawRadiusDim(object Start, object End, TDimStyle DimStyle)
        {
            Operations.Add(new GO_RadiusDim(CF.ToPointF(Start), CF.ToPointF(End), null, DimStyle));
        }
        /// <summary>
        /// Adds a radius dimension with specified style containing an user text
        /// Start is intended to be the centre = no arrows/lines, the real circle center must be drawn separately       
        /// Start and End may be expressed as PointF object or as a two-element double array        
        /// </summary>
        public void DrawRadiusDim(object Start, object End, string UserText, TDimStyle DimStyle)
        {
            Operations.Add(new GO_RadiusDim(CF.ToPointF(Start), CF.ToPointF(End), UserText, DimStyle));
        }




        /// <summary>
        /// Adds a diameter dimension, value=2*distance between points  
        /// Start is intended to be the centre = no arrows/lines, the real circle center must be drawn separately
        /// Start and End may be expressed as PointF object or as a two-element double array        
        /// </summary>
        public void DrawDiameterDim(object Start, object End)
        {
            Operations.Add(new GO_DiameterDim(CF.ToPointF(Start), CF.ToPointF(End), null, DefaultDimStyle));
        }
        /// <summary>
        /// Adds a diameter dimension, containing a user text 
        /// Start is intended to be the centre = no arrows/lines, the real circle center must be drawn separately
        /// Start and End may be expressed as PointF object or as a two-element double array        
        /// </summary>
        public void DrawDiameterDim(object Start, object End, string UserText)
        {
            Operations.Add(new GO_DiameterDim(CF.ToPointF(Start), CF.ToPointF(End), UserText, DefaultDimStyle));

        }


        /// <summary>
        /// Adds a diameter dimension with specified style
        /// Start is intended to be the centre = no arrows/lines, the real circle center must be drawn separately
        /// Start and End may be expressed as PointF object or as a two-element double array        
        /// </summary>
        public void DrawDiameterDim(object Start, object End, TDimStyle DimStyle)
        {
            Operations.Add(new GO_DiameterDim(CF.ToPointF(Start), CF.ToPointF(End), null, DimStyle));
        }
        /// <summary>
        /// Adds a diameter dimension with specified style, containing a user text 
        /// Start is intended to be the centre = no arrows/lines, the real circle center must be drawn separately
        /// Start and End may be expressed as PointF object or as a two-element double array        
        /// </summary>
        public void DrawDiameterDim(object Start, object End, string UserText, TDimStyle DimStyle)
        {
            Operations.Add(new GO_DiameterDim(CF.ToPointF(Start), CF.ToPointF(End), UserText, DimStyle));

        }




        /// <summary>
        /// Adds an angle dimension between segment from Center to P1 and from Center to P2
        /// Pts may be expressed as PointF object or as a two-element double array        
        /// </summary>
        public void DrawAngleDim(object Center, object P1, object P2)
        {
            Operations.Add(new GO_AngleDim(CF.ToPointF(Center), CF.ToPointF(P1), CF.ToPointF(P2), null, DefaultDimStyle));
        }
        /// <summary>
        /// Adds an angle dimension containing a user text between segment from Center to P1 and from Center to P2
        /// Pts may be expressed as PointF object or as a two-element double array        
        /// </summary>
        public void DrawAngleDim(object Center, object P1, object P2, string UserText)
        {
            Operations.Add(new GO_AngleDim(CF.ToPointF(Center), CF.ToPointF(P1), CF.ToPointF(P2), UserText, DefaultDimStyle));
        }


        /// <summary>
        /// Adds an angle dimension with specified style, between segment from Center to P1 and from Center to P2
        /// Pts may be expressed as PointF object or as a two-element double array        
        /// </summary>
        public void DrawAngleDim(object Center, object P1, object P2, TDimStyle DimStyle)
        {
            Operations.Add(new GO_AngleDim(CF.ToPointF(Center), CF.ToPointF(P1), CF.ToPointF(P2), null, DimStyle));
        }
        /// <summary>
        /// Adds an angle dimension with specified style containing a user text, between segment from Center to P1 and from Center to P2
        /// Pts may be expressed as PointF object or as a two-element double array        
        /// </summary>
        public void DrawAngleDim(object Center, object P1, object P2, string UserText, TDimStyle DimStyle)
        {
            Operations.Add(new GO_AngleDim(CF.ToPointF(Center), CF.ToPointF(P1), CF.ToPointF(P2), UserText, DimStyle));
        }




        /// <summary>
        /// Adds an angle dimension between segment from intersection of P1P2 P3P4 to P1 and from intersection of P1P2 P3P4 to P3
        /// Pts may be expressed as PointF object or as a two-element double array        
        /// Ignored if segments are parallel
        /// </summary>
        public void DrawAngleDim(object P1, object P2, object P3, object P4)
        {
            // The object parameters are reassigned to boxed PointF values, which is why they are
            // cast back with (PointF) below.
            P1 = CF.ToPointF(P1);
            P2 = CF.ToPointF(P2);
            P3 = CF.ToPointF(P3);
            P4 = CF.ToPointF(P4);

            // When GetIntersection returns false, no dimension is added and the call has no
            // effect.
            if (GO.GetIntersection((PointF)P1, (PointF)P2, (PointF)P3, (PointF)P4, out PointF Center))
            {
                // The arms run from the intersection to P1 and to P3, so P2 and P4 only fix the
                // directions of the lines.
                Operations.Add(new GO_AngleDim(Center, (PointF)P1, (PointF)P3, null, DefaultDimStyle));
            }
        }
        /// <summary>
        /// Adds an angle dimension containing a user text between segment from intersection of P1P2 P3P4 to P1 and from intersection of P1P2 P3P4 to P3
        /// Pts may be expressed as PointF object or as a two-element double array        
        /// Ignored if segments are parallel
        /// </summary>
        public void DrawAngleDim(object P1, object P2, object P3, object P4, string UserText)
        {
            P1 = CF.ToPointF(P1);
            P2 = CF.ToPointF(P2);
            P3 = CF.ToPointF(P3);
            P4 = CF.ToPointF(P4);

            if (GO.GetIntersection((PointF)P1, (PointF)P2, (PointF)P3, (PointF)P4, out PointF Center))
            {
                Operations.Add(new GO_AngleDim(Center, (PointF)P1, (PointF)P3, UserText, DefaultDimStyle));
            }
        }


        /// <summary>
        /// Adds an angle dimension with specified style, between segment from intersection of P1P2 P3P4 to P1 and from intersection of P1P2 P3P4 to P3
        /// Pts may be expressed as PointF object or as a two-element double array        
        /// Ignored if segments are parallel
        /// </summary>
        public void DrawAngleDim(object P1, object P2, object P3, object P4, TDimStyle DimStyle)
        {
            P1 = CF.ToPointF(P1);
            P2 = CF.ToPointF(P2);
            P3 = CF.ToPointF(P3);
            P4 = CF.ToPointF(P4);

            if(GO.GetIntersection((PointF)P1, (PointF)P2, (PointF)P3, (PointF)P4, out PointF Center))
            {
                Operations.Add(new GO_AngleDim(Center, (PointF)P1, (PointF)P3, null, DimStyle));
            }
        }
        /// <summary>
        /// Adds an angle dimension with specified style containing a user text, between segment from intersection of P1P2 P3P4 to P1 and from intersection of P1P2 P3P4 to P3
        /// Pts may be expressed as PointF object or as a two-element double array        
        /// Ignored if segments are parallel
        /// </summary>
        public void DrawAngleDim(object P1, object P2, object P3, object P4, string UserText, TDimStyle DimStyle)
        {
            P1 = CF.ToPointF(P1);
            P2 = CF.ToPointF(P2);
            P3 = CF.ToPointF(P3);
            P4 = CF.ToPointF(P4);

            if(GO.GetIntersection((PointF)P1, (PointF)P2, (PointF)P3, (PointF)P4, out PointF Center))
            {
                Operations.Add(new GO_AngleDim(Center, (PointF)P1, (PointF)P3, UserText, DimStyle));
            }
        }




        /// <summary>
        /// Draws horizontal chain dimensions.  
        /// < = arrows are reversed  
        /// Points may be expressed as a list of PointF and/or two-element double arrays
        /// </summary>
        public void DrawChainDimX(IList Points)
        {
            DrawChainDimX(Points, null, DefaultDimStyle);
        }
        /// <summary>
        /// Draws horizontal chain dimensions with a user text
        ///Points may be expressed as a list of PointF and/or two-element double arrays
        /// </summary>
        public void DrawChainDimX(IList Points, string UserText)
        {
            DrawChainDimX(Points, UserText, DefaultDimStyle);
        }
        /// <summary>
        /// Draws horizontal chain dimensions with specified style.  
        /// < = arrows are reversed  
        ///Points may be expressed as a list of PointF and/or two-element double arrays
        /// </summary>
        public void DrawChainDimX(IList Points, TDimStyle DimStyle)
        {
            DrawChainDimX(Points, null, DimStyle);
        }
        /// <summary>
        /// Draws horizontal chain dimensions with specified style, and an user text.  
        /// < = arrows are reversed  
        ///Points may be expressed as a list of PointF and/or two-element double arrays
        /// </summary>
        public void DrawChainDimX(IList Points, string UserText, TDimStyle DimStyle)
        {
            // Points are sorted so that only neighbours need comparing. Among points with the same
            // X, the one with the smallest Y comes first and is the one kept.
            List<PointF> P = CF.ToPointF(Points).OrderBy(Pt => Pt.X).ThenBy(Pt => Pt.Y).ToList();

            int i = 1;
            while (i < P.Count)
            {
                // Points closer than 0.01 in X, after multiplying by DimStyle.Scale, are merged so
                // that no zero-length chain segment is produced. Example: with Scale 100, points
                // 0.00005 apart give 0.005 and the second point is dropped.
                if (DimStyle.Scale * Math.Abs(P[i - 1].X - P[i].X) < 0.01)           //Thats = doesnt work in CF.Compare if points are not calculated (translated, scaled, rotated....)
                {
                    P.RemoveAt(i);
                }
                else
                {
                    // The index only advances when nothing was removed, because a removal shifts
                    // the next point into slot i.
                    i++;       //i+1 devo passarmi anche gli elem che non ho tolto
                }
            }
            // Chain X dimensions never pass the reversed flag, since the points are already sorted
            // ascending.
            Operations.Add(new GO_DimX(P, UserText, DimStyle, false));
        }




        /// <summary>
        /// Draws vertical chain dimensions.  
        /// < = arrows are reversed  
        /// Points may be expressed as a list of PointF and/or two-element double arrays
        /// </summary>
        public void DrawChainDimY(IList Points)
        {
            DrawChainDimY(Points, null, DefaultDimStyle, false);
        }
        /// <summary>
        /// Draws vertical chain dimensions.  
        /// Points may be expressed as a list of PointF and/or two-element double arrays
        /// </summary>
        public void DrawChainDimY(IList Points, bool Reverse)
        {
            DrawChainDimY(Points, null, DefaultDimStyle, Reverse);
        }
        /// <summary>
        /// Draws vertical chain dimensions with a user text
        /// Points may be expressed as a list of PointF and/or two-element double arrays
        /// </summary>
        public void DrawChainDimY(IList Points, string UserText)
        {
            DrawChainDimY(Points, UserText, DefaultDimStyle, false);
        }
        /// <summary>
        /// Draws vertical chain dimensions with specified style.  
        /// < = arrows are reversed  
        ///Points may be expressed as a list of PointF and/or two-element double arrays
        /// </summary>
        public void DrawChainDimY(IList Points, TDimStyle DimStyle)
        {
            DrawChainDimY(Points, null, DimStyle, false);
        }
        /// <summary>
        /// Draws vertical chain dimensions with specified style and an user text. 
        /// < = arrows are reversed
        ///Points may be expressed as a list of PointF and/or two-element double arrays
        /// </summary>
        public void DrawChainDimY(IList Points, string UserText, TDimStyle DimStyle)
        {
            DrawChainDimY(Points, UserText, DimStyle, false);
        }
        /// <summary>
        /// Draws vertical chain dimensions with specified style and an user text        
        /// Points may be expressed as a list of PointF and/or two-element double arrays
        ///Reverse = true => dimensions on right
        /// </summary>
        public void DrawChainDimY(IList Points, string UserText, TDimStyle DimStyle, bool Reverse)
        {

            // Sign flips the secondary X order. With Reverse false, the point with the largest X
            // among equal Y sorts first and is the one kept. With Reverse true, the smallest X is
            // kept.
            int Sign = Reverse ? 1 : -1;
            List<PointF> P = CF.ToPointF(Points).OrderBy(Pt => Pt.Y).ThenBy(Pt => Pt.X * Sign).ToList();
            int i = 1;
            while (i < P.Count)
            {
                // This uses the same 0.01 merge threshold as the X chain, applied to Y scaled by
                // DimStyle.Scale.
                if (DimStyle.Scale * Math.Abs(P[i - 1].Y - P[i].Y) < 0.01)           //Thats = doesnt work in CF.Compare if points are not calculated (translated, scaled, rotated....)
                {
                    P.RemoveAt(i);
                }
                else
                {
                    i++;       //i+1 devo passarmi anche gli elem che non ho tolto
                }
            }


            // Reverse is passed through, and it also decides which side the dimensions are drawn
            // on.
            Operations.Add(new GO_DimY(P, UserText, DimStyle, Reverse));
        }



        /// <summary>
        /// Use Environment.NewLine to break the line.            
        /// Start and End may be expressed as PointF object or as a two-element double array        
        /// Add leading and trailing space to the text depending on the angle
        /// </summary>
        public void DrawLeader(object Start, object End, string Text)
        {
            PointF StartPoint = CF.ToPointF(Start);
            PointF EndPoint = CF.ToPointF(End);

            //Lato in cui disegnare l'elemento grafico in caption 
            if (EndPoint.X > StartPoint.X)
            {
                Operations.Add(new GO_Caption(StartPoint, EndPoint, Text, ContentAlignment.BottomLeft, DefaultDimStyle));
            }
            else
            {
                Operations.Add(new GO_Caption(StartPoint, EndPoint, Text, ContentAlignment.BottomRight, DefaultDimStyle));
            }
        }
        /// <summary>
        /// Use Environment.NewLine to break the line.  
        /// Start and End may be expressed as PointF object or as a two-element double array    
        /// Add leading and trailing space to the text depending on the angle
        /// </summary>
        public void DrawLeader(object Start, object End, string Text, ContentAlignment Alignment)
        {
            Operations.Add(new GO_Caption(CF.ToPointF(Start), CF.ToPointF(End), Text, Alignment, DefaultDimStyle));
        }
        /// <summary>
        /// Use Environment.NewLine to break the line.    
        /// Start and End may be expressed as PointF object or as a two-element double array    
        /// Add leading and trailing space to the text depending on the angle
        /// </summary>
        public void DrawLeader(object Start, object End, string Text, ContentAlignment Alignment, TDimStyle DimStyle)
        {
            Operations.Add(new GO_Caption(CF.ToPointF(Start), CF.ToPointF(End), Text, Alignment, DimStyle));
        }



        /// <summary>
        /// Use default style.        
        /// Start and End may be expressed as PointF object or as a two-element double array    
        /// </summary>
        public void DrawArrow(object Start, object End)
        {
            Operations.Add(new GO_Arrow(CF.ToPointF(Start), CF.ToPointF(End), DefaultDimStyle.DimArrowShape, DefaultDimStyle.CaptionArrowSize, DefaultDimStyle.Pen));
        }
        /// <summary>
        /// Start and End may be expressed as PointF object or as a two-element double array    
        /// </summary>
        public void DrawArrow(object Start, object End, eArrowShape ArrowShape, double ArrowSize)
        {
            Operations.Add(new GO_Arrow(CF.ToPointF(Start), CF.ToPointF(End), ArrowShape, (float)ArrowSize, DefaultDimStyle.Pen));
        }
        /// <summary>
        /// Start and End may be expressed as PointF object or as a two-element double array    
        /// </summary>
        public void DrawArrow(object Start, object End, eArrowShape ArrowShape, double ArrowSize, Pen P)
        {
            Operations.Add(new GO_Arrow(CF.ToPointF(Start), CF.ToPointF(End), ArrowShape, (float)ArrowSize, P));
        }


        /// <summary>
        /// Draws an image saved within Equation; location is equally or bottom left corner; Z-scaling is not allowed
        /// </summary>
        public void DrawImage(string ImageName, double X, double Y)
        {
            // When Images is null the call is skipped without error and nothing is recorded.
            if (Images != null)           //Può essere null x i contenitori dinamici interni ai contenuti di un contenitore dinamico non sdraiato (non dovrebbe accadere...)
            {
                Image Img = Images.GetImage(ImageName).IMG;
                // Without explicit sizes the image is recorded at its pixel width and height.
                Operations.Add(new GO_Image(Img, (float)X, (float)Y, Img.Width, Img.Height));
            }
        }
        /// <summary>
        /// Draws an image saved within Equation using the specified sizes; location is equally or bottom left corner
        /// </summary>
        public void DrawImage(string ImageName, double X, double Y, double Width, double Height)
        {
            if (Images != null)           //Può essere null x i contenitori dinamici interni ai contenuti di un contenitore dinamico non sdraiato (non dovrebbe accadere...)
            {
                Image Img = Images.GetImage(ImageName).IMG;
                Operations.Add(new GO_Image(Img, (float)X, (float)Y, (float)Width, (float)Height));
            }
        }


        /// <summary>
        /// Clip mustn't have UCSGroups!       
        /// </summary>
        public void SetClip(double X1, double Y1, double X2, double Y2)
        {
            Operations.Add(new GO_Clip(Convert.ToSingle(X1), Convert.ToSingle(Y1), Convert.ToSingle(X2), Convert.ToSingle(Y2)));
        }
        /// <summary>
        /// Points may be expressed as PointF object or as as a two-element double array       
        /// </summary>
        public void SetClip(object Point1, object Point2)
        {
            PointF Pt1 = CF.ToPointF(Point1);
            PointF Pt2 = CF.ToPointF(Point2);
            Operations.Add(new GO_Clip(Pt1.X, Pt1.Y, Pt2.X, Pt2.Y));
        }
        /// <summary>
        /// Clears all previousli set clips      
        /// </summary>
        public void ResetClip()
        {
            // A clip with all coordinates zero is the value that clears the previous clips.
            Operations.Add(new GO_Clip(0, 0, 0, 0));
        }


        public void RotateUCS(double Angle)
        {
            Operations.Add(new GO_RotateUCS((float)Angle));
        }
        public void MoveUCS(double NewX0, double NewY0)
        {
            Operations.Add(new GO_MoveUCS((float)NewX0, (float)NewY0));
        }
        public void ScaleUCS(double ZoomX, double ZoomY)
        {
           
            Operations.Add(new GO_ScaleUCS((float)ZoomX, (float)ZoomY));
        }
        public void SaveUCS(int Index)      //Salvo per poi ripristinare successivamente
        {
            // Only an operation is recorded here. It holds this instance so that the UCS
            // dictionary is written while the operations are being replayed, in recorded order.
            Operations.Add(new GO_SaveUCS(this, Index));
        }
        public void LoadUCS(int Index)
        {
            // Loading takes effect during replay, so it must come after the matching SaveUCS in
            // the operation list.
            Operations.Add(new GO_LoadUCS(this, Index));
        }




        #endregion





    }
}
