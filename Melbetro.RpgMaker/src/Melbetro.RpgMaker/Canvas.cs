/*
 * Draws lines, rectangles and sprites given in world coordinates onto a Graphics surface, shifting
 * every point by Offset on the way to the screen. SetGraphics must be called before any draw
 * method, because each one draws through the stored surface. A sprite is placed by a reference
 * point and an edge: these are first turned into the sprite's top-left corner in the world, and
 * that corner is then shifted to the screen.
 */
using System;
using System.Drawing;
using Melbetro;

namespace Melbetro.RpgMaker
{
    public class Canvas
    {
        #region Data                                                           //

        /// <summary>
        /// Target surface for every draw call; it stays null until SetGraphics runs.
        /// </summary>
        Graphics g;

        /// <summary>
        /// Added to world points to get screen points; ScreenToWorld subtracts it, so the two
        /// conversions undo each other.
        /// </summary>
        public Point Offset;

        #endregion                                                             //

        #region Methods                                                        //

        public void SetGraphics(Graphics g)
        {
            this.g = g;
        }

        public Point WorldToScreen(Point p)
        {
            return new Point(p.X + Offset.X, p.Y + Offset.Y);
        }

        public Point ScreenToWorld(Point p)
        {
            return new Point(p.X - Offset.X, p.Y - Offset.Y);
        }

        public void DrawLine(Pen p, Point a, Point b)
        {
            g.DrawLine(p, WorldToScreen(a), WorldToScreen(b));
        }

        public void DrawSprite(Sprite s, Point referencePoint, ReferenceEdge edge)
        {
            g.DrawSprite(WorldToScreen(ReferencePointToDestPoint(referencePoint, edge, s.SrcRect.Size)), s);
        }

        /// <summary>
        /// Moves the reference point back by part of the sprite size so that the chosen edge lands
        /// on it. Halves use integer division, so a 33-wide sprite anchored at Center or Top with x
        /// 100 starts at x 84 (100 - 16).
        /// </summary>
        private Point ReferencePointToDestPoint(Point p, ReferenceEdge edge, Size size)
        {
            switch (edge)
            {
                case ReferenceEdge.TopLeft: return p;

                case ReferenceEdge.Top: return new Point(p.X - size.Width / 2, p.Y);
                case ReferenceEdge.TopRight: return new Point(p.X - size.Width, p.Y);

                case ReferenceEdge.Left: return new Point(p.X, p.Y - size.Height / 2);
                case ReferenceEdge.Center: return new Point(p.X - size.Width / 2, p.Y - size.Height / 2);
                case ReferenceEdge.Right: return new Point(p.X - size.Width, p.Y - size.Height / 2);

                case ReferenceEdge.BottomLeft: return new Point(p.X, p.Y - size.Height);
                case ReferenceEdge.Bottom: return new Point(p.X - size.Width / 2, p.Y - size.Height);
                case ReferenceEdge.BottomRight: return new Point(p.X - size.Width, p.Y - size.Height);

                default: throw new NotImplementedException();
            }
        }

        public void DrawRectangle(Pen p, Rectangle rect)
        {
            // Only the corner is shifted; the width and height pass through unchanged.
            g.DrawRectangle(p, new Rectangle(WorldToScreen(rect.Location), rect.Size));
        }

        #endregion                                                             //
    }
}
