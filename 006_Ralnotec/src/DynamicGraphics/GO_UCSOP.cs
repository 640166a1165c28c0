/*
 * Operations that change the coordinate system instead of drawing. Each one does the same step in
 * GetSize and in Draw, so the sizing pass and the drawing pass see the same sequence of
 * transforms. Rotate, move and scale change the matrix they are given, save stores a copy of it in
 * the drawing's UCS table under an index, and load makes a copy of a stored entry the drawing's
 * current matrix.
 */
namespace Ralnotec.DynamicGraphics
{
    /// <summary>This class saves the actual UCS in TGraphics</summary>
    class GO_SaveUCS : TGraphicsOp
    {
        TGraphics Gr;
        int Index;

        public GO_SaveUCS(TGraphics _Gr, int _Index)
        {
            Gr = _Gr;
            Index = _Index;
        }

        internal override void GetSize(System.Drawing.Graphics G, TTransformMatrix TM, TBlockSize Rect)
        {
            // A clone is stored, so later rotate, move or scale steps on TM leave the saved system
            // unchanged.
            Gr.UCS[Index] = TM.Clone();
        }

        internal override void Draw(System.Drawing.Graphics G, TTransformMatrix TM)
        {
            Gr.UCS[Index] = TM.Clone();
        }
    }

    /// <summary>This class loads the UCS saved in TGraphics</summary>
    class GO_LoadUCS : TGraphicsOp
    {
        TGraphics Gr;
        int Index;

        public GO_LoadUCS(TGraphics _Gr, int _Index)
        {
            Gr = _Gr;
            Index = _Index;
        }

        internal override void GetSize(System.Drawing.Graphics G, TTransformMatrix TM, TBlockSize Rect)
        {
            // An index that was never saved is skipped silently, so a load that runs before its
            // matching save leaves the current matrix as it is. The clone keeps the stored entry
            // unchanged for repeated loads.
            if (Gr.UCS.ContainsKey(Index))
                Gr.TM = Gr.UCS[Index].Clone();
        }

        internal override void Draw(System.Drawing.Graphics G, TTransformMatrix TM)
        {
            if (Gr.UCS.ContainsKey(Index))
                Gr.TM = Gr.UCS[Index].Clone();
        }
    }

    ///<summary>This class rotates the UCS</summary>
    class GO_RotateUCS : TGraphicsOp
    {
        float Angle;

        public GO_RotateUCS(float _Angle)
        {
            Angle = _Angle;
        }

        internal override void GetSize(System.Drawing.Graphics G, TTransformMatrix TM, TBlockSize Rect)
        {
            // The angle is passed negated: GO_RotateUCS(30) calls Rotate(-30).
            TM.Rotate(-Angle);
        }

        internal override void Draw(System.Drawing.Graphics G, TTransformMatrix TM)
        {
            TM.Rotate(-Angle);
        }
    }

    /// <summary>This class moves the UCS</summary>
    class GO_MoveUCS : TGraphicsOp
    {
        float dX, dY;

        public GO_MoveUCS(float _dX, float _dY)
        {
            dX = _dX;
            dY = _dY;
        }

        internal override void GetSize(System.Drawing.Graphics G, TTransformMatrix TM, TBlockSize Rect)
        {
            // The matrix passed in is changed in place, so the shift applies to every later
            // operation that uses the same matrix.
            TM.Move(dX, dY);
        }

        internal override void Draw(System.Drawing.Graphics G, TTransformMatrix TM)
        {
            TM.Move(dX, dY);
        }
    }

    ///<summary>This class scales the UCS</summary>
    class GO_ScaleUCS : TGraphicsOp
    {
        float sX, sY;

        public GO_ScaleUCS(float _sX, float _sY)
        {
            sX = _sX;
            sY = _sY;
        }

        internal override void GetSize(System.Drawing.Graphics G, TTransformMatrix TM, TBlockSize Rect)
        {
            // Scales the matrix passed in, in place, with separate factors for X and Y.
            TM.Scale(sX, sY);
        }

        internal override void Draw(System.Drawing.Graphics G, TTransformMatrix TM)
        {
            TM.Scale(sX, sY);
        }
    }
}
