/*
 * Each Icon is one fading, drifting sprite. Update lowers Fade from its starting 255 at a rate set
 * by FadeModifier and moves Position.X by ModifyX per elapsed millisecond. It clears Active once
 * Fade reaches zero or below.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace FastIntro2012
{
    public class Icon
    {
        bool active;
        public bool Active
        {
            get { return active; }
            set { active = value; }
        }

        float fadeModifier;
        public float FadeModifier
        {
            get { return fadeModifier; }
            set { fadeModifier = value; }
        }

        float modifyX;
        public float ModifyX
        {
            get { return modifyX; }
            set { modifyX = value; }
        }

        Vector2 position;
        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }

        float fade;
        public float Fade
        {
            get { return fade; }
            set { fade = value; }
        }

        int graphicsId = 0;
        public int GraphicsId
        {
            get { return graphicsId; }
            set { graphicsId = value; }
        }

        public Icon()
        {
            active = true;
            fadeModifier = 1.0f;
            fade = 255;
            modifyX = 0;
        }

        public void Initialize()
        {

        }

        public void Update(GameTime gameTime)
        {
            // For a 16 ms frame and FadeModifier 1, fade drops by 1.6, so a full fade from 255
            // takes about 160 such frames.
            fade -= gameTime.ElapsedGameTime.Milliseconds / 10.0f * fadeModifier;
            position.X += gameTime.ElapsedGameTime.Milliseconds * modifyX;
            // Once Fade reaches zero, Active stays false, but later calls still keep lowering fade
            // and moving the position.
            if (fade <= 0)
                Active = false;

        }

    }
}
