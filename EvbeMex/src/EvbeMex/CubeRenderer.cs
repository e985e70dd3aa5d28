/*
 * Paints the six sides of a cube as flat 3x3 grids of coloured squares on a Graphics surface.
 * DrawCube and DrawHighlightedCube each fetch the six sides from the Cube and pass each one to
 * drawSide, along with the top-left point of its target rectangle. drawSide walks the nine faces
 * row by row and calls drawFace for each cell at its offset. drawFace paints an inset rounded
 * background and then a solid square of the face colour over it. A single selected flag runs
 * through both helpers: it picks full or muted face colours and a black or fixed RGB background.
 * Cell size comes only from the top rectangle's height, so all six grids share one size.
 */
using System;
using System.Drawing;
using RubixCube;
using RubixCube.Utils;

namespace EvbeMex
{
    /// <summary>
    /// Holds no fields, so every draw call works only from its arguments.
    /// </summary>
    public sealed class CubeRenderer
    {
        public CubeRenderer()
        {

        }

        #region Draw Cubes
        /// <summary>
        /// Draw Square Cube
        /// We do this by the six faces: Top, Left, Front, Right, Back, Bottom
        /// </summary>
        /// <param name="grphs">Graph to Draw too</param>
        /// <param name="theCube">The Cube</param>
        /// <param name="top">Top of Cube Display</param>
        /// <param name="left">Left of Cube Display</param>
        /// <param name="front">Front of Cube Display</param>
        /// <param name="right">right of Cube Display</param>
        /// <param name="back">back of Cube Display</param>
        /// <param name="bottom">Bottom of Cube Display</param>

        public void DrawCube(Graphics grphs, Cube theCube, Rectangle top, Rectangle left,
                                    Rectangle front, Rectangle right,
                                    Rectangle back, Rectangle bottom)
        {
            // Cell size is a third of the top rectangle's height, using integer division: a height
            // of 90 gives 30-pixel cells, while 100 gives 33 and leaves one pixel unused. Only the
            // Location of the other five rectangles is read, so their sizes have no effect on the
            // drawing.
            int size = top.Size.Height / 3;

            // Every side is drawn with selected true, so all six get full colours and a black cell
            // background.
            drawSide(grphs, theCube.GetSide(SidePosition.Top), top.Location, size, true);
            drawSide(grphs, theCube.GetSide(SidePosition.Left), left.Location, size, true);
            drawSide(grphs, theCube.GetSide(SidePosition.Front), front.Location, size, true);
            drawSide(grphs, theCube.GetSide(SidePosition.Right), right.Location, size, true);
            drawSide(grphs, theCube.GetSide(SidePosition.Back), back.Location, size, true);
            drawSide(grphs, theCube.GetSide(SidePosition.Bottom), bottom.Location, size, true);
        }

        /// <summary>
        /// Draws the same six sides as DrawCube, but only the side equal to solvingFace is drawn
        /// selected; the rest get muted colours and the alternate background. When solvingFace is
        /// null, Equals on the empty nullable returns false against each boxed SidePosition, so all
        /// six sides come out muted.
        /// </summary>
        public void DrawHighlightedCube(Graphics grphs, Cube theCube, Rectangle top, Rectangle left, Rectangle front, 
                             Rectangle right, Rectangle back, Rectangle bottom, SidePosition? solvingFace)
        {
            // Same cell-size rule as DrawCube: a third of top's height, rounded down, shared by
            // all six sides.
            int size = top.Size.Height / 3;

            if (solvingFace.Equals(SidePosition.Top))
            {
                drawSide(grphs, theCube.GetSide(SidePosition.Top), top.Location, size, true);
            }
            else
            {
                drawSide(grphs, theCube.GetSide(SidePosition.Top), top.Location, size, false);
            }

            if (solvingFace.Equals(SidePosition.Left))
            {
                drawSide(grphs, theCube.GetSide(SidePosition.Left), left.Location, size, true);
            }
            else
            {
                drawSide(grphs, theCube.GetSide(SidePosition.Left), left.Location, size, false);
            }

            if (solvingFace.Equals(SidePosition.Front))
            {
                drawSide(grphs, theCube.GetSide(SidePosition.Front), front.Location, size, true);
            }
            else
            {
                drawSide(grphs, theCube.GetSide(SidePosition.Front), front.Location, size, false);
            }

            if (solvingFace.Equals(SidePosition.Right))
            {
                drawSide(grphs, theCube.GetSide(SidePosition.Right), right.Location, size, true);
            }
            else
            {
                drawSide(grphs, theCube.GetSide(SidePosition.Right), right.Location, size, false);
            }

            if (solvingFace.Equals(SidePosition.Back))
            {
                drawSide(grphs, theCube.GetSide(SidePosition.Back), back.Location, size, true);
            }
            else
            {
                drawSide(grphs, theCube.GetSide(SidePosition.Back), back.Location, size, false);
            }

            if (solvingFace.Equals(SidePosition.Bottom))
            {
                drawSide(grphs, theCube.GetSide(SidePosition.Bottom), bottom.Location, size, true);
            }
            else
            {
                drawSide(grphs, theCube.GetSide(SidePosition.Bottom), bottom.Location, size, false);
            }
        }

        #region Draw
        #region Grid Version       
        /// <summary>
        /// Draws a side
        /// </summary>
        private void drawSide(Graphics grphs, Side theSide, Point xy, int sqrSize, bool selected)
        {
            //There are 9 faces, but we will have the upper base be our coordinates
            //Draw each face: 0->8
            //For each face, draw 2 rectangles, one solid, one is the border
            Color colour;

            // Cells are laid out row by row from xy, with column c and row r at xy plus
            // (c*sqrSize, r*sqrSize). With sqrSize 30 and xy (10,10), UpLeft starts at (10,10),
            // Centre at (40,40) and DownRight at (70,70), so one side covers 90 by 90 pixels.
            if (selected)
            {
                colour = ColorHelper.GetColour(theSide.GetFace(FacePosition.UpLeft).Colour);
            }
            else
            {
                colour = ColorHelper.GetMutedColour(theSide.GetFace(FacePosition.UpLeft).Colour);
            }
            // selected is passed on as well, so one flag sets both the face colour chosen above
            // and the cell background chosen in drawFace.
            drawFace(grphs, colour, xy, sqrSize, selected);

            if (selected)
            {
                colour = ColorHelper.GetColour(theSide.GetFace(FacePosition.Up).Colour);
            }
            else
            {
                colour = ColorHelper.GetMutedColour(theSide.GetFace(FacePosition.Up).Colour);
            }
            drawFace(grphs, colour, new Point(xy.X + sqrSize, xy.Y), sqrSize, selected);

            if (selected)
            {
                colour = ColorHelper.GetColour(theSide.GetFace(FacePosition.UpRight).Colour);
            }
            else
            {
                colour = ColorHelper.GetMutedColour(theSide.GetFace(FacePosition.UpRight).Colour);
            }
            drawFace(grphs, colour, new Point(xy.X + 2 * sqrSize, xy.Y), sqrSize, selected);

            if (selected)
            {
                colour = ColorHelper.GetColour(theSide.GetFace(FacePosition.Left).Colour);
            }
            else
            {
                colour = ColorHelper.GetMutedColour(theSide.GetFace(FacePosition.Left).Colour);
            }
            drawFace(grphs, colour, new Point(xy.X, xy.Y + sqrSize), sqrSize, selected);

            if (selected)
            {
                colour = ColorHelper.GetColour(theSide.GetFace(FacePosition.Centre).Colour);
            }
            else
            {
                colour = ColorHelper.GetMutedColour(theSide.GetFace(FacePosition.Centre).Colour);
            }
            drawFace(grphs, colour, new Point(xy.X + sqrSize, xy.Y + sqrSize), sqrSize, selected);

            if (selected)
            {
                colour = ColorHelper.GetColour(theSide.GetFace(FacePosition.Right).Colour);
            }
            else
            {
                colour = ColorHelper.GetMutedColour(theSide.GetFace(FacePosition.Right).Colour);
            }
            drawFace(grphs, colour, new Point(xy.X + 2 * sqrSize, xy.Y + sqrSize), sqrSize, selected);

            if (selected)
            {
                colour = ColorHelper.GetColour(theSide.GetFace(FacePosition.DownLeft).Colour);
            }
            else
            {
                colour = ColorHelper.GetMutedColour(theSide.GetFace(FacePosition.DownLeft).Colour);
            }
            drawFace(grphs, colour, new Point(xy.X, xy.Y + 2 * sqrSize), sqrSize, selected);

            if (selected)
            {
                colour = ColorHelper.GetColour(theSide.GetFace(FacePosition.Down).Colour);
            }
            else
            {
                colour = ColorHelper.GetMutedColour(theSide.GetFace(FacePosition.Down).Colour);
            }
            drawFace(grphs, colour, new Point(xy.X + sqrSize, xy.Y + 2 * sqrSize), sqrSize, selected);

            if (selected)
            {
                colour = ColorHelper.GetColour(theSide.GetFace(FacePosition.DownRight).Colour);
            }
            else
            {
                colour = ColorHelper.GetMutedColour(theSide.GetFace(FacePosition.DownRight).Colour);
            }
            drawFace(grphs, colour, new Point(xy.X + 2 * sqrSize, xy.Y + 2 * sqrSize), sqrSize, selected);
        }

        /// <summary>
        /// Actual Part that draws a face at a specific location
        /// </summary>
        private void drawFace(Graphics grphs, Color colour, Point xy, int sqrSize, bool selected)
        {
            //Draw border of square
            int border = 1;
            // The background colour depends only on selected: black when selected, otherwise a
            // fixed RGB value.
            Color bgColour;

            if (selected)
            {
                bgColour = Color.Black;
            }
            else
            {
                bgColour = Color.FromArgb(61, 91, 144);
            }
            // The background is inset by border on every side. With sqrSize 30 it starts one pixel
            // right of and below xy and is 28 by 28, so neighbouring cells sit two pixels apart.
            Rectangle rndRectBorder = new Rectangle(new Point(xy.X + border, xy.Y + border), 
                                                   new Size(sqrSize - 2 * border, sqrSize - 2 * border));
            // border is also passed as FillRoundedRectangle's first integer argument, and the same
            // colour is given for both colour parameters.
            ColorHelper.FillRoundedRectangle(grphs, border, rndRectBorder, bgColour, bgColour);

            //Fill with Face
            int fillSquareSize = sqrSize - border * 2;
            // The face colour is painted after the background, so it ends up on top. A new brush
            // is made for each cell and disposed once the fill is done.
            Brush bckgrndBrush = new SolidBrush(colour);
            // The fill square uses the same inset location and the same size, sqrSize minus two
            // borders, as the background rectangle above.
            Rectangle layBgCl = new Rectangle(new Point(xy.X + border, xy.Y + border), new Size(fillSquareSize, fillSquareSize));            
            grphs.FillRectangle(bckgrndBrush, layBgCl);
            bckgrndBrush.Dispose();
        }
        #endregion //Grid Version
        #endregion //Draw

        #endregion //Draw Cube

    }
}
