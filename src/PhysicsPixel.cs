/*
 * Turns a texture into a set of squares that can be pushed away from a point and then ease back to
 * their home positions. newPixelGroup makes one square for each texel with nonzero alpha and lays
 * the squares on a grid centred on a point. Callers push squares with applyPush. Each Draw call
 * first moves the square one easing step toward its home and then draws it, so the return speed
 * depends on how often Draw runs.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace FastIntro2012
{
    class PhysicsPixel
    {
        public int sensitivity;
        Vector2 originalPosition;
        public Vector2 position;

        Color color;
        int size;
        float speed;
        bool isTouched;
        public bool returnHome;

        public Vector2 cell;

        public bool ignorePush;

        public PhysicsPixel(Vector2 position, Vector2 cell, Color color , int size)
        {
            this.cell = cell;
            // Home is the group's corner plus the cell scaled by size: for example, corner
            // (100,50), cell (2,3) and size 4 give (108,62).
            this.originalPosition = new Vector2(position.X + cell.X * size, position.Y + cell.Y * size);
            this.position = this.originalPosition;
            this.color = color;
            this.size = size;
            this.speed = 0.05f;
            this.sensitivity = 20;
            this.isTouched = false;
            this.returnHome = true;
            this.ignorePush = false;
        }

        internal void Update(GameTime gameTime)
        {
        }

        void returnToOrigin()
        {
            if (returnHome)
            {
                float distanceToOrigin = Vector2.Distance(position, originalPosition);
                // A lerp by a fixed fraction only gets closer and never lands, so the square snaps
                // home once it is within 0.2.
                if (distanceToOrigin > 0.2f)
                {
                    // A square that has been pushed eases back at half the rate, moving 0.025 of
                    // the gap per call instead of 0.05.
                    position = Vector2.Lerp(position, originalPosition, isTouched ? speed / 2 : speed);
                }
                else
                {
                    position = originalPosition;
                }
            }
        }

        public bool applyPush(Vector2 pushPosition, Vector2 dir)
        {
            float distance = Vector2.Distance(position, pushPosition);
            // The reach is twice the sensitivity. Past one sensitivity, the factor (sensitivity -
            // distance) is negative, so the offset points opposite to dir plus away.
            if(distance < sensitivity * 2)
            {
                Vector2 away = new Vector2(position.X - pushPosition.X, position.Y - pushPosition.Y);
                // A square sitting exactly on the push point has no direction away from it, and
                // normalizing the zero vector would give NaN, so it is left at zero.
                if (away != Vector2.Zero)
                    away.Normalize();
                float x = (sensitivity - distance) * (dir.X + away.X) * 2;
                float y = (sensitivity - distance) * (dir.Y + away.Y) * 2;

                // Only 5% of the offset is applied per call, so a push held over many frames moves
                // the square further.
                position = Vector2.Lerp(position, new Vector2(position.X + x, position.Y + y), speed);
                
                this.isTouched = true;
                
                return true;
            }

            return false;
        }

        internal void Draw(ImprovedSpriteBatch spriteBatch)
        {
             returnToOrigin();
             Rectangle r = new Rectangle((int)this.position.X, (int)this.position.Y, size, size);
             spriteBatch.DrawRect(r, color);
        }

        internal void Randomize(int width, int height)
        {
            int y = height / 4;
            int x = width / 4;

            Random random = new Random( Convert.ToInt32(DateTime.Now.Millisecond * position.X * position.Y + y/x));
            position.X += random.Next(-x, x);
            position.Y += random.Next(-y, y);
        }

        internal static List<PhysicsPixel> newPixelGroup(Texture2D texture, Vector2 center, int pixelSize , Color color)
        {
            List<PhysicsPixel> returnList = new List<PhysicsPixel>();
            // Integer division happens before scaling: a width of 5 and pixelSize 4 give 2*4=8
            // left of center.
            Vector2 position = new Vector2(center.X - texture.Width / 2 * pixelSize , center.Y - texture.Height / 2 * pixelSize);
            for (int x = 0; x < texture.Width; x++)
            {
                for (int y = 0; y < texture.Height; y++)
                {
                    Color texelColor = ImprovedSpriteBatch.GetPixelFromTexture(texture,new Point(x,y));
                    if (texelColor.A > 0)
                    {
                        // Transparent means no override, so the three-argument overload keeps each
                        // texel's own colour.
                        bool useThisColor = color != Color.Transparent;

                        PhysicsPixel p = new PhysicsPixel(position, new Vector2(x, y), useThisColor ? color : texelColor, pixelSize);
                        // Group squares react within 80 pixels, because the reach is twice 40.
                        p.sensitivity = 40;
                        returnList.Add(p);
                    }
                }
            }
            return returnList;
        }


        internal static List<PhysicsPixel> newPixelGroup(Texture2D texture, Vector2 center, int pixelSize)
        {
            return newPixelGroup(texture, center, pixelSize , Color.Transparent);
        }

        internal void Destroy()
        {
           
        }

        /// <summary>
        /// Only the home changes, and later Draw calls ease the square toward it.
        /// </summary>
        internal void setOrigin(Vector2 pos)
        {
            this.originalPosition = pos;
        }
    }
}
