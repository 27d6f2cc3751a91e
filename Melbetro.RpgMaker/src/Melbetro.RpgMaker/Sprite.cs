/*
 * Pairs an image with a source rectangle and draws that region unscaled at a destination point.
 * The destination rectangle takes the source size, so one source pixel maps to one target pixel.
 */
using System.Drawing;
using Melbetro;

namespace Melbetro.RpgMaker
{
    public struct Sprite
    {
        #region Data                                                           //

        public readonly Image Image;
        public readonly Rectangle SrcRect;

        #endregion                                                             //

        #region Constructors                                                   //

        public Sprite(Image image, Rectangle srcRect)
        {
            this.Image = image;
            this.SrcRect = srcRect;
        }

        #endregion                                                             //
    }

    public static class Exts_Sprite
    {
        #region Methods                                                        //

        public static void DrawSprite(this Graphics g, Point dest, Sprite sprite)
        {
            var destRect = new Rectangle(dest, sprite.SrcRect.Size);
            // GraphicsUnit.Pixel makes SrcRect be read in image pixels.
            g.DrawImage(sprite.Image, destRect, sprite.SrcRect, GraphicsUnit.Pixel);
        }

        #endregion                                                             //
    }
}
