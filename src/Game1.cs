/*
 * Runs a timed full-screen demo. A loading image and song come first; then textures and the main
 * track are loaded, and a fixed schedule of seconds adds icons and swaps the texture that the
 * group of PhysicsPixel objects is built from. Draw and Update hand control to each other through
 * two flags: the first Draw paints the loading image and sets startLoading, and the next Update
 * calls LoadDemo, which switches the music and sets loadingComplete. After that, Update advances
 * totalGameTime and asks ShouldWeDoSomething about each scheduled second. Those checks share
 * addTimer, so at most one event fires per frame and each fired event holds off the next for 1.5
 * seconds. Every frame the pixels are updated and pushed away from the icon handler's last icon,
 * then drawn beneath the icons, and the game exits at second 90.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace FastIntro2012
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Game
    {
        /// <summary>
        /// Created in the constructor so the back buffer size and full-screen settings below are in
        /// place when the graphics device is created as the game starts running.
        /// </summary>
        GraphicsDeviceManager graphics;
        /// <summary>
        /// Batch handed to every PhysicsPixel.Draw. It is kept apart from spriteBatchNormal so that
        /// pixels and icons are drawn in two separate batches, pixels first.
        /// </summary>
        ImprovedSpriteBatch spriteBatch;
        /// <summary>
        /// Plain batch used only for IconHandler.Draw, begun after the pixel batch has ended.
        /// </summary>
        SpriteBatch spriteBatchNormal;
        /// <summary>
        /// Created in the constructor, initialized in Initialize and given content in LoadDemo,
        /// then cleaned, updated and drawn every frame. Its last icon is what the logo pixels are
        /// pushed away from.
        /// </summary>
        IconHandler iconHandler;
        /// <summary>
        /// With loadingComplete this forms a three-step state. Both false means the loading image
        /// is still to be drawn. True with loadingComplete false means the next Update calls
        /// LoadDemo. Both true means the demo is running.
        /// </summary>
        bool startLoading;
        /// <summary>
        /// Set only as the last step of LoadDemo, which keeps Update from calling LoadDemo a second
        /// time.
        /// </summary>
        bool loadingComplete;
        /// <summary>
        /// Source images for the pixel groups. loadingScreen is loaded in LoadContent and the rest
        /// in LoadDemo. Each of the others is turned into logoPixels at its own point: the logo at
        /// load time and the rest at scheduled seconds.
        /// </summary>
        Texture2D logoTexture;
        Texture2D faceTexture;
        Texture2D muggeTexture;
        Texture2D bgTexture;
        Texture2D seaTexture;
        Texture2D loadingScreen;
        Texture2D ourNamesTexture;
        /// <summary>
        /// The loading song plays from LoadContent until LoadDemo stops it and starts trackMusic.
        /// </summary>
        Song loadingMusic;
        Song trackMusic;
        /// <summary>
        /// Starts at 1000 and drops by each frame's elapsed milliseconds from the very first
        /// Update, loading frames included. ShouldWeDoSomething fires only when it is at or below
        /// zero, and then resets it to 1500.
        /// </summary>
        int addTimer = 1000; // After opening the gate, open another gate..
        /// <summary>
        /// Starting below zero delays the schedule. The event for second 6 needs totalGameTime
        /// between 6000 and 6999, which means about 7 seconds of counted update time. The Update
        /// that runs LoadDemo returns before adding to it.
        /// </summary>
        int totalGameTime = -1000; // Game time, total, used for scenes

        /// <summary>
        /// The pixel group currently on screen, built from one texture. It is null between some
        /// scenes, which makes both Update and Draw skip the pixel loops, and each scene change
        /// replaces the whole list.
        /// </summary>
        List<PhysicsPixel> logoPixels;


        /// <summary>
        /// Only records settings and creates helpers; nothing that needs the graphics device can
        /// run here, because the device does not exist yet.
        /// </summary>
        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";

            // A preferred size of 1280 by 720. The viewport halves used to centre every pixel
            // group come from the viewport that results.
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;
            graphics.IsFullScreen = true;

            // The handler gets the game instance. Its Initialize is called from Initialize and its
            // LoadContent from LoadDemo, so its content is loaded only once the demo loads.
            iconHandler = new IconHandler(this);
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            // Runs before base.Initialize, which goes on to call LoadContent, so the handler is
            // initialized before any content is loaded.
            iconHandler.Initialize();
            base.Initialize();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new ImprovedSpriteBatch(GraphicsDevice);
            // Second batch for icons; the improved batch above is used for the loading image and
            // the pixels.
            spriteBatchNormal = new SpriteBatch(GraphicsDevice);

            // Get a scene texture to draw while loading
            loadingScreen = Content.Load<Texture2D>("loading");

            // Get a loading screen song
            loadingMusic = Content.Load<Song>("loadingSong");
            // Plays while the loading image is shown; LoadDemo stops it before starting the track.
            MediaPlayer.Play(loadingMusic);
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }


        /// <summary>
        /// Lets each scene know if it's time to start a scene ;-)
        /// </summary>
        /// <param name="addTime">Time in seconds at which the scene will start</param>
        /// <param name="totalSeconds">Time in seconds at which the game has been running</param>
        private Boolean ShouldWeDoSomething(int addTime, int totalSeconds)
        {

            // totalSeconds is a whole-second value, so the window from addTime up to addTime + 1
            // is one second wide. With addTime 6 it matches totalGameTime 6000 to 6999. addTimer
            // must also have reached zero. If it stays positive for the whole window, that event
            // never fires, because later frames fall outside the window.
            if (totalSeconds >= addTime && totalSeconds < (addTime + 1) && addTimer <= 0)
            {
                // Resetting here makes every later check in the same Update return false. Since
                // 1.5 seconds outlasts the one-second window, this event also cannot fire twice.
                addTimer = 1500;
                return true;
            }

            // Returned both outside the window and during the hold-off after another event.
            return false;
        }


        /// <summary>
        /// Load demo content, e.g. textures and music. Scenes handle themselves though ;)
        /// Also is used to give definition to enable levels for demonstration
        /// </summary>
        public void LoadDemo()
        {
            // Load logo texture and a company ident texture!
            logoTexture = Content.Load<Texture2D>("dccLogo");
            // These textures are read only by the scheduled scene changes in Update.
            faceTexture = Content.Load<Texture2D>("face");
            bgTexture = Content.Load<Texture2D>("bg");
            muggeTexture = Content.Load<Texture2D>("mugge");
            seaTexture = Content.Load<Texture2D>("sea");
            ourNamesTexture = Content.Load<Texture2D>("our_names");

            // Get the track song
            trackMusic = Content.Load<Song>("music");

            // Builds the first pixel group from the logo, centred at the viewport's integer
            // halves: 640, 360 for a 1280 by 720 viewport. The 3 here differs from the 6 used for
            // every later group.
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            logoPixels = PhysicsPixel.newPixelGroup(logoTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 3, Color.Gray);
            // Scatters the group that was just built. logoPixels must be assigned first, because
            // the loop in randomizePixels enumerates it directly.
            randomizePixels();

            // Load the other Icon handler content
            iconHandler.LoadContent();

            // Reset the song
            MediaPlayer.Stop();
            // Stopping and then playing swaps the loading song for the track, so the track starts
            // once the loading work above has finished.
            MediaPlayer.Play(trackMusic);

            // Flag set
            loadingComplete = true;
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            //Cleaning
            iconHandler.CleanIconList();

            // Allows the game to exit
            if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed)
                this.Exit();

            // This runs before the loading check, so the countdown also advances on frames that
            // return early or never reach the schedule.
            addTimer -= gameTime.ElapsedGameTime.Milliseconds;


            // Checks if it can finally start loading the content, since the intro screen has been drawn..
            if (startLoading && !loadingComplete)
            {

                //We're going to load the demo now, after we were waiting doing nothing
                LoadDemo();
                // The early return skips totalGameTime, the schedule, the pixel loop and
                // iconHandler.Update for the frame that loads. The schedule starts on the next
                // Update, once loadingComplete is true.
                base.Update(gameTime);
                // Returning here also stops this frame from using pixel state that LoadDemo has
                // just replaced.
                return;
            }

            // Updates that run before the first Draw also reach this line, because startLoading is
            // still false then, so a little time may be counted before loading.
            totalGameTime += gameTime.ElapsedGameTime.Milliseconds;


            // Enable all levels that should be enabled
            if (ShouldWeDoSomething(6, totalGameTime / 1000))
            {
                // The event at second 6 adds two icons and switches the pixels to the face image.
                // Only this event and LoadDemo scatter a newly built group with randomizePixels.
                iconHandler.AddIcon(0, new Vector2(400, 200), 0, 1);
                iconHandler.AddIcon(1, new Vector2(800, 500), 0, 1);
                // Change logo
                logoPixels = PhysicsPixel.newPixelGroup(faceTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 6, Color.Gray);
                // Needed after the assignment above; calling it while logoPixels is null would
                // throw.
                randomizePixels();
            }
            if (ShouldWeDoSomething(10, totalGameTime / 1000))
            {
                // Only one event can fire per frame, so this check and the ones below cannot
                // succeed in the same Update as the one above.
                iconHandler.AddIcon(2, new Vector2(800, 430), -0.1f, 1);
            }
            if (ShouldWeDoSomething(14, totalGameTime / 1000))
            {
                iconHandler.AddIcon(3, new Vector2(300, 430), -0.03f, 1);
            }
            if (ShouldWeDoSomething(16, totalGameTime / 1000))
            {
                iconHandler.AddIcon(4, new Vector2(460, 240), -0.03f, 1);
            }
            if (ShouldWeDoSomething(18, totalGameTime / 1000))
            {
                iconHandler.AddIcon(5, new Vector2(600, 430), 0.03f, 0.6f);
            }
            if (ShouldWeDoSomething(22, totalGameTime / 1000))
            {
                // Setting logoPixels to null below hides the pixels until the event at second 25
                // builds a group from the bg texture.
                iconHandler.AddIcon(6, new Vector2(700, 357), -0.03f, 1);
                // Change logo
                logoPixels = null;
            }
            if (ShouldWeDoSomething(25, totalGameTime / 1000))
            {
                // Icon index 2 is added a second time here, after its first use at second 10. The
                // new bg group is not passed through randomizePixels.
                iconHandler.AddIcon(2, new Vector2(700, 357), -0.03f, 1);
                // Change logo
                logoPixels = PhysicsPixel.newPixelGroup(bgTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 6, Color.Gray);
            }
            if (ShouldWeDoSomething(27, totalGameTime / 1000))
            {
                // Two icons fire from one event. Every event from here through second 57 only adds
                // icons and leaves the pixel group alone.
                iconHandler.AddIcon(7, new Vector2(600, 430), 0.03f, 0.6f);
                iconHandler.AddIcon(8, new Vector2(300, 200), 0.06f, 1);
            }
            if (ShouldWeDoSomething(29, totalGameTime / 1000))
            {
                // Second 27 fires at about 27000, so the hold-off ends near 28500, well before
                // second 29.
                iconHandler.AddIcon(9, new Vector2(300, 200), 0.06f, 1);
            }
            if (ShouldWeDoSomething(32, totalGameTime / 1000))
            {
                iconHandler.AddIcon(10, new Vector2(300, 200), 0.06f, 1);
            }
            if (ShouldWeDoSomething(34, totalGameTime / 1000))
            {
                iconHandler.AddIcon(11, new Vector2(300, 200), 0.06f, 1);
            }
            if (ShouldWeDoSomething(36, totalGameTime / 1000))
            {
                iconHandler.AddIcon(12, new Vector2(300, 200), 0.06f, 1);
            }
            if (ShouldWeDoSomething(37, totalGameTime / 1000))
            {
                // This window is only one second after the event at 36. If 36 fired at 36000,
                // addTimer reaches zero near 37500, so this event fires about halfway through its
                // window. If 36 fired more than a second late, this one would be skipped.
                iconHandler.AddIcon(13, new Vector2(200, 342), 0.06f, 1);
            }
            if (ShouldWeDoSomething(40, totalGameTime / 1000))
            {
                // The events at 40 and after are two or more seconds apart, so each hold-off ends
                // before the next window opens.
                iconHandler.AddIcon(14, new Vector2(800, 342), -0.04f, 1);
            }
            if (ShouldWeDoSomething(42, totalGameTime / 1000))
            {
                iconHandler.AddIcon(15, new Vector2(300, 200), 0f, 0.5f);
            }
            if (ShouldWeDoSomething(45, totalGameTime / 1000))
            {
                iconHandler.AddIcon(16, new Vector2(600, 200), 0f, 0.8f);
            }
            if (ShouldWeDoSomething(47, totalGameTime / 1000))
            {
                iconHandler.AddIcon(17, new Vector2(330, 400), 0f, 1);
            }
            if (ShouldWeDoSomething(50, totalGameTime / 1000))
            {
                iconHandler.AddIcon(18, new Vector2(512, 200), 0f, 1);
            }
            if (ShouldWeDoSomething(52, totalGameTime / 1000))
            {
                iconHandler.AddIcon(19, new Vector2(400, 512), 0f, 0.5f);
            }
            if (ShouldWeDoSomething(55, totalGameTime / 1000))
            {
                iconHandler.AddIcon(20, new Vector2(512, 384), 0f, 1);
            }
            if (ShouldWeDoSomething(57, totalGameTime / 1000))
            {
                iconHandler.AddIcon(21, new Vector2(677, 329), 0f, 1);
            }
            if (ShouldWeDoSomething(60, totalGameTime / 1000))
            {
                // Switches the pixels to the mugge image without scattering them.
                iconHandler.AddIcon(22, new Vector2(676, 384), 0f, 1);
                // Change logo
                logoPixels = PhysicsPixel.newPixelGroup(muggeTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 6, Color.Gray);
            }
            if (ShouldWeDoSomething(62, totalGameTime / 1000))
            {
                iconHandler.AddIcon(23, new Vector2(235, 235), 0, 1);
            }
            if (ShouldWeDoSomething(64, totalGameTime / 1000))
            {
                // Icon index 24 is added with the smallest fourth argument used so far except the
                // one at second 78.
                iconHandler.AddIcon(24, new Vector2(512, 128), 0, 0.4f);
            }
            if (ShouldWeDoSomething(70, totalGameTime / 1000))
            {
                // Clearing logoPixels below hides the pixels for about two seconds, until second
                // 72.
                iconHandler.AddIcon(25, new Vector2(512, 384), 0.01f, 1);
                // Change logo
                logoPixels = null;
            }
            if (ShouldWeDoSomething(72, totalGameTime / 1000))
            {
                // Change logo
                logoPixels = PhysicsPixel.newPixelGroup(seaTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 6, Color.Gray);
            }
            if (ShouldWeDoSomething(74, totalGameTime / 1000))
            {
                // Added while the sea pixels are on screen, so this icon becomes the one that the
                // sea pixels are pushed from.
                iconHandler.AddIcon(26, new Vector2(512, 384), -0.03f, 0.1f);
            }
            if (ShouldWeDoSomething(78, totalGameTime / 1000))
            {
                iconHandler.AddIcon(27, new Vector2(320, 100), 0f, 0.01f);
            }
            if (ShouldWeDoSomething(85, totalGameTime / 1000))
            {
                // Removes every icon before the final names image. After this, GetLastIcon may
                // find nothing to push the pixels from.
                iconHandler.Clear();
                // Change logo
                logoPixels = PhysicsPixel.newPixelGroup(ourNamesTexture, new Vector2(GraphicsDevice.Viewport.Width / 2, GraphicsDevice.Viewport.Height / 2), 6, Color.Gray);
            }
            if (ShouldWeDoSomething(90, totalGameTime / 1000))
            {
                // Ends the demo at second 90. The exit still goes through the one-event-per-frame
                // hold-off like any other event.
                this.Exit();
            }
            // Update the logo, if any
            if (logoPixels != null)
            {
                // Skipped while logoPixels is null, which happens between scenes and before
                // LoadDemo has run.
                foreach (PhysicsPixel pixel in logoPixels)
                {
                    // Moves the pixel first, so the offset below uses the position from this
                    // frame.
                    pixel.Update(gameTime);

                    // Affect the pixels according to the icons
                    Icon icon = iconHandler.GetLastIcon();

                    // When GetLastIcon returns null, the pixel only gets its own Update for this
                    // frame.
                    if (icon != null)
                    {
                        // Vector pointing from the icon to the pixel. A pixel at 700, 400 and an
                        // icon at 512, 384 give 188, 16.
                        Vector2 awayFromIcon = pixel.position - icon.Position;


                        // Both the icon's position and the offset are handed over, so the push is
                        // computed in PhysicsPixel rather than here.
                        pixel.applyPush(icon.Position, awayFromIcon);
                    }
                }
            }
            


            // Icons update after the pixels have read the last icon's position, so the pixels
            // react to where that icon stood before this update.
            iconHandler.Update(gameTime);
            // base.Update runs last, after all of this frame's icon and pixel changes.
            base.Update(gameTime);
        }

        /// <summary>
        /// Used to randomize the pixels when the logo has changed
        /// </summary>
        private void randomizePixels()
        {
            // Randomize location to keep them floating from somewhere..
            foreach (PhysicsPixel pixel in logoPixels)
            {
                // Each pixel gets the viewport size as its bounds, so a group built for 1280 by
                // 720 is scattered across that area.
                pixel.Randomize(GraphicsDevice.Viewport.Width, GraphicsDevice.Viewport.Height);
            }
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            // Clear stuff
            GraphicsDevice.Clear(Color.Black);

            // Draw the loading screen while loading, if we haven't done that yet..
            if (startLoading == false && loadingComplete == false)
            {
                //Loading the loading screen :P
                spriteBatch.Begin();
                // The rectangle stretches the loading image to fill the whole viewport, whatever
                // the image's own size.
                spriteBatch.Draw(loadingScreen, new Rectangle(0, 0, GraphicsDevice.Viewport.Width, GraphicsDevice.Viewport.Height), Color.White);
                // Ending the batch submits the loading image before startLoading changes, so this
                // frame shows it.
                spriteBatch.End();

                // Set only after the image is drawn. LoadDemo, which blocks while it loads
                // content, therefore starts only after a frame with the loading screen has been
                // drawn.
                startLoading = true;
            }
            else
            {
                // This branch also covers the brief state where startLoading is true but LoadDemo
                // has not run yet. There, logoPixels is still null, so only icons are drawn.
                spriteBatch.Begin();
                // The null check matches the one in Update, so a cleared scene draws nothing here.
                if (logoPixels != null)
                {
                    foreach (PhysicsPixel pixel in logoPixels)
                    {
                        // Each pixel draws itself into the improved batch opened above.
                        pixel.Draw(spriteBatch);
                    }
                }

                // Ending this batch before the icon batch begins puts every pixel underneath the
                // icons.
                spriteBatch.End();

                // Icons go into their own batch, begun only after the pixel batch has ended, so
                // they appear on top of the pixels.
                spriteBatchNormal.Begin();
                // gameTime is passed to the icon drawing as well as to icon updates.
                iconHandler.Draw(spriteBatchNormal, gameTime);
                spriteBatchNormal.End();
            }

            // Called in both branches, so the base drawing runs on loading frames as well as demo
            // frames.
            base.Draw(gameTime);
        }
    }
}
