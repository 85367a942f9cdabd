using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;
using Xunit;

// Only one Game may live at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FastIntro2012.Tests
{
    /// <summary>
    /// Game1 as Program creates it, driven frame by frame: Step runs Update with a frame of its own
    /// length, Render runs Draw, and each Draw leaves what it drew in Screen.
    /// </summary>
    class TestGame : Game1
    {
        static readonly BlockingCollection<Task> work = new BlockingCollection<Task>();
        public Color[] Screen;

        static TestGame()
        {
            new Thread(() => { foreach (var test in work.GetConsumingEnumerable()) test.RunSynchronously(); }) { IsBackground = true }.Start();
        }

        /// <summary>MonoGame keeps to the thread that made its first Game, so every test runs there.</summary>
        public static void OnGameThread(Action test)
        {
            var task = new Task(test);
            work.Add(task);
            task.GetAwaiter().GetResult();
        }

        /// <summary>The first frame, as Run starts it: Initialize, LoadContent, Update, the first Draw.</summary>
        public static TestGame Started()
        {
            var game = new TestGame();
            game.RunOneFrame();
            return game;
        }

        /// <summary>Started, then the Update that loads the demo.</summary>
        public static TestGame Loaded()
        {
            var game = Started();
            game.Step(100);
            return game;
        }

        public int Second => Get<int>("totalGameTime") / 1000;
        public List<PhysicsPixel> Logo => Get<List<PhysicsPixel>>("logoPixels");
        public IconHandler Icons => Get<IconHandler>("iconHandler");
        public List<Icon> IconList => Field<List<Icon>>(Icons, "iconList");

        public void Step(int ms) => Update(new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(ms)));
        public void StepTo(int second) { while (Second < second) Step(100); }
        public void Render() => Draw(new GameTime());
        public Color At(int x, int y) => Screen[y * 1280 + x];

        public T Get<T>(string field) => (T)typeof(Game1).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this);
        public static T Field<T>(object owner, string field) => (T)owner.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);

        protected override void Dispose(bool disposing)
        {
            // The song streamer outlives the game: stop it before the sound device goes.
            MediaPlayer.Stop();
            base.Dispose(disposing);
        }

        protected override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
            Capture();
        }

        public void Capture()
        {
            Screen = new Color[1280 * 720];
            GraphicsDevice.GetBackBufferData(Screen);
        }
    }
}
