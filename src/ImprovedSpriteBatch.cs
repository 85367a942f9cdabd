using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace FastIntro2012
{
    /// <summary>
    /// An extended version of SpriteBatch with functions for line and rectangle drawing.
    /// </summary>
    public class ImprovedSpriteBatch : SpriteBatch
    {
        Texture2D blankTexture;

        /// <summary>
        /// Creates a new instance of the SpriteBatch.
        /// </summary>
        /// <param name="graphicsDevice">Your GraphicsDevice</param>
        public ImprovedSpriteBatch(GraphicsDevice graphicsDevice)
            : base(graphicsDevice)
        {
            // A single white pixel, so any colour passed to Draw tints it exactly and scaling
            // stretches it into lines or rectangles.
            blankTexture = new Texture2D(GraphicsDevice, 1, 1);
            blankTexture.SetData(new Color[] { Color.White });
        }

        /// <summary>
        /// Disposes the line-drawing block together with the SpriteBatch.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                blankTexture.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Returns a Texture2D representation of the line-drawing block.
        /// </summary>
        public Texture2D BlankTexture()
        {
            return blankTexture;
        }

        /// <summary>
        /// Draws a line of a specified width from one point to another.
        /// </summary>
        /// <param name="width">The width of the line.</param>
        /// <param name="x1">The x-coordinate of the first point.</param>
        /// <param name="y1">The y-coordinate of the first point.</param>
        /// <param name="x2">The x-coordinate of the second point.</param>
        /// <param name="y2">The y-coordinate of the second point.</param>
        /// <param name="color">The color of the line.</param>
        public void DrawLine(int width, float x1, float y1, float x2, float y2, Color color)
        {
            // Coordinates are truncated toward zero, so 2.9 becomes 2 and -0.5 becomes 0 before
            // drawing.
            DrawLine(width, (int)x1, (int)y1, (int)x2, (int)y2, color);
        }

        /// <summary>
        /// Draws a line of a specified width from one point to another.
        /// </summary>
        /// <param name="width">The width of the line.</param>
        /// <param name="x1">The x-coordinate of the first point.</param>
        /// <param name="y1">The y-coordinate of the first point.</param>
        /// <param name="x2">The x-coordinate of the second point.</param>
        /// <param name="y2">The y-coordinate of the second point.</param>
        /// <param name="color">The color of the line.</param>
        public void DrawLine(int width, int x1, int y1, int x2, int y2, Color color)
        {
            // The texture is rotated about its top-left corner, since the origin passed to Draw is
            // zero, so the line starts exactly at (x1, y1).
            float angle = (float)Math.Atan2(y2 - y1, x2 - x1);
            float length = Vector2.Distance(new Vector2(x1, y1), new Vector2(x2, y2));

            // Scaling the 1x1 texture by (length, width) gives a bar length pixels long and width
            // pixels thick, e.g. (0,0) to (3,4) gives a 5 by width bar.
            Draw(blankTexture, new Vector2(x1, y1), null, color, angle, Vector2.Zero, new Vector2(length, width), SpriteEffects.None, 0);
        }

        /// <summary>
        /// Draws a rectangle of a specified bound and color.
        /// </summary>
        /// <param name="rect">The bounds of the rectangle.</param>
        /// <param name="color">The color of the rectangle.</param>
        public void DrawRect(Rectangle rect, Color color)
        {
            Draw(blankTexture, rect, color);
        }

        public void DrawEllipse()
        {

        }

        /// <summary>
        /// Create some vertices and indices to make a screen-filling quad.  This is most useful for pixel shading.
        /// </summary>
        /// <param name="width">the width of the viewport.  Usually GraphicsDevice.Viewport.Width</param>
        /// <param name="height">the height of the viewport.  Usually GraphicsDevice.Viewport.Height</param>
        /// <param name="vertices">resulting vertices</param>
        /// <param name="indices">resulting indices</param>
        public static void FullscreenQuad(int width, int height, out VertexPositionTexture[] vertices, out int[] indices)
        {
            // Clamping to at least 1 keeps the divisions below from dividing by zero and keeps the
            // grid at least 2x2 vertices.
            width = Math.Max(1, width);
            height = Math.Max(1, height);

            // The post-increment divides by the original size, then adds one so there is a vertex
            // on each cell edge. A width of 4 gives u = 0.25 and five columns of vertices.
            float u = 1f / (width++);
            float v = 1f / (height++);
            vertices = new VertexPositionTexture[width * height];
            for (int x = 0; x < width; x++)
            {
                for (int y = 0; y < height; y++)
                {
                    vertices[x + y * width] = new VertexPositionTexture
                    {
                        Position = new Vector3
                        {  //arrange vertices into grid with cell sizes of 1 x 1
                            X = 2f * (x * u) - 1f, //range is from -1 to 1
                            Y = (2f * (y * v) - 1f) * -1f, //range is form -1 to 1, inverted for drawing
                            Z = 0 //depth is 0 for drawing, which is no depth.
                        },
                        TextureCoordinate = new Vector2
                        {  //range is from <0,0> to <1,1>
                            X = x * u,
                            Y = y * v
                        }
                    };
                }
            }

            // Each cell of the grid needs two triangles of three indices, e.g. a 2x2 vertex grid
            // gives one cell and 6 indices.
            indices = new int[(width - 1) * (height - 1) * 6];
            for (int currentIndex = 0, y = 0; y < height - 1; y++)
            {
                for (int x = 0; x < width - 1; x++)
                {
                    //these are just array positions!						
                    int bottomLeft = x + (y + 1) * width;
                    int bottomRight = (x + 1) + (y + 1) * width;
                    int topLeft = x + y * width;
                    int topRight = (x + 1) + y * width;

                    // Both triangles share the topLeft to bottomRight diagonal, and the corner
                    // order sets their winding, which matters for culling.
                    indices[currentIndex++] = topLeft;
                    indices[currentIndex++] = bottomRight;
                    indices[currentIndex++] = bottomLeft;
                    indices[currentIndex++] = topRight;
                    indices[currentIndex++] = bottomRight;
                    indices[currentIndex++] = topLeft;
                }
            }
        }

        internal static Color GetPixelFromTexture(Texture2D tex, Point pixel)
        {
            Color[] retVal = new Color[1];
            Rectangle pixelsToGet = new Rectangle(pixel.X, pixel.Y, 1, 1);
            // The texture must not be bound to the device when GetData is called, and reading back
            // one pixel at a time stalls the GPU.
            tex.GetData(0, pixelsToGet, retVal, 0, 1); //Retrieve our color values
            return retVal[0];
        }
    }
}
