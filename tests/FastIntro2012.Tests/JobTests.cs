/*
 * These tests drive Game1 through TestGame and check each job of the demo. They cover the
 * fullscreen loading picture and tune, the demo loading on the second update, the logo squares
 * easing home, the icons that push squares, the timed scenes, how icons fade and leave, the exit
 * at second ninety, and the drawing helpers of ImprovedSpriteBatch. Each test builds its own game
 * on the shared game thread, sets positions or time by hand, then reads private state by
 * reflection or reads pixels from the captured back buffer.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using Xunit;

namespace FastIntro2012.Tests
{
    /// <summary>One test for each job of shared/JOBS.md, through Game1.</summary>
    public class JobTests
    {
        /// <summary>
        /// Reads the private position a square is pulled back towards, so the tests can set a
        /// square off its home and watch it return.
        /// </summary>
        static Vector2 Home(PhysicsPixel pixel) => TestGame.Field<Vector2>(pixel, "originalPosition");

        [Fact]
        public void StartShowsTheLoadingPictureFullscreenWhileTheLoadingTunePlays() => TestGame.OnGameThread(() =>
        {
            using var game = TestGame.Started();
            Assert.True(game.Get<GraphicsDeviceManager>("graphics").IsFullScreen);
            // The viewport stays 1280x720 whatever size the window really has, so pixel checks
            // through At can use fixed coordinates.
            Assert.Equal(new Rectangle(0, 0, 1280, 720), game.GraphicsDevice.Viewport.Bounds);
            Assert.Equal("loadingSong", MediaPlayer.Queue.ActiveSong.Name);
            Assert.Equal(MediaState.Playing, MediaPlayer.State);
            var loading = new Color(0x20, 0x30, 0x60);
            // The window manager may not have made the window fullscreen yet: the default 800x480
            // window shows the bottom left of the back buffer.
            Assert.Equal(loading, game.At(0, 719));
            // A second sample near the middle of the back buffer shows the picture covers more
            // than one corner.
            Assert.Equal(loading, game.At(639, 360));
        });

        [Fact]
        public void TheUpdateAfterTheFirstDrawLoadsTheDemoAndStartsTheTrack() => TestGame.OnGameThread(() =>
        {
            using var game = TestGame.Loaded();
            Assert.Equal("music", MediaPlayer.Queue.ActiveSong.Name);
            Assert.Equal(MediaState.Playing, MediaPlayer.State);
            // The expected texture order is "del", "fin", "0" to "23", then "del_fin" and
            // "so_long", 28 in all; Assert.Equal compares the sequences element by element, so
            // both order and count must match the bank.
            var names = new[] { "del", "fin" }.Concat(Enumerable.Range(0, 24).Select(i => i.ToString())).Concat(new[] { "del_fin", "so_long" });
            // ContentManager caches what it has loaded, so loading these names again yields the
            // same instances the bank holds.
            Assert.Equal(names.Select(game.Content.Load<Texture2D>), TestGame.Field<List<Texture2D>>(game.Icons, "iconTextureBank"));
            var logo = game.Logo;
            // The logo is a 32 by 16 grid of squares, 512 in all.
            Assert.Equal(32 * 16, logo.Count);
            Assert.Equal(Color.Gray, TestGame.Field<Color>(logo[0], "color"));
            // Homes are spaced 3 pixels apart and centred on (640, 360): the first cell sits 16*3
            // = 48 left and 8*3 = 24 above, at (592, 336), and the last, cell (31, 15), at 592 +
            // 31*3 = 685 and 336 + 15*3 = 381.
            Assert.Equal(new Vector2(640 - 16 * 3, 360 - 8 * 3), Home(logo[0]));
            Assert.Equal(new Vector2(640 + 15 * 3, 360 + 7 * 3), Home(logo[^1]));
            // At least one square starts away from its home, so the logo has to gather on screen.
            Assert.Contains(logo, p => p.position != Home(p));
        });

        [Fact]
        public void EachDrawMovesASquareFivePercentOfTheWayHome() => TestGame.OnGameThread(() =>
        {
            using var game = TestGame.Loaded();
            var pixel = game.Logo[0];
            pixel.position = Home(pixel) + new Vector2(100, 0);
            game.Render();
            // The square began 100 pixels right of home; one draw removes 5% of that gap, leaving
            // 95, compared to three decimals.
            Assert.Equal(Home(pixel).X + 95, pixel.position.X, 3);
            // Sampling one pixel right of and below the square's top left corner lands inside the
            // square rather than on its edge.
            Assert.Equal(Color.Gray, game.At((int)pixel.position.X + 1, (int)pixel.position.Y + 1));
        });

        [Fact]
        public void OnlyTheLastIconPushesSquaresAndNoIconPushesNone() => TestGame.OnGameThread(() =>
        {
            using var game = TestGame.Loaded();
            game.Logo[0].position = new Vector2(400, 210);
            game.Step(100);
            // Before any icon exists an update leaves a square near (400, 210) where it was.
            Assert.Equal(new Vector2(400, 210), game.Logo[0].position);

            game.StepTo(6); // icon 0 at (400, 200), then icon 1 at (800, 500)
            var nearFirst = game.Logo[0];
            var nearLast = game.Logo[1];
            nearFirst.position = new Vector2(400, 210);
            nearLast.position = new Vector2(800, 510);
            // Both squares sit 10 pixels below an icon, yet after the update only the square near
            // the newer icon has moved.
            game.Step(100);
            Assert.Equal(new Vector2(400, 210), nearFirst.position);
            Assert.NotEqual(new Vector2(800, 510), nearLast.position);
        });

        [Fact]
        public void TheShowRunsItsScenesInTheirSeconds() => TestGame.OnGameThread(() =>
        {
            using var game = TestGame.Loaded();
            var added = new List<int>();
            var seen = new HashSet<Icon>();
            var changes = new List<int>();
            var shown = game.Logo;
            // The show is stepped in 100 ms updates until second 85; the loop condition is the
            // only thing that ends it.
            while (game.Second < 85)
            {
                game.Step(100);
                // HashSet.Add is true only the first time an icon is seen, so each icon's graphics
                // id is recorded once, in the order icons appear.
                added.AddRange(game.IconList.Where(seen.Add).Select(i => i.GraphicsId));
                // A new list reference means a scene swapped the logo, so the second at which this
                // happened is recorded.
                if (game.Logo != shown)
                {
                    shown = game.Logo;
                    changes.Add(game.Second);
                    if (game.Second == 6)
                    {
                        // The logo that appears at second 6 uses squares of size 6 and starts
                        // scattered.
                        Assert.Equal(6, TestGame.Field<int>(shown[0], "size"));
                        Assert.Contains(shown, p => p.position != Home(p));
                    }
                    // At seconds 22 and 70 the logo is removed and set to null; every other change
                    // brings in a list.
                    Assert.Equal(game.Second is 22 or 70, shown == null);
                }
            }
            // The expected ids are 0 to 6, then 2 once more, then 7 to 27 (Range(7, 21) gives 21
            // values), 29 icons in all.
            Assert.Equal(new[] { 0, 1, 2, 3, 4, 5, 6, 2 }.Concat(Enumerable.Range(7, 21)), added);
            Assert.Equal(new[] { 6, 22, 25, 60, 70, 72, 85 }, changes);
            // By second 85 every icon has been removed from the list.
            Assert.Empty(game.IconList);
        });

        [Fact]
        public void IconsFadeDriftAreDrawnCentredOnTopAndLeave() => TestGame.OnGameThread(() =>
        {
            using var game = TestGame.Loaded();
            game.StepTo(10); // icon 2 at (800, 430), X modifier -0.1, fade modifier 1
            var icon = game.Icons.GetLastIcon();
            Assert.Equal(2, icon.GraphicsId);
            Assert.Equal(new Vector2(790, 430), icon.Position);
            // Each 100 ms update lowers the fade by 10 and moves the icon 10 pixels left, as the
            // values after the next step show.
            Assert.Equal(245, icon.Fade, 3);
            game.Render();
            // A red channel of at least the fade value at the icon's position shows it is drawn
            // over the logo rather than under it.
            Assert.True(game.At(790, 430).R >= 245);
            Assert.True(game.At(790 - 15, 430 + 7).R >= 245);
            // Pixels 15 left and 7 down still belong to the icon, while 12 down is past its lower
            // edge, so the icon is drawn centred on its position.
            Assert.True(game.At(790, 430 + 12).R < 245);

            game.Step(100);
            Assert.Equal(new Vector2(780, 430), icon.Position);
            Assert.Equal(235, icon.Fade, 3);
            while (icon.Active)
                game.Step(100);
            // An icon that stops being active stays in the list for the rest of that update and is
            // removed in the next one.
            Assert.Contains(icon, game.IconList);
            game.Step(100);
            Assert.DoesNotContain(icon, game.IconList);
        });

        [Fact]
        public void TheDemoEndsByItselfAtSecondNinety() => TestGame.OnGameThread(() =>
        {
            using var game = TestGame.Loaded();
            // With a variable time step, RunOneFrame does not wait for or repeat fixed-length
            // updates, so the frame only runs what the manual steps have set up.
            game.IsFixedTimeStep = false;
            int exitedAt = 0;
            game.Exiting += (sender, args) => exitedAt = game.Second;
            game.StepTo(89);
            game.RunOneFrame();
            Assert.Equal(0, exitedAt);
            // The check on second 95 ends the loop if the game never exits, and the assert below
            // then reports the failure.
            while (exitedAt == 0 && game.Second < 95)
            {
                game.Step(100);
                game.RunOneFrame();
            }
            Assert.Equal(90, exitedAt);
        });

        [Fact]
        public void ImprovedSpriteBatchFillsRectanglesAndDrawsLines() => TestGame.OnGameThread(() =>
        {
            using var game = TestGame.Started();
            var batch = new ImprovedSpriteBatch(game.GraphicsDevice);
            game.GraphicsDevice.Clear(Color.Black);
            batch.Begin();
            // Kept in the bottom left, which the window shows before it is made fullscreen.
            batch.DrawRect(new Rectangle(10, 310, 20, 10), Color.Red);
            // The line width is 2, and its ends run from y 310 to 340.
            batch.DrawLine(2, 300, 310, 300, 340, Color.Lime);
            batch.DrawLine(3, 100.9f, 400f, 150.9f, 400f, Color.Blue);
            batch.End();
            game.Capture();

            Assert.Equal(Color.Red, game.At(10, 310));
            Assert.Equal(Color.Red, game.At(29, 319));
            // The rectangle covers x 10 to 29 and y 310 to 319; its right and bottom edges are
            // exclusive.
            Assert.Equal(Color.Black, game.At(30, 319));
            Assert.Equal(Color.Lime, game.At(299, 325)); // a downward line's width lies to its left
            Assert.Equal(Color.Black, game.At(300, 325));
            // The vertical line stops before y 341, past its end at 340.
            Assert.Equal(Color.Black, game.At(299, 341));
            Assert.Equal(Color.Blue, game.At(100, 402)); // float ends are truncated
            Assert.Equal(Color.Black, game.At(100, 403));
            // The blue line's ends truncate to 100 and 150, and its width of 3 extends downward
            // over rows 400 to 402; the end at x 150 is exclusive.
            Assert.Equal(Color.Black, game.At(150, 401));
            Assert.Equal(Color.White, ImprovedSpriteBatch.GetPixelFromTexture(batch.BlankTexture(), Point.Zero));

            // The quad has its vertices in two rows of three: 0 to 2 along the top edge and 3 to 5
            // along the bottom, in clip space from (-1, 1) to (1, -1). Four triangles, (0,4,3),
            // (1,4,0), (1,5,4) and (2,5,1), give twelve indices.
            ImprovedSpriteBatch.FullscreenQuad(2, 1, out var vertices, out var indices);
            Assert.Equal(6, vertices.Length);
            Assert.Equal(new Vector3(-1, 1, 0), vertices[0].Position);
            Assert.Equal(new Vector3(1, -1, 0), vertices[5].Position);
            Assert.Equal(new Vector2(1, 1), vertices[5].TextureCoordinate);
            Assert.Equal(new[] { 0, 4, 3, 1, 4, 0, 1, 5, 4, 2, 5, 1 }, indices);
        });
    }
}
