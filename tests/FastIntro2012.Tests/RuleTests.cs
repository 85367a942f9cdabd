/*
 * These tests pin down the rules under the jobs: when Game1's private scene check may fire, how a
 * pixel group is built from a texture, how far a push reaches and how squares return home, and how
 * the icon handler drops faded icons. Each test builds what it needs on the game thread and calls
 * members directly, or through reflection when they are private.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace FastIntro2012.Tests
{
    /// <summary>The rules that the jobs rest on.</summary>
    public class RuleTests
    {
        [Fact]
        public void ASceneFiresOnlyInItsOwnSecondAndAtMostOncePerSecondAndAHalf() => TestGame.OnGameThread(() =>
        {
            using var game = new TestGame();
            // ShouldWeDoSomething is private, so it is called through reflection with the scene's
            // second and the current whole second.
            bool Check(int addTime, int totalSeconds) => (bool)typeof(Game1)
                .GetMethod("ShouldWeDoSomething", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(game, new object[] { addTime, totalSeconds });

            Assert.False(Check(0, 0)); // the timer starts at 1000 ms
            game.Step(500);
            game.Step(500);
            // The scene fires only when the current second equals its own; one second early or
            // late returns false.
            Assert.False(Check(3, 2));
            Assert.False(Check(3, 4));
            Assert.True(Check(3, 3));
            // A check right after a firing is refused, even in the scene's own second.
            Assert.False(Check(3, 3));
            game.Step(700);
            game.Step(700);
            // 1400 ms of updates since the last firing is not enough.
            Assert.False(Check(5, 5));
            game.Step(100);
            // With another 100 ms, 1500 ms in all, the check fires again.
            Assert.True(Check(5, 5));
        });

        [Fact]
        public void NewPixelGroupSkipsTransparentTexelsAndKeepsTheTexelColourWithTransparent() => TestGame.OnGameThread(() =>
        {
            using var game = TestGame.Started();
            var texture = new Texture2D(game.GraphicsDevice, 2, 1);
            texture.SetData(new[] { Color.Transparent, Color.Red });
            // Of the two texels only the red one becomes a square, and it takes cell (1, 0) with
            // its texel's colour.
            var pixel = Assert.Single(PhysicsPixel.newPixelGroup(texture, Vector2.Zero, 4));
            Assert.Equal(new Vector2(1, 0), pixel.cell);
            Assert.Equal(Color.Red, TestGame.Field<Color>(pixel, "color"));
        });

        [Fact]
        public void APushReachesUnderTwiceTheSensitivityAndSquaresReturnSlowerOnceTouchedThenSnap() => TestGame.OnGameThread(() =>
        {
            using var game = TestGame.Started();
            var batch = new ImprovedSpriteBatch(game.GraphicsDevice);
            var untouched = new PhysicsPixel(Vector2.Zero, Vector2.Zero, Color.Gray, 3);
            var touched = new PhysicsPixel(Vector2.Zero, Vector2.Zero, Color.Gray, 3);
            // A push from 40 pixels away misses and leaves the square still, while one from 39
            // pixels away reaches it and moves it.
            Assert.False(untouched.applyPush(new Vector2(40, 0), new Vector2(-40, 0)));
            Assert.Equal(Vector2.Zero, untouched.position);
            Assert.True(touched.applyPush(new Vector2(39, 0), new Vector2(-39, 0)));
            Assert.NotEqual(Vector2.Zero, touched.position);

            void Draw(PhysicsPixel pixel, float x)
            {
                pixel.position = new Vector2(x, 0);
                batch.Begin();
                pixel.Draw(batch);
                batch.End();
            }
            Draw(touched, 100);
            // A square that has been pushed returns home at 2.5% of the gap per draw: 100 becomes
            // 97.5.
            Assert.Equal(97.5f, touched.position.X, 3);
            Draw(touched, 0.19f);
            // At 0.19 a touched square would only move to about 0.185, but it snaps home to zero
            // instead.
            Assert.Equal(Vector2.Zero, touched.position);
            Draw(untouched, 0.25f);
            // An untouched square at 0.25 does not snap; it removes 5% of the gap, 0.0125,
            // reaching 0.2375.
            Assert.Equal(0.2375f, untouched.position.X, 4);
        });

        [Fact]
        public void CleanIconListRemovesOnlyFadedIconsAndGetLastIconIsNullWithNone() => TestGame.OnGameThread(() =>
        {
            using var game = new TestGame();
            var icons = new IconHandler(game);
            // With no icons, GetLastIcon returns null rather than throwing.
            Assert.Null(icons.GetLastIcon());
            icons.AddIcon(0, Vector2.Zero, 0, 2);
            icons.AddIcon(1, Vector2.Zero, 0, 1);
            icons.AddIcon(2, Vector2.Zero, 0, 2);
            var frame = new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(700));
            // Two 700 ms updates, 1400 ms in all, fade out the two icons added with 2 as their
            // last argument, but not the one added with 1.
            icons.Update(frame);
            icons.Update(frame);
            icons.CleanIconList();
            // After cleaning, only the icon with graphics id 1 is left.
            Assert.Equal(1, Assert.Single(TestGame.Field<List<Icon>>(icons, "iconList")).GraphicsId);
        });
    }
}
