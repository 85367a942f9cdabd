/*
 * Keeps a list of Icon sprites and a bank of textures that an icon's GraphicsId indexes into.
 * AddIcon appends icons, and Update advances every icon each frame. Draw renders each icon centred
 * on its position, with transparency, rotation and scale all taken from its Fade. Icons are not
 * removed when they go inactive; CleanIconList drops them. LoadContent has to fill the bank before
 * Draw runs, or the texture lookups go out of range.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace FastIntro2012
{
    public class IconHandler : DrawableGameComponent
    {
        /// <summary>
        /// Icons stay in the order they were added, so the most recently added one is last unless
        /// later removed.
        /// </summary>
        List<Icon> iconList = new List<Icon>();
        ///0 DEL
        ///1 FIN
        ///2 0
        ///3 1
        ///4 2
        ///5 3
        ///6 4
        ///7 5
        ///8 6
        ///9 7
        ///10 8
        ///11 9
        ///12 10
        ///13 11
        ///14 12
        ///15 13
        ///16 14
        ///17 15
        ///18 16
        ///19 17
        ///20 18
        ///21 19
        ///22 20
        ///23 21
        ///24 22
        ///25 23
        ///26 DEL FIN
        ///27 SO LONG
        List<Texture2D> iconTextureBank = new List<Texture2D>();

        public IconHandler(Game game)
            : base(game)
        {

        }

        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// gId must be a valid index into the texture bank; xmod is pixels moved per elapsed
        /// millisecond, and fademod scales the fade speed.
        /// </summary>
        public void AddIcon(int gId, Vector2 position, float xmod, float fademod)
        {
            Icon icon = new Icon();
            icon.GraphicsId = gId;
            icon.Position = position;
            icon.ModifyX = xmod;
            icon.FadeModifier = fademod;
            iconList.Add(icon);
        }

        /// <summary>
        /// Inactive icons cannot be removed inside the foreach, because changing the list during
        /// enumeration throws, so their indices are collected first.
        /// </summary>
        public void CleanIconList()
        {
            List<int> deleteIndices = new List<int>();
            int cnt = 0;
            foreach (Icon i in iconList)
            {
                if (!i.Active)
                    deleteIndices.Add(cnt);
                cnt++;
            }
            // Indices come out in ascending order; removing from the highest down keeps the lower
            // ones valid. For example, with inactive icons at 1 and 3, index 3 goes first, then 1.
            deleteIndices.Reverse();
            foreach (int i in deleteIndices)
                iconList.RemoveAt(i);
        }

        /// <summary>
        /// The order of these Add calls defines the GraphicsId numbers, so any insertion shifts
        /// every id after it.
        /// </summary>
        public void LoadContent()
        {
            iconTextureBank.Add(Game.Content.Load<Texture2D>("del"));
            iconTextureBank.Add(Game.Content.Load<Texture2D>("fin"));

            iconTextureBank.Add(Game.Content.Load<Texture2D>("0"));
            iconTextureBank.Add(Game.Content.Load<Texture2D>("1"));
            iconTextureBank.Add(Game.Content.Load<Texture2D>("2"));
            iconTextureBank.Add(Game.Content.Load<Texture2D>("3"));
            iconTextureBank.Add(Game.Content.Load<Texture2D>("4"));
            iconTextureBank.Add(Game.Content.Load<Texture2D>("5"));
            iconTextureBank.Add(Game.Content.Load<Texture2D>("6"));
            iconTextureBank.Add(Game.Content.Load<Texture2D>("7"));
            iconTextureBank.Add(Game.Content.Load<Texture2D>("8"));
            iconTextureBank.Add(Game.Content.Load<Texture2D>("9"));
            iconTextureBank.Add(Game.Content.Load<Texture2D>("10"));
            iconTextureBank.Add(Game.Content.Load<Texture2D>("11"));
            iconTextureBank.Add(Game.Content.Load<Texture2D>("12"));
            iconTextureBank.Add(Game.Content.Load<Texture2D>("13"));
            iconTextureBank.Add(Game.Content.Load<Texture2D>("14"));
            iconTextureBank.Add(Game.Content.Load<Texture2D>("15"));
            iconTextureBank.Add(Game.Content.Load<Texture2D>("16"));
            iconTextureBank.Add(Game.Content.Load<Texture2D>("17"));
            iconTextureBank.Add(Game.Content.Load<Texture2D>("18"));
            iconTextureBank.Add(Game.Content.Load<Texture2D>("19"));
            iconTextureBank.Add(Game.Content.Load<Texture2D>("20"));
            iconTextureBank.Add(Game.Content.Load<Texture2D>("21"));
            iconTextureBank.Add(Game.Content.Load<Texture2D>("22"));
            iconTextureBank.Add(Game.Content.Load<Texture2D>("23"));
            
            iconTextureBank.Add(Game.Content.Load<Texture2D>("del_fin"));
            iconTextureBank.Add(Game.Content.Load<Texture2D>("so_long"));
            base.LoadContent();
        }

        /// <summary>
        /// Removes every icon at once, whether it is active or not.
        /// </summary>
        public void Clear()
        {
            iconList.Clear();
        }

        /// <summary>
        /// Inactive icons are still updated here until CleanIconList removes them.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            foreach (Icon i in iconList)
            {
                i.Update(gameTime);
            }
            base.Update(gameTime);
        }

        public void Draw(SpriteBatch spriteBatch, GameTime gameTime)
        {
            foreach (Icon i in iconList)
            {
                // The origin is the texture centre, so Position is the icon's centre and rotation
                // and scaling happen around it. At Fade 255 the sprite is fully opaque with scale
                // 1 and rotation 0.0255 rad. At Fade 127.5 it is half transparent with scale about
                // 1.25. Near Fade 0 it is invisible with scale about 1.5.
                spriteBatch.Draw(
                    iconTextureBank[i.GraphicsId],
                    i.Position,
                    null,
                    Color.White * (i.Fade / 255.0f),
                    i.Fade / 10000.0f,
                    new Vector2(iconTextureBank[i.GraphicsId].Width / 2.0f, iconTextureBank[i.GraphicsId].Height / 2.0f),
                    1 + (255 - i.Fade) / 512.0f,
                    SpriteEffects.None,
                    0.0f
                    );
            }

            base.Draw(gameTime);
        }

        /// <summary>
        /// Returns null when the list is empty, so callers have to check for null.
        /// </summary>
        public Icon GetLastIcon()
        {
            if (iconList.Count > 0)
                return iconList[iconList.Count - 1];
            else
                return null;
        }
    }
}
